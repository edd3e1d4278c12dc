/*
 * Conduit shape names; with no explicit values, each member's integer is its position, from
 * Circular at 0 to IrregularClosed at 21, so inserting a member renumbers every shape after it.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
	///<summary>
	///Conduit shapes whose depth-width curve CrossSectionGeometryCalculator builds from a
	///parameter list.
	///</summary>
    public enum ConduitShapeTables
    {
        Circular,
        PipeArchVariation1,
        PipeArchVariation2,
        Ellipse,
        Box,
        BoxGeneric,
        BasketHandleRound,
        HorseshoeRound,
        EggRound,
        SemiEllipticalRound,
        SemiCircularRound,
        CatenaryArchRound,
        GothicRound,
        BasketHandleModified,
        Trapezoidal,
        RectRoundBottom,
        RectTriangleBottom,
        Power,
        Parabolic,
        TTbar,
        Irregular,
        IrregularClosed
    }
}
