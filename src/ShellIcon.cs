using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SevenDeskBar
{
    /// <summary>
    /// The shell's icon of a file or folder.
    /// </summary>
    internal static class ShellIcon
    {
        /// <summary>
        /// The 32 px icon; the caller disposes it.
        /// </summary>
        public static Icon GetLargeIcon(string FilePath)
        {
            return GetIcon(FilePath, ShellApi.SHGFI_ICON | ShellApi.SHGFI_LARGEICON);
        }

        /// <summary>
        /// The 16 px icon; the caller disposes it.
        /// </summary>
        public static Icon GetSmallIcon(string FilePath)
        {
            return GetIcon(FilePath, ShellApi.SHGFI_ICON | ShellApi.SHGFI_SMALLICON);
        }

        /// <summary>
        /// Copies the shell's icon into an Icon of its own and destroys the shell's handle.
        /// </summary>
        private static Icon GetIcon(string FilePath, uint Flags)
        {
            ShellApi.SHFILEINFO _TmpInfo = new ShellApi.SHFILEINFO();
            ShellApi.SHGetFileInfo(FilePath, 0, ref _TmpInfo, (uint)Marshal.SizeOf(_TmpInfo), Flags);
            if (_TmpInfo.hIcon == IntPtr.Zero)
            {
                throw new ArgumentException(FilePath);
            }
            Icon _TmpIcon = (Icon)Icon.FromHandle(_TmpInfo.hIcon).Clone();
            ShellApi.DestroyIcon(_TmpInfo.hIcon);
            return _TmpIcon;
        }
    }
}
