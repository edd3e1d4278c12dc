/*
 * Joins several polylines (called pipes here) that meet end to end into one continuous point list.
 * The constructor indexes each pipe's first and last point against the ids of the pipes that own
 * it. The start search uses that index to find the two free chain ends and picks one. The walk
 * then follows shared end points from pipe to pipe and appends each pipe's points.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
    public class GeometryConcatenator
    {
        private HmIDCollection m_elementIds;
        /// <summary>
        /// Only the first and last point of each pipe are keys. A joint between two pipes maps to
        /// both ids, and a free chain end maps to one.
        /// </summary>
        private IDictionary<GeometryPoint, List<int>> m_pointToOwningPipeIdsDict;
        private IHmIDToObjectDictionary m_geometryPolylineMap;

        public GeometryConcatenator(HmIDCollection elementIds, IHmIDToObjectDictionary geometryPolylineMap)
        {
            this.m_elementIds = elementIds;
            this.m_geometryPolylineMap = geometryPolylineMap;

            // Building the index throws ApplicationException if any pipe has no geometry or fewer
            // than two points, so a bad pipe stops construction.
            m_pointToOwningPipeIdsDict = this.BuildGeoPointToOwningPipeIdsDict(this.m_elementIds);

        }

        public List<GeometryPoint> ConcatenatePipes()
        {
            int startPipeID = this.GetStartPipeBasedOnGeometry();
            // -1 means the pipes do not form a single open chain, and the caller gets null instead
            // of a point list.
            if (startPipeID == -1) { return null; }
            return BuildGeometryByConcatOfPipes(startPipeID, this.m_pointToOwningPipeIdsDict);
        }


        /// <summary>
        /// Collects the pipe that owns each end point shared with no other pipe. Exactly two such
        /// ends are required, so a chain A-B-C gives A and C, while a closed loop or a branch gives
        /// -1. A single pipe yields its own id twice.
        /// </summary>
        public int GetStartPipeBasedOnGeometry()
        {
            //find a point that has only one pipe.
            List<int> ends = new List<int>();
            foreach (GeometryPoint point in this.m_pointToOwningPipeIdsDict.Keys)
            {
                if (this.m_pointToOwningPipeIdsDict[point].Count == 1)
                {
                    ends.Add(this.m_pointToOwningPipeIdsDict[point][0]);
                }

            }

            if (ends.Count != 2) { return -1; }

            GeometryPoint[] firstPipe = (GeometryPoint[])(this.m_geometryPolylineMap[ends[0]]);
            // The start is the end pipe whose first point is free, so the walk begins at a
            // polyline start. If ends[0]'s first point is shared, ends[1] is taken.
            int startPipeId = (this.m_pointToOwningPipeIdsDict[firstPipe[0]].Count == 1) ? ends[0] : ends[1];
            
            return startPipeId;
            
        }



        private List<GeometryPoint> BuildGeometryByConcatOfPipes(int currentId, IDictionary<GeometryPoint, List<int>> geoPointToOwningPipeIdsDict)
        {
            // Tracks visited pipes so the walk never steps back into the pipe it just left, which
            // also owns the shared joint.
            HashSet<int> pipesIterated = new HashSet<int>();
            GeometryPoint[] geoPolyline = (GeometryPoint[])(this.m_geometryPolylineMap[currentId]); 
            List<GeometryPoint> geometry = new List<GeometryPoint>();
            // The first point is added once here. The loop then copies from index 1 onward, so a
            // joint shared by consecutive pipes appears only once.
            geometry.Add(geoPolyline[0]);



            while (currentId != -1)
            {
                pipesIterated.Add(currentId);
                geoPolyline = (GeometryPoint[])(this.m_geometryPolylineMap[currentId]);

                //add geometrypoints to the new list
                for (int i = 1; i < geoPolyline.Length; i++) { geometry.Add(geoPolyline[i]); }

                //get all the pipes that have the last point
                List<int> owningPipesIds = geoPointToOwningPipeIdsDict[geoPolyline[geoPolyline.Length - 1]]; 
                // Resetting to -1 ends the loop when no unvisited pipe shares the last point.
                currentId = -1;

                // If several unvisited pipes share the point, the last one in the list wins.
                foreach (int pipeId in owningPipesIds)
                {
                    if (!pipesIterated.Contains(pipeId))
                    {
                        currentId = pipeId;
                    }
                }
                
                //ok we have added the points and have got the next pipe
                //so now look for the next pipe
            }

            return geometry;
        }

        private IDictionary<GeometryPoint, List<int>> BuildGeoPointToOwningPipeIdsDict(HmIDCollection elementIDs)
        {
            IDictionary<GeometryPoint, List<int>> geoPointToOwningPipeIdsDict = new Dictionary<GeometryPoint, List<int>>();

            foreach (int id in elementIDs)
            {
                GeometryPoint[] geoPolylines = (GeometryPoint[])(this.m_geometryPolylineMap[id]);
                if (geoPolylines == null || geoPolylines.Length < 2)
                {
                    throw new System.ApplicationException("Cant proceed if pipe has less than two geometry points");
                }

                // Matching relies on GeometryPoint equality, so ends must have identical
                // coordinates to count as joined.
                if (!geoPointToOwningPipeIdsDict.ContainsKey(geoPolylines[0]))
                {
                    geoPointToOwningPipeIdsDict[geoPolylines[0]] = new List<int>();
                }
                geoPointToOwningPipeIdsDict[geoPolylines[0]].Add(id);


                if (!geoPointToOwningPipeIdsDict.ContainsKey(geoPolylines[geoPolylines.Length - 1]))
                {
                    geoPointToOwningPipeIdsDict[geoPolylines[geoPolylines.Length - 1]] = new List<int>();
                }
                geoPointToOwningPipeIdsDict[geoPolylines[geoPolylines.Length - 1]].Add(id);

            }

            return geoPointToOwningPipeIdsDict;
        }


    }
}
