using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Bentley.Geometry;
using Bentley.Civil.DTM;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Terrain Model utility
    /// </summary>
    public class TerrainModelUtility
    {
        /// <summary>
        /// Filled by BrowsePondPoints during GetPondLines and replaced on each call, so one
        /// instance must not run pond browsing concurrently.
        /// </summary>
        private List<DPoint3d[]> m_pondLines;
        /// <summary>
        /// Tolerance in model units, used for both point matching and distance to an edge.
        /// </summary>
        private const double SmallValue = 0.001;
        /// <summary>
        /// Inits new instance of a Terrain Model Utility class
        /// </summary>
        public TerrainModelUtility()
        {
        }

        /// <summary>
        /// Copy terrain model which is set ground elevations for inlets
        /// </summary>
        /// <param name="inletList">Geometry points of inlet lists</param>
        /// <param name="inletElevations">Elevations of inlet lists</param>
        /// <param name="dtm">TerrainMoel</param>
        /// <param name="sourceUnit">Unit of points</param>
        /// <param name="copyTerrainModel">True if a new terrain model need to be created; false to update the existing terrain model</param>
        /// <param name="retriangulate">Whether retriangulation is needed after copy the existing terrain model</param>
        public object CopyDTMAndSetGroundElevationForInlets(IList<IList<GeometryPoint>> inletList,IList<IList<double>> inletElevations, object dtm, Unit sourceUnit,
            bool copyTerrainModel,bool retriangulate)
        {
            // The dtm argument must be a Bentley DTM; anything else throws InvalidCastException
            // here.
            DTM oriDTM = (DTM)dtm;
            DTM newTerrainModel = null;

            // The hull is taken from the original before any edits, so it can be re-added as a
            // drape hull after merging.
            DPoint3d[] boundaryPoints = oriDTM.GetHullPoints();
            if (copyTerrainModel)
            {
                newTerrainModel = oriDTM.Clone();
            }
            else
            {
                // Without copying, all later edits change the caller's model in place.
                newTerrainModel = oriDTM;
            }

            if (retriangulate)
            {
                newTerrainModel.Triangulate();
            }

            if (File.Exists(@"c:\temp\fillPonds.txt"))
            {
                FillPonds(oriDTM, newTerrainModel);
            }
            double scale = 1;

            try
            {
                // Each inlet needs at least four points and four elevations; fewer throws
                // ArgumentOutOfRangeException.
                for (int i = 0; i < inletList.Count; ++i)
                {
                    IList<GeometryPoint> gList = inletList[i];
                    IList<double> hList = inletElevations[i];

                    DTM dtmInlet = new DTM();

                    //Get the drape surface points
                    DPoint3d[] points = new DPoint3d[5];
                    // x0 and x1 skip the division by scale that the other coordinates get. The
                    // results only agree while scale stays 1.
                    double x0 = sourceUnit.ConvertFrom(gList[0].X, Unit.Feet);
                    double x1 = sourceUnit.ConvertFrom(gList[1].X, Unit.Feet);
                    double x2 = sourceUnit.ConvertFrom(gList[2].X, Unit.Feet) / scale;
                    double x3 = sourceUnit.ConvertFrom(gList[3].X, Unit.Feet) / scale;
                    double y0 = sourceUnit.ConvertFrom(gList[0].Y, Unit.Feet) / scale;
                    double y1 = sourceUnit.ConvertFrom(gList[1].Y, Unit.Feet) / scale;
                    double y2 = sourceUnit.ConvertFrom(gList[2].Y, Unit.Feet) / scale;
                    double y3 = sourceUnit.ConvertFrom(gList[3].Y, Unit.Feet) / scale;

                    points[0] = new DPoint3d(x0,
                        y0, sourceUnit.ConvertFrom(hList[0] / scale, Unit.Feet));
                    points[1] = new DPoint3d(x1,
                        y1, sourceUnit.ConvertFrom(hList[1] / scale, Unit.Feet));
                    points[2] = new DPoint3d(x2,
                       y2,
                       sourceUnit.ConvertFrom(hList[2] / scale, Unit.Feet));
                    points[3] = new DPoint3d(x3,
                        y3,
                        sourceUnit.ConvertFrom(hList[3] / scale, Unit.Feet));
                    // Repeats the first corner to close the quadrilateral before it is draped.
                    points[4] = new DPoint3d(x0,
                        y0, sourceUnit.ConvertFrom(hList[0] / scale, Unit.Feet));

                    DPoint3d[] drapePoints = GetDrapeSurfacePoints(oriDTM, points);
                    // Inlets with fewer than three draped points are skipped.
                    if (drapePoints == null || drapePoints.Length < 3)
                    {
                        continue;
                    }

                    dtmInlet.AddLinearFeature(drapePoints, DTMFeatureType.DrapeRegion);
                    // The funnel bottom sits at the average of the four corners, in plan.
                    double px = (x0 + x1 + x2 + x3) / 4 / scale;
                    double py = (y0 + y1 + y2 + y3) / 4 / scale;

                    // The funnel bottom is 5 units below the first corner's elevation. For
                    // hList[0] = 100 the centre is at 95, before unit conversion.
                    DPoint3d center = new DPoint3d(px, py, sourceUnit.ConvertFrom((hList[0] - 5)/scale, Unit.Feet));

                    dtmInlet.AddPointFeature(center);
                    // Breaklines from each corner to the centre force the triangulation to form a
                    // four-sided funnel.
                    dtmInlet.AddLinearFeature(new DPoint3d[] { points[0], center }, DTMFeatureType.BreakLine);
                    dtmInlet.AddLinearFeature(new DPoint3d[] { points[1], center }, DTMFeatureType.BreakLine);
                    dtmInlet.AddLinearFeature(new DPoint3d[] { points[2], center }, DTMFeatureType.BreakLine);
                    dtmInlet.AddLinearFeature(new DPoint3d[] { points[3], center }, DTMFeatureType.BreakLine);
                    dtmInlet.Triangulate();

                    if (i == (inletList.Count - 1) && Directory.Exists(@"c:\temp\"))
                    {
                        dtmInlet.ExportToTelremexTinFile(@"c:\temp\inlet.tin");
                    }


                    // Merging the inlet surface into the result is what cuts the funnel into the
                    // terrain.
                    newTerrainModel.Merge(dtmInlet);

                    dtmInlet.Dispose();                    

                }
            }
            catch (Exception excep)
            {
                // Only a cloned model is disposed here; the caller's model stays with the caller.
                if (newTerrainModel != null && copyTerrainModel)
                {
                    newTerrainModel.Dispose();
                }
                throw excep;
            }
            // The original hull is re-applied so that merged inlet surfaces do not change the
            // outer extent.
            newTerrainModel.AddLinearFeature(boundaryPoints, DTMFeatureType.DrapeHull);
            if (File.Exists(@"c:\temp\Triangulate.txt"))
            {
                TriangulationReport report = newTerrainModel.Triangulate();
            }            

            if (File.Exists(@"c:\temp\GenerateNewDTM.txt"))
            {
                newTerrainModel.ExportToTelremexTinFile(@"c:\temp\newDTM.tin");
            }

            return newTerrainModel;
        }

        /// <summary>
        /// Get the drape surface points
        /// </summary>
        /// <param name="dtm">A terrain model</param>
        /// <param name="points">Points on this terrain model that are waited to find the draped surface points</param>
        /// <returns>Drape surface points</returns>
        private DPoint3d[] GetDrapeSurfacePoints(DTM dtm, DPoint3d[] points)
        {
            DTMDrapedLinearElement dle = dtm.DrapeLinearPoints(points);
            IEnumerator<DTMDrapedLinearElementPoint> enumerator = dle.GetEnumerator();
            DTMDrapedLinearElementPoint dp = null;
            bool done = true;
            List<DPoint3d> resultPoints = new List<DPoint3d>();
            while (enumerator.MoveNext())
            {
                dp = enumerator.Current;
                // End and OutOfBoundary points are dropped, so only draped points inside the
                // terrain are kept.
                done = dp.Code == DTMDrapedLinearElementPointCode.End || dp.Code == DTMDrapedLinearElementPointCode.OutOfBoundary;
                if (!done)
                {
                    DPoint3d temp = new DPoint3d(dp.Coordinates.X, dp.Coordinates.Y, dp.Coordinates.Z);
                    resultPoints.Add(temp);
                }
            }            

            return resultPoints.ToArray();
        }

        /// <summary>
        /// Fill the ponds of a terrain model
        /// </summary>
        /// <param name="oriDTM">The original terrain model</param>
        /// <param name="newDTM">A new terrain model that is needed to be filled ponds</param>
        private void FillPonds(DTM oriDTM, DTM newDTM)
        {
            // Ponds are found on the original model but filled into the new one, so earlier fills
            // do not change pond detection.
            IList<DPoint3d[]> pondLines = GetPondLines(oriDTM);
            for (int i = 0; i < pondLines.Count; ++i)
            {
                DPoint3d[] drapSurfacePoints = pondLines[i];
                if (File.Exists(@"c:\temp\processFlatSurface.txt"))
                {
                    //Find the hightest points among triangles' edges belong to these points to be connected to create drap surface
                    drapSurfacePoints = GetHighPointsInTriangleEdges(oriDTM, drapSurfacePoints);                     
                }

                DTM pondDTM = new DTM();
                pondDTM.AddLinearFeature(drapSurfacePoints, DTMFeatureType.DrapeRegion);
                pondDTM.Triangulate();

                newDTM.Merge(pondDTM);

                pondDTM.Dispose();
            }
        }

        /// <summary>
        /// Find the hightest points among triangles' edges belong to point array
        /// </summary>
        /// <param name="dtm">Terrain model</param>
        /// <param name="pondPoints">Points are waiting to find the hightest points among thire triangles' edges</param>
        /// <returns>Hightest points among thire triangles' edges</returns>
        private DPoint3d[] GetHighPointsInTriangleEdges(DTM dtm, DPoint3d[] pondPoints)
        {
            // Changes the passed array in place and returns that same array.
            for (int i = 0; i < pondPoints.Length; ++i)
            {
                DPoint3d temp = pondPoints[i];
                double distance = 0.01;//constant 0.01
                bool findTriangle = false;
                int canTryTimes = 3;
                int numTry = 0;

                // Up to three probes 0.01 away from the point, starting at 30 degrees and stepping
                // 40 degrees (30, 70 and 110), to land inside an adjacent triangle.
                double deltaAngle = Math.PI * 2 / 9;
                double angle = Math.PI / 6;

                DPoint3d[] triPoints = null;
                while (!findTriangle && numTry < canTryTimes)
                {
                    DPoint3d newPoint = new DPoint3d(temp.X + distance * Math.Cos(angle), temp.Y + distance * Math.Sin(angle),
                        temp.Z);

                    DTMDrapedPoint drapePoint = dtm.DrapePoint(newPoint);                    

                    if (drapePoint.Code != DTMDrapedPointCode.NotCoveredByDTM && drapePoint.Code != DTMDrapedPointCode.NotAvailable
                        && drapePoint.Triangle != null)
                    {
                        triPoints = drapePoint.Triangle;
                        findTriangle = true;
                    }
                    numTry++;

                    angle += deltaAngle;

                }

                if (triPoints != null)
                {
                    bool findNeighborTriangle = false;
                    for (int j = 0; j < 3; ++j)
                    {
                        // A point that matches a triangle vertex within SmallValue is kept as it
                        // is.
                        if (IsSamePoint(temp, triPoints[j]))//Do not need to be processed
                        {
                            findNeighborTriangle = true;
                        }
                    }

                    if (!findNeighborTriangle)
                    {
                        pondPoints[i] = GetHighPointInTriangleEdgesForOnePoint(temp, triPoints);
                    }
                   

                }
                
            }

            return pondPoints;
        }

        /// <summary>
        /// Get points on outer boundary lines of ponds; one pond has one boundary line
        /// </summary>
        /// <param name="dtm">Terrain model</param>
        /// <returns>Points on outer boundary lines of ponds; one pond has one boundary line</returns>
        private IList<DPoint3d[]> GetPondLines(DTM dtm)
        {
            // Reset before browsing so that pond lines from a previous call are not returned
            // again.
            m_pondLines = new List<DPoint3d[]>();
            dtm.BrowsePonds(BrowsePondPoints, null);
            return m_pondLines;
        }

        /// <summary>
        /// Whether two points are in the same position
        /// </summary>
        /// <param name="p1">Point one</param>
        /// <param name="p2">Point two</param>
        /// <returns>True if they are in the same place; false if not</returns>
        private bool IsSamePoint(DPoint3d p1, DPoint3d p2)
        {
            if (Math.Abs(p1.X - p2.X) < SmallValue && Math.Abs(p1.Y - p2.Y) < SmallValue)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the hightest points among triangles' edges near one point
        /// </summary>
        /// <param name="p">The point is waiting to be processed</param>
        /// <param name="triPoints">The points of one trangle that include the point</param>
        /// <returns>Hightest points among triangles' edges near one point</returns>
        private DPoint3d GetHighPointInTriangleEdgesForOnePoint(DPoint3d p, DPoint3d[] triPoints)
        {
            /*
             * Because p is inside the triangle that has points triPoints, the distance between line composed of two 
             * points from the triangle and p must be less than SmallValue
             */

            //First edge
            double distance = GetDistanceToLine(triPoints[0], triPoints[1], p);
            // Of the two endpoints of an edge lying within SmallValue of p, the higher one is
            // used. If no edge is that close, p is returned unchanged.
            if (distance < SmallValue)
            {
                if (triPoints[0].Z < triPoints[1].Z)
                {
                    return triPoints[1];
                }
                else
                {
                    return triPoints[0];
                }
            }

            //Second edge
            distance = GetDistanceToLine(triPoints[1], triPoints[2], p);
            if (distance < SmallValue)
            {
                if (triPoints[1].Z < triPoints[2].Z)
                {
                    return triPoints[2];
                }
                else
                {
                    return triPoints[1];
                }
            }

            //Third edge
            distance = GetDistanceToLine(triPoints[0], triPoints[2], p);
            if (distance < SmallValue)
            {
                if (triPoints[0].Z < triPoints[2].Z)
                {
                    return triPoints[2];
                }
                else
                {
                    return triPoints[0];
                }
            }

            return p;
        }

        /// <summary>
        /// Get the distance from one point to a straight line
        /// </summary>
        /// <param name="lp1">The first end of the straight line</param>
        /// <param name="lp2">The second end of the straight line</param>
        /// <param name="p0">The point to the straight line</param>
        /// <returns>The distance from one point to a straight line</returns>
        private double GetDistanceToLine(DPoint3d lp1, DPoint3d lp2, DPoint3d p0)
        {            
            // Perpendicular distance from p0 to the infinite line in plan, ignoring Z. Coincident
            // lp1 and lp2 divide by zero and give NaN or infinity.
            double distance = Math.Abs((lp2.Y - lp1.Y) * p0.X - (lp2.X - lp1.X) * p0.Y + lp2.X * lp1.Y - lp2.Y * lp1.X)
                / Math.Sqrt((lp2.Y - lp1.Y) * (lp2.Y - lp1.Y) + (lp2.X - lp1.X) * (lp2.X - lp1.X));
            return distance;
        }

        /// <summary>
        /// Collect the points on the boundary line of one pond
        /// </summary>
        /// <param name="featureType">Pond feature</param>
        /// <param name="tPoint">Points of the pond boundary line</param>
        /// <param name="oArg">User argument</param>
        /// <returns>Always true to continue browsing the ponds</returns>
        private bool BrowsePondPoints(DTMDynamicFeatureType featureType, DPoint3d[] tPoint, object oArg)
        {
            m_pondLines.Add(tPoint);
            // Returning true keeps BrowsePonds going, so every pond is collected.
            return true;
        }
    }
}
