/*
 * Draws the main menu's background as a vertical gradient and leaves every other tool strip to the
 * base professional renderer.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dalrilin.UI
{
    /// <summary>
    /// The main menu: square corners over the tool strips' light gradient.
    /// </summary>
    public class MenuRenderer : ToolStripProfessionalRenderer
    {
        public MenuRenderer()
        {
            RoundedEdges = false;
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            // Context menus and drop-downs are not MenuStrip, so they keep the base background.
            if (!(e.ToolStrip is MenuStrip))
            {
                base.OnRenderToolStripBackground(e);
                return;
            }

            using (var brush = new LinearGradientBrush(e.AffectedBounds, VS2008ColorTable.clrVerBG_White, VS2008ColorTable.clrVerBG_GrayBlue, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }
    }
}
