using System.ComponentModel;

namespace RenneBex.Business.Core
{
    /// <summary>
    /// Base of the bindable business models: raises PropertyChanged for the name a setter passes.
    /// </summary>
    public abstract class BusinessBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
