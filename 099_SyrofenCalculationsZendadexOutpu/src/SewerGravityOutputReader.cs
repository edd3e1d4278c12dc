/*
 * Turns a result field name plus an element kind into a numeric field index, checks element ids
 * against the header's id-to-index maps, and hands out four section readers for one output file.
 * The header, time-step, statistics and footer readers are each built on first access over the
 * same FileStream, with this reader passed in, and then kept, so all four share one stream. The
 * validity checks and the profile call go through the Header and Dynamic properties, so they
 * create those readers if none exist yet. The same index can stand for different fields on
 * different element kinds, so an index only means something together with the kind it was asked
 * for.
 */
using System.Data;
using Syrofen.Calculations.StormSewer.OutputReader;
namespace Syrofen.Calculations.Zendadex.OutputReader
{
	public class SewerGravityOutputReader : GravityOutputReaderBase
	{
		#region Private Data

		/// <summary>
		/// Each of these four fields stays null until its property is first read; the property then
		/// builds the section reader and keeps it for every later call.
		/// </summary>
		private IGravityOutputReaderHeaderItem m_header;
		private GravityTimeStepOutputReaderBase m_dynamic;

		private IGravityOutputReaderItem m_statistics;
		private IGravityOutputReaderFooterItem m_footer;
		#endregion

		/// <summary>
		/// Does no work; no section reader exists until one of the four properties is read.
		/// </summary>
		public SewerGravityOutputReader()
		{}

		/// <summary>
		/// Resolves the index by a switch on the exact, case-sensitive field name, where several
		/// names often share one case and many cases branch on elementResultType. Any name not
		/// listed falls to the default and returns -1, so a caller must check for -1 before using
		/// the result as an offset. For example, "GVFConduitResults_DepthIn" gives 1 for any kind,
		/// while "GVFGravityStructureDownstreamResults_DownstreamConduitDepth" also gives 1.
		/// </summary>
		public override int CalculateResultFieldIndex(ElementResultType elementResultType, string resultFieldName)
		{
			switch (resultFieldName)
			{
				//All
				case "BasicSurchargedResults_IsSurcharged":
					// The surcharge flags sit at 47 and 48 whatever the element kind.
					return 47;
				case "BasicSurchargedResults_IsEverSurcharged":
					return 48;
					
				//Nodes
				case "BoundingDepthResults_DepthIn":
				case "GVFGravityNodeResults_DepthIn":
					// A GravityNode keeps depth in and out at 0 and 1, and every other kind is
					// shifted up by one. A Conduit asking for DepthIn gets 1, and for DepthOut it
					// gets 2.
					return elementResultType == ElementResultType.GravityNode ? 0 : 1;
				case "BoundingDepthResults_DepthOut":
				case "GVFGravityNodeResults_DepthOut":
					return elementResultType == ElementResultType.GravityNode ? 1 : 2;
				case "GVFGravityNodeResults_HydraulicGradeLineIn":
					return 2;
				case "GVFGravityNodeResults_HydraulicGradeLineOut":
					return 3;
				case "BoundingVelocityResults_VelocityIn":
				case "GVFGravityNodeResults_VelocityIn":
					return elementResultType == ElementResultType.GravityNode ? 4 : 5;
				case "BoundingVelocityResults_VelocityOut":
				case "GVFGravityNodeResults_VelocityOut":
					return elementResultType == ElementResultType.GravityNode ? 5 : 6;
				case "GVFGravityNodeResults_SpecificEnergyIn":
					return 16;
				case "GVFGravityNodeResults_SpecificEnergyOut":
					return 17;
				case "GVFGravityNodeResults_TotalFlowIn":
				case "FlowInResults_TotalFlowIn":
					return 33;
				case "GVFGravityStructureDownstreamResults_InvertElevationOut":
					return 43;
				case "GravityStructureResults_CalculatedStation":
					return 37;
				case "GVFGravityNodeInvertResults_InvertInElevation1":
					// The five invert elevations run from 38 to 42 on a GravityNode and from 12 to
					// 16 on any other kind. For example, InvertInElevation3 gives 40 for a node
					// and 14 for a Conduit.
					return elementResultType == ElementResultType.GravityNode ? 38 : 12;
				case "GVFGravityNodeInvertResults_InvertInElevation2":
					return elementResultType == ElementResultType.GravityNode ? 39 : 13;
				case "GVFGravityNodeInvertResults_InvertInElevation3":
					return elementResultType == ElementResultType.GravityNode ? 40 : 14;
				case "GVFGravityNodeInvertResults_InvertInElevation4":
					return elementResultType == ElementResultType.GravityNode ? 41 : 15;
				case "GVFGravityNodeInvertResults_InvertInElevation5":
					return elementResultType == ElementResultType.GravityNode ? 42 : 16;
				case"BasicOverflowingResults_IsOverflowing":
					return 44;
				case"BasicOverflowingResults_EverOverflowing":
					return 45;
					 
					
				//Diversions and nodes
				case "GVFDivertedFlowResults_GlobalDivertedFlowIn":
					// A GravityNode and every other kind use separate index sets for diversion
					// results. GlobalDivertedFlowIn gives 10 on a node and 9 otherwise.
					return elementResultType == ElementResultType.GravityNode ? 10 : 9;
				case "GVFDivertedFlowResults_LocalDivertedFlowIn":
					return elementResultType == ElementResultType.GravityNode ? 12 : 5;
				case "GVFDivertedFlowResultsOut_NonDivertedFlowOut":
					return elementResultType == ElementResultType.GravityNode ? 13 : 6;
				case "GVFDivertedFlowResultsOut_PercentDivertedOut":
					return elementResultType == ElementResultType.GravityNode ? 14 : 7;
				case "GVFDivertedFlowResults_TotalDivertedFlowIn":
					return elementResultType == ElementResultType.GravityNode ? 31 : 8;
				case "GVFDivertedFlowResultsOut_DivertedFlowOut":
					return elementResultType == ElementResultType.GravityNode ? 7 : 8;

				//Pump station nodes
				case "GVFPressureNodeResults_TotalPumpedFlow":
				case "GVFPressureNodeResults_SystemPumpedFlow":
					// Both pumped-flow names share one three-way choice: 30 for a GravityNode, 21
					// for a Conduit, and 27 for any other kind.
					if (elementResultType == ElementResultType.GravityNode) return 30;
					return elementResultType == ElementResultType.Conduit 
					       	? 21 
					       	: 27;

				//Sanitary flow nodes
				case"SanitaryFlowResults_SanitaryPopulation":
					return elementResultType == ElementResultType.GravityNode ? 18 : 0;
				case "SanitaryFlowResults_SanitaryServiceArea":
					return elementResultType == ElementResultType.GravityNode ? 20 : 1;
				case "SanitaryFlowResults_SanitaryBaseLoad":
					return elementResultType == ElementResultType.GravityNode ? 21 : 2;
				case "SanitaryFlowResults_SanitaryAdjustedPopulation":
					return elementResultType == ElementResultType.GravityNode ? 19 : 3;

				//System flow nodes
				case "SystemFlowResults_SystemAdditionalInfiltration":
					// The eight system-flow names follow one pattern, going up by one in case
					// order for each kind: Conduit 24 to 31, GravityNode 22 to 29, and any other
					// kind 19 to 26. For example, SystemKnownFlow gives 28 for a Conduit, 26 for a
					// GravityNode and 23 otherwise.
					if (elementResultType == ElementResultType.Conduit) return 24;
					return elementResultType == ElementResultType.GravityNode  
					       		? 22 
					       		: 19;
				case "SystemFlowResults_SystemAdjustedPopulation":
					if (elementResultType == ElementResultType.Conduit) return 25;
					return elementResultType == ElementResultType.GravityNode
					       		? 23
					       		: 20;
				case "SystemFlowResults_SystemInfiltration":
					if (elementResultType == ElementResultType.Conduit) return 26;
					return elementResultType == ElementResultType.GravityNode
					       		? 24
					       		: 21;
				case "SystemFlowResults_SystemInflow":
					if (elementResultType == ElementResultType.Conduit) return 27;
					return elementResultType == ElementResultType.GravityNode
					       		? 25
					       		: 22;
				case "SystemFlowResults_SystemKnownFlow":
					if (elementResultType == ElementResultType.Conduit) return 28;
					return elementResultType == ElementResultType.GravityNode
					       		? 26
					       		: 23;
				case "SystemFlowResults_SystemPopulation":
					if (elementResultType == ElementResultType.Conduit) return 29;
					return elementResultType == ElementResultType.GravityNode
					       		? 27
					       		: 24;
				case "SystemFlowResults_SystemServiceArea":
					if (elementResultType == ElementResultType.Conduit) return 30;
					return elementResultType == ElementResultType.GravityNode
					       		? 28
					       		: 25;
				case "SystemFlowResults_SystemTotalInfiltration":
					if (elementResultType == ElementResultType.Conduit) return 31;
					return elementResultType == ElementResultType.GravityNode
					       		? 29
					       		: 26;

				//Diversions
				case "GVFDivertedFlowResultsOut_TotalDivertedVolume":
					// These three give the same index for every element kind.
					return 1;
				case "GVFGravityNodeResults_TotalVolumeIn":
					return 2;
				case "GVFGravityNodeResults_TotalFlowOut":
					return 32;

				//Flow Summary Results
				case "FlowSummaryResults_TotalSanitaryFlow":
					// Unlike the system-flow cases, the flow-summary indices do not step evenly.
					// Conduits use 33, 34 and 32, gravity nodes use 35, 36 and 34, and other kinds
					// use 28, 10 and 18, for sanitary, wet-weather and hydrograph volume in turn.
					if (elementResultType == ElementResultType.Conduit) return 33;
					return elementResultType == ElementResultType.GravityNode
					       		? 35
					       		: 28;

				case "FlowSummaryResults_TotalWetWeatherFlow":
					if (elementResultType == ElementResultType.Conduit) return 34;
					return elementResultType == ElementResultType.GravityNode
					       		? 36
					       		: 10;

				case "FlowSummaryResults_TotalHydrographVolume":
					if (elementResultType == ElementResultType.Conduit) return 32;
					return elementResultType == ElementResultType.GravityNode
					       		? 34
					       		: 18; 

				//Hydraulic Desing Structures
				case "GVFGravityStructureDownstreamResults_DownstreamConduitDepth":
					return 1;

				//Headloss
				case "BasicHeadlossResults_Headloss":
				case "GravityStructureResults_Headloss":
					return 6;
				
				//Other
				case "BasicVolumeResults_Volume":
					// From here to CulvertControlType, each name maps to a fixed index that does
					// not depend on the element kind.
					return 46;
				case "EntranceLossControlType":
					return 49;
				case "Hec22ThirdEditionNodeResults_EntranceLoss":
					return 50;
				case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
					return 51;
				case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
					return 52;
				case "Hec22ThirdEditionNodeResults_HasAngledInflow":
					return 53;
				case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
					return 54;
				case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
					return 56;
				case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
					return 57;
				case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
					return 58;
				case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
					return 59;
				case "GVFAashtoHeadlossResults_ContractionLoss":
					return 60;
				case "GVFAashtoHeadlossResults_BendLossControllingPipe":
					return 61;
				case "GVFAashtoHeadlossResults_BendLossPipeAngle":
					return 62;
				case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
					return 63;
				case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
					return 64;
				case "GVFAashtoHeadlossResults_BendLossCoefficient":
					return 65;
				case "GVFAashtoHeadlossResults_BendLoss":
					return 66;
				case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
					return 67;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
					return 68;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
					return 69;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
					return 70;
				case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
					return 71;
				case "GVFAashtoHeadlossResults_ExpansionLoss":
					return 72;
				case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
					return 73;
				case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
					return 74;
				case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
					return 75;
				case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
					return 76;
				case "GVFAashtoHeadlossResults_AdjustedHeadloss":
					return 77;
				case "GVFAashtoHeadlossResults_BendLossConduitFlow":
					return 78;
				case "CulvertControlType":
					return 46;

				//Conduits
				case "BasicVelocityResults_Velocity":
				case "GVFConduitResults_AverageVelocity":
					// The conduit cases below return fixed indices unless they test
					// elementResultType themselves.
					return 0;
				case "GVFConduitResults_DepthIn":
					return 1;
				case "GVFConduitResults_DepthOut":
					return 2;
				case "GVFConduitResults_HydraulicGradeIn":
				case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
					// A Conduit gets 3 for grade in and 4 for grade out, and a GravityNode gets 2
					// and 3. Any other kind gets 1 for both the in and out names.
					if (elementResultType == ElementResultType.Conduit) return 3;
					return elementResultType == ElementResultType.GravityNode ? 2 : 1;
				case "GVFConduitResults_HydraulicGradeOut":
				case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
					if (elementResultType == ElementResultType.Conduit) return 4;
					return elementResultType == ElementResultType.GravityNode ? 3 : 1;
				case "GVFConduitResults_VelocityIn":
					return 5;
				case "GVFConduitResults_VelocityOut":
					return 6;
				case "GVFConduitResults_HasHydraulicJump":
					return 9;
				case "GVFConduitResults_FrictionSlope":
					return 10;
				case "GVFConduitInfiltrationResults_LocalAdditionalInfiltration":
					return 11;
				case "GVFConduitInfiltrationResults_LocalInfiltration":
					return 12;
				case "GVFConduitInfiltrationResults_LocalTotalInfiltration":
					return 13;
				case "GVFConduitResults_NormalDepth":
					return 14;
				case "GVFConduitResults_CriticalDepth":
					return 15;
				case "GVFConduitResults_FroudeNumber":
					return 16;
				case "MiddleDepthResults_DepthMiddle":
				case "GVFConduitResults_DepthMiddle":
					return 41;
				case "MiddleVelocityResults_VelocityMiddle":
				case "GVFConduitResults_VelocityMiddle":
					return 42;
				case "MiddleHydraulicGradeResults_HydraulicGradeMiddle":
				case "GVFConduitResults_HydraulicGradeMiddle":
					return 43;
				case "MiddleEnergyGradeResults_EnergyGradeLineMiddle":
				case "GVFConduitResults_EnergyGradeLineMiddle":
					return 44;
				case "MiddleFroudeNumberResults_FroudeNumberMiddle":
				case "GVFConduitResults_FroudeNumberMiddle":
					return 45;
				case "GVFTractiveStressResults_CalculatedTractiveStress":
					return 37;
				case "GVFTractiveStressResults_TractiveStressEverExceeded":
				case "GVFTractiveStressResults_TractiveStressTargetExceeded":
					return 38;
				case "GVFTractiveStressResults_TractiveHydraulicRadius":
					return 39;
				case "ControlStructureResults_IsControlSubmerged":
				case "ControlStructureResults_IsControlEverSubmerged":
					return 40;
				case "GVFConduitResults_TravelTime":
					return 17;
				case "BasicPipeFlowTimeResults_PipeFlowTime":
				case "GVFConduitResults_PipeFlowTime":
					return 18;
				case "GVFConduitResults_ProfileDescription":
					return 19;
				case "BoundingSpecificEnergyResults_SpecificEnergyIn":
				case "GVFConduitResults_SpecificEnergyIn":
					// Conduits keep specific energy at 22 and 23. Every other kind gets 16 and 17,
					// the same indices the GVFGravityNodeResults specific-energy cases return.
					return elementResultType == ElementResultType.Conduit ? 22 : 16;
				case "BoundingSpecificEnergyResults_SpecificEnergyOut":
				case "GVFConduitResults_SpecificEnergyOut":
					return elementResultType == ElementResultType.Conduit ? 23 : 17;
				case "GVFConduitResults_Flow":
					// Conduit flow sits at 36, and any other kind reads it at 0.
					return elementResultType == ElementResultType.Conduit ? 36 : 0;
				case "GVFHec22PipeResults_DownstreamStructure":
					return 49;
				case "GVFHec22PipeResults_DownStructEquivDiameter":
					return 50;
				case "DownStructBenching":
					return 51;
				case "GVFHec22PipeResults_DownStructRendatiaIn":
					return 55;
				case "GVFHec22PipeResults_DownStructRendatiaOut":
					return 53;
				case "GVFHec22PipeResults_DownStructEglIn":
					return 56;
				case "GVFHec22PipeResults_DownStructEglOut":
					return 54;
				case "GVFHec22PipeResults_DownstreamConduit":
					return 57;
				case "DownConduitFlowType":
					return 58;
				case "GVFHec22PipeResults_DownConduitRise":
					return 59;
				case "GVFHec22PipeResults_DownConduitFlow":
					return 60;
				case "GVFHec22PipeResults_DownConduitVelocity":
					return 61;
				case "GVFHec22PipeResults_DownConduitVelocityHead":
					return 62;
				case "GVFHec22PipeResults_EquivalentDiameter":
					return 63;
				case "GVFHec22PipeResults_StructurePlungingDepth":
					return 52;
				case "GVFHec22PipeResults_InitialHeadlossCoefficient":
					return 64;
				case "GVFHec22PipeResults_UsesDiameterCorrection":
					return 65;
				case "GVFHec22PipeResults_DiameterCorrectionFactor":
					return 66;
				case "GVFHec22PipeResults_UsesFlowDepthCorrection":
					return 67;
				case "GVFHec22PipeResults_FlowDepthCorrectionFactor":
					return 68;
				case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor":
					return 69;
				case "GVFHec22PipeResults_RelativeFlowCorrectionFactor":
					return 70;
				case "GVFHec22PipeResults_UsesPlungingCorrectionFactor":
					return 71;
				case "GVFHec22PipeResults_PlungingFlowCorrectionFactor":
					 return 77;
				case "GVFHec22PipeResults_BenchingCorrectionFactor":
					return 72;
				case "GVFHec22PipeResults_AdjustedHeadlossCoefficient":
					return 73;
				case "GVFHec22PipeResults_ConduitSpecificHec22Headloss":
					return 74;
				case "GVFHec22PipeResults_DownConduitEquivalentDiameter":
					return 76;
				case "GVFHec22PipeResults_DownConduitDepth":
					return 75;

				//Conduits with Loss
				case "Hec22ThirdEditionLinkResults_HasAngledInflow":
					return 78;
				case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
					return 80;
				case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
					return 81;
				case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
					return 83;
				case "Hec22ThirdEditionLinkResults_ExitLoss":
					return 85;

				//Conduit Profile Collection
				case "GVFConduitProfileCollectionCount":
				case "GVFConduitProfileCollection_Length":
					// The profile count and the profile length both resolve to 87.
					return 87;

				//Boundary nodes
				case "BasicDepthResults_Depth":
				case "GVFOutfallResults_Depth":
					return 0;
				case "BasicFlowResults_Flow":
					// Boundary reads flow at 3, and DiversionLink and PumpStation read it at 0.
					// Every other kind, GravityNode and Conduit included, gets 36.
					if (elementResultType == ElementResultType.Boundary) return 3;
					if (elementResultType == ElementResultType.DiversionLink) return 0;
					if (elementResultType == ElementResultType.PumpStation) return 0;
					return 36;
				case "GVFOutfallResults_Flow":
				case "WetWellResults_TotalFlowOut":
					return 3;
				case "FlowOutResults_TotalFlowOut":
					// Boundary gives 3, GravityNode gives 32 and any other kind gives 36. The
					// GravityNode value matches the GVFGravityNodeResults_TotalFlowOut case.
					if (elementResultType == ElementResultType.Boundary) return 3;
					return elementResultType == ElementResultType.GravityNode
					       		? 32
					       		: 36;
				case "BasicEnergyGradeLineResults_EnergyGradeLine":
				case "GVFOutfallResults_EnergyGradeLine":
					return 2;
				case "BasicHydraulicGradeResults_HydraulicGrade":
				case "GVFOutfallResults_HydraulicGradeLine":
					return 1;
				case "BoundaryResults_LocalInflow":
					return 4;

				//actual combined
				case "LinkStatisticsResults_TimeToMaxFlow":
				case "FlowStatisticsResults_TimeToMaxFlow":
					// These statistics indices match the field numbers read by
					// SewerGravityStatisticsOutputReader: 4 and 5 for maximum velocity and its
					// time, 6 and 7 for maximum flow and its time, and 8 for the depth-rise ratio.
					return 7;
				case "LinkStatisticsResults_MaxFlow":
				case "FlowStatisticsResults_MaxFlow":
					return 6;
				case "VelocityStatistics_MaxVelocity":
				case "LinkStatisticsResults_MaxVelocity":
					return 4;
				case "VelocityStatistics_TimeToMaxVelocity":
				case "LinkStatisticsResults_TimeToMaxVelocity":
					return 5;
				case "DepthRatioResults_MaxDepthRiseRatio":
					return 8;
				case "StandardStatistics_TimeToMaximumRENDATIA":
				case "NodeStatisticsResults_TimeToMaxRendatia":
					// Boundary nodes keep peak RENDATIA and its time at 11 and 12; other nodes use 0
					// and 1.
					return elementResultType == ElementResultType.Boundary ?
						12 
						: 1;
				case "StandardStatistics_MaximumRENDATIA":
				case "NodeStatisticsResults_MaximumRendatia":
				// Maximum depth out shares the peak field. On a GravityNode it resolves to 0, the
				// same field GetMaximumNodeElevation reads, and on a Boundary it resolves to 11.
				case "GravityNodeStatisticResults_MaximumDepthOut":
					return elementResultType == ElementResultType.Boundary ?
						11 
						: 0;
				case "GravityNodeStatisticResults_MaximumHeadloss":
						// Fields 2 and 3 are the ones GetMaximumNodeHeadLoss and
						// GetTimeAtMaxNodeHeadLoss read.
						return 2;
				case "GravityNodeStatisticResults_TimeToMaximumHeadloss":
						return 3;

				default:
					// -1 marks a name this reader has no field for.
					return -1;
			}
		}

		public override bool IsGravityNodeValid(int nodeId)
		{
			// Each check asks whether the matching header map contains the given element id.
			// Reading Header creates the header reader on first use, so a check is the first call
			// to touch the header section. An id missing from the map returns false.
			return Header.GravityNodeIdToIndexMap.Contains(nodeId);
		}
		public override bool IsPressureNodeValid(int nodeId)
		{
			return Header.PressureNodeIdToIndexMap.Contains(nodeId);
		}
		public override bool IsConduitValid(int conduitId)
		{
			return Header.ConduitIdToIndexMap.Contains(conduitId);
		}
		public override bool IsBoundaryValid(int outfallId)
		{
			return Header.BoundaryNodeIdToIndexMap.Contains(outfallId);
		}
		public override bool IsDiversionLinkValid(int diversionLinkId)
		{
			return Header.DiversionLinkIdToIndexMap.Contains(diversionLinkId);
		}

		public override bool IsLateralLinkValid(int lateralLinkId)
		{
			// Lateral, gutter and catchment checks use the same pattern, each against its own
			// header map.
			return Header.LateralIdToIndexMap.Contains(lateralLinkId);
		}

		public override bool IsGutterLinkValid(int gutterLinkId)
		{
			return Header.GutterLinkIdToIndexMap.Contains(gutterLinkId);
		}
		public override bool IsCatchmentValid(int catchmentId)
		{
			return Header.CatchmentIdToIndexMap.Contains(catchmentId);
		}


		public void ConduitProfileCollection(ref DataTable profileTable, int timeStepIndex, int conduitIndex )
		{
			// Passes straight through to the time-step reader, creating it on first use.
			// profileTable is passed by ref, so the callee may replace the caller's table with a
			// new one as well as fill it.
			Dynamic.GetConduitProfileCollection(ref profileTable, timeStepIndex, conduitIndex);
		}

		public override IGravityOutputReaderHeaderItem Header
		{
			get
			{
				if (m_header == null)
				{
					// Built once with the shared FileStream and this reader, then returned on
					// every later read.
					m_header = new SewerGravityOutputHeaderReader(FileStream, this);
				}
				return m_header;
			}
		}

		public override GravityTimeStepOutputReaderBase Dynamic
		{
			get
			{
				if (m_dynamic == null)
				{
					// Created lazily in the same way as Header, over the same stream.
					m_dynamic = new SewerGravityTimeStepOutputReader(FileStream, this);
				}
				return m_dynamic;
			}
		}

		public override IGravityOutputReaderItem Statistics
		{
			get
			{
				if (m_statistics == null)
				{
					// Created lazily over the same stream. Its concrete type is
					// SewerGravityStatisticsOutputReader, even though the property exposes only
					// IGravityOutputReaderItem.
					m_statistics = new SewerGravityStatisticsOutputReader(FileStream, this);
				}
				return m_statistics;
			}
		}

		public override IGravityOutputReaderFooterItem Footer
		{
			get
			{
				if (m_footer == null)
				{
					// The footer uses GravityOutputFooterReader rather than a Sewer-prefixed
					// reader like the other three sections.
					m_footer = new GravityOutputFooterReader(FileStream, this);
				}
				return m_footer;
			}
		}
	}
}
