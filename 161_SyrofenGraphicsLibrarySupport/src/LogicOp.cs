/*
 * Names bitwise logic operations by codes that are not contiguous and start far from zero, so
 * default(LogicOp), which is zero, is not a named member.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public enum LogicOp : uint
	{
		Clear = 0x1500,
		Set = 0x150f,

		Copy = 0x1503,
		CopyInverted = 0x150c,
		Invert = 0x150a,

		NoOp = 0x1505,

		And = 0x1501,
		AndReverse = 0x1502,
		AndInverted = 0x1504,

		Or = 0x1507,
		OrReverse = 0x150b,
		OrInverted = 0x150d,

		Nand = 0x150e,
		Nor = 0x1508,

		Xor = 0x1506,
		Equiv = 0x1509
	}
}
