using System;
using System.Runtime.InteropServices;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// The native half of LicenseWrapper: it allocates the license record, hands it to the license
	/// client and reads back what the client put in it.
	/// </summary>
	internal partial class LicenseWrapper
	{
		unsafe private static Syrofen.Licensing.LicenseNative* NewLicenseNative()
		{
			Syrofen.Licensing.LicenseNative* pLicenseNative = (Syrofen.Licensing.LicenseNative*)Marshal.AllocHGlobal(sizeof(Syrofen.Licensing.LicenseNative)).ToPointer();
			*pLicenseNative = new Syrofen.Licensing.LicenseNative();
			return pLicenseNative;
		}

		/// <summary>
		/// Checks the license back in. True when the client held one for this record.
		/// </summary>
		unsafe private static bool DeleteLicenseNative(Syrofen.Licensing.LicenseNative* apLicenseNative)
		{
			return Module1.LicenseClient_ReleaseLicense(apLicenseNative);
		}

		/// <summary>
		/// Lets the client free what it put in the record.
		/// </summary>
		unsafe private static void DeleteLicense(Syrofen.Licensing.LicenseNative* apLicenseNative)
		{
			Module1.LicenseClient_DeleteLicense(apLicenseNative);
		}

		/// <summary>
		/// Frees the record itself. A second call finds the pointer cleared and does nothing.
		/// </summary>
		unsafe private void Dispose(Syrofen.Licensing.LicenseNative* apLicenseNative)
		{
			if (apLicenseNative != null)
			{
				Marshal.FreeHGlobal(new IntPtr(apLicenseNative));
				m_licenseNative = null;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe internal bool Initialize(ProductRelease apRelease, IntPtr aWindowOwner)
		{
			UnmanagedString pUstrVersion = new UnmanagedString(apRelease.Version);
			bool initialized = Module1.LicenseClient_Initialize(LicenseNative, apRelease.ID, pUstrVersion.ToLPCTSTR(), aWindowOwner);
			pUstrVersion.Dispose();
			return initialized;
		}

		unsafe internal LicenseStatus StartDesktop(ProductRelease apRelease, IntPtr aWindowOwner, string apstringFeatureString, string apstringProjectId, [MarshalAs(UnmanagedType.U1)] bool aboolInteractive)
		{
			UnmanagedString pUstrVersion = new UnmanagedString(apRelease.Version);
			UnmanagedString pUstrFeatureString = new UnmanagedString(apstringFeatureString);
			UnmanagedString pUstrProjectId = new UnmanagedString(apstringProjectId);
			int status = Module1.LicenseClient_StartDesktop(LicenseNative, apRelease.ID, pUstrVersion.ToLPCTSTR(),
				pUstrFeatureString.ToLPCTSTR(), pUstrProjectId.ToLPCTSTR(), aWindowOwner, aboolInteractive);
			pUstrVersion.Dispose();
			pUstrFeatureString.Dispose();
			pUstrProjectId.Dispose();
			return (LicenseStatus)status;
		}

		/// <summary>
		/// Starts tracking a feature's use and returns the client's cookie for it.
		/// </summary>
		unsafe internal int StartFeatureTracking(Guid featureId)
		{
			return Module1.LicenseClient_StartFeatureTracking(LicenseNative, featureId);
		}

		unsafe internal void FeatureTrackingMark(Guid featureId)
		{
			Module1.LicenseClient_FeatureTrackingMark(LicenseNative, featureId);
		}

		unsafe internal void StopFeatureTracking(int cookie)
		{
			Module1.LicenseClient_StopFeatureTracking(LicenseNative, cookie);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		unsafe internal bool IsFeatureEnabled(string apstringKey)
		{
			UnmanagedString pUstrKey = new UnmanagedString(apstringKey);
			bool enabled = Module1.LicenseClient_IsFeatureEnabled(LicenseNative, pUstrKey.ToLPCTSTR());
			pUstrKey.Dispose();
			return enabled;
		}

		/// <summary>
		/// The licensed size for a size key; the client gives aiMissingSize for a license that has
		/// no such key.
		/// </summary>
		unsafe internal int GetFeatureSize(string apstringKey, int aiMissingSize)
		{
			UnmanagedString pUstrKey = new UnmanagedString(apstringKey);
			int size = Module1.LicenseClient_GetFeatureSize(LicenseNative, pUstrKey.ToLPCTSTR(), aiMissingSize);
			pUstrKey.Dispose();
			return size;
		}

		unsafe internal LicenseType Type
		{
			get { return GetLicenseType(LicenseNative->LicenseTypeId); }
		}

		unsafe internal RunStatus RunStatus
		{
			get { return (RunStatus)LicenseNative->RunStatus; }
		}

		unsafe internal int DaysUntilDisabled
		{
			get { return LicenseNative->DaysUntilDisabled; }
		}

		unsafe internal int NumberAvailable
		{
			get { return LicenseNative->NumberAvailable; }
		}

		unsafe internal bool IsAnalysisEnabled
		{
			get { return LicenseNative->IsAnalysisEnabled != 0; }
		}

		unsafe internal bool IsPrintingEnabled
		{
			get { return LicenseNative->IsPrintingEnabled != 0; }
		}

		unsafe internal bool IsCheckedOut
		{
			get { return LicenseNative->IsCheckedOut != 0; }
		}

		unsafe internal bool IsConfigured
		{
			get { return LicenseNative->IsConfigured != 0; }
		}

		unsafe internal bool NeedToNotify
		{
			get { return LicenseNative->NeedToNotify != 0; }
		}

		unsafe internal string FeatureString
		{
			get { return ToManagedString(LicenseNative->FeatureString); }
		}

		unsafe internal string ExpirationDate
		{
			get { return ToManagedString(LicenseNative->ExpirationDate); }
		}

		unsafe internal string OrganizationName
		{
			get { return ToManagedString(LicenseNative->OrganizationName); }
		}

		unsafe internal string SerialNumber
		{
			get { return ToManagedString(LicenseNative->SerialNumber); }
		}

		unsafe internal string UserName
		{
			get { return ToManagedString(LicenseNative->UserName); }
		}

		/// <summary>
		/// A string that the client did not fill reads as null.
		/// </summary>
		private static string ToManagedString(IntPtr apchar)
		{
			return Marshal.PtrToStringUni(apchar);
		}
	}
}
