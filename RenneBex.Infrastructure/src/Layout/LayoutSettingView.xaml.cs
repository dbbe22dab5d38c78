/*
 * Settings view for choosing, saving and saving-as layout files in the Layout folder under the
 * roaming application-data folder. TempLayout.pm in that folder is the working copy and is left
 * out of the combo. Applying a layout copies the chosen file over TempLayout.pm, Save copies
 * TempLayout.pm back over the selected file, and Save As renames TempLayout.pm to the new name and
 * copies it back. The name of the layout in use is kept under the "SelectedLayout" key in the
 * shared LayoutViewParameter.lookup, which is read when the combo is filled. The view type
 * received in navigation is sent with the column visibility events when a layout is applied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using System.Windows.Shapes;
using Prism.Events;
using Prism.Regions;
using Infragistics.Controls.Editors;
using Prism.Logging;
using RenneBex.Infrastructure.Resources;

namespace RenneBex.Infrastructure.Layout
{
    /// <summary>
    /// Interaction logic for LayoutSettingView.xaml
    /// </summary>   
    public partial class LayoutSettingView : ViewBase
    {
        public IEventAggregator _eventAggregator;
        private ILoggerFacade _logger;
        /// <summary>
        /// Static, so every instance shares it. It is set only in OnNavigatedTo, and while it is
        /// null or empty no column visibility events are published.
        /// </summary>
        private static string CurrentView;

        /// <summary>
        /// Combo item holding a layout's file name without its extension.
        /// </summary>
        private class LayoutSetting
        {
            public string LayoutName { get; set; }
        }

        /// <summary>
        /// Name, without .pm, of the layout picked in the combo. Save builds the target file path
        /// from it.
        /// </summary>
        public string SelectedLayout { get; set; }

        public LayoutSettingView(IEventAggregator eventAggregator, ILoggerFacade logger)
        {
            InitializeComponent();
            // The name-clash message and the Save As panel start hidden; Save As shows the panel
            // and Ok, Cancel or a failure update it.
            _fileExistMessageTextBlock.Visibility = Visibility.Collapsed;
            _fileExistMessageTextBlock.Text = string.Empty;
            _saveAsGridPanel.Visibility = Visibility.Collapsed;
            _eventAggregator = eventAggregator;
            _logger = logger;
            FillLayoutXamComboEditor();
        }
        /// <summary>
        /// Rebind the layout xamcombo Editor
        /// </summary>
        public void FillLayoutXamComboEditor()
        {
            //default layout path
            string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string layoutDestinationPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout");

            List<string> layoutFileList = new List<string>();
            List<LayoutSetting> allLayouts = new List<LayoutSetting>();
            try
            {
                DirectoryInfo layoutDirectoryInfo = new DirectoryInfo(layoutDestinationPath);
                if (layoutDirectoryInfo.Exists)
                {
                    // GetFiles is called without a pattern, so every file in the folder except
                    // TempLayout.pm is listed. The exclusion is an exact, case-sensitive name
                    // match.
                    var lstofLayoutFiles = layoutDirectoryInfo.GetFiles();
                    foreach (var item in lstofLayoutFiles)
                    {
                        if (!item.Name.Equals("TempLayout.pm"))
                        {
                            // Stored without its extension, e.g. Plan.pm becomes Plan, which is
                            // also the form kept in the lookup.
                            layoutFileList.Add(System.IO.Path.GetFileNameWithoutExtension(item.Name));
                        }
                    }
                }
                if (layoutFileList.Count > 0)
                {
                    foreach (var item in layoutFileList)
                    {
                        allLayouts.Add(new LayoutSetting
                        {
                            LayoutName = item.ToString()
                        });
                    }
                }
                if (allLayouts.Count > 0)
                {
                    // With no layouts found, ItemsSource is left as it was.
                    _layoutxamComboEditor.ItemsSource = allLayouts;
                    //check whether any layout file is opened
                    if (LayoutViewParameter.lookup.ContainsKey("SelectedLayout"))
                    {
                        string selectedFileName = LayoutViewParameter.lookup["SelectedLayout"].ToString();
                        var selectedLayoutFile = allLayouts.Where(t => t.LayoutName.Equals(selectedFileName)).FirstOrDefault();
                        if (selectedLayoutFile != null)
                        {
                            _layoutxamComboEditor.SelectedItem = selectedLayoutFile;
                        }
                    }
                    else
                    {
                        //selected default layout
                        var defaultSelectedLayoutFile = allLayouts.Where(t => t.LayoutName.Equals(LayoutConstants.DEFAULT_LAYOUT.Split('.')[0])).FirstOrDefault();
                        if (defaultSelectedLayoutFile != null)
                        {
                            SelectedLayout = defaultSelectedLayoutFile.LayoutName;
                            _layoutxamComboEditor.SelectedItem = defaultSelectedLayoutFile;
                            LayoutViewParameter.lookup.Clear();
                            LayoutViewParameter.lookup.Add("SelectedLayout", SelectedLayout);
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
        /// The default layout cannot be saved over, so Save is disabled when it is selected and
        /// enabled for any other layout. While the Save As panel is open, Save stays disabled
        /// whatever is selected.
        /// </summary>
        private void _layoutxamComboEditor_SelectionChanged(object sender, Infragistics.Controls.Editors.SelectionChangedEventArgs e)
        {
            var combo = sender as XamComboEditor;
            // SelectedItem is null when the selection is cleared. In that case SelectedLayout
            // keeps its previous value.
            if (combo.SelectedItem != null)
            {
                var selectedLayout = (combo.SelectedItem as LayoutSetting).LayoutName;
                SelectedLayout = selectedLayout;
                //default layout selected
                if (selectedLayout.Equals(LayoutConstants.DEFAULT_LAYOUT.Split('.')[0]))
                {
                    _layoutSaveButton.IsEnabled = false;
                }
                else
                {
                    _layoutSaveButton.IsEnabled = true;
                }
            }
            if (_saveAsGridPanel.Visibility == Visibility.Visible)
            {
                _layoutSaveButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Ok of the Save As panel. A name clash shows a message and leaves the panel open.
        /// Otherwise the working copy becomes a new layout file, the panel closes and the export
        /// ribbon items are enabled.
        /// </summary>
        private void LayoutOk_Button_Click(object sender, RoutedEventArgs e)
        {        
            string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);           
            string tempLayoutPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout", "TempLayout.pm");
            string layoutFilePath = string.Empty;
            string layoutDestinationPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout");
            string defaultLayoutFilePath = System.IO.Path.Combine(layoutDestinationPath, LayoutConstants.DEFAULT_LAYOUT);
            try
            {
                //Check for valid file name
                if (!IsFileExist(_saveAsFileNameTextBox.Text.Trim()))
                {
                    // The new file is made only when a current layout is recorded and its file
                    // exists. Otherwise no file is made, but the panel still closes and the ribbon
                    // events are still published.
                    if (LayoutViewParameter.lookup.ContainsKey("SelectedLayout"))
                    {
                        string selectedFileName = LayoutViewParameter.lookup["SelectedLayout"].ToString();
                        layoutFilePath = System.IO.Path.Combine(layoutDestinationPath, selectedFileName + ".pm");

                        string newFilePath = System.IO.Path.Combine(layoutDestinationPath, this._saveAsFileNameTextBox.Text + ".pm");                       
                        if (System.IO.File.Exists(layoutFilePath))
                        {
                            System.IO.FileInfo tempLayoutFile = new System.IO.FileInfo(tempLayoutPath);
                            // MoveTo renames the working copy to the new name, and the copy then
                            // recreates TempLayout.pm from it, so both hold the same settings.
                            // MoveTo throws if TempLayout.pm is missing or the target already
                            // exists, and the catch below handles it.
                            tempLayoutFile.MoveTo(newFilePath);
                            System.IO.File.Copy(newFilePath, tempLayoutPath);
                            //add item in the combo
                            LayoutSetting layoutSettingItem = new LayoutSetting { LayoutName = this._saveAsFileNameTextBox.Text.ToString() };
                            // The new entry is appended to the combo's items rather than rebuilt
                            // from the folder. It is then selected and recorded as the current
                            // layout.
                            var item = _layoutxamComboEditor.Items.CreateItem(layoutSettingItem);
                            _layoutxamComboEditor.Items.Add(item);
                            _layoutxamComboEditor.SelectedItem = layoutSettingItem;
                            LayoutViewParameter.lookup.Clear();
                            LayoutViewParameter.lookup.Add("SelectedLayout", layoutSettingItem.LayoutName);
                        }
                    }
                    // Hide Save As Panel screen again
                    _saveAsGridPanel.Visibility = Visibility.Collapsed;
                    _layoutSaveAsButton.IsEnabled = true;
                    _layoutSaveButton.IsEnabled = true;
                    this._saveAsFileNameTextBox.Text = string.Empty;
                    //enable export button in ribbon
                    _eventAggregator.GetEvent<ProjectEnableExportRibbonItem>().Publish(true);
                    //enable export button in ribbon
                    _eventAggregator.GetEvent<ActivityEnableExportRibbonItem>().Publish(true);
                }
                else
                {
                    // Returns with the panel still open so the user can change the name. Typing
                    // clears this message again.
                    _fileExistMessageTextBlock.Text = ResourceStrings.Layout_FileExist_Message_Text.ToString();
                    _fileExistMessageTextBlock.Visibility = Visibility.Visible;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Shows the panel again after a failure so the entered name can be retried.
                _saveAsGridPanel.Visibility = Visibility.Visible;
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }
        /// <summary>
        /// Select recently added item in the list
        /// </summary>
        private void SetLayoutComboEditorSelecetedIndex()
        {
            //Start at one to skip the empty item
            for (int i = 1; i < this._layoutxamComboEditor.Items.Count; i++)
            {
                if ((this._layoutxamComboEditor.Items[i].Data as LayoutSetting).LayoutName == this._saveAsFileNameTextBox.Text)
                {
                    this._layoutxamComboEditor.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Hides the panel and re-enables Save As. Save follows the same default-layout rule as in
        /// selection change and stays as it was if nothing is selected.
        /// </summary>
        private void LayoutCancel_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this._fileExistMessageTextBlock.Text = string.Empty;
                this._fileExistMessageTextBlock.Visibility = Visibility.Collapsed;

                this._saveAsGridPanel.Visibility = Visibility.Collapsed;
                this._layoutSaveAsButton.IsEnabled = true;
                if (this._layoutxamComboEditor.SelectedItem != null)
                    this._layoutSaveButton.IsEnabled = (this._layoutxamComboEditor.SelectedItem as LayoutSetting).LayoutName.Equals(LayoutConstants.DEFAULT_LAYOUT.Split('.')[0]) ? false : true;

            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }


        /// <summary>
        /// Record the current setting of all grids including all global setting
        /// and save them in the current file
        /// </summary>        
        private void _layoutSaveButton_Click(object sender, RoutedEventArgs e)
        {
            string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string currDestPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo");
            string tempLayoutPath = System.IO.Path.Combine(currDestPath, "Layout", "TempLayout.pm");
            // If the selected layout's file is missing, nothing is written. The default layout is
            // protected only by the disabled Save button, not here.
            string layoutFilePath = System.IO.Path.Combine(currDestPath, "Layout", this.SelectedLayout + ".pm");
            try
            {
                //save to exisit 
                if (System.IO.File.Exists(layoutFilePath))
                {
                    // The working copy overwrites the named file in one step. If that fails, the
                    // named file is left as it was.
                    // The working copy itself stays in place for the next save.
                    System.IO.File.Copy(tempLayoutPath, layoutFilePath, true);
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

        /// <summary>
        /// Both Save and Save As stay disabled until Ok or Cancel restores them.
        /// </summary>
        private void _layoutSaveAsButton_Click(object sender, RoutedEventArgs e)
        {
            //Bring up the layout file name text box and the save button
            this._saveAsFileNameTextBox.Text = string.Empty;
            this._saveAsGridPanel.Visibility = Visibility.Visible;
            this._layoutSaveAsButton.IsEnabled = false;
            this._layoutSaveButton.IsEnabled = false;
            _saveAsFileNameTextBox.Focus();
            // Moves the caret to the end of the text.
            _saveAsFileNameTextBox.SelectionStart = this._saveAsFileNameTextBox.Text.Length;
        }

        private void _closeButton_Click(object sender, RoutedEventArgs e)
        {
            this._fileExistMessageTextBlock.Text = string.Empty;
            this._fileExistMessageTextBlock.Visibility = Visibility.Collapsed;
            // The dialog to close arrives as the button's CommandParameter.
            RenneBex.Infrastructure.Dialogs.RibbonLessDialog window = (sender as Button).CommandParameter as RenneBex.Infrastructure.Dialogs.RibbonLessDialog;
            window.Close();
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {           
            base.OnNavigatedTo(navigationContext);
            // A missing or empty parameter leaves CurrentView as it was. Because the field is
            // static, it then keeps the value from an earlier navigation.
            string timescaleUnitView = navigationContext.Parameters["TimeScaleUnitViewType"] as string;
            if (!string.IsNullOrEmpty(timescaleUnitView))
            {
                //if view is project view
                if (timescaleUnitView.Equals(TimeScaleUnitTypeParameters.ProjectView.ToString()))
                {
                    CurrentView = TimeScaleUnitTypeParameters.ProjectView.ToString();
                }
                else if (timescaleUnitView.Equals(TimeScaleUnitTypeParameters.ActivityView))
                {
                    CurrentView = TimeScaleUnitTypeParameters.ActivityView.ToString();
                }
            }
        }

        /// <summary>
        /// Runs on each edit and first clears any earlier message. Ok is enabled only when the
        /// trimmed text has no invalid file-name characters and is not blank. For example, Q3 plan
        /// enables Ok, while a/b or a blank entry disables it and shows the invalid-name message.
        /// </summary>
        private void _saveAsFileNameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this._fileExistMessageTextBlock.Text = string.Empty;
            this._fileExistMessageTextBlock.Visibility = Visibility.Collapsed;

            bool _isTextNotnull = !string.IsNullOrWhiteSpace((sender as TextBox).Text);
            bool _IsFileName = ((sender as TextBox).Text.Trim().IndexOfAny(System.IO.Path.GetInvalidFileNameChars())<0);
            if (_IsFileName)
            {
                if (_isTextNotnull)
                {
                    this._okButton.IsEnabled = true;
                }
                else
                {
                    this._fileExistMessageTextBlock.Text = ResourceStrings.Layout_InvalidFileName_Message_Text.ToString();
                    this._fileExistMessageTextBlock.Visibility = Visibility.Visible;
                    this._okButton.IsEnabled = false;
                }
            }
            else
            {
                this._fileExistMessageTextBlock.Text = ResourceStrings.Layout_InvalidFileName_Message_Text.ToString();
                this._fileExistMessageTextBlock.Visibility = Visibility.Visible;
                this._okButton.IsEnabled = false;
            }
        }
        /// <summary>
        /// Check is File with the same name exist so that we can avoid the same layout file name.
        /// </summary>
        /// <param name="newFileName"></param>
        /// <returns></returns>
        private bool IsFileExist(string newFileName)
        {
            bool result = false;
            //default layout path
            string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string layoutDestinationPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout");
            List<string> layoutFileList = new List<string>();
            try
            {
                DirectoryInfo layoutDirectoryInfo = new DirectoryInfo(layoutDestinationPath);
                if (layoutDirectoryInfo.Exists)
                {
                    var lstofLayoutFiles = layoutDirectoryInfo.GetFiles();
                    foreach (var item in lstofLayoutFiles)
                    {
                        layoutFileList.Add(System.IO.Path.GetFileNameWithoutExtension(item.Name.ToLower()));
                    }
                }
                if (layoutFileList.Count > 0 && layoutFileList.Contains(newFileName.ToLower()))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Apply does nothing unless an item is selected, and the dialog then stays open. Otherwise
        /// it records the choice in the lookup, refreshes TempLayout.pm from the chosen file,
        /// publishes the column visibility events with CurrentView if known, and closes the dialog.
        /// </summary>
        private void _okApplyLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool toReloadLayout = true;
                if (_layoutxamComboEditor.SelectedItem != null)
                {
                    var selectedLayout = (_layoutxamComboEditor.SelectedItem as LayoutSetting).LayoutName;
                    SelectedLayout = selectedLayout;

                    if (LayoutViewParameter.lookup.ContainsKey("SelectedLayout"))
                    {
                        var currentSelectedlayout = LayoutViewParameter.lookup["SelectedLayout"].ToString();
                        if (currentSelectedlayout.Equals(SelectedLayout))
                        {
                            toReloadLayout = true;
                        }
                    }

                    if (toReloadLayout)
                    {
                        LayoutViewParameter.lookup.Clear();
                        LayoutViewParameter.lookup.Add("SelectedLayout", SelectedLayout);
                        //Temp layout
                        string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        string destinationFolder = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout");
                        string tempFile = System.IO.Path.Combine(destinationFolder, "TempLayout.pm");
                        string sourceFilePath = System.IO.Path.Combine(destinationFolder, SelectedLayout + ".pm");

                        // The delete comes first because File.Copy without overwrite throws when
                        // the target exists.
                        if (File.Exists(tempFile))
                        {
                            File.Delete(tempFile);
                        }
                        // If the chosen file is missing, this throws after the working copy was
                        // deleted. The catch logs it and the dialog stays open.
                        File.Copy(sourceFilePath, tempFile);
                    }

                    // Both the project and the activity visibility events carry the same view
                    // name, whatever the current view is.
                    if (!string.IsNullOrEmpty(CurrentView))
                    {
                        this._eventAggregator.GetEvent<LayoutProjectColumnVisibilityEvent>().Publish(CurrentView);
                        this._eventAggregator.GetEvent<LayoutActivityColumnVisibilityEvent>().Publish(CurrentView);
                    }
                    RenneBex.Infrastructure.Dialogs.RibbonLessDialog window = (sender as Button).CommandParameter as RenneBex.Infrastructure.Dialogs.RibbonLessDialog;
                    window.Close();
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.Medium);
            }
        }

    }
}
