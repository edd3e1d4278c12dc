using System.Collections;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
	#region Event Handler Delegates

	public delegate void AddElementRequestedEventHandler( object sender, AddElementRequestedEventArgs e );
	public delegate void AddToElementRequestedEventHandler( object sender, AddElementRequestedEventArgs e );
	public delegate void BendAddedEventHandler( object sender, BendAddedEventArgs e );
	public delegate void CameraExtentsChangedEventHandler( object sender, CameraExtentsChangedEventArgs e );
	public delegate void CanZoomChangedEventHandler( object sender, CanZoomChangedEventArgs e );
	public delegate void CursorChangedEventHandler( object sender, CursorChangedEventArgs e );
	public delegate void CursorPositionChangedEventHandler( object sender, CursorPositionChangedEventArgs e );
	public delegate void DrawingChangedEventHandler( object sender, DrawingChangedEventArgs e );
	public delegate void DrawingInteractionCancelledEventHandler( object sender, DrawingInteractionCancelledEventArgs e );
	public delegate void DrawingInteractionEventHandler( object sender, DrawingInteractionEventArgs e );
	public delegate void DrawingObjectMovedEventHandler( object sender, DrawingObjectMovedEventArgs e );
	public delegate void DrawingOffsetChangedEventHandler( object sender, DrawingOffsetChangedEventArgs e );
	public delegate void EditLayerEventHandler( object sender, EditLayerEventArgs e );
	public delegate void ElementDoubleClickedEventHandler( object sender, ElementDoubleClickedEventArgs e );
	public delegate void GeometryChangedEventHandler( object sender, GeometryChangedEventArgs e );

	#endregion

	#region DrawingSymbol Enumerations

	/// <summary>
	/// The values are plain ints and may be stored or passed across as numbers, so new members
	/// should only go at the end; reordering changes the meaning of saved values.
	/// </summary>
	public enum DrawingSymbol : int
	{
		Point,
		Polyline,
		Polygon,
		Text,
		Square,
		Triangle,
		TwoConcentricCircles,
		CircleInSquare,
		CrossWithSmallCircle,
		FlowArrow,
		FilledTriangle,
		FilledCircle,
		FilledDiamond,
		FilledSquare,
		FilledWatermark,
		Cross,
		Circle,
		Diamond,
		Watermark,
		Pump,
		WetWell,
		Connection,
		ColorCodingLegend,
		ControlStructureDecoration,
		LineSymbol,
		PolygonSymbol,
		SolidRing,
		Reservoir,
		Tank,
		Valve,
		X,
		CheckValve,
		ConstituentSourceDecoration,
		ControlledElementDecoration,
		ClosedPipeDecoration,
		Hydrant,
		XInCircle,
		VariableSpeedPumpBattery,
		ValveFCV,
		ValveTCV,
		/// <summary>
		/// Numbering jumps to 41 here, leaving 40 unused, so every later member sits one above its
		/// position in the list.
		/// </summary>
		ValvePRV = 41,
		ValvePSV,
		ValvePBV,
		MultiLineText,
		DiversionLinkDecoration,
		AirValve,
		SAV_SRV,
		HydropneumaticTank,
		RuptureDisk,
		Turbine,
		Periodic,
		HAMMERManhole,
		Orifice,
		HAMMERValveToAtmosphere,
		HAMMERCheckValve,
		SurgeTank,
		ValveWithLinearAreaChange,
		Headwall,
		Customer,
		ScadaElement,
		TapNode,
		Fire,
		PipeBreak,
		IsolateBreak,
		FilledLightningBolt,
		// The image and custom symbols whose visibility the drawing domain (142) sets.
		Image = FilledLightningBolt + 1, CustomSymbol = FilledLightningBolt + 2
	}

	#endregion

	#region DrawingObjectType Enumerations

	/// <summary>
	/// Members take implicit values from 0 by position, so inserting or reordering members shifts
	/// every later value.
	/// </summary>
	public enum DrawingObjectType : int
	{
		PointDrawingObject,
		NodeDrawingObject,
		TextDrawingObject,
		PolylineDrawingObject,
		LinkDrawingObject,
		PolygonDrawingObject,
		PointDecorationDrawingObject,
		FlowArrowDrawingObject,
		BorderDrawingObject,
		TextPrimitiveDrawingObject,
		LinePrimitiveDrawingObject,
		DirectedNodeDrawingObject,
		PolylineDecorationDrawingObject,
		ConnectionDecorationDrawingObject,
		ColorCodingLegendDrawingObject,
		ControlStructureDecorationDrawingObject,
		CheckValveDrawingObject,
		ConstituentSourceDecorationDrawingObject,
		ControlledElementDecorationDrawingObject,
		ClosedPipeDecorationDrawingObject,
		MultiLineTextDrawingObject,
		DiversionLinkDecorationDrawingObject,
	}

	#endregion

	/// <summary>
	/// Returns one LayerColor for each entry of properties, using idRequestor to look up element
	/// IDs.
	/// </summary>
	public delegate LayerColor[] OnGetDrawingColorArray( ArrayList properties, IElementIDRequestor idRequestor );
}
