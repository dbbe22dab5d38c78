using System.ComponentModel;

namespace RenneBex.Infrastructure.Setting
{
    /// <summary>
    /// One checkable entry of a column or layout list: the shown text and the key it stands for.
    /// Each setter raises PropertyChanged, so bound check boxes follow changes made in code.
    /// </summary>
    public class GanttChartColumn : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        string _columnText;
        public string ColumnText
        {
            get { return _columnText; }
            set { _columnText = value; NotifyPropertyChanged("ColumnText"); }
        }

        string _columnValue;
        public string ColumnValue
        {
            get { return _columnValue; }
            set { _columnValue = value; NotifyPropertyChanged("ColumnValue"); }
        }

        bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; NotifyPropertyChanged("IsChecked"); }
        }

        bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; NotifyPropertyChanged("IsEnabled"); }
        }
    }
}
