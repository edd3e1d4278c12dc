/*
 * Holds the names used for the critical summary and critical scenario export tables: translation
 * keys, table and grid field names, and numeric field ids for flex table setup. Key and name
 * structs are paired: every member of CriticalSummaryLabelKeys has a same-named member in
 * CriticalSummaryFieldNames, and the two scenario export structs also match by name. All members
 * are consts, so a changed value reaches other assemblies only after they are rebuilt. Nothing
 * here links an id to a name other than the member names themselves.
 */
using Syrofen.Calculations.HHSolver;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.StormSewer;
using Syrofen.StormSewerProduct.Adapting.Collections;
using Syrofen.StormSewerProduct.EditorModel.Collections;
using Syrofen.StormSewerProduct.Support.Network;

using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	/// <summary>
	/// Contains all of the critical summary field labels to be used with the string translation layer.
	/// </summary>
	public struct CriticalSummaryLabelKeys
	{
		/// <summary>
		/// Each key is "CriticalSummary_" followed by the member name; for example, PipeLabel gives
		/// "CriticalSummary_PipeLabel".
		/// </summary>
		public const string PipeLabel = "CriticalSummary_PipeLabel";
		public const string ConduitLabel = "CriticalSummary_ConduitLabel";
		public const string NodeLabel = "CriticalSummary_NodeLabel";
		public const string UpstreamNodeLabel = "CriticalSummary_UpstreamNodeLabel";
        public const string NodeID = "CriticalSummary_NodeID";
        public const string PipeID = "CriticalSummary_PipeID";
		public const string NodeElementTypeLabel = "CriticalSummary_NodeElementTypeLabel";
		public const string ScenarioLabel = "CriticalSummary_ScenarioLabel";
		/// <summary>
		/// This key has no prefix, so its string is identical to
		/// CriticalSummaryFieldNames.HydraulicGrade.
		/// </summary>
		public const string HydraulicGrade = "HydraulicGrade";
		public const string CriticalEvent = "CriticalSummary_CriticalEvent";
		/// <summary>
		/// The three first-event keys pair with FirstSurchargedStormEvent, FirstFloodedStormEvent
		/// and FirstDivertedStormEvent in the field names and with ids 4 to 6.
		/// </summary>
		public const string FirstSurchargedStormEvent = "CriticalSummary_FirstSurchargedStormEvent";
		public const string FirstFloodedStormEvent = "CriticalSummary_FirstFloodedStormEvent";
		public const string FirstDivertedStormEvent = "CriticalSummary_FirstDivertedStormEvent";
		public const string RimElevation = "CriticalSummary_RimElevation";
		public const string RequiredFreeboard = "CriticalSummary_RequiredFreeboard";
		public const string FreeboardElevation = "CriticalSummary_FreeboardElevation";
		public const string FreeboardHeight = "CriticalSummary_FreeboardHeight";
		public const string SurchargedDepth = "CriticalSummary_SurchargedDepth";
		public const string DivertedVolume = "CriticalSummary_DivertedVolume";
		public const string FlowOverCapacity = "CriticalSummary_FlowOverCapacity";
		public const string FlowFlooded = "CriticalSummary_FlowFlooded";
		public const string FloodedVolume = "CriticalSummary_FloodedVolume";
		public const string DischargeVolume = "CriticalSummary_DischargeVolume";
		public const string MaximumVelocity = "CriticalSummary_MaximumVelocity";
		public const string PipeFlow = "CriticalSummary_PipeFlow";
		public const string Status = "CriticalSummary_Status";
		public const string StatusColor = "CriticalSummary_StatusColor";
		public const string Soffit = "CriticalSummary_Soffit";
		public const string ConduitElementType = "CriticalSummary_ConduitElementType";
		public const string ConduitRise = "CriticalSummary_ConduitRise";
		public const string ConduitInvert = "CriticalSummary_ConduitInvert";
		public const string ConduitSoffit = "CriticalSummary_ConduitSoffit";
		public const string Flow = "CriticalSummary_Flow";
		/// <summary>
		/// The Start/Stop keys here and the In/Out keys below come in pairs; change both members of
		/// a pair together so the pairing is kept.
		/// </summary>
		public const string ConduitFreeboardStart = "CriticalSummary_ConduitFreeboardStart";
		public const string ElevationGroundStart = "CriticalSummary_ElevationGroundStart";
		public const string InvertStop = "CriticalSummary_InvertStop";
		public const string SoffitStop = "CriticalSummary_SoffitStop";
		public const string ConduitFreeboardStop = "CriticalSummary_ConduitFreeboardStop";
		public const string ElevationGroundStop = "CriticalSummary_ElevationGroundStop";
		public const string HydraulicGradeIn = "CriticalSummary_HydraulicGradeIn";
		public const string HydraulicGradeOut = "CriticalSummary_HydraulicGradeOut";
		/// <summary>
		/// The five status color keys follow the order of CriticalSummaryStatus: Unknown, OK,
		/// Surcharged, OverflowRisk and Overflow.
		/// </summary>
		public const string CriticalStormStatusUnknownColor = "CriticalSummary_CriticalStormStatusUnknownColor";
		public const string CriticalStormStatusOKColor = "CriticalSummary_CriticalStormStatusOKColor";
		public const string CriticalStormStatusSurchargedColor = "CriticalSummary_CriticalStormStatusSurchargedColor";
		public const string CriticalStormStatusOverflowRiskColor = "CriticalSummary_CriticalStormStatusOverflowRiskColor";
		public const string CriticalStormStatusOverflowColor = "CriticalSummary_CriticalStormStatusOverflowColor";
		/// <summary>
		/// CriticalStormConduitFreeboard and the five color keys above have a key and a field name
		/// but no id in CriticalSummaryFieldID.
		/// </summary>
		public const string CriticalStormConduitFreeboard = "CriticalSummary_CriticalStormConduitFreeboard";
	}



	/// <summary>
	/// Contains all of the field names to be used by tables and grids.
	/// </summary>
	public struct CriticalSummaryFieldNames
	{
		/// <summary>
		/// Every value here is exactly its member name, so a field name can be compared directly
		/// with the member name.
		/// </summary>
		public const string PipeLabel = "PipeLabel";
		public const string NodeLabel = "NodeLabel";
		public const string ConduitLabel = "ConduitLabel";
		
		/// <summary>
		/// NodeID and PipeID are field names; NodeID has numeric id 20 in CriticalSummaryFieldID.
		/// </summary>
		public const string NodeID = "NodeID";
		public const string PipeID = "PipeID";
		public const string UpstreamNodeLabel = "UpstreamNodeLabel";
		public const string NodeElementTypeLabel = "NodeElementTypeLabel";
		public const string ScenarioLabel = "ScenarioLabel";
		/// <summary>
		/// This string equals the HydraulicGrade translation key, since that key has no prefix.
		/// </summary>
		public const string HydraulicGrade = "HydraulicGrade";
		public const string CriticalEvent = "CriticalEvent";
		public const string FirstSurchargedStormEvent = "FirstSurchargedStormEvent";
		public const string FirstFloodedStormEvent = "FirstFloodedStormEvent";
		public const string FirstDivertedStormEvent = "FirstDivertedStormEvent";
		public const string RimElevation = "RimElevation";
		public const string RequiredFreeboard = "RequiredFreeboard";
		public const string FreeboardElevation = "FreeboardElevation";
		public const string FreeboardHeight = "FreeboardHeight";
		/// <summary>
		/// The name is SurchargedDepth, while its id member is spelled SurchargeDepthID (9).
		/// </summary>
		public const string SurchargedDepth = "SurchargedDepth";
		public const string DivertedVolume = "DivertedVolume";
		public const string FlowOverCapacity = "FlowOverCapacity";
		public const string FlowFlooded = "FlowFlooded";
		public const string FloodedVolume = "FloodedVolume";
		public const string DischargeVolume = "DischargeVolume";
		public const string MaximumVelocity = "MaximumVelocity";
		public const string PipeFlow = "PipeFlow";
		public const string Status = "Status";
		public const string StatusColor = "StatusColor";
		public const string Soffit = "Soffit";
		public const string ConduitElementType = "ConduitElementType";
		public const string ConduitRise = "ConduitRise";
		public const string ConduitInvert = "ConduitInvert";
		public const string ConduitSoffit = "ConduitSoffit";
		public const string Flow = "Flow";
		public const string ConduitFreeboardStart = "ConduitFreeboardStart";
		public const string ElevationGroundStart = "ElevationGroundStart";
		public const string InvertStop = "InvertStop";
		public const string SoffitStop = "SoffitStop";
		public const string ConduitFreeboardStop = "ConduitFreeboardStop";
		public const string ElevationGroundStop = "ElevationGroundStop";
		public const string HydraulicGradeIn = "HydraulicGradeIn";
		public const string HydraulicGradeOut = "HydraulicGradeOut";
		/// <summary>
		/// One color field for each CriticalSummaryStatus value, in the same order as that enum.
		/// </summary>
		public const string CriticalStormStatusUnknownColor = "CriticalStormStatusUnknownColor";
		public const string CriticalStormStatusOKColor = "CriticalStormStatusOKColor";
		public const string CriticalStormStatusSurchargedColor = "CriticalStormStatusSurchargedColor";
		public const string CriticalStormStatusOverflowRiskColor = "CriticalStormStatusOverflowRiskColor";
		public const string CriticalStormStatusOverflowColor = "CriticalStormStatusOverflowColor";
		/// <summary>
		/// This name and the five color names above have no numeric id.
		/// </summary>
		public const string CriticalStormConduitFreeboard = "CriticalStormConduitFreeboard";
	}
	

	/// <summary>
	/// Contains all of the field names to be used by tables and grids.
	/// </summary>
	public struct CriticalScenarioExportFieldLabelKeys
	{
		/// <summary>
		/// Each key is "ScenarioExporter_" followed by the member name, which gives four keys for
		/// the four export field names below.
		/// </summary>
		public const string ScenarioID = "ScenarioExporter_ScenarioID";
		public const string Export = "ScenarioExporter_Export";
		public const string ScenarioLabel = "ScenarioExporter_ScenarioLabel";
		public const string RainfallRunoffAlternativeLabel = "ScenarioExporter_RainfallRunoffAlternativeLabel";
	}
	

	/// <summary>
	/// Contains all of the field names to be used by tables and grids.
	/// </summary>
	public struct CriticalScenarioExportFieldNames
	{
		/// <summary>
		/// These values equal their member names and match the four label key members above one for
		/// one.
		/// </summary>
		public const string ScenarioID = "ScenarioID";
		public const string Export = "Export";
		public const string ScenarioLabel = "ScenarioLabel";
		public const string RainfallRunoffAlternativeLabel = "RainfallRunoffAlternativeLabel";
	}


	/// <summary>
	/// Contains all of the critical summary field ID's to be used with the flex table setup.
	/// </summary>
	public struct CriticalSummaryFieldID
	{
		/// <summary>
		/// Ids run from 1 to 45 with no repeats; 26, 27, 34 and 35 are unassigned, so the count of
		/// ids is lower than the highest value.
		/// </summary>
		public const int NodeLabelID = 1;  
		public const int ScenarioLabelID = 2;
		public const int HydraulicGradeID = 3;  
		public const int FirstSurchargedStormEventID = 4;  
		public const int FirstFloodedStormEventID = 5;  
		public const int FirstDivertedStormEventID = 6;  
		public const int RimElevationID = 7;
		public const int RequiredFreeboardID = 8;
		/// <summary>
		/// The member is spelled SurchargeDepthID, but the field name is SurchargedDepth.
		/// </summary>
		public const int SurchargeDepthID = 9;
		public const int DivertedVolumeID = 10;
		public const int FlowOverCapacityID = 11;
		public const int FlowFloodedID = 12;
		public const int FloodedVolumeID = 13;
		public const int DischargeVolumeID = 14;
		public const int MaximumVelocityID = 15;
		public const int PipeFlowID = 16;
		public const int StatusID = 17;
		public const int CriticalEventID = 18;
		public const int PipeLabelID = 19;
		/// <summary>
		/// This NodeID member is 20; NodeLabelID, which is 1, is a different entry.
		/// </summary>
		public const int NodeID = 20;
		public const int SoffitID = 21;  
		/// <summary>
		/// This member and several others, such as FreeboardElevation and ConduitInvert, have no ID
		/// suffix but are ids all the same.
		/// </summary>
		public const int NodeElementTypeLabel = 22;
		public const int StatusColorID = 23;
		public const int FreeboardElevation = 24;
		public const int FreeboardHeight = 25;
		/// <summary>
		/// The numbering jumps from 25 to 28 here.
		/// </summary>
		public const int ConduitElementTypeID = 28;
		public const int ConduitRiseID = 29;
		public const int ConduitInvert = 30;
		/// <summary>
		/// PipdID holds 31, between ConduitInvert (30) and ConduitSoffit (32).
		/// </summary>
		public const int PipdID = 31;
		public const int ConduitSoffit = 32;
		public const int FlowID = 33;
		/// <summary>
		/// The numbering jumps from 33 to 36 here.
		/// </summary>
		public const int ConduitLabelID = 36;
		public const int UpstreamNodeLabelID = 37;		
		/// <summary>
		/// Ids 38 to 43 cover the Start/Stop fields and 44 to 45 the In/Out hydraulic grades; the
		/// next free number above them is 46.
		/// </summary>
		public const int ConduitFreeboardStartID = 38;
		public const int ElevationGroundStartID = 39;
		public const int InvertStopID = 40;
		public const int SoffitStopID = 41;
		public const int ConduitFreeboardStopID = 42;
		public const int ElevationGroundStopID = 43;
		public const int HydraulicGradeInID = 44;
		public const int HydraulicGradeOutID = 45;
	}
}
