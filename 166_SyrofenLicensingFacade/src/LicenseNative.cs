using System;

namespace Syrofen.Licensing
{
	/// <summary>
	/// The native record of one license. LicenseWrapper allocates it empty; the license client
	/// fills it when the license starts and owns the strings it points to (a zero pointer is no string).
	/// </summary>
	internal struct LicenseNative
	{
		internal int Status;
		internal int LicenseTypeId;
		internal int RunStatus;
		internal int DaysUntilDisabled;
		internal int NumberAvailable;
		internal byte IsAnalysisEnabled;
		internal byte IsPrintingEnabled;
		internal byte IsCheckedOut;
		internal byte IsConfigured;
		internal byte NeedToNotify;
		internal IntPtr FeatureString;
		internal IntPtr ExpirationDate;
		internal IntPtr OrganizationName;
		internal IntPtr SerialNumber;
		internal IntPtr UserName;
	}
}
