/*
 * Holds one activity code entry for a task: scope type, type and code text, plus int task and
 * project ids. Each setter writes its field and then hands the property name to
 * NotifyPropertyChanged inherited from BusinessBase; no value is checked or derived.
 */
using RenneBex.Business.Core;

namespace RenneBex.Business.Projects
{
    public class UDFActivityCodeModel : BusinessBase
    {
        #region Property
        private string activityScopeType;
        private string activityType;
        private string activityCode;
        /// <summary>
        /// taskId and projId default to 0 and the strings to null, so an unset entry has TaskId 0
        /// rather than a missing value.
        /// </summary>
        private int taskId;
        private int projId;
        #endregion

        #region Property Value
        public int TaskId
        {
            get
            {
                return this.taskId;

            }
            set
            {
                this.taskId = value;
                this.NotifyPropertyChanged("TaskId");
            }
        }

        public string ActivityCode
        {
            get
            {
                return this.activityCode;

            }
            set
            {
                this.activityCode = value;
                this.NotifyPropertyChanged("ActivityCode");
            }
        }

        public string ActivityType
        {
            get
            {
                return this.activityType;

            }
            set
            {
                this.activityType = value;
                this.NotifyPropertyChanged("ActivityType");
            }
        }

        public string ActivityScopeType
        {
            get
            {
                return this.activityScopeType;

            }
            set
            {
                this.activityScopeType = value;
                this.NotifyPropertyChanged("ActivityScopeType");
            }
        }
        /// <summary>
        /// An int, whereas PredecessorSuccessorModel.Project_ID is a string, so joining the two
        /// needs a conversion such as int.Parse, which throws FormatException on non-numeric text.
        /// </summary>
        public int ProjId
        {
            get
            {
                return this.projId;

            }
            set
            {
                this.projId = value;
                this.NotifyPropertyChanged("ProjId");
            }
        }
        #endregion
    }
}
