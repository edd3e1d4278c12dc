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
	// Ellipses of their own that the SWMM input calculator (103) takes rise and span of: placed away from the others.
	HorizontalEllipse = 152, VerticalEllipse = 153,
}
