/*
 * Holds the geometry shared by the weighted roughness methods: input checks, the elevation range,
 * cutting a station/elevation transect into wetted segments at a surface elevation, and merging
 * neighbouring segments. A subclass's SolveForWeightedRoughness calls ValidateInput, then
 * CalculateElevationRange to detect a dry section, then CutSectionBelowSurfaceElevation to get
 * Segment objects, each tagged with its zone's roughness. IsOpenChannel decides whether submerged
 * ends get a wall. Transform and Merge join segments in place, giving each merged segment a
 * Horton-weighted roughness. The class has no fields, so one instance can serve every call.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// The base class for all IWeightedRoughnessMethod interface members
    /// </summary>
    public abstract class WeightedRoughnessMethodBase : IWeightedRoughnessMethod
    {
        #region Constructors
            /// <summary>
            /// Prevents a default instance of the <see cref="WeightedRoughnessMethodBase"/> class from being created.
            /// </summary>
            protected WeightedRoughnessMethodBase() {}
        #endregion

        #region IWeightedRoughnessMethod Members
            /// <summary>
            /// Solves for weighted roughness.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="roughnessCoefficients">The roughness coefficients.</param>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="startingStations">The starting stations.</param>
            /// <param name="endingStations">The ending stations.</param>
            /// <returns></returns>
            public abstract double SolveForWeightedRoughness(double surfaceElevation,
                                                    DoubleCollection roughnessCoefficients,
                                                    DoubleCollection stations,
                                                    DoubleCollection elevations,
                                                    DoubleCollection startingStations,
                                                    DoubleCollection endingStations);
        #endregion

        #region Private Methods

            /// <summary>
            /// Validates the input.
            /// </summary>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="roughnessCoefficients">The roughness coefficients.</param>
            protected void ValidateInput(DoubleCollection stations,
                                        DoubleCollection elevations,
                                        DoubleCollection roughnessCoefficients)
            {
                // An empty stations, elevations or roughness collection raises ArgumentException
                // with the same message. This runs before callers read index 0 of these
                // collections.
                if (stations.Count <= 0) { throw new ArgumentException(@"Irregular Section undefined"); }
                if (elevations.Count <= 0) { throw new ArgumentException(@"Irregular Section undefined"); }
                if (roughnessCoefficients.Count <= 0) { throw new ArgumentException(@"Irregular Section undefined"); }
            }
        

            /// <summary>
            /// Calculates the elevation range.
            /// </summary>
            /// <returns></returns>
            protected DoubleCollection CalculateElevationRange(DoubleCollection elevations)
            {
                // Guards the elevations[0] read below, so an empty list raises ArgumentException
                // rather than an index error.
                if (elevations.Count <= 0 ) { throw new ArgumentException(@"Irregular Section undefined"); }
                double maxElevation, minElevation;
                DoubleCollection elevationRange = new DoubleCollection();
				// Both bounds start at the first point and the loop from index 1 widens them. For
				// example, {5, 2, 7} gives a minimum of 2 and a maximum of 7.
				minElevation = maxElevation = elevations[0];
				for (int i = 1; i < elevations.Count; i++)
				{
					minElevation = Math.Min(minElevation, elevations[i]);
					maxElevation = Math.Max(maxElevation, elevations[i]);
				}
            
                // Callers rely on this order: index 0 is the minimum and index 1 is the maximum.
                elevationRange.Add(minElevation);
                elevationRange.Add(maxElevation);
				return elevationRange;
            }


            /// <summary>
            /// Cuts the section below surface elevation.
            /// </summary>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="startingStations">The starting stations.</param>
            /// <param name="endingStations">The ending stations.</param>
            /// <param name="RoughnessCollection">The roughness collection.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            protected ArrayList CutSectionBelowSurfaceElevation(DoubleCollection stations, DoubleCollection elevations, DoubleCollection startingStations, DoubleCollection endingStations, DoubleCollection RoughnessCollection, double surfaceElevation)
            {
                // Walks the transect left to right and collects each submerged run of points as a
                // segment. A run ends where the ground rises above the surface, where it touches
                // the surface after being below, or at a zone boundary. Crossings are interpolated
                // so runs begin and end at the surface. Example: stations {0,10,20,30}, elevations
                // {10,2,2,10}, surface 6, and one zone ending at index 3 yield the single segment
                // (5,6),(10,2),(20,2),(25,6).
                ArrayList cutSegmentCollection = new ArrayList();

                Segment segment = new Segment();
                // Each endingStations value is cast to int and compared with the point index i, so
                // it marks the last point of a roughness zone. roughnessIndex selects both the
                // next boundary and the coefficient given to each segment as it is closed, so this
                // first assignment is overwritten whenever the segment is stored.
                segment.Roughness = RoughnessCollection[0];

                //Index of the roughness zone that will be used to determine segment roughness.
                int roughnessIndex = 0;

                //Index of the ending point at which the next segment will be inserted into the segment collection.
                int nextendingStation = (int) endingStations[roughnessIndex];
            
                // The state always describes the previous point relative to the surface. A change
                // from Above to Below, or from Below to Above, is what triggers an interpolated
                // crossing point.
                SubmergenceIndicatorType state; 

              
                //cut a segment from the transect
                if (elevations[0] > surfaceElevation)
                {
                    // A first point above the surface adds nothing. The first run will start at an
                    // interpolated crossing instead.
                    state = SubmergenceIndicatorType.Above;
                }
                else if (elevations[0] == surfaceElevation)
                {
                    // A first point exactly on the surface starts the run without interpolation.
                    state = SubmergenceIndicatorType.On;
                    segment.AddPoint(stations[0], elevations[0]);
                }
                else
                {
                    // A submerged first point starts the run below the surface. The Hortons,
                    // Lotters, ImprovedLotters and Pavlovskii classes later add a vertical wall
                    // here for open channels.
                    state = SubmergenceIndicatorType.Below;
                    segment.AddPoint(stations[0], elevations[0]);
                }

                for (int i = 1; i < elevations.Count; i++)
                {
                    if (elevations[i] < surfaceElevation)   //if elevation of point is lower than the surface
                    {
                        if (state == SubmergenceIndicatorType.Below)
                        {
                            // The point is still under water, so it simply extends the current
                            // run.
                            segment.AddPoint(stations[i], elevations[i]);
                            // At a zone boundary the run is stored as a copy with the current
                            // zone's roughness. The new run starts with the same boundary point,
                            // so adjacent zones share it.
                            if (i == nextendingStation)
                            {
                                Segment newSegment = new Segment(segment);
                                newSegment.Roughness = RoughnessCollection[roughnessIndex];
                                cutSegmentCollection.Add(newSegment);
                                segment = new Segment();
                                //cut a segment from the transect
                                segment.AddPoint(stations[i], elevations[i]);                           
                            
                                // Once the last zone is reached no further boundary is read. The
                                // last zone then runs to the end of the transect, because i never
                                // returns to the old boundary index.
                                if (roughnessIndex < endingStations.Count - 1)
                                {
                                    nextendingStation = (int) endingStations[++roughnessIndex];
                                }                          
                            }
                            
                        }
                        else if (state == SubmergenceIndicatorType.On)
                        {
                            // The run descends from a point lying exactly on the surface. That
                            // point is already in the run, so no crossing is interpolated.
                            state = SubmergenceIndicatorType.Below;
                            segment.AddPoint(stations[i], elevations[i]);
                            if (i == nextendingStation)
                            {
                                Segment newSegment = new Segment(segment);
                                newSegment.Roughness = RoughnessCollection[roughnessIndex];
                                cutSegmentCollection.Add(newSegment);
                                segment = new Segment();
                                //cut a segment from the transect
                                segment.AddPoint(stations[i], elevations[i]);                           
                            
                                if (roughnessIndex < endingStations.Count - 1)
                                {
                                    nextendingStation = (int) endingStations[++roughnessIndex];
                                }                                                   
                            
                            }
                        }
                        else
                        {
                            // Coming from above, a crossing point at surface height is added
                            // before the current point so the run starts exactly at the water
                            // line.
                            state = SubmergenceIndicatorType.Below;
                            // Example: previous point (0,10), current point (10,2), surface 6. The
                            // slope is -0.8, so the crossing is at 10 + (6 - 2) / -0.8 = 5.
                            segment.AddPoint(CalculateXatIntercept(stations[i], stations[i-1], elevations[i], elevations[i-1], surfaceElevation), surfaceElevation);
                            segment.AddPoint(stations[i], elevations[i]);
                            if (i == nextendingStation)
                            {
                                Segment newSegment = new Segment(segment);
                                newSegment.Roughness = RoughnessCollection[roughnessIndex];
                                cutSegmentCollection.Add(newSegment);
                                segment = new Segment();
                                //cut a segment from the transect
                                segment.AddPoint(stations[i], elevations[i]);                           
                            
                                if (roughnessIndex < endingStations.Count - 1)
                                {
                                 nextendingStation = (int) endingStations[++roughnessIndex];
                                }                             
                            }
                        }
                    }
                    else if (elevations[i] == surfaceElevation)
                    {
                        // A point on the surface is always added to the open run. What follows
                        // depends on the state of the previous point.
                        segment.AddPoint(stations[i], elevations[i]);
                        //Check for end roughness
                        if (i == nextendingStation && roughnessIndex < endingStations.Count - 1 && state == SubmergenceIndicatorType.Above)
                        {
                            // Coming from above at a zone boundary, no run is open, so only the
                            // zone advances.
                            nextendingStation = (int) endingStations[++roughnessIndex];
                        }
                        //Check for a start Roughness, if there is cut a segment
                        else if (state == SubmergenceIndicatorType.Below)
                        {
                            // Coming from below, touching the surface ends the wetted run at this
                            // point.
                            Segment newSegment = new Segment(segment);
                            newSegment.Roughness = RoughnessCollection[roughnessIndex];
                            cutSegmentCollection.Add(newSegment);
                            segment = new Segment();
                            //cut a segment from the transect
                            if(i < elevations.Count - 1 && elevations[i+1] <= surfaceElevation) 
                            {
                                // The new run keeps this point only when the next point is at or
                                // below the surface. Otherwise a lone point would be carried into
                                // dry ground.
                                segment.AddPoint(stations[i], elevations[i]);                           
                            }

                            if (i == nextendingStation && roughnessIndex < endingStations.Count - 1)
                            {
                                nextendingStation = (int) endingStations[++roughnessIndex];
                            }
                        }
                        
                        //Roughness changes
                        if(i == nextendingStation && roughnessIndex < endingStations.Count - 1)
                        {
                            // This handles a zone boundary reached while the previous point was
                            // also on the surface. The run is stored with the current zone's
                            // roughness and a new one starts at this point.
                            Segment newSegment = new Segment(segment);
                            newSegment.Roughness = RoughnessCollection[roughnessIndex];
                            cutSegmentCollection.Add(newSegment);
                            segment = new Segment();
                            //cut a segment from the transect
                            segment.AddPoint(stations[i], elevations[i]);                           
                            
                            if (roughnessIndex < endingStations.Count - 1)
                            {
                                nextendingStation = (int) endingStations[++roughnessIndex];
                            }
                        }
                        // This is set only after the checks above, because they read the previous
                        // point's state.
                        state = SubmergenceIndicatorType.On;
                    }
                    else
                    {
                        if (state == SubmergenceIndicatorType.Below)
                        {

                            // Rising out of the water closes the run: the exit crossing is added,
                            // the run is stored with the current zone's roughness, and an empty
                            // run waits for the next submersion.
                            state = SubmergenceIndicatorType.Above;
                            // Example: previous point (20,2), current point (30,10), surface 6.
                            // The slope is 0.8, so the crossing is at 30 + (6 - 10) / 0.8 = 25.
                            segment.AddPoint(CalculateXatIntercept(stations[i], stations[i-1], elevations[i], elevations[i-1], surfaceElevation), surfaceElevation);
                            Segment newSegment = new Segment(segment);
                            newSegment.Roughness = RoughnessCollection[roughnessIndex];
                            cutSegmentCollection.Add(newSegment);
                            segment = new Segment();

                            // Roughness calculation stuff
                            if (i == nextendingStation && roughnessIndex < endingStations.Count - 1)
                            {
                                // Boundaries are still counted on dry points, so that zone indices
                                // stay aligned with point indices.
                                nextendingStation = (int) endingStations[++roughnessIndex];
                            }
                        }
                        else if (state == SubmergenceIndicatorType.On)
                        {
                            state = SubmergenceIndicatorType.Above;

                            if (i == nextendingStation && roughnessIndex < endingStations.Count - 1)
                            {
                                nextendingStation = (int) endingStations[++roughnessIndex];
                            }
                        }
                        else if (i == nextendingStation && roughnessIndex < endingStations.Count - 1)
                        {
                            // A boundary that falls on a point staying above the surface still
                            // moves the zone on.
                            nextendingStation = (int) endingStations[++roughnessIndex];
                        }
                    }
                }
                // A final run with fewer than two points, such as a lone on-surface point, is
                // dropped. Otherwise it is added with the current zone's roughness.
                if (segment.PointCount > 1)
                {
                    segment.Roughness = RoughnessCollection[roughnessIndex];
                    cutSegmentCollection.Add(segment);
                }
                return cutSegmentCollection;
            }


            /// <summary>
            /// Transforms the specified segment collection.
            /// </summary>
            /// <param name="cutSegmentCollection">The cut segment collection.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="steepCriteria">The steep criteria.</param>
            /// <param name="flatCriteria">The flat criteria.</param>
            /// <returns></returns>
            protected ArrayList Transform(ArrayList cutSegmentCollection, double surfaceElevation, double steepCriteria, double flatCriteria)
            {
                // Scans for the first segment that should join a neighbour. A segment whose start
                // passes the steep-or-flat test joins the one on its left; failing that, one whose
                // end passes it absorbs the one on its right. After each merge the scan restarts
                // by recursion. Every merge removes one entry, so a list of n segments sees at
                // most n - 1 merges before a full scan finds none.
                for(int i = 0; i < cutSegmentCollection.Count; i++)
                {
                    Segment nextSegment = (Segment)cutSegmentCollection[i];
                    // First record
                    if (((Segment)cutSegmentCollection[i]).IsStartSteepOrFlatAtY(surfaceElevation, steepCriteria, flatCriteria) && i > 0)
                    //  Check first record
                    {
                        // Segment i is appended onto segment i - 1 and then removed, so the list
                        // shrinks by one before the rescan.
                        Merge(cutSegmentCollection, surfaceElevation, i - 1, i);
                        return Transform(cutSegmentCollection, surfaceElevation, steepCriteria, flatCriteria);                 
                    }
                    else if (nextSegment.IsEndSteepOrFlatAtY(surfaceElevation, steepCriteria, flatCriteria) && i < cutSegmentCollection.Count - 1)
                    {
                        // Segment i + 1 is appended onto segment i and removed. The last segment
                        // never takes this branch because it has no right neighbour.
                        Merge(cutSegmentCollection, surfaceElevation, i, i + 1);
                        return Transform(cutSegmentCollection, surfaceElevation, steepCriteria, flatCriteria);
                    }
                }
                // The reference returned is the argument itself, changed in place.
                return cutSegmentCollection;            
            }


            /// <summary>
            /// Determines whether [is open channel] [the specified stations].
            /// </summary>
            /// <param name="stations">The stations.</param>
            /// <param name="elevations">The elevations.</param>
            /// <returns>
            /// 	<c>true</c> if [is open channel] [the specified stations]; otherwise, <c>false</c>.
            /// </returns>
            protected bool IsOpenChannel(DoubleCollection stations, DoubleCollection elevations)
            {
                // Coinciding first and last points mark a closed outline. For example, elevations
                // {3,0,3,3} at stations {0,5,10,0} is closed, while ending at (10,3) would be
                // open.
                if (stations[0] == stations[stations.Count-1] && elevations[0] == elevations[elevations.Count-1])
                {
                    return false;
                }
                return true;
            }
        
            /// <summary>
            /// Merges the specified segment collection.
            /// </summary>
            /// <param name="segmentCollection">The segment collection.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="SegmentCollectionIndex1">The SegmentCollection index1.</param>
            /// <param name="SegmentCollectionIndex2">The SegmentCollection index2.</param>
            private void Merge(ArrayList segmentCollection, double surfaceElevation, int SegmentCollectionIndex1, int SegmentCollectionIndex2)
            {
                ArrayList localSegmentCollection = new ArrayList();
                localSegmentCollection.Add(segmentCollection[SegmentCollectionIndex1]);
                localSegmentCollection.Add(segmentCollection[SegmentCollectionIndex2]);

                int index = 0;
                // The Horton roughness is taken from the two separate segments before any point
                // moves. After appending, the base segment would also contain the merged points.
                double hortonRoughness = HortonRoughnessForSegmentMerge(surfaceElevation, localSegmentCollection);
                Segment baseSegment = (Segment) segmentCollection[SegmentCollectionIndex1];
                Segment mergeSegment = (Segment) segmentCollection[SegmentCollectionIndex2];

                // When the base segment's last point equals the merged segment's first point,
                // copying starts at the second point, so the joined segment has no zero-length
                // edge.
                if (baseSegment.Stations[baseSegment.PointCount - 1] == mergeSegment.Stations[0] && baseSegment.Elevations[baseSegment.PointCount - 1] == mergeSegment.Elevations[0])
                {
                    //These segments have the same point, start at second and not first
                    index = 1;
                }

                for (int i = index; i < mergeSegment.PointCount; i++)
                {
                    baseSegment.AddPoint(mergeSegment.Stations[i], mergeSegment.Elevations[i]);
                }
                // The base segment keeps the combined roughness. Both Transform calls pass Index2
                // larger than Index1, so removing Index2 leaves Index1 pointing at the merged
                // segment.
                baseSegment.Roughness = hortonRoughness;
                segmentCollection.RemoveAt(SegmentCollectionIndex2);   
            }


            /// <summary>
            /// Calculates the X at the intercept.
            /// </summary>
            /// <param name="X1">The X1.</param>
            /// <param name="X2">The X2.</param>
            /// <param name="Y1">The Y1.</param>
            /// <param name="Y2">The Y2.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            private double CalculateXatIntercept(double X1, double X2, double Y1, double Y2, double surfaceElevation)
            {
                // Linear interpolation on the line through (X1,Y1) and (X2,Y2). Callers pass
                // points on opposite sides of the surface, so the slope is never zero. A vertical
                // pair has an infinite slope and returns X1.
                double slope = (Y2 - Y1) / (X2 - X1);
                double xIntercept = X1 + ((surfaceElevation - Y1) / slope);
                return xIntercept;
            }


            /// <summary>
            /// Calculates the slope.
            /// </summary>
            /// <param name="X1">The X1.</param>
            /// <param name="Y1">The Y1.</param>
            /// <param name="X2">The X2.</param>
            /// <param name="Y2">The Y2.</param>
            /// <returns></returns>
            private double CalculateSlope(double X1, double Y1, double X2, double Y2)
            {
                // Rise over run: from (0,2) to (10,6) the slope is 0.4.
                return (Y2 - Y1) / (X2 - X1);
            }

            /// <summary>
            /// Hortons the roughness for segment merge.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            private double HortonRoughnessForSegmentMerge(double surfaceElevation, ArrayList segmentCollection)
            {
                // Uses the same weighting as the Hortons class, (sum Pi * ni^1.5 / sum Pi)^(2/3),
                // over the segments' own points without end-wall points. Two segments of perimeter
                // 10 with roughness 0.02 and 0.04 give about 0.0308.
                double numerator = 0;
                double segmentPerimeter = 0;
                double totalPerimeter = 0;
                for (int i = 0; i < segmentCollection.Count; i++)
                {
                    Segment segment = ((Segment)segmentCollection[i]);
                    segmentPerimeter = segment.CalculateSegmentWettedPerimeter(surfaceElevation);
                    numerator += segmentPerimeter * Math.Pow(segment.Roughness, 1.5);
                    totalPerimeter += segmentPerimeter;
                }
                // If both segments have zero wetted perimeter the ratio is 0/0, and the merged
                // segment's roughness becomes NaN.
                return Math.Pow(numerator / totalPerimeter, 1.0 / 1.5);
            }


        #endregion
    }
}
