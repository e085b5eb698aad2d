using System;
using System.Runtime.InteropServices;

namespace SevenDeskBar
{
    /// <summary>
    /// Desktop Window Manager calls for the glass effect.
    /// </summary>
    internal static class VistaApi
    {
        public const uint DWM_BB_ENABLE = 0x00000001;
        public const uint DWM_BB_BLURREGION = 0x00000002;

        [StructLayout(LayoutKind.Sequential)]
        public struct DWM_BLURBEHIND
        {
            public uint dwFlags;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fEnable;
            public IntPtr hRgnBlur;
            [MarshalAs(UnmanagedType.Bool)]
            public bool fTransitionOnMaximized;
        }

        [DllImport("dwmapi.dll")]
        public static extern int DwmEnableBlurBehindWindow(IntPtr hWnd, ref DWM_BLURBEHIND pBlurBehind);

        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled([MarshalAs(UnmanagedType.Bool)] out bool pfEnabled);

        /// <summary>
        /// True when desktop composition is on. Before Vista there is no dwmapi.dll, and so no glass.
        /// </summary>
        public static bool IsGlassEnabled()
        {
            try
            {
                bool _TmpEnabled;
                return DwmIsCompositionEnabled(out _TmpEnabled) == 0 && _TmpEnabled;
            }
            catch (DllNotFoundException)
            {
                return false;
            }
        }
    }
}
