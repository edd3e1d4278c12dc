/*
 * Combines several volume components into one by summing their storage volumes and taking the
 * extremes of their elevation ranges. Components are held by reference in the order added, so
 * later changes to a component show up in the totals.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Hydraulics.VolumeElements
{
    public class CompositeVolume : VolumeComponent
    {
        List<VolumeComponent> _Volumes = new List<VolumeComponent>();

        public override double ComputeTotalStorageVolumeInCubicFeet()
        {
            double totalVolume = 0;
            foreach (VolumeComponent component in _Volumes)
            {
                totalVolume += component.ComputeTotalStorageVolumeInCubicFeet();
            }
            return totalVolume;
        }

        public void AddComponent(VolumeComponent component)
        {
            _Volumes.Add(component);
        }

        public override double GetMaximumElevation()
        {
            // Starts at double.MinValue so that the first component always replaces it. With no
            // components, that value is returned unchanged.
            double maxElev = double.MinValue;

            foreach (VolumeComponent component in _Volumes)
            {
                maxElev = Math.Max(maxElev, component.GetMaximumElevation());
            }

            return maxElev;

        }

        public override double GetMinimumElevation()
        {
            // With no components, double.MaxValue is returned unchanged.
            double minElev = double.MaxValue;
            foreach (VolumeComponent component in _Volumes)
            {
                minElev = Math.Min(minElev, component.GetMinimumElevation());
            }
            return minElev;
        }

        protected override double ComputeInteriorStorageVolumeInCubicFeetForElevation(double elevationInFeet)
        {
            double totalVol = 0;
            foreach (VolumeComponent component in _Volumes)
            {
                // Calls each component's public per-elevation method rather than its interior one,
                // and passes the same elevation to every component whatever that component's own
                // range is.
                totalVol += component.ComputeStorageVolumeInCubicFeetForElevation(elevationInFeet);
            }
            return totalVol;
        }

        protected override VolumeComponent CreateClonedComponent()
        {

            throw new Exception("The method or operation is not implemented.");
        }
    }
}
