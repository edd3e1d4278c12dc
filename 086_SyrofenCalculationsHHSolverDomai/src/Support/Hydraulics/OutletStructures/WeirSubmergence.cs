namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures
{
	/// <summary>
	/// One pair linking a headwater to tailwater ratio with a flow multiplier.
	/// </summary>
	public class WeirSubmergence : IWeirSubmergence
	{
		// ************************************************************************
		#region Autoproperties

		public double HwTwRatio { get; private set; }
		public double QMultiplier { get; private set; }

		#endregion

		// ************************************************************************
		#region Constructors

		public WeirSubmergence(double hwtw, double multiplier)
		{
			HwTwRatio = hwtw;
			QMultiplier = multiplier;
		}

		#endregion
	}
}
