using System;
using System.Collections.Generic;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// Hands a calculation engine the active license, the feature tracking ids of a compute and the
	/// feature user data that the engine collects.
	/// </summary>
	public interface ILicenseProvider
	{
		License GetActiveLicense();
		Guid GetComputeTrackingID();
		Guid GetComputeSCADATrackingID();
		void AddFeatureUserData(string userKey, string userValue);
		IDictionary<string, string> FeatureDataMap { get; }
	}
}
