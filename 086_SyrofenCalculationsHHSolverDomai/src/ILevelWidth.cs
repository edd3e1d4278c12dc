namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface ILevelWidth
	{
		/// <summary>
		/// Width at a level, with the outer width reported on its own.
		/// </summary>
		double Level { get; }
		double Width { get; }
		double OuterWidth { get; }
	}

}
