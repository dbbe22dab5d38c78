/*
 * Warns the user when the license expires within about a month and, if they choose to upgrade,
 * posts the license details to a web API. ShowActivityLicenseValidityToUser checks the expiry
 * window and awaits UpgradeUserLicense. That method shows the dialog, may ask for an email, and
 * builds a LicenseModel from static LicenseUpdater and PortfolioUser state before sending it. The
 * caller discards the returned string.
 */
using RenneBex.Business;
using RenneBex.Business.WebApiModels;
using RenneBex.Infrastructure;
using RenneBex.Infrastructure.Dialogs;
using RenneBex.Modules.Activities.Resources;
using RenneBex.Services;
using Prism.Logging;
using System;
using System.Threading.Tasks;

namespace RenneBex.Modules.Activities
{
    public class LicenseHelper
    {
        public static bool isLicenseChecked = false;

        // Upgrade License to User Text Disaply 
        public static async void ShowActivityLicenseValidityToUser(ILoggerFacade _logger)
        {
            // The method is async void, so callers can neither await it nor see its errors. Every
            // failure, including one thrown inside the awaited upgrade, is caught here and logged
            // at high priority.
            try
            {
                string DisplayText = ResourceStrings.LicenseDisplayText;
                string DisplayText1 = ResourceStrings.LicenseDisplayText1;
                //Checking License expires today or within the next month
                if (DateTime.Now.ToShortDateString() == LicenseUpdater.DateExpires.ToShortDateString() ||
                    DateTime.Now < LicenseUpdater.DateExpires &&
                    DateTime.Now > LicenseUpdater.DateExpires.AddDays(-31))
                {
                    // This is reached when today's short date equals the expiry's, or when now
                    // lies between 31 days before expiry and expiry (&& binds before ||). An
                    // expiry 10 days away shows the dialog and one 40 days away does not. On the
                    // expiry day it shows even after the expiry time has passed.
                    string licenseExpiryValidText = ResourceStrings.License_Valid_till + " " + LicenseUpdater.DateExpires.ToString("dd/MM/yyyy");
                    await UpgradeUserLicense(licenseExpiryValidText, DisplayText, DisplayText1, PortfolioUser.RoleName);

                }
            }
            catch (Exception ex)
            {
                _logger.Log(ex.ToString(), Category.Exception, Priority.High);
            }
        }


        /// <summary>
        /// Returns an empty string unless the dialog result is Yes and the upgrade-click flag is
        /// set, or when the email step leaves no address.
        /// </summary>
        private async static Task<string> UpgradeUserLicense(string title, string DisplayText, string DisplayText1, string role)
        {
            string email = PortfolioUser.Email;
            //Display messagebox with License Expiry Text and DYnamic Disaply Text
            var dialogResult = MsgBox.Show(title, DisplayText, DisplayText1, LicenseUpdater.MachineCode, MessageBoxButtons.OK);
            if (dialogResult == InteractionResult.Yes && LicenseUpdater.hasClickedToUpgradeLicense == true)
            {
                // Only a trial license with no machine code and the "User" role asks for an email.
                // If that dialog isn't confirmed, PortfolioUser.Email is kept.
                if (LicenseUpdater.HasMachineCode == false && LicenseUpdater.IsTrialLicense == true && role == "User")
                {
                    var dialogResult1 = MsgBox.ShowEmailView("Confirm Email", "Please enter an Email.", MessageBoxButtons.OK);
                    if (dialogResult1 == InteractionResult.Yes)
                    {
                        if (!string.IsNullOrEmpty(LicenseUpdater.Email))
                            email = LicenseUpdater.Email;
                        else
                            return string.Empty;
                    }
                }
                WebApiHelper apiHelper = null;
                string convertedDate = string.Empty;
                // Expiry carries the status text for invalid or expired licenses and otherwise the
                // date as dd/MM/yyyy.
                if (LicenseUpdater.LicenseStatus == "Invalid license")
                {
                    convertedDate = "Invalid license";
                }
                else if (LicenseUpdater.LicenseStatus == "Expired")
                {
                    convertedDate = "Expired";
                }
                else
                {
                    convertedDate = LicenseUpdater.DateExpires.ToString("dd/MM/yyyy");
                }
                var licenseModel = new LicenseModel()
                {
                    Email = email,
                    UserId = PortfolioUser.Id,
                    MachineCode = LicenseUpdater.MachineCode,
                    IsTrialLicense = LicenseUpdater.IsTrialLicense,
                    Expiry = convertedDate,
                    Content = LicenseUpdater.LicenseCode,
                    Role = role
                };

                // EnterpriseUser posts to the client's API base URI, and every other role uses the
                // ActivitiesLicenseApiBaseUri app setting.
                if (role == "EnterpriseUser")
                {
                    apiHelper = new WebApiHelper(PortfolioUser.ClientWebApiUri);
                }
                else
                {
                    apiHelper = new WebApiHelper(System.Configuration.ConfigurationManager.AppSettings["ActivitiesLicenseApiBaseUri"]);
                }

                return await apiHelper.UpgradeLicense(licenseModel);
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
