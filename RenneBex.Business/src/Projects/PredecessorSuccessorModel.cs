/*
 * Describes one activity on the other end of a predecessor or successor link, holding its ids,
 * name, status, relation text, lag, dates, floats and remaining duration. Each property wraps one
 * private field, and several wrap fields whose names differ from the property; the notified name
 * always follows the property, never the field. ActivitiesItem holds rows of this type in its
 * PredecessorsDetailList and SuccessorsDetailList, and no property here is computed from another.
 */
using RenneBex.Business.Core;
using System;

namespace RenneBex.Business.Projects
{
    /// <summary>
    /// Predecessor and Successors Model
    /// </summary>
    public class PredecessorSuccessorModel : BusinessBase
    {
        private string activity_ID;
        private string activity_Name;
        private string activity_Status;
        private string relations;
        private double lag;
        private string resource_Name;
        private string critical;
        private string driving;
        private int task_id;
        /// <summary>
        /// The three int ids task_id, taskpred_taskId and taskpred_predtaskId all default to 0 and
        /// are never compared or copied into one another here.
        /// </summary>
        private int taskpred_taskId;
        private int taskpred_predtaskId;
        /// <summary>
        /// Start and Finish read and write these target_ fields. Because the property and field
        /// names differ, a search by field name will not find the property.
        /// </summary>
        private DateTime? target_start_date;
        private DateTime? target_end_date;
        private DateTime? early_start_date;
        private DateTime? early_end_date;
        private DateTime? late_start_date;
        private DateTime? late_end_date;
        /// <summary>
        /// The floats are decimal while remain_drtn_hr_cnt and lag are double, so mixing them in
        /// arithmetic needs an explicit cast; a double NaN or infinity cast to decimal throws
        /// OverflowException.
        /// </summary>
        private decimal free_float_hr_cnt;
        private decimal total_float_hr_cnt;
        private double remain_drtn_hr_cnt;
        private string proj_Id;
        private string wbs_name;

        /// <summary>
        /// Stored independently of Task_id and Taskpred_predtaskId; setting one leaves the others
        /// at their previous value, 0 if never set.
        /// </summary>
        public int Taskpred_taskId
        {
            get { return this.taskpred_taskId; }
            set
            {
                this.taskpred_taskId = value;
                this.NotifyPropertyChanged("Taskpred_taskId");
            }
        }

        public int Taskpred_predtaskId
        {
            get { return this.taskpred_predtaskId; }
            set
            {
                this.taskpred_predtaskId = value;
                this.NotifyPropertyChanged("Taskpred_predtaskId");
            }
        }

        public string Project_ID
        {
            get { return this.proj_Id; }
            set
            {
                this.proj_Id = value;
                this.NotifyPropertyChanged("Project_ID");
            }
        }

        public string WBS_Name
        {
            get { return this.wbs_name; }
            set
            {
                this.wbs_name = value;
                this.NotifyPropertyChanged("WBS_Name");
            }
        }
    
        /// <summary>
        /// Start
        /// </summary>
        public DateTime? Start
        {
            // Returns target_start_date; this getter and setter are its only access.
            get { return this.target_start_date; }
            set
            {
                this.target_start_date = value;
                this.NotifyPropertyChanged("Start");
            }
        }
        /// <summary>
        /// Finish
        /// </summary>
        public DateTime? Finish
        {
            // Maps to target_end_date. Start and Finish are not checked against each other, so any
            // order is stored.
            get { return this.target_end_date; }
            set
            {
                this.target_end_date = value;
                this.NotifyPropertyChanged("Finish");
            }
        }
        /// <summary>
        /// Early Start
        /// </summary>
        public DateTime? Early_Start
        {
            get { return this.early_start_date; }
            set
            {
                this.early_start_date = value;
                this.NotifyPropertyChanged("Early_Start");
            }
        }
        /// <summary>
        /// Early Finish
        /// </summary>
        public DateTime? Early_Finish
        {
            get { return this.early_end_date; }
            set
            {
                this.early_end_date = value;
                this.NotifyPropertyChanged("Early_Finish");
            }
        }
        /// <summary>
        /// Late Start
        /// </summary>
        public DateTime? Late_Start
        {
            get { return this.late_start_date; }
            set
            {
                this.late_start_date = value;
                this.NotifyPropertyChanged("Late_Start");
            }
        }
        /// <summary>
        /// Late Finish
        /// </summary>
        public DateTime? Late_Finish
        {
            get { return this.late_end_date; }
            set
            {
                this.late_end_date = value;
                this.NotifyPropertyChanged("Late_Finish");
            }
        }
        /// <summary>
        /// Free Float
        /// </summary>
        public decimal Free_Float
        {
            // Copying ActivitiesItem.Free_Float, a double, into this decimal property needs an
            // explicit cast; for example, (decimal)2.5 gives 2.5m.
            get { return this.free_float_hr_cnt; }
            set
            {
                this.free_float_hr_cnt = value;
                this.NotifyPropertyChanged("Free_Float");
            }
        }
        /// <summary>
        /// Total Float
        /// </summary>
        public decimal Total_Float
        {
            // Set only through this property and 0 until assigned; nothing here derives it from
            // the dates.
            get { return this.total_float_hr_cnt; }
            set
            {
                this.total_float_hr_cnt = value;
                this.NotifyPropertyChanged("Total_Float");
            }
        }
        /// <summary>
        /// Remaining Duration
        /// </summary>
        public double Remaining_Duration
        {
            // Reads remain_drtn_hr_cnt; an unset value is 0, the same as a real zero duration.
            get { return this.remain_drtn_hr_cnt; }
            set
            {
                this.remain_drtn_hr_cnt = value;
                this.NotifyPropertyChanged("Remaining_Duration");
            }
        }

        public int Task_id
        {
            get { return this.task_id; }
            set
            {
                this.task_id = value;
                this.NotifyPropertyChanged("Task_id");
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
            get { return this.activity_Name; }
            set
            {
                this.activity_Name = value;
                this.NotifyPropertyChanged("Activity_Name");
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
        /// Relations
        /// </summary>
        public string Relations
        {
            // Free text with no parsing; the relation kind is whatever string the caller stored.
            get { return this.relations; }
            set
            {
                this.relations = value;
                this.NotifyPropertyChanged("Relations");
            }
        }
        /// <summary>
        /// Lag
        /// </summary>
        public double Lag
        {
            // A double, so a lag of 0 and an unset lag look the same; negative values are accepted
            // as given.
            get { return this.lag; }
            set
            {
                this.lag = value;
                this.NotifyPropertyChanged("Lag");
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
        /// <summary>
        /// Driving
        /// </summary>
        public string Driving
        {
            // Driving and Critical are strings rather than flags, so code that tests them must
            // agree on the exact text used.
            get { return this.driving; }
            set
            {
                this.driving = value;
                this.NotifyPropertyChanged("Driving");
            }
        }
        /// <summary>
        /// Critical
        /// </summary>
        public string Critical
        {
            get { return this.critical; }
            set
            {
                this.critical = value;
                this.NotifyPropertyChanged("Critical");
            }
        }
    }
}
