/*
 * Code-behind for the main ribbon window. The constructor binds the injected view model and
 * subscribes to a group-change event from the event aggregator. When the window loads, it applies
 * the Aspose license and starts CefSharp if it is not already running. Selecting an outlook bar
 * group relabels the navigation pane toggle button with the group's header and navigates to that
 * group's default path. Credential fields select their whole content when they get focus.
 */
using CefSharp;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RenneBex
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : Infragistics.Windows.Ribbon.XamRibbonWindow
    {
        public Shell(ShellViewModel viewModel, IEventAggregator eventAggregator)
        {
            // Builds the XAML tree, which creates the outlookbar field that the handlers below
            // use.
            InitializeComponent();

            //Set Data Context to this View
            DataContext = viewModel;

            //register the loaded ceh event
            Loaded += Shell_Loaded;

            // Subscribe to the on change outlook bar group event
            eventAggregator.GetEvent<Infrastructure.ChangeOutlookBarGroupEvent>().Subscribe(ChangeOutlookBarGroup);

        }

        private void Shell_Loaded(object sender, RoutedEventArgs e)
        {
            // License Aspose Tasks and Resources 
            var lic = new Aspose.Tasks.License();
            // This runs every time Loaded fires, and WPF can raise that event more than once.
            lic.SetLicense("Aspose.Tasks.lic");

            // Initialize CEFsharp
            if (!Cef.IsInitialized)
            {
                var settings = new CefSharp.CefSettings();
                settings.LogSeverity = LogSeverity.Disable;
                settings.BrowserSubprocessPath = "CefSharp.BrowserSubprocess.exe";

                Cef.Initialize(settings);
            }
        }

        /// <summary>
        /// Compares each group's header text with the name, case-sensitively. Every matching group
        /// is selected and enabled, and nothing changes when no group matches.
        /// </summary>
        private void ChangeOutlookBarGroup(string groupHeaderName)
        {
            if (outlookbar != null)
            {
                if (outlookbar.Groups != null)
                {
                    foreach (Infragistics.Windows.OutlookBar.OutlookBarGroup group in outlookbar.Groups)
                    {
                        var header = group.Header.ToString();
                        if (header == groupHeaderName)
                        {
                            // Change selected group
                            group.IsSelected = true;

                            // Force enable navigation
                            group.IsEnabled = true;
                        }
                    }
                }
            }
        }

        private void XamOutlookBar_SelectedGroupChanged(object sender, RoutedEventArgs e)
        {
            var otlBar = (Infragistics.Windows.OutlookBar.XamOutlookBar)sender;
            // Only groups that implement IOutlookBarGroup are relabelled or navigate; other groups
            // are ignored.
            var newGroup = otlBar.SelectedGroup as RenneBex.Infrastructure.IOutlookBarGroup;

            if (newGroup != null)
            {
                //Change the Header of the Expanded Menu
                var HeaderedControl = newGroup as HeaderedContentControl;
                if (HeaderedControl != null)
                {
                    // Header is null when it is not a string, and the toggle button then gets null
                    // content.
                    string header = HeaderedControl.Header as string;
                    // Clearing the style and then assigning a new empty one replaces any earlier
                    // style on the options control.
                    outlookbar.NavigationPaneOptionsControlStyle = null;
                    Style contentStyle = new Style(typeof(Infragistics.Windows.OutlookBar.NavigationPaneOptionsControl));
                    outlookbar.NavigationPaneOptionsControlStyle = contentStyle;
                    Style toggleButtonStyle = new Style(typeof(ToggleButton));
                    toggleButtonStyle.Setters.Add(new Setter(Button.ContentProperty, header));

                    // ResourceDictionary.Add throws on a duplicate key, so the old toggle style is
                    // removed first.
                    outlookbar.Resources.Remove(Infragistics.Windows.OutlookBar.XamOutlookBar.NavigationPaneToggleButtonStyleKey);
                    outlookbar.Resources.Add(Infragistics.Windows.OutlookBar.XamOutlookBar.NavigationPaneToggleButtonStyleKey, toggleButtonStyle);
                }
                // Navigate to the workspace of the chosen group
                RenneBex.Infrastructure.Commands.NavigateCommand.Execute(newGroup.DefaultNavigationPath);
            }
        }
        /// <summary>
        /// Shared by text boxes and password boxes, so that typing replaces the existing entry.
        /// </summary>
        private void CredentialsFocussed(object sender, RoutedEventArgs e)
        {
            var textElement = sender as TextBoxBase;
            if (textElement == null)
            {
                var passwordElement = sender as PasswordBox;
                passwordElement.SelectAll();
            }
            else
                textElement.SelectAll();

        }
    }

}
