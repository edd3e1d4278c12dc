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
            return activeAlternativeID;
         }

         // Later reads and writes go to this alternative (AlternativeID below hands it to the
         // record broker).
         set
         {
            activeAlternativeID = value;
         }
      }

      private int activeAlternativeID;

      protected override int AlternativeID()
      {
         return ActiveAlternativeID;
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
