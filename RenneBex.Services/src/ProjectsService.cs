using RenneBex.Business.Projects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using RenneBex.Infrastructure;
using Prism.Logging;
using RenneBex.Infrastructure.Setting;
using System.Linq;
using Infragistics.Controls.Schedules;

namespace RenneBex.Services
{
    /// <summary>
    /// One instance holds both the persisted data and the scratch properties that callers fill
    /// before saving, so its state carries over from one call to the next.
    /// </summary>
    public class ProjectsService : IProjectsService
    {
        #region Declaration
        /// <summary>
        /// File name of the project tree; Load and Save combine it with the application-data folder
        /// and the PortfolioProjectSolo subfolder.
        /// </summary>
        const string fileName = "PortfolioManager.pm";
        ///<summary>
        ///Root object holding Project and Files node
        ///</summary>
        public ObservableCollection<ProjectsItem> root;

        /// <summary>
        /// Read-only view of root; it stays null until GetProjectsItems or a successful Load has
        /// run.
        /// </summary>
        public ObservableCollection<ProjectsItem> ProjectRoot
        {
            get
            { return root; }
        }
        /// <summary>
        /// Replaced on every SaveGanttChartColumn call; it holds the model added to Settings in
        /// that call.
        /// </summary>
        public SettingModel settingModel;

        ILoggerFacade logger;

        /// <summary>
        /// Starts with no tree, no column set and no settings dictionary; SaveGanttChartColumn
        /// creates Settings itself if no GetGanttChartColumns call has loaded it.
        /// </summary>
        public ProjectsService(ILoggerFacade _logger)
        {
            root = null;
            GanttChartColumns = null;
            Settings = null;
            logger = _logger;
        }

        #endregion

        #region Methods

        ///<summary>
        ///Method invoked to get all Projects and File details,if file not found then Root element is created
        ///</summary>
        ///<return>
        ///Return all Projects and File details if any exists in existing folder
        ///</return>
        public ObservableCollection<ProjectsItem> GetProjectsItems()
        {
            // Load runs first so a saved tree takes priority. SaveDefaultLayout runs whatever Load
            // returned, so every call here also touches the layout files as described on that
            // method.
            bool success = Load();
            SaveDefaultLayout();
            // When no tree was loaded (no file, an unreadable file or a failed deserialization), a
            // fresh tree is built and replaces root. It is not written to disk here; Save has to
            // be called for that.
            if (!success)
            {
                root = new ObservableCollection<ProjectsItem>();
                ProjectsItem projectsRoot = new ProjectsItem();
                projectsRoot.Caption = "Projects";
                projectsRoot.NodeType = NodeTypes.Projects;
                projectsRoot.ProjectType = ProjectTypes.None;
                // Each node gets a new GUID string as NodeId, so ids differ between the nodes and
                // between runs.
                projectsRoot.NodeId = Guid.NewGuid().ToString();
                ProjectsItem file = new ProjectsItem();
                file.Caption = "Open";
                file.NodeType = NodeTypes.Open;
                file.ProjectType = ProjectTypes.None;
                file.NodeId = Guid.NewGuid().ToString();
                // Open becomes the single child of the Projects node, while Files is added as a
                // second top-level node with no children.
                projectsRoot.Children.Add(file);
                ProjectsItem fileRoot = new ProjectsItem();
                fileRoot.Caption = "Files";
                fileRoot.NodeType = NodeTypes.Files;
                fileRoot.ProjectType = ProjectTypes.None;
                fileRoot.NodeId = Guid.NewGuid().ToString();
                root.Add(projectsRoot);
                root.Add(fileRoot);
            }
            return root;
        }

        ///<summary>
        ///Method invoked to save all Projects and File details
        ///</summary>
        public void Save()
        {
            try
            {
                // The whole tree is serialized into one string before any file is touched, so a
                // serialization failure leaves the existing file as it was.
                var serializedData = XMLSerializer.Serialize(root);
                // The path is rebuilt on each call from the current user's roaming
                // application-data folder, the same way Load builds it.
                string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var portfolioFilePath = Path.Combine(appPath, "PortfolioProjectSolo", ProjectsService.fileName);
                if (File.Exists(appPath))
                {
                    File.Delete(portfolioFilePath);
                }
                // WriteAllText creates the file or overwrites it. If the PortfolioProjectSolo
                // folder does not exist it throws, and the catch only logs, so nothing is saved.
                File.WriteAllText(portfolioFilePath, serializedData);
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

        }

        ///<summary>
        ///Method invoked to load all Projects and File details
        ///</summary>
        ///<return>
        ///Return true if the Projects and File details were loaded from the existing folder
        ///</return>
        public bool Load()
        {
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var portfolioFilePath = Path.Combine(appPath, "PortfolioProjectSolo", ProjectsService.fileName);
            string deSerializedData = null;
            try
            {
                // A missing file returns false without touching root, so any earlier tree stays in
                // memory until GetProjectsItems replaces it with the default tree.
                if (File.Exists(portfolioFilePath))
                {
                    deSerializedData = File.ReadAllText(portfolioFilePath);
                    // root is replaced only after both ReadAllText and Deserialize succeed; if
                    // either throws, the catch returns false and root keeps its previous value.
                    root = XMLSerializer.Deserialize<ObservableCollection<ProjectsItem>>(deSerializedData);
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return false;
            }
        }

        /// <summary>
        /// Group-by model exchanged with the ACTIVITY_GROUPBY_SETTING entry by SaveGanttChartColumn
        /// and GetGanttChartColumns.
        /// </summary>
        public GroupByModel GroupBySetting
        {
            get;
            set;
        }

        /// <summary>
        /// Page setup used by both page-setup entries. SaveGanttChartColumn stores it, and
        /// GetGanttChartColumns sets it, or sets it to null when the requested entry is missing.
        /// </summary>
        public PageSetUpModel PageSetUpModel
        {
            get;
            set;
        }

        /// <summary>
        /// In-memory layout dictionary keyed by fixed setting names. GetGanttChartColumns replaces
        /// it from TempLayout.pm, and SaveGanttChartColumn writes all of it back.
        /// </summary>
        public Dictionary<string, SettingModel> Settings
        {
            get;
            set;
        }

        /// <summary>
        /// Payload for every Types value that uses SettingData: columns, unit types, display
        /// formats and date formats. One property serves all of them, so what it holds depends on
        /// the last save or load call.
        /// </summary>
        public Dictionary<string, string> GanttChartColumns
        {
            get; set;
        }

        /// <summary>
        /// Column order list for the order entries; GetGanttChartColumns sets it to null when the
        /// requested order entry is absent.
        /// </summary>
        public List<string> ColunmOrderIndex
        {
            get; set;
        }

        /// <summary>
        /// Filter data for the project and activity filter entries: a string key mapped to inner
        /// string keys, each with a list of strings.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<string>>> ColumnsFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Stores one shared property under the key that belongs to type, then serializes the whole
        /// Settings dictionary to TempLayout.pm. Because the file is rewritten from memory,
        /// Settings should first be loaded by GetGanttChartColumns; otherwise it starts empty here
        /// and the file ends up holding only the entries added since.
        /// </summary>
        public void SaveGanttChartColumn(Types type)
        {
            try
            {

                // A new SettingModel is made each call, so the entry for a key holds only the one
                // member this type sets, and its other members keep their defaults.
                settingModel = new SettingModel();
                if (Settings == null)
                {
                    Settings = new Dictionary<string, SettingModel>();
                }
                // The two page-setup checks are separate if statements ahead of the else-if chain.
                // Since type equals one value, at most one entry is added per call.
                if (type == Types.ActivitiesPageSetUpIndex)
                {
                    // Remove followed by Add replaces an earlier entry; Add alone would throw
                    // ArgumentException on a duplicate key.
                    if (Settings.ContainsKey("ACTIVITY_SETTING_PAGE_SETUP"))
                    {
                        Settings.Remove("ACTIVITY_SETTING_PAGE_SETUP");
                    }
                    // Both page-setup keys take the same PageSetUpModel property, so the caller
                    // sets it for the view being saved before calling.
                    settingModel.PageSetUpModel = PageSetUpModel;
                    Settings.Add("ACTIVITY_SETTING_PAGE_SETUP", settingModel);
                }

                if (type == Types.ProjectPageSetUpIndex)
                {
                    if (Settings.ContainsKey("PROJECT_SETTING_PAGE_SETUP"))
                    {
                        Settings.Remove("PROJECT_SETTING_PAGE_SETUP");
                    }
                    settingModel.PageSetUpModel = PageSetUpModel;
                    Settings.Add("PROJECT_SETTING_PAGE_SETUP", settingModel);
                }

                // The Project and Activity column sets come from GanttChartColumns, which the
                // caller fills before the call.
                if (type == Types.Project)
                {
                    if (Settings.ContainsKey("Project"))
                    {
                        Settings.Remove("Project");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("Project", settingModel);
                }
                else if (type == Types.Activity)
                {
                    if (Settings.ContainsKey("Activity"))
                    {
                        Settings.Remove("Activity");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("Activity", settingModel);
                }

                else if (type == Types.ProjectUnitType)
                {
                    // Unit-type, display-format and date-format entries also use GanttChartColumns
                    // as their payload, so the caller must put that dictionary in the property
                    // instead of a column set.
                    if (Settings.ContainsKey("PROJECT_SETTING_UNIT_TYPE"))
                    {
                        Settings.Remove("PROJECT_SETTING_UNIT_TYPE");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("PROJECT_SETTING_UNIT_TYPE", settingModel);
                }
                else if (type == Types.ActivityUnitType)
                {
                    if (Settings.ContainsKey("ACTIVITY_SETTING_UNIT_TYPE"))
                    {
                        Settings.Remove("ACTIVITY_SETTING_UNIT_TYPE");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("ACTIVITY_SETTING_UNIT_TYPE", settingModel);
                }
                else if (type == Types.ProjectUnitDisplayFormat)
                {
                    if (Settings.ContainsKey("PROJECT_UNIT_DISPLAY_FORMAT"))
                    {
                        Settings.Remove("PROJECT_UNIT_DISPLAY_FORMAT");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("PROJECT_UNIT_DISPLAY_FORMAT", settingModel);
                }
                else if (type == Types.ActivityUnitDisplayFormat)
                {
                    if (Settings.ContainsKey("ACTIVITY_UNIT_DISPLAY_FORMAT"))
                    {
                        Settings.Remove("ACTIVITY_UNIT_DISPLAY_FORMAT");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("ACTIVITY_UNIT_DISPLAY_FORMAT", settingModel);
                }
                else if (type == Types.ProjectDateFormat)
                {
                    if (Settings.ContainsKey("PROJECT_DATE_FORMAT"))
                    {
                        Settings.Remove("PROJECT_DATE_FORMAT");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("PROJECT_DATE_FORMAT", settingModel);
                }
                else if (type == Types.ActivityDateFormat)
                {
                    if (Settings.ContainsKey("ACTIVITY_DATE_FORMAT"))
                    {
                        Settings.Remove("ACTIVITY_DATE_FORMAT");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("ACTIVITY_DATE_FORMAT", settingModel);
                }
                else if (type == Types.ActivityGroupBy)
                {
                    if (Settings.ContainsKey("ACTIVITY_GROUPBY_SETTING"))
                    {
                        Settings.Remove("ACTIVITY_GROUPBY_SETTING");
                    }
                    // Only the group-by branch reads GroupBySetting.
                    settingModel.GroupByModel = GroupBySetting;
                    Settings.Add("ACTIVITY_GROUPBY_SETTING", settingModel);
                }

                else if (type == Types.Predecessor)
                {
                    // Predecessor, successor and resources column sets also come from
                    // GanttChartColumns.
                    if (Settings.ContainsKey("Predecessor Column Setting"))
                    {
                        Settings.Remove("Predecessor Column Setting");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("Predecessor Column Setting", settingModel);
                }
                else if (type == Types.Successor)
                {
                    if (Settings.ContainsKey("Successor Column Setting"))
                    {
                        Settings.Remove("Successor Column Setting");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("Successor Column Setting", settingModel);
                }
                else if (type == Types.Resources)
                {
                    if (Settings.ContainsKey("Resources Column Setting"))
                    {
                        Settings.Remove("Resources Column Setting");
                    }
                    settingModel.SettingData = GanttChartColumns;
                    Settings.Add("Resources Column Setting", settingModel);
                }

                //save order column index
                else if (type == Types.ProjectOrderIndex)
                {
                    // Order types store ColunmOrderIndex as it stands, including a null list.
                    if (Settings.ContainsKey("ProjectOrder"))
                    {
                        Settings.Remove("ProjectOrder");
                    }
                    settingModel.ColunmOrderSetting = ColunmOrderIndex;
                    Settings.Add("ProjectOrder", settingModel);
                }
                else if (type == Types.ActivityOrderIndex)
                {
                    if (Settings.ContainsKey("ActivityOrder"))
                    {
                        Settings.Remove("ActivityOrder");
                    }
                    settingModel.ColunmOrderSetting = ColunmOrderIndex;
                    Settings.Add("ActivityOrder", settingModel);
                }
                else if (type == Types.PredecessorOrderIndex)
                {
                    if (Settings.ContainsKey("PredecessorOrder"))
                    {
                        Settings.Remove("PredecessorOrder");
                    }
                    settingModel.ColunmOrderSetting = ColunmOrderIndex;
                    Settings.Add("PredecessorOrder", settingModel);
                }
                else if (type == Types.SuccessorOrderIndex)
                {
                    if (Settings.ContainsKey("SuccessorOrder"))
                    {
                        Settings.Remove("SuccessorOrder");
                    }
                    settingModel.ColunmOrderSetting = ColunmOrderIndex;
                    Settings.Add("SuccessorOrder", settingModel);
                }
                else if (type == Types.ResourcesOrderIndex)
                {
                    // This key has to match the lookup in GetGanttChartColumns exactly. The
                    // default layout has no entry for it, so it exists only after this branch has
                    // run.
                    if (Settings.ContainsKey("ResourcesrOrder"))
                    {
                        Settings.Remove("ResourcesrOrder");
                    }
                    settingModel.ColunmOrderSetting = ColunmOrderIndex;
                    Settings.Add("ResourcesrOrder", settingModel);
                }

                else if (type == Types.ProjectFilter)
                {
                    // Filter types store ColumnsFilter; the same property feeds both the project
                    // and the activity filter keys.
                    if (Settings.ContainsKey("PROJECT_FILTER_SETTING"))
                    {
                        Settings.Remove("PROJECT_FILTER_SETTING");
                    }
                    settingModel.FilterSetting = ColumnsFilter;
                    Settings.Add("PROJECT_FILTER_SETTING", settingModel);
                }
                else if (type == Types.ActivityFilter)
                {
                    if (Settings.ContainsKey("ACTIVITY_FILTER_SETTING"))
                    {
                        Settings.Remove("ACTIVITY_FILTER_SETTING");
                    }
                    settingModel.FilterSetting = ColumnsFilter;
                    Settings.Add("ACTIVITY_FILTER_SETTING", settingModel);
                }

                // Serialization covers every entry in Settings, not only the one changed in this
                // call.
                string serializedData = XMLSerializer.Serialize(this.Settings);
                string appPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                string directoryPath = Path.Combine(appPath, "PortfolioProjectSolo", "Layout");
                var tempLayoutPath = Path.Combine(directoryPath, "TempLayout.pm");

                // If the Layout folder does not exist, WriteAllText throws
                // DirectoryNotFoundException and the catch only logs it, so the change stays in
                // memory only.
                if (File.Exists(tempLayoutPath))
                {
                    File.Delete(tempLayoutPath);
                }
                File.WriteAllText(tempLayoutPath, serializedData);
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

        }

        /// <summary>
        /// Reloads Settings from TempLayout.pm and copies the entry for type into its matching
        /// property. The return value is GanttChartColumns, which this call updates only for the
        /// SettingData types. For order, page-setup, group-by and filter types the result is in
        /// ColunmOrderIndex, PageSetUpModel, GroupBySetting or ColumnsFilter, and the returned
        /// dictionary is whatever GanttChartColumns held before.
        /// </summary>
        public Dictionary<string, string> GetGanttChartColumns(Types type)
        {
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var directoryPath = Path.Combine(appPath, "PortfolioProjectSolo", "Layout");
            var tempLayoutPath = Path.Combine(directoryPath, "TempLayout.pm");
            string fileLocation = string.Empty;
            string fileName = String.Empty;

            if (LayoutViewParameter.lookup.ContainsKey("SelectedLayout"))
            {
                fileName = LayoutViewParameter.lookup["SelectedLayout"].ToString();
                fileLocation = Path.Combine(directoryPath, fileName + ".pm");
            }
            else
            {
                fileLocation = Path.Combine(directoryPath, "Default_Layout.pm");
            }
            fileLocation = tempLayoutPath;
            string deSerializedData = null;
            try
            {
                // When TempLayout.pm is missing, nothing is read, every property keeps its value
                // and the current GanttChartColumns is returned.
                if (File.Exists(fileLocation))
                {
                    deSerializedData = File.ReadAllText(fileLocation);
                    // Settings is replaced wholesale by the file contents, so entries changed in
                    // memory but not yet saved are lost.
                    Settings = XMLSerializer.Deserialize<Dictionary<string, SettingModel>>(deSerializedData);

                    SettingModel settingModel = new SettingModel();
                    if (type == Types.Project)
                    {
                        // FirstOrDefault on a missing key yields a default KeyValuePair whose
                        // Value is null, so reading SettingData throws NullReferenceException; the
                        // catch then sets GanttChartColumns to null and logs. Example: a
                        // Types.Resources request against a file without a Resources Column
                        // Setting entry returns null.
                        settingModel = Settings.Where(ee => ee.Key == "Project").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.Activity)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "Activity").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ProjectUnitType)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "PROJECT_SETTING_UNIT_TYPE").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ActivityUnitType)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_SETTING_UNIT_TYPE").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ProjectUnitDisplayFormat)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "PROJECT_UNIT_DISPLAY_FORMAT").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ActivityUnitDisplayFormat)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_UNIT_DISPLAY_FORMAT").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ProjectDateFormat)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "PROJECT_DATE_FORMAT").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ActivityDateFormat)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_DATE_FORMAT").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ActivityGroupBy)
                    {
                        // A missing group-by entry also ends in the catch. GroupBySetting keeps
                        // its previous value, while GanttChartColumns becomes null.
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_GROUPBY_SETTING").FirstOrDefault().Value;
                        GroupBySetting = settingModel.GroupByModel;
                    }
                    else if (type == Types.Predecessor)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "Predecessor Column Setting").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.Successor)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "Successor Column Setting").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.Resources)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "Resources Column Setting").FirstOrDefault().Value;
                        GanttChartColumns = settingModel.SettingData;
                    }
                    else if (type == Types.ProjectOrderIndex)
                    {
                        // Order lookups check for null, so a missing entry sets ColunmOrderIndex
                        // to null without raising an exception.
                        settingModel = Settings.Where(ee => ee.Key == "ProjectOrder").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColunmOrderIndex = settingModel.ColunmOrderSetting;
                        }
                        else
                        {
                            ColunmOrderIndex = null;
                        }
                    }
                    else if (type == Types.ActivityOrderIndex)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "ActivityOrder").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColunmOrderIndex = settingModel.ColunmOrderSetting;
                        }
                        else
                        {
                            ColunmOrderIndex = null;
                        }
                    }
                    else if (type == Types.PredecessorOrderIndex)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "PredecessorOrder").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColunmOrderIndex = settingModel.ColunmOrderSetting;
                        }
                        else
                        {
                            ColunmOrderIndex = null;
                        }
                    }
                    else if (type == Types.SuccessorOrderIndex)
                    {
                        settingModel = Settings.Where(ee => ee.Key == "SuccessorOrder").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColunmOrderIndex = settingModel.ColunmOrderSetting;
                        }
                        else
                        {
                            ColunmOrderIndex = null;
                        }
                    }
                    else if (type == Types.ResourcesOrderIndex)
                    {
                        // ResourcesrOrder is absent from the default layout, so right after a
                        // reset this sets ColunmOrderIndex to null.
                        settingModel = Settings.Where(ee => ee.Key == "ResourcesrOrder").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColunmOrderIndex = settingModel.ColunmOrderSetting;
                        }
                        else
                        {
                            ColunmOrderIndex = null;
                        }
                    }
                    else if (type == Types.ProjectPageSetUpIndex)//Project Page Setup
                    {
                        // Page-setup lookups use the same null check: an absent entry leaves
                        // PageSetUpModel null.
                        settingModel = Settings.Where(ee => ee.Key == "PROJECT_SETTING_PAGE_SETUP").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            PageSetUpModel = settingModel.PageSetUpModel;
                        }
                        else
                        {
                            PageSetUpModel = null;
                        }
                    }
                    else if (type == Types.ActivitiesPageSetUpIndex)//Activity Page Setup
                    {
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_SETTING_PAGE_SETUP").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            PageSetUpModel = settingModel.PageSetUpModel;
                        }
                        else
                        {
                            PageSetUpModel = null;
                        }
                    }
                    else if (type == Types.ProjectFilter)
                    {
                        // ColumnsFilter is cleared before the lookup, so an absent entry leaves it
                        // null, the same outcome as the else branches in the order cases.
                        ColumnsFilter = null;
                        settingModel = Settings.Where(ee => ee.Key == "PROJECT_FILTER_SETTING").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColumnsFilter = settingModel.FilterSetting;
                        }
                    }
                    else if (type == Types.ActivityFilter)
                    {
                        ColumnsFilter = null;
                        settingModel = Settings.Where(ee => ee.Key == "ACTIVITY_FILTER_SETTING").FirstOrDefault().Value;
                        if (settingModel != null)
                        {
                            ColumnsFilter = settingModel.FilterSetting;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any read, deserialize or lookup failure leaves GanttChartColumns null. If the
                // failure came during the lookup, Settings already holds the newly read
                // dictionary.
                GanttChartColumns = null;
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
            return GanttChartColumns;
        }
        /// <summary>
        /// Builds the built-in layout dictionary in memory and serializes it. Default_Layout.pm is
        /// written only when the Layout folder does not exist yet, and TempLayout.pm is then
        /// created as a copy of it. When the folder and TempLayout.pm both exist, the temp file is
        /// replaced by a copy of Default_Layout.pm, which discards saved layout changes. When the
        /// folder exists without TempLayout.pm, nothing is written.
        /// </summary>
        public void SaveDefaultLayout()
        {
            try
            {
                // This local Settings hides the Settings property, so building the defaults never
                // changes the in-memory dictionary that the other layout methods use.
                Dictionary<string, SettingModel> Settings = new Dictionary<string, SettingModel>();

                //Project
                Dictionary<string, string> projectColumns = new Dictionary<string, string>();
                // Column dictionaries use the column name as key and an empty string as value; the
                // keys decide which columns the default view shows.
                projectColumns.Add("PROJECT_NAME", "");
                projectColumns.Add("PLANNED_START_DATE", "");
                projectColumns.Add("SCHEDULED_FINISH_DATE", "");

                SettingModel settingModelPrj = new SettingModel();
                settingModelPrj.SettingData = projectColumns;
                Settings.Add("Project", settingModelPrj);

                //Project Order
                SettingModel settingModelPrjOrder = new SettingModel();
                // The order list starts with the same three names as the default visible project
                // columns.
                settingModelPrjOrder.ColunmOrderSetting = GetProjectDefaultOrderCollection();
                Settings.Add("ProjectOrder", settingModelPrjOrder);

                //activity
                Dictionary<string, string> activityColumns = new Dictionary<string, string>();
                activityColumns.Add("ACTIVITY_ID", "");
                activityColumns.Add("ACTIVITY_NAME", "");
                activityColumns.Add("START", "");
                activityColumns.Add("FINISH", "");

                SettingModel settingModelAct = new SettingModel();
                settingModelAct.SettingData = activityColumns;
                Settings.Add("Activity", settingModelAct);

                //activity Order
                SettingModel settingModelActOrder = new SettingModel();
                settingModelActOrder.ColunmOrderSetting = GetActivityDefaultOrderCollection();
                Settings.Add("ActivityOrder", settingModelActOrder);

                //Project Unit Type
                Dictionary<string, string> prjUnitTypeSetting = new Dictionary<string, string>();
                // Unit-type entries map the index strings "0" and "1" to the names of the
                // Infragistics TimescaleUnit values Years and Months.
                prjUnitTypeSetting.Add("0", TimescaleUnit.Years.ToString());
                prjUnitTypeSetting.Add("1", TimescaleUnit.Months.ToString());
                SettingModel settingModelPrjUnitType = new SettingModel();
                settingModelPrjUnitType.SettingData = prjUnitTypeSetting;
                Settings.Add("PROJECT_SETTING_UNIT_TYPE", settingModelPrjUnitType);

                //Activity Unit Type
                Dictionary<string, string> actUnitTypeSetting = new Dictionary<string, string>();
                actUnitTypeSetting.Add("0", TimescaleUnit.Years.ToString());
                actUnitTypeSetting.Add("1", TimescaleUnit.Months.ToString());
                SettingModel settingModelActUnitType = new SettingModel();
                settingModelActUnitType.SettingData = actUnitTypeSetting;
                Settings.Add("ACTIVITY_SETTING_UNIT_TYPE", settingModelActUnitType);

                //Project Unit DisplayFormat
                Dictionary<string, string> prjUnitDisplayformatSetting = new Dictionary<string, string>();
                // Display formats start as empty strings for both indexes.
                prjUnitDisplayformatSetting.Add("0", string.Empty);
                prjUnitDisplayformatSetting.Add("1", string.Empty);
                SettingModel settingModelPrjUnitDisplayFormat = new SettingModel();
                settingModelPrjUnitDisplayFormat.SettingData = prjUnitDisplayformatSetting;
                Settings.Add("PROJECT_UNIT_DISPLAY_FORMAT", settingModelPrjUnitDisplayFormat);

                //Activity Unit DisplayFormat
                Dictionary<string, string> actUnitDisplayformatSetting = new Dictionary<string, string>();
                actUnitDisplayformatSetting.Add("0", string.Empty);
                actUnitDisplayformatSetting.Add("1", string.Empty);
                SettingModel settingModelActUnitDisplayFormat = new SettingModel();
                settingModelActUnitDisplayFormat.SettingData = actUnitDisplayformatSetting;
                Settings.Add("ACTIVITY_UNIT_DISPLAY_FORMAT", settingModelActUnitDisplayFormat);

                //Project Date Format
                Dictionary<string, string> prjDateformatSetting = new Dictionary<string, string>();
                // .NET custom date pattern: two-digit day, abbreviated month name and four-digit
                // year, joined by hyphens.
                prjDateformatSetting.Add("ProjectDateFromatKey", "dd-MMM-yyyy");
                SettingModel settingModelPrjDateFormat = new SettingModel();
                settingModelPrjDateFormat.SettingData = prjDateformatSetting;
                Settings.Add("PROJECT_DATE_FORMAT", settingModelPrjDateFormat);

                //Activity Date Format
                Dictionary<string, string> actDateformatSetting = new Dictionary<string, string>();
                actDateformatSetting.Add("ActivityDateFromatKey", "dd-MMM-yyyy");
                SettingModel settingModelActDateFormat = new SettingModel();
                settingModelActDateFormat.SettingData = actDateformatSetting;
                Settings.Add("ACTIVITY_DATE_FORMAT", settingModelActDateFormat);

                //Activity Group By
                SettingModel settingModelGroupBy = new SettingModel();
                // Default grouping is by WBS with an empty, non-null list of group columns.
                settingModelGroupBy.GroupByModel = new GroupByModel()
                {
                    GroupByType = "WBS",
                    GroupByColumns = new List<GroupByColumnModel>()
                };
                Settings.Add("ACTIVITY_GROUPBY_SETTING", settingModelGroupBy);

                // Predecessor and successor grids start with the same four columns but get
                // separate dictionaries, so changing one in memory does not change the other.
                Dictionary<string, string> predecessorColumnsSettings = new Dictionary<string, string>();
                predecessorColumnsSettings.Add("PROJECT_ID", "");
                predecessorColumnsSettings.Add("ACTIVITY_ID", "");
                predecessorColumnsSettings.Add("ACTIVITY_NAME", "");
                predecessorColumnsSettings.Add("RELATIONS", "");

                SettingModel predSettingModel = new SettingModel();
                predSettingModel.SettingData = predecessorColumnsSettings;
                Settings.Add("Predecessor Column Setting", predSettingModel);

                Dictionary<string, string> successorColumnsSettings = new Dictionary<string, string>();
                successorColumnsSettings.Add("PROJECT_ID", "");
                successorColumnsSettings.Add("ACTIVITY_ID", "");
                successorColumnsSettings.Add("ACTIVITY_NAME", "");
                successorColumnsSettings.Add("RELATIONS", "");

                SettingModel succSettingModel = new SettingModel();
                succSettingModel.SettingData = successorColumnsSettings;
                Settings.Add("Successor Column Setting", succSettingModel);

                Dictionary<string, string> resourcesColumnsSettings = new Dictionary<string, string>();
                resourcesColumnsSettings.Add("RESOURCE_CODE", "");
                resourcesColumnsSettings.Add("RESOURCE_NAME", "");
                resourcesColumnsSettings.Add("EMPLOYEE_CODE", "");
                resourcesColumnsSettings.Add("TITLE", "");

                SettingModel resourceSettingModel = new SettingModel();
                resourceSettingModel.SettingData = resourcesColumnsSettings;
                Settings.Add("Resources Column Setting", resourceSettingModel);

                //Project Page Setup
                SettingModel pageSetUpModel = new SettingModel();
                // Margins of 5 on each side and landscape orientation. Border and Orientation are
                // stored as the names of Infragistics enum values, not as the values themselves.
                PageSetUpModel pageSetup = new PageSetUpModel();
                pageSetup.MarginLeft = 5;
                pageSetup.MarginRight = 5;
                pageSetup.MarginTop = 5;
                pageSetup.MarginBottom = 5;
                pageSetup.RawKind = 8;
                pageSetup.Border = Infragistics.Win.UIElementBorderStyle.None.ToString();
                pageSetup.Orientation = Infragistics.Windows.Reporting.PageOrientation.Landscape.ToString();
                pageSetUpModel.PageSetUpModel = pageSetup;
                Settings.Add("PROJECT_SETTING_PAGE_SETUP", pageSetUpModel);
                //Activity Page Setup
                Settings.Add("ACTIVITY_SETTING_PAGE_SETUP", pageSetUpModel);

                string serializedData = XMLSerializer.Serialize(Settings);
                string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string directoryPath = Path.Combine(appPath, "PortfolioProjectSolo", "Layout");
                var fileLocation = Path.Combine(directoryPath, "Default_Layout.pm");
                string tempLayoutPath = Path.Combine(directoryPath, "TempLayout.pm");
                // Default_Layout.pm is created only together with the Layout folder, so an
                // existing folder keeps whatever default file it already holds, and the defaults
                // built above are not written.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                    if (!File.Exists(fileLocation))
                    {
                        File.WriteAllText(fileLocation, serializedData);
                        // Overwrite is true, so a temp file that already exists is replaced.
                        File.Copy(fileLocation, tempLayoutPath, true);
                    }
                }
                else if (File.Exists(tempLayoutPath))
                {
                    // Each GetProjectsItems call reaches this branch while the folder and temp
                    // file exist, which resets the working layout to the stored default. If
                    // Default_Layout.pm is missing, File.Copy throws after the temp file has
                    // already been deleted, and the catch only logs it.
                    File.Delete(tempLayoutPath);
                    File.Copy(fileLocation, tempLayoutPath);
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Builds a new list on each call; its first three names match the default visible project
        /// columns, and the rest follow in a fixed order.
        /// </summary>
        private static List<string> GetProjectDefaultOrderCollection()
        {
            List<string> orderPrj = new List<string>()
            {
                "PROJECT_NAME",
                "PLANNED_START_DATE",
                "SCHEDULED_FINISH_DATE",
                "ACTUAL_DURATION",
                "ACTUAL_EXPENSE_COST",
                "ACTUAL_FINISH",
                "ACTUAL_LABOR_COST",
                "ACTUAL_LABOR_UNIT",
                "ACTUAL_MATERIAL_COST",
                "ACTUAL_NON_LABOUR_COST",
                "ACTUAL_NON_LABOUR_UNIT",
                "ACTUAL_START",
                "ADDED_BY",
                "BASELINE_DURATION",
                "BASELINE_FINISH_DATE",
                "BASELINE_START_DATE",
                "BUDGET_EXPENSE_COST",
                "BUDGET_LABOR_COST",
                "BUDGET_LABOR_UNIT",
                "BUDGET_MATERIAL_COST",
                "BUDGET_NON_LABOUR_COST",
                "BUDGET_NON_LABOUR_UNIT",
                "DATA_DATE",
                "DATE_ADDED",
                "CALENDER_NAME",
                "DEFAULT_CALENDER",
                "AT_COMPLETION_DURATION",
                "LAST_UPDATED",
                "LOCATION",
                "MUST_FINISH_BY",
                "ORIGINAL_BUDGET",
                "PARENT_WBS",
                "PROJECT_ID",
                "PROJECT_TYPE",
                "REMAINING_DURATION",
                "TOTAL_FLOAT"

            };


            return orderPrj;
        }

        /// <summary>
        /// Builds a new list on each call, beginning with the four default visible activity
        /// columns.
        /// </summary>
        private static List<string> GetActivityDefaultOrderCollection()
        {
            List<string> orderAct = new List<string>()
            {
                "ACTIVITY_ID",
                "ACTIVITY_NAME",
                "START",
                "FINISH",
                "ACTIVITY_CALENDER",
                "ACTIVITY_PERCENT_COMPLETE_TYPE",
                "ACTIVITY_STATUS",
                "ACTIVITY_TYPE",
                "ACTUAL_DURATION",
                "ACTUAL_FINISH",
                "ACTUAL_LABOUR_UNIT",
                "ACTUAL_NON_LABOUR_UNIT",
                "ACTUAL_START",
                "ADDED_BY",
                "ADDED_DATE",
                "AT_COMPLETION_LABOUR_UNIT",
                "AT_COMPLETION_NON_LABOUR_UNIT",
                "BASELINE_DURATION",
                "BASELINE FINISH",
                "BASELINE_LABOUR_UNIT",
                "BASELINE_NON_LABOUR_UNIT",
                "BASELINE START",
                "BUDGET_LABOUR_UNIT",
                "BUDGET_NON_LABOUR_UNIT",
                "CRITICAL",
                "DURATION_TYPE",
                "EARLY_FINSIH",
                "EARLY_START",
                "FLOAT_PATH",
                "FREE_FLOAT",
                "LATE_FINSIH",
                "LATE_START",
                "ORIGINAL_DURARTION",
                "COMPLETION",
                "PREDECESSOR_LIST",
                "PRIMARY_CONSTRAINT_DATE",
                "PRIMARY_CONSTRAINT_TYPE",
                "Location",
                "ProjectName",
                "REMAINING_DURATION",
                "REMAINING_LABOUR_UNIT",
                "REMAINING_NON_LABOUR_UNIT",
                "RESOURCE_ID",
                "RESOURCE_NAME",
                "RESOURCES",
                "SUCCESSOR_LIST",
                "TOTAL_FLOAT",
                "UDF01_CODE",
                "UDF01_TYPE",
                "UDF010_CODE",
                "UDF010_TYPE",
                "UDF02_CODE",
                "UDF02_TYPE",
                "UDF03_CODE",
                "UDF03_TYPE",
                "UDF04_CODE",
                "UDF04_TYPE",
                "UDF05_CODE",
                "UDF05_TYPE",
                "UDF06_CODE",
                "UDF06_TYPE",
                "UDF07_CODE",
                "UDF07_TYPE",
                "UDF08_CODE",
                "UDF08_TYPE",
                "UDF09_CODE",
                "UDF09_TYPE",
                "WBS_CODE",
                "WBS_ID",
                "WBS_NAME",
            };


            return orderAct;
        }

        /// <summary>
        /// Reports whether the Layout folder holds any *.pm file other than Default_Layout.pm and
        /// TempLayout.pm. A missing folder, no other file or an exception each give false.
        /// </summary>
        public bool IsLayoutFilesExists()
        {
            try
            {
                int count = 0;
                string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var directoryPath = Path.Combine(appPath, "PortfolioProjectSolo", "Layout");
                DirectoryInfo di = new DirectoryInfo(directoryPath);
                // GetFiles with the *.pm pattern lists only the files directly in the Layout
                // folder, not those in subfolders.
                if (di.Exists)
                {
                    foreach (FileInfo file in di.GetFiles("*.pm"))
                    {
                        // The name is compared exactly and case-sensitively after trimming, and a
                        // match on either reserved name is skipped.
                        if (file.Name.Trim() == "Default_Layout.pm" || file.Name.Trim() == "TempLayout.pm")
                        { }
                        else
                        {
                            count++;
                            // The loop stops at the first extra file, so count ends as 0 or 1.
                            break;
                        }
                    }
                }
                if (count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return false;
            }

        }
        #endregion Method

        #region Filter Methods
        /// <summary>
        /// For UDF
        /// </summary>
        public UDFContainer UDFUpdateNoteModel { get; set; }

        /// <summary>
        /// Inputs for SaveUpdateNote, which copies them into the container's file name, path and
        /// type.
        /// </summary>
        public string UDFFileName { get; set; }
        public string UDFFilePath { get; set; }
        public string UDFFileType { get; set; }
        public List<UDFXgItem> UDFXgItemList
        { get; set; }

        public List<ActivityCodeItem> ActivityCodeItemList
        { get; set; }

        public UDFUpdateNote UDFXgValue
        { get; set; }

        public List<UDfPortFolioColumn> UDFDBXceColumnItems { get; set; }
        public List<MsProjectColumn> UDFMsXceColumnItems { get; set; }

        /// <summary>
        /// When true, SaveUpdateNote leaves the per-file dictionary unchanged and saves only the
        /// refreshed file details and column lists.
        /// </summary>
        public bool IsFileExist { get; set; }
        public bool IsFileModified { get; set; }

        /// <summary>
        /// Updates the UDF container from the UDF properties and writes it to UDFUpdateNote.PM. A
        /// null container is replaced with an empty one, so GetUpdateNote should run first if
        /// existing entries are to be kept in the written file.
        /// </summary>
        public void SaveUpdateNote()
        {
            try
            {
                // A new UDFUpdateNote is created each call, so the stored entry never shares an
                // instance with the one from an earlier save.
                UDFXgValue = new UDFUpdateNote();
                if (UDFUpdateNoteModel == null)
                {
                    UDFUpdateNoteModel = new UDFContainer();
                    UDFUpdateNoteModel.UDFDataDictionary = new Dictionary<string, UDFUpdateNote>();
                }

                UDFUpdateNoteModel.FileName = UDFFileName;
                UDFUpdateNoteModel.FilePath = UDFFilePath;
                UDFUpdateNoteModel.FileType = UDFFileType;
                UDFUpdateNoteModel.UDFXceColumnList = UDFDBXceColumnItems;
                UDFUpdateNoteModel.MsXceColumnList = UDFMsXceColumnItems;

                // Entries are keyed by file path, and an existing entry is removed and re-added so
                // the newest activity codes and UDF items replace it. Both branches add under
                // FilePath, which was just set to UDFFilePath. A null UDFFilePath makes
                // ContainsKey throw ArgumentNullException, and the catch logs it without saving.
                if (!IsFileExist)
                {
                    if (UDFUpdateNoteModel.UDFDataDictionary.ContainsKey(UDFFilePath))
                    {
                        UDFUpdateNoteModel.UDFDataDictionary.Remove(UDFFilePath);
                        UDFXgValue.ActivityCodeCollection = ActivityCodeItemList;
                        UDFXgValue.UDFItemCollection = UDFXgItemList;
                        UDFUpdateNoteModel.UDFDataDictionary.Add(UDFUpdateNoteModel.FilePath, UDFXgValue);
                    }
                    else
                    {
                        UDFXgValue.ActivityCodeCollection = ActivityCodeItemList;
                        UDFXgValue.UDFItemCollection = UDFXgItemList;
                        UDFUpdateNoteModel.UDFDataDictionary.Add(UDFUpdateNoteModel.FilePath, UDFXgValue);
                    }
                }
                // The whole container, including entries for other file paths, is serialized and
                // written on each save.
                string serializedData = XMLSerializer.Serialize<UDFContainer>(UDFUpdateNoteModel);
                string appPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                var updateNoteFilePath = Path.Combine(appPath, "PortfolioProjectSolo", "UDFUpdateNote.PM");
                if (File.Exists(appPath))
                {
                    File.Delete(updateNoteFilePath);
                }
                File.WriteAllText(updateNoteFilePath, serializedData);
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        public void GetUpdateNote()
        {
            // The container is cleared first, so a missing file or a failed read leaves it null,
            // and the next SaveUpdateNote then starts a new one.
            UDFUpdateNoteModel = null;
            try
            {
                string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var updateNoteFilePath = Path.Combine(appPath, "PortfolioProjectSolo", "UDFUpdateNote.PM");
                string deSerializedData = null;
                if (File.Exists(updateNoteFilePath))
                {
                    deSerializedData = File.ReadAllText(updateNoteFilePath);
                    UDFUpdateNoteModel = XMLSerializer.Deserialize<UDFContainer>(deSerializedData);
                }
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// For Filter
        /// </summary>
        public Dictionary<int, ProjectTask> TaskCollectionForFilter { get; set; }
        public Dictionary<string, List<Tuple<int, string, bool, string>>> FilterParameters { get; set; }
        public List<GanttChartRow> ProjectFilterRows { get; set; }
        public List<GanttChartRow> ActivityFilterRows { get; set; }
        public Dictionary<int, ProjectTask> ProjectTaskCollectionForFilter { get; set; }

        public List<string> WebProjectErrorList { get; set; }
        #endregion

        #region APP Config Setting
        /// <summary>
        /// Serializes config to a file named Config directly inside PortfolioProjectSolo, the same
        /// path LoadConfig reads. A failure such as a missing folder is logged, and the config is
        /// not saved.
        /// </summary>
        public void SaveConfig(ConfigurationModel config)
        {

            try
            {
                string serializedData = XMLSerializer.Serialize<ConfigurationModel>(config);
                string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string directoryPath = Path.Combine(appPath, "PortfolioProjectSolo", "Config");
                File.WriteAllText(directoryPath, serializedData);
            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Returns null both when the Config file is missing and when reading or deserializing
        /// fails, so the result alone does not tell these cases apart.
        /// </summary>
        public ConfigurationModel LoadConfig()
        {
            string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var configFilePath = Path.Combine(appPath, "PortfolioProjectSolo", "Config");
            string deSerializedData = null;
            try
            {
                if (File.Exists(configFilePath))
                {
                    deSerializedData = File.ReadAllText(configFilePath);
                    ConfigurationModel config = XMLSerializer.Deserialize<ConfigurationModel>(deSerializedData);
                    return config;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return null;
            }
        }
        #endregion
    }
}
