/*
 * Two open cross-section kinds for gutters: trapezoid is 0 and generic is 1.
 */
using Syrofen.Support.Support;
public enum GutterPhysical_OpenCrossSectionTypeEnum
{
	GutterPhysical_TrapezoidType,
	GutterPhysical_GenericType
}
