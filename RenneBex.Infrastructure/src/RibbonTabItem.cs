/*
 * Extends the Infragistics ribbon tab so it keeps the base tab's style, exposes DataContext as an
 * IViewModel, and passes the IRibbonTabItem selection flag through to the base IsSelected.
 */
using Infragistics.Windows.Controls;
using System.Windows;

namespace RenneBex.Infrastructure
{
    public class RibbonTabItem : Infragistics.Windows.Ribbon.RibbonTabItem, RenneBex.Infrastructure.IRibbonTabItem
    {
        public RibbonTabItem()
            : base()
        {
            SetResourceReference(Infragistics.Windows.Ribbon.RibbonTabItem.StyleProperty, typeof(Infragistics.Windows.Ribbon.RibbonTabItem));
        }

        public IViewModel ViewModel
        {
            // The explicit cast throws InvalidCastException if DataContext holds a non-null object
            // that is not an IViewModel.
            get { return (IViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }

        bool IRibbonTabItem.IsSelected
        {
            get { return IsSelected; }
            set { IsSelected = value; }
        }
    }
}
