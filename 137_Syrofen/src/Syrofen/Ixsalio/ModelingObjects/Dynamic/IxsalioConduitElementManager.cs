/*
 * Conduit element manager that creates IxsalioConduitElement objects and resolves seven fields of
 * the "InfiltrationAndInflow" group by name. Each field is looked up on first use and cached in
 * its own member. Each bulk method returns GetValues of one of those fields as an IDictionary.
 * Elements read and write their load type through the same cached field, reached via their
 * Manager.
 */
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
   /// <summary>
   /// Conduit manager that creates Ixsalio conduit elements and provides access to the
   /// infiltration and inflow fields.
   /// </summary>
   public class IxsalioConduitElementManager : ConduitElementManager
   {
      public IxsalioConduitElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker)
         : base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
      {
      }

      /// <summary>
      /// Triggers the lazy lookup of the field if needed, then returns every value that field
      /// holds.
      /// </summary>
      public IDictionary InfiltrationLoadingUnits()
      {
         return InfiltrationLoadingUnitField.GetValues();
      }

      public IDictionary InfiltrationRatePerLoadingUnits()
      {
         return InfiltrationRatePerLoadingUnitField.GetValues();
      }

        public IDictionary InfiltrationLoadTypes()
        {
            return InfiltrationLoadTypeField.GetValues();
        }

      public IDictionary InfCountBasedType_InfiltrationUnitNumbers()
      {
         return InfCountBasedType_InfiltrationUnitNumberField.GetValues();
      }

      public IDictionary InfHydrographCurves()
      {
         return InfHydrographCurveField.GetValues();
      }

      public IDictionary InfPatternLoadType_InfPatterns()
      {
         return InfPatternLoadType_InfPatternField.GetValues();
      }

      public IDictionary InfPatternLoadType_InfBaseFlows()
      {
         return InfPatternLoadType_InfBaseFlowField.GetValues();
      }

      /// <summary>
      /// The lookup runs only while the cache is null. Assigning a field replaces the cached one,
      /// and assigning null makes the next read look it up again.
      /// </summary>
      public IEditField InfiltrationRatePerLoadingUnitField
      {
         get
         {
            if (m_InfiltrationRatePerLoadingUnitField == null)
            {
               m_InfiltrationRatePerLoadingUnitField =
                  ((IEditField)DomainElementField("InfiltrationRatePerLoadingUnit", "InfiltrationAndInflow"));
            }
            return m_InfiltrationRatePerLoadingUnitField;
         }
         set
         {
            m_InfiltrationRatePerLoadingUnitField = value;
         }
      }

      public IEditField InfiltrationLoadingUnitField
      {
         get
         {
            if (m_InfiltrationLoadingUnitField == null)
            {
               m_InfiltrationLoadingUnitField =
                  ((IEditField)DomainElementField("InfiltrationLoadingUnit", "InfiltrationAndInflow"));
            }
            return m_InfiltrationLoadingUnitField;
         }
         set
         {
            m_InfiltrationLoadingUnitField = value;
         }
      }

      /// <summary>
      /// The field that IxsalioConduitElement.InfiltrationLoadType reads and writes for each
      /// element.
      /// </summary>
      public IEditField InfiltrationLoadTypeField
      {
         get
         {
            if (m_InfiltrationLoadTypeField == null)
            {
               m_InfiltrationLoadTypeField =
                  ((IEditField)DomainElementField("InfiltrationLoadType", "InfiltrationAndInflow"));
            }
            return m_InfiltrationLoadTypeField;
         }
         set
         {
            m_InfiltrationLoadTypeField = value;
         }
      }

      public IEditField InfCountBasedType_InfiltrationUnitNumberField
      {
         get
         {
            if (m_InfCountBasedType_InfiltrationUnitNumberField == null)
            {
               m_InfCountBasedType_InfiltrationUnitNumberField =
                  ((IEditField)DomainElementField("InfCountBasedType_InfiltrationUnitNumber", "InfiltrationAndInflow"));
            }
            return m_InfCountBasedType_InfiltrationUnitNumberField;
         }
         set
         {
            m_InfCountBasedType_InfiltrationUnitNumberField = value;
         }
      }

      public IEditField InfHydrographCurveField
      {
         get
         {
            if (m_InfHydrographCurveField == null)
            {
               // The lookup name here starts in lowercase, "infHydrographCurve", which is the same
               // spelling as the hydrograph curve columns.
               m_InfHydrographCurveField =
                  ((IEditField)DomainElementField("infHydrographCurve", "InfiltrationAndInflow"));
            }
            return m_InfHydrographCurveField;
         }
         set
         {
            m_InfHydrographCurveField = value;
         }
      }

      public IEditField InfPatternLoadType_InfPatternField
      {
         get
         {
            if (m_InfPatternLoadType_InfPatternField == null)
            {
               // The names looked up here are "InfPatternLoadType_infPattern" and
               // "InfPatternLoadType_infBaseFlow", with a lowercase "inf" after the underscore,
               // unlike the property names.
               m_InfPatternLoadType_InfPatternField =
                  ((IEditField)DomainElementField("InfPatternLoadType_infPattern", "InfiltrationAndInflow"));
            }
            return m_InfPatternLoadType_InfPatternField;
         }
         set
         {
            m_InfPatternLoadType_InfPatternField = value;
         }
      }

      public IEditField InfPatternLoadType_InfBaseFlowField
      {
         get
         {
            if (m_InfPatternLoadType_InfBaseFlowField == null)
            {
               m_InfPatternLoadType_InfBaseFlowField =
                  ((IEditField)DomainElementField("InfPatternLoadType_infBaseFlow", "InfiltrationAndInflow"));
            }
            return m_InfPatternLoadType_InfBaseFlowField;
         }
         set
         {
            m_InfPatternLoadType_InfBaseFlowField = value;
         }
      }

      /// <summary>
      /// Overridden so created elements are IxsalioConduitElement, which its manager property cast
      /// requires.
      /// </summary>
      protected override IModelingElement NewModelingElement(int aid)
      {
         return new IxsalioConduitElement(aid, this, DomainElementManagerDataBroker);
      }

      /// <summary>
      /// The cache members start null and are filled only by their property getters, or set
      /// directly through the setters.
      /// </summary>
      private IEditField m_InfiltrationLoadTypeField;
      private IEditField m_InfiltrationRatePerLoadingUnitField;
      private IEditField m_InfiltrationLoadingUnitField;
      private IEditField m_InfCountBasedType_InfiltrationUnitNumberField;
      private IEditField m_InfHydrographCurveField;
      private IEditField m_InfPatternLoadType_InfPatternField;
      private IEditField m_InfPatternLoadType_InfBaseFlowField;
   }
}
