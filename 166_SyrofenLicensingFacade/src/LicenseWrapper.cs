/*
 * Holds one native license pointer created in the constructor and releases it through the dispose
 * pattern. An explicit Dispose runs the full release path and suppresses finalization. The
 * finalizer only frees the native pointer.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.Support;
using Syrofen.Support.Support;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// A LicenseWrapper wraps a native license object and releases it when disposed.
	/// </summary>
	internal partial class LicenseWrapper : IDisposable
	{
		unsafe public LicenseWrapper()
		{
			m_licenseNative = NewLicenseNative();
		}

		~LicenseWrapper()
		{
			Dispose(false);
		}
		#region private functions
		unsafe private void ReleaseLicense()
		{
			// DeleteLicense runs only when the pointer is set and DeleteLicenseNative returns
			// true. FreeLicenseNative runs in every case.
			if (m_licenseNative != null && DeleteLicenseNative(m_licenseNative))
				DeleteLicense(m_licenseNative);
			FreeLicenseNative();
		}

		unsafe private void FreeLicenseNative()
		{
			Dispose(m_licenseNative);
		}

		LicenseType GetLicenseType(int licenseTypeId)
		{
			// Enum.Parse accepts the numeric string, so an id with no named member still gives a
			// LicenseType holding that raw value.
			LicenseType type = (LicenseType)Enum.Parse(typeof(LicenseType), Convert.ToString(licenseTypeId));
			return type;
		}
		#endregion

		#region private properties
		unsafe private Syrofen.Licensing.LicenseNative* LicenseNative
		{
			get
			{
				return m_licenseNative;
			}
		}
		#endregion
		#region IDisposable Members
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool apbDisposeAll)
		{
			if (apbDisposeAll)
			{
				ReleaseLicense();
			}
			else
			{
				FreeLicenseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		unsafe private Syrofen.Licensing.LicenseNative* m_licenseNative;
	}
}
