/*
 * Extends the water numerical engine with a call that hands it a license provider.
 */
namespace Syrofen.Calculations.Pressure.Domain {

	#region ILicensedWaterNumericalEngine

	public interface ILicensedWaterNumericalEngine : IWaterNumericalEngine {

		void SetLicensingInfo(Syrofen.LicensingFacade.ILicenseProvider licenseProvider);
	}

	#endregion
}
