using Syrofen.Support.Library;
using Microsoft.Win32;
using System;
using System.IO;

namespace Syrofen.MX.Support
{
    /// <summary>
    /// This class is helper library used to determine whether MXDrainage is installed.
    /// </summary>
    public static class MXDraiangeLibrary
    {
        /// <summary>
        /// This check is designed for check whether MXDrainage is installed on user's machine
        /// </summary>
        /// <returns>True if found "PathName" string in  "SOFTWARE\Bentley\MX\08.11.09". False if missing.</returns>
        public static bool IsMXDrainageInstalled()
        {
            // Check the validity of MXDrainage registry setting.
            object objPathName = RegistryLibrary.GetValue(Registry.LocalMachine,
                GetMXDrainageRegistryPath(),
                "PathName");

            // A non-string value, such as a number or binary data stored under the same name,
            // counts as not installed, just like a missing value.
            if (null == objPathName || !(objPathName is string))
                return false;

            // Check whether this path is wrong
            if (!File.Exists(Convert.ToString(objPathName)))
                return false;

            return true;
        }

        /// <summary>
        /// The 32-bit view is tried first, so on a 64-bit machine a 32-bit install wins even when a
        /// native key also exists. The native path is returned unchecked and may not exist.
        /// </summary>
        public static string GetMXDrainageRegistryPath()
        {
            string mxRegistyWOW = @"SOFTWARE\Wow6432Node\Bentley\MX\08.11.09";

            if(Registry.LocalMachine.OpenSubKey(mxRegistyWOW) != null)
            {
                return mxRegistyWOW;
            }
            else
            {
                return @"SOFTWARE\Bentley\MX\08.11.09";
            }
        }
    }
}
