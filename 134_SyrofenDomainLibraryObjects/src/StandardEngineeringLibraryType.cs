/*
 * Holds string keys naming the standard engineering library types on a struct with no instance
 * data, so its members are used only through the type name. Because each value is const, it is
 * copied at compile time into every assembly that refers to it, so changing a string means
 * rebuilding those callers. Most keys name whole libraries, but some name dictionaries, curves or
 * single items that sit beside a library. A few constant names do not match their values.
 */
namespace Syrofen.Domain.LibraryObjects
{
   /// <summary>
   /// HmiStandardEntityTypes for the standard engineering library types.
   /// </summary>
   public struct StandardEngineeringLibraryType
   {
      public const string HmiMaterialLibrary            = "MaterialLibrary";
      public const string HmiCnLibrary                  = "CnLibrary";
      public const string HmiDesignStormLibrary         = "DesignStormLibrary";
      /// <summary>
      /// Culvert inlet dictionaries and culvert inlet coefficients have separate keys, and neither
      /// key ends with Library.
      /// </summary>
      public const string HmiCulvertInletDictionary     = "CulvertInletDictionary"; 
      public const string HmiCulvertInletCoefficients   = "CulvertInletCoefficients";
      /// <summary>
      /// The value is just "CatalogPipe", without the Library suffix that the constant's name has,
      /// so code that compares keys must use the value.
      /// </summary>
      public const string HmiCatalogPipeLibrary         = "CatalogPipe";
      public const string HmiPumpCurveLibrary           = "PumpCurveLibrary";
      public const string HmiDimensionlessRainfallCurveDictionary = "DimensionlessRainfallCurveDictionary";
      public const string HmiDimensionlessRainfallCurve           = "DimensionlessRainfallCurve";
      public const string HmiGenericUnitHydrograph               = "GenericUnitHydrograph";
      /// <summary>
      /// This is a library key, and the next line is a key for a single event; they differ only by
      /// the suffix, so match them exactly.
      /// </summary>
      public const string HmiStormEventLibrary            = "StormEventLibrary";
      public const string HmiStormEvent                   = "StormEvent";
      public const string HmiExtremeFlowFactorLibrary     = "ExtremeFlowFactorLibrary";
      public const string HmiUnitSanitaryLoadLibrary      = "UnitSanitaryLoadLibrary";
      public const string  HmiMinorLossDictionary          = "MinorLossDictionary";
      public const string  HmiDimensionlessUnitHydrographLibrary = "DimensionlessUnitHydrographLibrary"; 
      public const string HmiLiquidLibrary               = "LiquidLibrary";
      public const string HmiConstituentLibrary          = "ConstituentLibrary";
      public const string HmiPumpDefinitionLibrary       = "PumpDefinitionLibrary";
      /// <summary>
      /// Multispecies One source constituents library
      /// </summary>
      public const string HmiMSXSetupLibrary = "MultiSpeciesSetupLibrary"; 
      public const string HmiPressureDependantDemandFunctionLibrary = "PressureDependantDemandFunctionLibrary";
      public const string HmiUnitDemandLoadLibrary = "UnitDemandLoadLibrary";
      public const string HmiGpvHeadlossCurveLibrary = "GpvHeadlossCurveLibrary";
      public const string HmiPatternLibrary = "PatternLibrary";
      public const string HmiInletLibrary = "InletLibrary";
      public const string HmiStormEventGroupLibrary = "StormEventGroupLibrary";
      public const string HmiCatalogConduitLibrary = "CatalogConduitLibrary";
      public const string HmiFlowHeadlossCurveLibrary = "FlowHeadlossCurveLibrary";
      /// <summary>
      /// Here it is the other way round: the name lacks Library, but the value ends with it.
      /// </summary>
      public const string HmiValveCharacteristics = "ValveCharacteristicsLibrary";
      public const string HmiWeirDepthCoefficientLibrary = "WeirDepthCoefficientLibrary";
      public const string HmiWeirSubmergenceLibrary = "WeirSubmergenceLibrary";
      public const string HmiQqpTemplateLibrary = "QqpTemplateLibrary";
      public const string HmiStorageChamberLibrary = "StorageChamberLibrary";
      public const string HmiVortexValveLibrary = "VortexValveLibrary";
      public const string HmiMediumPropertiesLibrary = "MediumPropertiesLibrary";
      public const string HmiGasPipeTypeLibrary = "GasPipeTypeLibrary";
      public const string HmiAirFlowCurveLibrary = "AirFlowCurveLibrary";
      public const string HmiCatalogGutterLibrary = "CatalogGutterLibrary";
      public const string HmiLIDControlsLibrary = "LIDControlsLibrary";
   }
}
