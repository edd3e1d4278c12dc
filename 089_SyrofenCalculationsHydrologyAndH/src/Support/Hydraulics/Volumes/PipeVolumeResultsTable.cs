/*
 * Collects pipe volume rows in a list whose capacity is set up front, with an Add overload that
 * builds a row from nine values in the row constructor's order.
 */
using Syrofen.Calculations.HHSolver.Domain;
using System.Collections.Generic;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Volumes
{
    public class PipeVolumeResultsTable : List<IPipeVolumeResultsTableRow>, IPipeVolumeResultsTable
    {
        public PipeVolumeResultsTable(int capacity) : base(capacity) { }

        public void Add(double elevation, double depthDS, double areaDS, double lengthw, double lengths, double depthUS, double areaUS, double totalVolume, double infiltrationArea)
        {
            Add(new PipeVolumeResultsTableRow(elevation, depthDS, areaDS, lengthw, lengths, depthUS, areaUS, totalVolume, infiltrationArea));
        }
    }
}
