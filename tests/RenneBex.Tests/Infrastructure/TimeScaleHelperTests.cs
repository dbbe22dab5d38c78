/*
 * Checks two TimeScaleHelper jobs for the printed Gantt. The first maps timescale units to
 * DateInterval sizes. The second writes year and week header texts numbered from the project's
 * start, including a project with no tasks. Each test joins several values into one string, so a
 * single Equal covers them all.
 */
using System;
using Infragistics.Controls.Schedules;
using Infragistics.Win.UltraWinGanttView;
using Infragistics.Win.UltraWinSchedule;
using RenneBex.Infrastructure.Setting;
using Xunit;
using Project = Infragistics.Win.UltraWinSchedule.Project;

namespace RenneBex.Tests.Infrastructure
{
    /// <summary>The print Gantt's timescale: the chart's bands as intervals, and their column headers.</summary>
    public class TimeScaleHelperTests
    {
        [Fact]
        public void QuarterAndHalfYearBandsGetThreeAndSixMonthColumns()
        {
            // A quarter band should come out as a 3-month interval and a half-year band as a
            // 6-month interval.
            DateInterval quarter = TimeScaleHelper.SetDateInterval(TimescaleUnit.Quarters), halfYear = TimeScaleHelper.SetDateInterval(TimescaleUnit.HalfYears);

            Assert.Equal("3 Month, 6 Month", quarter.Interval + " " + quarter.IntervalUnits + ", " + halfYear.Interval + " " + halfYear.IntervalUnits);
        }

        [Fact]
        public void HeadersOfAProjectWithNoTasksAreCountedFromItsStart()
        {
            // A filter that leaves no row prints a project without tasks.
            var project = new Project { StartDate = new DateTime(2024, 1, 1) };
            // The year band 2025 is one year after the 2024 project start, so "{start:y}" is
            // expected to give "Year 2".
            var year = new ColumnHeaderInitializingEventArgs { DateTimeRange = new DateTimeRange { StartDateTime = new DateTime(2025, 1, 1), EndDateTime = new DateTime(2025, 12, 31) } };
            // The week starting 2024-01-08 is one week after the 2024-01-01 start, so the expected
            // text is "Week 2".
            var week = new ColumnHeaderInitializingEventArgs { DateTimeRange = new DateTimeRange { StartDateTime = new DateTime(2024, 1, 8), EndDateTime = new DateTime(2024, 1, 14) } };
            // Passed by ref, so SetWeekHeaderText can change the flag for the headers that follow.
            bool firstWeek = true;

            TimeScaleHelper.SetYearHeaderText(year, new DateInterval { HeaderTextFormat = "Year {start:y}" }, project);
            TimeScaleHelper.SetWeekHeaderText(week, new DateInterval { HeaderTextFormat = "Week {start:w} " }, project, ref firstWeek);

            Assert.Equal("Year 2, Week 2", year.Text + ", " + week.Text);
        }
    }
}
