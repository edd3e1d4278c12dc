/*
 * Measures the cover over a conduit from ground elevations sampled along it by a DTM surface
 * reader. Each sample's X is taken as the distance from the start. The invert is interpolated
 * linearly from start to stop invert by X over the last sample's X. Cover is the ground minus the
 * invert, the rise and, depending on the mode, the wall thickness. The result holds the smallest
 * cover, where it occurs and a length-weighted average.
 */
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Domain.StormSewer.Library.TapNode
{
    public class ConduitCoverCalculator
    {

        private IDTMSurfaceReader _DTMSurfaceReader;


        public ConduitCoverCalculator(IDTMSurfaceReader dtmSurfaceReader)
        {
            _DTMSurfaceReader = dtmSurfaceReader;
        }

        public ConduitCoverData GetConduitCoverData(int conduitID, double startInvert, double stopInvert, double rise, double wallthickness, MeasureCoverType measureCoverType)
        {
            var coverData = new ConduitCoverData();
            var points = _DTMSurfaceReader.ReadLinkSurfaceElevations(conduitID);

            // No samples means no result: null is returned, not an empty record.
            if (points == null || points.Count == 0)
            {
                return null;
            }


            // The last sample's X serves as the conduit length; with one sample the loop is
            // skipped and the average is 0 divided by that sample's X.
            var conduitLength = points[points.Count - 1].X;
            var weightedSum = 0.0;
            var startPoint = points[0];
            var lastX = startPoint.X;
            var lastY = startPoint.Y;
            // The first sample uses the start invert directly, whatever its X.
            var lastWeightedCover = CalculateCover(lastY, startInvert, rise, wallthickness, measureCoverType);
            var minCover = lastWeightedCover;
           
            var distanceOfMinCoverFromStart = lastX;
            double averageCover;

            for (int i = 1; i < points.Count; i++)
            {
                var point = points[i];
                var currentX = point.X;
                lastY = point.Y;
                var currentInvert = startInvert + (stopInvert - startInvert) * currentX / conduitLength;
                var currentWeightedCover = CalculateCover(lastY, currentInvert, rise, wallthickness, measureCoverType);

                // Strict less-than keeps the first position when two covers tie.
                if (currentWeightedCover < minCover)
                {
                    minCover = currentWeightedCover;
                    distanceOfMinCoverFromStart = currentX;
                }

                var deltaLength = currentX - lastX;
                // Trapezoid example: samples (0,105), (50,104) and (100,103) with inverts 100 to
                // 99, rise 1 and soffit mode give covers 4, 3.5 and 3. The sum is 187.5 + 162.5 =
                // 350, the average 3.5, and the minimum 3 at X 100.
                weightedSum += deltaLength * (currentWeightedCover + lastWeightedCover) / 2.0;
                lastX = currentX;
                lastWeightedCover = currentWeightedCover;

            }
          
            averageCover = weightedSum / conduitLength;
            coverData.ID = conduitID;
            coverData.MinimumCover = minCover;
            coverData.MinimumCoverDistanceFromStart = distanceOfMinCoverFromStart;
            coverData.AverageCover = averageCover;
            return coverData;
        }

        private double CalculateCover(double groundElev, double invert, double rise, double thickness, MeasureCoverType measureCoverType)
        {
            // Soffit mode stops at the pipe's inner top; the other mode also subtracts the wall
            // thickness, so a cover of 4 becomes 3.9 with a 0.1 wall.
            var totalCover =  groundElev - invert - rise;
            if (measureCoverType == MeasureCoverType.PipeSoffit)
            {
                return totalCover;
            }
            else
            {
                return totalCover - thickness;
            }


        }
    }


    public class ConduitCoverData : IConduitCoverData
    {
        public int ID { get; set; }
        public string Label { get; set; }
        public double MinimumCover { get; set; }

        public double MinimumCoverDistanceFromStart { get; set; }

        public double AverageCover { get; set; }
  
    }

}
