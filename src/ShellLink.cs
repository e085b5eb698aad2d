using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace SevenDeskBar
{
    /// <summary>
    /// Reads a shortcut (.lnk) through the shell's ShellLink COM object.
    /// </summary>
    internal class ShellLink : IDisposable
    {
        #region "COM"
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        private class CShellLink
        {
        }

        /// <summary>
        /// Only the slots up to the called method are declared.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
        }

        private const int MAX_PATH = 260;
        private const int STGM_READ = 0x00000000;
        #endregion

        #region "Var"
        private IShellLinkW _Link = (IShellLinkW)new CShellLink();
        private string _LinkFile = "";
        #endregion

        /// <summary>
        /// Loads the shortcut file.
        /// </summary>
        public void Open(string LinkFile)
        {
            ((IPersistFile)_Link).Load(LinkFile, STGM_READ);
            _LinkFile = LinkFile;
        }

        /// <summary>
        /// The path that the shortcut points at.
        /// </summary>
        public string Target
        {
            get
            {
                StringBuilder _TmpPath = new StringBuilder(MAX_PATH);
                _Link.GetPath(_TmpPath, _TmpPath.Capacity, IntPtr.Zero, 0);
                return _TmpPath.ToString();
            }
        }

        /// <summary>
        /// The shortcut's 32 px icon, as the shell shows it; the caller disposes it.
        /// </summary>
        public Icon LargeIcon
        {
            get { return ShellIcon.GetLargeIcon(_LinkFile); }
        }

        /// <summary>
        /// The shortcut's 16 px icon, as the shell shows it; the caller disposes it.
        /// </summary>
        public Icon SmallIcon
        {
            get { return ShellIcon.GetSmallIcon(_LinkFile); }
        }

        public void Dispose()
        {
            if (_Link != null)
            {
                Marshal.ReleaseComObject(_Link);
                _Link = null;
            }
        }
    }
}
