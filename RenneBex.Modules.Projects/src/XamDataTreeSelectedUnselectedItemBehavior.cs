using System.Linq;
using Infragistics.Controls.Menus;

namespace RenneBex.Modules.Projects
{
    /// <summary>
    /// Finds the tree node that shows a given data item (the projects tree and the load-portfolio
    /// tree reselect their item with it once loaded).
    /// </summary>
    public static class XamDataTreeSelectedUnselectedItemBehavior
    {
        /// <summary>
        /// The node whose Data is dataItem, searched to any depth; null if none.
        /// </summary>
        public static XamDataTreeNode FindTreeNodeFromDataItem(XamDataTree tree, object dataItem)
        {
            return dataItem == null ? null : Find(tree.Nodes, dataItem);
        }

        private static XamDataTreeNode Find(XamDataTreeNodesCollection nodes, object dataItem)
        {
            foreach (var node in nodes)
            {
                if (node.Data == dataItem)
                    return node;
                var found = Find(node.Nodes, dataItem);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
