/*
 * Runs the projects navigation tree of a side-bar group and keeps the Home ribbon's buttons, the
 * tree's drag-and-drop flags and its status icons in step with the node the user acts on.
 * Event-aggregator messages deliver the ribbon tabs, role changes, enable requests and the items
 * to focus, rename or open. The focus, open, double-click and drop paths find the matching tree
 * node through TraverseTree and push it into the view model as CurrentNavigationItem and
 * CurrentXamTreeNode. SetEnableDisableButtons turns the node type, the selected item's project
 * type and status, and a child count into each button's IsEnabled, while the missing-icon methods
 * climb to a root project node and mark it and its subtree OutDated or ConnectionBroken when a
 * file, folder or database is gone. Searches hand their results back through the shared
 * _currentNode and _rootSQLiteNode fields, and nearly every step relies on DataContext being a
 * ProjectsGroupViewModel.
 */
using LogicNP.CryptoLicensing;
using Infragistics.Controls.Menus;
using Infragistics.Windows.OutlookBar;
using Infragistics.Windows.Ribbon;
using Infragistics.Windows.Controls;
using Microsoft.Win32;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using RenneBex.Services;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Events;
using Prism.Logging;
# region Used namespaces
using RenneBex.Modules.Projects.Ribbons;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Modules.Projects.Views;
#endregion

namespace RenneBex.Modules.Projects.Menus
{
    /// <summary>
    /// Interaction logic for ProjectsGroup.xaml
    /// </summary>
    public partial class ProjectsGroup : OutlookBarGroup, IOutlookBarGroup
    {
        /// <summary>
        /// Navigation item the user last activated, right-clicked or had focused by ItemDeleted or
        /// SetFocusToProjectsNode. The Folder cases of SetEnableDisableButtons read its
        /// ProjectsItem for project type and status, and the Loaded handler reselects its node.
        /// </summary>
        private INavigationItem _selectedItem;
        /// <summary>
        /// Tree node for the active item, assigned only in ActiveNodeChanging; the other handlers
        /// that change _selectedItem do not update it.
        /// </summary>
        private XamDataTreeNode _selectedNode;
        IEventAggregator _eventAggregator;
        ILoggerFacade _logger;
        public static RenneBex.Business.Projects.NodeTypes _NodeType;
        /// <summary>
        /// Set once the first-time collapse in SetFocusToProjectsNode or ItemDeleted has run. No
        /// code here sets it back to false, so that collapse happens at most once per instance.
        /// </summary>
        bool _afterApplicationLoaded;
        /// <summary>
        /// Static, so the value is shared by every ProjectsGroup instance. EnableProjectRibbonItem
        /// stores the latest request here so that each later SetEnableDisableButtons pass reapplies
        /// it to LayoutSettingButtonTool in place of the switch's result; it starts as false.
        /// </summary>
        private static bool IsLayouteEnableDisable = false;
        /// <summary>
        /// Result slot for TraverseTree. Callers clear it before each search, so a failed search
        /// leaves it null.
        /// </summary>
        XamDataTreeNode _currentNode;
        /// <summary>
        /// Result slot for GetRootNodeForSQLite and GetRootNodeForSQLiteUnderOpen. Only
        /// GetRootNodeForSQLiteUnderOpen resets it, so when GetRootNodeForSQLite returns without
        /// assigning it, callers act on the node found by an earlier call.
        /// </summary>
        NavigationItem _rootSQLiteNode;
        /// <summary>
        /// Null until RibbonsAdded runs. HideRibbonItem, EnableProjectRibbonItem,
        /// contextMenu_Opening and ItemDeleted iterate it, directly or through
        /// SetEnableDisableButtons, so they expect the tabs to have arrived.
        /// </summary>
        IList<IRibbonTabItem> _ribbonList;

        #region Constructors

        /// <summary>
        /// DataContext is set before any subscription because every handler casts it to
        /// ProjectsGroupViewModel. GetParentForFocusEvent is routed to ItemDeleted, so its
        /// publisher passes the item that should receive focus, or null to fall back to the first
        /// root node.
        /// </summary>
        public ProjectsGroup(ProjectsGroupViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            InitializeComponent();
            DataContext = viewModel;
            _logger = logger;
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<RibbonsAddedEvent>().Subscribe(RibbonsAdded);
            _eventAggregator.GetEvent<GetParentForFocusEvent>().Subscribe(ItemDeleted);
            _eventAggregator.GetEvent<NodeRenamedEvent>().Subscribe(AfterNodeRenamed);
            _eventAggregator.GetEvent<NodeOpenedEvent>().Subscribe(AfterNodeOpened);
            // Needs _xamDataTree, which InitializeComponent creates, so this hook must stay after
            // that call; the handler detaches itself after its first run.
            _xamDataTree.Loaded += _xamDataTree_Loaded;
            _eventAggregator.GetEvent<EnableProjectRibbonItemEvent>().Subscribe(EnableProjectRibbonItem);
            _eventAggregator.GetEvent<ProjectEnableExportRibbonItem>().Subscribe(EnableExportRibbonItem);
            _eventAggregator.GetEvent<HideProjectRibbonItemByRoleEvent>().Subscribe(HideRibbonItem);
            
        }

        /// <summary>
        /// For Viewer, removes the print group from every HomeTab and reloads organizers. For every
        /// role, it then republishes the Gantt column visibility, rebuilds the menu and has the saved
        /// web projects reloaded. Throws if ribbons have not been added yet.
        /// </summary>
        private void HideRibbonItem(RenneBex.Services.Role role)
        {
            // The as-cast yields null for any other DataContext type, and the view-model calls
            // below would then throw.
            ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
            // Only Role.OrganizerUser strips the print group and reloads organizers; column
            // visibility, menu rebuild and the web-project reload run for every role.
            if (role == Role.OrganizerUser)
            {
                foreach (IRibbonTabItem ribbonItem in _ribbonList)
                {
                    HomeTab homeTab = ribbonItem as HomeTab;
                    if (homeTab != null)
                    {
                        // Groups are matched by their Id string; a HomeTab without a group of that
                        // Id is left unchanged.
                        RibbonGroup ribbonGroup = homeTab.RibbonGroups.Where(t => t.Id == "ProjectPrintRibbonGroup").FirstOrDefault();
                        if (ribbonGroup != null)
                        {
                            // The group was picked with FirstOrDefault before removal, so
                            // RibbonGroups is not being enumerated when it changes.
                            homeTab.RibbonGroups.Remove(ribbonGroup);
                        }
                    }
                }
                viewModel.GetOrganizer();
            }
            // Column visibility from the saved settings is published before the menu is rebuilt.
            _eventAggregator.GetEvent<GanttChartColumnVisibilityEvent>().Publish(viewModel.GetColumnFromSetting());
            viewModel.GenerateMenu();
            // The web projects saved in WebURLs.txt are downloaded again into the new tree.
            _eventAggregator.GetEvent<ReloadWebProjectsEvent>().Publish(string.Empty);
        }

        /// <summary>
        /// Receives the ribbon tabs once they are built, keeps them for later handlers and applies
        /// the button state for the current selection: the selected item's node type and child
        /// count, or the Projects root state when nothing is selected yet.
        /// </summary>
        void RibbonsAdded(IList<IRibbonTabItem> obj)
        {

            int navItemCount = 0;
            _ribbonList = obj;
            if (_selectedItem != null)
            {
                // Assumes the selected item is a NavigationItem wrapping a ProjectsItem; otherwise
                // the casts give null and the next lines throw.
                ProjectsItem projItem = _selectedItem.DataItem as ProjectsItem;
                NavigationItem navItem = _selectedItem as NavigationItem;
                // The child count matters only for the Open case, where CloseButtonTool stays
                // enabled only when the node has children.
                navItemCount = navItem.Items.Count();
                SetEnableDisableButtons(obj, projItem.NodeType, navItemCount);
            }
            else
            {
                // With nothing selected the Projects root state applies and navItemCount stays 0.
                SetEnableDisableButtons(obj, RenneBex.Business.Projects.NodeTypes.Projects, navItemCount);
            }
            if (_ribbonList != null)
            {
                foreach (IRibbonTabItem rib in _ribbonList)
                {
                    HomeTab ribTab = rib as HomeTab;
                    if (ribTab != null)
                    {
                        // Every HomeTab in the list is marked selected.
                        ribTab.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets IsEnabled on every button of every HomeTab group from nodeType, the selected item's
        /// ProjectsItem and navItemCount. Every case of the switch enables loadButtonTool plus the
        /// print-portfolio, Excel-export, timescale, layout-setting, print-preview and page-setup
        /// buttons, then adds its own buttons and disables all others. Node types the switch does
        /// not name leave each button's IsEnabled as it was. Fixed rules after the switch then
        /// override the result for several Ids.
        /// </summary>
        private void SetEnableDisableButtons(IList<IRibbonTabItem> obj, RenneBex.Business.Projects.NodeTypes nodeType, int navItemCount)
        {
            ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
            // The Folder cases take project type and status from this item, not from nodeType.
            // With nothing selected a new default ProjectsItem is used, and its default status and
            // project type decide those cases.
            ProjectsItem projItem;
            if (_selectedItem != null)
                projItem = _selectedItem.DataItem as ProjectsItem;
            else
                projItem = new ProjectsItem();
            foreach (IRibbonTabItem ribbonTabItem in obj)
            {
                HomeTab homeTab = ribbonTabItem as HomeTab;
                if (homeTab != null)
                {
                    foreach (RibbonGroup ribbonGroup in homeTab.RibbonGroups)
                    {
                        // The foreach casts each group item to ButtonTool, so every item in a
                        // HomeTab group must be a ButtonTool or an InvalidCastException ends the
                        // pass.
                        foreach (ButtonTool buttonTool in ribbonGroup.Items)
                        {
                            RenneBex.Business.Projects.NodeTypes nodeTypeEnum = nodeType;
                            switch (nodeTypeEnum)
                            {
                                // Projects root: CreatePortfolioButtonTool is enabled in addition
                                // to the common buttons.
                                case RenneBex.Business.Projects.NodeTypes.Projects: //Projects
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CreatePortfolioButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                // Open root: CloseButtonTool is enabled only when navItemCount is
                                // above zero. Example: with no children the term (Id ==
                                // CloseButtonTool && 0 == 0) is true, so Close falls into the
                                // disable branch; with 3 children both Close terms are false and
                                // it is enabled.
                                case RenneBex.Business.Projects.NodeTypes.Open:
                                    if (
                                        buttonTool.Id != "loadButtonTool" &&
                                        (
                                        (buttonTool.Id != "CloseButtonTool") ||
                                        (buttonTool.Id == "CloseButtonTool" && navItemCount == 0)
                                        ) &&
                                        buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                // Files root: only the common buttons are enabled.
                                case RenneBex.Business.Projects.NodeTypes.Files: //Subscribed
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                // Folder: for DB_Project, P6_SQLite and P6_MSSQL an OutDated item
                                // allows delete only, any other status allows rename, delete and
                                // open. Any other project type also allows
                                // CreatePortfolioButtonTool and ignores status.
                                case RenneBex.Business.Projects.NodeTypes.Folder:
                                    if ((projItem.ProjectType == ProjectTypes.DB_Project) || (projItem.ProjectType == ProjectTypes.P6_SQLite) || (projItem.ProjectType == ProjectTypes.P6_MSSQL))
                                    {
                                        if (projItem.StatusType == StatusTypes.OutDated)
                                        {
                                            if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool"  && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                                buttonTool.IsEnabled = false;
                                            else
                                                buttonTool.IsEnabled = true;
                                        }
                                        else
                                        {
                                            if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                                buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                                buttonTool.IsEnabled = false;
                                            else
                                                buttonTool.IsEnabled = true;
                                        }
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool"  && buttonTool.Id != "CreatePortfolioButtonTool" &&
                                            buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                // File_SQLite, Folder_MSSQL, File, Folder_SQLite and File_MSSQL
                                // share one rule: OutDated adds only DeleteButtonTool to the
                                // common buttons, any other status adds RenameButtonTool,
                                // DeleteButtonTool and OpenButtonTool.
                                case RenneBex.Business.Projects.NodeTypes.File_SQLite:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool"  && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                            buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Folder_MSSQL:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                            buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.File:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                            buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Folder_SQLite:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                            buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.File_MSSQL:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "RenameButtonTool" && buttonTool.Id != "DeleteButtonTool" &&
                                            buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                // The Files_* cases differ from the ones above only by leaving out
                                // RenameButtonTool: OutDated allows delete, any other status
                                // allows open and delete.
                                case RenneBex.Business.Projects.NodeTypes.Files_Folder:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Files_SQLite_File:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Files_MSSQL_Folder:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Files_File:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Files_SQLite_Folder:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Files_MSSQL_File:
                                    if (projItem.StatusType == StatusTypes.OutDated)
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    else
                                    {
                                        if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "OpenButtonTool" && buttonTool.Id != "DeleteButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                            buttonTool.IsEnabled = false;
                                        else
                                            buttonTool.IsEnabled = true;
                                    }
                                    break;
                                // Every Open_* child case enables CloseButtonTool with the common
                                // buttons, whatever the status or child count.
                                case RenneBex.Business.Projects.NodeTypes.Open_File:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Open_Folder:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Open_SQLite_File:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Open_MSSQL_File:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Open_SQLite_Folder:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                                case RenneBex.Business.Projects.NodeTypes.Open_MSSQL_Folder:
                                    if (buttonTool.Id != "loadButtonTool" && buttonTool.Id != "CloseButtonTool" && buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                        buttonTool.IsEnabled = false;
                                    else
                                        buttonTool.IsEnabled = true;
                                    break;
                            }

                            // GanttChartDataGridColumnButtonTool ends enabled for every node type.
                            if (buttonTool.Id == "GanttChartDataGridColumnButtonTool")
                                if (buttonTool.Id != "PrintPortfolioButtonTool" && buttonTool.Id != "ExportToExcelButtonTool" && buttonTool.Id != "TimescaleUnitsButtonTool" && buttonTool.Id != "LayoutSettingButtonTool" && buttonTool.Id != "PrintPreviewButtonTool" && buttonTool.Id != "PageSetupButtonTool")
                                    buttonTool.IsEnabled = true;

                            // The switch result for LayoutSettingButtonTool is replaced by the
                            // static flag from EnableProjectRibbonItem.
                            if (buttonTool.Id == "LayoutSettingButtonTool")
                            {
                                buttonTool.IsEnabled = false;
                                if (IsLayouteEnableDisable)
                                    buttonTool.IsEnabled = true;
                            }

                            // ExportLayoutButtonTool is enabled only while the view model's
                            // IsLayoutExist returns true.
                            if (buttonTool.Id == "ExportLayoutButtonTool")
                            {
                                buttonTool.IsEnabled = false;
                                if (viewModel.IsLayoutExist())
                                    buttonTool.IsEnabled = true;
                            }

                            // The layout import, Excel import and template download buttons end
                            // enabled for every node type.
                            if (buttonTool.Id == "ImportLayoutButtonTool")
                                buttonTool.IsEnabled = true;

                            if (buttonTool.Id == "ImportExcelButtonTool")
                                buttonTool.IsEnabled = true;

                            if (buttonTool.Id == "DownloadExcelTemplateButtonTool")
                                buttonTool.IsEnabled = true;
                        }
                    }
                }
            }
        }

        #region Common Methods

        /// <summary>
        /// Runs once, since the handler unsubscribes itself first. It reselects the node for
        /// _selectedItem when a matching node is found, otherwise falls back to the first root
        /// node, and then gives keyboard focus to the search box.
        /// </summary>
        void _xamDataTree_Loaded(object sender, RoutedEventArgs e)
        {
            _xamDataTree.Loaded -= _xamDataTree_Loaded;
            var matchingNode = XamDataTreeSelectedUnselectedItemBehavior.FindTreeNodeFromDataItem(_xamDataTree, _selectedItem);
            if (matchingNode != null)
            {
                matchingNode.IsSelected = true;
            }
            else
            {
                SetFocusToProjectsNode();
            }
            SearchBoxView.Focus();
        }

        /// <summary>
        /// Refreshes drag/drop flags on every root node, collapses the children of the Projects and
        /// Files roots on the first run only, then selects the first root node and copies it into
        /// _selectedItem and the view model. With no root nodes it stops after the flag pass
        /// without changing the selection.
        /// </summary>
        void SetFocusToProjectsNode()
        {
            try
            {
                foreach (XamDataTreeNode node in _xamDataTree.Nodes)
                {
                    SetDragAndDropValue(node);

                    if (!_afterApplicationLoaded)
                    {
                        NavigationItem navItems = node.Data as NavigationItem;
                        ProjectsItem navProjItem = navItems.DataItem as ProjectsItem;
                        // Only the direct children are collapsed, and each one also gets its
                        // drag/drop flags refreshed.
                        if (navProjItem.NodeType == NodeTypes.Projects || navProjItem.NodeType == NodeTypes.Files)
                        {
                            foreach (XamDataTreeNode node1 in node.Nodes)
                            {
                                SetDragAndDropValue(node1);
                                node1.IsExpanded = false;
                            }
                        }
                    }
                }

                // Set even when the tree is empty, so a later call never repeats the collapse.
                _afterApplicationLoaded = true;
                if (_xamDataTree.Nodes.Count == 0)
                    return;
                else
                    _xamDataTree.Nodes[0].IsSelected = true;
                ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
                // The view model's current item and current tree node are both taken from the
                // first root, keeping them in step for later menu and drag actions.
                _selectedItem = _xamDataTree.Nodes[0].Data as INavigationItem;
                viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
                // Copies the flags already held on the navigation item, unlike
                // SetDragAndDropValue, which recomputes them from node type and status.
                _xamDataTree.Nodes[0].IsDraggable = viewModel.CurrentNavigationItem.IsDraggable;
                _xamDataTree.Nodes[0].IsDropTarget = viewModel.CurrentNavigationItem.IsDropTarget;
                viewModel.CurrentXamTreeNode = _xamDataTree.Nodes[0];                
            }
            catch (Exception ex)
            {
                // Any exception, such as a root whose data is not a NavigationItem wrapping a
                // ProjectsItem, is logged with message, stack and inner exception, and the
                // selection stays as it was at the failure.
                _logger.Log("Inside SetFocusToProjectsNode : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : "
                        + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Constant view name for this group, independent of the selection.
        /// </summary>
        public string DefaultNavigationPath
        {
            get { return "ProjectsView"; }
        }

        /// <summary>
        /// Update missing icon for active node.
        /// </summary>
        private void UpdateActiveNodeMissingIcon(XamDataTreeNode node)
        {
            // A null node, as from a failed TraverseTree lookup, is ignored.
            if (node == null)
            {
                return;
            }
            // The three checks below handle disjoint node types on the starting node (Files_*
            // items, projects-tree folders and files, Open_* items), so for a given node at most
            // one of them changes anything.
            var navItem = node.Data as NavigationItem;
            var projItem = navItem.DataItem;
            ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
            SetMissingIconBeforeRelaunch(navItem, viewModel);
            SetMissingIconForPortFolio(navItem, viewModel);
            SetConnectionBrokenIconUnderOpen(navItem, viewModel);
        }
        /// <summary>
        /// Set connection broken icon under open nodes
        /// </summary>
        private void SetConnectionBrokenIconUnderOpen(NavigationItem navItem, ProjectsGroupViewModel viewModel)
        {
            // Only ever marks items ConnectionBroken with the broken-connection icon and tooltip;
            // an empty path leaves the item untouched, and nothing here restores the normal icon.
            var projItem = navItem.DataItem as ProjectsItem;
            // A plain opened file is checked on its own Path, and only that item is marked.
            if (projItem.NodeType == NodeTypes.Open_File)
            {
                if (!string.IsNullOrEmpty(projItem.Path))
                {
                    if (!File.Exists(projItem.Path))
                    {
                        navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                        navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                        navItem.ToolTip = ResourceStrings.BrokenConnection_Text;
                        projItem.StatusType = StatusTypes.ConnectionBroken;
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Open_SQLite_Folder || projItem.NodeType == NodeTypes.Open_SQLite_File || (projItem.NodeType == NodeTypes.Open_Folder && projItem.ProjectType == ProjectTypes.P6_SQLite))
            {
                // SQLite items are checked on SQLitePath; a missing database marks the root found
                // below together with its whole subtree.
                if (!string.IsNullOrEmpty(projItem.SQLitePath))
                {
                    if (!File.Exists(projItem.SQLitePath))
                    {
                        GetRootNodeForSQLiteUnderOpen(viewModel, navItem);
                        // GetRootNodeForSQLiteUnderOpen returns early, without assigning, when the
                        // parent is Opened or OpenedPortfolio. In that case _rootSQLiteNode stays
                        // null and nothing is marked.
                        if (_rootSQLiteNode != null)
                        {
                            var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                            _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                            _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                            _rootSQLiteNode.ToolTip = ResourceStrings.BrokenConnection_Text;
                            projItems.StatusType = StatusTypes.ConnectionBroken;
                            if (_rootSQLiteNode.Items.Count > 0)
                            {
                                // Children share the root's database, so every descendant gets the
                                // same broken state.
                                TraverseSQLiteNavItemsUnderOpen(_rootSQLiteNode.Items, "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png");
                            }
                        }
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Open_MSSQL_Folder || projItem.NodeType == NodeTypes.Open_MSSQL_File || (projItem.NodeType == NodeTypes.Open_Folder && projItem.ProjectType == ProjectTypes.P6_MSSQL))
            {
                // For MSSQL items the view model decides whether the database is reachable; a
                // false result marks the root and its subtree just as in the SQLite branch.
                if (!viewModel.CheckForMissingSQLUnderOpen(projItem))
                {
                    GetRootNodeForSQLiteUnderOpen(viewModel, navItem);
                    if (_rootSQLiteNode != null)
                    {
                        var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                        _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                        _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png";
                        _rootSQLiteNode.ToolTip = ResourceStrings.BrokenConnection_Text;
                        projItems.StatusType = StatusTypes.ConnectionBroken;
                        if (_rootSQLiteNode.Items.Count > 0)
                        {
                            TraverseSQLiteNavItemsUnderOpen(_rootSQLiteNode.Items, "/RenneBex.Modules.Projects;component/Images/broken_connection_16x16.png");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update missing icon for portfolio, project and organizer nodes
        /// </summary>
        /// <param name="navItem"></param>
        /// <param name="viewModel"></param>
        private void SetMissingIconForPortFolio(NavigationItem navItem, ProjectsGroupViewModel viewModel)
        {
            // Checks projects-tree nodes and marks missing sources with the missing-file icon and
            // OutDated status. Folders check their own source and then cascade or recurse, plain
            // files check only themselves, and SQLite or MSSQL children first climb to their root
            // project folder and check that instead.
            var projItem = navItem.DataItem as ProjectsItem;
            if (projItem.NodeType == NodeTypes.Folder)
            {
                // A P6_SQLite folder whose SQLite file is gone marks itself and every descendant
                // OutDated.
                if (projItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (!string.IsNullOrEmpty(projItem.SQLitePath))
                    {
                        if (!File.Exists(projItem.SQLitePath))
                        {
                            navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            projItem.StatusType = StatusTypes.OutDated;
                            if (navItem.Items.Count > 0)
                            {
                                TraverseSQLiteNavItems(navItem.Items, navItem.CollapsedImagePath, projItem.StatusType, viewModel);
                            }
                        }
                    }
                }
                else if (projItem.ProjectType == ProjectTypes.DB_Project)
                {
                    if (projItem.ProjectType == ProjectTypes.DB_Project)
                    {
                        if (!string.IsNullOrEmpty(projItem.Path))
                        {
                            var filePath = projItem.Path;
                            // DB_Project folders are tested with Directory.Exists, so Path names a
                            // directory; a regular file at that path still counts as missing.
                            bool existOutside = Directory.Exists(filePath);
                            if (!existOutside)
                            {
                                navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                                navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                                projItem.StatusType = StatusTypes.OutDated;
                            }
                        }
                    }
                    // Children are checked whether or not the folder itself was found missing.
                    foreach (var navItems in navItem.Items)
                    {
                        SetMissingIconForPortFolio(navItems, viewModel);
                    }
                }
                else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    // StatusType is read right after this call, so the call decides OutDated for
                    // MSSQL folders; descendants are recolored only when it is OutDated.
                    viewModel.CheckForMissingSQL(projItem);
                    if (projItem.StatusType == StatusTypes.OutDated)
                    {
                        navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        if (navItem.Items.Count > 0)
                        {
                            TraverseSQLiteNavItems(navItem.Items, navItem.CollapsedImagePath, projItem.StatusType, viewModel);
                        }
                    }
                }
                else
                {
                    // Folders of other project types have no source of their own to check; each
                    // child is checked instead.
                    foreach (var navItems in navItem.Items)
                    {
                        SetMissingIconForPortFolio(navItems, viewModel);
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.File)
            {
                // An empty Path is skipped, so the item keeps its current icon and status.
                if (!string.IsNullOrEmpty(projItem.Path))
                {
                    if (!File.Exists(projItem.Path))
                    {
                        navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        projItem.StatusType = StatusTypes.OutDated;
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.File_SQLite || projItem.NodeType == NodeTypes.Folder_SQLite)
            {
                // The check then runs on the root's SQLitePath, not the child's, and the mark
                // spreads over the root's whole subtree.
                GetRootNodeForSQLite(viewModel, navItem);
                if (_rootSQLiteNode != null)
                {
                    var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                    if (!string.IsNullOrEmpty(projItems.SQLitePath))
                    {
                        if (!File.Exists(projItems.SQLitePath))
                        {
                            _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            projItems.StatusType = StatusTypes.OutDated;
                            if (_rootSQLiteNode.Items.Count > 0)
                            {
                                TraverseSQLiteNavItems(_rootSQLiteNode.Items, _rootSQLiteNode.CollapsedImagePath, projItems.StatusType, viewModel);
                            }
                        }
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Folder_MSSQL || projItem.NodeType == NodeTypes.File_MSSQL)
            {
                GetRootNodeForSQLite(viewModel, navItem);
                if (_rootSQLiteNode != null)
                {
                    var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                    // The root, not the clicked child, is passed to CheckForMissingSQL.
                    viewModel.CheckForMissingSQL(projItems);
                    if (projItems.StatusType == StatusTypes.OutDated)
                    {
                        _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        if (_rootSQLiteNode.Items.Count > 0)
                        {
                            TraverseSQLiteNavItems(_rootSQLiteNode.Items, _rootSQLiteNode.CollapsedImagePath, projItems.StatusType, viewModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update missing icon before reLaunch.
        /// </summary>
        private void SetMissingIconBeforeRelaunch(NavigationItem navItem, ProjectsGroupViewModel viewModel)
        {
            // Same checks as SetMissingIconForPortFolio, applied to the Files_* node types. A
            // Files_Folder whose project type is not P6_SQLite, DB_Project or P6_MSSQL is left
            // unchanged, children included, since there is no fallback branch here.
            var projItem = navItem.DataItem as ProjectsItem;
            if (projItem.NodeType == NodeTypes.Files_Folder)
            {
                if (projItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (!string.IsNullOrEmpty(projItem.SQLitePath))
                    {
                        if (!File.Exists(projItem.SQLitePath))
                        {
                            navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            projItem.StatusType = StatusTypes.OutDated;
                            if (navItem.Items.Count > 0)
                            {
                                TraverseSQLiteNavItems(navItem.Items, navItem.CollapsedImagePath, projItem.StatusType, viewModel);
                            }
                        }
                    }
                }
                else if (projItem.ProjectType == ProjectTypes.DB_Project)
                {
                    if (projItem.ProjectType == ProjectTypes.DB_Project)
                    {
                        if (!string.IsNullOrEmpty(projItem.Path))
                        {
                            if (!Directory.Exists(projItem.Path))
                            {
                                navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                                navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                                projItem.StatusType = StatusTypes.OutDated;
                            }
                        }
                    }
                    // Recursion re-enters this method, which acts only on Files_* node types.
                    foreach (var navItems in navItem.Items)
                    {
                        SetMissingIconBeforeRelaunch(navItems, viewModel);
                    }
                }
                else if (projItem.ProjectType == ProjectTypes.P6_MSSQL)
                {
                    // As for projects-tree folders, the status read right after CheckForMissingSQL
                    // decides whether the folder and its descendants are recolored.
                    viewModel.CheckForMissingSQL(projItem);
                    if (projItem.StatusType == StatusTypes.OutDated)
                    {
                        navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        if (navItem.Items.Count > 0)
                        {
                            TraverseSQLiteNavItems(navItem.Items, navItem.CollapsedImagePath, projItem.StatusType, viewModel);
                        }
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Files_File)
            {
                // Only this item is marked; an empty Path is skipped.
                if (!string.IsNullOrEmpty(projItem.Path))
                {
                    if (!File.Exists(projItem.Path))
                    {
                        navItem.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        navItem.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        projItem.StatusType = StatusTypes.OutDated;
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Files_SQLite_File || projItem.NodeType == NodeTypes.Files_SQLite_Folder)
            {
                // The root found may be the item itself when its parent has another project type.
                GetRootNodeForSQLite(viewModel, navItem);
                if (_rootSQLiteNode != null)
                {
                    var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                    if (!string.IsNullOrEmpty(projItems.SQLitePath))
                    {
                        if (!File.Exists(projItems.SQLitePath))
                        {
                            _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                            projItems.StatusType = StatusTypes.OutDated;
                            if (_rootSQLiteNode.Items.Count > 0)
                            {
                                TraverseSQLiteNavItems(_rootSQLiteNode.Items, _rootSQLiteNode.CollapsedImagePath, projItems.StatusType, viewModel);
                            }
                        }
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Files_MSSQL_Folder || projItem.NodeType == NodeTypes.Files_MSSQL_File)
            {
                GetRootNodeForSQLite(viewModel, navItem);
                if (_rootSQLiteNode != null)
                {
                    var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                    viewModel.CheckForMissingSQL(projItems);
                    if (projItems.StatusType == StatusTypes.OutDated)
                    {
                        _rootSQLiteNode.CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        _rootSQLiteNode.ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/missing_file_icon_16x16.png";
                        if (_rootSQLiteNode.Items.Count > 0)
                        {
                            TraverseSQLiteNavItems(_rootSQLiteNode.Items, _rootSQLiteNode.CollapsedImagePath, projItems.StatusType, viewModel);
                        }
                    }
                }
            }
        }

        private void SetMissingIcon(NavigationItem navItem, ProjectsGroupViewModel viewModel)
        {
            var projItem = navItem.DataItem as ProjectsItem;
            if (projItem.NodeType == NodeTypes.Files_Folder || projItem.NodeType == NodeTypes.Files_File)
            {
                navItem.CollapsedImagePath = viewModel.GetCollapsedIconImagePath(projItem);
                navItem.ExpandedImagePath = viewModel.GetExpandedIconImagePath(projItem);
                if (projItem.StatusType == StatusTypes.OutDated && projItem.ProjectType == ProjectTypes.P6_SQLite)
                {
                    if (navItem.Items.Count > 0)
                    {
                        TraverseSQLiteNavItems(navItem.Items, navItem.CollapsedImagePath, projItem.StatusType, viewModel);
                    }

                }
                else
                {
                    foreach (var navItems in navItem.Items)
                    {
                        SetMissingIcon(navItems, viewModel);
                    }
                }
            }
            else if (projItem.NodeType == NodeTypes.Files_SQLite_File || projItem.NodeType == NodeTypes.Files_SQLite_Folder)
            {
                GetRootNodeForSQLite(viewModel, navItem);
                if (_rootSQLiteNode != null)
                {
                    var projItems = _rootSQLiteNode.DataItem as ProjectsItem;
                    _rootSQLiteNode.CollapsedImagePath = viewModel.GetCollapsedIconImagePath(projItems);
                    _rootSQLiteNode.ExpandedImagePath = viewModel.GetExpandedIconImagePath(projItems);

                    if (_rootSQLiteNode.Items.Count > 0)
                    {
                        TraverseSQLiteNavItems(_rootSQLiteNode.Items, _rootSQLiteNode.CollapsedImagePath, projItems.StatusType, viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Climbs through viewModel.GetParentNodeForCurrentNode while each parent shares the node's
        /// project type, and stores in _rootSQLiteNode the first Files_Folder or Folder ancestor
        /// met. A parent with a different project type makes the current node the root; no parent
        /// at all assigns nothing. Example: a P6_SQLite File_SQLite under a P6_SQLite Folder_SQLite
        /// under a P6_SQLite Folder recurses once, from the Folder_SQLite, and stores the Folder.
        /// </summary>
        private void GetRootNodeForSQLite(ProjectsGroupViewModel viewModel, NavigationItem navItem)
        {
            var projItem = navItem.DataItem as ProjectsItem;
            // The lookup writes its result to the shared ParentNavigationItem property, which is
            // read at once, before any further lookup overwrites it.
            viewModel.GetParentNodeForCurrentNode(viewModel.Items, navItem);
            if (viewModel.ParentNavigationItem != null)
            {
                var projItems = viewModel.ParentNavigationItem.DataItem as ProjectsItem;
                // Comparing project types keeps the climb inside one project; the walk stops where
                // the type changes.
                if (projItems.ProjectType == projItem.ProjectType)
                {
                    if (projItems.NodeType == NodeTypes.Files_Folder || projItems.NodeType == NodeTypes.Folder)
                    {
                        _rootSQLiteNode = viewModel.ParentNavigationItem;
                        return;
                    }
                    else
                    {
                        // The recursive call compares the next parent against this parent's
                        // project type, which equals this node's, so the whole chain shares one
                        // type.
                        GetRootNodeForSQLite(viewModel, viewModel.ParentNavigationItem);
                        return;
                    }
                }
                else
                    _rootSQLiteNode = navItem;
            }
        }

        /// <summary>
        /// Depth-first over the whole subtree: every descendant is set OutDated and gets iconPath
        /// for both its collapsed and expanded image.
        /// </summary>
        private void TraverseSQLiteNavItems(ObservableCollection<NavigationItem> navItems, string iconPath, StatusTypes statusType, ProjectsGroupViewModel viewModel)
        {
            foreach (var nav in navItems)
            {
                var navSubProjItem = nav.DataItem as ProjectsItem;
                navSubProjItem.StatusType = StatusTypes.OutDated;
                nav.CollapsedImagePath = iconPath;
                nav.ExpandedImagePath = iconPath;
                if (nav.Items.Count > 0)
                {
                    TraverseSQLiteNavItems(nav.Items, iconPath, navSubProjItem.StatusType, viewModel);
                }

            }
        }

        /// <summary>
        /// Only the immediate parent is tested for Open or Open_Folder; above it the climb is
        /// handed to GetRootNodeForSQLite, which stops only at Files_Folder or Folder ancestors.
        /// Example: an Open_SQLite_File whose same-type parent is an Open_SQLite_Folder recurses
        /// from that folder and takes the first same-type Files_Folder or Folder above it.
        /// </summary>
        private void GetRootNodeForSQLiteUnderOpen(ProjectsGroupViewModel viewModel, NavigationItem navItem)
        {
            _rootSQLiteNode = null;
            var projItem = navItem.DataItem as ProjectsItem;
            viewModel.GetParentNodeForCurrentNode(viewModel.Items, navItem);
            if (viewModel.ParentNavigationItem != null)
            {
                var projItems = viewModel.ParentNavigationItem.DataItem as ProjectsItem;
                if (projItems.ProjectType == projItem.ProjectType)
                {
                    if (projItems.NodeType == NodeTypes.Open || projItems.NodeType == NodeTypes.Open_Folder)
                    {
                        return;
                    }
                    else
                    {
                        GetRootNodeForSQLite(viewModel, viewModel.ParentNavigationItem);
                        return;
                    }
                }
                else
                    _rootSQLiteNode = navItem;
            }
        }

        /// <summary>
        /// Depth-first: every descendant is marked ConnectionBroken and gets the given icon and the
        /// broken-connection tooltip.
        /// </summary>
        private void TraverseSQLiteNavItemsUnderOpen(ObservableCollection<NavigationItem> navItems, string iconPath)
        {
            foreach (var nav in navItems)
            {
                var navSubProjItem = nav.DataItem as ProjectsItem;
                nav.CollapsedImagePath = iconPath;
                nav.ExpandedImagePath = iconPath;
                nav.ToolTip = ResourceStrings.BrokenConnection_Text;
                navSubProjItem.StatusType = StatusTypes.ConnectionBroken;
                if (nav.Items.Count > 0)
                {
                    TraverseSQLiteNavItemsUnderOpen(nav.Items, iconPath);
                }

            }
        }

        #endregion

        #endregion

        #region User Area View
        /// <summary>
        /// Records the node becoming active, refreshes its drag/drop flags and mirrors it into the
        /// view model.
        /// </summary>
        private void ActiveNodeChanging(object sender, ActiveNodeChangingEventArgs e)
        {
            if (e.NewActiveTreeNode == null)
            {
                // A null new node keeps the original node as the selection.
                _selectedItem = e.OriginalActiveTreeNode.Data as INavigationItem;
                _selectedNode = e.OriginalActiveTreeNode;
            }
            else
            {
                _selectedItem = e.NewActiveTreeNode.Data as INavigationItem;
                _selectedNode = e.NewActiveTreeNode;
            }
            SetDragAndDropValue(_selectedNode);

            ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
            viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
            viewModel.CurrentXamTreeNode = _selectedNode;

            // The view model is updated before CanNavigate is checked, so it holds the new item
            // even when the change is cancelled.
            if (_selectedItem != null && !_selectedItem.CanNavigate)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds the context menu for the right-clicked node. Among the clicked tree elements, the
        /// first whose item is visible becomes the target; when none qualifies the menu does not
        /// open.
        /// </summary>
        private void contextMenu_Opening(object sender, OpeningEventArgs e)
        {
            IEnumerable<XamDataTreeNode> treeNodes = e.GetClickedElements<XamDataTreeNodeControl>().ToList().Select(t => t.Node).ToList();
            XamDataTreeNode selectedNode = null;
            foreach (XamDataTreeNode xamDataNode in treeNodes)
            {
                NavigationItem selNav = xamDataNode.Data as NavigationItem;
                // IsVisible is the flag SetXamTreeNodeVisibility sets, so nodes hidden by the
                // search filter cannot be the target.
                if (selNav.IsVisible)
                {
                    selectedNode = xamDataNode;
                    break;
                }
            }

            if (selectedNode == null)
            {
                e.Cancel = true;
                return;
            }
            int navItemCount = 0;
            // The clicked node becomes selected and _selectedItem follows it, so the ribbon state
            // set below matches the menu's node.
            selectedNode.IsSelected = true;
            _selectedItem = selectedNode.Data as INavigationItem;
            ProjectsItem projItem = _selectedItem.DataItem as ProjectsItem;
            NavigationItem navItem = _selectedItem as NavigationItem;
            navItemCount = navItem.Items.Count();
            ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
            viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
            viewModel.CurrentXamTreeNode = _selectedNode;
            selectedNode.IsDraggable = viewModel.CurrentNavigationItem.IsDraggable;
            selectedNode.IsDropTarget = viewModel.CurrentNavigationItem.IsDropTarget;
            // Ribbon state is computed before the missing-icon check below, so it uses the status
            // the item had before this click, while the menu is built after that check.
            SetEnableDisableButtons(_ribbonList, projItem.NodeType, navItemCount);
            XamContextMenu contextMenu = sender as XamContextMenu;
            // The menu is emptied each time before the view model is asked for the menu of this
            // node type.
            contextMenu.Items.Clear();
            UpdateActiveNodeMissingIcon(selectedNode);
            contextMenu = (DataContext as ProjectsGroupViewModel).GetContextMenuByNodeType(projItem.NodeType, contextMenu, projItem.Caption, _selectedItem, selectedNode);
        }

        /// <summary>
        /// Refreshes missing or broken icons and drag/drop flags for each newly active node; a null
        /// new node is ignored.
        /// </summary>
        private void _xamDataTree_ActiveNodeChanged(object sender, ActiveNodeChangedEventArgs e)
        {
            if (e.NewActiveTreeNode != null)
            {
                UpdateActiveNodeMissingIcon(e.NewActiveTreeNode);
                SetDragAndDropValue(e.NewActiveTreeNode);
            }
        }

        #region Event Aggregator and Routed Events

        /// <summary>
        /// Finds the tree node holding the published item, selects it, syncs the view model and
        /// ribbon to it and expands its parent. A null item, or one not found in the tree, falls
        /// back to the first root node with the Projects ribbon state. Errors, including a ribbon
        /// list that has not yet arrived, are logged, not thrown.
        /// </summary>
        void ItemDeleted(NavigationItem navItem)
        {
            try
            {
                if (navItem != null)
                {
                    _currentNode = null;
                    TraverseTree(_xamDataTree.Nodes, navItem);
                    if (_currentNode != null)
                    {
                        foreach (XamDataTreeNode node in _xamDataTree.Nodes)
                        {
                            SetDragAndDropValue(node);

                            // First run only: the root nodes themselves are collapsed here,
                            // whereas SetFocusToProjectsNode collapses their children.
                            if (!_afterApplicationLoaded)
                            {
                                node.IsExpanded = false;
                            }
                        }

                        _afterApplicationLoaded = true;
                        _currentNode.IsSelected = true;
                        ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
                        _selectedItem = navItem;
                        viewModel.CurrentNavigationItem = _selectedItem as NavigationItem;
                        // Drag/drop flags are recomputed from node type and status on the item
                        // before being copied to its tree node.
                        viewModel.CurrentNavigationItem.IsDraggable = viewModel.GetDragDropPropertyValues((viewModel.CurrentNavigationItem.DataItem as ProjectsItem).NodeType, DragDropType.Draggable, (viewModel.CurrentNavigationItem.DataItem as ProjectsItem).StatusType);
                        viewModel.CurrentNavigationItem.IsDropTarget = viewModel.GetDragDropPropertyValues((viewModel.CurrentNavigationItem.DataItem as ProjectsItem).NodeType, DragDropType.DropTarget, (viewModel.CurrentNavigationItem.DataItem as ProjectsItem).StatusType);
                        _currentNode.IsDraggable = viewModel.CurrentNavigationItem.IsDraggable;
                        _currentNode.IsDropTarget = viewModel.CurrentNavigationItem.IsDropTarget;
                        viewModel.CurrentXamTreeNode = _currentNode;
                        // _selectedItem was set to navItem just above, so the Folder cases read
                        // this same item's project type and status.
                        SetEnableDisableButtons(_ribbonList, (navItem.DataItem as ProjectsItem).NodeType, navItem.Items.Count);
                        // Only the direct parent is expanded here.
                        if (_currentNode.Manager.ParentNode != null)
                        {
                            _currentNode.Manager.ParentNode.IsExpanded = true;
                        }
                    }
                    else
                    {
                        // After the fallback selection, the ribbon is reset to the Projects root
                        // state with zero children.
                        SetFocusToProjectsNode();
                        SetEnableDisableButtons(_ribbonList, RenneBex.Business.Projects.NodeTypes.Projects, 0);
                    }
                }
                else
                {
                    SetFocusToProjectsNode();
                    SetEnableDisableButtons(_ribbonList, RenneBex.Business.Projects.NodeTypes.Projects, 0);
                }
            }
            catch (Exception ex)
            {
                _logger.Log("Inside ItemDeleted : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : "
                        + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Update expanded state of nodes after renamed.
        /// </summary>
        void AfterNodeRenamed(NavigationItem navItem)
        {
            // Each expanded top-level node is collapsed around the view model's property-change
            // call and then expanded again; collapsed nodes and deeper levels are not touched.
            foreach (XamDataTreeNode node in _xamDataTree.Nodes)
            {
                if (node.IsExpanded)
                {
                    node.IsExpanded = false;
                    (DataContext as ProjectsGroupViewModel).PropertyChangedOnUI();
                    node.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Expands the node for the item that was just opened. If it is not found, nothing is
        /// expanded.
        /// </summary>
        void AfterNodeOpened(NavigationItem navItem)
        {
            _currentNode = null;
            TraverseTree(_xamDataTree.Nodes, navItem);
            if (_currentNode != null)
                _currentNode.IsExpanded = true;
        }

        /// <summary>
        /// Stores the request in the static flag first, so later SetEnableDisableButtons passes
        /// keep it, then applies it directly to every LayoutSettingButtonTool. Expects the ribbon
        /// list to have arrived; a null list throws.
        /// </summary>
        void EnableProjectRibbonItem(bool obj)
        {
            IsLayouteEnableDisable = obj;
            foreach (IRibbonTabItem rib in _ribbonList)
            {
                HomeTab ribTab = rib as HomeTab;
                if (ribTab != null)
                {
                    foreach (RibbonGroup ribbonGroup in ribTab.RibbonGroups)
                    {
                        foreach (ButtonTool buttonTool in ribbonGroup.Items)
                        {
                            if (buttonTool.Id == "LayoutSettingButtonTool")
                            {
                                buttonTool.IsEnabled = obj;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Enables the first item of the ProjectExportImportRibbonGroup in each HomeTab; a tab
        /// without that group is skipped. The item is cast to ButtonTool, so the group must hold at
        /// least one item and that item must be a ButtonTool.
        /// </summary>
        private void EnableExportRibbonItem(bool obj)
        {
            if (_ribbonList != null)
            {
                foreach (IRibbonTabItem ribbonTabItem in _ribbonList)
                {
                    HomeTab homeTab = ribbonTabItem as HomeTab;
                    if (homeTab != null)
                    {
                        RibbonGroup ribbonGroup = homeTab.RibbonGroups.Where(ee => ee.Id == "ProjectExportImportRibbonGroup").FirstOrDefault();
                        if (ribbonGroup != null)
                        {
                            var buttonTool = (ButtonTool)ribbonGroup.Items.GetItemAt(0);
                            if (buttonTool != null)
                                buttonTool.IsEnabled = true;
                        }
                    }
                }
            }
    }
        #endregion

        /// <summary>
        /// Clearing the text raises TextChanged, whose empty-text path makes every filtered node
        /// visible again.
        /// </summary>
        private void clearBtn_Click(object sender, RoutedEventArgs e)
        {
            SearchBoxView.Text = string.Empty;
        }

        /// <summary>
        /// Filters only the children of the second top-level node, so the tree needs at least two
        /// roots. The subtree is expanded first so that matches at any depth can be seen, then each
        /// node's IsVisible is set.
        /// </summary>
        private void SearchBoxView_TextChanged(object sender, TextChangedEventArgs e)
        {
            string searchText = SearchBoxView.Text;
            XamDataTreeNodesCollection enterpriseNodes = _xamDataTree.Nodes[1].Nodes;
            ExpandTree(enterpriseNodes);
            SetXamTreeNodeVisibility(enterpriseNodes, searchText);
        }

        /// <summary>
        /// Expands every node in the collection and, recursively, all their descendants; nodes
        /// already open are left alone.
        /// </summary>
        private void ExpandTree(XamDataTreeNodesCollection nodes)
        {
            foreach (var xamDataTreeNode in nodes)
            {
                if (!xamDataTreeNode.IsExpanded)
                {
                    xamDataTreeNode.IsExpanded = true;
                }

                ExpandTree(xamDataTreeNode.Nodes);
            }
        }

        /// <summary>
        /// Sets each node's visibility from its own caption alone, so a parent that does not match
        /// is hidden even when a child matches. Example: search "bet" becomes "BET"; parent "Alpha"
        /// is hidden and its child "Beta" is shown. Whitespace-only text is not empty but trims to
        /// "", which every caption contains, so all nodes are shown.
        /// </summary>
        private void SetXamTreeNodeVisibility(XamDataTreeNodesCollection nodes, string searchText)
        {
            try
            {
                string searchTextFormatted = searchText.ToUpper().Trim();
                foreach (var xamDataTreeNode in nodes)
                {
                    NavigationItem navItem = xamDataTreeNode.Data as NavigationItem;
                    // Emptiness is tested on the raw text, while matching uses the trimmed,
                    // upper-cased form.
                    if (string.IsNullOrEmpty(searchText))
                    {
                        navItem.IsVisible = true;
                    }
                    else if (navItem.Caption.ToUpper().StartsWith(searchTextFormatted) || navItem.Caption.ToUpper().Contains(searchTextFormatted))
                    {
                        navItem.IsVisible = true;
                    }
                    else
                    {
                        navItem.IsVisible = false;
                    }

                    // The recursive call passes the raw text, so each level formats it again.
                    if (xamDataTreeNode.HasChildren)
                    {
                        SetXamTreeNodeVisibility(xamDataTreeNode.Nodes, searchText);
                    }
                }
            }
            catch (Exception ex)
            {
                // An error, such as a node without a NavigationItem, ends this level's pass and is
                // logged at medium priority; the remaining nodes at that level keep their previous
                // visibility.
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }

        }
        #endregion User Area View

        #region XamNavigationContainer View

        /// <summary>
        /// Depth-first search for the node whose Data matches this item. The return ends only the
        /// current level; outer levels keep scanning their remaining siblings, so if the item
        /// appears more than once the slot ends with the last match.
        /// </summary>
        void TraverseTree(XamDataTreeNodesCollection nodes, NavigationItem navItem)
        {
            try
            {
                foreach (XamDataTreeNode node in nodes)
                {
                    if (node.Data == navItem)
                    {
                        _currentNode = node;
                        return;
                    }
                    else if (node.HasChildren)
                    {
                        TraverseTree(node.Nodes, navItem);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is caught at the level where it happened and logged; the outer levels
                // then continue their search.
                _logger.Log("Inside TraverseTree : " + Environment.NewLine + ex.ToString() + Environment.NewLine + "StackTrace : "
                        + ex.StackTrace + Environment.NewLine + "InnerException : " + ex.InnerException, Category.Exception, Priority.High);
            }
        }
        #endregion XamNavigationContainer View

        #region Drag And Drop Functionality

        /// <summary>
        /// Moves the dragged node onto the drop target. OnFilesClickEnterprise is awaited first: a
        /// false result moves the original node, while a true one may swap the source item for its
        /// reloaded copy or mark it deleted. Afterwards the source's icons and both nodes'
        /// drag/drop flags are refreshed, except when the source was deleted.
        /// </summary>
        async private void _xamDataTree_NodeDragDrop(object sender, TreeDropEventArgs e)
        {
            try
            {
                ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;

                // When either end is not a tree node control, no move happens and only the flag
                // refresh runs for whichever end is one.
                var dropTargetControl = e.DragDropEventArgs.DropTarget as XamDataTreeNodeControl;
                var dragSourceControl = e.DragDropEventArgs.DragSource as XamDataTreeNodeControl;
                NavigationItem srcNavItem = null;
                bool checkParent = true;
                if (dropTargetControl != null && dragSourceControl != null)
                {
                    var sourceNode = dragSourceControl.Node;
                    var destNode = dropTargetControl.Node;
                    if (destNode != null && sourceNode != null)
                    {
                        // The awaited flag decides which item is moved. A reloaded item is found
                        // under Proj_Id's string form, e.g. Proj_Id 42 under "42".
                        var updateFlag = await viewModel.OnFilesClickEnterprise(sourceNode.Data as NavigationItem);
                        bool isDeleted = updateFlag;
                        srcNavItem = sourceNode.Data as NavigationItem; 
                        if (isDeleted)
                        {
                            var sourceProjectsItem = srcNavItem.DataItem as ProjectsItem;
                            // A true result with neither a reload entry nor IsDeleted set keeps
                            // the original item. That item is then moved through the node
                            // TraverseTree finds for it, if any.
                            if (viewModel.ReloadedNavItems.ContainsKey(sourceProjectsItem.Proj_Id.ToString()))
                                srcNavItem = viewModel.ReloadedNavItems[sourceProjectsItem.Proj_Id.ToString()];
                            else if (sourceProjectsItem.IsDeleted)
                            {
                                // A deleted source clears checkParent, which skips both flag
                                // refreshes below, and leaves srcNavItem null, which skips the
                                // icon update.
                                checkParent = false;
                                srcNavItem = null;
                            }
                            if (srcNavItem != null)
                            {
                                _currentNode = null;
                                // The reloaded item is held by a different tree node than the
                                // dragged one, so its node is looked up before the move; if it is
                                // not in the tree nothing is moved.
                                TraverseTree(_xamDataTree.Nodes, srcNavItem);
                                if (_currentNode != null)
                                    viewModel.DragDropNode(_currentNode, destNode);
                            }
                        }
                        else
                        {
                            // Without a reload, the node that was dragged is moved as is.
                            viewModel.DragDropNode(sourceNode, destNode);
                        }
                        //update empty project icon for active node.
                        if (srcNavItem != null)
                            UpdateActiveNodeMissingIcon(sourceNode);
                    }
                }
                // Both ends get their flags recomputed from their current node type and status
                // after the move.
                if (dragSourceControl != null && checkParent)
                {
                    var sourceNode = dragSourceControl.Node;
                    SetDragAndDropValue(sourceNode);
                }
                if (dropTargetControl != null && checkParent)
                {
                    var destNode = dropTargetControl.Node;
                    SetDragAndDropValue(destNode);

                }
            }
            catch (Exception)
            {
            }
            e.Handled = true;
        }

        /// <summary>
        /// Recomputes a node's IsDraggable and IsDropTarget from its item's node type and status
        /// through the view model, then raises the view model's UI property change. A null node is
        /// ignored; a node without a NavigationItem wrapping a ProjectsItem throws.
        /// </summary>
        private void SetDragAndDropValue(XamDataTreeNode sourceNode)
        {
            if (sourceNode == null)
                return;
            var navItem = sourceNode.Data as NavigationItem;
            var projItem = navItem.DataItem as ProjectsItem;
            sourceNode.IsDraggable = (DataContext as ProjectsGroupViewModel).GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType);
            sourceNode.IsDropTarget = (DataContext as ProjectsGroupViewModel).GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType);
            (DataContext as ProjectsGroupViewModel).PropertyChangedOnUI();
        }

        #endregion

        #region Double Click

        /// <summary>
        /// Acts on the view model's current item, set when a node became active or was
        /// right-clicked, not on the element under the pointer.
        /// </summary>
        async private void _xamDataTree_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a pressed-button state proceeds; otherwise the event is just marked handled.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                ProjectsGroupViewModel viewModel = DataContext as ProjectsGroupViewModel;
                if (viewModel.CurrentNavigationItem != null)
                {
                    NavigationItem srcNavItem = viewModel.CurrentNavigationItem;
                    var updateFlag = await viewModel.OnFilesClickEnterprise(viewModel.CurrentNavigationItem);
                    // On a true result the reloaded copy replaces the item when one exists under
                    // Proj_Id's string key, and a deleted item becomes null; DoublClickNode is
                    // called in every case, with null for a deleted item.
                    if (updateFlag)
                    {
                        var sourceProjectsItem = srcNavItem.DataItem as ProjectsItem;
                        if (viewModel.ReloadedNavItems.ContainsKey(sourceProjectsItem.Proj_Id.ToString()))
                            srcNavItem = viewModel.ReloadedNavItems[sourceProjectsItem.Proj_Id.ToString()];
                        else
                        {
                            var tmpDataItem = srcNavItem.DataItem as ProjectsItem;
                            if (tmpDataItem.IsDeleted)
                            {
                                srcNavItem = null;
                            }
                        }
                        viewModel.DoublClickNode(srcNavItem);
                    }
                    else 
                    {
                        viewModel.DoublClickNode(srcNavItem);
                    }
                    
                    // The item's tree node is looked up afresh because a reloaded item is held by
                    // a different node; when none is found both refresh calls return at once on
                    // the null node.
                    if (srcNavItem != null)
                    {
                        _currentNode = null;
                        TraverseTree(_xamDataTree.Nodes, srcNavItem as NavigationItem);
                        SetDragAndDropValue(_currentNode);
                        //update empty project icon for active node.
                        UpdateActiveNodeMissingIcon(_currentNode);
                    }
                }
            }
            e.Handled = true;
        }
        #endregion

        #region Drag

        /// <summary>
        /// Cancels the drag when the view model reports the node's type and status as not
        /// draggable. A DragEnter handler is then attached to the source's drag settings so that
        /// each target node's flags are recomputed as the pointer enters it.
        /// </summary>
        private void _xamDataTree_NodeDraggingStart(object sender, Infragistics.DragDrop.DragDropStartEventArgs e)
        {
            var dragSourceControl = e.DragDropEventArgs.DragSource as XamDataTreeNodeControl;
            var navItem = (dragSourceControl.Node.Data as NavigationItem);
            var projItem = navItem.DataItem as ProjectsItem;
            if (!(DataContext as ProjectsGroupViewModel).GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType))
                e.Cancel = true;

            Infragistics.DragDrop.DragSource src = Infragistics.DragDrop.DragDropManager.GetDragSource(e.DragDropEventArgs.DragSource);
            src.DragEnter += new EventHandler<Infragistics.DragDrop.DragDropCancelEventArgs>(src_DragEnter);
        }

        void src_DragEnter(object sender, Infragistics.DragDrop.DragDropCancelEventArgs e)
        {

            // Only tree node controls are handled; other targets keep their settings.
            if (e.DropTarget is Infragistics.Controls.Menus.XamDataTreeNodeControl)
            {
                XamDataTreeNode node = (e.DropTarget as Infragistics.Controls.Menus.XamDataTreeNodeControl).Node;
                if (node != null)
                {
                    NavigationItem navItem = (node.Data as NavigationItem);
                    ProjectsItem projItem = navItem.DataItem as ProjectsItem;
                    // Recomputing on entry lets the target's current status, such as a fresh
                    // OutDated mark, decide whether it can be dragged or accept a drop.
                    node.IsDraggable = (DataContext as ProjectsGroupViewModel).GetDragDropPropertyValues(projItem.NodeType, DragDropType.Draggable, projItem.StatusType);
                    node.IsDropTarget = (DataContext as ProjectsGroupViewModel).GetDragDropPropertyValues(projItem.NodeType, DragDropType.DropTarget, projItem.StatusType);
                }
            }
        }
        #endregion
    }
}
