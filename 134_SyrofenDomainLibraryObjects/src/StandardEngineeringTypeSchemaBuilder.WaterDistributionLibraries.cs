/*
 * Builds the metadata schemas for several water distribution support libraries: pump definitions,
 * multi-species setups, pressure dependent demand functions, unit demand loads, GPV headloss
 * curves and valve characteristic curves. Each method creates its own SchemaVersion, takes that
 * version's MetaDataCache, registers one support element type row and then adds field type rows to
 * that cache, so no state is shared between methods. A collection field is added first, and the
 * row it returns is passed to the fields that make up its columns. The member rows returned by
 * AddEnumeratedFieldType are passed to fields that belong to one enumerated choice, or to
 * AddSharedEnumFieldType for fields shared by several choices.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using SyrofenUnitConversion = Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.LibraryObjects
{
	internal partial class StandardEngineeringTypeSchemaBuilder
	{
		/// <summary>
		/// Builds the pump definition schema at version 5.0.0.8. It adds general motor and speed
		/// fields, then a PumpDefinitionType choice with fields tied to individual members, a
		/// PumpEfficiencyType choice with its own member-bound fields, and flow-depth, flow-volume
		/// and NPSH curve collections that are not tied to any choice.
		/// </summary>
		private SchemaVersion PumpDefinitionMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(5, 0, 0, 8);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("PumpDefinitionLibrary",
						"PumpDefinitionLibrary",
						"",
						true,
						"",
						string.Empty);

			// Real fields pass a UnitIndex, while the Boolean and Integer fields below use the
			// overload without one.
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_MotorEfficiency",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.PercentPercent,
						 "libIdahoPumpDefinition_MotorEfficiency");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_IsVariableSpeedDrive",
						 FieldDataType.Boolean,
						 "libIdahoPumpDefinition_IsVariableSpeedDrive");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow",
						 FieldDataType.Boolean,
						 "libIdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CFS,
						 "libIdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow");
			// The count field for the speed-efficiency curve is registered before the collection
			// row it describes.
			AddFieldType(metaDataCache,
						 "SpeedEfficiencyCurveCount",
						 FieldDataType.Integer,
						 "libSpeedEfficiencyCurveCount");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_PumpAndMotorInertia",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.PoundSquareFeet,
						 "libIdahoPumpDefinition_PumpAndMotorInertia");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_FullSpeed",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.RPM,
						 "libIdahoPumpDefinition_FullSpeed");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_ReverseSpinAllowed",
						 FieldDataType.Boolean, "libIdahoPumpDefinition_ReverseSpinAllowed");
			AddFieldType(metaDataCache,
						 "IdahoPumpDefinition_SpecificSpeed",
						 FieldDataType.Integer,
						 "libIdahoPumpDefinition_SpecificSpeed");

			// The returned collection row is kept so the Speed and Efficiency columns can name it
			// as their parent. The enumerated-member argument on those columns is null, so they
			// follow the collection rather than any pump type choice.
			MetaDataCache.FieldTypeRow aggFieldType = AddFieldType(metaDataCache,
																 "SpeedEfficiencyCurve",
																 FieldDataType.Collection,
																 SyrofenUnitConversion.UnitIndex.None,
																 "libSpeedEfficiencyCurve");
			// Speed uses UnitIndex.None, while Efficiency below is declared with PercentPercent.
			AddFieldType(metaDataCache,
						 "SpeedEfficiencyCurve_Speed",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.None,
						 aggFieldType, null,
						 "libSpeedEfficiencyCurve_Speed");
			AddFieldType(metaDataCache,
						"SpeedEfficiencyCurve_Efficiency",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggFieldType, null,
						"libSpeedEfficiencyCurve_Efficiency");


			// The out array is indexed by position from 0 up to 8, so PumpDefinitionType must
			// yield at least nine member rows in this order. Reordering that enum moves every
			// field and filter below onto a different member.
			MetaDataCache.EnumeratedTypeMemberRow[] etpeEnums;
			MetaDataCache.FieldTypeRow pumpDefinitionTypeenumFieldType = AddEnumeratedFieldType(metaDataCache,
																							  "PumpDefinitionType",
																							  typeof(PumpDefinitionType),
																							  "libPumpDefinitionType",
																							  out etpeEnums);
			// Members 6, 7 and 8 receive the same comma-separated ProductFiltering string. No
			// field in this method is tied to those members.
			etpeEnums[6].ProductFiltering = "Ixsalio,Garvivik,Zendadex,Melrevik";
			etpeEnums[7].ProductFiltering = "Ixsalio,Garvivik,Zendadex,Melrevik";
			etpeEnums[8].ProductFiltering = "Ixsalio,Garvivik,Zendadex,Melrevik";
			// The parent is null and the member is etpeEnums[0], so pump power belongs to the
			// first pump definition type only.
			AddFieldType(metaDataCache,
						"ConstantPowerType_PumpPower",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.Horsepower,
						null,
						etpeEnums[0],
						"libConstantPowerType_PumpPower");

			// A four-element array holding the same member rows as etpeEnums[1] through [4]. For
			// example, ShutoffHead is tied to members 1, 2, 3 and 4, while member 0 only has pump
			// power and member 5 has the pump curve.
			MetaDataCache.EnumeratedTypeMemberRow[] etpeNotNplshEnums = new MetaDataCache.EnumeratedTypeMemberRow[4];
			etpeNotNplshEnums[0] = etpeEnums[1];
			etpeNotNplshEnums[1] = etpeEnums[2];
			etpeNotNplshEnums[2] = etpeEnums[3];
			etpeNotNplshEnums[3] = etpeEnums[4];
			
			// The five design-point fields from here through MaxOperatingHead each go through
			// AddSharedEnumFieldType with the same member array. That is how several pump types
			// share one head or discharge field.
			AddSharedEnumFieldType(metaDataCache,
								   "ShutoffHead",
								   FieldDataType.Real,
								   SyrofenUnitConversion.UnitIndex.Feet,
								   etpeNotNplshEnums,
								   "libShutoffHead");

			AddSharedEnumFieldType(metaDataCache,
								   "DesignDischarge",
								   FieldDataType.Real,
								   SyrofenUnitConversion.UnitIndex.CFS,
								   etpeNotNplshEnums,
								   "libDesignDischarge");

			AddSharedEnumFieldType(metaDataCache,
								   "DesignHead",
								   FieldDataType.Real,
								   SyrofenUnitConversion.UnitIndex.Feet,
								   etpeNotNplshEnums,
								   "libDesignHead");

			AddSharedEnumFieldType(metaDataCache,
								   "MaxOperatingDischarge",
								   FieldDataType.Real,
								   SyrofenUnitConversion.UnitIndex.CFS,
								   etpeNotNplshEnums,
								   "libMaxOperatingDischarge");

			AddSharedEnumFieldType(metaDataCache,
								   "MaxOperatingHead",
								   FieldDataType.Real,
								   SyrofenUnitConversion.UnitIndex.Feet,
								   etpeNotNplshEnums,
								   "libMaxOperatingHead");

			// Member 4 is also in the shared array, so it gets every design-point field plus this
			// extra extended discharge field.
			AddFieldType(metaDataCache,
						"CustomExtendedType_MaxExtendedDischarge",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.CFS,
						null,
						etpeEnums[4],
						"libCustomExtendedType_MaxExtendedDischarge");

			// The count and the collection below are both tied to etpeEnums[5], which keeps the
			// tabulated pump curve specific to that type.
			AddFieldType(metaDataCache,
						"PumpCurveCount",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[5],
						"libPumpCurveCount");

			// The collection row carries the enumerated member itself. Its Head and Discharge
			// columns pass the collection as parent and null as member, so they inherit the member
			// binding through the collection.
			MetaDataCache.FieldTypeRow pumpCurveAggFieldType = AddFieldType(metaDataCache,
																			"PumpCurve",
																			FieldDataType.Collection,
																			SyrofenUnitConversion.UnitIndex.None,
																			null,
																			etpeEnums[5],
																			"libPumpCurve");

			AddFieldType(metaDataCache,
						  "PumpCurve_Head",
						  FieldDataType.Real,
						  SyrofenUnitConversion.UnitIndex.Feet,
						  pumpCurveAggFieldType, null,
						  "libPumpCurve_Head");
			AddFieldType(metaDataCache,
						 "PumpCurve_Discharge",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CFS,
						 pumpCurveAggFieldType, null,
						 "libPumpCurve_Discharge");

			// The flow-depth and flow-volume curves use the overloads without a member, so they
			// are not tied to any pump definition type.
			AddFieldType(metaDataCache,
						 "PumpFlowDepthCurveCount",
						 FieldDataType.Integer,
						 SyrofenUnitConversion.UnitIndex.None,
						 "PumpFlowDepthCurveCount");

			MetaDataCache.FieldTypeRow flowDepthCurveAggFieldType = AddFieldType(metaDataCache,
																				 "PumpFlowDepthCurve",
																				 FieldDataType.Collection,
																				 SyrofenUnitConversion.UnitIndex.None,
																				 "PumpFlowDepthCurve");

			AddFieldType(metaDataCache,
						 "PumpFlowDepthCurve_Flow",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CFS,
						 flowDepthCurveAggFieldType, null,
						 "PumpFlowDepthCurve_Flow");

			AddFieldType(metaDataCache,
						 "PumpFlowDepthCurve_Depth",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.Feet,
						 flowDepthCurveAggFieldType, null,
						 "PumpFlowDepthCurve_Depth");

			AddFieldType(metaDataCache,
						 "PumpFlowVolumeCurveCount",
						 FieldDataType.Integer,
						 SyrofenUnitConversion.UnitIndex.None,
						 "PumpFlowVolumeCurveCount");

			MetaDataCache.FieldTypeRow flowVolumeCurveAggFieldType = AddFieldType(metaDataCache,
																				 "PumpFlowVolumeCurve",
																				 FieldDataType.Collection,
																				 SyrofenUnitConversion.UnitIndex.None,
																				 "PumpFlowVolumeCurve");

			// The Flow column is parented to the flow-volume collection even though its last
			// argument repeats the flow-depth text.
			AddFieldType(metaDataCache,
						 "PumpFlowVolumeCurve_Flow",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CFS,
						 flowVolumeCurveAggFieldType, null,
						 "PumpFlowDepthCurve_Flow");

			AddFieldType(metaDataCache,
						 "PumpFlowVolumeCurve_Volume",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CubicFeet,
						 flowVolumeCurveAggFieldType, null,
						 "PumpFlowVolumeCurve_Volume");

			// A second, independent choice for efficiency. Member 0 takes a constant efficiency,
			// member 1 a best efficiency point flow and efficiency pair, and member 2 a
			// discharge-efficiency curve.
			MetaDataCache.EnumeratedTypeMemberRow[] etpeEfficiencyEnums;
			MetaDataCache.FieldTypeRow pumpEfficiencyTypeEnumFieldType = AddEnumeratedFieldType(metaDataCache,
																							   "PumpEfficiencyType",
																							   typeof(PumpEfficiencyType),
																							   "libPumpEfficiencyType",
																							   out etpeEfficiencyEnums);

			AddFieldType(metaDataCache,
						"ConstantEfficiencyType_PumpEfficiency",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						null,
						etpeEfficiencyEnums[0],
						"libConstantEfficiencyType_PumpEfficiency");

			AddFieldType(metaDataCache, 
						"BestEfficiencyPointType_BEPFlow",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.CFS,
						null,
						etpeEfficiencyEnums[1],
						"libBestEfficiencyPointType_BEPFlow");

			AddFieldType(metaDataCache, 
						"BestEfficiencyPointType_BEPEfficiency",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						null,
						etpeEfficiencyEnums[1],
						"libBestEfficiencyPointType_BEPEfficiency");

			// Here the collection is added before its count field, and both are tied to member 2.
			// The columns again bind only through the collection row.
			MetaDataCache.FieldTypeRow aggDischargeEfficiencyFieldType = AddFieldType(metaDataCache,
																					  "DischargeEfficiencyCurve",
																					  FieldDataType.Collection,
																					  SyrofenUnitConversion.UnitIndex.None,
																					  null,
																					  etpeEfficiencyEnums[2],
																					  "libDischargeEfficiencyCurve");

			AddFieldType(metaDataCache,
						"DischargeEfficiencyCurveCount",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEfficiencyEnums[2],
						"libDischargeEfficiencyCurveCount");

			AddFieldType(metaDataCache,
						"DischargeEfficiencyCurve_Discharge",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.CFS,
						aggDischargeEfficiencyFieldType,
						null,
						"libDischargeEfficiencyCurve_Discharge");

			AddFieldType(metaDataCache,
						"DischargeEfficiencyCurve_Efficiency",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggDischargeEfficiencyFieldType,
						null,
						"libDischargeEfficiencyCurve_Efficiency");

			// The NPSH curve and its count are not tied to any member. The count uses the overload
			// without a unit, and the collection row is passed to the Flow and NPSHr columns.
			MetaDataCache.FieldTypeRow npshCurveAggField = AddFieldType(metaDataCache,
																		"NPSHCurve",
																		FieldDataType.Collection,
																		SyrofenUnitConversion.UnitIndex.None,
																		"libNPSHCurve");

			AddFieldType(metaDataCache,
						 "NPSHCurveCount",
						 FieldDataType.Integer,
						 "NPSHCurveCount");

			AddFieldType(metaDataCache,
						 "NPSHCurve_Flow",
						 FieldDataType.Real,
						 SyrofenUnitConversion.UnitIndex.CFS,
						 npshCurveAggField, null,
						 "libNPSHCurve_Flow");

			AddFieldType(metaDataCache,
						"NPSHCurve_NPSHr",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.Feet,
						npshCurveAggField, null,
						"libNPSHCurve_NPSHr");

			// The caller receives the version together with its filled cache.
			return newVersion;
		}

		/// <summary>
		/// Builds the multi-species setup schema at version 1.0.0.0. It has one LongText field that
		/// holds the whole setup content as a single value, with no enumerated choices or
		/// collections.
		/// </summary>
		private SchemaVersion MSXSetupDefinitionMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(1, 0, 0, 0);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("MultiSpeciesSetupLibrary",
						"MultiSpeciesSetupLibrary",
						"",
						true,
						"",
						string.Empty);

				AddFieldType(metaDataCache,
						"MSXSetup_Content",
						FieldDataType.LongText,
						SyrofenUnitConversion.UnitIndex.None,
						"libMSXSetup_Content");
			return newVersion;
		}

		/// <summary>
		/// Builds the pressure dependent demand function schema at version 5.0.0.1. Threshold
		/// fields apply to every function type, while the PddFunctionType choice decides between a
		/// power function exponent for member 0 and a pressure-flow curve for member 1.
		/// </summary>
		private SchemaVersion PressureDependantDemandFunctionMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(5, 0, 0, 1);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("PressureDependantDemandFunctionLibrary",
						"PressureDependantDemandFunctionLibrary",
						"",
						true,
						"",
						string.Empty);

			// The Boolean and the Real threshold, declared in PoundsPerSquareInch, are registered
			// side by side. Nothing in this method links one to the other.
			AddFieldType(metaDataCache,
						"PressureDependentDemandFunction_HasThresholdPressure",
						FieldDataType.Boolean,
						"libPressureDependentDemandFunction_HasThresholdPressure");

			AddFieldType(metaDataCache,
						"PressureDependentDemandFunction_PressureThreshold",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PoundsPerSquareInch,
						"libPressureDependentDemandFunction_PressureThreshold");

			// The out array is indexed at 0 and 1 below, so PowerFunctionTypeEnum must produce at
			// least two member rows.
			MetaDataCache.EnumeratedTypeMemberRow[] etpeEnums;
			MetaDataCache.FieldTypeRow pddFunctionTypeEnumFieldType = AddEnumeratedFieldType(metaDataCache,
																							 "PddFunctionType",
																							 typeof(PowerFunctionTypeEnum),
																							 "libPddFunctionType",
																							 out etpeEnums);

			AddFieldType(metaDataCache,
						"PowerFunctionType_PowerFunctionExponent",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[0],
						"libPowerFunctionType_PowerFunctionExponent");

			// The collection and its count are both bound to member 1. The pressure and demand
			// columns are percentages that name the collection as parent and pass null as member.
			MetaDataCache.FieldTypeRow aggFieldType = AddFieldType(metaDataCache,
													 "PressureFlowCurve",
													 FieldDataType.Collection,
													 SyrofenUnitConversion.UnitIndex.None,
													 null,
													 etpeEnums[1],
													 "libPressureFlowCurve");

			AddFieldType(metaDataCache,
						"PressureFlowCurveCount",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[1],
						"libPressureFlowCurveCount");

			AddFieldType(metaDataCache,
						"PressureFlowCurve_PressurePercent",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggFieldType,
						null,
						"libPressureFlowCurve_PressurePercent");

			AddFieldType(metaDataCache,
						"PressureFlowCurve_DemandPercent",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggFieldType,
						null,
						"libPressureFlowCurve_DemandPercent");
			return newVersion;
		}

		/// <summary>
		/// Builds the unit demand load schema at version 5.0.0.1. This method passes an empty
		/// string as the second argument when registering the support element type, where the pump,
		/// multi-species and demand function builders repeat the library name.
		/// </summary>
		private SchemaVersion UnitDemandLoadMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(5, 0, 0, 1);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("UnitDemandLoadLibrary",
						"",
						"",
						true,
						"",
						string.Empty);

			// Declared with UnitIndex.GPD and not tied to any member, so every load type carries a
			// unit load.
			AddFieldType(metaDataCache,
						"UnitDemandLoad_UnitLoad",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.GPD,
						"libUnitSanitaryLoad_UnitLoad");

			// Members 0, 1 and 2 are used below, so UnitDemandLoadTypeEnum must produce at least
			// three member rows in that order.
			MetaDataCache.EnumeratedTypeMemberRow[] etpeEnums;
			MetaDataCache.FieldTypeRow udTypeEnumFieldType = AddEnumeratedFieldType(metaDataCache,
																	"UnitDemandLoadType",
																	typeof(UnitDemandLoadTypeEnum),
																	"libUnitDemandLoadType",
																	out etpeEnums);

			// The population-equivalent flag and value are added without a member, so they sit
			// beside the choice instead of under it.
			AddFieldType(metaDataCache,
						  "ReportPopEquivalent",
						  FieldDataType.Boolean,
						  "libReportPopEquivalent");

			AddFieldType(metaDataCache,
						"PopulationEquivalent",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.Capita,
						"libPopulationEquivalent");

			// Member 0 gets an Integer area unit, member 1 a Text count unit and member 2 an
			// Integer population unit. Only the count unit is stored as text.
			AddFieldType(metaDataCache,
						"AreaBasedType_AreaUnit",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[0],
						"libUDAreaBasedType_AreaUnit");

			AddFieldType(metaDataCache,
						"CountUnitType_CountLoadUnit",
						FieldDataType.Text,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[1],
						"libUDCountBasedType_CountLoadUnit");

			AddFieldType(metaDataCache,
						"PopulationBasedType_PopulationUnit",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						etpeEnums[2],
						"libPopulationBasedType_PopulationUnit");

			return newVersion;
		}

		/// <summary>
		/// Builds the GPV headloss curve schema at version 5.0.0.1. It contains a single
		/// headloss-flow collection with a count and two columns, and no enumerated choice.
		/// </summary>
		private SchemaVersion GpvHeadlossCurveMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(5, 0, 0, 1);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("GpvHeadlossCurveLibrary",
						"",
						"",
						true,
						"",
						string.Empty);


			MetaDataCache.FieldTypeRow aggFieldType = AddFieldType(metaDataCache,
																 "GpvHeadlossFlowCurve",
																 FieldDataType.Collection,
																 SyrofenUnitConversion.UnitIndex.None,
																 "libGpvHeadlossFlowCurve");

			// Passing null for both parent and member gives a top-level field that applies
			// unconditionally, just like the shorter overload used for the collection above.
			AddFieldType(metaDataCache,
						"GpvHeadlossFlowCurveCount",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						null,
						"libGpvHeadlossFlowCurveCount");

			// Headloss is declared in Feet and flow in CFS. Both columns name aggFieldType as
			// their parent.
			AddFieldType(metaDataCache,
						"GpvHeadlossFlowCurve_GpvHeadloss",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.Feet,
						aggFieldType,
						null,
						"libGpvHeadlossFlowCurve_GpvHeadloss");

			AddFieldType(metaDataCache,
						"GpvHeadlossFlowCurve_GpvFlow",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.CFS,
						aggFieldType,
						null,
						"libGpvHeadlossFlowCurve_GpvFlow");

			return newVersion;
		}

		/// <summary>
		/// Builds the valve characteristics schema at version 5.0.0.1. It follows the same pattern
		/// as the GPV curve, but its labels drop the "lib" prefix, and its two columns are relative
		/// closure and relative area, both declared with PercentPercent.
		/// </summary>
		private SchemaVersion ValveCharacteristicsCurveMetaData()
		{
			SchemaVersion newVersion = new SchemaVersion(5, 0, 0, 1);
			MetaDataCache metaDataCache = newVersion.MetaDataCache;

			metaDataCache.SupportElementType.AddSupportElementTypeRow("ValveCharacteristicsLibrary",
						"",
						"",
						true,
						"",
						string.Empty);


			MetaDataCache.FieldTypeRow aggFieldType = AddFieldType(metaDataCache,
																 "ValveCharacteristicCurve",
																 FieldDataType.Collection,
																 SyrofenUnitConversion.UnitIndex.None,
																 "ValveCharacteristicCurve");

			// Null parent and null member make the count a top-level field, registered after the
			// collection it counts.
			AddFieldType(metaDataCache,
						"ValveCharacteristicCurveCount",
						FieldDataType.Integer,
						SyrofenUnitConversion.UnitIndex.None,
						null,
						null,
						"ValveCharacteristicCurveCount");

			AddFieldType(metaDataCache,
						"ValveCharacteristicCurve_RelativeClosure",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggFieldType,
						null,
						"ValveCharacteristicCurve_RelativeClosure");

			AddFieldType(metaDataCache,
						"ValveCharacteristicCurve_RelativeArea",
						FieldDataType.Real,
						SyrofenUnitConversion.UnitIndex.PercentPercent,
						aggFieldType,
						null,
						"ValveCharacteristicCurve_RelativeArea");

			return newVersion;
		}
	}
}
