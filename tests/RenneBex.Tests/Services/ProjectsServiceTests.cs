/*
 * Writes each kind of setting ProjectsService keeps (tree, Gantt columns and their order, update
 * notes, configuration) and reads them back through a second instance, then checks that a damaged
 * tree file yields the default tree. AppDataFiles takes the named files in the application data
 * folder for the test and gives them back in Dispose. The AppData collection stops these tests
 * from running in parallel with other tests that use the same files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure.Setting;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Services
{
    [Collection("AppData")]
    public class ProjectsServiceTests : IDisposable
    {
        /// <summary>
        /// Same folder AppDataFiles manages, so paths here point at the files the service writes.
        /// </summary>
        private static readonly string AppData = AppDataFiles.Folder;
        private readonly AppDataFiles owned = new AppDataFiles("PortfolioManager.pm", "UDFUpdateNote.PM", "Config", "Layout");

        public void Dispose()
        {
            owned.Dispose();
        }

        [Fact]
        public void TreeColumnsUpdateNotesAndConfigAreSavedAndReadBack()
        {
            var service = new ProjectsService(new RecordingLogger());
            var tree = service.GetProjectsItems();
            // A fresh tree has the Projects and Files roots with Open under Projects, and creating
            // it writes Default_Layout.pm.
            Assert.Equal(new[] { "Projects", "Files" }, tree.Select(t => t.Caption));
            Assert.Equal("Open", Assert.Single(tree[0].Children).Caption);
            Assert.True(File.Exists(Path.Combine(AppData, "Layout", "Default_Layout.pm")));

            tree[1].Children.Add(new ProjectsItem { Caption = "Bridge.xer", Path = "/plans/Bridge.xer", ProjectType = ProjectTypes.XER, NodeType = NodeTypes.Open_File, Proj_Id = 101 });
            // Saving after adding the child is what lets the second instance find Bridge.xer under
            // Files.
            service.Save();

            // The Gantt columns are read (the defaults), changed and saved as the column dialog does.
            Assert.NotEmpty(service.GetGanttChartColumns(Types.Project));
            service.GanttChartColumns = new Dictionary<string, string> { ["ACTIVITY_ID"] = "Activity ID", ["ACTIVITY_NAME"] = "Activity Name" };
            // Each save call writes the property matching its type: Activity takes
            // GanttChartColumns, ActivityOrderIndex takes ColunmOrderIndex, so each is set just
            // before its save.
            service.SaveGanttChartColumn(Types.Activity);
            service.ColunmOrderIndex = new List<string> { "ACTIVITY_NAME", "ACTIVITY_ID" };
            service.SaveGanttChartColumn(Types.ActivityOrderIndex);

            service.UDFFileName = "Bridge.xer";
            service.UDFFilePath = "/plans/Bridge.xer";
            service.UDFFileType = ProjectTypes.XER.ToString();
            service.ActivityCodeItemList = new List<ActivityCodeItem> { new ActivityCodeItem { TaskId = 1001, ActivityCode = "Phase", ActivityType = "Civil", ActivityProjectId = 101 } };
            service.UDFXgItemList = new List<UDFXgItem> { new UDFXgItem { SelectedUDFType = "Text1", SelectedUDFActivityCode = "Phase" } };
            // The note is stored under UDFFilePath, the key read back below.
            service.SaveUpdateNote();
            service.SaveConfig(new ConfigurationModel { Domain = "127.0.0.1", Role = "User" });

            var reread = new ProjectsService(new RecordingLogger());
            // Read before GetProjectsItems, because loading the tree starts a session and resets
            // the working layout.
            Assert.Equal(new[] { "ACTIVITY_ID", "ACTIVITY_NAME" }, reread.GetGanttChartColumns(Types.Activity).Keys);
            // Called for its effect of filling ColunmOrderIndex; the returned value is not used.
            reread.GetGanttChartColumns(Types.ActivityOrderIndex);
            Assert.Equal(new[] { "ACTIVITY_NAME", "ACTIVITY_ID" }, reread.ColunmOrderIndex);
            Assert.NotEmpty(reread.GetGanttChartColumns(Types.Project)); // the other settings are kept

            // Loading the tree starts a session: the working layout goes back to the default one.
            ProjectsItem bridge = Assert.Single(reread.GetProjectsItems()[1].Children);
            // Path, type, node type and project ID all survive the save and reload.
            Assert.Equal(new object[] { "/plans/Bridge.xer", ProjectTypes.XER, NodeTypes.Open_File, 101 }, new object[] { bridge.Path, bridge.ProjectType, bridge.NodeType, bridge.Proj_Id });
            // START was not among the two saved activity columns, so its presence shows the
            // default layout was restored.
            Assert.Contains("START", reread.GetGanttChartColumns(Types.Activity).Keys);

            reread.GetUpdateNote();
            Assert.Equal("Bridge.xer", reread.UDFUpdateNoteModel.FileName);
            UDFUpdateNote note = reread.UDFUpdateNoteModel.UDFDataDictionary["/plans/Bridge.xer"];
            Assert.Equal("Civil", Assert.Single(note.ActivityCodeCollection).ActivityType);
            Assert.Equal("Text1", Assert.Single(note.UDFItemCollection).SelectedUDFType);
            Assert.Equal("127.0.0.1", reread.LoadConfig().Domain);
        }

        [Fact]
        public void UnreadableTreeFileGivesAFreshTree()
        {
            var logger = new RecordingLogger();
            var service = new ProjectsService(logger);
            Directory.CreateDirectory(AppData);
            // An unclosed XML element, so reading the tree fails.
            File.WriteAllText(Path.Combine(AppData, "PortfolioManager.pm"), "<ArrayOfProjectsItem");

            // Load reports the failure with false instead of throwing.
            Assert.False(service.Load());
            var tree = service.GetProjectsItems();
            Assert.Equal(new[] { "Projects", "Files" }, tree.Select(t => t.Caption));
            Assert.Empty(tree[1].Children);
            // The failed read is logged, giving exactly two messages for this sequence.
            Assert.Equal(2, logger.Messages.Count);
            // Config was taken aside by AppDataFiles and none was saved here, so no configuration
            // is read.
            Assert.Null(service.LoadConfig());
        }
    }
}
