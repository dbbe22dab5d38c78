/*
 * Imports scheduling files into the project navigation tree and builds a downloadable Excel import
 * template. The Excel import reads the first worksheet and checks its header row against
 * ImportExcelColumnParameters.columnLookup, the same lookup that supplies the template's headers.
 * It then builds one project node from the first row with an empty Parent ID. The MPP, XER and
 * SQLite imports look up the home node through FindNodeByNodeId and insert a top-level folder when
 * none is found. They then add a navigation node and a matching ProjectsItem child for each chosen
 * entry, so the visible tree and the saved model grow together. File node IDs pass through the
 * shared UniqueNodeId and UniqueRefId fields, which are cleared before each lookup; a new GUID is
 * used for any that stay empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using LogicNP.FileView.WPF;
using Microsoft.Win32;
using Microsoft.Practices.Unity;
using RenneBex.Business;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Views;
using RenneBex.Services;
using Infragistics.Documents.Excel;

namespace RenneBex.Modules.Projects.Menus
{
    public partial class ProjectsGroupViewModel : ProjectsViewModelBase
    {
        /// <summary>
        /// Builds a two-sheet workbook in memory and hands it to SaveExcel. The Template sheet gets
        /// one header per columnLookup key, the keys AddExcelFiles later checks headers against.
        /// The Example sheet gets sample rows and a picture. Any failure is logged and nothing is
        /// saved, including a missing sample text or image file beside the assembly.
        /// </summary>
        private void DownloadExcelTemplate()
        {
            try
            {
                var templateWorkbook = new Workbook();
                var sheetOne = templateWorkbook.Worksheets.Add("Template");
                var sheetTwo = templateWorkbook.Worksheets.Add("Example");
                // The format is set to Excel 2007 so the saved stream matches the .xlsx filter
                // that SaveExcel offers.
                templateWorkbook.SetCurrentFormat(WorkbookFormat.Excel2007);
                FillExampleSheet(sheetTwo);
                // Both sample resources are found through the running assembly's folder rather
                // than the current directory.
                string gridpath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ExcelTemplate\\ExcelGantt.png");
                System.Drawing.Image gridImage = System.Drawing.Image.FromFile(gridpath);
                // Indexes are zero-based, so Rows[1].Cells[7] anchors the picture at cell H2, and
                // Rows[20].Cells[12] below makes its far corner cell M21.
                Rect bounds = sheetTwo.Rows[1].Cells[7].GetBoundsInTwips();
                WorksheetImage img = new WorksheetImage(gridImage);
                img.TopLeftCornerCell = sheetTwo.Rows[1].Cells[7];
                img.TopLeftCornerPosition = new System.Windows.Point(50, 50);
                // SetBoundsInTwips places the image from the H2 bounds; the bottom-right anchor is
                // assigned afterwards, so those later lines decide where the picture ends.
                img.SetBoundsInTwips(sheetTwo, bounds, true);
                img.BottomRightCornerCell = sheetTwo.Rows[20].Cells[12];
                img.BottomRightCornerPosition = new System.Windows.Point(100, 100);
                sheetTwo.Shapes.Add(img);
                // Despite its name, rowCount is the column index: each key becomes one header cell
                // in the first row, left to right in enumeration order, e.g. three keys fill A1,
                // B1 and C1.
                int rowCount = 0;
                foreach (string key in ImportExcelColumnParameters.columnLookup.Keys)
                {
                    sheetOne.Rows[0].SetCellValue(rowCount++, key);
                }
                sheetOne.Rows[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                sheetOne.DefaultColumnWidth = 6000;
                SaveExcel(templateWorkbook);
            }
            catch (Exception e)
            {
                // Failures here are only logged, so the user gets no dialog when the template
                // can't be built.
                _logger.Log(e.ToString(), Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
            }
        }

        /// <summary>
        /// Copies a tab-separated text file into the sheet starting at A1. Each line becomes a row
        /// and each field a column. An empty file leaves the sheet blank, and every value is stored
        /// as a string, numbers and dates included.
        /// </summary>
        private void FillExampleSheet(Worksheet sheetTwo)
        {
            string filepath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ExcelTemplate\\ExcelExample.txt");
            FileInfo fileInfo = new FileInfo(filepath);
            // ReadAllLines throws if the file is missing; the exception reaches
            // DownloadExcelTemplate's catch, which logs it and skips saving.
            string[] lines = System.IO.File.ReadAllLines(filepath);
            int y = 0;
            int x = 0;
            foreach (string line in lines)
            {
                // Consecutive tabs give empty fields that still advance x, so columns stay
                // aligned, e.g. "A", "", "C" from two tabs fill columns 0, 1 and 2.
                string[] fields = line.Split('\t');
                foreach (string field in fields)
                {
                    SetCellValue(sheetTwo.Rows[y].Cells[x], field);
                    x++;
                }
                // The first line is treated as the header: it is bolded, and the sheet's default
                // column width is set here once.
                if (y == 0)
                {
                    sheetTwo.Rows[y].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                    sheetTwo.DefaultColumnWidth = 5000;
                }
                y++;
                // x resets so each line starts again in column A.
                x = 0;
            }
        }

        /// <summary>
        /// Stores the raw string with no conversion, so the cell holds text even when the field
        /// looks like a number or date.
        /// </summary>
        private void SetCellValue(WorksheetCell worksheetCell, string field)
        {
            worksheetCell.Value = field;
        }

        /// <summary>
        /// Asks for a target .xlsx path, defaulting to Excel_Template, and writes the workbook
        /// there. ShowDialog returns a nullable bool, so only an explicit confirmation (true)
        /// saves; cancel (false or null) does nothing. Errors while opening or writing are shown in
        /// a message box, not logged.
        /// </summary>
        private static void SaveExcel(Workbook dataWorkbook)
        {
            var saveDialog = new SaveFileDialog
            {
                Filter = @"Excel files|*.xlsx",
                DefaultExt = "xlsx",
                FileName = @"Excel_Template"
            };
            if (saveDialog.ShowDialog() == true)
            {
                try
                {
                    Stream fileSaveStream = saveDialog.OpenFile();
                    dataWorkbook.Save(fileSaveStream);
                    fileSaveStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }



        /// <summary>
        /// Runs the Excel import and attaches the resulting node to the folder selected in the
        /// view. The node is added to the folder's navigation Items, and its DataItem is added to
        /// the folder's ProjectsItem.Children, so tree and model stay in step before
        /// ProjectService.Save. A failed import or no selected folder adds and saves nothing.
        /// </summary>
        private async void AddExcelFilesToFiles(string filepath)
        {
            NavigationItem filesItem = await AddExcelFiles(filepath);
            if (filesItem == null)
                return;
            // A null folder drops the parsed node without any message.
            var files = FindSelectedViewFolder();
            if (files != null)
            {
                files.Items.Add(filesItem);
                (files.DataItem as ProjectsItem).Children.Add(filesItem.DataItem as ProjectsItem);
                ProjectService.Save();
            }
        }

        /// <summary>
        /// Turns the first worksheet of a chosen workbook into one Excel project node. The first
        /// row must hold recognised, distinct column names, including every mandatory one. Problems
        /// are collected in three flags and reported afterwards in a fixed order, and each problem
        /// gives a null result.
        /// </summary>
        private Task<NavigationItem> AddExcelFiles(string filepath)
        {
            NavigationItem item = null;
            // fileInfo supplies the last-write time stored as LastUpdated.
            System.IO.FileInfo fileInfo = new FileInfo(filepath);
            var projItem = new ProjectsItem();
            // The sheet is read synchronously and the finished item is wrapped with
            // Task.FromResult, so awaiting this method never yields. A missing, locked or
            // unreadable file is reported and gives no item.
            Workbook importWorkbook;
            try
            {
                importWorkbook = Workbook.Load(Path.GetFullPath(filepath));
            }
            catch (Exception ex)
            {
                MsgBox.Show("Invalid excel file", ex.Message, MessageBoxButtons.OK);
                return Task.FromResult<NavigationItem>(null);
            }
            // Only this many header cells are read: with six known columns only A1 to F1 are
            // checked, so a known column further right is never seen and can fail the mandatory
            // check.
            int colCount = ImportExcelColumnParameters.columnLookup.Values.Count();
            if (importWorkbook == null) return null;
            // Only the first worksheet is read; later sheets are ignored.
            Worksheet worksheet = importWorkbook.Worksheets[0];
            bool IsFileFormatCorrect = true;
            bool IsFileCorrect = true;
            bool IsMandadoryColumnPresent = true;
            // Maps each recognised header to its zero-based column, so data cells are found by
            // name in any column order, e.g. Start in A1 and Activity ID in B1 give Start→0,
            // Activity ID→1.
            Dictionary<string, int> columnList = new Dictionary<string, int>();
            List<string> mandatoryColumns = new List<string>();
            //Get the Mandatory columns From ExcelColumn class.
            foreach (KeyValuePair<string, ExcelColumn> temp in ImportExcelColumnParameters.columnLookup)
            {
                if (temp.Value.IsMandatory == true)
                {
                    mandatoryColumns.Add(temp.Key);
                }
            }
            foreach (WorksheetRow row in worksheet.Rows)
            {
                if (row.Index == 0)
                {
                    for (int i = 0; i < colCount; i++)
                    {
                        // Blank header cells are skipped, so gaps between columns are allowed.
                        if (row.Cells[i].Value != null)
                        {
                            var columnName = row.Cells[i].Value.ToString();
                            if (ImportExcelColumnParameters.columnLookup.ContainsKey(columnName))
                            {
                                int columnIndex = row.Cells[i].ColumnIndex;
                                // A repeated known header marks the format wrong and stops reading
                                // the header at once.
                                if (columnList.ContainsKey(columnName))
                                {
                                    IsFileFormatCorrect = false;
                                    break;
                                }
                                else
                                {
                                    columnList.Add(columnName, columnIndex);
                                }
                            }
                            else
                            {
                                // An unknown header also marks the format wrong, but the loop
                                // keeps examining the remaining cells.
                                IsFileFormatCorrect = false;
                            }
                        }
                    }
                    //Check the Mandatory column, All Mandatory columns contained in the mandatoryColumns should be present in the columnList
                    foreach (string colName in mandatoryColumns)
                    {
                        if (!columnList.ContainsKey(colName))
                        {
                            IsMandadoryColumnPresent = false;
                            break;
                        }
                    }
                    // Either failure ends the whole row loop, so no data row is read from a sheet
                    // with a bad header.
                    if (!IsMandadoryColumnPresent)
                    {
                        break;
                    }
                    if (!IsFileFormatCorrect)
                    {
                        break;
                    }

                }
                else
                {
                    try
                    {

                        // Rows with a Parent ID are skipped; the first row whose Parent ID is
                        // empty becomes the project. If no Parent ID column was recognised, this
                        // lookup throws and the catch marks the data as incorrect.
                        var check = row.Cells[columnList["Parent ID"]].Value;
                        if (check == null || String.IsNullOrEmpty(check.ToString()))
                        {

                            // A null Activity ID or Activity Name makes ToString throw, which the
                            // catch turns into the data-error message; only the name is trimmed.
                            projItem.Project_ID = row.Cells[columnList["Activity ID"]].Value.ToString();
                            projItem.Project_Name = row.Cells[columnList["Activity Name"]].Value.ToString().Trim();
                            var startValue = row.Cells[columnList["Start"]].Value;
                            double startOADate;
                            // A value that parses as a double is taken as an OLE Automation serial
                            // date, e.g. 2.5 is two and a half days after that base date. Anything
                            // else, such as a DateTime or date text, goes through
                            // Convert.ToDateTime, whose failures land in the catch.
                            if (Double.TryParse(startValue.ToString(), out startOADate))
                            {
                                projItem.Planned_Start_Date = DateTime.FromOADate(startOADate);
                            }
                            else
                            {
                                projItem.Planned_Start_Date = Convert.ToDateTime(row.Cells[columnList["Start"]].Value);
                            }
                            // Finish uses the same two-way conversion as Start.
                            var finishValue = row.Cells[columnList["Finish"]].Value;
                            double finishOADate;
                            if (Double.TryParse(finishValue.ToString(), out finishOADate))
                            {
                                projItem.Scheduled_Finish_Date = DateTime.FromOADate(finishOADate);
                            }
                            else
                            {
                                projItem.Scheduled_Finish_Date = Convert.ToDateTime(row.Cells[columnList["Finish"]].Value);
                            }

                            projItem.ProjectType = ProjectTypes.Excel;
                            // Both IDs are new GUIDs on every import, so importing the same
                            // workbook twice gives two nodes with different IDs.
                            projItem.UniqueNodeId = Guid.NewGuid().ToString();
                            projItem.UniqueReferenceId = Guid.NewGuid().ToString();
                            projItem.Caption = Path.GetFileName(filepath);
                            projItem.Path = Path.GetFullPath(filepath);
                            projItem.StatusType = StatusTypes.Current;
                            projItem.NodeType = NodeTypes.Files_File;
                            // A MinValue write time is stored as null rather than as a sentinel
                            // date.
                            projItem.LastUpdated = System.DateTime.MinValue == fileInfo.LastWriteTime ? (DateTime?)null : fileInfo.LastWriteTime;
                            // Only one project is taken per file; this break ends the scan after
                            // the first row without a Parent ID.
                            break;

                        }
                    }

                    catch (Exception)
                    {
                        // Any exception reading the chosen row, such as a missing column key, a
                        // null cell or an unconvertible date, marks the data incorrect and stops
                        // the scan.
                        IsFileCorrect = false;
                        break;
                    }
                }
            }
            // The checks run in priority order, so a sheet with both a missing mandatory column
            // and an unknown header reports only the missing column.
            if (!IsMandadoryColumnPresent)
            {
                MsgBox.Show("Invalid excel file", "Please make sure that you have included all mandatory columns.", MessageBoxButtons.OK);
            }
            else if (!IsFileFormatCorrect)
            {
                MsgBox.Show("Invalid excel file", "Please make sure that you have given column name same as that of excel downloaded template.", MessageBoxButtons.OK);
            }
            else if (!IsFileCorrect)
            {
                MsgBox.Show("Invalid excel file", "Please check excel data and try again to import.", MessageBoxButtons.OK);
            }
            else if (worksheet.Rows.Count() > 1)
            {
                item = new NavigationItem
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = projItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(projItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = projItem,
                    ToolTip = projItem.Path
                };
            }
            else
            {
                MsgBox.Show("Empty excel file", "Please import excel file with some data", MessageBoxButtons.OK);
            }
            return Task.FromResult(item);
        }

        /// <summary>
        /// Imports chosen project files and folders under the home node. A folder node built from
        /// fsItems[0] is used only when no home node is found. In that case it gets a data item
        /// from GetProjItem and is inserted at the top of Items. AddMPPFiles then attaches every
        /// entry, and ProjectService.Save runs whether or not anything was added. An empty list
        /// throws at fsItems[0].
        /// </summary>
        public async void AddMPPFilesToFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems)
        {
            NavigationItem filesItem = CreateMPPFolderItem(fsItems[0]);
            ProjectsItem filesItemProjectsItem = filesItem.DataItem as ProjectsItem;

            NavigationItem srcItem = null;
            int srcItemIndex;
            //find source folder
            string from = HomeNavigationItemId;
            // srcItem comes back through an out parameter; its ProjectsItem becomes the data
            // parent that AddMPPFiles appends children to.
            NavigationItem files = FindNodeByNodeId(Items, from, out srcItem, out srcItemIndex);
            ProjectsItem srcProjectItem = srcItem.DataItem as ProjectsItem;
            
            if (files == null)
            {
                // no folder exists in the Project node
                if (filesItem == null)
                    filesItem = await AddFilesFolder();    // add a default Files folder
                if (filesItem != null)
                {
                    ProjectsItem prjDataItem = GetProjItem(srcProjectItem);
                    filesItem.DataItem = prjDataItem;
                    Items.Insert(0, filesItem);  // add "Files" folder in the first place
                    files = filesItem;
                }
            }

            if (files != null)
            {
                AddMPPFiles(fsItems, files, srcProjectItem);
            }

            ProjectService.Save();
        }

        /// <summary>
        /// Appends every navigation child of filesItem to files.Items, and every ProjectsItem child
        /// of filesItemProjectsItem to srcProjectItem.Children, in order, so both hierarchies
        /// receive the same entries.
        /// </summary>
        private static void UpdateProjectNavigationItem(NavigationItem filesItem, ProjectsItem filesItemProjectsItem, NavigationItem files, ProjectsItem srcProjectItem)
        {
            // attach the "Files" item and update the "Project" node
            foreach (NavigationItem childNavItem in filesItem.Items)
            {
                files.Items.Add(childNavItem);
            }

            foreach (ProjectsItem childItem in filesItemProjectsItem.Children)
            {
                // add project / folder items in the tree
                srcProjectItem.Children.Add(childItem);
            }
        }

        /// <summary>
        /// Attaches each entry twice: its navigation node goes into files.Items and its
        /// ProjectsItem into projItem.Children, keeping tree and model parallel. Folders are
        /// expanded by CreateMPPFolderItem, and files are parsed by _projectReader. A file the
        /// reader returns null for is skipped without a message, and the loop continues.
        /// </summary>
        private void AddMPPFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems, NavigationItem files, ProjectsItem projItem)
        {
            if (files != null)
            {
                foreach (ProjectConfigurationViewModel.FileSystemItem item in fsItems)
                {
                    if (item.Type == ProjectConfigurationViewModel.FileSystemItemType.Folder)
                    {
                        var folderItem = CreateMPPFolderItem(item);
                        projItem.Children.Add(folderItem.DataItem as ProjectsItem);
                        files.Items.Add(folderItem);
                    }
                    else
                    {
                        ProjectsItem parsedProjItem = null;
                        FileInfo finfo = new FileInfo(item.Path);
                        // Identifiers are set for a new path before CreateMPPFileItem calls
                        // GetUniqueIdentifiers for it.
                        if (!this.UniqueIdCollection.ContainsKey(item.Path))
                        {
                            SetUniqueIdentifiers(item.Path);
                        }
                       
                        // This is a case-insensitive substring test: 'Plan.XER' goes to the XER
                        // reader, while .mpp, .xml and every other extension go to the MPP reader.
                        if (finfo.Extension.ToLower().Contains(".xer"))
                        {
                            parsedProjItem = _projectReader.GetXerProjectDataToProjectItem(finfo.FullName);
                        }
                        else
                        {
                            parsedProjItem = _projectReader.GetMPPProjectDataToProjectItem(finfo.FullName);
                        }
                        if (parsedProjItem != null)
                        {
                            parsedProjItem.LastUpdated = System.DateTime.MinValue == finfo.LastWriteTime ? (DateTime?)null : finfo.LastWriteTime;
                            var fileItem = CreateMPPFileItem(item, parsedProjItem);
                            projItem.Children.Add(fileItem.DataItem as ProjectsItem);
                            files.Items.Add(fileItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same flow as AddMPPFilesToFiles, but the prebuilt folder comes from
        /// CreateXERFolderItem and entries are attached by AddXERFiles.
        /// </summary>
        private async void AddXERFilesToFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems)
        {
            NavigationItem filesItem = CreateXERFolderItem(fsItems[0]);
            ProjectsItem filesItemProjectsItem = filesItem.DataItem as ProjectsItem;
            NavigationItem srcItem;
            int srcItemIndex;
            //find source folder
            string from = HomeNavigationItemId;
            NavigationItem files = FindNodeByNodeId(Items, from, out srcItem, out srcItemIndex);
            ProjectsItem srcProjectItem = srcItem.DataItem as ProjectsItem;
          
            if (files == null)
            {
                // no folder exists in the Project node
                if (filesItem == null)
                    filesItem = await AddFilesFolder();    // add a default Files folder
                if (filesItem != null)
                {
                    ProjectsItem prjDataItem = GetProjItem(srcProjectItem);
                    filesItem.DataItem = prjDataItem;
                    Items.Insert(0, filesItem);  // add "Files" folder in the first place
                    files = filesItem;
                }
            }

            if (files != null)
            {
                AddXERFiles(fsItems, files, srcProjectItem);
            }

            ProjectService.Save();
        }

        /// <summary>
        /// Attaches entries like AddMPPFiles, but every chosen file goes to the XER reader whatever
        /// its extension. The loop sits in one try: an exception is logged at info level and the
        /// remaining entries are abandoned, while entries already added stay in both collections.
        /// </summary>
        private void AddXERFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems, NavigationItem files, ProjectsItem projItem)
        {
            try
            {
                if (files != null)
                {
                    foreach (ProjectConfigurationViewModel.FileSystemItem item in fsItems)
                    {
                        if (item.Type == ProjectConfigurationViewModel.FileSystemItemType.Folder)
                        {
                            // Folder
                            var folderItem = CreateXERFolderItem(item);
                            projItem.Children.Add(folderItem.DataItem as ProjectsItem);
                            files.Items.Add(folderItem);
                        }
                        else
                        {
                            // XER file
                            NavigationItem fileItem;
                            FileInfo finfo = new FileInfo(item.Path);
                            if (!this.UniqueIdCollection.ContainsKey(item.Path))
                            {
                                SetUniqueIdentifiers(item.Path);
                            }
                            ProjectsItem parsedProjItem = _projectReader.GetXerProjectDataToProjectItem(finfo.FullName);
                            if (parsedProjItem != null)
                            {
                                parsedProjItem.LastUpdated = System.DateTime.MinValue == finfo.LastWriteTime ? (DateTime?)null : finfo.LastWriteTime;
                                fileItem = CreateXERFileItem(item, parsedProjItem);
                                projItem.Children.Add(fileItem.DataItem as ProjectsItem);
                                files.Items.Add(fileItem);
                            }
                        
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Log(e.ToString(), Prism.Logging.Category.Info, Prism.Logging.Priority.Medium);
            }
           
        }   

        #region XER File Parsing
        /// <summary>
        /// Completes a parsed ProjectsItem as an XER file node for ProjectsView. The shared
        /// UniqueNodeId and UniqueRefId fields are cleared, then GetUniqueIdentifiers is called for
        /// the path. Whatever the fields then hold is copied to the item, with a new GUID for each
        /// one still empty. The node type is File when a portfolio node is selected and Files_File
        /// otherwise, and NodeId is always new.
        /// </summary>
        private NavigationItem CreateXERFileItem(ProjectConfigurationViewModel.FileSystemItem item, ProjectsItem projItem )
        {
            UniqueNodeId = UniqueRefId = string.Empty;
            GetUniqueIdentifiers(item.Path);
        
            NavigationItem fileItem = null;
            ProjectTypes projType = ProjectTypes.None;
            FileInfo finfo = new FileInfo(item.Path);
            NodeTypes nodeType = NodeTypes.Files_File;
            if (_selectedPortfolioNodeID != null)
            {
                nodeType = NodeTypes.File;
            }

            projType = ProjectTypes.XER;
            projItem.NodeType = nodeType;
            projItem.ProjectType = projType;
            projItem.Path = item.Path;
            projItem.StatusType = StatusTypes.Current;
            projItem.Caption = item.Name;
            projItem.NodeId = Guid.NewGuid().ToString();
            projItem.UniqueNodeId = string.IsNullOrEmpty(UniqueNodeId) ? Guid.NewGuid().ToString() : UniqueNodeId;
            projItem.UniqueReferenceId = string.IsNullOrEmpty(UniqueRefId) ? Guid.NewGuid().ToString() : UniqueRefId;
            fileItem = new NavigationItem
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = projItem.Caption,
                ExpandedImagePath = GetExpandedIconImagePath(projItem),
                CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = projItem,
                ToolTip = projItem.Path
            };
            return fileItem;
        }

        /// <summary>
        /// Builds a folder node for a directory, with one child per .xer file directly inside it;
        /// subfolders are not searched. Node types are Folder and File when a portfolio node is
        /// selected, and Files_Folder and Files_File otherwise. Exceptions are logged, and the
        /// partly built node is returned; it is null only if the failure came before the folder
        /// node was created.
        /// </summary>
        private NavigationItem CreateXERFolderItem(ProjectConfigurationViewModel.FileSystemItem item)
        {
            NavigationItem folderItem = null;
            try
            {
                NodeTypes nodeType = NodeTypes.Files_Folder;
                NodeTypes navType = NodeTypes.Files_File;
                if (_selectedPortfolioNodeID != null)
                {
                    nodeType = NodeTypes.Folder;
                    navType = NodeTypes.File;
                }

                var projItem = new ProjectsItem
                {
                    Caption = item.Name,
                    NodeType = nodeType,
                    ProjectType = ProjectTypes.None,
                    Path = item.Path,
                    StatusType = StatusTypes.Current,
                };

                projItem.UniqueNodeId = String.IsNullOrEmpty(projItem.UniqueNodeId) ?
                    Guid.NewGuid().ToString() : projItem.UniqueNodeId;
                folderItem = new NavigationItem
                {
                    NodeId = Guid.NewGuid().ToString(),
                    Caption = projItem.Caption,
                    ExpandedImagePath = GetExpandedIconImagePath(projItem),
                    CollapsedImagePath = GetCollapsedIconImagePath(projItem),
                    CanNavigate = true,
                    NavigationPath = "ProjectsView",
                    DataItem = projItem,
                    ToolTip = projItem.Path
                };

                DirectoryInfo di = new DirectoryInfo(item.Path);
                NavigationItem fileItem = null;
                ProjectsItem projFileItem = null;
                // If item.Path is not a directory, enumeration throws, the catch logs it, and the
                // folder node comes back with no children.
                foreach (FileInfo file in di.EnumerateFiles("*.*", SearchOption.TopDirectoryOnly))
                {
                    // Clearing the shared fields per file stops the previous file's IDs from
                    // carrying over when a lookup leaves them empty.
                    UniqueNodeId = UniqueRefId = string.Empty;
                    // The lowercased extension must equal .xer exactly: 'a.XER' is taken and
                    // 'a.xer.bak' is not; files the reader returns null for are left out.
                    if (file.Extension.ToLower().Equals(".xer"))
                    {
                        if (!this.UniqueIdCollection.ContainsKey(file.FullName))
                        {
                            SetUniqueIdentifiers(file.FullName);
                        }
                        else
                        {
                            GetUniqueIdentifiers(file.FullName);
                        }
                        projFileItem = _projectReader.GetXerProjectDataToProjectItem(file.FullName);
                        if (projFileItem != null)
                        {
                            projFileItem.NodeType = navType;
                            projFileItem.ProjectType = ProjectTypes.XER;
                            projFileItem.Path = file.FullName;
                            projFileItem.StatusType = StatusTypes.Current;
                            projFileItem.LastUpdated = System.DateTime.MinValue == file.LastWriteTime ? (DateTime?)null : file.LastWriteTime;
                            projFileItem.Caption = file.Name;
                            projItem.Children.Add(projFileItem);
                            // A GUID is used only where the shared field is still empty, e.g. a
                            // filled UniqueNodeId is kept while an empty UniqueRefId gets a new
                            // value.
                            projFileItem.UniqueNodeId = String.IsNullOrEmpty(UniqueNodeId) ?
                           Guid.NewGuid().ToString() : UniqueNodeId;
                            projFileItem.UniqueReferenceId = String.IsNullOrEmpty(UniqueRefId) ?
                                Guid.NewGuid().ToString() : UniqueRefId;
                            fileItem = new NavigationItem
                            {
                                NodeId = Guid.NewGuid().ToString(),
                                Caption = projFileItem.Caption,
                                ExpandedImagePath = GetExpandedIconImagePath(projFileItem),
                                CollapsedImagePath = GetCollapsedIconImagePath(projFileItem),
                                CanNavigate = true,
                                NavigationPath = "ProjectsView",
                                DataItem = projFileItem,
                                ToolTip = projItem.Path
                            };
                            folderItem.Items.Add(fileItem);
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Prism.Logging.Category.Info, Prism.Logging.Priority.Medium);
            }
           
            return folderItem;
        }
        #endregion
        #region SQLiteFile Parsing
        /// <summary>
        /// Follows the MPP import flow, except the prebuilt folder comes from CreateXERFolderItem
        /// and a newly inserted folder keeps its own data item. Children go under srcItem's
        /// ProjectsItem through AddSQliteFiles, and ProjectService.Save runs whether or not
        /// anything was attached.
        /// </summary>
        public async void AddSQLiteFilesToFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems)
        {
            NavigationItem filesItem = CreateXERFolderItem(fsItems[0]);
            ProjectsItem filesItemProjectsItem = filesItem.DataItem as ProjectsItem;

            NavigationItem srcItem;
            int srcItemIndex;
            //find source folder
            string from = HomeNavigationItemId;
            NavigationItem files = FindNodeByNodeId(Items, from, out srcItem, out srcItemIndex);
            if (files == null)
            {
                // no folder exists in the Project node
                if (filesItem == null)
                    filesItem = await AddFilesFolder();    // add a default Files folder
                if (filesItem != null)
                {
                    Items.Insert(0, filesItem);  // add "Files" folder in the first place
                    files = filesItem;
                }
            }

            if (files != null)
            {
                AddSQliteFiles(fsItems, files, srcItem.DataItem as ProjectsItem);
            }
            ProjectService.Save();
        }

        /// <summary>
        /// Adds each entry's navigation node to files.Items and its data item to projItem.Children.
        /// A null node from either SQLite helper returns at once, so later entries are not added
        /// while earlier ones stay attached.
        /// </summary>
        private void AddSQliteFiles(List<ProjectConfigurationViewModel.FileSystemItem> fsItems, NavigationItem files, ProjectsItem projItem)
        {
            if (files != null)
            {
                foreach (ProjectConfigurationViewModel.FileSystemItem item in fsItems)
                {
                    if (item.Type == ProjectConfigurationViewModel.FileSystemItemType.Folder)
                    {
                        var folderItem = CreateSQLiteFolderItem(item);
                        if (folderItem == null)
                            return;
                        projItem.Children.Add(folderItem.DataItem as ProjectsItem);
                        files.Items.Add(folderItem);
                    }
                    else
                    {
                        FileInfo finfo = new FileInfo(item.Path);
                        if (!this.UniqueIdCollection.ContainsKey(item.Path))
                        {
                            SetUniqueIdentifiers(item.Path);
                        }
                        var sqliteFileItem = CreateSQLiteFileItem(item);
                        if (sqliteFileItem == null)
                            return;
                        projItem.Children.Add(sqliteFileItem.DataItem as ProjectsItem);
                        files.Items.Add(sqliteFileItem);
                    }
                }
            }
        }
        #endregion SQLiteFile Parsing
        /// <summary>
        /// Completes a parsed ProjectsItem as a file node, typed by its lowercased extension: .mpp
        /// or .xml give MPP, .xer gives XER, anything else None, e.g. 'Plan.XML' is MPP. XER nodes
        /// use a fixed icon resource; the rest get icons from the helper methods. Identifiers are
        /// handled as in CreateXERFileItem.
        /// </summary>
        private NavigationItem CreateMPPFileItem(ProjectConfigurationViewModel.FileSystemItem item, ProjectsItem projItem)
        {
            UniqueNodeId = UniqueRefId = string.Empty;
            GetUniqueIdentifiers(item.Path);

            bool isFileXER = false;
            NavigationItem fileItem = null;
            ProjectTypes projType = ProjectTypes.None;
            FileInfo finfo = new FileInfo(item.Path);
            NodeTypes nodeType = NodeTypes.Files_File;
            if (_selectedPortfolioNodeID != null)
            {
                nodeType = NodeTypes.File;
            }

            if (finfo.Extension.ToLower().Equals(".mpp") || finfo.Extension.ToLower().Equals(".xml"))
            {
                projType = ProjectTypes.MPP;
            }

            if (finfo.Extension.ToLower().Equals(".xer"))
            {
                isFileXER = true;
                projType = ProjectTypes.XER;
            }

            projItem.NodeType = nodeType;
            projItem.ProjectType = projType;
            projItem.Path = item.Path;
            projItem.StatusType = StatusTypes.Current;
            projItem.Caption = item.Name;
            projItem.NodeId = Guid.NewGuid().ToString();
            projItem.UniqueNodeId = string.IsNullOrEmpty(UniqueNodeId) ? Guid.NewGuid().ToString() : UniqueNodeId;
            projItem.UniqueReferenceId = string.IsNullOrEmpty(UniqueRefId) ? Guid.NewGuid().ToString() : UniqueRefId;
            fileItem = new NavigationItem
            {
                NodeId = Guid.NewGuid().ToString(),
                Caption = projItem.Caption,
                ExpandedImagePath = isFileXER ? "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png"
                : GetExpandedIconImagePath(projItem),
                CollapsedImagePath = isFileXER ? "/RenneBex.Modules.Projects;component/Images/Primavera_p6_icon_16x16.png"
                : GetCollapsedIconImagePath(projItem),
                CanNavigate = true,
                NavigationPath = "ProjectsView",
                DataItem = projItem,
                ToolTip = projItem.Path
            };
            return fileItem;
        }

    }

}
