// Stand-in for the TreeViewAdv library (Aga.Controls.Tree, not served by any registry): the tree model
// (Node, TreeModel) that raises change events for the views, and the small types the callers use.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    public class Node
    {
        private string _text;
        private Image _image;
        private CheckState _checkState;
        internal Node _parent;
        internal TreeModel _model; // set on a model's hidden root only

        public Node(string text) { _text = text; Nodes = new NodeCollection(this); }

        public Collection<Node> Nodes { get; }
        public virtual bool IsLeaf => false;
        public bool IsChecked => CheckState == CheckState.Checked;

        /// <summary>Setting it moves the node: out of its old parent's Nodes, into the new one's.</summary>
        public Node Parent
        {
            get => _parent;
            set { if (value == _parent) return; _parent?.Nodes.Remove(this); value?.Nodes.Add(this); }
        }

        public string Text { get => _text; set { if (_text == value) return; _text = value; Changed(); } }
        public Image Image { get => _image; set { if (_image == value) return; _image = value; Changed(); } }
        public CheckState CheckState { get => _checkState; set { if (_checkState == value) return; _checkState = value; Changed(); } }

        internal TreeModel FindModel() { var n = this; while (n._parent != null) n = n._parent; return n._model; }
        private void Changed() => FindModel()?.NodesChanged?.Invoke(this);

        private class NodeCollection : Collection<Node>
        {
            private readonly Node _owner;
            public NodeCollection(Node owner) { _owner = owner; }

            protected override void InsertItem(int index, Node item)
            {
                if (item._parent != null)
                {
                    if (item._parent == _owner && IndexOf(item) < index) index--;
                    item._parent.Nodes.Remove(item);
                }
                base.InsertItem(index, item);
                item._parent = _owner;
                _owner.FindModel()?.NodesInserted?.Invoke(_owner, index, item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                item._parent = null;
                _owner.FindModel()?.NodesRemoved?.Invoke(_owner, item);
            }

            protected override void SetItem(int index, Node item) { RemoveItem(index); InsertItem(index, item); }
            protected override void ClearItems() { while (Count > 0) RemoveItem(Count - 1); }
        }
    }

    public class TreeModel
    {
        public TreeModel() { Root = new Node(null) { _model = this }; }

        /// <summary>Hidden root: the Parent of top-level nodes.</summary>
        internal Node Root { get; }
        public Collection<Node> Nodes => Root.Nodes;

        /// <summary>
        /// In this stub these are internal delegates called with the node itself. TreeViewAdv's
        /// TreeModel instead raises public events with TreeModelEventArgs that carry a TreePath.
        /// </summary>
        internal Action<Node> NodesChanged;
        internal Action<Node, int, Node> NodesInserted; // parent, index, node
        internal Action<Node, Node> NodesRemoved;       // parent, node
    }

    /// <summary>
    /// This stub keeps only the last node and has an internal constructor, unlike TreeViewAdv's
    /// TreePath, which is publicly constructible and holds the full path from the root.
    /// </summary>
    public class TreePath
    {
        internal TreePath(object lastNode) { LastNode = lastNode; }
        public object LastNode { get; }
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path) { Path = path; }
        public TreePath Path { get; }
    }

    public class TreeViewAdvEventArgs : EventArgs
    {
        public TreeViewAdvEventArgs(TreeNodeAdv node) { Node = node; }
        public TreeNodeAdv Node { get; }
    }

    public class TreeColumnEventArgs : EventArgs
    {
        public TreeColumnEventArgs(TreeColumn column) { Column = column; }
        public TreeColumn Column { get; }
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        public TreeNodeAdvMouseEventArgs(MouseEventArgs e, TreeNodeAdv node) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { Node = node; }
        public TreeNodeAdv Node { get; }
    }

    public struct DropPosition
    {
        public DropPosition(TreeNodeAdv node, NodePosition position) { Node = node; Position = position; }
        /// <summary>Null over empty space.</summary>
        public TreeNodeAdv Node { get; }
        public NodePosition Position { get; }
    }

    public enum NodePosition { Inside, Before, After }
    public enum TreeSelectionMode { Single, Multi }
    public enum GridLineStyle { None, Vertical }
    public enum ImageScaleMode { Clip, Fit }
    public interface IToolTipProvider { }
}
