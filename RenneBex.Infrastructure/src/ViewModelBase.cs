using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace RenneBex.Infrastructure
{
    /// <summary>
    /// Base of the view models: a title for tab and dialog captions, an optional dialog icon and
    /// change notification by name or by property expression.
    /// </summary>
    public class ViewModelBase : IViewModel, INotifyPropertyChanged
    {
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>
        /// Relative or absolute URI of the icon a dialog shows for this view model; null keeps the
        /// dialog's own icon.
        /// </summary>
        public string IconSource { get; set; }

        /// <summary>
        /// Raises the Title change again, so a host that subscribed late picks up the current title.
        /// </summary>
        public void RefreshTitle()
        {
            OnPropertyChanged("Title");
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Takes the name from a property access such as () => Title.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }
    }
}
