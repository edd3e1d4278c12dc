namespace Syrofen.FlowMaster.Domain
{
	#region Comment
	/// <summary>
	/// Describes a specific field.
	/// </summary>
	#endregion
	public enum WorksheetSolveFor
	{
		/// <summary/>
		Angle, 
		/// <summary/>
		BottomWidth,
		/// <summary/>
		CentroidElevation,
		/// <summary/>
		ChannelSlope, 
		/// <summary/>
		Clogging,
		/// <summary/>
		ConstructedDepth, 
		/// <summary/>
		ConstructedTopWidth, 
		/// <summary/>
		CrestBreadth,
		/// <summary/>
		CrestElevation,
		/// <summary/>
		CrestLength,
		/// <summary/>
		CrestSurfaceType,
		/// <summary/>
		CurbOpeningLength,
		/// <summary/>
		CurveSlope,
		/// <summary/>
		Depth,
		/// <summary/>
		Diameter, 
		/// <summary/>
		Discharge, 
		/// <summary/>
		DischargeCoefficient,
		/// <summary/>
		Elevation1,
		/// <summary/>
		Elevation2,
		/// <summary/>
		Efficiency, 
		/// <summary/>
		EqualSideSlopes,
		/// <summary/>
		EqualOpeningLengths,
		/// <summary/>
		FlowArea, 
		/// <summary/>
		FrictionSlope,
		/// <summary/>
		FullFlowCapacity, 
		/// <summary/>
		FullFlowDiameter, 
		/// <summary/>
		FullFlowRoughness, 
		/// <summary/>
		FullFlowSlope, 
		/// <summary/>
		GrateLength,
		/// <summary/>
		GrateWidth, 
		/// <summary/>
		GutterCrossSlope,
		/// <summary/>
		GutterSpread, 
		/// <summary/>
		GutterWidth, 
		/// <summary/>
		HeadwaterElevation, 
		/// <summary/>
		Height, 
		/// <summary/>
		InterceptedFlow, 
		/// <summary/>
		KinematicViscosity, 
		/// <summary/>
		LeftSideSlope,
		/// <summary/>
		Length,
		/// <summary/>
		LocalDepression, 
		/// <summary/>
		LocalDepressionWidth, 
		/// <summary/>
		NormalDepth,
		/// <summary/>
		NumberOfContractions,
		/// <summary/>
		OpeningArea, 
		/// <summary/>
		OpeningHeight, 
		/// <summary/>
		OpeningWidth,
		/// <summary/>
		Pressure1,
		/// <summary/>
		Pressure2,
		/// <summary/>
		RightSideSlope,
		/// <summary/>
		Rise, 
		/// <summary/>
		RoadCrossSlope, 
		/// <summary/>
		RoughnessCoefficient, 
		/// <summary/>
		Slope,
		/// <summary/>
		SlotLength, 
		/// <summary/>
		SlotWidth, 
		/// <summary/>
		Span, 
		/// <summary/>
		Spread,
		/// <summary/>
		SubmergenceFactor,
		/// <summary/>
		TailwaterElevation,
		/// <summary/>
		ThroatInclineAngle, 
		/// <summary/>
		TopWidth, 
		/// <summary/>
		Velocity,
		/// <summary/>
		VNotchAngle,
		/// <summary/>
		VNotchWeirRoughness, 
		/// <summary/>
		WaterSurfaceElevation,
		/// <summary/>
		WettedPerimeter,
		/// <summary/>
		WeirCoefficient, 

		// Results the worksheet forms (067) offer to plot on a rating curve, and solve-for
		// modes they test for that no worksheet has.
		SolveForBypassFlow, CriticalDepth, CriticalSlope, VelocityHead,
		SlopeDepth, ResultingDepression, TimeToEmptyType, MinimumDepth, MinimumDiameter,

	}
}
