/*
 * Checks two value rules of ProjectTask: a PercentComplete above 100 is stored as 100, and a
 * negative actual duration becomes zero on a task in no project but throws ArgumentException once
 * the task belongs to a project, leaving the stored duration at zero.
 */
using System;
using Infragistics.Controls.Schedules;
using Xunit;

namespace RenneBex.Tests.Schedules
{
    public class ProjectTaskTests
    {
        [Fact]
        public void PercentCompleteIsClampedToHundred()
        {
            var task = new ProjectTask { PercentComplete = 120 };

            Assert.Equal(100, task.PercentComplete);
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
            // Adding the task under the project's root task is what switches the setter from
            // clamping to refusing.
            project.RootTask.Tasks.Add(edited);
            Assert.Throws<ArgumentException>(() => edited.ActualDuration = negative);
            Assert.Equal(TimeSpan.Zero, edited.ActualDuration.Duration);
        }
    }
}
