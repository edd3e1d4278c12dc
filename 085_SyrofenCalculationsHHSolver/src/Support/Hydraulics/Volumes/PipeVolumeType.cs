/*
 * Pipe volume row at one elevation: upstream and downstream depth and area, two lengths, running
 * volume sum and infiltration area.
 */
namespace Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes
{
    public struct PipeVolumeType
    {
        public double Elev;
        public double DepthUS;
        public double AreaUS;
        public double LengthS;
        public double LengthW;
        public double DepthDS;
        public double AreaDS;
        public double VolumeSum;
        public double InfiltrationArea;
    }
}
