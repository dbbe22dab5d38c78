/*
 * Converts one Aspose.Tasks task read from an MPP file into a new ProjectTask, writing each value
 * into both that object and the caller's ExtendedProjectTask. Dates that Aspose reports as
 * DateTime.MinValue become null, and the task-type and constraint-type enum names are replaced
 * with spaced display text. Resources, successors, predecessors and, when extended attributes
 * exist, UDF data come from helper methods and are collected into one dictionary stored as
 * DataItem. Predecessor Ids are also recorded in the caller's shared dictionary, keyed by task Id,
 * so each task Id is registered once no matter how often this runs.
 */
#region Using Directives
using Aspose.Tasks;
using Aspose.Tasks.Saving;
using RenneBex.Business.Projects;
using RenneBex.Infrastructure;
using RenneBex.Services.Resources;

using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Infragistics.Controls.Schedules;
using System.Data.Entity;
using System.Threading.Tasks;
#endregion Using Directives

namespace RenneBex.Services
{
    public partial class ProjectReaderService : IProjectReaderService
    {
        /// <summary>
        /// Method to Create Activity Item from Task of MMP.
        /// </summary>
        /// <param name="projItem">Project Items</param>
        /// <param name="asposeTask">Task of MMP</param>
        /// <param name="asposeProject">Project of MMP</param>
        /// <param name="extendedTask">task details</param>
        /// <param name="dict">Dictionary of PredSuccModelMPP</param>
        /// <returns>Prohect Task</returns>
        private ProjectTask CreateActivityItemFromTaskMPP(ProjectsItem projItem, Aspose.Tasks.Task asposeTask, Aspose.Tasks.Project asposeProject, ExtendedProjectTask extendedTask, Dictionary<string, PredSuccModelMPP> dict)
        {
            // Hold the scheduled start and finish as read, or null when the value is
            // DateTime.MinValue; start is reused later for the creation date.
            DateTime? start;
            DateTime? finish;

            if (asposeTask.Get<System.DateTime>(Tsk.Start) == System.DateTime.MinValue)
            {
                start = null;
            }
            else
                start = asposeTask.Get<System.DateTime>(Tsk.Start);

            if (asposeTask.Get<System.DateTime>(Tsk.Finish) == System.DateTime.MinValue)
            {
                finish = null;
            }
            else
                finish = asposeTask.Get<System.DateTime>(Tsk.Finish);

            ProjectTask ppTask = new ProjectTask();
            Dictionary<string, object> dataItem = new Dictionary<string, object>();
            // WbsID and TaskId both take the task's Id, while ProjectID below takes the Uid as a
            // string.
            extendedTask.WbsID = ppTask.WbsID = asposeTask.Get<System.Int32>(Tsk.Id);
            if (asposeTask.ParentTask != null)
            {
                // Top-level tasks have no ParentTask, so ParentWBS keeps its default value.
                extendedTask.ParentWBS = ppTask.ParentWBS = asposeTask.ParentTask.Get<System.Int32>(Tsk.Id);
            }

            extendedTask.ProjectFileType = ppTask.ProjectFileType = ProjectTypes.MPP.ToString();
            // Only the file name is kept, so a path ending in "Site.mpp" gives "Site".
            extendedTask.ProjectName = ppTask.ProjectName = Path.GetFileNameWithoutExtension(projItem.Path);
            extendedTask.TaskId = ppTask.TaskId = asposeTask.Get<System.Int32>(Tsk.Id);
            extendedTask.WBSCode = ppTask.WBSCode = asposeTask.Get<System.String>(Tsk.WBS);
            extendedTask.WBSName = ppTask.WBSName = asposeTask.Get<System.String>(Tsk.Name);
            extendedTask.TaskName = ppTask.TaskName = asposeTask.Get<System.String>(Tsk.Name);
            extendedTask.ProjectID = ppTask.ProjectID = Convert.ToString(asposeTask.Get<int>(Tsk.Uid));
            // ProjectType stores the milestone flag as "Y" or "N".
            extendedTask.ProjectType = ppTask.ProjectType = Convert.ToBoolean((bool)asposeTask.Get<NullableBool>(Tsk.IsMilestone)) ? "Y" : "N";

            // Start and Finish are converted with ToUniversalTime, which treats a value of
            // Unspecified kind as local time; ActivityStartDate and ActivityFinishDate below keep
            // the unconverted values.
            ppTask.Start = extendedTask.Start = start.HasValue ? start.Value.ToUniversalTime() : (DateTime?)null;
            ppTask.Finish = extendedTask.Finish = finish.HasValue ? finish.Value.ToUniversalTime() : (DateTime?)null;

            extendedTask.ActivityStartDate = ppTask.ActivityStartDate = start;
            extendedTask.ActivityFinishDate = ppTask.ActivityFinishDate = finish;
            extendedTask.OriginalDuration = ppTask.OriginalDuration = Convert.ToDouble(asposeTask.Get<Aspose.Tasks.Duration>(Tsk.Duration).ToDouble());
            // DurationType first holds the enum name, for example "FixedUnits", and the block
            // below replaces it with spaced text by string comparison against AsposeDurationType
            // names. A name that matches none of the three is left as it is.
            extendedTask.DurationType = ppTask.DurationType = Convert.ToString(asposeTask.Get<Aspose.Tasks.TaskType>(Tsk.Type));
            if (!string.IsNullOrEmpty(ppTask.DurationType))
            {
                if (ppTask.DurationType == AsposeDurationType.FixedUnits.ToString())
                {
                    extendedTask.DurationType = ppTask.DurationType = "Fixed Units";
                }
                else if (ppTask.DurationType == AsposeDurationType.FixedDuration.ToString())
                {
                    extendedTask.DurationType = ppTask.DurationType = "Fixed Duration";
                }
                else if (ppTask.DurationType == AsposeDurationType.FixedWork.ToString())
                {
                    extendedTask.DurationType = ppTask.DurationType = "Fixed Work";
                }
            }
            extendedTask.ProjRemainingDuration = ppTask.ProjRemainingDuration = Convert.ToDecimal(asposeTask.Get<Aspose.Tasks.Duration>(Tsk.RemainingDuration).ToDouble());
            // Same pattern as the duration type, so "MustStartOn" becomes "Must Start On", and a
            // name that matches no branch is kept unchanged.
            extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = asposeTask.Get<Aspose.Tasks.ConstraintType>(Tsk.ConstraintType).ToString();
            if (!string.IsNullOrEmpty(ppTask.PrimaryConstraint_Type))
            {
                if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.AsSoonAsPossible.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "As Soon As Possible";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.AsLateAsPossible.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "AsLate As Possible";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.MustFinishOn.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Must Finish On";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.MustStartOn.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Must Start On";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.FinishNoEarlierThan.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Finish No Earlier Than";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.FinishNoLaterThan.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Finish No Later Than";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.StartNoEarlierThan.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Start No Earlier Than";
                }
                else if (ppTask.PrimaryConstraint_Type == AsposePrimaryConstraintType.StartNoLaterThan.ToString())
                {
                    extendedTask.PrimaryConstraint_Type = ppTask.PrimaryConstraint_Type = "Start No Later Than";
                }
            }
            // The constraint date is stored without UTC conversion, unlike Start and Finish.
            if (asposeTask.Get<System.DateTime>(Tsk.ConstraintDate) == System.DateTime.MinValue)
            {
                extendedTask.PrimaryConstraint_Date = ppTask.PrimaryConstraint_Date = null;
            }
            else
                extendedTask.PrimaryConstraint_Date = ppTask.PrimaryConstraint_Date = asposeTask.Get<System.DateTime>(Tsk.ConstraintDate);

            extendedTask.PercentComplete = ppTask.PercentComplete = Convert.ToDecimal(asposeTask.Get<System.Int32>(Tsk.PercentComplete));
            // Any percentage below 100, including 0, gives the Late status text; 100 or more gives
            // Complete.
            if (ppTask.PercentComplete < 100)
            {
                extendedTask.ActivityStatus = ppTask.ActivityStatus = ResourceStrings.Activity_Reader_Status_Late;
            }
            else
            {
                extendedTask.ActivityStatus = ppTask.ActivityStatus = ResourceStrings.Activity_Reader_Status_Complete;
            }

            // Actual start and finish are written only to ppTask, not to extendedTask.
            if (asposeTask.Get<System.DateTime>(Tsk.ActualStart) == System.DateTime.MinValue)
            {
                ppTask.ActualStartModified = null;
            }
            else
                ppTask.ActualStartModified = asposeTask.Get<System.DateTime>(Tsk.ActualStart);

            if (asposeTask.Get<System.DateTime>(Tsk.ActualFinish) == System.DateTime.MinValue)
            {
                ppTask.ActualFinishModified = null;
            }
            else
                ppTask.ActualFinishModified = asposeTask.Get<System.DateTime>(Tsk.ActualFinish);

            extendedTask.ProjActualDuration = ppTask.ProjActualDuration = Convert.ToDecimal(asposeTask.Get<Aspose.Tasks.Duration>(Tsk.ActualDuration).ToDouble());
            // Slack is read as Int32; free slack is widened to double, while total slack is
            // assigned directly.
            extendedTask.FreeFloat = ppTask.FreeFloat = Convert.ToDouble(asposeTask.Get<System.Int32>(Tsk.FreeSlack));
            extendedTask.TotalFloat = ppTask.TotalFloat = asposeTask.Get<System.Int32>(Tsk.TotalSlack);
            // From here start holds the creation date rather than the task start; the task start
            // was already copied above.
            if (asposeTask.Get<System.DateTime>(Tsk.Created) == System.DateTime.MinValue)
            {
                start = null;
            }
            else
                start = asposeTask.Get<System.DateTime>(Tsk.Created);
            extendedTask.DateAdded = ppTask.DateAdded = start;

            // Uses the calendar's ToString text, or "None" when the task has no calendar.
            extendedTask.ActivityCalendar = ppTask.ActivityCalendar = asposeTask.Get<Aspose.Tasks.Calendar>(Tsk.Calendar) == null ? "None" : asposeTask.Get<Aspose.Tasks.Calendar>(Tsk.Calendar).ToString();
            extendedTask.Critical = ppTask.Critical = Convert.ToBoolean((bool)asposeTask.Get<NullableBool>(Tsk.IsCritical)) ? "Y" : "N";
            extendedTask.BudgetCost = ppTask.BudgetCost = asposeTask.Get<Decimal>(Tsk.Cost);
            extendedTask.ActualCost = ppTask.ActualCost = asposeTask.Get<Decimal>(Tsk.ActualCost);
            extendedTask.RemainingCost = ppTask.RemainingCost = asposeTask.Get<decimal>(Tsk.RemainingCost);
            // This Work value is overwritten by the first baseline's Work in the loop at the end,
            // if the task has a baseline.
            extendedTask.BaselingLaborUnit = ppTask.BaselingLaborUnit = Convert.ToDouble(asposeTask.Get<Aspose.Tasks.Duration>(Tsk.Work).ToDouble());
            extendedTask.ActualLaborUnit = ppTask.ActualLaborUnit = asposeTask.Get<Aspose.Tasks.Duration>(Tsk.ActualWork).ToDouble();
            extendedTask.RemainingLaborUnit = ppTask.RemainingLaborUnit = Convert.ToDouble(asposeTask.Get<Aspose.Tasks.Duration>(Tsk.RemainingWork).ToDouble());
            // Both fields are cleared before the resource lookup, which receives ppTask.
            extendedTask.ActivityResources = ppTask.ActivityResources = string.Empty;
            extendedTask.ResourceID = ppTask.ResourceID = string.Empty;
            // Notes holds the full source path, not just the file name.
            extendedTask.Notes = ppTask.Notes = projItem.Path;
            List<ResourcesModel> resourceList = GetResourcesDetailsForMpp(asposeTask, asposeProject, ppTask);
            dataItem.Add("Resources", resourceList);
            TaskCollection successors = asposeTask.Successors;
            // Successor names are joined with commas in collection order, so successors "Pour"
            // then "Cure" give "Pour,Cure"; the empty check decides whether a separator is needed.
            foreach (var item in successors)
            {
                if (string.IsNullOrEmpty(ppTask.SuccessorList))
                {
                    ppTask.SuccessorList = item.Get<String>(Tsk.Name).ToString();
                }
                else
                {
                    ppTask.SuccessorList = ppTask.SuccessorList + "," + item.Get<String>(Tsk.Name).ToString();
                }
            }
            extendedTask.SuccessorList = ppTask.SuccessorList;
            TaskCollection predecessors = asposeTask.Predecessors;
            // The model collects predecessor Ids alongside the names, so predecessors with Ids 3
            // and 7 give PredSuccList "3,7".
            PredSuccModelMPP model = new PredSuccModelMPP();
            foreach (var item in predecessors)
            {
                if (string.IsNullOrEmpty(ppTask.PredecessorList))
                {
                    ppTask.PredecessorList = item.Get<String>(Tsk.Name).ToString();
                    model.PredSuccList = item.Get<System.Int32>(Tsk.Id).ToString();
                }
                else
                {
                    ppTask.PredecessorList = ppTask.PredecessorList + "," + item.Get<String>(Tsk.Name).ToString();
                    model.PredSuccList = model.PredSuccList + "," + item.Get<System.Int32>(Tsk.Id).ToString();
                }
            }
            model.Task = ppTask;
            // The key is the task Id as a string; if that key is already present, the earlier
            // model is kept and this one is dropped.
            if (!dict.ContainsKey(asposeTask.Get<System.Int32>(Tsk.Id).ToString()))
            {
                dict.Add(asposeTask.Get<System.Int32>(Tsk.Id).ToString(), model);
            }


            extendedTask.PredecessorList = ppTask.PredecessorList;
            // The boolean tells the helper whether the collection holds successors (true) or
            // predecessors (false); the current task is passed in both calls.
            List<PredecessorSuccessorModel> SuccessorModel = this.CreateSuccessorPredecessorData(successors, asposeProject, true, asposeTask);
            dataItem.Add("Successors", SuccessorModel);

            List<PredecessorSuccessorModel> PredecessorModel = this.CreateSuccessorPredecessorData(predecessors, asposeProject, false, asposeTask);
            dataItem.Add("Predecessors", PredecessorModel);
            // The "UdfLinks" entry is added only when the task has extended attributes, so readers
            // of DataItem must allow for the key to be absent.
            if (asposeTask.ExtendedAttributes.Count > 0)
            {
                List<UDFActivityCodeModel> udfcodeList = GetUDFDetailsForMpp(asposeTask, asposeProject, ppTask);
                dataItem.Add("UdfLinks", udfcodeList);
            }

            // Both objects receive the same dictionary instance, so a change made through one is
            // seen through the other.
            extendedTask.DataItem = ppTask.DataItem = dataItem;
            // The loop breaks after its first pass, so only the first baseline's dates, duration
            // and work are copied; baseline dates equal to MinValue become null.
            List<TaskBaseline> collection = asposeTask.Baselines.ToList();
            foreach (var item in collection)
            {
                TaskBaseLine baselinedetails = new TaskBaseLine();
                extendedTask.BaselineStartDate = ppTask.BaselineStartDate = item.Start == System.DateTime.MinValue ? null : (DateTime?)(item.Start);
                extendedTask.BaselineFinishDate = ppTask.BaselineFinishDate = item.Finish == System.DateTime.MinValue ? null : (DateTime?)(item.Finish);


                extendedTask.BaselineDuration = ppTask.BaselineDuration = item.Duration.ToDouble();
                extendedTask.BaselingLaborUnit = ppTask.BaselingLaborUnit = item.Work.ToDouble();
                break;

            }
            // Returns the new task; extendedTask and dict have been updated in place.
            return ppTask;
        }
    }
}
