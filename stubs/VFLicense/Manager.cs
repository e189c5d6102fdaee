// Stand-in for the outside VFLicense library. The installed licence is read from the registry
// (HKCU\SOFTWARE\Vellafen\licenses, one value per product) and checked with the licence server
// named by VFLICENSE_SERVER (default http://127.0.0.1:5003/). A server reply counts only if it
// decrypts with the vendor's public key (the one SolvoRio's LicenseService/Manager.cs holds) to
// "OK" or a future dd/MM/yyyy date; no private key is here, so nothing can make one.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using RSAEncryptionLib;

namespace VFLicense
{
    public static class Manager
    {
        public enum HardwareLicenseStrategy { CPU_MB_RAM };

        private const string PublicKey = "<RSAKeyValue><Modulus>vFcFHtlTW/Y+6B4X2HexAD/5llvn78K2C8X3sV8M/6T9Wz/HQ2QoJ221EumfBMLl9XGJxJV9b78CW4AWDpF+mRUG8sdCQ7t6HZv6b9kJVjw3T/rfHxJAmZdhjEwojiB746uIyOMUxMbxurjNkGHe0lwA36VClBhzjeNH+rMwenDDX7t5D1CSAjbHhHfL6OCBLEeV6Y8WwtEnBd7TrjLp7Krw80i9iI3cTDwQ0tiGrUW58tO5F7CMYUOsdg1ycPnKmpWi7nScwKL9AGwLhYCG36fg4mqFMzhaf3cIYLpKb3TMcZ1s0lEBxdys718Hr2DrBjwtwJqWlx9+bAeicddBgOZbAdJouzcIXp4aXJh1V8DkqNPppGjO5ahJvBw8WGPwIyg+QduXbXYMLC75DLZe2kd7PiXYLbhy5QV9g+JhjVxEuK30mEYnprU3tM645WrThaql7f0ExZWnEnshhuws6gScgrwhA6hrRmYmwB1oZf28iVFATGecuLYr9O8TQiVdGJwpk4jqkPkfK8nLckMsYP8azPPfJaK/6Bx8uDE+5ubc53CgEAof8ZZEju4gNXJZLrWCvGBpp9FgfQS+72xmJDT0OmkAo+z/w4DpembMHJYMrVwOCLdyn4k6I6xK/37ycdIp78hDGSTyjyNXfze0USs5C0oEVDrk7rUHJcfP7HM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private const string LicensesKey = @"SOFTWARE\Vellafen\licenses";

        private static HardwareLicenseStrategy strategy;
        public static bool justRevoked;
        public static bool s_currentLicenseIsPermanent;
        public static DateTime s_expiryDate;
        public static string currentProduct;

        public static void SetHardwareLicenseStrategy(HardwareLicenseStrategy s) => strategy = s;

        /// <summary>False when no licence is installed; an installed one must still be confirmed by the server.</summary>
        public static bool CheckValidLicenseInstalled(string product)
        {
            currentProduct = product;
            string licence = Installed(product);
            return licence != null && Ask("check", product, licence) == true;
        }

        /// <summary>Asks the server about the current product; a refused installed licence counts as revoked.</summary>
        public static Task<bool> CheckUpdatedLicense(bool installed) => Task.Run(() =>
        {
            string licence = installed ? Installed(currentProduct) : null;
            bool? answer = Ask("check", currentProduct, licence ?? "");
            justRevoked = licence != null && answer == false;
            return answer == true;
        });

        public static Task<bool> RegisterLicense(string key, string product) => Task.Run(() => Ask("register", product, key) == true);

        private static string Installed(string product)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LicensesKey))
                return key?.GetValue(product ?? "") as string;
        }

        /// <summary>
        /// Posts the request to the server: null when no server answers, false for a refusal (HTTP
        /// error) or a reply that fails the signature check; an accepted reply is installed for the product.
        /// </summary>
        private static bool? Ask(string action, string product, string key)
        {
            string server = Environment.GetEnvironmentVariable("VFLICENSE_SERVER") ?? "http://127.0.0.1:5003/";
            try
            {
                string reply;
                using (var client = new WebClient())
                    reply = Encoding.UTF8.GetString(client.UploadValues(server.TrimEnd('/') + "/" + action, new NameValueCollection
                        { { "product", product ?? "" }, { "key", key ?? "" }, { "strategy", strategy.ToString() } }));
                if (!Accept(reply.Trim())) return false;
                using (RegistryKey k = Registry.CurrentUser.CreateSubKey(LicensesKey))
                    k.SetValue(product ?? "", reply.Trim());
                return true;
            }
            catch (WebException e) when (e.Response == null)
            {
                return null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool Accept(string licence)
        {
            var rsa = new RSAEncryption();
            rsa.LoadPublicFromString(PublicKey);
            string msg = Encoding.UTF8.GetString(rsa.PublicDecryption(Convert.FromBase64String(licence)));
            if (msg == "OK")
            {
                s_currentLicenseIsPermanent = true;
                return true;
            }
            if (!DateTime.TryParseExact(msg, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime expiry)
                || expiry <= DateTime.Now)
                return false;
            s_currentLicenseIsPermanent = false;
            s_expiryDate = expiry;
            return true;
        }
    }
}
