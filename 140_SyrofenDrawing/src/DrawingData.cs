/*
 * Defines the event-handler delegate types, the DrawingSymbol and DrawingObjectType enumerations,
 * and a delegate that produces layer colors from an untyped property list. Both enumerations are
 * int-backed and mostly numbered implicitly, so member order fixes most of their values.
 */
using System.Collections;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
	#region Event Handler Delegates

	public delegate void AddElementRequestedEventHandler( object sender, AddElementRequestedEventArgs e );
	/// <summary>
	/// Takes the same AddElementRequestedEventArgs as the delegate above, so one handler method
	/// with that signature fits both event types.
	/// </summary>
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
	/// A member without an initializer takes the previous value plus one, starting at Point = 0;
	/// the sequence runs to ValveTCV = 39, skips 40 because ValvePRV is pinned to 41, then
	/// continues implicitly up to FilledLightningBolt = 65.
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
		/// The explicit 41 keeps ValvePRV and the implicitly numbered members after it at fixed
		/// values whatever is added above it; no member takes 40.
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
		Image = FilledLightningBolt + 1, CustomSymbol = FilledLightningBolt + 2,
		/// <summary>
		/// Image and CustomSymbol resolve to 66 and 67, so Arrow's explicit 68 follows them
		/// directly. Inserting a member between ValvePRV and FilledLightningBolt would push
		/// CustomSymbol to 68, the same value as Arrow. From here to Waiter = 130 every value is
		/// written out and consecutive.
		/// </summary>
		Arrow = 68,
		BoatMotor = 69,
		BoltBlue = 70,
		ChannelAreaDepth = 71,
		ChannelWidth = 72,
		CircularRadius = 73,
		Conduit = 74,
		ConeDown = 75,
		ConeUp = 76,
		ControlStructureFlowSplit = 77,
		ControlStructureFlowSplitBody = 78,
		ControlStructureFlowSplitPump = 79,
		ControlStructureProperties = 80,
		ControlStructurePropertiesWater = 81,
		ConveyanceElementPreExisting = 82,
		DEFAULT = 83,
		DoctorDrF = 84,
		Eighteen = 85,
		Eighteen2 = 86,
		EighteenX = 87,
		FemaleVenus = 88,
		Fifteen = 89,
		FlowLabelWater = 90,
		FluidMechanicsMannings = 91,
		Fourteen = 92,
		GV = 93,
		GlassBar = 94,
		Gym = 95,
		HalfBox = 96,
		LabelOnlyOrphan = 97,
		MaleBlue = 98,
		ManWoman = 99,
		MenPeople = 100,
		NONE = 101,
		NoSymbol = 102,
		Pie = 103,
		Pound = 104,
		PublicBathGV = 105,
		RestRoom = 106,
		Rx1 = 107,
		Rx1Red = 108,
		Rx2 = 109,
		Rx3 = 110,
		SeaPhone = 111,
		Seventeen = 112,
		Sixteen = 113,
		SmileMarker = 114,
		StarFive = 115,
		StarFour = 116,
		StarSix = 117,
		StarSixDotted = 118,
		Syringe = 119,
		SyringeX = 120,
		ThermalProperties = 121,
		Thirteen = 122,
		Twelve = 123,
		UNKNOWN = 124,
		UltimateSourceContributingControlStructure = 125,
		UltimateSourceContributingLink = 126,
		UtilityFeatureWater = 127,
		VARIOUS = 128,
		VArrow = 129,
		Waiter = 130,
	}

	#endregion

	#region DrawingObjectType Enumerations

	/// <summary>
	/// Numbered implicitly from PointDrawingObject = 0 to DiversionLinkDecorationDrawingObject =
	/// 21, so reordering or inserting a member renumbers every later one.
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
	/// Receives its properties as an untyped ArrayList, so their element types are only checked
	/// when an implementation casts them at run time.
	/// </summary>
	public delegate LayerColor[] OnGetDrawingColorArray( ArrayList properties, IElementIDRequestor idRequestor );
}
