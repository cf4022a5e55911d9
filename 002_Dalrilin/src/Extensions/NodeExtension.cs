using Aga.Controls.Tree;
using System.Windows.Forms;

namespace Dalrilin.Extensions
{
    /// <summary>
    /// Helpers keeping tri-state check boxes consistent up and down the tree.
    /// </summary>
    public static class NodeExtension
    {
        public static void UpdateParents(this Node node)
        {
            // Requires at least one child; with none, Nodes[0] throws. Equal child states pass up,
            // mixed ones give Indeterminate.
            var state = node.Nodes[0].CheckState;

            for (var i = 1; i < node.Nodes.Count; i++)
                if (state != node.Nodes[i].CheckState)
                {
                    state = CheckState.Indeterminate;
                    break;
                }

            node.CheckState = state;

            // The recursion recomputes every ancestor up to the root.
            if (node.Parent != null) node.Parent.UpdateParents();
        }

        public static void UpdateChildren(this Node node)
        {
            foreach (var child in node.Nodes)
            {
                // Every descendant is given the parent's state, including Indeterminate if the
                // parent holds it.
                child.CheckState = node.CheckState;
                if (!child.IsLeaf) child.UpdateChildren();
            }
        }

        /// <summary>
        /// Рекурсивно подсчитывает количество дочерних конечных узлов
        /// </summary>
        /// <param name="node">Родительский узел</param>
        /// <returns>Количество конечных узлов</returns>
        public static int CountLeaves(this Node node)
        {
            // Only leaves count; a non-leaf group with no children adds zero.
            var count = 0;

            foreach (Node child in node.Nodes)
                if (child.IsLeaf)
                    // Если дочерний узел конечный - увеличиваем счетчик
                    count++;
                else
                    // Если дочерний узел имеет свои дочерние узлы - рекурсивно подсчитываем их
                    count += child.CountLeaves();

            return count;
        }
    }
}
