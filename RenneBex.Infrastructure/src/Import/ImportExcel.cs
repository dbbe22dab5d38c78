/*
 * Lets the user pick one or more spreadsheet files from a dialog that opens on the desktop. The
 * full path of each file that can be opened exclusively is published as an
 * ImportExcelProjectEvent, so the actual import happens in whatever subscribes to that event. A
 * file that cannot be opened gets a message box instead, and processing moves on to the next file.
 * Any other exception is logged at high priority rather than rethrown, which also ends the loop
 * over the remaining files.
 */
using Microsoft.Win32;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Resources;
using Prism.Events;
using Prism.Logging;
using System;
using System.Data.SQLite;
using System.Dynamic;
using System.IO;

namespace RenneBex.Infrastructure.Import
{
    public class ImportExcel
    {
        #region Fields
        private const string TaskName = "Activity ID";
        private const string TaskCollection = "Activity Name";
        private const string NestedFieldLayout = "Start";
        private const string MasterFieldLayout = "Finish";
        private const string Load = "Parent Id";
        private const string ExportToExcelPortfolio = "Predecessor";

        private ILoggerFacade _logger;
        private IEventAggregator _eventAggregator;
        #endregion

        #region Constructors
        /// <summary>
        /// Both dependencies are stored as given: the aggregator is used for publishing and the
        /// logger only in the catch block of Import.
        /// </summary>
        public ImportExcel(ILoggerFacade logger, IEventAggregator eventAggregator)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method to let the user pick Excel files and publish each accessible one for import
        /// </summary>
        public void Import()
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.Multiselect = true;
                openFileDialog.DefaultExt = ".xls";
                openFileDialog.Filter = "Excel File (*.xls)|*.xlsx";
                openFileDialog.Title = ResourceStrings.ImportExcel_MessageBox_TitleText;

                // Call the ShowDialog method to show the dialog box.
                bool? userClickedOK = openFileDialog.ShowDialog();
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string destFilePath = Path.Combine(folderPath, @"PortfolioProjectSolo", "Layout");

                // Process input if the user clicked OK.
                if (userClickedOK == true)
                {
                    if (openFileDialog.FileNames.Length > 0)
                    {
                        string soloFolder = Path.Combine(folderPath, @"PortfolioProjectSolo");
                        foreach (string file in openFileDialog.FileNames)
                        {    // Open the selected file to read or process.
                            string fileName = Path.GetFileNameWithoutExtension(file);
                            string showFile = '"' + fileName + '"';
                            FileInfo fileInfo = new FileInfo(file);
                            // The check runs for each file just before publishing. A file held
                            // open elsewhere without sharing, or a file that no longer exists,
                            // counts as locked and is reported rather than published.
                            if (!IsFileLocked(fileInfo))
                            {

                                // The payload is the full path from the dialog; the quoted name
                                // without extension built above is used only in the message.
                                _eventAggregator.GetEvent<ImportExcelProjectEvent>().Publish(file);
                            }
                            else
                            {
                                MsgBox.Show(ResourceStrings.ImportExcel_MessageBox_TitleText, string.Format(ResourceStrings.ImportLayout_Message_FileNotAccessText, showFile, "\n"), MessageBoxButtons.Ok);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
        #endregion

        #region Priavte Methods
        /// <summary>
        /// Tests for an exclusive lock by opening the file for reading with FileShare.None and
        /// closing it at once. Any IOException, including FileNotFoundException, yields true. Other
        /// exceptions, such as UnauthorizedAccessException, are not caught here and reach the
        /// caller's handler.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
        #endregion
    }
}
