using System.ComponentModel;

namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// One checkable value of a filter list: the task it came from, the column it belongs to and
    /// the shown text. Each setter raises PropertyChanged, so bound check boxes follow changes made
    /// in code.
    /// </summary>
    public class GanttChartRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        int _taskID;
        public int TaskID
        {
            get { return _taskID; }
            set { _taskID = value; NotifyPropertyChanged("TaskID"); }
        }

        string _columnName;
        public string ColumnName
        {
            get { return _columnName; }
            set { _columnName = value; NotifyPropertyChanged("ColumnName"); }
        }

        string _columnText;
        public string ColumnText
        {
            get { return _columnText; }
            set { _columnText = value; NotifyPropertyChanged("ColumnText"); }
        }

        bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; NotifyPropertyChanged("IsChecked"); }
        }
    }
}
