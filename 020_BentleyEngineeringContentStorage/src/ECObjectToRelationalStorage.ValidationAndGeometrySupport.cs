using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using System.Diagnostics;
using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Geospatial.Support;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.TopologyPosting;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;


namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage {
    /// <summary>
    /// Implementation of IECObjectToRelationalStorage
    /// </summary>
    public partial class ECObjectToRelationalStorage : ECStorage, IECObjectToRelationalStorage, IECObjectToPermanentStorage, IECDump, IECUpdateableStorage, IECInsertableStorage, IECDeleteableStorage, IECRetrieveableStorage, IECLogicalGroupHandler, IECQueryableStorage, IECVersionedStorage, IECFilterableSchemaStorage, IECSchemaStorage, IECSpatialStorage2, IECSpatialStorage, IECTemporalStorage, IECSpatialDataAssociationProvider, IECValidatingStorage, IECGISPropertyStorage, IECStorage {

        private static int m_structFetchCount = InitFetchCount();

        private static bool m_useMultiThreadedInstanceCursor = InitMultiThreadedInstanceCursorFlag();

        /// <summary>
        /// Gets the mapped classes of all domain classes that are stored in the given table.
        /// </summary>
        /// <param name="tableName">The table name, optionally qualified.</param>
        /// <returns>The list of <see cref="ECDbMappedClass"/> objects that use the table.</returns>
        private IList GetMappedClassesForTable(string tableName) {
            ArrayList mappedClasses = new ArrayList();
            // Keeps only the part after the last dot, so "owner.table" becomes "table"; a name
            // with no dot has LastIndexOf of -1 and is used whole.
            string unqualifiedTableName = tableName.Substring(tableName.LastIndexOf('.') + 1);
            IECClass[] domainClasses = m_schema.GetDomainClasses();
            foreach (IECClass ecClass in domainClasses) {
                // Structs and non-domain classes have no table mapping of their own and are
                // skipped.
                if (ecClass.IsDomainClass && !ecClass.IsStruct) {
                    ECDbMappedClass mappedClass = GetDbMappedClass(ecClass);
                    // A class matches if its tables hold either the name as given or the
                    // unqualified name, so a qualified and an unqualified caller find the same
                    // classes.
                    if (mappedClass.Tables[tableName] != null || mappedClass.Tables[unqualifiedTableName] != null) {
                        mappedClasses.Add(mappedClass);
                    }
                }
            }
            return mappedClasses;
        }

        /// <summary>
        /// Serializes an instance to an XML string.
        /// </summary>
        /// <param name="instance">The instance to serialize.</param>
        /// <returns>The XML string.</returns>
        private static string SerializeInstance(IECInstance instance) {
            ECInstanceXmlStringWriter writer = new ECInstanceXmlStringWriter();
            return writer.Serialize(instance);
        }

        /// <summary>
        /// A shared technique used to generate the instance ID of an instance to be inserted.  
        /// </summary>
        /// <param name="container">The property values of the instance.</param>
        /// <returns>The instance ID built from the primary key values, or null if the class has no primary key.</returns>
        public string GetInstanceIdFromPropertyValues(IECNamedValueContainer container) {
            IList<string> primaryKeyPropertyNames;
            // Classes without a primary key yield null, and the inserting handler then leaves the
            // instance ID as it was.
            if (!KeyConstraintHelper.TryGetPrimaryKeyPropertyNames(container.ClassDefinition, out primaryKeyPropertyNames)) {
                return null;
            }
            return InstanceIdConverter.Default.BuildInstanceId(container, primaryKeyPropertyNames);
        }

        /// <summary>
        /// A <see cref="ECInsertingObject" /> event handler which assigns the instance ID of a newly inserted instance
        /// from its primary key values, if the class has a primary key.
        /// </summary>
        public static void SetInstanceIdFromObjectIdEventHandler(IECInsertableStorage eventGenerator, ECInsertingObjectEventArgs args) {
            // Only this storage type can build IDs from key values; events raised by any other
            // storage are ignored.
            ECObjectToRelationalStorage storage = eventGenerator as ECObjectToRelationalStorage;
            if (storage == null) {
                return;
            }
            string instanceId = storage.GetInstanceIdFromPropertyValues(args.Instance);
            // An empty or null ID never overwrites the ID the instance already carries.
            if (instanceId != null && instanceId.Length > 0) {
                args.Instance.InstanceId = instanceId;
            }
        }

        #region IECSchemaStorage Members

        /// <summary>
        /// Gets an <see cref="IECSchemaObjectInfo">information array</see> about the top-level objects in this ECObjective object.
        /// </summary>
        /// <param name="excludeObjectsNotOwnedByCaller"></param>
        /// <param name="excludeObjectsWithVectorGeometry"></param>
        /// <param name="excludeObjectsWithRasterGeometry"></param>
        /// <param name="excludeTopologicalObjects"></param>
        /// <param name="excludeNonSpatialObjects"></param>
        /// <returns></returns>
        public IECSchemaObjectInfo[] QuerySchemaObjectInfo(bool excludeObjectsNotOwnedByCaller, bool excludeObjectsWithVectorGeometry, bool excludeObjectsWithRasterGeometry, bool excludeTopologicalObjects, bool excludeNonSpatialObjects) {
            IECSchemaObjectInfo[] name =  m_relationalStorageSession.QuerySchemaObjectInfo(excludeObjectsNotOwnedByCaller, excludeObjectsWithVectorGeometry, excludeObjectsWithRasterGeometry, excludeTopologicalObjects, excludeNonSpatialObjects);

            // Names are rewritten in place on the returned objects; two raw names that differ only
            // in illegal characters can end up equal.
            SetNames(name);

            return name;
        }

        /// <summary>
        /// Post-processes the names of objects that were retrieved in the <see cref="QuerySchemaObjectInfo"/> method.
        /// All names are passed through <see cref="ECSchemaUpdater.ReplaceIllegalECObjectCharacters"/> to make sure there are no
        /// characters that are not valid for ECNames.  
        /// NOTE:  This will not guarantee that all names are unique is there were duplicates prior to calling this method 
        /// </summary>
        /// <param name="schemaObjects">Input and output array whos names are processed.  Values are overwritten in place.</param>
        private void SetNames(IECSchemaObjectInfo[] schemaObjects) {
            foreach (IECSchemaObjectInfo obj in schemaObjects) {
                obj.Name.Name = ECSchemaUpdater.ReplaceIllegalECObjectCharacters(obj.Name.Name);
            }
        }

        /// <summary>
        /// Array of objects by type and name that this <see cref="IECSchemaStorage"/> instance is restricted to.
        /// </summary>
        public IECSchemaObjectId[] AllowedSchemaObjects {
            get {
                return m_allowedSchemaObjects;
            }
            set {
                m_allowedSchemaObjects = value;
            }
        }

        #endregion


        /// <summary>
        /// Controls whether instance returned by read operations will include referenced instances
        /// </summary>
        public bool IncludeRelatedObjects {
            get {
                return m_includeRelatedObjects;
            }
            set {
                m_includeRelatedObjects = value;
            }
        }


        /// <summary>
        /// EventHandler that forwards cancel requests to the underlying <see cref="IECRelationalStorageSession"/>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleCancelRequested(object sender, CancelRequestedEventArgs e) {
            // Locks on the session so a cancel request cannot interleave with other code that
            // locks the same session object.
            lock(m_relationalStorageSession) {
                m_relationalStorageSession.RequestCancel();
            }
        }


        #region IECValidatingStorage Members

        /// <summary>
        /// Notifies the system that the validation of an object has been performed.
        /// </summary>
        public event ECValidatedObjectEventHandler ValidatedObject {
            // Synchronized accessors lock the instance, so adding and removing handlers from
            // several threads does not lose a subscription.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                ag += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                ag -= value;
            }
        }

        /// <summary>
        /// Notifies the system that the validation of an object is about to be performed.
        /// </summary>
        public event ECValidatingObjectEventHandler ValidatingObject {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                ah += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                ah -= value;
            }
        }

        /// <summary>
        /// Validates multiple instances.
        /// </summary>
        /// <param name="cursor">The cursor</param>
        /// <returns>The <see cref="KeyValuePair{Instance,Messages}"/>.</returns>
        public IEnumerator<KeyValuePair<IECInstance, IEnumerator<ECValidationMessage>>> Validate(IECInstanceCursor cursor) {
            // Each instance is validated only when the caller advances the enumerator, and the
            // cursor is read lazily, so abandoning the loop leaves the rest unread.
            IECInstance instance = cursor.Read();
            while (instance != null) {
                yield return new KeyValuePair<IECInstance, IEnumerator<ECValidationMessage>>(instance, this.Validate(instance));
                instance = cursor.Read();
            }
        }

        /// <summary>
        /// Validates an instance.
        /// </summary>
        /// <param name="instance">The instance</param>
        /// <returns>A list of validation messages</returns>
        public System.Collections.Generic.IEnumerator<ECValidationMessage> Validate(IECInstance instance) {
            ECValidatingObjectEventArgs validatingEvent = new ECValidatingObjectEventArgs(instance);
            // Listeners run first and may put messages into the event arguments; database messages
            // are appended to that same list afterwards.
            if (this.ah != null) {
                this.ah(this, validatingEvent);
            }

            System.Collections.Generic.IList<ECValidationMessage> resultMsgs = validatingEvent.Messages;

            // Validates the instance against the database.
            if (RelationalStorageSession is IECValidatingRelationalStorageSession) {
                ECDbMappedClass mapping = GetDbMappedClass(instance.ClassDefinition);
                foreach (ECValidationMessage dbMsg in ValidateAllProperties(instance, mapping))
                {
                    resultMsgs.Add(dbMsg);
                }
            }

            // The validated event receives the full list, including the database messages.
            ECValidatedObjectEventArgs validatedEvent = new ECValidatedObjectEventArgs(instance, resultMsgs);
            if (this.ag != null) {
                this.ag(this, validatedEvent);
            }

            return resultMsgs.GetEnumerator();
        }

        private System.Collections.Generic.IEnumerable<ECValidationMessage> ValidateAllProperties(IECNamedValueContainer instance, ECDbMappedClass mapping) {
            IECValidatingRelationalStorageSession validatingSession = this.m_relationalStorageSession as IECValidatingRelationalStorageSession;
            foreach (IECPropertyValue propVal in instance) {
                IECProperty prop = propVal.Property;
                // Properties with a column are checked directly; other properties are checked only
                // when they are struct arrays, by recursing into each struct with the struct class
                // mapping.
                if (mapping.ColumnDefinitions.Contains(prop)) {
                    IECColumnDefinition col = mapping.ColumnDefinitions[prop] as IECColumnDefinition;
                    bool useCompositeSurface = false;
                    // Geometry columns need the composite-surface flag from the property mapping;
                    // for all other types the flag stays false.
                    if (col.DataType == ECRelationalDataTypes.RELDATATYPE_Geometry) {
                        // primitive is also a geometry property; need extra information for validation
                        ECDbTableInfo tbl;
                        ECDbPrimitivePropertyWithInstructions map;
                        mapping.FindTableAndProperty(out tbl, out map, prop.Name, null);
                        useCompositeSurface = map.UseCompositeSurface;
                    }
                    foreach (ECValidationMessage message in validatingSession.Validate(propVal, col, useCompositeSurface)) {
                        yield return message;
                    }
                } else {
                    IECStructArrayValue sav = propVal as IECStructArrayValue;
                    if (sav != null) {
                        // The element type of a struct array is expected to be a class; any other
                        // element type gets no validation.
                        IECClass structClass = (sav.Property.Type as IECArrayType).ElementType as IECClass;
                        if (structClass != null) {
                            ECDbMappedClass structMapping = GetDbMappedClass(structClass);
                            foreach (IECStructValue structVal in sav.ContainedValues) {
                                foreach (ECValidationMessage message in ValidateAllProperties(structVal, structMapping)) {
                                    yield return message;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        
        #region IECGISPropertyStorage Members

        /// <summary>
        /// Updates the GIS metadata of a schema using the specified class.
        /// </summary>
        /// <param name="ecClass">The class.</param>
        public void UpdateGISMetadata(IECClass ecClass) {

            GISPropertyManager manager = new GISPropertyManager(this.ECSchema);

            // The scan stops at the first property that has GIS metadata: version 1.0 or higher
            // means the class is taken as current and nothing is written; a lower version leads to
            // a rewrite.
            foreach (IECProperty prop in ecClass) {
                GISPropertyAttribute gisProperty = manager.GetGISPropertyMetadata(prop);
                if (gisProperty != null) {
                    // if GIS metadata exists for any one of the properties then we stop with the
                    // understanding that if the GIS metadata exists for one property then it will exist
                    // for all other spatial capable props.

                    // This check is not really efficient in that change in the AttributeVerion
                    // would not trigger a metadata update for tables with some spatial capable properties.
                    // However since most of the cases treat the tables as all spatial capable (or not),
                    // I won't invest the effort to improve this method.
                    if (gisProperty.AttributeVersion >= 1.0) {
                        // A class with only some spatial properties carrying current metadata is
                        // not refreshed for the others.
                        return;
                    } else {
                        break;
                    }
                }
            }

            ECDbMappedClass dbClass = GetDbMappedClass(ecClass);
            IECSchemaObjectId[] objectIds = new IECSchemaObjectId[] { new ECSchemaUpdater.TableNameSchemaObjectId(dbClass.PrimaryTable.TableName, ecClass) };

            IECTableInfo[] tableInfo = RelationalStorageSession.GetTableInfo(ECPrivilege.RELPRIVILEGE_None, objectIds, false);
            // Only the first table returned is used, which matches the single ID requested for the
            // primary table.
            IECTableInfo tbl = tableInfo[0];
            foreach (IECColumnInfo col in tbl.Columns) {
                foreach (DictionaryEntry pair in dbClass.ColumnDefinitions) {
                    IECColumnDefinition columnDefinition = pair.Value as IECColumnDefinition;
                    // A column matches a property only when both column name and table name agree;
                    // each column is matched to at most one property.
                    if ((columnDefinition.ColumnName == col.ColumnName) && (columnDefinition.TableName == col.TableName)) {                    
                        IECProperty prop = pair.Key as IECProperty;
                        if (prop != null) {
                            // A missing sampled type is stored as an empty string, not null.
                            string sampleTypeForColumn = (col.SampledTypeForColumn != null) ? col.SampledTypeForColumn.ToString() : String.Empty;
                            GISPropertyAttribute gisProperty = new GISPropertyAttribute(
                                                                                        col.DefaultValue,
                                                                                        col.Editable,
                                                                                        col.DataType == ECRelationalDataTypes.RELDATATYPE_Geography,
                                                                                        col.Length,
                                                                                        col.Nullable,
                                                                                        col.Precision,
                                                                                        col.Scale,
                                                                                        sampleTypeForColumn,
                                                                                        col.NumberOfSpatialDimensions,
                                                                                        col.Tolerance,
                                                                                        1.0);
                            manager.SetGISPropertyMetadata(prop, gisProperty);
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region List of supported geometry type names

        /// <summary>
        /// Get list of geometry types, by OGC element name, for which this storage supports persistence (storage and retrieval).<br/>
        /// Note that if the underlying <see cref="RelationalStorageSession"/> is null, the list of supported geometry types is null as well.
        /// </summary>
        /// <returns>List of OGC-based names of supported geometry types, may be NULL.</returns>
        /// <remarks>
        /// <para>
        /// See <see cref="RelationalStorageSession"/> for what could lead to it being null.</para>
        /// 
        /// <para>It shall be noted that for the exact same type of geometry, such as a true arc (an instance of <see cref="ECCircularArc"/>), 
        /// there may exist multiple names, such as <c>ellipticalArc</c> or <c>circularArc</c>.</para>
        /// 
        /// Short (and medium) OGC element names that geometry types may map to:
        /// <list type="bullet">
        ///		<item>point for instances of <see cref="ECPoint"/> and <see cref="ECMultiPoint"/>;</item>
        ///		<item>bSplineCurve for instances of <see cref="ECCurve"/> and <see cref="ECMultiCurve"/>;</item>
        ///		<item>lineString for instances of <see cref="ECLineString"/> and <see cref="ECMultiLineString"/>;</item>
        ///		<item>polygon for instances of <see cref="ECPolygon"/> and <see cref="ECMultiPolygon"/>;</item>
        ///		<item>circularArc for instances of <see cref="ECCircularArc"/>;</item>
        ///		<item>ellipticalArc for instances of <see cref="ECEllipticalArc"/>.</item>
        /// </list>
        /// </remarks>
        public System.Collections.Generic.ICollection<string> SupportedGeometryTypes {
            get {
                // Built on first use and cached; while the session is null, null is returned and
                // no retry is cached, so a session set later still gets a list.
                if (null == m_supportedGeometryTypes && null != this.RelationalStorageSession) {
                    this.InitializeSupportedGeometryTypes();
                }
                return m_supportedGeometryTypes;
            }
        }

        /// <summary>
        /// Initializes m_supportedGeometryTypes.<br/>
        /// If the underlying <see cref="RelationalStorageSession"/> is null, the list of supported geometry types is set to null.
        /// </summary>
        private void InitializeSupportedGeometryTypes() {
            if (null == this.RelationalStorageSession) {
                m_supportedGeometryTypes = null;
                return;
            }

            IList<string> li = new List<string>();
            // Arc and spline names are added only when the session reports support; the remaining
            // names are always present.
            if (this.RelationalStorageSession.SupportsEllipticalArcs) {
                li.Add("ellipticalArc");
            }
            if (this.RelationalStorageSession.SupportsCircularArcs) {
                li.Add("circularArc");
            }
            if (this.RelationalStorageSession.SupportsBSplineCurves) {
                li.Add("bSplineCurve");
            }
            // Everything below must be equivalent to the relational DB schema which we know to support everything nested here
            li.Add("point");
            li.Add("polygon");
            li.Add("multipolygon");
            li.Add("multipoint");
            li.Add("multiline");
            li.Add("lineString");

            m_supportedGeometryTypes = li;
        }

        #endregion

        #region Checking for supported geometry types

        /// <summary>
        /// Check if particular geometry is supported using one of its allowed types.<br/>
        /// Specifying any type that is not returned by <see cref="SupportedGeometryTypes"/> must be checked using <see cref="IsGeometryTypeSupported(string,IECProperty)">call with different signature</see>.
        /// </summary>
        /// <param name="geometryType">Geometry type. Supported types are <c>point</c>, <c>polygon</c>, <c>multipolygon</c>, <c>multipoint</c>, <c>multiline</c>, <c>bSplineCurve</c>, and the "<c>lineString</c>" type.</param>
        /// <param name="geomProperty">The <see cref="IECProperty"/> instance containing the geometry. This method may check for geometry type conversion, setting of filter(s), etc.</param>
        /// <returns><c>true</c> if the specific geometry type is supported; <c>false</c> otherwise.</returns>
        /// <remarks>
        /// <para>Parameter <c>geomProperty</c>: In multi-threaded environments, it is possible that supported geometry types change asynchronously
        /// to checking the result.</para>
        /// </remarks>
        public bool IsGeometryTypeSupported(string geometryType, IECProperty geomProperty) {
            // Requires SupportedGeometryTypes to be non-null; with no session this throws a
            // NullReferenceException.
            if (!this.SupportedGeometryTypes.Contains(geometryType)) {
                // For example, if relational storage session does not support true (aka. circular) arc.
                // Reflected in the analysis of support for conversion into type, below.
                return false;
            }

            // Checks if requested geometry type can be converted into what the underlying property has.
            if (!this.IsGeometryTypeSupported(geometryType, geomProperty.Type)) {
                // applies to all RelationalStorageSession's...
                return false;
            }

            // Oracle work-around.
            if (this.RelationalStorageSession.GetType().FullName.IndexOf("Oracle", StringComparison.InvariantCultureIgnoreCase) > 0) {
                /*
                 * Support for true arcs and splines varies with whether the data is in 2D or 3D.
                 */
                switch (geometryType) {
                    case "circularArc":
                    case "ellipticalArc":
                    case "bSplineCurve":
                        // Oracle has no support for true arcs in 3-dimensional geometries
                        // EC's arcs are always 3D independent on how they are defined (by other 3 points or by center&radius, etc.)
                        if (this.IsGeometryIdentifiedAs3d(geomProperty)) {
                            return false;
                        }
                        return this.IsGeometrySupportedForSpatialReference(geometryType, geomProperty);
                }
                // Points, lines and polygons need no extra Oracle check.
                return true;
            }
            return true;
        }

        /// <summary>
        /// Analogous to <see cref="IsGeometryTypeSupported(string,IECProperty)"/>, but given the geometry type it returns whether 
        /// the geometry can be converted into that type without losing information.<br/>
        /// Note that there is no distinction between 2D or 3D-ness.
        /// </summary>
        private bool IsGeometryTypeSupported(string geometryType, IECType geomPropertyType) {
            System.Diagnostics.Debug.Assert(null != geomPropertyType);

            // Note that it does not check relation between the type name, which by current design MUST be a valid ECChangeableGeometry type
            if (geomPropertyType is ECChangeableGeometry) {
                return true;
            }

            switch (geometryType) {
                case "ellipticalArc":
                case "circularArc":
                case "bSplineCurve":
                    // all these types are of kind OGCCurveType_Curve
                    // Implementation is based on EC classes, just like we do for math's geometry, not XML (ECChangeableGeometry deals with XML)
                    // There is no distinction between an arc in 3D (same canZ=1) and one in 2D (canZ=0).
                    return (geomPropertyType is ECCurve || geomPropertyType is ECLineString || geomPropertyType is ECMultiCurve || geomPropertyType is ECPolygon || geomPropertyType is ECMultiPolygon);

                case "lineString":
                    return (geomPropertyType is ECCurve || geomPropertyType is ECLineString || geomPropertyType is ECMultiCurve);
                case "point":
                    return (geomPropertyType is ECPoint || geomPropertyType is ECMultiPoint);
                case "polygon":
                    return (geomPropertyType is ECPolygon || geomPropertyType is ECMultiPolygon);
                case "multipolygon":
                    return (geomPropertyType is ECMultiPolygon);
                case "multipoint":
                    return (geomPropertyType is ECMultiPoint);
                case "multiline":
                    return (geomPropertyType is ECMultiCurve);
                default:
                    System.Diagnostics.Debug.Assert(false, "unexpected call of method; argument must have been pre-checked.");
                    // Unknown names count as supported in release builds; the public overload
                    // first screens them against SupportedGeometryTypes.
                    return true;
            }
            // Not reached.
        }

        /// <summary>
        /// Specialized Oracle-specific check whether supported geometry type is identified as having 3-dimensions. 
        /// Oracle doesn't support arc, circle and spline for three-dimensional geometry. 3-arc has no distinction between being 2D or 3D.<br/>
        /// </summary>
        private bool IsGeometryIdentifiedAs3d(IECProperty geomProperty) {
            IECInstance gisProperty = geomProperty.GetCustomAttributes("GISProperty");
            // Without GIS metadata the property is treated as 2D.
            if (null == gisProperty) {
                return false;
            }

            IECPropertyValue spatialDimension = gisProperty.FindPropertyValue("spatialDimensions", false, false, false);
            // Only a known dimension below 3 counts as 2D; a missing or null dimension counts as
            // 3D.
            if (null != spatialDimension && !spatialDimension.IsNull && spatialDimension.IntValue < 3) {
                return false;
            }
            return true;
        }

        private bool IsGeometrySupportedForSpatialReference(string geometryType, IECProperty geomProperty) {
            IECInstance dbMapping = geomProperty.GetCustomAttributes("ECRelationalDbMapping");
            if (null == dbMapping) {
                // Property is not mapped; then it's just now known to what column it's mapped and which spatial reference system it will use. 
                // Can't check; assume support for the desired type...
                return true;
            }

            IECPropertyValue spatialRef = dbMapping.FindPropertyValue("spatialReferenceId", false, false, false);
            // With no positive spatial reference ID, support is assumed.
            if (null == spatialRef || spatialRef.IsNull || spatialRef.IntValue <= 0) {
                // Even if property is mapped, no spatial reference system is defined yet. Can't check...
                return true;
            }

            bool supports = false;
            IECSpatialReferenceStorageSession session = this.RelationalStorageSession as IECSpatialReferenceStorageSession;
            if (null == session) {
                System.Diagnostics.Debug.Assert(false, "RelationalStorageSession is no IECSpatialReferenceStorageSession");
                // A session that cannot answer per spatial reference refuses the type in release
                // builds.
                return false;
            }

            switch (geometryType) {
                case "circularArc":
                    // The spatial reference ID is passed to the session as a string.
                    supports = session.SupportsCircularArcsForSpatialReference(spatialRef.StringValue);
                    break;
                case "ellipticalArc":
                    supports = session.SupportsEllipticalArcsForSpatialReference(spatialRef.StringValue);
                    break;
                case "bSplineCurve":
                    supports = session.SupportsBSplineCurvesForSpatialReference(spatialRef.StringValue);
                    break;
                default:
                    return true;
            }
            return supports;
        }

        #endregion

		#region ECVersionUtilityClasses
		
		/// <summary>
		/// Holds one mapped class together with its array values; the first value is added in the
		/// constructor and more can be appended through ArrayValues.
		/// </summary>
		private class ArrayMappingPair {
			private IList<IECArrayValue> m_arrayValues;
			private ECDbMappedClass m_mappedClass;
			public ArrayMappingPair(IECArrayValue arrayValue, ECDbMappedClass mappedClass) {
				m_mappedClass = mappedClass;
				m_arrayValues = new List<IECArrayValue>();
				m_arrayValues.Add(arrayValue);
			}
			public IList<IECArrayValue> ArrayValues { 
				get { return m_arrayValues; }
			}
			public ECDbMappedClass MappedClass {
				get { return m_mappedClass; }
			}
		}
		


		#region ECVersionLockInfo
		/// <summary>
		/// Enumerating yields the per-user lock entries held in UserLockInfo.
		/// </summary>
		private class ECVersionLockInfo : IECVersionLockInfo, System.Collections.IEnumerable  {
		    private string				m_versionName;
			private IList				m_userLockInfoList;

			public ECVersionLockInfo () { m_userLockInfoList = new System.Collections.ArrayList(); }

			public string   VersionName {
				get  { return(m_versionName); }
				set  { m_versionName = value; }
			}

			internal IList  UserLockInfo {
				get  { return(m_userLockInfoList); }
			}
			#region System.Collections.IEnumerable Members

			public System.Collections.IEnumerator GetEnumerator() { return (m_userLockInfoList.GetEnumerator()); }

			#endregion

		}
		#endregion // "ECVersionLockInfo class"

		#region ECUserLockInfo
		/// <summary>
		/// Enumerating yields the per-instance lock entries held in InstanceLockInfo.
		/// </summary>
		private class ECUserLockInfo : IECUserLockInfo, System.Collections.IEnumerable  {
		    private string				m_userName;
			private IList				m_instanceLockInfoList;

			public ECUserLockInfo () { m_instanceLockInfoList = new System.Collections.ArrayList(); }

			public string   Owner {
				get  { return(m_userName); }
				set  { m_userName = value; }
			}

			internal IList  InstanceLockInfo {
				get  { return(m_instanceLockInfoList); }
			}
			#region System.Collections.IEnumerable Members

			public System.Collections.IEnumerator GetEnumerator() { return (m_instanceLockInfoList.GetEnumerator()); }

			#endregion
		}
		#endregion // "ECUserLockInfo class"

		#region ECInstanceLockInfo
		private class ECInstanceLockInfo : IECInstanceLockInfo  {
			private IECInstanceReference				m_instanceRef;
			private IECLockInfo							m_lockInfo;

			public ECInstanceLockInfo () {  }

			public IECInstanceReference InstanceRef {
				get  { return(m_instanceRef); }
				set  { m_instanceRef = value; }
			}

			public IECLockInfo LockInfo { 
				get { return(m_lockInfo); }
				set { m_lockInfo = value; }
			}
		}
		#endregion // "ECInstanceLockInfo class"
		#endregion //"ECVersionUtilityClasses"
    }
}
