#region Comments

//...1.........2.........3.........4.........5.........6.........7.........8.........9.........10........11........12
//345678901234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890123456

#endregion

#region Using Directives


#endregion

namespace Syrofen.StormSewer
{
   /// <summary>
   /// Collects the storm sewer choice enums for orifices, outlets, pumps, weirs, storage, runoff
   /// and related settings. None of them assigns explicit values, so each member's number is its
   /// position counted from 0, and an unset field holds the first member. Reordering members or
   /// inserting one before the end changes the numbers of those that follow.
   /// </summary>
   public enum OrificeTypeEnum
   {
      CircularOrificeType,
      AreaOrificeType
   }

   public enum OutletStructureTypeEnum
   {
      OrificeType,
      RiserType,
      WeirType,
      RatingTableType
   }

   /// <summary>
   /// NoResultsType is 0, so the default value of this type is the no-results choice.
   /// </summary>
   public enum OutputOptionsTypeEnum
   {
      NoResultsType,
      ResultsType
   }

   public enum PatternFormatEnum
   {
      Continuous,
      StepWise
   }

   /// <summary>
   /// Lists 32 pond maker failure cases. NoDesignScenarios is 0 and the last member,
   /// ResultsDoNotExist, is 31.
   /// </summary>
   public enum PondMakerExceptionEnum
   {
      NoDesignScenarios,
      NoDesignScenarioAssigned,
      NoTargetScenarioAssigned,
      NoTargetElementAssigned,
      NoHydrographAssigned,
      PondVolumeTypeSetToNoVolume,
      PondElevationVolumeCurveInvalid,
      NoResultsForScenario,
      UnexpectedNoResultsFound,
      HydrographNeedsAtLeastTwoPoints,
      MissingResultsForElement,
      NoResultsForOutletStruture,
      NoValidPond,
      UserDefinedTargetFlowInvalid,
      PondVolumeNotIncreasing,
      PondElevationNotIncreasing,
      InitialWaterElevationBelowPond,
      InitialWaterElevationAbovePond,
      InactiveDesignPond,
      MissingResultsStep1,
      MissingResultsStep2,
      MissingResultsStep3,
      MissingTargetResultsStep1,
      /// <summary>
      /// This member (23) and ModifiedRationalCatchmentRequired (24) are separate values, so a
      /// switch over this enum must handle each one.
      /// </summary>
      CatchmentRequiredForModifiedRational,
      ModifiedRationalCatchmentRequired,
      OutletStructureGraphNotFoundForReport,
      InactiveTargetElement,
      // A design or target scenario without pond results, after a compute just run or not (202's pond maker calculator).
      ScenarioDesignRunDidNotHaveResults,
      ScenarioDidNotHaveResults,
      // No results of an outlet structure, of the pond maker worksheet's run, or of a named element (204's pond maker engine wrapper).
      OutletStructureResultsDoNotExist,
      PondMakerResultsDoNotExist,
      ResultsDoNotExist
   }

   public enum PondOutletDataTypeEnum
   {
      PondCompositeOutletType,
      NoPondOutletType
   }

   public enum PumpCurveTypeEnum
   {
      OfflineVolumeFlowType,
      InlineDepthFlowType,
      InlineHeadFlowType,
      InlineVSDType
   }

   /// <summary>
   /// PumpInitialOnType is 0, so an unset value of this type means the on setting, not off.
   /// </summary>
   public enum PumpInitialSettingEnum
   {
      PumpInitialOnType,
      PumpInitialOffType
   }

   public enum RectangularWeirTypeEnum
   {
      SupressedType,
      ContractedType
   }

   public enum RiserTypeEnum
   {
      StandPipeType,
      InletBoxType
   }

   /// <summary>
   /// NoRunoffMethodType is 3 rather than 0, so a default-initialized field holds
   /// UnitHydrographTypeType instead of the no-method value; RationalMethodType is last, at 4.
   /// </summary>
   public enum RunoffMethodTypeEnum
   {
      UnitHydrographTypeType,
      EpaSwmmRunoffMethodType,
      UserDefinedHydrographType,
      NoRunoffMethodType,
      RationalMethodType
   }

   public enum ScsUnitHydrographMethodTypeEnum
   {
      DefaultCurvilinearType,
      TriangularType,
      DimensionlessUnitHydrographType
   }

   public enum StartControlStructureTypeEnum
   {
      SideType,
      InlineType
   }

   public enum StartingWSTypeEnum
   {
      PondInvertType,
      UserDefinedWSElevationType
   }

   public enum StorageChamberTypeEnum
   {
      CircularPipeStorageType,
      BoxPipeStorageType,
      LevelWidthStorageType,
      PipeArchStorageType,
      VolumePerLengthStorageType
   }

   public enum StructureShapeTypeEnum
   {
      CircularStructureType,
      BoxStructureType
   }

   public enum SubareaRoutingEnum
   {
      ImperviousType,
      PerviousType,
      OutletType
   }

   /// <summary>
   /// Here too the no-storage member is not first: NoStorageType is 2, and an unset field reads as
   /// DefaultStorageEquationType (0).
   /// </summary>
   public enum SurfaceStorageTypeEnum
   {
      DefaultStorageEquationType,
      SurfaceDepthAreaType,
      NoStorageType,
      SurfaceConstantAreaType
   }

   public enum TransitionTypeEnum
   {
      GradualType,
      AbruptType
   }

   /// <summary>
   /// Distinct from ScsUnitHydrographMethodTypeEnum, although both have three members numbered 0 to
   /// 2. A cast between them compiles but pairs unrelated names, such as ScsUnitHydrographType with
   /// TriangularType at 1.
   /// </summary>
   public enum UnitHydrographMethodTypeEnum
   {
      GenericUnitHydrographType,
      ScsUnitHydrographType,
      RTKUnitHydrographType
   }

   public enum UnitSanitaryLoadTypeEnum
   {
      AreaBasedType,
      CountBasedType,
      DischargeBasedType,
      PopulationBasedType
   }

   public enum WashoffFunctEnum
   {
      ExponentialFunctType,
      RatingCurveFunctType,
      EmcFunctType
   }

   /// <summary>
   /// Being last at 3, BroadCrestedWeirType leaves VNotchWeirType, IrregularWeirType and
   /// RectangularWeirType at 0, 1 and 2.
   /// </summary>
   public enum WeirTypeEnum
   {
      VNotchWeirType,
      IrregularWeirType,
      RectangularWeirType,
      // The broad-crested weir that the outlet structure property grid gives a discharge coefficient.
      BroadCrestedWeirType
   }

   public enum WetWellVolumeEnum
   {
      WetWellDepthAreaType,
      WetWellConstantAreaType,
      WetWellVolumeFunctionType
   }
}
