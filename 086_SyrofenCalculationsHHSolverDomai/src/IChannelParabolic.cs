namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Parabolic open channel: rise and span.
	/// </summary>
	public interface IChannelParabolic : IChannelOpen
	{
	}
}
