/*
 * Turns one Aspose.Tasks task from a project file into an ActivitiesItem record, copying its
 * identifiers, names, dates, durations, constraint, slack, costs and work values. Any date equal
 * to year 1, January 1, midnight (DateTime.MinValue) is stored as null. Task type and constraint
 * type names are rewritten into spaced display text. Successor and predecessor names are joined
 * into comma-separated strings, and their detail lists come from CreateSuccessorPredecessorData.
 * The first baseline, if there is one, supplies the baseline dates and duration and replaces the
 * work value taken from the task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using Aspose.Tasks;
using ProjectsItem = RenneBex.Business.Projects.ProjectsItem;
using System.Data.SqlClient;
using RenneBex.Business;

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        /// <summary>
        /// Reads every value from asposeTask through Get calls keyed by Tsk fields and builds a new
        /// item on each call. asposeProject is not read here and is only passed on to
        /// CreateSuccessorPredecessorData.
        /// </summary>
        private ActivitiesItem CreateActivityItemFromTask(Aspose.Tasks.Task asposeTask, Project asposeProject)
        {
            ActivitiesItem activityItem = new ActivitiesItem();

            //define relationship
            activityItem.Wbs_Project_Id = asposeTask.Get<Int32>(Tsk.Id);

            //WBS, parent child relationship
            if (asposeTask.ParentTask != null)
                activityItem.Parent_WBS = asposeTask.ParentTask.Get<Int32>(Tsk.Id);

            // Task_id repeats the Id already placed in Wbs_Project_Id, while Activity_ID below is
            // built from Uid instead.
            activityItem.Task_id = asposeTask.Get<Int32>(Tsk.Id);
            activityItem.Wbs_Code = asposeTask.Get(Tsk.WBS);
            activityItem.WBS_Name = asposeTask.Get(Tsk.Name);

            // Activity_Name and WBS_Name both hold the task name.
            activityItem.Activity_Name = asposeTask.Get(Tsk.Name);
            activityItem.Activity_ID = Convert.ToString(asposeTask.Get<Int32>(Tsk.Uid));
            // The milestone flag is cast to bool and stored as "Y" or "N"; Critical below uses the
            // same pattern.
            activityItem.Activity_Type = Convert.ToBoolean((bool)asposeTask.Get<NullableBool>(Tsk.IsMilestone)) == true ? "Y" : "N";

            // A Start equal to DateTime.MinValue counts as unset and becomes null. The same test
            // guards every other date field, and each one calls Get twice.
            activityItem.Start_Date = (new DateTime(0001, 01, 01, 00, 00, 00)) == asposeTask.Get<DateTime>(Tsk.Start) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.Start);
            activityItem.Finish_date = (new DateTime(0001, 01, 01, 00, 00, 00)) == asposeTask.Get<DateTime>(Tsk.Finish) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.Finish);
            activityItem.Original_Duration = asposeTask.Get<Duration>(Tsk.Duration).ToDouble();

            // Stores the TaskType enum name as text. The checks below turn matching names into
            // spaced labels, so "FixedWork" becomes "Fixed Work". Any other name is left as the
            // raw enum text.
            activityItem.Duration_Type = Convert.ToString(asposeTask.Get<TaskType>(Tsk.Type));

            if (!string.IsNullOrEmpty(activityItem.Duration_Type))
            {
                if (activityItem.Duration_Type == AsposeDurationType.FixedUnits.ToString())
                {
                    activityItem.Duration_Type = "Fixed Units";
                }
                else if (activityItem.Duration_Type == AsposeDurationType.FixedDuration.ToString())
                {
                    activityItem.Duration_Type = "Fixed Duration";
                }
                else if (activityItem.Duration_Type == AsposeDurationType.FixedWork.ToString())
                {
                    activityItem.Duration_Type = "Fixed Work";
                }
            }
            activityItem.Remaining_Duration = asposeTask.Get<Duration>(Tsk.RemainingDuration).ToDouble();

            // Stores the ConstraintType enum name, then replaces it with a spaced label when it
            // matches an AsposePrimaryConstraintType name. Unmatched names are kept as they are.
            activityItem.Primary_Constraint_Type = Convert.ToString(asposeTask.Get<ConstraintType>(Tsk.ConstraintType));
            if (!string.IsNullOrEmpty(activityItem.Primary_Constraint_Type))
            {
                if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.AsSoonAsPossible.ToString())
                {
                    activityItem.Primary_Constraint_Type = "As Soon As Possible";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.AsLateAsPossible.ToString())
                {
                    activityItem.Primary_Constraint_Type = "AsLate As Possible";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.MustFinishOn.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Must Finish On";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.MustStartOn.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Must Start On";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.FinishNoEarlierThan.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Finish No Earlier Than";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.FinishNoLaterThan.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Finish No Later Than";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.StartNoEarlierThan.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Start No Earlier Than";
                }
                else if (activityItem.Primary_Constraint_Type == AsposePrimaryConstraintType.StartNoLaterThan.ToString())
                {
                    activityItem.Primary_Constraint_Type = "Start No Later Than";
                }
            }
            activityItem.Primary_Constraint_Date = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.ConstraintDate) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.ConstraintDate);
            activityItem.Percent_completion = asposeTask.Get<int>(Tsk.PercentComplete);

            // Status depends only on percent complete. Any value under 100, including 0 for a task
            // not yet started, is given the late status string. Only 100 or more is given the
            // complete status string.
            if (activityItem.Percent_completion < 100)
            {
                activityItem.Activity_Status = RenneBex.Services.Resources.ResourceStrings.Activity_Reader_Status_Late;
            }
            else
            {
                activityItem.Activity_Status = RenneBex.Services.Resources.ResourceStrings.Activity_Reader_Status_Complete;
            }

            activityItem.Actual_Start = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.ActualStart) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.ActualStart);
            activityItem.Actual_Finish = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.ActualFinish) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.ActualFinish);
            activityItem.Actual_Duration = asposeTask.Get<Duration>(Tsk.ActualDuration).ToDouble();
            activityItem.Early_Start = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.EarlyStart) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.EarlyStart);
            activityItem.Early_Finish = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.EarlyFinish) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.EarlyFinish);
            activityItem.Late_Start = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.LateStart) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.LateStart);
            activityItem.Late_Finish = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.LateFinish) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.LateFinish);
            activityItem.Free_Float = asposeTask.Get<int>(Tsk.FreeSlack);
            activityItem.Total_Float = asposeTask.Get<int>(Tsk.TotalSlack);
            activityItem.Added_Date = new DateTime(0001, 01, 01, 00, 00, 00) == asposeTask.Get<DateTime>(Tsk.Created) ? (DateTime?)null : asposeTask.Get<DateTime>(Tsk.Created);
            // Stores "None" when the task has no calendar, and otherwise the calendar object
            // converted with Convert.ToString.
            activityItem.Activity_Calendar = null == asposeTask.Get<Calendar>(Tsk.Calendar) ? "None" : Convert.ToString(asposeTask.Get<Calendar>(Tsk.Calendar));
            activityItem.Critical = Convert.ToBoolean((bool)asposeTask.Get<NullableBool>(Tsk.IsCritical)) == true ? "Y" : "N";
            activityItem.Budget_Cost = asposeTask.Get<decimal>(Tsk.Cost);
            activityItem.Actual_Cost = asposeTask.Get<decimal>(Tsk.ActualCost);
            activityItem.Remaining_Cost = asposeTask.Get<decimal>(Tsk.RemainingCost);
            // Takes the task's Work for now. The first baseline below overwrites it with the
            // baseline's Work when the task has any baselines.
            activityItem.Baseling_Labor_Unit = (asposeTask.Get<Duration>(Tsk.Work).ToDouble());
            activityItem.Actual_Labor_Unit = asposeTask.Get<Duration>(Tsk.ActualWork).ToDouble();
            activityItem.Remaining_Labor_Unit = asposeTask.Get<Duration>(Tsk.RemainingWork).ToDouble();
            // Resource fields are set to empty strings rather than read from the task.
            activityItem.Resource_Name = string.Empty;
            activityItem.Resource_ID = string.Empty;
            var sucessorData = asposeTask.Successors;
            // Appends each successor's name with a comma separator. For example, successors named
            // A and B give "A,B". With no successors the loop never runs and Successor_List keeps
            // its initial value.
            foreach (Aspose.Tasks.Task successor in sucessorData)
            {
                if (string.IsNullOrEmpty(activityItem.Successor_List))
                {
                    activityItem.Successor_List = successor.Get(Tsk.Name).ToString();
                }
                else
                {
                    activityItem.Successor_List = activityItem.Successor_List + "," + successor.Get(Tsk.Name).ToString();
                }
            }

            // And another loop for the predecessor

            var preDecessorData = asposeTask.Predecessors;
            // Builds the predecessor names the same way as the successor names, so with no
            // predecessors Predecessor_List also keeps its initial value.
            foreach (Aspose.Tasks.Task predecessor in preDecessorData)
            {
                if (string.IsNullOrEmpty(activityItem.Predecessor_List))
                {
                    activityItem.Predecessor_List = predecessor.Get(Tsk.Name).ToString();
                }
                else
                {
                    activityItem.Predecessor_List = activityItem.Predecessor_List + "," + predecessor.Get(Tsk.Name).ToString();
                }

            }

            // Builds the detail lists from the same successor and predecessor collections used
            // above. The flag is true for the successor direction and false for the predecessor
            // direction, and the current task is passed along with it.
            activityItem.SuccessorsDetailList = CreateSuccessorPredecessorData(sucessorData, asposeProject, true, asposeTask);
            activityItem.PredecessorsDetailList = CreateSuccessorPredecessorData(preDecessorData, asposeProject, false, asposeTask);

            // The baselines are copied to a list. The loop below reads only the first one and then
            // breaks, so a task with no baselines keeps its baseline dates and duration unset.
            var taskBaselines = asposeTask.Baselines.ToList();
            // take the values of the first task baseline
            foreach (var baseline in taskBaselines)
            {
                activityItem.Baseline_Start_Date = new DateTime(0001, 01, 01, 00, 00, 00) == baseline.Start ? (DateTime?)null : baseline.Start;
                activityItem.Baseline_Finish_Date = new DateTime(0001, 01, 01, 00, 00, 00) == baseline.Finish ? (DateTime?)null : baseline.Finish;
                activityItem.Baseline_Duration = baseline.Duration.ToDouble();
                activityItem.Baseling_Labor_Unit = baseline.Work.ToDouble();

                break;
            }

            // Returns the filled item; nothing from this method is cached or shared between calls.
            return activityItem;
        }
    }
}
