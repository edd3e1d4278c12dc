namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Provides convenient access to common FlowMaster FieldNames.
	/// </summary>
	public struct StandardFlowMasterFieldNames
	{
		/// <summary/>
		public const string ParentFolderID = "ParentFolderID";

		/// <summary/>
		public const string IsFolderExpanded = "IsFolderExpanded";

		/// <summary/>
		public const string Messages = "Messages";
		#region Generic Terms
		/// <summary/>
		public const string RoughnessCoefficient = "RoughnessCoefficient";

		/// <summary/>
		public const string RoughnessHeight = "RoughnessHeight";

		/// <summary/>
		public const string ChannelSlope = "ChannelSlope";

		/// <summary/>
		public const string NormalDepth = "NormalDepth";
	
		/// <summary/>
		public const string Discharge = "Discharge";
	
		/// <summary/>
		public const string FlowArea = "FlowArea";
	
		/// <summary/>
		public const string WettedPerimeter = "WettedPerimeter";

		/// <summary/>
		public const string TopWidth = "TopWidth";

		/// <summary/>
		public const string CriticalDepth = "CriticalDepth";

		/// <summary/>
		public const string CriticalSlope = "CriticalSlope";

		/// <summary/>
		public const string Velocity = "Velocity";

		/// <summary/>
		public const string VelocityHead = "VelocityHead";

		/// <summary/>
		public const string SpecificEnergy = "SpecificEnergy";

		/// <summary/>
		public const string FroudeNumber = "FroudeNumber";

		/// <summary/>
		public const string FlowType = "FlowType";
	
		/// <summary/>
		public const string KinematicViscosity = "KinematicViscosity";

		/// <summary/>
		public const string FrictionFactor = "FrictionFactor";
	
		/// <summary/>
		public const string ReynoldsNumber = "ReynoldsNumber";
	
		/// <summary/>
		public const string BottomWidth = "BottomWidth";

		/// <summary/>
		public const string DownstreamDepth = "DownstreamDepth";

		/// <summary/>
		public const string UpstreamDepth = "UpstreamDepth";

		/// <summary/>
		public const string Length = "Length";

		/// <summary/>
		public const string NumberOfSteps = "NumberOfSteps";

		/// <summary/>
		public const string ProfileDescription = "ProfileDescription";

		/// <summary/>
		public const string ProfileHeadloss = "ProfileHeadloss";

		/// <summary/>
		public const string DownstreamVelocity = "DownstreamVelocity";

		/// <summary/>
		public const string UpstreamVelocity = "UpstreamVelocity";

		/// <summary/>
		public const string HydraulicRadius = "HydraulicRadius";
		#endregion

		#region Worksheet Fields

		/// <summary/>
		public const string WorksheetSolveFor = "WorksheetSolveFor";

		/// <summary/>
		public const string SelectedFrictionMethod = "SelectedFrictionMethod";

		/// <summary/>
		public const string SelectedGVFMethod = "SelectedGVFMethod";

		/// <summary/>
		public const string SelectedGVFBackwater = "SelectedGVFBackwater";

		/// <summary/>
		public const string RatingTableSetup = "RatingTableSetup";

		/// <summary/>
		public const string RatingTableSetupCount = "RatingTableSetupCount";

		/// <summary/>
		public const string RatingCurveSetup = "RatingCurveSetup";

		/// <summary/>
		public const string FieldID = "FieldID";

		/// <summary/>
		public const string Minimum = "Minimum";

		/// <summary/>
		public const string Maximum = "Maximum";

		/// <summary/>
		public const string Increment = "Increment";

		/// <summary/>
		public const string RatingCurveSetupCount = "RatingCurveSetupCount";

		/// <summary/>
		public const string LeftSideSlope = "LeftSideSlope";

		/// <summary/>
		public const string RightSideSlope = "RightSideSlope";

		/// <summary/>
		public const string Diameter = "Diameter";

		/// <summary/>
		public const string MaximumDischarge = "MaximumDischarge";

		/// <summary/>
		public const string DischargeFull = "DischargeFull";

		/// <summary/>
		public const string SlopeFull = "SlopeFull";

		/// <summary/>
		public const string PercentFull = "PercentFull";

		/// <summary/>
		public const string NormalDepthConjugate = "NormalDepthConjugate";

		/// <summary/>
		public const string AverageEndDepthOverRise = "AverageEndDepthOverRise";

		/// <summary/>
		public const string NormalDepthOverRise = "NormalDepthOverRise";

		/// <summary/>
		public const string Elevation = "Elevation";

		/// <summary/>
		public const string ElevationRange = "ElevationRange";

		/// <summary/>
		public const string MinimumElevation = "MinimumElevation";

		/// <summary/>
		public const string MaximumElevation = "MaximumElevation";

		/// <summary/>
		public const string SelectedOpenChannelWeightedRoughnessMethod = "SelectedOpenChannelWeightedRoughnessMethod";

		/// <summary/>
		public const string SelectedClosedChannelWeightedRoughnessMethod = "SelectedClosedChannelWeightedRoughnessMethod";

		/// <summary/>
		public const string IsOpenChannel = "IsOpenChannel";

		/// <summary/>
		public const string SectionDefinitions = "SectionDefinitions";

		/// <summary/>
		public const string SectionDefinitionsCount = "SectionDefinitionsCount";

		/// <summary/>
		public const string SegmentDefinitions = "SegmentDefinitions";

		/// <summary/>
		public const string SegmentDefinitionsCount = "SegmentDefinitionsCount";

		/// <summary/>
		public const string Pressure1 = "Pressure1";

		/// <summary/>
		public const string Pressure2 = "Pressure2";

		/// <summary/>
		public const string Elevation1 = "Elevation1";

		/// <summary/>
		public const string Elevation2 = "Elevation2";

		/// <summary/>
		public const string Headloss = "Headloss";

		/// <summary/>
		public const string EnergyGrade1 = "EnergyGrade1";

		/// <summary/>
		public const string EnergyGrade2 = "EnergyGrade2";

		/// <summary/>
		public const string HydraulicGrade1 = "HydraulicGrade1";

		/// <summary/>
		public const string HydraulicGrade2 = "HydraulicGrade2";

		/// <summary/>
		public const string FrictionSlope = "FrictionSlope";

		/// <summary/>
		public const string SpecificWeight = "SpecificWeight";

		/// <summary/>
		public const string Depth = "Depth";

		/// <summary/>
		public const string GutterWidth = "GutterWidth";

		/// <summary/>
		public const string GutterCrossSlope = "GutterCrossSlope";

		/// <summary/>
		public const string RoadCrossSlope = "RoadCrossSlope";

		/// <summary/>
		public const string Spread = "Spread";

		/// <summary/>
		public const string GutterDepression = "GutterDepression";

		/// <summary/>
		public const string CentroidElevation = "CentroidElevation";

		/// <summary/>
		public const string TailwaterElevation = "TailwaterElevation";

		/// <summary/>
		public const string DischargeCoefficient = "DischargeCoefficient";

		/// <summary/>
		public const string OpeningArea = "OpeningArea";

		/// <summary/>
		public const string HeadwaterElevation = "HeadwaterElevation";

		/// <summary/>
		public const string HeadwaterHeightAboveCentroid = "HeadwaterHeightAboveCentroid";

		/// <summary/>
		public const string TailwaterHeightAboveCentroid = "TailwaterHeightAboveCentroid";

		/// <summary/>
		public const string OpeningWidth = "OpeningWidth";

		/// <summary/>
		public const string OpeningHeight = "OpeningHeight";
	
		/// <summary/>
		public const string CrestElevation = "CrestElevation";

		/// <summary/>
		public const string WeirCoefficient = "WeirCoefficient";
	
		/// <summary/>
		public const string CrestLength = "CrestLength";

		/// <summary/>
		public const string HeadwaterHeightAboveCrest = "HeadwaterHeightAboveCrest";

		/// <summary/>
		public const string TailwaterHeightAboveCrest = "TailwaterHeightAboveCrest";

		/// <summary/>
		public const string NumberOfContractions = "NumberOfContractions";

		/// <summary/>
		public const string VNotchWeirCoefficient = "VNotchWeirCoefficient";
	
		/// <summary/>
		public const string Angle = "Angle";

		/// <summary/>
		public const string EqualSideSlopes = "EqualSideSlopes";

		/// <summary/>
		public const string CrestBreadth = "CrestBreadth";

		/// <summary/>
		public const string SubmergenceFactor = "SubmergenceFactor";

		/// <summary/>
		public const string AdjustedWeirCoefficient = "AdjustedWeirCoefficient";

		/// <summary/>
		public const string CrestSurfaceType = "CrestSurfaceType";

		/// <summary/>
		public const string LocalDepression = "LocalDepression";

		/// <summary/>
		public const string LocalDepressionWidth = "LocalDepressionWidth";

		/// <summary/>
		public const string GrateWidth = "GrateWidth";

		/// <summary/>
		public const string GrateLength = "GrateLength";

		/// <summary/>
		public const string Clogging = "Clogging";

		/// <summary/>
		public const string CurbOpeningLength = "CurbOpeningLength";
	
		/// <summary/>
		public const string ThroatInclineAngle = "ThroatInclineAngle";
	
		/// <summary/>
		public const string TotalDepression = "TotalDepression";

		/// <summary/>
		public const string OpenGrateArea = "OpenGrateArea";
	
		/// <summary/>
		public const string ActiveGrateWeirLength = "ActiveGrateWeirLength";
	
		/// <summary/>
		public const string GrateType = "GrateType";
	
		/// <summary/>
		public const string CurbThroatType = "CurbThroatType";
	
		/// <summary/>
		public const string CombinationCalculationOption = "CombinationCalculationOption";

		/// <summary/>
		public const string ActiveGrateLength = "ActiveGrateLength";

		/// <summary/>
		public const string InterceptedFlow = "InterceptedFlow";
	
		/// <summary/>
		public const string BypassFlow = "BypassFlow";
	
		/// <summary/>
		public const string SplashOverVelocity = "SplashOverVelocity";
	
		/// <summary/>
		public const string FrontalFlowFactor = "FrontalFlowFactor";

		/// <summary/>
		public const string SideFlowFactor = "SideFlowFactor";

		/// <summary/>
		public const string GrateFlowRatio = "GrateFlowRatio";

		/// <summary/>
		public const string EquivalentCrossSlope = "EquivalentCrossSlope";

		/// <summary/>
		public const string LengthFactor = "LengthFactor";

		/// <summary/>
		public const string TotalInterceptionLength = "TotalInterceptionLength";

		/// <summary/>
		public const string Slope = "Slope";

		/// <summary/>
		public const string Efficiency = "Efficiency";
	
		/// <summary/>
		public const string GrateFlowOption = "GrateFlowOption";
	
		/// <summary/>
		public const string OpenSlotArea = "OpenSlotArea";
	
		/// <summary/>
		public const string ActiveSlotWeirLength = "ActiveSlotWeirLength";
	
		/// <summary/>
		public const string SlotWidth = "SlotWidth";

		/// <summary/>
		public const string SlotLength = "SlotLength";

		/// <summary/>
		public const string Height = "Height";

		/// <summary/>
		public const string Rise = "Rise";

		/// <summary/>
		public const string Span = "Span";

		/// <summary/>
		public const string MaxDischarge = "MaxDischarge";

		/// <summary/>
		public const string ConstructedDepth = "ConstructedDepth";
	
		/// <summary/>
		public const string ConstructedTopWidth = "ConstructedTopWidth";
	
		/// <summary/>
		public const string CurveSlope = "CurveSlope";

		/// <summary/>
		public const string FullFlowCapacity = "FullFlowCapacity";
	
		/// <summary/>
		public const string FullFlowDiameter = "FullFlowDiameter";

		/// <summary/>
		public const string FullFlowRoughness = "FullFlowRoughness";

		/// <summary/>
		public const string GutterSpread = "GutterSpread";

		/// <summary/>
		public const string FullFlowSlope = "FullFlowSlope";

		/// <summary/>
		public const string VNotchAngle = "VNotchAngle";

		/// <summary/>
		public const string EqualOpeningLengths = "EqualOpeningLengths";

		/// <summary/>
		public const string GVFChannelSlope = "GVFChannelSlope";

		/// <summary/>
		public const string GVFCriticalDepth = "GVFCriticalDepth";

		/// <summary/>
		public const string GVFNormalDepth = "GVFNormalDepth";

		/// <summary/>
		public const string GVFCriticalSlope = "GVFCriticalSlope";

		/// <summary/>
		public const string GVFNormalDepthConjugate = "GVFNormalDepthConjugate";

		

		#endregion
	}
}
