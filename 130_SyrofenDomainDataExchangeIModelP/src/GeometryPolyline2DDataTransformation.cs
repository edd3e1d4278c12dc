/*
 * Turns a 2D point list into a line string whose vertices carry elevations interpolated linearly
 * by distance along the line, from a start elevation to a stop elevation. TransformValueImpl asks
 * the virtual GetStartStopElevationsInUors for the end values, which are both zero here and
 * supplied by subclasses. It then converts every point to UORs and passes the points and
 * GetExtrapolatedElevations' result to NewLineString together with the element id.
 */
using System;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    public class GeometryPolyline2DDataTransformation : GeometryDataTransformationBase
    {
        #region Constructors

        public GeometryPolyline2DDataTransformation(IField field, System.Collections.IDictionary fieldAttributes
            , DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
        }

        #endregion
        #region Overrides

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            double startElevation, stopElevation;
            startElevation = stopElevation = 0.0;
            GetStartStopElevationsInUors(context, ref startElevation, ref stopElevation);
            // sourceValue must be a GeometryPoint array, and its entries are replaced in place by
            // their UOR versions, so the caller's array is changed.
            GeometryPoint[] pnts = (GeometryPoint[])sourceValue;
            for (int i = 0; i < pnts.Length; ++i)
            {
                pnts[i] = ConvertToUors(pnts[i]);
            }

            return NewLineString(pnts, GetExtrapolatedElevations(pnts, startElevation, stopElevation),context.OldElementID);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Subclasses override this to supply real end elevations that are already in UORs. This
        /// version makes the line flat at zero.
        /// </summary>
        protected virtual void GetStartStopElevationsInUors(DataTransformationContext context, ref double startElevation, ref double stopElevation)
        {
            startElevation = 0;
            stopElevation = 0;
        }

        /// <summary>
        /// Returns one elevation per point. End points get the start and stop values exactly, and
        /// interior points are placed by their share of the total polyline length.
        /// </summary>
        protected double[] GetExtrapolatedElevations(GeometryPoint[] pnts, double startElevation, double stopElevation) 
        {

            double[] elevations; 
            // Ends that are equal within double.Epsilon give a flat line, with every vertex at the
            // start elevation and no length calculation.
            if (Math.Abs(startElevation - stopElevation) < double.Epsilon) 
            {
                elevations = new double[pnts.Length];
                for(int i = 0; i < elevations.Length; ++i) 
                {
                    elevations[i] = startElevation;
                }
            } 
            else 
            {
                elevations = new double[pnts.Length];
                // With a single point, index 0 and Length-1 are the same slot, so the stop
                // elevation overwrites the start elevation.
                elevations[0] = startElevation;
                elevations[elevations.Length - 1] = stopElevation;
                if(pnts.Length > 2) 
                {
                    // Loop through all the points an interpolate the elevations.
                    // Use the following formula to find elevations:
                    //    d is the total distance between start and stop elevations.
                    //    z = d * (s/w) + a,
                    //      where
                    //        s is the segment length between start and stop elevation
                    //        w is the total width of the polyline
                    //        a is the starting elevation
                    //        z is the elevation we are calculating
                    //
                    double lineLength = MathLibrary.CalculatePolylineLength(pnts);
                    double totalDeltaElevationDistance = (stopElevation - startElevation);
               
                    double currentDist = 0;
                    // Worked example: points (0,0), (3,0) and (3,4) give a length of 7. With a
                    // start of 10 and a stop of 17, the middle point is at distance 3, so its
                    // elevation is 3/7*7+10 = 13.
                    for (int i = 1; i < pnts.Length - 1; ++i) 
                    {
                        currentDist += MathLibrary.CalculateLineLength(pnts[i-1], pnts[i]);
                        elevations[i] = ((currentDist/lineLength) * totalDeltaElevationDistance) + startElevation;
                    }
                }
            }

            return elevations;
        }
        #endregion
    }
}
