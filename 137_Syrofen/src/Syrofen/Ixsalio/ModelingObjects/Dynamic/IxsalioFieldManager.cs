/*
 * Builds the field object for each field type of a domain data set by overriding the
 * GarvivikFieldManager factory methods. Selected names, or the control manager support types while
 * controls load, get specialized field classes, and every other request goes to the base factory.
 * IsSchemaUpdating, inherited from the base, turns off the name overrides for alternative, domain
 * element and support element fields, but result and modeling element fields are overridden
 * regardless. IsLoadingControls is set from outside and is checked before any name, and the drain
 * coefficient formatter is handed to underdrain exponent fields at the moment they are created.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water.Support.Controls;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

using Syrofen.Domain.DataObjects;

using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
  /// <summary>
  /// Field factory that picks the field class from the field name, or from the support element type
  /// while controls are loading. Each override handles a fixed set of names and hands every other
  /// name to GarvivikFieldManager. IControlFieldManager is satisfied through IsLoadingControls.
  /// </summary>
  public class IxsalioFieldManager : GarvivikFieldManager, IControlFieldManager
  {
    #region Members
    /// <summary>
    /// Only read when a DrainExponentField is built; it stays null until
    /// SetDrainCoefficientFormatter is called, and in that case null is what the field receives.
    /// </summary>
    NumericFormatter _DrainCoefficientFormatter;

    #endregion

    #region Constructors

    /// <summary>
    /// Adds no state of its own; both arguments go straight to the base factory.
    /// </summary>
    public IxsalioFieldManager(IDomainDataSet domainDataSet, IDataConnection dataConnection) : base(domainDataSet, dataConnection)
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Only NewSupportElementField reads this; while it is true, fields of the three control
    /// manager types are chosen by data type, and IsSchemaUpdating is not consulted for them.
    /// </summary>
    public bool IsLoadingControls { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// While IsSchemaUpdating is true the switch is skipped, so even the four names below come from
    /// the base factory.
    /// </summary>
    protected override Syrofen.Support.Support.IField NewAlternativeField(IDomainElementFieldType fieldType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
    {
      if (!IsSchemaUpdating)
      {
        switch (fieldType.Name)
        {
          case "MinorLossCoefficientCollection":
            // This is the only constructor in the file given the extra trailing argument; its
            // domain element counterpart in NewDomainElementField takes none.
            return new MinorLossCollectionAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker, 0);

          case "Physical_CalculatedMinorLossCoefficient":
            // The calculated minor loss coefficient is built as a read-only unitized field, both
            // here and in the domain element factory.
            return new GenericAlternativeUnitizedReadOnlyField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

          case "PumpStationPumpIDsCount":
            return new PumpStationPumpIDsCountAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

          case "PumpStationPumpIDs":
            return new PumpStationPumpIDsCollectionAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);

        }
      }
      // Reached for any name not in the switch and for every name during a schema update.
      return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
    }

    /// <summary>
    /// Mirrors NewAlternativeField with the same four names, each mapped to the matching domain
    /// element class, so a name added to one switch needs the same treatment in the other.
    /// </summary>
    protected override IField NewDomainElementField(IDomainElementFieldType attributeType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
    {
      if (!IsSchemaUpdating)
      {
        switch (attributeType.Name)
        {
          case "MinorLossCoefficientCollection":
            return new MinorLossCollectionField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

          case "Physical_CalculatedMinorLossCoefficient":
            return new GenericDomainElementUnitizedReadOnlyField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

          case "PumpStationPumpIDsCount":
            return new PumpStationPumpIDsCountField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);

          case "PumpStationPumpIDs":
            return new PumpStationPumpIDsCollectionField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker);
        }
      }

      return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
    }

    /// <summary>
    /// Unlike the alternative and domain element factories there is no IsSchemaUpdating guard, so
    /// these result names are overridden in every state; each result field is given
    /// DomainDataSet.ScenarioManager.
    /// </summary>
    protected override IField NewResultField(IResultFieldType fieldType, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultDataBroker)
    {
      switch (fieldType.Name)
      {
        case "DerivedLinkResults_UnifiedLength":
          // The unified length field is passed the Pipe3DLength result name, and that result is
          // built as a IxsalioPipe3DLengthResultField by the next case.
          return new UnifiedLengthResultField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker, 21,
            "HmUse3DLength", "HmRoundToNearest",
            "DerivedLinkResults_Pipe3DLength", "DerivedLinkResults", "GravityDerivedEngine");

        case "DerivedLinkResults_Pipe3DLength":
          return new IxsalioPipe3DLengthResultField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager, numericalEngineType, resultRecordType, resultDataBroker);

        // The Idaho cases each map one derived pump, minor loss, control or closable element
        // result to its own field class.
        case "IdahoMinorLossData_UnifiedMinorLossCoefficient":
          return new IdahoUnifiedMinorLossesField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_DesignHead":
          return new IdahoPumpDesignHeadField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_ShutoffHead":
          return new IdahoPumpShutoffHeadField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_DesignFlow":
          return new IdahoPumpDesignFlowField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_MaxOperatingHead":
          return new IdahoPumpMaxOperatingHeadField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_MaxOperatingFlow":
          return new IdahoPumpMaxOperatingFlowField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoPumpDefinitionData_MaxExtendedFlow":
          return new IdahoPumpMaxExtendedFlowField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoControlsResults_IsControlled":
          return new SewerControlledField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "IdahoClosableElementResults_IsInitiallyClosed":
          return new InitiallyClosedField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        // The Scada cases split the target element data and the signal quality and signal value
        // results, historical against realtime and raw value against display form, each into its
        // own class.
        case "ScadaTargetElementType":
          return new ScadaElementTargetElementTypeField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaSignalQualityRealtimeType":
          return new ScadaElementSignalQualityRealtimeField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaSignalQualityHistoricalType":
          return new ScadaElementSignalQualityHistoricalField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_TargetElementValue":
          return new ScadaElementTargetElementValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_TargetElementDisplayValue":
          return new ScadaElementTargetElementDisplayValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_TargetElementDisplayUnit":
          return new ScadaElementTargetElementDisplayUnitField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
              numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_SignalValueHistorical":
          return new ScadaElementHistoricalSignalValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_SignalValueHistoricalDisplay":
          return new ScadaElementHistoricalSignalDisplayValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_SignalValueRealtime":
          return new ScadaElementRealTimeSignalValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);

        case "ScadaElementData_SignalValueRealtimeDisplay":
          return new ScadaElementRealTimeSignalDisplayValueField(DomainDataSet, fieldType, DomainDataSet.ScenarioManager,
            numericalEngineType, resultRecordType, resultDataBroker);
      }
      // Any result name not listed above is built by the base factory.
      return base.NewResultField(fieldType, numericalEngineType, resultRecordType, resultDataBroker);
    }

    /// <summary>
    /// Only ReportingTimeSteps is replaced here, and with no schema-updating guard, so it always
    /// gets the collection field.
    /// </summary>
    protected override IField NewModelingElementField(IModelingElementFieldType fieldType, IModelingElementManagerDataBroker modelingElementManagerDataBroker)
    {
      string fieldName = fieldType.Name;

      switch (fieldName)
     {
       case "ReportingTimeSteps":
         return new ReportingTimeStepsCollectionField(DomainDataSet, fieldType, modelingElementManagerDataBroker);
     }

      return base.NewModelingElementField(fieldType, modelingElementManagerDataBroker);
    }

    /// <summary>
    /// Works in two stages: control manager fields are routed by data type while controls load, and
    /// then selected names are routed while the schema is not updating, so a name in the second
    /// switch is only reached when the first stage did not return.
    /// </summary>
    protected override Syrofen.Support.Support.IField NewSupportElementField(ISupportElementFieldType attributeType, ISupportElementManagerDataBroker supportElementManagerDataBroker)
    {
      if (IsLoadingControls)
      {
        // The support element type id is cast to the enum; every other support type falls out of
        // this switch and continues to the name checks below.
        switch ((SupportElementType)attributeType.SupportElementType.Id)
        {
          case SupportElementType.IdahoControlElementManager:
          case SupportElementType.IdahoControlConditionElementManager:
          case SupportElementType.IdahoControlActionElementManager:
            // Each case of this inner switch returns, so a control field never reaches the
            // name-based switch further down.
            switch (attributeType.FieldDataType())
            {
              // Real values get a unitized field, Integer values get a reference field, and
              // Boolean and Enumerated values share the enumerated field.
              case FieldDataType.Real:
                return new ControlsUnitizedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              case FieldDataType.Integer:
                return new ControlsReferenceField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              case FieldDataType.Boolean:
              case FieldDataType.Enumerated:
                return new ControlsEnumeratedField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              // List (collection) control fields use the base implementation, not a Controls*
              // wrapper.
              case FieldDataType.Collection:
                  return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
              case FieldDataType.Text:
                // The EndsWith test is case-sensitive, so a Text field whose name ends in exactly
                // "Count" is built by the base factory, while any other Text field falls through
                // to ControlsBasicField.
                if (attributeType.Name.EndsWith("Count"))
                  return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
                return new ControlsBasicField(DomainDataSet, attributeType, supportElementManagerDataBroker);
              // Any data type not listed above still gets the basic controls field rather than a
              // base field.
              default:
                return new ControlsBasicField(DomainDataSet, attributeType, supportElementManagerDataBroker);
            } 
        }
      }

      // Checked only after the control routing, so for the three control manager types these names
      // are only reached when IsLoadingControls is false.
      if (!IsSchemaUpdating)
      {
        switch (attributeType.Name)
        {
          // The connection string and the authentication password share one encrypted string field
          // class.
          case "DatabaseType_ConnectionString":
          case "CitectType_IsAuthenticationRequired_Password":
            return new GenericEncryptedStringField(DomainDataSet, attributeType, supportElementManagerDataBroker);
          case "LIDControl_UnderdrainCoefficient":
            return new DrainCoefficientField(DomainDataSet,attributeType,supportElementManagerDataBroker);
          case "LIDControl_UnderdrainExponent":
            // The formatter stored at this moment is passed in, so reassigning it later with
            // SetDrainCoefficientFormatter does not reach exponent fields already created.
            return new DrainExponentField(DomainDataSet,attributeType,supportElementManagerDataBroker,_DrainCoefficientFormatter);

        }
      }
      // Reached for unlisted names, for every name during a schema update, and for non-control
      // types while controls load.
      return base.NewSupportElementField(attributeType, supportElementManagerDataBroker);
    }


    /// <summary>
    /// Replaces the stored formatter; only DrainExponentField instances created after this call get
    /// the new value.
    /// </summary>
    public void SetDrainCoefficientFormatter(NumericFormatter formatter)
    {
      _DrainCoefficientFormatter = formatter;
    }
    #endregion
  }
}
