/*
 * Wraps a terrain model (DTM) object and exposes elevation, slope, hull, void, contour, triangle,
 * pond, flow-trace and profile queries, converting coordinates between a caller unit and feet.
 * Subclasses override Load to fill the model, then call BuildDTM to triangulate it and set
 * m_loaded. Most public queries check m_loaded first. Browsing and tracing methods allocate a
 * fresh result list in a field, pass a private callback to the DTM, and return that list once the
 * callback has appended every feature. The callbacks only write to whichever list the field holds
 * at that moment, so each one is meaningful only during the call that set up its list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Bentley.Geometry;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Support.User;
using Bentley.Civil.DTM;

namespace Syrofen.TerrainExtractor.Data.Store
{
    public abstract class DemDTM
    {
        #region --- Properties
        protected Unit m_xyUnit;
        protected Unit m_zUnit;
        protected int m_hwnd;
        protected bool m_loaded = false;
        protected string m_dtmModelString = String.Empty;
        /// <summary>
        /// Backing field for DTMInput. The getter creates an empty DTM here on first access, and
        /// ResetDTM disposes it.
        /// </summary>
        private DTM m_DtmInput = null;
		
        /// <summary>
        /// Optional clipper consulted by IsPointValid. When it is null, every point counts as
        /// valid.
        /// </summary>
        private IDataSourceClipper m_DataSourceClipper = null;
        /// <summary>
        /// Shared result buffer: trace callbacks, contour callbacks and DrawSinglePond all append
        /// to it, so each public method reassigns it before browsing.
        /// </summary>
        private IList<GeometryPoint[]> m_downstreamTracePoints;
        /// <summary>
        /// Filled by BrowseVoidAreaBoundaryPoints during GetVoidAreaBoundaries.
        /// </summary>
        private IList<GeometryPoint[]> m_voidAreaBoundaryPoints;
        /// <summary>
        /// Runs parallel to m_downstreamTracePoints during GetContourLines: entry i holds the
        /// elevation of contour line i.
        /// </summary>
        private IList<double> m_contourLineElevations = null;
        /// <summary>
        /// Shared by GetTriangleLines and GetPondLines, which both browse through
        /// BrowseTriangleEdges.
        /// </summary>
        private IList<GeometryPoint[]> m_triangleEdgeLines = null;

        public abstract DemTypes Type { get; }

        public Unit XYUnit
        {
            get { return m_xyUnit; }
        }

        public Unit ZUnit
        {
            get { return m_zUnit; }
        }

        public string DTMModelString
        {
            get
            {
                return m_dtmModelString;
            }
        }

        /// <summary>
        /// Base answer is true. Subclasses may override it.
        /// </summary>
        public virtual bool IsFileBased
        {
            get { return true; }
        }

        public virtual bool IsUnknownSpatialReferenceOK
        {
            get { return true; }
        }

        public int HWnd
        {
            get
            {
                return m_hwnd;
            }
        }

        public bool Loaded
        {
            get
            {
                return m_loaded;
            }
        }

        /// <summary>
        /// Always empty at this level, whatever path was passed to Load.
        /// </summary>
        public string Path
        {
            get { return string.Empty; }
        }

        #endregion
        #region --- Methods

        public DemDTM()
        {
        }

        /// <summary>
        /// Gets the elevation at planar point, outbound will be automatically clipped
        /// </summary>
        /// <param name="x">planar point x in user unit</param>
        /// <param name="y">planar point y in user unit</param>
        /// <param name="isValidPoint">true if result is valid, false if otherwise</param>
        /// <returns> if isValid is true, the surface elevation, if isValid is false, undefined 
        /// since valid point can be zero elevation also</returns>
        public virtual float GetValue(double x, double y, out bool isValidPoint)
        {
            // The out flag starts false so every early path reports an invalid point.
            isValidPoint = false;

            float elev = 0;

            // Before a subclass has loaded and triangulated data, no drape is attempted and the
            // result stays 0 with isValidPoint false.
            if (m_loaded == true)
            {
                //DTMInput.GetElevation(ref dp) will return area can not be triangulated, or no triangles exist (0x8005)
                //DTMInput.DrapePoint(ref dp)[1] will return triangle edge or vertex

                DPoint3d dp = new DPoint3d(x, y, 0);
                DTMDrapedPoint ddp = DTMInput.DrapePoint(dp);
                // Only the two "no surface here" codes are rejected. Other codes, such as a point
                // on a triangle edge or vertex, still yield a usable Z.
                if (ddp.Code != DTMDrapedPointCode.AreaCannotBeTriangulated &&
                    ddp.Code != DTMDrapedPointCode.NoTrianglesExist)
                {
                    // The draped double Z is narrowed to float, so some precision is lost on large
                    // elevations.
                    elev = (float)ddp.Coordinates.Z;
                    isValidPoint = true;
                }
				
            }

            return elev;
        }

        /// <summary>
        /// Gets the triangle information at outfall point, outbound will be automatically clipped
        /// </summary>
        /// <param name="x">customer outfall's x positon, in user unit </param>
        /// <param name="y">customer outfall's y positon, in user unit </param>
        /// <param name="p1">triangle point 1,in dem unit </param>
        /// <param name="p2">triangle point 2,in dem unit </param>
        /// <param name="p3">triangle point 3,in dem unit </param>
        /// <param name="slope"> in user unit</param>
        /// <param name="aspectAngle"> in degree </param>
        /// <returns> true if result is valid, false if otherwise</returns>
        public virtual bool GetPointTriangleInfo(double x, double y, out GeometryPoint3D p1, out GeometryPoint3D p2, out GeometryPoint3D p3, out double slope, out double aspectAngle)
        {
            if (m_loaded == true)
            {
                //DTMInput.GetElevation(ref dp) will return area can not be triangulated, or no triangles exist (0x8005)
                //DTMInput.DrapePoint(ref dp)[1] will return triangle edge or vertex

                DPoint3d dp = new DPoint3d(x, y, 0);
                DTMDrapedPoint ddp = DTMInput.DrapePoint(dp);
                // Triangle must also be present, because its three vertices are read by index
                // below.
                if (ddp.Code != DTMDrapedPointCode.AreaCannotBeTriangulated &&
                    ddp.Code != DTMDrapedPointCode.NoTrianglesExist &&
                    ddp.Triangle != null)
                {
                    DPoint3d tp = ddp.Triangle[0];
                    p1 = new GeometryPoint3D(tp.X, tp.Y, tp.Z);

                    tp = ddp.Triangle[1];
                    p2 = new GeometryPoint3D(tp.X, tp.Y, tp.Z);

                    tp = ddp.Triangle[2];
                    p3 = new GeometryPoint3D(tp.X, tp.Y, tp.Z);

                    slope = ddp.Slope;
                    aspectAngle = ddp.Aspect;

                    return true;
                }
            }

            // The out parameters must be assigned on every path, so failure returns zeroed points,
            // slope and aspect alongside false.
            p1 = new GeometryPoint3D();
            p2 = new GeometryPoint3D();
            p3 = new GeometryPoint3D();
            slope = 0;
            aspectAngle = 0;

            return false;
        }
        /// <summary>
        /// clipper, has precedence of all other data sources
        /// </summary>
        /// <param name="clipper"></param>
        public void SetDataSourceClipper(IDataSourceClipper clipper)
        {
            m_DataSourceClipper = clipper;
        }
        public GeometryPoint[] GetDTMBoundaryPoints(Unit sourceUnit)
        {
            // Returns null rather than an empty array when nothing is loaded, so callers must
            // check for null.
            if (m_loaded == false) return null;

            //sometimes this returns polygon area that is too big enough to not be contained in DTM, no way to fix this
            //for that reason we have trouble of [0x8002] area can not be triangulated
            DPoint3d[] boundaryPoints = DTMInput.GetHullPoints();

            int size = boundaryPoints.Length;
            GeometryPoint[] ret = new GeometryPoint[size];

            for (int i = 0; i < size; i++)
            {
                DPoint3d p = (DPoint3d)boundaryPoints.GetValue(i);
                // Only X and Y are kept. Each hull vertex goes through Unit.Feet.ConvertFrom with
                // sourceUnit, the same conversion the browse callbacks use.
                GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));
                ret[i] = newp;
            }
            
            return ret;
        }

        public IList<GeometryPoint[]> GetVoidAreaBoundaries(Unit sourceUnit)
        {
            // A new list is allocated before browsing, so a list returned by an earlier call is
            // not changed by this one.
            m_voidAreaBoundaryPoints = new List<GeometryPoint[]>();

            try
            {
                // sourceUnit travels as the callback argument, and BrowseVoidAreaBoundaryPoints
                // casts it back to Unit. Unlike the other queries, this one does not check
                // m_loaded.
                DTMInput.BrowseLinearFeatures(new LinearFeaturesBrowsingCriteria(), DTMFeatureType.CartesianOrGeographicVoidAreaBoundary, new LinearFeaturesBrowsingDelegate(BrowseVoidAreaBoundaryPoints), sourceUnit);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }

            // When a specific marker file exists on disk, pond outlines are appended to the void
            // boundaries. This is the only place GetPondLines is called in this class.
            if (System.IO.File.Exists(@"c:\temp\showponds.txt"))
            {

                // GetPondLines reassigns m_triangleEdgeLines, so a list previously returned by
                // GetTriangleLines is replaced in the field but not changed.
                IList<GeometryPoint[]> pondLines = GetPondLines(sourceUnit);
                for (int i = 0; i < pondLines.Count; i++)
                {
                    m_voidAreaBoundaryPoints.Add(pondLines[i]);
                } 
            }
            
            return m_voidAreaBoundaryPoints;
        }

        public IList<GeometryPoint[]> GetContourLines(double interval, Unit sourceUnit, out IList<double> contourLineElevations)
        {
            // Both the return value and the out list are null when nothing is loaded.
            if (m_loaded == false)
            {
                contourLineElevations = null;
                return null;
            }

            // Contour polylines reuse the trace buffer, so a trace started afterwards replaces it
            // with a new list.
            m_downstreamTracePoints = new List<GeometryPoint[]>();
            m_contourLineElevations = new List<double>();

            // The interval goes through sourceUnit.ConvertFrom with Unit.Feet, the opposite
            // direction of the conversion applied to the output points.
            ContoursBrowsingCriteria contourCrit = new ContoursBrowsingCriteria(sourceUnit.ConvertFrom(interval,Unit.Feet));
            
            contourCrit.SmoothingOption = DTMContourSmoothingMethod.None;

            // BrowseContour forwards each contour to TraceContourLine, which appends one polyline
            // and one elevation per call, keeping both lists index-aligned.
            DTMInput.BrowseContours(contourCrit, new ContoursBrowsingDelegate(BrowseContour), sourceUnit);

            // The out list and the returned list are the same objects held in the fields until the
            // next contour or trace call reassigns them.
            contourLineElevations = m_contourLineElevations;

            return m_downstreamTracePoints;
        }

        public IList<GeometryPoint[]> GetTriangleLines(Unit sourceUnit)
        {
            if (m_loaded == false) return null;

            // Each dynamic triangle feature arrives at BrowseTriangleEdges as one point array, and
            // each array becomes one entry of this list.
            m_triangleEdgeLines = new List<GeometryPoint[]>();

            DynamicFeaturesBrowsingCriteria crit = new DynamicFeaturesBrowsingCriteria();

            DTMInput.BrowseDynamicFeatures(crit, DTMDynamicFeatureType.Triangle, new DynamicFeaturesBrowsingDelegate(BrowseTriangleEdges), sourceUnit);

            return m_triangleEdgeLines;
        }

        public IList<GeometryPoint[]> GetPondLines(Unit sourceUnit)
        {
            m_triangleEdgeLines = new List<GeometryPoint[]>();

            // Ponds are browsed through the same callback as triangles, so each pond outline
            // becomes one 2D polyline in the shared edge list.
            DTMInput.BrowsePonds(new DynamicFeaturesBrowsingDelegate(BrowseTriangleEdges), sourceUnit);

            return m_triangleEdgeLines;
        }

        public IList<GeometryPoint[]> GetTraceDownstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit)
        {
            // A fresh buffer means an undrapeable start point returns an empty list, while a
            // thrown trace returns null.
            m_downstreamTracePoints = new List<GeometryPoint[]>();

            DPoint3d dp = new DPoint3d(startPoint.X, startPoint.Y, 0);
            DTMDrapedPoint ddp = DTMInput.DrapePoint(dp); //this will allow us to predict the result for DTMInput.TraceMaximumDescent. if result is not the expecting, throwing away

            //DTMInput.GetElevation(ref dp) will return area can not be triangulated, or no triangles exist (0x8005)
            //DTMInput.DrapePoint(ref dp)[1] will return triangle edge or vertex

            if (ddp.Code != DTMDrapedPointCode.AreaCannotBeTriangulated &&
                ddp.Code != DTMDrapedPointCode.NoTrianglesExist)
            {
                // The start point is passed in its given coordinates without unit conversion. Each
                // descent path segment is appended by TraceDownstream.
                try
                {
                    DTMInput.TraceMaximumDescent(minimumLowPointDepth, dp, new DynamicFeaturesBrowsingDelegate(TraceDownstream), sourceUnit);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return null;
                }
            }

            return m_downstreamTracePoints;
        }

        public IList<GeometryPoint[]> GetTraceUpstreamResults(GeometryPoint startPoint, double minimumLowPointDepth, Unit sourceUnit)
        {
            // Same flow as GetTraceDownstreamResults, except the DTM traces maximum ascent. It
            // reuses the same callback and buffer.
            m_downstreamTracePoints = new List<GeometryPoint[]>();

            DPoint3d dp = new DPoint3d(startPoint.X, startPoint.Y, 0);
            DTMDrapedPoint ddp = DTMInput.DrapePoint(dp); //this will allow us to predict the result for DTMInput.TraceMaximumDescent. if result is not the expecting, throwing away

            //DTMInput.GetElevation(ref dp) will return area can not be triangulated, or no triangles exist (0x8005)
            //DTMInput.DrapePoint(ref dp)[1] will return triangle edge or vertex

            if (ddp.Code != DTMDrapedPointCode.AreaCannotBeTriangulated &&
                ddp.Code != DTMDrapedPointCode.NoTrianglesExist)
            {
                try
                {
                    DTMInput.TraceMaximumAscent(minimumLowPointDepth, dp, new DynamicFeaturesBrowsingDelegate(TraceDownstream), sourceUnit);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return null;
                }
            }

            return m_downstreamTracePoints;
        }

        public IList<Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit)
        {
            // Conversion into DTM coordinates is delegated to MathHelper using sourceUnit.
            DPoint3d[] dpPoints = MathHelper.ConvertGeometryPoint3DArrayToDPoint3DArray(points, sourceUnit);

            DTMDrapedLinearElement dle = DTMInput.DrapeLinearPoints(dpPoints);

            IEnumerator<DTMDrapedLinearElementPoint> enumerator = dle.GetEnumerator();

            IList<Point> ret = new List<Point>();

            // Every draped point is kept whatever its code, so invalid points appear with the
            // DTM's sentinel distance.
            while (enumerator.MoveNext())
            {
                // distance being -1 indicates invalid value 
                DTMDrapedLinearElementPoint dlep = enumerator.Current;
                double distance = Unit.Feet.ConvertFrom(dlep.DistanceAlong, sourceUnit);
                double elev = Unit.Feet.ConvertFrom(dlep.Coordinates.Z, sourceUnit);

                Point pt = new Point(distance, elev);
                ret.Add(pt);  
            }

            return ret;
        }

        /// <summary>
        /// Builds a ground profile along a conduit. Draped points with a code other than Ok or
        /// NotEnoughTriangulationHoles are not taken from the surface. Only the first such point is
        /// kept, at distance 0 with the start node's stored ground elevation, and later ones are
        /// skipped. Points coded Ok or NotEnoughTriangulationHoles use the draped distance and Z,
        /// converted to feet.
        /// </summary>
        public IList<Point> GetDrapeDistanceFromStartAndSurfaceElevationPointList(GeometryPoint3D[] points, Unit sourceUnit, int conduitId, IDomainDataSet dataSet, IField baseNodeGroundElevField, IField baseDirectedNodeGroundElevField, IField startNodeIdField, IField stopNodeIdField)
        {
            // Same drape as the simpler overload. The difference lies in how points with a failure
            // code are handled below.
            DPoint3d[] dpPoints = MathHelper.ConvertGeometryPoint3DArrayToDPoint3DArray(points, sourceUnit);

            DTMDrapedLinearElement dle = DTMInput.DrapeLinearPoints(dpPoints);

            IEnumerator<DTMDrapedLinearElementPoint> enumerator = dle.GetEnumerator();

            IList<Point> ret = new List<Point>();

            // check stays true until the first point is added to ret. While it is true, an invalid
            // point may stand in for the start of the conduit.
            bool check = true;
            DTMDrapedLinearElementPoint dlep = null;
            bool continueFlag = true;
            double distance = 0;
            double elev = 0;

            while (enumerator.MoveNext())
            {
                dlep = enumerator.Current;

                // continueFlag is true for any code other than Ok or NotEnoughTriangulationHoles.
                // After the loop it still describes the last point seen.
                continueFlag = !(dlep.Code == DTMDrapedLinearElementPointCode.Ok || dlep.Code == DTMDrapedLinearElementPointCode.NotEnoughTriangulationHoles);

                if (continueFlag)
                {
                    // Example: codes [bad, Ok, Ok, bad] give (0, start node elevation), then two
                    // draped points. The last bad point is skipped here and is handled after the
                    // loop.
                    if (check == true)
                    {
                        distance = 0;
                        object startNodeId = startNodeIdField.GetValue(conduitId);
                        // With no start node, or id 0, nothing is added and check stays true, so
                        // the next invalid point gets the same attempt.
                        if (startNodeId == null) continue;
                        if ((int)startNodeId == 0) continue;

                        int nid = (int)startNodeId;
                        elev = GetNodeGroundElevation(dataSet, nid, baseNodeGroundElevField, baseDirectedNodeGroundElevField);
                    }
                    else
                    {
                        // A later invalid point is dropped. check is already false, so this
                        // assignment changes nothing.
                        check = false;
                        continue;
                    }
                }
                else
                {
                    // Distance along and Z both go through Unit.Feet.ConvertFrom with sourceUnit.
                    distance = Unit.Feet.ConvertFrom(dlep.DistanceAlong, sourceUnit);
                    // distance being -1 indicates invalid value 
                    elev = Unit.Feet.ConvertFrom(dlep.Coordinates.Z, sourceUnit);
                }

                Point pt = new Point(distance, elev);
                ret.Add(pt);
                // Once any point is added, invalid points can no longer stand in for the start
                // node.
                check = false;
            }

            // if last point is invalid, using the end node elevation as the last point
            if (continueFlag && dlep != null)
            {
                // An empty drape leaves dlep null, so ret stays empty. Otherwise the last invalid
                // point keeps its draped distance but takes the stop node's stored elevation, if
                // that node id is non-null and non-zero.
                distance = Unit.Feet.ConvertFrom(dlep.DistanceAlong, sourceUnit);
                object stopNodeId = stopNodeIdField.GetValue(conduitId);
                if (stopNodeId != null && (int)stopNodeId != 0)
                {
                    int nid = (int)stopNodeId;
                    elev = GetNodeGroundElevation(dataSet, nid, baseNodeGroundElevField, baseDirectedNodeGroundElevField);
                    Point pt = new Point(distance, elev);
                    ret.Add(pt);  
                }
            }

            return ret;
        }

        public IList<GeometryPoint[]> GetTriangleEdgeLines(Unit sourceUnit)
        {
            // Reads every edge of the model directly instead of browsing through a callback.
            Edges es = DTMInput.GetEdges();

            IList<GeometryPoint[]> ret = new List<GeometryPoint[]>(es.Count);
            GeometryPoint[] edge;
            int esCount = es.Count;

            for (int i = 0; i < esCount; i++)
            {
                // Edges are fetched with a one-based index, so i+1 runs from 1 to Count. The
                // coordinates are copied without any unit conversion.
                DPoint3d[] e = es.GetEdge(i+1);
                edge = new GeometryPoint[e.Length];
                for (int j = 0; j < edge.Length; j++)
                {
                    edge[j] = new GeometryPoint(e[j].X, e[j].Y);
                }
                ret.Add(edge);
            }

            return ret;
        }
        /// <summary>
        /// Base implementation loads nothing and returns false. Subclasses override it to fill
        /// DTMInput and call BuildDTM.
        /// </summary>
        public virtual bool Load(Object dataset, String path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd, string demModelStr)
        {
            return false;
        }

        public bool CheckIfDownstreamTracePassInlet(GeometryPoint inletPoint, GeometryPoint upstreamPoint, double minimumLowPointDepth, Unit sourceUnit)
        {
            // Resetting the shared buffer lets the checks below read only this trace's results.
            m_downstreamTracePoints = new List<GeometryPoint[]>();

            // Unlike the other trace methods, the upstream point and the minimum depth are
            // converted here with sourceUnit.ConvertFrom from feet before tracing.
            DPoint3d dp = new DPoint3d(sourceUnit.ConvertFrom(upstreamPoint.X, Unit.Feet), sourceUnit.ConvertFrom(upstreamPoint.Y, Unit.Feet), 0);
            double mindepth = sourceUnit.ConvertFrom(minimumLowPointDepth, Unit.Feet);

            DTMDrapedPoint ddp = DTMInput.DrapePoint(dp); //this will allow us to predict the result for DTMInput.TraceMaximumDescent. if result is not the expecting, throwing away

            //DTMInput.GetElevation(ref dp) will return area can not be triangulated, or no triangles exist (0x8005)
            //DTMInput.DrapePoint(ref dp)[1] will return triangle edge or vertex

            if (ddp.Code != DTMDrapedPointCode.AreaCannotBeTriangulated &&
                ddp.Code != DTMDrapedPointCode.NoTrianglesExist)
            {
                // TraceDownstreamPassingPoint stores only the final point of each traced feature,
                // as a one-element array.
                try
                {
                    DTMInput.TraceMaximumDescent(mindepth, dp, new DynamicFeaturesBrowsingDelegate(TraceDownstreamPassingPoint), sourceUnit);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    return false;
                }
            }

            // An undrapeable start point skips the trace and leaves the buffer empty, so the
            // result is false.
            if (m_downstreamTracePoints.Count == 0) return false;

            // The inlet is matched against the end point of the last feature, then the
            // second-to-last, then the first. Features between these are never checked.
            GeometryPoint[] points = m_downstreamTracePoints[m_downstreamTracePoints.Count - 1];

            GeometryPoint checkPoint = points[points.Length - 1];

            if (CheckIfTwoPointsAreClose(checkPoint, inletPoint)) return true;

            if (m_downstreamTracePoints.Count > 1)
            {
                GeometryPoint[] points2 = m_downstreamTracePoints[m_downstreamTracePoints.Count - 2];

                checkPoint = points2[points2.Length - 1];

                if (CheckIfTwoPointsAreClose(checkPoint, inletPoint)) return true;

                if (m_downstreamTracePoints.Count > 2)
                {
                    // This branch runs only with three or more features, so index 0 is different
                    // from the two features already tested.
                    GeometryPoint[] points3 = m_downstreamTracePoints[0];

                    checkPoint = points3[points3.Length - 1];

                    if (CheckIfTwoPointsAreClose(checkPoint, inletPoint)) return true;
                }
            }

            return false;
        }
 
        /// <summary>
        /// Registers a progress task, then triangulates only if needed. EndTask runs before any
        /// exception, so the progress task is closed even on failure.
        /// </summary>
        protected void BuildDTM(IProgressIndicator progress)
        {
            progress.AddTask(TextManager.Current["ht.BuildingDTM"]);
            progress.IncrementTask();
            progress.BeginTask(1);
            
            TriangulationReport report = new TriangulationReport();

            // A model already in the Tin state is treated as triangulated, and Triangulate is not
            // called again.
            if (DTMInput.GetDtmState() == DtmState.Tin)
            {
                report.Success = true;
            }
            else
            {
                report = DTMInput.Triangulate();
            }
            progress.EndTask();
            
            // A failed triangulation throws a localized ApplicationException instead of returning,
            // so the caller's load stops here.
            if (report.Success == false)
            {
                throw new ApplicationException(TextManager.Current["ht.UnableToTriangulateData",TextManager.Current["ht.ClipDataBasedOnModel"]]);
            }
        }
		
        /// <summary>
        /// Reset all the datasource input;
        /// </summary>
        protected void ResetDTM()
        {
            // The current model is disposed before the reference is dropped. Afterwards Loaded
            // reports false until a subclass sets m_loaded again.
            if (m_DtmInput != null)
            {
                m_DtmInput.Dispose();
            }
            
            m_DtmInput = null;
            m_loaded = false;
        }
        protected bool IsPointValid(double x, double y)
        {
            // When no clipper is set, every point is valid. Otherwise the clipper decides from X
            // and Y alone.
            return (m_DataSourceClipper == null) || m_DataSourceClipper.IsPointValid(x, y);
        }
        protected bool IsPointValid(DPoint3d point)
        {
            return (m_DataSourceClipper == null) || m_DataSourceClipper.IsPointValid(point.X, point.Y);
        }
        protected bool IsLineValid(DPoint3d[] line)
        {
            // Always returns true, whatever line is passed.
            return true;
        }
        protected bool HasDataSourceClipper() 
        {
            return m_DataSourceClipper != null; 
        }
        #endregion

        #region Specific Properties
        /// <summary>
        /// Lazily creates an empty DTM, so reading this property never returns null, even before
        /// Load.
        /// </summary>
        protected DTM DTMInput
        {
            get
            {
                if (m_DtmInput == null)
                {
                    m_DtmInput = new DTM();
                }
                return m_DtmInput;
            }
            set
            {
                // Assigning a model first disposes the old one and clears m_loaded, so subclasses
                // must set m_loaded after assigning.
                ResetDTM();
                m_DtmInput = value;
            }
        }

        /// <summary>
        /// this is public to the interface. Therefore this information is limited. 
        /// If you believe there is additional functionality that customers need 
        /// through this interface we can add it.
        /// </summary>
        public object CivilDTMObject
        {
            get
            {
                // Goes through DTMInput, so reading it before loading creates and returns an empty
                // model.
                return DTMInput;
            }
        }

        public int NumberOfTriangles
        {
            get
            {
                // Like CivilDTMObject, this may create an empty model when none exists yet.
                return DTMInput.TrianglesCount;
            }
        }


        /// <summary>
        /// Unlike DTMInput, this returns the raw field and can be null.
        /// </summary>
        protected DTM DTMResults
        {
            get
            {
                return m_DtmInput;
            }
        }
        #endregion

        #region private functions


        /// <summary>
        /// Used as the callback for both downstream and upstream traces. It converts each feature
        /// to a 2D polyline and returns true to continue browsing.
        /// </summary>
        private bool TraceDownstream(DTMDynamicFeatureType featureType, DPoint3d[] tPoint, object oArg)
        {
            Unit sourceUnit = (Unit)oArg;

            int num = tPoint.Length;

            GeometryPoint[] points = new GeometryPoint[num];

            for (int i = 0; i < num; i++)
            {
                DPoint3d p = tPoint[i];

                GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));

                points[i] = newp;
            }

            // The target is whatever list m_downstreamTracePoints holds, which the calling trace
            // method has just allocated.
            m_downstreamTracePoints.Add(points);

            return true;
        }

        /// <summary>
        /// Keeps only the final vertex of each traced feature, which is all
        /// CheckIfDownstreamTracePassInlet compares.
        /// </summary>
        private bool TraceDownstreamPassingPoint(DTMDynamicFeatureType featureType, DPoint3d[] tPoint, object oArg)
        {
            Unit sourceUnit = (Unit)oArg;

            int num = tPoint.Length;

            GeometryPoint[] points = new GeometryPoint[1]; //this trace down-stream pass points, we only have the last point

            // A feature with fewer than two vertices still adds its one-element array, but nothing
            // is written into it.
            if (num > 1)
            {
                DPoint3d p = tPoint[num - 1]; //only store the last point

                GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));
                points[0] = newp;
            }

            // One entry is added per feature, so the buffer's indices follow feature order.
            m_downstreamTracePoints.Add(points);

            return true;
        }

        /// <summary>
        /// Compares planar Euclidean distance with a fixed threshold of 0.3 in the points' own
        /// units.
        /// </summary>
        private bool CheckIfTwoPointsAreClose(GeometryPoint point1, GeometryPoint point2)
        {
            double dif = Math.Sqrt((point1.X - point2.X) * (point1.X - point2.X) + (point1.Y - point2.Y) * (point1.Y - point2.Y));

            // Example: (0,0) and (0.1,0.2) are about 0.224 apart, which is under 0.3, so they
            // count as close.
            if (dif < 0.3) return true;

            return false;
        }
        
        /// <summary>
        /// Adapts the contour callback signature to TraceContourLine. The contour direction
        /// argument is ignored.
        /// </summary>
        private bool BrowseContour(DPoint3d[] tPoint, DPoint3d contourDirection, object oArg)
        {
            return TraceContourLine(DTMDynamicFeatureType.CartesianOrGeographicContourLine, tPoint, oArg);
        }

        /// <summary>
        /// The X and Y of each contour vertex go through Unit.Feet.ConvertFrom with sourceUnit. Z
        /// is read from one vertex only.
        /// </summary>
        private bool TraceContourLine(DTMDynamicFeatureType featureType, DPoint3d[] tPoint, object oArg)
        {
            Unit sourceUnit = (Unit)oArg;
            int num = tPoint.Length;
            GeometryPoint[] points = new GeometryPoint[num];

            for (int i = 0; i < num; i++)
            {
                DPoint3d p = tPoint[i];

                GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));

                points[i] = newp;
            }

            // Assumes every contour has at least one vertex. The first vertex's Z stands for the
            // whole line's elevation.
            m_contourLineElevations.Add(Unit.Feet.ConvertFrom(tPoint[0].Z, sourceUnit));

            m_downstreamTracePoints.Add(points);

            return true;
        }

        /// <summary>
        /// For each pond feature, builds a 2D outline plus the raw 3D polygon and prints prismoidal
        /// volumes at eleven elevations from pond bottom to pond elevation.
        /// </summary>
        private void DrawSinglePond(PondCalculation pondCal, DTMDynamicFeatureInfo[] fInfos, Unit sourceUnit)
        {
            int pcount = fInfos.Length;

            for (int i = 0; i < pcount; i++)
            {
                DTMDynamicFeatureInfo f = (DTMDynamicFeatureInfo)fInfos[i];

                int num = f.FeaturePoints.Length;

                GeometryPoint[] points = new GeometryPoint[num];

                DPoint3d[] pondFaces = new DPoint3d[num];

                for (int j = 0; j < num; j++)
                {
                    DPoint3d p = f.FeaturePoints[j];

                    GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));

                    points[j] = newp;

                    pondFaces[j] = p;
                }

                // Example: Elevation 100 and Depth 5 give a gap of 0.5, so the target elevations
                // are 95, 95.5, up to 100.
                double gap = pondCal.Depth / 10;// 10 is arbitray

                // vi runs from 0 to 10 inclusive, so both the bottom and the full pond elevation
                // are evaluated.
                for (int vi = 0; vi < 11; vi++)
                {
                    VolumeCriteria vc = new VolumeCriteria();
                    vc.VolumePolygon = pondFaces;
                    // Each range starts at the pond bottom (Elevation - Depth) and extends upward
                    // by gap*vi.
                    VolumeRange vr = new VolumeRange(pondCal.Elevation - pondCal.Depth, (pondCal.Elevation - pondCal.Depth) + (gap * vi));
                    vc.RangeTable = new VolumeRange[] { vr };

                    VolumeResult FillCutVolumeResult = DTMInput.CalculatePrismoidalVolumeToElevation((pondCal.Elevation - pondCal.Depth) + (gap * vi), vc);

                    Console.WriteLine(" Depth: " + (pondCal.Depth / 10 * vi).ToString() + "    VolumeResult:  Pond Fill Volume: " + FillCutVolumeResult.FillVolume.ToString() +
                        "    Cut Volume: " + FillCutVolumeResult.CutVolume.ToString() + "    Cell Area: " + FillCutVolumeResult.CellArea.ToString());
                }

                // The outline goes into the shared trace buffer, once per feature.
                m_downstreamTracePoints.Add(points);
            }
        }

        /// <summary>
        /// Callback for GetVoidAreaBoundaries. It converts each void boundary to a 2D polyline in
        /// m_voidAreaBoundaryPoints and returns true to continue.
        /// </summary>
        private bool BrowseVoidAreaBoundaryPoints(DTMFeatureInfo featureInfo, DPoint3d[] tPoint, object oArg)
        {
            Unit sourceUnit = (Unit)oArg;

            int num = tPoint.Length;

            GeometryPoint[] points = new GeometryPoint[num];

            for (int i = 0; i < num; i++)
            {
                DPoint3d p = tPoint[i];

                GeometryPoint newp = new GeometryPoint(Unit.Feet.ConvertFrom(p.X, sourceUnit), Unit.Feet.ConvertFrom(p.Y, sourceUnit));

                points[i] = newp;
            }

            m_voidAreaBoundaryPoints.Add(points);

            return true;
        }

        /// <summary>
        /// Shared callback for triangle and pond browsing. Each feature becomes one polyline with
        /// the same vertex count, dropping Z.
        /// </summary>
        private bool BrowseTriangleEdges(DTMDynamicFeatureType featureType, DPoint3d[] tPoint, object oArg)
        {
            Unit sourceUnit = (Unit)oArg;
            GeometryPoint[] newPoint = new GeometryPoint[tPoint.Length];

            for (int i = 0; i < tPoint.Length; i++)
            {
                newPoint[i] = new GeometryPoint(Unit.Feet.ConvertFrom(tPoint[i].X, sourceUnit), Unit.Feet.ConvertFrom(tPoint[i].Y, sourceUnit));
            }

            m_triangleEdgeLines.Add(newPoint);

            return true;
        }

        /// <summary>
        /// Chooses the directed-node field for the inlet-like types that CheckIfNodeIsDirectedNode
        /// accepts, and the base node field for all others.
        /// </summary>
        private double GetNodeGroundElevation(IDomainDataSet dataSet, int nodeId, IField baseNodeGroundElevField, IField baseDirectedNodeGroundElevField)
        {
            IField groundElevField;

            if (CheckIfNodeIsDirectedNode(dataSet, nodeId))
            {
                groundElevField = baseDirectedNodeGroundElevField;
            }
            else
            {
                groundElevField = baseNodeGroundElevField;
            }

            ((IUnitizedField)groundElevField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Before this read, the chosen field's working unit is set to feet, and it stays that
            // way after the call returns.
            return (double)groundElevField.GetValue(nodeId);
        }

        /// <summary>
        /// Looks up the element type of the node and compares it with a fixed set of node types.
        /// </summary>
        private bool CheckIfNodeIsDirectedNode(IDomainDataSet dataSet, int nodeId)
        {
            int nodeType = dataSet.DomainElementTypeID(nodeId);

            // Catch basin, drop inlet, grate inlet and sloped opening are the only types reported
            // as directed.
            switch (nodeType)
            {
                case (int)NodeTypeValues.Catchbasin:
                case (int)NodeTypeValues.DropInlet:
                case (int)NodeTypeValues.GrateInlet:
                case (int)NodeTypeValues.SlopedOpening:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Reduces closed triangle polylines to strokes that avoid redrawing shared edges. Each
        /// edge is identified by the key of its midpoint.
        /// </summary>
        private IList<GeometryPoint[]> RemoveDuplicatedTriangleEdges(IList<GeometryPoint[]> triangles, Unit sourceUnit)
        {
            Hashset edgeCenterSet = new Hashset();

            // The model's low corner is the origin for the keys, so the offsets passed to
            // GetEdgeCenterKey start from zero.
            double minX = Unit.Feet.ConvertFrom(DTMInput.Range3d.Low.X, sourceUnit);
            double minY = Unit.Feet.ConvertFrom(DTMInput.Range3d.Low.Y, sourceUnit);

            // Sized ahead at one and a half entries per triangle.
            IList<GeometryPoint[]> edges = new List<GeometryPoint[]>((int)(triangles.Count * 1.5));

            // Each triangle must hold at least four points (indices 0 to 3), with point 3 closing
            // the outline as edge 3-4.
            for (int i = 0; i < triangles.Count; i++)
            {
                GeometryPoint[] triangle = (GeometryPoint[])triangles[i];
                long edgeCenterKey12 = GetEdgeCenterKey(triangle[0], triangle[1], minX, minY);  // combine two 32 bits to one 64 bits
                long edgeCenterKey23 = GetEdgeCenterKey(triangle[1], triangle[2], minX, minY);
                long edgeCenterKey34 = GetEdgeCenterKey(triangle[2], triangle[3], minX, minY);

                bool contain12 = edgeCenterSet.Contains(edgeCenterKey12);
                bool contain23 = edgeCenterSet.Contains(edgeCenterKey23);
                bool contain34 = edgeCenterSet.Contains(edgeCenterKey34);

                // A triangle with no edge seen before is kept whole, and all three of its edge
                // keys are recorded.
                if (contain12 == false && contain23 == false && contain34 == false)
                {
                    edges.Add(triangle);
                    edgeCenterSet.Add(edgeCenterKey12);
                    edgeCenterSet.Add(edgeCenterKey23);
                    edgeCenterSet.Add(edgeCenterKey34);
                }
                else if (contain23 == false)
                {
                    edgeCenterSet.Add(edgeCenterKey23);
                    // Here edge 2-3 is new and at least one of the other two is already known.
                    // Which one decides the partial polyline drawn.
                    if (contain12 == false)
                    {
                        edgeCenterSet.Add(edgeCenterKey12);  // add a new edge
                        GeometryPoint[] newEdgeForMissedTriangle = new GeometryPoint[3];
                        newEdgeForMissedTriangle[0] = triangle[0];
                        newEdgeForMissedTriangle[1] = triangle[1];
                        newEdgeForMissedTriangle[2] = triangle[2];
                        edges.Add(newEdgeForMissedTriangle);
                    }
                    else
                    {
                        // Edge 1-2 is known. A new edge 3-4 gives polyline 1-2-3, and if both are
                        // known only the segment for edge 2-3 is drawn.
                        if (contain34 == false)
                        {
                            edgeCenterSet.Add(edgeCenterKey34);  // add a new edge
                            GeometryPoint[] newEdgeForMissedTriangle = new GeometryPoint[3];
                            newEdgeForMissedTriangle[0] = triangle[1];
                            newEdgeForMissedTriangle[1] = triangle[2];
                            newEdgeForMissedTriangle[2] = triangle[3];
                            edges.Add(newEdgeForMissedTriangle);
                        }
                        else if (contain34 == true)
                        {
                            // this triangle has been removed 
                            GeometryPoint[] newEdgeForMissedTriangle = new GeometryPoint[2];
                            newEdgeForMissedTriangle[0] = triangle[1];
                            newEdgeForMissedTriangle[1] = triangle[2];
                            edges.Add(newEdgeForMissedTriangle);
                        }
                    }
                }
                else if (contain23 == true)
                {
                    // Edge 2-3 was already drawn, so each remaining new edge is added as its own
                    // two-point segment.
                    if (contain12 == false)
                    {
                        GeometryPoint[] newEdgeForMissedTriangle = new GeometryPoint[2];
                        edgeCenterSet.Add(edgeCenterKey12);  // add a new edge
                        newEdgeForMissedTriangle[0] = triangle[0];
                        newEdgeForMissedTriangle[1] = triangle[1];
                        edges.Add(newEdgeForMissedTriangle);
                    }

                    if (contain34 == false)
                    {
                        GeometryPoint[] newEdgeForMissedTriangle = new GeometryPoint[2];
                        edgeCenterSet.Add(edgeCenterKey34);  // add a new edge
                        newEdgeForMissedTriangle[0] = triangle[2];
                        newEdgeForMissedTriangle[1] = triangle[3];
                        edges.Add(newEdgeForMissedTriangle);

                    }
                }
            }

            return edges;
        }

        /// <summary>
        /// Turns an edge midpoint into one long key by truncating its offsets from the minimum
        /// corner to hundredths.
        /// </summary>
        private long GetEdgeCenterKey(GeometryPoint p1, GeometryPoint p2, double minX, double minY)
        {
            double centerX = (p1.X + p2.X) / 2;
            double centerY = (p1.Y + p2.Y) / 2;
            int cX = (int)((centerX - minX) * 100); //having to remove a little bit of unprecision for double, down to 0.01 feet precision, we assume civil product does not have unit greater than feet
            int cY = (int)((centerY - minY) * 100);

            // Example: offsets 12.345 and 6.789 give cX=1234 and cY=678, so the key is
            // 1234*10000000+678 = 12340000678.
            long key = (long)cX * 10000000 + cY;

            return key;
        }
        #endregion
    }
}
