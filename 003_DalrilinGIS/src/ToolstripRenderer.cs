/*
 * Draws tool strips and their buttons with vertical gradients from VS2008ColorTable, painted over
 * the professional renderer's own output. Each override calls the base drawing first and then
 * fills over it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dalrilin.UI
{
    public class ToolstripRenderer : ToolStripProfessionalRenderer
    {
        public ToolstripRenderer()
            : base()
        {
            // Turns off the base renderer's rounded corners, so the strip has square edges around
            // the gradient fill.
            this.RoundedEdges = false;
        }
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBackground(e);
            using (LinearGradientBrush br = new LinearGradientBrush(e.AffectedBounds, VS2008ColorTable.clrVerBG_White, VS2008ColorTable.clrVerBG_GrayBlue, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(br, e.AffectedBounds);
            }
            using (var brush = new System.Drawing.SolidBrush(VS2008ColorTable.clrVerBG_Shadow))
            {
                // One-pixel shadow line one row above the bottom edge; on a 25-pixel-high strip it
                // fills row 23.
                Rectangle bounds = new Rectangle(0, e.ToolStrip.Height - 2, e.ToolStrip.Width, 1);
                e.Graphics.FillRectangle(brush, bounds);
            }
        }
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            base.OnRenderButtonBackground(e);
            // A hovered or checked button gets a border-coloured fill and then a gradient inset by
            // one pixel. On a 24x22 button the border fill spans x 0–22 and the gradient x 1–22,
            // so the border colour shows along the left and top edges.
            if ((e.Item.Selected) | (((ToolStripButton)e.Item).Checked))
            {
                using (var brush = new System.Drawing.SolidBrush(VS2008ColorTable.clrToolstripBtn_Border))
                {
                    Rectangle bounds = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
                    e.Graphics.FillRectangle(brush, bounds);
                }
                Rectangle centerBounds = new Rectangle(1, 1, e.Item.Width - 2, e.Item.Height - 2);
                using (LinearGradientBrush br = new LinearGradientBrush(centerBounds, VS2008ColorTable.clrToolstripBtnGrad_White, VS2008ColorTable.clrToolstripBtnGrad_Blue, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(br, centerBounds);
                }
            }
            // Runs after the hover/checked block, so when both apply, the pressed gradient is
            // painted last and is the one that shows.
            if (e.Item.Pressed)
            {
                using (var brush = new System.Drawing.SolidBrush(VS2008ColorTable.clrToolstripBtn_Border))
                {
                    Rectangle bounds = new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1);
                    e.Graphics.FillRectangle(brush, bounds);
                }
                Rectangle centerBounds = new Rectangle(1, 1, e.Item.Width - 2, e.Item.Height - 2);
                using (LinearGradientBrush br = new LinearGradientBrush(centerBounds, VS2008ColorTable.clrToolstripBtnGrad_White_Pressed, VS2008ColorTable.clrToolstripBtnGrad_Blue_Pressed, LinearGradientMode.Vertical))
                {
                    e.Graphics.FillRectangle(br, centerBounds);
                }
            }
        }
    }
}
