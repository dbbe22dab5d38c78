/*
 * Static properties keep the current license state for the whole process: machine code, status,
 * license code, trial flag, expiry date, remaining days, emails and a flag for an upgrade click. A
 * companion class fixes the status strings that LicenseStatus can be compared with, and the trial
 * account name and password.
 */
using System;

namespace RenneBex.Infrastructure
{
    public class LicenseUpdater
    {
        #region fields
        public static bool hasClickedToUpgradeLicense { get; set; }
        public static string MachineCode { get; set; }
        public static string LicenseStatus { get; set; }
        public static string LicenseCode { get; set; }
        public static bool IsTrialLicense { get; set; }
        public static DateTime DateExpires { get; set; }
        /// <summary>
        /// Int16, so the value ranges from -32768 to 32767.
        /// </summary>
        public static Int16 RemainingUsageDays { get; set; }
        public static bool HasMachineCode { get; set; }
        public static string Email { get; set; }
        public static string TrialUserEmail { get; set; }
        #endregion
    }

    public class LicenseConstant
    {
        #region fields
        public const string LICENSE_STATUS_TRIAL = "Trial";
        public const string LICENSE_STATUS_VALID = "Valid";
        public const string LICENSE_STATUS_EXPIRED = "Expired";
        public const string LICENSE_STATUS_INVALID = "Invalid license";

        public const string TRIAL_USER_NAME = "trial@vendor.example";
        public const string TRIAL_USER_PASSWORD = "<trial-user-password>";
        #endregion
    }
}
