/*
 * Catch-basin element manager that does three things. It builds IxsalioCatchbasinElement objects,
 * caches the SanitaryLoads edit field, and gives the SanitaryLoads collection field a dedicated
 * cross-element list manager. Elements reach the cached field through their Manager. The
 * list-manager hook is called with each field type, and any name other than SanitaryLoads goes to
 * the base class.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
   /// <summary>
   /// Catch basin manager that creates Ixsalio elements and gives the SanitaryLoads field its own
   /// list manager.
   /// </summary>
   public class IxsalioCatchbasinElementManager : Syrofen.Domain.ModelingObjects.Dynamic.CatchBasinElementManager
   {
      public IxsalioCatchbasinElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, 
         IDomainElementManagerDataBroker domainElementManagerDataBroker)
         : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
      {
      }

      /// <summary>
      /// Resolved on first access from the "SanitaryLoads" field of the "SanitaryLoading" group,
      /// then cached. Setting null causes a fresh lookup on the next read.
      /// </summary>
      public IEditField SanitaryLoadingField
      {
         get
         {
            if (m_SanitaryLoadingField == null)
            {
               m_SanitaryLoadingField = ((IEditField)DomainElementField("SanitaryLoads", "SanitaryLoading"));
            }
            return m_SanitaryLoadingField;
         }
         set
         {
            m_SanitaryLoadingField = value;
         }
      }

      /// <summary>
      /// Overridden so every element this manager creates is a IxsalioCatchbasinElement, which the
      /// element's manager cast relies on.
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid)
      {
         return new IxsalioCatchbasinElement(aid, this, DomainElementManagerDataBroker);
      }

      /// <summary>
      /// Only the field named exactly "SanitaryLoads" gets the custom list manager. It is given the
      /// data set's all-types ElementID field type and this manager's ElementTypeID.
      /// </summary>
      protected override ICrossElementFieldListManager NewCrossElementFieldListManager(IFieldType fieldType, ICrossElementFieldListManagerDataBroker broker)
      {
         string fieldName = fieldType.Name;
         if (fieldName == "SanitaryLoads")
         {
            return new SanitaryLoadsCrossElementFieldListManager(this.DomainDataSet,
                fieldType, ((IDomainField)this.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.All, 0)).FieldType,
                broker, ElementTypeID);
         }
         return base.NewCrossElementFieldListManager(fieldType, broker);
      }

      private IEditField m_SanitaryLoadingField;
   }
}
