// Stand-in for the MX Drainage COM type library's enumerations that 181 names. Their stored
// numbers are the program's own and are not in the tree: the values here are only distinct.
namespace Bentley.Civil.MX.Interop.MXDrainage
{
	public enum SumpProfileType
	{
		PROFILEONGRADE = 0,
		PROFILESUMP = 1
	}

	public enum PipeChannelShapeType
	{
		PIPECHANNELTRAPEZOID = 0
	}

	/// <summary>A surface of a profile leg (one per surface line).</summary>
	public struct SurfType
	{
	}

	public enum CN_SectionShapes
	{
		FLAT = 0,
		ARCH = 1,
		ARCH30 = 2,
		ARCH60 = 3,
		BOX = 4
	}
}

namespace Bentley.MXDrainage.Interop.MXDrainage
{
	// The SUE variant's view of the same type library: its conduit types.
	public enum XPCondType
	{
		eXPCT_Circular = 0,
		eXPCT_Elliptical = 1,
		eXPCT_BoxCulvert = 2,
		eXPCT_Arch = 3,
		eXPCT_Riser = 4
	}
}

