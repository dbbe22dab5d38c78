/*
 * Lets the user pick one or more .pm layout files in a file dialog and copies each acceptable one
 * into the per-user Layout folder under the roaming application-data folder. Each picked file goes
 * through a folder check, then a content check (IsValidLayoutFile), then an exclusive-open check
 * (IsFileLocked) before it is copied. An existing file of the same name is replaced only after the
 * user confirms. If at least one file was copied, a success message is shown and two events that
 * enable the export ribbon items are published.
 */
using Microsoft.Win32;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Infrastructure.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenneBex.Infrastructure.Setting;
using Prism.Events;
using Prism.Logging;

namespace RenneBex.Infrastructure.Layout
{
    public class ImportLayout
    {
        private ILoggerFacade _logger;
        private IEventAggregator _eventAggregator;

        public ImportLayout(ILoggerFacade logger, IEventAggregator eventAggregator)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
        } 
        /// <summary>
        /// Import the layout file/files from external location
        /// and add it to layout file location
        /// </summary>        
        public void Import()
        {
            // The whole import sits in one try, so an exception on any file ends the loop and is
            // only logged. Files copied before it stay in place, but no success message or ribbon
            // events follow.
            try
            {
                //Open Dialog
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                fileDialog.Multiselect = true;
                fileDialog.DefaultExt = ".pm";
                fileDialog.Filter = "PM File (*.pm)|*.pm";
                fileDialog.Title = ResourceStrings.ImportLayout_MessageBox_TitleText;

                // ShowDialog returns null or false when the dialog is dismissed, and only true
                // lets the import go ahead.
                bool? result = fileDialog.ShowDialog();

                //default layout path
                string folderpath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The destination folder is not created here. If it is missing, File.Copy throws
                // and the outer catch logs the exception.
                string layoutDestinationPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo", "Layout");

                if (result == true && fileDialog.FileNames.Length > 0)
                {
                    //default application path
                    string applicationPath = System.IO.Path.Combine(folderpath, "PortfolioProjectSolo");

                    // Counts only files actually copied. A rejected or locked file, or one whose
                    // overwrite the user declined, adds nothing.
                    int importValidCount = 0;
                    //Check valid
                    foreach (string fileName in fileDialog.FileNames)
                    {
                        // A plain case-sensitive substring test against the application folder
                        // path. A match shows a message and break ends the loop, so later files in
                        // the selection are not looked at.
                        if (fileName.Contains(applicationPath))
                        {
                            MsgBox.Show(ResourceStrings.ImportLayout_MessageBox_TitleText, string.Format(ResourceStrings.ImportLayout_Message_RestricteDirectory_Text, "\n"), MessageBoxButtons.Ok);
                            break;
                        }
                        string strfileName = Path.GetFileNameWithoutExtension(fileName);
                        // Quoted base name for the messages, e.g. C:\x\Plan.pm gives "Plan" with
                        // the quote marks included.
                        string fileNameWithQuatation = "\"" + strfileName + "\"";

                        // Get the files creation date                        
                        DateTime fileCreationDateTime = File.GetCreationTime(fileName);

                        if (IsValidLayoutFile(fileName))
                        {
                            FileInfo fileInfo = new FileInfo(fileName);
                            // Check is file not in use, before moving it
                            if (!IsFileLocked(fileInfo))
                            {
                                string shortFileName = Path.GetFileName(fileName);
                                string destinationFileName = System.IO.Path.Combine(layoutDestinationPath, shortFileName);
                                // Check weather file exist at the destination. If yes then ask to overwrite .
                                if (File.Exists(destinationFileName))
                                {
                                    // On Cancel the existing destination file and the count are
                                    // left unchanged.
                                    InteractionResult result1 = MsgBox.Show(ResourceStrings.ImportLayout_MessageBox_TitleText,
                                        string.Format(ResourceStrings.ImportLayout_Message_FileExistText, fileNameWithQuatation, "\n"),
                                        MessageBoxButtons.OkCancel);
                                    if (result1 == InteractionResult.Ok)
                                    {
                                        File.Copy(fileName, destinationFileName, true);
                                        File.SetCreationTime(destinationFileName, fileCreationDateTime);
                                        // The last write time is set to the moment of import,
                                        // while the creation time keeps the source's value.
                                        File.SetLastWriteTime(destinationFileName, DateTime.Now);
                                        importValidCount++;
                                    }
                                }
                                else
                                {
                                    // This copy does not overwrite. If a file of that name appears
                                    // after the Exists check, it throws and the outer catch ends
                                    // the import.
                                    File.Copy(fileName, destinationFileName);
                                    File.SetCreationTime(destinationFileName, fileCreationDateTime);
                                    File.SetLastWriteTime(destinationFileName, DateTime.Now);
                                    importValidCount++;
                                }
                            }
                            else
                            {
                                MsgBox.Show(ResourceStrings.ImportLayout_MessageBox_TitleText,
                                            string.Format(ResourceStrings.ImportLayout_Message_FileNotAccessText, fileNameWithQuatation, "\n"),
                                            MessageBoxButtons.Ok);
                            }
                        }
                        else
                        {
                            MsgBox.Show(ResourceStrings.ImportLayout_MessageBox_TitleText,
                                        string.Format(ResourceStrings.ImportLayout_Message_InvalidFormatText, fileNameWithQuatation),
                                        MessageBoxButtons.Ok);
                        }
                    }
                    // The success message and the ribbon events come only when at least one file
                    // was copied.
                    if (importValidCount > 0)
                    {
                        MsgBox.Show(ResourceStrings.ImportLayout_MessageBox_TitleText,
                                                    ResourceStrings.ImportLayout_Message_ImporteSuccessText,
                                                    MessageBoxButtons.Ok);
                        //enable export button in ribbon
                        _eventAggregator.GetEvent<ProjectEnableExportRibbonItem>().Publish(true);
                        //enable export button in ribbon
                        _eventAggregator.GetEvent<ActivityEnableExportRibbonItem>().Publish(true);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }

        /// <summary>
        /// Check is Valid PM file
        /// </summary>
        /// <param name="layoutFilePath"></param>
        /// <returns></returns>
        private bool IsValidLayoutFile(string layoutFilePath)
        {
            // Reads the whole file and deserializes it as a name-to-SettingModel dictionary. The
            // file is valid only when the result is non-null and has at least one entry. Any read
            // or parse exception yields false, so an empty or malformed file is reported as having
            // an invalid format instead of aborting the import.
            bool isValid = false;
            try
            {
                string fileContent = File.ReadAllText(layoutFilePath);
                Dictionary<string, SettingModel> settingModel = XMLSerializer.Deserialize<Dictionary<string, SettingModel>>(fileContent);
                if (settingModel != null && settingModel.Count>0)
                {
                    isValid = true;
                }
            }
            catch (Exception)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Check is file in use
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                // FileShare.None makes the open fail with an IOException while any other handle is
                // open on the file, even a read-only one. The probe stream is closed in finally,
                // so the check itself leaves no handle behind. An UnauthorizedAccessException is
                // not an IOException, so it reaches Import's catch instead.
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
    }
}
