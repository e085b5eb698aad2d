using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SevenDeskBar
{
    /// <summary>
    /// The shell's context menu of files and folders, shown at a screen point.
    /// </summary>
    internal class ShellContextMenu
    {
        #region "COM"
        /// <summary>
        /// Only the slots up to the last called method are declared.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E6-0000-0000-C000-000000000046")]
        private interface IShellFolder
        {
            void ParseDisplayName(IntPtr hwnd, IntPtr pbc, [MarshalAs(UnmanagedType.LPWStr)] string pszDisplayName, out uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);
            void EnumObjects(IntPtr hwnd, int grfFlags, out IntPtr ppenumIDList);
            void BindToObject(IntPtr pidl, IntPtr pbc, ref Guid riid, out IShellFolder ppv);
            void BindToStorage(IntPtr pidl, IntPtr pbc, ref Guid riid, out IntPtr ppv);
            [PreserveSig]
            int CompareIDs(IntPtr lParam, IntPtr pidl1, IntPtr pidl2);
            void CreateViewObject(IntPtr hwndOwner, ref Guid riid, out IntPtr ppv);
            void GetAttributesOf(uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref uint rgfInOut);
            void GetUIObjectOf(IntPtr hwndOwner, uint cidl, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, ref Guid riid, IntPtr rgfReserved, out IContextMenu ppv);
        }

        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214E4-0000-0000-C000-000000000046")]
        private interface IContextMenu
        {
            [PreserveSig]
            int QueryContextMenu(IntPtr hmenu, uint indexMenu, uint idCmdFirst, uint idCmdLast, uint uFlags);
            void InvokeCommand(ref CMINVOKECOMMANDINFO pici);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct CMINVOKECOMMANDINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public IntPtr lpVerb;
            public IntPtr lpParameters;
            public IntPtr lpDirectory;
            public int nShow;
            public uint dwHotKey;
            public IntPtr hIcon;
        }

        [DllImport("shell32.dll")]
        private static extern int SHGetDesktopFolder(out IShellFolder ppshf);

        private static Guid IID_IShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");
        private static Guid IID_IContextMenu = new Guid("000214E4-0000-0000-C000-000000000046");
        private const uint CMD_FIRST = 1;
        private const uint CMD_LAST = 30000;
        private const uint CMF_NORMAL = 0x00000000;
        private const int SW_SHOWNORMAL = 1;
        #endregion

        /// <summary>
        /// Shows the menu of the items, which share one folder, and runs the command chosen.
        /// </summary>
        public void ShowContextMenu(FileInfo[] Files, Point ScreenPoint)
        {
            IShellFolder _TmpDesktop;
            IShellFolder _TmpParent;
            IContextMenu _TmpMenu;
            IntPtr _TmpParentPidl;
            IntPtr[] _TmpPidls = new IntPtr[Files.Length];
            IntPtr _TmpPopup = IntPtr.Zero;
            uint _TmpEaten;
            uint _TmpAttributes = 0;

            // A hidden control of its own owns the popup menu.
            Control _TmpOwner = new Control();
            SHGetDesktopFolder(out _TmpDesktop);
            _TmpDesktop.ParseDisplayName(_TmpOwner.Handle, IntPtr.Zero, Files[0].DirectoryName, out _TmpEaten, out _TmpParentPidl, ref _TmpAttributes);
            try
            {
                _TmpDesktop.BindToObject(_TmpParentPidl, IntPtr.Zero, ref IID_IShellFolder, out _TmpParent);
                for (int n = 0; n < Files.Length; n++)
                {
                    _TmpParent.ParseDisplayName(_TmpOwner.Handle, IntPtr.Zero, Files[n].Name, out _TmpEaten, out _TmpPidls[n], ref _TmpAttributes);
                }
                _TmpParent.GetUIObjectOf(_TmpOwner.Handle, (uint)_TmpPidls.Length, _TmpPidls, ref IID_IContextMenu, IntPtr.Zero, out _TmpMenu);

                _TmpPopup = ShellApi.CreatePopupMenu();
                _TmpMenu.QueryContextMenu(_TmpPopup, 0, CMD_FIRST, CMD_LAST, CMF_NORMAL);
                uint _TmpCommand = ShellApi.TrackPopupMenuEx(_TmpPopup, ShellApi.TPM_RETURNCMD, ScreenPoint.X, ScreenPoint.Y, _TmpOwner.Handle, IntPtr.Zero);
                if (_TmpCommand != 0)
                {
                    // The verb is the command's offset from CMD_FIRST, passed as an integer resource.
                    CMINVOKECOMMANDINFO _TmpInvoke = new CMINVOKECOMMANDINFO();
                    _TmpInvoke.cbSize = Marshal.SizeOf(_TmpInvoke);
                    _TmpInvoke.hwnd = _TmpOwner.Handle;
                    _TmpInvoke.lpVerb = (IntPtr)(_TmpCommand - CMD_FIRST);
                    _TmpInvoke.nShow = SW_SHOWNORMAL;
                    _TmpMenu.InvokeCommand(ref _TmpInvoke);
                }
                Marshal.ReleaseComObject(_TmpMenu);
                Marshal.ReleaseComObject(_TmpParent);
            }
            finally
            {
                if (_TmpPopup != IntPtr.Zero)
                {
                    ShellApi.DestroyMenu(_TmpPopup);
                }
                foreach (IntPtr _TmpPidl in _TmpPidls)
                {
                    Marshal.FreeCoTaskMem(_TmpPidl);
                }
                Marshal.FreeCoTaskMem(_TmpParentPidl);
                Marshal.ReleaseComObject(_TmpDesktop);
                _TmpOwner.Dispose();
            }
        }
    }
}
