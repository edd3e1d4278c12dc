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
	VShapedGutter,
        // Members that 076's input creators and validation name.
        TrapezoidalDitch = 76000,
        VShapedConventional = 76001,
        IrregularIntercept = 76002,
        // Members the storm manhole and conduit readers (100) name.
        Custom = 100201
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
	// dynamic-wave result brokers of 077 need it).
	ClassI = 169, ClassII, ClassIII, ClassIV, ClassV, HDPEPipe_Corrugated, MasterFormatAluminumPipe, MasterFormatHDPipe,
	MasterFormatReinforcedConcrete, MasterFormatSteelPipe, AbsNonReinforced_TriWall, ConcreteHorseshoe, DuPontFEP_TFE_TeflonTubing,
	FBERPLPolyester_FiberGlassTanksAndDuctwork, FBERPManningsFullCircular, FBERPPL_Polyester_FiberReinforced_Liner,
	FBERPPolyester_FiberReinforcedPipe, MetalPipeArchAisi121925x12Spirallycorrugated, MetalPipeCsp2x625shapedPlate,
	MetalPipeSuperCorrVeryDeep5x1Spirallycorrugated, PipeArchCorrugatedstyle1324x2648plateinches, PVC_SDR_Pipes, StorageTank_Rectangular,
        // Members that 076's input creators and validation name.
        DownstreamUserDefined = 76000,
        Irregular = 76001,
        Arch = 76002,
        ConSpan = 76003,
        Con3Sided = 76004,
        ConRectSpan = 76005,
        Circular = 76006,
        Elliptical = 76007,
        ModBasketHandle = 76008,
        Parabola = 76009,
        Horseshoe = 76010,
        SemiCircular = 76011,
        Gothic = 76012,
        Egg = 76013,
        Trapezoidal = 76014,
        CatalogIrregularClosedSection = 76015,
        RectRound = 76016,
        RectTriangle = 76017,
        BoxCulvert = 76018,
        Rectangular = 76019,
        RiveterPipe = 76020,
        SemiEllipseSemiCircle = 76021,
        TReinforcedConcretePipeArch = 76022,
        RectangularRoundBottom = 76023,
        RectangularTriangularBottom = 76024,
        Pipe = 76025,
        Triangular = 76026,
        IrregularClosedSection = 76027,
        Channel = 76028,
        CustomShape = 76029,
        TrapezoidalShape = 76030,
        EggShapedNotStriped = 76031,
        Horstohoma = 76032,
        Semi_Ellipse = 76033,
        UserDefinedWatershed = 76034,
        GenericSection = 76035,
        NaturalWatershed = 76036,
        ConcreteD_Sloped = 76037,
        Semi_Circular = 76038,
        MineSubsidence = 76039,
        Horse_Shoe = 76040,
        Modified_Basket_Handle = 76041,
        RectangularTriangularChannel = 76042,
        RectangularRoundChannel = 76043,
        PowerFunctionChannel = 76044,
        ctTRAPEZOIDAL = 76045,
        ctIRREGULAR = 76046,
        // Members that 076's input creators and validation name.
        BottomlessArchSpringline = 76182,
        BottomlessArchCrown = 76183,
        RoundStructurallyReinforcedConcrete = 76184,
        RectangularStructurallyReinforcedConcrete = 76185,
        VerticalElliptical = 76186,
        CMPPipe = 76187,
        HorizontalElliptical = 76188,
        MultiPlateElliptical = 76189,
        CircularArch = 76190,
        HorizontalPipeArch = 76191,
        VerticalPipeArch = 76192,
        ProjecteOpeArch = 76193,
        Downstream = 76194,
        StructuralPipe = 76195,
        Embankment = 76196,
        Pipe_Arch = 76197,
        // Shapes 202's catalog conduit class size tables (class sizes and the engineering library's) name.
        QuadrantRCP = 202000,
        QuadrantCMP = 202001,
        Toroidal = 202002,
        BenTriangular = 202003,
        RectangularHorizontalBottomRadius = 202004,
        RectangularTopTriangle = 202005,
        SemiEllipticalArch = 202006,
        LowProfileArch = 202007,
        SemiCircularArch = 202008,
        HighProfileArch = 202009,
        RoundedTopTrapezoid = 202010,
        RectangularConBottom = 202011,
        ThreeSidedConBottom = 202012,
        ThreeSidedConSide = 202013,
        ThreeSidedConEliptical = 202014,
        TwoSidedVault = 202015,
        FourSidedConElpBottom = 202016,
        SideConBottom = 202017,
        SideConTriangBottom = 202018,
        TwoSidedConPowerArgborn = 202019,
        // Shapes 202's catalog conduit list report names (the second and third
        // variants of a shape, the equivalent hydraulic radius channel).
        Box2 = 202100,
        BasketHandle2 = 202101,
        BasketHandle3 = 202102,
        Horseshoe2 = 202103,
        Horseshoe3 = 202104,
        SemiElliptical2 = 202105,
        SemiElliptical3 = 202106,
        HalfCircular2 = 202107,
        HalfCircular3 = 202108,
        EquivalentHydraulicRadius = 202109,
        // The inlet-control culvert shapes of 202's catalog conduit editor form.
        Inlet19_3 = 202110,
        Inlet23_6 = 202111,
        Inlet32_6 = 202112,
        Inlet35 = 202113,
        ExtendedInletAdsStandard = 202114,
        ExtendedInletMassStandard = 202115,
        ExtendedInletMdotstandard = 202116,
        // Kinds the SWMM input builder (107) names.
        AlConduit = 10701, AlConduit2 = 10702, AlPipe = 10703, ClosedIrregular = 10704, ConcrBox = 10705, ConcrClosedSlot = 10706, ConcrPipe = 10707, ConcrPipeNonCircular = 10708, ConcrShape = 10709, CorrPE = 10710, Ellip = 10711, IrregularShape = 10712, ModRectTriChannel = 10713, ModTrapezoidal = 10714, PVC = 10715, Plastic18 = 10716, Plastic36 = 10717, PowerCanalCirc = 10718, RectangularClosed = 10719, Steel18 = 10720, Steel30 = 10721, Steel60 = 10722,
        // The shallow channel (an elevation-width curve) of 202's conduit class report.
        Shallow = 202117,
        // The catalog shapes 204's element editor base names.
        BattleGround = 20600, BourbonStreet = 20601, City = 20602, Custom = 20603, FilledCircular = 20604, GothicArch = 20605, Kleinstadt = 20606, MetalBox = 20607, ModifiedCircular1 = 20608, ModifiedCircular2 = 20609, ModifiedCircular3 = 20610, ModifiedCircular4 = 20611, Modified_Circular3 = 20612, Modified_Circular4 = 20613, Modified_Circular5 = 20614, Modified_Circular6 = 20615, PointGrey = 20616, Power = 20617, Quadrilateral = 20618, RectangularBox = 20619, ReinforcedConcreteBox = 20620, SmallBox = 20621, Snow = 20622, TorontoWaterfront = 20623, Trapezoidal2 = 20624,
        // Catalog shapes 103's conduit readers name.
        BasketHandleArch = 103001, IrregularToCircular = 103002, ShallowGothicArch = 103003, V = 103004,
        // The table-based catenary arch 100's catalog conduit reader builds a section for.
        CatenaryArchTableBased = 100101,
        // Members the storm manhole and conduit readers (100) name.
        Rectangular_open_channel = 100201
    }

/// <summary>
/// The barrel shape of a culvert inlet coefficient set.
/// </summary>
public enum CulvertInletCoefficientBarrelShapeEnum
{
	Box,
	Circle,
	Ellipse,
	PipeArch,
	// Kinds the SWMM input builder (107) names.
	EllipseArch = 10701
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
	Natural, ModifiedPuls, Pressure, Lined, UnLined, Virtual,
        // Members that 076's input creators and validation name.
        Custom = 76000,
        ConduitCircular = 76001,
        None = 76002,
        CatalogPipe = 76003,
        LocalPipeType = 76004,
        CatalogPipeType = 76005,
        ConduitPipe = 76006,
        // A pump conduit, whose section fields 202's conduit read-only handler locks.
        Pump = 20201,
        // The conduit kinds 204's element editor base names.
        Lateral = 20600, Cell = 20601,
        // The connector link 097's sewer readers name.
        Connector = 97001
}

/// <summary>
/// Where a gutter takes its sections from (GutterLinkGutterType, a catch basin's InletGutterType).
/// </summary>
public enum GutterLinkGutterType
{
	UserDefined,
	CatalogGutter,
	DerivedFromStartInlet,
	DerivedFromStopInlet,
        // Members that 076's input creators and validation name.
        InletSection = 76000,
        NodePoint = 76001,
        UpInlet = 76002,
        UpstreamCatchBasinGutter = 76003,
        DownStreamCatchbasinGutter = 76004,
        // Kinds the SWMM input builder (107) names.
        RightBoundary = 10701, LeftBoundary = 10702, ImportXSection = 10703,
        // The gutter kinds 204's element editor base names.
        Type2 = 20600, OneTimeSetting = 20601,
        // The gutter type 204's Manning's n picker names.
        VeryShallowPavement = 20401,
        // The sectional and sectional-depression gutters that 108's bounding depth and spread results read from the gutter output.
        Sectional = 108001, SectionalDepression = 108002,
        // The sectional gutter and sectional-geometry gutter that 077's bounding depth and top width brokers read are 108's sectional gutter.
        SectionalGutter = Sectional, SectionalGeometry = Sectional
}
