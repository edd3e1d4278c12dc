/*
 * Lists channel and conduit shapes. Values run implicitly from Irregular at 0, so FullCircular is
 * 6, and inserting a member shifts every later number. SwameeJain chooses its closed-surface
 * constant only for FullCircular.
 */
using Syrofen.Support;
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.UniformFlowSections
{
	///<summary>
	///Enumeration containing types of channel sections.
	///</summary>
	public enum SectionType
	{
        Irregular = 0,
		Circular,
		Rectangular,
		Triangular,
		Trapezoidal,
		Gutter,
		FullCircular,
        Elliptical,
        Box,
        PipeArch,
        BasketHandle,
        Horseshoe,
        Egg,
        SemiEllipse,
        SemiCircle,
        Catenary,
        Gothic,
        ModifiedBasketHandle,
        RectangularRound,
        RectangularTriangle,
        PowerChannel,
        ParabolicChannel,
        IrregularClosedSection,
        GenericArch,
	}
}
