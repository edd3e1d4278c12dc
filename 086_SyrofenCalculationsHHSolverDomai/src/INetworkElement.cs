namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// A node, link or reach of the solver's network.
	/// </summary>
	public interface INetworkElement : IHHElement
	{
	}
}
