/*
 * Shows the portfolio tree of the load dialog and keeps the view model's CurrentNavigationItem in
 * step with the selected node. On first load it reselects the remembered item, or else the first
 * node. When the user changes nodes, it records the new item and cancels the change for items that
 * cannot be navigated to.
 */
namespace RenneBex.Modules.Projects.Views
{
    using System.Windows;
    using Infragistics.Controls.Menus;
    using RenneBex.Business.Projects;
    using RenneBex.Infrastructure;
    using RenneBex.Infrastructure.Prism;

    /// <summary>
    /// Implements load portfolio view logic
    /// </summary>
    public partial class LoadPortfolioView : ViewBase
    {
        #region Private Variables

        private INavigationItem _selectedItem;
        public static NodeTypes _NodeType;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadPortfolioView" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public LoadPortfolioView(LoadPortfolioViewModel viewModel)
            : base(viewModel)
        {
            this.InitializeComponent();
            DataContext = viewModel;
            
            this._loadPortfolioxamDataTree.Loaded += _xamDataTree_Loaded;
        }

        private void _xamDataTree_Loaded(object sender, 
                                            RoutedEventArgs e)
        {
            // Unsubscribed at once, so the selection runs only on the first load of the tree.
            _loadPortfolioxamDataTree.Loaded -= _xamDataTree_Loaded;
            // _selectedItem is still null on a first load unless a node change has already set it,
            // so usually no node is found and the first node is chosen.
            XamDataTreeNode node = XamDataTreeSelectedUnselectedItemBehavior.FindTreeNodeFromDataItem(_loadPortfolioxamDataTree, _selectedItem);

            if (node != null)
            {
                node.IsSelected = true;
                return;
            }

            // An empty tree leaves CurrentNavigationItem unset, which makes OK do nothing.
            if (_loadPortfolioxamDataTree.Nodes.Count == 0)
            {
                return;
            }

            //default is first node
            _loadPortfolioxamDataTree.Nodes[0].IsSelected = true;

            //Fill dataitem and navigation item
            var viewModel = DataContext as LoadPortfolioViewModel;
            _selectedItem = _loadPortfolioxamDataTree.Nodes[0].Data as INavigationItem;
            viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
        }

        private void ActiveNodeChanging(object sender, 
                                        ActiveNodeChangingEventArgs e)
        {
            // A change to no node keeps the current item.
            if (e.NewActiveTreeNode == null)
            {
                return;
            }

            _selectedItem = e.NewActiveTreeNode.Data as INavigationItem;
            LoadPortfolioViewModel viewModel = DataContext as LoadPortfolioViewModel;
            // The view model is updated before the CanNavigate check, so it takes the new item
            // even when the change is cancelled below.
            viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
            
            if (_selectedItem != null)
            {
                if (!_selectedItem.CanNavigate)
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
