/*
 * Converts values read from an EPANET input file into values for the domain data set during
 * import. Each transformation class overrides TransformValueImpl, or only its constructor, to
 * reshape one raw source value: resolving node references, picking quality options, reading
 * keyword/value pairs, turning pattern multipliers into time/multiplier rows, or turning control
 * pressures into elevations. Some return the value directly and some pass it on to the base class.
 * All of them reach the parsed file by casting m_importer.ImporterDataSource to
 * EpanetImporterDataSource. EpanetPumpToCurveTrigger runs when a pump is added. It creates or
 * reuses a pump definition support element, attaches an efficiency curve from the ENERGY section
 * and links a speed pattern.
 */
namespace Syrofen.Idaho.Importer.Epanet {
	using System;
	using System.Collections;
	using Syrofen.Support.Library;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Support.Support;
	using Syrofen.Domain.DataExchange;
	using Syrofen.Support.Units;
	using Syrofen.Framework;

	public class EpanetNodeDomainElementTypeDataTransformation : DataTransformationBase {

		public EpanetNodeDomainElementTypeDataTransformation (
			IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}

		/// <summary>
		/// Resolves a node label to its EPANET node ID, then to the ID the importer assigned for
		/// that source ID, and returns that element's domain element type ID. Any exception along
		/// this chain, such as an unknown label, becomes a warning on the current element and a
		/// null result instead of stopping the import.
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
			try {
				int nodeID = epanetDataSource.GetNodeID((string) sourceValue);
				int typeID = m_importer.GetAssignedIDForSourceID (nodeID);
				return m_importer.DomainDataSet.DomainElementTypeID (typeID);
			}
			catch (Exception) {
				this.m_importer.AddWarningUserNotification (context.ElementID, "hwde.error.novalidelementincondition", "epanetImporter.info.SourceKey");
				return null;
			}
		}
	}

	public class EpanetControlConditionElementTypeDataTransformation : EpanetNodeDomainElementTypeDataTransformation {

		public EpanetControlConditionElementTypeDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}
	}


	public class EpanetOptionsQualityDataTransformation : GenericReferencedIDDataTransformation {

		public EpanetOptionsQualityDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}

		/// <summary>
		/// Scans the OPTIONS section for the first QUALITY keyword, compared case-insensitively,
		/// and keeps its value.
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

			IList options = epanetDataSource.GetValuesForSection ("OPTIONS");
			string qualityType = null;
			for (int i = 0; i < options.Count; ++i) {
				OptionsItem item = (OptionsItem) options[i];
				if (item.Keyword.ToUpper().Equals ("QUALITY")) {
					qualityType = item.Value;
					break;
				}
			}

			// A missing QUALITY option, AGE or NONE means there is no referenced element to
			// import, so neither target field gets a value.
			if (qualityType == null || qualityType.ToUpper().Equals ("AGE") || qualityType.ToUpper().Equals ("NONE")) {
				return null;
			}
			else {
				// The same transformation serves two fields, and only one of them is filled.
				// Trace_TraceElement is filled only when quality is TRACE, and
				// Constituent_ConstituentID for any other quality value. Field names are matched
				// case-sensitively, while the quality value is uppercased first.
				if ((m_field.Name.Equals ("Trace_TraceElement") && qualityType.ToUpper().Equals ("TRACE")) || 
					(m_field.Name.Equals ("Constituent_ConstituentID") && !qualityType.ToUpper().Equals ("TRACE")))
					return base.TransformValueImpl (context, sourceValue);
				else
					return null;
			}
		}
	}

	public class EpanetParameterValuePairDataTransformation : EpanetUnitizedDataTransformation {

		private string m_sourceParameter;
		private string m_defaultValue;

		public EpanetParameterValuePairDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
			// The parameter name is uppercased once here so the per-value comparison only has to
			// uppercase the source tokens.
			m_sourceParameter = ((string) fieldAttributes["sourceparameter"]).ToUpper();
			m_defaultValue = (string) fieldAttributes["sourcedefault"];
		}

		/// <summary>
		/// Looks for the parameter token case-insensitively in the string array and takes the token
		/// right after it. For example, with parameter ABOVE and source ["ABOVE","12.5"] the result
		/// is "12.5". A match in the last position has no following token and is ignored. A
		/// non-array value or no match falls back to the sourcedefault attribute before unit
		/// conversion in the base class.
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			object result = null;
			Array sourceValueArray = sourceValue as Array;
			if (sourceValueArray != null) {
				string[] sourceValueStringArray = (string[]) sourceValueArray;
				for (int i = 0; i < sourceValueStringArray.Length; ++i) {
					if (sourceValueStringArray[i].ToUpper().Equals (m_sourceParameter) && i < sourceValueStringArray.Length-1) {
						result = sourceValueStringArray[i+1];
						break;
					}
				}
			}
			if (result == null)
				result = m_defaultValue;

			return base.TransformValueImpl (context, result);
		}
	}

	public class EpanetPatternCurveDataTransformation : CollectionDataTransformationBase {

		/// <summary>
		/// Time between pattern multipliers in hours. It defaults to 1 when the Times section has
		/// no pattern timestep entry.
		/// </summary>
		private double m_patternTimeStep;

		public EpanetPatternCurveDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {

			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
			m_patternTimeStep = 1;

			IList times = epanetDataSource.GetValuesForSection ("Times");
			if (times.Count > 0) {
				TimesItem patternTimeStepItem = (TimesItem) epanetDataSource.ReadKeyword ("pattern timestep", 0, times, null);
				if (patternTimeStepItem != null) {
					// Parameters[1] holds the timestep text, which EpanetLibrary converts to
					// hours.
					m_patternTimeStep = EpanetLibrary.GetTimeInHours (patternTimeStepItem.Parameters[1]);
				}
				TimesItem patternStartItem = (TimesItem) epanetDataSource.ReadKeyword ("pattern start", 0, times, null);
			}
		}

		/// <summary>
		/// Flattens the multiplier arrays of the source rows into one list, then builds (time,
		/// multiplier) rows. The multipliers from index 1 onward get times step, 2·step and so on,
		/// and the first multiplier is placed last, at the next time. For example, step 2 and
		/// multipliers [0.5, 1.0, 1.5] give (2,1.0), (4,1.5), (6,0.5). An empty list still yields
		/// one row (step, 1.0).
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {

			IList sourceCollection = (IList) sourceValue;
			// The capacity of seven values per row only presizes the collection and does not limit
			// it.
			DoubleCollection patternMultipliers = new DoubleCollection (sourceCollection.Count*7);
			for (int i = 0; i < sourceCollection.Count; ++i) {
				object[] sourceRow = (object[]) sourceCollection [i];
				for (int j = 0; j < sourceRow.Length; ++j) {
					double[] multipliers = (double []) sourceRow[0];
					if (multipliers != null)
						patternMultipliers.AddRange(multipliers);
				}
			}
			IList resultCollection = new ArrayList(patternMultipliers.Count);
			double timeElement = m_patternTimeStep;
			for (int i = 1; i < patternMultipliers.Count; ++i) {
				object[] row = new object[2];
				row[0] = timeElement;
				row[1] = patternMultipliers[i];
				resultCollection.Add(row);
				timeElement += m_patternTimeStep;
			}
			object[] lastRow = new object[2];
			lastRow[0] = timeElement;
			if (patternMultipliers.Count > 0)
				lastRow[1] = patternMultipliers[0];
			else
				lastRow[1] = 1.0;
			resultCollection.Add(lastRow);
			return base.TransformValueImpl (context, resultCollection);
		}

	}

	/// <summary>
	/// Returns the first multiplier of the first pattern row, which is the value the curve
	/// transformation above moves to the end. Without rows or multipliers it returns 1.0.
	/// </summary>
	public class EpanetPatternStartMultiplierDataTransformation : DataTransformationBase {

		public EpanetPatternStartMultiplierDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}

		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			IList sourceCollection = (IList) sourceValue;
			if (sourceCollection != null && sourceCollection.Count > 0) {
				object [] row = (object []) sourceCollection[0];
				if (row != null) {
					double[] multipliers = (double []) row[0];
					if (multipliers != null)
						return multipliers[0];
				}
			}
			return 1.0;
		}
	}

	public class EpanetReservoirPatternDataTransformation : GenericReferencedIDDataTransformation {

		private IEditField m_patternCategoryFld;

		public EpanetReservoirPatternDataTransformation(IField field, IDictionary fieldAttributes,
			DataExchangeBase importer) : base(field, fieldAttributes, importer) {
			// The PatternCategory field is looked up on support element type 50 when the
			// transformation is built.
			m_patternCategoryFld = (IEditField) m_importer.DomainDataSet.FieldManager.SupportElementField("PatternCategory", 50);
		}
	}

	public class EpanetPipeDiameterDataTransformation : EpanetUnitizedDataTransformation {

		/// <summary>
		/// Sets the inherited m_fromUnit so that source diameters are read as millimeters when the
		/// file uses SI units and as inches otherwise.
		/// </summary>
		public EpanetPipeDiameterDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {

			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
			if (epanetDataSource.UnitsAreSI()) 
				m_fromUnit = Unit.Millimeters; 
			else 
				m_fromUnit = Unit.Inches; 
		}
	}

	public class EpanetPipeHasCheckValveDataTransformation : DataTransformationBase {

		public EpanetPipeHasCheckValveDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}

		/// <summary>
		/// Only the exact, case-sensitive status "CV" gives true. Any other text, or null, gives
		/// false.
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			string sourceString = (string) sourceValue;
			return "CV".Equals (sourceString);
		}
	}

	public class EpanetPressureToElevationDataTransformation : EpanetUnitizedDataTransformation {

		/// <summary>
		/// The configured liquid specific gravity times 1000, which is the liquid density in kg/m³
		/// used to turn pressure into a head of liquid.
		/// </summary>
		private double m_liquidSpecificGravityInKg_m3;

		public EpanetPressureToElevationDataTransformation(IField field, IDictionary fieldAttributes,
			DataExchangeBase importer) : base(field, fieldAttributes, importer) {
			// Reads the specific gravity from the first element of the EpaNetEngine calculation
			// options, so at least one such element must exist when the transformation is built.
			ICalculationOptionsManager calcOptionsMgr =
				m_importer.DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine");
			IField liquidField =
				calcOptionsMgr.CalculationOptionsField("EpaNetEngine_LiquidSpecificGravity");
			m_liquidSpecificGravityInKg_m3 =
				((IUnitizedField) liquidField).GetDoubleValue(calcOptionsMgr.ElementIDs ()[0]) * 1000;
		}

		/// <summary>
		/// Converts a control's pressure setting into an elevation. Parameters[2] of the control
		/// line identifies the node. The node's base elevation, tank bottom or junction elevation,
		/// is added to the pressure head, and any other node type adds 0.
		/// </summary>
		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

			string controlNodeID = ((ControlsItem) epanetDataSource.GetSectionItem ("CONTROLS", context.OldElementID)).Parameters[2];
			int nodeID = epanetDataSource.GetNodeID (controlNodeID);
			object nodeItem = epanetDataSource.GetNodeSectionItem (nodeID);

			double xCoordinate = 0;
			TanksItem tank = nodeItem as TanksItem;
			if (tank != null)
				xCoordinate = tank.BottomElevation;
			else {
				JunctionsItem junction = nodeItem as JunctionsItem;
				if (junction != null)
					xCoordinate = junction.Elevation;
			}

			double pressureInNative;
			// If parsing fails, TryParse leaves the pressure at 0, so the result is just the node
			// elevation.
			double.TryParse((string)sourceValue, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out pressureInNative);

			Unit pressureUnit = epanetDataSource.GetStorageUnit (Dimension.Pressure);

			double pressureInKg_m2, pressureInM, yCoordinateInM;
			// Example: with specific gravity 1.0 the density is 1000 kg/m³, so 10000 kg/m² becomes
			// 10 m of head. That head is then converted from meters into the file's length unit
			// before the node elevation is added.
			pressureInKg_m2 = Unit.KilogramsPerSquareMeter.ConvertFrom(pressureInNative, pressureUnit);
			pressureInM = pressureInKg_m2 / m_liquidSpecificGravityInKg_m3;
			yCoordinateInM = epanetDataSource.GetStorageUnit (Dimension.Length).ConvertFrom(pressureInM, Unit.Meters);
			return base.TransformValueImpl (context, yCoordinateInM + xCoordinate);
		}
	}

	public class EpanetPressureValveSettingFieldDataTransformation : DataTransformationBase {

		public EpanetPressureValveSettingFieldDataTransformation (IField field, IDictionary fieldAttributes, DataExchangeBase importer) : base (field, fieldAttributes, importer) {
		}

		protected override object TransformValueImpl (DataTransformationContext context, object sourceValue) {
			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
			if (epanetDataSource.UnitsAreSI())
				return (int) ValveSettingType.Pressure;
			else
				return (int) ValveSettingType.Pressure;
		}
	}

	public class EpanetPumpToCurveTrigger : OnAddTriggerBase {

		/// <summary>
		/// Manager for support elements of type 51, in which new pump definitions are created.
		/// </summary>
		private IModelingElementManager m_pumpDefMgr;
		private IEditField m_pumpDefIDField;
		private IEditField m_pumpDefTypeField;
		private IEditField m_pumpDefCurveField;
		private IEditField m_pumpDefPowerField;
		private IEditField m_pumpDefDesignDischargeField;
		private IEditField m_pumpDefDesignHeadField;
		private IEditField m_pumpDefShutOffHeadField;
		private IEditField m_pumpDefMaxHeadField;
		private IEditField m_pumpDefMaxDischargeField;
		private IEditField m_pumpDefMaxExtendedDischargeField;
		private IEditField m_pumpDefEfficTypeField;
		private IEditField m_pumpDefEfficCurveField;
		private IEditField m_pumpDefLabel;
		private IEditField m_pumpIsVSPField;
		private IEditField m_pumpVSPTypeField;
		private IEditField m_pumpPatternIDField;
		private IEditField m_patternCategoryField;

		/// <summary>
		/// Maps a pump link ID to the name of its efficiency curve, built once from the ENERGY
		/// section.
		/// </summary>
		private IDictionary m_pumpEfficiencyCurveMap;

		public EpanetPumpToCurveTrigger (IDomainDataSet ds, DataExchangeBase importer, IDictionary managerAttributes) : base (ds, importer, managerAttributes) {
			CacheFields();

			EpanetImporterDataSource epanetDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

			m_pumpEfficiencyCurveMap = new Hashtable(0);
			IList list = epanetDataSource.GetValuesForSection ("ENERGY");
			if (list != null) {
				for (int i = 0; i < list.Count; ++i) {
					EnergyItem energyItem = (EnergyItem) list[i];
					string energyKeyword = energyItem.Keyword;
					if (energyKeyword != null && energyItem.Parameters != null && energyKeyword.ToUpper().Equals ("PUMP")) {
						// An ENERGY line such as "PUMP P1 EFFIC E1" has Parameters "P1 EFFIC E1",
						// which splits into pump ID, keyword and curve name. Any token starting
						// with EFFIC qualifies, and a later line for the same pump overwrites an
						// earlier one.
						string[] energyParameters = energyItem.Parameters.Split (new [] {' '}, StringSplitOptions.RemoveEmptyEntries);
						if (energyParameters.Length >= 3 && energyParameters[1].ToUpper().StartsWith ("EFFIC"))
							m_pumpEfficiencyCurveMap[energyParameters[0]] = energyParameters[2];
					}
				}
			}
		}
		
		/// <summary>
		/// Runs for each pump added and fills in its definition. It uses the HEAD curve if there is
		/// one, otherwise POWER, otherwise the positional property values. Then it adds any
		/// efficiency curve, links the pump to the definition, labels new definitions and applies a
		/// speed pattern.
		/// </summary>
		public override void OnAdd (DataTransformationContext context) {
			int pumpDefID;
			PumpsItem pump;
			EpanetImporterDataSource datasource;
			
			datasource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
			pump = (PumpsItem) datasource.GetLinkSectionItem(context.OldElementID);
			IDictionary pumpPropertiesDictionary = EpanetLibrary.GetKeyValueDictionary(pump.Properties);
		
			string headValue = (string) pumpPropertiesDictionary["HEAD"];
			string curveID = null;
			int pumpType = -1;
			bool existingPumpDefinition = false;
			if (headValue != null) {
				// reference existing curve or create a new user curve
				HmIDCollection curveIDs = ((IDomainDataSetSearch) m_domainDataSet).GetElementIDsForLabel(headValue, ModelingElementType.SupportElement, 51, false);
				// Exactly one type-51 support element already labelled with the curve name is
				// reused as is. Zero or several matches create a new definition built from the
				// curve points.
				if (curveIDs.Count == 1) {
					existingPumpDefinition = true;
					pumpDefID = curveIDs[0];
				}
				else {
					pumpDefID = m_pumpDefMgr.Add();
					curveID = headValue;
					IDictionary curveSections = datasource.GetSectionByCollectionDic("Curves");
					int curveID_int = EpanetImporterDataSource.GetID("CurveID", headValue);
					IList curveSectionItems = (IList) curveSections[curveID_int];
					// Without curve points the method returns at once, so the efficiency, linking,
					// labelling and pattern steps below do not run for this pump.
					if (curveSectionItems == null) {
						return;
					}
					// A single curve point is stored as design discharge and head (type 1).
					// Several points become a full curve collection (type 5), whose fields take
					// values in the file's flow and length units.
					if (curveSectionItems.Count == 1) {
						pumpType = 1;
						CurvesItem curveItem = (CurvesItem)curveSectionItems[0];
						m_pumpDefDesignDischargeField.SetValue(pumpDefID, curveItem.X);
						m_pumpDefDesignHeadField.SetValue(pumpDefID, curveItem.Y);
					}
					else {
						pumpType = 5;
						ICollectionFieldListManager pumpCurveCollMgr = ((ICollectionField) m_pumpDefCurveField).GetEmptyCollectionFieldListManager();
						IEditField pumpCurveDischargeField = (IEditField) pumpCurveCollMgr.Field("PumpCurve_Discharge");
						((IUnitizedField) pumpCurveDischargeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(datasource.GetStorageUnit(Dimension.Flow)); 
						IEditField pumpCurveHeadField = (IEditField) pumpCurveCollMgr.Field("PumpCurve_Head");
						((IUnitizedField) pumpCurveHeadField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(datasource.GetStorageUnit(Dimension.Length)); 
						for (int i = 0; i < curveSectionItems.Count; ++i) {
							CurvesItem curveItem = (CurvesItem) curveSectionItems[i];
							int row = pumpCurveCollMgr.Add();
							pumpCurveDischargeField.SetValue(row, curveItem.X);
							pumpCurveHeadField.SetValue(row, curveItem.Y);
						}
						m_pumpDefCurveField.SetValue(pumpDefID, pumpCurveCollMgr);
					}
				}
			}
			else {
				pumpDefID = m_pumpDefMgr.Add();
				string powerValue = (string) pumpPropertiesDictionary["POWER"];
				if (powerValue != null) {
					pumpType = 0;
					double pumpPower = Syrofen.Support.Library.StringLibrary.ParseDoubleAny(powerValue, 0);
					m_pumpDefPowerField.SetValue(pumpDefID, pumpPower);
				}
				else {
					// Positional properties count only up to the first token containing ';' and
					// then drop trailing blank tokens. For example, ["100","50",";c"] gives a size
					// of 2, which means type 1 with head 100 and discharge 50.
					string[] properties = pump.Properties;
					int propSize = 0;
					if (properties != null) {
						int validProperties = properties.Length;
						for (int i = 0; i < properties.Length; ++i) {
							if (properties[i] != null && properties[i].IndexOf(';') > -1) {
								validProperties = i;
								break;
							}
						}
						propSize = validProperties;
						for (int propPrevLinear = validProperties - 1; propPrevLinear >= 0; --propPrevLinear) {
							if (properties[propPrevLinear] != null && properties[propPrevLinear].Trim().Length != 0) {
								break;
							}
							propSize--;
						}
					}
					switch (propSize) {
					// Sizes other than 1, 2, 5 and 6 only raise a warning. pumpType stays -1, so
					// no definition type is written later.
					default:
						m_importer.AddWarningUserNotification(pumpDefID, "hwde.error.InvalidPumpSectionFormat", "epanetImporter.info.SourceKey");
						break;
					case 1:
						pumpType = 0;
						m_pumpDefPowerField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[0], 0));
						break;
					case 2:
						pumpType = 1;
						m_pumpDefDesignHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[0], 0));
						m_pumpDefDesignDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[1], 0));
						break;
					case 5:
						pumpType = 2;
						m_pumpDefShutOffHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[0], 0));
						m_pumpDefDesignHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[1], 0));
						m_pumpDefDesignDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[2], 0));
						m_pumpDefMaxHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[3], 0));
						m_pumpDefMaxDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[4], 0));
						break;
					case 6:
						pumpType = 4;
						m_pumpDefShutOffHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[0], 0));
						m_pumpDefDesignHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[1], 0));
						m_pumpDefDesignDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[2], 0));
						m_pumpDefMaxHeadField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[3], 0));
						m_pumpDefMaxDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[4], 0));
						m_pumpDefMaxExtendedDischargeField.SetValue(pumpDefID, Syrofen.Support.Library.StringLibrary.ParseDoubleAny(pump.Properties[5], 0));
						break;
					}
				}
			}
			// The efficiency curve is applied to reused definitions as well as new ones. The label
			// combines both curve names, for example "C1 | E1", but a label is written only for
			// new definitions.
			if (m_pumpEfficiencyCurveMap.Count > 0) {
				string efficiencyCurveName = (string) m_pumpEfficiencyCurveMap[pump.LinkID];
				if (efficiencyCurveName != null) {
					if (curveID == null)
						curveID = efficiencyCurveName;
					else
						curveID = curveID + " | " + efficiencyCurveName;
					IDictionary curveSections = datasource.GetSectionByCollectionDic("Curves");
					int curveID_int = EpanetImporterDataSource.GetID("CurveID", efficiencyCurveName);
					IList curveSectionItems = (IList) curveSections[curveID_int];
					if (curveSectionItems != null) {
						// Type 2 is set only when the efficiency curve's points exist. The
						// efficiency values are read in the file's percent unit.
						m_pumpDefEfficTypeField.SetValue(pumpDefID, 2);
						ICollectionFieldListManager pumpEfficCurveCollMgr = ((ICollectionField) m_pumpDefEfficCurveField).GetEmptyCollectionFieldListManager();
						IEditField pumpEfficCurveDischargeField = (IEditField) pumpEfficCurveCollMgr.Field("DischargeEfficiencyCurve_Discharge");
						((IUnitizedField) pumpEfficCurveDischargeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(datasource.GetStorageUnit(Dimension.Flow)); 
						IEditField pumpEfficCurveHeadField = (IEditField) pumpEfficCurveCollMgr.Field("DischargeEfficiencyCurve_Efficiency");
						((IUnitizedField) pumpEfficCurveHeadField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(datasource.GetStorageUnit(Dimension.Percent)); 
						for (int i = 0; i < curveSectionItems.Count; ++i) {
							CurvesItem curveItem = (CurvesItem) curveSectionItems[i];
							int row = pumpEfficCurveCollMgr.Add();
							pumpEfficCurveDischargeField.SetValue(row, curveItem.X);
							pumpEfficCurveHeadField.SetValue(row, curveItem.Y);
						}
						m_pumpDefEfficCurveField.SetValue(pumpDefID, pumpEfficCurveCollMgr);
					}
				}
			}
			m_pumpDefIDField.SetValue(context.ElementID, pumpDefID);
			if (!existingPumpDefinition) {
				if (pumpType > -1) {
					m_pumpDefTypeField.SetValue(pumpDefID, pumpType);
				}
				// A new definition with no curve name is labelled with its own numeric ID.
				if (curveID == null)
					curveID = pumpDefID.ToString(); 
				m_pumpDefLabel.SetValue(pumpDefID, curveID);
			}
			
			// A PATTERN property turns the pump into a variable speed pump with VSP type 0. The
			// pattern is linked, and its category set to 3, only when exactly one type-50 support
			// element has that label.
			string vspPatternID = (string) pumpPropertiesDictionary["PATTERN"];
			if (vspPatternID != null) {
				// set pump to VSP type if a speed pattern is given
				m_pumpIsVSPField.SetValue(context.ElementID, true);
				m_pumpVSPTypeField.SetValue(context.ElementID, 0);
				HmIDCollection patternIDs = ((IDomainDataSetSearch) m_domainDataSet).GetElementIDsForLabel(vspPatternID, ModelingElementType.SupportElement, 50, false);
				if (patternIDs.Count == 1) {
					m_patternCategoryField.SetValue(patternIDs[0], 3);
					m_pumpPatternIDField.SetValue(context.ElementID, patternIDs[0]);
				}
			}
		}

		/// <summary>
		/// Looks up every field once, when the trigger is built. Each unitized field's working unit
		/// is set to the data source's storage unit for its dimension, so raw file values can be
		/// written without conversion.
		/// </summary>
		private void CacheFields () {

			EpanetImporterDataSource datasource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

			m_pumpDefMgr = m_domainDataSet.SupportElementManager (51);
			m_pumpDefIDField = (IEditField) m_domainDataSet.FieldManager.DomainElementField ("Physical_PumpDefinitionID", 4, 68);
			m_pumpIsVSPField = (IEditField) m_domainDataSet.FieldManager.DomainElementField ("Physical_IsVariableSpeedPump", 4, 68);
			m_pumpVSPTypeField = (IEditField) m_domainDataSet.FieldManager.DomainElementField ("VSPType", 4, 68);
			m_pumpPatternIDField =  (IEditField) m_domainDataSet.FieldManager.DomainElementField ("PatternBasedType_Pattern", 4, 68);
			m_pumpDefLabel = (IEditField) m_domainDataSet.FieldManager.ModelingElementField ("Label", ModelingElementType.SupportElement, 51);
			m_pumpDefTypeField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("PumpDefinitionType", 51);
			m_pumpDefPowerField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("ConstantPowerType_PumpPower", 51);
			((IUnitizedField) m_pumpDefPowerField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Power));
			m_pumpDefCurveField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("PumpCurve", 51);
			m_pumpDefDesignDischargeField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("DesignDischarge", 51);
			((IUnitizedField) m_pumpDefDesignDischargeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Flow));
			m_pumpDefDesignHeadField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("DesignHead", 51);
			((IUnitizedField) m_pumpDefDesignHeadField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Length));
			m_pumpDefShutOffHeadField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("ShutoffHead", 51);
			((IUnitizedField) m_pumpDefShutOffHeadField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Length));
			m_pumpDefMaxHeadField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("MaxOperatingHead", 51);
			((IUnitizedField) m_pumpDefMaxHeadField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Length));
			m_pumpDefMaxDischargeField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("MaxOperatingDischarge", 51);
			((IUnitizedField) m_pumpDefMaxDischargeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Flow));
			m_pumpDefMaxExtendedDischargeField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("CustomExtendedType_MaxExtendedDischarge", 51);
			((IUnitizedField) m_pumpDefMaxExtendedDischargeField).WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor (datasource.GetStorageUnit(Dimension.Flow));
			m_pumpDefEfficTypeField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("PumpEfficiencyType", 51);
			m_pumpDefEfficCurveField = (IEditField) m_domainDataSet.FieldManager.SupportElementField ("DischargeEfficiencyCurve", 51);
			m_patternCategoryField = (IEditField) m_domainDataSet.FieldManager.SupportElementField("PatternCategory", 50);
		}
	}
}
