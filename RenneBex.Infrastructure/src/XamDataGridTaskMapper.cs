/*
 * Converts a ProjectTask tree into a parallel tree of XamDataGridTask objects.
 * GetTasksForXamDataGrid walks the children of the given task, maps each one with
 * GetXamDataGridTaskFromProjectTask and recurses to build that node's TaskCollection, so the root
 * task passed in is not itself part of the result, only its descendants are.
 */
using Infragistics.Controls.Schedules;
using System.Collections.ObjectModel;
namespace RenneBex.Infrastructure
{
    public class XamDataGridTaskMapper
    {
        /// <summary>
        /// Copies each listed field one by one into a new object; TaskCollection is not set here,
        /// so a lone mapped task has no children until GetTasksForXamDataGrid fills them in.
        /// </summary>
        public XamDataGridTask GetXamDataGridTaskFromProjectTask(ProjectTask item)
        {
            XamDataGridTask X = new XamDataGridTask();
            X.TaskName = item.TaskName;
            X.ActualStart = item.ActualStart;
            X.ActualFinish = item.ActualFinish;
            X.Start = item.Start;
            X.Finish = item.Finish;
            X.ProjectID = item.ProjectID;
            X.TaskId = item.TaskId;
            X.WbsID = item.WbsID;
            X.WBSCode = item.WBSCode;
            X.WBSName = item.WBSName;
            X.ProjectType = item.ProjectType;
            X.ActivityStatus = item.ActivityStatus;
            X.ActivityStartDate = item.ActivityStartDate;
            X.ActivityFinishDate = item.ActivityFinishDate;
            X.ScheduledStart = item.ScheduledStart;
            X.ScheduledFinish = item.ScheduledFinish;
            X.EarlyStartDate = item.EarlyStartDate;
            X.EarlyFinishDate = item.EarlyFinishDate;
            X.LateStartDate = item.LateStartDate;
            X.LateFinishDate = item.LateFinishDate;
            X.ProjActualDuration = item.ProjActualDuration;
            X.OriginalDuration = item.OriginalDuration;
            X.ProjRemainingDuration = item.ProjRemainingDuration;
            X.AddedBy = item.AddedBy;
            X.DateAdded = item.DateAdded;
            X.DurationType = item.DurationType;
            X.PrimaryConstraint_Type = item.PrimaryConstraint_Type;
            X.PrimaryConstraint_Date = item.PrimaryConstraint_Date;
            X.PrimaryResourceName = item.PrimaryResourceName;
            X.PredecessorList = item.PredecessorList;
            X.SuccessorList = item.SuccessorList;
            X.FreeFloat = item.FreeFloat;
            X.FloatPath = item.FloatPath;
            X.ActivityCalendar = item.ActivityCalendar;
            X.Critical = item.Critical;
            X.ActivityResources = item.ActivityResources;
            X.ActualLaborUnit = item.ActualLaborUnit;
            X.ActualNonLabourUnit = item.ActualNonLabourUnit;
            X.BaselineDuration = item.BaselineDuration;
            X.BudgetLaborUnit = item.BudgetLaborUnit;
            X.BudgetNonlaborUnit = item.BudgetNonlaborUnit;
            X.AtCompletionLaborUnit = item.AtCompletionLaborUnit;
            X.AtCompletionNonlaborUnit = item.AtCompletionNonlaborUnit;
            X.RemainingLaborUnit = item.RemainingLaborUnit;
            X.RemainingNonlaborUnit = item.RemainingNonlaborUnit;
            X.BaselingLaborUnit = item.BaselingLaborUnit;
            X.BaselingNonlaborUnit = item.BaselingNonlaborUnit;
            X.ResourceID = item.ResourceID;
            X.ActivityPercentCompleteType = item.ActivityPercentCompleteType;
            X.PercentComplete = item.PercentComplete;
            X.Completion = item.Completion;
            X.BaselineStartDate = item.BaselineStartDate;
            X.BaselineFinishDate = item.BaselineFinishDate;
            X.TaskId = item.TaskId;
            X.TaskWbsId = item.TaskWbsId;
            X.UnitPercentComplete = item.UnitPercentComplete;
            X.PhysicalPercentComplete = item.PhysicalPercentComplete;
            X.SchedulePercentComplete = item.SchedulePercentComplete;
            X.ProjectFlagNode = item.ProjectFlagNode;
            X.ProjGUID = item.ProjGUID;
            X.Location = item.Location;
            X.ProjectName = item.ProjectName;

            return X;
        }

        /// <summary>
        /// Returns one mapped node per entry in projectTask.Tasks, in the same order, each with its
        /// subtree mapped by recursion, so depth of recursion equals depth of the tree. A task with
        /// no children yields an empty collection rather than null. Example: for a root with
        /// children A and B, where A has child A1, the result is [A', B'] with A'.TaskCollection
        /// holding [A1'] and B'.TaskCollection empty.
        /// </summary>
        public ObservableCollection<XamDataGridTask> GetTasksForXamDataGrid(ProjectTask projectTask)
        {
            ObservableCollection<XamDataGridTask> TaskCollection = new ObservableCollection<XamDataGridTask>();
            foreach (var item in projectTask.Tasks)
            {

                XamDataGridTask X = GetXamDataGridTaskFromProjectTask(item);
                X.TaskCollection = GetTasksForXamDataGrid(item);
                TaskCollection.Add(X);
            }
            return TaskCollection;
        }
    }
}
