using System;
using System.Diagnostics;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// The feature level of the license: the feature string it starts with, the window that owns
	/// the license client's dialogs, and the client's Feature Level Selector tool that changes it.
	/// </summary>
	public partial class License
	{
		/// <summary>
		/// The window that owns the license client's dialogs.
		/// </summary>
		public IntPtr WindowOwner
		{
			get { return m_windowOwner; }
			set { m_windowOwner = value; }
		}

		/// <summary>
		/// The feature string the license starts with; null asks the client for its default.
		/// </summary>
		public string DefaultFeatureString
		{
			get { return m_defaultFeatureString; }
			set { m_defaultFeatureString = value; }
		}

		/// <summary>
		/// Whether the license is for a SUDA release of the product (104's licence size check caps
		/// such a license's size).
		/// </summary>
		public bool IsSUDAEnabled
		{
			get { return m_product.IsSUDA; }
		}

		/// <summary>
		/// A temporary license cannot change its feature level.
		/// </summary>
		public bool IsTemporaryLicense
		{
			get { return Type == LicenseType.Temporary; }
		}

		/// <summary>
		/// The feature string the client granted, as the user reads it.
		/// </summary>
		public string ReadableFeatureStringType
		{
			get { return FeatureString ?? string.Empty; }
		}

		/// <summary>
		/// Runs the client's Feature Level Selector tool for this product, owned by the window
		/// handle given, and waits for it. Without a tool nothing changes.
		/// </summary>
		public void ChangeFeatureLevel(int awindowHandle)
		{
			string path = GetFeatureLevelSelectorToolPath();
			if (String.IsNullOrEmpty(path))
			{
				return;
			}

			using (Process process = Process.Start(path, String.Format("-handle:{0} -id:{1}", awindowHandle, m_product.ID)))
			{
				if (process != null)
				{
					process.WaitForExit();
				}
			}
		}
	}
}
