/// <summary>
/// Enumerated field values of the storm-sewer data set, beside the other generated enumerations
/// (LoadDefinitionEnum): each value is the stored number of the member of the same name.
/// </summary>

/// <summary>
/// The shape of a gutter section (the GutterShape column of a gutter section collection), in the
/// order of 134's GutterShapeType.
/// </summary>
public enum GutterShapeTypeEnum
{
	ConventionalGutter,
	TrapezoidalGutter,
	IrregularGutter,
	ParabolicGutter,
	VShapedGutter
}

/// <summary>
/// Where a tap connects to its pipe (TapConnectsAt): at the invert, the centre or the crown.
/// </summary>
public enum TapConnectionTypeEnum
{
	Invert,
	Center,
	Crown
}

/// <summary>
/// The shape of a conduit catalog class (CatalogConduitShape).
/// </summary>
public enum CatalogConduitShapeEnum
{
	CircularPipe,
	PipeArch,
	IrregularClosedSectionPipe,
	TrapezoidalChannel,
	RectTriangleChannel,
	RectRoundChannel,
	PowerChannel,
	IrregularChannel,
	// Shapes a catalog channel below an outlet structure may have (087's tailwater loader).
	Box, Ellipse,
	// Shapes of the dynamic products' catalogs (137): their catalog conduits and the catalogs of
	// older models that their schema updaters convert.
	EllipticalCMP,
	SquareCMP,
	EllipticalPipe, BoxPipe, TriangularChannel, BoxChannel, BasketHandlePipe, HorseshoePipe, EggPipe,
	SemiEllipticalPipe, ParabolicChannel, VerticalEllipse, HorizontalEllipse, Archbarrel, InvertedArch,
	ClosedTriangularChannel, ClosedIrregularChannel, ClosedRectangularChannel, ClosedParabolicChannel,
	ClosedTrapezoidalChannel, ClosedParabolicChannelHLock, ClosedParabolicChannelRobbins,
	ClosedRoundhouseMoldedChannel, ClosedCircularChannel, ClosedSierraChannel, ClosedARapidTHorseshoeTunnel,
	Rectangle12, Rectangle14, Rectangle23, Rectangle34, Circular23, Circular34, Circular58,
	ArbitraryBottom, IrregularNatural, IrregularModified, IrregularStandard, Modified,
	// Catalog shapes of their own that the SWMM input builder (107) writes.
	ModBasketHandlePipe, GothicPipe, CatenaryPipe, SemiCircularPipe, CustomPipe,
	// Catalog shapes of their own that the SWMM input calculator (103) reads rise and span for (the
	// dynamic-wave result brokers of 077 need it): placed away from the other members.
	ClassI = 169, ClassII, ClassIII, ClassIV, ClassV, HDPEPipe_Corrugated, MasterFormatAluminumPipe, MasterFormatHDPipe,
	MasterFormatReinforcedConcrete, MasterFormatSteelPipe, AbsNonReinforced_TriWall, ConcreteHorseshoe, DuPontFEP_TFE_TeflonTubing,
	FBERPLPolyester_FiberGlassTanksAndDuctwork, FBERPManningsFullCircular, FBERPPL_Polyester_FiberReinforced_Liner,
	FBERPPolyester_FiberReinforcedPipe, MetalPipeArchAisi121925x12Spirallycorrugated, MetalPipeCsp2x625shapedPlate,
	MetalPipeSuperCorrVeryDeep5x1Spirallycorrugated, PipeArchCorrugatedstyle1324x2648plateinches, PVC_SDR_Pipes, StorageTank_Rectangular
}

/// <summary>
/// The barrel shape of a culvert inlet coefficient set.
/// </summary>
public enum CulvertInletCoefficientBarrelShapeEnum
{
	Box,
	Circle,
	Ellipse,
	PipeArch
}

/// <summary>
/// Whether a conduit's section is user defined or taken from the conduit catalog (ConduitType,
/// and a cross section's CrossSectionType).
/// </summary>
public enum ConduitTypeEnum
{
	UserDefined,
	CatalogConduit,
	// Kinds the H&H loader (087) reads: natural channels, modified Puls tables, pressure,
	// lined, unlined and virtual conduits.
	Natural, ModifiedPuls, Pressure, Lined, UnLined, Virtual
}

/// <summary>
/// Where a gutter takes its sections from (GutterLinkGutterType, a catch basin's InletGutterType).
/// </summary>
public enum GutterLinkGutterType
{
	UserDefined,
	CatalogGutter,
	DerivedFromStartInlet,
	DerivedFromStopInlet
}
