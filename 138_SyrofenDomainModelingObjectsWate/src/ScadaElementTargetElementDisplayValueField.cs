using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
	/// <summary>
	/// This field is used to retrieve the a value from its target element based on the following:
	/// 
	/// If Scada_TargetElement and TargetAttribute have values, then this field will be 'active' and 
	/// will return the following.
	/// 
	/// If the target element has a result field that is accessible using the TargetAttribute value then the
	/// value of the target field will be returned.
	/// 
	/// Unitized values are converted to the display unit chosen in the user's preferences.
	/// 
	/// This file is a bit convoluted because for such a generic/dynamic field there are multiple retrieval scenarios
	/// i.e. the underlying field could be read (with SetValue, GetValue) OR the field could be an enumerated field.  All this is made even 
	/// more tricky because Results-based fields have variants of SetValue and GetValue based on whether or not
	/// the field is time variant.
	/// </summary>
	public class ScadaElementTargetElementDisplayValueField : ResultTimeVariantFieldBase
	{
		/// <summary>
		/// Builds the attribute map and resolves the target element and target attribute fields
		/// once, so every retrieval reads through the same field instances.
		/// </summary>
		public ScadaElementTargetElementDisplayValueField(IDomainDataSet domainDataSet, IFieldType fieldType, 
																											IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, 
																											IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
		: base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{			
			// Initialize the field to dynamic field map i.e. which field is to be retreived based on the attribute enumeration.
			InitializeAttributeFieldMap();

			// Initialize the key fields we will use for all retrievals.
			TargetElementIDField = new DomainReferenceField(DomainDataSet.FieldManager.AlternativeField("Scada_TargetElement", "Scada", "ScadaElement", 0) as IEditField);

			// NOTE: We don't care about the DomainReferenceField version of this reference because we will not use this field
			// to change it AND we will have already setup the correct status (for enumerations) when the main enumeration itself 
			// was set (this is also known as the main 'dynamic' attribute, which most attributes are based on).
			TargetAttributeField = DomainDataSet.FieldManager.AlternativeField("TargetAttribute", "Scada", "ScadaElement", 0);
		}

		/// <summary>
		/// Always reports results, so callers never skip this field; a bad target shows up only as
		/// the "not applicable" text at read time.
		/// </summary>
		public override bool HasResults(int scenarioId)
		{
			return true;
		}
	
		public override bool IsActive(int scenarioId)
		{
			// This field relies completely on the settings present in the Target Element and Target Attribute (which will be validated
			// when the retrieval of data is attempted).  The main reason why SCADA element Target Element and Target Attribute will
			// not point to a valid element is if they have been setup incorrectly.
			return true;
		}

		/// <summary>
		/// Reads the active scenario at its active time step. The element type ID passed here is
		/// fixed, so only elements of that one type are returned.
		/// </summary>
		public override IDictionary GetValues()
		{
			IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

			return GetValuesImpl(new HmIDCollection(new int[]{23}), activeScenario.Id, activeScenario.ActiveTimeStep);
		}

		/// <summary>
		/// Uses the active scenario's current time step, so the values change as the user steps
		/// through time.
		/// </summary>
		public override IDictionary GetValues(HmIDCollection ids)
		{
			IScenario activeScenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

			return GetValuesForElementIDsImpl(ids, DomainDataSet.ScenarioManager.ActiveScenarioID, activeScenario.ActiveTimeStep);
		}

		/// <summary>
		/// Returns Unit.None for both units unless the target field is unitized, has a storage unit
		/// and has a numeric formatter name; callers must handle None.
		/// </summary>
		public Unit GetDisplayAndStorageUnit(int elementID, int scenarioID, out Unit storageUnit)
		{
			string presentationFormatName = string.Empty;
			storageUnit = Unit.None;
			Unit displayUnit = Unit.None;
			UnitConversionManager.UnitIndex storageUnitIndex = UnitConversionManager.UnitIndex.None;

			int targetElementID;
			IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);
			
			if(targetField != null && (targetField is IUnitizedField))
			{
				presentationFormatName = (targetField as IDomainField).FieldType.NumericFormatterName;
				storageUnitIndex = (targetField as IUnitizedField).StorageUnitIndex;

				if((storageUnitIndex != UnitConversionManager.UnitIndex.None) && !string.IsNullOrEmpty(presentationFormatName))
				{
					displayUnit = PresentationUnitManager.GetDisplayUnitFor(presentationFormatName);
					storageUnit = UnitConversionManager.Current.UnitAt(storageUnitIndex);
				}
			}

			return displayUnit;
		}

		/// <summary>
		/// Produces a display string, not a number: a unitized value becomes formatted text plus
		/// the unit label, and an enumerated value becomes its member label. Any other result is
		/// the "not applicable" text.
		/// </summary>
		protected override object GetValueImpl(int elementID, int scenarioID, int timeStep)
		{
			int targetElementID;
			IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);
			object result = TextManager.Current["notApplicable"];
			
			if(targetField != null)
			{
				if(targetField is IUnitizedField)
				{
					double value = double.NaN;

					// A field that is both non-time-variant and time-variant is read as
					// non-time-variant, because that check comes first.
					if(targetField is IResultNonTimeVariantField)
					{
						value = (double)((IResultNonTimeVariantField)targetField).GetValue(targetElementID, scenarioID);
					}
					else if(targetField is IResultTimeVariantField)
					{
						value = (double)((IResultTimeVariantField)targetField).GetValue(targetElementID, scenarioID, timeStep);
					}
					else
					{
						value = (double)targetField.GetValue(targetElementID);
					}

					// A NaN value skips formatting and leaves the result as the "not applicable"
					// text.
					if(!double.IsNaN(value))
					{
						string presentationFormatName = (targetField as IDomainField).FieldType.NumericFormatterName;
						// Converts from the working unit, not the storage unit. Example: a value
						// held in metres with feet as the display unit is converted before being
						// formatted.
						UnitConversionManager.UnitIndex storageUnitIndex = (targetField as IUnitizedField).WorkingUnitIndex;

						value = ConvertToDisplayUnit(value, storageUnitIndex, presentationFormatName);

						Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(presentationFormatName);
						result = PresentationUnitManager.StringFromDoubleUnit(value, presentationFormatName, displayUnit) + " " + displayUnit.Label;
					}
				}
				else if(targetField is IEnumeratedField)
				{
					// Remember that we can't use the underlying IField.GetValues() because we need the target's
					// time and scenario variants in case the scenario item is time and scenario variant.
					result = GetEnumerationDisplayValue(targetField, targetElementID, scenarioID, timeStep);
				}
			}

			// If no result set, return the "not applicable" indicator.
			if(string.IsNullOrEmpty(result.ToString()))
				result = TextManager.Current["notApplicable"];

			return result;
		}

		/// <summary>
		/// Reads each element separately, so the target is resolved once per element; the cost
		/// grows with the number of IDs.
		/// </summary>
		protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
		{
			IDictionary result = TypeLibrary.NewTypedDictionaryFor(FieldType.FieldDataType(), ids.Count);

			for(int i=0; i < ids.Count; i++)
			{
				result[ids[i]] = GetValue(ids[i], scenarioID, timeStep);
			}

			return result;
		}

		/// <summary>
		/// Turns element type IDs into element IDs through the main engine's result connection.
		/// That cast throws if the connection is not a ResultDataConnectionBase.
		/// </summary>
		protected override IDictionary GetValuesImpl(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
		{
			INumericalEngine engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
			HmIDCollection ids = ((ResultDataConnectionBase)engine.ResultDataConnection).ElementIDs(domainElementTypeIDs);

			return GetValuesForElementIDsImpl(ids, scenarioID, timeStep);
		}

		/// <summary>
		/// Returns an empty array when the scenario has no results. Otherwise there is one raw
		/// value per time step, in stored units and without display conversion.
		/// </summary>
		protected override Array GetValuesOverTimeImpl(int elementID, int scenarioID)
		{
			INumericalEngine engine = DomainDataSet.NumericalEngine(DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());

			if(!engine.ResultDataConnection.HasResults(scenarioID))
			{
				return new double[0];
			}

			double[] timeSteps = engine.ResultDataConnection.TimeStepsInSeconds(scenarioID);
			double[] values = new double[timeSteps.Length];

			// Ignore unit conversion for speed.
			for(int i=0; i < timeSteps.Length; i++)
			{
				// The loop index is used as the time step, so step i matches timeSteps[i].
				values[i] = (double)GetCoreValueImpl(elementID, scenarioID, i);
			}

			return values;

		}

		/// <summary>
		/// This method differs from GetValueImpl in that is does not convert the value to display units
		/// and does not create a string.
		/// </summary>
		private object GetCoreValueImpl(int elementID, int scenarioID, int timeStep)
		{
			int targetElementID;
			IField targetField = GetTargetField(elementID, scenarioID, out targetElementID);
			// Returns NaN when no target field resolves. Any type of field that resolves is cast
			// straight to double, so a non-numeric field throws here.
			object result = double.NaN;

			if(targetField != null)
			{
				double value = double.NaN;

				if(targetField is IResultNonTimeVariantField)
				{
					value = (double)((IResultNonTimeVariantField)targetField).GetValue(targetElementID, scenarioID);
				}
				else if(targetField is IResultTimeVariantField)
				{
					value = (double)((IResultTimeVariantField)targetField).GetValue(targetElementID, scenarioID, timeStep);
				}
				else
				{
					value = (double)targetField.GetValue(targetElementID);
				}
				
				return value;
			}
			
			return result;
		}

		/// <summary>
		/// Falls back to the given unit index when the stored target unit is None.
		/// </summary>
		private UnitConversionManager.UnitIndex GetStorageUnitIndex(int elementID, int scenarioID, UnitConversionManager.UnitIndex unitIndex)
		{
			IField storageUnitField = DomainDataSet.FieldManager.AlternativeField("Scada_TargetElementStorageUnit", "Scada", "ScadaElement", 0);
			SetAltID(storageUnitField, scenarioID);
			UnitConversionManager.UnitIndex storageUnitIndex = (UnitConversionManager.UnitIndex)(storageUnitField.GetValue(elementID));

			return (storageUnitIndex == UnitConversionManager.UnitIndex.None) ? unitIndex : storageUnitIndex;
		}

		private double ConvertToDisplayUnit(double value, UnitConversionManager.UnitIndex valueUnitIndex, string formatterName)
		{
			double result = value;
			Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
			Unit valueUnit = UnitConversionManager.Current.UnitAt(valueUnitIndex);
			
			// Don't convert if the value unit is the same as the display unit or if the display
			// unit is 'none' or if the display unit is not in the same class of unit (dimension)
			// as the value unit. Also, there is no need to convert if they are the same unit for performance
			// reasons.
			if((displayUnit.Dimension == valueUnit.Dimension) && (displayUnit != valueUnit))
			{
				result = displayUnit.ConvertFrom(value, valueUnit);
			}

			return result;
		}

		private Array ConvertToDisplayUnit(Array values, UnitConversionManager.UnitIndex valueUnitIndex, string formatterName)
		{
			// Converts the array in place: the array passed in is changed and returned. The cast
			// throws for any array that is not double[].
			double[] result = (double[])values;
			Unit displayUnit = PresentationUnitManager.GetDisplayUnitFor(formatterName);
			Unit valueUnit = UnitConversionManager.Current.UnitAt(valueUnitIndex);
			
			// Don't convert if the value unit is the same as the display unit or if the display
			// unit is 'none' or if the display unit is not in the same class of unit (dimension)
			// as the value unit. Also, there is no need to convert if they are the same unit for performance
			// reasons.
			if((displayUnit.Dimension == valueUnit.Dimension) && (displayUnit != valueUnit))
			{
				for (int i = 0; i < result.Length; i++) 
				{
					result[i] = displayUnit.ConvertFrom(result[i], valueUnit);
				}
			}

			return result;
		}

		private double[] NewDoubleArray(int length, double value)
		{
			double[] result = new double[length];

			for (int i = 0; i < length; i++)
			{
				result[i] = value;
			}

			return result;
		}

		/// <summary>
		/// Returns null when the target element ID is 0, when the attribute is not in the map, or
		/// when the element type does not support the attribute. Alternatives must be set before
		/// the reads, so the scenario's values are the ones read.
		/// </summary>
		private IField GetTargetField(int elementID, int scenarioID, out int targetElementID)
		{
			IField result = null;
			
			SetAltID((TargetElementIDField), scenarioID);			
			SetAltID((TargetAttributeField), scenarioID);

			targetElementID = (int)TargetElementIDField.GetValue(elementID);

			if(targetElementID == 0)
			{
				return null;
			}

			int targetAttributeType = (int)TargetAttributeField.GetValue(elementID);

			if(!AttributeFieldMap.ContainsKey(targetAttributeType))
			{
				return null;
			}

			// We will make sure the target element type actually supports the target attribute, 
			// if not, it will not return a field.
			if(!(DoesElementTypeSupportAttribute(targetElementID, targetAttributeType)))
			{
				return null;
			}

			ITargetAttributeFieldData fieldData = AttributeFieldMap[targetAttributeType];
			int elementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);

			if(fieldData.SupportsResultField(elementTypeID))
			{
				result = fieldData.ResultFieldFor(elementTypeID);
			}			

			// Puts the resolved field on the same scenario's alternative; a null field passes
			// through because it fails the type check.
			SetAltID(result, scenarioID);

			return result;
		}

		/// <summary>
		/// Only alternative fields take an alternative ID; other fields are left untouched.
		/// </summary>
		private void SetAltID(IField field, int scenarioID)
		{
			if(field is IAlternativeField)
			{
				IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
				int alternativeID = scenario.AlternativeID((((field as IAlternativeField).AlternativeType)).Name);

				(field as IAlternativeField).ActiveAlternativeID = alternativeID;
			}
		}

		private void InitializeAttributeFieldMap()
		{
			AttributeFieldMap = ScadaElementLibrary.GetTargetAttributeFieldData(DomainDataSet);
		}
	
		private bool DoesElementTypeSupportAttribute(int targetElementID, int targetAttributeType)
		{
			// Checks existence before looking up the type, so a stale or deleted target ID gives
			// false instead of failing.
			if((targetElementID > 0) && (DomainDataSet.Exists(targetElementID)))
			{
				int targetElementTypeID = DomainDataSet.DomainElementTypeID(targetElementID);
				ITargetAttributeFieldData fieldData = AttributeFieldMap[targetAttributeType];

				return fieldData.SupportsAttribute(targetElementTypeID);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns an empty string for NaN, for any value that is not a boxed int, or for an int
		/// that matches no member. The caller turns that into "not applicable".
		/// </summary>
		private string GetEnumerationDisplayValue(IField targetField, int targetElementID, int scenarioID, int timeStep)
		{
			IEnumeratedField enumeratedTargetField = targetField as IEnumeratedField;
			object value = double.NaN;

			
			if(targetField is IResultNonTimeVariantField)
			{
				value = ((IResultNonTimeVariantField)targetField).GetValue(targetElementID, scenarioID);
			}
			else if(targetField is IResultTimeVariantField)
			{
				value = ((IResultTimeVariantField)targetField).GetValue(targetElementID, scenarioID, timeStep);
			}
			else
			{
				value = targetField.GetValue(targetElementID);
			}
			
			if((value is double) && (double.IsNaN((double)value)))
			{
				return string.Empty;
			}

			if(!(value is int))
			{
				return string.Empty;
			}
			
			IEnumeratedMember[] members = enumeratedTargetField.GetEnumeratedMembers();

			foreach(IEnumeratedMember member in members)
			{
				if(member.EnumerationValue == (int)value)
				{
					return member.Label;
				}
			}

			string displayValue = string.Empty;			

			return displayValue;
		}

		#region Properties

		/// <summary>
			/// Gets the PresentationUnitsManager via the DomainDataSet, so it is available throughout the class.
			/// </summary>
			private IPresentationUnitsManager PresentationUnitManager
			{
				get{return (DomainDataSet as IDomainDataSetUnitPresentation).PresentationUnitManager;}
			}

		private IDictionary<int, ITargetAttributeFieldData> AttributeFieldMap {get; set;}
		
		private IDictionary<int, HmIDCollection> AttributeElementTypeMap {get; set;}

		private IField TargetElementIDField {get; set;}
		private IField TargetAttributeField {get; set;}


		#endregion
	}
}
