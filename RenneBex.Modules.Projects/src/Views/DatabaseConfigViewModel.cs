/*
 * Runs a database login dialog. The UserName and Password bindings enable the login command.
 * Running it sends the credentials to an authentication service at the client web API address. If
 * the response is authorized, it publishes a user built from that response through SaveUserEvent.
 * IsAuthorizeUser gates both commands: before authorization only login can run, and after it only
 * cancel, which closes the dialog passed as the command parameter. ConnectStatus and
 * ShowInvalidCredentials report the outcome of every attempt, and IsBusy is true while a request
 * is in flight.
 */
using RenneBex.Business;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Services;
using Prism.Logging;
using Prism.Commands;
using Prism.Events;
using System;
using System.Threading.Tasks;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Business.DBModels;
using RenneBex.Business.WebApiModels;

namespace RenneBex.Modules.Projects.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public class DatabaseConfigViewModel:ProjectsViewModelBase
    {
        private IDialogService _dialogService {get;set;}
        protected IProjectsService _projectsService;
        protected IProjectReaderService _projectReader;

        public DelegateCommand<RibbonLessDialog> LoginCommand { get; private set; }
        public DelegateCommand<RibbonLessDialog> CancelCommand { get; private set; }
        
        
        public string _userName { get; set; }
        /// <summary>
        /// The setter re-queries the login command so the button follows the non-blank check in
        /// CanExecuteLoginCommand as the user types.
        /// </summary>
        public string UserName
        {
            get
            {
                return _userName;
            }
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
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _IsAuthorizeUser;
        /// <summary>
        /// Both CanExecute methods read this flag, so the setter refreshes both commands: setting
        /// it true disables login and enables cancel.
        /// </summary>
        public bool IsAuthorizeUser
        {
            get
            {
                return _IsAuthorizeUser;
            }
            set
            {
                _IsAuthorizeUser = value;
                OnPropertyChanged("IsAuthorizeUser");
                LoginCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        private Boolean _IsBusy;
        public Boolean IsBusy {
            get {
                return _IsBusy;
            }
            set {
                // A change notification is raised only when the value actually differs.
                if (_IsBusy != value) {
                    _IsBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
        
        private bool _showInvalidCredentials;
        public bool  ShowInvalidCredentials {
            get {
                return _showInvalidCredentials;
            }
            set {
                _showInvalidCredentials = value;
                OnPropertyChanged("ShowInvalidCredentials");
            }
        }


        public string _ConnectStatus { get; set; }
        public string ConnectStatus
        {
            get
            {
                return _ConnectStatus;
            }
            set
            {
                _ConnectStatus = value;
                OnPropertyChanged("ConnectStatus");
            }
        }

        public DatabaseConfigViewModel(IEventAggregator eventAggregator,
            IDialogService dialogService, IProjectsService projectsService,IProjectReaderService projectReader, ILoggerFacade logger)
            : base(eventAggregator, dialogService, projectsService, projectReader, logger)
        {
            this._dialogService = dialogService;
            this._projectsService = projectsService;
            // Each command gets a predicate that the property setters above re-query whenever
            // UserName, Password or IsAuthorizeUser changes.
            LoginCommand = new DelegateCommand<RibbonLessDialog>(ExecuteLoginCommand, CanExecuteLoginCommand);
            CancelCommand = new DelegateCommand<RibbonLessDialog>(ExecuteCancelCommand, CanExecuteCancelCommand);
            ShowInvalidCredentials = false;
        }

        /// <summary>
        /// Because this is async void, any exception from the request is caught here and shown as
        /// ConnectStatus. IsBusy is reset on each of the three exits.
        /// </summary>
        protected virtual async void ExecuteLoginCommand(RibbonLessDialog dialog)
        {
            this.IsBusy = true;
            UserContext loginResponse;
            try
            {
                loginResponse = await GetLoginResponse();
            }
            catch (Exception ex)
            {
                this.ConnectStatus = ex.Message;
                this.ShowInvalidCredentials = true;
                this.IsBusy = false;
                return;
            }
            // On a failed login IsAuthorizeUser stays false, so login remains available for
            // another attempt.
            this.IsAuthorizeUser = loginResponse.IsAuthorized;
            if (this.IsAuthorizeUser)
            {                               
                this.ConnectStatus = ResourceStrings.MSSQL_Connection_successfullyconnectedMessage_Text;
                // ShowInvalidCredentials is also set on success, so the status line shows the
                // success message too.
                this.ShowInvalidCredentials = true;
                // Copies the id, name, password, connection and role from the response into the
                // database user model that subscribers receive.
                var eulaUser= new RenneBex.Business.DBModels.User()
                { UserId = loginResponse.UserId, UserName = loginResponse.UserName, Password = loginResponse.Password, DBConnection = loginResponse.DBConnection,Role= loginResponse.Role };

                this.EventAggregator.GetEvent<SaveUserEvent>().Publish(eulaUser);
                this.IsBusy = false;
                
            }
            else
            {
                this.ConnectStatus = ResourceStrings.DatabaseConfigDialog_InvalidUserMessage_Text;
                this.ShowInvalidCredentials = true;
               this.IsBusy = false;
            }
        }

        /// <summary>
        /// Sends UserName as the email together with a fixed "OrganizerUser" role.
        /// PortfolioUser.ClientWebApiUri serves both as the client domain and as the address a new
        /// AuthenticationService is built for on each call.
        /// </summary>
        private async Task<UserContext> GetLoginResponse()
        {
                LoginModel loginModel = new LoginModel();
                loginModel.Email = this.UserName;
                loginModel.Password = this.Password;
                loginModel.ClientDomain = PortfolioUser.ClientWebApiUri;
                loginModel.Role = "OrganizerUser";
                AuthenticationService authenticationService = new AuthenticationService(loginModel.ClientDomain);
                UserContext loginResponse = await authenticationService.ConnectToEnterpriseDB(loginModel);

            return loginResponse;
        }

        protected virtual Boolean CanExecuteLoginCommand(RibbonLessDialog obj)
        {
            // For example, UserName "a" with Password " " returns false, because whitespace-only
            // input counts as blank.
            if (String.IsNullOrWhiteSpace(this.UserName) || string.IsNullOrWhiteSpace(this.Password) || this.IsAuthorizeUser)
            {
                return false;
            }
           return true;
        }

        protected virtual void ExecuteCancelCommand(RibbonLessDialog dialog)
        {
            dialog.Close();
        }

        /// <summary>
        /// Cancel is enabled only after a successful login.
        /// </summary>
        protected virtual Boolean CanExecuteCancelCommand(RibbonLessDialog dialog)
        {
            if(this.IsAuthorizeUser)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same rule as the cancel command: the dialog may close only once the user is
        /// authorized.
        /// </summary>
        public Boolean CanCloseDialog()
        {
            if(this.IsAuthorizeUser)
            {
                return true;
            }
            return false;
        }
    }
}
