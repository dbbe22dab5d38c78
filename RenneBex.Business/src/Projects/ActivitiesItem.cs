/*
 * Holds one schedule activity's fields for display and editing, layered on ProjectsItem: dates,
 * durations, percent figures, costs, units, ids, and lists of related predecessor, successor and
 * resource rows. Every public property wraps one private field. Its setter writes the field and
 * then passes the property's own name to the inherited NotifyPropertyChanged. No property reads or
 * updates another, so totals, percentages and the text and list forms of links are only as
 * consistent as whoever fills them in. Nothing has to be set in any order, and unset values keep
 * their type defaults.
 */
using System;
using System.Collections.Generic;

namespace RenneBex.Business.Projects
{
    /// <summary>
    /// There is no constructor, so a new instance starts with null strings, null lists and null
    /// nullable dates, and with zero in every double, decimal and int field until a caller assigns
    /// them.
    /// </summary>
    public class ActivitiesItem : ProjectsItem
    {
        /// <summary>
        /// Stays null until Added_Date is assigned; nothing in this class stamps it.
        /// </summary>
        private DateTime? added_Date;
        private string wbs_Name;
        private string activity_ID;
        private string activity_Name;
        private string activity_Type;
        private string activity_Status;
        /// <summary>
        /// null stands for no date, so an activity can exist with either end of its span unknown.
        /// </summary>
        private DateTime? start_Date;
        private DateTime? finish_date;
        /// <summary>
        /// The only nullable number in the class. Every other double and decimal field reads 0 when
        /// unset, so a missing duration can be told apart from zero but a missing cost or percent
        /// cannot.
        /// </summary>
        private double? original_Duration;
        private string duration_Type;
        private string primary_Constraint_Type;
        private DateTime? primary_Constraint_Date;
        /// <summary>
        /// percent_completion and the later activity_Percent_Complete, unit_Percent_Complete,
        /// physical_Percent_Complete and schecul_Percent_Complete are separate fields. None is
        /// computed from another and none is range-checked, so values such as 150 or -5 are stored
        /// as given.
        /// </summary>
        private double percent_completion;
        private string activity_Percent_Complete_Type;
        private DateTime? early_Start;
        private DateTime? early_Finish;
        private DateTime? late_Start;
        private DateTime? late_Finish;
        private double free_Float;
        /// <summary>
        /// Held as text; nothing here parses it into a number.
        /// </summary>
        private string float_Path;
        private string activity_Calendar;
        private string critical;
        /// <summary>
        /// The budget, actual, at-completion and remaining groups each have part fields and a total
        /// field, but the total is stored, not summed: with budget_Work_Cost 100 and
        /// budget_Equipment_Cost 50, budget_Cost stays 0 until it is assigned.
        /// </summary>
        private decimal budget_Work_Cost;
        private decimal budget_Equipment_Cost;
        private decimal budget_Cost;
        private decimal actual_Work_Cost;
        private decimal actual_Equipment_Cost;
        private decimal actual_Cost;
        private decimal at_Completion_Expense_Cost;
        private decimal at_Completion_Work_Cost;
        private decimal at_Completion_Material_Cost;
        private decimal at_Completion_Equipment_Cost;
        private decimal at_Completion_Cost;
        private decimal remaining_Expense_Cost;
        private decimal remaining_Work_Cost;
        private decimal remaining_Material_Cost;
        private decimal remaining_Equipment_Cost;
        private decimal remaining_Cost;
        /// <summary>
        /// Unit figures are double while costs are decimal, so moving a value between the two kinds
        /// needs an explicit cast. A cast from double to decimal throws OverflowException for NaN,
        /// infinity or values outside decimal's range.
        /// </summary>
        private double budget_Nonlabor_Unit;
        private double at_Completion_Labor_Unit;
        private double at_Completion_Nonlabor_Unit;
        private double remaining_Labor_Unit;
        private double remaining_Nonlabor_Unit;
        private double baseling_Labor_Unit;
        private double baseling_Nonlabor_Unit;
        private double activity_Percent_Complete;
        /// <summary>
        /// Text forms of the links, held apart from predecessorsDetailList and
        /// successorsDetailList; assigning one leaves the other unchanged.
        /// </summary>
        private string predecessor_List;
        private string successor_List;
        private double unit_Percent_Complete;
        private double physical_Percent_Complete;
        private double schecul_Percent_Complete;
        /// <summary>
        /// A single resource id and name, kept separately from the resources text and
        /// resourcesDetailList; none of the three is derived from another.
        /// </summary>
        private string resource_ID;
        private string resource_Name;
        private string project_flag_node;
        /// <summary>
        /// Integer ids default to 0 when unset, so 0 cannot be told apart from an unassigned id.
        /// </summary>
        private int task_wbs_id;
        private int task_id;
        private string resources;
        /// <summary>
        /// The detail lists start null, so code that enumerates them before a setter has run meets
        /// a null reference.
        /// </summary>
        private List<PredecessorSuccessorModel> predecessorsDetailList;
        private List<PredecessorSuccessorModel> successorsDetailList;
        private List<ResourcesModel> resourcesDetailList;
        private string wbs_Code;

        /// <summary>
        /// Returns the stored list itself. Adding or removing rows in it changes this item's data
        /// without calling the setter, so no notification follows; assign a new list to have
        /// ResourcesDetailList reported.
        /// </summary>
        public List<ResourcesModel> ResourcesDetailList
        {
            get { return this.resourcesDetailList; }
            set
            {
                this.resourcesDetailList = value;
                // Runs after the field is written, so a listener that reads the property back sees
                // the new list rather than the old one.
                this.NotifyPropertyChanged("ResourcesDetailList");
            }
        }

        /// <summary>
        /// Follows the same pattern as ResourcesDetailList: the getter hands out the live list, and
        /// only whole-list assignment reaches NotifyPropertyChanged.
        /// </summary>
        public List<PredecessorSuccessorModel> PredecessorsDetailList
        {
            get { return this.predecessorsDetailList; }
            set
            {
                this.predecessorsDetailList = value;
                this.NotifyPropertyChanged("PredecessorsDetailList");
            }
        }

        /// <summary>
        /// Independent of PredecessorsDetailList even though both hold PredecessorSuccessorModel
        /// rows; nothing here stops one row object from sitting in both lists.
        /// </summary>
        public List<PredecessorSuccessorModel> SuccessorsDetailList
        {
            get { return this.successorsDetailList; }
            set
            {
                this.successorsDetailList = value;
                this.NotifyPropertyChanged("SuccessorsDetailList");
            }
        }

        /// <summary>
        /// Assigning this text does not rebuild SuccessorsDetailList, and filling that list does
        /// not update this text, so keep them in step by hand if both are shown.
        /// </summary>
        public string Successor_List
        {
            get { return this.successor_List; }
            set
            {
                this.successor_List = value;
                this.NotifyPropertyChanged("Successor_List");
            }
        }

        /// <summary>
        /// Mirrors Successor_List for predecessors, with the same lack of linkage to
        /// PredecessorsDetailList.
        /// </summary>
        public string Predecessor_List
        {
            get { return this.predecessor_List; }
            set
            {
                this.predecessor_List = value;
                this.NotifyPropertyChanged("Predecessor_List");
            }
        }

        /// <summary>
        /// Free text with no parsing; an empty string and null are stored as they come and remain
        /// different values.
        /// </summary>
        public string Resources
        {
            get { return this.resources; }
            set
            {
                this.resources = value;
                this.NotifyPropertyChanged("Resources");
            }
        }

        /// <summary>
        /// Task_id and Task_wbs_id are plain ints with no link to the string Activity_ID or
        /// Wbs_Code, so a caller matching rows must pick which key to use.
        /// </summary>
        public int Task_id
        {
            get { return this.task_id; }
            set
            {
                this.task_id = value;
                // Every setter notifies even when the new value equals the old one, so assigning 5
                // over 5 still produces a Task_id notification.
                this.NotifyPropertyChanged("Task_id");
            }
        }

        /// <summary>
        /// Stored text only; it is not checked against WBS_Name or Task_wbs_id.
        /// </summary>
        public string Wbs_Code
        {
            get { return this.wbs_Code; }
            set
            {
                this.wbs_Code = value;
                this.NotifyPropertyChanged("Wbs_Code");
            }
        }

        public int Task_wbs_id
        {
            get { return this.task_wbs_id; }
            set
            {
                this.task_wbs_id = value;
                this.NotifyPropertyChanged("Task_wbs_id");
            }
        }

        /// <summary>
        /// Added Date
        /// </summary>
        public DateTime? Added_Date
        {
            get { return this.added_Date; }
            set
            {
                this.added_Date = value;
                this.NotifyPropertyChanged("Added_Date");
            }
        }

        /// <summary>
        /// Held as a string, not a flag type, so any text, including null, is accepted.
        /// </summary>
        public string Project_flag_node
        {
            get { return this.project_flag_node; }
            set
            {
                this.project_flag_node = value;
                this.NotifyPropertyChanged("Project_flag_node");
            }
        }
        /// <summary>
        /// WBS Name
        /// </summary>
        public string WBS_Name
        {
            // The notified literal must stay equal to the property name WBS_Name, not to the field
            // name wbs_Name.
            get { return this.wbs_Name; }
            set
            {
                this.wbs_Name = value;
                this.NotifyPropertyChanged("WBS_Name");
            }
        }

        /// <summary>
        /// Activity ID
        /// </summary>
        public string Activity_ID
        {
            get { return this.activity_ID; }
            set
            {
                this.activity_ID = value;
                this.NotifyPropertyChanged("Activity_ID");
            }
        }


        /// <summary>
        /// Activity Name
        /// </summary>
        public string Activity_Name
        {
            // Activity_Name and Activity_ID are not checked for empty text or uniqueness, so two
            // items may carry the same Activity_ID.
            get { return this.activity_Name; }
            set
            {
                this.activity_Name = value;
                this.NotifyPropertyChanged("Activity_Name");
            }
        }


        /// <summary>
        /// Activity Type
        /// </summary>
        public string Activity_Type
        {
            // Activity_Type and Activity_Status are free strings; no set of allowed values is
            // checked here.
            get { return this.activity_Type; }
            set
            {
                this.activity_Type = value;
                this.NotifyPropertyChanged("Activity_Type");
            }
        }


        /// <summary>
        /// Activity Status
        /// </summary>
        public string Activity_Status
        {
            get { return this.activity_Status; }
            set
            {
                this.activity_Status = value;
                this.NotifyPropertyChanged("Activity_Status");
            }
        }


        /// <summary>
        /// Start
        /// </summary>
        public DateTime? Start_Date
        {
            // Start_Date and Finish_date are not compared, so a finish earlier than the start is
            // stored without complaint.
            get { return this.start_Date; }
            set
            {
                this.start_Date = value;
                this.NotifyPropertyChanged("Start_Date");
            }
        }


        /// <summary>
        /// Finish
        /// </summary>
        public DateTime? Finish_date
        {
            // The notified name repeats this property's lower-case d exactly, so code that looks
            // the property up by name must spell it Finish_date.
            get { return this.finish_date; }
            set
            {
                this.finish_date = value;
                this.NotifyPropertyChanged("Finish_date");
            }
        }


        /// <summary>
        /// Original Duration
        /// </summary>
        public double? Original_Duration
        {
            // null means no duration was supplied, while 0 is a stored zero; callers that sum
            // durations must skip or default the null case.
            get { return this.original_Duration; }
            set
            {
                this.original_Duration = value;
                this.NotifyPropertyChanged("Original_Duration");
            }
        }


        /// <summary>
        /// Duration Type
        /// </summary>
        public string Duration_Type
        {
            get { return this.duration_Type; }
            set
            {
                this.duration_Type = value;
                this.NotifyPropertyChanged("Duration_Type");
            }
        }


        /// <summary>
        /// Primary Constraint Type
        /// </summary>
        public string Primary_Constraint_Type
        {
            // Constraint type and date are stored independently, so a type may be set with no
            // date, or a date with no type.
            get { return this.primary_Constraint_Type; }
            set
            {
                this.primary_Constraint_Type = value;
                this.NotifyPropertyChanged("Primary_Constraint_Type");
            }
        }


        /// <summary>
        /// Primary Constraint Date
        /// </summary>
        public DateTime? Primary_Constraint_Date
        {
            get { return this.primary_Constraint_Date; }
            set
            {
                this.primary_Constraint_Date = value;
                this.NotifyPropertyChanged("Primary_Constraint_Date");
            }
        }


        /// <summary>
        /// Percent completion
        /// </summary>
        public double Percent_completion
        {
            // Kept beside Activity_Percent_Complete and the other percent properties with no
            // ordering between them; setting one does not move the others.
            get { return this.percent_completion; }
            set
            {
                this.percent_completion = value;
                this.NotifyPropertyChanged("Percent_completion");
            }
        }


        /// <summary>
        /// Activity Percent Complete Type
        /// </summary>
        public string Activity_Percent_Complete_Type
        {
            get { return this.activity_Percent_Complete_Type; }
            set
            {
                this.activity_Percent_Complete_Type = value;
                this.NotifyPropertyChanged("Activity_Percent_Complete_Type");
            }
        }


        /// <summary>
        /// Early Start
        /// </summary>
        public DateTime? Early_Start
        {
            // Early and late start and finish are four independent nullable dates. No float is
            // derived from them, so Free_Float must be assigned separately.
            get { return this.early_Start; }
            set
            {
                this.early_Start = value;
                this.NotifyPropertyChanged("Early_Start");
            }
        }


        /// <summary>
        /// Early Finish
        /// </summary>
        public DateTime? Early_Finish
        {
            get { return this.early_Finish; }
            set
            {
                this.early_Finish = value;
                this.NotifyPropertyChanged("Early_Finish");
            }
        }


        /// <summary>
        /// Late Start
        /// </summary>
        public DateTime? Late_Start
        {
            get { return this.late_Start; }
            set
            {
                this.late_Start = value;
                this.NotifyPropertyChanged("Late_Start");
            }
        }


        /// <summary>
        /// Late Finish
        /// </summary>
        public DateTime? Late_Finish
        {
            get { return this.late_Finish; }
            set
            {
                this.late_Finish = value;
                this.NotifyPropertyChanged("Late_Finish");
            }
        }


        /// <summary>
        /// Free Float
        /// </summary>
        public double Free_Float
        {
            // A double here but a decimal in PredecessorSuccessorModel.Free_Float, so copying
            // between the two needs an explicit conversion.
            get { return this.free_Float; }
            set
            {
                this.free_Float = value;
                this.NotifyPropertyChanged("Free_Float");
            }
        }


        /// <summary>
        /// Float Path
        /// </summary>
        public string Float_Path
        {
            get { return this.float_Path; }
            set
            {
                this.float_Path = value;
                this.NotifyPropertyChanged("Float_Path");
            }
        }


        /// <summary>
        /// Activity Calendar
        /// </summary>
        public string Activity_Calendar
        {
            // Only the calendar's text is kept; no date in this class is adjusted by it.
            get { return this.activity_Calendar; }
            set
            {
                this.activity_Calendar = value;
                this.NotifyPropertyChanged("Activity_Calendar");
            }
        }


        /// <summary>
        /// Critical
        /// </summary>
        public string Critical
        {
            // A string, so any text or null is accepted; code that treats it as yes or no must
            // decide which strings count.
            get { return this.critical; }
            set
            {
                this.critical = value;
                this.NotifyPropertyChanged("Critical");
            }
        }


        /// <summary>
        /// Budget Work Cost
        /// </summary>
        public decimal Budget_Work_Cost
        {
            get { return this.budget_Work_Cost; }
            set
            {
                this.budget_Work_Cost = value;
                this.NotifyPropertyChanged("Budget_Work_Cost");
            }
        }


        /// <summary>
        /// Budget Equipment Cost
        /// </summary>
        public decimal Budget_Equipment_Cost
        {
            get { return this.budget_Equipment_Cost; }
            set
            {
                this.budget_Equipment_Cost = value;
                this.NotifyPropertyChanged("Budget_Equipment_Cost");
            }
        }


        /// <summary>
        /// Budget Cost
        /// </summary>
        public decimal Budget_Cost
        {
            get { return this.budget_Cost; }
            set
            {
                this.budget_Cost = value;
                this.NotifyPropertyChanged("Budget_Cost");
            }
        }


        /// <summary>
        /// Actual Work Cost
        /// </summary>
        public decimal Actual_Work_Cost
        {
            get { return this.actual_Work_Cost; }
            set
            {
                this.actual_Work_Cost = value;
                this.NotifyPropertyChanged("Actual_Work_Cost");
            }
        }


        /// <summary>
        /// Actual Equipment Cost
        /// </summary>
        public decimal Actual_Equipment_Cost
        {
            get { return this.actual_Equipment_Cost; }
            set
            {
                this.actual_Equipment_Cost = value;
                this.NotifyPropertyChanged("Actual_Equipment_Cost");
            }
        }


        /// <summary>
        /// Actual Cost
        /// </summary>
        public decimal Actual_Cost
        {
            // Actual_Cost is likewise assigned directly. Setting Actual_Work_Cost raises only its
            // own notification, never one for Actual_Cost.
            get { return this.actual_Cost; }
            set
            {
                this.actual_Cost = value;
                this.NotifyPropertyChanged("Actual_Cost");
            }
        }


        /// <summary>
        /// At Completion Expense Cost
        /// </summary>
        public decimal At_Completion_Expense_Cost
        {
            get { return this.at_Completion_Expense_Cost; }
            set
            {
                this.at_Completion_Expense_Cost = value;
                this.NotifyPropertyChanged("At_Completion_Expense_Cost");
            }
        }


        /// <summary>
        /// At Completion Work Cost
        /// </summary>
        public decimal At_Completion_Work_Cost
        {
            get { return this.at_Completion_Work_Cost; }
            set
            {
                this.at_Completion_Work_Cost = value;
                this.NotifyPropertyChanged("At_Completion_Work_Cost");
            }
        }


        /// <summary>
        /// At Completion Material Cost
        /// </summary>
        public decimal At_Completion_Material_Cost
        {
            get { return this.at_Completion_Material_Cost; }
            set
            {
                this.at_Completion_Material_Cost = value;
                this.NotifyPropertyChanged("At_Completion_Material_Cost");
            }
        }


        /// <summary>
        /// At Completion Equipment Cost
        /// </summary>
        public decimal At_Completion_Equipment_Cost
        {
            get { return this.at_Completion_Equipment_Cost; }
            set
            {
                this.at_Completion_Equipment_Cost = value;
                this.NotifyPropertyChanged("At_Completion_Equipment_Cost");
            }
        }


        /// <summary>
        /// At Completion Cost
        /// </summary>
        public decimal At_Completion_Cost
        {
            // No relation is enforced between the at-completion, actual and remaining figures; for
            // instance, 300 at completion with 100 actual and 50 remaining is stored as is.
            get { return this.at_Completion_Cost; }
            set
            {
                this.at_Completion_Cost = value;
                this.NotifyPropertyChanged("At_Completion_Cost");
            }
        }


        /// <summary>
        /// Remaining Expense Cost
        /// </summary>
        public decimal Remaining_Expense_Cost
        {
            get { return this.remaining_Expense_Cost; }
            set
            {
                this.remaining_Expense_Cost = value;
                this.NotifyPropertyChanged("Remaining_Expense_Cost");
            }
        }


        /// <summary>
        /// Remaining Work Cost
        /// </summary>
        public decimal Remaining_Work_Cost
        {
            get { return this.remaining_Work_Cost; }
            set
            {
                this.remaining_Work_Cost = value;
                this.NotifyPropertyChanged("Remaining_Work_Cost");
            }
        }


        /// <summary>
        /// Remaining Material Cost
        /// </summary>
        public decimal Remaining_Material_Cost
        {
            get { return this.remaining_Material_Cost; }
            set
            {
                this.remaining_Material_Cost = value;
                this.NotifyPropertyChanged("Remaining_Material_Cost");
            }
        }


        /// <summary>
        /// Remaining Equipment Cost
        /// </summary>
        public decimal Remaining_Equipment_Cost
        {
            get { return this.remaining_Equipment_Cost; }
            set
            {
                this.remaining_Equipment_Cost = value;
                this.NotifyPropertyChanged("Remaining_Equipment_Cost");
            }
        }


        /// <summary>
        /// Remaining Cost
        /// </summary>
        public decimal Remaining_Cost
        {
            get { return this.remaining_Cost; }
            set
            {
                this.remaining_Cost = value;
                this.NotifyPropertyChanged("Remaining_Cost");
            }
        }


        /// <summary>
        /// Budget Nonlabor Unit
        /// </summary>
        public double Budget_Nonlabor_Unit
        {
            // Unit values are doubles, so sums of them can carry small binary rounding; for
            // example, 0.1 + 0.2 gives 0.30000000000000004.
            get { return this.budget_Nonlabor_Unit; }
            set
            {
                this.budget_Nonlabor_Unit = value;
                this.NotifyPropertyChanged("Budget_Nonlabor_Unit");
            }
        }


        /// <summary>
        /// At Completion Labor Unit
        /// </summary>
        public double At_Completion_Labor_Unit
        {
            get { return this.at_Completion_Labor_Unit; }
            set
            {
                this.at_Completion_Labor_Unit = value;
                this.NotifyPropertyChanged("At_Completion_Labor_Unit");
            }
        }


        /// <summary>
        /// At Completion Nonlabor Unit
        /// </summary>
        public double At_Completion_Nonlabor_Unit
        {
            get { return this.at_Completion_Nonlabor_Unit; }
            set
            {
                this.at_Completion_Nonlabor_Unit = value;
                this.NotifyPropertyChanged("At_Completion_Nonlabor_Unit");
            }
        }


        /// <summary>
        /// Remaining Labor Unit
        /// </summary>
        public double Remaining_Labor_Unit
        {
            // Remaining and at-completion units are not tied to each other or to the budget unit;
            // each reads back exactly as last assigned.
            get { return this.remaining_Labor_Unit; }
            set
            {
                this.remaining_Labor_Unit = value;
                this.NotifyPropertyChanged("Remaining_Labor_Unit");
            }
        }


        /// <summary>
        /// Remaining Nonlabor Unit
        /// </summary>
        public double Remaining_Nonlabor_Unit
        {
            get { return this.remaining_Nonlabor_Unit; }
            set
            {
                this.remaining_Nonlabor_Unit = value;
                this.NotifyPropertyChanged("Remaining_Nonlabor_Unit");
            }
        }


        /// <summary>
        /// Baseling Labor Unit
        /// </summary>
        public double Baseling_Labor_Unit
        {
            // The property names keep the spelling Baseling and the notified strings repeat it, so
            // code that refers to them by name must use that spelling.
            get { return this.baseling_Labor_Unit; }
            set
            {
                this.baseling_Labor_Unit = value;
                this.NotifyPropertyChanged("Baseling_Labor_Unit");
            }
        }


        /// <summary>
        /// Baseling Nonlabor Unit
        /// </summary>
        public double Baseling_Nonlabor_Unit
        {
            get { return this.baseling_Nonlabor_Unit; }
            set
            {
                this.baseling_Nonlabor_Unit = value;
                this.NotifyPropertyChanged("Baseling_Nonlabor_Unit");
            }
        }


        /// <summary>
        /// Activity Percent Complete
        /// </summary>
        public double Activity_Percent_Complete
        {
            // Stored apart from Activity_Percent_Complete_Type; changing the type text does not
            // convert or clear this number.
            get { return this.activity_Percent_Complete; }
            set
            {
                this.activity_Percent_Complete = value;
                this.NotifyPropertyChanged("Activity_Percent_Complete");
            }
        }


        /// <summary>
        /// Unit Percent Complete
        /// </summary>
        public double Unit_Percent_Complete
        {
            get { return this.unit_Percent_Complete; }
            set
            {
                this.unit_Percent_Complete = value;
                this.NotifyPropertyChanged("Unit_Percent_Complete");
            }
        }


        /// <summary>
        /// Physical Percent Complete
        /// </summary>
        public double Physical_Percent_Complete
        {
            get { return this.physical_Percent_Complete; }
            set
            {
                this.physical_Percent_Complete = value;
                this.NotifyPropertyChanged("Physical_Percent_Complete");
            }
        }


        /// <summary>
        /// Schecul Percent Complete
        /// </summary>
        public double Schecul_Percent_Complete
        {
            get { return this.schecul_Percent_Complete; }
            set
            {
                this.schecul_Percent_Complete = value;
                this.NotifyPropertyChanged("Schecul_Percent_Complete");
            }
        }


        /// <summary>
        /// Resource ID
        /// </summary>
        public string Resource_ID
        {
            // Resource_ID and Resource_Name are single values alongside the Resources text and
            // ResourcesDetailList, so an item can hold one resource here and many in the list.
            get { return this.resource_ID; }
            set
            {
                this.resource_ID = value;
                this.NotifyPropertyChanged("Resource_ID");
            }
        }


        /// <summary>
        /// Resource Name
        /// </summary>
        public string Resource_Name
        {
            get { return this.resource_Name; }
            set
            {
                this.resource_Name = value;
                this.NotifyPropertyChanged("Resource_Name");
            }
        }
    }
}
