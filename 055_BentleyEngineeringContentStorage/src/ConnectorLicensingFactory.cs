/*
 * Builds a connector license from a fixed product id and the product version stored in the file
 * metadata of the assembly that holds this code.
 */
using System.Reflection;
using System.Diagnostics;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Storage.Oracle
{
    public class ConnectorLicensingFactory : IConnectorLicensingFactory
    {
        const int LICENSE_PRODUCT_ID = 1691;
        public IConnectorLicensing CreateConnectorLicense() 
        {
            // Reading this assembly's own file ties the license version to this library rather
            // than to the host executable.
            string strFullPath = Assembly.GetExecutingAssembly().Location;
            FileVersionInfo fileInfo = FileVersionInfo.GetVersionInfo(strFullPath);
            string strProductVersion = fileInfo.ProductVersion.ToString();
            ConnectorLicensing oConnectorLicensing = new ConnectorLicensing(LICENSE_PRODUCT_ID, strProductVersion);
            return oConnectorLicensing;
        }
    }
}
