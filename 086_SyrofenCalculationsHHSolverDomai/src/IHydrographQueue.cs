namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IHydrographQueue : IHHElement
	{
		/// <summary>
		/// Header of the hydrograph this queue element holds.
		/// </summary>
		IDataHeader Hydrograph { get; }
	}
}
