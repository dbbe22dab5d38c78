/*
 * Backs the login dialog. It holds the typed user name and password and enables login only when
 * both are non-blank. Login authenticates against the configured web API. On success it closes the
 * dialog, stores the user info and checks license validity, then either publishes role and layout
 * events or shuts the application down. On failure the dialog stays open and shows a message
 * chosen by whether the machine code was rejected; cancelling shuts the application down.
 */
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using CefSharp;
using Prism.Commands;
using Prism.Events;
using Prism.Logging;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace RenneBex.Modules.Projects.Views
{
    public class NonEnterpriseLoginViewModel : ProjectsViewModelBase
    {
        protected IProjectsService _projectsService;
        private IDialogService _dialogService { get; set; }
        public DelegateCommand<RibbonLessDialog> LoginCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }
        protected IProjectReaderService _projectReader;

        public string _userName { get; set; }
        /// <summary>
        /// Each set re-queries the login command's CanExecute, so the button follows the fields as
        /// the user types; Password behaves the same way.
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string _password { get; set; }
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _IsAuthorizeUser;
        public bool IsAuthorizeUser
        {
            get { return _IsAuthorizeUser; }
            set
            {
                _IsAuthorizeUser = value;
                OnPropertyChanged("IsAuthorizeUser");
            }
        }

        private bool _showInvalidCredentials;

        /// <summary>
        /// This flag is set false only in the constructor, so after one failed attempt it stays
        /// true through later attempts.
        /// </summary>
        public bool ShowInvalidCredentials
        {
            get { return _showInvalidCredentials; }
            set 
            { 
                _showInvalidCredentials = value;
                OnPropertyChanged("ShowInvalidCredentials");
            }
        }

        public string _ErrorMessage { get; set; }
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                _ErrorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        private bool _IsBusy;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { if (_IsBusy != value) { _IsBusy = value; OnPropertyChanged("IsBusy"); } }
        }

        public NonEnterpriseLoginViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger
            )
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            _dialogService = dialogService;
            _projectsService = projectsService;
            _logger = logger;
            // The commands are built before any property is set, because the UserName and Password
            // setters call LoginCommand.RaiseCanExecuteChanged and would reach a null command
            // otherwise.
            this.LoginCommand = new DelegateCommand<RibbonLessDialog>(ExecuteLoginCommand, CanExecuteLoginCommand);
            this.CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);

            ShowInvalidCredentials = false;

            // With no machine code, fixed trial credentials fill both fields. This enables the
            // login command at once and makes the view focus the login button.
            if (!LicenseUpdater.HasMachineCode)
            {
                UserName = "trial@sample-vendor.example";
                Password = "<TRIAL_PASSWORD>";
            }
        }

        /// <summary>
        /// Runs as async void from the command, so nothing awaits it; IsBusy goes true before the
        /// request and back to false on both the authorized and the rejected path.
        /// </summary>
        protected virtual async void ExecuteLoginCommand(RibbonLessDialog dialog)
        {
            IsBusy = true;
            var result = await this.GetLoginResponse();

            if (result.IsAuthorized)
            {
                IsBusy = false;
                dialog.Close();
                // PortfolioUser must hold the authenticated info before its Email is compared
                // below and before PortfolioUser.UserRole is published.
                PortfolioUser.SetUserInfo(result);
                // Only the fixed trial address is written to LicenseUpdater.TrialUserEmail, and
                // this happens before the license validity check.
                if (PortfolioUser.Email == "trial@sample-vendor.example")
                    LicenseUpdater.TrialUserEmail = PortfolioUser.Email;
                var isValidLicense = await LicenseHelper.ShowLicenseValidityToUser(_logger);
                if (isValidLicense)
                {
                    EventAggregator.GetEvent<HideProjectRibbonItemByRoleEvent>().Publish(PortfolioUser.UserRole);
                    EventAggregator.GetEvent<LayoutProjectColumnVisibilityEvent>().Publish("ProjectView");
                }
                else
                {
                    // An invalid license ends the program: CefSharp is shut down first, and only
                    // if it was initialized, then the WPF application.
                    if (Cef.IsInitialized)
                        Cef.Shutdown();
                    Application.Current.Shutdown();
                }
            }
            else
            {
                ShowInvalidCredentials = true;
                
                // A rejected machine code gets its own message; every other failure is reported as
                // invalid credentials.
                if (result.IsInvalidMachineCode) ErrorMessage = ResourceStrings.Login_InvalidMachineCodeMessage_Text;
                else ErrorMessage = ResourceStrings.Login_InvalidCredentialsMessage_Text;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds the request from the current fields against the base URI of the appSetting
        /// LoginApiBaseUri with role "User", using a new AuthenticationService for every attempt.
        /// </summary>
        private async Task<AuthenticationContext> GetLoginResponse()
        {
            var request = new LoginModel()
            {
                Email = this.UserName,
                Password = this.Password,
                ApiBaseUri = System.Configuration.ConfigurationManager.AppSettings["LoginApiBaseUri"],
                Role = "User"
            };
            var authService = new AuthenticationService(request.ApiBaseUri);
            return await authService.Authenticate(request);
        }

        protected virtual bool CanExecuteLoginCommand(RibbonLessDialog obj)
        {
            // A blank or whitespace-only field disables login; for example, a name of "  " returns
            // false whatever the password.
            if (string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(Password)) return false;
            return true;
        }

        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            // Cancelling closes the dialog and then shuts down the whole application, unlike the
            // folder dialog's cancel, which only closes.
            dialog.Close();
            Application.Current.Shutdown();
        }

        protected virtual bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            return true;
        }
    }
}
