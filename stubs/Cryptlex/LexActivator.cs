// Stand-in for the Cryptlex LexActivator licence SDK. Not the real product.
// It always refuses: no licence, trial or activation is ever granted (no key, setting, flag or date passes).
using System;

namespace Cryptlex
{
    public static class LexActivator
    {
        public enum PermissionFlags
        {
            LA_USER = 1
        }

        public enum Result
        {
            LA_OK = LexStatusCodes.LA_OK
        }

        private static string licenseKey;

        // Any product data and id are accepted: nothing is ever granted for them.
        public static void SetProductData(string productData)
        {
        }

        public static void SetProductId(string productId, PermissionFlags flags)
        {
        }

        public static void SetLicenseKey(string licenseKey)
        {
            LexActivator.licenseKey = licenseKey;
        }

        // No licence server answers this stand-in: an activation never succeeds.
        public static int ActivateLicense()
        {
            return string.IsNullOrWhiteSpace(licenseKey) ? LexStatusCodes.LA_E_LICENSE_KEY : LexStatusCodes.LA_E_INET;
        }

        public static int IsLicenseGenuine()
        {
            return LexStatusCodes.LA_FAIL;
        }

        public static int IsTrialGenuine()
        {
            return LexStatusCodes.LA_FAIL;
        }
    }

    public static class LexStatusCodes
    {
        public const int LA_OK = 0;
        public const int LA_FAIL = 1;
        public const int LA_E_INET = 48;
        public const int LA_E_LICENSE_KEY = 54;
    }

    public class LexActivatorException : Exception
    {
        public int Code { get; }
    }
}
