using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// Represents a segment of an irregular cross-section.
    /// </summary>
    public class Segment
    {
        #region Fields

        /// <summary>
        /// Stations and elevations are parallel lists: index i of one pairs with index i of the
        /// other to give one point of the transect.
        /// </summary>
        private Syrofen.Support.Support.DoubleCollection m_stationsCollection;
        private Syrofen.Support.Support.DoubleCollection m_elevationCollection;
        
        private double m_roughness;

        /// <summary>
        /// Point count is kept apart from the lists, so every method that adds or removes a point
        /// has to change both lists and this counter together.
        /// </summary>
        private int m_count;

        #endregion

        #region Constructors
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Segment"/> class.
            /// </summary>
            /// <param name="aSegment">The a segment.</param>
            public Segment(Segment aSegment)
            {
                m_stationsCollection = new DoubleCollection();
                m_elevationCollection = new DoubleCollection();
                for (int i = 0; i < aSegment.Stations.Count; i++)
                {
                    m_stationsCollection.Add(aSegment.Stations[i]);
                }
                for (int i = 0; i < aSegment.Elevations.Count; i++)
                {
                    m_elevationCollection.Add(aSegment.Elevations[i]);
                }
                m_roughness = aSegment.Roughness;
                m_count = aSegment.PointCount;
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Segment"/> class.
            /// </summary>
            /// <param name="aStationCollection">The a station collection.</param>
            /// <param name="aElevationCollection">The a elevation collection.</param>
            /// <param name="aRoughness">The a roughness.</param>
            public Segment(DoubleCollection aStationCollection, DoubleCollection aElevationCollection, double aRoughness)
            {
                m_stationsCollection = aStationCollection;
                m_elevationCollection = aElevationCollection;
                m_roughness = aRoughness;
                // The count comes from the station list alone, so the elevation list is expected
                // to have the same length.
                m_count = aStationCollection.Count;
            }
            
            /// <summary>
            /// Initializes a new instance of the <see cref="Segment"/> class.
            /// </summary>
            /// <param name="aStationCollection">The a station collection.</param>
            /// <param name="aElevationCollection">The a elevation collection.</param>
            /// <param name="aRoughness">The a roughness.</param>
            public Segment(double[] aStationCollection, double[] aElevationCollection, double aRoughness)
            {             
                m_stationsCollection = new DoubleCollection(aStationCollection);
                m_elevationCollection = new DoubleCollection(aElevationCollection);
                m_roughness = aRoughness;
                // As above, the count comes from the station array, and the elevation array is
                // expected to match it.
                m_count = aStationCollection.Length;
            }


            /// <summary>
            /// Initializes a new instance of the <see cref="Segment"/> class.
            /// </summary>
            public Segment()
            {
                m_stationsCollection = new DoubleCollection();
                m_elevationCollection = new DoubleCollection();
                m_roughness = 0.0;
                m_count = 0;
            }

         #endregion
 
        #region Properties


            /// <summary>
            /// Gets the stations.
            /// </summary>
            /// <value>The stations.</value>
            public DoubleCollection Stations
            {
                get
                {
                    return m_stationsCollection;
                }
            }


            /// <summary>
            /// Gets the elevations.
            /// </summary>
            /// <value>The elevations.</value>
            public DoubleCollection Elevations
            {
                get
                {
                    return m_elevationCollection;
                }
            }


            /// <summary>
            /// Gets or sets the roughness.
            /// </summary>
            /// <value>The roughness.</value>
            public double Roughness
            {
                get
                {   	
                    return m_roughness;
                }
                set
                {
                    m_roughness = value;
                }
            }
            
            /// <summary>
            /// Gets the point count.
            /// </summary>
            /// <value>The point count.</value>
            public int PointCount
            {
                get
                {
                    return m_count;
                }
            }
        #endregion
        #region Methods

            /// <summary>
            /// Gets the elevation at index.
            /// </summary>
            /// <param name="index">The index.</param>
            /// <returns></returns>
            public double GetElevationAtIndex(int index)
            {
                return m_elevationCollection[index];
            }

            /// <summary>
            /// Gets the station at index.
            /// </summary>
            /// <param name="index">The index.</param>
            /// <returns></returns>
            public double GetStationAtIndex(int index)
            {
                return m_stationsCollection[index];
            }

            /// <summary>
            /// Adds the point to segment.
            /// </summary>
            /// <param name="aStation">The a station.</param>
            /// <param name="aElevation">The a elevation.</param>
            public void AddPoint(double aStation, double aElevation)
            {
                // Both lists grow together so station/elevation pairs stay aligned by index.
                m_stationsCollection.Add(aStation);
                m_elevationCollection.Add(aElevation);
                m_count++;
            }


            /// <summary>
            /// Removes the point.
            /// </summary>
            /// <param name="index">The index.</param>
            public void RemovePoint(int index)
            {
                // Removes the pair at the same index from both lists. The index must exist in each
                // of them.
                m_stationsCollection.RemoveAt(index);
                m_elevationCollection.RemoveAt(index);
                m_count--;
            }
        
            /// <summary>
            /// Insert point at index into the segment.
            /// </summary>
            /// <param name="index">Index to insert at.</param>
            /// <param name="aStation">The a station.</param>
            /// <param name="aElevation">The a elevation.</param>
            public void InsertPoint(int index, double aStation, double aElevation)
            {
                // Inserting into both lists at one index shifts every later pair by one and keeps
                // them aligned.
                m_stationsCollection.Insert(index, aStation);
                m_elevationCollection.Insert(index, aElevation);
                m_count++;
            }
 
            /// <summary>
            /// Determines whether [is start steep or flat at Y] [the specified segment collection].
            /// </summary>
            /// <param name="aSurfaceElevation">The a surface elevation.</param>
            /// <param name="aSteepCriteria">The a steep criteria.</param>
            /// <param name="aFlatCriteria">The a flat criteria.</param>
            /// <returns>
            /// 	<c>true</c> if [is start steep or flat at Y] [the specified segment collection]; otherwise, <c>false</c>.
            /// </returns>
            public bool IsStartSteepOrFlatAtY(double aSurfaceElevation, double aSteepCriteria, double aFlatCriteria)
            {
                // True when either the steep test or the flat test passes. Transform uses this to
                // decide whether a segment is merged with the one before it.
                if (IsStartSteep(aSteepCriteria) || IsFlat(aFlatCriteria, aSurfaceElevation) == true)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Determines whether [is end steep or flat at Y] [the specified relative to surface y].
            /// </summary>
            /// <param name="aSurfaceElevation">The a surface elevation.</param>
            /// <param name="aSteepCriteria">The a steep criteria.</param>
            /// <param name="aFlatCriteria">The a flat criteria.</param>
            /// <returns>
            /// 	<c>true</c> if [is end steep or flat at Y] [the specified relative to surface y]; otherwise, <c>false</c>.
            /// </returns>
            public bool IsEndSteepOrFlatAtY(double aSurfaceElevation, double aSteepCriteria, double aFlatCriteria)
            {
                if (IsEndSteep(aSteepCriteria) || IsFlat(aFlatCriteria, aSurfaceElevation))
                {
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Determines whether the segment is start steep.
            /// </summary>
            /// <param name="aSteepCriteria">The a steep criteria.</param>
            /// <returns>
            /// 	<c>true</c> if the segment is start steep; otherwise, <c>false</c>.
            /// </returns>
            public bool IsStartSteep(double aSteepCriteria)
            {
                // The slope runs from the first point to the last point of the segment. An empty
                // segment throws here. If the first and last stations are equal, the double
                // division gives infinity or NaN and does not throw.
                double slope = CalculateSlope(m_stationsCollection[0],
                                            m_elevationCollection[0],
                                            m_stationsCollection[m_stationsCollection.Count - 1],
                                            m_elevationCollection[m_elevationCollection.Count - 1]);
                if (slope > aSteepCriteria)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Determines whether the segment is end steep.
            /// </summary>
            /// <param name="aSteepCriteria">The a steep criteria.</param>
            /// <returns>
            /// 	<c>true</c> if the segment is end steep; otherwise, <c>false</c>.
            /// </returns>
            public bool IsEndSteep(double aSteepCriteria)
            {
                double slope = CalculateSlope(m_stationsCollection[0],
                                                m_elevationCollection[0],
                                                m_stationsCollection[m_stationsCollection.Count - 1],
                                                m_elevationCollection[m_elevationCollection.Count - 1]);

                // Comparing against the negative magnitude makes the sign of the criterion
                // irrelevant: only a drop steeper than the criterion counts.
                if (slope < - Math.Abs(aSteepCriteria))
                {
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Determines whether the segment [the specified flat criteria].
            /// </summary>
            /// <param name="aflatCriteria">The aflat criteria.</param>
            /// <param name="aSurfaceElevation">The a surface elevation.</param>
            /// <returns>
            /// 	<c>true</c> if [the specified flat criteria]; otherwise, <c>false</c>.
            /// </returns>
            public bool IsFlat(double aflatCriteria, double aSurfaceElevation)
            {
                // Every point is measured against the first point, not against its neighbour. One
                // slope above the criterion is enough to make the segment not flat.
                bool buildSegment = true;

                //Check start and middle
                int index = 1;
                double x1 = m_stationsCollection[0];
                double y1 = m_elevationCollection[0];		

                while (buildSegment && index < m_stationsCollection.Count)
                {
                    if (Math.Abs(CalculateSlope(x1, y1, m_stationsCollection[index], m_elevationCollection[index])) > aflatCriteria)
                    {
                        buildSegment = false;
                        return false;
                    }
                    index++;
                }

                //Check end
                if (buildSegment && Math.Abs(CalculateSlope(x1, y1, m_stationsCollection[m_stationsCollection.Count - 1], aSurfaceElevation)) < aflatCriteria)
                {
                    return true;
                }
                return false;
            }
        
            /// <summary>
            /// Calculates the segment wetted perimeter.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            public double CalculateSegmentWettedPerimeter(double surfaceElevation)
            {
                // Sums over consecutive pairs of points, so a segment with zero or one point has
                // no perimeter.
                double segmentWettedPerimeter = 0;
                for (int i = 0; i < m_stationsCollection.Count - 1; i++)
                {
                    segmentWettedPerimeter += CalculateWettedPerimeterBetweenPoints(i, surfaceElevation, m_elevationCollection, m_stationsCollection);
                }
                return segmentWettedPerimeter;
            }


            /// <summary>
            /// Calculates the segment flow area.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            public double CalculateSegmentFlowArea(double surfaceElevation)
            {
                double segmentFlowArea = 0;
                for (int i = 0; i < m_stationsCollection.Count - 1; i++)
                {
                    segmentFlowArea += CalculateFlowAreaBetweenPoints(i, surfaceElevation, m_elevationCollection, m_stationsCollection);
                }
                return segmentFlowArea;
            }


            /// <summary>
            /// Calculates the segment top width.
            /// </summary>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <returns></returns>
            public double CalculateSegmentTopWidth(double surfaceElevation)
            {
                double segmentTopWidth = 0.0;

                for (int i = 0; i < m_stationsCollection.Count - 1; i++)
                {
                    segmentTopWidth += CalculateTopWidthBetweenPoints(i, surfaceElevation, m_elevationCollection, m_stationsCollection);
                }
                return segmentTopWidth;
            }

            /// <summary>
            /// Calculates the distance between two points.
            /// </summary>
            /// <param name="i">The first point.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="stations">The stations.</param>
            /// <returns></returns>
            private double CalculateWettedPerimeterBetweenPoints(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
            {
                // Both points are at or above the surface, so this piece is dry and adds nothing.
                if ((surfaceElevation <= elevations[i]) && (surfaceElevation <= elevations[i + 1]))
                {
                    return 0.0;
                }

                if ((surfaceElevation >= elevations[i]) && (surfaceElevation >= elevations[i + 1]))
                {
                    // Both points are submerged, so the whole chord counts. Example: (0,0) to
                    // (3,4) gives 5.
                    return Math.Sqrt(Math.Pow(stations[i] - stations[i + 1], 2) + Math.Pow(elevations[i] - elevations[i + 1], 2));
                }

                if ((surfaceElevation >= elevations[i]) && (surfaceElevation < elevations[i + 1]))
                {
                    // Only point i is wet. The wetted length runs along the slope up to the
                    // waterline and equals depth / sin(angle). Example: elevations 0 and 4,
                    // station gap 3, surface 2: sin(atan(4/3)) = 0.8, and 2 / 0.8 = 2.5.
                    return (surfaceElevation - elevations[i]) / Math.Sin(Math.Atan((elevations[i + 1] - elevations[i]) / Math.Abs(stations[i + 1] - stations[i])));
                }
               
                // Mirror case: only point i+1 is wet. This is reached only when the surface is
                // above elevation i+1 and below elevation i.
                return (surfaceElevation - elevations[i + 1]) / Math.Sin(Math.Atan((elevations[i] - elevations[i + 1]) / Math.Abs(stations[i] - stations[i + 1])));
            }


            /// <summary>
            /// Calculates the flow area between points.
            /// </summary>
            /// <param name="i">The i.</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="stations">The stations.</param>
            /// <returns></returns>
            private double CalculateFlowAreaBetweenPoints(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
            {
                //No Flow
                if ((surfaceElevation <= elevations[i]) && (surfaceElevation <= elevations[i + 1]))
                {
                     return 0.0;
                }

                //Full of Flow, So flow area is area of the rectangle and triangle between the points
                if ((surfaceElevation >= elevations[i]) && (surfaceElevation >= elevations[i + 1]))
                {			
                    // Fully submerged: the triangle under the sloping chord plus the rectangle
                    // between the higher point and the surface. Example: gap 3, elevations 0 and
                    // 4, surface 5: triangle 6 plus rectangle 3 gives 9.
                    double dstations = Math.Abs(stations[i] - stations[i + 1]);
                    double dElevations = Math.Abs(elevations[i] - elevations[i + 1]);
                    double RetArea= 0.5 * dstations * dElevations;
                    double HighestElevation = Math.Max(elevations[i], elevations[i + 1]);
                    double SquareArea = (surfaceElevation - HighestElevation) * dstations;
                    return SquareArea + RetArea;
                }

                //Partial Flow, So a partial triangle of the left side of i
                if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
                {
                    // Only point i is wet. The wet part is a triangle of height dY whose base is
                    // dY times the horizontal run per unit rise. Example: gap 3, elevations 0 and
                    // 4, surface 2: base 1.5, area 1.5.
                    double dY = surfaceElevation - elevations[i];
                    double dX = Math.Abs(stations[i] - stations[i + 1]);
                    double theta = Math.Atan(dX / (elevations[i + 1] - elevations[i]));
                    double bottomBase = dY * Math.Tan(theta);
                    return 0.5 * bottomBase * dY;
                }

                // Mirror case of the partial triangle, with only point i+1 under water.
                double dy = surfaceElevation - elevations[i + 1];
                double dx = Math.Abs(stations[i] - stations[i + 1]);
                double theta1 = Math.Atan(dx / (elevations[i] - elevations[i + 1]));
                double base1 = dy * Math.Tan(theta1);
                return 0.5 * base1 * dy;          
            }

            /// <summary>
            /// Calculates the top width between points.
            /// </summary>
            /// <param name="i">The first element of i</param>
            /// <param name="surfaceElevation">The surface elevation.</param>
            /// <param name="elevations">The elevations.</param>
            /// <param name="stations">The stations.</param>
            /// <returns></returns>
            private double CalculateTopWidthBetweenPoints(int i, double surfaceElevation, DoubleCollection elevations, DoubleCollection stations)
            {
                if ((surfaceElevation <= elevations[i]) && (surfaceElevation <= elevations[i + 1]))
                {
                    return 0.0;
                }

                if ((surfaceElevation >= elevations[i]) && (surfaceElevation >= elevations[i + 1]))
                {
                    // Fully submerged: the whole horizontal gap is water surface.
                    return Math.Abs(stations[i] - stations[i + 1]);
                }

                if (surfaceElevation > elevations[i] && surfaceElevation < elevations[i + 1])
                {
                   // Width scales linearly with depth along the slope. Example: gap 3, elevations
                   // 0 and 4, surface 2: 3 × 2 / 4 = 1.5.
                   return Math.Abs(stations[i] - stations[i + 1]) * (surfaceElevation - elevations[i]) / (elevations[i + 1] - elevations[i]);
                }
                
                return Math.Abs(stations[i] - stations[i + 1]) * (surfaceElevation - elevations[i + 1]) / (elevations[i] - elevations[i + 1]);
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
                // A vertical pair (equal stations) gives infinity or NaN. Double division does not
                // throw.
                return (Y2 - Y1) / (X2 - X1);
            }
        #endregion
    }
}
