/*
 * Carries one task's link data as text (Lag, PredType, PredIds and SuccIds) plus an int TaskId and
 * an untyped DataItem. Each setter writes its field and then passes the property name to the
 * inherited NotifyPropertyChanged. Nothing parses the id strings or the lag, so their format is
 * set by whoever fills them.
 */
using RenneBex.Business.Core;

namespace RenneBex.Business.Projects
{
    public class PredSuccessorModel : BusinessBase
    {
        #region Property
        private string lag;
        private string predIds;
        private string succIds;
        private string predType;
        private int taskId;
        /// <summary>
        /// Typed as object, so any value or null can be stored; readers must cast it back, and a
        /// wrong cast throws InvalidCastException.
        /// </summary>
        private object dataItem;
        #endregion

        #region Property Value
        public object DataItem
        {
            get
            {
                return this.dataItem;
            }
            set
            {
                this.dataItem = value;
                this.NotifyPropertyChanged("DataItem");
            }
        }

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

        /// <summary>
        /// A string here, while PredecessorSuccessorModel.Lag is a double, so moving a value
        /// between them requires parsing or formatting.
        /// </summary>
        public string Lag
        {
            get
            {
                return this.lag;

            }
            set
            {
                this.lag = value;
                this.NotifyPropertyChanged("Lag");
            }
        }

        public string PredType
        {
            get
            {
                return this.predType;

            }
            set
            {
                this.predType = value;
                this.NotifyPropertyChanged("PredType");
            }
        }

        public string PredIds
        {
            get
            {
                return this.predIds;

            }
            set
            {
                this.predIds = value;
                this.NotifyPropertyChanged("PredIds");
            }

        }

        public string SuccIds
        {
            get
            {
                return this.succIds;

            }
            set
            {
                this.succIds = value;
                this.NotifyPropertyChanged("SuccIds");
            }
        }
        #endregion

    }
}
