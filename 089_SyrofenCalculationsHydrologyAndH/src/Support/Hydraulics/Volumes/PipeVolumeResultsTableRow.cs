/*
 * Holds one row of pipe volume results; the setters are private, so every value is fixed by the
 * constructor.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Volumes
{
    public class PipeVolumeResultsTableRow : IPipeVolumeResultsTableRow 
    {
        /// <summary>
        /// Parameters map by position: depthDS and areaDS feed the downstream properties, lengthw
        /// feeds WettedLength, lengths feeds FilledLength, and depthUS and areaUS feed the upstream
        /// ones.
        /// </summary>
        public PipeVolumeResultsTableRow(double elevation, double depthDS, double areaDS, double lengthw, double lengths,
            double depthUS, double areaUS, double totalVolume, double infiltrationArea)
        {
            Elevation = elevation;
            PerpendicularDownstreamDepth = depthDS;
            PerpendicularDownstreamArea = areaDS;
            WettedLength = lengthw;
            FilledLength = lengths;
            PerpendicularUpstreamDepth = depthUS;
            PerpendicularUpstreamArea = areaUS;
            TotalVolume = totalVolume;
            InfiltrationArea = infiltrationArea;
        }

        public double Elevation { get; private set; }
        public double PerpendicularDownstreamDepth { get; private set; }
        public double PerpendicularDownstreamArea { get; private set; }
        public double WettedLength { get; private set; }
        public double FilledLength { get; private set; }
        public double PerpendicularUpstreamDepth { get; private set; }
        public double PerpendicularUpstreamArea { get; private set; }
        public double TotalVolume { get; private set; }
        public double InfiltrationArea { get; private set; }
    }
}
