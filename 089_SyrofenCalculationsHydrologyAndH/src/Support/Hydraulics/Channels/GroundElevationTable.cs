/*
 * A list of ground elevation points with an Add overload that wraps distance, depth and elevation
 * into a new GroundElevationPoint.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Channels
{
	public class GroundElevationTable : List<IGroundElevationPoint>, IGroundElevationTable
	{
		#region Constructor(s)
		/// <summary>
		/// Creates a new instance of the GroundElevationTable class.
		/// </summary>
		public GroundElevationTable(int capacity)
			: base(capacity)
		{ }
		#endregion

		#region Methods
		public void Add(double distance, double depth, double elevation)
		{
			base.Add(new GroundElevationPoint(distance, depth, elevation));
		}
	    #endregion
	}
}
