/*
 * Builds the right-click menu for one node of the projects navigation tree by appending
 * XamMenuItem entries to a menu the caller passes in, then returning that same menu. The node kind
 * picks one switch case, and each entry binds one of the view model's commands with the selected
 * navigation item as its CommandParameter, so the command receives the node it acts on. Which
 * entries appear depends on state shared with the rest of the view model: whether any child of
 * OpenNavigationItem has a RefId equal to the node's NodeId, the project's StatusType and
 * ProjectType, and, for nodes under the open group, whether a backing file or project is found.
 * Nothing is removed from the menu first, so each build needs an empty menu from the caller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Infragistics.Controls.Menus;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects.Resources;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        /// <summary>
        /// Fills menu for a single tree node and returns the same instance. nodeTypes selects
        /// exactly one case, and every case ends in break. A value that matches no case adds
        /// nothing, and the menu comes back as it was passed in. caption goes into several headers
        /// as the resource text, a space, and the caption in double quotes. For example, caption
        /// Budget produces the Rename text followed by "Budget" in quotes. Entries are only ever
        /// appended, so a menu reused without clearing keeps the entries from the previous build as
        /// well.
        /// </summary>
        public XamContextMenu GetContextMenuByNodeType( NodeTypes nodeTypes, XamContextMenu menu, string caption, INavigationItem selectedItem, XamDataTreeNode treeNode ) {
            // The as cast yields null when DataItem is not a ProjectsItem. Every case except
            // Projects and Open reads a member of projectItem, so those node kinds need a
            // ProjectsItem behind the navigation item. selectedItem itself must be non-null,
            // because DataItem is read before the switch runs.
            var projectItem = selectedItem.DataItem as ProjectsItem;

            // Only the six Open_* cases assign this flag. There it records whether the backing
            // file or project was found, and it gates their Refresh entry. In every other case it
            // stays false and is never read.
            var itemExists = false;
            
            // Within each case, entries are added in the order they appear below, so reordering
            // the Add calls reorders the menu. The cases themselves can be moved freely, since
            // none falls through.
            switch ( nodeTypes ) {
                case NodeTypes.Projects:
                    // The portfolio root offers only Create Portfolio and reads neither
                    // projectItem nor status, so it works for any DataItem. Each icon is a pack
                    // URI into the RenneBex.Modules.Projects assembly. The file name must
                    // match the embedded resource exactly as spelled, such as
                    // DeleteFlolder_16x16.png, or building the menu fails. A new Image element is
                    // created for every entry on every build.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_CreatePortfolio_Text,
                        Command = NewFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Create_portfolio_icon_16x16.png" ) ) }
                    } );
                    break;

                // This is the group node that holds the open projects. Its single entry is always
                // added but is enabled only when something sits below the group. For example, with
                // three open projects underneath, Items.Count is 3 and the entry is clickable;
                // with none, it is shown greyed out.
                case NodeTypes.Open:
                    // need to only allow this if there are items under Open to close
                    var hasItems=false;
                    // This case uses the navigation item itself rather than its DataItem. The as
                    // cast gives null for anything that is not a NavigationItem, and reading Items
                    // on null throws, so this case relies on the Open node being a NavigationItem.
                    NavigationItem n = selectedItem as NavigationItem;
                    // Only direct children are counted. A single child of any kind is enough to
                    // enable the entry.
                    if(n.Items.Count > 0){
                        hasItems = true;
                    }
                    menu.Items.Add( new XamMenuItem
                    {
                        IsEnabled = hasItems,  // if hasItems, then this will be enabled, otherwise it will be disabled
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text,
                        Command = CloseAllFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Close_project_icon_16x16.png" ) ) }
                    } );
                    break;

                // Saved project nodes get up to five entries, in this order: Create Portfolio,
                // Open All, Rename, Delete, Refresh. For example, a node with ProjectType None
                // that is not open and is OutDated gets all five. The same node, once open and up
                // to date, gets only Create Portfolio and Delete.
                case NodeTypes.Folder:
                    // Only allow saved projects under portfolios.
                    if ( projectItem.ProjectType == ProjectTypes.None ) {
                        // This entry is added only when ProjectType is None; any other type skips
                        // straight to the open check. It binds the same NewFolderCommand as the
                        // root case, with this node as the parameter.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_CreatePortfolio_Text,
                            Command = NewFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Create_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    // Allow MS Projects handling if project is closed.
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        // The Any test scans the children of OpenNavigationItem for one whose
                        // ProjectsItem RefId equals this node's NodeId, and stops at the first
                        // match. Open All and Rename are added only when nothing matches. With no
                        // open children the test is false and both entries appear. Each open child
                        // must carry a ProjectsItem, because the lambda dereferences the cast
                        // result without a null check.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );
                        // Rename sits inside the same condition as Open All, so both disappear
                        // together as soon as an open child references this node.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    // Delete is added whether or not the node is open, so an open project still
                    // offers it. Its header carries the quoted caption.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Refresh depends only on StatusType being OutDated. Unlike the Open_*
                        // cases, it does not look at open state or file existence. Its header has
                        // no caption.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // File nodes get the Folder menu without Create Portfolio: Open All and Rename
                // while not open, Delete always, and Refresh when OutDated. They bind the same
                // folder commands, so those commands receive both folder and file items through
                // CommandParameter.
                case NodeTypes.File:
                    // Allow MS Projects handling if project is closed.
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        // Same RefId-against-NodeId test as the Folder case. Here an open copy of
                        // the file hides both Open All and Rename.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    // Delete appears in every state of this node kind. For example, an open file
                    // that is up to date shows Delete as its only entry.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Refresh is the last entry, so whenever it is present it sits below
                        // Delete.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // SQLite folder nodes build the same four-entry pattern as File: Open All and
                // Rename while not open, then Delete, then Refresh when OutDated.
                case NodeTypes.Folder_SQLite:
                    // The open test is evaluated on every menu build and walks the open children
                    // until a RefId equals NodeId. Its cost grows with the number of open
                    // projects.
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        // The Rename header quotes the caption, while the Open All header just
                        // above does not. The Files_* cases do the reverse for Open All.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    // Delete is bound to DeleteFolderCommand for every node kind in this method,
                    // including file nodes and the Remove and Close entries further down.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // SQLite file nodes: same entries, conditions and order as the SQLite folder case.
                case NodeTypes.File_SQLite:
                    // This check, like the others, needs projectItem to be non-null, since NodeId
                    // is read inside the lambda for each open child it examines.
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // MSSQL folder nodes: same entries, conditions and order as the other
                // saved-project cases without Create Portfolio.
                case NodeTypes.Folder_MSSQL:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // For example, an MSSQL folder that is open and OutDated shows Delete
                        // followed by Refresh, with no Open All or Rename.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // MSSQL file nodes: the same entries and conditions as MSSQL folder nodes.
                case NodeTypes.File_MSSQL:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text,
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RenameMenu_Text + " \"" + caption + "\"",
                            Command = RenameFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Rename_2_16x16.png" ) ) }
                        } );
                    }

                    // The header is the delete text, a space and the caption in quotes. An empty
                    // caption still leaves the pair of quotes in the header.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_DeleteMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // The Files_* family differs from the saved-project cases in three ways. The Open
                // All header also carries the quoted caption. AddToPortfolio takes the place of
                // Rename. The removal entry uses the Remove text while still binding
                // DeleteFolderCommand. For example, a node that is not open and is OutDated shows
                // Open All "x", Add to Portfolio, Remove "x", then Refresh.
                case NodeTypes.Files_Folder:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        // Open All is shown only while no open child references this node. Once
                        // the node is open, Add to Portfolio is hidden along with it.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        // The Add to Portfolio header has no caption. AddToPortfolioCommand
                        // receives the navigation item, so what gets added is decided from that
                        // item.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    // The wording is Remove, but the bound command is DeleteFolderCommand. What
                    // removal means for this node kind is therefore decided by that command's
                    // handling of the item passed to it.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Same OutDated-only rule as the saved-project cases; no file check is
                        // made here.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // File variant of Files_Folder, with the same four possible entries in the same
                // order.
                case NodeTypes.Files_File:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // SQLite variant of the Files_* menu: the same open test, entries and order as
                // Files_Folder.
                case NodeTypes.Files_SQLite_Folder:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    // Remove is added in every state, so an open, up-to-date node of this kind
                    // shows only Remove.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // SQLite file variant of the Files_* menu, identical in entries and conditions.
                case NodeTypes.Files_SQLite_File:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // MSSQL folder variant of the Files_* menu, identical in entries and conditions.
                case NodeTypes.Files_MSSQL_Folder:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // MSSQL file variant of the Files_* menu, identical in entries and conditions.
                case NodeTypes.Files_MSSQL_File:
                    if ( !OpenNavigationItem.Items.Any( ee => ( ee.DataItem as ProjectsItem ).RefId == projectItem.NodeId ) ) {
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_OpenAllMenu_Text + " \"" + caption + "\"",
                            Command = OpenAllFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Open_portfolio_icon_16x16.png" ) ) }
                        } );

                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_AddToPortfolioMenu_Text,
                            Command = AddToPortfolioCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Add_portfolio_icon_16x16.png" ) ) }
                        } );
                    }

                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.ProjectContextMenuItem_RemoveMenu_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );

                    // Allow refresh if MS Projects are open and need it.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Refresh comes last here too, after Remove.
                        menu.Items.Add( new XamMenuItem {
                            Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                            Command = RefreshFolderCommand,
                            CommandParameter = selectedItem,
                            Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                        } );
                    }
                    break;

                // Nodes under the open group get at most two entries: a Close entry that is always
                // present, and Refresh. Refresh needs the node to be OutDated and its backing file
                // or project to be found.
                case NodeTypes.Open_Folder:
                    // The header uses the close-all text plus the quoted caption, but the command
                    // bound is DeleteFolderCommand, the same one the Delete entries use. The item
                    // passed as parameter is the open node itself.
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if MS Projects are open and need it. (should already be handled)
                    itemExists = System.IO.File.Exists( projectItem.Path );

                    // The line above tests projectItem.Path with File.Exists. That call returns
                    // false rather than throwing for a null, empty or malformed path, or when
                    // access is denied, so a bad path only hides Refresh. The test runs before the
                    // status check, so the disk is read on every build even when the node is not
                    // OutDated.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Both conditions must hold. For example, an OutDated node whose file is
                        // missing shows only the Close entry.
                        if ( itemExists ) // Only show if file exists...
                        {
                            // In this case the Refresh header includes the quoted caption, which
                            // no other Open_* case does.
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text + " \"" + caption + "\"",
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

                // This case tests SQLitePath with File.Exists, not Path, so it depends on that
                // property being filled in.
                case NodeTypes.Open_File:
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if MS Projects are open and need it. (should already be handled)
                    itemExists = System.IO.File.Exists( projectItem.SQLitePath );

                    // The existence test above has already run by this point. A false result from
                    // File.Exists leaves this node with the Close entry alone.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        if ( itemExists ) // Only show if file exists...
                        {
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

                // Here the existence flag comes from CheckForMissingProjectUnderOpen. A true
                // result is what lets Refresh appear, and the call runs on every build regardless
                // of StatusType.
                case NodeTypes.Open_SQLite_Folder:
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // for missing project under open menu
                    itemExists = CheckForMissingProjectUnderOpen( projectItem );
                    // Refresh is added only when StatusType is OutDated and the helper returned
                    // true.
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        if ( itemExists ) // Only show if SQLite exists...
                        {
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

                // Uses CheckForMissingSQLUnderOpen for the existence flag, the same helper the
                // MSSQL file case uses.
                case NodeTypes.Open_SQLite_File:
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // for missing project under open menu
                    itemExists = CheckForMissingSQLUnderOpen( projectItem );
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        if ( itemExists ) // Only show if SQLite exists...
                        {
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

                // For this node kind the flag comes from File.Exists on SQLitePath. A null or
                // missing path hides Refresh without raising an error.
                case NodeTypes.Open_MSSQL_Folder:
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if SQLite is open and need it.
                    // If file is missing, do not show
                    itemExists = System.IO.File.Exists( projectItem.SQLitePath );
                    
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        // Both conditions must hold for Refresh. An up-to-date node skips this
                        // block whatever the existence result was.
                        if ( itemExists ) // Only show if file exists...
                        {
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

                // Shares CheckForMissingSQLUnderOpen with Open_SQLite_File. Changing that helper
                // changes when Refresh appears for both node kinds.
                case NodeTypes.Open_MSSQL_File:
                    menu.Items.Add( new XamMenuItem {
                        Header = ResourceStrings.OpenContextMenuItem_CloseAll_Text + " \"" + caption + "\"",
                        Command = DeleteFolderCommand,
                        CommandParameter = selectedItem,
                        Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/DeleteFlolder_16x16.png" ) ) }
                    } );
                    
                    // Allow refresh if SQLite is open and need it.
                    // If file is missing, do not show
                    itemExists = CheckForMissingSQLUnderOpen( projectItem );
                    if ( projectItem.StatusType == StatusTypes.OutDated ) {
                        if ( itemExists ) // Only show if file exists...
                        {
                            menu.Items.Add( new XamMenuItem {
                                Header = ResourceStrings.ProjectContextMenuItem_RefreshMenu_Text,
                                Command = RefreshFolderCommand,
                                CommandParameter = selectedItem,
                                Icon = new Image { Source = BitmapFrame.Create( new Uri( "pack://application:,,,/RenneBex.Modules.Projects;component/Images/Reload_16x16.png" ) ) }
                            } );
                        }
                    }
                    break;

            }
            
            // This is the same menu object that was passed in, now with this node's entries
            // appended after anything it already held.
            return menu;
        }
    }
}
