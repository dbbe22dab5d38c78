/*
 * Backs a dialog that creates a folder node in the project navigation tree or renames a node in
 * it. The mode comes from the first key of ViewParameters.parametersLookup:
 * "NewFolderNavigationItems" adds a child, and "RenameFolderNavigationItems" renames, which also
 * needs "ParentNavigationItem". Both modes change the ProjectsItem data model and its
 * NavigationItem together, then call _projectsService.Save and close the dialog. A name that
 * clashes with a sibling shows a message and leaves the dialog open. In rename mode the
 * constructor fills in the current caption.
 */
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenneBex.Modules.Projects.Views
{
    public class ProjectAddNewFolderViewModel : ProjectsViewModelBase
    {
        protected IProjectsService _projectsService;
        protected IProjectReaderService _projectReader;
        private IDialogService _dialogService { get; set; }
        public DelegateCommand<RibbonLessDialog> OkCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }
        public string _FolderName { get; set; }
        public string FolderName
        {
            get { return _FolderName; }
            set
            {
                _FolderName = value;
                OnPropertyChanged("FolderName");
                OkCommand.RaiseCanExecuteChanged();
            }
        }

        public ProjectAddNewFolderViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _dialogService = dialogService;
            _projectsService = projectsService;
            // The commands must exist before FolderName is assigned below, because its setter
            // calls OkCommand.RaiseCanExecuteChanged.
            this.OkCommand = new DelegateCommand<RibbonLessDialog>(ExecuteOkCommand, CanExecuteOkCommand);
            this.CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            // The mode key has to be the first key the lookup enumerates; if another key comes
            // first, no caption is filled in here and neither branch of ExecuteOkCommand runs.
            if (ViewParameters.parametersLookup.Keys.FirstOrDefault() == "RenameFolderNavigationItems")
            {
                var localNavigationItems = (NavigationItem)ViewParameters.parametersLookup["RenameFolderNavigationItems"];
                FolderName = localNavigationItems.Caption;
            }
        }

        protected virtual void ExecuteOkCommand(RibbonLessDialog dialog)
        {
            #region "Create New Folder"
            if (ViewParameters.parametersLookup.Keys.FirstOrDefault() == "NewFolderNavigationItems")
            {
                // Trim makes a name of only spaces count as empty, which matches the rule in
                // CanExecuteOkCommand.
                if (!string.IsNullOrEmpty(FolderName.Trim()))
                {
                    var localNavigationItems = (NavigationItem)ViewParameters.parametersLookup["NewFolderNavigationItems"];
                    // If the stored item is null, nothing happens and the dialog stays open.
                    if (localNavigationItems != null)
                    {
                        // The clash check ignores case and surrounding spaces, so typing "reports"
                        // next to an existing "Reports " shows the exists message and returns
                        // without adding anything.
                        if (localNavigationItems.Items.Any(ee => ee.Caption.ToLower().Trim() == this.FolderName.ToLower().Trim()))
                        {
                            MsgBox.Show(Resources.ResourceStrings.MessagePortfolioExist_Title_Text,
                                            Resources.ResourceStrings.MessagePortfolioExist_Message_Text,
                                            MessageBoxButtons.OK);
                            return;
                        }

                        // The new ProjectsItem goes into the parent's Children, and its
                        // NavigationItem goes into the parent's Items. The data node gets two
                        // fresh Guids, and the navigation node gets a third, so their NodeIds
                        // differ. Caption keeps the name as typed, without trimming.
                        var localParentProjectItems = localNavigationItems.DataItem as ProjectsItem;
                        var newItem = new ProjectsItem
                        {
                            NodeId = Guid.NewGuid().ToString(),
                            UniqueNodeId = Guid.NewGuid().ToString(),
                            Caption = FolderName,
                            NodeType = Business.Projects.NodeTypes.Folder,
                            ProjectType = Business.Projects.ProjectTypes.None,
                            Path = string.Empty
                        };
                        localParentProjectItems.Children.Add(newItem);
                        var newNavItem = new NavigationItem
                        {
                            NodeId = Guid.NewGuid().ToString(),
                            Caption = newItem.Caption,
                            ExpandedImagePath = "/RenneBex.Modules.Projects;component/Images/folder_open.png",
                            CollapsedImagePath = "/RenneBex.Modules.Projects;component/Images/folder_closed.png",
                            CanNavigate = true,
                            NavigationPath = "ProjectsView",
                            DataItem = newItem,
                            ToolTip = null,
                            IsDraggable = true,
                            IsDropTarget = true
                        };

                        localNavigationItems.Items.Add(newNavItem);
                        // Save is called only after both the data tree and the navigation tree
                        // hold the new folder.
                        this._projectsService.Save();
                        dialog.Close();
                    }
                }
                else
                {
                    MsgBox.Show(Resources.ResourceStrings.MessagePortfolioName_RequiredTitle_Text,
                                    Resources.ResourceStrings.MessagePortfolioName_RequiredMessage_Text,
                                    MessageBoxButtons.OK);
                    return;
                }
            }
            #endregion
            #region "Rename Folder"
            else if (ViewParameters.parametersLookup.Keys.FirstOrDefault() == "RenameFolderNavigationItems")
            {

                if (!string.IsNullOrEmpty(FolderName.Trim()))
                {
                    var localParentNavigationItems = (NavigationItem)ViewParameters.parametersLookup["ParentNavigationItem"];
                    var localNavigationItems = (NavigationItem)ViewParameters.parametersLookup["RenameFolderNavigationItems"];
                    if (localParentNavigationItems != null && localNavigationItems != null)
                    {
                        // The node being renamed is left out of the clash check by NodeId, so
                        // changing only the case of its own name, for example "Docs" to "docs", is
                        // allowed.
                        if (localParentNavigationItems.Items.Any(ee => ee.Caption.ToLower().Trim() == this.FolderName.ToLower().Trim() && ee.NodeId != localNavigationItems.NodeId))
                        {
                            var projectsItem = localNavigationItems.DataItem as ProjectsItem;
                            // The message depends on the node's type: folders get the
                            // portfolio-exists text and files get the file-exists text. Any other
                            // type returns with no message.
                            if (projectsItem.NodeType == Business.Projects.NodeTypes.Folder)
                            {
                                MsgBox.Show(Resources.ResourceStrings.MessagePortfolioExist_Title_Text,
                                                Resources.ResourceStrings.MessagePortfolioExist_Message_Text,
                                                MessageBoxButtons.OK);
                            }
                            else if (projectsItem.NodeType == Business.Projects.NodeTypes.File)
                            {
                                MsgBox.Show(Resources.ResourceStrings.MessageFileExist_Title_Text,
                                                Resources.ResourceStrings.MessageFileExist_Message_Text,
                                                MessageBoxButtons.OK);
                            }
                            return;
                        }
                        else
                        {
                            //Rename the Project , Project Folder , ProjectGroup
                            var localProjectsItems = localNavigationItems.DataItem as ProjectsItem;
                            // The new name is trimmed and written to both the data item and the
                            // navigation item before saving.
                            localProjectsItems.Caption = this.FolderName.Trim();
                            localNavigationItems.Caption = this.FolderName.Trim();
                            //update the local data source
                            this._projectsService.Save();
                            dialog.Close();
                        }
                    }
                }
                else
                {
                    MsgBox.Show(Resources.ResourceStrings.MessagePortfolioName_RequiredTitle_Text,
                                    Resources.ResourceStrings.MessagePortfolioName_RequiredMessage_Text,
                                    MessageBoxButtons.OK);
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds a regex character class from Path.GetInvalidPathChars, escaped so that no
        /// character acts as regex syntax. It returns false if testName contains any of those
        /// characters.
        /// </summary>
        private bool IsValidFilename(string testName)
        {
            Regex containsABadCharacter = new Regex("[" + Regex.Escape(new string(Path.GetInvalidPathChars())) + "]");
            if (containsABadCharacter.IsMatch(testName)) { return false; };

            return true;
        }

        protected virtual bool CanExecuteOkCommand(RibbonLessDialog obj)
        {
            // OK is enabled only for a name that is not null, empty or whitespace; this also keeps
            // the Trim calls in ExecuteOkCommand from receiving null when the command is run
            // through its CanExecute check.
            if (!string.IsNullOrWhiteSpace(this.FolderName)) return true;
            return false;
        }

        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }

        protected virtual bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }
    }
}
