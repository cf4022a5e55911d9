// Stand-in for the TreeViewAdv library (Aga.Controls.Tree.NodeControls, not served by any registry):
// cell controls that read DataPropertyName by reflection from TreeNodeAdv.Tag and draw it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public abstract class NodeControl
    {
        public TreeColumn ParentColumn { get; set; }
        public int LeftMargin { get; set; }
        public string DataPropertyName { get; set; }

        /// <summary>The raw typed value of DataPropertyName on the node's Tag (null when missing).</summary>
        public object GetValue(TreeNodeAdv node)
        {
            var tag = node?.Tag;
            return tag == null || DataPropertyName == null ? null : tag.GetType().GetProperty(DataPropertyName)?.GetValue(tag, null);
        }

        protected void SetValue(TreeNodeAdv node, object value)
        {
            var p = node.Tag?.GetType().GetProperty(DataPropertyName ?? "");
            if (p != null && p.CanWrite) p.SetValue(node.Tag, value, null);
        }

        internal abstract int GetWidth(TreeNodeAdv node, Font font, int rowHeight);
        internal abstract void Draw(Graphics g, TreeNodeAdv node, Rectangle r, Font font, Color fore);
    }

    public class NodeTextBox : NodeControl
    {
        public bool IncrementalSearchEnabled { get; set; }
        public StringTrimming Trimming { get; set; }

        internal string GetText(TreeNodeAdv node) => GetValue(node)?.ToString() ?? "";
        internal override int GetWidth(TreeNodeAdv node, Font font, int rowHeight) => TextRenderer.MeasureText(GetText(node), font).Width;

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle r, Font font, Color fore)
        {
            using (var sf = new StringFormat(StringFormatFlags.NoWrap) { Trimming = Trimming, LineAlignment = StringAlignment.Center })
            using (var brush = new SolidBrush(fore))
                g.DrawString(GetText(node), font, brush, r, sf);
        }
    }

    public class NodeIcon : NodeControl
    {
        public ImageScaleMode ScaleMode { get; set; }

        private Size ImageSize(Image img, int rowHeight) =>
            ScaleMode == ImageScaleMode.Fit && img.Height > rowHeight ? new Size(img.Width * rowHeight / img.Height, rowHeight) : img.Size;

        internal override int GetWidth(TreeNodeAdv node, Font font, int rowHeight) =>
            GetValue(node) is Image img ? ImageSize(img, rowHeight).Width : 0;

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle r, Font font, Color fore)
        {
            // With no Image value this stub draws nothing, whereas TreeViewAdv's NodeIcon falls
            // back to its built-in leaf or folder icons.
            if (!(GetValue(node) is Image img)) return;
            var s = ImageSize(img, r.Height);
            g.DrawImage(img, r.X, r.Y + (r.Height - s.Height) / 2, s.Width, s.Height);
        }
    }

    public class NodeCheckBox : NodeControl
    {
        public bool EditEnabled { get; set; }
        public event EventHandler<TreePathEventArgs> CheckStateChanged;

        /// <summary>
        /// In this stub a bool property reads as Unchecked, and Toggle then writes a CheckState
        /// into it, which reflection rejects. TreeViewAdv's NodeCheckBox maps bool values to and
        /// from Checked and Unchecked.
        /// </summary>
        private CheckState State(TreeNodeAdv node) => GetValue(node) is CheckState s ? s : CheckState.Unchecked;

        /// <summary>Click on an editable box: Unchecked becomes Checked, anything else Unchecked.</summary>
        internal void Toggle(TreeNodeAdv node)
        {
            SetValue(node, State(node) == CheckState.Unchecked ? CheckState.Checked : CheckState.Unchecked);
            CheckStateChanged?.Invoke(this, new TreePathEventArgs(new TreePath(node.Tag)));
        }

        internal override int GetWidth(TreeNodeAdv node, Font font, int rowHeight) => 16;

        internal override void Draw(Graphics g, TreeNodeAdv node, Rectangle r, Font font, Color fore)
        {
            var box = new Rectangle(r.X + 1, r.Y + (r.Height - 13) / 2, 13, 13);
            var s = State(node);
            if (s == CheckState.Indeterminate) ControlPaint.DrawMixedCheckBox(g, box, ButtonState.Checked | ButtonState.Flat);
            else ControlPaint.DrawCheckBox(g, box, (s == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
        }
    }
}
