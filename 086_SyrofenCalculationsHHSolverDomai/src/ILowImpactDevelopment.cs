namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface ILowImpactDevelopment : IHHElement
	{
		/// <summary>
		/// Settings for a low impact development control; LIDUnderdrainOutflowElementID names the
		/// element that receives underdrain flow.
		/// </summary>
		int LIDControlID { get; }
		double TopWidthOverlandFlow { get; }
		double PercentInitiallySaturated { get; }
		int NumberOfReplicateUnits { get; }
		int LIDUnderdrainOutflowElementID { get; }
		/// <summary>
		/// When true, the control fills the catchment and LIDControlArea covers all of it.
		/// </summary>
		bool OccupiesFullCatchment { get; }
		double LIDControlArea { get; }
		double PercentImperviousTreated { get; }
		bool SendOutflowToPerviousArea { get; }
	}
}
