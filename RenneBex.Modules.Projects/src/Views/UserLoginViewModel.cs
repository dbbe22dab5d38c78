/*
 * View model for a login dialog. Its bound user name, password, domain and role setters each make
 * the login command re-check whether it can run. On construction it loads the last saved domain
 * and role from the projects service. Login first checks the domain, then authenticates. On
 * success it closes the dialog, saves the domain and role, and passes the result to PortfolioUser.
 * A license check then decides between publishing role-based layout events and shutting the
 * application down. Any failure keeps the dialog open, sets ShowInvalidCredentials and shows a
 * matching error message.
 */
using System;
using System.Threading.Tasks;
using RenneBex.Infrastructure;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using Prism.Events;
using RenneBex.Infrastructure.Dialogs;
using CefSharp;
using Prism.Logging;
using System.Windows;
using Prism.Commands;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure.Setting;

namespace RenneBex.Modules.Projects.Views
{
    public class UserLoginViewModel : ProjectsViewModelBase
    {
        protected IProjectsService _projectsService;
        protected IProjectReaderService _projectReader;
        private bool _IsAuthorizeUser;
        private bool _showInvalidCredentials;
        private string _role;
        private bool _IsBusy;

        private IDialogService _dialogService { get; set; }
        public DelegateCommand<RibbonLessDialog> LoginCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }
        /// <summary>
        /// These public auto-properties back the bound properties. Assigning them directly skips
        /// both change notification and the command refresh.
        /// </summary>
        public string _userName { get; set; }
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
                // Each input change makes the bound login button query CanExecuteLoginCommand
                // again, so the button becomes enabled once all four fields are non-blank.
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

        public string _domain { get; set; }

        public string Domain
        {
            get { return _domain; }
            set
            {
                _domain = value;
                OnPropertyChanged("Domain");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsAuthorizeUser
        {
            get { return this._IsAuthorizeUser; }
            set
            {
                this._IsAuthorizeUser = value;
                this.OnPropertyChanged("IsAuthorizeUser");
            }
        }

        public bool ShowInvalidCredentials
        {
            get { return _showInvalidCredentials; }
            set
            {
                _showInvalidCredentials = value;
                this.OnPropertyChanged("ShowInvalidCredentials");
            }
        }

        public string _ErrorMessage { get; set; }
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set
            {
                _ErrorMessage = value;
                this.OnPropertyChanged("ErrorMessage");
            }
        }

        public string Role 
        {
            get {return _role; }
            set
            {
                _role = value;
                OnPropertyChanged("Role");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsBusy
        {
            get
            {
                return this._IsBusy;
            }
            set
            {
                // Change notification is raised only when the value actually changes, so repeated
                // assignments of the same value are silent.
                if (this._IsBusy != value)
                {
                    this._IsBusy = value;
                    this.OnPropertyChanged("IsBusy");
                }
            }
        }

        public UserLoginViewModel(IEventAggregator eventAggregator, IDialogService dialogService, IProjectsService projectsService, IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader,logger)
        {
            this._dialogService = dialogService;
            this._projectsService = projectsService;
            // The commands are created before GetDomain runs, because the Domain and Role setters
            // it triggers call LoginCommand.RaiseCanExecuteChanged.
            LoginCommand = new DelegateCommand<RibbonLessDialog>(ExecuteLoginCommand, CanExecuteLoginCommand);
            CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            ShowInvalidCredentials = false;
            GetDomain();
        }

        private void GetDomain()
        {
            // A saved configuration restores both the domain and the role. Without one, Role falls
            // back to the combo box's placeholder entry.
            ConfigurationModel configurationModel = _projectsService.LoadConfig();
            if (configurationModel != null)
            {
                Domain = configurationModel.Domain;
                Role = configurationModel.Role;
            }
            else
            {
                Role = "---- Select ----";
            }
        }

        protected virtual async void ExecuteLoginCommand(RibbonLessDialog dialog)
        {
            this.IsBusy = true;
            // The domain must be a well-formed absolute URI. A bare host name without a scheme
            // fails this check and shows the invalid-domain message without contacting any server.
            if (Uri.IsWellFormedUriString(this.Domain, UriKind.Absolute))
            {
                this.ShowInvalidCredentials = false;
                AuthenticationContext authenticationContext = await GetLoginResponse();
                if (authenticationContext.IsAuthorized)
                {
                    this.IsBusy = false;
                    // The dialog closes before the configuration is saved and the follow-up steps
                    // run, so any later dialogs appear without it.
                    dialog.Close();
                    // The role is rewritten for the context: "User" becomes "OrganizerUser", while
                    // "Organizer" passes through unchanged.
                    authenticationContext.Role = this.Role.Equals("User") ? "OrganizerUser" : this.Role;
                    authenticationContext.ClientApiBaseUri = this.Domain;
                    // The untranslated Role is saved, so the next GetDomain call restores "User"
                    // rather than "OrganizerUser" into the combo box.
                    this._projectsService.SaveConfig(new ConfigurationModel
                    {
                        Domain = this.Domain,
                        Role = Role
                    });

                    // The context goes to PortfolioUser before the code below reads
                    // PortfolioUser.UserRole and EnterpriseConnectionString.
                    PortfolioUser.SetUserInfo(authenticationContext);
                    bool showLicenseValidityToUser = await LicenseHelper.ShowLicenseValidityToUser(_logger);
                    if (showLicenseValidityToUser)
                    {
                        // The user's role is published so ribbon items can be hidden by role, and
                        // the project view's column layout is requested.
                        EventAggregator.GetEvent<HideProjectRibbonItemByRoleEvent>().Publish(PortfolioUser.UserRole);
                        this.EventAggregator.GetEvent<LayoutProjectColumnVisibilityEvent>().Publish("ProjectView".ToString());
                        // An Organizer who has no enterprise connection string is prompted with
                        // the database configuration dialog.
                        if (PortfolioUser.UserRole == RenneBex.Services.Role.Organizer && string.IsNullOrEmpty(PortfolioUser.EnterpriseConnectionString))
                        {
                            _dialogService.ShowModalDialog(string.Format("{0}","DatabaseConfigView"), ResourceStrings.DatabaseConfigDialog_Dialog_Title_Text);
                        }
                    }
                    else
                    {
                        //shutdwon
                        if(Cef.IsInitialized){
                            Cef.Shutdown();
                        }
                        // A failed license check ends the application. Cef.Shutdown runs only if
                        // Cef was initialized, and always before the WPF shutdown.
                        Application.Current.Shutdown();
                    }
                    
                }
                else
                {
                    this.ShowInvalidCredentials = true;
                    // A machine-code rejection gets its own message; every other failed
                    // authentication shows the invalid-credentials text.
                    if(authenticationContext.IsInvalidMachineCode)
                    {
                        this.ErrorMessage = ResourceStrings.Login_InvalidMachineCodeMessage_Text;
                    }
                    else
                    {
                        this.ErrorMessage = ResourceStrings.Login_InvalidCredentialsMessage_Text;
                    }
                    // IsBusy is cleared on each path that returns to the dialog, so the user can
                    // correct the input and try again.
                    this.IsBusy = false;
                }
            }
            else
            {
                this.ShowInvalidCredentials = true;
                this.ErrorMessage = ResourceStrings.Login_InvalidDomainMessage_Text;
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Organizers authenticate at the central address (appSetting OrganizerLoginApiBaseUri);
        /// every other role goes to the entered server and is sent as "OrganizerUser".
        /// </summary>
        private async Task<AuthenticationContext> GetLoginResponse()
        {
            // The model carries both the central Organizer address from app settings and the
            // entered domain; the service below is built with only one of them.
            var loginModel = new LoginModel()
            {
                Email = this.UserName,
                Password = this.Password,
                ApiBaseUri = System.Configuration.ConfigurationManager.AppSettings["OrganizerLoginApiBaseUri"],
                ClientDomain = this.Domain,
                Role = this.Role,
                IsTrialLicense = LicenseUpdater.IsTrialLicense
            };

            AuthenticationService authenticationService;

            // The comparison is exact and case-sensitive. "User" and the placeholder "---- Select
            // ----" both take the else branch; for example, Role "User" is sent as "OrganizerUser"
            // to the entered domain.
            if(loginModel.Role.Equals("Organizer"))
            {
                authenticationService = new AuthenticationService(loginModel.ApiBaseUri);
            }
            else
            {
                loginModel.Role = "OrganizerUser";
                authenticationService = new AuthenticationService(loginModel.ClientDomain);
            }


            var authenticationContext = await authenticationService.Authenticate(loginModel);

            return authenticationContext;
        }

        protected virtual bool CanExecuteLoginCommand(RibbonLessDialog obj)
        {
            // All four fields must contain non-whitespace text. A password of only spaces, for
            // example, keeps the login button disabled.
            if (string.IsNullOrWhiteSpace(this.UserName) || string.IsNullOrWhiteSpace(this.Password) || string.IsNullOrWhiteSpace(this.Domain) || string.IsNullOrWhiteSpace(this.Role))
            {
                return false;
            }
            return true;
        }

        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            // Cancelling exits the whole application, not just the dialog.
            dialog.Close();
            Application.Current.Shutdown();
        }

        protected virtual bool CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            // Cancel is always available, even while a login is in progress.
            return true;
        }
    }
}
