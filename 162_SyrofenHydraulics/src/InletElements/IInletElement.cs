namespace Syrofen.Hydraulics.InletElements
{
	/// <summary>
	/// Marks a class as an inlet calculation element. The inlet classes share no members through
	/// it: each exposes its own calculations.
	/// </summary>
	public interface IInletElement
	{
	}
}
