namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Rectangular open channel: rise and span.
	/// </summary>
	public interface IChannelRectangular : IChannelOpen
	{
	}
}
