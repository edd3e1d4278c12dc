/*
 * Conduit and channel shapes are numbered implicitly from 0. Inserting or reordering a member
 * shifts every later value.
 */
using Syrofen.Support.Support;
public enum OldConduitShapeEnum
{
	GenericConduitType,
	TrapezoidalConduitType,
	CircularConduitType,
	BoxConduitType,
	BasketHandleConduitType,
	EllipseConduitType,
	HorseshoeConduitType,
	EggConduitType,
	SemiEllipseConduitType,
	PipeCatalogConduitType,
	PipeArchConduitType,
	DummyConduitType,
	SemiCircularConduitType,
	CatenaryConduitType,
	GothicConduitType,
	ModBasketHandleConduitType,
	/// <summary>
	/// The channel shapes start here at 16 and run to IrregularClosedSectionType at 22.
	/// </summary>
	RectRoundChannelType,
	RectTriangleChannelType,
	PowerChannelType,
	ParabolicChannelType,
	TriangularChannelType,
	RectangularChannelType,
	IrregularClosedSectionType
}
