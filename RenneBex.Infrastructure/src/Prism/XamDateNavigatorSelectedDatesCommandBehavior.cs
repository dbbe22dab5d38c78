/*
 * Forwards the navigator's selection to a command: on every selection change it copies the current
 * selected dates into a new ObservableCollection, stores that as the command parameter and
 * executes the command with it.
 */
using Infragistics.Controls.Editors;
using Infragistics.Controls.Schedules;
using Prism.Interactivity;
using System;
using System.Collections.ObjectModel;

namespace RenneBex.Infrastructure.Prism
{
    public class XamDateNavigatorSelectedDatesCommandBehavior : CommandBehaviorBase<XamDateNavigator>
    {
        public XamDateNavigatorSelectedDatesCommandBehavior(XamDateNavigator dateNavigator)
            : base(dateNavigator)
        {
            dateNavigator.SelectedDatesChanged += this.DateNavigator_SelectedDatesChanged;
        }

        void DateNavigator_SelectedDatesChanged(object sender, SelectedDatesChangedEventArgs e)
        {
            XamDateNavigator Nav = sender as XamDateNavigator;

            // A fresh copy each time, so later selection changes do not alter a parameter already
            // passed.
            CommandParameter = new ObservableCollection<DateTime>(Nav.SelectedDates);
            this.ExecuteCommand(CommandParameter);
        }
    }
}
