/*
 * Reads a gravity-flow results file through four section readers (header, time steps, statistics
 * and footer). Each one is built from the base's FileStream, with this reader as its owner, the
 * first time its property is read. The header is the central piece. The validity checks look ids
 * up in its id-to-index maps, and several of them, along with many field lookups, also branch on
 * its VersionNumber. CalculateResultFieldIndex turns a result field name plus an element type into
 * the column index for that element's records, and passes unknown names to the base class. Conduit
 * profile requests go straight to the time-step reader, so the first such request builds it.
 */
using Syrofen.Calculations.GVFResultsReader;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.GVFResultReader
{
	/// <summary>
	/// Adds the file-specific section readers and the field-name-to-column mapping to the base
	/// reader; all four section readers are created over the same base FileStream.
	/// </summary>
	public class GVFOutputReader : GravityOutputReaderBase
	{
		/// <summary>
		/// Null until Header is first read; after that it holds the single GVFHeader that every
		/// validity check and version branch in this class consults.
		/// </summary>
		private IGravityOutputReaderHeaderItem m_header;
		/// <summary>
		/// Protected rather than private, so a derived reader that assigns it before the first
		/// Dynamic read gets its own time-step reader back from that getter instead of the default
		/// one.
		/// </summary>
		protected GravityTimeStepOutputReaderBase m_dynamic;
		/// <summary>
		/// Filled on the first Statistics read and reused afterwards.
		/// </summary>
		private IGravityOutputReaderItem m_statistics;
		/// <summary>
		/// Filled on the first Footer read and reused afterwards.
		/// </summary>
		private IGravityOutputReaderFooterItem m_footer;
		/// <summary>
		/// Stored and returned only through CatchmentRunoffRatioMap; it stays null until a caller
		/// assigns it.
		/// </summary>
		private System.Collections.IDictionary m_catchmentRunoffRatioMap;

		/// <summary>
		/// Does no setup of its own; the section readers are created lazily by their properties,
		/// not here.
		/// </summary>
		public GVFOutputReader() : base()
		{
		}

		/// <summary>
		/// Only delegates to the base close; the cached section readers remain assigned in their
		/// fields afterwards.
		/// </summary>
		public override void Close()
		{
			base.Close();
		}

		/// <summary>
		/// Not gated on version: any id found in the header's gravity node map is valid. The first
		/// call triggers the header read through the Header getter.
		/// </summary>
		public override bool IsGravityNodeValid(int nodeId)
		{
			return Header.GravityNodeIdToIndexMap.Contains(nodeId);
		}

		/// <summary>
		/// Returns false for every id, so callers that check first never ask this reader for
		/// pressure-node results.
		/// </summary>
		public override bool IsPressureNodeValid(int nodeId)
		{
			return false;
		}

		/// <summary>
		/// The version test runs first and &amp;&amp; short-circuits, so for files below 108 the
		/// gutter map is never consulted. For example, version 107 returns false even for an id
		/// that is present in the map.
		/// </summary>
		public override bool IsGutterLinkValid(int gutterLinkID)
		{
			return Header.VersionNumber >= 108 &&
				Header.GutterLinkIdToIndexMap.Contains(gutterLinkID);
		}

		/// <summary>
		/// Catchments need version 211 or later; an older file reports every catchment id invalid
		/// without touching CatchmentIdToIndexMap.
		/// </summary>
		public override bool IsCatchmentValid(int catchmentID)
		{
			return Header.VersionNumber >= 211 &&
				Header.CatchmentIdToIndexMap.Contains(catchmentID);
		}

		/// <summary>
		/// Diversion links are accepted from version 104 upward, and only if the id is in the
		/// header's diversion link map.
		/// </summary>
		public override bool IsDiversionLinkValid(int diversionLinkId)
		{
			return Header.VersionNumber >= 104 &&
				Header.DiversionLinkIdToIndexMap.Contains(diversionLinkId);
		}

		/// <summary>
		/// Lateral links have the highest gate among these checks, 217; below that every id is
		/// rejected.
		/// </summary>
		public override bool IsLateralLinkValid(int lateralLinkId)
		{
			return Header.VersionNumber >= 217 &&
				Header.LateralIdToIndexMap.Contains(lateralLinkId);
		}

		/// <summary>
		/// Like gravity nodes, conduits and boundaries are checked against their maps alone, with
		/// no version requirement.
		/// </summary>
		public override bool IsConduitValid(int conduitId)
		{
			return Header.ConduitIdToIndexMap.Contains(conduitId);
		}

		public override bool IsBoundaryValid(int outfallId)
		{
			return Header.BoundaryNodeIdToIndexMap.Contains(outfallId);
		}

		/// <summary>
		/// Forwards the table by reference, so the time-step reader may fill it or assign a new
		/// table to the caller's variable; reading Dynamic here builds that reader on first use.
		/// </summary>
		public void ConduitProfileCollection(ref System.Data.DataTable profileTable, int timeStepIndex, int conduitIndex)
		{
			Dynamic.GetConduitProfileCollection(ref profileTable, timeStepIndex, conduitIndex);
		}

		/// <summary>
		/// Matches resultFieldName exactly, so case and spelling must agree with a case label.
		/// Where one name serves several element types, elementResultType picks the column, and for
		/// some conduit fields Header.VersionNumber shifts it. Any name not listed falls through to
		/// the base implementation.
		/// </summary>
		public override int CalculateResultFieldIndex(ElementResultType elementResultType, string resultFieldName)
		{
			switch (resultFieldName)
			{
				// Index 0 is also returned for conduit flow, outfall depth, catchment flow time
				// and lateral link total flow out, so an index only has meaning together with the
				// element type it is read for.
				case "StandardLinkDepthResults_StandardLinkDepth":
					return 0;
				// These gutter columns line up with the bypassed-flow block below: CA 34, fixed
				// 36, time 37, intensity 38, rational 40. Gutter names for 35 and 39 have no case
				// here.
				case "GVFGutterResults_GutterCA":
					return 34;
				case "GVFGutterResults_GutterFixedFlow":
					return 36;
				case "GVFGutterResults_GutterIntensity":
					return 38;
				case "GVFGutterResults_GutterTc":
					return 37;
				case "GVFGutterResults_GutterRationalFlow":
					return 40;
				// The overflow flags sit at 118 and 119 for every element type; surcharge flags
				// use 120 and 121 except on catch basins.
				case "BasicOverflowingResults_IsOverflowing":
					return 118;
				case "BasicOverflowingResults_EverOverflowing":
					return 119;
				case "BoundingDepthResults_DepthIn":
				case "GVFGravityNodeResults_DepthIn":
					// A gravity node holds its inlet and outlet values in the higher columns 92 to 97
					// (NodeResultFields); a conduit's record has them at 5 to 8 (ConduitResultFields).
					if (elementResultType == ElementResultType.GravityNode)
					{
						return 97;
					}

					return 5;
				// Mirrors the DepthIn case: a gravity node reads 94, and any other element type
				// reads the conduit outlet depth column 6.
				case "BoundingDepthResults_DepthOut":
				case "GVFGravityNodeResults_DepthOut":
					if (elementResultType == ElementResultType.GravityNode)
					{
						return 94;
					}

					return 6;
				// Total flow in is column 4 whatever the element type, unlike flow out just below.
				case "GVFGravityNodeResults_TotalFlowIn":
				case "FlowInResults_TotalFlowIn":
					return 4;
				case "GVFGravityNodeResults_TotalFlowOut":
				case "FlowOutResults_TotalFlowOut":
					// Flow out varies by element type. A conduit gives 5, a diversion link 6, a
					// lateral link 0, and every other type, gravity nodes included, falls to 3.
					switch (elementResultType)
					{
						case ElementResultType.Conduit:
							return 5;
						case ElementResultType.DiversionLink:
							return 6;
						case ElementResultType.LateralLink:
							return 0;
						default:
							return 3;
					}
				// A conduit asks for 116 and every other element type for 4, the same column as
				// total flow in.
				case "NodeInflowResults_LocallyInjectedFlow":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 116;
					}

					return 4;
				// A conduit reads 117, the column right after its locally injected flow; every
				// other element type reads 5.
				case "InflowNodeResults_TotalLocalInflowResult":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 117;
					}

					return 5;
				// As with depth, a gravity node uses its high column (96 in, 93 out) and every
				// other element type uses the conduit columns 7 and 8.
				case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
				case "GVFGravityNodeResults_HydraulicGradeLineIn":
					if (elementResultType == ElementResultType.GravityNode)
					{
						return 96;
					}

					return 7;
				case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
				case "GVFGravityNodeResults_HydraulicGradeLineOut":
					if (elementResultType == ElementResultType.GravityNode)
					{
						return 93;
					}

					return 8;
				// These node velocity names return 95 and 92 without checking the element type.
				case "GVFGravityNodeResults_VelocityIn":
					return 95;
				case "GVFGravityNodeResults_VelocityOut":
					return 92;
				// Only the conduit type is sent to 100; every other element type reads 26. The
				// GVFConduitResults_UpstreamDrainageArea name further down returns 26
				// unconditionally.
				case "UpstreamElementResults_UpstreamDrainageArea":
				case "GVFGravityNodeResults_UpstreamDrainageArea":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 100;
					}

					return 26;
				// Column 101 for every element type.
				case "UpstreamVelocityHeadResults_UpstreamVelocityHead":
				case "GVFGravityNodeResults_UpstreamVelocityHead":
					return 101;
				case "BasicFlowResults_Flow":
				case "GVFConduitResults_Flow":
					return 0;
				// The conduit-specific depth and grade names give the same 5 to 8 that the shared
				// Bounding names give for non-node types.
				case "GVFConduitResults_DepthIn":
					return 5;
				case "GVFConduitResults_DepthOut":
					return 6;
				case "GVFConduitResults_HydraulicGradeIn":
					return 7;
				case "GVFConduitResults_HydraulicGradeOut":
					return 8;
				// Energy grade columns follow the grade pair directly: 9 in, 10 out.
				case "BoundingEnergyGradeLineResults_EnergyGradeLineIn":
				case "GVFConduitResults_EnergyGradeLineIn":
					return 9;
				case "BoundingEnergyGradeLineResults_EnergyGradeLineOut":
				case "GVFConduitResults_EnergyGradeLineOut":
					return 10;
				case "BasicVelocityResults_Velocity":
				case "GVFConduitResults_AverageVelocity":
					return 3;
				// The profile count and length share one column, chosen by version. From 218 up it
				// is 80; version 217 alone gives 79; 104 through 216 give 80 again; below 104 it
				// is 66. For example, a version 150 file reads 80 and a version 103 file reads 66.
				case "GVFConduitProfileCollectionCount":
				case "GVFConduitProfileCollection_Length":
					if (Header.VersionNumber >= 218)
					{
						return 80;
					}
					else if (Header.VersionNumber > 216)
					{
						return 79;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 80;
					}
					else
					{
						return 66;
					}
				// In every version band the description sits one column before the length: 79, 78,
				// 79 and 65.
				case "GVFConduitResults_ProfileDescription":
					if (Header.VersionNumber >= 218)
					{
						return 79;
					}
					else if (Header.VersionNumber > 216)
					{
						return 78;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 79;
					}
					else
					{
						return 65;
					}
				// Flow area through hydraulic jump occupy the contiguous columns 12 to 20.
				case "GVFConduitResults_FlowArea":
					return 12;
				case "GVFConduitResults_WettedPerimeter":
					return 13;
				case "GVFConduitResults_FroudeNumber":
					return 14;
				case "GVFConduitResults_CriticalDepth":
					return 15;
				case "GVFConduitResults_NormalDepth":
					return 16;
				case "GVFConduitResults_FrictionSlope":
					return 17;
				case "BoundingSpecificEnergyResults_SpecificEnergyIn":
				case "GVFConduitResults_SpecificEnergyIn":
					return 18;
				case "BoundingSpecificEnergyResults_SpecificEnergyOut":
				case "GVFConduitResults_SpecificEnergyOut":
					return 19;
				case "GVFConduitResults_HasHydraulicJump":
					return 20;
				case "BasicPipeFlowTimeResults_PipeFlowTime":
				case "GVFConduitResults_PipeFlowTime":
					return 21;
				// Only catch basins are redirected, to 22 (and 23 for out). A conduit, like every
				// other element type, gets 95 and 92, the same columns as the gravity node
				// velocities.
				case "BoundingVelocityResults_VelocityIn":
				case "GVFConduitResults_VelocityIn":
					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 22;
					}

					return 95;
				case "BoundingVelocityResults_VelocityOut":
				case "GVFConduitResults_VelocityOut":
					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 23;
					}

					return 92;
				// Two more fixed columns directly after pipe flow time at 21.
				case "GVFConduitResults_NormalDepthOverRise":
					return 24;
				case "GVFConduitResults_AverageEndDepthRise":
					return 25;
				case "GVFConduitResults_UpstreamDrainageArea":
				case "RatConduitResults_UpstreamInletDrainageArea":
					return 26;
				// The ConduitUpstream, RatConduit and GVFConduit prefixes name the same data and
				// map to the same columns, running from 27 up to 37.
				case "ConduitUpstreamResults_InletTime":
				case "GVFConduitResults_InletTime":
				case "RatConduitResults_InletTime":
					return 27;
				case "ConduitUpstreamResults_TotalRationalFlowToInlet":
				case "GVFConduitResults_TotalRationalFlowToInlet":
				case "RatConduitResults_TotalRationalFlowToInlet":
					return 28;
				case "GVFConduitResults_FlowNotCapturedByInlet":
				case "RatConduitResults_FlowNotCapturedByInlet":
					return 29;
				// The design point column 30 is reached by three names with different suffixes.
				case "ConduitUpstreamResults_DesignPointRENDATIA":
				case "RatConduitResults_DesignPointRENDATIA":
				case "GVFConduitResults_DesignPointHLG":
					return 30;
				case "ConduitUpstreamResults_UpstreamVelocity":
				case "RatConduitResults_UpstreamVelocity":
				case "GVFConduitResults_UpstreamVelocity":
					return 31;
				case "ConduitUpstreamResults_UpstreamVelocityHead":
				case "GVFConduitResults_UpstreamVelocityHead":
				case "RatConduitResults_UpstreamVelocityHead":
					return 32;
				case "ConduitUpstreamResults_DownstreamVelocityHead":
				case "RatConduitResults_DownstreamVelocityHead":
				case "GVFConduitResults_DownstreamVelocityHead":
					return 33;
				case "ConduitUpstreamResults_MinorLossK":
				case "RatConduitResults_MinorLossK":
				case "GVFConduitResults_MinorLossK":
					return 34;
				case "ConduitUpstreamResults_TotalMinorLoss":
				case "RatConduitResults_TotalMinorLoss":
				case "GVFConduitResults_TotalMinorLoss":
					return 35;
				case "ConduitUpstreamResults_UpstreamStructureEnergyGradeLineIn":
				case "RatConduitResults_UpstreamStructureEnergyGradeLineIn":
				case "GVFConduitResults_UpstreamStructureEnergyGradeLineIn":
					return 36;
				case "RatConduitResults_UpstreamStructureLabel":
				case "GVFConduitResults_UpstreamStructureLabel":
					return 37;
				// Column 38 is returned for culvert control type as well as gutter intensity and
				// bypassed intensity; which value it holds depends on the element type the caller
				// reads.
				case "CulvertControlType":
					return 38;
				// The inlet spread and capacity values take the consecutive columns 112 to 115.
				case "SUDAInletResults_InSagLongitudinalSpread":
					return 112;
				case "SUDAInletResults_GutterCapacity":
					return 113;
				case "SUDAInletResults_InletCapacity":
					return 114;
				case "SUDAInletResults_DesignSpreadCapacity":
					return 115;
				// Node energy-loss values run from 102 to 111; no case here returns 108.
				case "EntranceLossControlType":
					return 102;
				case "Hec22ThirdEditionNodeResults_EntranceLoss":
					return 103;
				case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
					return 104;
				case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
					return 105;
				case "Hec22ThirdEditionNodeResults_HasAngledInflow":
					return 106;
				case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
					return 107;
				case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
					return 109;
				case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
					return 110;
				case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
					return 111;
				// These link columns 71, 73, 74, 76 and 78 are also returned by the AASHTO
				// headloss names below, so both families read the same columns.
				case "Hec22ThirdEditionLinkResults_HasAngledInflow":
					return 71;
				case "Hec22ThirdEditionLinkResults_AngledInflowEnergyLoss":
					return 73;
				case "Hec22ThirdEditionLinkResults_HasPlungingInflow":
					return 74;
				case "Hec22ThirdEditionLinkResults_PlungingInflowEnergyLoss":
					return 76;
				case "Hec22ThirdEditionLinkResults_ExitLoss":
					return 78;
				// The AASHTO headloss values form one contiguous run from 72 to 91, in the order
				// listed.
				case "GVFAashtoHeadlossResults_ContractionLossCoefficient":
					return 72;
				case "GVFAashtoHeadlossResults_ContractionLoss":
					return 73;
				case "GVFAashtoHeadlossResults_BendLossControllingPipe":
					return 74;
				case "GVFAashtoHeadlossResults_BendLossPipeAngle":
					return 75;
				case "GVFAashtoHeadlossResults_BendLossPipeVelocity":
					return 76;
				case "GVFAashtoHeadlossResults_BendLossPipeVelocityHead":
					return 77;
				case "GVFAashtoHeadlossResults_BendLossCoefficient":
					return 78;
				case "GVFAashtoHeadlossResults_BendLoss":
					return 79;
				case "GVFAashtoHeadlossResults_ExpansionLossControllingPipe":
					return 80;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeFlow":
					return 81;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity":
					return 82;
				case "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead":
					return 83;
				case "GVFAashtoHeadlossResults_ExpansionLossCoefficient":
					return 84;
				case "GVFAashtoHeadlossResults_ExpansionLoss":
					return 85;
				case "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant":
					return 86;
				case "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor":
					return 87;
				case "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor":
					return 88;
				case "GVFAashtoHeadlossResults_UnadjustedHeadloss":
					return 89;
				case "GVFAashtoHeadlossResults_AdjustedHeadloss":
					return 90;
				case "GVFAashtoHeadlossResults_BendLossConduitFlow":
					return 91;
				// Each version ladder follows one rule. From 218 up and from 104 to 216 the column
				// is the same; version 217 alone is one lower; below 104 it is fourteen lower than
				// the 218 value. Here that gives 42, 41, 42 and 28.
				case "GVFHec22PipeResults_DownstreamStructure":
					if (Header.VersionNumber >= 218)
					{
						return 42;
					}
					else if (Header.VersionNumber > 216)
					{
						return 41;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 42;
					}
					else
					{
						return 28;
					}
				// Same ladder as the downstream structure, one column further on: 43, 42, 43, 29.
				case "GVFHec22PipeResults_DownStructEquivDiameter":
					if (Header.VersionNumber >= 218)
					{
						return 43;
					}
					else if (Header.VersionNumber > 216)
					{
						return 42;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 43;
					}
					else
					{
						return 29;
					}
				// Benching comes just before the plunging depth; the plunging depth comment gives
				// that order.
				case "DownStructBenching":
					if (Header.VersionNumber >= 218)
					{
						return 44;
					}
					else if (Header.VersionNumber > 216)
					{
						return 43;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 44;
					}
					else
					{
						return 30;
					}
				case "GVFHec22PipeResults_DownStructRendatiaIn":
					// RendatiaIn comes after RendatiaOut and EglOut in the file, so the In and Out columns
					// are not adjacent pairs. At version 218 RendatiaOut is 46, EglOut is 47, RendatiaIn is
					// 48 and EglIn is 49.
					if (Header.VersionNumber >= 218)
					{
						return 48;
					}
					else if (Header.VersionNumber > 216)
					{
						return 47;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 48;
					}
					else
					{
						return 34;
					}
				case "GVFHec22PipeResults_DownStructRendatiaOut":
					if (Header.VersionNumber >= 218)
					{
						return 46;
					}
					else if (Header.VersionNumber > 216)
					{
						return 45;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 46;
					}
					else
					{
						return 32;
					}
				case "GVFHec22PipeResults_DownStructEglIn":
					if (Header.VersionNumber >= 218)
					{
						return 49;
					}
					else if (Header.VersionNumber > 216)
					{
						return 48;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 49;
					}
					else
					{
						return 35;
					}
				case "GVFHec22PipeResults_DownStructEglOut":
					if (Header.VersionNumber >= 218)
					{
						return 47;
					}
					else if (Header.VersionNumber > 216)
					{
						return 46;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 47;
					}
					else
					{
						return 33;
					}
				// The downstream conduit block starts at 50 at version 218, and rise, flow,
				// velocity and velocity head follow at 52 to 55.
				case "GVFHec22PipeResults_DownstreamConduit":
					if (Header.VersionNumber >= 218)
					{
						return 50;
					}
					else if (Header.VersionNumber > 216)
					{
						return 49;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 50;
					}
					else
					{
						return 36;
					}
				case "GVFHec22PipeResults_DownConduitRise":
					if (Header.VersionNumber >= 218)
					{
						return 52;
					}
					else if (Header.VersionNumber > 216)
					{
						return 51;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 52;
					}
					else
					{
						return 38;
					}
				case "GVFHec22PipeResults_DownConduitFlow":
					if (Header.VersionNumber >= 218)
					{
						return 53;
					}
					else if (Header.VersionNumber > 216)
					{
						return 52;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 53;
					}
					else
					{
						return 39;
					}
				case "GVFHec22PipeResults_DownConduitVelocity":
					if (Header.VersionNumber >= 218)
					{
						return 54;
					}
					else if (Header.VersionNumber > 216)
					{
						return 53;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 54;
					}
					else
					{
						return 40;
					}
				case "GVFHec22PipeResults_DownConduitVelocityHead":
					if (Header.VersionNumber >= 218)
					{
						return 55;
					}
					else if (Header.VersionNumber > 216)
					{
						return 54;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 55;
					}
					else
					{
						return 41;
					}
				// The equivalent diameter at 56 is followed by the headloss coefficient and
				// correction columns from 57 upward.
				case "GVFHec22PipeResults_EquivalentDiameter":
					if (Header.VersionNumber >= 218)
					{
						return 56;
					}
					else if (Header.VersionNumber > 216)
					{
						return 55;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 56;
					}
					else
					{
						return 42;
					}
				case "GVFHec22PipeResults_StructurePlungingDepth":
					// The plunging depth column falls between benching and the RENDATIA/EGL columns. At
					// 218 that order is 44, then 45, then 46.
					if (Header.VersionNumber >= 218)
					{
						return 45;
					}
					else if (Header.VersionNumber > 216)
					{
						return 44;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 45;
					}
					else
					{
						return 31;
					}
				case "GVFHec22PipeResults_InitialHeadlossCoefficient":
					if (Header.VersionNumber >= 218)
					{
						return 57;
					}
					else if (Header.VersionNumber > 216)
					{
						return 56;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 57;
					}
					else
					{
						return 43;
					}
				// At 218 the diameter correction pair is 58 and 59. Uses-flow-depth-correction,
				// handled further down, takes 60, ahead of the flow depth factor at 61.
				case "GVFHec22PipeResults_UsesDiameterCorrection":
					if (Header.VersionNumber >= 218)
					{
						return 58;
					}
					else if (Header.VersionNumber > 216)
					{
						return 57;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 58;
					}
					else
					{
						return 44;
					}
				case "GVFHec22PipeResults_DiameterCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 59;
					}
					else if (Header.VersionNumber > 216)
					{
						return 58;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 59;
					}
					else
					{
						return 45;
					}
				case "GVFHec22PipeResults_FlowDepthCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 61;
					}
					else if (Header.VersionNumber > 216)
					{
						return 60;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 61;
					}
					else
					{
						return 47;
					}
				case "GVFHec22PipeResults_UsesRelativeFlowCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 62;
					}
					else if (Header.VersionNumber > 216)
					{
						return 61;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 62;
					}
					else
					{
						return 48;
					}
				case "GVFHec22PipeResults_RelativeFlowCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 63;
					}
					else if (Header.VersionNumber > 216)
					{
						return 62;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 63;
					}
					else
					{
						return 49;
					}
				// Uses-plunging is 64 and the benching factor 65 follows it; the plunging flow
				// factor itself is at 70, after the downstream conduit depth and diameter.
				case "GVFHec22PipeResults_UsesPlungingCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 64;
					}
					else if (Header.VersionNumber > 216)
					{
						return 63;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 64;
					}
					else
					{
						return 50;
					}
				case "GVFHec22PipeResults_PlungingFlowCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 70;
					}
					else if (Header.VersionNumber > 216)
					{
						return 69;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 70;
					}
					else
					{
						return 56;
					}
				case "GVFHec22PipeResults_BenchingCorrectionFactor":
					if (Header.VersionNumber >= 218)
					{
						return 65;
					}
					else if (Header.VersionNumber > 216)
					{
						return 64;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 65;
					}
					else
					{
						return 51;
					}
				case "GVFHec22PipeResults_AdjustedHeadlossCoefficient":
					if (Header.VersionNumber >= 218)
					{
						return 66;
					}
					else if (Header.VersionNumber > 216)
					{
						return 65;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 66;
					}
					else
					{
						return 52;
					}
				case "GVFHec22PipeResults_ConduitSpecificHec22Headloss":
					if (Header.VersionNumber >= 218)
					{
						return 67;
					}
					else if (Header.VersionNumber > 216)
					{
						return 66;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 67;
					}
					else
					{
						return 53;
					}
				// The downstream conduit depth (68) comes before its equivalent diameter (69) in
				// the file, in the reverse of the order in this switch.
				case "GVFHec22PipeResults_DownConduitEquivalentDiameter":
					if (Header.VersionNumber >= 218)
					{
						return 69;
					}
					else if (Header.VersionNumber > 216)
					{
						return 68;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 69;
					}
					else
					{
						return 55;
					}
				case "GVFHec22PipeResults_DownConduitDepth":
					if (Header.VersionNumber >= 218)
					{
						return 68;
					}
					else if (Header.VersionNumber > 216)
					{
						return 67;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 68;
					}
					else
					{
						return 54;
					}
				// Its column sits between the diameter correction factor and the flow depth
				// correction factor; at version 103 that is 46.
				case "GVFHec22PipeResults_UsesFlowDepthCorrection":
					if (Header.VersionNumber >= 218)
					{
						return 60;
					}
					else if (Header.VersionNumber > 216)
					{
						return 59;
					}
					else if (Header.VersionNumber >= 104)
					{
						return 60;
					}
					else
					{
						return 46;
					}
				// Downstream structure results reuse the conduit flow column 0 and depth column 5.
				case "GVFGravityStructureDownstreamResults_DownstreamConduitFlow":
					return 0;
				case "GVFGravityStructureDownstreamResults_DownstreamConduitDepth":
					return 5;
				// Headloss is column 98 for both names.
				case "BasicHeadlossResults_Headloss":
				case "GravityStructureResults_Headloss":
					return 98;
				// Volume is column 10, the same number the energy grade line out uses.
				case "BasicVolumeResults_Volume":
					return 10;
				case "BasicDepthResults_Depth":
				// Outfall values are 0 depth, 1 hydraulic grade, 2 energy grade and 3 flow.
				case "GVFOutfallResults_Depth":
					return 0;
				case "GVFOutfallResults_Flow":
					return 3;
				case "BasicEnergyGradeLineResults_EnergyGradeLine":
				case "GVFOutfallResults_EnergyGradeLine":
					return 2;
				case "BasicHydraulicGradeResults_HydraulicGrade":
				case "GVFOutfallResults_HydraulicGradeLine":
					return 1;
				// Each flow-component block uses seven consecutive columns in one order: CA,
				// additional, fixed, time, intensity, known, rational. This bypassed block is 34
				// to 40.
				case "GVFBypassedFlowResults_BypassedCA":
					return 34;
				case "GVFBypassedFlowResults_BypassedAdditionalFlow":
					return 35;
				case "GVFBypassedFlowResults_BypassedFixedFlow":
					return 36;
				case "GVFBypassedFlowResults_BypassedTimeOfConcentration":
					return 37;
				case "GVFBypassedFlowResults_BypassedIntensity":
					return 38;
				case "GVFBypassedFlowResults_BypassedKnownFlow":
					return 39;
				case "GVFBypassedFlowResults_BypassedRationalFlow":
					return 40;
				// The carryover block of seven is 27 to 33.
				case "GVFCarryoverFlowResults_CarryoverCA":
					return 27;
				case "GVFCarryoverFlowResults_CarryoverAdditionalFlow":
					return 28;
				case "GVFCarryoverFlowResults_CarryoverFixedFlow":
					return 29;
				case "GVFCarryoverFlowResults_CarryoverTimeOfConcentration":
					return 30;
				case "GVFCarryoverFlowResults_Carryoverlntensity":
					return 31;
				case "GVFCarryoverFlowResults_CarryoverKnownFlow":
					return 32;
				case "GVFCarryoverFlowResults_CarryoverRationalFlow":
					return 33;
				// Capture efficiency is column 69.
				case "GVFCatchBasinResults_CaptureEfficiency":
					return 69;
				case "CatchBasinGutterResults_Depth":
				case "CatchbasinNodeResults_GutterDepth":
					// The gutter depth and spread names return 71 and 70 for a conduit, and 0 and
					// 1 for any other type; ditch depth also returns 71.
					if (elementResultType == ElementResultType.Conduit)
					{
						return 71;
					}

					return 0;
				case "CatchBasinGutterResults_Spread":
				case "CatchbasinNodeResults_GutterSpread":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 70;
					}

					return 1;
				case "GVFCatchBasinResults_DitchDepth":
					return 71;
				// The intercepted block of seven is 41 to 47.
				case "GVFInterceptedFlowResults_InterceptedCA":
					return 41;
				case "GVFInterceptedFlowResults_InterceptedAdditionalFlow":
					return 42;
				case "GVFInterceptedFlowResults_InterceptedFixedFlow":
					return 43;
				case "GVFInterceptedFlowResults_InterceptedTimeOfConcentration":
					return 44;
				case "GVFInterceptedFlowResults_InterceptedIntensity":
					return 45;
				case "GVFInterceptedFlowResults_InterceptedKnownFlow":
					return 46;
				case "GVFInterceptedFlowResults_InterceptedRationalFlow":
					return 47;
				// Catchment values are in the order flow time 0, CA 1, intensity 2, rational flow
				// 3, not the order listed here.
				case "GVFCatchmentResults_CatchmentCA":
					return 1;
				case "GVFCatchmentResults_CatchmentFlowTime":
					return 0;
				case "GVFCatchmentResults_CatchmentIntensity":
					return 2;
				case "GVFCatchmentResults_CatchmentRationalFlow":
					return 3;
				// The local flow block is 19 to 25; the _Outfall names below return exactly the
				// same columns.
				case "GVFLocalFlowResults_LocalCA":
					return 19;
				case "GVFLocalFlowResults_LocalAdditionalFlow":
					return 20;
				case "GVFLocalFlowResults_LocalFixedFlow":
					return 21;
				case "GVFLocalFlowResults_LocalFlowTime":
					return 22;
				case "GVFLocalFlowResults_LocalIntensity":
					return 23;
				case "GVFLocalFlowResults_LocalKnownFlow":
					return 24;
				case "GVFLocalFlowResults_LocalRationalFlow":
					return 25;
				case "GVFLocalFlowResults_LocalCA_Outfall":
					return 19;
				case "GVFLocalFlowResults_LocalAdditionalFlow_Outfall":
					return 20;
				case "GVFLocalFlowResults_LocalFixedFlow_Outfall":
					return 21;
				case "GVFLocalFlowResults_LocalFlowTime_Outfall":
					return 22;
				case "GVFLocalFlowResults_LocalIntensity_Outfall":
					return 23;
				case "GVFLocalFlowResults_LocalKnownFlow_Outfall":
					return 24;
				case "GVFLocalFlowResults_LocalRationalFlow_Outfall":
					return 25;
				// The lost surface block is 12 to 18.
				case "GVFLostSurfaceFlowResults_LostSurfaceCA":
					return 12;
				case "GVFLostSurfaceFlowResults_LostSurfaceAdditionalFlow":
					return 13;
				case "GVFLostSurfaceFlowResults_LostSurfaceFixedFlow":
					return 14;
				case "GVFLostSurfaceFlowResults_LostSurfaceFlowTime":
					return 15;
				case "GVFLostSurfaceFlowResults_LostSurfaceIntensity":
					return 16;
				case "GVFLostSurfaceFlowResults_LostSurfaceKnownFlow":
					return 17;
				case "GVFLostSurfaceFlowResults_LostSurfaceRationalFlow":
					return 18;
				// For each system flow name, the conduit column is the non-conduit column plus 7.
				// For example, CA is 4 for a node and 11 for a conduit, and rational flow is 11
				// and 18.
				case "GVFSystemFlowResults_SystemCA":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 11;
					}

					return 4;
				case "GVFSystemFlowResults_SystemAdditionalFlow":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 12;
					}

					return 5;
				case "GVFSystemFlowResults_SystemFixedFlow":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 13;
					}

					return 6;
				// Catch basins leave the pattern here: system flow time is 1 for them, where other
				// non-conduit types read 7.
				case "GVFSystemFlowResults_SystemFlowTime":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 14;
					}

					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 1;
					}

					return 7;
				// A catch basin's system intensity is 41; a conduit reads 15 and any other type
				// reads 8.
				case "GVFSystemFlowResults_SystemIntensity":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 15;
					}

					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 41;
					}

					return 8;
				case "GVFSystemFlowResults_SystemKnownFlow":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 17;
					}

					return 10;
				case "GVFSystemFlowResults_SystemRationalFlow":
					if (elementResultType == ElementResultType.Conduit)
					{
						return 18;
					}

					return 11;
				// The total inlet block of seven is 48 to 54.
				case "GVFTotalInletFlowResults_TotalInletCA":
					return 48;
				case "GVFTotalInletFlowResults_TotalInletAdditionalFlow":
					return 49;
				case "GVFTotalInletFlowResults_TotalInletFixedFlow":
					return 50;
				case "GVFTotalInletFlowResults_TotalInletTimeOfConcentration":
					return 51;
				case "GVFTotalInletFlowResults_TotalInletIntensity":
					return 52;
				case "GVFTotalInletFlowResults_TotalInletKnownFlow":
					return 53;
				case "GVFTotalInletFlowResults_TotalInletRationalFlow":
					return 54;
				// The upstream block of seven is 62 to 68.
				case "GVFUpstreamFlowResults_UpstreamCA":
					return 62;
				case "GVFUpstreamFlowResults_UpstreamAdditionalFlow":
					return 63;
				case "GVFUpstreamFlowResults_UpstreamFixedFlow":
					return 64;
				case "GVFUpstreamFlowResults_UpstreamFlowTime":
					return 65;
				case "GVFUpstreamFlowResults_UpstreamIntensity":
					return 66;
				case "GVFUpstreamFlowResults_UpstreamKnownFlow":
					return 67;
				case "GVFUpstreamFlowResults_UpstreamRationalFlow":
					return 68;
				case "BasicSurchargedResults_IsSurcharged":
					// Catch basins keep their surcharge flags at 39 and 40; every other type reads
					// 120 and 121.
					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 39;
					}

					return 120;
				case "BasicSurchargedResults_IsEverSurcharged":
					if (elementResultType == ElementResultType.CatchBasin)
					{
						return 40;
					}

					return 121;
				// A hydrograph collection reads 9, which falls between the non-conduit system
				// intensity 8 and known flow 10. Every other type reads 16, which falls between
				// the conduit system intensity 15 and known flow 17.
				case "GVFUKSystemFlowResults_ArealReductionFactor":
					if (elementResultType == ElementResultType.HydrographCollection)
					{
						return 9;
					}
					return 16;
				// The two catchment values sit at 8 and 7.
				case "UKCatchmentResults_ArealReductionFactor":
					return 8;
				case "UKCatchmentResults_ModifiedRationalUKC":
					return 7;
				default:
					// Names not matched above are resolved by the base reader with the same
					// arguments.
					return base.CalculateResultFieldIndex(elementResultType, resultFieldName);
			}
		}

		/// <summary>
		/// Builds the GVFHeader on first access and returns the same instance afterwards. Because
		/// every validity check reads Header, whichever is called first triggers the header read.
		/// </summary>
		public override IGravityOutputReaderHeaderItem Header
		{
			get
			{
				if (m_header == null)
				{
					m_header = new GVFHeader(FileStream, this);
				}
				return m_header;
			}
		}

		/// <summary>
		/// Returns m_dynamic if already set; otherwise creates a GVFTimeStepOutputReader over
		/// FileStream once and keeps it.
		/// </summary>
		public override GravityTimeStepOutputReaderBase Dynamic
		{
			get
			{
				if (m_dynamic == null)
				{
					m_dynamic = new GVFTimeStepOutputReader(FileStream, this);
				}
				return m_dynamic;
			}
		}

		/// <summary>
		/// Created on first access over FileStream and cached in m_statistics.
		/// </summary>
		public override IGravityOutputReaderItem Statistics
		{
			get
			{
				if (m_statistics == null)
				{
					m_statistics = new GVFStatisticsReader(FileStream, this);
				}
				return m_statistics;
			}
		}

		/// <summary>
		/// Created on first access over FileStream and cached in m_footer.
		/// </summary>
		public override IGravityOutputReaderFooterItem Footer
		{
			get
			{
				if (m_footer == null)
				{
					m_footer = new GVFFooter(FileStream, this);
				}
				return m_footer;
			}
		}

		/// <summary>
		/// A plain holder for callers: the setter stores the dictionary as given, and the getter
		/// returns it, or null if none was set.
		/// </summary>
		public System.Collections.IDictionary CatchmentRunoffRatioMap
		{
			set
			{
				m_catchmentRunoffRatioMap = value;
			}
			get
			{
				return m_catchmentRunoffRatioMap;
			}
		}
	}
}
