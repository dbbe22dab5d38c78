/*
 * Models one node of a project tree for data binding. Each ProjectsItem carries its own Children
 * collection of the same type, so a whole hierarchy is built by nesting items. Almost every
 * property writes a private field and then calls NotifyPropertyChanged, inherited from
 * BusinessBase, passing the property's name as a literal string so that bound views refresh. The
 * other fields hold identifiers, schedule dates, durations, cost and budget totals and two status
 * flags for the node. Path and SQLitePath are plain auto-properties and raise no notification.
 */
using System;
using System.Collections.ObjectModel;
using RenneBex.Business.Core;

namespace RenneBex.Business.Projects
{
    public class ProjectsItem : BusinessBase
    {
        /// <summary>
        /// These are backing fields for the notifying properties below; writing a field directly
        /// skips the change notification, so code in this class should go through the property when
        /// views must update.
        /// </summary>
        private NodeTypes nodeType;
        private string caption;
        private string nodeId;
        private string refId;
        private string uniqueNodeId;
        /// <summary>
        /// This is created in the constructor, so a new item starts with an empty list of children
        /// rather than null.
        /// </summary>
        private ObservableCollection<ProjectsItem> children;
        /// <summary>
        /// This is an auto-property with no notification, so a view bound to Path does not see a
        /// new value when it is assigned.
        /// </summary>
        public string Path { get; set; }
        private ProjectTypes projectType;
        private SqlServer sqlServer;
        /// <summary>
        /// Like Path, this raises no change notification when set.
        /// </summary>
        public string SQLitePath { get; set; }
        private StatusTypes statusType;

        /// <summary>
        /// Nullable, so an item that was never updated reads as null rather than a default date.
        /// </summary>
        private DateTime? lastUpdated;
        /// <summary>
        /// Both integer ids start at 0 on a new item, and 0 is also what an unset id looks like.
        /// </summary>
        private int wbs_Project_Id;
        private int proj_Id;

        /// <summary>
        /// Only Children is initialised here; every other field keeps its type's default until it
        /// is assigned.
        /// </summary>
        public ProjectsItem()
        {
            children = new ObservableCollection<ProjectsItem>();
        }

        /// <summary>
        /// Assigning a new collection notifies "Children", but adding or removing entries on the
        /// existing collection is reported only by ObservableCollection's own CollectionChanged
        /// event. The setter accepts null, and after that Children returns null.
        /// </summary>
        public ObservableCollection<ProjectsItem> Children
        {
            get
            {
                return children;
            }
            set
            {
                children = value;
                // The string must match the property name exactly; if the property is renamed and
                // this literal is not, listeners keep watching the old name and miss the change.
                NotifyPropertyChanged("Children");
            }
        }
        private string projectFlag;
        private string parentProjIds;
        public string ParentProjIds
        {
            get
            {
                return parentProjIds;
            }
            set
            {
                // There is no equality check here or in any other setter, so assigning the same
                // value again still raises a notification.
                parentProjIds = value;
                NotifyPropertyChanged("ParentProjIds");
            }
        }



        public string ProjectFlag
        {
            get
            {
                return projectFlag;
            }
            set
            {
                projectFlag = value;
                NotifyPropertyChanged("ProjectFlag");
            }
        }


        /// <summary>
        /// Caption, NodeId, RefId and UniqueNodeId are independent strings; no setter checks format
        /// or uniqueness, so two nodes in the tree can hold the same value.
        /// </summary>
        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
                NotifyPropertyChanged("Caption");
            }
        }
        public string NodeId
        {
            get
            {
                return nodeId;
            }
            set
            {
                nodeId = value;
                NotifyPropertyChanged("NodeId");
            }
        }

        public string RefId
        {
            get
            {
                return refId;
            }
            set
            {
                refId = value;
                NotifyPropertyChanged("RefId");
            }
        }

        public string UniqueNodeId
        {
            get
            {
                return uniqueNodeId;
            }
            set
            {
                uniqueNodeId = value;
                NotifyPropertyChanged("UniqueNodeId");
            }
        }
        /// <summary>
        /// On a new item ProjectType, NodeType and StatusType hold their type's default value until
        /// assigned.
        /// </summary>
        public ProjectTypes ProjectType
        {
            get
            {
                return projectType;
            }
            set
            {
                projectType = value;
                NotifyPropertyChanged("ProjectType");
            }
        }
        public NodeTypes NodeType
        {
            get
            {
                return nodeType;
            }
            set
            {
                nodeType = value;
                NotifyPropertyChanged("NodeType");
            }
        }
        /// <summary>
        /// The notification uses the property's own casing, MSSQlServer, not the field name
        /// sqlServer.
        /// </summary>
        public SqlServer MSSQlServer
        {
            get
            {
                return sqlServer;
            }
            set
            {
                sqlServer = value;
                NotifyPropertyChanged("MSSQlServer");
            }
        }

        public StatusTypes StatusType
        {
            get
            {
                return statusType;
            }
            set
            {
                statusType = value;
                NotifyPropertyChanged("StatusType");
            }
        }

        public DateTime? LastUpdated
        {
            get
            {
                return lastUpdated;
            }
            set
            {
                lastUpdated = value;
                NotifyPropertyChanged("LastUpdated");
            }
        }

        /// <summary>
        /// Proj_Id and Wbs_Project_Id are separate integers; nothing here keeps them in step, so
        /// callers must set each one.
        /// </summary>
        public int Proj_Id
        {
            get
            {
                return proj_Id;
            }
            set
            {
                proj_Id = value;
                NotifyPropertyChanged("Proj_Id");
            }
        }

        public int Wbs_Project_Id
        {
            get
            {
                return wbs_Project_Id;
            }
            set
            {
                wbs_Project_Id = value;
                NotifyPropertyChanged("Wbs_Project_Id");
            }
        }


        private string uniqueReferenceId;
        /// <summary>
        /// This is separate from RefId and UniqueNodeId; the class derives none of them from the
        /// others, so each must be assigned on its own.
        /// </summary>
        public string UniqueReferenceId
        {
            get
            {
                return uniqueReferenceId;
            }
            set
            {
                uniqueReferenceId = value;
                NotifyPropertyChanged("UniqueReferenceId");
            }
        }

        /// <summary>
        /// Calendar_ID is numeric while Calendar_Name is text; the class keeps no link between
        /// them, so both need setting when the calendar changes.
        /// </summary>
        private int calendar_id;

        public int Calendar_ID
        {
            get
            {
                return calendar_id;
            }
            set
            {
                calendar_id = value;
                NotifyPropertyChanged("Calendar_ID");
            }
        }

        /// <summary>
        /// Project_ID is a string, unlike the integer Proj_Id above; the two are stored
        /// independently.
        /// </summary>
        private string project_ID;

        public string Project_ID
        {
            get
            {
                return project_ID;
            }
            set
            {
                project_ID = value;
                NotifyPropertyChanged("Project_ID");
            }
        }

        private string project_Name;

        public string Project_Name
        {
            get
            {
                return project_Name;
            }
            set
            {
                project_Name = value;
                NotifyPropertyChanged("Project_Name");
            }
        }

        /// <summary>
        /// The schedule dates in this block are nullable, so a missing date stays null instead of
        /// becoming DateTime.MinValue.
        /// </summary>
        private DateTime? planned_Start_Date;

        public DateTime? Planned_Start_Date
        {
            get
            {
                return planned_Start_Date;
            }
            set
            {
                planned_Start_Date = value;
                NotifyPropertyChanged("Planned_Start_Date");
            }
        }

        private DateTime? scheduled_Finish_Date;

        public DateTime? Scheduled_Finish_Date
        {
            get
            {
                return scheduled_Finish_Date;
            }
            set
            {
                scheduled_Finish_Date = value;
                NotifyPropertyChanged("Scheduled_Finish_Date");
            }
        }

        private DateTime? actual_Start;

        public DateTime? Actual_Start
        {
            get
            {
                return actual_Start;
            }
            set
            {
                actual_Start = value;
                NotifyPropertyChanged("Actual_Start");
            }
        }

        private DateTime? actual_Finish;

        public DateTime? Actual_Finish
        {
            get
            {
                return actual_Finish;
            }
            set
            {
                actual_Finish = value;
                NotifyPropertyChanged("Actual_Finish");
            }
        }

        private DateTime? must_Finish_By;

        public DateTime? Must_Finish_By
        {
            get
            {
                return must_Finish_By;
            }
            set
            {
                must_Finish_By = value;
                NotifyPropertyChanged("Must_Finish_By");
            }
        }

        /// <summary>
        /// Durations are doubles, so 0.1 + 0.2 does not compare exactly equal to 0.3; totals built
        /// from these values should be compared with a tolerance.
        /// </summary>
        private double at_Completion_Duration;

        public double At_Completion_Duration
        {
            get
            {
                return at_Completion_Duration;
            }
            set
            {
                at_Completion_Duration = value;
                NotifyPropertyChanged("At_Completion_Duration");
            }
        }

        private double remaining_Duration;

        public double Remaining_Duration
        {
            get
            {
                return remaining_Duration;
            }
            set
            {
                remaining_Duration = value;
                NotifyPropertyChanged("Remaining_Duration");
            }
        }

        private double actual_Duration;

        public double Actual_Duration
        {
            get
            {
                return actual_Duration;
            }
            set
            {
                actual_Duration = value;
                NotifyPropertyChanged("Actual_Duration");
            }
        }

        private string added_By;

        public string Added_By
        {
            get
            {
                return added_By;
            }
            set
            {
                added_By = value;
                NotifyPropertyChanged("Added_By");
            }
        }

        /// <summary>
        /// Added_By and Date_Added are not filled automatically, since the constructor leaves them
        /// null, so callers must set them when creating an item.
        /// </summary>
        private DateTime? date_Added;

        public DateTime? Date_Added
        {
            get
            {
                return date_Added;
            }
            set
            {
                date_Added = value;
                NotifyPropertyChanged("Date_Added");
            }
        }

        private DateTime? data_Date;

        public DateTime? Data_Date
        {
            get
            {
                return data_Date;
            }
            set
            {
                data_Date = value;
                NotifyPropertyChanged("Data_Date");
            }
        }

        /// <summary>
        /// Original_Budget is a decimal, unlike the double actual cost fields below; C# has no
        /// implicit conversion between decimal and double, so arithmetic mixing them needs an
        /// explicit cast.
        /// </summary>
        private decimal original_Budget;

        public decimal Original_Budget
        {
            get
            {
                return original_Budget;
            }
            set
            {
                original_Budget = value;
                NotifyPropertyChanged("Original_Budget");
            }
        }

        private int parent_WBS;

        public int Parent_WBS
        {
            get
            {
                return parent_WBS;
            }
            set
            {
                parent_WBS = value;
                NotifyPropertyChanged("Parent_WBS");
            }
        }

        private DateTime? baseline_Start_Date;

        public DateTime? Baseline_Start_Date
        {
            get
            {
                return baseline_Start_Date;
            }
            set
            {
                baseline_Start_Date = value;
                NotifyPropertyChanged("Baseline_Start_Date");
            }
        }

        private DateTime? baseline_Finish_Date;

        public DateTime? Baseline_Finish_Date
        {
            get
            {
                return baseline_Finish_Date;
            }
            set
            {
                baseline_Finish_Date = value;
                NotifyPropertyChanged("Baseline_Finish_Date");
            }
        }

        private double baseline_Duration;

        public double Baseline_Duration
        {
            get
            {
                return baseline_Duration;
            }
            set
            {
                baseline_Duration = value;
                NotifyPropertyChanged("Baseline_Duration");
            }
        }

        /// <summary>
        /// Total_Float is a decimal here, whereas TaskTable keeps TotalFloat as text, so copying it
        /// from a task row requires parsing.
        /// </summary>
        private decimal total_Float;

        public decimal Total_Float
        {
            get
            {
                return total_Float;
            }
            set
            {
                total_Float = value;
                NotifyPropertyChanged("Total_Float");
            }
        }

        /// <summary>
        /// Actual costs and units are doubles. Combining them with a decimal budget, for example
        /// Budget_Labor_Cost minus Actual_Labor_Cost, needs a cast such as
        /// (decimal)Actual_Labor_Cost, and that cast throws OverflowException for NaN, infinity or
        /// values outside decimal's range.
        /// </summary>
        private double actual_Labor_Cost;

        public double Actual_Labor_Cost
        {
            get
            {
                return actual_Labor_Cost;
            }
            set
            {
                actual_Labor_Cost = value;
                NotifyPropertyChanged("Actual_Labor_Cost");
            }
        }

        private double actual_Labor_Unit;

        public double Actual_Labor_Unit
        {
            get
            {
                return actual_Labor_Unit;
            }
            set
            {
                actual_Labor_Unit = value;
                NotifyPropertyChanged("Actual_Labor_Unit");
            }
        }

        private double actual_material_Cost;

        public double Actual_material_Cost
        {
            get
            {
                return actual_material_Cost;
            }
            set
            {
                actual_material_Cost = value;
                NotifyPropertyChanged("Actual_material_Cost");
            }
        }

        private double actual_Non_Labour_Cost;

        public double Actual_Non_Labour_Cost
        {
            get
            {
                return actual_Non_Labour_Cost;
            }
            set
            {
                actual_Non_Labour_Cost = value;
                NotifyPropertyChanged("Actual_Non_Labour_Cost");
            }
        }

        private double actual_Non_Labour_Unit;

        public double Actual_Non_Labour_Unit
        {
            get
            {
                return actual_Non_Labour_Unit;
            }
            set
            {
                actual_Non_Labour_Unit = value;
                NotifyPropertyChanged("Actual_Non_Labour_Unit");
            }
        }

        private double actual_Expense_Cost;

        public double Actual_Expense_Cost
        {
            get
            {
                return actual_Expense_Cost;
            }
            set
            {
                actual_Expense_Cost = value;
                NotifyPropertyChanged("Actual_Expense_Cost");
            }
        }

        /// <summary>
        /// Category, location and calendar name are free text; the setters do no validation, so any
        /// string, including null or empty, is stored as given.
        /// </summary>
        private string projectCategoryType;

        public string Project_Category_Type
        {
            get
            {
                return projectCategoryType;
            }
            set
            {
                projectCategoryType = value;
                NotifyPropertyChanged("Project_Category_Type");
            }
        }

        private string projectLocation;

        public string Project_Location
        {
            get
            {
                return projectLocation;
            }
            set
            {
                projectLocation = value;
                NotifyPropertyChanged("Project_Location");
            }
        }

        private string calendarName;

        public string Calendar_Name
        {
            get
            {
                return calendarName;
            }
            set
            {
                calendarName = value;
                NotifyPropertyChanged("Calendar_Name");
            }
        }

        /// <summary>
        /// Budget costs use decimal while the matching unit counts, such as Budget_Labor_Unit, use
        /// double, so a cost-per-unit figure needs a cast on one side.
        /// </summary>
        private decimal budget_Labor_Cost;

        public decimal Budget_Labor_Cost
        {
            get
            {
                return budget_Labor_Cost;
            }
            set
            {
                budget_Labor_Cost = value;
                NotifyPropertyChanged("Budget_Labor_Cost");
            }
        }

        private double budget_Labor_Unit;

        public double Budget_Labor_Unit
        {
            get
            {
                return budget_Labor_Unit;
            }
            set
            {
                budget_Labor_Unit = value;
                NotifyPropertyChanged("Budget_Labor_Unit");
            }
        }

        private decimal budget_Material_Cost;

        public decimal Budget_Material_Cost
        {
            get
            {
                return budget_Material_Cost;
            }
            set
            {
                budget_Material_Cost = value;
                NotifyPropertyChanged("Budget_Material_Cost");
            }
        }

        private decimal budget_Non_Labor_cost;

        public decimal Budget_Non_Labor_cost
        {
            get
            {
                return budget_Non_Labor_cost;
            }
            set
            {
                budget_Non_Labor_cost = value;
                NotifyPropertyChanged("Budget_Non_Labor_cost");
            }
        }

        private double budget_Non_Labor_Unit;

        public double Budget_Non_Labor_Unit
        {
            get
            {
                return budget_Non_Labor_Unit;
            }
            set
            {
                budget_Non_Labor_Unit = value;
                NotifyPropertyChanged("Budget_Non_Labor_Unit");
            }
        }

        private decimal budget_Expense_Cost;

        public decimal Budget_Expense_Cost
        {
            get
            {
                return budget_Expense_Cost;
            }
            set
            {
                budget_Expense_Cost = value;
                NotifyPropertyChanged("Budget_Expense_Cost");
            }
        }
        /// <summary>
        /// Both flags start false on a new item; their setters only record the value and notify,
        /// and nothing is added to or removed from any collection here.
        /// </summary>
        private bool isNewProjectAdded;

        public bool IsNewProjectAdded
        {
            get
            {
                return isNewProjectAdded;
            }
            set
            {
                isNewProjectAdded = value;
                NotifyPropertyChanged("IsNewProjectAdded");
            }
        }
        /// <summary>
        /// Setting IsDeleted only marks the item; it stays in any Children collection until a
        /// caller removes it.
        /// </summary>
        private bool isDeleted;

        public bool IsDeleted
        {
            get
            {
                return isDeleted;
            }
            set
            {
                isDeleted = value;
                NotifyPropertyChanged("IsDeleted");
            }
        }
    }
}
