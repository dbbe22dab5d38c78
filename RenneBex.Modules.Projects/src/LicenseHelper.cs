/*
 * Checks the installed license file and reports the result to the user. CheckLicenseValidity reads
 * license.lic beside the entry assembly and runs it through a CryptoLicense object. It copies the
 * machine code, remaining days, expiry and a status text into static LicenseUpdater state.
 * ShowLicenseValidityToUser reads that state, so it has to run after the check, and shows a
 * message box when the license is expired, invalid or close to expiry. When the user confirms and
 * has chosen to upgrade, UpgradeUserLicense sends a LicenseModel built from the same state to a
 * web API and returns the reply text.
 */
using LogicNP.CryptoLicensing;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Projects.Resources;
using RenneBex.Services;
using Prism.Logging;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using RenneBex.Business.WebApiModels;

namespace RenneBex.Modules.Projects
{
    public class LicenseHelper
    {
        /// <summary>
        /// Set to true only on the valid and evaluation paths, so an expired or invalid result
        /// leaves it false and the next call runs the whole check again.
        /// </summary>
        public static bool isLicenseChecked;
        public static void CheckLicenseValidity(ILoggerFacade _logger)
        {
            if (isLicenseChecked == false)
            {
                CryptoLicense cryptoLicense = new CryptoLicense();
                cryptoLicense.ValidationKey = "YOUR_VALIDATION_KEY";
                var licenseCode = string.Empty;
                try
                {
                    string appPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    // Any read failure, such as a missing license.lic, goes to the catch block,
                    // which shuts the application down.
                    licenseCode = File.ReadAllText(appPath + Path.DirectorySeparatorChar + "license.lic");
                    // The raw license text is also kept in LicenseUpdater because the upgrade
                    // request later sends it as the model's Content.
                    LicenseUpdater.LicenseCode = cryptoLicense.LicenseCode = licenseCode;
                    cryptoLicense.HostAssembly = Assembly.GetEntryAssembly();
                    LicenseUpdater.MachineCode = cryptoLicense.GetLocalMachineCodeAsString();
                    LicenseUpdater.RemainingUsageDays = cryptoLicense.RemainingUsageDays;
                    LicenseUpdater.HasMachineCode = cryptoLicense.HasMachineCode;
                    if (cryptoLicense.Status == LicenseStatus.IssueDateInvalid || cryptoLicense.Status == LicenseStatus.Expired)
                    {
                        LicenseUpdater.LicenseStatus = "Expired";
                    }
                    else if (cryptoLicense.Status.ToString().Contains(LicenseStatus.Expired.ToString()) || cryptoLicense.Status.ToString().Contains(LicenseStatus.IssueDateInvalid.ToString()))
                    {
                        LicenseUpdater.LicenseStatus = "Expired";
                    }
                    else if (cryptoLicense.Status != LicenseStatus.Valid)
                    {
                        LicenseUpdater.LicenseStatus = "Invalid license";
                    }
                    else if ((cryptoLicense.IsEvaluationLicense()))
                    {
                        isLicenseChecked = true;
                        // The evaluation license is treated as a trial only when
                        // LicenseUpdater.DateExpires holds no real date yet; otherwise that stored
                        // date is replaced with the license's own expiry.
                        if ((LicenseUpdater.DateExpires == DateTime.MinValue) || (LicenseUpdater.DateExpires == DateTime.MaxValue))
                        {
                            LicenseUpdater.IsTrialLicense = true;
                            if (cryptoLicense.RemainingUsageDays == 0)
                            {
                                LicenseUpdater.LicenseStatus = "Expired";
                            }
                            else
                            {
                                LicenseUpdater.LicenseStatus = "Trial";
                                // Adds one day beyond the remaining count: with 5 days left at
                                // noon on the 1st, the stored expiry becomes noon on the 7th.
                                LicenseUpdater.DateExpires = DateTime.Now.AddDays(cryptoLicense.RemainingUsageDays + 1);
                            }
                        }
                        else
                        {
                            LicenseUpdater.LicenseStatus = "Valid";
                            LicenseUpdater.DateExpires = cryptoLicense.DateExpires;
                        }
                    }
                    else
                    {
                        isLicenseChecked = true;
                        LicenseUpdater.LicenseStatus = "Valid";
                        LicenseUpdater.DateExpires = cryptoLicense.DateExpires;
                    }
                }
                catch (Exception ex)
                {
                    _logger.Log(ex.ToString(), Category.Exception, Priority.High);

                    // The embedded browser runtime is closed only if it was started; after that
                    // the WPF application is asked to shut down.
                    if (CefSharp.Cef.IsInitialized == true)
                    {
                        CefSharp.Cef.Shutdown();
                    }
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Returns false for an expired or invalid license and true otherwise, including after a
        /// warning dialog; any exception, such as one from a null LicenseStatus, is logged and also
        /// gives false.
        /// </summary>
        public static async Task<bool> ShowLicenseValidityToUser(ILoggerFacade _logger)
        {
            try
            {
                string DisplayText = ResourceStrings.LicenseDisplayText;
                string DisplayText1 = ResourceStrings.LicenseDisplayText1;
                if (LicenseUpdater.LicenseStatus.Equals("Expired"))
                {
                    var title1 = ResourceStrings.License_Expired;
                    // The upgrade reply is not used here; the caller only learns that the license
                    // cannot be used.
                    string result1 = await UpgradeUserLicense(title1, DisplayText, DisplayText1, PortfolioUser.RoleName);
                    return false;
                }
                else if (LicenseUpdater.LicenseStatus.Equals("Invalid license"))
                {
                    var title1 = ResourceStrings.License_is_invalid;
                    string result1 = await UpgradeUserLicense(title1, DisplayText, DisplayText1, PortfolioUser.RoleName);
                    return false;
                }
                else if (DateTime.Now.ToShortDateString() == LicenseUpdater.DateExpires.ToShortDateString() || (DateTime.Now < LicenseUpdater.DateExpires && DateTime.Now > LicenseUpdater.DateExpires.AddDays(-31)))
                {
                    // In this custom format the '/' is replaced by the current culture's date
                    // separator.
                    var title1 = ResourceStrings.License_Valid_till + " " + LicenseUpdater.DateExpires.ToString("dd/MM/yyyy");
                    string result1 = await UpgradeUserLicense(title1, DisplayText, DisplayText1, PortfolioUser.RoleName);
                }
                return true;
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
                return false;
            }
        }

        private static async Task<string> UpgradeUserLicense(string title, string DisplayText, string DisplayText1)
        {
            var result = MsgBox.Show(title, DisplayText, DisplayText1, LicenseUpdater.MachineCode, MessageBoxButtons.OK);
            if (result == InteractionResult.Ok && LicenseUpdater.hasClickedToUpgradeLicense)
            {
                var model = new LicenseModel
                {
                    UserId = PortfolioUser.Id,
                    MachineCode = LicenseUpdater.MachineCode,
                    IsTrialLicense = LicenseUpdater.IsTrialLicense,
                    Expiry = LicenseUpdater.DateExpires.ToShortDateString(),
                    Content = LicenseUpdater.LicenseCode,
                };
                var helper = new WebApiHelper(PortfolioUser.ClientWebApiUri);
                var finalResult = await helper.UpgradeLicense(model);
                return finalResult;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Shows the license dialog and sends an upgrade request only when OK comes back and
        /// LicenseUpdater.hasClickedToUpgradeLicense is set; in every other case it returns an
        /// empty string and makes no web call.
        /// </summary>
        private static async Task<string> UpgradeUserLicense(string title, string DisplayText, string DisplayText1, string role)
        {
            var email = PortfolioUser.Email;
            var result = MsgBox.Show(title, DisplayText, DisplayText1, LicenseUpdater.MachineCode, MessageBoxButtons.OK);
            if (result == InteractionResult.Ok && LicenseUpdater.hasClickedToUpgradeLicense)
            {
                // A fixed shared email marks an account with no real address, so the user is asked
                // for one. Cancelling the prompt keeps the shared email, while confirming with an
                // empty entry ends the method with an empty string.
                if (PortfolioUser.Email == "trial@vendor.example")
                {
                    var res = MsgBox.ShowEmailView("Confirm Email", "Please enter an Email.", MessageBoxButtons.OK);
                    if (res == InteractionResult.Ok)
                    {
                        if (!string.IsNullOrEmpty(LicenseUpdater.Email))
                        {
                            email = LicenseUpdater.Email;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }

                }
                WebApiHelper helper = null;
                string expiry = string.Empty;
                // When the license cannot be used, Expiry carries the status text instead of a
                // date, so the server gets either a dd/MM/yyyy date or one of these two phrases.
                if (LicenseUpdater.LicenseStatus == "Invalid license")
                {
                    expiry = "Invalid license";
                }
                else if (LicenseUpdater.LicenseStatus == "Expired")
                {
                    expiry = "Expired";
                }
                else
                {
                    expiry = LicenseUpdater.DateExpires.ToString("dd/MM/yyyy");
                }
                var model = new LicenseModel
                {
                    Email = email,
                    UserId = PortfolioUser.Id,
                    MachineCode = LicenseUpdater.MachineCode,
                    IsTrialLicense = LicenseUpdater.IsTrialLicense,
                    Expiry = expiry,
                    Content = LicenseUpdater.LicenseCode,
                    Role = role
                };
                // Enterprise users are sent to their client's own web API; every other role uses
                // the LicenseApiBaseUri app setting.
                if (role == "EnterpriseUser")
                {
                    helper = new WebApiHelper(PortfolioUser.ClientWebApiUri);
                }
                else
                {
                    helper = new WebApiHelper(System.Configuration.ConfigurationManager.AppSettings["LicenseApiBaseUri"]);
                }
                var finalResult = await helper.UpgradeLicense(model);
                return finalResult;
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
