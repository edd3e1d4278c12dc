/// <summary>
/// Summary description for ConduitShapeEnum.
/// </summary>
public enum ConduitShapeEnum
{
	/// <summary>
	/// Enumerated value "GenericConduitType".
	/// </summary>
	GenericConduitType = 0,
	/// <summary>
	/// Enumerated value "TrapezoidalConduitType".
	/// </summary>
	TrapezoidalConduitType = 1,
	/// <summary>
	/// Enumerated value "CircularConduitType".
	/// </summary>
	CircularConduitType = 2,
	/// <summary>
	/// Enumerated value "BoxConduitType".
	/// </summary>
	BoxConduitType = 3,
	/// <summary>
	/// Enumerated value "BasketHandleConduitType".
	/// </summary>
	BasketHandleConduitType = 4,
	/// <summary>
	/// Enumerated value "EllipseConduitType".
	/// </summary>
	EllipseConduitType = 5,
	/// <summary>
	/// Enumerated value "HorseshoeConduitType".
	/// </summary>
	HorseshoeConduitType = 6,
	/// <summary>
	/// Enumerated value "EggConduitType".
	/// </summary>
	EggConduitType = 7,
	/// <summary>
	/// Enumerated value "SemiEllipseConduitType".
	/// </summary>
	SemiEllipseConduitType = 8,
	/// <summary>
	/// Enumerated value "PipeCatalogConduitType".
	/// </summary>
	PipeCatalogConduitType = 9,
	/// <summary>
	/// Enumerated value "PipeArchConduitType".
	/// </summary>
	PipeArchConduitType = 10,
	/// <summary>
	/// Enumerated value "DummyConduitType".
	/// </summary>
	DummyConduitType = 11,
	/// <summary>
	/// Enumerated value "SemiCircularConduitType".
	/// </summary>
	SemiCircularConduitType = 12,
	/// <summary>
	/// Enumerated value "CatenaryConduitType".
	/// </summary>
	CatenaryConduitType = 13,
	/// <summary>
	/// Enumerated value "GothicConduitType".
	/// </summary>
	GothicConduitType = 14,
	/// <summary>
	/// Enumerated value "ModBasketHandleConduitType".
	/// </summary>
	ModBasketHandleConduitType = 15,
	/// <summary>
	/// Enumerated value "RectRoundChannelType".
	/// </summary>
	RectRoundChannelType = 16,
	/// <summary>
	/// Enumerated value "RectTriangleChannelType".
	/// </summary>
	RectTriangleChannelType = 17,
	/// <summary>
	/// Enumerated value "PowerChannelType".
	/// </summary>
	PowerChannelType = 18,
	/// <summary>
	/// Enumerated value "ParabolicChannelType".
	/// </summary>
	ParabolicChannelType = 19,
	/// <summary>
	/// Enumerated value "TriangularChannelType".
	/// </summary>
	TriangularChannelType = 20,
	/// <summary>
	/// Enumerated value "RectangularChannelType".
	/// </summary>
	RectangularChannelType = 21,
	/// <summary>
	/// Enumerated value "IrregularClosedSectionType".
	/// </summary>
	IrregularClosedSectionType = 22,

	// Shapes of their own that the storm-sewer domain (139) uses: an undefined shape and the
	// irregular channel.
	Undefined = -1, IrregularChannel = 23,
	// Culvert barrels of their own (the H&H culvert loader, 088): an arch, and an elliptical pipe that the solver does not take.
	Arch = 24, EllipticalPipe = 25,
	// Culvert shapes of the SUDA models that the dynamic products' updater (137) converts.
	Ellipse, ArchFrenchedCasing, LowProfileArch, HighProfileArch, Pipe_Arch_18, Pipe_Arch_25, Pipe_Arch_31, Pipe_Arch_38,
	// Shapes of their own that the SWMM input builder (107) writes: a masonry arch and a custom shape.
	MasonryArchConduitType, CustomConduitType,
	// Ellipses of their own that the SWMM input calculator (103) takes rise and span of.
	HorizontalEllipse = 152, VerticalEllipse = 153,
        // Members that 076's input creators and validation name.
        Storage = 76000,
        Virtual = 76001,
        DoubleD = 76002,
        DoubleSquare = 76003,
        Elliptical = 76004,
        ParabolaChannel = 76005,
        ModifiedBasketHandle = 76006,
        Irregular = 76007,
        TrapezoidalChannel = 76008,
        RectangularChannel = 76009,
        RectangularRoundChannel = 76010,
        RectangularTriangleChannel = 76011,
        PowerFunctionChannel = 76012,
        UserDefinedTriangle = 76013,
        BoxCulvert = 76014,
        Embedded = 76015,
        TableSectionShape = 76016,
        VirtualLink = 76017,
        Arched = 76018,
        Ellipse5788 = 76019,
        Pipe_Arch_9362 = 76020,
        Ellipse78585 = 76021,
        Rectangular_1_x_1_5 = 76022,
        Semi_Elliptical_0_5 = 76023,
        Semi_Elliptical_5786 = 76024,
        Rectangular_1x_0_75 = 76025,
        Rectangular_1_x_0_5 = 76026,
        Rectangular_Round_Bottom = 76027,
        Triangular_Bottom = 76028,
        Circular_Bottom_Sewer = 76029,
        Power_Function = 76030,
        NoSelection = 76031,
        TYPE_VIRTUAL = 76032,
        ChteShape = 76033,
        ClosedConduitShape = 76034,
        Rectangular250 = 76035,
        Rectangular300 = 76036,
        UndefinedCatalogConduitType = 76037,
        HorstohomaPipe = 76038,
        ConcreteD_Sloped = 76039,
        Inverted_Semi_Circular = 76040,
        Straight_Sided_Pipe = 76041,
        EggShapedNotStriped = 76042,
        MineSubsidence = 76043,
        Modified_Basket_Handle = 76044,
        RectangularTriangularChannel = 76045,
        Culvert = 76046,
        Filled = 76047,
        CHAN_45 = 76048,
        CHAN_90 = 76049,
        Ogee = 76050,
        U_shape = 76051,
        V_shape = 76052,
        NoConverge = 76053,
        // Members that 076's input creators and validation name.
        Semielliptical = 76189,
        Lump = 76190,
        Hydraulic = 76191,
        RTriangular = 76192,
        Inlet = 76193,
        GrateInlet = 76194,
        CurbInlet = 76195,
        CurbAndGrateInlet = 76196,
        ComplexChannelInlet = 76197,
        // The modified horseshoe conduit that 202's profile adapters give a fixed height.
        ModHorseshoe = 20201,
        // Kinds the SWMM input builder (107) names.
        EllipticalArch = 10701, PrefabEllipticalArch = 10702, InvertedSemiCircle = 10703, Pipe = 10704, RectangularOpen = 10705,
        // The catalog box and user-defined culvert shapes that 090's conduit culvert loader tells apart.
        CatalogBox = 90001, UserDefined = 90002,
        // Link kinds 090's headwater range library gives no range for.
        Sag = 90003, Weir = 90004, Orifice = 90005, Natural = 90006,
        // The generic table shape that 176's MDX export sizes from the arch table.
        GenericMdxTable = 17600,
        // Shapes 202's storm-sewer project inventory counts conduits of (two classes of
        // rectangular top and a rough section).
        RectangularTopClass1 = 20290, RectangularTopClass2, Rough,
        // The iris (an orifice plate in a conduit) whose start structure 204's layout controller draws as an orifice.
        Iris = 20490,
        // The conduit shapes (lateral, culvert and catalog shape choices) 204's element editor base names.
        SingleWall = 20600, DropShape = 20601, BridgeType = 20602, ArchCulvert = 20603, Custom = 20604, ArchCatalogedLateral = 20605, BoxCatalogedLateral = 20606, CircularCatalogedLateral = 20607, CircularEggCatalogedLateral = 20608, ConduitInConduitCatalogedLateral = 20609, CurbTCatalogedLateral = 20610, EggCatalogedLateral = 20611, EiCatalogedLateral = 20612, EllipticalCatalogedLateral = 20613, HorizontalEllipticalCatalogedLateral = 20614, InvisibleCatalogedLateral = 20615, PipeArchCatalogedLateral = 20616, PpCatalogedLateral = 20617, QuarterCircleHorizontalCatalogedLateral = 20618, SemiellipticalCatalogedLateral = 20619, SemiellipticalHorizontalCatalogedLateral = 20620, TeardropCatalogedLateral = 20621, ArchCatalog = 20622, CartridgeCatalog = 20623, CircularCatalog = 20624, CustomCxShapeCatalog = 20625, EllipticalCatalog = 20626, GothicArchCatalog = 20627, HorizontalEllipticalCatalog = 20628, IrregularCulvert = 20629, LowProfileArchCatalog = 20630, MetalBoxCatalog = 20631, ModCircular1Catalog = 20632, ModCircular2Catalog = 20633, ModCircular3Catalog = 20634, ModCircular4Catalog = 20635, ModCircular5Catalog = 20636, ModCircular6Catalog = 20637, PipeArchCatalog = 20638, Power = 20639, QuadrilateralCatalog = 20640, RectangularBoxCatalog = 20641, ReinforcedConcreteBCatalog = 20642, SemicircularCatalog = 20643, SmallBoxCatalog = 20644, TS1Catalog = 20645, TS2Catalog = 20646, TS3Catalog = 20647, TS4Catalog = 20648, TS5Catalog = 20649, TS6Catalog = 20650, TS7Catalog = 20651, TrapezoidalCatalog = 20652, TrapezoidalCatalog2 = 20653, VerticalEllipticalCatalog = 20654,
        // Shapes 103's conduit readers build sections for.
        BasketHandleArch = 103001, DeepGothicArch = 103002, GenericArch = 103003, IrregularToCircular = 103004, ShallowGothicArch = 103005, VOpenChannel = 103006,
        // The uniform oblong conduit 097's sewer readers name.
        UniformOblong = 97001
}
