/*
 * Dialog content that lists saved layout files and copies the ones the user ticks into a folder
 * the user picks. The constructor builds the list once from the .pm files in the application data
 * layout folder. Each file is wrapped in a GanttChartColumn whose text is the trimmed name and
 * whose value is the full path. The per-item and select-all check boxes keep each other in step
 * through their Checked and Unchecked handlers, and ToggelFlag stops the untick of one item from
 * clearing all the others. The Ok button is enabled only while at least one item is ticked.
 */
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Setting;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace RenneBex.Infrastructure.Layout
{
    /// <summary>
    /// Interaction logic for ExportLayout.xaml
    /// </summary>
    public partial class ExportLayout : ViewBase
    {
        #region Private Field
        public IEventAggregator _eventAggregator;
        private ILoggerFacade _logger;
        public bool ToggelFlag = false;
        #endregion
        #region Constructor
        /// <summary>
        /// The layout list is bound before Ok is disabled, so the dialog opens with nothing ticked
        /// and Ok unavailable.
        /// </summary>
        public ExportLayout(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            InitializeComponent();
            this._eventAggregator = eventAggregator;
            this._logger = logger;
            BindLayoutListBoxItemsSource();
            IsEnableokButton(false);
        }
        #endregion

        #region Methods

        /// <summary>
        /// bind listbox item source with all avaliable layout
        /// </summary>
        private void BindLayoutListBoxItemsSource()
        {
            try
            {
                List<GanttChartColumn> _myObject = new List<GanttChartColumn>();
                // Layouts are read from the roaming application data folder under
                // PortfolioProjectSolo\Layout. If that folder is missing, GetFiles throws and the
                // catch binds an empty list.
                var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var destFilePath = System.IO.Path.Combine(folderPath, @"PortfolioProjectSolo", "Layout");
                var dir = new DirectoryInfo(destFilePath);
                foreach (FileInfo fileInfo in dir.GetFiles("*.pm"))
                {
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(fileInfo.Name);
                    //To avoid listing the Default and Temporary layouts for export
                    if (fileName.Trim() != "Default_Layout" && fileName.Trim() != "TempLayout")
                        _myObject.Add(new GanttChartColumn { ColumnText = fileName.Trim(), ColumnValue = fileInfo.FullName, IsChecked = false });
                }
                // ItemsSource is assigned only when at least one layout remains after filtering;
                // otherwise it is left as it was.
                if (_myObject.Count > 0)
                    _layoutListBox.ItemsSource = _myObject;
            }
            catch (Exception ex)
            {
                _layoutListBox.ItemsSource = new List<GanttChartColumn>();
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Runs both when the user ticks select-all and when _layoutItemCheckBox_Checked sets it
        /// once every item is ticked. In both cases it ticks every item and clears ToggelFlag, so a
        /// later direct untick of select-all clears the items again.
        /// </summary>
        private void _selectAllLayoutCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ToggelFlag = false;
                foreach (GanttChartColumn item in _layoutListBox.Items)
                {
                    item.IsChecked = true;
                }
                IsEnableokButton(true);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// When the user unticks select-all directly, ToggelFlag is false and every item is
        /// unticked. When an item's untick handler clears select-all, ToggelFlag is true and the
        /// other items keep their state.
        /// </summary>
        private void _selectAllLayoutCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // ToggelFlag to avoid iterating loop
                if (!ToggelFlag)
                {
                    foreach (GanttChartColumn item in _layoutListBox.Items)
                    {
                        item.IsChecked = false;
                    }
                    IsEnableokButton(false);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private void _layoutItemCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = sender as CheckBox;
                // Example: with three layouts, ticking the third after the first two makes
                // CheckAllColumnsSelected return true. Select-all is then ticked, which in turn
                // runs the select-all Checked handler.
                if (CheckAllColumnsSelected())
                {
                    _selectAllLayoutCheckBox.IsChecked = true;
                }
                IsEnableokButton(true);
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        private void _layoutItemCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag must be set before select-all is cleared, because clearing a ticked
                // check box raises its Unchecked handler at once, and that handler has to see the
                // flag.
                ToggelFlag = true;
                _selectAllLayoutCheckBox.IsChecked = false;
                // Counts the items whose IsChecked is true; Ok stays enabled while any remain.
                int result = 0;
                foreach (var item in _layoutListBox.ItemsSource)
                {
                    GanttChartColumn gantColumn = item as GanttChartColumn;
                    if (gantColumn.IsChecked)
                    {
                        result = result + 1;
                    }
                }
                if (result > 0)
                {
                    IsEnableokButton(true);
                }
                else
                {
                    IsEnableokButton(false);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Method to change the state of the okButton
        /// </summary>
        /// <param name="isEnable"></param>
        private void IsEnableokButton(bool isEnable)
        {
            _okButton.IsEnabled = isEnable;
        }

        /// <summary>
        /// Check all the columns are Checked, if All checked return true
        /// </summary>
        /// <returns></returns>
        public bool CheckAllColumnsSelected()
        {
            // Returns false at the first unticked item and true otherwise, including for an empty
            // list.
            foreach (var item in _layoutListBox.ItemsSource)
            {
                GanttChartColumn gantColumn = item as GanttChartColumn;
                if (gantColumn.IsChecked == false)
                    return false;
            }
            return true;
        }
        #endregion

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // The hosting RibbonLessDialog arrives through the button's CommandParameter. It is
            // closed before the folder browser opens and again if an exception is caught.
            RibbonLessDialog window = (sender as Button).CommandParameter as RibbonLessDialog;
            try
            {
                // Gathers the full paths stored in ColumnValue for every ticked layout.
                List<string> _myString = new List<string>();
                foreach (var item in _layoutListBox.ItemsSource)
                {
                    GanttChartColumn gantColumn = item as GanttChartColumn;
                    if (gantColumn.IsChecked)
                    {
                        _myString.Add(gantColumn.ColumnValue);
                    }
                }
                if (_myString.Count > 0)
                {
                    window.Close();
                    using (var fbd = new System.Windows.Forms.FolderBrowserDialog())
                    {
                        fbd.Description = RenneBex.Infrastructure.Resources.ResourceStrings.Export_FolderBrowserDialog_Description;
                        System.Windows.Forms.DialogResult result = fbd.ShowDialog();
                        if (result == System.Windows.Forms.DialogResult.OK)
                        {
                            int fileCount = 0;
                            foreach (string file in _myString)
                            {
                                string file_Name = System.IO.Path.GetFileName(file);
                                string fileDest = System.IO.Path.Combine(fbd.SelectedPath, file_Name);
                                // The source creation time is copied onto the exported file, while
                                // its last write time is set to now.
                                DateTime dateTime = File.GetCreationTime(file);
                                // An existing file of the same name in the chosen folder is
                                // overwritten only when the user answers Ok; otherwise it is
                                // skipped without counting.
                                if (File.Exists(fileDest))
                                {
                                    string showFile = '"' + System.IO.Path.GetFileNameWithoutExtension(file) + '"';
                                    InteractionResult input = MsgBox.Show(RenneBex.Infrastructure.Resources.ResourceStrings.ExportLayout_MessageBox_Title_Text, string.Format(RenneBex.Infrastructure.Resources.ResourceStrings.ImportLayout_Message_FileExistText, showFile, "\n"), MessageBoxButtons.OkCancel);
                                    if (input == InteractionResult.Ok)
                                    {
                                        // Replacing the file. 
                                        File.Copy(file, fileDest, true);
                                        File.SetCreationTime(fileDest, dateTime);
                                        File.SetLastWriteTime(fileDest, DateTime.Now);
                                       
                                        fileCount++;
                                    }
                                }
                                else
                                {
                                    // No existing file, copy it. 
                                    File.Copy(file, fileDest);
                                    File.SetCreationTime(fileDest, dateTime);
                                    File.SetLastWriteTime(fileDest, DateTime.Now);
                                    fileCount++;
                                }
                            }
                            // The success message needs at least one file copied, so declining
                            // every overwrite shows no message at all.
                            if (fileCount > 0)
                                MsgBox.Show(RenneBex.Infrastructure.Resources.ResourceStrings.ExportLayout_MessageBox_Title_Text, RenneBex.Infrastructure.Resources.ResourceStrings.ExportLayout_MessageBox_Success_Text, MessageBoxButtons.Ok);
                        }
                    }
                }
                else
                {
                    // Reached when nothing is ticked; the dialog stays open so the user can make a
                    // choice.
                    MsgBox.Show(RenneBex.Infrastructure.Resources.ResourceStrings.ExportLayout_MessageBox_Title_Text, RenneBex.Infrastructure.Resources.ResourceStrings.ExportLayout_MessageBox_Waring_Text, MessageBoxButtons.Ok);
                }
            }
            catch (Exception ex)
            {
                // On any failure, including one partway through copying, the error is logged and
                // the dialog is closed; files already copied stay in place.
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                window.Close();
            }
        }
    }
}
