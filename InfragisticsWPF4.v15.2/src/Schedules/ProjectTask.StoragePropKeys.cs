/*
 * Declares 168 internal Int32 constants inside StorageProps, a static partial class nested in the
 * partial ProjectTask class, with the values 0 to 167, no gaps and no repeats. Each constant pairs
 * a readable property name with a small integer key. Nothing here reads or stores a value; the
 * file only fixes which number each name stands for. Because the members are const, the C#
 * compiler replaces every use with the number itself, so changing a value alters the meaning of
 * every site that is built against it.
 */
using System;


using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Class that represents a node in the <see cref="XamGantt"/> where a node can be a task, milestone, folder, other data item.
    /// </summary>
    public partial class ProjectTask : Infragistics.PropertyChangeNotifierExtended, IProjectTask

    {
        #region StorageProps
        internal static partial class StorageProps
        {
            /// <summary>
            /// DataItemId starts the sequence at 0, and each later key is one more than the key
            /// above it. The key of any entry therefore equals its position counted from here;
            /// TaskName, the 28th entry, is 27.
            /// </summary>
            internal const Int32 DataItemId = 0;
            internal const Int32 TaskIds = 1;
            internal const Int32 PredecessorIds = 2;
            internal const Int32 ResourceIds = 3;
            internal const Int32 IsActive = 4;
            internal const Int32 ActualDuration = 5;
            internal const Int32 ActualFinish = 6;
            internal const Int32 ActualStart = 7;
            internal const Int32 ConstraintDate = 8;
            internal const Int32 ConstraintType = 9;
            internal const Int32 Deadline = 10;
            internal const Int32 Duration = 11;
            internal const Int32 DurationFormat = 12;
            internal const Int32 DurationText = 13;
            internal const Int32 IsEstimated = 14;
            /// <summary>
            /// Finish (15) sits between IsEstimated (14) and FinishText (16), so key order does not
            /// follow the Start/Finish pairing; Start is 25 and StartText is 26.
            /// </summary>
            internal const Int32 Finish = 15;
            internal const Int32 FinishText = 16;
            internal const Int32 IsBarHidden = 17;
            internal const Int32 IsExpanded = 18;
            internal const Int32 IsManual = 19;
            internal const Int32 IsMarked = 20;
            internal const Int32 IsMilestone = 21;
            internal const Int32 Notes = 22;
            internal const Int32 PercentComplete = 23;
            internal const Int32 Rollup = 24;
            internal const Int32 Start = 25;
            internal const Int32 StartText = 26;
            internal const Int32 TaskName = 27;
            internal const Int32 Metadata = 28;
            /// <summary>
            /// Tasks, Predecessors and Resources (29 to 31) have keys separate from TaskIds,
            /// PredecessorIds and ResourceIds (1 to 3), so the list-of-ids names and the plain
            /// names never share a number.
            /// </summary>
            internal const Int32 Tasks = 29;
            internal const Int32 Predecessors = 30;
            internal const Int32 Resources = 31;
            /// <summary>
            /// ManualStart, ManualFinish and ManualDuration take 32 to 34, which are distinct from
            /// Start (25), Finish (15) and Duration (11).
            /// </summary>
            internal const Int32 ManualStart = 32;
            internal const Int32 ManualFinish = 33;
            internal const Int32 ManualDuration = 34;
            /// <summary>
            /// EarlyFinish (35) comes before EarlyStart (36), and LateFinish (37) before LateStart
            /// (38). This is the reverse of the start-first order used by the Date variants at 84
            /// to 87.
            /// </summary>
            internal const Int32 EarlyFinish = 35;
            internal const Int32 EarlyStart = 36;
            internal const Int32 LateFinish = 37;
            internal const Int32 LateStart = 38;
            internal const Int32 StartSlack = 39;
            internal const Int32 FinishSlack = 40;
            internal const Int32 FreeSlack = 41;
            internal const Int32 TotalSlack = 42;
            internal const Int32 RemainingDuration = 43;
            internal const Int32 ScheduledDuration = 44;
            internal const Int32 ScheduledFinish = 45;
            internal const Int32 ScheduledStart = 46;
            internal const Int32 PreviouslySetValue = 47;
            internal const Int32 CalculatedStart = 48;
            internal const Int32 CalculatedFinish = 49;
            internal const Int32 CompleteThrough = 50;
            internal const Int32 Flags_Masked = 51;
            internal const Int32 Successors = 52;
            internal const Int32 Parent = 53;
            /// <summary>
            /// BeginEditData (54) and BeginEditData_OrigStorage (55) are adjacent but separate
            /// keys.
            /// </summary>
            internal const Int32 BeginEditData = 54;
            internal const Int32 BeginEditData_OrigStorage = 55;
            /// <summary>
            /// RefId (56) and UniqueRefID (83) are different keys, as are ProjID (58), ProjectID
            /// (60) and ProjGUID (57).
            /// </summary>
            internal const Int32 RefId = 56;
            internal const Int32 ProjGUID = 57;
            internal const Int32 ProjID = 58;
            internal const Int32 WbsID = 59;
            internal const Int32 ProjectID = 60;
            internal const Int32 MustFinishBy = 61;
            internal const Int32 AddedBy = 62;
            internal const Int32 DateAdded = 63;
            internal const Int32 LastUpdated = 64;
            internal const Int32 DataDate = 65;
            internal const Int32 OriginalBudget = 66;
            internal const Int32 ParentWBS = 67;
            internal const Int32 BaselineStartDate = 68;
            internal const Int32 BaselineFinishDate = 69;
            internal const Int32 BaselineDuration = 70;
            /// <summary>
            /// TotalFloat (71) and FreeFloat (97) are keys of their own, apart from TotalSlack (42)
            /// and FreeSlack (41).
            /// </summary>
            internal const Int32 TotalFloat = 71;
            internal const Int32 ActualLaborCost = 72;
            internal const Int32 ActualLaborUnit = 73;
            internal const Int32 ActualmaterialCost = 74;
            internal const Int32 ActualNonLabourCost = 75;
            internal const Int32 ActualNonLabourUnit = 76;
            internal const Int32 ActualExpenseCost = 77;
            internal const Int32 ProjectType = 78;
            internal const Int32 Location = 79;
            internal const Int32 DefaultCalendar = 80;
            internal const Int32 ProjectLastUpdated = 81;
            internal const Int32 ProjDuration = 82;
            internal const Int32 UniqueRefID = 83;
            /// <summary>
            /// EarlyStartDate, EarlyFinishDate, LateStartDate and LateFinishDate take 84 to 87,
            /// while the similarly named EarlyStart, EarlyFinish, LateStart and LateFinish keep 36,
            /// 35, 38 and 37.
            /// </summary>
            internal const Int32 EarlyStartDate = 84;
            internal const Int32 EarlyFinishDate = 85;
            internal const Int32 LateStartDate = 86;
            internal const Int32 LateFinishDate = 87;
            internal const Int32 ActivityStartDate = 88;
            internal const Int32 ActivityFinishDate = 89;
            internal const Int32 ProjActualDuration = 90;
            internal const Int32 ProjRemainingDuration = 91;
            internal const Int32 ActivityStatus = 92;
            internal const Int32 OriginalDuration = 93;
            internal const Int32 DurationType = 94;
            /// <summary>
            /// PrimaryConstraint_Type (95) and PrimaryConstraint_Date (96) are separate from
            /// ConstraintType (9) and ConstraintDate (8).
            /// </summary>
            internal const Int32 PrimaryConstraint_Type = 95;
            internal const Int32 PrimaryConstraint_Date = 96;
            internal const Int32 FreeFloat = 97;
            internal const Int32 FloatPath = 98;
            internal const Int32 ActivityCalendar = 99;
            internal const Int32 Critical = 100;
            internal const Int32 ActivityResources = 101;
            /// <summary>
            /// The cost keys from BudgetExpenseCost (102) to RemainingCost (119) come in runs of
            /// five with the same suffix order: Expense or Work first, then Material, Equipment and
            /// the plain total. AtualWorkCost at 107 holds the Work slot of the Actual run.
            /// </summary>
            internal const Int32 BudgetExpenseCost = 102;
            internal const Int32 BudgetWorkCost = 103;
            internal const Int32 BudgetMaterialCost = 104;
            internal const Int32 BudgetEquipmentCost = 105;
            internal const Int32 BudgetCost = 106;
            internal const Int32 AtualWorkCost = 107;
            internal const Int32 ActualEquipmentCost = 108;
            internal const Int32 ActualCost = 109;
            internal const Int32 AtCompletionExpenseCost = 110;
            internal const Int32 AtCompletionWorkCost = 111;
            internal const Int32 AtCompletionMaterialCost = 112;
            internal const Int32 AtCompletionEquipmentCost = 113;
            internal const Int32 AtCompletionCost = 114;
            internal const Int32 RemainingExpenseCost = 115;
            internal const Int32 RemainingWorkCost = 116;
            internal const Int32 RemainingMaterialCost = 117;
            internal const Int32 RemainingEquipmentCost = 118;
            internal const Int32 RemainingCost = 119;
            internal const Int32 BudgetLaborUnit = 120;
            internal const Int32 BudgetNonlaborUnit = 121;
            internal const Int32 AtCompletionLaborUnit = 122;
            internal const Int32 AtCompletionNonlaborUnit = 123;
            internal const Int32 RemainingLaborUnit = 124;
            internal const Int32 RemainingNonlaborUnit = 125;
            internal const Int32 BaselingLaborUnit = 126;
            internal const Int32 BaselingNonlaborUnit = 127;
            /// <summary>
            /// ResourceID (128) differs from ResourceIds (3) only in its last letters, so mistaking
            /// one name for the other silently picks a different key.
            /// </summary>
            internal const Int32 ResourceID = 128;
            internal const Int32 ActivityPercentCompleteType = 129;
            /// <summary>
            /// TaskWbsId (130) and TaskId (131) are distinct from TaskIds (1) and WbsID (59).
            /// </summary>
            internal const Int32 TaskWbsId = 130;
            internal const Int32 TaskId = 131;
            internal const Int32 ProjectFlagNode = 132;
            internal const Int32 Completion = 133;
            internal const Int32 UnitPercentComplete = 134;
            internal const Int32 PhysicalPercentComplete = 135;
            internal const Int32 SchedulePercentComplete = 136;
            internal const Int32 PrimaryResourceName = 137;
            internal const Int32 PredecessorList = 138;
            internal const Int32 SuccessorList = 139;
            internal const Int32 WBSCode = 140;
            internal const Int32 WBSName = 141;
            /// <summary>
            /// UDF01_TYPE through UDF010_TYPE take 142 to 151, and the matching _CODE names take
            /// 152 to 161. Each _CODE key is therefore its _TYPE key plus 10; for example,
            /// UDF05_TYPE is 146 and UDF05_CODE is 156.
            /// </summary>
            internal const Int32 UDF01_TYPE = 142;
            internal const Int32 UDF02_TYPE = 143;
            internal const Int32 UDF03_TYPE = 144;
            internal const Int32 UDF04_TYPE = 145;
            internal const Int32 UDF05_TYPE = 146;
            internal const Int32 UDF06_TYPE = 147;
            internal const Int32 UDF07_TYPE = 148;
            internal const Int32 UDF08_TYPE = 149;
            internal const Int32 UDF09_TYPE = 150;
            internal const Int32 UDF010_TYPE = 151;
            internal const Int32 UDF01_CODE = 152;
            internal const Int32 UDF02_CODE = 153;
            internal const Int32 UDF03_CODE = 154;
            internal const Int32 UDF04_CODE = 155;
            internal const Int32 UDF05_CODE = 156;
            internal const Int32 UDF06_CODE = 157;
            internal const Int32 UDF07_CODE = 158;
            internal const Int32 UDF08_CODE = 159;
            internal const Int32 UDF09_CODE = 160;
            internal const Int32 UDF010_CODE = 161;
            /// <summary>
            /// UniqueTaskId (162) is separate from TaskId (131) and UniqueRefID (83).
            /// </summary>
            internal const Int32 UniqueTaskId = 162;
            internal const Int32 PredecessorTaskIdList = 163;
            internal const Int32 ProjectName = 164;
            /// <summary>
            /// ActualStartModified (165) and ActualFinishModified (166) are keys of their own,
            /// apart from ActualStart (7) and ActualFinish (6).
            /// </summary>
            internal const Int32 ActualStartModified = 165;
            internal const Int32 ActualFinishModified = 166;
            /// <summary>
            /// ProjectFileType (167) is the highest key, so the next unused number is 168. The
            /// compiler accepts two constants with the same value, so a new key given a number
            /// already listed would collide with an existing name without any error.
            /// </summary>
            internal const Int32 ProjectFileType = 167;
        }
        #endregion

    }
}
