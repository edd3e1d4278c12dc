namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Rating curve of an outlet, given as elevations and the matching flows.
	/// </summary>
	public interface IOutletRatingCurve
	{
		/// <summary>
		/// Elevation and Flow are read as pairs at the same index.
		/// </summary>
		double[] Elevation
		{
			get;
		}

		double[] Flow
		{
			get;
		}
	}
}
