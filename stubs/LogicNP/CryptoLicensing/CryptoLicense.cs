// Stands in for LogicNP.CryptoLicensing (CryptoLicense, LicenseStatus), the licence server check: it always
// refuses. Every licence it checks is invalid, it has no evaluation state, and no key or code makes it valid.
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace LogicNP.CryptoLicensing
{
    public enum LicenseStatus { Valid, Expired, IssueDateInvalid, InvalidSignature }

    public class CryptoLicense
    {
        public string ValidationKey { get; set; }
        public string LicenseCode { get; set; }
        public Assembly HostAssembly { get; set; }

        /// <summary>Never Valid: this stand-in cannot verify any licence code.</summary>
        public LicenseStatus Status { get { return LicenseStatus.InvalidSignature; } }
        public short RemainingUsageDays { get { return 0; } }
        public bool HasMachineCode { get { return false; } }
        public DateTime DateExpires { get { return DateTime.MinValue; } }
        public bool IsEvaluationLicense() { return false; }

        /// <summary>An identifier of this machine (a hash of its name), for the user to quote.</summary>
        public string GetLocalMachineCodeAsString()
        {
            using (var sha = SHA1.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)));
        }
    }
}
