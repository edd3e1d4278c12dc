/*
 * Binds the inflow list collection field to one scenario alternative, chosen through
 * ActiveAlternativeID. The alternative record and the hydrograph and hydrograph-count fields are
 * all resolved against that ID, not against the plain domain element fields the base class uses.
 * Each field created here gets the same active alternative ID, so the sub-fields read and write
 * the same alternative as their parent. Set ActiveAlternativeID before calling these methods or
 * inherited ones such as CopyFrom, since they depend on AlternativeRecord.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
   #region InflowLisAlternativetCollectionField

   public class InflowLisAlternativetCollectionField : InflowListCollectionField, IAlternativeField
   {

      #region Private Members

      /// <summary>
      /// Backing store for ActiveAlternativeID; it stays 0 until the property is set.
      /// </summary>
      private int m_intAlternativeID;

      #endregion //Private Members


      #region Constructors

      public InflowLisAlternativetCollectionField(IDomainDataSet domainDataSet,
                                                  IFieldType fieldType,
                                                  IDomainElementType domainElementType,
                                                  IAlternativeRecordDataBroker alternativeRecordDataBroker)
                                                  : base(domainDataSet,
                                                         fieldType,
                                                         domainElementType,
                                                         alternativeRecordDataBroker)
      {


      }

      #endregion //Constructors

      public override IAlternativeRecord AlternativeRecord()
      {
         // Looks up the alternative with the active ID in the manager for this field's alternative
         // type; the cast assumes the element found is an IAlternative. The base CopyFrom tests
         // this record with IsLocal, so the active ID decides whether a copy happens.
         IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
         return alternative.AlternativeRecord(DomainElementType.Id);
      }

      public override IInflowHydrographListCollectionField GetHydrographFieldFor(int elementID, int index)
      {

         // Asks the field manager for the alternative-specific InflowHydrographList definition for
         // the active alternative, rather than the domain element definition the base method uses.
         IDomainField field = (IDomainField)DomainDataSet.FieldManager.AlternativeField("InflowHydrographList",
                                                         "InfiltrationAndInflow",
                                                         DomainElementType.Name,
                                                         ActiveAlternativeID);
         IAlternativeField inflowHydrographField = new InflowHydrographCollectionAlternativeField(DomainDataSet,
                                                                                                   field.FieldType,
                                                                                                 DomainElementType,
                                                                                                 AlternativeRecordDataBroker,
                                                                                                 elementID,
                                                                                                 index);
         // Passes on the active alternative so the new hydrograph field resolves its alternative
         // record the same way as this field.
         inflowHydrographField.ActiveAlternativeID = this.ActiveAlternativeID;
         return (IInflowHydrographListCollectionField)inflowHydrographField;

      }

      public override IField GetHydrographCountFieldFor(int elementID, int index)
      {

         // Same lookup as GetHydrographFieldFor, but for the InflowHydrographListCount definition.
         IDomainField field = (IDomainField)DomainDataSet.FieldManager.AlternativeField("InflowHydrographListCount",
                                 "InfiltrationAndInflow",
                                 DomainElementType.Name,
                                 ActiveAlternativeID);

         // The count field wraps a hydrograph field from GetHydrographFieldFor, which already
         // carries this field's active alternative.
         IAlternativeField inflowHydrographCountField = new InflowHydrographListCountAlternativeField(DomainDataSet,
                                                                                                      field.FieldType,
                                                                                                   DomainElementType,
                                                                                                   AlternativeRecordDataBroker,
                                                                                                   elementID,
                                                                                                   GetHydrographFieldFor(elementID, index));
         inflowHydrographCountField.ActiveAlternativeID = this.ActiveAlternativeID;
         return inflowHydrographCountField;

      }

      /// <summary>
      /// Implements IAlternativeField as a plain get and set with no validation, so any int is
      /// accepted.
      /// </summary>
      public int ActiveAlternativeID
      {
         get
         {
            return m_intAlternativeID;
         }
         set
         {
            m_intAlternativeID = value;
         }
      }

   }
   #endregion //InflowLisAlternativetCollectionField
}
