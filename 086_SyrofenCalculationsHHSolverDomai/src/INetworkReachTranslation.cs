namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkReachTranslation : INetworkReach
	{
		/// <summary>
		/// Translation amount applied to the hydrograph.
		/// </summary>
		double Translate { get; }
	}
}
