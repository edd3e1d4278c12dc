/*
 * Builds the field-type schema for a named standard engineering library. FieldTypeCollectionFor
 * maps the library type name to one private builder. Each builder creates a SchemaVersion with a
 * four-part version, registers one support element type row in its MetaDataCache, and then adds
 * field rows, each with a data type, a unit (where one applies) and a label key. After the builder
 * returns, every field row gets a shared category, the schema's version goes back through the out
 * parameter, and FieldTypesFor turns the cache into the returned collection. An unrecognised name
 * yields null and a default Version.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.LibraryObjects
{
    internal partial class StandardEngineeringTypeSchemaBuilder
    {
        /// <summary>
        /// The constructor sets nothing. Each builder in this file creates a new SchemaVersion per
        /// call, so repeated requests on one instance each start from an empty cache.
        /// </summary>
        public StandardEngineeringTypeSchemaBuilder()
        { }

        /// <summary>
        /// Matches the name with a case-sensitive string switch, so "materiallibrary" falls to the
        /// default branch. expectedVersion is assigned on every path, including the unknown-name
        /// path, so callers can always read it; they must still check the collection for null.
        /// </summary>
        public FieldTypeCollection FieldTypeCollectionFor(string standardEngineeringLibraryTypeName,
            out Version expectedVersion)
        {
            // Left unassigned here on purpose: every case either assigns it or returns, which is
            // what lets the loop below compile under definite assignment.
            SchemaVersion schemaVersion;

            switch (standardEngineeringLibraryTypeName)
            {
                case "MaterialLibrary": schemaVersion = MaterialLibraryMetaData(); break;
                case "MediumPropertiesLibrary": schemaVersion = MediumPropertiesLibraryMetaData(); break;
                case "DesignStormLibrary": schemaVersion = DesignStormLibraryMetaData(); break;
                case "CnLibrary": schemaVersion = CnLibraryMetaData(); break;
                case "CatalogPipe": schemaVersion = CatalogPipeMetaData(); break;
                case "CatalogConduitLibrary": schemaVersion = CatalogConduitMetaData(); break;
                case "PumpCurveLibrary": schemaVersion = PumpCurveMetaData(); break;
                case "CulvertInletDictionary": schemaVersion = CulvertDictionaryMetaData(); break;
                case "CulvertInletCoefficients": schemaVersion = CulvertInletCoefficientsMetaData(); break;
                // Both "StormEventLibrary" and "StormEvent" fall through to the same builder, so
                // the two names produce identical field sets and the same version.
                case "StormEventLibrary":
                case "StormEvent": schemaVersion = StormEventMetaData(); break;
                // As with the storm events, two names share one builder, so a caller cannot tell
                // from the result which spelling was asked for.
                case "DimensionlessRainfallCurve":
                case "DimensionlessRainfallCurveDictionary": schemaVersion = DimensionlessRainfallCurveLibraryMetaData(); break;
                case "ExtremeFlowFactorLibrary": schemaVersion = ExtremeFlowFactorLibraryMetaData(); break;
                case "UnitSanitaryLoadLibrary": schemaVersion = UnitSanitaryLoadMetaData(); break;
                case "MinorLossDictionary": schemaVersion = MinorLossDictionaryMetaData(); break;
                case "DimensionlessUnitHydrographLibrary": schemaVersion = DUHMetaData(); break;
                case "GenericUnitHydrograph": schemaVersion = GenericUnitHydrographCurveMetaData(); break;
                case "LiquidLibrary": schemaVersion = LiquidDictionaryMetaData(); break;
                case "ConstituentLibrary": schemaVersion = ConstituentDictionaryMetaData(); break;
                case "PumpDefinitionLibrary": schemaVersion = PumpDefinitionMetaData(); break;
                case "MultiSpeciesSetupLibrary": schemaVersion = MSXSetupDefinitionMetaData(); break;
                case "PressureDependantDemandFunctionLibrary": schemaVersion = PressureDependantDemandFunctionMetaData(); break;
                case "UnitDemandLoadLibrary": schemaVersion = UnitDemandLoadMetaData(); break;
                case "GpvHeadlossCurveLibrary": schemaVersion = GpvHeadlossCurveMetaData(); break;
                case "PatternLibrary": schemaVersion = PatternLibraryMetaData(); break;
                case "InletLibrary": schemaVersion = InletLibraryMetaData(); break;
                case "StormEventGroupLibrary": schemaVersion = StormEventGroupMetaData(); break;
                case "FlowHeadlossCurveLibrary": schemaVersion = FlowHeadlossMetaData(); break;
                case "ValveCharacteristicsLibrary": schemaVersion = ValveCharacteristicsCurveMetaData(); break;
                case "WeirDepthCoefficientLibrary": schemaVersion = WeirDepthCoefficientMetaData(); break;
                case "WeirSubmergenceLibrary": schemaVersion = WeirSubmergenceMetaData(); break;
                case "QqpTemplateLibrary": schemaVersion = QqpTemplateLibraryMetaData(); break;
                case "VortexValveLibrary": schemaVersion = VortexMetaData(); break;
                case "StorageChamberLibrary": schemaVersion = StorageChamberLibrary(); break;
                case "GasPipeTypeLibrary": schemaVersion = GasPipeTypeLibraryMetaData(); break;
                case "AirFlowCurveLibrary": schemaVersion = AirFlowCurveMetaData(); break;
                case "CatalogGutterLibrary": schemaVersion = GutterCatalogMetaData(); break;
                case "LIDControlsLibrary": schemaVersion = LIDControlLibraryMetaData(); break;

                // A null name also lands here, because a string switch with no null case sends
                // null to default. The returned Version is the parameterless one, not a version
                // from any schema.
                default:
                    expectedVersion = new Version();
                    return null;
            }
            // Runs after the builder, so it replaces any category AddFieldType may have set, and
            // it covers every row in the cache. That includes collection members and rows tied to
            // an enumerated member. For example, the six MaterialLibrary rows all end up in
            // "domainStandardFieldsCategory".
            for (int i = 0; i < schemaVersion.MetaDataCache.FieldType.Rows.Count; i++)
                schemaVersion.MetaDataCache.FieldType[i].Category = "domainStandardFieldsCategory";

            // Read after the category loop; the loop touches only field rows, so the version is
            // the one the builder gave to the SchemaVersion it created.
            expectedVersion = schemaVersion.ToVersion();
            return FieldTypesFor(schemaVersion.MetaDataCache);
        }

        /// <summary>
        /// Version 5,0,0,5, one support element row, and six real fields. Roughness height is in
        /// feet and Young's modulus in pounds per square inch; the Manning's, Kutter's,
        /// Hazen-Williams and Poisson's values carry no unit.
        /// </summary>
        private SchemaVersion MaterialLibraryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 5);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            // The row name repeats the switch key used to reach this builder. The empty strings
            // and the true flag are passed exactly as in every other builder in this file.
            metaData.SupportElementType.AddSupportElementTypeRow("MaterialLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            // The arguments are field name, data type, unit index, and label key. UnitIndex.None
            // is used for values that have no physical unit.
            AddFieldType(metaData, "MaterialLibraryManningsCoefficient", FieldDataType.Real, UnitConversionManager.UnitIndex.None,  "libMaterialManningsCoefficient");
            AddFieldType(metaData, "MaterialLibraryRoughnessHeight",     FieldDataType.Real, UnitConversionManager.UnitIndex.Feet, "libMaterialRoughnessHeight");
            AddFieldType(metaData, "MaterialLibraryKuttersNCoefficient", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libMaterialKuttersNCoefficient");
            AddFieldType(metaData, "MaterialLibraryHazenWilliamsCCoefficient", FieldDataType.Real, UnitConversionManager.UnitIndex.None,  "libMaterialHazenWilliamsCCoefficient");
            AddFieldType(metaData, "MaterialLibraryYoungsModulus",       FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerSquareInch, "libMaterialYoungsModulus");
            AddFieldType(metaData, "MaterialLibraryPoissonsRatio",       FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libMaterialPoissonsRatio");
            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,3. Density, dynamic viscosity and the deviation coefficient carry units,
        /// while heating value and the Sutherland constant use UnitIndex.None. Here the label keys
        /// equal the field names instead of using a "lib" prefix.
        /// </summary>
        private SchemaVersion MediumPropertiesLibraryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 3);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("MediumPropertiesLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddFieldType(metaData, "MediumStandardDensity",  FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerCubicFoot, "MediumStandardDensity");
            AddFieldType(metaData, "HeatingValue",  FieldDataType.Real, UnitConversionManager.UnitIndex.None, "HeatingValue");
            AddFieldType(metaData, "MediumDynamicViscosity",  FieldDataType.Real, UnitConversionManager.UnitIndex.PoundSecondPerSquareFoot, "MediumDynamicViscosity");
            AddFieldType(metaData, "SutherlandConstant",  FieldDataType.Real, UnitConversionManager.UnitIndex.None, "SutherlandConstant");
            AddFieldType(metaData, "DeviationCoefficient",  FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerSquareFoot, "DeviationCoefficient");

            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,1. The only top-level field is a collection, and each stored storm is
        /// described by its four member fields.
        /// </summary>
        private SchemaVersion DesignStormLibraryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("DesignStormLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            // The returned row is kept so the next four calls can pass it as the parent. That
            // makes them members of the storm collection rather than top-level fields, so the
            // collection row has to exist before they are added.
            MetaDataCache.FieldTypeRow ftr = AddFieldType(metaData, "HmiDesignStormLibraryStormCollection", FieldDataType.Collection, "libStormCollection");
            // The two Guid references are stored as Text, not as a dedicated identifier type;
            // depth and duration below are Real fields added through the parent overload without a
            // unit argument.
            AddFieldType(metaData, "HmiDesignStormLibraryCurveLibraryGuid", FieldDataType.Text, ftr, "libStormCurveLibraryGuid");
            AddFieldType(metaData, "HmiDesignStormLibraryCurveGuid", FieldDataType.Text, ftr, "libStormCurveGuid");
            AddFieldType(metaData, "HmiDesignStormLibraryDepth", FieldDataType.Real, ftr, "libStormDepth");
            AddFieldType(metaData, "HmiDesignStormLibraryDuration", FieldDataType.Real, ftr, "libStormDuration");
            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,1: one dimensionless coefficient and one enumerated loss type.
        /// </summary>
        private SchemaVersion MinorLossDictionaryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache metaData = schemaVersion.MetaDataCache;

            metaData.SupportElementType.AddSupportElementTypeRow("MinorLossDictionary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddFieldType(metaData, "HmiMinorLossCoefficient", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libMinorLossK");
            // The enumerated field is built from the MinorLossType CLR enum, so its members follow
            // that enum.
            AddEnumeratedFieldType(metaData, "HmiMinorLossType", typeof(MinorLossType), "libMinorLossType");

            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,1. Five real properties: viscosity in square feet per second, temperature
        /// in Fahrenheit, vapour and bulk-modulus pressures in pounds per square inch, and a
        /// dimensionless specific gravity.
        /// </summary>
        private SchemaVersion LiquidDictionaryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("LiquidLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddFieldType(metaData, "KinematicViscosity", FieldDataType.Real, UnitConversionManager.UnitIndex.SquareFeetPerSecond, "KinematicViscosity");
            AddFieldType(metaData, "SpecificGravity", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "SpecificGravity");

            AddFieldType(metaData, "Temperature", FieldDataType.Real, UnitConversionManager.UnitIndex.Fahrenheit, "Temperature");
            AddFieldType(metaData, "VaporPressure", FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerSquareInch, "VaporPressure");
            AddFieldType(metaData, "BulkModulusOfElasticity", FieldDataType.Real, UnitConversionManager.UnitIndex.PoundsPerSquareInch, "BulkModulusOfElasticity");

            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,1. Several values come as a Boolean switch followed by the value it
        /// governs (unlimited concentration and concentration limit; roughness correlation and its
        /// factor). The bulk reaction order is an Integer, and the wall reaction rates hang off an
        /// enumerated order field.
        /// </summary>
        private SchemaVersion ConstituentDictionaryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("ConstituentLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddFieldType(metaData, "IdahoConstituent_Diffusivity", FieldDataType.Real, UnitConversionManager.UnitIndex.SquareFeetPerSecond, "IdahoConstituent_Diffusivity");

            AddFieldType(metaData, "IdahoConstituent_HasUnlimitedConcentration", FieldDataType.Boolean, UnitConversionManager.UnitIndex.None, "IdahoConstituent_HasUnlimitedConcentration");
            AddFieldType(metaData, "IdahoConstituent_ConcentrationLimit", FieldDataType.Real, UnitConversionManager.UnitIndex.MilligramsPerLiter, "IdahoConstituent_ConcentrationLimit");

            AddFieldType(metaData, "IdahoConstituent_BulkReactionOrder", FieldDataType.Integer, UnitConversionManager.UnitIndex.None, "IdahoConstituent_BulkReactionOrder");
            AddFieldType(metaData, "IdahoConstituent_BulkReactionRate", FieldDataType.Real, UnitConversionManager.UnitIndex.MilliGramsPerHour, "IdahoConstituent_BulkReactionRate");

            AddFieldType(metaData, "IdahoConstituent_IsRoughnessCorrelated", FieldDataType.Boolean, UnitConversionManager.UnitIndex.None, "IdahoConstituent_IsRoughnessCorrelated");
            AddFieldType(metaData, "IdahoConstituent_RoughnessCorrelationFactor", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "IdahoConstituent_RoughnessCorrelationFactor");

            // Filled through the out parameter with the member rows of the WallReactionOrder
            // field, so the two rate fields below can be tied to specific members.
            MetaDataCache.EnumeratedTypeMemberRow[] memberRows;
            MetaDataCache.FieldTypeRow reactionFieldType = AddEnumeratedFieldType(metaData, "WallReactionOrder", typeof(WallReactionOrder), "WallReactionOrder", out memberRows);
            // The null is the parent argument, so this stays a top-level field, and memberRows[0]
            // ties it to the first enumerated member. The rate is in milligrams per square foot
            // per day. The indexing assumes AddEnumeratedFieldType returned at least two members;
            // with fewer, the next line would throw.
            AddFieldType(metaData, "ZeroOrderType_ZeroOrderWallReactionRate", FieldDataType.Real, UnitConversionManager.UnitIndex.MilliGramsPerSquareFeetPerDay,  null, memberRows[0], "ZeroOrderType_ZeroOrderWallReactionRate");
            // Tied to memberRows[1], the second enumerated member. Its rate uses a velocity unit
            // in feet per second, unlike the zero-order rate above.
            AddFieldType(metaData, "FirstOrderType_FirstOrderWallReactionRate", FieldDataType.Real, UnitConversionManager.UnitIndex.VelocityFeetPerSecond,  null, memberRows[1], "FirstOrderType_FirstOrderWallReactionRate");

            return schemaVersion;
        }

        /// <summary>
        /// Version 5,1,0,4. Four enumerated fields (chart, nomograph, equation form, barrel shape),
        /// then seven dimensionless inlet coefficients and an integer code.
        /// </summary>
        private SchemaVersion CulvertDictionaryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 1, 0, 4);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("CulvertInletDictionary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddEnumeratedFieldType(metaData, "HmiCulvertInletChart", typeof(CulvertInletChart), "libCulvertInletChart");
            AddEnumeratedFieldType(metaData, "HmiCulvertInletNomograph", typeof(CulvertNomographType), "libCulvertInletNomograph");
            AddEnumeratedFieldType(metaData, "HmiCulvertInletEquationForm", typeof(InletEquationForm), "libCulvertEquationForm");
            AddEnumeratedFieldType(metaData, "HmiCulvertInletShape", typeof(BarrelShape), "libCulvertShape");

            AddFieldType(metaData, "HmiCulvertInletK", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletK");
            AddFieldType(metaData, "HmiCulvertInletC", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletC");
            AddFieldType(metaData, "HmiCulvertInletM", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletM");
            AddFieldType(metaData, "HmiCulvertInletY", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletY");
            AddFieldType(metaData, "HmiCulvertInletKe", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletKe");
            AddFieldType(metaData, "HmiCulvertInletKr", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletKr");
            AddFieldType(metaData, "HmiCulvertInletSlopeCorrectionFactor", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCulvertInletSlopeCorrectionFactor");

            // This overload takes no unit index, so the Integer code is added without a unit.
            AddFieldType(metaData, "CulvertInletCoefficients_SwmmCulvertCode", FieldDataType.Integer, "CulvertInletCoefficients_SwmmCulvertCode");// SWMM Culvert Code, just for import

            return schemaVersion;
        }

        /// <summary>
        /// Same version, enums and coefficients as the dictionary builder above, but under
        /// different field names and label keys, plus a Text description.
        /// </summary>
        private SchemaVersion CulvertInletCoefficientsMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 1, 0, 4);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("CulvertInletCoefficients",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            // Text field added through the overload without a unit, as with the integer code at
            // the end.
            AddFieldType(metaData, "CulvertInletCoefficients_InletDescription", FieldDataType.Text, "CulvertInletCoefficients_InletDescription");
            AddEnumeratedFieldType(metaData, "CulvertInletChart", typeof(CulvertInletChart), "CulvertInletChart");
            AddEnumeratedFieldType(metaData, "CulvertNomographType", typeof(CulvertNomographType), "CulvertNomographType");
            AddEnumeratedFieldType(metaData, "InletEquationForm", typeof(InletEquationForm), "InletEquationForm");
            AddEnumeratedFieldType(metaData, "BarrelShape", typeof(BarrelShape), "BarrelShape");

            AddFieldType(metaData, "CulvertInletCoefficients_CulvertK", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertK");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertC", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertC");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertM", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertM");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertY", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertY");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertKe", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertKe");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertKr", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertKr");
            AddFieldType(metaData, "CulvertInletCoefficients_CulvertSlopeCorrection", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "CulvertInletCoefficients_CulvertSlopeCorrection");

            // The same field name also appears in CulvertDictionaryMetaData. Each builder fills
            // its own SchemaVersion cache, so the two never meet in one collection.
            AddFieldType(metaData, "CulvertInletCoefficients_SwmmCulvertCode", FieldDataType.Integer, "CulvertInletCoefficients_SwmmCulvertCode");// SWMM Culvert Code, just for import

            return schemaVersion;
        }

        /// <summary>
        /// Version 5,0,0,1, holding a single dimensionless real for the soil type value.
        /// </summary>
        private SchemaVersion CnLibraryMetaData()
        {
            SchemaVersion schemaVersion = new SchemaVersion(5, 0, 0, 1);
            MetaDataCache metaData = schemaVersion.MetaDataCache;
            metaData.SupportElementType.AddSupportElementTypeRow("CnLibrary",
                "", // Concrete Class not needed
                "", // Base Class not needed
                true, "", string.Empty);

            AddFieldType(metaData, "HmiCnLibrarySoilTypeValue", FieldDataType.Real, UnitConversionManager.UnitIndex.None, "libCnSoilTypeValue");

            return schemaVersion;
        }
    }
}
