/*
 * Replaces a project's task settings so that tasks, milestones, deadlines and percent complete
 * can't be dragged, and tasks can't be resized. Summary tasks may always be dragged but never
 * resized.
 */
using Infragistics.Controls.Schedules;

namespace RenneBex.Infrastructure.Setting
{
    public static class TaskSettingHelper
    {
        public static void SetTaskSetting(Project project)
        {
            ProjectTaskSettings setting = new ProjectTaskSettings();
            setting.AllowDragMilestone = false;
            setting.AllowDragPercentComplete = false;
            setting.AllowDragSummary = AllowDragSummaryTask.Always;
            setting.AllowDragTask = false;
            setting.AllowDragDeadline = false;
            setting.AllowResizeSummary = AllowDragSummaryTask.Never;
            setting.AllowResizeTask = false;
            // A fresh object replaces any earlier task settings on the project.
            project.TaskSettings = setting;
        }
    }
}
