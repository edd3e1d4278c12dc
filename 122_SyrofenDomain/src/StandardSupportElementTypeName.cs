/*
 * Holds the shared support element type name strings and turns a numeric support element type ID
 * into one of them. GetStandardSupportElementTypeName casts the int to the SupportElementType enum
 * and switches on it. The cast accepts any int, so unknown IDs simply reach the default branch.
 * Unlike the domain element lookup, a miss returns a readable message containing the ID rather
 * than an empty string, so callers cannot detect a miss by testing for empty text.
 */
using System;
using System.Globalization;


namespace Syrofen.Domain
{
	/// <summary>
	/// Standard support element type strings that are used across many different products
	/// </summary>
	public struct StandardSupportElementTypeName
	{
		/// <summary>
		/// Each value is the text callers compare against. Most values equal their identifier;
		/// GenericFlowHeadlossCurve below is an exception.
		/// </summary>
		public const string IdahoPattern             = "IdahoPattern";
		public const string EnergyPricing            = "EnergyPricing";
		public const string IdahoPumpDefinition      = "IdahoPumpDefinition";
		public const string IdahoConstituent         = "IdahoConstituent";
		public const string Zone                     = "Zone";
		public const string MinorLossCoefficient     = "MinorLossCoefficient";
		/// <summary>
		/// The lookup below never returns any constant from Skelebrator through UnitCostFunction,
		/// and never returns WaterSafeAnalysis. These names are reachable only through the
		/// constants themselves.
		/// </summary>
		public const string Skelebrator              = "Skelebrator";
		public const string SkelebratorGroup         = "SkelebratorGroup";
		public const string CalibrationProject       = "CalibrationProject";
		public const string CalibrationProjectSnapshot = "CalibrationProjectSnapshot";
		public const string CalibrationRun           = "CalibrationRun";
		public const string CalibrationAdjustmentGroup = "CalibrationAdjustmentGroup";
		public const string DesignStudy              = "DesignStudy";
		public const string DesignEvent              = "DesignEvent";
		public const string DesignRun                = "DesignRun";
		public const string DesignPipeGroup          = "DesignPipeGroup";
		public const string RehabFunction            = "RehabFunction";
		public const string DesignPipeConfiguration  = "DesignPipeConfiguration";
		public const string DesignRehabAction        = "DesignRehabAction";
		public const string OptionGroup              = "OptionGroup";
		public const string SchedulerStudy			 = "SchedulerStudy";
		public const string SchedulerPumpDecision	 = "SchedulerPumpDecision";
		public const string SchedulerPressureConstraint = "SchedulerPressureConstraint";
		public const string UnitCostFunction         = "UnitCostFunction";
        public const string WaterSafeAnalysis        = "WaterSafeAnalysis";
        public const string MSXSetup                 = "MSXSetup";

        #region Stormwater Support Element Type Strings
        public const string Aquifer                                 = "Aquifer";
        public const string CatalogPipe                             = "CatalogPipe";
        public const string CompositeOutletStructure                = "CompositeOutletStructure";
		public const string ControlSet								= "ControlSet";
		public const string ControlStructure						= "ControlStructure";
        public const string DimensionlessUnitHydrograph             = "DimensionlessUnitHydrograph";
        public const string ExtremeFlowFactor                       = "ExtremeFlowFactor";
		public const string ExtremeFlowFactorSetup					= "ExtremeFlowFactorSetup";
		public const string LandUse									= "LandUse";
		public const string Pattern                                 = "Pattern";
        public const string PatternSetup							= "PatternSetup";
		public const string Pollutant                               = "Pollutant";
        public const string Pollutograph                            = "Pollutograph";
        public const string Profile                                 = "Profile";
        public const string PumpCurve                               = "PumpCurve";
		public const string RTKSet                                  = "RTKSet";
        public const string SWMMRTKUnitHydrographSet                       = "SWMMRTKUnitHydrographSet";
		public const string StormEvent								= "StormEvent";
        public const string StormEventGroup                         = "StormEventGroup";
        public const string LIDControl                              = "LIDControl";
        #endregion

        #region Sanitary Support Element Type Strings
        public const string CatalogConduit              = "CatalogConduit";
        public const string UnitSanitaryLoad            = "UnitSanitaryLoad";
        #endregion

        #region General Support Element Type Strings
        public const string Inlet                       = "Inlet";
        public const string TimeSeries                  = "TimeSeries";
		#endregion

		#region Water Support Element Type Strings
        /// <summary>
        /// The identifier says GenericFlowHeadlossCurve, but the value is "FlowHeadlossCurve". The
        /// lookup returns it for GenericHeadlossElementManager.
        /// </summary>
        public const string GenericFlowHeadlossCurve                = "FlowHeadlossCurve";
        public const string PressureDependentDemandFunction         = "PressureDependentDemandFunction";
        public const string UnitDemandLoad                          = "UnitDemandLoad";
        public const string GpvHeadlossCurve                        = "GpvHeadlossCurve";
        /// <summary>
        /// The lookup has no case that returns DischargeCoefficientCurve.
        /// </summary>
        public const string DischargeCoefficientCurve               = "DischargeCoefficientCurve";
        public const string AirFlowCurve                            = "AirFlowCurve";
        public const string TimeSeriesControlData                   = "TimeSeriesControlData";
		public const string ValveCharacteristics                    = "ValveCharacteristics";
		#endregion

		#region StormCAD Support Element Type Strings
		public const string SCSCNVolume                 = "SCSCNVolume";
		#endregion

		#region PondPack Support Element Type Strings
		public const string TR55GraphicalPeakStorage    = "TR55GraphicalPeakStorage";
		public const string FirstFlushCalculator        = "FirstFlushCalculator";
		public const string WeirDepthCoefficient        = "WeirDepthCoefficient";
		public const string WeirSubmergence             = "WeirSubmergence";
		/// <summary>
		/// The lookup returns this plural name for HydrographManager.
		/// </summary>
		public const string Hydrographs                 = "Hydrographs";
		public const string TR55TabularHydrograph		= "TR55TabularHydrograph";
		public const string MinDrainTime                = "MinDrainTime";
		public const string PeakFlowEstimatedStorage	= "PeakFlowEstimatedStorage";
		public const string EQTWTable					= "EQTWTable";
		public const string QqpTemplate					= "QqpTemplate";
		public const string OverlayHydrograph			= "OverlayHydrograph";
		public const string RationalMethodQPeak			= "RationalMethodQPeak";
		public const string VortexValve                 = "VortexValve";
		public const string StorageChamber              = "StorageChamber";
		public const string GenericUnitHydrograph       = "GenericUnitHydrograph";
		public const string PondMaker                   = "PondMaker";
		public const string SnowPack                    = "SnowPack";
		#endregion
                                                
		#region PumpStationCAD Support Element Type Strings
		/// <summary>
		/// The text "PumpStation" is the same as StandardDomainElementTypeName.PumpStation, so the
		/// name alone does not say which kind of type it belongs to.
		/// </summary>
		public const string PumpStation				    = "PumpStation";
		public const string EnergyAggregationStudy		= "EnergyAggregationStudy";
		#endregion
		
		#region Gas Support Element Type Strings
		public const string GasPipeType 			    = "GasPipeType";
		public const string GasCustomer 			    = "GasCustomer";
		#endregion
		
		#region Main Scoring Support Element Type Strings
		public const string MainScoreAspect    			= "MainScoreAspect";
		public const string MainScore    				= "MainScore";
		#endregion

		#region Pipe Break Analysis Support Element Type Strings
		public const string PipeBreakGroup    			= "PipeBreakGroup";
		public const string PipeBreakAnalysis    		= "PipeBreakAnalysis";
		#endregion

		#region InfoWorks Support Element Type Strings
		public const string CatalogGutter               = "CatalogGutter";
		public const string FlushingEvent			    = "FlushingEvent";
		public const string FlushingStudy			    = "FlushingStudy";
		public const string FlushingArea			    = "FlushingArea";
		public const string FlushingReportView			= "FlushingReportView";
		public const string CulvertInletCoefficients	= "CulvertInletCoefficients";
		#endregion
        #region Idaho Support Element Type Strings
        public const string ScadaDataSource                         = "ScadaDataSource";
        public const string ScadaSignal                             = "ScadaSignal";
        public const string AlertMessage                            = "AlertMessage";
        public const string SCADAConnectSimulator                   = "SCADAConnectSimulator";
        public const string OPCPublishingResult                     = "OPCPublishingResult";
        public const string PerformanceStudy                        = "PerformanceStudy";
        public const string DistrictMeterArea                       = "DistrictMeterArea";
        public const string CheckValveDynamicCharacteristicsCurve   = "CheckValveDynamicCharacteristicsCurve";
        #endregion

        #region StormCAD 2D SupportElement Type Strings 
        public const string TwoDDataSource                          = "TwoDDataSource";
        public const string DigitalTerrainModelGroup                = "DigitalTerrainModelGroup";
        public const string DigitalTerrainModel                     = "DigitalTerrainModel";
        public const string LandCover                               = "LandCover";
        public const string ControlCurve                            = "ControlCurve";
        #endregion

        /// <summary>
        /// Example: an int equal to SupportElementType.ZoneElementManager returns "Zone". An int
        /// that matches no case, such as 9999 if no member has that value, returns
        /// "SupportElementTypeID:  9999 not found.".
        /// </summary>
        public static string GetStandardSupportElementTypeName(int supportElementTypeID)
        {
            // Casting an int to an enum never fails in C#, even for values that name no member.
            // The only check on the ID is which case it matches.
            switch( (SupportElementType) supportElementTypeID )
            {

                case SupportElementType.IdahoPatternElementManager:
                    return IdahoPattern;
                case SupportElementType.EnergyPricingElementManager:
                    return EnergyPricing;
                case SupportElementType.IdahoPumpDefinitionElementManager:
                    return IdahoPumpDefinition;
                case SupportElementType.IdahoConstituentElementManager:
                    return IdahoConstituent;
                case SupportElementType.ZoneElementManager:
                    return Zone;
                case SupportElementType.MinorLossCoefficientElementManager:
                    return MinorLossCoefficient;

                #region Stormwater Support Element Type IDs
                case SupportElementType.AquifersElementManager:
                    return Aquifer;
                case SupportElementType.CatalogPipeElementManager:
                    return CatalogPipe;
                case SupportElementType.CompositeOutletStructureElementManager:
                                return CompositeOutletStructure;
				case SupportElementType.ControlSetElementManager:
					return ControlSet;
				case SupportElementType.ControlStructureElementElementManager:
					return ControlStructure;
                case SupportElementType.DimensionlessUnitHydrographElementManager:
                                return DimensionlessUnitHydrograph;
                case SupportElementType.ExtremeFlowFactorElementManager:
                    return ExtremeFlowFactor;
                // ExtremeFlowSetupElementManager returns ExtremeFlowFactorSetup, whose text
                // contains "Factor" although the enum member's name does not.
                case SupportElementType.ExtremeFlowSetupElementManager:
					return ExtremeFlowFactorSetup;
				case SupportElementType.LandUseElementManager:
					return LandUse;
                case SupportElementType.PatternElementManager:
                                return Pattern;
                case SupportElementType.PatternSetupElementManager:
					return PatternSetup;
				case SupportElementType.PollutantElementManager:
                                return Pollutant;
                case SupportElementType.PollutographElementManager:
                                return Pollutograph;
                case SupportElementType.ProfileElementManager:
                                return Profile;
                case SupportElementType.RTKSetElementManager:
                                return RTKSet;
				case SupportElementType.StormEventElementManager:
					return StormEvent;
				// UnitSanitaryLoad, Inlet and TimeSeries are matched in this stormwater group,
				// although their constants are declared under the sanitary and general strings. A
				// case's position in the switch does not change the result.
				case SupportElementType.UnitSanitaryLoadElementManager:
					return UnitSanitaryLoad;
				case SupportElementType.InletElementManager:
					return Inlet;
				case SupportElementType.TimeSeriesElementManager:
					return TimeSeries;
                case SupportElementType.StormEventGroup:
                    return StormEventGroup;
                case SupportElementType.LIDControl:
                    return LIDControl;
                #endregion

                #region Sanitary Support Element Type Ids
                case SupportElementType.CatalogConduitElementManager:
                    return CatalogConduit;
				#endregion

				#region Water Support Element Type Ids
                // Qualifying with the struct name is the same as using the bare constant. The
                // returned text is "FlowHeadlossCurve".
                case SupportElementType.GenericHeadlossElementManager:
                    return StandardSupportElementTypeName.GenericFlowHeadlossCurve;
                case SupportElementType.PressureDependentDemandFunctionElementManager:
                            return PressureDependentDemandFunction;
                case SupportElementType.UnitDemandLoadElementManager:
                    return UnitDemandLoad;
                case SupportElementType.GpvHeadlossCurveElementManager:
                    return GpvHeadlossCurve;
                case SupportElementType.TimeSeriesControlDataManager:
                    return TimeSeriesControlData;
                case SupportElementType.AirFlowCurveManager:
                    return AirFlowCurve;
                case SupportElementType.ValveCharacteristicsElementManager:
                    return ValveCharacteristics;
                #endregion

                #region StormCAD Support Element Type Ids
                case SupportElementType.SCSCNVolumeElementManager:
					return SCSCNVolume;
				#endregion
			
				#region PondPack Support Element Type Ids
				case SupportElementType.TR55GraphicalPeakStorage:
					return TR55GraphicalPeakStorage;
				case SupportElementType.FirstFlushCalculator:
					return FirstFlushCalculator;
				case SupportElementType.WeirDepthCoefficientManager:
					return WeirDepthCoefficient;
				case SupportElementType.WeirSubmergenceManager:
					return WeirSubmergence;
				case SupportElementType.HydrographManager:
					return Hydrographs;
				case SupportElementType.TR55TabularHydrograph:
					return TR55TabularHydrograph;
				case SupportElementType.MinDrainTime:
					return MinDrainTime;
				case SupportElementType.PeakFlowEstimatedStorage:
					return PeakFlowEstimatedStorage;
				case SupportElementType.EQTWTableElementManager:
					return EQTWTable;
				case SupportElementType.QqpTemplateElementManager:
					return QqpTemplate;
				case SupportElementType.OverlayHydrograph:
					return OverlayHydrograph;
				case SupportElementType.RationalMethodQPeak:
					return RationalMethodQPeak;
				case SupportElementType.StorageChamber:
					return StorageChamber;
				case SupportElementType.VortexValve:
					return VortexValve;
				case SupportElementType.GenericUnitHydrograph:
					return GenericUnitHydrograph;
				case SupportElementType.PondMaker:
					return PondMaker;
				case SupportElementType.SnowPack:
					return SnowPack;
				#endregion
                        
				#region PumpStationCAD Support Element Type Ids
				case SupportElementType.PumpStation:
					return PumpStation;
				case SupportElementType.EnergyAggregationStudy:
					return EnergyAggregationStudy;
				#endregion

				#region Gas Support Element Type Ids
				case SupportElementType.GasPipeType:
					return GasPipeType;
				case SupportElementType.GasCustomer:
					return GasCustomer;
				// SWMMRTKUnitHydrographSet is declared with the stormwater strings but matched
				// here among the gas cases. It returns the same constant either way.
				case SupportElementType.SWMMRTKUnitHydrographSet:
					return SWMMRTKUnitHydrographSet;
				#endregion

				#region Main Scoring Support Element Type Ids
				case SupportElementType.MainScoreAspect:
					return MainScoreAspect;
				case SupportElementType.MainScore:
					return MainScore;
				#endregion

				#region Pipe Break Analysis Support Element Type Ids
				case SupportElementType.PipeBreakGroup:
					return PipeBreakGroup;
				case SupportElementType.PipeBreakAnalysis:
					return PipeBreakAnalysis;
				#endregion

				#region InfoWorks Support Element Type Ids
				case SupportElementType.CatalogGutter:
					return CatalogGutter;
				case SupportElementType.FlushingEventElementManager:
					return FlushingEvent;
				case SupportElementType.FlushingStudy:
					return FlushingStudy;
				case SupportElementType.FlushingArea:
					return FlushingArea;
				case SupportElementType.FlushingReportView:
					return FlushingReportView;
				case SupportElementType.CulvertInletCoefficients:
					return CulvertInletCoefficients;
				// MSXSetup is declared near the top of the constants but matched among the
				// InfoWorks cases.
				case SupportElementType.MSXSetup:
					return MSXSetup;
				#endregion
				#region Idaho Support Element Type Ids
				case SupportElementType.ScadaDataSource:
					return ScadaDataSource;
                case SupportElementType.ScadaSignal:
                    return StandardSupportElementTypeName.ScadaSignal;
                case SupportElementType.AlertMessage:
                    return StandardSupportElementTypeName.AlertMessage;
                case SupportElementType.SCADAConnectSimulator:
			    return SCADAConnectSimulator;
                case SupportElementType.OPCPublishingResult:
                    return OPCPublishingResult;
                case SupportElementType.PerformanceStudy:
                    return PerformanceStudy;
                case SupportElementType.DistrictMeterArea:
                    return DistrictMeterArea;
                // The enum member's name ends in "Manager", but the returned text,
                // "CheckValveDynamicCharacteristicsCurve", does not.
                case SupportElementType.CheckValveDynamicCharacteristicsCurveManager:
                    return CheckValveDynamicCharacteristicsCurve;
				#endregion

				#region StormCAD 2d Support Element Type Ids 
				case SupportElementType.TwoDDataSource:
					return TwoDDataSource;
				case SupportElementType.DigitalTerrainModelGroup:
					return DigitalTerrainModelGroup;
				case SupportElementType.DigitalTerrainModel:
					return DigitalTerrainModel;
				case SupportElementType.LandCover:
					return LandCover;
				case SupportElementType.ControlCurve:
					return ControlCurve;

				#endregion

				// A miss returns text, not "" or null. The ID is formatted with InvariantCulture
				// so the message does not vary with the current culture. For example, -5 gives
				// "SupportElementTypeID:  -5 not found.", with two spaces after the colon. Callers
				// that test the result must compare it against known names rather than check for
				// emptiness.
				default :
                    return "SupportElementTypeID:  " + supportElementTypeID.ToString(CultureInfo.InvariantCulture) + 
                        " not found.";
            }  // switch
        }
	}
}
