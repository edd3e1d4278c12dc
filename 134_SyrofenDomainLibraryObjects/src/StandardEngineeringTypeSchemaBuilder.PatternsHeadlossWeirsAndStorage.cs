/*
 * Builds the metadata schemas for several engineering support libraries: patterns, flow-headloss
 * curves, weir depth-coefficient tables, weir submergence tables, storage chambers and vortex
 * valves. Each builder method follows the same path. It creates a SchemaVersion with its own
 * version number and takes that version's MetaDataCache. It registers one support element type row
 * for the library, then fills the same cache through AddFieldType and AddEnumeratedFieldType, and
 * returns the schema version. A tabular curve is described by a Collection field whose returned
 * row is passed as the parent of each column field, plus a separate top-level Integer field
 * holding its count.
 */
using System;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using UnitType = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using FieldTypeRow = Syrofen.Domain.DataObjects.MetaDataCache.FieldTypeRow;

namespace Syrofen.Domain.LibraryObjects
{
	internal partial class StandardEngineeringTypeSchemaBuilder

	{
		#region Private methods

		/// <summary>
		/// Builds pattern library schema 5.0.0.4. It holds the common pattern-start attributes,
		/// weekday and month multipliers, two enumerated fields and five time-based curve
		/// collections.
		/// </summary>
		private SchemaVersion PatternLibraryMetaData()
		{
			#region Pattern Library Schema Version 5.0.0.4

			SchemaVersion schemaVersion = new SchemaVersion(5,0,0,4);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			// Registers the PatternLibrary support element type in this version's cache before any
			// of its field types are added.
			metaData.SupportElementType.AddSupportElementTypeRow("PatternLibrary", String.Empty, String.Empty,true,"",String.Empty);

			// common attributes
			AddFieldType(metaData, "IdahoPattern_PatternStartTime", FieldDataType.DateTime, UnitType.None, "IdahoPattern_PatternStartTime");
			// The starting multiplier is unitless, while the starting relative closure and gate
			// opening below are stored in PercentPercent units.
			AddFieldType(metaData, "IdahoPattern_PatternStartingMultiplier", FieldDataType.Real, UnitType.None , "IdahoPattern_PatternStartingMultiplier");
			AddFieldType(metaData, "IdahoPattern_PatternStartingRelativeClosure", FieldDataType.Real, UnitType.PercentPercent , "IdahoPattern_PatternStartingRelativeClosure");
			AddFieldType(metaData, "IdahoPattern_PatternStartingGateOpening", FieldDataType.Real, UnitType.PercentPercent , "IdahoPattern_PatternStartingGateOpening");
			// AddFieldType returns the new FieldTypeRow, so its DefaultValue can be set in the
			// same statement. The default is the text "1", and a multiplier of 1 leaves a value
			// unscaled. All seven weekday fields get this default.
			AddFieldType(metaData, "IdahoPattern_MondayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_MondayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_TuesdayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_TuesdayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_WednesdayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_WednesdayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_ThursdayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_ThursdayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_FridayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_FridayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_SaturdayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_SaturdayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_SundayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_SundayMultiplier").DefaultValue = "1";
			// The twelve month multipliers follow the same rule as the weekday ones, each
			// defaulting to "1".
			AddFieldType(metaData, "IdahoPattern_JanuaryMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_JanuaryMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_FeburaryMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_FeburaryMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_MarchMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_MarchMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_AprilMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_AprilMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_MayMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_MayMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_JuneMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_JuneMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_JulyMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_JulyMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_AugustMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_AugustMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_SeptemberMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_SeptemberMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_OctoberMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_OctoberMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_NovemberMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_NovemberMultiplier").DefaultValue = "1";
			AddFieldType(metaData, "IdahoPattern_DecemberMultiplier", FieldDataType.Real, UnitType.None, "IdahoPattern_DecemberMultiplier").DefaultValue = "1";

			// Receives the member rows that AddEnumeratedFieldType creates for an enumeration.
			// Each call below assigns it again.
			MetaDataCache.EnumeratedTypeMemberRow[] enumMemberArray;
			// Adds enumerated field types built from PatternCategoryEnum and PatternFormatEnum.
			AddEnumeratedFieldType(metaData, "PatternCategory", typeof(PatternCategoryEnum), "PatternCategory", out enumMemberArray);
			AddEnumeratedFieldType(metaData, "PatternFormat", typeof(PatternFormatEnum), "PatternFormat", out enumMemberArray);


			#region attribs scalar
			// The collection row returned here is passed as the parent argument to each column
			// field. The null that follows is the enumeration-member argument, which
			// StorageChamberLibrary fills in instead. PatternCurveCount is added without a parent,
			// so it sits at the top level beside the collection rather than inside it.
			FieldTypeRow patternCurveRow = AddFieldType(metaData, "PatternCurve", FieldDataType.Collection, UnitType.None, "PatternCurve");
			AddFieldType(metaData, "PatternCurveCount", FieldDataType.Integer, UnitType.None, "PatternCurveCount");
			AddFieldType(metaData, "PatternCurve_Multiplier", FieldDataType.Real, UnitType.None, patternCurveRow, null, "PatternCurve_Multiplier");
			// Times in this curve are measured in Hours, as are the transient pump, valve and
			// turbine curves below.
			AddFieldType(metaData, "PatternCurve_TimeFromStart", FieldDataType.Real, UnitType.Hours, patternCurveRow, null, "PatternCurve_TimeFromStart");
			#endregion

			#region TransientPumpCurve
			// Each transient pump curve point pairs a unitless relative-speed multiplier with a
			// time from start.
			FieldTypeRow transientPump = AddFieldType(metaData, "TransientPumpCurve", FieldDataType.Collection, UnitType.None, "TransientPumpCurve");
			AddFieldType(metaData, "TransientPumpCurveCount", FieldDataType.Integer, UnitType.None, "TransientPumpCurveCount");
			AddFieldType(metaData, "TransientPumpCurve_RelativeSpeedMultiplier", FieldDataType.Real, UnitType.None, transientPump, null, "TransientPumpCurve_RelativeSpeedMultiplier");
			AddFieldType(metaData, "TransientPumpCurve_TimeFromStart", FieldDataType.Real, UnitType.Hours, transientPump, null, "TransientPumpCurve_TimeFromStart");
			#endregion
			#region TransientValveCurve
			// Transient valve curve points store relative closure in PercentPercent against time
			// in Hours.
			FieldTypeRow transientValve = AddFieldType(metaData, "TransientValveCurve", FieldDataType.Collection, UnitType.None, "TransientValveCurve");
			AddFieldType(metaData, "TransientValveCurveCount", FieldDataType.Integer, UnitType.None, "TransientValveCurveCount");
			AddFieldType(metaData, "TransientValveCurve_RelativeClosure", FieldDataType.Real, UnitType.PercentPercent, transientValve, null, "TransientValveCurve_RelativeClosure");
			AddFieldType(metaData, "TransientValveCurve_TimeFromStart", FieldDataType.Real, UnitType.Hours, transientValve, null, "TransientValveCurve_TimeFromStart");
			#endregion
			#region TransientTurbineCurve
			// Transient turbine curve points store gate opening in PercentPercent against time in
			// Hours.
			FieldTypeRow transientTurbineCurve = AddFieldType(metaData, "TransientTurbineCurve", FieldDataType.Collection, UnitType.None, "TransientTurbineCurve");
			AddFieldType(metaData, "TransientTurbineCurveCount", FieldDataType.Integer, UnitType.None, "TransientTurbineCurveCount");
			AddFieldType(metaData, "TransientTurbineCurve_GateOpeningPercent", FieldDataType.Real, UnitType.PercentPercent, transientTurbineCurve, null, "TransientTurbineCurve_GateOpeningPercent");
			AddFieldType(metaData, "TransientTurbineCurve_TimeFromStart", FieldDataType.Real, UnitType.Hours, transientTurbineCurve, null, "TransientTurbineCurve_TimeFromStart");
			#endregion
			#region ValveRelativeClosureCurve
			// Has the same columns as TransientValveCurve, but TimeFromStart is declared in
			// Seconds rather than Hours. Values entered against the two curves are therefore
			// converted on different time scales.
			FieldTypeRow valveRc = AddFieldType(metaData, "ValveRelativeClosureCurve", FieldDataType.Collection, UnitType.None, "ValveRelativeClosureCurve");
			AddFieldType(metaData, "ValveRelativeClosureCurveCount", FieldDataType.Integer, UnitType.None, "ValveRelativeClosureCurveCount");
			AddFieldType(metaData, "ValveRelativeClosureCurve_RelativeClosure", FieldDataType.Real, UnitType.PercentPercent, valveRc, null, "ValveRelativeClosureCurve_RelativeClosure");
			AddFieldType(metaData, "ValveRelativeClosureCurve_TimeFromStart", FieldDataType.Real, UnitType.Seconds, valveRc, null, "ValveRelativeClosureCurve_TimeFromStart");
			#endregion

			#endregion

			return schemaVersion;
		}

		private SchemaVersion FlowHeadlossMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5,0,0,1);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			metaData.SupportElementType.AddSupportElementTypeRow("FlowHeadlossCurveLibrary", String.Empty, String.Empty, true, "", String.Empty);

			// The cache is passed by ref, but the helper only adds rows and never reassigns the
			// parameter. Its fields therefore land in this schema version's own cache.
			GenericFlowHeadlossCurveMetaData(ref metaData);

			return schemaVersion;
		}

		/// <summary>
		/// Adds the generic flow-headloss curve to the given cache: a Collection, its top-level
		/// count, and two columns under it. The columns are flow in CFS and headloss in Feet.
		/// </summary>
		private void GenericFlowHeadlossCurveMetaData(ref MetaDataCache metaDataCache)
		{
			FieldTypeRow genericFlowHeadlossCurve = AddFieldType(
				metaDataCache,
				"GenericFlowHeadlossCurve",
				FieldDataType.Collection,
				UnitType.None,
				"GenericFlowHeadlossCurve");

			AddFieldType(metaDataCache, "GenericFlowHeadlossCurveCount", FieldDataType.Integer, UnitType.None, "GenericFlowHeadlossCurveCount");

			AddFieldType(metaDataCache, "GenericFlowHeadlossCurve_Flow", FieldDataType.Real, UnitType.CFS, genericFlowHeadlossCurve, null, "GenericFlowHeadlossCurve_Flow");
			AddFieldType(metaDataCache, "GenericFlowHeadlossCurve_Headloss", FieldDataType.Real, UnitType.Feet, genericFlowHeadlossCurve, null, "GenericFlowHeadlossCurve_Headloss");
		}

		/// <summary>
		/// Builds weir depth-coefficient library schema 5.0.0.1. It holds one collection pairing
		/// weir depth in Feet with a coefficient in WeirCoefficientUs units.
		/// </summary>
		private SchemaVersion WeirDepthCoefficientMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5,0,0,1);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			metaData.SupportElementType.AddSupportElementTypeRow("WeirDepthCoefficientLibrary", String.Empty, String.Empty, true, "", String.Empty);

			FieldTypeRow weirDepthCoefficientTable = AddFieldType(metaData, "WeirDepthCoefficientTable", FieldDataType.Collection, UnitType.None, "WeirDepthCoefficientTable");
			AddFieldType(metaData, "WeirDepthCoefficientTable_WeirDepth", FieldDataType.Real, UnitType.Feet, weirDepthCoefficientTable, null, "WeirDepthCoefficientTable_WeirDepth");
			AddFieldType(metaData, "WeirDepthCoefficientTable_WeirCoefficient", FieldDataType.Real, UnitType.WeirCoefficientUs, weirDepthCoefficientTable, null, "WeirDepthCoefficientTable_WeirCoefficient");
			// Here the count field is added after the collection's columns, whereas the pattern
			// and flow-headloss curves add it first. Each count is a separate top-level field
			// either way.
			AddFieldType(metaData, "WeirDepthCoefficientTableCount", FieldDataType.Integer, UnitType.None, "WeirDepthCoefficientTableCount");

			return schemaVersion;
		}

		/// <summary>
		/// Builds weir submergence library schema 5.0.0.1. It holds one collection whose points
		/// pair a unitless headwater-to-tailwater ratio with a unitless flow multiplier.
		/// </summary>
		private SchemaVersion WeirSubmergenceMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5,0,0,1);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			metaData.SupportElementType.AddSupportElementTypeRow("WeirSubmergenceLibrary", String.Empty, String.Empty, true, "", String.Empty);

			FieldTypeRow weirSubmergenceTable = AddFieldType(metaData, "WeirSubmergenceTable", FieldDataType.Collection, UnitType.None, "WeirSubmergenceTable");
			AddFieldType(metaData, "WeirSubmergenceTable_HwTwRatio", FieldDataType.Real, UnitType.None, weirSubmergenceTable, null, "WeirSubmergenceTable_HwTwRatio");
			AddFieldType(metaData, "WeirSubmergenceTable_QMultiplier", FieldDataType.Real, UnitType.None, weirSubmergenceTable, null, "WeirSubmergenceTable_QMultiplier");
			AddFieldType(metaData, "WeirSubmergenceTableCount", FieldDataType.Integer, UnitType.None, "WeirSubmergenceTableCount");

			return schemaVersion;
		}

		/// <summary>
		/// Builds storage chamber library schema 5.0.0.5. It holds the chamber-type enumeration,
		/// shape fields tied to particular enumeration members, general chamber dimensions, text
		/// fields and two curve collections.
		/// </summary>
		private SchemaVersion StorageChamberLibrary()
		{
			/*	
			 * Storage Library Schema Version 5.0.0.1
			 * Storage Library Schema Version 5.0.0.5: Added DepthVolumePerLengthCurve.
			 */
			
			SchemaVersion schemaVersion = new SchemaVersion(5,0,0,5);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			metaData.SupportElementType.AddSupportElementTypeRow("StorageChamberLibrary", String.Empty, String.Empty, true, "", String.Empty);

			MetaDataCache.EnumeratedTypeMemberRow[] enumMemberArray;
			// The member rows returned here are indexed below to attach shape-specific fields to
			// individual StorageChamberType members.
			AddEnumeratedFieldType(metaData, "StorageChamberType", typeof(StorageChamberType), "StorageChamberType", out enumMemberArray);

			// Passes a null parent and an enumeration member row, so the field belongs to member
			// index 0 rather than to a collection. The indices depend on the order in which
			// AddEnumeratedFieldType returns the members. If that order changes, fields attach to
			// the wrong type. If fewer than five members are returned, index 3 or 4 throws
			// IndexOutOfRangeException.
			AddFieldType(metaData, "CircularPipeStorageType_Diameter", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[0], "CircularPipeStorageType_Diameter");
			// The five ArchPipeStorageType fields all attach to member index 3. Full area is in
			// SquareFeet and the radii and distance are in Feet.
			AddFieldType(metaData, "ArchPipeStorageType_FullArea", FieldDataType.Real, UnitType.SquareFeet, null, enumMemberArray[3], "ArchPipeStorageType_FullArea");
			AddFieldType(metaData, "ArchPipeStorageType_BottomRadius", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[3], "ArchPipeStorageType_BottomRadius");
			AddFieldType(metaData, "ArchPipeStorageType_CornerRadius", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[3], "ArchPipeStorageType_CornerRadius");
			AddFieldType(metaData, "ArchPipeStorageType_BottomDistance", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[3], "ArchPipeStorageType_BottomDistance");
			AddFieldType(metaData, "ArchPipeStorageType_TopRadius", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[3], "ArchPipeStorageType_TopRadius");
			// The maximum width attaches to member index 4. No fields here are tied to indices 1
			// or 2.
			AddFieldType(metaData, "VolumePerLengthStorageType_MaximumWidth", FieldDataType.Real, UnitType.Feet, null, enumMemberArray[4], "VolumePerLengthStorageType_MaximumWidth");

			// From here on, fields are added with no parent and no enumeration member, unlike the
			// shape fields above. Lengths, thickness, rise, span and spacing are all in Feet,
			// while the storage multiplier is in PercentPercent.
			AddFieldType(metaData, "StorageChamber_EffectiveLength", FieldDataType.Real, UnitType.Feet, "StorageChamber_EffectiveLength");
			AddFieldType(metaData, "StorageChamber_StorageMultiplier", FieldDataType.Real, UnitType.PercentPercent, "StorageChamber_StorageMultiplier");

			AddFieldType(metaData, "PipeStorage_Thickness", FieldDataType.Real, UnitType.Feet, "PipeStorage_Thickness");
			AddFieldType(metaData, "PipeStorage_Rise", FieldDataType.Real, UnitType.Feet, "PipeStorage_Rise");
			AddFieldType(metaData, "PipeStorage_Span", FieldDataType.Real, UnitType.Feet, "PipeStorage_Span");

			AddFieldType(metaData, "StorageChamber_DefaultSpacing", FieldDataType.Real, UnitType.Feet, "StorageChamber_DefaultSpacing");

			// section length
			AddFieldType(metaData, "StorageChamber_SectionLengthVaries", FieldDataType.Boolean, UnitType.None, "StorageChamber_SectionLengthVaries");
			// The start and end section lengths sit beside the Boolean
			// StorageChamber_SectionLengthVaries flag and are stored in Feet.
			AddFieldType(metaData, "StorageChamber_StartSectionLength", FieldDataType.Real, UnitType.Feet, "StorageChamber_StartSectionLength");
			AddFieldType(metaData, "StorageChamber_EndSectionLength", FieldDataType.Real, UnitType.Feet, "StorageChamber_EndSectionLength");

			// The manufacturer and website are plain Text fields with no unit.
			AddFieldType(metaData, "StorageChamber_Manufacturer", FieldDataType.Text, UnitType.None, "StorageChamber_Manufacturer");
			AddFieldType(metaData, "StorageChamber_Website", FieldDataType.Text, UnitType.None, "StorageChamber_Website");

			// The level-width curve count is added before its collection. Each curve point holds a
			// level, a width and an outer width, all in Feet.
			AddFieldType(metaData, "LevelWidthCurveCount", FieldDataType.Integer, UnitType.None, "LevelWidthCurveCount");
			FieldTypeRow levelWidthCurveRow = AddFieldType(metaData, "LevelWidthCurve", FieldDataType.Collection, UnitType.None, "LevelWidthCurve");
			AddFieldType(metaData, "LevelWidthCurve_Level", FieldDataType.Real, UnitType.Feet, levelWidthCurveRow, null, "LevelWidthCurve_Level"); 
			AddFieldType(metaData, "LevelWidthCurve_Width", FieldDataType.Real, UnitType.Feet, levelWidthCurveRow, null, "LevelWidthCurve_Width");
			AddFieldType(metaData, "LevelWidthCurve_OuterWidth", FieldDataType.Real, UnitType.Feet, levelWidthCurveRow, null, "LevelWidthCurve_OuterWidth");

			// The depth-volume-per-length curve pairs depth in Feet with volume per length in
			// CubicFeetPerFoot.
			AddFieldType(metaData, "DepthVolumePerLengthCurveCount", FieldDataType.Integer, UnitType.None, "DepthVolumePerLengthCurveCount");
			FieldTypeRow depthVolumePerLengthCurveRow = AddFieldType(metaData, "DepthVolumePerLengthCurve", FieldDataType.Collection, UnitType.None, "DepthVolumePerLengthCurve");
			AddFieldType(metaData, "DepthVolumePerLengthCurve_Depth", FieldDataType.Real, UnitType.Feet, depthVolumePerLengthCurveRow, null, "DepthVolumePerLengthCurve_Depth");
			AddFieldType(metaData, "DepthVolumePerLengthCurve_VolumePerLength", FieldDataType.Real, UnitType.CubicFeetPerFoot, depthVolumePerLengthCurveRow, null, "DepthVolumePerLengthCurve_VolumePerLength");
		
			return schemaVersion;
		}

		/// <summary>
		/// Builds vortex valve library schema 5.0.0.4. It holds manufacturer and website text
		/// fields and a head-flow curve.
		/// </summary>
		private SchemaVersion VortexMetaData()
		{
			SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 4);

			MetaDataCache metaData = schemaVersion.MetaDataCache;

			metaData.SupportElementType.AddSupportElementTypeRow("VortexValveLibrary",
				String.Empty, String.Empty, true, "", String.Empty);

			AddFieldType(metaData, "VortexValve_Manufacturer", FieldDataType.Text, UnitType.None, "VortexValve_Manufacturer");
			AddFieldType(metaData, "VortexValve_Website", FieldDataType.Text, UnitType.None, "VortexValve_Website");

			// Each HeadFlowCurve point pairs head in Feet with flow in CFS, and HeadFlowCurveCount
			// is added afterwards as a top-level field.
			FieldTypeRow headFlowCurveMdaFieldTypeRow = AddFieldType(metaData, "HeadFlowCurve", FieldDataType.Collection, UnitType.None, "HeadFlowCurve");
			AddFieldType(metaData, "HeadFlowCurve_Head", FieldDataType.Real, UnitType.Feet, headFlowCurveMdaFieldTypeRow, null, "HeadFlowCurve_Head");
			AddFieldType(metaData, "HeadFlowCurve_Flow", FieldDataType.Real, UnitType.CFS, headFlowCurveMdaFieldTypeRow, null, "HeadFlowCurve_Flow");
			AddFieldType(metaData, "HeadFlowCurveCount", FieldDataType.Integer, UnitType.None, "HeadFlowCurveCount");

			return schemaVersion;
		}

		#endregion
	
	}
}
