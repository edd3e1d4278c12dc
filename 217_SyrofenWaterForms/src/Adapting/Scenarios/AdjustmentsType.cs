/*
 * Names the five ways an adjustment changes a value.
 */
namespace Syrofen.Water.Forms.Adapting.Scenarios
{
	public enum AdjustmentsType
	{
		Add,
		Subtract,
		Multiply,
		Divide,
		Set
	}
}
