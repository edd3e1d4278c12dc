/*
 * Builds standalone metadata schemas for the hydrology libraries: pump curves, dimensionless and
 * generic unit hydrographs, dimensionless rainfall curves, storm events, extreme flow factors and
 * unit sanitary loads. Each method creates its own SchemaVersion and takes that version's
 * MetaDataCache. It registers one support element type there, adds field types through the
 * AddFieldType and AddEnumeratedFieldType helpers, and returns the version. Tables follow one
 * pattern: a Collection field whose returned row is passed as the parent of its Real column
 * fields, plus a separate Integer count field. Fields that belong to one choice of an enumeration
 * are passed the matching member row from the array that AddEnumeratedFieldType returns through
 * its out parameter.
 */
using System;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain;

namespace Syrofen.Domain.LibraryObjects
{
    partial class StandardEngineeringTypeSchemaBuilder
    {
        SchemaVersion PumpCurveMetaData()
        {
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            // Every row registered below goes into this version's cache, which is what the
            // returned SchemaVersion carries to the caller.
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element types
            MetaDataCache.SupportElementTypeRow StdRpTableSupportTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("PumpCurveLibrary", "", "", true, "", string.Empty);

            // Filled by the out parameter on the next line; array position i is used as the member
            // row for the i-th curve table.
            MetaDataCache.EnumeratedTypeMemberRow[] etmVolumeFlowCureType;
            // The literal indices 0 to 3 used below need at least four entries in the returned
            // array, otherwise indexing throws IndexOutOfRangeException. Reordering the enum
            // members would move a table under a different curve type.
            MetaDataCache.FieldTypeRow ftVolumeFlowCurveType = AddEnumeratedFieldType(mdcMetaData, "PumpCurveType", typeof(PumpCurveType), "libPumpCurveType", out etmVolumeFlowCureType);

            // Volume-Flow Curve table
            MetaDataCache.FieldTypeRow ftVolumeFlowCurveListTable = AddFieldType(mdcMetaData, "VolumeFlowCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, etmVolumeFlowCureType[0], "libPumpCurveVolumeFlowCurve");
            // The count is a sibling of the collection, not a column in it. It has no parent row
            // but is passed the same member row, etmVolumeFlowCureType[0], so both belong to the
            // same curve type.
            AddFieldType(mdcMetaData, "VolumeFlowCurveCount", FieldDataType.Integer, etmVolumeFlowCureType[0], "libPumpCurveVolumeFlowCurve");
            // Column rows pass the collection row as parent and null for the member row, so only
            // the collection and its count carry the enumeration link; volume is in cubic feet.
            AddFieldType(mdcMetaData, 
                "VolumeFlowCurve_PumpVolume", FieldDataType.Real, UnitConversionManager.UnitIndex.CubicFeet, ftVolumeFlowCurveListTable, null, "libPumpCurveVolumeFlowCurveVolume");
            // Flow column of the same table, in CFS; all four curve tables pair an x column with a
            // CFS flow column.
            AddFieldType(mdcMetaData, "VolumeFlowCurve_PumpVolumeFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS,ftVolumeFlowCurveListTable, null, "libPumpCurveVolumeFlowCurveVolumeFlow");
           
            // Depth-Flow Curve table
            MetaDataCache.FieldTypeRow ftDepthFlowCurveListTable = AddFieldType(mdcMetaData, "DepthFlowCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, etmVolumeFlowCureType[1], "libPumpCurveDepthFlowCurve");
            // Same count-beside-collection pattern under member index 1; the depth column is in
            // Feet.
            AddFieldType(mdcMetaData, "DepthFlowCurveCount", FieldDataType.Integer, etmVolumeFlowCureType[1], "libPumpCurveDepthFlowCurve");
            AddFieldType(mdcMetaData, 
                "DepthFlowCurve_PumpDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, ftDepthFlowCurveListTable, null, "libPumpCurveDepthFlowCurveDepth");
            AddFieldType(mdcMetaData, "DepthFlowCurve_PumpDepthFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, ftDepthFlowCurveListTable, null, "libPumpCurveDepthFlowCurveDepthFlow");

            // Head-Flow Curve table
            MetaDataCache.FieldTypeRow ftHeadFlowCurveListTable = AddFieldType(mdcMetaData, "HeadFlowCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, etmVolumeFlowCureType[2], "libPumpCurveHeadFlowCurve");
            // Member index 2; head, like depth, is stored in Feet.
            AddFieldType(mdcMetaData, "HeadFlowCurveCount", FieldDataType.Integer, etmVolumeFlowCureType[2], "libPumpCurveHeadFlowCurve");
            AddFieldType(mdcMetaData, 
                "HeadFlowCurve_PumpHead", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, ftHeadFlowCurveListTable, null, "libPumpCurveHeadFlowCurveHead");
            AddFieldType(mdcMetaData, "HeadFlowCurve_PumpHeadFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, ftHeadFlowCurveListTable, null, "libPumpCurveHeadFlowCurveHeadFlow");

            // VSD Depth-Flow Curve table
            MetaDataCache.FieldTypeRow ftVSDDepthFlowCurveListTable = AddFieldType(mdcMetaData, "VSDDepthFlowCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, null, etmVolumeFlowCureType[3], "libPumpCurveVSDDepthFlowCurve");
            // Member index 3, the highest position this method reads from the array.
            AddFieldType(mdcMetaData, "VSDDepthFlowCurveCount", FieldDataType.Integer, etmVolumeFlowCureType[3], "libPumpCurveVSDDepthFlowCurve");
            AddFieldType(mdcMetaData, 
                "VSDDepthFlowCurve_VsdDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, ftVSDDepthFlowCurveListTable, null, "libPumpCurveVSDDepthFlowCurveHead");
            AddFieldType(mdcMetaData, "VSDDepthFlowCurve_VsdFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFS, ftVSDDepthFlowCurveListTable, null, "libPumpCurveVSDDepthFlowCurveFlow");
           
            // The version is only built and handed back here; storing or merging it is left to the
            // caller.
            return stvThisSchemaVersion;
        }

        private SchemaVersion DUHMetaData()
        {
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element types
            MetaDataCache.SupportElementTypeRow StdRpTableSupportTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("DimensionlessUnitHydrographLibrary", "", "", true, "", string.Empty);

            // This overload takes a unit but no parent or member row, so the collection is a
            // top-level field.
            MetaDataCache.FieldTypeRow ftDimensionlessUnitHydrographCurveList = AddFieldType(mdcMetaData, "DimensionlessUnitHydrographCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, "libDimensionlessUnitHydrographCurve");
            // The count is registered without a unit argument and is also top-level.
            AddFieldType(mdcMetaData, "DimensionlessUnitHydrographCurveCount", FieldDataType.Integer, "libDimensionlessUnitHydrographCurveCount");
            // Both columns are registered with UnitIndex.None and parented to the curve
            // collection.
            AddFieldType(mdcMetaData, "DimensionlessUnitHydrographCurve_TOverTp", FieldDataType.Real, UnitConversionManager.UnitIndex.None, ftDimensionlessUnitHydrographCurveList, null, "libDimensionlessUnitHydrographCurve_TOverTp");
            AddFieldType(mdcMetaData, "DimensionlessUnitHydrographCurve_QOverQp", FieldDataType.Real, UnitConversionManager.UnitIndex.None, ftDimensionlessUnitHydrographCurveList, null, "libDimensionlessUnitHydrographCurve_QOverQp");

            return stvThisSchemaVersion;
        }

        /// <summary>
        /// Returns a schema for the GenericUnitHydrograph support type: a time/flow curve plus one
        /// scalar time step.
        /// </summary>
        private SchemaVersion GenericUnitHydrographCurveMetaData()
        {
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 2);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element types
            MetaDataCache.SupportElementTypeRow StdRpTableSupportTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("GenericUnitHydrograph", "", "", true, "", string.Empty);

            // Top-level curve collection; its columns below hold time in Hours and flow in CFS per
            // square mile.
            MetaDataCache.FieldTypeRow ftGenericUnitHydrographCurveList = AddFieldType(mdcMetaData, 
                "GenericUnitHydrographCurve", FieldDataType.Collection, UnitConversionManager.UnitIndex.None, "GenericUnitHydrographCurve");
            AddFieldType(mdcMetaData, "GenericUnitHydrographCurveCount", FieldDataType.Integer, "GenericUnitHydrographCurveCount");
            // Time column in Hours, child of the curve collection.
            AddFieldType(mdcMetaData, 
                "GenericUnitHydrographCurve_UnitHydrographTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, ftGenericUnitHydrographCurveList, null, "GenericUnitHydrographCurve_UnitHydrographTime");
            AddFieldType(mdcMetaData, "GenericUnitHydrographCurve_UnitHydrographFlow", FieldDataType.Real, UnitConversionManager.UnitIndex.CFSPerSquareMiles, ftGenericUnitHydrographCurveList, null, "GenericUnitHydrographCurve_UnitHydrographFlow");
            // The convolution time step is a single top-level value in Hours, not a column, so it
            // is stored once rather than per curve row.
            AddFieldType(mdcMetaData, 
                "GenericUnitHydrograph_ConvolutionTimeStep", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, "GenericUnitHydrograph_ConvolutionTimeStep");
            
            return stvThisSchemaVersion;
        }

        /// <summary>
        /// builds meta data for Dimensionless Rainfall Curve library
        /// </summary>
        private SchemaVersion DimensionlessRainfallCurveLibraryMetaData()
        {
            // create new schema version
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element type
            MetaDataCache.SupportElementTypeRow StdDimRcLibTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("DimensionlessRainfallCurveDictionary", "", "", true, "", string.Empty);

            // dimensionless rainfall depths
            AddFieldType(mdcMetaData, "DimensionlessDepthsListCount", FieldDataType.Integer, "libDimensionlessRainfallCurveDepthsCount");
            // Registered after its count field, the reverse of the other builders. The count takes
            // no reference to the collection row, so neither call depends on the other.
            MetaDataCache.FieldTypeRow ftDimListDepths = AddFieldType(mdcMetaData, 
                "DimensionlessDepthsList", FieldDataType.Collection, "libDepthsCollection");
            // Each depth is a unitless Real row parented to the list.
            AddFieldType(mdcMetaData, 
                "DimensionlessDepth", FieldDataType.Real, UnitConversionManager.UnitIndex.None, ftDimListDepths, null, "libDepth");

            // The out argument on the next call must assign this array, so the null initial value
            // is never read.
            MetaDataCache.EnumeratedTypeMemberRow[] etmTimeDataTypes = null;

            // Members are indexed by casting the enum value to int, so each member's position in
            // the array must equal its integer value. A sparse or non-zero-based enum would pick
            // the wrong row or throw.
            MetaDataCache.FieldTypeRow ftDimRfcTimeTypeMembers = AddEnumeratedFieldType(mdcMetaData, "TimeDataType", typeof(DimensionlessRainfallCurveType), "libDimRfcTimeType", out etmTimeDataTypes);

            // labeled/unlabeled time members
            AddFieldType(mdcMetaData, "StartTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.Time], "libDimRfcStartTime");
            // StartTime, StopTime and IncrementTime all hang off the Time member and are stored in
            // Hours, with no defaults set.
            AddFieldType(mdcMetaData, "StopTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.Time], "libDimRfcEndTime");
            AddFieldType(mdcMetaData, "IncrementTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.Time], "libDimRfcIncrement");
            // The dimensionless counterparts are unitless and hang off the DimensionlessTime
            // member; ftField keeps the returned row so a default can be set on it.
            MetaDataCache.FieldTypeRow ftField = AddFieldType(mdcMetaData, "StartDimTime", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.DimensionlessTime], "libDimRfcDimStartTime");
            // DefaultValue is assigned as text, not a number; with the stop default below, a new
            // dimensionless axis spans 0.0 to 100.0.
            ftField.DefaultValue = "0.0";

            // ftField is reused for the stop row; the start row already has its default, so
            // replacing the reference loses nothing.
            ftField = AddFieldType(mdcMetaData, "StopDimTime", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.DimensionlessTime], "libDimRfcDimEndTime");
            ftField.DefaultValue = "100.0";
            // DimIncrement gets no default, so only the start and stop of the dimensionless axis
            // are prefilled.
            AddFieldType(mdcMetaData, "DimIncrement", FieldDataType.Real, UnitConversionManager.UnitIndex.None,
                null, etmTimeDataTypes[(int)DimensionlessRainfallCurveType.DimensionlessTime], "libDimRfcDimIncrement");

            return stvThisSchemaVersion;
        }
        /// <summary>
        /// builds meta data for Storm Event library
        /// </summary>
        private SchemaVersion StormEventMetaData()
        {
            // create new schema version
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element type
            MetaDataCache.SupportElementTypeRow StdSeLibTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("StormEventLibrary", "", "", true, "", string.Empty);

            // storm event time extent and internal time increment
            AddFieldType(mdcMetaData, "StormEvent_StartTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, "libStormEventStartTime");
            AddFieldType(mdcMetaData, "StormEvent_EndTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, "libStormEventStopTime");
            AddFieldType(mdcMetaData, "StormEvent_Increment", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, "libStormEventIncrement");
            // The return event is a single Real measured in Years, not Hours, and is tied to no
            // enumeration member.
            AddFieldType(mdcMetaData, "StormEvent_ReturnEvent", FieldDataType.Real, UnitConversionManager.UnitIndex.Years, "libStormEventReturnEvent");

            // Assigned by the out parameter below and read through (int)StormEventDataType casts,
            // so the enum values must be valid array positions.
            MetaDataCache.EnumeratedTypeMemberRow[] etmIntensityTypes;

            // storm event intensity list
            MetaDataCache.FieldTypeRow ftSeRainfallIntensityTypeMembers = AddEnumeratedFieldType(mdcMetaData, "StormEventDataType", typeof(StormEventDataType), "libStormEventType", out etmIntensityTypes);

            // The intensity list and its count carry the IntensityStormEvent member row, which the
            // depth and IDF tables below reuse.
            MetaDataCache.FieldTypeRow ftSeListRainfallIntensity = AddFieldType(mdcMetaData, "StormEventIntensities", FieldDataType.Collection, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventIntensityList");
            AddFieldType(mdcMetaData, "StormEventIntensitiesCount", FieldDataType.Integer, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventIntensityListCount");

            // Single intensity column in inches per hour, parented to the intensity list.
            AddFieldType(mdcMetaData, "StormEventIntensities_StormEventIntensity", FieldDataType.Real,
                UnitConversionManager.UnitIndex.InchesPerHour, ftSeListRainfallIntensity, null, "libStormEventIntensity");

            // This overload takes a member row where the others take an out array. The depth type
            // field is attached to the IntensityStormEvent member of StormEventDataType, so it applies
            // under the same choice as the intensity list.
            MetaDataCache.FieldTypeRow ftSeRainfallDepthTypeMembers = AddEnumeratedFieldType(mdcMetaData, "StormEventDepthType", typeof(StormEventDepthType), "libStormEventDepthType", etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent]);

            // The depth list is also tied to IntensityStormEvent; the StormEventDepthType choice
            // registered above is a separate field and is not passed here.
            MetaDataCache.FieldTypeRow ftSeListRainfallDepth = AddFieldType(mdcMetaData, "StormEventDepths", FieldDataType.Collection, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventDepthList");
            AddFieldType(mdcMetaData, "StormEventDepthsCount", FieldDataType.Integer, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventDepthListCount");

            // Depth column in Inches, parented to the depth list.
            AddFieldType(mdcMetaData, "StormEventDepths_StormEventDepth", FieldDataType.Real,
                UnitConversionManager.UnitIndex.Inches, ftSeListRainfallDepth, null, "libStormEventDepth");

            // IDF curve table, again under IntensityStormEvent: each row pairs a time in Hours
            // with an intensity in inches per hour.
            MetaDataCache.FieldTypeRow ftSeIDFType = AddFieldType(mdcMetaData, "IDFCurve", FieldDataType.Collection, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventIDFCurve");
            AddFieldType(mdcMetaData, "IDFCurveCount", FieldDataType.Integer, etmIntensityTypes[(int)StormEventDataType.IntensityStormEvent], "libStormEventIDFCurveCount");
            AddFieldType(mdcMetaData, "IDFCurve_IDFTime", FieldDataType.Real, UnitConversionManager.UnitIndex.Hours, ftSeIDFType, null, "libStormEventIDFCurveTime");
            AddFieldType(mdcMetaData, "IDFCurve_IDFIntensity", FieldDataType.Real, UnitConversionManager.UnitIndex.InchesPerHour, ftSeIDFType, null, "libStormEventIDFCurveIntensity");

            MetaDataCache.EnumeratedTypeMemberRow[] etmInputMethodTypes;

            // IdfDataInputMethodType is registered as a top-level enumerated field with no member
            // row; no field in this method is attached to the members it returns.
            MetaDataCache.FieldTypeRow ftIdfDataInputMethodTypeMembers = AddEnumeratedFieldType(mdcMetaData, "IdfDataInputMethod", typeof(IdfDataInputMethodType), "IdfDataInputMethod", out etmInputMethodTypes);


            return stvThisSchemaVersion;
        }
        /// <summary>
        /// build meta data for storm flow extreme factor library
        /// </summary>
        private SchemaVersion ExtremeFlowFactorLibraryMetaData()
        {
            // create new schema version
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element type
            MetaDataCache.SupportElementTypeRow EffLibTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("ExtremeFlowFactorLibrary", "", "", true, "", string.Empty);

            // Unit IDs are stored as plain Integers with UnitIndex.None rather than as converted
            // quantities.
            AddFieldType(mdcMetaData, "ExtremeFlowFactor_FlowUnitID", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorFlowUnitID");
            AddFieldType(mdcMetaData, "ExtremeFlowFactor_PopUnitID", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorPopUnitID");
            // The cut-off value is a unitless Real with no parent or member row.
            AddFieldType(mdcMetaData, "ExtremeFlowFactor_CutOffValue", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorCutOffValue");

            MetaDataCache.EnumeratedTypeMemberRow[] etmEffDataTypes;

            // etmEffDataTypes first receives the SourceDataType members, but the next call
            // overwrites it, so no row below is tied to a SourceDataType member.
            MetaDataCache.FieldTypeRow ftEffDataSourceMembers = AddEnumeratedFieldType(mdcMetaData, "SourceDataType", typeof(ExtremeFlowFactorSourceDataType), "libExtremeFlowFactorSourceDataType", out etmEffDataTypes);

            // After this call the array holds ExtremeFlowFactorDataType members. Swapping these
            // two calls would attach the table curve to a SourceDataType member instead, or throw
            // if that enum has too few positions.
            MetaDataCache.FieldTypeRow ftEffDataEnumType = AddEnumeratedFieldType(mdcMetaData, "EffDataType", typeof(ExtremeFlowFactorDataType), "libExtremeFlowFactorDataType", out etmEffDataTypes);

            // extreme factor table curve list
            MetaDataCache.FieldTypeRow ftEffTableCurveList = AddFieldType(mdcMetaData, "EffTableCurve", FieldDataType.Collection, etmEffDataTypes[(int)ExtremeFlowFactorDataType.Table], "libExtremeFlowFactorTableCurve");
            // The count is tied to the Table member like its collection, with no parent row.
            AddFieldType(mdcMetaData, "EffTableCurveCount", FieldDataType.Integer, etmEffDataTypes[(int)ExtremeFlowFactorDataType.Table], "libExtremeFlowFactorTableCurveCount");
            // Base load column in CFS per square mile; with population in Capita and a unitless
            // factor, each table row is one base load, population and factor triple.
            AddFieldType(mdcMetaData, "EffTableCurve_BaseLoad", FieldDataType.Real, UnitConversionManager.UnitIndex.CFSPerSquareMiles, ftEffTableCurveList, null, "libExtremeFlowFactorTableCurveBaseLoad");
            AddFieldType(mdcMetaData, "EffTableCurve_ContributingPopulation", FieldDataType.Real,
                UnitConversionManager.UnitIndex.Capita, ftEffTableCurveList, null, "libExtremeFlowFactorTableCurveContributingPopulation");
            AddFieldType(mdcMetaData, "EffTableCurve_ExtremeFlowFactor", FieldDataType.Real, UnitConversionManager.UnitIndex.None, ftEffTableCurveList, null, "libExtremeFlowFactorEffTableCurveExtremeFlowFactor");

            // equation coefficients
            AddFieldType(mdcMetaData, "EffEquationType_EffC1", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffC1");
            // C1 to C3, E1, E2, M1 and M2 are seven unitless top-level Reals, registered with no
            // parent or member row.
            AddFieldType(mdcMetaData, "EffEquationType_EffC2", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffC2");
            AddFieldType(mdcMetaData, "EffEquationType_EffC3", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffC3");
            AddFieldType(mdcMetaData, "EffEquationType_EffE1", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffE1");
            AddFieldType(mdcMetaData, "EffEquationType_EffE2", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffE2");
            AddFieldType(mdcMetaData, "EffEquationType_EffM1", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffM1");
            AddFieldType(mdcMetaData, "EffEquationType_EffM2", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libExtremeFlowFactorEquationTypeEffM2");

            return stvThisSchemaVersion;

        }
        private SchemaVersion UnitSanitaryLoadMetaData()
        {
            // create new schema version
            SchemaVersion stvThisSchemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache mdcMetaData = stvThisSchemaVersion.MetaDataCache;

            // register support element type
            MetaDataCache.SupportElementTypeRow EffLibTypeRow = mdcMetaData.SupportElementType.AddSupportElementTypeRow("UnitSanitaryLoadLibrary", "", "", true, "", string.Empty);

            // The unit load is a top-level Real in CFS per square mile, not tied to any load type.
            AddFieldType(mdcMetaData, "UnitSanitaryLoad_UnitLoad", FieldDataType.Real, UnitConversionManager.UnitIndex.CFSPerSquareMiles, "libUnitSanitaryLoad_UnitLoad");
     
            MetaDataCache.EnumeratedTypeMemberRow[] etmDataTypes;
            // Member rows are read with (int)UnitSanitaryLoadType casts, so the four members used
            // below must have integer values inside the returned array's bounds.
            MetaDataCache.FieldTypeRow ftDataEnumType = AddEnumeratedFieldType(mdcMetaData, "UnitSanitaryLoadType", typeof(UnitSanitaryLoadType), "libUnitSanitaryLoadType", out etmDataTypes);


            // Each based-type group follows one triple, all attached to that group's member row.
            // The triple is an Integer unit selector with no unit, a population equivalent in
            // Capita, and a Text report field.
            AddFieldType(mdcMetaData, "AreaBasedType_AreaUnit", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.AreaBased], "libAreaBasedType_AreaUnit");
            AddFieldType(mdcMetaData, "AreaBasedType_AreaPopulationEquivalent", FieldDataType.Real,	UnitConversionManager.UnitIndex.Capita, null, etmDataTypes[(int)UnitSanitaryLoadType.AreaBased], "libAreaBasedType_AreaPopulationEquivalent");
            AddFieldType(mdcMetaData, "AreaBasedType_AreaReportPopEquivalent", FieldDataType.Text, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.AreaBased], "libAreaBasedType_AreaReportPopEquivalent");

            // Same triple under the CountBased member.
            AddFieldType(mdcMetaData, "CountBasedType_CountLoadUnit", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.CountBased], "libCountBasedType_CountLoadUnit");
            AddFieldType(mdcMetaData, "CountBasedType_CountPopEquivalent", FieldDataType.Real, UnitConversionManager.UnitIndex.Capita, null, etmDataTypes[(int)UnitSanitaryLoadType.CountBased], "libCountBasedType_CountPopEquivalent");
            AddFieldType(mdcMetaData, "CountBasedType_CountReportAdjustedEquivalent", FieldDataType.Text, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.CountBased], "libCountBasedType_CountReportAdjustedEquivalent");

            // Same triple under the DischargeBased member.
            AddFieldType(mdcMetaData, "DischargeBasedType_DischargeUnitLoadUnit", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.DischargeBased], "libDischargeBasedType_DischargeUnitLoadUnit");
            AddFieldType(mdcMetaData, "DischargeBasedType_DischargePopEquivalent", FieldDataType.Real, UnitConversionManager.UnitIndex.Capita, null, etmDataTypes[(int)UnitSanitaryLoadType.DischargeBased], "libDischargeBasedType_DischargePopEquivalent");
            AddFieldType(mdcMetaData, "DischargeBasedType_DischargeReportAdjustedPopulation", FieldDataType.Text, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.DischargeBased], "libDischargeBasedType_DischargeReportAdjustedPopulation");

            // PopulationBased gets only the unit selector; it has no population-equivalent or
            // report field of its own.
            AddFieldType(mdcMetaData, "PopulationBasedType_PopSanitaryUnitLoadUnit", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, null, etmDataTypes[(int)UnitSanitaryLoadType.PopulationBased], "libPopulationBasedType_PopSanitaryUnitLoadUnit");


            return stvThisSchemaVersion;

        }
    }
}
