using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
   /// <summary>
   /// The ScadaElementAlarmUnitizedAlternativeField descendant for AlternativeField.
   /// </summary>
   public class ScadaElementAlarmUnitizedAlternativeField : ScadaElementAlarmUnitizedField, IAlternativeField
   {
      #region Properties

      /// <summary>
      /// Gets/Sets the active alternative ID.
      /// </summary>
      public int ActiveAlternativeID
      {
         get
         {
            // The cast assumes FieldDataBroker is the IAlternativeRecordDataBroker given to the
            // constructor; any other broker type throws InvalidCastException here and in the
            // setter.
            return ((IAlternativeRecordDataBroker)FieldDataBroker).ActiveAlternativeID;
         }

         // The field stores no alternative of its own, so setting this switches the active
         // alternative on the broker, and later reads return values for that alternative.
         set
         {
            ((IAlternativeRecordDataBroker)FieldDataBroker).ActiveAlternativeID = value;
         }
      }

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="domainDataSet">The Data Set to which this ScadaElementAlarmUnitizedAlternativeField belongs.</param>
      /// <param name="fieldType">Field Type of the Field</param>
      /// <param name="domainElementType">Domain Element Type of the IDomainElement the Field contains</param>
      /// <param name="alternativeRecordDataBroker">Record Broker for this Field</param>
      public ScadaElementAlarmUnitizedAlternativeField(IDomainDataSet domainDataSet,
                                                       IFieldType fieldType,
                                                       IDomainElementType domainElementType,
                                                       IAlternativeRecordDataBroker alternativeRecordDataBroker)
         : base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
      {
      }

      #endregion
   }
}
