/*
 * Declares the contract for starting and stopping a licensing session and for reading the current
 * license, its site data and a stored window owner. Every member except UnInitializeLicensingModel
 * takes a pwd integer as its first argument. In the implementation shown, the license getters and
 * setters read state created by InitializeLicensingModel, so that call comes first and
 * UnInitializeLicensingModel comes last.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Licensing
{
    /// <summary>
    /// Every bool return value and bool parameter is marshaled as UnmanagedType.U1, a single byte,
    /// instead of the four-byte default, so native and COM callers must use a one-byte boolean.
    /// </summary>
    public interface ILicensingModel
    {
        /// <summary>
        /// appName and appVersion pick the product release whose license is started and kept for
        /// the later getters.
        /// </summary>
        void InitializeLicensingModel(int pwd, string appName, string appVersion);
        void UnInitializeLicensingModel();
        int get_WindowOwner(int pwd);
        void set_WindowOwner(int pwd, int windowOwner);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_IsUsingXMLicensing(int pwd);
        int get_XM_License_DaysUntilDisabled(int pwd);
        string get_XM_License_ExpirationDate(int pwd);
        string get_XM_License_FeatureString(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsAnalysisEnabled(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsArcGISEnabled(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsAutoCADEnabled(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsCheckedOutLicense(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsConfigured(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsDefault(int pwd);
        /// <summary>
        /// Writes to the license itself rather than to a local copy, so later reads of IsDefault
        /// see the new value.
        /// </summary>
        void set_XM_License_IsDefault(int pwd, [MarshalAs(UnmanagedType.U1)] bool isDefault);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsMicroStationEnabled(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsPrintingEnabled(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_NeedToNotify(int pwd);
        int get_XM_License_NumberAvailable(int pwd);
        string get_XM_License_OrganizationName(int pwd);
        string get_XM_License_SerialNumber(int pwd);
        int get_XM_License_SizeEnabled(int pwd);
        int get_XM_License_Type(int pwd);
        string get_XM_License_UserName(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_WasDefault(int pwd);
        void set_XM_License_WasDefault(int pwd, [MarshalAs(UnmanagedType.U1)] bool wasDefault);
        int get_XM_LicenseStatus(int pwd);
        string get_XM_Site_SelectServerName(int pwd);
        string get_XM_Site_ActivationKey(int pwd);
        string get_XM_Site_ID(int pwd);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_UnlimitedSize(int pwd);
        /// <summary>
        /// aboolMessage is passed through to the license along with the enabled check.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsAnalysisEnabledMessage(int pwd, [MarshalAs(UnmanagedType.U1)] bool aboolMessage);
        [return: MarshalAs(UnmanagedType.U1)]
        bool get_XM_License_IsPrintingEnabledMessage(int pwd, [MarshalAs(UnmanagedType.U1)] bool aboolMessage);
        /// <summary>
        /// Starts a license for the named app and version and returns a status code already mapped
        /// to the small integer range used by get_XM_LicenseStatus.
        /// </summary>
        int StartXMLicense(int pwd, string appName, string appVersion);
    }
}
