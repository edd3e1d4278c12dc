/*
 * Connects model building to Bentley Map through an EC connection adapter. Map Query availability
 * is probed and cached once. A schema is chosen either from the name stored in the link or through
 * a UI dialog. Each non-struct root class carrying an ECXfm custom attribute becomes one or more
 * table links. Spatial readers pull point, curve and polygon property values out of EC instances
 * into dictionaries under the caller's key, and writers push inserted, updated or deleted
 * instances into the adapter's XFM working storage. Nearly every path goes through
 * CurrentEcConnectionAdapter, which creates an adapter lazily and only when Map Query is
 * available.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage.Xfm;
using Bentley.Geospatial.MapQuery;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Syrofen.Support.Library;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Shapefile;
using Syrofen.ModelBuilder.Support;
using IOFile = System.IO.File;

namespace Syrofen.ModelBuilder
{
    public class HmBentleyMapECExternalDatabaseType : HmECExternalDatabaseType
    {
        /// <summary>
        /// Cached result of the availability probe, shared by all instances; null means it has not
        /// been checked yet. It is assigned only by the parameterless IsBentleyMapQueryAvailable,
        /// so the first answer is kept for as long as the type is loaded.
        /// </summary>
        private static bool? s_isAvailable = null;

        /// <summary>
        /// Adapter through which schemas, classes and working storage are reached; if it is null,
        /// CurrentEcConnectionAdapter fills it on first use when Map Query is available.
        /// </summary>
        private IHmECConnectionAdapter m_ecAdapter;

        /// <summary>
        /// Creates its own Bentley Map adapter eagerly, whether or not Map Query is currently
        /// available.
        /// </summary>
        public HmBentleyMapECExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
            : this(new HmBentleyMapECConnectionAdapter(), aenumid, alabel, aextension, aconnectionString)
        { }

        /// <summary>
        /// Takes a caller-supplied adapter; a null one is replaced on first use of
        /// CurrentEcConnectionAdapter if Map Query is available.
        /// </summary>
        public HmBentleyMapECExternalDatabaseType(HmBentleyMapECConnectionAdapter connectionAdapter, HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
            : base(aenumid, alabel, aextension, aconnectionString)
        {
            m_ecAdapter = connectionAdapter;
        }

        public override bool IsTypeWritable
        {
            get { return true; }
        }

        public static bool IsBentleyMapQueryAvailable()
        {
            // Only the first call probes; the probe's error message is discarded here, so callers
            // wanting the reason use the out overload, which probes every time and never touches
            // the cache.
            if (!s_isAvailable.HasValue)
            {
                string errorMessage;
                s_isAvailable = IsBentleyMapQueryAvailable(out errorMessage);
            }

            return s_isAvailable.Value;
        }

        public static bool IsBentleyMapQueryAvailable(out string errorMessage)
        {
            bool result = false;
            errorMessage = String.Empty;

            // Any exception from the probe becomes a false result, with its message traced and
            // returned instead of propagating.
            try
            {
                result = isMapQueryAvailable();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                errorMessage = ex.Message;
            }

            return result;
        }

        // Perhaps this should be moved to the base class, although the implementation would involve a power-get in order
        // to see if the individual tables are writable. 
        #region IsTableWritable

        public override bool IsTableWritable(string tableName, IExternalDatabaseLink exdblink)
        {
            return true;
        }

        #endregion

        #region Overridden Members of HmECExternalDatabaseType

        #region PROPERTIES

        public override IHmECConnectionAdapter CurrentEcConnectionAdapter
        {
            get
            {
                // With no adapter and Map Query unavailable this returns null; TestConnection and
                // BrowseForDatabase check availability before reaching it.
                if (m_ecAdapter == null && IsBentleyMapQueryAvailable())
                {
                    m_ecAdapter = new HmBentleyMapECConnectionAdapter();
                }

                return m_ecAdapter;
            }
        }

        #endregion

        public override string DatabaseNameFor(IExternalDatabaseLink aexdblink)
        {
            // Every link gets the same localized label; the link itself is not consulted.
            return TextManager.Current["MBConnectionLabelForMap"];
        }

        public override bool TestConnection(IExternalDatabaseLink aexdblink)
        {
            // Failures are signalled by exceptions carrying localized text, so the method only
            // ever returns true.
            if (!IsBentleyMapQueryAvailable())
            {
                throw new Exception(TextManager.Current["MB.BentleyMapNotActive"]);
            }

            // An empty data source passes on the availability check alone; otherwise the stored
            // name must match an available schema name.
            if (!String.IsNullOrEmpty(aexdblink.ExternalDataSource))
            {
                // string.Equals is ordinal and case-sensitive, so a stored "Water" does not match
                // a schema named "water".
                String schemaName = CurrentEcConnectionAdapter.GetAvailableSchemaNames().FirstOrDefault(s => s.Equals(aexdblink.ExternalDataSource));
                if (schemaName == null)
                {
                    throw new Exception(TextManager.Current["MB.BentleyMapSchemaNotFound"]);
                }
            }

            return true;
        }

        public override ArrayList GetTableLinks(IExternalDatabaseLink aexdblink)
        {
            ArrayList arrayList = new ArrayList();

            // Without a resolved schema there are no classes to enumerate, so an empty list is
            // returned rather than an error.
            if (!ensureSchemaSelected(aexdblink))
            {
                return arrayList;
            }

            // A null result from GetCustomAttributes means the class lacks the ECXfm attribute and
            // is not a table candidate.
            var allClassesWithXfmCustomAttribute =
                from ecClass in CurrentEcConnectionAdapter.ECSchema.GetClasses()
                where ecClass.GetCustomAttributes("ECXfm") != null
                select ecClass;

            foreach (IECClass ecClass in allClassesWithXfmCustomAttribute)
            {
                // Struct classes and classes with base classes are skipped, so only root entity
                // classes become tables.
                if (!ecClass.IsStruct && !ecClass.HasBaseClasses)
                {
                    string[] geometryFieldNames = GetGeometryFieldNames(ecClass);
                    if (geometryFieldNames.Length > 0)
                    {
                        foreach (string geomName in geometryFieldNames)
                        {
                            // One link is made per geometry field; the last argument is true when
                            // the class has more than one, e.g. a class with two geometry fields
                            // yields two links, both created with true.
                            IExternalTableLink tableLink = CreateTableLink(aexdblink, ecClass, geomName, geometryFieldNames.Length > 1);
                            if (tableLink != null)
                            {
                                arrayList.Add(tableLink);
                            }
                        }
                    }
                    else
                    {
                        // A class without geometry fields still becomes a single link, with a null
                        // geometry field name.
                        IExternalTableLink tableLink = CreateTableLink(aexdblink, ecClass, null, false);
                        if (tableLink != null)
                        {
                            arrayList.Add(tableLink);
                        }
                    }
                }
            }

            return arrayList;
        }

        protected override bool BrowseForDatabase(IExternalDatabaseLink aexdblink, bool hasPolygonElementTypes)
        {
            bool result = false;

            // The short-circuit keeps the schema dialog from opening when Map Query is
            // unavailable; on success the schema's full name is stored in the link so
            // ensureSchemaSelected and TestConnection can resolve it later.
            if (IsBentleyMapQueryAvailable() && selectSchema())
            {
                result = true;
                aexdblink.ExternalDataSource = CurrentEcConnectionAdapter.ECSchema.FullName;
            }

            return result;
        }

        #region Spatial Data Readers

        protected override void StoreNodeGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPointDictionary map)
        {
            HmECExternalTableLink ecTableLink = (HmECExternalTableLink)tableLink;
            if (ecTableLink == null)
            {
                return;
            }

            IECPropertyValue pv = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);

            ECPointValue point = null;
            // A typed point value is used directly; otherwise a property whose extended data has
            // the HMIModelBuilderGeometryType key is unwrapped through NativeValue. Anything else
            // leaves point null, and no entry is added for this key.
            if (pv is ECPointValue)
            {
                point = (ECPointValue)pv;
            }
            else if (pv.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
            {
                // Got a property of unknown type, so try and use it based on known extended data...
                point = pv.NativeValue as ECPointValue;
            }

            if (point != null)
            {
                ECPointValue pOint = point;
                // Z is kept along with X and Y.
                map.Add(key, new ModelBuilderCoordinates(pOint.X, pOint.Y, pOint.Z));
            }
        }

        protected override void StorePolylineGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, GeometryPolylineDictionary map)
        {
            HmECExternalTableLink ecTableLink = (HmECExternalTableLink)tableLink;
            if (ecTableLink == null)
            {
                return;
            }

            IECPropertyValue pv = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);

            ModelBuilderCoordinatesList poly = null;

            // Get the Curve Property Value
            ECCurveValue ecCurve = null;
            // The curve is resolved the same way as node points, but here a missing curve still
            // produces an entry, because the key is mapped to null at the end.
            if (pv is ECCurveValue)
            {
                ecCurve = (ECCurveValue)pv;
            }
            else if (pv.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
            {
                // Got a property of unknown type, so try and use it based on known extended data...
                ecCurve = pv.NativeValue as ECCurveValue;
            }

            if (ecCurve != null)
            {
                IList segments = ecCurve.Segments;
                // lastPoint carries across segments, so when a segment starts at the vertex the
                // previous segment ended on, the joint is not added twice.
                ModelBuilderCoordinates lastPoint = null;

                poly = new ModelBuilderCoordinatesList();

                foreach (ECCurveSegmentValue segment in segments)
                {
                    if (segment is ECLineStringValue)
                    {
                        IList points = ((ECLineStringValue)segment).Points;

                        for (int i = 0; i < points.Count; i++)
                        {
                            ModelBuilderCoordinates geoPt = new ModelBuilderCoordinates((ECPointValue)points[i]);

                            // A bug in the Map Query tool means polylines can get multiple copies of the same point.
                            // Checking here to avoid it.
                            if (lastPoint == null || geoPt.Equals(lastPoint) == false)
                            {
                                poly.Add(geoPt);
                            }

                            lastPoint = geoPt;
                        }
                    }
                    else if (segment is ECArcValue)
                    {
                        ECArcValue arc = segment as ECArcValue;
                        GeometryArc3D geoArc = new GeometryArc3D(new GeometryPoint3D(arc.Center.X, arc.Center.Y, arc.Center.Z),
                                                                 new GeometryPoint3D(arc.StartPoint.X, arc.StartPoint.Y, arc.StartPoint.Z),
                                                                 new GeometryPoint3D(arc.EndPoint.X, arc.EndPoint.Y, arc.EndPoint.Z));
                        // Starting from 0.5, the stroke factor doubles until ComputeStrokeCount is
                        // at most 30; e.g. if the counts were 80 at 0.5, 40 at 1.0 and 20 at 2.0,
                        // the arc is stroked with 2.0.
                        double strokeFactor = 0.5;
                        int maximumStrokeCount = 30;
                        while (geoArc.ComputeStrokeCount(strokeFactor) > maximumStrokeCount)
                        {
                            strokeFactor *= 2.0;
                        }

                        // Stroked arc points pass the same consecutive-duplicate check as
                        // line-string points.
                        IList<GeometryPoint3D> points = geoArc.Stroke(strokeFactor);
                        for (int i = 0; i < points.Count; i++)
                        {
                            ModelBuilderCoordinates geoPt = new ModelBuilderCoordinates(points[i]);

                            // A bug in the Map Query tool means polylines can get multiple copies of the same point.
                            // Checking here to avoid it.
                            if (lastPoint == null || geoPt.Equals(lastPoint) == false)
                            {
                                poly.Add(geoPt);
                            }

                            lastPoint = geoPt;
                        }
                    }
                    else if (segment != null)
                    {
                        // Segment types other than line strings and arcs are traced and their
                        // vertices left out of the polyline.
                        TraceLibrary.WriteLine(HmTraceLevel.Informational, this, "StorePolylineGeometryForRecord", "Geometry ignored: " + segment.GetType().Name);
                    }
                }

                // Don't allow polylines with less than 2 vertices
                if (poly.Count < 2)
                {
                    poly = null;
                }
            }

            // The key is added even when poly is null, which happens when there is no curve or
            // fewer than two distinct vertices; e.g. a line string of two identical points
            // collapses to one vertex and maps to null.
            map.Add(key, poly);
        }

        protected override void StorePolygonGeometryForRecord(IExternalTableLink tableLink, IECInstance currInstance, object key, IDictionary map)
        {
            HmECExternalTableLink ecTableLink = (HmECExternalTableLink)tableLink;
            if (ecTableLink == null)
            {
                return;
            }

            IECPropertyValue pv = currInstance.GetPropertyValue(ecTableLink.SpatialGeometryFieldName);

            // Polygons come from a multipolygon, from an array value (keeping only its polygon
            // entries), or from a NativeValue multipolygon on a property flagged through extended
            // data.
            IList polygons = null;

            // Get the polygon properties
            if (pv is ECMultiPolygonValue)
            {
                ECMultiPolygonValue multiPolygon = (ECMultiPolygonValue)pv;
                polygons = multiPolygon.Polygons;
            }
            else if (pv is ECArrayValue)
            {
                polygons = new ArrayList();

                ECArrayValue ecArray = (ECArrayValue)pv;
                IEnumerator<IECPropertyValue> e = ecArray.GetEnumerator();
                while (e.MoveNext())
                {
                    if (e.Current is ECPolygonValue)
                    {
                        polygons.Add(e.Current);
                    }
                }
            }
            else if (pv.Property.ExtendedData.ContainsKey("HMIModelBuilderGeometryType"))
            {
                // Got a property of unknown type, so try and use it based on known extended data...
                ECMultiPolygonValue multiPolygon = pv.NativeValue as ECMultiPolygonValue;

                if (multiPolygon != null)
                {
                    polygons = multiPolygon.Polygons;
                }
            }

            // Only the first polygon's exterior ring is used, so holes and further polygons are
            // ignored; when no polygon is found, the map gets no entry for this key.
            if (polygons != null && polygons.Count > 0)
            {
                ECPolygonValue poly = (ECPolygonValue)polygons[0];
                IOgcCurveRing exterior = poly.Exterior;
                IList segments = exterior.BaseCurve.Segments;

                ArrayList points = new ArrayList();

                for (int j = 0; j < segments.Count; ++j)
                {
                    if (segments[j] is ECLineStringValue)
                    {
                        IList l = ((ECLineStringValue)segments[j]).Points;

                        for (int k = 0; k < l.Count; ++k)
                        {
                            // Only X and Y are kept, and only line-string segments contribute;
                            // other segment types in the ring are skipped without tracing.
                            points.Add(new GeometryPoint(((IOgc2DCoordinate)l[k]).X, ((IOgc2DCoordinate)l[k]).Y));
                        }
                    }
                }

                // An open ring with two or more points is closed by appending its first point,
                // e.g. A,B,C becomes A,B,C,A; a closed ring is stored as read.
                if (!exterior.IsClosed && points.Count > 1)
                {
                    points.Add(points[0]); // close it off
                }

                // A MapQuery polygon contains repetitive first and last vertices.
                map[key] = points;
            }
        }

        #endregion

        #region Attribute Writers

        protected override bool InsertEcInstanceAsRow(IECInstance rowToInsert)
        {
            // Writing happens only when the adapter's storage is XFM working storage; any other
            // storage, or none, makes the method return false without writing.
            ECObjectToXfmWorkingStorage storage = CurrentEcConnectionAdapter.ECStorage as ECObjectToXfmWorkingStorage;
            if (storage != null)
            {
                storage.InsertObject(rowToInsert);
                return true;
            }

            return false;
        }

        protected override bool UpdateEcInstanceAsRow(IECInstance rowToUpdate)
        {
            // Same storage rule as inserts: false means nothing was updated.
            ECObjectToXfmWorkingStorage storage = CurrentEcConnectionAdapter.ECStorage as ECObjectToXfmWorkingStorage;
            if (storage != null)
            {
                storage.UpdateObject(rowToUpdate);
                return true;
            }

            return false;
        }

        protected override bool DeleteEcInstanceAsRow(IECInstance rowToDelete, IECClass tableClass)
        {
            ECObjectToXfmWorkingStorage storage = CurrentEcConnectionAdapter.ECStorage as ECObjectToXfmWorkingStorage;
            if (storage != null)
            {
                // The reference is built from the instance id and the table class passed in, not
                // from the instance's own class.
                storage.DeleteObject(new ECInstanceReference(rowToDelete.InstanceId, tableClass));
                return true;
            }

            return false;
        }

        #endregion

        #endregion

        #region Private Methods

        private static bool isMapQueryAvailable()
        {
            // Getting a MapConnectionManagerInstance without a model open results in a crash in MapQuery due to an assumption around active design models
            return MapConnectionManager.Instance != null && MapConnectionManager.Instance.CurrentProjectConnection != null;
        }

        /// <summary>
        /// An already selected schema wins, even if it differs from the link's stored name;
        /// otherwise the stored name is passed to SelectSchemaByName, and an empty name or a failed
        /// lookup gives false.
        /// </summary>
        private bool ensureSchemaSelected(IExternalDatabaseLink dblink)
        {
            if (CurrentEcConnectionAdapter.ECSchema != null)
            {
                return true;
            }

            // At this point, we don't have an ECSchema instance. Check if we have a default schema from a previous call to
            // selectSchema. We only want to use schema from the current MapConnectionManager.CurrentProjectConnection
            if (!String.IsNullOrEmpty(dblink.ExternalDataSource) &&
                CurrentEcConnectionAdapter.SelectSchemaByName(dblink.ExternalDataSource))
            {
                return true;
            }

            return false;
        }
        private bool selectSchema()
        {
            // The sequence is lazy, so each enumeration (SingleOrDefault here, then the dialog)
            // builds fresh SchemaAdapter wrappers.
            IEnumerable<IHmECSchemaAdapter> adapters = CurrentEcConnectionAdapter.GetAvailableSchemas().Select(schema => new SchemaAdapter(schema)).Cast<IHmECSchemaAdapter>();

            IHmECSchemaAdapter currentSchemaAdapter = null;

            if (CurrentEcConnectionAdapter.ECSchema != null)
            {
                // Because the wrappers are new objects, preselection compares the wrapped schema
                // references.
                currentSchemaAdapter = adapters.SingleOrDefault(adapter =>
                                                                adapter is SchemaAdapter &&
                                                                ((SchemaAdapter)adapter).Schema ==
                                                                CurrentEcConnectionAdapter.ECSchema);
            }

            // The schema changes only when the dialog returns true with a SchemaAdapter selected;
            // on cancel the current schema stays in place.
            if (HmModelBuilderUICallbackManager.UICallback.ShowAvailableECSchemas(adapters, ref currentSchemaAdapter) && currentSchemaAdapter is SchemaAdapter)
            {
                CurrentEcConnectionAdapter.ECSchema = ((SchemaAdapter)currentSchemaAdapter).Schema;
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Presents an EC schema to the schema selection dialog; equality is by wrapped schema
        /// reference, not by name or version.
        /// </summary>
        public class SchemaAdapter : IHmECSchemaAdapter
        {
            private IECSchema m_schema;

            public SchemaAdapter(IECSchema schema)
            {
                m_schema = schema;
            }

            public IECSchema Schema
            {
                get { return m_schema; }
            }

            #region IHmECSchemaAdapter Members

            public string Name
            {
                // The dialog shows the display label, while BrowseForDatabase stores the schema's
                // FullName in the link.
                get { return m_schema.DisplayLabel; }
            }

            public string Description
            {
                get { return m_schema.Description; }
            }

            public int VersionMajor
            {
                get { return m_schema.VersionMajor; }
            }

            public int VersionMinor
            {
                get { return m_schema.VersionMinor; }
            }

            /// <summary>
            /// This overload does not override object.Equals, so collections that use default
            /// equality still compare wrappers by reference.
            /// </summary>
            public bool Equals(IHmECSchemaAdapter adapter)
            {
                return adapter is SchemaAdapter && m_schema == ((SchemaAdapter)adapter).Schema;
            }

            #endregion
        }
    }
}
