using System;
using System.Windows.Forms;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// The license of one product release. The license client grants or refuses it when it
	/// starts; until then, and after a refusal, it reports no features and no size.
	/// </summary>
	public partial class License : ILicense, IDisposable
	{
		private ProductRelease m_product;
		private LicenseWrapper m_licenseWrapper;
		private IntPtr m_windowOwner;
		private string m_defaultFeatureString;
		private string m_projectId;
		private bool m_isDefault;
		private bool m_isDefaultFeatureSet;

		private License(ProductRelease apRelease, IntPtr aWindowOwner, string apstringDefaultFeatureString, string apstringProjectId)
		{
			m_product = apRelease;
			m_windowOwner = aWindowOwner;
			m_defaultFeatureString = apstringDefaultFeatureString;
			m_projectId = apstringProjectId;
			m_licenseWrapper = new LicenseWrapper();
		}

		#region public static functions
		/// <summary>
		/// The license of a product release, with no owner window, feature string or project.
		/// </summary>
		public static License Default(ProductRelease apRelease)
		{
			return Default(apRelease, IntPtr.Zero, null, String.Empty);
		}

		/// <summary>
		/// The license of a product release. The owner window parents the client's dialogs; a null
		/// feature string asks for the client's default feature level.
		/// </summary>
		public static License Default(ProductRelease apRelease, IntPtr aWindowOwner, string apstringDefaultFeatureString, string apstringProjectId)
		{
			return new License(apRelease, aWindowOwner, apstringDefaultFeatureString, apstringProjectId);
		}
		#endregion

		#region public functions
		/// <summary>
		/// Prepares the license client for the product. False when the client refuses.
		/// </summary>
		public bool Initialize()
		{
			return m_licenseWrapper.Initialize(m_product, m_windowOwner);
		}

		/// <summary>
		/// Starts the desktop license and returns the client's status for it.
		/// </summary>
		public LicenseStatus StartDesktop(bool aboolInteractive)
		{
			return m_licenseWrapper.StartDesktop(m_product, m_windowOwner, m_defaultFeatureString, m_projectId, aboolInteractive);
		}

		/// <summary>
		/// The path of the license client's Feature Level Selector tool; null or empty when the
		/// client has none.
		/// </summary>
		public string GetFeatureLevelSelectorToolPath()
		{
			return Module1.LicenseClient_GetFeatureLevelSelectorToolPath();
		}

		/// <summary>
		/// Starts the license client's management tool for the product (waiting for it to close
		/// when asked). False when the client has no such tool.
		/// </summary>
		public bool StartMLA(ProductRelease product, bool wait)
		{
			return Module1.LicenseClient_StartManagementTool(product, wait);
		}

		public bool IsAnalysisEnabledMessage(bool aboolMessage)
		{
			return EnabledMessage(IsAnalysisEnabled, aboolMessage, "hlf.AnalysisNotEnabled");
		}

		public bool IsPrintingEnabledMessage(bool aboolMessage)
		{
			return EnabledMessage(IsPrintingEnabled, aboolMessage, "hlf.PrintingNotEnabled");
		}

		public bool GetProxyInformation(ref string proxyServerName, ref bool useWindowsAuthentication, ref string user, ref string password, string handshake)
		{
			return Module1.LicenseClient_GetProxyInformation(ref proxyServerName, ref useWindowsAuthentication, ref user, ref password, handshake);
		}

		public string GetComputerName()
		{
			return Module1.LicenseClient_GetComputerName();
		}
		/// <summary>
		/// Starts tracking the use of a feature; the cookie stops it again.
		/// </summary>
		public void StartFeatureTracking(Guid featureId, out int cookie)
		{
			cookie = m_licenseWrapper.StartFeatureTracking(featureId);
		}

		/// <summary>
		/// Marks a feature as used, for a feature without a start and a stop.
		/// </summary>
		public void FeatureTrackingMark(Guid featureId)
		{
			m_licenseWrapper.FeatureTrackingMark(featureId);
		}

		/// <summary>
		/// Stops tracking the feature that StartFeatureTracking gave the cookie for.
		/// </summary>
		public void StopFeatureTracking(int cookie)
		{
			m_licenseWrapper.StopFeatureTracking(cookie);
		}
		#endregion

		#region public properties
		public ProductRelease Product
		{
			get { return m_product; }
		}

		public LicenseType Type
		{
			get { return m_licenseWrapper.Type; }
		}

		public RunStatus RunStatus
		{
			get { return m_licenseWrapper.RunStatus; }
		}

		public int DaysUntilDisabled
		{
			get { return m_licenseWrapper.DaysUntilDisabled; }
		}

		public string ExpirationDate
		{
			get { return m_licenseWrapper.ExpirationDate; }
		}

		public string FeatureString
		{
			get { return m_licenseWrapper.FeatureString; }
		}

		public bool IsAnalysisEnabled
		{
			get { return m_licenseWrapper.IsAnalysisEnabled; }
		}

		public bool IsPrintingEnabled
		{
			get { return m_licenseWrapper.IsPrintingEnabled; }
		}

		public bool IsArcGISEnabled
		{
			get { return m_licenseWrapper.IsFeatureEnabled(m_product.ArcGISKey); }
		}

		public bool IsAutoCADEnabled
		{
			get { return m_licenseWrapper.IsFeatureEnabled(m_product.AutoCADKey); }
		}

		public bool IsMicroStationEnabled
		{
			get { return m_licenseWrapper.IsFeatureEnabled(m_product.MicroStationKey); }
		}

		/// <summary>
		/// The licensed model size; the product's missing size when the license has no size for
		/// it.
		/// </summary>
		public int SizeEnabled
		{
			get { return m_licenseWrapper.GetFeatureSize(m_product.SizeKey, m_product.MissingSize); }
		}

		public bool IsCheckedOutLicense
		{
			get { return m_licenseWrapper.IsCheckedOut; }
		}

		public bool IsConfigured
		{
			get { return m_licenseWrapper.IsConfigured; }
		}

		public bool NeedToNotify
		{
			get { return m_licenseWrapper.NeedToNotify; }
		}

		public int NumberAvailable
		{
			get { return m_licenseWrapper.NumberAvailable; }
		}

		public string OrganizationName
		{
			get { return m_licenseWrapper.OrganizationName; }
		}

		public string SerialNumber
		{
			get { return m_licenseWrapper.SerialNumber; }
		}

		public string UserName
		{
			get { return m_licenseWrapper.UserName; }
		}

		public bool IsDefault
		{
			get { return m_isDefault; }
			set { m_isDefault = value; }
		}

		public bool IsDefaultFeatureSet
		{
			get { return m_isDefaultFeatureSet; }
			set { m_isDefaultFeatureSet = value; }
		}
		#endregion

		/// <summary>
		/// Tells the user, when asked to, that the license does not enable a feature.
		/// </summary>
		private bool EnabledMessage(bool aboolEnabled, bool aboolMessage, string apstringKey)
		{
			if (!aboolEnabled && aboolMessage)
			{
				MessageBox.Show(SupportLibrary.TextValue(apstringKey, m_product.Label), m_product.Label, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			return aboolEnabled;
		}

		#region IDisposable members
		public void Dispose()
		{
			m_licenseWrapper.Dispose();
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
