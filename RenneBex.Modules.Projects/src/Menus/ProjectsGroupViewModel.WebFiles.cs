/*
 * Downloads web-hosted project files into a Temp folder under the user's application-data
 * directory and keeps the project tree in step with them. OpenFolderExplorer fetches one URL after
 * an internet check, while InitializeData_LoadFiles reads every URL listed in WebURLs.txt, first
 * removes tree nodes tied to those files and then downloads them again. Both go through
 * DownloadFiles and DownloadFile, which turn each URL's last path segment into a local file name
 * and gather failed URLs in a shared error list for CheckForErrors. StateManager.IsBusy is raised
 * and lowered across these steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using RenneBex.Business.Projects;
using Prism.Logging;
using RenneBex.Infrastructure;
using RenneBex.Services;
using RenneBex.Modules.Projects.Resources;


namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel: ProjectsViewModelBase
    {
        /// <summary>
        /// Async void, so any exception is caught here and reported to the user in a message box
        /// instead of reaching the caller.
        /// </summary>
        private async void OpenFolderExplorer(string url)
        {
            try
            {
                if (Config.CheckForInternetConnection())
                {
                    StateManager.IsBusy = true;
                    string projFileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string tempPath = Path.Combine(projFileDir, "PortfolioProjectSolo", "Temp");
                    string webUrlFilePath = Path.Combine(tempPath, "WebURLs.txt");
                    List<string> filepathList = new List<string>();
                    List<string> urlList = new List<string>();
                    List<string> errorList = new List<string>();
                    urlList.Add(url);
                    // The folder and an empty WebURLs.txt are created up front, so later loads
                    // find the expected layout even before any URL has been recorded.
                    if (!Directory.Exists(tempPath))
                    {
                        Directory.CreateDirectory(tempPath);
                    }

                    if (!File.Exists(webUrlFilePath))
                    {
                        using (FileStream fs = File.Create(webUrlFilePath))
                        {

                        }
                    }

                   // The single URL is wrapped in a list so it can share the batch download path,
                   // and its failure is reported through CheckForErrors.
                   await DownloadFiles(urlList, tempPath, filepathList, errorList);
                    CheckForErrors(errorList);
                }
                else
                {
                    // Clears any busy state and shows the connection error without attempting a
                    // download.
                    StateManager.IsBusy = false;
                    MsgBox.Show(ResourceStrings.MessageBox_Internet_Error_Title, ResourceStrings.MessageBox_Internet_Error_MessageText);
                }

            }
            catch (Exception e)
            {
                StateManager.IsBusy = false;
                var errorMsg = "Failed to download file :  " + url;
                MsgBox.Show(ResourceStrings.MessageBox_Error_Load_Web_Project_Title, errorMsg + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless WebURLs.txt exists. Each line is treated as one URL, and a failure
        /// here is only logged, not shown to the user.
        /// </summary>
        private async void InitializeData_LoadFiles()
        {
            try
            {
                string projFileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string tempPath = Path.Combine(projFileDir, "PortfolioProjectSolo", "Temp");
                string webUrlFilePath = Path.Combine(tempPath, "WebURLs.txt");
                List<string> filepathList = new List<string>();
                List<string> downloadedList = new List<string>();
                List<string> errorList = new List<string>();
                if (File.Exists(webUrlFilePath))
                {
                    StateManager.IsBusy = true;
                    filepathList = File.ReadAllLines(webUrlFilePath).ToList();
                    // Stale tree nodes are removed before the download runs, so the refreshed
                    // files are not attached twice.
                    await DeleteWebProjectUnderFiles(filepathList);
                    await DownloadFiles(filepathList, tempPath, downloadedList, errorList);
                    CheckForErrors(errorList);
                    StateManager.IsBusy = false;
                }

            }
            catch (Exception e)
            {
                StateManager.IsBusy = false;
                _logger.Log(e.ToString(), Category.Exception, Priority.High);
            }
        }

        private async Task DeleteWebProjectUnderFiles(IEnumerable<string> urlList)
        {
            string projFileDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string tempPath = Path.Combine(projFileDir, "PortfolioProjectSolo", "Temp");
            foreach (string url in urlList)
            {
                if (!string.IsNullOrEmpty(url.Trim()))
                {
                    var name = Path.GetFileName(new Uri(url).LocalPath);
                    var filepath = Path.Combine(tempPath, name);
                    await WhenDeleteWebLoadedItem(filepath);
                }
            }
        }

        /// <summary>
        /// Downloads run one after another. Successes and failures are collected in the caller's
        /// lists.
        /// </summary>
        private async Task DownloadFiles(IEnumerable<string> urlList, string webProjectDirPath, List<string> filepathList, List<string> errorList)
        {
            {
               foreach (string url in urlList)
                {
                    if (!string.IsNullOrEmpty(url.Trim()))
                    {
                        await DownloadFile(url, webProjectDirPath, filepathList, errorList);
                    }
                }

            }
        }

        /// <summary>
        /// Failures are caught per URL: the exception is logged at Info level and the URL is added
        /// to errorList, so the remaining URLs still download.
        /// </summary>
        private async Task DownloadFile(String url, string webProjectDirPath, List<string> filepathList, List<string> errorList)
        {
            StateManager.IsBusy = true;
            try
            {

                var urlLast = new Uri(url);
                var name = Path.GetFileName(urlLast.LocalPath);
                var filepath = Path.Combine(webProjectDirPath, name);

                using (WebClient Client = new WebClient())
                {
                    // The handler is built from the URL so the completion callback knows which
                    // file finished.
                    Client.DownloadFileCompleted += DownloadFileCompleted(url);
                    await Client.DownloadFileTaskAsync(url, filepath);
                }
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Category.Info, Priority.Medium);
                errorList.Add(url);
            }
            StateManager.IsBusy = false;


        }

        /// <summary>
        /// Runs the removal on a thread-pool thread, which is why the collection changes inside it
        /// are sent to the UI dispatcher.
        /// </summary>
        private async Task WhenDeleteWebLoadedItem(string url)
        {
            System.Threading.Tasks.Task task = Task.Run(() => DeleteWebLoadedNavItem(url));
            await task;
        }
        private void DeleteWebLoadedNavItem(string url)
        {
            // The three-argument overload gets this empty list, and the loop below works through
            // whatever it holds afterwards.
            List<NavigationItem> childNavItems = new List<NavigationItem>();
            DeleteWebLoadedNavItem(Items, url, childNavItems);

            foreach (NavigationItem eachNavItem in childNavItems)
            {
                ProjectsItem projItem = (ProjectsItem)eachNavItem.DataItem;
                // Project, folder, open and files nodes are kept. Only other node types are
                // detached from their parent.
                if((projItem.NodeType !=  NodeTypes.Projects) && (projItem.NodeType != NodeTypes.Folder) &&
                        (projItem.NodeType != NodeTypes.Projects) &&  (projItem.NodeType != NodeTypes.Open) &&
                         (projItem.NodeType != NodeTypes.Files) &&  (projItem.NodeType !=  NodeTypes.Open))
                { 
                    // ParentNavigationItem is read right after this call and is used as the
                    // lookup's result.
                    GetParentNodeForCurrentNode(Items, eachNavItem);
                    if (ParentNavigationItem != null)
                    {
                        ProjectsItem parentProjItem = (ProjectsItem)ParentNavigationItem.DataItem;

                        // The data model and the visual tree are both updated on the UI thread so
                        // the two stay consistent.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            parentProjItem.Children.Remove(projItem);
                            ParentNavigationItem.Items.Remove(eachNavItem);
                        }));
                    }
                }

            }
            // The project data is saved once, after all removals are done.
            ProjectService.Save();
 
        }


        /// <summary>
        /// Nodes marked OutDated are ignored.
        /// </summary>
        private async void OpenTreeviewItem(NavigationItem item)
        {
            ProjectsItem projItem = item.DataItem as ProjectsItem;
            if (projItem.StatusType != StatusTypes.OutDated)
            {
                // When this returns true, the tree may now hold a different node for the item. The
                // node is found again by caption under its parent, and that node is opened instead
                // of the passed one.
                var checkWebProjIsOutdated = await OnFilesClickEnterprise(item);
                if (checkWebProjIsOutdated)
                {
                    GetParentNodeForCurrentNode(Items, item);
                    if (ParentNavigationItem != null)
                    {
                        var foundItem = ParentNavigationItem.Items.Where(t => t.Caption == item.Caption).FirstOrDefault();
                        if (foundItem != null)
                        {
                            MoveInsideNavigationOpenItem(foundItem, null);
                        }
                    }
                }
                else
                {
                    MoveInsideNavigationOpenItem(item, null); 
                }

            }
       
        }
    }
}
