/*
 * Collects volume rows in a pre-sized list; the Add overload passes its six values straight to the
 * row constructor, with incrementalArea landing in IncrementalArea.
 */
using Syrofen.Calculations.HHSolver.Domain;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Volumes
{
	public class VolumeResultsTable : List<IVolumeResultsTableRow>, IVolumeResultsTable
	{
        public VolumeResultsTable(int capacity) : base(capacity) { }

		public void Add (double elevation,
                        double planimeter,
                        double area,
                        double incrementalArea,
                        double volume,
                        double totalVolume)
		{
            Add( new VolumeResultsTableRow(elevation, planimeter, area, incrementalArea, volume, totalVolume) );
		}
	}
}
