/*
 * List of runoff volume groups.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Worksheets
{
    public class ScsCnRunoffVolumeCollection : List<IScsCnRunoffVolume>, IScsCnRunoffVolumeCollection
    {
        public ScsCnRunoffVolumeCollection() : base() { }

        /// <summary>
        /// Returns the new group so the caller can fill its ScsCnRunoffResults after adding it.
        /// </summary>
        public IScsCnRunoffVolume Add(double frequency, double depth)
        {
            IScsCnRunoffVolume volume = new ScsCnRunoffVolume(frequency, depth);
            Add(volume);
            return volume;
        }
    }
}
