using System;
using System.Globalization;

namespace SFTPServer
{
    /// <summary>
    /// A licence key opens, with CryptorEngine.Decrypt, to "&lt;MAC address&gt;|&lt;expiry
    /// yyyyMMdd&gt;". Only a key for this machine's MAC address that has not yet expired passes.
    /// </summary>
    class LicenseCheck
    {
        DataProvider dp = new DataProvider();
        ErrorLogger el = new ErrorLogger();
        GlobalFunctions gf = new GlobalFunctions();

        /// <summary>
        /// An empty licenseKey checks the stored LicenseKey parameter. Every refusal is logged
        /// with its reason, and nothing is thrown.
        /// </summary>
        public bool checkLicense(string licenseKey)
        {
            if (licenseKey == "")
            {
                licenseKey = dp.getParameter("LicenseKey");
            }
            if (licenseKey == "")
            {
                el.WriteError("License: No license key found.");
                return false;
            }

            string[] parts;
            try
            {
                parts = CryptorEngine.Decrypt(licenseKey, true).Split('|');
            }
            catch
            {
                el.WriteError("License: The license key is not valid.");
                return false;
            }

            DateTime expiry;
            if (parts.Length != 2 || !DateTime.TryParseExact(parts[1], "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiry))
            {
                el.WriteError("License: The license key is not valid.");
                return false;
            }
            // A machine with no active Ethernet adapter has an empty MAC address, which no key matches.
            if (parts[0] == "" || parts[0] != gf.GetMacAddress())
            {
                el.WriteError("License: The license key is for another machine.");
                return false;
            }
            if (expiry < DateTime.Today)
            {
                el.WriteError("License: The license expired on " + expiry.ToString("yyyy-MM-dd") + ".");
                return false;
            }
            return true;
        }
    }
}
