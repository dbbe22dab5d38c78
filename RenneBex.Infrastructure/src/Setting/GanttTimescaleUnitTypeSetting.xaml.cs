/*
 * Lets the user choose a timescale unit for a top and a middle Gantt tier, a label format for each
 * tier and a date display format, then publishes those choices through Prism's event aggregator.
 * OnNavigatedTo reads the stored choices from UnitTypeViewParameters.parametersLookup and applies
 * them in a fixed order: unit types first, because they fill each tier's format list; then tier
 * formats, which are found by name inside those lists; then the date format. The selection
 * handlers keep three dictionaries current. unitTypeDictionary and displayFormatDictionary use key
 * "0" for the top tier and "1" for the middle tier, while dateFormatDictionary uses a key that
 * depends on the view. The OK handler closes the dialog, publishes save events on a pool thread
 * and then, on the UI thread, publishes apply events, picking the Project or Activity event set by
 * the static CurrentView.
 */
using Infragistics.Controls.Schedules;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using Prism.Regions;
using RenneBex.Infrastructure.Dialogs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;

namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// Interaction logic for GanttTimescaleUnitTypeSetting.xaml
    /// </summary>
    public partial class GanttTimescaleUnitTypeSetting : ViewBase
    {
        #region Fields

        /// <summary>
        /// Assigned in the constructor only after the combo boxes have been filled.
        /// </summary>
        public IEventAggregator _eventAggregator;
        readonly ILoggerFacade _logger;

        /// <summary>
        /// Static, so every instance of this view shares it; it is set only in OnNavigatedTo, to
        /// "ProjectView" or "ActivityView". It decides which event set the OK button publishes and
        /// which key the date format is stored under. While it is still null, neither happens.
        /// </summary>
        private static string CurrentView;
        /// <summary>
        /// Pairs the label shown in a combo box (Name) with the format string that is stored and
        /// published (Code). SelectionOption holds a TimescaleUnit name for tier formats and is
        /// left unset for date formats.
        /// </summary>
        private class DisplayFormatNameAndCode
        {
            public string Name { get; set; }
            public string Code { get; set; }

            public string SelectionOption { get; set; }
        }

        /// <summary>
        /// Rebuilt on every FillCombosForUSCulture call and read by cbDisplayFormatOnChanged and
        /// SetTimescaleDisplayFormat, so it stays null until that method has run once.
        /// </summary>
        List<DisplayFormatNameAndCode> displayFormats;
        /// <summary>
        /// Built once in the constructor; its order is the order of cbDisplayDateFormat's items, so
        /// a combo index is also an index into this list.
        /// </summary>
        List<DisplayFormatNameAndCode> dateDisplayFormats;
        /// <summary>
        /// Key "0" is the top tier and "1" the middle tier; each value is a TimescaleUnit name such
        /// as "Weeks".
        /// </summary>
        Dictionary<string, string> unitTypeDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Same "0"/"1" keys as unitTypeDictionary; each value is a Code from displayFormats, not
        /// the label the user sees.
        /// </summary>
        Dictionary<string, string> displayFormatDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Holds "ProjectDateFromatKey" or "ActivityDateFromatKey" depending on CurrentView; if
        /// CurrentView changes during this instance's life, both keys can be present.
        /// </summary>
        Dictionary<string, string> dateFormatDictionary = new Dictionary<string, string>();
        #endregion

        #region Constructor
        public GanttTimescaleUnitTypeSetting(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            InitializeComponent();
            // Must run before SetUnitType, which looks up stored unit names with Items.IndexOf and
            // so needs the items in place.
            FillUnitTypes();
            FillDisplayFormatComboBox();
            _eventAggregator = eventAggregator;
            _logger = logger;
        }
        #endregion

        /// <summary>
        /// Handles the SelectionChanged event of the UnitTypes control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void UnitTypesOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the two tiers ordered: the top box's index may not exceed the middle box's.
            // For example, with middle at 2 and the user picking top 4, top is pushed back to 2.
            // Setting SelectedIndex here raises SelectionChanged again, but that nested pass sees
            // equal indices and changes nothing more.
            try
            {
                ComboBox comboBox = sender as ComboBox;
                int index = comboBox.SelectedIndex;
                if (comboBox.Name == "cbUnitTypesTop")
                {
                    // A middle index of -1 means no selection, so no limit is applied to the top
                    // box.
                    if (comboBox.SelectedIndex > cbUnitTypesMiddle.SelectedIndex && cbUnitTypesMiddle.SelectedIndex != -1)
                        comboBox.SelectedIndex = cbUnitTypesMiddle.SelectedIndex;
                }
                else if (comboBox.Name == "cbUnitTypesMiddle")
                {
                    // Mirror rule for the middle box: it may not sit at a lower index than the top
                    // box.
                    if (comboBox.SelectedIndex < cbUnitTypesTop.SelectedIndex && cbUnitTypesTop.SelectedIndex != -1)
                        comboBox.SelectedIndex = cbUnitTypesTop.SelectedIndex;
                }
                // Runs with the possibly corrected selection, so the stored unit and the format
                // list always match what the box now shows.
                ChangeUnitType(comboBox);
            }
            catch (Exception exc)
            {
                // Any failure, including a sender that is not a ComboBox, is logged and not
                // rethrown.
                _logger.Log(exc.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Fills the unit types.
        /// </summary>
        private void FillUnitTypes()
        {
            // Keeps only six TimescaleUnit values, in the order Enum.GetValues returns them. Both
            // boxes list them in that same order, which the index comparison in
            // UnitTypesOnSelectionChanged depends on.
            try
            {
                List<string> timeunit = new List<string>();
                foreach (TimescaleUnit cat in Enum.GetValues(typeof(TimescaleUnit)))
                {
                    if (cat == TimescaleUnit.Years || cat == TimescaleUnit.HalfYears || cat == TimescaleUnit.Quarters || cat == TimescaleUnit.Months || cat == TimescaleUnit.Weeks || cat == TimescaleUnit.Days)
                    {
                        timeunit.Add(cat.ToString());
                    }
                }
                cbUnitTypesTop.ItemsSource = timeunit;
                // The middle box gets its own array rather than the same list, so the two boxes do
                // not share one collection's default view.
                cbUnitTypesMiddle.ItemsSource = timeunit.ToArray();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Changes the unit type.
        /// </summary>
        /// <param name="comboBox">The combo box.</param>
        private void ChangeUnitType(ComboBox comboBox)
        {
            // Only the box that changed is updated. Remove followed by Add acts as an overwrite,
            // and Remove on a missing key does nothing, so Add never meets a duplicate key.
            if (comboBox.Name == "cbUnitTypesTop")
            {
                if (cbUnitTypesTop.SelectedIndex != -1)
                {
                    unitTypeDictionary.Remove("0");
                    unitTypeDictionary.Add("0", comboBox.SelectedItem.ToString());
                    // Reloads the top tier's labels for the new unit and selects the first, so
                    // changing the unit always resets that tier's format. For "Quarters" the box
                    // gets four labels and index 0 is "1st Quarter".
                    cbDisplayFormatTop.ItemsSource = FillCombosForUSCulture(comboBox.SelectedItem.ToString());
                    cbDisplayFormatTop.SelectedIndex = 0;
                }
            }
            else if (comboBox.Name == "cbUnitTypesMiddle")
            {
                // Same steps as for the top tier, under key "1"; ToArray gives the middle format
                // box a separate source for the same reason as in FillUnitTypes.
                if (comboBox.SelectedIndex != -1)
                {
                    unitTypeDictionary.Remove("1");
                    unitTypeDictionary.Add("1", comboBox.SelectedItem.ToString());
                    cbDisplayFormatMiddle.ItemsSource = FillCombosForUSCulture(comboBox.SelectedItem.ToString()).ToArray();
                    cbDisplayFormatMiddle.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the unitTypeOkButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private async void unitTypeOkButton_Click(object sender, RoutedEventArgs e)
        {
            // The button's CommandParameter is expected to carry the hosting RibbonLessDialog; the
            // dialog is closed before anything is published.
            RibbonLessDialog activeWindow = (sender as Button).CommandParameter as RibbonLessDialog;

            try
            {
                activeWindow.Close();
                // The busy flag covers the whole publish sequence and is cleared on both the
                // success path and the error path.
                StateManager.IsBusy = true;
                // The 100 ms delay starts before the save events, so it counts from here. If
                // publishing the saves takes longer, the apply events follow as soon as the saves
                // finish.
                Task wait100 = Task.Delay(100);
                // Any other CurrentView value, including null, publishes nothing; the dialog is
                // still closed and the busy flag is toggled.
                if (CurrentView == "ProjectView")
                {
                    // Save events are published from a pool thread, and awaiting this means every
                    // save Publish call has returned before any apply event is sent.
                    await Task.Run(() =>
                                       {
                                           _eventAggregator.GetEvent<SaveProjectUnitTypeEvent>().Publish(unitTypeDictionary);
                                           _eventAggregator.GetEvent<SaveProjectUnitDisplayFormatEvent>().Publish(displayFormatDictionary);
                                           _eventAggregator.GetEvent<SaveProjectDateFormatEvent>().Publish(dateFormatDictionary);
                                       });

                    // TaskScheduler.FromCurrentSynchronizationContext is captured on the UI thread
                    // that runs this handler, so the apply events are published there after the
                    // delay.
                    await wait100.ContinueWith(t =>
                    {
                        _eventAggregator.GetEvent<ProjectTimeScaleTimeUnitTypeEvent>().Publish(unitTypeDictionary);
                        _eventAggregator.GetEvent<ProjectTimeScaleDisplayFormatEvent>().Publish(displayFormatDictionary);
                        _eventAggregator.GetEvent<ProjectDateFormatEvent>().Publish(dateFormatDictionary);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                else if (CurrentView == "ActivityView")
                {
                    // Activity counterpart of the project branch: the same three dictionaries go
                    // to the Activity save events first.
                    await Task.Run(() =>
                                       {
                                           _eventAggregator.GetEvent<SaveActivityUnitTypeEvent>().Publish(unitTypeDictionary);
                                           _eventAggregator.GetEvent<SaveActivityUnitDisplayFormatEvent>().Publish(displayFormatDictionary);
                                           _eventAggregator.GetEvent<SaveActivityDateFormatEvent>().Publish(dateFormatDictionary);
                                       });
                    // The Activity apply events are published on the UI thread once both the saves
                    // and the delay have finished.
                    await wait100.ContinueWith(t =>
                                                   {
                                                       _eventAggregator.GetEvent<ActivityTimeScaleTimeUnitTypeEvent>().Publish(unitTypeDictionary);
                                                       _eventAggregator.GetEvent<ActivityTimeScaleDisplayFormatEvent>().Publish(displayFormatDictionary);
                                                       _eventAggregator.GetEvent<ActivityDateFormatEvent>().Publish(dateFormatDictionary);
                                                   }, TaskScheduler.FromCurrentSynchronizationContext());
                }
                StateManager.IsBusy = false;
            }
            catch (Exception ext)
            {
                // The busy flag is cleared and the error logged before the dialog is closed again.
                StateManager.IsBusy = false;
                _logger.Log(ext.ToString(), Category.Exception, Priority.High);
                activeWindow.Close();
            }
        }

        /// <summary>
        /// Sets the type of the unit.
        /// </summary>
        /// <param name="unitTypeList">The unit type list.</param>
        private void SetUnitType(Dictionary<string, string> unitTypeList)
        {
            // For each stored entry, the unit is selected by name. A name missing from the list
            // gives IndexOf -1, which clears that box. The tier's format list is reloaded but no
            // format is selected; SetTimescaleDisplayFormat does that next.
            if (unitTypeList != null)
            {
                // An empty, non-null dictionary runs no iterations and leaves both boxes as they
                // were.
                foreach (KeyValuePair<string, string> item in unitTypeList)
                {
                    if (item.Key == "0")
                    {
                        cbUnitTypesTop.SelectedIndex = cbUnitTypesTop.Items.IndexOf(item.Value);
                        cbDisplayFormatTop.ItemsSource = FillCombosForUSCulture(item.Value);
                    }
                    else if (item.Key == "1")
                    {
                        cbUnitTypesMiddle.SelectedIndex = cbUnitTypesMiddle.Items.IndexOf(item.Value);
                        cbDisplayFormatMiddle.ItemsSource = FillCombosForUSCulture(item.Value).ToArray();
                    }
                }
            }
            else
            {
                // With no stored settings, the top box gets the first unit and the middle box the
                // fourth of the six listed units, and both format lists are filled to match.
                cbUnitTypesTop.SelectedIndex = 0;
                cbDisplayFormatTop.ItemsSource = FillCombosForUSCulture(cbUnitTypesTop.SelectedItem.ToString());
                cbUnitTypesMiddle.SelectedIndex = 3;
                cbDisplayFormatMiddle.ItemsSource = FillCombosForUSCulture(cbUnitTypesMiddle.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Fills the combos for us culture.
        /// </summary>
        /// <param name="selectionType">Type of the selection.</param>
        /// <returns></returns>
        private IEnumerable<string> FillCombosForUSCulture(string selectionType)
        {
            // Rebuilds the full label/code table on every call and returns the labels for one unit
            // only. The Code strings are passed on as they stand; nothing in this view reads their
            // contents.
            displayFormats = new List<DisplayFormatNameAndCode>();
            // The order of entries within each unit matters: cbDisplayFormatOnChanged turns a
            // combo index back into a Code by indexing the same filtered order.
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = "2015, 2016, … ", Code = "yyyy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = "’15, ’16, ..", Code = @"\'yy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = " Year 1, Year 2 (From start)", Code = "Year {start:y}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = " Y1, Y2 (From start)", Code = "Y {start:y1}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = " Year 2, Year 1 (From end)", Code = "Year {finish:y}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Years.ToString(), Name = " Y2, Y1 (From end)", Code = "Y {finish:y1}" });

            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "1st Half, 2nd Half,…", Code = "{HY} 'Half'" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "1st Half ‘16, 2nd Half ‘16,…", Code = @"{HY} 'Half' \'yy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "Half 1, Half 2,…", Code = "'Half' {hy}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "Half 1 ‘16, Half 2 ‘16,… ", Code = @"'Half' {hy}\'yy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "H1, H2,…", Code = @"'H'{hy}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.HalfYears.ToString(), Name = "H1’16, H2’16, …", Code = @"'H'{hy}\'yy" });

            // Quarters has four entries, so a quarter tier's format index ranges from 0 to 3.
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Quarters.ToString(), Name = "1st Quarter", Code = @"{Q} 'Quarter'" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Quarters.ToString(), Name = "Qtr 1 ’16, Qtr 2 ’16, …", Code = @"'Qtr' {q}\'yy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Quarters.ToString(), Name = "Q1, Q2, …", Code = "Q {q}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Quarters.ToString(), Name = "Q1 ’16, Q2 ’16, …", Code = @"Q {q}\'yy" });

            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = "January", Code = "MMMM" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = "Jan, Feb, …", Code = "MMM" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = "J, F, … ", Code = "{m:1}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = "01, 02,", Code = "MM" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = "01 ’16, 02 ’16, …", Code = @"MM\'yy" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = " Month 1, Month 2, (From start)", Code = "'Month' {start:M} " });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = " M1, M2, (From start)", Code = "'M'{start:M1} " });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = " Month 2, Month 1, (From end)", Code = "'Month' {finish:M} " });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Months.ToString(), Name = " M2, M1, (From end)", Code = "'M'{finish:M1} " });

            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = "1, 2, …52, 1, 2", Code = "{w}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = "Mon 1, … Mon 52, Mon 1", Code = "ddd {w}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = " Week 1, Week 2, (From start)", Code = "Week {start:w} " });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = " W1, W2, (From start)", Code = "W {start:w1}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = " Week 2, Week 1, (From end)", Code = "Week {finish:w}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Weeks.ToString(), Name = " W2, W1, (From end)", Code = "W {finish:w1}" });

            // Days has the most entries, thirteen.
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Monday, Tuesday, … ", Code = "{day:6}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Mon, Tue, … ", Code = "{day:3}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Mo, Tu, … ", Code = "{day:2}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " M, T,W … ", Code = "{day:1}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Mo 28, Tue 29, … ", Code = "{day:2} dd" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " M 28, T 29, …", Code = "{day:1} dd" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " M28, T29, … ", Code = "{day:1}dd" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = "28-01, 29-01, …", Code = "dd-MM" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = "01, 02, 03, … ", Code = "dd" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Day 1, Day 2, (From start)", Code = "Day {start:d}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " D1, D2, D3, D4 (From start)", Code = "D {start:d}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " Day 2, Day 1, (From end)", Code = "Day {finish:d}" });
            displayFormats.Add(new DisplayFormatNameAndCode { SelectionOption = TimescaleUnit.Days.ToString(), Name = " D4, D3, D2, D2 (From end)", Code = "D {finish:d}" });

            // Filters by the TimescaleUnit name and keeps insertion order; a name that matches no
            // entry yields an empty sequence.
            IEnumerable<string> listdf = displayFormats.Where(ee => ee.SelectionOption == selectionType).Select(df => df.Name);

            return listdf;
        }

        private void cbDisplayFormatOnChanged(object sender, SelectionChangedEventArgs scea)
        {
            // Recomputes both tiers whichever format box changed, turning each selected index into
            // a Code through the filtered table. Example: top unit "Quarters" with index 2
            // selected gives "Q {q}" under "0".
            if (cbDisplayFormatTop.SelectedIndex != -1 && cbUnitTypesTop.SelectedIndex != -1)
            {
                // Relies on displayFormats already holding the table, which is true once any unit
                // has been applied through FillCombosForUSCulture.
                List<DisplayFormatNameAndCode> topCombolist = displayFormats.Where(ee => ee.SelectionOption == cbUnitTypesTop.SelectedItem.ToString()).ToList();
                if (topCombolist != null)
                {
                    displayFormatDictionary.Remove("0");
                    displayFormatDictionary.Add("0", topCombolist[cbDisplayFormatTop.SelectedIndex].Code);
                }
            }
            // The middle tier is handled the same way and stored under key "1"; a tier with either
            // box unselected keeps its previous entry.
            if (cbDisplayFormatMiddle.SelectedIndex != -1 && cbUnitTypesMiddle.SelectedIndex != -1)
            {
                var middleCombolist = displayFormats.Where(ee => ee.SelectionOption == cbUnitTypesMiddle.SelectedItem.ToString()).ToList();
                if (middleCombolist != null)
                {
                    displayFormatDictionary.Remove("1");
                    displayFormatDictionary.Add("1", middleCombolist[cbDisplayFormatMiddle.SelectedIndex].Code);
                }
            }
        }

        /// <summary>
        /// Sets the timescale display format.
        /// </summary>
        /// <param name="displayFormatList">The display format list.</param>
        private void SetTimescaleDisplayFormat(Dictionary<string, string> displayFormatList)
        {
            // Must run after SetUnitType, because it reads the units now selected and the table
            // that SetUnitType's calls rebuilt. Each stored Code is looked up within its tier's
            // unit and its label is selected.
            if (displayFormatList != null)
            {
                foreach (var item in displayFormatList)
                {
                    if (item.Key == "0")
                    {
                        var topComboList = displayFormats.Where(
                            ee => ee.SelectionOption == cbUnitTypesTop.SelectedItem.ToString()).ToList();
                        if (topComboList != null)
                        {
                            var combo = topComboList
                                .Where(ee => ee.Code == item.Value).FirstOrDefault();
                            // A Code not offered for the current unit leaves that tier's format
                            // selection unchanged.
                            if (combo != null)
                            {
                                cbDisplayFormatTop.SelectedIndex = cbDisplayFormatTop.Items.IndexOf(combo.Name);
                            }
                        }
                    }
                    else if (item.Key == "1")
                    {
                        var middleComboList = displayFormats.Where(
                            ee => ee.SelectionOption == cbUnitTypesMiddle.SelectedItem.ToString()).ToList();
                        if (middleComboList != null)
                        {
                            var comboMiddle = middleComboList
                                .Where(ee => ee.Code == item.Value)
                                .FirstOrDefault();
                            if (comboMiddle != null)
                            {
                                cbDisplayFormatMiddle.SelectedIndex = cbDisplayFormatMiddle.Items.IndexOf(comboMiddle.Name);
                            }
                        }
                    }
                }
            }
            else
            {
                // With no stored formats, both tiers select the first label offered for their
                // unit.
                cbDisplayFormatTop.SelectedIndex = 0;
                cbDisplayFormatMiddle.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Called once from the constructor; the list order fixes the combo indices that
        /// cbDisplayDateFormat_SelectionChanged relies on, and the first entry is selected by
        /// default.
        /// </summary>
        private void FillDisplayFormatComboBox()
        {
            dateDisplayFormats = new List<DisplayFormatNameAndCode>();
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "25-Jan-2009", Code = "dd-MMM-yyyy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "1/25/09 12:33 PM", Code = "M/dd/yy hh:mm tt" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "2009-01-25", Code = "yyyy-MM-dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "1/25/09", Code = "M/dd/yy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "1/25/2009", Code = "M/dd/yyyy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "January 25, 2009 12:33 PM", Code = "MMMM dd, yyyy hh:mm tt" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "January 25, 2009", Code = "MMMM dd, yyyy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Jan 25 12:33 PM", Code = "MMMM dd hh:mm tt" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Jan 25, '09", Code = @"MMM dd, \'yy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "January 25", Code = "MMMM dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Jan 25", Code = "MMM dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun 1/25/09 12:33 PM", Code = "ddd M/dd/yy hh:mm tt" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun 1/25/09", Code = "ddd M/dd/yy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = @"Sun Jan 25, '12", Code = @"ddd MMM dd, \'yy" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun 12:33 PM", Code = "ddd hh:mm tt" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun Jan 25", Code = "ddd MMM dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun 1/25", Code = "ddd M/d" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "Sun 25", Code = "ddd dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "1/25", Code = "M/d" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "25", Code = "dd" });
            dateDisplayFormats.Add(new DisplayFormatNameAndCode { Name = "12:33 PM", Code = "hh:mm tt" });
            IEnumerable<string> lst = dateDisplayFormats.Select(df => df.Name);
            cbDisplayDateFormat.ItemsSource = lst;
            cbDisplayDateFormat.SelectedIndex = 0;
        }

        private void cbDisplayDateFormat_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Stores the selected Code under the key for the current view; while CurrentView is
            // neither value, the selection is not recorded.
            if (CurrentView == "ProjectView")
            {
                if (cbDisplayDateFormat.SelectedIndex != -1)
                {
                    dateFormatDictionary.Remove("ProjectDateFromatKey");
                    dateFormatDictionary.Add("ProjectDateFromatKey", dateDisplayFormats[cbDisplayDateFormat.SelectedIndex].Code);
                }
            }
            else if (CurrentView == "ActivityView")
            {
                if (cbDisplayDateFormat.SelectedIndex != -1)
                {
                    dateFormatDictionary.Remove("ActivityDateFromatKey");
                    dateFormatDictionary.Add("ActivityDateFromatKey", dateDisplayFormats[cbDisplayDateFormat.SelectedIndex].Code);
                }
            }
        }

        private void SetDateFromat(Dictionary<string, string> dateFormatList)
        {
            // Only the first entry's value is used, whatever its key. A null or empty dictionary
            // falls back to the first date format.
            if (dateFormatList != null && dateFormatList.Count > 0)
            {
                string dateFormtaCode = dateFormatList.FirstOrDefault().Value;
                // An empty value, or a Code that is not in dateDisplayFormats, leaves the current
                // selection in place.
                if (!string.IsNullOrEmpty(dateFormtaCode))
                {
                    var formatDate = dateDisplayFormats.Where(ee => ee.Code == dateFormtaCode).FirstOrDefault();
                    if (formatDate != null)
                    {
                        cbDisplayDateFormat.SelectedIndex = cbDisplayDateFormat.Items.IndexOf(formatDate.Name);
                    }
                }
            }
            else
            {
                cbDisplayDateFormat.SelectedIndex = 0;
            }

        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            // A missing or unrecognised "TimeScaleUnitViewType" parameter leaves the view
            // untouched. The stored settings come from the static UnitTypeViewParameters lookup,
            // not from the navigation parameters.
            try
            {
                base.OnNavigatedTo(navigationContext);

                string viewType = navigationContext.Parameters["TimeScaleUnitViewType"] as string;
                if (!string.IsNullOrEmpty(viewType))
                {
                    var unitTypeList = (Dictionary<string, string>)
                                       UnitTypeViewParameters.parametersLookup["UnitTypeViewParameterkey"];
                    var displayFormatList = (Dictionary<string, string>)
                                            UnitTypeViewParameters.parametersLookup["TimeScaleDisplayFormatKey"];
                    var dateFormatList = (Dictionary<string, string>)
                                         UnitTypeViewParameters.parametersLookup["DateFormatKey"];
                    if (viewType.Equals("ProjectView"))
                    {
                        // CurrentView is set before the Set calls, so later date selections are
                        // stored under the matching key and the OK button picks the matching event
                        // set.
                        CurrentView = "ProjectView".ToString();
                        // The order matters: units fill the format lists, tier formats are looked
                        // up in those lists, and the date format does not depend on either.
                        SetUnitType(unitTypeList);
                        SetTimescaleDisplayFormat(displayFormatList);
                        SetDateFromat(dateFormatList);
                    }
                    else if (viewType.Equals("ActivityView"))
                    {
                        CurrentView = "ActivityView".ToString();
                        SetUnitType(unitTypeList);
                        SetTimescaleDisplayFormat(displayFormatList);
                        SetDateFromat(dateFormatList);
                    }
                }


            }
            catch (Exception exception)
            {
                // Any failure, including a stored value of the wrong type, is logged; whatever had
                // been applied before the failure stays selected.
                _logger.Log(exception.ToString(),Category.Exception,Priority.High);
            }
        }
    }
}
