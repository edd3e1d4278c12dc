/*
 * Computes a SCADA element's value by reading another element's field. Each SCADA element stores a
 * target element ID and a target attribute type, and both are read under the scenario's active
 * alternatives. GetTargetField maps the attribute type, through a table loaded at construction, to
 * the result field for the target's element type. Every value path starts there: single value,
 * per-ID dictionary, per-type dictionary and over-time array. Each path reads the target field and
 * converts the number from the field's working unit to the display unit of its formatter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water {
  public class ScadaElementTargetElementValueField : ResultTimeVariantUnitizedFieldBase, IScadaElementTargetElementValueField {

    public ScadaElementTargetElementValueField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
      : base (domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker) {

      // The attribute map has to be loaded before any lookup, because GetTargetField and
      // DoesElementTypeSupportAttribute index into it directly.
      InitializeAttributeFieldMap();

      // The target element field is read as an int element ID, and 0 stands for "no target", which
      // GetTargetField checks for.
      TargetElementIDField = new DomainReferenceField(
        domainDataSet.FieldManager.AlternativeField("Scada_TargetElement", "Scada", "ScadaElement") as IEditField);

      TargetAttributeField = domainDataSet.FieldManager.AlternativeField("TargetAttribute", "Scada", "ScadaElement");
    }

    /// <summary>
    /// Resolves the target under the active scenario. The target's formatter name is used only when
    /// a target field resolves and is unitized; otherwise this field's own formatter is returned.
    /// </summary>
    public string GetNumericFormatterName(int elementID) {
      int targetElementID;

      IField targetField = GetTargetField(elementID, DomainDataSet.ScenarioManager.ActiveScenarioID, out targetElementID);

      if (targetField != null && targetField is IUnitizedField) {
        return (targetField as IDomainField).FieldType.NumericFormatterName;
      }

      return FieldType.NumericFormatterName;
    }
    /// <summary>
    /// Same resolution as GetNumericFormatterName, under the active scenario, falling back to this
    /// field's own storage unit when no unitized target field is found.
    /// </summary>
    public UnitConversionManager.UnitIndex GetStorageUnitIndex(int elementID) {
      int targetElementID;

      IField targetField = GetTargetField(elementID, DomainDataSet.ScenarioManager.ActiveScenarioID, out targetElementID);

      if (targetField != null && targetField is IUnitizedField) {
        return (targetField as IUnitizedField).StorageUnitIndex;
      }

      return StorageUnitIndex;
    }

    /// <summary>
    /// Reports results for every scenario, whatever the target's state; an unresolved target shows
    /// up later as NaN values instead.
    /// </summary>
    public override bool HasResults(int scenarioId) {
      return true;
    }
    public override bool IsActive(int scenarioId) {
      return true;
    }

    public override IDictionary GetValues() {
      return base.GetValues();
    }
    public override IDictionary GetValues(HmIDCollection ids) {
      return base.GetValues(ids);
    }

    /// <summary>
    /// Returns null when the target ID is 0, when the attribute type is not in the map, when the
    /// target element is missing or its type doesn't support the attribute, when no result field
    /// exists for that type, or when the field is enumerated. targetElementID is still set from the
    /// stored value in every case.
    /// </summary>
    public IField GetTargetField(int elementID, int scenarioID, out int targetElementID) {
      //find out the targetElement and targetAttribute
      // get the targetElement
      //get the attribute field of that type
      int targetAttributeType;
      IField targetField = null;

      // Both SCADA fields must be switched to the scenario's alternatives before reading, or the
      // values would come from whichever alternative was last active.
      SetAlternativeID(TargetElementIDField, scenarioID);
      SetAlternativeID(TargetAttributeField, scenarioID);

      targetElementID = (int)TargetElementIDField.GetValue(elementID);
      if (targetElementID == 0) { return null; }

      targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

      if (!AttributeFieldMap.ContainsKey(targetAttributeType)) { return null; }

      if (!DoesElementTypeSupportAttribute(targetElementID, targetAttributeType)) {
        return null;
      }

      ITargetAttributeFieldData targetAttributeFieldData = AttributeFieldMap[targetAttributeType];

      int targetElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
      if (targetAttributeFieldData.SupportsResultField(targetElementTypeID)) {
        targetField = targetAttributeFieldData.ResultFieldFor(targetElementTypeID);
      }

      // Called with null when no result field was found; SetAlternativeID leaves null and
      // non-alternative fields untouched.
      SetAlternativeID(targetField, scenarioID);

      // Enumerated fields are treated as unresolved, so callers that convert to double get NaN
      // instead of reading them.
      if (targetField is IEnumeratedField) {
        targetField = null;
      }

      return targetField;
    }

    /// <summary>
    /// The read is chosen by field kind. Non-time-variant results ignore timeStep, time-variant
    /// results use it, and plain fields are read by element ID only. An unresolved target yields
    /// NaN.
    /// </summary>
    protected override object GetValueImpl(int elementID, int scenarioID, int timeStep) {
      int targetElementID;

      IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);

      if (targetField != null) {

        double result = Double.NaN;
        if (targetField is IResultNonTimeVariantField) {
          result = (double)((IResultNonTimeVariantField)targetField).GetValue(targetElementID, scenarioID);

        } else if (targetField is IResultTimeVariantField) {
          result = (double)((IResultTimeVariantField)targetField).GetValue(targetElementID, scenarioID, timeStep);

        } else {
          result = (double)targetField.GetValue(targetElementID);

        }
        // The raw number is in the target field's working unit; that unit is the source for the
        // display conversion.
        UnitConversionManager.UnitIndex workingUnitIndex = (targetField as IUnitizedField).WorkingUnitIndex;

        result = ConvertToDisplayUnit(result, workingUnitIndex, (targetField as IDomainField).FieldType.NumericFormatterName);
        return result;
      }

      return Double.NaN;
    }

    /// <summary>
    /// Each ID goes through GetValue on its own, so every SCADA element resolves its own target and
    /// unit conversion.
    /// </summary>
    protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep) {
      IDictionary resultsDictionary = TypeLibrary.NewTypedDictionaryFor(FieldType.FieldDataType(), ids.Count);
      int idCount = ids.Count;

      for (int i = 0; i < idCount; i++) {
        resultsDictionary[ids[i]] = GetValue(ids[i], scenarioID, timeStep);
      }

      return resultsDictionary;
    }

    /// <summary>
    /// The element IDs of the requested types come from the main numerical engine's result
    /// connection, then each is evaluated one by one.
    /// </summary>
    protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep) {
      INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(
        DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

      HmIDCollection ids = ((ResultDataConnectionBase)numericalEngine.ResultDataConnection).ElementIDs(domainElementTypeIDs);

      return GetValuesForElementIDsImpl(ids, scenarioID, timeStep);
    }

    /// <summary>
    /// Returns an empty array when the scenario has no results. A time-variant target returns its
    /// converted series. Any other target gives one value repeated for each time step: with 3 steps
    /// and a value of 5, the result is {5, 5, 5}. An unresolved target gives NaN at every step.
    /// </summary>
    protected override Array GetValuesOverTimeImpl(int elementID, int scenarioID) {
      INumericalEngine numericalEngine = DomainDataSet.NumericalEngine(
        DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

      if (!numericalEngine.ResultDataConnection.HasResults(scenarioID)) { return new double[]{}; }

      int targetElementID;
      IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);

      if (targetField is IResultTimeVariantField) {
        return ConvertToDisplayUnit(
          ((IResultTimeVariantField)targetField).GetValuesOverTime(targetElementID, scenarioID),
          (targetField as IUnitizedField).WorkingUnitIndex,
          (targetField as IDomainField).FieldType.NumericFormatterName);
      }

      //need to convert to the presentation unit
      double[] timeSteps = numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID);

      double result = Double.NaN;
      if (targetField != null) {
        if (targetField is IResultNonTimeVariantField) {
          result = (double)((IResultNonTimeVariantField)targetField).GetValue(targetElementID, scenarioID);
        } else {
          result = (double)((IUnitizedField)targetField).GetDoubleValue(targetElementID);
        }

        UnitConversionManager.UnitIndex unitIndex = (targetField as IUnitizedField).WorkingUnitIndex;

        result = ConvertToDisplayUnit(result, unitIndex, (targetField as IDomainField).FieldType.NumericFormatterName);
      }

      return NewDoubleArray(timeSteps.Length, result);
    }

    /// <summary>
    /// Reads a per-element storage unit index from the SCADA element; 0 means none is set, and the
    /// passed unitIndex is returned instead.
    /// </summary>
    private UnitConversionManager.UnitIndex GetStorageUnitIndex(int elementID, int scenarioID, UnitConversionManager.UnitIndex unitIndex) {
      IField targetElementField = DomainDataSet.FieldManager.AlternativeField(
        "Scada_TargetElementStorageUnit", "Scada", "ScadaElement");
      SetAlternativeID(targetElementField, scenarioID);

      UnitConversionManager.UnitIndex storageUnitIndex = (UnitConversionManager.UnitIndex)targetElementField.GetValue(elementID);

      if (storageUnitIndex != 0) {
        return storageUnitIndex;
      }
      return unitIndex;
    }

    /// <summary>
    /// Converts only when both units share a dimension and differ. Otherwise the value comes back
    /// unchanged, including when the dimensions don't match.
    /// </summary>
    private double ConvertToDisplayUnit(double value, UnitConversionManager.UnitIndex unitIndex, string formatterName) {
      double calculatedValue = value;
      Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
      Unit convertedUnit = UnitConversionManager.Current.UnitAt(unitIndex);

      if (displayUnit.Dimension == convertedUnit.Dimension && displayUnit != convertedUnit) {
        calculatedValue = displayUnit.ConvertFrom(value, convertedUnit);
      }

      return calculatedValue;
    }
    /// <summary>
    /// Converts the passed array in place, because the cast to double[] does not copy it, and
    /// returns that same array.
    /// </summary>
    private Array ConvertToDisplayUnit(Array values, UnitConversionManager.UnitIndex unitIndex, string formatterName) {
      double[] calculatedValues = (double[])values;
      Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
      Unit convertedUnit = UnitConversionManager.Current.UnitAt(unitIndex);

      if (displayUnit.Dimension == convertedUnit.Dimension && displayUnit != convertedUnit) {
        for (int i = 0; i < calculatedValues.Length; i ++) {
          calculatedValues[i] = displayUnit.ConvertFrom(calculatedValues[i], convertedUnit);
        }
      }

      return calculatedValues;
    }

    private double[] NewDoubleArray(int length, double value) {
      double[] result = new double[length];

      for (int i = 0; i < length; i ++) {
        result[i] = value;
      }

      return result;
    }

    /// <summary>
    /// Looks up the scenario's alternative ID for the field's alternative type and makes it active
    /// on the field. This changes shared field state, so it must come before any read that depends
    /// on the scenario.
    /// </summary>
    private void SetAlternativeID(IField field, int scenarioID) {
      if (field is IAlternativeField) {
        IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
        int alternativeID = scenario.AlternativeID((field as IAlternativeField).AlternativeType.Name);
        ((IAlternativeField)field).ActiveAlternativeID = alternativeID;
      }
    }

    #region Check
    /// <summary>
    /// Maps each target attribute type code to the data that says which element types support it
    /// and which result field to use.
    /// </summary>
    private void InitializeAttributeFieldMap() {
      AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
    }
    private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap { get; set; }
    private IDictionary<int, HmIDCollection> AttributeElementTypeMap { get; set; }

    /// <summary>
    /// Precondition: targetAttributeType must already be in the map. Non-positive or nonexistent
    /// element IDs return false before the element type is looked up.
    /// </summary>
    private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType) {
      if (targetElementID <= 0 || (targetElementID > 0 && !DomainDataSet.Exists (targetElementID))) {
        return false; }

      int targetElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
      ITargetAttributeFieldData attributeFieldData = AttributeFieldMap[targetAttributeType];

      return attributeFieldData.SupportsAttribute(targetElementTypeID);
    }
    #endregion

    /// <summary>
    /// Reads the presentation unit manager through the data set's unit-presentation interface;
    /// display units come from here.
    /// </summary>
    private IPresentationUnitsManager PresentationUnitManager {
      get {
        return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager;
      }
    }
    
    private IField TargetElementIDField { get; set; }

    private IField TargetAttributeField { get; set; }

    private const string INPUT = "Input";
    private const string RESULT = "Result";
  }
}
