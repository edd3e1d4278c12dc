/*
 * Compares two snapshots of a geographic layer and sorts their elements into added, removed,
 * modified, unchanged and ignored groups; each snapshot is a map from id to geometry plus a
 * DataTable of field rows. Compare loads both snapshots through the config, checks that the
 * requested field names exist in the saved table and that the id column is among them, then joins
 * each table's rows to their geometry by id value according to the configured shape type.
 * DoCompare indexes both element lists by id, moves repeated ids into the ignored lists and
 * matches the rest pairwise. The typed entry points run the same comparison and convert the
 * result's elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Syrofen.Support.Library;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
    public static class HmSnapshotComparer
    {
        /// <summary>
        /// Each typed wrapper runs the untyped Compare and hands an element converter to the
        /// summary's Convert, so all four share the same validation and matching.
        /// </summary>
        public static CompareSummary<PointElement> ComparePoints(ISnapshotDiffConfig config)
        {
            return Compare(config).Convert(PointElement.Convert);
        }

        public static CompareSummary<PolylineElement> ComparePolylines(ISnapshotDiffConfig config)
        {
            return Compare(config).Convert(PolylineElement.Convert);
        }

        public static CompareSummary<PolylineElement3D> ComparePolylines3D(ISnapshotDiffConfig config)
        {
            return Compare(config).Convert(PolylineElement3D.Convert);
        }

        public static CompareSummary<PolygonElement> ComparePolygons(ISnapshotDiffConfig config)
        {
            return Compare(config).Convert(PolygonElement.Convert);
        }

        public static CompareSummary<GeoElementBase> Compare(ISnapshotDiffConfig config)
        {
            // The unsuffixed pair becomes the before snapshot and the pair with the Saved suffix
            // the after snapshot, as the Link calls in the switch show.
            IDictionary geometryData;
            DataTable fieldData;
            IDictionary geometryDataSaved;
            DataTable fieldDataSaved;

            IEnumerable<string> fieldNames = config.LoadSnapshots(out geometryData, out fieldData, out geometryDataSaved, out fieldDataSaved);

            // Only the saved table's columns are checked; any requested name absent there stops
            // the whole comparison before any rows are read.
            IEnumerable<string> missingFieldNames = ValidateFields(fieldDataSaved, fieldNames);

            if (missingFieldNames.Count() > 0)
            {
                // Aggregate joins the names into one comma-separated string for the message, e.g.
                // DEPTH and WIDTH give "DEPTH, WIDTH"; the count check above ensures the unseeded
                // Aggregate never sees an empty sequence.
                string missingFields = missingFieldNames.Distinct().Aggregate((s1, s2) => s1 + ", " + s2);
                throw new ArgumentException(TextManager.Current["MBSnapshotTableMissingFieldError", missingFields]);
            }

            string idFieldName = config.GetIdColumnName(fieldNames);

            // A null or empty name, or one not among the loaded field names, stops the comparison
            // with a message that carries the offending name.
            if (String.IsNullOrEmpty(idFieldName) || !fieldNames.Contains(idFieldName))
            {
                throw new ArgumentException(TextManager.Current["MBSnapshotIDFieldNameError", idFieldName]);
            }

            // The id column is the join key, so it is left out of the fields whose values decide
            // modified versus unchanged; List.Remove drops only its first occurrence.
            List<string> compareFields = fieldNames.ToList();
            compareFields.Remove(idFieldName);

            List<GeoElementBase> before = null;
            List<GeoElementBase> after = null;

            ShapeTypeBasic geometryType = config.GetGeometryType();
            bool use3D = config.Use3D();

            // Point and polygon snapshots ignore use3D; only polylines switch to 3D elements, and
            // any other shape type is rejected.
            switch (geometryType)
            {
                case ShapeTypeBasic.Point:
                    before = LinkPointAndFieldData(idFieldName, geometryData, fieldData);
                    after = LinkPointAndFieldData(idFieldName, geometryDataSaved, fieldDataSaved);
                    break;
                case ShapeTypeBasic.Polyline:
                    before = LinkPolylineAndFieldData(idFieldName, geometryData, fieldData, use3D);
                    after = LinkPolylineAndFieldData(idFieldName, geometryDataSaved, fieldDataSaved, use3D);
                    break;
                case ShapeTypeBasic.Polygon:
                    before = LinkPolygonAndFieldData(idFieldName, geometryData, fieldData);
                    after = LinkPolygonAndFieldData(idFieldName, geometryDataSaved, fieldDataSaved);
                    break;
                default:
                    throw new ArgumentException(TextManager.Current["MBSnapshotInvalidGeometryError", geometryType.ToString()]);
            }

            return DoCompare(idFieldName, compareFields, before, after);
        }

        /// <summary>
        /// Classifies by the runtime type of the entry value read from the map's enumerator: a
        /// GeometryPoint gives Point, any IList gives Polyline (arrays implement IList, so jagged
        /// polygon arrays land there too), anything else gives Unknown.
        /// </summary>
        private static ShapeTypeBasic DetermineShapeType(IDictionary geomap)
        {
            object first = geomap.GetEnumerator().Entry.Value;

            if (first is GeometryPoint)
            {
                return ShapeTypeBasic.Point;
            }
            else if (first is IList)
            {
                return ShapeTypeBasic.Polyline;
            }

            return ShapeTypeBasic.Unknown;
        }

        /// <summary>
        /// Builds one element per field row, so geometry entries without a row are left out; the
        /// row's id value is the key into the geometry map, and a stored value of another type
        /// makes the cast throw.
        /// </summary>
        private static List<GeoElementBase> LinkPointAndFieldData(string idColName, IDictionary geometry, DataTable fieldData)
        {
            List<GeoElementBase> pointElementList = new List<GeoElementBase>(fieldData.Rows.Count);

            foreach (DataRow row in fieldData.Rows)
            {
                PointElement pointElement = new PointElement() { PointGeometry = (GeometryPoint) geometry[row[idColName]], FieldData = row };
                pointElementList.Add(pointElement);
            }

            return pointElementList;
        }

        private static List<GeoElementBase> LinkPolylineAndFieldData(string idColName, IDictionary geometry, DataTable fieldData, bool use3D)
        {
            List<GeoElementBase> polylineList = new List<GeoElementBase>(fieldData.Rows.Count);

            foreach (DataRow row in fieldData.Rows)
            {
                GeoElementBase pe;

                // The use3D flag alone picks the element class, so the map must hold
                // GeometryPoint3D[][] values when it is set and GeometryPoint[][] otherwise, or
                // the cast throws.
                if (use3D)
                {
                    pe = new PolylineElement3D() { PolylineGeometry = (GeometryPoint3D[][])geometry[row[idColName]], FieldData = row };
                }
                else
                {
                    pe = new PolylineElement() { PolylineGeometry = (GeometryPoint[][])geometry[row[idColName]], FieldData = row };
                }

                polylineList.Add(pe);
            }

            return polylineList;
        }

        private static List<GeoElementBase> LinkPolygonAndFieldData(string idColName, IDictionary geometry, DataTable fieldData)
        {
            List<GeoElementBase> polygonElementList = new List<GeoElementBase>(fieldData.Rows.Count);

            foreach (DataRow row in fieldData.Rows)
            {
                // Polygon geometry is read as the same GeometryPoint[][] shape as 2D polylines.
                PolygonElement pe = new PolygonElement() { PolygonGeometry = (GeometryPoint[][])geometry[row[idColName]], FieldData = row };
                polygonElementList.Add(pe);
            }

            return polygonElementList;
        }

        /// <summary>
        /// Returns the names that have no matching column, using default case-sensitive string
        /// equality; e.g. names {ID, NAME, DEPTH} against columns {ID, NAME} give {DEPTH}.
        /// </summary>
        private static IEnumerable<string> ValidateFields(DataTable table, IEnumerable<string> fieldNames)
        {
            IEnumerable<string> mbDB = table.Columns.Cast<DataColumn>().Select(col => col.ColumnName);
            return fieldNames.Except(mbDB);
        }

        /// <summary>
        /// Matches elements by key value: before ids missing from after are removed, matched ids
        /// are split into unchanged and modified by the compare fields, and after ids never matched
        /// are added. Each element's change state and accept state are set as it is classified.
        /// </summary>
        private static CompareSummary<GeoElementBase> DoCompare(string keyField, List<string> compareFields, List<GeoElementBase> beforeElements, List<GeoElementBase> afterElements)
        {
            CompareSummary<GeoElementBase> compareResult = new CompareSummary<GeoElementBase>();

            // Repeated ids in either list are diverted into the summary's ignored lists here, so
            // the matching below only sees keys that were unique when the dictionary was built.
            IDictionary<object, GeoElementBase> beforeElementDict = CreateElementDictionary(keyField, beforeElements, compareResult.IgnoredBefore);
            IDictionary<object, GeoElementBase> afterElementDict = CreateElementDictionary(keyField, afterElements, compareResult.IgnoredAfter);

            foreach (KeyValuePair<object, GeoElementBase> pair in beforeElementDict)
            {
                object id = pair.Key;
                GeoElementBase beforeElement = pair.Value;
                GeoElementBase afterElement;

                // TryGetValue leaves afterElement null when the id is absent, which the deletion
                // check relies on.
                afterElementDict.TryGetValue(id, out afterElement);

                // Element was removed in the after snapshot
                if (afterElement == null)
                {
                    beforeElement.SetChangeState("DELETED");
                    compareResult.Removed.Add(beforeElement);
                    continue;
                }

                // Special case for Point, Polyline, and Polygon.  If the before element is an extreme point and
                // the after element exists, but they have different geometries then treat the after element as added.
                // Because the field data hasn't changed the accept state should be copied from the before element.

                if (beforeElement is PointElement)
                {
                    PointElement before = (PointElement) beforeElement;

                    if (IsExtremePoint(before.PointGeometry))
                    {
                        SetElementStateToAdded(compareResult, afterElementDict, id, beforeElement, afterElement);
                        continue;
                    }
                }
                else if (beforeElement is PolylineElement)
                {
                    PolylineElement before = (PolylineElement)beforeElement;

                    GeometryPoint[][] pline = before.PolylineGeometry;

                    // Only the first vertex of the first part is tested, so the geometry must have
                    // at least one part holding at least one vertex.
                    if (IsExtremePoint(pline[0][0]))
                    {
                        SetElementStateToAdded(compareResult, afterElementDict, id, beforeElement, afterElement);
                        continue;
                    }
                }
                else if (beforeElement is PolygonElement)
                {
                    PolygonElement before = (PolygonElement)beforeElement;

                    GeometryPoint[][] pline = before.PolygonGeometry;

                    if (IsExtremePoint(pline[0][0]))
                    {
                        SetElementStateToAdded(compareResult, afterElementDict, id, beforeElement, afterElement);
                        continue;
                    }
                }

                // Removing the matched id leaves afterElementDict holding only ids with no before
                // element, which the final loop marks as added.
                afterElementDict.Remove(id);

                // Equals compares only compareFields, not the id. A match resets the accept state
                // to false, while a change carries the before row's <ACCEPT> value onto the after
                // element, so that column must hold a bool in each before row reaching the else
                // branch.
                if (beforeElement.Equals(afterElement, compareFields))
                {
                    beforeElement.SetChangeState("UNMODIFIED");
                    beforeElement.SetAcceptState(false);
                    compareResult.Unchanged.Add(beforeElement);
                }
                else
                {
                    afterElement.SetChangeState(beforeElement, compareFields);
                    afterElement.SetAcceptState((bool) beforeElement.FieldData["<ACCEPT>"]);
                    // Modified keeps both versions, with the before element first.
                    compareResult.Modified.Add(new GenericPair<GeoElementBase, GeoElementBase>() { First = beforeElement, Second = afterElement });
                }
            }

            // These leftovers are appended after any extreme-point additions made inside the loop,
            // so Added lists those first.
            foreach (KeyValuePair<object, GeoElementBase> pe in afterElementDict)
            {
                pe.Value.SetChangeState("ADDED");
            }

            compareResult.Added.AddRange(afterElementDict.Values);

            return compareResult;
        }

        /// <summary>
        /// Shared by the three extreme-point branches; removing the id from afterElementDict keeps
        /// the same element from being added again by the final loop.
        /// </summary>
        private static void SetElementStateToAdded(CompareSummary<GeoElementBase> result, IDictionary<object, GeoElementBase> afterElementDict, object id,
                            GeoElementBase beforeElement, GeoElementBase afterElement)
        {
            afterElement.SetChangeState("ADDED");
            afterElement.SetAcceptState((bool)beforeElement.FieldData["<ACCEPT>"]);
            result.Added.Add(afterElement);
            afterElementDict.Remove(id);
        }

        /// <summary>
        /// Matches only the exact pair X = Double.MinValue and Y = Double.MaxValue with no
        /// tolerance, so any other coordinates, however large, give false.
        /// </summary>
        private static bool IsExtremePoint(GeometryPoint geometryPoint)
        {
            if (geometryPoint.X == Double.MinValue && geometryPoint.Y == Double.MaxValue)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keys are the boxed field values compared with object equality, so every row whose id is
        /// DBNull shares one key and counts as a duplicate. When a key turns up a second time, the
        /// stored element is removed and both elements go to duplicates, so with exactly two
        /// occurrences neither takes part in matching.
        /// </summary>
        private static IDictionary<object, GeoElementBase> CreateElementDictionary(string keyField, List<GeoElementBase> elements, IList<GeoElementBase> duplicates)
        {
            IDictionary<object, GeoElementBase> beforeElementDict = DictionaryLibrary.NewDictionary<object, GeoElementBase>(elements.Count);

            foreach (GeoElementBase ele in elements)
            {
                object keyObject = ele.FieldData[keyField];

                if (beforeElementDict.ContainsKey(keyObject))
                {
                    GeoElementBase old = beforeElementDict[keyObject];
                    beforeElementDict.Remove(keyObject);
                    duplicates.Add(old);
                    duplicates.Add(ele);
                }
                else
                {
                    beforeElementDict[keyObject] = ele;
                }
            }

            return beforeElementDict;
        }
    }
}
