/*
 * Wraps a facade License object for one application and exposes its properties through the
 * ILicensingModel members, each of which first calls CheckPassword(pwd). InitializeLicensingModel
 * builds a ProductRelease from the application's product id and version, starts the desktop
 * license, and keeps both the License and the status it returned. The license getters and setters
 * then read or write that License, so they need InitializeLicensingModel first and throw a
 * NullReferenceException after UnInitializeLicensingModel. Status values given to callers pass
 * through MappedXMLicenseStatus, and GetXMLicense keeps a per-product cache in two hashtables so
 * each feature license is started only once.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.LicensingFacade;

namespace Syrofen.Licensing
{
    public partial class SyrofenLicensingModel : ILicensingModel
    {
        /// <summary>
        /// Strings returned by ConvertBoolToYesNoString for true and for false.
        /// </summary>
        protected static string REGISTERED_YES;
        protected static string REGISTERED_NO;

        /// <summary>
        /// Value written by set_WindowOwner and returned unchanged by get_WindowOwner.
        /// </summary>
        private int m_windowOwner;
        /// <summary>
        /// Set to true by InitializeLicensingModel unless the desktop start reports
        /// E_SERIAL_TYPE_MISMATCH.
        /// </summary>
        private bool m_isUsingXMLicensing;
        /// <summary>
        /// Application license started by InitializeLicensingModel; it is null before that call and
        /// after UnInitializeLicensingModel.
        /// </summary>
        private License m_pXMLicense;
        /// <summary>
        /// Raw facade status from the last InitializeLicensingModel start, translated only when
        /// get_XM_LicenseStatus reads it.
        /// </summary>
        private LicenseStatus m_xmLicenseStatus;
        /// <summary>
        /// Both tables are keyed by ProductId and filled together by GetXMLicense: one holds the
        /// started License, the other holds the status its start returned.
        /// </summary>
        private Hashtable m_pFeatureLicenses;
        private Hashtable m_pFeatureLicenseStatuses;

        public SyrofenLicensingModel()
        {
        }

        public virtual void InitializeLicensingModel(int pwd, string appName, string appVersion)
        {
            ProductRelease pRelease = null;
            CheckPassword(pwd);
            // Cleared first so that if the default lookup below throws, the field holds null and
            // not the previous license.
            m_pXMLicense = null;
            // The facade is assumed to be in use; only a serial type mismatch from StartDesktop
            // turns this flag off.
            m_isUsingXMLicensing = true;
            ProductId productID = get_ProductIdForApp(appName);
            pRelease = new ProductRelease(productID, appVersion);
            m_pXMLicense = License.Default(pRelease);
            // The License is kept whatever status comes back, so the getters still read it when
            // the start did not succeed.
            m_xmLicenseStatus = m_pXMLicense.StartDesktop(true);
            if (m_xmLicenseStatus == LicenseStatus.E_SERIAL_TYPE_MISMATCH)
            {
                m_isUsingXMLicensing = false;
            }
        }

        /// <summary>
        /// Disposes the application license if there is one and clears the field; a second call
        /// sees null and only reassigns null. m_xmLicenseStatus and the feature cache keep their
        /// values.
        /// </summary>
        public virtual void UnInitializeLicensingModel()
        {
            License pLicense = m_pXMLicense;
            if (pLicense != null)
            {
                pLicense.Dispose();
            }
            m_pXMLicense = null;
        }

        public virtual int get_WindowOwner(int pwd)
        {
            CheckPassword(pwd);
            return m_windowOwner;
        }

        public virtual void set_WindowOwner(int pwd, int windowOwner)
        {
            CheckPassword(pwd);
            m_windowOwner = windowOwner;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_IsUsingXMLicensing(int pwd)
        {
            CheckPassword(pwd);
            return m_isUsingXMLicensing;
        }

        public virtual int get_XM_License_DaysUntilDisabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.DaysUntilDisabled;
        }

        public virtual string get_XM_License_ExpirationDate(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.ExpirationDate;
        }

        public virtual string get_XM_License_FeatureString(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.FeatureString;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsAnalysisEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsAnalysisEnabled;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsArcGISEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsArcGISEnabled;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsAutoCADEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsAutoCADEnabled;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsCheckedOutLicense(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsCheckedOutLicense;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsConfigured(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsConfigured;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsDefault(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsDefault;
        }

        public virtual void set_XM_License_IsDefault(int pwd, [MarshalAs(UnmanagedType.U1)] bool isDefault)
        {
            CheckPassword(pwd);
            m_pXMLicense.IsDefault = isDefault;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsMicroStationEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsMicroStationEnabled;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsPrintingEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsPrintingEnabled;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_NeedToNotify(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.NeedToNotify;
        }

        public virtual int get_XM_License_NumberAvailable(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.NumberAvailable;
        }

        public virtual string get_XM_License_OrganizationName(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.OrganizationName;
        }

        public virtual string get_XM_License_SerialNumber(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.SerialNumber;
        }

        public virtual int get_XM_License_SizeEnabled(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.SizeEnabled;
        }

        public virtual string get_XM_License_UserName(int pwd)
        {
            CheckPassword(pwd);
            return m_pXMLicense.UserName;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_WasDefault(int pwd)
        {
            CheckPassword(pwd);
            // WasDefault is backed by the license's IsDefaultFeatureSet property, not by
            // IsDefault.
            return m_pXMLicense.IsDefaultFeatureSet;
        }

        public virtual void set_XM_License_WasDefault(int pwd, [MarshalAs(UnmanagedType.U1)] bool wasDefault)
        {
            CheckPassword(pwd);
            m_pXMLicense.IsDefaultFeatureSet = wasDefault;
        }

        public virtual int get_XM_LicenseStatus(int pwd)
        {
            CheckPassword(pwd);
            // The enum is cast to int so the switch in MappedXMLicenseStatus can translate it.
            return MappedXMLicenseStatus((int)m_xmLicenseStatus);
        }

        public virtual string get_XM_Site_SelectServerName(int pwd)
        {
            CheckPassword(pwd);
            // The three site getters read Site.Current and do not touch m_pXMLicense.
            return Site.Current.SelectServerName;
        }

        public virtual string get_XM_Site_ActivationKey(int pwd)
        {
            CheckPassword(pwd);
            return Site.Current.ActivationKey;
        }

        public virtual string get_XM_Site_ID(int pwd)
        {
            CheckPassword(pwd);
            return Site.Current.ID;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_UnlimitedSize(int pwd)
        {
            CheckPassword(pwd);
            // True only when SizeEnabled equals ProductRelease.UnlimitedSize; any other size
            // returns false.
            return m_pXMLicense.SizeEnabled == ProductRelease.UnlimitedSize;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsAnalysisEnabledMessage(int pwd, [MarshalAs(UnmanagedType.U1)] bool aboolMessage)
        {
            CheckPassword(pwd);
            // Returns the license's answer to IsAnalysisEnabledMessage with aboolMessage passed
            // through unchanged.
            return m_pXMLicense.IsAnalysisEnabledMessage(aboolMessage);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool get_XM_License_IsPrintingEnabledMessage(int pwd, [MarshalAs(UnmanagedType.U1)] bool aboolMessage)
        {
            CheckPassword(pwd);
            return m_pXMLicense.IsPrintingEnabledMessage(aboolMessage);
        }

        /// <summary>
        /// Starts a separate default license for the given app and version and returns only its
        /// mapped status. For example, a raw status of 101 comes back as 1. The local License is
        /// not stored, and m_pXMLicense and m_xmLicenseStatus keep their values.
        /// </summary>
        public virtual int StartXMLicense(int pwd, string appName, string appVersion)
        {
            License pLicense = null;
            ProductRelease pRelease = null;
            pLicense = null;
            CheckPassword(pwd);
            ProductId producdID = get_ProductIdForApp(appName);
            pRelease = new ProductRelease(producdID, appVersion);
            pLicense = License.Default(pRelease);
            LicenseStatus xmLicenseStatus = pLicense.StartDesktop(true);
            return MappedXMLicenseStatus((int)xmLicenseStatus);
        }

        /// <summary>
        /// Returns REGISTERED_YES for true and REGISTERED_NO for false.
        /// </summary>
        protected string ConvertBoolToYesNoString([MarshalAs(UnmanagedType.U1)] bool boolValue)
        {
            if (boolValue == true)
            {
                return REGISTERED_YES;
            }
            else
            {
                return REGISTERED_NO;
            }
        }

        /// <summary>
        /// On the first request for a productID, this builds a release with an empty version,
        /// starts it with StartDesktop(true), and adds the license and its status under that key
        /// before returning the license. Later requests return the same cached object without
        /// restarting it. The Contains check keeps Hashtable.Add from ever seeing a duplicate key.
        /// </summary>
        protected License GetXMLicense(ProductId productID)
        {
            License pLicense = null;
            ProductRelease pRelease = null;
            License pOut = null;
            pLicense = null;
            pOut = null;
            if (!m_pFeatureLicenses.Contains(productID))
            {
                pRelease = new ProductRelease(productID, String.Empty);
                pLicense = License.Default(pRelease);
                LicenseStatus xmLicenseStatus = pLicense.StartDesktop(true);
                m_pFeatureLicenses.Add(productID, pLicense);
                m_pFeatureLicenseStatuses.Add(productID, xmLicenseStatus);
                return pLicense;
            }
            else
            {
                pOut = (License)m_pFeatureLicenses[productID];
                return pOut;
            }
        }

        /// <summary>
        /// Gives subclasses the application license; it is null before InitializeLicensingModel or
        /// after UnInitializeLicensingModel.
        /// </summary>
        protected License GetXMApplicationLicense()
        {
            return m_pXMLicense;
        }

        /// <summary>
        /// Translates a raw facade status code into a small integer. 101 becomes 1, -201 becomes 0,
        /// 102 through 105 become 2 through 5, and any other code becomes -1. For example, a status
        /// whose int value is 104 is returned as 4.
        /// </summary>
        private int MappedXMLicenseStatus(int aiStatus)
        {
            switch (aiStatus)
            {
                case 101:
                    return 1;
                case -201:
                    return 0;
                case 102:
                    return 2;
                case 103:
                    return 3;
                case 104:
                    return 4;
                case 105:
                    return 5;
                default:
                    return -1;
            }
        }
    }
}
