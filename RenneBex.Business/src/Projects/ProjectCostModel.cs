/*
 * Holds one task's actual, target and remaining cost as decimals, with an int task id. Each setter
 * stores its value and then passes the property name to NotifyPropertyChanged.
 */
using RenneBex.Business.Core;

namespace RenneBex.Business.Projects
{
    public class ProjectCostModel : BusinessBase
    {
        #region Property
        private decimal act_cost;
        private decimal target_cost;
        private decimal remain_cost;
        private int task_Id;
        #endregion

        #region Properery Value

        public int Task_Id
        {
            get { return this.task_Id; }
            set
            {
                this.task_Id = value;
                this.NotifyPropertyChanged("Task_Id");
            }
        }

        /// <summary>
        /// Not derived from the other two: with Act_Cost 40 and Remain_Cost 60, Target_Cost still
        /// reads 0 until it is assigned.
        /// </summary>
        public decimal Target_Cost
        {
            get { return this.target_cost; }
            set
            {
                this.target_cost = value;
                this.NotifyPropertyChanged("Target_Cost");
            }
        }

        public decimal Remain_Cost
        {
            get { return this.remain_cost; }
            set
            {
                this.remain_cost = value;
                this.NotifyPropertyChanged("Remain_Cost");
            }
        }

        public decimal Act_Cost
        {
            get { return this.act_cost; }
            set
            {
                this.act_cost = value;
                this.NotifyPropertyChanged("Act_Cost");
            }
        }
        #endregion
    }
}
