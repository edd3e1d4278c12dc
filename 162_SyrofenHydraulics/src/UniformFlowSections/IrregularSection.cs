/*
 * Computes depth-dependent geometry and uniform-flow results for a cross-section given as a
 * polyline of station/elevation points, with roughness values assigned to runs of point indexes.
 * Depth is measured up from the lowest point. Each geometric method adds the depth to that
 * elevation and cuts the profile below the resulting water surface into roughness-tagged Segment
 * pieces. It then sums per-piece values, or treats the profile as a closed polygon when its first
 * and last points coincide. Normal and critical depths come from Brent root-finding over brackets
 * built here, and the overrides read fields filled by Initialize plus flow state held by the base
 * class.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    using System;
    using System.Collections;
    using Syrofen.Hydraulics.FrictionMethods;
    using Syrofen.Support.NumericalMethods.RootFinding;
    using Syrofen.Support.Support;

    /// <summary>
    /// A free-surface section whose shape is an arbitrary point profile. Only the two data
    /// constructors fill the shape fields, through Initialize; the parameterless constructor leaves
    /// every collection field and the weighting method null.
    /// </summary>
    public class IrregularSection : FreeSurfaceSection
    {
        #region Fields (13) 

        /// <summary>
        /// Index of the last profile point of each roughness run, stored as a double and cast to
        /// int when the profile is cut; paired by position with m_startingStations and
        /// m_roughnessCoefficients.
        /// </summary>
        private DoubleCollection m_endingStations;
        /// <summary>
        /// One roughness value per run; CutSectionBelowSurfaceElevation tags each cut piece with
        /// the entry for the run it falls in.
        /// </summary>
        private DoubleCollection m_roughnessCoefficients;
        /// <summary>
        /// Index of the first profile point of each roughness run, kept parallel to
        /// m_endingStations.
        /// </summary>
        private DoubleCollection m_startingStations;
        /// <summary>
        /// Horizontal stations of the profile points in traversal order, parallel to m_yValues.
        /// </summary>
        private DoubleCollection m_xValues;
        /// <summary>
        /// Elevations of the profile points; the smallest of them is the datum from which every
        /// depth is measured.
        /// </summary>
        private DoubleCollection m_yValues;
        /// <summary>
        /// Cached extremes of m_yValues, set by Initialize; their difference is the full depth used
        /// by ComputeFullArea and ComputeFullDischarge.
        /// </summary>
        private double m_MaxElevation;
        private double m_MinElevation;
        /// <summary>
        /// Combines the per-run roughness values into one value for a given water surface
        /// elevation.
        /// </summary>
        private IWeightedRoughnessMethod m_WeightedMethod;

        #endregion Fields 

        #region Constructors (3) 

        public IrregularSection()
            : base()
        {
        }

        /// <summary>
        /// Shared setup for both data constructors. It wraps the arrays, caches the elevation
        /// extremes, records the shape in m_SizeData and sets m_Rise to the vertical extent.
        /// Example: elevations 5, 0, 5 give min 0, max 5 and m_Rise 5.
        /// </summary>
        private void Initialize(double[] xArray, double[] yArray, double[] roughnessCoefficientsArray, double[] startingStationIndex, double[] endingStationIndex, IWeightedRoughnessMethod aWeightedRoughnessMethod)
        {
            m_xValues = new DoubleCollection(xArray);
            m_yValues = new DoubleCollection(yArray);
            m_roughnessCoefficients = new DoubleCollection(roughnessCoefficientsArray);
            m_startingStations = new DoubleCollection(startingStationIndex);
            m_endingStations = new DoubleCollection(endingStationIndex);
            m_WeightedMethod = aWeightedRoughnessMethod;

            // The range comes back as [min, max], so index 0 is the lowest and index 1 the highest
            // elevation.
            DoubleCollection elevations = CalculateElevationRange(m_yValues);
            m_MinElevation = elevations[0];
            m_MaxElevation = elevations[1];

            m_SectionType = SectionType.Irregular;
            // The shape values are appended in this fixed order: extremes first, then the point,
            // roughness and index collections, then the weighting method.
            this.m_SizeData.Add(m_MinElevation);
            this.m_SizeData.Add(m_MaxElevation);
            this.m_SizeData.Add(m_xValues);
            this.m_SizeData.Add(m_yValues);
            this.m_SizeData.Add(m_roughnessCoefficients);
            this.m_SizeData.Add(m_startingStations);
            this.m_SizeData.Add(m_endingStations);
            this.m_SizeData.Add(m_WeightedMethod);

            // Vertical extent of the profile, from its lowest to its highest point.
            m_Rise = m_MaxElevation - m_MinElevation;
        }

        /// <summary>
        /// Constructor accepting the shape of the cross-section, along with a 
        /// single Mannings N value, and a flag for the type of weighted 
        /// roughness method to use.
        /// </summary>
        /// <param name="xArray">
        /// Array of x locations of segments endpoints.
        /// </param>
        /// <param name="yArray">
        /// Array of y locations of segment endpoints.
        /// </param>
        /// <param name="roughnessCoefficient">
        /// Mannings N value
        /// </param>
        public IrregularSection(double[] xArray, double[] yArray, double roughnessCoefficient, IWeightedRoughnessMethod aWeightedRoughnessMethod)
        {
            double[] startingStationIndexes;
            double[] endingStationIndexes;
            double[] roughnessCoefficientsArray;

            // Builds one roughness run per pair of adjacent points, each with the single
            // coefficient. For 4 points the first three entries are starts 0, 1, 2 and ends 1, 2,
            // 3.
            InitDefaultStationArrays(xArray.Length, roughnessCoefficient, 
                out startingStationIndexes, out endingStationIndexes, out roughnessCoefficientsArray);

            Initialize(xArray, yArray, roughnessCoefficientsArray, startingStationIndexes, endingStationIndexes, aWeightedRoughnessMethod);
        }

        /// <summary>
        /// Takes per-run roughness and explicit start and end point indexes as parallel arrays.
        /// Their lengths are not compared before Initialize stores them.
        /// </summary>
        public IrregularSection(double[] xArray, double[] yArray, double[] roughnessCoefficientsArray, double[] startingStationIndex, double[] endingStationIndex, IWeightedRoughnessMethod aWeightedRoughnessMethod)
        {
            Initialize(xArray, yArray, roughnessCoefficientsArray, startingStationIndex, endingStationIndex, aWeightedRoughnessMethod);
        }

        #endregion Constructors 

        #region Methods (38) 

        // Public Methods (38) 

        public override double ComputeSlopeGivenVelocity(double velocity)
        {
            // Delegates to the collection-based overload with this section's shape and the
            // base-class discharge, viscosity and friction method.
            return CalculateSlopeGivenVelocity(m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations, velocity, FlowDischarge, KinematicViscosity, FrictionMethod, m_WeightedMethod);
        }

        /// <summary>
        /// Solves for the depth that zeroes IrregularSlopeGivenVelocityFunction, then evaluates
        /// area, wetted perimeter, hydraulic radius and weighted roughness at that depth. These go
        /// with the velocity to CalculateFrictionSlope. Roughness is evaluated at the water surface
        /// elevation, lowest point plus depth, because the weighting methods take elevations rather
        /// than depths.
        /// </summary>
        public double CalculateSlopeGivenVelocity(DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, double velocity, double discharge, double kinematicViscosity, IFrictionMethod frictionMethod, IWeightedRoughnessMethod weightedRoughnessMethod)
        {
            RootFindBrent rootFindBrent = RootFindBrent.Instance;
            // The tolerance is 0.001, and no exception from the solver is caught here.
            double depth = rootFindBrent.Solve(BracketSlopeGivenVelocity(roughnessCoefficients, stations, elevations, startingStations, endingStations, discharge, velocity, kinematicViscosity, frictionMethod, weightedRoughnessMethod), 0.001);
            double flowArea = CalculateFlowArea(depth, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            double wettedPerimeter = CalculateWettedPerimeter(depth, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            // A zero wetted perimeter makes this double division yield NaN or infinity rather than
            // throw.
            double hydraulicRadius = flowArea / wettedPerimeter;
            DoubleCollection elevationRange = CalculateElevationRange(elevations);
            double lowest_y_coordinate = elevationRange[0];
            double surfaceElevation = lowest_y_coordinate + depth;
            double roughness = weightedRoughnessMethod.SolveForWeightedRoughness(surfaceElevation, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            return CalculateFrictionSlope(velocity, roughness, hydraulicRadius, frictionMethod, kinematicViscosity);
        }

        /// <summary>
        /// The search interval is fixed at 0 to 0.1 whatever the section's size. Brent's method
        /// relies on the function changing sign across it.
        /// </summary>
        private ZeroBracket BracketSlopeGivenVelocity(DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, double discharge, double velocity, double kinematicViscosity, IFrictionMethod frictionMethod, IWeightedRoughnessMethod weightedRoughnessMethod)
        {
            double max, min;
            IrregularSlopeGivenVelocityFunction function = new IrregularSlopeGivenVelocityFunction(frictionMethod, discharge, velocity, weightedRoughnessMethod, kinematicViscosity, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            ZeroBracket aZeroBracket = new ZeroBracket(function);
            min = 0;
            max = 0.1;
            aZeroBracket.AssignMinMax(min, max);
            return aZeroBracket;
        }

        /// <summary>
        /// Computes the normal depth of irregular sections given friction slope,
        /// using a single Mannings N value for the whole section. 
        /// </summary>
        /// <returns>
        /// Normal flow depth of the section at the given friction slope
        /// </returns>
        public double CalculateDepthUsingMannings(double longSlopeVtoH, double dischargeCFS, double manningsN,
            double[] stationsFt, double[] relElevsFt,
            out double computedTopWidthFt, out double computedVelocityFtPerSec)
        {
            // Both outputs start as NaN, so the early return for too few points leaves them NaN.
            computedTopWidthFt = double.NaN;
            computedVelocityFtPerSec = double.NaN;

            int itemCount = stationsFt.Length;
            // At least three points are required; two or fewer return NaN without solving.
            if (itemCount <= 2)
            {
                return double.NaN;
            }

            // Builds one roughness run per adjacent pair of points, all with the same n. Example:
            // 5 stations give 4 runs with starts 0 to 3 and ends 1 to 4.
            DoubleCollection xStarts = new DoubleCollection(itemCount - 1);
            DoubleCollection xStops = new DoubleCollection(itemCount - 1);
            DoubleCollection roughness = new DoubleCollection(itemCount - 1);
            for (int i = 0; i < itemCount - 1; i++)
            {
                roughness.Add(manningsN);
                xStarts.Add(i);
                xStops.Add(i + 1);
            }

            // Solves with Pavlovskii weighting and Manning friction, and the final 1.0 is passed
            // through as the kinematic viscosity. The depth is 0 for zero discharge or a
            // non-positive slope, and NaN if the solver throws.
            double calcDepthFt = CalculateDepth(longSlopeVtoH, Pavlovskii.Instance, dischargeCFS, Mannings.Instance, roughness, new DoubleCollection(stationsFt), new DoubleCollection(relElevsFt), xStarts, xStops, 1.0);

            // Top width and area are taken at the solved depth, and the velocity is derived from
            // the discharge and that area.
            computedTopWidthFt = CalculateTopWidth(calcDepthFt, roughness, new DoubleCollection(stationsFt), new DoubleCollection(relElevsFt), xStarts, xStops);
            double computedFlowArea = CalculateFlowArea(calcDepthFt, roughness, new DoubleCollection(stationsFt), new DoubleCollection(relElevsFt), xStarts, xStops);
            computedVelocityFtPerSec = CalculateVelocityGivenDischarge(dischargeCFS, computedFlowArea);

            return calcDepthFt;
        }

        /// <summary>
        /// Computes the normal depth of irregular sections given friction slope. 
        /// </summary>
        /// <param name="frictionSlope">
        /// The friction slope
        /// </param>
        /// <param name="discharge">
        /// The discharge entering the hydraulic structure, just outside of its bounds.
        /// </param>
        /// <param name="roughnessCoefficients">
        /// A collection of Mannings N roughness coefficients representing the roughness of the the section, 
        /// defined in terms of linearly varying segments, bounded by the stations specified in "stations."
        /// </param>
        /// <param name="stations">
        /// A collection of numbers specifying the cross-stations of the irregular section.
        /// This is partnered with a collection of equal length corresponding to station elevations.
        /// </param>
        /// <returns>
        /// Normal flow depth of the section at the given friction slope
        /// </returns>
        public double CalculateDepth(double frictionSlope, IWeightedRoughnessMethod weightedRoughnessMethod, double discharge, IFrictionMethod frictionMethod, DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, double kinimaticViscosity)
        {
            // Zero discharge or a non-positive slope short-circuits to depth 0 before any bracket
            // is built.
            if (discharge == 0)
            {
                return 0;
            }
            if (frictionSlope <= 0)
            {
                return 0;
            }

            // Any exception from bracketing or solving becomes NaN, so callers must test the
            // result with double.IsNaN.
            try
            {
                RootFindBrent rootFindBrent = RootFindBrent.Instance;
                return rootFindBrent.Solve(BracketDepth(frictionSlope, weightedRoughnessMethod, discharge, frictionMethod, roughnessCoefficients, stations, elevations, startingStations, endingStations, kinimaticViscosity), 0.001);
            }
            catch (Exception)
            {
                return double.NaN;
            }
            

        }

        /// <summary>
        /// Calculates the normal depth of the section, relative to the lowest station 
        /// elevation.  This can be used to find the depth given a surface
        /// elevation.
        /// </summary>
        /// <param name="elevations">
        /// A collection of station elevations, partnered with 
        /// </param>
        /// <returns>
        /// The normal depth relative to the lowest station elevation, defined by 
        /// the elevations collection.  This can be used to find the depth
        /// given a surface elevation.  That surface elevation can be calculated
        /// from the "CalculateSurfaceElevation" method.
        /// </returns>
        public double CalculateDepth(double surfaceElevation, DoubleCollection elevations)
        {
            // Example: elevations 5, 2, 6 with a surface at 4 give depth 4 − 2 = 2. A surface
            // below the lowest point gives a negative result.
            DoubleCollection elevationRange = CalculateElevationRange(elevations);
            double lowest_y_coordinate = elevationRange[0];
            return (surfaceElevation - lowest_y_coordinate);

        }

        /// <summary>
        /// Calculates the water surfaceElevation.  In the Flow Depth method, this is 
        /// called on the way into calculating normal depth.  That request changes the
        /// location on the elevation axis that the depth is computed with respect to.
        /// This is the opposite of Calculate Depth.
        /// </summary>
        /// <param name="depth">
        /// The flow depth.
        /// </param>
        /// <param name="lowestYCoordinate">
        /// The lowest Station Elevation point on the cross section.
        /// </param>
        /// <returns>
        /// A simple scalar addition that will push the Station Elevation axis up from
        /// a flow=depth, station=elevation so as to allow the computation of depth 
        /// relative to the bottom of the section.
        /// </returns>
        public double CalculateSurfaceElevation(double depth, double lowestYCoordinate)
        {
            // Inverse of CalculateDepth(surfaceElevation, elevations): with lowest point 2 and
            // depth 2 it returns 4.
            return lowestYCoordinate + depth;
        }

        /// <summary>
        /// Finds the critical depth from discharge, current depth, top width and the shape, then
        /// offsets it by lowestYCoordinate so the result is an elevation.
        /// </summary>
        public double CalculateCriticalElevation(double currentDepth, double discharge, double topWidth, double flowArea, double velocity, double lowestYCoordinate, DoubleCollection stations, DoubleCollection elevations, DoubleCollection roughnessCoefficients, DoubleCollection startingStations, DoubleCollection endingStations)
        {
            return CalculateCriticalDepth(discharge, currentDepth, topWidth, stations, elevations, startingStations, endingStations, roughnessCoefficients) + lowestYCoordinate;
        }

        /// <summary>
        /// Calculates the critical depth of the cross section.
        /// </summary>
        /// <param name="discharge">
        /// Discharge.
        /// </param>
        /// <param name="depth">
        /// The current flow depth.
        /// </param>
        /// <param name="topWidth">
        /// Computed top width.
        /// </param>
        /// <param name="stations">
        /// Station array of the cross section
        /// </param>
        /// <param name="elevations">
        /// Station Elevation array values of the cross section.
        /// </param>
        /// <param name="startingStations">
        /// Starting station indexes of the roughness segments.
        /// </param>
        /// <param name="endingStations">
        /// Ending station indexes of the roughness segments.
        /// </param>
        /// <param name="roughnessCoefficients">
        /// Roughness coefficients of the roughness segments.
        /// </param>
        /// <returns>
        /// Critical Depth.
        /// </returns>
        public double CalculateCriticalDepth(double discharge, double depth, double topWidth, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, DoubleCollection roughnessCoefficients)
        {
            // Zero discharge has critical depth 0.
            if(discharge == 0)
            {
                return 0;
            }
            // A NaN or zero seed depth is replaced by 1. The bracket is built from the seed and
            // one twentieth of it, so a zero seed would give a zero increment.
            if (double.IsNaN(depth) || depth == 0)
            {
                depth = 1;
            }

            // Unlike the friction-slope CalculateDepth, exceptions from the solver are not caught
            // here.
            RootFindBrent rootFindBrent = RootFindBrent.Instance;
            return rootFindBrent.Solve(BracketCriticalDepth(depth, discharge, topWidth, stations,
                                        elevations, roughnessCoefficients,
                                        startingStations, endingStations), 0.001);
            
        }

        /// <summary>
        /// This finds the minimum and maximum elevations in the cross
        /// section.  In the current case, the maximum elevation is the
        /// important one to grab because it represents the maximum height
        /// of the section.  
        /// </summary>
        /// <param name="elevations">
        /// The Station Elevation array of the cross section.
        /// </param>
        /// <returns>
        /// The lowest station elevation and the highest station elevation.
        /// </returns>
        public DoubleCollection CalculateElevationRange(DoubleCollection elevations)
        {
            // These seeds are replaced by the first element below, so all-negative elevations
            // still produce the right maximum.
            double min = 1e10;
            double max = 0;

            DoubleCollection returnValues = new DoubleCollection();

            // An empty collection yields [0, 0] rather than throwing.
            if (elevations.Count == 0)
            {
                returnValues.Add(0);
                returnValues.Add(0);
                return returnValues;
            }

            min = max = elevations[0];
            for (int i = 1; i < elevations.Count; i++)
            {
                min = Math.Min(min, elevations[i]);
                max = Math.Max(max, elevations[i]);
            }

            // The result layout is fixed, with index 0 the minimum and index 1 the maximum; every
            // caller in this class reads it that way. Example: 3, 1, 4 gives [1, 4].
            returnValues.Add(min);
            returnValues.Add(max);

            return returnValues;
        }

        /// <summary>
        /// Same scan as CalculateElevationRange, applied to stations: returns [min, max], or [0, 0]
        /// when empty.
        /// </summary>
        public DoubleCollection CalculateStationRange(DoubleCollection stations)
        {
            double min = 1e10;
            double max = 0;

            DoubleCollection returnValues = new DoubleCollection();

            if (stations.Count == 0)
            {
                returnValues.Add(0);
                returnValues.Add(0);
                return returnValues;
            }

            min = max = stations[0];
            for (int i = 1; i < stations.Count; i++)
            {
                min = Math.Min(min, stations[i]);
                max = Math.Max(max, stations[i]);
            }

            returnValues.Add(min);
            returnValues.Add(max);

            return returnValues;
        }

        /// <summary>
        /// Computes the Top Width of the Irregular Section given a flow depth.  
        /// Top width is simply the flow area computed from the surface of the section,
        /// moving down to a point wherein no more area is available.  This is
        /// typically measured as the width at the free surface of the section.
        /// </summary>
        /// <param name="depth">
        /// The flow depth
        /// </param>
        /// <param name="roughnessCoefficients">
        /// A collection of Mannings N roughness coefficients representing the roughness of the the section, 
        /// defined in terms of linearly varying segments, bounded by the stations specified in "stations."
        /// </param>
        /// <param name="stations">
        /// A collection of numbers specifying the cross-stations of the irregular section.
        /// This is partnered with a collection of equal length corresponding to station elevations.
        /// </param>
        /// <param name="elevations">
        /// A collection of station elevations, partnered with 
        /// </param>
        /// <returns>
        /// Computed top width passed to other methods, including weighted methods based on top width, and 
        /// the critical depth iterative method.
        /// </returns>
        public double CalculateTopWidth(double depth, DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations)
        {
            double top_width = 0;
            DoubleCollection elevationRange = CalculateElevationRange(elevations);
            DoubleCollection stationRange = CalculateStationRange(stations);
            double lowest_y_coordinate = elevationRange[0];


            // Depth is turned into an absolute elevation because the cutting and per-piece methods
            // compare it against point elevations.
            double surface_elevation = lowest_y_coordinate + depth;


            ArrayList cutSegmentCollection = this.CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surface_elevation);
            // In an open profile each submerged piece contributes its own width at the surface,
            // and the widths add up. Pools separated by dry ground all count.
            if (IsOpenChannel(stations, elevations))
            {
                for (int i = 0; i < cutSegmentCollection.Count; i++)
                {
                    top_width += ((Segment)cutSegmentCollection[i]).CalculateSegmentTopWidth(surface_elevation);
                }
            }
            else
            {
                // A closed profile filled to or above its highest point has no free surface, so
                // its top width is 0.
                if (surface_elevation >= elevationRange[1])
                {
                    return 0;
                }
                // Otherwise the width is the distance between the outermost profile points lying
                // exactly on the surface.
                top_width = CalculateClosedSectionTopWidth(surface_elevation, cutSegmentCollection);
            }
            return top_width;
        }

        /// <summary>
        /// Builds parallel arrays of length count for one roughness run per adjacent pair of
        /// points: run i starts at point i, ends at point i+1 and has coefficient n. Example: count
        /// 3 gives starts [0, 1, 0], stops [1, 2, 0] and ns [n, n, n]. The last start and stop keep
        /// their default 0 while ns gets n in every slot. Count must be at least 1, or ns[count -
        /// 1] throws IndexOutOfRangeException.
        /// </summary>
        public static void InitDefaultStationArrays(int count, double n,
            out double[] startIdxs, out double[] stopIdxs, out double[] ns)
        {
            ns = new double[count];
            startIdxs = new double[count];
            stopIdxs = new double[count];
            for (int i = 0; i < count - 1; ++i)
            {
                ns[i] = n;
                startIdxs[i] = i;
                stopIdxs[i] = i + 1;
            }
            ns[count - 1] = n;
        }

        /// <summary>
        /// Computes the wetted perimeter of the irregular section..
        /// </summary>
        public double CalculateWettedPerimeter(double depth, DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations)
        {
            double wetted_perimeter = 0;
            DoubleCollection swapPoints = new DoubleCollection(stations);
            DoubleCollection swapElevations = new DoubleCollection(elevations);
            DoubleCollection swapStartingStations = new DoubleCollection(startingStations);
            DoubleCollection swapEndingStations = new DoubleCollection(endingStations);
            DoubleCollection swapRoughness = new DoubleCollection(roughnessCoefficients);
            DoubleCollection elevationRange = new DoubleCollection();

            elevationRange = CalculateElevationRange(elevations);
            double lowest_y_coordinate = elevationRange[0];
            double surface_elevation = lowest_y_coordinate + depth;

            // When the water in an open profile stands above its first point, a vertical wall is
            // added at the first station up to the surface, so the bank above the profile's end
            // counts as wetted. Example: points (0,5), (5,0), (10,5) at depth 7 put the surface at
            // 7 and add (0,7) in front, 2 units of wall.
            if (surface_elevation > swapElevations[0] && IsOpenChannel(stations, elevations))
            {
                swapPoints.Insert(0, swapPoints[0]);
                swapElevations.Insert(0, surface_elevation);
                swapRoughness.Insert(0, roughnessCoefficients[0]);
                // Every run shifts up one index to make room for the new point, and a new run 0
                // from point 0 to point 1 takes the first coefficient. The ends gain one entry,
                // the last end plus 1, so starts [0,1] and ends [1,2] become [0,1,2] and [1,2,3].
                for (int i = 0; i < swapStartingStations.Count; i++)
                {
                    swapStartingStations[i]++;
                }
                swapStartingStations.Insert(0, 0);
                swapEndingStations.Add(swapEndingStations[swapEndingStations.Count - 1] + 1);
            }

            // Does the same at the last point: a wall at the last station up to the surface
            // becomes a final run with the last coefficient. This test reads the last elevation,
            // which a left wall does not change, and the open/closed test still uses the original
            // profile.
            if (surface_elevation > swapElevations[swapElevations.Count - 1] && IsOpenChannel(stations, elevations))
            {
                swapPoints.Add(swapPoints[swapPoints.Count - 1]);
                swapElevations.Add(surface_elevation);
                swapRoughness.Add(roughnessCoefficients[roughnessCoefficients.Count - 1]);
                swapStartingStations.Add(swapStartingStations[swapStartingStations.Count - 1] + 1);
                swapEndingStations.Add(swapEndingStations[swapEndingStations.Count - 1] + 1);
            }

            // The wetted perimeter is the sum of each submerged piece's own wetted length at the
            // surface.
            ArrayList cutSegmentCollection = this.CutSectionBelowSurfaceElevation(swapPoints, swapElevations, swapStartingStations, swapEndingStations, swapRoughness, surface_elevation);

            for (int i = 0; i < cutSegmentCollection.Count; i++)
            {
                wetted_perimeter += ((Segment)cutSegmentCollection[i]).CalculateSegmentWettedPerimeter(surface_elevation);
            }
            return wetted_perimeter;
        }

        /// <summary>
        /// Calculates the flow area of the section.  Flow area is the a
        /// cross-section of the hydraulic section measured perpendicular to
        /// the gradient at a given depth (in this case, time step).
        /// </summary>
        public double CalculateFlowArea(double depth, DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations)
        {
            // Zero depth short-circuits to zero area.
            if (depth == 0)
            {
                return 0;
            }
            double flow_area = 0;
            Segment aSegment = new Segment();
            DoubleCollection elevationRange = new DoubleCollection();

            elevationRange = CalculateElevationRange(elevations);
            double lowest_y_coordinate = elevationRange[0];
            double surface_elevation = lowest_y_coordinate + depth;

            // A closed profile filled to or above its highest point has the whole polygon as flow
            // area.
            if (!IsOpenChannel(stations, elevations) && surface_elevation >= elevationRange[1])
            {
                return Math.Abs(CalculateClosedFullFlowArea(stations, elevations));
            }
            else if (!IsOpenChannel(stations, elevations))
            {
                // A partly filled closed profile has its submerged pieces joined into one outline,
                // which is then measured as a polygon.
                ArrayList closedFlowAreaSegmentCollection = CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surface_elevation);
                aSegment.Stations.AddRange(((Segment)closedFlowAreaSegmentCollection[0]).Stations);
                aSegment.Elevations.AddRange(((Segment)closedFlowAreaSegmentCollection[0]).Elevations);
                int start = 0;

                if (closedFlowAreaSegmentCollection.Count > 1)
                {
                    for (int i = 1; i < closedFlowAreaSegmentCollection.Count; i++)
                    {
                        // When a piece starts exactly where the outline so far ends, its first
                        // point is skipped to avoid a duplicate vertex; start resets to 0 for the
                        // next piece.
                        if (aSegment.Stations[aSegment.Stations.Count - 1] == ((Segment)closedFlowAreaSegmentCollection[i]).Stations[0] && aSegment.Elevations[aSegment.Elevations.Count - 1] == ((Segment)closedFlowAreaSegmentCollection[i]).Elevations[0])
                        {
                            start = 1;
                        }
                        for (int j = start; j < ((Segment)closedFlowAreaSegmentCollection[i]).Stations.Count; j++)
                        {
                            aSegment.AddPoint(((Segment)closedFlowAreaSegmentCollection[i]).Stations[j], ((Segment)closedFlowAreaSegmentCollection[i]).Elevations[j]);
                        }
                        start = 0;
                    }
                }
                // IsOpenChannel here tests whether the joined outline's ends coincide. If they do
                // not, the first point is repeated at the end, because CalculateClosedFullFlowArea
                // has no wrap-around term.
                if (IsOpenChannel(aSegment.Stations, aSegment.Elevations))
                {

                    aSegment.Stations.Add(aSegment.Stations[0]);
                    aSegment.Elevations.Add(aSegment.Elevations[0]);
                }
                // The shoelace sum is signed by traversal direction, so only its magnitude is
                // returned.
                return Math.Abs(CalculateClosedFullFlowArea(aSegment.Stations, aSegment.Elevations));
                
            }
            else
            {
                // An open profile's area is the sum of each piece's area between its points and
                // the surface, returned as a magnitude.
                ArrayList segmentCollection = CutSectionBelowSurfaceElevation(stations, elevations, startingStations, endingStations, roughnessCoefficients, surface_elevation);

                for (int i = 0; i < segmentCollection.Count; i++)
                {
                    flow_area += ((Segment)segmentCollection[i]).CalculateSegmentFlowArea(surface_elevation);
                }
                return Math.Abs(flow_area);
            }
        }

        /// <summary>
        /// Walks the profile once from left to right and splits its submerged part into Segment
        /// pieces, each tagged with the roughness of its run. canStart records whether the previous
        /// point was Above, On or Below the surface, and a point equal to the surface counts as On.
        /// Where the profile crosses the surface between two points, the crossing point is
        /// inserted. A piece ends at each run's ending index (eIdx) or where the profile rises out
        /// of the water, and an underwater continuation restarts from the same point.
        /// </summary>
        public ArrayList CutSectionBelowSurfaceElevation(DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, DoubleCollection RoughnessCollection, double surfaceElevation)
        {
            SubmergenceIndicatorType canStart = SubmergenceIndicatorType.Above;
            ArrayList returnValue = new ArrayList();
            Segment temp = new Segment();
            // Requires non-empty roughness, ending-index and elevation collections, since element
            // 0 of each is read before the walk.
            temp.Roughness = RoughnessCollection[0];
            int index = 0;
            int eIdx = (int)endingStations[index];


            // The first point is kept only if it is on or below the surface; a dry first point
            // leaves the crossing point to start the piece.
            if (elevations[0] > surfaceElevation)
            {
                canStart = SubmergenceIndicatorType.Above;
            }
            else if (elevations[0] == surfaceElevation)
            {
                canStart = SubmergenceIndicatorType.On;
                temp.AddPoint(stations[0], elevations[0]);
            }
            else
            {
                canStart = SubmergenceIndicatorType.Below;
                temp.AddPoint(stations[0], elevations[0]);
            }

            for (int j = 1; j < elevations.Count; j++)
            {
                if (elevations[j] < surfaceElevation)
                {
                    // Still underwater, the piece is extended. At a run boundary it is closed with
                    // the current run's roughness and restarted from this point, and the walk
                    // moves to the next run if one remains.
                    if (canStart == SubmergenceIndicatorType.Below)
                    {
                        temp.AddPoint(stations[j], elevations[j]);
                        if (j == eIdx)
                        {
                            Segment seg = new Segment(temp);
                            seg.Roughness = RoughnessCollection[index];
                            returnValue.Add(seg);
                            temp = new Segment();
                            temp.AddPoint(stations[j], elevations[j]);
                            if (index < endingStations.Count - 1)
                            {
                                eIdx = (int)endingStations[++index];
                            }
                        }
                    }
                    else if (canStart == SubmergenceIndicatorType.On)
                    {
                        // Leaving the surface downward, the surface point is already in the piece,
                        // so only this point is added.
                        canStart = SubmergenceIndicatorType.Below;
                        temp.AddPoint(stations[j], elevations[j]);
                        if (j == eIdx)
                        {
                            Segment seg = new Segment(temp);
                            seg.Roughness = RoughnessCollection[index];
                            returnValue.Add(seg);
                            temp = new Segment();
                            temp.AddPoint(stations[j], elevations[j]);
                            if (index < endingStations.Count - 1)
                            {
                                eIdx = (int)endingStations[++index];
                            }
                        }
                    }
                    else
                    {
                        // Entering the water from above, the crossing point on the surface goes
                        // into the piece before this point.
                        canStart = SubmergenceIndicatorType.Below;
                        temp.AddPoint(CalculateXatIntercept(stations[j], stations[j - 1], elevations[j], elevations[j - 1], surfaceElevation), surfaceElevation);
                        temp.AddPoint(stations[j], elevations[j]);
                        if (j == eIdx)
                        {
                            Segment seg = new Segment(temp);
                            seg.Roughness = RoughnessCollection[index];
                            returnValue.Add(seg);
                            temp = new Segment();
                            temp.AddPoint(stations[j], elevations[j]);
                            if (index < endingStations.Count - 1)
                            {
                                eIdx = (int)endingStations[++index];
                            }
                        }
                    }
                }
                else if (elevations[j] == surfaceElevation)
                {
                    // A point exactly on the surface always joins the current piece.
                    temp.AddPoint(stations[j], elevations[j]);
                    // Reaching a run boundary while dry only advances the run index, since no
                    // submerged stretch has built up to close.
                    if (j == eIdx && index < endingStations.Count - 1 && canStart == SubmergenceIndicatorType.Above)
                    {
                        eIdx = (int)endingStations[++index];
                    }
                    else if (canStart == SubmergenceIndicatorType.Below)
                    {
                        // Coming up from below to the surface closes the piece here. The new piece
                        // keeps this point only when the next point is not above the surface, so a
                        // piece does not start with a point that leads straight out of the water.
                        Segment seg = new Segment(temp);
                        seg.Roughness = RoughnessCollection[index];
                        returnValue.Add(seg);
                        temp = new Segment();
                        if (j < elevations.Count - 1 && elevations[j + 1] <= surfaceElevation)
                        {
                            temp.AddPoint(stations[j], elevations[j]);
                        }
                        if (index < endingStations.Count - 1)
                        {
                            eIdx = (int)endingStations[++index];
                        }
                    }
                    // A run boundary on the surface, with more runs left, also closes the piece
                    // and restarts it from this point.
                    if (j == eIdx && index < endingStations.Count - 1)
                    {
                        Segment seg = new Segment(temp);
                        seg.Roughness = RoughnessCollection[index];
                        returnValue.Add(seg);
                        temp = new Segment();
                        temp.AddPoint(stations[j], elevations[j]);
                        if (index < endingStations.Count - 1)
                        {
                            eIdx = (int)endingStations[++index];
                        }
                    }
                    // After any on-surface point the state is On, whatever it was before.
                    canStart = SubmergenceIndicatorType.On;

                }
                else
                {
                    // Rising out of the water, the crossing point closes the piece, and the next
                    // piece starts empty until the profile goes under again.
                    if (canStart == SubmergenceIndicatorType.Below)
                    {
                        canStart = SubmergenceIndicatorType.Above;
                        temp.AddPoint(CalculateXatIntercept(stations[j], stations[j - 1], elevations[j], elevations[j - 1], surfaceElevation), surfaceElevation);
                        Segment seg = new Segment(temp);
                        seg.Roughness = RoughnessCollection[index];
                        returnValue.Add(seg);
                        temp = new Segment();
                        if (j == eIdx && index < endingStations.Count - 1)
                        {
                            eIdx = (int)endingStations[++index];
                        }

                    }
                    else if (canStart == SubmergenceIndicatorType.On)
                    {
                        // Leaving the surface upward adds no point, but the run index still
                        // advances at a boundary.
                        canStart = SubmergenceIndicatorType.Above;
                        if (j == eIdx && index < endingStations.Count - 1)
                        {
                            eIdx = (int)endingStations[++index];
                        }
                    }
                    else if (j == eIdx && index < endingStations.Count - 1)
                    {
                        // A dry point at a run boundary still advances the index, so later pieces
                        // get the roughness of the run they are in.
                        eIdx = (int)endingStations[++index];
                    }

                }
            }
            // What remains with at least two points becomes the last piece, and a lone leftover
            // point is dropped. Example: stations 0, 5, 10, elevations 5, 0, 5, ending indexes [1,
            // 2] and surface 2.5 give piece (2.5,2.5)–(5,0) with roughness 0 and piece
            // (5,0)–(7.5,2.5) with roughness 1.
            if (temp.PointCount > 1)
            {
                temp.Roughness = RoughnessCollection[index];
                returnValue.Add(temp);
            }
            return returnValue;
        }

        /// <summary>
        /// Uniform-flow discharge at the current m_FlowDepth. Area and wetted perimeter give the
        /// hydraulic radius, and the weighted roughness is taken at the matching surface elevation.
        /// The base-class friction method turns slope, roughness and radius into velocity, and
        /// CalculateDischarge combines that velocity with the area.
        /// </summary>
        public override double ComputeNormalDischargeGivenDepth()
        {
            double flowArea = ComputeFlowAreaGivenDepth();
            double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            double surfaceElevation = m_MinElevation + m_FlowDepth;
            double roughness = m_WeightedMethod.SolveForWeightedRoughness(surfaceElevation, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double computedVelocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            double computedDischarge = CalculateDischarge(computedVelocity, flowArea);

            return computedDischarge;
        }

        /// <summary>
        /// Uses the normal depth for the current discharge as the seed, and the top width at that
        /// depth, for the critical-depth bracket. A NaN or zero seed is replaced by 1 inside
        /// CalculateCriticalDepth when the discharge is nonzero.
        /// </summary>
        public override double ComputeCriticalDepth()
        {
            double normal_depth = ComputeNormalDepthGivenDischarge();
            double top_width = CalculateTopWidth(normal_depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double critical_depth = CalculateCriticalDepth(m_FlowDischarge, normal_depth, top_width, m_xValues, m_yValues, m_startingStations, m_endingStations, m_roughnessCoefficients);
                
            return critical_depth;
        }

        /// <summary>
        /// Evaluates area, top width, wetted perimeter and weighted roughness at the critical
        /// depth. These are passed, with the normal depth and channel slope, to
        /// CalculateCriticalSlope.
        /// </summary>
        public override double ComputeCriticalSlope()
        {
            double normal_depth = ComputeNormalDepthGivenDischarge();
            double critical_depth = ComputeCriticalDepth();
            double flow_area = CalculateFlowArea(critical_depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double top_width = CalculateTopWidth(critical_depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double wetted_perimeter = CalculateWettedPerimeter(critical_depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double surfaceElevation = m_MinElevation + critical_depth;
            double roughness = m_WeightedMethod.SolveForWeightedRoughness(surfaceElevation, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double critical_slope = CalculateCriticalSlope(roughness, critical_depth, normal_depth, m_ChannelSlope, this.m_FrictionMethod, flow_area, top_width, wetted_perimeter, m_KinematicViscosity);
           
            return critical_slope;
        }

        /// <summary>
        /// Full flow puts the water surface at the highest profile point, so the full depth equals
        /// m_Rise and the roughness is weighted at m_MaxElevation.
        /// </summary>
        public override double ComputeFullDischarge()
        {
            double fullDepth = m_MaxElevation - m_MinElevation;
            double flowArea = ComputeFullArea();
            double wettedPerimeter = CalculateWettedPerimeter(fullDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double hydraulicRadius = CalculateHydraulicRadiusGivenFlowArea(flowArea, wettedPerimeter);
            double surfaceElevation = m_MinElevation + fullDepth;
            double roughness = m_WeightedMethod.SolveForWeightedRoughness(surfaceElevation, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double computedVelocity = CalculateVelocityGivenHydraulicRadius(m_ChannelSlope, roughness, hydraulicRadius, m_KinematicViscosity, m_FrictionMethod);
            
            return CalculateDischarge(computedVelocity, flowArea); ;
        }

        /// <summary>
        /// Maximum discharge is defined as the full-flow discharge.
        /// </summary>
        public override double ComputeMaxDischarge()
        {
            return this.ComputeFullDischarge();
        }

        /// <summary>
        /// Normal depth for the current discharge, using the channel slope as the friction slope.
        /// It returns 0 for zero discharge or a non-positive slope and NaN when the solver fails.
        /// </summary>
        public override double ComputeNormalDepthGivenDischarge()
        {
            double normalDepth = CalculateDepth(m_ChannelSlope,
                                                m_WeightedMethod,
                                                m_FlowDischarge,
                                                m_FrictionMethod,
                                                m_roughnessCoefficients,
                                                m_xValues,
                                                m_yValues,
                                                m_startingStations,
                                                m_endingStations,
                                                m_KinematicViscosity);

            return normalDepth;
        }

        /// <summary>
        /// Area at the base-class flow depth.
        /// </summary>
        public override double ComputeFlowAreaGivenDepth()
        {
            double flowArea = CalculateFlowArea(m_FlowDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return flowArea;
        }

        /// <summary>
        /// Wetted perimeter at the base-class flow depth, including any end walls added for water
        /// above the profile's ends.
        /// </summary>
        public override double ComputeWettedPerimeterGivenDepth()
        {
            double wettedPerimeter = CalculateWettedPerimeter(m_FlowDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return wettedPerimeter;
        }

        /// <summary>
        /// Top width at the base-class flow depth; a closed profile filled to its top returns 0.
        /// </summary>
        public override double ComputeTopWidthGivenDepth()
        {
            double topWidth = CalculateTopWidth(m_FlowDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return topWidth;
        }

        /// <summary>
        /// The full-flow slope is taken to be the channel slope itself.
        /// </summary>
        public override double ComputeSlopeFull()
        {
            double slopeFull = m_ChannelSlope;

            return slopeFull;
        }

        /// <summary>
        /// Flow area with the surface at the highest point; a closed profile then returns its whole
        /// polygon area.
        /// </summary>
        public override double ComputeFullArea()
        {
            double fullDepth = m_MaxElevation - m_MinElevation;
            double fullArea = CalculateFlowArea(fullDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return fullArea;
        }

        /// <summary>
        /// Weighted roughness with the water surface at the current flow depth above the lowest
        /// point.
        /// </summary>
        public override double ComputeWeightedManing()
        {
            double surfaceElevation = m_MinElevation + m_FlowDepth;
            double weightedRoughness = m_WeightedMethod.SolveForWeightedRoughness(surfaceElevation, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return weightedRoughness;
        }

        /// <summary>
        /// Weighted roughness with the water surface at the highest profile point. The value passed
        /// is an elevation, as the weighting methods expect, whatever the local variable is called.
        /// </summary>
        public double ComputeEquivalentManningsN()
        {
            double fullDepth = m_MaxElevation;
            double weightedRoughness = m_WeightedMethod.SolveForWeightedRoughness(fullDepth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            return weightedRoughness;
        }

        /// <summary>
        /// Area over wetted perimeter at the given depth, not the stored one; a zero perimeter
        /// gives NaN or infinity from the double division.
        /// </summary>
        public override double ComputeHydraulicRadiusGivenDepth(double depth)
        {
            double flowArea = CalculateFlowArea(depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double wettedPermiter = CalculateWettedPerimeter(depth, m_roughnessCoefficients, m_xValues, m_yValues, m_startingStations, m_endingStations);
            double hydraulicRadius = flowArea / wettedPermiter;
            return hydraulicRadius;
        }

        /// <summary>
        /// Shoelace formula over consecutive points: half the sum of x_j·y_{j+1} − x_{j+1}·y_j.
        /// There is no term from the last point back to the first, so the outline must repeat its
        /// first point at the end. The sign follows traversal direction, and callers take the
        /// absolute value. Example: (0,0), (1,0), (1,1), (0,1), (0,0) sum to 0 + 1 + 1 + 0 = 2,
        /// giving 1. Fewer than three points give 0.
        /// </summary>
        private double CalculateClosedFullFlowArea(DoubleCollection stations, DoubleCollection elevations)
        {
            double area = 0;
            if (stations.Count > 2)
            {
                for (int j = 0; j < stations.Count - 1; j++)
                {
                    area += (stations[j] * elevations[j + 1]) - (stations[j + 1] * elevations[j]);
                }
                return area * 0.5;
            }
            return 0;
        }

        /// <summary>
        /// Builds the depth search interval from the profile's elevation values, with the lowest
        /// elevation as the lower end. The upper end is 0.0001 below the highest elevation for a
        /// closed profile, whose first and last points coincide, and halfway between lowest and
        /// highest otherwise. Example: an open profile with elevations from 0 to 10 gives [0, 5].
        /// </summary>
        private ZeroBracket BracketDepth(double frictionSlope, IWeightedRoughnessMethod weightedRoughnessMethod, double discharge, IFrictionMethod frictionMethod, DoubleCollection roughnessCoefficients, DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, double kinimaticViscosity)
        {
            double max, min;
            DoubleCollection elevationRange = CalculateElevationRange(elevations);
            IrregularDepthFunction function = new IrregularDepthFunction(frictionMethod, discharge, frictionSlope, weightedRoughnessMethod, kinimaticViscosity, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            ZeroBracket aZeroBracket = new ZeroBracket(function);
            min = elevationRange[0];
            if (stations[0] == stations[stations.Count - 1] && elevations[0] == elevations[elevations.Count - 1])
            {
                max = elevationRange[1] - 0.0001;
            }
            else
            {
                max = (elevationRange[0] + elevationRange[1]) / 2;
            }
            aZeroBracket.AssignMinMax(min, max);
            return aZeroBracket;
        }

        /// <summary>
        /// Seeds the critical-depth interval from currentDepth and an increment of one twentieth of
        /// it, such as 0.1 for a depth of 2. A Froude number above 1 at the current depth means
        /// supercritical flow, so the current depth lies below critical depth and the two
        /// safe-bracket values are used. Otherwise the interval runs from 0 to the value returned
        /// by MinimumSafeDepthBracket.
        /// </summary>
        private ZeroBracket BracketCriticalDepth(double currentDepth, double discharge, double topWidth, DoubleCollection stations, DoubleCollection elevations, DoubleCollection roughnessCoefficients, DoubleCollection startingStations, DoubleCollection endingStations)
        {
            double minBracket, maxBracket;
            double increment;
            IrregularCriticalDepthFunction function = new IrregularCriticalDepthFunction(discharge, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            ZeroBracket aZeroBracket = new ZeroBracket(function);
            increment = currentDepth / 20;
            maxBracket = MinimumSafeDepthBracket(currentDepth, increment);
            minBracket = MaximumSafeDepthBracket(currentDepth, increment);
            double flowArea = CalculateFlowArea(currentDepth, roughnessCoefficients, stations, elevations, startingStations, endingStations);
            if (CalculateFroudeNumberGivenDepth(currentDepth, discharge, topWidth, flowArea) > 1)
            {
                aZeroBracket.AssignMinMax(maxBracket, minBracket);
            }
            else
            {
                aZeroBracket.AssignMinMax(0, maxBracket);
            }
            return aZeroBracket;
        }

        /// <summary>
        /// Throws ArgumentException when the station, elevation or roughness collection is empty,
        /// with the same message for all three.
        /// </summary>
        private void ValidateInput(DoubleCollection stations, DoubleCollection elevations, DoubleCollection roughnessCoefficients)
        {
            if (stations.Count <= 0)
            {
                throw new ArgumentException("Irregular Section undefined");
            }
            if (elevations.Count <= 0)
            {
                throw new ArgumentException("Irregular Section undefined");
            }
            if (roughnessCoefficients.Count <= 0)
            {
                throw new ArgumentException("Irregular Section undefined");
            }
        }

        /// <summary>
        /// Width at the surface of segment i, between points i and i+1. It is 0 when both points
        /// are at or above the surface, the full horizontal span when both are at or below it, and
        /// otherwise the span scaled by the fraction of the rise that lies under water. Example:
        /// (0,0) to (4,2) with surface 1 gives 4 × (1 − 0)/(2 − 0) = 2.
        /// </summary>
        private double CalculateSegmentTopWidth(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
        {
            if (surfaceElevation <= elevations[i] && surfaceElevation <= elevations[i + 1])
            {
                return 0;
            }
            else if (surfaceElevation >= elevations[i] && surfaceElevation >= elevations[i + 1])
            {
                return Math.Abs(stations[i] - stations[i + 1]);
            }
            else if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
            {
                return Math.Abs(stations[i] - stations[i + 1]) * ((surfaceElevation - elevations[i]) / (elevations[i + 1] - elevations[i]));
            }
            else
            {
                return Math.Abs(stations[i] - stations[i + 1]) * ((surfaceElevation - elevations[i + 1]) / (elevations[i] - elevations[i + 1]));
            }
        }

        /// <summary>
        /// Wetted length of segment i. It is 0 when dry and the full length when submerged;
        /// otherwise it is the submerged height divided by the sine of the slope angle, which is
        /// the length along the slope. Example: (0,0) to (3,4) with surface 2 gives sin(atan(4/3))
        /// = 0.8, so 2/0.8 = 2.5, half the full length of 5. A vertical segment divides to
        /// infinity, atan gives π/2 and the result is the submerged height.
        /// </summary>
        private double CalculateSegmentWettedPerimeter(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
        {
            if (surfaceElevation <= elevations[i] && surfaceElevation <= elevations[i + 1])
            {
                return 0;
            }
            else if (surfaceElevation >= elevations[i] && surfaceElevation >= elevations[i + 1])  // if entire element is below surface
            {
                return Math.Sqrt(Math.Pow((stations[i] - stations[i + 1]), 2) + Math.Pow((elevations[i] - elevations[i + 1]), 2));
            }
            else if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
            {
                return ((surfaceElevation - elevations[i]) / Math.Sin(Math.Atan((elevations[i + 1] - elevations[i]) / Math.Abs(stations[i + 1] - stations[i]))));
            }
            else
            {
                return ((surfaceElevation - elevations[i + 1]) / Math.Sin(Math.Atan((elevations[i] - elevations[i + 1]) / Math.Abs(stations[i] - stations[i + 1]))));
            }
        }

        /// <summary>
        /// Area between segment i and the surface. Fully submerged, it is a rectangle from the
        /// surface down to the higher point over the span plus the triangle between the points:
        /// (0,0) to (4,2) under surface 3 gives 1 × 4 + 0.5 × 4 × 2 = 8. Partly submerged, it is a
        /// triangle of height a with base a·tan(atan(dx/dy)) = a·dx/dy: with surface 1 that is 0.5
        /// × 2 × 1 = 1.
        /// </summary>
        private double CalculateSegmentFlowArea(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
        {
            if (surfaceElevation <= elevations[i] && surfaceElevation <= elevations[i + 1])
            {
                return 0;
            }
            else if (surfaceElevation >= elevations[i] && surfaceElevation >= elevations[i + 1])
            {
                double dx = Math.Abs(stations[i] - stations[i + 1]);
                double dy = Math.Abs(elevations[i] - elevations[i + 1]);
                double tri = 0.5 * dx * dy;
                double low = Math.Max(elevations[i], elevations[i + 1]);
                double a = surfaceElevation - low;
                double sA = a * dx;
                return sA + tri;
            }
            else if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
            {
                double a = surfaceElevation - elevations[i];
                double X1toX2 = Math.Abs(stations[i] - stations[i + 1]);
                double angle = Math.Atan(X1toX2 / (elevations[i + 1] - elevations[i]));
                double p = a * Math.Tan(angle);
                return 0.5 * p * a;
            }
            else
            {
                double a = surfaceElevation - elevations[i + 1];
                double X1toX2 = Math.Abs(stations[i] - stations[i + 1]);
                double angle = Math.Atan(X1toX2 / (elevations[i] - elevations[i + 1]));
                double p = a * Math.Tan(angle);
                return 0.5 * p * a;
            }
        }

        /// <summary>
        /// Same piecewise area as the DoubleCollection overload, on plain arrays.
        /// </summary>
        private double CalculateSegmentFlowArea(int i, double surfaceElevation, double[] elevations, double[] stations)
        {
            if (surfaceElevation <= elevations[i] && surfaceElevation <= elevations[i + 1])
            {
                return 0;
            }
            else if (surfaceElevation >= elevations[i] && surfaceElevation >= elevations[i + 1])
            {
                double dx = Math.Abs(stations[i] - stations[i + 1]);
                double dy = Math.Abs(elevations[i] - elevations[i + 1]);
                double tri = 0.5 * dx * dy;
                double low = Math.Max(elevations[i], elevations[i + 1]);
                double a = surfaceElevation - low;
                double sA = a * dx;
                return sA + tri;
            }
            else if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
            {
                double a = surfaceElevation - elevations[i];
                double X1toX2 = Math.Abs(stations[i] - stations[i + 1]);
                double angle = Math.Atan(X1toX2 / (elevations[i + 1] - elevations[i]));
                double p = a * Math.Tan(angle);
                return 0.5 * p * a;
            }
            else
            {
                double a = surfaceElevation - elevations[i + 1];
                double X1toX2 = Math.Abs(stations[i] - stations[i + 1]);
                double angle = Math.Atan(X1toX2 / (elevations[i] - elevations[i + 1]));
                double p = a * Math.Tan(angle);
                return 0.5 * p * a;
            }
        }

        /// <summary>
        /// Same piecewise wetted length as the DoubleCollection overload, on plain arrays.
        /// </summary>
        private double CalculateSegmentWettedPerimeter(int i, double surfaceElevation, double[] elevations, double[] stations)
        {
            if (surfaceElevation <= elevations[i] && surfaceElevation <= elevations[i + 1])
            {
                return 0;
            }
            else if (surfaceElevation >= elevations[i] && surfaceElevation >= elevations[i + 1])  // if entire element is below surface
            {
                return Math.Sqrt(Math.Pow((stations[i] - stations[i + 1]), 2) + Math.Pow((elevations[i] - elevations[i + 1]), 2));
            }
            else if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
            {
                return ((surfaceElevation - elevations[i]) / Math.Sin(Math.Atan((elevations[i + 1] - elevations[i]) / Math.Abs(stations[i + 1] - stations[i]))));
            }
            else
            {
                return ((surfaceElevation - elevations[i + 1]) / Math.Sin(Math.Atan((elevations[i] - elevations[i + 1]) / Math.Abs(stations[i] - stations[i + 1]))));
            }
        }

        /// <summary>
        /// Finds the x at which the line through (X1, Y1) and (X2, Y2) reaches surfaceElevation,
        /// using the slope m. Example: (5,0) and (0,5) with surface 2.5 give m = −1 and x = 5 +
        /// 2.5/−1 = 2.5. The callers here pass only points whose elevations lie on opposite sides
        /// of the surface, so m is never 0. For a vertical line m is infinite and x is X1.
        /// </summary>
        private double CalculateXatIntercept(double X1, double X2, double Y1, double Y2, double surfaceElevation)
        {
            double m = (Y2 - Y1) / (X2 - X1);
            double Xi = X1 + (surfaceElevation - Y1) / m;
            return Xi;
        }

        /// <summary>
        /// A profile is closed only when its first and last points match exactly in both station
        /// and elevation. The comparison is exact floating-point equality, so nearly equal ends
        /// count as open.
        /// </summary>
        private bool IsOpenChannel(DoubleCollection stations, DoubleCollection elevations)
        {
            if (stations[0] == stations[stations.Count - 1] && elevations[0] == elevations[elevations.Count - 1])
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Collects the stations of points lying exactly on the surface, in pieces with a positive
        /// wetted length, and returns the spread between the smallest and largest. Exact equality
        /// works because crossing points are created with the surface elevation itself. Example:
        /// surface points at stations 2.5 and 7.5 give 5.
        /// </summary>
        private double CalculateClosedSectionTopWidth(double surfaceElevation, ArrayList aCutSegmentCollection)
        {
            Segment aSegment;
            DoubleCollection topWidthStations = new DoubleCollection();
            double max, min;
            for (int k = 0; k < aCutSegmentCollection.Count; k++)
            {
                aSegment = (Segment)aCutSegmentCollection[k];
                if (aSegment.CalculateSegmentWettedPerimeter(surfaceElevation) > 0 && aSegment.Elevations.Contains(surfaceElevation))
                {
                    for (int j = 0; j < aSegment.Elevations.Count; j++)
                    {
                        if (aSegment.Elevations[j] == surfaceElevation)
                        {
                            topWidthStations.Add(aSegment.Stations[j]);
                        }
                    }
                }
            }

            // The first collected station seeds both extremes before the scan.
            min = topWidthStations[0];
            max = min;
            for (int j = 0; j < topWidthStations.Count; j++)
            {
                if (topWidthStations[j] < min)
                {
                    min = topWidthStations[j];
                }
                if (topWidthStations[j] > max)
                {
                    max = topWidthStations[j];
                }
            }

            return (max - min);
        }

        #endregion Methods 
    }
}
