/*
 * Defines an attached property that pushes a bound collection of dates into a date navigator's
 * selection. When the property changes, the handler clears the navigator's selected dates and adds
 * each date from the new collection; a null value leaves the selection untouched.
 */
using Infragistics.Controls.Editors;
using Infragistics.Controls.Schedules;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace RenneBex.Infrastructure.Prism
{
    public class XamDateNavigatorProperties
    {
        /// <summary>
        /// The callback runs only when a different collection instance is set; adding dates to the
        /// already bound collection does not update the navigator.
        /// </summary>
        public static readonly DependencyProperty SelectedDatesProperty = DependencyProperty.RegisterAttached(
          "SelectedDates",
          typeof(ObservableCollection<DateTime>),
          typeof(XamDateNavigatorProperties),
          new PropertyMetadata(default(ObservableCollection<DateTime>), OnSelectedDatesChanged));

        public static void SetSelectedDates(XamDateNavigator dateNavigator, object value)
        {
            dateNavigator.SetValue(SelectedDatesProperty, value);
        }

        public static string GetSelectedDates(XamDateNavigator dateNavigator)
        {
            return dateNavigator.GetValue(SelectedDatesProperty) as string;
        }

        private static void OnSelectedDatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null is ignored, so clearing the binding does not clear the selection.
            if (e.NewValue == null)
            {
                return;
            }

            XamDateNavigator dp = (XamDateNavigator)d;
            try
            {
                // Any exception from clearing, casting or adding is swallowed, so a failure part
                // way leaves the selection partly updated without notice.
                dp.SelectedDates.Clear();
                var DateCollection = (ObservableCollection<DateTime>)e.NewValue;
                foreach (DateTime date in DateCollection)
                {
                    dp.SelectedDates.Add(date);
                }
            }
            catch { }
        }
    }
}
