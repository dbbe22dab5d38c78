/*
 * Writes a project plan as XML into a per-instance temporary folder and reads it with
 * ProjectReaderService in two calls. GetMPPProjectDataToProjectItem gives the tree node, and
 * GetMPPActivityData fills task and extended-task lists from that node's Path. The tests check the
 * project dates, the task order and parent WBS, the links in both directions, and the resources
 * and calendars stored in each task's DataItem dictionary. A second test patches the plan text
 * with string Replace to add a constraint, a start-to-start link, an unassigned resource whose
 * name is a prefix of another, and a material resource. The last test checks that a missing file
 * yields nothing and two logged errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Controls.Schedules;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Services;
using Xunit;

namespace RenneBex.Tests.Services
{
    public class MsProjectReaderTests : IDisposable
    {
        /// <summary>
        /// A Guid in "N" format keeps each instance's folder separate, and Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "RenneBexMsp" + Guid.NewGuid().ToString("N"));

        public MsProjectReaderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A plan as MS Project saves it as XML: the project summary task, a summary task with two
        // tasks linked finish-to-start, and a work resource assigned to the second task.
        private const string Plan = @"<?xml version=""1.0""?>
<Project xmlns=""http://schemas.microsoft.com/project"">
  <Name>Bridge</Name>
  <Calendars>
    <Calendar><UID>1</UID><Name>Standard</Name><IsBaseCalendar>1</IsBaseCalendar></Calendar>
    <Calendar><UID>2</UID><Name>Crew</Name><BaseCalendarUID>1</BaseCalendarUID></Calendar>
  </Calendars>
  <Tasks>
    <Task><UID>0</UID><ID>0</ID><Name>Bridge</Name><OutlineLevel>0</OutlineLevel><Start>2024-03-04T08:00:00</Start><Finish>2024-03-08T17:00:00</Finish><Duration>PT40H0M0S</Duration></Task>
    <Task><UID>1</UID><ID>1</ID><Name>Foundations</Name><WBS>1</WBS><OutlineLevel>1</OutlineLevel><Summary>1</Summary><Start>2024-03-04T08:00:00</Start><Finish>2024-03-08T17:00:00</Finish></Task>
    <Task><UID>2</UID><ID>2</ID><Name>Dig</Name><WBS>1.1</WBS><OutlineLevel>2</OutlineLevel><Start>2024-03-04T08:00:00</Start><Finish>2024-03-05T17:00:00</Finish><Duration>PT16H0M0S</Duration><PercentComplete>100</PercentComplete><CalendarUID>1</CalendarUID></Task>
    <Task><UID>3</UID><ID>3</ID><Name>Pour</Name><WBS>1.2</WBS><OutlineLevel>2</OutlineLevel><Start>2024-03-06T08:00:00</Start><Finish>2024-03-08T17:00:00</Finish><Duration>PT24H0M0S</Duration><Critical>1</Critical>
      <PredecessorLink><PredecessorUID>2</PredecessorUID><Type>1</Type><LinkLag>0</LinkLag></PredecessorLink></Task>
  </Tasks>
  <Resources>
    <Resource><UID>1</UID><ID>1</ID><Name>Crew</Name><Type>1</Type><StandardRate>85</StandardRate><MaxUnits>1</MaxUnits><CalendarUID>2</CalendarUID></Resource>
  </Resources>
  <Assignments>
    <Assignment><UID>1</UID><TaskUID>3</TaskUID><ResourceUID>1</ResourceUID><Units>1</Units></Assignment>
  </Assignments>
</Project>";

        [Fact]
        public void MsProjectXmlGivesTheProjectAndItsTasksLinksAndResources()
        {
            string path = Path.Combine(dir, "Bridge.xml");
            File.WriteAllText(path, Plan);
            var reader = new ProjectReaderService(new RecordingLogger());

            // As the Projects module reads the file into a tree node.
            ProjectsItem item = reader.GetMPPProjectDataToProjectItem(path);
            // The ID comes from the plan's Name element and the name from the file's name.
            Assert.Equal(new[] { "Bridge", "Bridge.xml" }, new[] { item.Project_ID, item.Project_Name });
            // The expected dates equal the Start and Finish of the outline-level-0 task.
            Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), item.Planned_Start_Date);
            Assert.Equal(new DateTime(2024, 3, 8, 17, 0, 0), item.Scheduled_Finish_Date);
            item.Path = path;
            // The test sets this value itself and expects it back as ProjGUID on each task.
            item.UniqueNodeId = "node-3";

            var tasks = new List<ProjectTask>();
            var extended = new List<ExtendedProjectTask>();
            reader.GetMPPActivityData(item, tasks, extended);

            // The outline-level-0 task is not among the tasks. The rest keep the file's order.
            Assert.Equal(new[] { "Foundations", "Dig", "Pour" }, tasks.Select(t => t.TaskName));
            // "F" marks the summary task and "N" the two working tasks.
            Assert.Equal(new[] { "F", "N", "N" }, extended.Select(t => t.ProjectFlagNode));
            ProjectTask dig = tasks[1], pour = tasks[2];
            // Both tasks point at 1, the UID of Foundations.
            Assert.Equal(new[] { 1, 1 }, new[] { dig.ParentWBS, pour.ParentWBS });
            Assert.Equal("1.2", pour.WBSCode);
            Assert.Equal("node-3", pour.ProjGUID);
            Assert.Equal(new DateTime(2024, 3, 8, 17, 0, 0), pour.ActivityFinishDate);
            // Critical 1 in the file is expected as "Y".
            Assert.Equal("Y", pour.Critical);

            // Assert.Same checks that the link objects reference the task instances in the list,
            // not copies of them.
            Assert.Same(dig, Assert.Single(pour.Predecessors).From);
            Assert.Same(pour, Assert.Single(dig.Successors).To);
            Assert.Equal("Dig", pour.PredecessorList);
            // The extended list follows the same order as the task list, so extended[1] belongs to
            // Dig.
            Assert.Equal("Pour", extended[1].SuccessorList);
            var pourItems = (Dictionary<string, object>)pour.DataItem;
            var predecessor = Assert.Single((List<PredecessorSuccessorModel>)pourItems["Predecessors"]);
            // Link Type 1 is expected as "FS". Activity_ID "2" is Dig's number, which is both its
            // UID and its ID.
            Assert.Equal(new[] { "2", "Dig", "FS" }, new[] { predecessor.Activity_ID, predecessor.Activity_Name, predecessor.Relations });
            Assert.Equal("3", Assert.Single((List<PredecessorSuccessorModel>)((Dictionary<string, object>)dig.DataItem)["Successors"]).Activity_ID);

            Assert.Equal("Crew", pour.ActivityResources);
            var crew = Assert.Single((List<ResourcesModel>)pourItems["Resources"]);
            // StandardRate 85 becomes the decimal 85m. The resource's CalendarUID 2 is Crew, whose
            // BaseCalendarUID 1 is Standard, and the expected calendar is "Standard".
            Assert.Equal(new object[] { "Crew", 85m, "Standard" }, new object[] { crew.Resource_Name, crew.Standard_Rate, crew.Calendar });
        }

        [Fact]
        public void AMaterialResourceANameInsideAnotherAndAStartNoLaterThanConstraintAreRead()
        {
            // "Cre" is a resource nobody is assigned to; Concrete is a material resource, which
            // has no calendar. Cure follows Dig start-to-start, beside Pour's finish-to-start link.
            string path = Path.Combine(dir, "Bridge.xml");
            // Each marker occurs once in Plan. ConstraintType 5 is added to Dig, and Cure is
            // appended with a Type 3 link from Dig. The resources Cre and Concrete are added, and
            // Concrete is assigned to Pour.
            File.WriteAllText(path, Plan.Replace("<Name>Dig</Name>", "<Name>Dig</Name><ConstraintType>5</ConstraintType>")
                .Replace("</Tasks>", "<Task><UID>4</UID><ID>4</ID><Name>Cure</Name><WBS>1.3</WBS><OutlineLevel>2</OutlineLevel><Start>2024-03-04T08:00:00</Start><Finish>2024-03-05T17:00:00</Finish>"
                    + "<Duration>PT16H0M0S</Duration><PredecessorLink><PredecessorUID>2</PredecessorUID><Type>3</Type><LinkLag>0</LinkLag></PredecessorLink></Task></Tasks>")
                .Replace("</Resources>", "<Resource><UID>2</UID><ID>2</ID><Name>Cre</Name><Type>1</Type><CalendarUID>2</CalendarUID></Resource>"
                    + "<Resource><UID>3</UID><ID>3</ID><Name>Concrete</Name><Type>0</Type></Resource></Resources>")
                .Replace("</Assignments>", "<Assignment><UID>2</UID><TaskUID>3</TaskUID><ResourceUID>3</ResourceUID><Units>1</Units></Assignment></Assignments>"));
            var reader = new ProjectReaderService(new RecordingLogger());
            ProjectsItem item = reader.GetMPPProjectDataToProjectItem(path);
            item.Path = path;
            item.UniqueNodeId = "node-3";

            var tasks = new List<ProjectTask>();
            reader.GetMPPActivityData(item, tasks, new List<ExtendedProjectTask>());

            Assert.Equal(new[] { "Foundations", "Dig", "Pour", "Cure" }, tasks.Select(t => t.TaskName));
            // ConstraintType 5 is expected as "Start No Later Than".
            Assert.Equal("Start No Later Than", tasks[1].PrimaryConstraint_Type);
            var pourPredecessor = Assert.Single((List<PredecessorSuccessorModel>)((Dictionary<string, object>)tasks[2].DataItem)["Predecessors"]);
            // Cure's start-to-start link from Dig must not appear in Pour's predecessors, which
            // keep only the FS link.
            Assert.Equal("Dig FS", pourPredecessor.Activity_Name + " " + pourPredecessor.Relations);
            var resources = (List<ResourcesModel>)((Dictionary<string, object>)tasks[2].DataItem)["Resources"];
            // Pour's resources are Crew and Concrete. Cre, whose name lies inside "Crew", is
            // assigned to no task and must not appear.
            Assert.Equal(new[] { "Concrete", "Crew" }, resources.Select(r => r.Resource_Name).OrderBy(n => n));
            // Concrete has no CalendarUID in the file, so its Calendar stays null.
            Assert.Null(resources.Single(r => r.Resource_Name == "Concrete").Calendar);
        }

        [Fact]
        public void MissingMsProjectFileGivesNoProjectAndNoTasks()
        {
            string path = Path.Combine(dir, "gone.xml");
            var logger = new RecordingLogger();
            var reader = new ProjectReaderService(logger);

            // A missing file gives a null node rather than throwing.
            Assert.Null(reader.GetMPPProjectDataToProjectItem(path));
            var tasks = new List<ProjectTask>();
            reader.GetMPPActivityData(new ProjectsItem { Path = path }, tasks, new List<ExtendedProjectTask>());
            Assert.Empty(tasks);
            // One FileNotFoundException message is expected from each of the two calls.
            Assert.Equal(2, logger.Messages.Count(m => m.Contains(typeof(FileNotFoundException).Name)));
        }
    }
}
