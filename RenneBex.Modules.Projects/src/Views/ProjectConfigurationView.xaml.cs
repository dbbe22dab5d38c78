/*
 * Code-behind for a project configuration dialog with four sources: MPP, SQLite and XER files
 * picked through three folder-tree/file-list pairs, a SQL Server connection, and web locations
 * shown in an embedded Chromium browser. File-list selections go into one shared dictionary keyed
 * by display name, and each handler passes it to the view model. A double-click publishes the
 * chosen file through the event aggregator and closes the window. Web URL lists live in text files
 * under the roaming application data Temp folder; the remove handlers rewrite those files and ask
 * the view model to reload them. The constructor must call InitializeComponent before
 * SetComputerRootDirectory and InitWebBrowser, because both use named controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CefSharp;
using LogicNP.FileViewControl;
using LogicNP.FolderViewControl;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using Prism.Events;
using Prism.Logging;
using Application = System.Windows.Application;
using Config = RenneBex.Services.Config;
using MessageBox = System.Windows.MessageBox;
namespace RenneBex.Modules.Projects.Views
{
    /// <summary>
    /// Interaction logic for ProjectConfigurationView.xaml
    /// </summary>
    public partial class ProjectConfigurationView 
    {
        /// <summary>
        /// Kept so handlers outside the constructor can publish events.
        /// </summary>
        protected IEventAggregator _EventAggregator { get; private set; }
        /// <summary>
        /// Used by the browser, download and remove handlers to log caught exceptions instead of
        /// letting them escape.
        /// </summary>
        protected ILoggerFacade _logger { get; private set; }
        /// <summary>
        /// Flipped on every call to LoadFileAfterDblClick, which publishes a file only when this
        /// was false before the call.
        /// </summary>
        private bool IsFileLoaded { get; set; }
        /// <summary>
        /// Keyed by DisplayName, so two items with the same display name share one entry. Each
        /// selection handler hands this same instance to the view model.
        /// </summary>
        private Dictionary<string, ProjectConfigurationViewModel.FileSystemItem> selectedItems = new Dictionary<string, ProjectConfigurationViewModel.FileSystemItem>();

        public ProjectConfigurationView(ProjectConfigurationViewModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel, eventAggregator)
        {
            this._EventAggregator = eventAggregator;
            this._logger = logger;
            InitializeComponent();
            SetComputerRootDirectory();
            // The event re-runs the full folder and file view setup, which again adds the
            // right-click handlers.
            eventAggregator.GetEvent<SetConfigurationRootDirectory>().Subscribe((str) => SetComputerRootDirectory(str));
            eventAggregator.GetEvent<SetFocusToOkBtnAfterSQLConnection>().Subscribe(SetFocusAfterSQLConnect);
            eventAggregator.GetEvent<SetWebBrowserUrlEvent>().Subscribe(NavigateToUrl);
            IsFileLoaded = false;
            // The browser handlers are attached after the folder views are set up and after the
            // event subscriptions.
            InitWebBrowser();
        }
        #region "WebBrowser"
        /// <summary>
        /// Gives the browser its menu handler and hooks three callbacks: download progress,
        /// redirect and frame load end.
        /// </summary>
        private void InitWebBrowser()
        {
            webBrowser.MenuHandler = new MenuHandler();
            var handler = new DownloadHandler();
            handler.OnDownloadUpdatedFired += Handler_OnDownloadUpdatedFired;
            webBrowser.DownloadHandler = handler;
            var rhandler = new RequestHandler();
            rhandler.AfterRedirectOccured += RequestHandler_AfterRedirectOccured;
            webBrowser.RequestHandler = rhandler;
            webBrowser.FrameLoadEnd += WebBrowser_FrameLoadEnd;
        }

        /// <summary>
        /// CefSharp raises FrameLoadEnd off the UI thread, so the view model update is marshalled
        /// to the application dispatcher. It clears the busy flag once any frame finishes loading.
        /// </summary>
        void WebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var viewModel = this.DataContext as ProjectConfigurationViewModel;
                viewModel.IsBusy = false;
            }));
        }

        /// <summary>
        /// On a redirect, this shows the browser and sets a static flag on the view model class.
        /// The flag is shared by every view model instance.
        /// </summary>
        void RequestHandler_AfterRedirectOccured(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var viewModel = this.DataContext as ProjectConfigurationViewModel;
                viewModel.IsBrowserVisible = true;
                ProjectConfigurationViewModel.IsUrlRedirectOccur = true;
            }));
        }

        /// <summary>
        /// Acts only on a completed download. It first detaches the handlers and disposes the
        /// browser on the browser's own dispatcher, then publishes the download URL and closes the
        /// hosting window. Exceptions are logged at high priority rather than rethrown into the CEF
        /// callback.
        /// </summary>
        void Handler_OnDownloadUpdatedFired(object sender, DownloadItem downloadItem)
        {
            try
            {
                if (downloadItem.IsComplete)
                {                    
                    webBrowser.Dispatcher.Invoke(new Action(() =>
                    {
                        // Guards against disposing twice if a completed download is reported more
                        // than once.
                        if (!webBrowser.IsDisposed)
                        {
                            webBrowser.DownloadHandler = null; 
                            webBrowser.RequestHandler = null;
                            webBrowser.Dispose();
                        }
                    }));
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _EventAggregator.GetEvent<OnFileDownloadEvent>().Publish(downloadItem.Url);
                        Window.GetWindow(this).Close();
                    }));
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion
        /// <summary>
        /// The event payload is ignored; only the OK button's focus changes.
        /// </summary>
        private void SetFocusAfterSQLConnect(string obj)
        {
            okBtn.Focus();
        }
        /// <summary>
        /// Removes the entry at the item's LineNumber from WebURLs.txt and then reloads the view
        /// model's web location list. Blank lines are counted here, so with lines "a", "", "b" a
        /// LineNumber of 2 removes "b". An index past the end leaves the content unchanged, but the
        /// file is still rewritten.
        /// </summary>
        private void DeleteLineItem(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var lineItem = (LineItem)menuItem.DataContext;
            #region Web Project
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var sFolderDir = Path.Combine(appDataDir, "PortfolioProjectSolo", "Temp");
            string webFilesPath = Path.Combine(sFolderDir, "WebURLs.txt");
            if (File.Exists(webFilesPath))
            {
                var lines = File.ReadAllLines(webFilesPath).ToList();
                if (lines.Count > 0 && lines.Count > lineItem.LineNumber)
                {
                    lines.RemoveAt(lineItem.LineNumber);
                }
                File.WriteAllLines(webFilesPath, lines);
            }
            var viewModel = this.DataContext as ProjectConfigurationViewModel;
            viewModel.GetWebLocationCollection();
            #endregion
        }
        /// <summary>
        /// The str argument is not used.
        /// </summary>
        private void SetComputerRootDirectory(string str = "")
        {
            // The start folder of the browsers is a setting (appSettings ProjectFilesRootPath).
            string rootPath = System.Configuration.ConfigurationManager.AppSettings["ProjectFilesRootPath"] ?? string.Empty;
            string rPath = "P@?>ADPebljibB@FalTvKjP?SB@NbFDrbljrZx?jIDDrbFD2c1jwIDDtUxnhaD@hYVeqcFvebl3mblarY17qALc3kaThmOE.XfBbDppu0W)NGdm@Qv@r5X6JCDQgNwlB5nEHl2)oyOq0HbP?Rc1BWf";
            string rPath2 = "P@?>ADPebljibB@FalTvKjP?SB@NbFDrbljrZx?jIDDrbFD2c1jwIDDtUxnhaD@hYVeqcFvebl3mblarY17qAJM-Cs@Bvx/3EbE`0I4dFCHu+r-hV04CmLp^wlMJK0ImevWdgp6AwRATpMd/r/qqh@";
            string lastSelectPath = rootPath + "P@?>ADPebljibB@FalTvKjP?SB@NbFDrbljrZx?jIDDrYVv2c1jwIDDtUxnhaD@hYVeqcFvebl3mblarY17qAJwP8lnioAu5f0o/Zcgcn5BPY`e>u1u_c0cDJfh`/kBacq)2jHJKmg2rAPMpmOKOBf";
            // rd and rd2 are the configured root followed by fixed suffixes. The folder trees
            // select rd, the file lists open rd2, and the three combo boxes get lastSelectPath. A
            // missing setting leaves the root empty.
            string rd = rootPath + rPath;
            string rd2 = rootPath + rPath2;
            mppCmbBox.SetPath(lastSelectPath);
            sqliteCmbBox.SetPath(lastSelectPath);
            xerCmbBox.SetPath(lastSelectPath);

            mppfldrView.SelectNode(rd, false, false);
            mppfileView.CurrentFolder = rd2;

            sqlitefldrView.SelectNode(rd, false, false);
            sqlitefileView.CurrentFolder = rd2;

            xerfldrView.SelectNode(rd, false, false);
            xerfileView.CurrentFolder = rd2;

            // The same setup repeats for the MPP, SQLite and XER pairs. Each tree is rooted at My
            // Computer and linked to its file list. Context menus and renaming are turned off, the
            // right-click handlers that cancel the event are hooked, and the combo box is bound to
            // the tree with files hidden. The PIDL is freed right after it is assigned.
            var pidl = mppfldrView.Utilities.GetSpecialFolderPIDL(SpecialFolders.MyComputer);
            mppfldrView.RootPIDL = pidl;
            mppfldrView.Utilities.PIDLFree(pidl);
            mppfldrView.FileView = mppfileView;
            mppfldrView.ShowContextMenus = false;
            mppfileView.ShowContextMenus = false;
            mppfldrView.AllowNodeRenaming = false;
            mppfileView.AllowItemRenaming = false;

            mppfldrView.NodeRightClick += mppfldrView_NodeRightClick;
            mppfileView.ItemRightClick += mppfileView_ItemRightClick;
            mppfileView.ShowBackgroundMenu = false;

            mppCmbBox.FolderView = mppfldrView;
            mppCmbBox.ShowFile = false;

            pidl = sqlitefldrView.Utilities.GetSpecialFolderPIDL(SpecialFolders.MyComputer);
            sqlitefldrView.RootPIDL = pidl;
            sqlitefldrView.Utilities.PIDLFree(pidl);
            sqlitefldrView.FileView = sqlitefileView;
            sqlitefldrView.ShowContextMenus = false;
            sqlitefileView.ShowContextMenus = false;
            sqlitefldrView.AllowNodeRenaming = false;
            sqlitefileView.AllowItemRenaming = false;

            sqlitefldrView.NodeRightClick += sqlitefldrView_NodeRightClick;
            sqlitefileView.ItemRightClick += sqlitefileView_ItemRightClick;
            sqlitefileView.ShowBackgroundMenu = false;

            sqliteCmbBox.FolderView = sqlitefldrView;
            sqliteCmbBox.ShowFile = false;

            pidl = xerfldrView.Utilities.GetSpecialFolderPIDL(SpecialFolders.MyComputer);
            xerfldrView.RootPIDL = pidl;
            xerfldrView.Utilities.PIDLFree(pidl);
            xerfldrView.FileView = xerfileView;
            xerfldrView.ShowContextMenus = false;
            xerfileView.ShowContextMenus = false;
            xerfldrView.AllowNodeRenaming = false;
            xerfileView.AllowItemRenaming = false;

            xerfldrView.NodeRightClick += xerfldrView_NodeRightClick;
            xerfileView.ItemRightClick += xerfileView_ItemRightClick;
            xerfileView.ShowBackgroundMenu = false;

            xerCmbBox.FolderView = xerfldrView;
            xerCmbBox.ShowFile = false;
        }

        #region "XERFiles"
        /// <summary>
        /// Only existing files are handled here. Cancelling stops the control's own double-click
        /// action, while folders keep the default behaviour.
        /// </summary>
        private void xerfileView_ItemDblClick(object sender, FileViewCancelEventArgs e)
        {
            if (File.Exists(e.Item.Path))
            {
                e.Cancel = true;
                LoadFileAfterDblClick(e.Item);
            }
        }       

        /// <summary>
        /// Cancelling suppresses the item's right-click handling.
        /// </summary>
        private void xerfileView_ItemRightClick(object sender, FileViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// The clicked node is selected before the event is cancelled, so a right-click changes the
        /// folder just like a left-click but shows no menu.
        /// </summary>
        private void xerfldrView_NodeRightClick(object sender, FolderViewCancelEventArgs e)
        {
            e.Node.Selected = true;
            e.Cancel = true;
        }
        #endregion

        #region "SQLiteFiles"
        private void sqlitefldrView_NodeRightClick(object sender, FolderViewCancelEventArgs e)
        {
            e.Node.Selected = true;
            e.Cancel = true;
        }
        #endregion

        #region "MSPFiles"
        private void mppfldrView_NodeRightClick(object sender, FolderViewCancelEventArgs e)
        {
            e.Node.Selected = true;
            e.Cancel = true;
        }

        private void sqlitefileView_ItemRightClick(object sender, FileViewCancelEventArgs e)
        {
            e.Cancel = true;
        }
        #endregion
        #region "FileView"
        private void mppfileView_ItemRightClick(object sender, FileViewCancelEventArgs e)
        {
            e.Cancel = true;
        }

        private void sqlitefileView_ItemDoubleClick(object sender, FileViewCancelEventArgs e)
        {
            if (File.Exists(e.Item.Path))
            {
                e.Cancel = true;
                LoadFileAfterDblClick(e.Item);
            }
        }
        /// <summary>
        /// Clears the shared selection, then toggles IsFileLoaded. When the flag was false, it adds
        /// only the clicked file and reapplies a non-empty project name. It then publishes the
        /// one-item list on the event for the current mode, checking MPP first, then SQLite, then
        /// XER. If no mode flag is set, nothing is published. The window closes in both branches.
        /// </summary>
        private void LoadFileAfterDblClick(ListItem Item)
        {
            selectedItems.Clear();
            if (IsFileLoaded)
            {
                IsFileLoaded = false;
            }
            else
            {
                IsFileLoaded = true;
                selectedItems.Add(Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = Item.Path, Name = Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.File });
                var viewModel = (DataContext as ProjectConfigurationViewModel);
                if (!string.IsNullOrEmpty(viewModel.ProjectName))
                {
                    viewModel.SetProjectName(viewModel.ProjectName);
                }
                if (viewModel.IsMPP)
                {
                    _EventAggregator.GetEvent<AddMPPFilesToFilesEvent>().Publish(selectedItems.Values.ToList());
                }
                else if (viewModel.IsSQLite)
                {
                    _EventAggregator.GetEvent<AddSQLiteFilesToFilesEvent>().Publish(selectedItems.Values.ToList());
                }
                else if (viewModel.IsXer)
                {
                    _EventAggregator.GetEvent<AddXERFilesToFilesEvent>().Publish(selectedItems.Values.ToList());
                }
            }
            // Closing the hosting window ends the dialog whichever branch ran.
            Window.GetWindow(this).Close();
        }
        private void mppfileView_ItemDoubleClick(object sender, FileViewCancelEventArgs e)
        {
            if (File.Exists(e.Item.Path))
            {
                e.Cancel = true;
                LoadFileAfterDblClick(e.Item);
            }
        }
        /// <summary>
        /// A new folder shows different files, so earlier picks are dropped and the empty
        /// dictionary is passed on.
        /// </summary>
        private void mppfldrView_AfterSelect(object sender, FolderViewEventArgs e)
        {
            selectedItems.Clear();
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }
        /// <summary>
        /// The entry is removed before the Add, which keeps the dictionary in step with the current
        /// selection. Reselecting "plan.mpp" after deselecting it removes and then re-adds it, so
        /// Add never hits a duplicate key. A deselected item stays removed.
        /// </summary>
        private void mppfileView_AfterSelectionChange(object sender, FileViewEventArgs e)
        {
            selectedItems.Remove(e.Item.DisplayName);
            if (e.Item.IsFolder())
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.Folder });
                }
            }
            else
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.File });
                }
            }
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }

        /// <summary>
        /// Same reset as the MPP tree: changing folder empties the selection.
        /// </summary>
        private void sqlitefldrView_AfterSelect(object sender, FolderViewEventArgs e)
        {
            selectedItems.Clear();
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }

        /// <summary>
        /// Same remove-then-add bookkeeping as the MPP list, with folders tagged Folder and files
        /// tagged File.
        /// </summary>
        private void sqlitefileView_AfterSelectionChange(object sender, FileViewEventArgs e)
        {
            selectedItems.Remove(e.Item.DisplayName);
            if (e.Item.IsFolder())
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.Folder });
                }
            }
            else
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.File });
                }
            }
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }
        #endregion

        /// <summary>
        /// Pressing Enter while the key is released on the button moves focus to the button.
        /// </summary>
        private void MSSQLConnectbutton_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                MSSQLConnectbutton.Focus();
            }
        }

        /// <summary>
        /// Reads the password from the PasswordBox's Password property and the other fields from
        /// the text boxes, then hands the connection details to the view model.
        /// </summary>
        private void MSSQLConnectbutton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ProjectConfigurationViewModel;
            viewModel.ConnectToSqlServer(new RenneBex.Business.Projects.SqlServer { Server = mssqlServerTextBox.Text, Database = mssqlDatabaseTextBox.Text, Username = mssqlUsernameTextBox.Text, Password = mssqlPasswordBox.Password });
        }

        /// <summary>
        /// Same reset as the other trees when the XER folder changes.
        /// </summary>
        private void xerfldrView_AfterSelect(object sender, FolderViewEventArgs e)
        {
            selectedItems.Clear();
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }

        /// <summary>
        /// Same remove-then-add bookkeeping as the MPP and SQLite lists.
        /// </summary>
        private void xerfileView_AfterSelectionChange(object sender, FileViewEventArgs e)
        {
            selectedItems.Remove(e.Item.DisplayName);
            if (e.Item.IsFolder())
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.Folder });
                }
            }
            else
            {
                if (e.Item.Selected)
                {
                    selectedItems.Add(e.Item.DisplayName, new ProjectConfigurationViewModel.FileSystemItem { Path = e.Item.Path, Name = e.Item.DisplayName, Type = ProjectConfigurationViewModel.FileSystemItemType.File });
                }
            }
            var viewModel = (DataContext as ProjectConfigurationViewModel);
            viewModel.SelectedItems = selectedItems;
        }

        /// <summary>
        /// Deletes the web entry and its local copy. Blank lines are dropped before indexing, so
        /// LineNumber counts only non-blank lines. The local copy sits in Temp under the file name
        /// of the URL's path: a URL whose path is "/dir/plan.xml" maps to Temp\plan.xml. An invalid
        /// or relative URL throws in the Uri constructor; that is logged at Info level and the line
        /// is still removed. The delete event is published only if a local file was actually
        /// deleted, and only after the list reloads.
        /// </summary>
        private void removeBtn_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var lineItem = (LineItem)button.DataContext;
            #region Web Project 
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var sFolderDir = Path.Combine(appDataDir, "PortfolioProjectSolo", "Temp");
            string webFilesPath = Path.Combine(sFolderDir, "WebURLs.txt");
            string destFileName = string.Empty;
            bool bIsFileExists = false;
            if (File.Exists(webFilesPath))
            {
                var lines = File.ReadAllLines(webFilesPath)
                                .Where(t => t.Trim() != String.Empty).ToList();
                if (lines.Count > 0 && lines.Count > lineItem.LineNumber)
                {
                    try
                    {
                        string fileName = Path.GetFileName(new Uri(lineItem.LineContent).LocalPath);
                        destFileName = Path.Combine(sFolderDir, fileName);
                        if (File.Exists(destFileName))
                        {
                            File.Delete(destFileName);
                            bIsFileExists = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        _logger.Log(exc.ToString(), Category.Info, Priority.Medium);
                    }
                    // The list file is deleted and then rewritten from the remaining lines.
                    lines.RemoveAt(lineItem.LineNumber);
                    File.Delete(webFilesPath);
                }
                // When LineNumber is out of range, the file is still rewritten, now without its
                // blank lines.
                File.WriteAllLines(webFilesPath, lines);
            }
            var viewModel = this.DataContext as ProjectConfigurationViewModel;
            viewModel.GetWebLocationCollection();
            if (bIsFileExists && !string.IsNullOrEmpty(destFileName))
            {
                _EventAggregator.GetEvent<DeleteWebProjectsEvent>().Publish(destFileName);
            }
            #endregion
        }

        /// <summary>
        /// Any selection change clears the address and hides the browser. WebLocation gets the
        /// trimmed line, or an empty string when nothing is selected.
        /// </summary>
        private void webURLsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = webURLsListBox.SelectedItem;
            var viewModel = this.DataContext as ProjectConfigurationViewModel;
            viewModel.WebAddress = string.Empty;
            viewModel.IsBrowserVisible = false;
            if (item != null)
            {
                viewModel.WebLocation = (item as LineItem).LineContent.Trim();
            }
            else
            {
                viewModel.WebLocation = string.Empty;
            }
        }

        #region "Previous logic"
        /// <summary>
        /// Navigation happens only when the connectivity check passes and the browser is
        /// initialized; otherwise the URL is ignored. Only the exception message is logged, not the
        /// stack trace.
        /// </summary>
        private void NavigateToUrl(string url)
        {
            try
            {
                if (Config.CheckForInternetConnection())
                {
                    if (webBrowser.IsBrowserInitialized)
                    {
                        webBrowser.Address = url;
                    }
                }
            }
            catch (Exception exc)
            {
                _logger.Log(exc.Message, Category.Exception, Priority.Medium);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing for an empty line. Otherwise it sets the web location, enables OK and runs
        /// the OK command. The command gets the window hosting the OK button's parent, or null if
        /// that window is not a RibbonLessDialog.
        /// </summary>
        private void loadBtn_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var lineItem = (LineItem)button.DataContext;

            if (!string.IsNullOrEmpty(lineItem.LineContent))
            {
                var viewModel = this.DataContext as ProjectConfigurationViewModel;
                viewModel.WebLocation = lineItem.LineContent;
                okBtn.IsEnabled = true;
                viewModel.OkCommand.Execute(Window.GetWindow(okBtn.Parent) as RibbonLessDialog);
            }
        }

        /// <summary>
        /// Works like removeBtn_Click but on WebRedirectURLs.txt. Here blank lines are kept and
        /// count toward LineNumber, and the list file is overwritten in place instead of deleted
        /// first.
        /// </summary>
        private void removeRedirectUrlBtn_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            var lineItem = (LineItem)button.DataContext;
            #region Redirect Url
            string appDataDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var sFolderDir = Path.Combine(appDataDir, "PortfolioProjectSolo", "Temp");
            string webFilesPath = Path.Combine(sFolderDir, "WebRedirectURLs.txt");
            string destFileName = string.Empty;
            bool bIsFileExists = false;
            if (File.Exists(webFilesPath))
            {
                var lines = File.ReadAllLines(webFilesPath).ToList();
                if (lines.Count > 0 && lines.Count > lineItem.LineNumber)
                {
                    try
                    {
                        string fileName = Path.GetFileName(new Uri(lineItem.LineContent).LocalPath);
                        destFileName = Path.Combine(sFolderDir, fileName);
                        if (File.Exists(destFileName))
                        {
                            File.Delete(destFileName);
                            bIsFileExists = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        _logger.Log(exc.ToString(), Category.Info, Priority.Medium);
                    }
                    // The line is removed even if deriving or deleting the local file failed.
                    lines.RemoveAt(lineItem.LineNumber);
                }
                File.WriteAllLines(webFilesPath, lines);
            }
            var viewModel = this.DataContext as ProjectConfigurationViewModel;
            viewModel.GetWebLocationCollection();
            if (bIsFileExists && !string.IsNullOrEmpty(destFileName))
            {
                // Published only when a local copy existed and was deleted, after the list has
                // been reloaded.
                _EventAggregator.GetEvent<DeleteWebProjectsEvent>().Publish(destFileName);
            }
            #endregion
        }
    }
}
