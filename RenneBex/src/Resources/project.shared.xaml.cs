/*
 * Code-behind for the project grid's filter menu. Clear and Accept replace the contents of the
 * static FilterViewParameters.parametersLookup with one FilterInfo for the clicked column. Loading
 * the popup and clicking the open button publish that column's key as a GetProjectFilterMenuItems
 * event, on the aggregator held by EventGetter.
 */
namespace RenneBex.Resources
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;

    using Prism.Events;
    using Infrastructure;
    using Prism.Logging;

    public partial class project
    {
        private IEventAggregator _EventAggregator { get; set; }

        private void ClearButton_Click(object sender, RoutedEventArgs e)
        {
            // Because the lookup is cleared first, it holds just this entry, keyed Clear with
            // IsFilterApplied false. The field name is taken from the clicked button's Tag, which
            // must not be null.
            FilterViewParameters.parametersLookup.Clear();
            FilterInfo filterinfo = new FilterInfo();
            filterinfo.IsFilterApplied = false;
            filterinfo.FieldName = ((Button)e.Source).Tag.ToString();

            FilterViewParameters.parametersLookup.Add("Clear", filterinfo);

        }

        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            // The single entry written here is keyed Ok with IsFilterApplied true.
            FilterViewParameters.parametersLookup.Clear();
            FilterInfo filterinfo = new FilterInfo();
            filterinfo.IsFilterApplied = true;
            filterinfo.FieldName = ((Button)e.Source).Tag.ToString();
            FilterViewParameters.parametersLookup.Add("Ok", filterinfo);

        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Popup_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a load that finds XamFilter.IsProject false publishes, and it then sets the
            // flag, so later loads stay silent while the flag is true. The chain of casts throws
            // if the popup's DataContext has another type, and nothing here catches that.
            if (XamFilter.IsProject == false)
            {
                string colunm_Key = ((ColumnSettings)((FilterMenuTrackingObject)((Popup)sender).DataContext).FilterColumnSettings).Column.Key;
                _EventAggregator = EventGetter._EventAggregator;
                _EventAggregator.GetEvent<GetProjectFilterMenuItems>().Publish(colunm_Key);
                XamFilter.IsProject = true;
            }
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no flag involved, each click publishes again. A missing CommandParameter or
                // an empty key skips the publish, and any exception is logged through
                // EventGetter._Logger instead of being thrown.
                Button button = (Button)sender;
                if (button.CommandParameter != null)
                {
                    string colunm_Key = ((CellControlBase)button.CommandParameter).Column.Key;
                    if (string.IsNullOrEmpty(colunm_Key) == false)
                    {
                        _EventAggregator = EventGetter._EventAggregator;
                        _EventAggregator.GetEvent<GetProjectFilterMenuItems>().Publish(colunm_Key);
                    }

                }

            }
            catch (Exception ex)
            {
                EventGetter._Logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }
    }

}
