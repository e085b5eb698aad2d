using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SevenDeskBar
{
    /// <summary>
    /// A form that docks on a screen edge as a desktop toolbar (appbar), or floats.
    /// </summary>
    public class DesktopToolbar : Form
    {
        #region "Var"
        /// <summary>
        /// The order is the one of the shell's ABE_ values, and the settings index it.
        /// </summary>
        public enum AppBarEdges
        {
            Left,
            Top,
            Right,
            Bottom,
            Float
        }

        private AppBarEdges _Edge = AppBarEdges.Float;
        private int _StandardWidth = 40;
        private int _StandardHeight = 40;
        private bool _AppBarRegistered = false;
        #endregion

        #region "Properties"
        public AppBarEdges Edge
        {
            get { return _Edge; }
            set
            {
                _Edge = value;
                if (value == AppBarEdges.Float)
                {
                    RemoveAppBar();
                }
                else
                {
                    DockAppBar();
                }
            }
        }

        /// <summary>
        /// Thickness of the bar on the left and right edges.
        /// </summary>
        public int StandardWidth
        {
            get { return _StandardWidth; }
            set
            {
                _StandardWidth = value;
                if (_Edge == AppBarEdges.Left || _Edge == AppBarEdges.Right)
                {
                    DockAppBar();
                }
            }
        }

        /// <summary>
        /// Thickness of the bar on the top and bottom edges.
        /// </summary>
        public int StandardHeight
        {
            get { return _StandardHeight; }
            set
            {
                _StandardHeight = value;
                if (_Edge == AppBarEdges.Top || _Edge == AppBarEdges.Bottom)
                {
                    DockAppBar();
                }
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Registers the appbar once, asks the shell for the place on the edge and moves the form there.
        /// </summary>
        private void DockAppBar()
        {
            ShellApi.APPBARDATA _TmpData = new ShellApi.APPBARDATA();
            _TmpData.cbSize = Marshal.SizeOf(_TmpData);
            _TmpData.hWnd = this.Handle;
            if (!_AppBarRegistered)
            {
                ShellApi.SHAppBarMessage(ShellApi.ABM_NEW, ref _TmpData);
                _AppBarRegistered = true;
            }
            Rectangle _TmpScreen = Screen.FromHandle(this.Handle).Bounds;
            _TmpData.uEdge = (uint)_Edge;
            _TmpData.rc.left = _TmpScreen.Left;
            _TmpData.rc.top = _TmpScreen.Top;
            _TmpData.rc.right = _TmpScreen.Right;
            _TmpData.rc.bottom = _TmpScreen.Bottom;
            ShellApi.SHAppBarMessage(ShellApi.ABM_QUERYPOS, ref _TmpData);
            // The shell may move the proposed side inwards; the thickness is set from that side.
            switch (_Edge)
            {
                case AppBarEdges.Left:
                    _TmpData.rc.right = _TmpData.rc.left + _StandardWidth;
                    break;
                case AppBarEdges.Right:
                    _TmpData.rc.left = _TmpData.rc.right - _StandardWidth;
                    break;
                case AppBarEdges.Top:
                    _TmpData.rc.bottom = _TmpData.rc.top + _StandardHeight;
                    break;
                case AppBarEdges.Bottom:
                    _TmpData.rc.top = _TmpData.rc.bottom - _StandardHeight;
                    break;
            }
            ShellApi.SHAppBarMessage(ShellApi.ABM_SETPOS, ref _TmpData);
            this.Bounds = Rectangle.FromLTRB(_TmpData.rc.left, _TmpData.rc.top, _TmpData.rc.right, _TmpData.rc.bottom);
        }

        /// <summary>
        /// Gives the screen edge back to the shell.
        /// </summary>
        private void RemoveAppBar()
        {
            if (_AppBarRegistered)
            {
                ShellApi.APPBARDATA _TmpData = new ShellApi.APPBARDATA();
                _TmpData.cbSize = Marshal.SizeOf(_TmpData);
                _TmpData.hWnd = this.Handle;
                ShellApi.SHAppBarMessage(ShellApi.ABM_REMOVE, ref _TmpData);
                _AppBarRegistered = false;
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            RemoveAppBar();
            base.OnFormClosed(e);
        }
        #endregion
    }
}
