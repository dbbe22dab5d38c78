/*
 * Copies a license file chosen by the user into the directory of the running executable. Each
 * selected file must have a name without extension that is exactly license (case-sensitive), must
 * not lie under the executable's directory, and must open exclusively; otherwise the user is told
 * why. An existing license in the target directory is overwritten only after the user answers Ok.
 * A success message appears once if at least one file was copied. An access-denied error shows a
 * dedicated message naming the last destination tried, and any other exception is logged.
 */
using Microsoft.Win32;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Resources;
using Prism.Events;
using Prism.Logging;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace RenneBex.Infrastructure.Import
{
    /// <summary>
    /// Class for Importing License
    /// </summary>
    public class ImportLicense
    {
        #region Private Fields
        private ILoggerFacade _logger;
        private IEventAggregator _eventAggregator;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="eventAggregator"></param>
        public ImportLicense(ILoggerFacade logger, IEventAggregator eventAggregator)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method to import license file
        /// </summary>
        public void Import_License()
        {
            // Holds the most recent destination path so the UnauthorizedAccessException handler
            // can name it; it is assigned just before the copy is attempted.
            string ExitedFile = string.Empty;
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.Multiselect = true;
                openFileDialog.DefaultExt = ".lic";
                openFileDialog.Filter = "LIC File (*.lic)|*.lic";
                openFileDialog.Title = ResourceStrings.ImportLicense_MessageBox_TitleText;
                // Call the ShowDialog method to show the dialog box.
                bool? userClickedOK = openFileDialog.ShowDialog();
                // The destination folder is the directory of the executable, taken from the
                // Windows Forms Application.ExecutablePath.
                string path = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Process input if the user clicked OK.
                if (userClickedOK == true)
                {
                    if (openFileDialog.FileNames.Length > 0)
                    {
                        // Counts only files actually copied; declined overwrites, locked files and
                        // wrongly named files do not add to it.
                        int fileCount = 0;
                        foreach (string file in openFileDialog.FileNames)
                        {
                            // This is a plain substring test, so a path inside a subfolder of the
                            // executable directory also matches. break then stops processing every
                            // remaining selected file, though files copied before it still count
                            // toward the success message.
                            if (file.Contains(path))
                            {
                                MsgBox.Show(ResourceStrings.ImportLicense_MessageBox_TitleText, string.Format(ResourceStrings.ImportLicense_Message_RestricteDirectory_Text, "\n"), MessageBoxButtons.Ok);
                                break;
                            }
                            string fileName = Path.GetFileNameWithoutExtension(file);
                            // Files with any other name are rejected with a message, and the loop
                            // moves on to the next file.
                            if (fileName == "license")
                            {
                                string showFile = '"' + fileName + '"';
                                // The creation time is read from the source before copying so it
                                // can be put back on the copy, while the last write time becomes
                                // the moment of import.
                                DateTime dateTime = File.GetCreationTime(file);
                                FileInfo fileInfo = new FileInfo(file);
                                if (!IsFileLocked(fileInfo))
                                {
                                    string file_Name = Path.GetFileName(file);
                                    string fileDest = Path.Combine(path, file_Name);
                                    ExitedFile = fileDest;
                                    if (File.Exists(fileDest))
                                    {
                                        // Any answer other than Ok leaves the existing file
                                        // untouched and the count unchanged.
                                        InteractionResult input = MsgBox.Show(ResourceStrings.ImportLicense_MessageBox_TitleText, string.Format(ResourceStrings.ImportLicense_Message_FileExistText, showFile, "\n"), MessageBoxButtons.OkCancel);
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
                                        // This copy does not overwrite and relies on the
                                        // File.Exists check above; if a file appears in between,
                                        // File.Copy throws IOException, which the generic handler
                                        // logs.
                                        File.SetCreationTime(fileDest, dateTime);
                                        File.SetLastWriteTime(fileDest, DateTime.Now);
                                        fileCount++;
                                    }
                                }
                                else
                                {
                                    MsgBox.Show(ResourceStrings.ImportLicense_MessageBox_TitleText, string.Format(ResourceStrings.ImportLicense_Message_FileNotAccessText, showFile, "\n"), MessageBoxButtons.Ok);
                                }
                            }
                            else
                            {
                                MsgBox.Show(ResourceStrings.ImportLicense_MessageBox_TitleText, ResourceStrings.ImportLicense_Message_ImportNameText, MessageBoxButtons.Ok);
                            }
                        }
                        // With several files selected, the success message is shown once after the
                        // loop, not once per file.
                        if (fileCount > 0)
                        {
                            MsgBox.Show(ResourceStrings.ImportLicense_MessageBox_TitleText, ResourceStrings.ImportLicense_Message_ImportSuccessText, MessageBoxButtons.Ok);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Raised, for example, when the executable directory is not writable. This
                // MsgBox.Show overload also takes the destination path as an extra argument.
                MsgBox.Show(ResourceStrings.Import_License_Unauthorized_Title, ResourceStrings.Import_License_unauthorized_msg, ExitedFile, MessageBoxButtons.Ok);
            }
            catch (Exception ex)
            {
                this._logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to check if selected file is busy or used by other process
        /// </summary>
        /// <param name="file">FileInfo</param>
        /// <returns>Boolean</returns>
        private bool IsFileLocked(FileInfo file)
        {
            // The stream exists only to probe for the lock and is closed in finally whether or not
            // opening succeeded. A missing file surfaces as FileNotFoundException, which is an
            // IOException, and so is reported as locked.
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
