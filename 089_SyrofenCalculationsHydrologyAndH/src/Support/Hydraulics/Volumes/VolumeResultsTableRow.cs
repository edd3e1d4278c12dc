/*
 * Holds one row of volume results, fixed at construction by private setters.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Volumes
{
    public class VolumeResultsTableRow : IVolumeResultsTableRow 
    {
 
        /// <summary>
        /// areaavg is stored as IncrementalArea and totalVolume as VolumeSum; the other parameters
        /// keep their own names.
        /// </summary>
        public VolumeResultsTableRow (  double elevation, 
                                        double planimeter, 
                                        double area, 
                                        double areaavg, 
                                        double volume, 
                                        double totalVolume)
        {
            Elevation = elevation;
            Planimeter = planimeter;
            Area = area;
            IncrementalArea = areaavg;
            Volume = volume;
            VolumeSum = totalVolume;
        }

        public double Elevation {get; private set;}
        public double Planimeter {get; private set;}
        public double Area {get; private set;}
        public double IncrementalArea {get; private set;}
        public double Volume {get; private set;}
        public double VolumeSum {get; private set;}
    }
}
