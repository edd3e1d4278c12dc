/*
 * Pairs geometries from an incoming data source ("unmatched", keyed by record index + 1 or
 * sorted-list position + 1) with geometries of elements already in the model ("existing", keyed by
 * element id). Each constructor loads both maps for one shape type. Searching first matches
 * byte-identical geometries through MD5 hashes, then matches by distance within a tolerance.
 * Points use a nearest-point search, and polylines and polygons use a close-line search with
 * ranking for ambiguous candidates. Every match records unmatched id to existing id in matchingIDs
 * and removes the existing id so it cannot be claimed twice. Leftovers are carried into the next
 * pass, and the MatchingXInModel methods turn a recorded match back into a model element.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Syrofen.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Shapefile;
using Syrofen.Support.Mixed.Geometry;
using System.Collections;


namespace Syrofen.ModelBuilder
{
    public class HmClosestMatchingGeometrySearcher
    {
        /// <summary>
        /// Decides how geometries are converted on load, how they are turned into bytes for
        /// hashing, and which tolerance search runs.
        /// </summary>
        private ShapeTypeBasic geometryType;

        /// <summary>
        /// Maps unmatched id to existing element id. It only grows, and an existing id appears at
        /// most once because each match removes it from existingIDToGeometryMap.
        /// </summary>
        private ChunkyDictionary<int, int> matchingIDs;

        /// <summary>
        /// Shrinks as matches are made, so it always holds the existing geometries still free to be
        /// matched.
        /// </summary>
        private IHmIDToObjectDictionary existingIDToGeometryMap;
        /// <summary>
        /// Replaced after each pass by the geometries left unmatched, so a later pass only sees
        /// leftovers.
        /// </summary>
        private IHmIDToObjectDictionary unmatchedIDToGeometryMap;
        private IHmIDToObjectDictionary existingIDToModelingElementMap;

        //needed for input pipes to match geometry
        private System.Collections.SortedList sortedPipeList;

        //Add int GeometryType as input if you need any other shapes.
        public HmClosestMatchingGeometrySearcher(IGeometryPointField nodeGeometry, ModelingElementCollection nodesInModel, IDatabaseRecordAccessor databaseAccessor, string keyFieldName, GeometryPointDictionary geomap)
        {
            // geometryType must be set before loading, because LoadUnmatchedGeometries switches on
            // it to convert each record.
            this.geometryType = ShapeTypeBasic.Point;

            LoadExistingGeometries(nodeGeometry, nodesInModel);
            // Loading reads the accessor with MoveNext until it runs out, so the accessor is
            // advanced past its records when the constructor returns.
            LoadUnmatchedGeometries<ModelBuilderCoordinates>(databaseAccessor, keyFieldName, geomap);


            // Capacity follows the existing count because each existing id can be matched at most
            // once.
            this.matchingIDs = new ChunkyDictionary<int, int>(this.existingIDToGeometryMap.Count);
        }

        //Add int GeometryType as input if you need any other shapes.
        public HmClosestMatchingGeometrySearcher(IGeometryPolylineField lineGeometry, ModelingElementCollection linesInModel, IDatabaseRecordAccessor databaseAccessor, string keyFieldName, GeometryPolylineDictionary geomap)
        {
            this.geometryType = ShapeTypeBasic.Polyline;
            LoadExistingGeometries(lineGeometry, linesInModel);
            LoadUnmatchedGeometries<ModelBuilderCoordinatesList>(databaseAccessor, keyFieldName, geomap);


            this.matchingIDs = new ChunkyDictionary<int, int>(this.existingIDToGeometryMap.Count);
        }

        public HmClosestMatchingGeometrySearcher(IGeometryPolylineField lineGeometry, ModelingElementCollection linesInModel,
            System.Collections.SortedList sortedPipeList,
            string keyFieldName, GeometryPolylineDictionary geomap)
        {
            this.geometryType = ShapeTypeBasic.Polyline;
            LoadExistingGeometries(lineGeometry, linesInModel);
            // This overload keys unmatched geometries by sorted-list position + 1, the scheme
            // MatchingSortedPipeInModel uses with SortedPipeListIndex.
            LoadUnmatchedGeometries(sortedPipeList, keyFieldName, geomap);

            this.matchingIDs = new ChunkyDictionary<int, int>(this.existingIDToGeometryMap.Count);


        }

        //Add int GeometryType as input if you need any other shapes.
        public HmClosestMatchingGeometrySearcher(IGeometryPolygonField polygonGeometry, ModelingElementCollection polygonsInModel, IDatabaseRecordAccessor databaseAccessor, string keyFieldName, GeometryPolylineDictionaryAdapter geomap)
        {
            this.geometryType = ShapeTypeBasic.Polygon;
            LoadExistingGeometries(polygonGeometry, polygonsInModel);
            LoadUnmatchedGeometries<ModelBuilderCoordinatesList>(databaseAccessor, keyFieldName, geomap);


            this.matchingIDs = new ChunkyDictionary<int, int>(this.existingIDToGeometryMap.Count);
        }

        /// <summary>
        /// Takes prebuilt geometry maps. No model-element map is built, so results are read through
        /// GetMatchingIDMap.
        /// </summary>
        public HmClosestMatchingGeometrySearcher(Dictionary<int, GeometryPoint[]> existingLines, Dictionary<int, GeometryPoint[]> unmatchedLines, ShapeTypeBasic type)
        {
            this.geometryType = type;

            this.existingIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(existingLines.Count);
            foreach (KeyValuePair<int, GeometryPoint[]> kvp in existingLines)
            {
                this.existingIDToGeometryMap.Add(kvp.Key, kvp.Value);
            }
            this.unmatchedIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(unmatchedLines.Count);
            foreach (KeyValuePair<int, GeometryPoint[]> kvp in unmatchedLines)
            {
                this.unmatchedIDToGeometryMap.Add(kvp.Key, kvp.Value);
            }

            this.matchingIDs = new ChunkyDictionary<int, int>(this.existingIDToGeometryMap.Count);
        }

        /// <summary>
        /// Zero-based position in the sorted pipe list. The caller sets it before calling
        /// MatchingSortedPipesInModel.
        /// </summary>
        public int SortedPipeListIndex { get; set; }


        #region MatchingElantsInMOdel functions


        /// <summary>
        /// Gives null rather than an empty collection when the accessor's current record has no
        /// match. A match yields a one-element collection.
        /// </summary>
        public ModelingElementCollection MatchingElementsInModel(IDatabaseRecordAccessor databaseAccessor)
        {
            ModelingElementCollection meColl = null;

            IModelingElement me = this.MatchingElementInModel(databaseAccessor);
            if (me != null)
            {
                meColl = new ModelingElementCollection(1);
                meColl.Add(me);
            }

            return meColl;
        }

        public ModelingElementCollection MatchingSortedPipesInModel()
        {
            ModelingElementCollection meColl = null;

            IModelingElement me = this.MatchingSortedPipeInModel();
            if (me != null)
            {
                meColl = new ModelingElementCollection(1);
                meColl.Add(me);
            }

            return meColl;

        }

        #endregion

        /// <summary>
        /// Exact hash matching always runs first. The point tolerance search runs only when
        /// tolerance is above zero, while polylines and polygons are searched with any tolerance.
        /// </summary>
        public void Search(double tolerance)
        {

            this.ComputeAndCompareHashes();

            if (this.geometryType.Equals(ShapeTypeBasic.Point) && tolerance > 0)
            {
                this.FindClosestPoints(tolerance);
                return;

            }
            else if (this.geometryType.Equals(ShapeTypeBasic.Polyline) || this.geometryType.Equals(ShapeTypeBasic.Polygon))
            {
                this.MatchPolylines(tolerance);
            }

        }

        /// <summary>
        /// Together with SearchForClosestMatches this splits Search into two steps, except that the
        /// point search there also runs at zero tolerance.
        /// </summary>
        public void SearchForExactMatches()
        {
            this.ComputeAndCompareHashes();
        }

        public void SearchForClosestMatches(double tolerance)
        {
            if (this.geometryType.Equals(ShapeTypeBasic.Point))
            {
                FindClosestPoints(tolerance);
                return;

            }
            else if (this.geometryType.Equals(ShapeTypeBasic.Polyline) || this.geometryType.Equals(ShapeTypeBasic.Polygon))
            {
                this.MatchPolylines(tolerance);

            }
        }


        public ChunkyDictionary<int, int> GetMatchingIDMap()
        {
            // Returns the live map, so matches from later searches show up in a reference already
            // handed out.
            return this.matchingIDs;
        }

        #region Load geometries functions ....

        private void LoadExistingGeometries(IField geometryField, ModelingElementCollection elementsInModel)
        {
            IDictionary allFeatures = geometryField.GetValues();

            this.existingIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(allFeatures.Count);
            IDictionaryEnumerator enumerator = allFeatures.GetEnumerator();
            while (enumerator.MoveNext())
            {
                this.existingIDToGeometryMap.Add((int)enumerator.Key, enumerator.Value);
            }

            //should be fast because elements in model are the most likely ones to match.
            this.existingIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(elementsInModel.Count);
            // Both maps are keyed by the element's Id, so an existing id found by a search
            // resolves straight to its element.
            this.existingIDToModelingElementMap = DictionaryLibrary.NewHmIDToObjectDictionary(elementsInModel.Count);

            foreach (IModelingElement me in elementsInModel)
            {
                //try loading all shapes
                Object geometry = geometryField.GetValue(me.Id);
                // For a multi-part shape only the first part is compared. A shape with two parts
                // is matched on gp[0] alone.
                if (geometry is GeometryPoint[][])
                {
                    //if its a multi part shp file, just take the first part
                    GeometryPoint[][] gp = (GeometryPoint[][])geometry;

                    this.existingIDToGeometryMap.Add(me.Id, gp[0]);
                }
                else
                {
                    this.existingIDToGeometryMap.Add(me.Id, geometry);
                }


                this.existingIDToModelingElementMap.Add(me.Id, me);
            }

        }




        /// <summary>
        /// Records whose key field value is absent from geomap are skipped, and so are geometries
        /// of the wrong type, because the as-casts give null.
        /// </summary>
        private void LoadUnmatchedGeometries<T>(IDatabaseRecordAccessor databaseAccessor, string keyFieldName, GeometryDictionaryBase<T> geomap)
        {

            this.unmatchedIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(geomap.Count);

            while (databaseAccessor.MoveNext())
            {
                object key = databaseAccessor.GetFieldValue(keyFieldName);
                if (geomap.Contains(key))
                {
                    // Adding 1 means no unmatched id is 0, which the searches use as "nothing
                    // found". MatchingElementInModel applies the same +1 to find a record's match.
                    int id = (databaseAccessor.GetCurrentRecordIndex() + 1);
                    T geometry = geomap[key];

                    switch (this.geometryType)
                    {

                        case ShapeTypeBasic.Point:
                            ModelBuilderCoordinates mbc = geometry as ModelBuilderCoordinates;

                            if (mbc != null)
                            {
                                this.unmatchedIDToGeometryMap.Add(id, mbc.ToPoint2D());
                            }
                            break;
                        case ShapeTypeBasic.Polyline:
                            ModelBuilderCoordinatesList modcl = geometry as ModelBuilderCoordinatesList;

                            if (modcl != null)
                            {
                                this.unmatchedIDToGeometryMap.Add(id, modcl.ToGeometryPoint2DArray());
                            }
                            break;

                        case ShapeTypeBasic.Polygon:
                            ModelBuilderCoordinatesList mbl = geometry as ModelBuilderCoordinatesList;

                            if (mbl != null)
                            {
                                GeometryPoint[][] geometryToAdd = new GeometryPoint[1][];
                                geometryToAdd[0] = mbl.ToGeometryPoint2DArray();
                                // Stored as a plain point array like a polyline, so later casts to
                                // GeometryPoint[] in hashing and MatchPolylines hold for polygons
                                // too.
                                this.unmatchedIDToGeometryMap.Add(id, geometryToAdd[0]);
                            }
                            break;


                    }


                }
            }
        }

        private void LoadUnmatchedGeometries(System.Collections.SortedList sortedPipeList, string keyFieldName, GeometryPolylineDictionary geomap)
        {
            // Only polyline searchers load from the sorted list. For other types the unmatched map
            // is left unset.
            if (this.geometryType.Equals(ShapeTypeBasic.Polyline))
            {
                this.sortedPipeList = sortedPipeList;


                this.unmatchedIDToGeometryMap = DictionaryLibrary.NewHmIDToObjectDictionary(geomap.Count);

                for (int i = 0; i < sortedPipeList.Count; i++)
                {
                    // The list's values, taken in sorted order, are the geomap keys, and ids are
                    // position + 1.
                    object key = sortedPipeList.GetByIndex(i);
                    this.unmatchedIDToGeometryMap.Add(i + 1, geomap[key].ToGeometryPoint2DArray());
                }

            }
        }

        #endregion

        #region Search for matching Model Element Functions ...

        private IModelingElement MatchingElementInModel(IDatabaseRecordAccessor databaseAccessor)
        {
            // The accessor must sit on the same record that was loaded, because its index + 1 is
            // the unmatched id.
            if (!this.matchingIDs.ContainsKey(databaseAccessor.GetCurrentRecordIndex() + 1))
            {
                return null;
            }
            int matchingID = this.matchingIDs[databaseAccessor.GetCurrentRecordIndex() + 1];

            // A recorded match whose existing id has no element in the model still gives null.
            if (!this.existingIDToModelingElementMap.Contains(matchingID))
            {
                return null;
            }

            return (IModelingElement)this.existingIDToModelingElementMap[matchingID];
        }

        private IModelingElement MatchingSortedPipeInModel()
        {
            // An index at or past the end throws instead of returning null.
            if (this.SortedPipeListIndex >= this.sortedPipeList.Count)
            {
                throw new System.IndexOutOfRangeException();
            }

            if (!this.matchingIDs.ContainsKey(this.SortedPipeListIndex + 1))
            {
                return null;
            }

            int matchingID = this.matchingIDs[this.SortedPipeListIndex + 1];

            if (!this.existingIDToModelingElementMap.Contains(matchingID))
            {
                return null;
            }

            return (IModelingElement)this.existingIDToModelingElementMap[matchingID];
        }

        #endregion

        #region Logic for computing Matching IDs...

        /// <summary>
        /// Places all remaining existing points in a range tree, then looks up each unmatched
        /// point's nearest neighbour within tolerance.
        /// </summary>
        private void FindClosestPoints(double tolerance)
        {
            using (RangeTree2D tree = new RangeTree2D())
            {

                IHmIDToObjectDictionaryEnumerator existingLinesEnumerator = this.existingIDToGeometryMap.GetEnumerator();
                while (existingLinesEnumerator.MoveNext())
                {
                    // The tree is filled once, before any match, and is never pruned. Already
                    // claimed ids are excluded by the Contains check below.
                    tree.AddPoint((GeometryPoint)existingLinesEnumerator.Value, existingLinesEnumerator.Int32Key);
                }

                using (ClosestPoint2DToPointSearcher searcher = new ClosestPoint2DToPointSearcher())
                {
                    existingLinesEnumerator = this.unmatchedIDToGeometryMap.GetEnumerator();
                    IHmIDToObjectDictionary unmatchedPoints = DictionaryLibrary.NewHmIDToObjectDictionary(this.unmatchedIDToGeometryMap.Count);

                    while (existingLinesEnumerator.MoveNext())
                    {
                        searcher.Setup((GeometryPoint)existingLinesEnumerator.Value, tolerance);
                        tree.Traverse(searcher, null);
                        int closestPointID = searcher.GetClosestPointFound();

                        // A result of 0 means nothing was in range. Without the Contains check,
                        // two unmatched points near the same existing point would both claim it,
                        // but here only the first one processed does.
                        if (closestPointID != 0 && this.existingIDToGeometryMap.Contains(closestPointID))
                        {
                            this.existingIDToGeometryMap.Remove(closestPointID);
                            this.matchingIDs.Add(existingLinesEnumerator.Int32Key, closestPointID);
                        }
                        else
                        {
                            unmatchedPoints.Add(existingLinesEnumerator.Int32Key, existingLinesEnumerator.Value);
                        }
                    }
                    // Points not matched here stay available to a later search.
                    this.unmatchedIDToGeometryMap = unmatchedPoints;
                }
            }
        }

        /// <summary>
        /// Rank each close polyline by the sum of the distances between the end points of the 2 polylines
        /// (in whichever direction the start points are closer) and the distance between their center points.
        /// The lowest rank wins.
        /// </summary>
        private int GetHighestRankedPolylineID(GeometryPoint[] unmatchedGeometry, List<int> closeExistingIDs)
        {
            // 0 is returned when no candidate is still unclaimed, and MatchPolylines reads that as
            // no match.
            int highestRankedPolylineID = default(int);
            double highestRank = double.MaxValue;

            GeometryPoint startPointUnmatched = unmatchedGeometry[0];
            GeometryPoint endPointUnmatched = unmatchedGeometry[unmatchedGeometry.Length - 1];

            foreach (int existingID in closeExistingIDs)
            {
                //In case the same record got added twice ...
                if (this.existingIDToGeometryMap.Contains(existingID))
                {
                    GeometryPoint[] existingGeometry = (GeometryPoint[])this.existingIDToGeometryMap[existingID];

                    GeometryPoint startPointExisting = existingGeometry[0];
                    GeometryPoint endPointExisting = existingGeometry[existingGeometry.Length - 1];

                    //compute distance between 2 points
                    double startPointDistance = MathLibrary.CalculateLineLength(startPointUnmatched, startPointExisting);
                    double endPointDistance = MathLibrary.CalculateLineLength(startPointUnmatched, endPointExisting);

                    double distanceBetweenPolylineEndPoints;
                    // If the unmatched start lies nearer the existing end, the lines are treated
                    // as running in opposite directions and end is compared with start. For
                    // example, with unmatched (0,0)-(10,0) and existing (10,0)-(0,1), the start
                    // distances are 10 and 1, so the terms used are 1 and 0.
                    if (endPointDistance < startPointDistance)
                    {
                        startPointDistance = endPointDistance;
                        distanceBetweenPolylineEndPoints = MathLibrary.CalculateLineLength(endPointUnmatched, startPointExisting);
                    }
                    else
                    {
                        distanceBetweenPolylineEndPoints = MathLibrary.CalculateLineLength(endPointUnmatched, endPointExisting);
                    }

                    //centerpoints 
                    double centerPointDistance = MathLibrary.CalculateLineLength(MathLibrary.CalculatePolylineCenterPoint(unmatchedGeometry), MathLibrary.CalculatePolylineCenterPoint(existingGeometry));


                    double rank = startPointDistance + distanceBetweenPolylineEndPoints + centerPointDistance;
                    if (rank < highestRank)
                    {
                        highestRank = rank;
                        highestRankedPolylineID = existingID;
                    }


                }
            }

            return highestRankedPolylineID;

        }

        /// <summary>
        /// Match based on the distance between the centroids of the polygons.
        /// </summary>
        private int GetHighestRankedPolygonID(GeometryPoint[] unmatchedGeometry, List<int> closeExistingIDs)
        {
            int highestRankedPolygonID = default(int);
            double highestRank = double.MaxValue;

            GeometryPoint unmatchedCentroid;
            double unmatchedArea;
            
            // If the unmatched polygon's area and centroid cannot be computed, 0 is returned and
            // the polygon stays unmatched.
            if (!MathLibrary.CalculatePolygonAreaAndCentroid(unmatchedGeometry , out unmatchedArea, out unmatchedCentroid))
            {
                return highestRankedPolygonID;
            }

            foreach (int existingID in closeExistingIDs)
            {
                //In case the same record got added twice ...
                if (this.existingIDToGeometryMap.Contains(existingID))
                {
                    GeometryPoint[] existingGeometry = (GeometryPoint[])this.existingIDToGeometryMap[existingID];
                     GeometryPoint existingCentroid;
                    double existingArea;

                    if (!MathLibrary.CalculatePolygonAreaAndCentroid(existingGeometry, out existingArea, out existingCentroid)) 
                    {
                        // A candidate whose centroid cannot be computed cannot win.
                        continue;
                    }

         
                    //centerpoints 
                    double centerPointDistance = MathLibrary.CalculateLineLength(unmatchedCentroid, existingCentroid);

                    //diff in areas
                    double diffInArea = Math.Abs(unmatchedArea - existingArea);

                    double rank = centerPointDistance; 

                    if (rank < highestRank)
                    {
                        highestRank = rank;
                        highestRankedPolygonID = existingID;
                    }


                }
            }

            return highestRankedPolygonID;

        }

        /// <summary>
        /// Resolves each unmatched line in one of three ways: a single close line is matched at
        /// once, several close lines are deferred for ranking, and anything else stays unmatched.
        /// The deferred cases are ranked only after every direct match has been made, so direct
        /// matches claim their existing lines first.
        /// </summary>
        private void MatchPolylines(double tolerance)
        {
            using (RangeTree2D tree = new RangeTree2D())
            {

                IHmIDToObjectDictionaryEnumerator existingLinesEnumerator = this.existingIDToGeometryMap.GetEnumerator();
                while (existingLinesEnumerator.MoveNext())
                {
                    tree.AddPolyline((GeometryPoint[])existingLinesEnumerator.Value, existingLinesEnumerator.Int32Key);
                }

                using (ClosePolylines2DToPolylineSearcher searcher = new ClosePolylines2DToPolylineSearcher())
                {
                    IHmIDToObjectDictionary closeLines = DictionaryLibrary.NewHmIDToObjectDictionary(this.unmatchedIDToGeometryMap.Count);
                    IHmIDToObjectDictionary unmatchedLines = DictionaryLibrary.NewHmIDToObjectDictionary(this.unmatchedIDToGeometryMap.Count);
                    existingLinesEnumerator = this.unmatchedIDToGeometryMap.GetEnumerator();

                    while (existingLinesEnumerator.MoveNext())
                    {
                        searcher.Setup((GeometryPoint[])existingLinesEnumerator.Value, tolerance);
                        tree.Traverse(searcher, null);

                        List<int> closestPolylines = new List<int>();
                        // The searcher fills closestPolylines with the candidates and returns a
                        // single id, or 0 when it found none.
                        int closestPolyLineIDFound = searcher.GetClosestPolylineFound(closestPolylines);
                        if (closestPolyLineIDFound != 0 && this.existingIDToGeometryMap.Contains(closestPolyLineIDFound))
                        {
                            this.existingIDToGeometryMap.Remove(closestPolyLineIDFound);
                            this.matchingIDs.Add(existingLinesEnumerator.Int32Key, closestPolyLineIDFound);
                        }
                        else if (closestPolylines.Count > 1)
                        {
                            closeLines.Add(existingLinesEnumerator.Int32Key, closestPolylines);
                        }
                        else
                        {
                            unmatchedLines.Add(existingLinesEnumerator.Int32Key, existingLinesEnumerator.Value);
                        }
                    }

                    existingLinesEnumerator = closeLines.GetEnumerator();
                    while (existingLinesEnumerator.MoveNext())
                    {
                        // Read from the old unmatched map, which stays in place until it is
                        // replaced after this loop.
                        GeometryPoint[] unmatchedGeometry = (GeometryPoint[])this.unmatchedIDToGeometryMap[existingLinesEnumerator.Int32Key];


                        int highestRankedID;
                        if (this.geometryType.Equals(ShapeTypeBasic.Polyline))
                        {
                               highestRankedID = this.GetHighestRankedPolylineID(unmatchedGeometry, (List<int>)existingLinesEnumerator.Value);
                        }
                        else 
                        {
                            highestRankedID = this.GetHighestRankedPolygonID(unmatchedGeometry, (List<int>)existingLinesEnumerator.Value);
                        }
                                

                        // A test above 0 also rejects the default of 0 the rankers return when no
                        // candidate qualified.
                        if (highestRankedID > 0)
                        {
                            // Removing the winner stops a later deferred line from ranking and
                            // claiming the same existing line.
                            this.existingIDToGeometryMap.Remove(highestRankedID);
                            this.matchingIDs.Add(existingLinesEnumerator.Int32Key,highestRankedID );
                        }
                        else
                        {
                            unmatchedLines.Add(existingLinesEnumerator.Int32Key, unmatchedGeometry);
                        }
                    }

                    this.unmatchedIDToGeometryMap = unmatchedLines;
                }
            }
        }


        #endregion 

        #region Search based on Geometry comparison helper functions

        /// <summary>
        /// Concatenates each point's raw bytes in stored order. A polyline with the same points
        /// reversed gives different bytes, so only same-order geometries match exactly.
        /// </summary>
        private List<Byte> geometryToBytes(IHmIDToObjectDictionaryEnumerator idToGeometryMapEnumerator)
        {
            List<Byte> pointListCoordinates = new List<byte>();
            if (this.geometryType.Equals(ShapeTypeBasic.Point))
            {
                GeometryPoint point = (GeometryPoint)idToGeometryMapEnumerator.Value;
                byte[] xBytes = this.GetBytes(point);

                pointListCoordinates.AddRange(xBytes);

            }
            else if (this.geometryType.Equals(ShapeTypeBasic.Polyline) || this.geometryType.Equals(ShapeTypeBasic.Polygon))
            {
                GeometryPoint[] geometry = (GeometryPoint[])idToGeometryMapEnumerator.Value;

                for (int i = 0; i < geometry.Length; i++)
                {
                    byte[] byteArray = this.GetBytes(geometry[i]);
                    pointListCoordinates.AddRange(byteArray);
                }

            }

            return pointListCoordinates;
        }

        /// <summary>
        /// MD5 is used only to turn byte sequences into dictionary keys for exact-geometry lookup.
        /// </summary>
        private void ComputeAndCompareHashes()
        {
            using (MD5 md5Hash = MD5.Create())
            {

                Dictionary<string, int> xKeys =
                    new Dictionary<string, int>(this.existingIDToGeometryMap.Count);

                IHmIDToObjectDictionaryEnumerator enumerator = this.existingIDToGeometryMap.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    List<Byte> coordinates = this.geometryToBytes(enumerator);

                    // When two existing geometries are byte-identical, the duplicate key is
                    // dropped. The first id keeps the hash, and the other is left for the
                    // tolerance search.
                    try
                    {
                        xKeys.Add(this.CreateHashString(coordinates.ToArray(), md5Hash), enumerator.Int32Key);

                    }
                    catch (ArgumentException)
                    {
                    }

                }

                //now compare values in unmatched geometry to 
                //see if there is a matching geometry already in the existing list
                IHmIDToObjectDictionary remainingGeometry = DictionaryLibrary.NewHmIDToObjectDictionary(this.unmatchedIDToGeometryMap.Count);
                enumerator = this.unmatchedIDToGeometryMap.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    List<Byte> xList = this.geometryToBytes(enumerator);

                    int matchingID;
                    //try find a matching object in existing list
                    if (this.existingIDToGeometryMap.Count > 0 && xKeys.TryGetValue(this.CreateHashString(xList.ToArray(), md5Hash), out matchingID) && this.existingIDToGeometryMap.Contains(matchingID))
                    {
                        existingIDToGeometryMap.Remove(matchingID);
                        this.matchingIDs.Add(enumerator.Int32Key, matchingID);
                    }
                    else
                    {
                        remainingGeometry.Add(enumerator.Int32Key, enumerator.Value);
                    }
                }

                // Only geometries without an exact twin go on to the tolerance search.
                this.unmatchedIDToGeometryMap = remainingGeometry;

            }
        }

        #endregion

        #region Hashing and byte conversion helper functions
        //gets called via ComputeAndCompareHashes


        private string CreateHashString(byte[] bytes, HashAlgorithm hashAlgorithm)
        {
            byte[] data = hashAlgorithm.ComputeHash(bytes);

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte MD5 digest gives a
                // 32-character key.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        //Converts a given object to a byte array..
        private byte[] GetBytes(GeometryPoint point)
        {

            // Copies the point's unmanaged layout into a byte array. Coordinates must be
            // bit-for-bit equal to hash alike, and values differing in the last bit are left to
            // the tolerance search.
            int size = System.Runtime.InteropServices.Marshal.SizeOf(point);
            byte[] bytes = new byte[size];

            IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            System.Runtime.InteropServices.Marshal.StructureToPtr(point, ptr, true);
            System.Runtime.InteropServices.Marshal.Copy(ptr, bytes, 0, size);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);

            return bytes;
        }

        #endregion
    }
}
