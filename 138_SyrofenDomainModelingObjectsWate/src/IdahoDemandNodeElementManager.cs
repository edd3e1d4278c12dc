/*
 * Defers each element lookup to the manager of that element's real type, and supplies a special
 * cross-element field list manager for the unit demand load collection field. Every other field
 * falls back to the base behaviour.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
   /// <summary>
   /// This class is required to override the default behavior of CrossElementFieldListManager().
   /// </summary>
   public class IdahoDemandNodeElementManager : DomainElementManagerBase
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public IdahoDemandNodeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
         : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
      {
      }

      /// <summary>
      /// Looks up which element type the ID belongs to, then returns the element from that type's
      /// manager. The caller gets the concrete type's object rather than one built by this manager.
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid)
      {
         int elementTypeId = this.DomainDataSet.DomainElementTypeID(aid);
         return this.DomainDataSet.DomainElementManager(elementTypeId).Element(aid);
      }

      protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, Syrofen.Domain.DataObjects.ICrossElementFieldListManagerDataBroker broker)
      {
         // The match is by exact, case-sensitive field name, and only this one field gets the
         // special manager.
         if (fieldType.Name == "UnitDemandLoadCollection")
         {
            // The extra argument is the field type of the domain elements' ElementID field, looked
            // up with index 0.
            return new UnitDemandCrossElementFieldListManager(this.DomainDataSet, fieldType, ((IDomainField)this.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.DomainElement, 0)).FieldType, broker);
         }
         else
         {
            return base.NewCrossElementFieldListManager(fieldType, broker);
         }
      }
   }
}
