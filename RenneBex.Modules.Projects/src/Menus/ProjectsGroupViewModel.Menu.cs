/*
 * Rebuilds the projects navigation menu. Each item from ProjectsService is passed to PopulateTree
 * under a temporary root, then the root's children become the top-level Items while the Open and
 * Files nodes are remembered. The file-modification caches are cleared along the way, and any
 * failure is logged instead of thrown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using RenneBex.Business.Projects;
using Prism.Commands;
using RenneBex.Infrastructure;
// For logger
using Prism.Logging;
// For region navigation
using Prism.Regions;
using Microsoft.Practices.Unity;
using RenneBex.Services;

// For Messages
using System.Security.Cryptography;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        public void GenerateMenu()
        {
            try
            {
                NavigationItem rootNavigationItem = new NavigationItem();

                // A fresh collection is made on each call, so nodes from an earlier build are
                // dropped.
                Items = new ObservableCollection<NavigationItem>();
                // Clear the cache, it will be replaced after refreshing project items list.
                FileModifiedDict.Clear();

                foreach (var item in ProjectsService.GetProjectsItems())
                {
                    PopulateTree(item, rootNavigationItem);
                }

                // Find the navigation item for Files and Open.
                foreach (var navItem in rootNavigationItem.Items)
                {
                    if ((navItem.DataItem as ProjectsItem).NodeType == NodeTypes.Projects)
                    {
                        // The Open node is the Projects node's first child; an empty Projects node
                        // throws here and ends up in the catch below.
                        OpenNavigationItem = navItem.Items[0];
                    }
                    if ((navItem.DataItem as ProjectsItem).NodeType == NodeTypes.Files)
                    {
                        FilesNavigationItem = navItem;
                    }
                    Items.Add(navItem);
                }

                DeleteNodesUnderOpenNavItem(String.Empty);
                LastModifiedDictionary.Clear();
            }

            catch (Exception ex)
            {
                // The exception is swallowed, so Items may be left partly filled.
                _logger.Log("Inside GenerateMenu  : " + System.Environment.NewLine + ex.ToString() + System.Environment.NewLine
                    + "StackTrace : " + ex.StackTrace + System.Environment.NewLine + "InnerException : " + ex.InnerException,
                    Category.Exception, Priority.High);
            }
        }



        private string CreateNavigationPath(string folder)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Folder", folder);
            // The route name is followed by the parameters' query-string form, so the folder
            // travels with the navigation request.
            return ("ProjectsView" + parameters.ToString());
        }


    }
}
