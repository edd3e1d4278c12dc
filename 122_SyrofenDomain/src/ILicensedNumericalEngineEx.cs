/*
 * Adds licensing by provider or by key string, plus a read-only IgnoreLicensing flag.
 */
using Syrofen.LicensingFacade;

namespace Syrofen.Domain
{
   public interface ILicensedNumericalEngineEx : ILicensedNumericalEngine
   {
      void SetLicensingInfo ( ILicenseProvider licenseProvider );
      void SetLicenseKey ( string licenseKey );
      bool IgnoreLicensing { get; }
   }
}
