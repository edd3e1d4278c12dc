/*
 * Catch-basin element that reads and writes its SanitaryLoads collection through the field held by
 * its manager, keyed by the element's Id. It depends on having been created by
 * IxsalioCatchbasinElementManager.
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
   public class IxsalioCatchbasinElement : CatchBasinElement
   {
      public IxsalioCatchbasinElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
         : base(id, manager, domainElementDataBroker)
      {
      }

      /// <summary>
      /// Both get and set go to the manager's lazily resolved SanitaryLoadingField. The value is
      /// cast to ICollectionFieldListManager on read.
      /// </summary>
      public ICollectionFieldListManager SanitaryLoads
      {
         get
         {
            return (ICollectionFieldListManager)IxsalioCatchbasinElementManager.SanitaryLoadingField.GetValue(Id);
         }
         set
         {
            IxsalioCatchbasinElementManager.SanitaryLoadingField.SetValue(Id, value);
         }
      }

      /// <summary>
      /// The cast assumes this element was created by a IxsalioCatchbasinElementManager.
      /// </summary>
      private IxsalioCatchbasinElementManager IxsalioCatchbasinElementManager
      {
         get
         {
            return (IxsalioCatchbasinElementManager)Manager;
         }
      }
   }
}
