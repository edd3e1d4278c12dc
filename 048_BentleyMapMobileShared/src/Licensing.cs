/*
 * Reads the product version from the running assembly's file version resource and passes it with
 * the logger to MdlHelper.CheckLicense.
 */
using System.Reflection;
using Bentley.Map.Mobile.NativeApiWrapper;
using log4net;
using System.Diagnostics;

namespace Bentley.Map.Mobile.Shared
{
    public class Licensing
    {
        public static void CheckLicense(ILog logger)
        {
            string productVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
            MdlHelper.CheckLicense(productVersion, logger);
        }
    }
}
