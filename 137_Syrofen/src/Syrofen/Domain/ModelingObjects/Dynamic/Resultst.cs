/*
 * Defines two structs whose only members are string constants used as result field names, and each
 * constant's value is spelled exactly like its own identifier. GarvivikResultFieldName sorts its
 * names under comment headers that name result and statistic interfaces. Most groups have a bare
 * group name, followed by Group_Field names; collection groups add a Count name and item fields
 * prefixed by the collection name. GarvivikScenarioResultFieldName repeats, with identical values,
 * only the scenario-record and statistic names, and leaves out the bare group names. Neither
 * struct has instance fields or methods, so there is no state to share and no call order to keep.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
   /// <summary>
   /// The struct holds only const strings, and a const member belongs to the type, so callers read
   /// GarvivikResultFieldName.Time without creating an instance. C# copies const values into every
   /// assembly that reads them at compile time, so a changed string here takes effect elsewhere
   /// only after those assemblies are rebuilt.
   /// </summary>
   public struct GarvivikResultFieldName {

      /// <summary>
      /// HMIStandardResultRecord uses upper-case HMI, while the scenario names below use Hmi. C#
      /// string equality is ordinal and case-sensitive, so no HMI name ever equals an Hmi name.
      /// </summary>
      public const string HMIStandardResultRecord = "HMIStandardResultRecord";
      /// <summary>
      /// Time comes before every commented group and has no group prefix.
      /// </summary>
      public const string Time = "Time";

      //IHmiScenarioResultRecord

      public const string HmiScenarioResultRecord = "HmiScenarioResultRecord";
      /// <summary>
      /// The bare HmiScenarioResultRecord name just above names the group, and each field joins
      /// that name to the field with an underscore, so RunCompleted becomes
      /// HmiScenarioResultRecord_RunCompleted. The same nine strings reappear in
      /// GarvivikScenarioResultFieldName. Strings compare by value, so a constant from either
      /// struct equals its namesake in the other.
      /// </summary>
      public const string HmiScenarioResultRecord_RunCompleted = "HmiScenarioResultRecord_RunCompleted";
      public const string HmiScenarioResultRecord_ElapsedTime = "HmiScenarioResultRecord_ElapsedTime";
      public const string HmiScenarioResultRecord_TotalNRIterations = "HmiScenarioResultRecord_TotalNRIterations";
      public const string HmiScenarioResultRecord_TotalSystemVolumeChange = "HmiScenarioResultRecord_TotalSystemVolumeChange";
      public const string HmiScenarioResultRecord_TotalGutterVolumeChange = "HmiScenarioResultRecord_TotalGutterVolumeChange";
      public const string HmiScenarioResultRecord_TotalSystemOverflowVolume = "HmiScenarioResultRecord_TotalSystemOverflowVolume";
      public const string HmiScenarioResultRecord_TotalSystemOutflowVolume = "HmiScenarioResultRecord_TotalSystemOutflowVolume";
      public const string HmiScenarioResultRecord_TotalInflowVolume = "HmiScenarioResultRecord_TotalInflowVolume";
      public const string HmiScenarioResultRecord_ContinuityError = "HmiScenarioResultRecord_ContinuityError";

      //IFloodwaveElementResults
      public const string FloodwaveElementResults = "FloodwaveElementResults";
      /// <summary>
      /// The floodwave group has one field name, BranchID, formed with the same Group_Field
      /// pattern.
      /// </summary>
      public const string FloodwaveElementResults_BranchID = "FloodwaveElementResults_BranchID";

      //IEqtwResults
      public const string EqtwResults = "EqtwResults";
      /// <summary>
      /// The Eqtw names use a collection layout instead of Group_Field. A collection's size takes a
      /// Count suffix with no underscore, as in EqtwTailwatersCount. Its item fields take the
      /// collection name as prefix, as in EqtwTailwaters_EqtwTailwaterElevation, and the bare
      /// collection name, EqtwTailwaters, stands on its own.
      /// </summary>
      public const string EqtwTailwatersCount = "EqtwTailwatersCount";
      public const string EqtwTailwaters_EqtwTailwaterElevation = "EqtwTailwaters_EqtwTailwaterElevation";
      public const string EqtwTailwaterCurveList_EqtwHeadwaterElevation = "EqtwTailwaterCurveList_EqtwHeadwaterElevation";
      public const string EqtwTailwaterCurveList_EqtwFlow = "EqtwTailwaterCurveList_EqtwFlow";
      /// <summary>
      /// EqtwTailwaterCurveList repeats that layout: one name for the list, one Count name for its
      /// size, and item names prefixed EqtwTailwaterCurveList_ for headwater elevation and flow.
      /// </summary>
      public const string EqtwTailwaterCurveList = "EqtwTailwaterCurveList";
      public const string EqtwTailwaterCurveListCount = "EqtwTailwaterCurveListCount";
      public const string DummyEqtwData = "DummyEqtwData";
      public const string EqtwTailwaters = "EqtwTailwaters";

      //IStandardNodeResults
      public const string StandardNodeResults = "StandardNodeResults";
      public const string StandardNodeResults_NodeDepth = "StandardNodeResults_NodeDepth";
      public const string StandardNodeResults_HydraulicGrade = "StandardNodeResults_HydraulicGrade";

      //IStorageNodeResults
      public const string StorageNodeResults = "StorageNodeResults";
      public const string StorageNodeResults_StorageNodeIsFloodedEver = "StorageNodeResults_StorageNodeIsFloodedEver";
      /// <summary>
      /// StorageNodeResults_StorageNodeIsFlooded is the leading part of
      /// StorageNodeResults_StorageNodeIsFloodedEver. A match by equality tells them apart, but a
      /// StartsWith match on the shorter name would also accept the longer one.
      /// </summary>
      public const string StorageNodeResults_StorageNodeIsFlooded = "StorageNodeResults_StorageNodeIsFlooded";
      public const string StorageNodeResults_StorageNodeFloodingDepth = "StorageNodeResults_StorageNodeFloodingDepth";
      public const string StorageNodeResults_StorageNodeFreeboardHeight = "StorageNodeResults_StorageNodeFreeboardHeight";
      public const string StorageNodeResults_StorageNodeVolume = "StorageNodeResults_StorageNodeVolume";

      //ICatchbasinNodeResults
      public const string CatchbasinNodeResults = "CatchbasinNodeResults";
      public const string CatchbasinNodeResults_CapturedFlow = "CatchbasinNodeResults_CapturedFlow";
      public const string CatchbasinNodeResults_CaptureEfficiency = "CatchbasinNodeResults_CaptureEfficiency";

      //IStandardLinkResults
      public const string StandardLinkResults = "StandardLinkResults";
      public const string StandardLinkResults_StandardLinkHydraulicGrade = "StandardLinkResults_StandardLinkHydraulicGrade";
      public const string StandardLinkResults_StandardLinkVelocity = "StandardLinkResults_StandardLinkVelocity";
      /// <summary>
      /// These two names carry the prefix StandardLinkDepthResults, though they sit under the
      /// StandardLinkResults header. Filtering names by the StandardLinkResults_ prefix therefore
      /// leaves out StandardLinkDepth and StandardLinkDepthRiseRatio.
      /// </summary>
      public const string StandardLinkDepthResults_StandardLinkDepth = "StandardLinkDepthResults_StandardLinkDepth";
      public const string StandardLinkResults_ConstructedSlope = "StandardLinkResults_ConstructedSlope";
      public const string StandardLinkDepthResults_StandardLinkDepthRiseRatio = "StandardLinkDepthResults_StandardLinkDepthRiseRatio";
      public const string StandardLinkResults_StandardLinkDischarge = "StandardLinkResults_StandardLinkDischarge";

      //IManholeNodeResults
      public const string ManholeNodeResults = "ManholeNodeResults";
      /// <summary>
      /// ManholeNodeResults_Pressure is the leading part of ManholeNodeResults_PressureHead, so
      /// only an exact comparison keeps the two apart.
      /// </summary>
      public const string ManholeNodeResults_Pressure = "ManholeNodeResults_Pressure";
      public const string ManholeNodeResults_PressureHead = "ManholeNodeResults_PressureHead";

      //IStandardConduitResults
      public const string StandardConduitResults = "StandardConduitResults";
      /// <summary>
      /// The conduit names form two matching triples, one for design capacity and one for full
      /// capacity. Each triple has a flow ratio, an excess and the capacity itself, all under the
      /// StandardConduitResults_ prefix; the design one is named CalculatedDesignCapacity, and the
      /// full one plain FullCapacity.
      /// </summary>
      public const string StandardConduitResults_FlowDesignCapacityRatio = "StandardConduitResults_FlowDesignCapacityRatio";
      public const string StandardConduitResults_ExcessDesignCapacity = "StandardConduitResults_ExcessDesignCapacity";
      public const string StandardConduitResults_CalculatedDesignCapacity = "StandardConduitResults_CalculatedDesignCapacity";
      public const string StandardConduitResults_FlowFullCapacityRatio = "StandardConduitResults_FlowFullCapacityRatio";
      public const string StandardConduitResults_ExcessFullCapacity = "StandardConduitResults_ExcessFullCapacity";
      public const string StandardConduitResults_FullCapacity = "StandardConduitResults_FullCapacity";

      //ISectionalLinkResults
      public const string SectionalLinkResults = "SectionalLinkResults";
      /// <summary>
      /// The sectional group holds two layouts. One is a collection named SectionsResults, whose
      /// size is SectionsResultsCount and whose item fields (distance, velocity, flow, hydraulic
      /// grade, depth) are prefixed SectionsResults_. The other is a set of fixed start, middle and
      /// stop entries prefixed SectionalLinkResults_.
      /// </summary>
      public const string SectionsResultsCount = "SectionsResultsCount";
      public const string SectionsResults_SectionResultsDistance = "SectionsResults_SectionResultsDistance";
      public const string SectionsResults_SectionResultsVelocity = "SectionsResults_SectionResultsVelocity";
      public const string SectionsResults_SectionResultsFlow = "SectionsResults_SectionResultsFlow";
      public const string SectionsResults_SectionResultsHydraulicGrade = "SectionsResults_SectionResultsHydraulicGrade";
      public const string SectionsResults_SectionResultsDepth = "SectionsResults_SectionResultsDepth";
      public const string SectionsResults = "SectionsResults";
      /// <summary>
      /// The fixed entries give each of three positions, middle, stop and start, four quantities:
      /// Depth, RENDATIA, Velocity and Discharge, twelve names in all. Each is written as
      /// SectionalLinkResults_, then the position, then Section_, then the quantity.
      /// </summary>
      public const string SectionalLinkResults_MiddleSection_Depth = "SectionalLinkResults_MiddleSection_Depth";
      public const string SectionalLinkResults_StopSection_Depth = "SectionalLinkResults_StopSection_Depth";
      public const string SectionalLinkResults_StartSection_Depth = "SectionalLinkResults_StartSection_Depth";
      public const string SectionalLinkResults_MiddleSection_RENDATIA = "SectionalLinkResults_MiddleSection_RENDATIA";
      public const string SectionalLinkResults_StopSection_RENDATIA = "SectionalLinkResults_StopSection_RENDATIA";
      public const string SectionalLinkResults_StartSection_RENDATIA = "SectionalLinkResults_StartSection_RENDATIA";
      public const string SectionalLinkResults_MiddleSection_Velocity = "SectionalLinkResults_MiddleSection_Velocity";
      public const string SectionalLinkResults_StopSection_Velocity = "SectionalLinkResults_StopSection_Velocity";
      public const string SectionalLinkResults_StartSection_Velocity = "SectionalLinkResults_StartSection_Velocity";
      public const string SectionalLinkResults_MiddleSection_Discharge = "SectionalLinkResults_MiddleSection_Discharge";
      public const string SectionalLinkResults_StopSection_Discharge = "SectionalLinkResults_StopSection_Discharge";
      public const string SectionalLinkResults_StartSection_Discharge = "SectionalLinkResults_StartSection_Discharge";
      /// <summary>
      /// SectionalLinkResults_Section_Count and SectionsResultsCount are different strings, so the
      /// two count names never compare equal.
      /// </summary>
      public const string SectionalLinkResults_Section_Count = "SectionalLinkResults_Section_Count";

      //IStandardInflowNodeResults
      public const string StandardInflowNodeResults = "StandardInflowNodeResults";
      /// <summary>
      /// HasLocalInflow sits among three Total names. The constants fix only the key strings, not
      /// the type of the value stored under each key.
      /// </summary>
      public const string StandardInflowNodeResults_TotalInflowResult = "StandardInflowNodeResults_TotalInflowResult";
      public const string StandardInflowNodeResults_HasLocalInflow = "StandardInflowNodeResults_HasLocalInflow";
      public const string StandardInflowNodeResults_TotalLocalInflowResult = "StandardInflowNodeResults_TotalLocalInflowResult";
      public const string StandardInflowNodeResults_TotalOutflowResult = "StandardInflowNodeResults_TotalOutflowResult";

      //ISurfaceInflowNodeResult
      public const string SurfaceInflowNodeResult = "SurfaceInflowNodeResult";
      /// <summary>
      /// The surface inflow group is written SurfaceInflowNodeResult, singular, while most other
      /// groups end in Results. Its one field is TotalSurfaceInflow.
      /// </summary>
      public const string SurfaceInflowNodeResult_TotalSurfaceInflow = "SurfaceInflowNodeResult_TotalSurfaceInflow";

      //IStandardCatchmentResults
      public const string StandardCatchmentResults = "StandardCatchmentResults";
      /// <summary>
      /// The loss and precipitation names pair a cumulative form with an incremental form, but the
      /// spellings differ: IncrementLoss against IncrementalPrecip. A name cannot be built by
      /// swapping Loss for Precip, so each must be copied exactly.
      /// </summary>
      public const string StandardCatchmentResults_TimeToPeak = "StandardCatchmentResults_TimeToPeak";
      public const string StandardCatchmentResults_RunoffVolume = "StandardCatchmentResults_RunoffVolume";
      public const string StandardCatchmentResults_RunoffPeakDischarge = "StandardCatchmentResults_RunoffPeakDischarge";
      /// <summary>
      /// CompositeCn and CompositeTc are distinct keys that differ only in their last two letters.
      /// </summary>
      public const string StandardCatchmentResults_CompositeCn = "StandardCatchmentResults_CompositeCn";
      public const string StandardCatchmentResults_CompositeTc = "StandardCatchmentResults_CompositeTc";
      public const string StandardCatchmentResults_CumulativeLoss = "StandardCatchmentResults_CumulativeLoss";
      public const string StandardCatchmentResults_IncrementLoss = "StandardCatchmentResults_IncrementLoss";
      public const string StandardCatchmentResults_CumulativePrecip = "StandardCatchmentResults_CumulativePrecip";
      public const string StandardCatchmentResults_IncrementalPrecip = "StandardCatchmentResults_IncrementalPrecip";

      //ILostFlowResults
      public const string LostFlowResults = "LostFlowResults";
      /// <summary>
      /// The lost-flow group has a single field, whose name repeats the word Result:
      /// LostFlowResults_ResultLostFlow.
      /// </summary>
      public const string LostFlowResults_ResultLostFlow = "LostFlowResults_ResultLostFlow";

      //IPumpResults
      public const string PumpResults = "PumpResults";
      /// <summary>
      /// The pump names cover the downstream and upstream heads, discharge and PumpHead. The
      /// PumpHead key is the only one whose field part repeats the word Pump.
      /// </summary>
      public const string PumpResults_DownstreamHead = "PumpResults_DownstreamHead";
      public const string PumpResults_UpstreamHead = "PumpResults_UpstreamHead";
      public const string PumpResults_PumpDischarge = "PumpResults_PumpDischarge";
      public const string PumpResults_PumpHead = "PumpResults_PumpHead";

      //IWaterQualityResults
      public const string WaterQualityResults = "WaterQualityResults";
      /// <summary>
      /// Water quality follows the collection layout. PollutantsCollectionCount names the number of
      /// pollutants, and the item fields for ID and concentration are prefixed
      /// PollutantsCollection_. The bare PollutantsCollection name comes after them.
      /// </summary>
      public const string PollutantsCollectionCount = "PollutantsCollectionCount";
      public const string PollutantsCollection_PollutantID = "PollutantsCollection_PollutantID";
      public const string PollutantsCollection_PollutantConcentration = "PollutantsCollection_PollutantConcentration";
      public const string PollutantsCollection = "PollutantsCollection";

      //Specific Hydraulic Results Module Result Fields

      //IStandardLinkStatistics
      public const string StandardLinkStatistics = "StandardLinkStatistics";
      /// <summary>
      /// In each statistic group from here on, every maximum is paired with a TimeTo name, for
      /// example LinkMaxFlow with LinkTimeToMaxFlow. Every field name in these groups also appears,
      /// with the same value, in GarvivikScenarioResultFieldName.
      /// </summary>
      public const string StandardLinkStatistics_LinkTimeToMaxVelocity = "StandardLinkStatistics_LinkTimeToMaxVelocity";
      public const string StandardLinkStatistics_LinkMaxVelocity = "StandardLinkStatistics_LinkMaxVelocity";
      public const string StandardLinkStatistics_LinkTimeToMaxFlow = "StandardLinkStatistics_LinkTimeToMaxFlow";
      public const string StandardLinkStatistics_LinkMaxFlow = "StandardLinkStatistics_LinkMaxFlow";

      //IStandardStatistics
      public const string StandardStatistics = "StandardStatistics";
      /// <summary>
      /// StandardStatistics holds only the RENDATIA pair. The word RENDATIA also appears in the
      /// fixed start, middle and stop section names of the sectional group.
      /// </summary>
      public const string StandardStatistics_TimeToMaximumRENDATIA = "StandardStatistics_TimeToMaximumRENDATIA";
      public const string StandardStatistics_MaximumRENDATIA = "StandardStatistics_MaximumRENDATIA";

      //IStandardNodeStatistics
      public const string StandardNodeStatistics = "StandardNodeStatistics";
      public const string StandardNodeStatistics_MaximumOverflow = "StandardNodeStatistics_MaximumOverflow";
      /// <summary>
      /// This group mixes spellings, such as TimeToMaxOutflow beside TimeToMaximumOverflow and
      /// MaximumOutflow beside TimeToMaxInflow. Each name has to be matched exactly and cannot be
      /// built from a single pattern.
      /// </summary>
      public const string StandardNodeStatistics_TimeToMaxOutflow = "StandardNodeStatistics_TimeToMaxOutflow";
      public const string StandardNodeStatistics_TimeToMaxInflow = "StandardNodeStatistics_TimeToMaxInflow";
      public const string StandardNodeStatistics_MaximumOutflow = "StandardNodeStatistics_MaximumOutflow";
      public const string StandardNodeStatistics_MaximumInflow = "StandardNodeStatistics_MaximumInflow";
      public const string StandardNodeStatistics_TimeToMaximumOverflow = "StandardNodeStatistics_TimeToMaximumOverflow";

      //IStandardCatchbasinStatistics
      public const string StandardCatchbasinStatistics = "StandardCatchbasinStatistics";
      /// <summary>
      /// The catchbasin statistics cover captured flow and inlet flow, each as a maximum and a
      /// TimeToMaximum name spelled out in full.
      /// </summary>
      public const string StandardCatchbasinStatistics_TimeToMaximumCapturedFlow = "StandardCatchbasinStatistics_TimeToMaximumCapturedFlow";
      public const string StandardCatchbasinStatistics_MaximumCapturedFlow = "StandardCatchbasinStatistics_MaximumCapturedFlow";
      public const string StandardCatchbasinStatistics_TimeToMaximumInletFlow = "StandardCatchbasinStatistics_TimeToMaximumInletFlow";
      public const string StandardCatchbasinStatistics_MaximumInletFlow = "StandardCatchbasinStatistics_MaximumInletFlow";

      //IStandardStorageNodeStatistics
      public const string StandardStorageNodeStatistics = "StandardStorageNodeStatistics";
      /// <summary>
      /// The storage statistics pair TimeToMaximumStorage with MaximumStorage, and these two close
      /// GarvivikResultFieldName.
      /// </summary>
      public const string StandardStorageNodeStatistics_TimeToMaximumStorage = "StandardStorageNodeStatistics_TimeToMaximumStorage";
      public const string StandardStorageNodeStatistics_MaximumStorage = "StandardStorageNodeStatistics_MaximumStorage";
   }

   //Public Constants
   #region Constants for Field Name Scenario Result Values
   public struct GarvivikScenarioResultFieldName {

      //From IHmiScenarioResultRecord
      public const string HmiScenarioResultRecord_RunCompleted = "HmiScenarioResultRecord_RunCompleted";
      /// <summary>
      /// Every constant in this struct repeats a name from GarvivikResultFieldName with the same
      /// string, so comparing it with its namesake gives equality. If a value is edited in one
      /// struct and not the other, the two names stop comparing equal. The struct leaves out Time,
      /// the bare group names and all per-element result groups, and keeps the nine scenario-record
      /// fields and the statistic fields.
      /// </summary>
      public const string HmiScenarioResultRecord_ElapsedTime = "HmiScenarioResultRecord_ElapsedTime";
      public const string HmiScenarioResultRecord_TotalNRIterations = "HmiScenarioResultRecord_TotalNRIterations";
      public const string HmiScenarioResultRecord_TotalSystemVolumeChange = "HmiScenarioResultRecord_TotalSystemVolumeChange";
      public const string HmiScenarioResultRecord_TotalGutterVolumeChange = "HmiScenarioResultRecord_TotalGutterVolumeChange";
      public const string HmiScenarioResultRecord_TotalSystemOverflowVolume = "HmiScenarioResultRecord_TotalSystemOverflowVolume";
      public const string HmiScenarioResultRecord_TotalSystemOutflowVolume = "HmiScenarioResultRecord_TotalSystemOutflowVolume";
      public const string HmiScenarioResultRecord_TotalInflowVolume = "HmiScenarioResultRecord_TotalInflowVolume";
      public const string HmiScenarioResultRecord_ContinuityError = "HmiScenarioResultRecord_ContinuityError";

      //IStandardLinkStatistics
      public const string StandardLinkStatistics_LinkTimeToMaxVelocity = "StandardLinkStatistics_LinkTimeToMaxVelocity";
      /// <summary>
      /// The statistic names below keep the same groups and the same order as their copies in
      /// GarvivikResultFieldName.
      /// </summary>
      public const string StandardLinkStatistics_LinkMaxVelocity = "StandardLinkStatistics_LinkMaxVelocity";
      public const string StandardLinkStatistics_LinkTimeToMaxFlow = "StandardLinkStatistics_LinkTimeToMaxFlow";
      public const string StandardLinkStatistics_LinkMaxFlow = "StandardLinkStatistics_LinkMaxFlow";

      //IStandardStatistics
      public const string StandardStatistics_TimeToMaximumRENDATIA = "StandardStatistics_TimeToMaximumRENDATIA";
      /// <summary>
      /// This is the same RENDATIA pair as in the first struct, with identical strings.
      /// </summary>
      public const string StandardStatistics_MaximumRENDATIA = "StandardStatistics_MaximumRENDATIA";

      //IStandardNodeStatistics
      public const string StandardNodeStatistics_MaximumOverflow = "StandardNodeStatistics_MaximumOverflow";
      public const string StandardNodeStatistics_TimeToMaxOutflow = "StandardNodeStatistics_TimeToMaxOutflow";
      public const string StandardNodeStatistics_TimeToMaxInflow = "StandardNodeStatistics_TimeToMaxInflow";
      public const string StandardNodeStatistics_MaximumOutflow = "StandardNodeStatistics_MaximumOutflow";
      public const string StandardNodeStatistics_MaximumInflow = "StandardNodeStatistics_MaximumInflow";
      /// <summary>
      /// Like its copy, the node statistics group mixes Max and Maximum spellings, and both structs
      /// must keep them identical to stay equal.
      /// </summary>
      public const string StandardNodeStatistics_TimeToMaximumOverflow = "StandardNodeStatistics_TimeToMaximumOverflow";

      //IStandardCatchbasinStatistics
      public const string StandardCatchbasinStatistics_TimeToMaximumCapturedFlow = "StandardCatchbasinStatistics_TimeToMaximumCapturedFlow";
      public const string StandardCatchbasinStatistics_MaximumCapturedFlow = "StandardCatchbasinStatistics_MaximumCapturedFlow";
      public const string StandardCatchbasinStatistics_TimeToMaximumInletFlow = "StandardCatchbasinStatistics_TimeToMaximumInletFlow";
      public const string StandardCatchbasinStatistics_MaximumInletFlow = "StandardCatchbasinStatistics_MaximumInletFlow";

      //IStandardStorageNodeStatistics
      public const string StandardStorageNodeStatistics_TimeToMaximumStorage = "StandardStorageNodeStatistics_TimeToMaximumStorage";
      /// <summary>
      /// MaximumStorage closes both structs, in the same position after TimeToMaximumStorage.
      /// </summary>
      public const string StandardStorageNodeStatistics_MaximumStorage = "StandardStorageNodeStatistics_MaximumStorage";
      }
   #endregion
}
