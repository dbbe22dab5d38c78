/*
 * Reads the first worksheet of a project's Excel workbook and turns it into tasks. A second set of
 * methods arranges a flat task list into a tree for display. The header row is mapped to column
 * indexes, and each later row becomes a ProjectTask plus an extended task, both appended to lists
 * the caller owns. For the tree, the first task flagged "P" goes under the root task. Tasks in the
 * "F" folder category are then nested by ParentWBS through two recursive helpers, which share
 * folderDictioanry so each folder is placed once. Finally, each non-folder task is attached to the
 * folder whose WbsID matches its TaskWbsId and is recorded in exportExcelLeafCollection.
 */
namespace RenneBex.Modules.Activities.Views
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.IO;
    using System.Diagnostics;

    using RenneBex.Infrastructure;
    using RenneBex.Services;
    using RenneBex.Business.Projects;

    using Prism.Commands;
    using Prism.Regions;

    using Infragistics.Windows.Reporting;
    using Infragistics.Windows.Editors;
    using Infragistics.Documents.Excel;
    using Infragistics.Controls.Schedules;

    #endregion
    /// <summary>
    /// Class containing logic for Activities ViewModel
    /// </summary>
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        #region MappingExcelToActivityFunctions

        /// <summary>
        /// Appends to the two lists it is given and never clears them, so tasks from several calls
        /// accumulate. If a mandatory heading is missing, the method returns after the header row
        /// and adds nothing.
        /// </summary>
        private void CreateActivityListForExcel(ProjectsItem projectsItem, List<ProjectTask> projectTaskList,List<ExtendedProjectTask> extendedProjectTaskList)
        {
            Workbook workbook;
            String projectPath;

            // A relative project path is resolved against the process's current directory before
            // loading.
            projectPath = Path.GetFullPath(projectsItem.Path);
            // The workbook is loaded before any heading check, so a file that cannot be opened
            // throws out of this method rather than returning quietly.
            workbook = Workbook.Load(projectPath, null);
            Dictionary<String, int> localExcelColumnLookup;
            int maxConstantField;
            int taskRowIndex;
            int excelColumnIndex;
            List<String> mandatoryColumnList;
            mandatoryColumnList = new List<string>();

            // The header scan reads every column the workbook format allows, so a recognised
            // heading is mapped wherever it sits in the header row.
            maxConstantField = workbook.MaxColumnCount;
            localExcelColumnLookup = new Dictionary<String, int>();

            // Collects the names of all headings flagged IsMandatory in the shared column lookup,
            // so they can be checked once the header row has been read.
            foreach (var item in ImportExcelColumnParameters.columnLookup)
            {

                if (item.Value.IsMandatory == true)
                {
                    mandatoryColumnList.Add(item.Key);
                }
            }

            // Only the first worksheet is read; any other sheets in the workbook are ignored.
            Worksheet sheet = workbook.Worksheets[0];

            foreach (WorksheetRow row in sheet.Rows)
            {

                // Row index 0 is taken as the header row and every other row as data. Data rows
                // read the lookup built here, so the header must be handled before any data row.
                if (row.Index == 0)
                {
                    //Create a Dictionary containing Column Name as Key & Index as Value.
                    for (taskRowIndex = 0; taskRowIndex < maxConstantField; taskRowIndex++)
                    {
                        // Empty header cells are skipped, so gaps between headings do not stop the
                        // scan.
                        if (row.Cells[taskRowIndex].Value != null)
                        {
                            string columnName = row.Cells[taskRowIndex].Value.ToString();
                            // Only headings whose exact text is a key of the shared lookup are
                            // mapped; any other heading is ignored along with its whole column.
                            if (ImportExcelColumnParameters.columnLookup.ContainsKey(columnName))
                            {
                                // Uses the cell's own column index, which is what the data rows
                                // later index by.
                                excelColumnIndex = row.Cells[taskRowIndex].ColumnIndex;
                                // When a heading appears twice, the first occurrence wins: "Start"
                                // in columns 2 and 7 maps to column 2.
                                if (!localExcelColumnLookup.ContainsKey(columnName))
                                {
                                    localExcelColumnLookup.Add(columnName, excelColumnIndex);
                                }
                            }
                        }
                    }

                    //Check for the mandatory columns. If any mandatory column is missing, no need to process rows.
                    foreach (string mandatoryMetadataColumnName in mandatoryColumnList)
                    {
                        // Returning here, rather than skipping the check, means no data row is
                        // ever read, and the caller's lists stay exactly as they were.
                        bool exists = localExcelColumnLookup.ContainsKey(mandatoryMetadataColumnName);
                        if (exists == false)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // A row with an empty Activity ID cell comes back as null and is skipped
                    // without error.
                    ProjectTask task = GetTaskFromExcel(row, localExcelColumnLookup);

                    if (task != null)
                    {

                        // Stamps the task with the project's UniqueNodeId, so each imported task
                        // records which project it came from.
                        task.ProjGUID = projectsItem.UniqueNodeId;

                        projectTaskList.Add(task);

                        //Create extended task list
                        ExtendedProjectTask extendedProjectTask = CreateExcelExtendedTask(task);

                        extendedProjectTaskList.Add(extendedProjectTask);
                    }
                }
            }
        }
        /// <summary>
        /// This method converts records present on each excel cell to Activity. 
        /// Unit values will be added with semicolon delimiter
        /// </summary>
        /// <param name="row"></param>
        /// <param name="excelColumnLookup"></param>
        /// <returns></returns>
        private ProjectTask GetTaskFromExcel(WorksheetRow row, Dictionary<String, int> excelColumnLookup)
        {
            // The task stays null unless the Activity ID cell holds a value. That null is how the
            // caller tells blank rows apart.
            ProjectTask task = null;


            // Activity ID, Activity Name, Start, Finish and Parent ID are read by direct indexing.
            // Each must have been found in the header row, otherwise a KeyNotFoundException is
            // thrown.
            object taskIdrecord = row.Cells[excelColumnLookup["Activity ID"]].Value;
            if (taskIdrecord != null)
            {
                task = new ProjectTask();
                task.ProjectFileType = ProjectTypes.Excel.ToString();
                // ProjectID keeps the ID's text form, while TaskId and WbsID hold it as an
                // integer. Convert.ToInt32 rounds a numeric cell, so 12.7 becomes 13, and throws
                // FormatException on text such as "A12".
                task.ProjectID = row.Cells[excelColumnLookup["Activity ID"]].Value.ToString();
                task.TaskId = task.WbsID = Convert.ToInt32(row.Cells[excelColumnLookup["Activity ID"]].Value);
                // The Activity Name cell must be non-empty, because ToString is called on its
                // value directly.
                task.TaskName = row.Cells[excelColumnLookup["Activity Name"]].Value.ToString().Trim();

                object startDate = row.Cells[excelColumnLookup["Start"]].Value;
                double startOADate;


                // Excel keeps dates as OLE Automation serial numbers, so a value that parses as a
                // double is converted with FromOADate, where a fraction such as .5 becomes noon.
                // Anything else is parsed by Convert.ToDateTime under the current culture. The
                // same rule is used for every date column below.
                if (Double.TryParse(startDate.ToString(), out startOADate))
                {
                    task.ActivityStartDate = task.Start = DateTime.FromOADate(startOADate);
                }
                else
                {
                    task.ActivityStartDate = task.Start = Convert.ToDateTime(startDate);
                }


                object finishValue = row.Cells[excelColumnLookup["Finish"]].Value;
                object originalDurationValue = null;
                if (excelColumnLookup.ContainsKey("Original Duration"))
                {
                    originalDurationValue = row.Cells[excelColumnLookup["Original Duration"]].Value;
                }

                double finishOADate;
                // The Finish and Original Duration cells give four cases, handled in turn below.
                // Durations are treated as hours throughout.
                if (finishValue == null && originalDurationValue == null)
                {
                    task.ActivityFinishDate = task.Finish = task.ActivityStartDate;
                    // With neither value, the task lasts from start to start. OriginalDuration is
                    // then 0 + 1 = 1 hour.
                    task.OriginalDuration = (task.ActivityFinishDate.Value.Subtract(task.ActivityStartDate.Value).TotalHours + 1);
                }

                else if (finishValue == null && originalDurationValue != null)
                {
                    double original_duraiton = Convert.ToDouble(originalDurationValue);
                    // With only a duration, Finish is Start plus that many hours, so 8 turns a
                    // 08:00 start into a 16:00 finish. OriginalDuration itself is not set in this
                    // branch.
                    task.ActivityFinishDate = task.Finish = task.ActivityStartDate.Value.AddHours(original_duraiton);
                }
                else if (finishValue != null && originalDurationValue == null)
                {

                    if (Double.TryParse(finishValue.ToString(), out finishOADate))
                    {
                        task.ActivityFinishDate = task.Finish = DateTime.FromOADate(finishOADate);
                    }
                    else
                    {
                        task.ActivityFinishDate = task.Finish = Convert.ToDateTime(finishValue);
                    }
                    // With only a finish, the duration is the hour difference plus one. A start of
                    // 08:00 and a finish of 17:00 give 9 + 1 = 10.
                    task.OriginalDuration = (task.ActivityFinishDate.Value.Subtract(task.ActivityStartDate.Value).TotalHours + 1);
                }
                else
                {

                    if (Double.TryParse(finishValue.ToString(), out finishOADate))
                    {
                        task.ActivityFinishDate = task.Finish = DateTime.FromOADate(finishOADate);
                    }
                    else
                    {
                        task.ActivityFinishDate = task.Finish = Convert.ToDateTime(finishValue);
                    }
                    // With both present, each is taken as given. The duration is not recomputed
                    // from the two dates, so the values can disagree.
                    task.OriginalDuration = Convert.ToDouble(originalDurationValue);
                }

                //Predecessor
                if (excelColumnLookup.ContainsKey("Predecessor"))
                {
                    object predecessorRecord = row.Cells[excelColumnLookup["Predecessor"]].Value;

                    if (predecessorRecord != null)
                    {
                        // Predecessors are kept as the raw cell text, without parsing.
                        task.PredecessorList = predecessorRecord.ToString();

                    }
                }

                // An empty Parent ID gives ParentWBS 0. A non-numeric value throws
                // FormatException.
                object parent = row.Cells[excelColumnLookup["Parent ID"]].Value;
                if (parent != null)
                    task.ParentWBS = Convert.ToInt32(parent);
                else
                    task.ParentWBS = 0;
                if (excelColumnLookup.ContainsKey("Resource Name"))
                {
                    object resourceNameRecords = row.Cells[excelColumnLookup["Resource Name"]].Value;
                    if (resourceNameRecords != null)
                    {
                        // Resource names are copied as text.
                        task.ActivityResources = resourceNameRecords.ToString();
                    }
                }

                //Budget Labour Unit
                if (excelColumnLookup.ContainsKey("Budget Labour Unit"))
                {
                    object budgetLabourUnitRecord = row.Cells[excelColumnLookup["Budget Labour Unit"]].Value;
                    if (budgetLabourUnitRecord != null)
                    {
                        // The cell may list several assignment values separated by semicolons.
                        // GetTotalUnits adds them up, so "4;6" stores 10.
                        task.BudgetLaborUnit = GetTotalUnits(budgetLabourUnitRecord.ToString());
                    }
                    else
                    {
                        // Budget units are 0 when the column exists but the cell is empty. When
                        // the column is absent they stay unset, and the remaining units below are
                        // then skipped.
                        task.BudgetLaborUnit = 0;
                    }
                }

                //Budget Non Labour Unit
                if (excelColumnLookup.ContainsKey("Budget Nonlabour Unit"))
                {
                    object budgetNonlabourUnitRecord = row.Cells[excelColumnLookup["Budget Nonlabour Unit"]].Value;
                    if (budgetNonlabourUnitRecord != null)
                    {
                        task.BudgetNonlaborUnit = GetTotalUnits(budgetNonlabourUnitRecord.ToString());
                    }
                    else
                    {
                        task.BudgetNonlaborUnit = 0;
                    }
                }

                //Actual Labour Unit
                if (excelColumnLookup.ContainsKey("Actual Labour Unit"))
                {
                    object actualLabourUnitRecord = row.Cells[excelColumnLookup["Actual Labour Unit"]].Value;
                    if (actualLabourUnitRecord != null)
                    {
                        task.ActualLaborUnit = GetTotalUnits(actualLabourUnitRecord.ToString());

                    }
                    else
                    {
                        task.ActualLaborUnit = 0;
                    }
                }
                else
                {
                    // Actual units fall back to 0 whether the column is missing or the cell is
                    // empty, so the subtraction below always has a right-hand value.
                    task.ActualLaborUnit = 0;
                }

                //Actual Non Labour Unit
                if (excelColumnLookup.ContainsKey("Actual Nonlabour Unit"))
                {
                    object actualNonLabourUnitRecord = row.Cells[excelColumnLookup["Actual Nonlabour Unit"]].Value;
                    if (actualNonLabourUnitRecord != null)
                    {
                        task.ActualNonLabourUnit = GetTotalUnits(actualNonLabourUnitRecord.ToString());

                    }
                    else
                    {
                        task.ActualNonLabourUnit = 0;
                    }
                }
                else
                {
                    task.ActualNonLabourUnit = 0;
                }


                // Remaining units are budget minus actual: budget "4;6" with actual 3 gives 10 - 3
                // = 7.
                if (task.BudgetLaborUnit.HasValue)
                {
                    task.RemainingLaborUnit = task.BudgetLaborUnit.Value - task.ActualLaborUnit;
                }
                if (task.BudgetNonlaborUnit.HasValue)
                {
                    task.RemainingNonlaborUnit = task.BudgetNonlaborUnit.Value - task.ActualNonLabourUnit;
                }

                //Project Name
                if (excelColumnLookup.ContainsKey("Project Name"))
                {
                    object projectNameRecord = row.Cells[excelColumnLookup["Project Name"]].Value;

                    if (projectNameRecord != null)
                    {
                        // The project name is copied as text when present; otherwise it is left
                        // unset.
                        task.ProjectName = projectNameRecord.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("Physical % Complete"))
                {
                    object percentCompleteRecord = row.Cells[excelColumnLookup["Physical % Complete"]].Value;

                    if (percentCompleteRecord != null)
                    {
                        // The percentage is stored as the cell's number without scaling, so 0.5
                        // and 50 are kept as given.
                        task.PercentComplete = Convert.ToDecimal(percentCompleteRecord);

                    }
                }
                // Actual, late and baseline dates are all optional. An empty cell or a missing
                // column leaves the property unset instead of defaulting it.
                if (excelColumnLookup.ContainsKey("Actual Start"))
                {
                    object actualStartRecord = row.Cells[excelColumnLookup["Actual Start"]].Value;

                    if (actualStartRecord != null)
                    {
                        double actualStartOADate;
                        if (Double.TryParse(actualStartRecord.ToString(), out actualStartOADate))
                        {
                            task.ActualStart = DateTime.FromOADate(actualStartOADate);
                        }
                        else
                        {
                            task.ActualStart = Convert.ToDateTime(actualStartRecord);
                        }
                    }
                }
                if (excelColumnLookup.ContainsKey("Actual Finish"))
                {
                    object actualFinishRecord = row.Cells[excelColumnLookup["Actual Finish"]].Value;

                    if (actualFinishRecord != null)
                    {
                        double actualFinishOADate;
                        if (Double.TryParse(actualFinishRecord.ToString(), out actualFinishOADate))
                        {
                            task.ActualFinish = DateTime.FromOADate(actualFinishOADate);
                        }
                        else
                        {
                            task.ActualFinish = Convert.ToDateTime(actualFinishRecord);
                        }
                    }
                }

                if (excelColumnLookup.ContainsKey("Late Start"))
                {
                    object lateStartRecord = row.Cells[excelColumnLookup["Late Start"]].Value;

                    if (lateStartRecord != null)
                    {
                        double lateStartOADate;
                        if (Double.TryParse(lateStartRecord.ToString(), out lateStartOADate))
                        {
                            task.LateStartDate = DateTime.FromOADate(lateStartOADate);
                        }
                        else
                        {
                            task.LateStartDate = Convert.ToDateTime(lateStartRecord);
                        }
                    }
                }
                if (excelColumnLookup.ContainsKey("Late Finish"))
                {
                    object lateFinishRecord = row.Cells[excelColumnLookup["Late Finish"]].Value;

                    if (lateFinishRecord != null)
                    {
                        double lateFinishOADate;
                        if (Double.TryParse(lateFinishRecord.ToString(), out lateFinishOADate))
                        {
                            task.LateFinishDate = DateTime.FromOADate(lateFinishOADate);
                        }
                        else
                        {
                            task.LateFinishDate = Convert.ToDateTime(lateFinishRecord);
                        }
                    }
                }

                if (excelColumnLookup.ContainsKey("Baseline Start"))
                {
                    object baselingStartRecord = row.Cells[excelColumnLookup["Baseline Start"]].Value;

                    if (baselingStartRecord != null)
                    {
                        double baselineStartOADate;
                        if (Double.TryParse(baselingStartRecord.ToString(), out baselineStartOADate))
                        {
                            task.BaselineStartDate = DateTime.FromOADate(baselineStartOADate);
                        }
                        else
                        {
                            task.BaselineStartDate = Convert.ToDateTime(baselingStartRecord);
                        }
                        
                    }
                }
                if (excelColumnLookup.ContainsKey("Baseline Finish"))
                {
                    object baselingFinishRecord = row.Cells[excelColumnLookup["Baseline Finish"]].Value;

                    if (baselingFinishRecord != null)
                    {
                        double baselingFinishOADate;
                        if (Double.TryParse(baselingFinishRecord.ToString(), out baselingFinishOADate))
                        {
                            task.BaselineFinishDate= DateTime.FromOADate(baselingFinishOADate);

                        }
                        else
                        {
                            task.BaselineFinishDate = Convert.ToDateTime(baselingFinishRecord);
                        }
                        
                    }
                }
                if (excelColumnLookup.ContainsKey("Baseline Labour Unit"))
                {
                    object baselingLaborUnitRecord = row.Cells[excelColumnLookup["Baseline Labour Unit"]].Value;


                    if (baselingLaborUnitRecord != null)
                    {
                        // Baseline units are converted as one number rather than through
                        // GetTotalUnits, so a semicolon list such as "2;3" throws FormatException
                        // here.
                        task.BaselingLaborUnit = Convert.ToDouble(baselingLaborUnitRecord);

                    }
                    else
                    {
                        // As with budget units, an empty baseline cell gives 0, while a missing
                        // column leaves the value unset.
                        task.BaselingLaborUnit = 0;
                    }
                }
                if (excelColumnLookup.ContainsKey("Baseline Nonlabour Unit"))
                {
                    object baselingNonLaborUnitRecord = row.Cells[excelColumnLookup["Baseline Nonlabour Unit"]].Value;

                    if (baselingNonLaborUnitRecord != null)
                    {
                        task.BaselingNonlaborUnit = Convert.ToDouble(baselingNonLaborUnitRecord);

                    }
                    else
                    {
                        task.BaselingNonlaborUnit = 0;
                    }

                }

                // The ten user-defined code columns are copied as text one by one. Each is
                // optional, and an empty cell leaves its field unset.
                if (excelColumnLookup.ContainsKey("UDF01"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF01"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF01_CODE = udfCode.ToString();

                    }
                }
                if (excelColumnLookup.ContainsKey("UDF02"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF02"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF02_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF03"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF03"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF03_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF04"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF04"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF04_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF05"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF05"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF05_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF06"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF06"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF06_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF07"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF07"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF07_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF08"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF08"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF08_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF09"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF09"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF09_CODE = udfCode.ToString();

                    }
                }

                if (excelColumnLookup.ContainsKey("UDF10"))
                {
                    object udfCode = row.Cells[excelColumnLookup["UDF10"]].Value;

                    if (udfCode != null)
                    {
                        task.UDF010_CODE = udfCode.ToString();

                    }
                }
            }

            // Returns null for a row without an Activity ID, otherwise the filled task.
            return task;
        }
        /// <summary>
        /// Receives resource assignment unit values with ; semi colon delimiter.
        /// Sum of values will be assigned as Task unit value.
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        private static double GetTotalUnits(String units)
        {
            double sumUnits = 0.0;
            foreach (String unit in units.Split(';'))
            {
                sumUnits += Convert.ToDouble(unit);
            }
            return sumUnits;
        }
        #endregion

        #region MappingToHierarchyFunctions

        private void CreateActivityGanttDBOptimized(List<ProjectTask> activitiesItemList, ProjectTask rootTask)
        {
            // Only the first task flagged "P" is used as the project node. If there is none,
            // nothing is added to rootTask and the rest is skipped.
            ProjectTask parent = activitiesItemList.Where(item => item.ProjectFlagNode == "P").FirstOrDefault();

            try
            {
                if (parent != null)
                {
                    //NOTE: TreeView expects that folder element should be parent
                    //and added to RootTask first
                    rootTask.Tasks.Add(parent);
                    // Tasks whose TaskWbsId equals the project's WbsID are placed directly under
                    // the project, before the folder tree is built beneath it. They are not added
                    // to exportExcelLeafCollection.
                    IEnumerable<ProjectTask> firstLevelOuterFolders = activitiesItemList.Where(t => t.TaskWbsId == parent.WbsID);
                    foreach (ProjectTask eachOuterFolder in firstLevelOuterFolders)
                    {
                        parent.Tasks.Add(eachOuterFolder);
                    }

                    // The project node, not rootTask, becomes the parent of the first-level
                    // folders.
                    GetActivitiesForSQLiteOptimized(activitiesItemList, parent, rootTask);
                }

            }
            catch (Exception ex)
            {
                // A failure is logged and the busy flag is cleared. Whatever had already been
                // added to rootTask stays in place.
                _logger.Log(ex.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
                StateManager.IsBusy = false;

            }

        }
        /// <summary>
        /// Adds each first-level folder under the given node, skipping any WbsID already in
        /// folderDictioanry. When the folder has children, whose ParentWBS matches its WbsID and
        /// which are ordered by ProjID, they are built by GetInnerFolders.
        /// </summary>
        private void GetFolderTree(List<ProjectTask> folderCollection, ProjectTask rootTask, List<ProjectTask> orderList)
        {
            foreach (var item in orderList)
            {
                // folderDictioanry is shared with GetInnerFolders and keyed by WbsID, which keeps
                // a folder from being placed twice anywhere in the tree.
                if (folderDictioanry.ContainsKey(item.WbsID) == false)
                {
                    // The children are collected only to decide whether to recurse. The current
                    // folder is added under the node in both branches.
                    List<ProjectTask> innerFolderCollection = folderCollection.Where(t => t.ParentWBS == item.WbsID).OrderBy(t => t.ProjID).ToList();

                    if (innerFolderCollection.Count() > 0)
                    {
                        rootTask.Tasks.Add(item);
                        folderDictioanry.Add(item.WbsID, item);
                        GetInnerFolders(folderCollection, innerFolderCollection, item);
                    }
                    else
                    {
                        rootTask.Tasks.Add(item);
                        folderDictioanry.Add(item.WbsID, item);
                    }


                }
            }

        }
        /// <summary>
        /// Places each given folder under rootTask, and places that folder's own children under it.
        /// Then it recurses with each child as the new parent. For the chain A, B, C, D: B goes
        /// under A and C under B, and the recursive call puts D under C.
        /// </summary>
        private void GetInnerFolders(List<ProjectTask> folderCollection, List<ProjectTask> innerFolderCollection, ProjectTask rootTask)
        {
            foreach (var item in innerFolderCollection)
            {
                if (folderDictioanry.ContainsKey(item.WbsID) == false)
                {
                    // This query is deferred, so it runs once for Count and again for the foreach
                    // below.
                    IOrderedEnumerable<ProjectTask> innerFolder = folderCollection.Where(t => t.ParentWBS == item.WbsID).OrderBy(t => t.ProjID);

                    if (innerFolder.Count() > 0)
                    {
                        rootTask.Tasks.Add(item);
                        folderDictioanry.Add(item.WbsID, item);

                        foreach (ProjectTask eachFolder in innerFolder)
                        {
                            item.Tasks.Add(eachFolder);
                            // Children are recorded in folderDictioanry as they are placed, so the
                            // outer loop will not add them again at this level.
                            folderDictioanry.Add(eachFolder.WbsID, eachFolder);

                            List<ProjectTask> subFolders = folderCollection.Where(t => t.ParentWBS == eachFolder.WbsID).OrderBy(t => t.ProjID).ToList();

                            // Recursion only happens when a child has children of its own. The
                            // call passes those grandchildren with the child as their parent.
                            if (subFolders.Count() > 0)
                                GetInnerFolders(folderCollection, subFolders, eachFolder);

                        }
                    }
                    else
                    {
                        rootTask.Tasks.Add(item);
                        folderDictioanry.Add(item.WbsID, item);

                    }
                }
            }

        }
        /// <summary>
        /// This will get activities from SQLlite. It will segregate leaf, folder & project
        /// and create Hierarchy.
        /// </summary>
        /// <param name="activitiesItemList"> ITEM_ACTIVITY_TARGET_ID will be used to get Resource Assignments </param>
        /// <param name="parent"> Ultraproject root task </param>
        /// <param name="rootTask"> Used to create Gantt activity tree </param>
        private void GetActivitiesForSQLiteOptimized(List<ProjectTask> activitiesItemList, ProjectTask parent, ProjectTask rootTask)
        {

            try
            {
                // Everything not flagged "F" counts as an activity here, including the "P" project
                // node.
                List<ProjectTask> activities = activitiesItemList.Where(t => t.ProjectFlagNode != "F").ToList<ProjectTask>();
                List<ProjectTask> folders = activitiesItemList.Where(t => t.ProjectFlagNode == "F").ToList<ProjectTask>();
                // First-level folders are those whose ParentWBS is the project's WbsID, ordered by
                // ProjID.
                List<ProjectTask> firstLevelFolders = folders.Where(t => t.ParentWBS == parent.WbsID).OrderBy(t => t.ProjID).ToList();

                // The shared dictionary is cleared first. Otherwise, folders from an earlier build
                // would be treated as already placed and left out of this tree.
                folderDictioanry.Clear();
                GetFolderTree(folders, parent, firstLevelFolders);

                // Every folder receives its activities, including folders never placed in the
                // tree. The activities of those folders then cannot be reached from rootTask.
                foreach (ProjectTask eachFolder in folders)
                {
                    List<ProjectTask> childActivities = activities.Where(t => t.TaskWbsId == eachFolder.WbsID).ToList<ProjectTask>();

                    foreach (ProjectTask eachTask in childActivities)
                    {
                        eachFolder.Tasks.Add(eachTask);
                        // exportExcelLeafCollection is appended to and not cleared here, so
                        // repeated builds add more entries.
                        exportExcelLeafCollection.Add(eachTask);
                    }

                }

            }
            catch (Exception ex)
            {
                // Errors are only logged. The partly built tree stays attached to the parent.
                _logger.Log(ex.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
            }

        }

        #endregion



    }
}
