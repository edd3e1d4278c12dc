/*
 * Numerical engine contract that takes a license together with a message handler.
 */
using Syrofen.Support.User;
using Syrofen.LicensingFacade;

namespace Syrofen.Domain
{
   public interface IEntitledNumericalEngine : ILicensedNumericalEngine
   {
      void SetEntitledLicensingInfo(License license, IMessageHandler messageHandler);
   }
}
