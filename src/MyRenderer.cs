using System.Windows.Forms;

namespace SevenDeskBar
{
    /// <summary>
    /// Draws the buttons' captions for the icon size and the edge of the bar.
    /// </summary>
    internal class MyRenderer : ToolStripProfessionalRenderer
    {
        private bool _LargeIcons;
        private bool _TopOrBottom;

        public MyRenderer(bool LargeIcons, bool TopOrBottom)
        {
            this._LargeIcons = LargeIcons;
            this._TopOrBottom = TopOrBottom;
        }

        /// <summary>
        /// Large icons: the caption is centred under the icon. Small icons: it follows the icon,
        /// cut with an ellipsis on a top or bottom bar and kept whole on a side bar.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item is ToolStripButton)
            {
                if (_LargeIcons)
                {
                    e.TextFormat = TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                }
                else if (_TopOrBottom)
                {
                    e.TextFormat = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix;
                }
                else
                {
                    e.TextFormat = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix;
                }
            }
            base.OnRenderItemText(e);
        }
    }
}
