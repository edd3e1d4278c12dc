/*
 * Conduit element whose InfiltrationLoadType is stored in, and read from, its manager's
 * InfiltrationLoadTypeField by Id.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
   public class IxsalioConduitElement : ConduitElement
   {
      public IxsalioConduitElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
         : base(id, manager, domainElementDataBroker)
      {
      }

      public InfiltrationLoadTypeEnum InfiltrationLoadType
      {
         get
         {
            // The stored value is cast to InfiltrationLoadTypeEnum. The Manager cast expects this
            // element to come from IxsalioConduitElementManager.
            return (InfiltrationLoadTypeEnum)IxsalioConduitElementManager.
               InfiltrationLoadTypeField.GetValue(Id);
         }
         set
         {
            IxsalioConduitElementManager.InfiltrationLoadTypeField.SetValue(Id, value);
         }
      }

      private IxsalioConduitElementManager IxsalioConduitElementManager
      {
         get
         {
            return ((IxsalioConduitElementManager)Manager);
         }
      }
   }
}
