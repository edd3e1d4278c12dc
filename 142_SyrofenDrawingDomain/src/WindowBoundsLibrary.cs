/*
 * Computes a padded rectangle around selected elements in two passes. The first pass decides which
 * selection rows count and gathers the element types whose geometries must be fetched. For
 * link-like rows these are the types of their start and stop nodes, but only when includeEndNodes
 * is true; otherwise the row is dropped. One geometry query for those types follows. The second
 * pass then widens the bounds with each distinct point: a link's end nodes, or the selected IDs
 * themselves. ComputeBounds does the widening in place through ref parameters.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;


namespace Syrofen.Drawing.Domain
{
    public static class WindowBoundsLibrary
    {
        /// <summary>
        /// Both outputs stay GeometryPoint.Empty in four cases: nothing is selected, no row is
        /// kept, no point is found, or there is a single point and the first item's first ID has no
        /// geometry.
        /// </summary>
        public static void GetWindowBounds(IDomainProject project, SelectionSetItemCollection elements, bool includeEndNodes, out GeometryPoint lowerLeft, out GeometryPoint upperRight)
        {
            lowerLeft = GeometryPoint.Empty;
            upperRight = GeometryPoint.Empty;

            if (elements.Count == 0)
            {
                return;
            }

            // typeIds holds each element type once, checked with Contains before adding. rowIds
            // holds the indexes into elements of the rows the second pass will visit.
            HmIDCollection typeIds = new HmIDCollection( elements.Count);
            IList<int> rowIds = new List<int>( elements.Count );
            // totalIds grows together with rowIds, so it equals rowIds.Count at the end.
            int totalIds = 0;

            // The start and stop node fields are read for link elements and reused for every
            // link-like row in both passes.
            IField startNodeField = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID",(int)DomainAction.Map,(int) DomainElementType.BaseLinkElementManager);
            IField endNodeField = project.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",(int)DomainAction.Map,(int) DomainElementType.BaseLinkElementManager);

            for (int i = 0; i < elements.Count; i++)
            {
                SelectionSetItem currentSelectionSetItem = elements[i];

                DomainElementType elementType = (DomainElementType)currentSelectionSetItem.ElementTypeId;
                switch (elementType) 
                {
                    case DomainElementType.BaseLinkElementManager:
                    case DomainElementType.Interlink:
                    case DomainElementType.Parabolic:
                    case DomainElementType.Plot:
                    {
                        // With includeEndNodes false, a link-like row adds nothing and is left out
                        // of rowIds, so it never affects the bounds.
                        if (includeEndNodes)
                        {
                            IHmIDToObjectDictionary startNodes = (IHmIDToObjectDictionary)startNodeField.GetValues(currentSelectionSetItem.Ids);
                            IHmIDToObjectDictionary endNodes = (IHmIDToObjectDictionary)endNodeField.GetValues(currentSelectionSetItem.Ids);
                            foreach (System.Collections.DictionaryEntry kvp in startNodes)
                            {
                                // Null and DBNull node values are skipped. Any other value is a
                                // node ID whose element type is looked up, so that its geometry is
                                // included in the query.
                                if ((kvp.Value != DBNull.Value) &&
                                    (kvp.Value != null))
                                {
                                    int elementTypeId = project.DomainDataSet.DomainElementTypeID((int)kvp.Value);
                                    if (!typeIds.Contains(elementTypeId))
                                    {
                                        typeIds.Add(elementTypeId);
                                    }
                                }
                            }
                            foreach (System.Collections.DictionaryEntry kvp in endNodes)
                            {
                                if ((kvp.Value != DBNull.Value) &&
                                    (kvp.Value != null))
                                {
                                    int elementTypeId2 = project.DomainDataSet.DomainElementTypeID((int)kvp.Value);
                                    if (!typeIds.Contains(elementTypeId2))
                                    {
                                        typeIds.Add(elementTypeId2);
                                    }
                                }
                            }
                            rowIds.Add(i);
                            totalIds++;
                        }
                        break; 
                    }
                    default:
                    {
                        // Any other row contributes its own element type, because its IDs are
                        // looked up directly as points in the geometry result.
                        if (!typeIds.Contains(currentSelectionSetItem.ElementTypeId))
                        {
                            typeIds.Add(currentSelectionSetItem.ElementTypeId);
                        }
                        rowIds.Add(i);
                        totalIds++;
                        break; 
                    }
                }
            }

            // Issues a single query for all gathered types. The result is looked up by ID, and
            // each value is cast to GeometryPoint below.
            IHmIDToObjectDictionary geometries = QuerySupportLibrary.GetGeometryForAllNodes(project, typeIds);

            // visitedKeys makes a node shared by several links, or selected twice, widen the
            // bounds and count toward totalConsideredIds only once.
            IDictionary<int, bool> visitedKeys = new Dictionary<int, bool>();

            // Starting at the extreme values makes the first point set all four bounds.
            // double.MinValue is the most negative double, so negative coordinates work.
            double lowerLeftX = double.MaxValue;
            double lowerLeftY = double.MaxValue;
            double upperRightX = double.MinValue;
            double upperRightY = double.MinValue;
            int totalConsideredIds = 0;

            for( int i=0; i<rowIds.Count; i++ )
            {
                int index =  rowIds[i];
                SelectionSetItem currentSelectionSetItem = elements[index];

                DomainElementType elementType = (DomainElementType)currentSelectionSetItem.ElementTypeId;
                switch (elementType)
                {
                    case DomainElementType.BaseLinkElementManager:
                    case DomainElementType.Plot:
                    case DomainElementType.Interlink:
                    case DomainElementType.Parabolic:
                    case DomainElementType.Subpath:
                    {
                        // End node values are read again here because the first pass kept only
                        // their element types.
                        IHmIDToObjectDictionary startNodes = (IHmIDToObjectDictionary) startNodeField.GetValues( currentSelectionSetItem.Ids );
                        IHmIDToObjectDictionary endNodes = (IHmIDToObjectDictionary) endNodeField.GetValues( currentSelectionSetItem.Ids );

                        foreach (System.Collections.DictionaryEntry kvp in startNodes)
                        {
                            if ((kvp.Value != DBNull.Value) &&
                                (kvp.Value != null))
                            {
                                int topoNodeId = (int)kvp.Value;
                                if (!visitedKeys.ContainsKey(topoNodeId))
                                {
                                    GeometryPoint currentPoint = (GeometryPoint)geometries[topoNodeId];

                                    ComputeBounds(ref lowerLeftX, ref lowerLeftY, ref upperRightX, ref upperRightY, currentPoint);

                                    visitedKeys.Add(topoNodeId, true);
                                    totalConsideredIds++;
                                }
                            }
                        }
                        foreach (System.Collections.DictionaryEntry kvp in endNodes)
                        {
                            if ((kvp.Value != DBNull.Value) &&
                                (kvp.Value != null))
                            {
                                int topoNodeId = (int)kvp.Value;

                                if (!visitedKeys.ContainsKey(topoNodeId))
                                {
                                    GeometryPoint currentPoint = (GeometryPoint)geometries[topoNodeId];

                                    ComputeBounds(ref lowerLeftX, ref lowerLeftY, ref upperRightX, ref upperRightY, currentPoint);

                                    visitedKeys.Add(topoNodeId, true);
                                    totalConsideredIds++;
                                }
                            }
                        }
                        break;
                    }
                    default:
                    {
                        foreach ( int selectionId in currentSelectionSetItem.Ids )
                        {
                            if (!visitedKeys.ContainsKey(selectionId))
                            {
                                GeometryPoint currentPoint = (GeometryPoint)geometries[selectionId];

                                ComputeBounds(ref lowerLeftX, ref lowerLeftY, ref upperRightX, ref upperRightY, currentPoint);

                                visitedKeys.Add(selectionId, true);
                                totalConsideredIds++;
                            }
                        }
                        break;
                    }
                }
            }

            // With two or more distinct points, the box is padded by 25 units on each side.
            // Example: points (100, 200) and (150, 260) give (75, 175) and (175, 285).
            if (totalIds > 0 &&
                totalConsideredIds > 1)
            {
                lowerLeft = new GeometryPoint(lowerLeftX - 25.0, lowerLeftY - 25.0);
                upperRight = new GeometryPoint(upperRightX + 25.0, upperRightY + 25.0);
            }
            else if ( totalIds > 0 &&
                totalConsideredIds == 1)
            {
                // With exactly one point, the box is built around the first ID of the first
                // selection item and padded by 10 units. Example: (100, 200) gives (90, 190) and
                // (110, 210).
                SelectionSetItem selectionSetItem = elements[0];
                int id = selectionSetItem.Ids[0];
                // If that ID has no entry in the geometry result, the outputs remain Empty.
                if (geometries.Contains(id))
                {
                    double delta = 10.0;
                    GeometryPoint point = (GeometryPoint)geometries[id]; 

                    lowerLeft = new GeometryPoint( point.X - delta, point.Y - delta );
                    upperRight = new GeometryPoint( point.X + delta, point.Y + delta );
                }
            }
        }

        /// <summary>
        /// Widens the running bounds to include currentPoint. The four tests are independent, so
        /// one point can move both a minimum and a maximum. Example: with both corners at (3, 4),
        /// point (1, 9) makes minX 1 and maxY 9.
        /// </summary>
        private static void ComputeBounds(ref double minX, ref double minY, 
            ref double maxX, ref double maxY, GeometryPoint currentPoint)
        {
            if (currentPoint.X < minX)
            {
                minX = currentPoint.x;
            }
            if (currentPoint.Y < minY)
            {
                minY = currentPoint.y;
            }
            if (currentPoint.X > maxX)
            {
                maxX = currentPoint.x;
            }
            if (currentPoint.Y > maxY)
            {
                maxY = currentPoint.Y;
            }
        }
    }
}
