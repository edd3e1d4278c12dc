using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Net;

using Microsoft.Win32;

using Syrofen.LicensingFacade;

namespace Syrofen.RSS
{
    public class BentleyLicensingHelper
    {
        /// <summary>
        /// 1. Check the ProxyInformation
        /// 2. initialize the WebProxy object 
        /// 
        /// Expects a live license object
        /// </summary>
        public static bool ProxyCheckFromLicenseClient(ILicense license, out System.Net.WebProxy webProxy)
        {
            string proxyServerName = null;
            string user = null;
            string domain = null;
            string password = null;
            bool useWindowsAuthentication = false;

            bool configured = license.GetProxyInformation(ref proxyServerName,
                                                          ref useWindowsAuthentication,
                                                          ref user,
                                                          ref password,
                                                          GenerateProxyHandshack(license));

            // A null or empty server name means no proxy, so webProxy is null and the result is
            // false.
            if (!string.IsNullOrEmpty(proxyServerName))
            {
                if (useWindowsAuthentication)
                {
                    NetworkCredential cred = new NetworkCredential();
                    // Only a backslash after the first character splits the name: "corp\jo" gives
                    // domain "corp" and user "jo", while "\jo" is kept whole.
                    if (user.IndexOf('\\') > 0)
                    {
                        domain = user.Substring(0, user.IndexOf('\\'));
                        user = user.Substring(user.IndexOf('\\') + 1);
                        cred = new NetworkCredential(user, password, domain);
                    }
                    else
                    {
                        cred = new NetworkCredential(user, password);
                    }
                    // The false argument means local addresses are not bypassed.
                    webProxy = new System.Net.WebProxy(proxyServerName, false, null, cred);
                }
                else
                {
                    webProxy = new System.Net.WebProxy(proxyServerName);
                }
                return true;
            }
            webProxy = null;
            return false;
        }

        /// <summary>
        /// Proxy handshake.
        /// </summary>
        private static string GenerateProxyHandshack(ILicense license)
        {
            string computername = string.Empty;
            computername = license.GetComputerName();
            // Padding to at least four characters keeps the four-character substrings below in
            // range.
            string c = computername.PadRight(4);
            string c1 = c.ToLower();
            string c2 = c.ToUpper();
            // For the name "ab", c3 becomes "ab  ab  AB  AB  ", which is sixteen characters.
            string c3 = "";
            c3 += c1.Substring(0, 4);
            c3 += c1.Substring(c1.Length - 4, 4);
            c3 += c2.Substring(0, 4);
            c3 += c2.Substring(c2.Length - 4, 4);

            Random R = new Random();
            // Random.Next never returns a negative number, so offset is 0 to 9.
            int offset = R.Next() % 10;

            // Rotates c3 left by offset characters.
            string a = c3.Substring(offset);
            a += c3.Substring(0, offset);
            byte[] key;
            byte[] plainText = System.Text.Encoding.Unicode.GetBytes(a);
            SHA1 alg = new SHA1CryptoServiceProvider();
            // The UTF-16 bytes are hashed 127 plus offset times, and each round hashes the
            // previous digest.
            for (int i = 0; i < 127 + offset; i++)
            {
                key = plainText;
                plainText = alg.ComputeHash(key);
            }
            // The leading character carries offset as character code 67 to 76, followed by the
            // Base64 digest.
            string final = new string((char)(67 + offset), 1);
            final += Convert.ToBase64String(plainText);
            return final;
        }
    }
}
