/*
 * Holds two string settings, a grouping column and a grouping interval. Every assignment raises
 * PropertyChanged with the matching property name, so views bound to either value refresh.
 */
using System.ComponentModel;

namespace RenneBex.Infrastructure.Setting
{
    public class GroupByColumnModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            // The null check skips raising the event when nothing is subscribed; without it the
            // call would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        string _groupby;
        public string GroupBy
        {
            get { return _groupby; }
            set
            {
                _groupby = value;
                NotifyPropertyChanged("GroupBy");
            }
        }
        string _groupbyInterval;
        public string GroupbyInterval
        {
            get { return _groupbyInterval; }
            set
            {
                _groupbyInterval = value;
                NotifyPropertyChanged("GroupbyInterval");
            }
        }

    }
}
