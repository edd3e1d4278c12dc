/*
 * Numerical engine contract with a setter for its License information.
 */
using Syrofen.LicensingFacade;

namespace Syrofen.Domain
{
   public interface ILicensedNumericalEngine : INumericalEngine
   {
      void SetLicensingInfo (License license);
   }
}
