/*
 * Picks the concrete field object the data set builds for each field type, overriding the base
 * factory methods for modeling-element, support-element, alternative, domain-element and result
 * fields. Each override checks its own cases first and hands anything it does not recognise to the
 * base implementation. Cases are chosen by field name, by field data type, or by support-element
 * type. The IsLoadingControls flag is set by callers and shifts Notes and control-element fields
 * to control-specific classes only while it is true. A field type therefore gets a different class
 * depending on whether it is created during control loading or outside it.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water.Support;
using Syrofen.Domain.ModelingObjects.Water.Support.Controls;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public sealed class IdahoFieldManager : FieldManagerBase, IControlFieldManager
  {
    /// <summary>
    /// Name-keyed dictionary of fields, created empty by the constructor.
    /// </summary>
    private IDictionary<string, IField> FieldCache { get; set; }
    /// <summary>
    /// Read on every modeling- and support-element field creation, so its value at the moment a
    /// field is first built decides which class that field gets.
    /// </summary>
    public bool IsLoadingControls { get; set; }
    #region Construction

    /// <summary>
    /// The cache is created here so it exists before any factory override runs.
    /// </summary>
    public IdahoFieldManager(IDomainDataSet domainDataSet, IDataConnection dataConnection)
      : base(domainDataSet, dataConnection)
    {
      FieldCache = new Dictionary<string, IField>();
    }

    #endregion

    #region New-field Factory Methods

    /// <summary>
    /// Only the "Notes" modeling-element field is special-cased, and only while controls are
    /// loading; the same field type created at any other time comes from the base factory.
    /// </summary>
    protected override IField NewModelingElementField(IModelingElementFieldType fieldType, 
      IModelingElementManagerDataBroker modelingElementManagerDataBroker)
    {
      if (IsLoadingControls && fieldType.Name == "Notes")
      {
        return new ControlsNotesField(DomainDataSet, fieldType, modelingElementManagerDataBroker);
      }
      return base.NewModelingElementField(fieldType, modelingElementManagerDataBroker);
    }

    /// <summary>
    /// Cases are tried in three stages: unit demand load support elements first, then control
    /// element types while IsLoadingControls is set, then a switch on the field name for everything
    /// left over.
    /// </summary>
    protected override IField NewSupportElementField(ISupportElementFieldType attributeType, 
      ISupportElementManagerDataBroker supportElementManagerDataBroker)
    {
      // This branch runs whether or not controls are loading, so unit demand load fields never
      // reach the control or name-based cases, and every data type returns from this block.
      if (attributeType.SupportElementType.Id == (int)SupportElementType.UnitDemandLoadElementManager)
      {
        // Enumerated and EnumerationType2 share one class, and any data type not listed gets the
        // plain UnitDemandLoadField rather than a base field.
        switch (attributeType.FieldDataType())
        {
          case FieldDataType.Real:
            return new UnitDemandLoadUnitizedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
          case FieldDataType.Enumerated:
          case FieldDataType.EnumerationType2:
            return new UnitDemandLoadEnumeratedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
          case FieldDataType.Referenced:
            return new UnitDemandLoadReferenceField(DomainDataSet, attributeType, supportElementManagerDataBroker);
          case FieldDataType.Collection:
            return new UnitDemandLoadCollectionField(DomainDataSet, attributeType, supportElementManagerDataBroker);
          default:
            return new UnitDemandLoadField(DomainDataSet, attributeType, supportElementManagerDataBroker);
        }
      }
      else if (IsLoadingControls)
      {
        // Support types other than the three control managers match no case here and drop through
        // to the name switch below, as do the control types when IsLoadingControls is false.
        switch (attributeType.SupportElementType.Id)
        {
          case (int)SupportElementType.IdahoControlElementManager:
          case (int)SupportElementType.IdahoControlActionElementManager:
          case (int)SupportElementType.IdahoControlConditionElementManager:
            // Every case in this inner switch returns, so a control-element field built during
            // loading never reaches the name switch.
            switch (attributeType.FieldDataType())
            {
              case FieldDataType.Real:
                return new ControlsUnitizedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              case FieldDataType.Referenced:
                return new ControlsReferenceField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              case FieldDataType.Enumerated:
              case FieldDataType.EnumerationType2:
                return new ControlsEnumeratedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
							case FieldDataType.ObjectIDReferenceCollection:
								return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
              case FieldDataType.Collection:
                return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
              case FieldDataType.Text:
                // A Text field whose name ends in "Count", for example "ActionCount", is left to
                // the base factory, while any other Text field, such as one named "Description",
                // gets ControlsBasicField.
                if (attributeType.Name.EndsWith("Count"))
                {
                  return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
                }
                return new ControlsBasicField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              default:
                return new ControlsBasicField(DomainDataSet, attributeType, supportElementManagerDataBroker);
            }
        }
      }

      // These special field names are recognised for every support type that reached this point.
      // One example is a connection-string name from a control element created while controls are
      // not loading.
      switch (attributeType.Name)
      {
        case "DatabaseType_ConnectionString":
        case "CitectType_IsAuthenticationRequired_Password":
          // Both names share one class.
          return new GenericEncryptedStringField(DomainDataSet, attributeType, supportElementManagerDataBroker);
        case "PipeGroupCollection":
          return new PipeGroupCollectionField(DomainDataSet, attributeType, supportElementManagerDataBroker);
        case "AlertMessage_CriterionValueDisplayUnit":
          return new AlertMessageCriterionDisplayUnitField(DomainDataSet, attributeType, supportElementManagerDataBroker);
        case "AlertMessage_CriterionValue":
          return new AlertCriterionValueUnitizedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
        default:
          return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
      }
    }

    /// <summary>
    /// The names here mirror those in NewDomainElementField, each mapping to an alternative-record
    /// counterpart of the class used there. A name added to only one switch gets a base field in
    /// the other path.
    /// </summary>
    protected override IField NewAlternativeField(IDomainElementFieldType fieldType, 
      IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
    {
      switch (fieldType.Name)
      {
        case "UnitDemandLoadCollection":
          return new UnitDemandCollectionAlternativeField(
              DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        case "MinorLossCoefficientCollection":
          return new MinorLossCollectionAlternativeField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker,0);
        case "Physical_CalculatedMinorLossCoefficient":
          return new GenericAlternativeUnitizedReadOnlyField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        case "PipeBreak_LengthPipeHistory":
          return new LocalLengthPipeHistoryAlternativeField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        case "PumpStationPumpIDs":
          return new PumpStationPumpIDsCollectionAlternativeField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        case "PumpStationPumpIDsCount":
          return new PumpStationPumpIDsCountAlternativeField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        // The four alarm levels all share one unitized alternative field class.
        case "Scada_AlarmLowLow":
        case "Scada_AlarmLow":
        case "Scada_AlarmHigh":
        case "Scada_AlarmHighHigh":
          return new ScadaElementAlarmUnitizedAlternativeField(
            DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
        default:
          return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
      }
    }

    /// <summary>
    /// Each case creates a class paired with the one NewAlternativeField creates for the same name.
    /// All of them receive the data set, field type, element type and alternative record broker.
    /// </summary>
    protected override IField NewDomainElementField(IDomainElementFieldType attributeType, 
      IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
    {
      switch (attributeType.Name)
      {
        case "UnitDemandLoadCollection":
          return new UnitDemandCollectionField(
              DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "MinorLossCoefficientCollection":
          // Unlike its alternative counterpart, this constructor takes no extra trailing argument.
          return new MinorLossCollectionField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "Physical_CalculatedMinorLossCoefficient":
          return new GenericDomainElementUnitizedReadOnlyField(
            DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "PipeBreak_LengthPipeHistory":
          return new LocalLengthPipeHistoryField(
            DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "PumpStationPumpIDs":
          return new PumpStationPumpIDsCollectionField(
            DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "PumpStationPumpIDsCount":
          return new PumpStationPumpIDsCountField(
            DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        case "Scada_AlarmLowLow":
        case "Scada_AlarmLow":
        case "Scada_AlarmHigh":
        case "Scada_AlarmHighHigh":
          return new ScadaElementAlarmUnitizedField(
            DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        default:
          return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
      }
    }

    /// <summary>
    /// Every case passes the result record type and broker through unchanged. Most cases also give
    /// the field the data set's ScenarioManager, and unmatched names go to the base factory.
    /// </summary>
    protected override IField NewResultField(
      IResultFieldType fieldType, 
      INumericalEngineType numericalEngineType, 
      IResultRecordType resultRecordType,
      IResultRecordDataBroker resultDataBroker)
    {
      switch (fieldType.Name)
      {
        case "IdahoPipeLengthResults_PipeUnifiedLength":
          // The arguments after the data broker are passed as given: the pipe type (whose
          // length fields it reads; the water data set has no base link type, 21), the names of the
          // use-3D-length flag, the round-to-nearest setting, the 3D length result field and its
          // result record type, and the engine name. These names must match the field names
          // defined in the data set.
          return new UnifiedLengthResultField(
            DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker,
            (int)DomainElementType.IdahoPipeElementManager,
            "IdahoDataSet_HmUse3DLength", 
            "IdahoDataSet_HmRoundToNearest", 
            "IdahoPipeResults_Pipe3DLength", 
            "IdahoPipeResults", 
            "EpaNetEngine");
        // The 3D length result named here is the same field name that the unified length field
        // above is told to read.
        case "IdahoPipeResults_Pipe3DLength":
          return new IdahoPipe3DLengthResultField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoIsolationValveResults_UnifiedDistanceFromEndPoint":
          return new IdahoIsoValveDistanceResultField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_DesignHead":
          return new IdahoPumpDesignHeadField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_ShutoffHead":
          return new IdahoPumpShutoffHeadField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_DesignFlow":
          return new IdahoPumpDesignFlowField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_MaxOperatingHead":
          return new IdahoPumpMaxOperatingHeadField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_MaxOperatingFlow":
          return new IdahoPumpMaxOperatingFlowField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPumpDefinitionData_MaxExtendedFlow":
          return new IdahoPumpMaxExtendedFlowField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoMinorLossData_UnifiedMinorLossCoefficient":
          return new IdahoUnifiedMinorLossesField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoCustomerNodeData_UnitDemandBaseFlow":
          return new CustomerNodeUnitDemandBaseFlowField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoCustomerNodeData_DistributionStop":
          return new CustomerNodeDistributionStopField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoDemandLoadingData_DemandAdjustedPopulation":
          return new AdjustedPopulationField( 
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoClosableElementResults_IsInitiallyClosed": 
          return new InitiallyClosedField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoControlsResults_IsControlled": 
          return new ControlledField(
              DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        // The flushing-study fields are built without the ScenarioManager argument, unlike the
        // other result fields in this switch.
        case "IdahoPipeFlushingResults_StudyFlushingEventId":
          return new IdahoStudyFlushingEventIdField(
            DomainDataSet, fieldType, numericalEngineType, resultRecordType, resultDataBroker);
        case "IdahoPipeFlushingResults_StudyMaxAchievedVelocity":
        case "IdahoPipeFlushingResults_StudyShearStressMaximumAchieved":
          // The maximum velocity and maximum shear stress names share one unitized flushing class.
          return new IdahoUnitizedStudyFlushingField(
            DomainDataSet, fieldType, numericalEngineType, resultRecordType, resultDataBroker);
        // The SCADA cases map one field name to one class each, covering target element type,
        // signal quality, target values and historical and realtime signal values.
        case "ScadaTargetElementType":
          return new ScadaElementTargetElementTypeField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaSignalQualityRealtimeType":
          return new ScadaElementSignalQualityRealtimeField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaSignalQualityHistoricalType":
          return new ScadaElementSignalQualityHistoricalField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_TargetElementValue":
          return new ScadaElementTargetElementValueField(DomainDataSet, fieldType, 
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_TargetElementDisplayValue":
          return new ScadaElementTargetElementDisplayValueField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_TargetElementDisplayUnit":
          return new ScadaElementTargetElementDisplayUnitField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_SignalValueHistorical":
          return new ScadaElementHistoricalSignalValueField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_SignalValueHistoricalDisplay":
          return new ScadaElementHistoricalSignalDisplayValueField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_SignalValueRealtime":
          return new ScadaElementRealTimeSignalValueField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        case "ScadaElementData_SignalValueRealtimeDisplay":
          return new ScadaElementRealTimeSignalDisplayValueField(DomainDataSet, fieldType,
            DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        // The zone of a customer node is produced by a derived field rather than read directly
        // from a stored result.
        case "IdahoCustomerNodeData_Zone":
          return new CustomerMeterZoneDerivedField(
            DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);
        default:
          return base.NewResultField(fieldType, numericalEngineType, resultRecordType, resultDataBroker);
      }
    }

#endregion
  }
}
