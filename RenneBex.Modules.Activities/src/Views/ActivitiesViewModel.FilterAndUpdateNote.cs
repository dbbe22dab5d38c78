/*
 * Rebuilds the activity grid's filter so that it selects the tasks kept by the current field
 * filters, and applies user-defined-field mappings to tasks loaded from Primavera sources and MS
 * Project files. SetFilteredResultToGantt reads the filter settings and collects the kept tasks
 * into a dictionary keyed by id. It widens each field's value list from those tasks, replaces the
 * Id entry with an "in" list of their ids, then publishes and saves the result. Along the way it
 * refills filteredExportExcelLeafCollection, which GetUdfMapping later reads together with
 * exportExcelLeafCollection and extendedGridTasks. FieldIdDictionary carries a remembered id list
 * for each filtered field from one call to the next.
 */
using Infragistics;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Win;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.OutlookBar;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using RenneBex.Business;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivitiesViewModel : ActivitiesViewModelBase
    {
        /// <summary>
        /// Works on the nested settings from GetFilterSetting, which map a field name to an
        /// operator name and then to that operator's value list. It rewrites those lists in place,
        /// adds an Id "in" filter, and hands the whole set to the grid event and to
        /// SaveActivityFilter. The grid's own RowFiltersCollection is touched only in the case
        /// where an Id filter is all that remains.
        /// </summary>
        private void SetFilteredResultToGantt(ProjectTableGrid grid)
        {
            Dictionary<string, Dictionary<string, List<string>>> filterSetting = GetFilterSetting();
            // When an Id entry is the only setting, no field filter remains. Both the entry and
            // the grid's Id row filter are dropped, which leaves the settings empty, so the main
            // block below does not run.
            if (filterSetting.ContainsKey("Id") && (filterSetting.Count == 1))
            {
                filterSetting.Remove("Id");
                IRecordFilter recordFilter = (from t in grid.FilteringSettings.RowFiltersCollection
                                              where (t.FieldName == "Id")
                                              select t).FirstOrDefault();
                if (recordFilter != null)
                {
                    grid.FilteringSettings.RowFiltersCollection.Remove(recordFilter);
                }
            }
            if (((filterSetting != null) && (filterSetting.Count > 0)) && (grid != null))
            {
                // The Id entry is taken out so that the loops below see only field filters; it is
                // rebuilt from the kept tasks near the end of the method.
                if (filterSetting.ContainsKey("Id"))
                {
                    filterSetting.Remove("Id");
                }
                Dictionary<int, ProjectTask> filteredTasks = new Dictionary<int, ProjectTask>();
                // Filled again from scratch on every pass, so GetUdfMapping sees only the export
                // leaves that appear among the grid's rows this time.
                filteredExportExcelLeafCollection.Clear();
                RowCollection rows = grid.Rows;
                foreach (Row row in grid.Rows)
                {
                    ProjectTask item = row.Data as ProjectTask;
                    if (exportExcelLeafCollection.Contains(item))
                    {
                        filteredExportExcelLeafCollection.Add(item);
                    }
                    // Only tasks without children go to GetXamParentTask along with filteredTasks.
                    // The code that follows treats filteredTasks as the kept tasks keyed by task
                    // id.
                    if (item.Tasks.Count == 0)
                    {
                        GetXamParentTask(item, filteredTasks);
                    }
                }
                List<string> exceptedFIlter = new List<string>();
                // Collects remembered fields whose filter is no longer set, so their stored id
                // lists can be dropped further down.
                foreach (KeyValuePair<string, KeyValuePair<string, List<string>>> udfCol in FieldIdDictionary)
                {
                    if (!filterSetting.ContainsKey(udfCol.Key))
                    {
                        exceptedFIlter.Add(udfCol.Key);
                    }
                }
                if (true)
                {
                    // The field taken is whichever entry the dictionary enumeration yields last,
                    // and FieldIdDictionary is checked against that field.
                    KeyValuePair<string, Dictionary<string, List<string>>> filterKeyValuePair = filterSetting.LastOrDefault();
                    List<string> taskIdFilterList = new List<string>();
                    taskIdFilterList.Clear();
                    // Ids are turned into strings because every filter value list holds strings.
                    foreach (KeyValuePair<int, ProjectTask> projectTask in filteredTasks)
                    {
                        taskIdFilterList.Add(projectTask.Key.ToString());
                    }
                    // for keeping id filter list to point of comparison
                    if (!FieldIdDictionary.ContainsKey(filterKeyValuePair.Key))
                    {
                        FieldIdDictionary.Add(filterKeyValuePair.Key, new KeyValuePair<string, List<string>>("Id", taskIdFilterList));
                    }
                    else
                    {
                        // For example, if FieldIdDictionary holds A, B and C but only A and B are
                        // filtered, and B is last, the counts differ (3 against 2). The list
                        // stored for B is then reused instead of the current ids, and C is removed
                        // just below.
                        if (filterSetting.Count == FieldIdDictionary.Count)
                        {
                            FieldIdDictionary[filterKeyValuePair.Key] = new KeyValuePair<string, List<string>>("Id", taskIdFilterList);
                        }
                        else
                        {
                            KeyValuePair<string, List<string>> taskIdKeyValuePair = FieldIdDictionary[filterKeyValuePair.Key];
                            taskIdFilterList = taskIdKeyValuePair.Value;
                        }
                    }


                    // This removal comes after the count comparison above, so that comparison
                    // still counts the entries of fields that have been cleared.
                    foreach (string term in exceptedFIlter)
                    {
                        FieldIdDictionary.Remove(term);
                    }
                    // Becomes the Id column's filter: the "InOperand" operator mapped to the
                    // chosen id list.
                    Dictionary<string, List<string>> dictEquals = new Dictionary<string, List<string>>();
                    dictEquals.Add(ComparisonOperator.InOperand.ToString(), taskIdFilterList);
                    // Dictionary.Values is a live view of filteredTasks, and the NotEquals branch
                    // reads every kept task through it.
                    ICollection<ProjectTask> projectTasksCollection = filteredTasks.Values;
                    bool isOldMethodGanttFilter = true;
                    if (isOldMethodGanttFilter)
                    {
                        foreach (KeyValuePair<int, ProjectTask> projTask in filteredTasks)
                        {
                            ProjectTask filteredTask = projTask.Value;

                            foreach (KeyValuePair<string, Dictionary<string, List<string>>> filterSettingItem in filterSetting)
                            {
                                string fieldName = filterSettingItem.Key;
                                Dictionary<string, List<string>> fieldNameValuesDictionary = filterSetting[fieldName];
                                KeyValuePair<string, List<string>> innerKeyValuePair = fieldNameValuesDictionary.FirstOrDefault();
                                // Only the first operator entry of each field is used. Enum.Parse
                                // throws an ArgumentException if that name is not a
                                // ComparisonOperator member.
                                ComparisonOperator filterComparisonOption = (ComparisonOperator)Enum.Parse(typeof(ComparisonOperator), innerKeyValuePair.Key);

                                // For any operator other than NotEquals, each kept task's value of
                                // the field is added to the field's value list. This lets the
                                // field filter also match the tasks the Id list keeps.
                                if (filterComparisonOption != ComparisonOperator.NotEquals)
                                {
                                    KeyValuePair<string, List<string>> filterDetails = fieldNameValuesDictionary.FirstOrDefault();
                                    List<string> filterValueList = filterDetails.Value;
                                    PropertyInfo taskProperty = filteredTask.GetType().GetProperty(fieldName);
                                    if (taskProperty != null)
                                    {
                                        object val = taskProperty.GetValue(filteredTask);
                                        if (val != null)
                                        {
                                            // The list is compared as objects, and a new value is
                                            // added as its ToString text.
                                            if (!filterValueList.Contains(val))
                                            {
                                                filterValueList.Add(val.ToString());
                                            }
                                        }
                                        else if (filteredTasks.ContainsKey(filteredTask.Id) && !filterValueList.Contains(val))
                                        {
                                            filterValueList.Add(String.Empty);
                                        }
                                    }

                                }
                                else if (filterComparisonOption == ComparisonOperator.NotEquals && filteredTask.GetType().GetProperty(fieldName) != null)
                                {
                                    // For NotEquals, the excluded values are cut down to the
                                    // non-empty ones that no kept task has. For example, excluded
                                    // {"X","Y",""} with kept values "X" and "Z" becomes {"Y"}, so
                                    // no kept task is hidden by it.
                                    ICollection<ProjectTask> taskCollectionValuesCollection = projectTasksCollection;

                                    // A field name with no matching property on the task is
                                    // skipped; other tasks without it give a null value here.
                                    List<Object> collectionDetails = taskCollectionValuesCollection.Select(t => t.GetType().GetProperty(fieldName)?.GetValue(t)).ToList<Object>();

                                    List<string> filterValueListTemp = new List<string>();
                                    foreach (String item in innerKeyValuePair.Value)
                                    {
                                        if (!string.IsNullOrEmpty(item))
                                        {
                                            if (!collectionDetails.Contains(item))
                                            {
                                                filterValueListTemp.Add(item);
                                            }
                                        }
                                    }
                                    // The list is cleared and refilled rather than replaced,
                                    // because it is the same instance that filterSetting holds,
                                    // and the published and saved settings must see the change.
                                    innerKeyValuePair.Value.Clear();
                                    innerKeyValuePair.Value.AddRange(filterValueListTemp);
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (ProjectTask projectTask in taskCollection)
                        {
                            ProjectTask filteredTask = projectTask;
                            foreach (KeyValuePair<string, Dictionary<string, List<string>>> filterSettingItem in filterSetting)
                            {
                                Func<ProjectTask, object> selectExpression = null;
                                string fieldName = filterSettingItem.Key;
                                Dictionary<string, List<string>> fieldNameValuesDictionary = filterSetting[fieldName];
                                KeyValuePair<string, List<string>> keyValuePair = fieldNameValuesDictionary.FirstOrDefault();
                                ComparisonOperator filterComparisonOption = (ComparisonOperator)Enum.Parse(typeof(ComparisonOperator), keyValuePair.Key);

                                if (filterComparisonOption != ComparisonOperator.NotEquals)
                                {
                                    KeyValuePair<string, List<string>> filterDetails = fieldNameValuesDictionary.FirstOrDefault();
                                    List<string> strCollection = filterDetails.Value;
                                    ICollection<ProjectTask> taskCollectionValuesCollection = projectTasksCollection;
                                    if (selectExpression == null)
                                    {
                                        selectExpression = t => t.GetType().GetProperty(fieldName).GetValue(t);
                                    }
                                    List<Object> collectionDetails = taskCollectionValuesCollection.Select(selectExpression).ToList<Object>();

                                    PropertyInfo taskProperty = filteredTask.GetType().GetProperty(fieldName);
                                    if (taskProperty != null)
                                    {
                                        object val = taskProperty.GetValue(filteredTask);
                                        if (val != null)
                                        {
                                            if (collectionDetails.Contains(val))
                                            {
                                                if (filteredTasks.ContainsKey(projectTask.Id))
                                                {
                                                    if (!strCollection.Contains(val))
                                                    {
                                                        strCollection.Add(val.ToString());
                                                    }
                                                }
                                                else
                                                {
                                                    AddParentTasksToFilterList(filteredTasks, projectTask, fieldName, strCollection);
                                                }
                                            }
                                        }
                                        else if (filteredTasks.ContainsKey(projectTask.Id) && !strCollection.Contains(val))
                                        {
                                            strCollection.Add(string.Empty);
                                        }
                                    }
                                    else
                                    {
                                        if (filterComparisonOption == ComparisonOperator.NotEquals)
                                        {
                                            KeyValuePair<string, List<string>> innerFilterDetails = fieldNameValuesDictionary.FirstOrDefault();
                                            ICollection<ProjectTask> allTasksValuesCollection = taskDictionary.Values;
                                            if (selectExpression == null)
                                            {
                                                selectExpression = t => t.GetType().GetProperty(fieldName).GetValue(t);
                                            }
                                            List<Object> allCollectionDetails = allTasksValuesCollection.Select(selectExpression).ToList<Object>();

                                            List<string> filterValueListTemp = new List<string>();
                                            foreach (String item in innerFilterDetails.Value)
                                            {
                                                if (!string.IsNullOrEmpty(item) && !allCollectionDetails.Contains(item) && filteredTasks.ContainsKey(projectTask.Id))
                                                {
                                                    filterValueListTemp.Add(item);
                                                }
                                            }
                                            innerFilterDetails.Value.Clear();
                                            innerFilterDetails.Value.AddRange(filterValueListTemp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The key of the grid's "Id" column becomes the key of the new id filter
                    // entry.
                    Column idColumn = grid.Columns.Where(ee => ee.Key == "Id").FirstOrDefault() as Column;

                    string idGridColumnKey = idColumn.Key;
                    if (filterSetting.ContainsKey("Id"))
                    {
                        filterSetting.Remove("Id");
                    }
                    // The rebuilt Id entry is added last, after every field list has been
                    // adjusted.
                    filterSetting.Add(idGridColumnKey, dictEquals);
                    // SetBarVisibility receives the id list that was chosen above, either the
                    // current ids or the stored list.
                    _eventAggregator.GetEvent<SetBarVisibility>().Publish(dictEquals.FirstOrDefault().Value);

                    // The grid event and SaveActivityFilter both receive the same dictionary,
                    // including the lists that were changed in place above.
                    _eventAggregator.GetEvent<GetActivityGridForFilterEvent>().Publish(filterSetting);
                    SaveActivityFilter(filterSetting);
                }
            }
        }

        /// <summary>
        /// Walks up from item, adding item and each ancestor to taskDict, and adding each parent's
        /// field value to filterValueList. The walk stops at a task already in taskDict, at
        /// Project.RootTask, or at a null parent. For a leaf L under P under the root, the call on
        /// L adds L and P's value. The call on P adds P and the root's value. The call on the root
        /// stops, so the root itself is never added to taskDict.
        /// </summary>
        private void AddParentTasksToFilterList(Dictionary<int, ProjectTask> taskDict, ProjectTask item, string fieldName, List<string> filterValueList)
        {
            if (!taskDict.ContainsKey(item.Id) && (item != Project.RootTask))
            {
                taskDict.Add(item.Id, item);
                ProjectTask parent = item.Parent;
                if (parent != null)
                {
                    PropertyInfo taskProperty = parent.GetType().GetProperty(fieldName);
                    if (taskProperty != null)
                    {
                        object val = taskProperty.GetValue(parent);
                        if ((val != null) && !filterValueList.Contains(val))
                        {
                            // Values are stored as text, matching how the filter value lists are
                            // built in SetFilteredResultToGantt.
                            filterValueList.Add(val.ToString());
                        }
                    }
                    AddParentTasksToFilterList(taskDict, parent, fieldName, filterValueList);
                }
            }
        }
        /// <summary>
        /// Opens the update-note dialog (ribbon "UDFUpdateNote") on the Primavera sources of the
        /// loaded tasks: each .xer file, P6 SQLite file and SQL Server database once, under the
        /// path their tasks keep in Notes (a file path or a connection string), which is what
        /// GetUdfMapping matches the mapping against.
        /// </summary>
        private void ShowUpdateNoteDialog(string action)
        {
            // Each source is listed once, keyed by the Notes text. The first task found for a path
            // decides the FileType recorded for it.
            var files = new ObservableCollection<UDFDbFileModel>();
            foreach (var task in exportExcelLeafCollection)
            {
                // Tasks of any other type, and tasks with empty Notes, are left out of the list.
                if ((task.ProjectFileType == ProjectTypes.XER.ToString() || task.ProjectFileType == ProjectTypes.P6_SQLite.ToString() || task.ProjectFileType == ProjectTypes.P6_MSSQL.ToString())
                    && !string.IsNullOrEmpty(task.Notes) && !files.Any(f => f.Path == task.Notes))
                {
                    // "Data Source=C:\p6.db" and "C:\plan.xer" show their file name, a SQL Server
                    // connection string its server.
                    files.Add(new UDFDbFileModel { Name = System.IO.Path.GetFileName(task.Notes.Split(';')[0].Split('=').Last()), Path = task.Notes, FileType = task.ProjectFileType });
                }
            }
            // The shared lookup is cleared first, so the dialog's parameters hold only this list
            // under the key "UDFDbFiles".
            UDFViewParameters.parametersLookup.Clear();
            UDFViewParameters.parametersLookup.Add("UDFDbFiles", files);
            _dialogService.ShowModalDialog("ActivityUpdateNoteView", Resources.ResourceStrings.Activity_UDFUpdateNote_DialogTitle_Text);
        }

        /// <summary>
        /// Takes the selected source and type from the first Primavera item. For that type, it
        /// passes the export leaves whose Notes equal the selected path to SaveChangesPostTask,
        /// then the extended grid tasks of that type to ExtendedGridTasksUdfMapping. It then passes
        /// the leaves of the same path from the last grid filtering to SaveChangesPostTask again.
        /// The MS Project mapping runs after this whatever type was selected.
        /// </summary>
        private void GetUdfMapping(UDFUpdateNoteModel udfCollection)
        {
            if (udfCollection != null)
            {
                // Only the first Primavera item is read for the selected source and type; every
                // item in the collection is still passed on to the mapping calls.
                UserDefinedField udfItem = udfCollection.PrimaveraUDFItems.FirstOrDefault();
                // Extended grid tasks are matched by file type only, not by path, so every loaded
                // source of the selected type is included.
                List<ExtendedProjectTask> extendedGridLeafList = extendedGridTasks.Where(e => e.ProjectFileType == udfItem.PrimaveraSelectedDBFileType).ToList();

                // The three branches differ only in the type string they compare. If the selected
                // type matches none of them, only the MS Project step below runs.
                if (udfItem.PrimaveraSelectedDBFileType == ProjectTypes.XER.ToString())
                {
                    string filePath = udfItem.PrimaveraSelectedDBFile;
                    List<ProjectTask> exportExcelList = null;
                    // A task belongs to the selected source when its Notes equal the selected path
                    // exactly, the same text ShowUpdateNoteDialog put into the dialog's list.
                    exportExcelList = exportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.XER.ToString() && f.Notes == filePath).ToList();
                    // This first call runs even when no leaf matches; the other two calls in each
                    // branch are guarded by a count check.
                    SaveChangesPostTask(udfCollection.PrimaveraUDFItems, exportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    if (extendedGridLeafList.Count > 0)
                    {
                        // The callee receives a new list built from the matched extended tasks,
                        // not extendedGridLeafList itself.
                        ExtendedGridTasksUdfMapping(udfCollection.PrimaveraUDFItems, new List<ExtendedProjectTask>(extendedGridLeafList), udfItem.PrimaveraSelectedDBFileType);
                    }
                    // These leaves come from the rows kept by the last call to
                    // SetFilteredResultToGantt and are passed in a separate call from the full
                    // leaf list.
                    List<ProjectTask> filteredExportExcelList = filteredExportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.XER.ToString() && f.Notes == filePath).ToList();
                    if (filteredExportExcelList.Count > 0)
                    {
                        SaveChangesPostTask(udfCollection.PrimaveraUDFItems, filteredExportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    }




                }
                else if (udfItem.PrimaveraSelectedDBFileType == ProjectTypes.P6_SQLite.ToString())
                {
                    string filePath = udfItem.PrimaveraSelectedDBFile;
                    List<ProjectTask> exportExcelList = null;
                    exportExcelList = exportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.P6_SQLite.ToString() && f.Notes == filePath).ToList();
                    SaveChangesPostTask(udfCollection.PrimaveraUDFItems, exportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    if (extendedGridLeafList.Count > 0)
                    {
                        ExtendedGridTasksUdfMapping(udfCollection.PrimaveraUDFItems, new List<ExtendedProjectTask>(extendedGridLeafList), udfItem.PrimaveraSelectedDBFileType);
                    }
                    List<ProjectTask> filteredExportExcelList = filteredExportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.P6_SQLite.ToString() && f.Notes == filePath).ToList();
                    if (filteredExportExcelList.Count > 0)
                    {
                        SaveChangesPostTask(udfCollection.PrimaveraUDFItems, filteredExportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    }



                }
                else if (udfItem.PrimaveraSelectedDBFileType == ProjectTypes.P6_MSSQL.ToString())
                {
                    string filePath = udfItem.PrimaveraSelectedDBFile;
                    List<ProjectTask> exportExcelList = null;
                    exportExcelList = exportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.P6_MSSQL.ToString() && f.Notes == filePath).ToList();

                    SaveChangesPostTask(udfCollection.PrimaveraUDFItems, exportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    if (extendedGridLeafList.Count > 0)
                    {
                        ExtendedGridTasksUdfMapping(udfCollection.PrimaveraUDFItems, new List<ExtendedProjectTask>(extendedGridLeafList), udfItem.PrimaveraSelectedDBFileType);
                    }
                    List<ProjectTask> filteredExportExcelList = filteredExportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.P6_MSSQL.ToString() && f.Notes == filePath).ToList();
                    if (filteredExportExcelList.Count > 0)
                    {
                        SaveChangesPostTask(udfCollection.PrimaveraUDFItems, filteredExportExcelList, udfItem.PrimaveraSelectedDBFileType);
                    }
                }


                // This step runs whenever any export leaf exists, whatever Primavera type was
                // chosen. It applies MSProjectUDFItems to MPP tasks matched by type alone.
                if (exportExcelLeafCollection.Count > 0)
                {
                    List<ExtendedProjectTask> extendedGridLeafMSList = extendedGridTasks.Where(e => e.ProjectFileType == ProjectTypes.MPP.ToString()).ToList();
                    List<ProjectTask> exportExcelListMS = null;

                    exportExcelListMS = exportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.MPP.ToString()).ToList();
                    SaveChangesPostTask(udfCollection.MSProjectUDFItems, exportExcelListMS, ProjectTypes.MPP.ToString());
                    if (extendedGridLeafMSList.Count > 0)
                    {
                        ExtendedGridTasksUdfMapping(udfCollection.MSProjectUDFItems, new List<ExtendedProjectTask>(extendedGridLeafMSList), ProjectTypes.MPP.ToString());
                    }
                    // As in the branches above, leaves from the last grid filtering are passed in
                    // a separate call, here only when at least one MPP task is among them.
                    List<ProjectTask> filteredExportExcelListMS = filteredExportExcelLeafCollection.Where(f => f.ProjectFileType == ProjectTypes.MPP.ToString()).ToList();
                    if (filteredExportExcelListMS.Count > 0)
                    {
                        SaveChangesPostTask(udfCollection.MSProjectUDFItems, filteredExportExcelListMS, ProjectTypes.MPP.ToString());
                    }
                }
            }
        }
    }
}
