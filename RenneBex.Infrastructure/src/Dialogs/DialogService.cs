/*
 * Opens RibbonLessDialog windows whose content is loaded by Prism navigation into the dialog's
 * content region. Each dialog gets its own child region manager so that region names inside it are
 * registered per window. The Show methods follow the same sequence: create the window, attach the
 * scoped manager, navigate, record the instance, configure it, then show it. They differ in
 * modality, taskbar and activation settings, and title handling. ShowLoginDialog returns its
 * window without showing it, and GetDialogInstance hands back whichever dialog was created last.
 */
using System.Windows;
using Prism.Regions;

namespace RenneBex.Infrastructure.Dialogs
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Instance of the dialog which is currently displayed
        /// </summary>
        private FrameworkElement _dialogInstance;

        /// <summary>
        /// Root region manager, used here only to create a scoped child manager for each dialog.
        /// </summary>
        private readonly IRegionManager _regionManager;

        public DialogService(IRegionManager regionManager)
        {
            this._regionManager = regionManager;
        }

        /// <summary>
        /// Builds the same RibbonLessDialog with the same settings as ShowRibbonLessDialog and
        /// shows it modelessly, so the call returns immediately.
        /// </summary>
        public void ShowRibbonDialog(string navigationUri, string dialogTitle)
        {
            var dialog = new RibbonLessDialog();

            // Create the new region manager for the dialog
            var scopedRegionManager = this._regionManager.CreateRegionManager();
            // Setting the attached region manager on the window makes regions declared inside it
            // register with the scoped manager, which the next line navigates.
            RegionManager.SetRegionManager(dialog, scopedRegionManager);

            // Let the region manager navigate to the given URI
            scopedRegionManager.RequestNavigate(RegionNames.ContentRegion, navigationUri);

            // Replaces any earlier value, so only the most recently created dialog is remembered.
            _dialogInstance = dialog;

            // Show the popup
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = true;
            dialog.ShowActivated = true;
            dialog.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/RenneBex.Infrastructure;component/Images/valbetra-logo-16.ico"));
            // A null or empty title leaves the window's existing title unchanged.
            if(!string.IsNullOrEmpty(dialogTitle))
            {
                dialog.Title = dialogTitle;
            }
            dialog.ResizeMode = System.Windows.ResizeMode.NoResize;
            // The variable is typed RibbonLessDialog, so this calls the dialog's own Show, which
            // hides Window.Show. That Show hooks up the view model's close request, icon and title
            // and offsets the window from earlier dialogs.
            dialog.Show();
        }

        /// <summary>
        /// Same steps and settings as ShowRibbonDialog, shown modelessly.
        /// </summary>
        public void ShowRibbonLessDialog(string navigationUri, string dialogTitle)
        {
            var dialog = new RibbonLessDialog();

            // Create the new region manager for the dialog
            var scopedRegionManager = this._regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(dialog, scopedRegionManager);

            // Let the region manager navigate to the given URI
            scopedRegionManager.RequestNavigate(RegionNames.ContentRegion, navigationUri);

            _dialogInstance = dialog;

            // Show the popup
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = true;
            dialog.ShowActivated = true;
            dialog.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/RenneBex.Infrastructure;component/Images/valbetra-logo-16.ico"));
            if(!string.IsNullOrEmpty(dialogTitle))
            {
                dialog.Title = dialogTitle;
            }
            dialog.ResizeMode = System.Windows.ResizeMode.NoResize;
            dialog.Show();
        }

        /// <summary>
        /// Modal variant: ShowDialog blocks until the window is closed. Unlike the other methods,
        /// it assigns the title without checking for null or empty.
        /// </summary>
        public void ShowFilterDialog(string navigationUri, string dialogTitle)
        {
            var dialog = new RibbonLessDialog();

            // Create the new region manager for the dialog
            var scopedRegionManager = this._regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(dialog, scopedRegionManager);

            // Let the region manager navigate to the given URI
            scopedRegionManager.RequestNavigate(RegionNames.ContentRegion, navigationUri);
            _dialogInstance = dialog;

            // Show the popup
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = true;
            dialog.ShowActivated = true;
            dialog.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/RenneBex.Infrastructure;component/Images/valbetra-logo-16.ico"));
            dialog.ResizeMode = System.Windows.ResizeMode.NoResize;
            dialog.Title = dialogTitle;
            // ShowDialog is Window's own method, so the dialog's Show logic (view model close
            // hook-up, icon, title tracking, repositioning) does not run for this window.
            dialog.ShowDialog();
        }

        /// <summary>
        /// Opens a new modal dialog with the given navigationUri as content.
        /// </summary>
        public void ShowModalDialog(string navigationUri, string dialogTitle)
        {
            // Modal by default, with exceptions chosen by exact title strings below.
            var dialog = new RibbonLessDialog();

            // Create the new region manager for the dialog
            var scopedRegionManager = this._regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(dialog, scopedRegionManager);

            // Let the region manager navigate to the given URI
            scopedRegionManager.RequestNavigate(RegionNames.ContentRegion, navigationUri);

            _dialogInstance = dialog;

            // Show the popup
            dialog.Owner = Application.Current.MainWindow;
            dialog.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/RenneBex.Infrastructure;component/Images/valbetra-logo-16.ico"));
            if(!string.IsNullOrEmpty(dialogTitle))
            {
                dialog.Title = dialogTitle;
            }
            dialog.ResizeMode = System.Windows.ResizeMode.NoResize;

            // From here on, dialogTitle must be non-null because Equals is called on it. This
            // exact, case-sensitive title gets a borderless window that stays out of the taskbar
            // and does not take focus when shown.
            if(dialogTitle.Equals("Connect to Enterprise database"))
            {
                dialog.WindowStyle = WindowStyle.None;
                dialog.ShowInTaskbar = false;
                dialog.ShowActivated = false;
            }
            else
            {
                dialog.ShowInTaskbar = true;
                dialog.ShowActivated = true;
            }

            // For either print-preview title (compared case-insensitively), the window is
            // configured but left unshown. It stays reachable through GetDialogInstance.
            if(!dialogTitle.Equals("Print Preview", System.StringComparison.OrdinalIgnoreCase) &&
               !dialogTitle.Equals("Activities Print Preview", System.StringComparison.OrdinalIgnoreCase))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Configures a window centred on the main window, hidden from the taskbar and not
        /// activated. It is returned unshown, so the caller decides between Show and ShowDialog.
        /// </summary>
        public RibbonLessDialog ShowLoginDialog(string navigationUri, string dialogTitle)
        {
            var dialog = new RibbonLessDialog();

            // Create the new region manager for the dialog
            var scopedRegionManager = this._regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(dialog, scopedRegionManager);

            // Let the region manager navigate to the given URI
            scopedRegionManager.RequestNavigate(RegionNames.ContentRegion, navigationUri);

            _dialogInstance = dialog;
            dialog.Owner = Application.Current.MainWindow;
            dialog.ShowInTaskbar = false;
            dialog.ShowActivated = false;
            dialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            dialog.Icon = System.Windows.Media.Imaging.BitmapFrame.Create(new System.Uri(@"pack://application:,,,/RenneBex.Infrastructure;component/Images/valbetra-logo-16.ico"));
            if(!string.IsNullOrEmpty(dialogTitle))
            {
                dialog.Title = dialogTitle;
            }
            dialog.ResizeMode = System.Windows.ResizeMode.NoResize;
            return dialog;
        }

        /// <summary>
        /// Returns the dialog from the latest Show or ShowLoginDialog call, or null if none has run
        /// yet. The window may already be closed.
        /// </summary>
        public FrameworkElement GetDialogInstance()
        {
            return _dialogInstance;
        }
    }
}
