/*
 * Turns activation of a XamDataTree node into a command call: the constructor subscribes to the
 * tree's active-node change, and the handler sets CommandParameter from the node's data, then
 * executes the command with it.
 */
using Infragistics.Controls.Menus;
using Prism.Interactivity;

namespace RenneBex.Infrastructure.Prism
{
    public class XamDataTreeNodeActivatedCommandBehavior : CommandBehaviorBase<XamDataTree>
    {
        public XamDataTreeNodeActivatedCommandBehavior(XamDataTree tree) : base(tree)
        {
            tree.ActiveNodeChanged += TreeActive_NodeChanged;
        }

        void TreeActive_NodeChanged(object sender, ActiveNodeChangedEventArgs e)
        {
            // Event is thrown when removing the active node as well
            if (e.NewActiveTreeNode == null)
                return;

            // A node whose data is not an INavigationItem still runs the command, but with an
            // empty string as the parameter.
            var item = e.NewActiveTreeNode.Data as INavigationItem;

            if (item != null)
            {
                CommandParameter = item.NavigationPath;
            }
            else
            {
                CommandParameter = string.Empty;
            }

            this.ExecuteCommand(CommandParameter);
        }
    }
}
