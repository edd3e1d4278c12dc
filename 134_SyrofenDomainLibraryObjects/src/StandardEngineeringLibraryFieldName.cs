/*
 * Defines string constants that name the fields of engineering library records: materials, media,
 * storm and rainfall data, culvert coefficients, pipe, pump and conduit catalogs, demand and
 * sanitary loads, patterns, inlets, gutters and LID controls. The struct has no instance fields,
 * properties or methods, so it holds no state and has no call order. Its members can only be read
 * as string values. Many tabular entries share one scheme: a collection name, a companion name
 * ending in "Count", and column names made of the collection name, an underscore and the column.
 * Because every member is const, the compiler copies each value into any assembly that references
 * it, so changing a value means rebuilding those assemblies.
 */
#region Using Directives

using System;

#endregion

namespace Syrofen.Domain.LibraryObjects
{
	/// <summary>
	/// The engineering library field names correspond to the 
	/// field names that are used by the default OpenFlows Engineering Library reference files.
	/// </summary>
	public struct StandardEngineeringLibraryFieldName
	{
		// Material Library Field Names
		public const string HmiMaterialLibraryManningsCoefficient = "MaterialLibraryManningsCoefficient";
		/// <summary>
		/// Like the Manning's entry above, these material values drop the constant names' leading
		/// "Hmi" and begin with "MaterialLibrary". The stored field is therefore
		/// "MaterialLibraryRoughnessHeight", not the constant's own name.
		/// </summary>
		public const string HmiMaterialLibraryRoughnessHeight = "MaterialLibraryRoughnessHeight";
		public const string HmiMaterialLibraryKuttersNCoefficient = "MaterialLibraryKuttersNCoefficient";
		public const string HmiMaterialLibraryHazenWilliamsCCoefficient = "MaterialLibraryHazenWilliamsCCoefficient";
		/// <summary>
		/// The Young's modulus and Poisson's ratio values share the "MaterialLibrary" prefix with
		/// the four roughness fields. All six material fields therefore sit in one naming group.
		/// </summary>
		public const string HmiMaterialLibraryYoungsModulus = "MaterialLibraryYoungsModulus";
		public const string HmiMaterialLibraryPoissonsRatio = "MaterialLibraryPoissonsRatio";

		// Medium Library Field Names
		public const string HmiMediumStandardDensity = "MediumStandardDensity";
		/// <summary>
		/// The density and viscosity values keep a "Medium" prefix, but the heating value,
		/// Sutherland constant and deviation coefficient values have none. A lookup must use
		/// "HeatingValue" exactly, not "MediumHeatingValue".
		/// </summary>
		public const string HmiMediumHeatingValue = "HeatingValue";
		public const string HmiMediumDynamicViscosity = "MediumDynamicViscosity";
		public const string HmiMediumSutherlandConstant = "SutherlandConstant";
		public const string HmiMediumDeviationCoefficient = "DeviationCoefficient";

		// SCS Curve Number Library
		public const string HmiCnLibrarySoilTypeValue = "HmiCnLibrarySoilTypeValue";

		// Design Storm Library Field Names
			public const string HmiDesignStormLibraryStormCollection = "HmiDesignStormLibraryStormCollection";
			/// <summary>
			/// In the design storm group each value is the constant's own name, "Hmi" prefix
			/// included. Constant name and stored string are therefore identical for all five
			/// design storm entries.
			/// </summary>
			public const string HmiDesignStormLibraryDepth = "HmiDesignStormLibraryDepth";
			public const string HmiDesignStormLibraryDuration = "HmiDesignStormLibraryDuration";
			/// <summary>
			/// This pair carries "Guid" in both values. One field names a curve library and the
			/// other a curve, so a design storm record refers to curve data through two
			/// identifiers.
			/// </summary>
			public const string HmiDesignStormLibraryCurveLibraryGuid = "HmiDesignStormLibraryCurveLibraryGuid";
			public const string HmiDesignStormLibraryCurveGuid = "HmiDesignStormLibraryCurveGuid";

		// Culvert Inlet Coefficient Library Field Names
			public const string HmiCulvertInletChart = "HmiCulvertInletChart";
			/// <summary>
			/// The culvert inlet values also keep the "Hmi" prefix, matching their constant names,
			/// except the slope correction and SWMM code entries at the end of the group.
			/// </summary>
			public const string HmiCulvertInletNomograph = "HmiCulvertInletNomograph";
			public const string HmiCulvertInletEquationForm = "HmiCulvertInletEquationForm";
			public const string HmiCulvertInletShape = "HmiCulvertInletShape";
			/// <summary>
			/// The single-letter suffixes are stored exactly as written, so the value for this
			/// field is "HmiCulvertInletK". The same holds for C, M, Y, Ke and Kr.
			/// </summary>
			public const string HmiCulvertInletK = "HmiCulvertInletK";
			public const string HmiCulvertInletC = "HmiCulvertInletC";
			public const string HmiCulvertInletM = "HmiCulvertInletM";
			public const string HmiCulvertInletY = "HmiCulvertInletY";
			public const string HmiCulvertInletKe = "HmiCulvertInletKe";
			public const string HmiCulvertInletKr = "HmiCulvertInletKr";
			/// <summary>
			/// The value ends in "Factor", a word the constant name omits, so the stored field is
			/// "HmiCulvertInletSlopeCorrectionFactor".
			/// </summary>
			public const string HmiCulvertInletSlopeCorrection = "HmiCulvertInletSlopeCorrectionFactor";
			/// <summary>
			/// This is the only culvert value with an underscore-separated prefix. It uses
			/// "CulvertInletCoefficients_" instead of the "Hmi" used by its neighbours.
			/// </summary>
			public const string HmiCulvertSwmmCulvertCode = "CulvertInletCoefficients_SwmmCulvertCode";

		// Pipe Catalog Field Names 
		public const string HmiCatalogPipeManufacturer = "CatalogPipe_Manufacturer";
		/// <summary>
		/// Pipe dimension values are formed as the cross-section type name, an underscore and the
		/// dimension, for example "ArchCxType_ArchRise". Circular sections store one diameter. Each
		/// of the seven other shapes (arch, ellipse, box, basket handle, horseshoe, egg,
		/// semi-ellipse) stores a rise and a span.
		/// </summary>
		public const string HmiCatalogPipeCircularCxTypeDiameter = "CircularCxType_Diameter";
		public const string HmiCatalogPipeArchCxTypeArchRise = "ArchCxType_ArchRise";
		public const string HmiCatalogPipeArchCxTypeArchSpan = "ArchCxType_ArchSpan";
		public const string HmiCatalogPipeEllipseCxTypeEllipseRise = "EllipseCxType_EllipseRise";
		public const string HmiCatalogPipeEllipseCxTypeEllipseSpan = "EllipseCxType_EllipseSpan";
		public const string HmiCatalogPipeBoxCxTypeBoxRise = "BoxCxType_BoxRise";
		public const string HmiCatalogPipeBoxCxTypeBoxSpan = "BoxCxType_BoxSpan";
		public const string HmiCatalogPipeBasketHandleCxTypeBasketRise = "BasketHandleCxType_BasketRise";
		public const string HmiCatalogPipeBasketHandleCxTypeBasketSpan = "BasketHandleCxType_BasketSpan";
		public const string HmiCatalogPipeHorseshoeCxTypeHorseshoeRise = "HorseshoeCxType_HorseshoeRise";
		public const string HmiCatalogPipeHorseshoeCxTypeHorseshoeSpan = "HorseshoeCxType_HorseshoeSpan";
		public const string HmiCatalogPipeEggCxTypeEggRise = "EggCxType_EggRise";
		public const string HmiCatalogPipeEggCxTypeEggSpan = "EggCxType_EggSpan";
		public const string HmiCatalogPipeSemiEllipseCxTypeSemiEllipseRise = "SemiEllipseCxType_SemiEllipseRise";
		public const string HmiCatalogPipeSemiEllipseCxTypeSemiEllipseSpan = "SemiEllipseCxType_SemiEllipseSpan";
		/// <summary>
		/// Unlike the dimension fields above, this value carries neither a "CatalogPipe_" prefix
		/// nor a shape prefix. It is the bare string "CrossSectionType".
		/// </summary>
		public const string HmiCatalogPipeCrossSectionType = "CrossSectionType";

		/// <summary>
		/// The single-N roughness value nests three parts: the catalog pipe prefix, the roughness
		/// layout "SingleNType", then the column. The result contains "CatalogPipe" twice.
		/// </summary>
		public const string HmiCatalogPipeSingleNTypeCatalogPipeManningsN = "CatalogPipe_SingleNType_CatalogPipe_ManningsN";

		/// <summary>
		/// The depth-varying roughness list follows the collection scheme. Here the two columns are
		/// declared before the list and count names, which has no effect because const fields do
		/// not depend on declaration order. The count value is the list value plus "Count", for
		/// example "CatalogPipe_ManningsNDepthListCount".
		/// </summary>
		public const string HmiCatalogPipeManningsNDepthListCatalogPipeDepth = "CatalogPipe_ManningsNDepthList_CatalogPipe_Depth";
		public const string HmiCatalogPipeManningsNDepthListCatalogPipeManningsN = "CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN";
		public const string HmiCatalogPipeManningsNDepthList = "CatalogPipe_ManningsNDepthList";
		public const string HmiCatalogPipeManningsNDepthListCount = "CatalogPipe_ManningsNDepthListCount";

		/// <summary>
		/// The flow-varying list mirrors the depth list with discharge in place of depth. The two
		/// sets of names differ only in "FlowList" versus "DepthList" and "Discharge" versus
		/// "Depth".
		/// </summary>
		public const string HmiCatalogPipeManningsNFlowListCatalogPipeManningsN = "CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN";
		public const string HmiCatalogPipeManningsNFlowListCatalogPipeDischarge = "CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge";
		public const string HmiCatalogPipeManningsNFlowList = "CatalogPipe_ManningsNFlowList";
		public const string HmiCatalogPipeManningsNFlowListCount = "CatalogPipe_ManningsNFlowListCount";

		/// <summary>
		/// The roughness type value is named as a sibling of the three roughness layouts above
		/// (single N, N by depth, N by flow) and shares their "CatalogPipe_" prefix.
		/// </summary>
		public const string HmiCatalogPipeRoughnessType = "CatalogPipe_RoughnessType";

		// Pump Catalog Field Names
		public const string HmiPumpCurveType = "PumpCurveType";

		/// <summary>
		/// Pump curve columns are prefixed by the curve name, as in "VolumeFlowCurve_PumpVolume".
		/// The curve and count names follow two lines below. Unlike the pipe catalog, these values
		/// have no catalog prefix.
		/// </summary>
		public const string HmiPumpCurveVolumeFlowCurvePumpVolume = "VolumeFlowCurve_PumpVolume";
		public const string HmiPumpCurveVolumeFlowCurvePumpVolumeFlow = "VolumeFlowCurve_PumpVolumeFlow";

		public const string HmiPumpCurveVolumeFlowCurve = "VolumeFlowCurve";
		public const string HmiPumpCurveVolumeFlowCurveCount = "VolumeFlowCurveCount";

		/// <summary>
		/// The depth-flow curve uses the same trio of list, count and two columns, with
		/// "DepthFlowCurve" as the shared prefix.
		/// </summary>
		public const string HmiPumpCurveDepthFlowCurvePumpDepth = "DepthFlowCurve_PumpDepth";
		public const string HmiPumpCurveDepthFlowCurvePumpDepthFlow = "DepthFlowCurve_PumpDepthFlow";

		public const string HmiPumpCurveDepthFlowCurve = "DepthFlowCurve";
		public const string HmiPumpCurveDepthFlowCurveCount = "DepthFlowCurveCount";

		// Pump Head Curve
		public const string HmiPumpCurveHeadFlowCurvePumpHead = "HeadFlowCurve_PumpHead";
		public const string HmiPumpCurveHeadFlowCurvePumpHeadFlow = "HeadFlowCurve_PumpHeadFlow";

		/// <summary>
		/// These two values are the same strings as the HeadFlowCurve and HeadFlowCurveCount
		/// constants in the conduit section. Both pairs of constants therefore resolve to one list
		/// name and one count name.
		/// </summary>
		public const string HmiPumpCurveHeadFlowCurve = "HeadFlowCurve";
		public const string HmiPumpCurveHeadFlowCurveCount = "HeadFlowCurveCount";

		// Pump VSD Curve
		public const string HmiPumpCurveVSDDepthFlowCurve_VsdDepth = "VSDDepthFlowCurve_VsdDepth";
		/// <summary>
		/// The VSD values start with "VSDDepthFlowCurve", which differs from "DepthFlowCurve". The
		/// VSD curve and the plain depth-flow curve therefore share no field names.
		/// </summary>
		public const string HmiPumpCurveVSDDepthFlowCurve_VsdFlow = "VSDDepthFlowCurve_VsdFlow";

		public const string HmiPumpCurveVSDDepthFlowCurve = "VSDDepthFlowCurve";
		public const string HmiPumpCurveVSDDepthFlowCurveCount = "VSDDepthFlowCurveCount";

		

		// Dimensionless Rainfall Curve Field Names
		public const string HmiDimensionlessRainfallCurve = "DimensionlessRainfallCurve";
		/// <summary>
		/// The depths list and its count follow the scheme, but the depth column is the bare
		/// "DimensionlessDepth" rather than "DimensionlessDepthsList_DimensionlessDepth".
		/// </summary>
		public const string HmiDimensionlessRainfallCurveDimensionlessDepthsList = "DimensionlessDepthsList";
		public const string HmiDimensionlessRainfallCurveDimensionlessDepthsListCount = "DimensionlessDepthsListCount";
		public const string HmiDimensionlessRainfallCurveDimensionlessDepth = "DimensionlessDepth";
		/// <summary>
		/// The time fields form two triples, start/increment/stop in time and in dimensionless
		/// time, all stored without a curve prefix. The dimensionless increment value is
		/// "DimIncrement", while its siblings put "Dim" inside, as in "StartDimTime" and
		/// "StopDimTime".
		/// </summary>
		public const string HmiDimensionlessRainfallCurveTimeDataType = "TimeDataType";
		public const string HmiDimensionlessRainfallCurveStartTime = "StartTime";
		public const string HmiDimensionlessRainfallCurveIncrementTime = "IncrementTime";
		public const string HmiDimensionlessRainfallCurveStopTime = "StopTime";
		public const string HmiDimensionlessRainfallCurveStartDimTime = "StartDimTime";
		public const string HmiDimensionlessRainfallCurveIncrementDimTime = "DimIncrement";
		public const string HmiDimensionlessRainfallCurveStopDimTime = "StopDimTime";

		// Storm Event Library Field Names
		public const string HmiStormEventLibrary = "StormEventLibrary";
		/// <summary>
		/// Fields of a single storm event carry the "StormEvent_" prefix: return event, start time,
		/// end time and increment.
		/// </summary>
		public const string HmiStormEvent = "StormEvent";
		public const string HmiStormEventReturnEvent = "StormEvent_ReturnEvent";
		public const string HmiStormEventStartTime = "StormEvent_StartTime";
		public const string HmiStormEventEndTime = "StormEvent_EndTime";
		public const string HmiStormEventIncrement = "StormEvent_Increment";

		public const string HmiStormEventDataType = "StormEventDataType";
		/// <summary>
		/// The constant names end in "List", but the values do not. The list is
		/// "StormEventIntensities", the count "StormEventIntensitiesCount", and the column
		/// "StormEventIntensities_StormEventIntensity".
		/// </summary>
		public const string HmiStormEventIntensitiesList = "StormEventIntensities";
		public const string HmiStormEventIntensitiesListCount = "StormEventIntensitiesCount";
		public const string HmiStormEventIntensity = "StormEventIntensities_StormEventIntensity";

		public const string HmiStormEventDepthType = "StormEventDepthType";
		/// <summary>
		/// The depth list repeats the intensity layout with "StormEventDepths" as the list value
		/// and "StormEventDepth" as the column.
		/// </summary>
		public const string HmiStormEventDepthList = "StormEventDepths";
		public const string HmiStormEventDepthListCount = "StormEventDepthsCount";
		public const string HmiStormEventDepth = "StormEventDepths_StormEventDepth";

		/// <summary>
		/// The IDF curve is a two-column list pairing time and intensity. Its count follows the
		/// scheme: "IDFCurveCount".
		/// </summary>
		public const string HmiStormEventIDFCurve = "IDFCurve";
		public const string HmiStormEventIDFCurveCount = "IDFCurveCount";
		public const string HmiStormEventIDFCurveTime = "IDFCurve_IDFTime";
		public const string HmiStormEventIDFCurveIntensity = "IDFCurve_IDFIntensity";

		// IDF Curve Data
		public const string HmiIdfDataInputMethod = "IdfDataInputMethod";
		/// <summary>
		/// The duration and intensity unit fields share the "IdfDataInputMethod_" prefix with the
		/// input method field itself, so the three values start with the same string.
		/// </summary>
		public const string HmiIdfDataInputMethod_DurationUnit = "IdfDataInputMethod_DurationUnit";
		public const string HmiIdfDataInputMethod_IntensityUnit = "IdfDataInputMethod_IntensityUnit";

		/// <summary>
		/// The equation form has three fields, coefficients A and B and exponent N. The polynomial
		/// log form below has four coefficients, A through D.
		/// </summary>
		public const string HmiIdfCurveEquationType_CoeffA = "IdfCurveEquationType_CoeffA";
		public const string HmiIdfCurveEquationType_CoeffB = "IdfCurveEquationType_CoeffB";
		public const string HmiIdfCurveEquationType_ExponN = "IdfCurveEquationType_ExponN";

		public const string HmiIdfPolynomialLogType_CoeffA = "IdfPolynomialLogType_CoeffA";
		public const string HmiIdfPolynomialLogType_CoeffB = "IdfPolynomialLogType_CoeffB";
		public const string HmiIdfPolynomialLogType_CoeffC = "IdfPolynomialLogType_CoeffC";
		public const string HmiIdfPolynomialLogType_CoeffD = "IdfPolynomialLogType_CoeffD";

		// Cyclic EPS Family
		public const string HmiExtremeFlowFactor_FlowUnitID = "ExtremeFlowFactor_FlowUnitID";
		/// <summary>
		/// The three extreme flow factor fields (flow unit, population unit and cut-off value)
		/// share the "ExtremeFlowFactor_" prefix.
		/// </summary>
		public const string HmiExtremeFlowFactor_PopUnitID = "ExtremeFlowFactor_PopUnitID";
		public const string HmiExtremeFlowFactor_CutOffValue = "ExtremeFlowFactor_CutOffValue";
		
		/// <summary>
		/// These three columns form one table row: base load, contributing population and extreme
		/// flow factor. The table and count names follow a few lines below.
		/// </summary>
		public const string HmiEffTableCurve_BaseLoad = "EffTableCurve_BaseLoad";
		public const string HmiEffTableCurve_ContributingPopulation = "EffTableCurve_ContributingPopulation";
		public const string HmiEffTableCurve_ExtremeFlowFactor = "EffTableCurve_ExtremeFlowFactor";
		

		public const string HmiEffTableCurve = "EffTableCurve";
		public const string HmiEffTableCurveCount = "EffTableCurveCount";

		/// <summary>
		/// The equation form stores seven coefficients, C1 to C3, E1 and E2, and M1 and M2, under
		/// the "EffEquationType_" prefix. The data type field after them has no prefix.
		/// </summary>
		public const string HmiEffEquationType_EffC1 = "EffEquationType_EffC1";
		public const string HmiEffEquationType_EffC2 = "EffEquationType_EffC2";
		public const string HmiEffEquationType_EffC3 = "EffEquationType_EffC3";
		public const string HmiEffEquationType_EffE1 = "EffEquationType_EffE1";
		public const string HmiEffEquationType_EffE2 = "EffEquationType_EffE2";
		public const string HmiEffEquationType_EffM1 = "EffEquationType_EffM1";
		public const string HmiEffEquationType_EffM2 = "EffEquationType_EffM2";
		public const string HmiEffDataType = "EffDataType";

		/// <summary>
		/// "SourceDataType" is stored with no group prefix.
		/// </summary>
		public const string HmiSourceDataType = "SourceDataType";

		/// <summary>
		/// The unit load value uses the "UnitSanitaryLoad_" prefix, which differs from the
		/// "UnitDemandLoad_" prefix used in the demand section.
		/// </summary>
		public const string HmiUnitSanitaryLoad_UnitLoad = "UnitSanitaryLoad_UnitLoad";

		/// <summary>
		/// Each sanitary load basis has its own prefix: area based has two fields, count based
		/// three, discharge based three and population based one. "UnitSanitaryLoadType" sits
		/// beside them without a prefix.
		/// </summary>
		public const string HmiAreaBasedType_AreaPopulationEquivalent = "AreaBasedType_AreaPopulationEquivalent";
		public const string HmiAreaBasedType_AreaReportPopEquivalent = "AreaBasedType_AreaReportPopEquivalent";

		public const string HmiCountBasedType_CountLoadUnit = "CountBasedType_CountLoadUnit";
		/// <summary>
		/// Count-based values start with "CountBasedType_". The demand section's count unit field
		/// starts with "CountUnitType_" instead, so the two groups do not share names.
		/// </summary>
		public const string HmiCountBasedType_CountPopEquivalent = "CountBasedType_CountPopEquivalent";
		public const string HmiCountBasedType_CountReportAdjustedEquivalent = "CountBasedType_CountReportAdjustedEquivalent";

		public const string HmiDischargeBasedType_DischargeUnitLoadUnit = "DischargeBasedType_DischargeUnitLoadUnit";
		public const string HmiDischargeBasedType_DischargePopEquivalent = "DischargeBasedType_DischargePopEquivalent";
		public const string HmiDischargeBasedType_DischargeReportAdjustedPopulation = "DischargeBasedType_DischargeReportAdjustedPopulation";

		public const string HmiPopulationBasedType_PopSanitaryUnitLoadUnit = "PopulationBasedType_PopSanitaryUnitLoadUnit";

		public const string HmiUnitSanitaryLoadType = "UnitSanitaryLoadType";

		// Field Names for Minor Loss
		public const string HmiMinorLossCoefficient = "HmiMinorLossCoefficient";
		/// <summary>
		/// Both minor loss values keep the "Hmi" prefix, so each equals its constant's own name.
		/// </summary>
		public const string HmiMinorLossType = "HmiMinorLossType";

		// DUH Curve Field Names
		public const string HmiDUHDimensionlessUnitHydrographCurve_TOverTp = "DimensionlessUnitHydrographCurve_TOverTp";
		/// <summary>
		/// The dimensionless unit hydrograph list follows the collection scheme. It has two columns
		/// under the "DimensionlessUnitHydrographCurve_" prefix and a count formed by appending
		/// "Count".
		/// </summary>
		public const string HmiDUHDimensionlessUnitHydrographCurve_QOverQp = "DimensionlessUnitHydrographCurve_QOverQp";
		public const string HmiDUHDimensionlessUnitHydrographCurve = "DimensionlessUnitHydrographCurve";
		public const string HmiDUHDimensionlessUnitHydrographCurveCount = "DimensionlessUnitHydrographCurveCount";

		/// <summary>
		/// The liquid property values are bare words with no group prefix, such as "Temperature"
		/// and "SpecificGravity".
		/// </summary>
		public const string HmiLiquidKinematicViscosity = "KinematicViscosity";
		public const string HmiLiquidSpecificGravity = "SpecificGravity";
		public const string HmiLiquidTemperature = "Temperature";
		public const string HmiLiquidVaporPressure = "VaporPressure";
		public const string HmiLiquidBulkModulusOfElasticity = "BulkModulusOfElasticity";

		/// <summary>
		/// Most constituent values use the "IdahoConstituent_" prefix. The wall reaction order is
		/// the bare "WallReactionOrder", and the two wall reaction rates use "FirstOrderType_" and
		/// "ZeroOrderType_".
		/// </summary>
		public const string HmiConstituentDiffusivity = "IdahoConstituent_Diffusivity";
		/// <summary>
		/// The constant names drop the value's leading word in several places:
		/// "HasUnlimitedConcentration" here, and later "IsRoughnessCorrelated" and
		/// "RoughnessCorrelationFactor".
		/// </summary>
		public const string HmiConstituentUnlimitedConcentration = "IdahoConstituent_HasUnlimitedConcentration";
		public const string HmiConstituentConcentrationLimit = "IdahoConstituent_ConcentrationLimit";
		public const string HmiConstituentBulkReactionOrder = "IdahoConstituent_BulkReactionOrder";
		public const string HmiConstituentBulkReactionRate = "IdahoConstituent_BulkReactionRate";
		public const string HmiConstituentWallReactionOrder = "WallReactionOrder";
		public const string HmiConstituentRoughnessCorrelated = "IdahoConstituent_IsRoughnessCorrelated";
		public const string HmiConstituentCorrelationFactor = "IdahoConstituent_RoughnessCorrelationFactor";
		public const string HmiConstituentFirstOrderWallReactionRate = "FirstOrderType_FirstOrderWallReactionRate";
		public const string HmiConstituentZeroOrderWallReactionRate = "ZeroOrderType_ZeroOrderWallReactionRate";

		/// <summary>
		/// Eight pump definition fields share the "IdahoPumpDefinition_" prefix, from motor
		/// efficiency through the user-defined best efficiency maximum flow.
		/// </summary>
		public const string HmiPumpDefinitionLibraryMotorEfficiency = "IdahoPumpDefinition_MotorEfficiency";
		public const string HmiPumpDefinitionLibraryIsVariableSpeedDrive = "IdahoPumpDefinition_IsVariableSpeedDrive";
		public const string HmiPumpDefinitionLibraryPumpAndMotorInertia = "IdahoPumpDefinition_PumpAndMotorInertia";
		public const string HmiPumpDefinitionLibraryFullSpeed = "IdahoPumpDefinition_FullSpeed";
		public const string HmiPumpDefinitionLibraryReverseSpinAllowed = "IdahoPumpDefinition_ReverseSpinAllowed";
		public const string HmiPumpDefinitionLibrarySpecificSpeed = "IdahoPumpDefinition_SpecificSpeed";
		/// <summary>
		/// These two fields form a pair: a "HasUserDefined..." value followed by the matching
		/// "UserDefined..." value, which differ only by the leading "Has".
		/// </summary>
		public const string HmiPumpDefinitionLibraryHasUserDefinedBestEfficiencyMaxFlow = "IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow";
		public const string HmiPumpDefinitionLibraryUserDefinedBestEfficiencyMaxFlow = "IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow";

		/// <summary>
		/// The constant power and custom extended fields each take their own type prefix, not the
		/// "IdahoPumpDefinition_" prefix above.
		/// </summary>
		public const string HmiPumpDefinitionLibraryConstantPowerType_PumpPower = "ConstantPowerType_PumpPower";
		public const string HmiPumpDefinitionLibraryCustomExtendedType_MaxExtendedDischarge = "CustomExtendedType_MaxExtendedDischarge";

		/// <summary>
		/// The pump curve list pairs discharge and head columns and has the count "PumpCurveCount".
		/// </summary>
		public const string HmiPumpDefinitionLibraryPumpCurve_Discharge = "PumpCurve_Discharge";
		public const string HmiPumpDefinitionLibraryPumpCurve_Head = "PumpCurve_Head";
		public const string HmiPumpDefinitionLibraryPumpCurve = "PumpCurve";
		public const string HmiPumpDefinitionLibraryPumpCurveCount = "PumpCurveCount";

		/// <summary>
		/// The definition type and the design, shutoff and maximum operating points are stored as
		/// bare names with no prefix.
		/// </summary>
		public const string HmiPumpDefinitionLibraryPumpDefinitionType = "PumpDefinitionType";
		public const string HmiPumpDefinitionLibraryDesignDischarge = "DesignDischarge";
		public const string HmiPumpDefinitionLibraryDesignHead = "DesignHead";
		public const string HmiPumpDefinitionLibraryShutoffHead = "ShutoffHead";
		public const string HmiPumpDefinitionLibraryMaxOperatingDischarge = "MaxOperatingDischarge";
		public const string HmiPumpDefinitionLibraryMaxOperatingHead = "MaxOperatingHead";

		/// <summary>
		/// The efficiency fields cover several forms: a constant efficiency, a best efficiency
		/// point with flow and efficiency, and two curves (discharge-efficiency and
		/// speed-efficiency). Each curve has its own list, count and two columns, and
		/// "PumpEfficiencyType" has no prefix.
		/// </summary>
		public const string HmiPumpDefinitionLibraryConstantEfficiencyType_PumpEfficiency = "ConstantEfficiencyType_PumpEfficiency";
		public const string HmiPumpDefinitionLibraryBestEfficiencyPointType_BEPFlow = "BestEfficiencyPointType_BEPFlow";
		public const string HmiPumpDefinitionLibraryBestEfficiencyPointType_BEPEfficiency = "BestEfficiencyPointType_BEPEfficiency";
		public const string HmiPumpDefinitionLibraryDischargeEfficiencyCurve_Discharge = "DischargeEfficiencyCurve_Discharge";
		public const string HmiPumpDefinitionLibraryDischargeEfficiencyCurve_Efficiency = "DischargeEfficiencyCurve_Efficiency";
		public const string HmiPumpDefinitionLibraryDischargeEfficiencyCurve = "DischargeEfficiencyCurve";
		public const string HmiPumpDefinitionLibraryDischargeEfficiencyCurveCount = "DischargeEfficiencyCurveCount";
		public const string HmiPumpDefinitionLibraryPumpEfficiencyType = "PumpEfficiencyType";
		/// <summary>
		/// The speed-efficiency curve follows the same four-name layout as the discharge-efficiency
		/// curve, with "Speed" as its first column.
		/// </summary>
		public const string HmiPumpDefinitionLibrarySpeedEfficiencyCurve_Speed = "SpeedEfficiencyCurve_Speed";
		public const string HmiPumpDefinitionLibrarySpeedEfficiencyCurve_Efficiency = "SpeedEfficiencyCurve_Efficiency";
		public const string HmiPumpDefinitionLibrarySpeedEfficiencyCurve = "SpeedEfficiencyCurve";
		public const string HmiPumpDefinitionLibrarySpeedEfficiencyCurveCount = "SpeedEfficiencyCurveCount";

		/// <summary>
		/// The NPSH curve declares its list and count first, then its flow and required-NPSH
		/// columns.
		/// </summary>
		public const string HmiNPSHCurve = "NPSHCurve";
		public const string HmiNPSHCurveCount = "NPSHCurveCount";
		public const string HmiNPSHCurve_Flow = "NPSHCurve_Flow";
		public const string HmiNPSHCurve_NPSHr = "NPSHCurve_NPSHr";

		/// <summary>
		/// These constant names carry no "Hmi" prefix. Their values start with
		/// "PumpFlowDepthCurve", not "DepthFlowCurve", so this curve and the depth-flow curve above
		/// use separate fields.
		/// </summary>
		public const string PumpFlowDepthCurve = "PumpFlowDepthCurve";
		public const string PumpFlowDepthCurveCount = "PumpFlowDepthCurveCount";
		public const string PumpFlowDepthCurve_Flow = "PumpFlowDepthCurve_Flow";
		public const string PumpFlowDepthCurve_Depth = "PumpFlowDepthCurve_Depth";

		/// <summary>
		/// Likewise, "PumpFlowVolumeCurve" values are distinct from the "VolumeFlowCurve" values
		/// above, and here the column order is flow first, then volume.
		/// </summary>
		public const string PumpFlowVolumeCurve = "PumpFlowVolumeCurve";
		public const string PumpFlowVolumeCurveCount = "PumpFlowVolumeCurveCount";
		public const string PumpFlowVolumeCurve_Flow = "PumpFlowVolumeCurve_Flow";
		public const string PumpFlowVolumeCurve_Volume = "PumpFlowVolumeCurve_Volume";

		// MSX Setup Library
		public const string HmiMSXSetupLibrary_Content = "MSXSetup_Content";

		/// <summary>
		/// The constant names spell "Dependant", but the values spell "Dependent". Code that refers
		/// to the field through the constant gets the value's spelling.
		/// </summary>
		public const string HmiPressureDependantDemandFunctionHasPressureThreshold = "PressureDependentDemandFunction_HasThresholdPressure";
		public const string HmiPressureDependantDemandFunctionPressureThreshold = "PressureDependentDemandFunction_PressureThreshold";
		/// <summary>
		/// The function type value is the bare "PddFunctionType" and shares no prefix with the
		/// threshold fields above it.
		/// </summary>
		public const string HmiPressureDependantDemandFunctionPDDFunctionType = "PddFunctionType";

		public const string HmiPressureDependantDemandFunctionPowerFunctionExponent = "PowerFunctionType_PowerFunctionExponent";
		/// <summary>
		/// The constant names say "PressureDemandPercentCurve", but the values use
		/// "PressureFlowCurve". The list is "PressureFlowCurve", its count
		/// "PressureFlowCurveCount", and its columns "PressureFlowCurve_PressurePercent" and
		/// "PressureFlowCurve_DemandPercent".
		/// </summary>
		public const string HmiPressureDependantDemandFunctionPressureDemandPercentCurve = "PressureFlowCurve";
		public const string HmiPressureDependantDemandFunctionPressureDemandPercentCurvePressurePercent = "PressureFlowCurve_PressurePercent";
		public const string HmiPressureDependantDemandFunctionPressureDemandPercentCurveDemandPercent = "PressureFlowCurve_DemandPercent";
		public const string HmiPressureDependantDemandFunctionPressureDemandPercentCurveCount = "PressureFlowCurveCount";

		// Water/Wastewater Demand Library Field Names
		public const string HmiUnitDemandLoad_UnitLoad = "UnitDemandLoad_UnitLoad";

		/// <summary>
		/// The population unit uses the same "PopulationBasedType_" prefix as the sanitary
		/// population field, but the suffix differs: "PopulationUnit" here versus
		/// "PopSanitaryUnitLoadUnit".
		/// </summary>
		public const string HmiPopulationBasedType_PopulationUnit = "PopulationBasedType_PopulationUnit";

		/// <summary>
		/// The demand count unit uses the "CountUnitType_" prefix.
		/// </summary>
		public const string HmiCountUnitType_CountLoadUnit = "CountUnitType_CountLoadUnit";

		/// <summary>
		/// "UnitDemandLoadType" is the demand-side counterpart of "UnitSanitaryLoadType", and both
		/// have no prefix.
		/// </summary>
		public const string HmiUnitDemandLoadType = "UnitDemandLoadType";

		// Population Based Type
		public const string UnitDemandLoad_PopulationEquivalent = "PopulationEquivalent";
		/// <summary>
		/// Both population equivalent values are bare words. The constant names' "UnitDemandLoad_"
		/// prefix does not appear in the values.
		/// </summary>
		public const string UnitDemandLoad_ReportPopEquivalent = "ReportPopEquivalent";

		// Area Based Type Field Names
		public const string HmiAreaBasedType_AreaUnit = "AreaBasedType_AreaUnit";

		// GPV Headloss Curve
		public const string HmiGpvHeadlossFlowCurve_GpvFlow = "GpvHeadlossFlowCurve_GpvFlow";
		/// <summary>
		/// The GPV headloss list follows the collection scheme, with flow and headloss columns and
		/// a "Count" companion.
		/// </summary>
		public const string HmiGpvHeadlossFlowCurve_GpvHeadloss = "GpvHeadlossFlowCurve_GpvHeadloss";
		public const string HmiGpvHeadlossFlowCurve = "GpvHeadlossFlowCurve";
		public const string HmiGpvHeadlossFlowCurveCount = "GpvHeadlossFlowCurveCount";

		// Pattern Field Names
		public const string HmiPattern_PatternStartTime = "IdahoPattern_PatternStartTime";
		/// <summary>
		/// Pattern values use the "IdahoPattern_" prefix: a start time, a starting multiplier,
		/// seven weekday multipliers and twelve monthly multipliers.
		/// </summary>
		public const string HmiPattern_PatternStartingMultiplier = "IdahoPattern_PatternStartingMultiplier";
		public const string HmiPattern_MondayMultiplier = "IdahoPattern_MondayMultiplier";
		public const string HmiPattern_TuesdayMultiplier = "IdahoPattern_TuesdayMultiplier";
		public const string HmiPattern_WednesdayMultiplier = "IdahoPattern_WednesdayMultiplier";
		public const string HmiPattern_ThursdayMultiplier = "IdahoPattern_ThursdayMultiplier";
		public const string HmiPattern_FridayMultiplier = "IdahoPattern_FridayMultiplier";
		public const string HmiPattern_SaturdayMultiplier = "IdahoPattern_SaturdayMultiplier";
		public const string HmiPattern_SundayMultiplier = "IdahoPattern_SundayMultiplier";
		public const string HmiPattern_JanuaryMultiplier = "IdahoPattern_JanuaryMultiplier";
		public const string HmiPattern_FeburaryMultiplier = "IdahoPattern_FeburaryMultiplier";
		public const string HmiPattern_MarchMultiplier = "IdahoPattern_MarchMultiplier";
		public const string HmiPattern_AprilMultiplier = "IdahoPattern_AprilMultiplier";
		public const string HmiPattern_MayMultiplier = "IdahoPattern_MayMultiplier";
		public const string HmiPattern_JuneMultiplier = "IdahoPattern_JuneMultiplier";
		public const string HmiPattern_JulyMultiplier = "IdahoPattern_JulyMultiplier";
		public const string HmiPattern_AugustMultiplier = "IdahoPattern_AugustMultiplier";
		public const string HmiPattern_SeptemberMultiplier = "IdahoPattern_SeptemberMultiplier";
		public const string HmiPattern_OctoberMultiplier = "IdahoPattern_OctoberMultiplier";
		public const string HmiPattern_NovemberMultiplier = "IdahoPattern_NovemberMultiplier";
		public const string HmiPattern_DecemberMultiplier = "IdahoPattern_DecemberMultiplier";
		/// <summary>
		/// The pattern curve list pairs a multiplier with a time-from-start column. Its count is
		/// "PatternCurveCount".
		/// </summary>
		public const string HmiPattern_PatternCurve = "PatternCurve";
		public const string HmiPattern_PatternCurveCount = "PatternCurveCount";
		public const string HmiPattern_PatternCurve_Multiplier = "PatternCurve_Multiplier";
		public const string HmiPattern_PatternCurve_TimeFromStart = "PatternCurve_TimeFromStart";
	
		/// <summary>
		/// The transient valve, pump and turbine curves share one layout: a list, a count, a
		/// time-from-start column and one value column. The value column is relative closure,
		/// relative speed multiplier and gate opening percent respectively.
		/// </summary>
		public const string HmiPattern_TransientValveCurve = "TransientValveCurve";
		public const string HmiPattern_TransientValveCurveCount = "TransientValveCurveCount";
		public const string HmiPattern_TransientValveCurve_TimeFromStart = "TransientValveCurve_TimeFromStart";
		public const string HmiPattern_TransientValveCurve_RelativeClosure = "TransientValveCurve_RelativeClosure";

		/// <summary>
		/// The pump variant's value column is "TransientPumpCurve_RelativeSpeedMultiplier". Its
		/// other three names follow the valve curve's pattern.
		/// </summary>
		public const string HmiPattern_TransientPumpCurve = "TransientPumpCurve";
		public const string HmiPattern_TransientPumpCurveCount = "TransientPumpCurveCount";
		public const string HmiPattern_TransientPumpCurve_TimeFromStart = "TransientPumpCurve_TimeFromStart";
		public const string HmiPattern_TransientPumpCurve_RelativeSpeedMultiplier = "TransientPumpCurve_RelativeSpeedMultiplier";


		/// <summary>
		/// The turbine variant stores its value column as
		/// "TransientTurbineCurve_GateOpeningPercent".
		/// </summary>
		public const string HmiPattern_TransientTurbineCurve = "TransientTurbineCurve";
		public const string HmiPattern_TransientTurbineCurveCount = "TransientTurbineCurveCount";
		public const string HmiPattern_TransientTurbineCurve_TimeFromStart = "TransientTurbineCurve_TimeFromStart";
		public const string HmiPattern_TransientTurbineCurve_GateOpeningPercent = "TransientTurbineCurve_GateOpeningPercent";

		/// <summary>
		/// Category and format values are bare words with no "IdahoPattern_" prefix.
		/// </summary>
		public const string HmiPattern_PatternCategory = "PatternCategory";
		public const string HmiPattern_PatternFormat = "PatternFormat";

		#region StormCAD and SedimentCAD Headwall Field Names

		/// <summary>
		/// In this region the constant names equal their values, and this holds for the inlet
		/// length and width fields.
		/// </summary>
		public const string Inlet_StructureLength = "Inlet_StructureLength";
		public const string Inlet_StructureWidth = "Inlet_StructureWidth";

		#endregion

		#region Ctocs Library

		/// <summary>
		/// The design length collection has a count and a single column,
		/// "DesignLengthCollection_DesignLength".
		/// </summary>
		public const string DesignLengthCollection = "DesignLengthCollection";
		public const string DesignLengthCollectionCount = "DesignLengthCollectionCount";
		public const string DesignLengthCollection_DesignLength = "DesignLengthCollection_DesignLength";

		/// <summary>
		/// Inlet type fields use the "InletType_" prefix for grate, curb opening, depression and
		/// throat dimensions. The bare "InletType" heads the group.
		/// </summary>
		public const string InletType = "InletType";
		public const string InletType_GrateWidth = "InletType_GrateWidth";
		public const string InletType_DefaultGrateLength = "InletType_DefaultGrateLength";
		public const string InletType_CurbOpeningHeight = "InletType_CurbOpeningHeight";
		public const string InletType_DefaultCurbOpeningLength = "InletType_DefaultCurbOpeningLength";
		public const string InletType_LocalDepression = "InletType_LocalDepression";
		public const string InletType_DepressionWidth = "InletType_DepressionWidth";
		public const string InletType_ThroatAngle = "InletType_ThroatAngle";

		/// <summary>
		/// Slot inlets store a width and a default length under "SlotType_".
		/// </summary>
		public const string SlotType_SlotWidth = "SlotType_SlotWidth";
		public const string SlotType_DefaultSlotLength = "SlotType_DefaultSlotLength";

		public const string GrateType = "GrateType";

		public const string CurbInletThroatType = "CurbInletThroatType";

		/// <summary>
		/// The inflow capture curve pairs flow to the inlet with captured flow, under the usual
		/// list and count names.
		/// </summary>
		public const string InletInflowCaptureCurve = "InletInflowCaptureCurve";
		public const string InletInflowCaptureCurveCount = "InletInflowCaptureCurveCount";
		public const string InletInflowCaptureCurve_FlowToInlet = "InletInflowCaptureCurve_FlowToInlet";
		public const string InletInflowCaptureCurve_FlowCaptured = "InletInflowCaptureCurve_FlowCaptured";

		/// <summary>
		/// The depth captured flow curve pairs a depth column with a captured flow column.
		/// </summary>
		public const string DepthCapturedFlowCurve = "DepthCapturedFlowCurve";
		public const string DepthCapturedFlowCurveCount = "DepthCapturedFlowCurveCount";
		public const string DepthCapturedFlowCurve_Depth = "DepthCapturedFlowCurve_Depth";
		public const string DepthCapturedFlowCurve_CapturedFlow = "DepthCapturedFlowCurve_CapturedFlow";

		/// <summary>
		/// The generic flow headloss curve follows the same four-name layout, with flow and
		/// headloss columns.
		/// </summary>
		public const string GenericFlowHeadlossCurve = "GenericFlowHeadlossCurve";
		public const string GenericFlowHeadlossCurveCount = "GenericFlowHeadlossCurveCount";
		public const string GenericFlowHeadlossCurve_Flow = "GenericFlowHeadlossCurve_Flow";
		public const string GenericFlowHeadlossCurve_Headloss = "GenericFlowHeadlossCurve_Headloss";

		/// <summary>
		/// The weir tables declare their count name last, after the columns. This order has no
		/// effect on the values.
		/// </summary>
		public const string WeirDepthCoefficientTable = "WeirDepthCoefficientTable";
		public const string WeirDepthCoefficientTable_WeirDepth = "WeirDepthCoefficientTable_WeirDepth";
		public const string WeirDepthCoefficientTable_WeirCoefficient = "WeirDepthCoefficientTable_WeirCoefficient";
		public const string WeirDepthCoefficientTableCount = "WeirDepthCoefficientTableCount";

		/// <summary>
		/// The submergence table pairs a headwater/tailwater ratio column with a flow multiplier
		/// column.
		/// </summary>
		public const string WeirSubmergenceTable = "WeirSubmergenceTable";
		public const string WeirSubmergenceTable_HwTwRatio = "WeirSubmergenceTable_HwTwRatio";
		public const string WeirSubmergenceTable_QMultiplier = "WeirSubmergenceTable_QMultiplier";
		public const string WeirSubmergenceTableCount = "WeirSubmergenceTableCount";

		/// <summary>
		/// The collection has a "Ttc" column and five numbered "Qqp" columns, Qqp1 to Qqp5.
		/// </summary>
		public const string QqpTemplateCollection = "QqpTemplateCollection";
		public const string QqpTemplateCollectionCount = "QqpTemplateCollectionCount";
		public const string QqpTemplateCollection_Ttc = "QqpTemplateCollection_Ttc";
		public const string QqpTemplateCollection_Qqp1 = "QqpTemplateCollection_Qqp1";
		public const string QqpTemplateCollection_Qqp2 = "QqpTemplateCollection_Qqp2";
		public const string QqpTemplateCollection_Qqp3 = "QqpTemplateCollection_Qqp3";
		public const string QqpTemplateCollection_Qqp4 = "QqpTemplateCollection_Qqp4";
		public const string QqpTemplateCollection_Qqp5 = "QqpTemplateCollection_Qqp5";

		/// <summary>
		/// The five numbered "Tc" template fields match the count of the Qqp columns above, one per
		/// number from 1 to 5.
		/// </summary>
		public const string QqpTemplate_Tc1 = "QqpTemplate_Tc1";
		public const string QqpTemplate_Tc2 = "QqpTemplate_Tc2";
		public const string QqpTemplate_Tc3 = "QqpTemplate_Tc3";
		public const string QqpTemplate_Tc4 = "QqpTemplate_Tc4";
		public const string QqpTemplate_Tc5 = "QqpTemplate_Tc5";
		#endregion

		#region Storm Event Library

		/// <summary>
		/// Each storm events collection row carries an ID, a return event and two Guid fields. The
		/// group name and count follow the collection scheme.
		/// </summary>
		public const string StormEventGroup = "StormEventGroup";
		public const string StormEventsCollection = "StormEventsCollection";
		public const string StormEventsCollectionCount = "StormEventsCollectionCount";
		public const string StormEventsCollection_StormEventID = "StormEventsCollection_StormEventID";
		public const string StormEventsCollection_ReturnEvent = "StormEventsCollection_ReturnEvent";
		/// <summary>
		/// The engineering library and reference Guid pair lets a row name both a library and an
		/// entry within it by identifier.
		/// </summary>
		public const string StormEventsCollection_EngineeringLibraryGuid = "StormEventsCollection_EngineeringLibraryGuid";
		public const string StormEventsCollection_EngineeringReferenceGuid = "StormEventsCollection_EngineeringReferenceGuid";


		/// <summary>
		/// "StormEventGroupType" is a bare name, separate from the collection fields.
		/// </summary>
		public const string StormEventGroupType = "StormEventGroupType";

		/// <summary>
		/// Six depth fields cover two return periods (two and one hundred years) at three durations
		/// each (five, fifteen and sixty minutes).
		/// </summary>
		public const string Hydro35Type_TwoYearFiveMinuteDepth = "Hydro35Type_TwoYearFiveMinuteDepth";
		public const string Hydro35Type_TwoYearFifteenMinuteDepth = "Hydro35Type_TwoYearFifteenMinuteDepth";
		public const string Hydro35Type_TwoYearSixtyMinuteDepth = "Hydro35Type_TwoYearSixtyMinuteDepth";
		public const string Hydro35Type_OneHundredYearFiveMinuteDepth = "Hydro35Type_OneHundredYearFiveMinuteDepth";
		public const string Hydro35Type_OneHundredYearFifteenMinuteDepth = "Hydro35Type_OneHundredYearFifteenMinuteDepth";
		public const string Hydro35Type_OneHundredYearSixtyMinuteDepth = "Hydro35Type_OneHundredYearSixtyMinuteDepth";

		/// <summary>
		/// The table equation form holds coefficients A and B and exponents M and N, plus duration
		/// and intensity units. It mirrors the IDF unit fields under a different prefix.
		/// </summary>
		public const string TableEquationType_CoeffA = "TableEquationType_CoeffA";
		public const string TableEquationType_CoeffB = "TableEquationType_CoeffB";
		public const string TableEquationType_ExponM = "TableEquationType_ExponM";
		public const string TableEquationType_ExponN = "TableEquationType_ExponN";
		public const string TableEquationType_DurationUnit = "TableEquationType_DurationUnit";
		public const string TableEquationType_IntensityUnit = "TableEquationType_IntensityUnit";
		/// <summary>
		/// The rain data file field and its type differ by the "_RainFile" suffix. "RainUnits" has
		/// no prefix.
		/// </summary>
		public const string RainDataFileType_RainFile = "RainDataFileType_RainFile";
		public const string RainDataFileType = "RainDataFileType";
		public const string RainUnits = "RainUnits";

		#endregion

		#region Conduit Structures

		// Conduit Catalog
		public const string CatalogConduit = "CatalogConduit";
		/// <summary>
		/// Catalog conduit fields are prefixed "CatalogConduit_": material, available-for-design
		/// and manufacturer.
		/// </summary>
		public const string CatalogConduit_Material = "CatalogConduit_Material";
		public const string CatalogConduit_AvailableForDesign = "CatalogConduit_AvailableForDesign";
		public const string CatalogConduit_Manufacturer = "CatalogConduit_Manufacturer";

		// Roughness Depth Curve

		public const string RoughnessDepthCurve = "RoughnessDepthCurve";
		/// <summary>
		/// The roughness depth curve has four roughness columns (Manning's N, Kutter's N,
		/// Darcy-Weisbach e, Hazen-Williams C) plus a depth column.
		/// </summary>
		public const string RoughnessDepthCurveCount = "RoughnessDepthCurveCount";
		public const string RoughnessDepthCurve_ManningsN = "RoughnessDepthCurve_ManningsN";
		public const string RoughnessDepthCurve_KuttersN = "RoughnessDepthCurve_KuttersN";
		public const string RoughnessDepthCurve_DarcyWeisbachE = "RoughnessDepthCurve_DarcyWeisbachE";
		public const string RoughnessDepthCurve_HazenWilliamsC = "RoughnessDepthCurve_HazenWilliamsC";
		public const string RoughnessDepthCurve_Depth = "RoughnessDepthCurve_Depth";

		/// <summary>
		/// The roughness flow curve repeats the depth curve's four roughness columns, with flow in
		/// place of depth.
		/// </summary>
		public const string RoughnessFlowCurve = "RoughnessFlowCurve";
		public const string RoughnessFlowCurveCount = "RoughnessFlowCurveCount";
		public const string RoughnessFlowCurve_ManningsN = "RoughnessFlowCurve_ManningsN";
		public const string RoughnessFlowCurve_KuttersN = "RoughnessFlowCurve_KuttersN";
		public const string RoughnessFlowCurve_DarcyWeisbachE = "RoughnessFlowCurve_DarcyWeisbachE";
		public const string RoughnessFlowCurve_HazenWilliamsC = "RoughnessFlowCurve_HazenWilliamsC";
		public const string RoughnessFlowCurve_Flow = "RoughnessFlowCurve_Flow";

		// Catalog Conduit
		public const string CatalogConduitShape = "CatalogConduitShape";

		/// <summary>
		/// Rise, span and diameter values are bare "CatalogConduit" names without an underscore.
		/// </summary>
		public const string CatalogConduitRise = "CatalogConduitRise";
		public const string CatalogConduitSpan = "CatalogConduitSpan";
		public const string CatalogConduitDiameter = "CatalogConduitDiameter";

		/// <summary>
		/// Trapezoidal channels store a bottom width and separate left and right side slopes.
		/// </summary>
		public const string TrapezoidalChannelType_BottomWidth = "TrapezoidalChannelType_BottomWidth";
		public const string TrapezoidalChannelType_RightSideSlope = "TrapezoidalChannelType_RightSideSlope";
		public const string TrapezoidalChannelType_LeftSideSlope = "TrapezoidalChannelType_LeftSideSlope";

		/// <summary>
		/// The pipe arch form stores five fields. The arch storage form further down uses the same
		/// five suffixes under "ArchPipeStorageType_".
		/// </summary>
		public const string PipeArchType_FullArea = "PipeArchType_FullArea";
		public const string PipeArchType_BottomRadius = "PipeArchType_BottomRadius";
		public const string PipeArchType_CornerRadius = "PipeArchType_CornerRadius";
		public const string PipeArchType_TopRadius = "PipeArchType_TopRadius";
		public const string PipeArchType_BottomDistance = "PipeArchType_BottomDistance";

		/// <summary>
		/// Box pipes store a rise and span under "BoxPipeType_", separate from the pipe catalog's
		/// "BoxCxType_" fields.
		/// </summary>
		public const string BoxPipeType_BoxRise = "BoxPipeType_BoxRise";
		public const string BoxPipeType_BoxSpan = "BoxPipeType_BoxSpan";

		/// <summary>
		/// The left and right bank station fields belong to the irregular channel type and sit
		/// outside its collection.
		/// </summary>
		public const string IrregularChannelType_LeftBankStation = "IrregularChannelType_LeftBankStation";
		public const string IrregularChannelType_RightBankStation = "IrregularChannelType_RightBankStation";

		// Irregular Channel Section
		public const string IrregularChannelCollection = "IrregularChannelCollection";
		/// <summary>
		/// Each irregular channel row has a station, an elevation and four roughness columns, the
		/// same four as the roughness curves.
		/// </summary>
		public const string IrregularChannelCollectionCount = "IrregularChannelCollectionCount";
		public const string IrregularChannelCollection_Station = "IrregularChannelCollection_Station";
		public const string IrregularChannelCollection_Elevation = "IrregularChannelCollection_Elevation";
		public const string IrregularChannelCollection_ManningsN = "IrregularChannelCollection_ManningsN";
		public const string IrregularChannelCollection_DarcyWeisbachE = "IrregularChannelCollection_DarcyWeisbachE";
		public const string IrregularChannelCollection_HazenWilliamsC = "IrregularChannelCollection_HazenWilliamsC";
		public const string IrregularChannelCollection_KuttersN = "IrregularChannelCollection_KuttersN";

		// Bank Manning Curve Weighting Type Fields
		public const string OpenChannelWeightingMethod = "OpenChannelWeightingMethod";

		/// <summary>
		/// Each of these single fields belongs to one channel shape and uses that shape's type name
		/// as prefix.
		/// </summary>
		public const string RectRoundChannelType_RectBottomRadius = "RectRoundChannelType_RectBottomRadius";
		public const string RectTriangleChannelType_RectTriangleTriangleHeight = "RectTriangleChannelType_RectTriangleTriangleHeight";
		public const string PowerChannelType_PowerExponenet = "PowerChannelType_PowerExponenet";

		// Elevation Width Curve
		public const string ElevationWidthCurve = "ElevationWidthCurve";
		/// <summary>
		/// The elevation-width curve pairs elevation and width columns under
		/// "ElevationWidthCurve_".
		/// </summary>
		public const string ElevationWidthCurveCount = "ElevationWidthCurveCount";
		public const string ElevationWidthCurve_IrregClosedElevation = "ElevationWidthCurve_IrregClosedElevation";
		public const string ElevationWidthCurve_IrregClosedWidth = "ElevationWidthCurve_IrregClosedWidth";

		/// <summary>
		/// The conduit roughness type field sits beside the constant, bank and curve roughness
		/// fields.
		/// </summary>
		public const string CatalogConduitRoughnessType = "CatalogConduitRoughnessType";

		// Roughness Coefficients
		public const string ConstantRoughnessType_ManningsN = "ConstantRoughnessType_ManningsN";
		/// <summary>
		/// The constant roughness form stores one value for each of the four roughness methods.
		/// </summary>
		public const string ConstantRoughnessType_KuttersN = "ConstantRoughnessType_KuttersN";
		public const string ConstantRoughnessType_DarcyWeisbachE = "ConstantRoughnessType_DarcyWeisbachE";
		public const string ConstantRoughnessType_HazenWilliamsC = "ConstantRoughnessType_HazenWilliamsC";

		/// <summary>
		/// Bank channel roughness has three zones (left, channel, right) times four methods, giving
		/// twelve fields.
		/// </summary>
		public const string BankChannelType_LeftManningsN = "BankChannelType_LeftManningsN";
		public const string BankChannelType_ChannelManningsN = "BankChannelType_ChannelManningsN";
		public const string BankChannelType_RightManningsN = "BankChannelType_RightManningsN";

		public const string BankChannelType_LeftHazenWilliamsC = "BankChannelType_LeftHazenWilliamsC";
		public const string BankChannelType_ChannelHazenWilliamsC = "BankChannelType_ChannelHazenWilliamsC";
		public const string BankChannelType_RightHazenWilliamsC = "BankChannelType_RightHazenWilliamsC";
		
		public const string BankChannelType_LeftDarcyWeisbachE = "BankChannelType_LeftDarcyWeisbachE";
		public const string BankChannelType_ChannelDarcyWeisbachE = "BankChannelType_ChannelDarcyWeisbachE";
		public const string BankChannelType_RightDarcyWeisbachE = "BankChannelType_RightDarcyWeisbachE";
		
		public const string BankChannelType_LeftKuttersN = "BankChannelType_LeftKuttersN";
		public const string BankChannelType_ChannelKuttersN = "BankChannelType_ChannelKuttersN";
		public const string BankChannelType_RightKuttersN = "BankChannelType_RightKuttersN";

		// Valve Characteristics Curve
		public const string ValveCharacteristicCurve = "ValveCharacteristicCurve";
		/// <summary>
		/// The valve characteristic curve declares its columns, relative closure and relative area,
		/// before its count.
		/// </summary>
		public const string ValveCharacteristicCurve_RelativeClosure = "ValveCharacteristicCurve_RelativeClosure";
		public const string ValveCharacteristicCurve_RelativeArea = "ValveCharacteristicCurve_RelativeArea";
		public const string ValveCharacteristicCurveCount = "ValveCharacteristicCurveCount";

		// Storage Chambers
		public const string StorageChamber = "StorageChamber";
		/// <summary>
		/// Storage chamber fields include length, storage multiplier, spacing, manufacturer and
		/// website under "StorageChamber_".
		/// </summary>
		public const string StorageChamber_EffectiveLength = "StorageChamber_EffectiveLength";
		public const string StorageChamber_StorageMultiplier = "StorageChamber_StorageMultiplier";
		public const string StorageChamber_DefaultSpacing = "StorageChamber_DefaultSpacing";
		public const string StorageChamber_Manufacturer = "StorageChamber_Manufacturer";
		public const string StorageChamber_Website = "StorageChamber_Website";
		
		public const string StorageChamberType = "StorageChamberType";
		/// <summary>
		/// Pipe storage stores thickness, rise and span. "StorageChamberType" above has no prefix.
		/// </summary>
		public const string PipeStorage_Thickness = "PipeStorage_Thickness";
		public const string PipeStorage_Rise = "PipeStorage_Rise";
		public const string PipeStorage_Span = "PipeStorage_Span";

		// Level Width Curve
		public const string LevelWidthCurve = "LevelWidthCurve";
		/// <summary>
		/// The level-width curve has three columns: level, width and outer width.
		/// </summary>
		public const string LevelWidthCurveCount = "LevelWidthCurveCount";
		public const string LevelWidthCurve_Level = "LevelWidthCurve_Level";
		public const string LevelWidthCurve_Width = "LevelWidthCurve_Width";
		public const string LevelWidthCurve_OuterWidth = "LevelWidthCurve_OuterWidth";

		/// <summary>
		/// The circular storage form stores only a diameter.
		/// </summary>
		public const string CircularPipeStorageType_Diameter = "CircularPipeStorageType_Diameter";

		/// <summary>
		/// These five arch storage fields use the same suffixes as the pipe arch form above, in a
		/// different order.
		/// </summary>
		public const string ArchPipeStorageType_FullArea = "ArchPipeStorageType_FullArea";
		public const string ArchPipeStorageType_BottomRadius = "ArchPipeStorageType_BottomRadius";
		public const string ArchPipeStorageType_CornerRadius = "ArchPipeStorageType_CornerRadius";
		public const string ArchPipeStorageType_BottomDistance = "ArchPipeStorageType_BottomDistance";
		public const string ArchPipeStorageType_TopRadius = "ArchPipeStorageType_TopRadius";

		// Depth Volume Per Length Curve
		public const string DepthVolumePerLengthCurve = "DepthVolumePerLengthCurve";
		/// <summary>
		/// The depth-volume-per-length curve pairs depth with volume per length.
		/// </summary>
		public const string DepthVolumePerLengthCurveCount = "DepthVolumePerLengthCurveCount";
		public const string DepthVolumePerLengthCurve_Depth = "DepthVolumePerLengthCurve_Depth";
		public const string DepthVolumePerLengthCurve_VolumePerLength = "DepthVolumePerLengthCurve_VolumePerLength";

		/// <summary>
		/// The maximum width field belongs to the volume-per-length storage type.
		/// </summary>
		public const string VolumePerLengthStorageType_MaximumWidth = "VolumePerLengthStorageType_MaximumWidth";


		/// <summary>
		/// A varying section length goes with separate start and end section lengths, all under
		/// "StorageChamber_".
		/// </summary>
		public const string StorageChamber_SectionLengthVaries = "StorageChamber_SectionLengthVaries";
		public const string StorageChamber_StartSectionLength = "StorageChamber_StartSectionLength";
		public const string StorageChamber_EndSectionLength = "StorageChamber_EndSectionLength";


		// Vortex Valve Curve
		public const string VortexValve = "VortexValve";
		/// <summary>
		/// Vortex valve fields store a manufacturer and a website under "VortexValve_".
		/// </summary>
		public const string VortexValve_Manufacturer = "VortexValve_Manufacturer";
		public const string VortexValve_Website = "VortexValve_Website";

		// Head Flow Curve for Air Flow Valve Curve
		public const string HeadFlowCurve = "HeadFlowCurve";
		/// <summary>
		/// The list and count strings here equal the pump head-flow ones, but the columns differ.
		/// These are "HeadFlowCurve_Head" and "HeadFlowCurve_Flow", versus "HeadFlowCurve_PumpHead"
		/// and "HeadFlowCurve_PumpHeadFlow".
		/// </summary>
		public const string HeadFlowCurveCount = "HeadFlowCurveCount";
		public const string HeadFlowCurve_Head = "HeadFlowCurve_Head";
		public const string HeadFlowCurve_Flow = "HeadFlowCurve_Flow";
		/// <summary>
		/// The air flow pressure curve pairs flow and pressure. Its constant names carry "Hmi"
		/// while its values do not.
		/// </summary>
		public const string HmiAirFlowPressureCurve = "AirFlowPressureCurve";
		public const string HmiAirFlowPressureCurve_Flow = "AirFlowPressureCurve_Flow";
		public const string HmiAirFlowPressureCurve_Pressure = "AirFlowPressureCurve_Pressure";
		public const string HmiAirFlowPressureCurveCount = "AirFlowPressureCurveCount";

		#endregion

		#region Gutters

		// Gutter Catalog
		public const string CatalogGutter = "CatalogGutter";
		/// <summary>
		/// Gutter catalog values store a material and one value for each of the four roughness
		/// methods under "CatalogGutter_".
		/// </summary>
		public const string CatalogGutter_Material = "CatalogGutter_Material";
		public const string CatalogGutter_ManningsN = "CatalogGutter_ManningsN";
		public const string CatalogGutter_DarcyWeisbachE = "CatalogGutter_DarcyWeisbachE";
		public const string CatalogGutter_HazenWilliamsC = "CatalogGutter_HazenWilliamsC";
		public const string CatalogGutter_KuttersN = "CatalogGutter_KuttersN";

		// Gutter Shape
		public const string GutterShape = "GutterShape";

		/// <summary>
		/// Side slopes use the generic "GutterShapeType_" prefix. The V-shaped, conventional,
		/// trapezoidal and parabolic forms each use their own type prefix.
		/// </summary>
		public const string GutterShapeType_RightSideSlope = "GutterShapeType_RightSideSlope";
		public const string GutterShapeType_LeftSideSlope = "GutterShapeType_LeftSideSlope";

		public const string VShapedGutterType_CurbCrossSlope = "VShapedGutterType_CurbCrossSlope";

		/// <summary>
		/// The conventional gutter stores four fields: gutter depression, gutter cross slope, road
		/// cross slope and gutter width.
		/// </summary>
		public const string ConventionalGutterType_GutterDepression = "ConventionalGutterType_GutterDepression";
		public const string ConventionalGutterType_GutterCrossSlope = "ConventionalGutterType_GutterCrossSlope";
		public const string ConventionalGutterType_RoadCrossSlope = "ConventionalGutterType_RoadCrossSlope";
		public const string ConventionalGutterType_GutterWidth = "ConventionalGutterType_GutterWidth";
		
		public const string TrapezoidalGutterType_BottomWidth = "TrapezoidalGutterType_BottomWidth";


		// Irregular Gutter Section
		public const string IrregularGutterCrossSection = "IrregularGutterCrossSection";
		/// <summary>
		/// Each irregular gutter row pairs a relative elevation with a station.
		/// </summary>
		public const string IrregularGutterCrossSectionCount = "IrregularGutterCrossSectionCount";
		public const string IrregularGutterCrossSection_RelativeElevation = "IrregularGutterCrossSection_RelativeElevation";
		public const string IrregularGutterCrossSection_Station = "IrregularGutterCrossSection_Station";

		/// <summary>
		/// Parabolic gutters store a height and a width.
		/// </summary>
		public const string ParabolicGutterType_Height = "ParabolicGutterType_Height";
		public const string ParabolicGutterType_Width = "ParabolicGutterType_Width";

		#endregion

        #region LID Controls
        /// <summary>
        /// "LIDControlType" is a bare name. Every other LID field shares the "LIDControl_" prefix,
        /// with constant name and value identical.
        /// </summary>
        public const string LIDControlType = "LIDControlType";
        public const string LIDControl_SurfaceStorageDepth = "LIDControl_SurfaceStorageDepth";
        public const string LIDControl_VegetativeCoverFraction = "LIDControl_VegetativeCoverFraction";
        public const string LIDControl_SurfaceManningsN = "LIDControl_SurfaceManningsN";
        public const string LIDControl_SurfaceSlope = "LIDControl_SurfaceSlope";
        public const string LIDControl_SwaleSideSlope = "LIDControl_SwaleSideSlope";
        /// <summary>
        /// The soil fields cover thickness, porosity, field capacity, wilting point, conductivity,
        /// conductivity slope and suction head.
        /// </summary>
        public const string LIDControl_SoilThickness = "LIDControl_SoilThickness";
        public const string LIDControl_SoilPorosity = "LIDControl_SoilPorosity";
        public const string LIDControl_FieldCapacity = "LIDControl_FieldCapacity";
        public const string LIDControl_WiltingPoint = "LIDControl_WiltingPoint";
        public const string LIDControl_SoilConductivity = "LIDControl_SoilConductivity";
        public const string LIDControl_SoilConductivitySlope = "LIDControl_SoilConductivitySlope";
        public const string LIDControl_SuctionHead = "LIDControl_SuctionHead";
        public const string LIDControl_StorageHeight = "LIDControl_StorageHeight";
        public const string LIDControl_StorageVoidRatio = "LIDControl_StorageVoidRatio";
        public const string LIDControl_StorageConductivity = "LIDControl_StorageConductivity";
        public const string LIDControl_StorageCloggingFactor = "LIDControl_StorageCloggingFactor";
        /// <summary>
        /// The underdrain group has four fields: coefficient, exponent, heights and delay.
        /// </summary>
        public const string LIDControl_UnderdrainCoefficient = "LIDControl_UnderdrainCoefficient";
        public const string LIDControl_UnderdrainExponent = "LIDControl_UnderdrainExponent";
        public const string LIDControl_UnderdrainHeights = "LIDControl_UnderdrainHeights";
        public const string LIDControl_UnderdrainDelay = "LIDControl_UnderdrainDelay";
        /// <summary>
        /// The pavement fields cover thickness, void ratio, impervious fraction, permeability and
        /// clogging factor.
        /// </summary>
        public const string LIDControl_PavementThickness = "LIDControl_PavementThickness";
        public const string LIDControl_PavementVoidRatio = "LIDControl_PavementVoidRatio";
        public const string LIDControl_ImperviousSurfaceFraction = "LIDControl_ImperviousSurfaceFraction";
        public const string LIDControl_PavementPermeability = "LIDControl_PavementPermeability";
        public const string LIDControl_PavementCloggingFactor = "LIDControl_PavementCloggingFactor";
        /// <summary>
        /// The three drainage mat fields, Manning's, thickness and void fraction, close the LID
        /// group.
        /// </summary>
        public const string LIDControl_DrainageMatMannings = "LIDControl_DrainageMatMannings";
        public const string LIDControl_DrainageMatThickness = "LIDControl_DrainageMatThickness";
        public const string LIDControl_DrainageMatVoidFraction = "LIDControl_DrainageMatVoidFraction";       


        #endregion
    }
}
