using System;
using System.Linq;
using Infragistics.Controls.Schedules;
using Xunit;

namespace RenneBex.Tests.Schedules
{
    public class ProjectTaskTests
    {
        private static ProjectTask Activity(int taskId, string name, DateTime start, int days)
        {
            // Filled the way the services fill a task read from a schedule (DataManager.4.cs).
            return new ProjectTask
            {
                TaskId = taskId,
                TaskName = name,
                Start = start,
                Finish = start.AddDays(days),
                DataItem = taskId,
            };
        }

        [Fact]
        public void ServicesLinkActivitiesOnceAndBothEndsHoldTheLink()
        {
            var start = new DateTime(2024, 3, 4);
            var dig = Activity(1, "Dig", start, 2);
            var pour = Activity(2, "Pour", start.AddDays(2), 1);
            var cure = Activity(3, "Cure", start.AddDays(3), 5);

            // As RenneBex.Services.cs links MPP activities: successors of Dig first, then the
            // predecessors of Pour, each added only if no link to that task exists yet.
            if (dig.Successors.Where(t => t.To == pour).FirstOrDefault() == null)
                dig.Successors.Add(pour, ProjectTaskLinkType.FinishToStart);
            if (pour.Predecessors.Where(t => t.From == dig).FirstOrDefault() == null)
                pour.Predecessors.Add(dig, ProjectTaskLinkType.FinishToStart);
            cure.Predecessors.Add(pour, ProjectTaskLinkType.StartToStart, ProjectDuration.FromFormatUnits(16));

            var digToPour = Assert.Single(pour.Predecessors);
            Assert.Same(digToPour, Assert.Single(dig.Successors));
            Assert.Equal(ProjectTaskLinkType.FinishToStart, digToPour.Link);
            var pourToCure = Assert.Single(pour.Successors);
            Assert.Same(cure, pourToCure.To);
            Assert.Equal(TimeSpan.FromHours(16), pourToCure.Lag.Duration);

            pour.Predecessors.Remove(digToPour);
            Assert.Empty(dig.Successors);
            cure.Predecessors.Clear();
            Assert.Empty(pour.Successors);
        }

        [Fact]
        public void ProjectLoadBuildsTheOutlineAndNumbersTasks()
        {
            var project = new Project();
            var start = new DateTime(2024, 3, 4);
            var wbs = new ProjectTask { TaskName = "Foundations" };
            var dig = Activity(1, "Dig", start, 2);
            var pour = Activity(2, "Pour", start.AddDays(2), 1);

            project.BeginLoadData();
            project.RootTask.Tasks.Add(wbs);
            wbs.Tasks.Add(dig);
            wbs.Tasks.Add(pour);
            pour.Predecessors.Add(dig, ProjectTaskLinkType.FinishToStart);
            project.EndLoadData();

            Assert.True(wbs.IsSummary);
            Assert.False(dig.IsSummary);
            Assert.Same(wbs, pour.Parent);
            Assert.Same(project, pour.Project);
            Assert.Equal(new[] { 1, 2, 2 }, new[] { wbs.OutlineLevel, dig.OutlineLevel, pour.OutlineLevel });
            Assert.Equal(1, pour.Index);
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { project.RootTask.Id, wbs.Id, dig.Id, pour.Id });
            Assert.Equal("2", pour.PredecessorsIdText);

            // Deleting a task from the project takes its links with it, at both ends.
            Assert.True(dig.Delete());
            Assert.Null(dig.Parent);
            Assert.Empty(pour.Predecessors);
            Assert.Equal(0, pour.Index);
            Assert.Equal(2, pour.Id);
        }

        [Theory]
        [InlineData(45.5, 45.5)]
        [InlineData(120, 100)]
        [InlineData(-5, 0)]
        public void PercentCompleteIsClampedToZeroToHundred(decimal given, decimal kept)
        {
            var task = new ProjectTask { PercentComplete = given };

            Assert.Equal(kept, task.PercentComplete);
        }

        [Fact]
        public void NegativeDurationIsZeroWhileLoadingAndRefusedAfterwards()
        {
            // ProjectReaderService reads actual durations from the file into tasks without a project.
            var negative = new ProjectDuration(TimeSpan.FromHours(-3), ProjectDurationFormat.Hours, false);
            var loaded = new ProjectTask { ActualDuration = negative };
            Assert.Equal(TimeSpan.Zero, loaded.ActualDuration.Duration);

            var project = new Project();
            var edited = new ProjectTask();
            project.RootTask.Tasks.Add(edited);
            Assert.Throws<ArgumentException>(() => edited.ActualDuration = negative);
            Assert.Equal(TimeSpan.Zero, edited.ActualDuration.Duration);
        }
    }
}
