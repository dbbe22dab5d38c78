/*
 * Code-behind for a grid whose rows pair a chosen column with a Primavera activity code or an MS
 * Project area. Type-combo handlers react only to left-mouse picks: they ask the view model for
 * the items matching the chosen type, load them into the second child of the same panel, and
 * enable that combo unless "None" was picked. A column pick or an area pick queues a refresh at
 * Background dispatcher priority, so it runs after the current selection settles. The refresh
 * rebuilds each rendered row's list so that a value taken in one row is no longer offered in the
 * others. Grid rows and view model items are matched by index.
 */
using Infragistics.Collections;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Windows.DataPresenter.Events;
using Microsoft.Practices.Unity;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Setting;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Data;
using SelectionChangedEventArgs = Infragistics.Controls.Editors.SelectionChangedEventArgs;

namespace RenneBex.Modules.Activities.Views
{
    public partial class ActivityUpdateNoteView : RenneBex.Infrastructure.ViewBase
    {
        #region Fields

        private ILoggerFacade _logger;
        private IEventAggregator _eventAggregator;
        #endregion
        #region Constructor

        /// <summary>
        /// The constructor queues one MS Project area refresh, so rows that already hold areas get
        /// their lists trimmed once the grid has rendered its cells.
        /// </summary>
        public ActivityUpdateNoteView(ActivityUpdateNoteModel viewModel, IEventAggregator eventAggregator, ILoggerFacade logger)
            : base(viewModel)
        {
            InitializeComponent();
            _logger = logger;
            _eventAggregator = eventAggregator;
            var model = this.DataContext;
            RemoveSelectedMPPXceCode();
        }

        /// <summary>
        /// A pick in the file combo rebinds the rows to that file's activity codes (the view model
        /// acts on mouse picks only).
        /// </summary>
        private void _primaveraFileXamComboEditor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ICommand)(DataContext as ActivityUpdateNoteModel).FileChangeCommand).Execute(null);
        }

        #region primavera code type change selection
        private void _primaveraTypeXamComboEditor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Only a mouse pick counts here; selection changes made by code while the button
                // is up are ignored.
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    var _viewModel = DataContext as ActivityUpdateNoteModel;
                    var primaveraTypeXce = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)sender;
                    if (primaveraTypeXce != null && primaveraTypeXce.SelectedValue != null)
                    {
                        // "None" still loads the filtered list but disables the code combo.
                        if (!primaveraTypeXce.SelectedValue.Equals("None".ToString()))
                        {
                            FillActivityCode(_viewModel, primaveraTypeXce, true);
                        }
                        else
                        {
                            FillActivityCode(_viewModel, primaveraTypeXce, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        //load activity type based on primavera code type
        private void FillActivityCode(ActivityUpdateNoteModel _viewModel, ComboEditorBase<ComboEditorItem, ComboEditorItemControl> primaveraTypeXce, bool isEnable)
        {
            // The code combo is assumed to be the second child of the panel that holds the type
            // combo; another layout would break this cast.
            var primaveraCodeXce = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)((Panel)primaveraTypeXce.Parent).Children[1];
            ObservableCollection<GanttChartColumn> codeColumnItemsSAT = new ObservableCollection<GanttChartColumn>();

            //load the activity types
            codeColumnItemsSAT = _viewModel.FilterByType((int)FilterBy.ActivityCodeTypeName, primaveraTypeXce.SelectedValue.ToString());
            primaveraCodeXce.ItemsSource = codeColumnItemsSAT;
            // Index 0 selects the first filtered code, so the old code from the previous type is
            // not kept.
            primaveraCodeXce.SelectedIndex = 0;
            primaveraCodeXce.IsEnabled = isEnable;
            ((ActivityUpdateNoteModel.UpdateNote)primaveraCodeXce.DataContext).ActivityItems = codeColumnItemsSAT;
            ((ActivityUpdateNoteModel.UpdateNote)primaveraCodeXce.DataContext).IsEnableCodeXce = isEnable;

        }

        #endregion

        //Update note column selection
        #region column change

        //disable previous selected column
        private void _renneBexXamComboEditor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Both added and removed items must be present, so the refresh runs only when one
                // column replaces another, not on the first set or on clearing. It also needs a
                // mouse pick.
                if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0 && Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    RemoveSelectedXceUDF();
                }

            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);

            }
        }

        #endregion

        #region MPP Job

        //Removed the Selected code as per the selected activity type 
        //when user change the activity details
        private async void RemoveSelectedMPPXceCode()
        {
            try
            {
                // Background priority puts the refresh after the pending binding and layout work,
                // so the row models already hold the new selection when it runs.
                await Dispatcher.BeginInvoke(new System.Action(RefreshMsProjectAreaItems), DispatcherPriority.Background);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        //Added the removed code to other activity type
        private async void RemoveSelectedXceUDF()
        {
            await Dispatcher.BeginInvoke(new System.Action(RefreshColumnItems), DispatcherPriority.Background);
        }

        #endregion

        #region MS Project
        //load ms project area based on ms project type
        private void MsProjectTypeXce_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    var _viewModel = DataContext as ActivityUpdateNoteModel;
                    var primaveraTypeXce = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)sender;
                    if (primaveraTypeXce != null && primaveraTypeXce.SelectedValue != null)
                    {
                        if (!primaveraTypeXce.SelectedValue.Equals("None".ToString()))
                        {
                            FillMsProjectArea(_viewModel, primaveraTypeXce, true);
                        }
                        else
                        {
                            FillMsProjectArea(_viewModel, primaveraTypeXce, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        //load msProject area
        private void FillMsProjectArea(ActivityUpdateNoteModel _viewModel, ComboEditorBase<ComboEditorItem, ComboEditorItemControl> primaveraTypeXce, bool isEnable)
        {
            var msProjectAreaXce = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)((Panel)primaveraTypeXce.Parent).Children[1];
            ObservableCollection<GanttChartColumn> codeColumnItemsSAT = new ObservableCollection<GanttChartColumn>();

            //filter and load area as per the ms project type 
            codeColumnItemsSAT = _viewModel.FilterByType((int)FilterBy.MsActivityCodeTypeName, primaveraTypeXce.SelectedValue.ToString());
            // The area handler is detached while the list is swapped and index 0 is set, so this
            // selection change does not queue its own refresh.
            msProjectAreaXce.SelectionChanged -= MsProjectAreaXce_SelectionChanged;
            msProjectAreaXce.ItemsSource = codeColumnItemsSAT;
            msProjectAreaXce.SelectedIndex = 0;
            msProjectAreaXce.IsEnabled = isEnable;
            ((ActivityUpdateNoteModel.UpdateNote)msProjectAreaXce.DataContext).MsProjectAreaItems = codeColumnItemsSAT;
            ((ActivityUpdateNoteModel.UpdateNote)msProjectAreaXce.DataContext).IsEnableMsAreaXce = isEnable;

            // The handler is put back only in this branch, after one refresh has been queued for
            // the whole grid.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                RemoveSelectedMPPXceCode();
                msProjectAreaXce.SelectionChanged += MsProjectAreaXce_SelectionChanged;
            }
        }
        private void MsProjectAreaXce_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A mouse pick of an area makes that area unavailable to the other rows, by way of a
            // queued refresh.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                RemoveSelectedMPPXceCode();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds each rendered row's MS Project area list from the areas picked in all rows.
        /// Example: rows A and B share a type whose areas are X, Y and Z; A picked X and B picked
        /// Y. A's list becomes X, Z and B's becomes Y, Z.
        /// </summary>
        private void RefreshMsProjectAreaItems()
        {
            var _viewModel = DataContext as ActivityUpdateNoteModel;
            if (_viewModel.UpdateNoteXamGridItems != null && _viewModel.UpdateNoteXamGridItems.Count > 0)
            {
                var msProjectArea = new List<string>();
                // This gathers the distinct areas picked so far. The placeholder "Select Type" and
                // null mean nothing is picked, so they are left out.
                msProjectArea = _viewModel.UpdateNoteXamGridItems.Where(ee => (ee.SelectedMsArea != "Select Type" && ee.SelectedMsArea != null)).Select(t => t.SelectedMsArea).Distinct().ToList();
                // With no area picked anywhere there is nothing to remove, and lists are left as
                // they are.
                if (_updateNoteXamGrid.Rows.Count > 0 && msProjectArea.Count > 0)
                {
                    for (int i = 0; i < _updateNoteXamGrid.Rows.Count; i++)
                    {
                        // Cells with no control yet are skipped; their lists are not rebuilt in
                        // this pass.
                        if (_updateNoteXamGrid.Rows[i].Cells[1].Control != null)
                        {
                            //get msProject area combo
                            var msProjectType = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)((Panel)_updateNoteXamGrid.Rows[i].Cells[1].Control.Content).Children[1];
                            var msProjectAreaFirstItem = _viewModel.UpdateNoteXamGridItems[i].MsProjectAreaItems.FirstOrDefault().ColumnValue;
                            var typeCol = _viewModel.UpdateNoteXamGridItems[i].SelectedMsType;
                            // The row is rebuilt only if the ColumnValue of the first item in its
                            // area list equals its selected type. A row whose type is "None" is
                            // skipped.
                            if (typeCol.Equals(msProjectAreaFirstItem) && typeCol != "None")
                            {
                                // This row's own pick stays in its list; only areas picked in
                                // other rows are removed.
                                var selectedCodeList = msProjectArea.Where(ee => ee.ToString() != _viewModel.UpdateNoteXamGridItems[i].SelectedMsArea).ToList();
                                if (selectedCodeList.Count > 0)
                                {
                                    //manage ms project Area and remove added already selected in Other cell
                                    var lstMsArea = _viewModel.FilterByType((int)FilterBy.MsActivityCodeTypeName, typeCol.ToString()); //get filtered area
                                    // Starting from the full filtered list each time lets an area
                                    // come back once the other row that held it gives it up.
                                    var msArea = new ObservableCollection<GanttChartColumn>(lstMsArea.Where(ee => !(selectedCodeList.Contains(ee.ColumnText))).ToList());
                                    //update other cell
                                    msProjectType.SelectionChanged -= MsProjectAreaXce_SelectionChanged;
                                    msProjectType.ItemsSource = msArea;
                                    // The row model gets the same trimmed list, so the combo and
                                    // the model agree.
                                    _viewModel.UpdateNoteXamGridItems[i].MsProjectAreaItems = msArea;
                                    msProjectType.SelectionChanged += MsProjectAreaXce_SelectionChanged;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the column choices of each rendered row. Example: rows picked Start, Finish and
        /// "Select Column". Row one is offered everything except Finish. Row three is offered
        /// everything except Start and Finish.
        /// </summary>
        private void RefreshColumnItems()
        {
            var _viewModel = DataContext as ActivityUpdateNoteModel;
            if (_updateNoteXamGrid.Rows.Count > 0)
            {
                var selectedColumnItems = new List<string>();
                // The grid's items are read as UpdateNote rows to collect the column picked in
                // each one.
                var grdItems = _updateNoteXamGrid.ItemsSource.AsQueryable() as EnumerableQuery<ActivityUpdateNoteModel.UpdateNote>;
                selectedColumnItems = grdItems.AsQueryable().Select(t => t.SelectedColumn).Distinct().ToList();
                for (int i = 0; i < _updateNoteXamGrid.Rows.Count; i++)
                {
                    if (_updateNoteXamGrid.Rows[i].Cells[0].Control == null)
                        continue;
                    var xceColumn = (ComboEditorBase<ComboEditorItem, ComboEditorItemControl>)_updateNoteXamGrid.Rows[i].Cells[0].Control.Content;
                    var updateNote = (ActivityUpdateNoteModel.UpdateNote)xceColumn.DataContext;
                    var oldColumn = updateNote.SelectedColumn;
                    ObservableCollection<GanttChartColumn> columnChoices = new ObservableCollection<GanttChartColumn>();
                    // Each row starts from the full column list, so a column freed by another row
                    // is offered again.
                    columnChoices = _viewModel.FilterByType((int)FilterBy.ColumnSetting, "");
                    foreach (var item in selectedColumnItems)
                    {
                        if (oldColumn.Equals(item) == false)
                        {
                            // The "Select Column" placeholder is never removed, so every row can
                            // still return to it.
                            if (item != "Select Column")
                            {
                                // If no entry has that text, FirstOrDefault yields null and Remove
                                // changes nothing.
                                columnChoices.Remove(columnChoices.Where(ee => ee.ColumnText == item).FirstOrDefault());
                            }
                        }
                    }
                    // The handler is detached so that swapping the list does not start another
                    // refresh through the mouse check.
                    xceColumn.SelectionChanged -= _renneBexXamComboEditor_SelectionChanged;
                    xceColumn.ItemsSource = columnChoices;
                    // The saved column is written back after the swap, so the row keeps its pick
                    // when the new list replaces the old one.
                    updateNote.SelectedColumn = oldColumn;
                    updateNote.ColumnItems = columnChoices;
                    xceColumn.SelectionChanged += _renneBexXamComboEditor_SelectionChanged;
                }
            }
        }
        #endregion
    }
}
