/*
 * Decides whether the program is licensed. It uses a base64, RSA-processed message kept in the
 * current user's registry and, when needed, a fresh message downloaded from a license server.
 * checkValidLicense reads and decodes the stored value. getLicense fetches new text, runs the
 * private-key operation on it and writes the result back, so the next check finds it there. Both
 * methods share sMsg, rawLicense and the public expireDate, which end up holding the last plain
 * message.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Text;

using System.Net;


namespace SolvoRio.LicenseService
{
    public static class Manager
    {
        #region RSA Key

        //RSA PublicKey
        private static String pubKey = "<RSAKeyValue><Modulus>vFcFHtlTW/Y+6B4X2HexAD/5llvn78K2C8X3sV8M/6T9Wz/HQ2QoJ221EumfBMLl9XGJxJV9b78CW4AWDpF+mRUG8sdCQ7t6HZv6b9kJVjw3T/rfHxJAmZdhjEwojiB746uIyOMUxMbxurjNkGHe0lwA36VClBhzjeNH+rMwenDDX7t5D1CSAjbHhHfL6OCBLEeV6Y8WwtEnBd7TrjLp7Krw80i9iI3cTDwQ0tiGrUW58tO5F7CMYUOsdg1ycPnKmpWi7nScwKL9AGwLhYCG36fg4mqFMzhaf3cIYLpKb3TMcZ1s0lEBxdys718Hr2DrBjwtwJqWlx9+bAeicddBgOZbAdJouzcIXp4aXJh1V8DkqNPppGjO5ahJvBw8WGPwIyg+QduXbXYMLC75DLZe2kd7PiXYLbhy5QV9g+JhjVxEuK30mEYnprU3tM645WrThaql7f0ExZWnEnshhuws6gScgrwhA6hrRmYmwB1oZf28iVFATGecuLYr9O8TQiVdGJwpk4jqkPkfK8nLckMsYP8azPPfJaK/6Bx8uDE+5ubc53CgEAof8ZZEju4gNXJZLrWCvGBpp9FgfQS+72xmJDT0OmkAo+z/w4DpembMHJYMrVwOCLdyn4k6I6xK/37ycdIp78hDGSTyjyNXfze0USs5C0oEVDrk7rUHJcfP7HM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        
        //RSA PrivateKey
        private static String privKey = "RSA_PRIVATE_KEY_PLACEHOLDER";
        #endregion

        private static string rawLicense = "";
        public static string expireDate = "";

        /// <summary>
        /// Last plain license text: set by decoding in checkValidLicense, or overwritten with the
        /// server's text by getLicense.
        /// </summary>
        private static string sMsg = "";
        private static RSAEncryptionLib.RSAEncryption myRsa = new RSAEncryptionLib.RSAEncryption();

        public static bool checkValidLicense()
        {
            // Any exception while reading sends control to a server fetch, including ToString on a
            // null result when the value is absent. If that fetch fails the check returns false.
            try {
                rawLicense = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\licenses\", "license", null).ToString(); // Mono gives the default, not null, for a missing key
            }
            catch(Exception e1) {
                rawLicense = "";
                if (!getLicense()) { return false; }
            }

            RSAEncryptionLib.RSAEncryption myRsa1 = new RSAEncryptionLib.RSAEncryption();
            myRsa1.LoadPublicFromString(privKey);

            byte[] sEncryptMsg = Convert.FromBase64String(rawLicense);
            byte[] decryptedMsg = null;
            decryptedMsg = myRsa1.PublicDecryption(sEncryptMsg);
            sMsg = System.Text.Encoding.UTF8.GetString(decryptedMsg);
            expireDate = sMsg;

            // "OK" is accepted as a license with no expiry.
            if (sMsg == "OK" )
            {
                return true;
            }else {
                // Asks the server again. On success sMsg becomes the server's raw text; on failure
                // it keeps the decoded stored text. Either way it is checked for "OK" and then
                // read as a date.
                getLicense();
                if (sMsg == "OK")
                {
                    return true;
                }
                DateTime dt;
                // The message is read as a dd/MM/yyyy expiry date. If parsing fails, dt stays
                // DateTime.MinValue, so the comparison below is never negative and the check
                // returns false.
                DateTime.TryParseExact(sMsg, "dd/MM/yyyy",null, System.Globalization.DateTimeStyles.None, out dt);
                // Licensed only while the current local time is strictly before midnight at the
                // start of the expiry date.
                if (DateTime.Now.CompareTo(dt) < 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private static bool getLicense()
        {
            try
            {
                string msg = "";
                using (var client = new WebClient())
                {
                    client.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                    // The server address comes from the SOLVORIO_LICENSE_SERVER environment
                    // variable, falling back to a built-in address. The whole response body is
                    // taken as the license text.
                    msg = new System.IO.StreamReader(client.OpenRead(Environment.GetEnvironmentVariable("SOLVORIO_LICENSE_SERVER") ?? "http://203.0.113.10:5003/")).ReadToEnd();
                }
                sMsg = msg;
                expireDate = msg;
                byte[] encData_byte2 = System.Text.Encoding.UTF8.GetBytes(msg);
                myRsa.LoadPrivateFromString(privKey);
                byte[] result = myRsa.PrivateEncryption(encData_byte2);
                string encryptedData = Convert.ToBase64String(result);
                rawLicense = encryptedData;
                // Storing the encoded copy lets later checks succeed without contacting the
                // server.
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\Vellafen\licenses\", "license", encryptedData);
                return true;
            }
            catch (Exception e1)
            {
                return false;
            }
        }

        static string getSystemResume()
        {
            return "To-Do";
        }

        static bool updateLicense()
        {
            return true;
        }

    }
}
