/*
 * Fills the predecessor, successor and resource side grids for the row that becomes active in the
 * Gantt chart, and rebuilds the main grid's columns from a header lookup. A task's DataItem comes
 * in one of two shapes: a string-keyed dictionary holding ready-made lists, or a
 * PredSucTypes-keyed dictionary whose entries carry parallel comma-separated ids, lags and
 * relation types that are parsed into row models here. Each predecessor or successor gets a
 * Driving flag by comparing a lag-shifted date with the active task's early start or early finish,
 * and a non-critical link that drives is promoted to critical. Column visibility for each side
 * grid is applied only once per view, guarded by flag fields that go from 0 to 1 and are not reset
 * here. Jump buttons are disabled at the start of every refresh and enabled again only when their
 * grid ends up with rows.
 */
#region Namespaces

using Infragistics.Controls.Schedules;
using Infragistics.Documents.Excel;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Reporting;
using Prism.Logging;
using RenneBex.Business;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using RenneBex.Modules.Activities.Menus;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Collections;

#endregion

namespace RenneBex.Modules.Activities.Views
{
    /// <summary>
    /// Interaction logic for ActivitiesView.xaml
    /// </summary>
    public partial class ActivitiesView : RenneBex.Infrastructure.ViewBase
    {
        #region Events

        /// <summary>
        /// Rebuilds every field layout from scratch, adding columns in the dictionary's enumeration
        /// order; only the keys are read, and each key is first mapped to a field name through the
        /// header lookup.
        /// </summary>
        private void SetXamDataGridColumnVisibility(Dictionary<string, string> columnsVisibilityList)
        {
            // Any exception ends the whole loop and is only logged, so layouts not yet reached
            // keep the fields they had, while the one being built may be left partly filled.
            try
            {
                foreach (var fieldlayout in XamDataGrid.FieldLayouts)
                {
                    // Fields are cleared even when the list is null or empty, so such a call
                    // leaves each layout with no fields at all, not even TaskCollection.
                    fieldlayout.Fields.Clear();

                    if (columnsVisibilityList != null && columnsVisibilityList.Count > 0)
                    {
                        var enumerator = columnsVisibilityList.GetEnumerator();

                        while (enumerator.MoveNext())
                        {
                            var item = enumerator.Current;

                            var columnName = GetColumnKeyFromHeader(item.Key);

                            // The label comes from a second lookup keyed by the same raw key, not
                            // by the mapped field name.
                            var column = ActivityGanttColumnParameters.columnSettingLookup.Where(t => t.Key.Equals(item.Key)).FirstOrDefault();

                            // A null field name from the header mapping means the key gets no
                            // column in this layout.
                            if (columnName != null)
                            {
                                Field field = new Field();
                                field.Name = columnName;
                                field.Label = column.Value.Name;
                                field.IsReadOnly = true;
                                // Only the ACTIVITY_NAME column gets a fixed width of 300 for both
                                // label and cell, and in layouts described as "nested" it also
                                // takes the nestedCVPStyle resource.
                                if (item.Key == "ACTIVITY_NAME")
                                {
                                    field.Settings.LabelWidth = 300;
                                    field.Settings.CellWidth = 300;

                                    if (fieldlayout.Description == "nested")
                                    {
                                        field.Settings.CellValuePresenterStyle = XamDataGrid.Resources["nestedCVPStyle"] as Style;
                                    }
                                }
                                fieldlayout.Fields.Add(field);
                            }
                        }
                        // The TaskCollection field is appended after all data columns in every
                        // layout that received a non-empty list, so it always sits last.
                        Field expansioncolumn = new Field();
                        expansioncolumn.Name = "TaskCollection";
                        expansioncolumn.Visibility = Visibility.Visible;
                        fieldlayout.Fields.Add(expansioncolumn);

                        // Nested layouts show an expansion indicator on TaskCollection, put labels
                        // in a separate header and use the nestedEXPStyle record style, which sets
                        // them apart from top-level layouts.
                        if (fieldlayout.Description == "nested")
                        {
                            expansioncolumn.Settings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.ShowExpansionIndicator;
                            fieldlayout.Settings.LabelLocation = LabelLocation.SeparateHeader;
                            fieldlayout.Settings.DataRecordPresenterStyle = XamDataGrid.Resources["nestedEXPStyle"] as Style;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

        /// <summary>
        /// Linear scan of the header lookup; the first entry whose key equals the header text
        /// supplies the field name that the column builder uses.
        /// </summary>
        private string GetColumnKeyFromHeader(string headertext)
        {
            var valueobj = ActivityGanttHeaderMapping.columnHeaderLookup.Where(t => t.Key.Equals(headertext)).FirstOrDefault();
            return valueobj.Value;
        }

        private void ActivityGanttChartDataGrid_ActiveCellChanged(object sender, EventArgs e)
        {
            // Scrolling the timescale depends only on the left mouse button being held, not on the
            // refresh flag checked below.
            if (System.Windows.Input.Mouse.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                ScrollToXamganttTimescale();
            }

            // The side grids reload only when the view flag is set or an Up or Down arrow key is
            // held during the change, so other cell changes within the same row do not trigger a
            // refresh.
            if (IsActivityActiveCellChanged || Keyboard.IsKeyDown(Key.Up) || Keyboard.IsKeyDown(Key.Down))
            {
                PredecessorsJump_button.IsEnabled = false;
                SuccessorsJump_button.IsEnabled = false;

                XamGantt activityXamgantt = sender as XamGantt;
                ActivitiesViewModel _viewmodel = this.DataContext as ActivitiesViewModel;

                try
                {
                    // ActiveRow is nullable; when no row is active, nothing is cleared or reloaded
                    // and the jump buttons stay disabled from the lines above.
                    if (activityXamgantt.ActiveRow.HasValue)
                    {
                        ClearActivityGanttData(true);
                        GanttGridRow rowItem = activityXamgantt.ActiveRow.Value;
                        PopulatePredSuccessorResourceGrid(_viewmodel, rowItem);
                    }
                }
                catch (Exception args)
                {
                    // Exceptions from clearing, parsing ids, lags or dates, or from binding are
                    // logged at High priority and leave the grids as far as they got.
                    _logger.Log(args.ToString(), Category.Exception, Priority.High);
                }
            }
        }

        /// <summary>
        /// Resets all three grids and both jump buttons, then fills them from the task's DataItem.
        /// Because an object cannot be both dictionary types, at most one of the two loading paths
        /// does any work. Each grid is filled only when the view model returns a non-empty column
        /// preference for it.
        /// </summary>
        private void PopulatePredSuccessorResourceGrid(ActivitiesViewModel _viewmodel, GanttGridRow rowItem)
        {
            var datamodel = this.DataContext;
            ProjectTask task = rowItem.Task as ProjectTask;

            DataGridPredecessors.DataSource = null;
            DataGridSuccessors.DataSource = null;
            DataGridResources.DataSource = null;
            PredecessorsJump_button.IsEnabled = false;
            SuccessorsJump_button.IsEnabled = false;

            if (task.DataItem != null)
            {
                Dictionary<string, object> activitydatadictionary = task.DataItem as Dictionary<string, object>;

                if (activitydatadictionary != null)
                {
                    // String-keyed path: the lists are stored directly under the keys
                    // "Predecessors", "Successors" and "Resources"; other keys are ignored.
                    foreach (KeyValuePair<string, object> keyvalue in activitydatadictionary)
                    {
                        if (keyvalue.Key.Equals("Predecessors"))
                        {
                            Dictionary<string, string> columnpreferenceforpredecessortable = _viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Predecessor, Types.PredecessorOrderIndex);

                            if (columnpreferenceforpredecessortable.Count > 0)
                            {
                                List<PredecessorSuccessorModel> predecessorList = keyvalue.Value as List<PredecessorSuccessorModel>;

                                // Driving and Critical are set in place on the stored list objects
                                // before binding, so the grid shows the updated flags and the
                                // stored models keep them.
                                CalculateDrivingPredecessorforMPP(task, predecessorList);

                                DataGridPredecessors.DataSource = predecessorList;
                            }
                        }
                        else if (keyvalue.Key.Equals("Successors"))
                        {
                            Dictionary<string, string> columnpreferenceforsuccessortable = _viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Successor, Types.SuccessorOrderIndex);

                            if (columnpreferenceforsuccessortable.Count > 0)
                            {
                                List<PredecessorSuccessorModel> successorList = keyvalue.Value as List<PredecessorSuccessorModel>;

                                CalculateDrivingSuccessorforMPP(task, successorList);

                                DataGridSuccessors.DataSource = successorList;

                            }
                        }
                        else if (keyvalue.Key.Equals("Resources"))
                        {
                            Dictionary<string,string> columnpreferenceforresourcetable = _viewmodel.GetResourcesColumnFromSetting(Types.Resources);

                            if (columnpreferenceforresourcetable.Count > 0)
                            {
                                DataGridResources.DataSource = keyvalue.Value as List<ResourcesModel>;
                            }
                        }
                    }
                }

                // PredSucTypes-keyed path: ids, lags and relation types are parsed into new model
                // lists, and the flags are computed against this task.
                Dictionary<PredSucTypes, object> predSuccessorDictionary = task.DataItem as Dictionary<PredSucTypes, object>;

                if (predSuccessorDictionary != null)
                {
                    GetPredSuccessorForSQLiteAndSql( _viewmodel, predSuccessorDictionary, task);
                }

                // Runs after either path. The first record is made active, and the column settings
                // are applied only the first time a grid shows rows, because PredecessorColumnFlag
                // stays 1 for later rows.
                if (DataGridPredecessors.DataSource != null && (DataGridPredecessors.DataSource as List<PredecessorSuccessorModel>).Count > 0)
                {
                    PredecessorsJump_button.IsEnabled = true;
                    if(DataGridPredecessors.Records[0] != null)
                    {
                        DataGridPredecessors.Records[0].IsActive = true;
                        if (PredecessorColumnFlag == 0)
                        {
                            ApplyPredecessorColumnsVisibility(_viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Predecessor, Types.PredecessorOrderIndex));
                            PredecessorColumnFlag = 1;
                        }
                    }
                }
                // Same steps for successors, guarded by its own SuccessorColumnFlag.
                if (DataGridSuccessors.DataSource != null && (DataGridSuccessors.DataSource as List<PredecessorSuccessorModel>).Count > 0)
                {
                    SuccessorsJump_button.IsEnabled = true;
                    if (DataGridSuccessors.Records[0] != null)
                    {
                        DataGridSuccessors.Records[0].IsActive = true;
                        if (SuccessorColumnFlag == 0)
                        {
                            ApplySuccessorColumnsVisibility(_viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Successor, Types.SuccessorOrderIndex));
                            SuccessorColumnFlag = 1;
                        }
                    }
                }
                // Resources get the same first-record and one-time column handling but have no
                // jump button.
                if (DataGridResources.DataSource != null && (DataGridResources.DataSource as List<ResourcesModel>).Count > 0)
                {
                    if (DataGridResources.Records[0] != null)
                    {
                        DataGridResources.Records[0].IsActive = true;
                        if (ResourcesColumnFlag == 0)
                        {
                            ApplyResourceColumnsVisibility(_viewmodel.GetResourcesColumnFromSetting(Types.Resources));
                            ResourcesColumnFlag = 1;
                        }
                    }
                }
            }
            else
            {
                DataGridResources.DataSource = null;
                DataGridPredecessors.DataSource = null;
                DataGridSuccessors.DataSource = null;
                PredecessorsJump_button.IsEnabled = false;
                SuccessorsJump_button.IsEnabled = false;
            }
        }

        /// <summary>
        /// Clears all three grids again, then handles each PredSucTypes entry in turn. The jump
        /// buttons are only ever disabled here; the caller enables them afterwards based on whether
        /// each grid ended up with rows.
        /// </summary>
        private void GetPredSuccessorForSQLiteAndSql(ActivitiesViewModel _viewmodel, Dictionary<PredSucTypes, object> predSuccessorDictionary, ProjectTask activity)
        {
            DataGridResources.DataSource = null;

            DataGridSuccessors.DataSource = null;

            DataGridPredecessors.DataSource = null;

            foreach (var keyvalue in predSuccessorDictionary)
            {
                if (!keyvalue.Key.Equals(PredSucTypes.Predecessor))
                {
                    PredecessorsJump_button.IsEnabled = false;
                }
                if (!keyvalue.Key.Equals(PredSucTypes.Successor))
                {
                    SuccessorsJump_button.IsEnabled = false;
                }
                if (keyvalue.Key.Equals(PredSucTypes.Predecessor))
                {
                    Dictionary<string, string> columnpreferenceforpredecessortable = _viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Predecessor, Types.PredecessorOrderIndex);

                    if (columnpreferenceforpredecessortable.Count > 0)
                    {
                        List<PredecessorSuccessorModel> predecessorList = new List<PredecessorSuccessorModel>();

                        PredSuccessorModel predObj = keyvalue.Value as PredSuccessorModel;
                        // PredIds, Lag and PredType are parallel comma-separated lists: index i in
                        // each describes the same link. A lag or relation list shorter than the id
                        // list throws IndexOutOfRangeException, and an id that is not an integer
                        // throws FormatException; both reach the caller's handler.
                        var tasks = predObj.PredIds.Split(',');
                        var lags = predObj.Lag.Split(',');
                        var relationArray = predObj.PredType.Split(',');

                        for (int i = 0; i < tasks.Count(); i++)
                        {
                            string taskid = tasks[i];
                            PredecessorSuccessorModel model = new PredecessorSuccessorModel();
                            model.Task_id = Convert.ToInt32(taskid);

                            // Link details come first from the view model's leaf task dictionary.
                            // Ids missing there fall back to matching Task_id in the entry's
                            // DataItem list. If neither source has the id, the model keeps only
                            // its id, relation and lag.
                            ProjectTask taskfromdic = _viewmodel.leafDictioanry.ContainsKey(model.Task_id) ? _viewmodel.leafDictioanry[model.Task_id] : null;

                            if (taskfromdic != null)
                            {
                                GetPredSuccessorModel(model, taskfromdic);
                            }
                            else if (predObj.DataItem != null)
                            {
                                List<PredecessorSuccessorModel> predecessors = predObj.DataItem as List<PredecessorSuccessorModel>;

                                PredecessorSuccessorModel obj = predecessors.Where(t => t.Task_id == model.Task_id).FirstOrDefault();

                                if (obj != null)
                                {
                                    GetPredSuccessorModelForOtherProject(model, obj);
                                }
                            }

                            // The relation is the text after the last underscore, for example
                            // "TYPE_FS" gives "FS"; a value with no underscore is used whole.
                            model.Relations = relationArray[i].ToString().Split('_').Last();
                            model.Lag = Convert.ToDouble(lags[i]);

                            // Driving rule: with several predecessors each one is computed; a
                            // single predecessor is computed only when the task has a primary
                            // constraint date and is otherwise "N". For ids "12,15" both are
                            // computed.
                            if (tasks.Count() > 1)
                            {
                                model.Driving = CalculatePredecessorDriving(model, activity);
                            }
                            else if (!activity.PrimaryConstraint_Date.HasValue)
                            {
                                model.Driving = FlagValue.N.ToString();
                            }
                            else
                            {
                                model.Driving = CalculatePredecessorDriving(model, activity);
                            }

                            // A link that is not critical but still drives is promoted; for
                            // example, Critical "N" with Driving "Y" becomes Critical "Y".
                            if (model.Critical == FlagValue.N.ToString() && model.Driving != FlagValue.N.ToString())
                            {
                                model.Critical = FlagValue.Y.ToString();
                            }

                            predecessorList.Add(model);
                        }

                        if (predecessorList.Count > 0)
                        {
                            DataGridPredecessors.DataSource = predecessorList;
                        }
                    }
                }
                else if (keyvalue.Key.Equals(PredSucTypes.Successor))
                {
                    Dictionary<string, string> columnpreferenceforsuccessortable = _viewmodel.GetPredecessorSuccessorColumnFromSetting(Types.Successor, Types.SuccessorOrderIndex);

                    if (columnpreferenceforsuccessortable.Count > 0)
                    {
                        List<PredecessorSuccessorModel> successorList = new List<PredecessorSuccessorModel>();
                        PredSuccessorModel succObj = keyvalue.Value as PredSuccessorModel;
                        // Successors use SuccIds for the ids but read lags and relation types from
                        // the same Lag and PredType fields, so these must follow the same order as
                        // SuccIds.
                        var tasks = succObj.SuccIds.Split(',');
                        var lags = succObj.Lag.Split(',');
                        var relationArray = succObj.PredType.Split(',');

                        for (int i = 0; i < tasks.Count(); i++)
                        {
                            string taskid = tasks[i];
                            PredecessorSuccessorModel model = new PredecessorSuccessorModel();
                            model.Task_id = Convert.ToInt32(taskid);

                            ProjectTask taskfromdic = _viewmodel.leafDictioanry.ContainsKey(model.Task_id) ? _viewmodel.leafDictioanry[model.Task_id] : null;

                            if (taskfromdic != null)
                            {
                                GetPredSuccessorModel(model, taskfromdic);
                            }
                            else if (succObj.DataItem != null)
                            {
                                List<PredecessorSuccessorModel> predecessors = succObj.DataItem as List<PredecessorSuccessorModel>;

                                PredecessorSuccessorModel obj = predecessors.Where(t => t.Task_id == model.Task_id).FirstOrDefault();

                                if (obj != null)
                                {
                                    GetPredSuccessorModelForOtherProject(model, obj);
                                }
                            }

                            model.Relations = relationArray[i].ToString().Split('_').Last();
                            model.Lag = Convert.ToDouble(lags[i]);
                            // Unlike predecessors, every successor is computed with no single-link
                            // or constraint-date rule.
                            model.Driving = CalculateSuccessorDriving(model, activity);

                            if (model.Critical == FlagValue.N.ToString() && model.Driving != FlagValue.N.ToString())
                            {
                                model.Critical = FlagValue.Y.ToString();
                            }

                            successorList.Add(model);
                        }

                        if (successorList.Count > 0)
                        {
                            DataGridSuccessors.DataSource = successorList;
                        }
                    }
                }
                else if (keyvalue.Key.Equals(PredSucTypes.Resource))
                {
                    Dictionary<string, string> columnpreferenceforresourcetable = _viewmodel.GetResourcesColumnFromSetting(Types.Resources);

                    if (columnpreferenceforresourcetable.Count > 0)
                    {
                        // The resource list is bound only when it has items, so the caller's check
                        // sees null rather than an empty list.
                        List<ResourcesModel> resources = keyvalue.Value as List<ResourcesModel>;

                        if (resources.Count > 0)
                        {
                            DataGridResources.DataSource = resources;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same Driving rule as the PredSucTypes path to a ready-made list. An empty
        /// list is left untouched, and a null list throws on Count, which the caller's handler
        /// logs.
        /// </summary>
        private void CalculateDrivingPredecessorforMPP(ProjectTask task, List<PredecessorSuccessorModel> predecessorList)
        {
            if (predecessorList.Count > 0)
            {
                if (predecessorList.Count > 1)
                {
                    foreach (var pred in predecessorList)
                    {
                        pred.Driving = CalculatePredecessorDriving(pred, task);
                    }
                }
                else if (!task.PrimaryConstraint_Date.HasValue)
                {
                    predecessorList[0].Driving = FlagValue.N.ToString();
                }
                else
                {
                    predecessorList[0].Driving = CalculatePredecessorDriving(predecessorList[0], task);
                }

                // Second pass: a driving link that is not critical gets Driving "Y" and Critical
                // "Y". This sets Driving as well as Critical, whereas the PredSucTypes path sets
                // only Critical.
                foreach (var pred in predecessorList)
                {
                    if (pred.Critical == FlagValue.N.ToString() && pred.Driving != FlagValue.N.ToString())
                    {
                        pred.Driving = FlagValue.Y.ToString();
                        pred.Critical = FlagValue.Y.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the predecessor's Driving to "Y" and then to "N" when the lag-shifted predecessor
        /// date misses the task's date for its relation type; the value is written to the model and
        /// also returned. A relation other than FS, SS, FF or SF keeps "Y".
        /// </summary>
        private string CalculatePredecessorDriving(PredecessorSuccessorModel predecessor, ProjectTask activity)
        {
            predecessor.Driving = FlagValue.Y.ToString();

            // Both dates are converted before the null checks below; those checks keep a missing
            // date from being compared, and a non-date value throws here.
            DateTime early_start = Convert.ToDateTime(predecessor.Early_Start);
            DateTime early_finish = Convert.ToDateTime(predecessor.Early_Finish);


            if (predecessor.Relations == RelationType.FS.ToString())
            {
                if (predecessor.Early_Finish != null)
                {
                    DateTime pred1EF = early_finish;
                    // FS adds one to the lag divided by 8 before shifting the early finish; for
                    // example, Lag 16 gives 16 / 8 + 1 = 3. If the shifted finish is later than
                    // the task's early start, the link is not driving.
                    double _lag = predecessor.Lag / 8 + 1;
                    pred1EF = GetWeekdaysCalculation(pred1EF, _lag);

                    if (pred1EF > activity.EarlyStartDate)
                    {
                        predecessor.Driving = FlagValue.N.ToString();
                    }
                }
            }
            else if (predecessor.Relations == RelationType.SS.ToString())
            {
                if (predecessor.Early_Start != null)
                {
                    DateTime pred1ES = early_start;
                    // SS shifts the early start by lag / 8 alone; for example, Lag 0 leaves 0. A
                    // shifted start later than the task's early start is not driving.
                    double _lag = predecessor.Lag / 8;
                    pred1ES = GetWeekdaysCalculation(pred1ES , _lag);

                    if (pred1ES > activity.EarlyStartDate)
                    {
                        predecessor.Driving = FlagValue.N.ToString();
                    }
                }
            }
            else if (predecessor.Relations == RelationType.FF.ToString())
            {
                if (predecessor.Early_Finish != null)
                {
                    DateTime pred1EF = early_finish;
                    // FF shifts the early finish by lag / 8 and compares it with the task's early
                    // finish. Here a result earlier than that date, not later, marks the link as
                    // not driving.
                    double _lag = predecessor.Lag / 8;
                    pred1EF = GetWeekdaysCalculation(pred1EF, _lag);


                    if (pred1EF < activity.EarlyFinishDate)
                    {
                        predecessor.Driving = FlagValue.N.ToString();
                    }
                }
            }
            else if (predecessor.Relations == RelationType.SF.ToString())
            {
                if (predecessor.Early_Start != null)
                {
                    DateTime pred1EF = early_start;
                    // SF subtracts one after dividing, so Lag 8 gives 8 / 8 - 1 = 0 and Lag 0
                    // gives -1. The shifted start is compared with the task's early finish, and an
                    // earlier date means not driving.
                    double _lag = predecessor.Lag / 8 - 1;
                    pred1EF = GetWeekdaysCalculation(pred1EF, _lag);


                    if (pred1EF < activity.EarlyFinishDate)
                    {
                        predecessor.Driving = FlagValue.N.ToString();
                    }
                }
            }

            return predecessor.Driving;
        }

       
        #endregion
    }
}
