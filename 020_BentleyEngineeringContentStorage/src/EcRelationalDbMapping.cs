/*
 * Moves an ECRelationalDbMapping custom attribute between an ECObjects instance and a set of
 * nullable fields, where null stands for "property absent". For reading,
 * PopulateFromECCustomAttribute records the schema and owning container, then reads each named
 * property through typed Get helpers; a missing, null or unparsable value becomes null. For
 * writing, SetValueOfECCustomAttribute first requires that a schema and container are both known,
 * then pushes each field back through Set helpers. These helpers remove the property when the
 * field is null (or an empty string) and otherwise create or update it. The class-level and
 * property-level constructors each fill only their own subset of fields. A default-constructed
 * instance stays uninitialized, so writes and GetECCustomAttributeClass throw until a populate
 * call supplies the schema and container.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;
using System;
using Bentley.Geospatial.Support;

    /// <summary>
    /// Wrapper for ECDbMapping instances
    /// </summary>
    public sealed class ECRelationalDbMapping :
        EncapsulatedECCustomAttribute<IExtensibleMetadata, ECRelationalDbMapping>
    {

#region private member variables
        
        /// <summary>
        /// Schema that GetECCustomAttributeClass indexes to find the attribute class. Together with
        /// m_container it decides IsInitialized.
        /// </summary>
        private IECSchema m_schemaOfCustomAttribute;       

        /// <summary>
        /// Owner of the attribute. It stays null after the default constructor, and it can also end
        /// up null after populate if the holder is not a container; either case keeps the instance
        /// uninitialized.
        /// </summary>
        private IECCustomAttributeContainer m_container;
        
        // attribute members
        private String m_tableName;
        /// <summary>
        /// Null means the property was absent (or null) when read. On a write, a null field removes
        /// the property instead of writing a default value.
        /// </summary>
        private double? m_cascadeRank  = null;
        private String m_columnName;
        private String m_columnType;
        private String m_rotationColumnName;
        private String m_rotationColumnUnits;
        private string m_xScaleColumnName;
        private string m_yScaleColumnName;
        private bool? m_isComponent = null;
        private bool? m_isFeature = null;
        private bool? m_isSpatial = null;
        private bool? m_isHidden = null;
        private bool? m_allowNonPlanar = null;
        private bool? m_isHorizontal = null;
        private bool? m_useCompositeSurfaces = null;
        private int? m_spatialReferenceId = null;
        private bool? m_doNotFilter = null;
        private string m_temporalSupport;
        private string m_generator;
        private bool? m_useGuid;
        private bool? m_isView = null;
#endregion
        
#region private constants
        private static String DBCUSTATTRPROPNAME_TableName = "TableName";
        private static String DBCUSTATTRPROPNAME_CascadeRank = "CascadeRank";
        private static String DBCUSTATTRPROPNAME_ColumnName = "ColumnName";
        private static String DBCUSTATTRPROPNAME_ColumnType = "ColumnType";
        private static String DBCUSTATTRPROPNAME_RotationColumnName = "RotationColumnName";
        private static String DBCUSTATTRPROPNAME_RotationColumnUnits = "RotationColumnUnits";
        private static String DBCUSTATTRPROPNAME_XScaleColumnName = "XScaleColumnName";
        private static String DBCUSTATTRPROPNAME_YScaleColumnName = "YScaleColumnName";
        /// <summary>
        /// m_isComponent is read and written under the "isClassKey" property name, not a name
        /// matching the field.
        /// </summary>
        private static String DBCUSTATTRPROPNAME_IsComponent = "isClassKey";
        private static String DBCUSTATTRPROPNAME_IsSpatial = "isSpatial";
        private static String DBCUSTATTRPROPNAME_IsHidden = "isHidden";
        private static String DBCUSTATTRPROPNAME_AllowNonPlanar = "allowNonPlanar";
        private static String DBCUSTATTRPROPNAME_IsHorizontal = "isHorizontal";
        private static String DBCUSTATTRPROPNAME_IsFeature = "isFeature";
        private static String DBCUSTATTRPROPNAME_IsView = "isView";
        private static String DBCUSTATTRPROPNAME_UseCompositeSurface = "useCompositeSurfaces";
        private static String DBCUSTATTRPROPNAME_DoNotFilter = "doNotFilter";
        private static String DBCUSTATTRPROPNAME_SpatialReferenceId = "spatialReferenceId";
        private static String DBCUSTATTRPROPNAME_TemporalSupport = "temporalSupport";
        private static String DBCUSTATTRPROPNAME_Generator = "Generator";
        private static String DBCUSTATTRPROPNAME_UseGuid = "UseGuid";
#endregion
        private static String DBCUSTATTRNAME_ECDbMapping = "ECRelationalDbMapping";

#region constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ECRelationalDbMapping()
        {
        }

        /// <summary>
        /// Constructor for an ECDbMapping instance attached to an IECClass
        /// </summary>
        /// <param name="schemaOfBackingCustomAttribute"></param>
        /// <param name="container"></param>
        /// <param name="cascadeRank"></param>
        /// <param name="entityName"></param>
        /// <param name="rotationColumnName"></param>
        /// <param name="rotationColumnUnits"></param>
        /// <param name="xScaleColumnName"></param>
        /// <param name="yScaleColumnName"></param>
        /// <param name="doNotFilter"></param>
        /// <param name="isFeature"></param>
        /// <param name="isView"></param>
        /// <param name="isComponent"></param>
        /// <param name="temporalSupport"></param>
        public ECRelationalDbMapping(IECSchema schemaOfBackingCustomAttribute,
                                                IECClass container,
                                                double? cascadeRank,
                                                String entityName,
                                                String rotationColumnName,
                                                String rotationColumnUnits,
                                                String xScaleColumnName,
                                                String yScaleColumnName,
                                                bool? doNotFilter,
                                                bool? isFeature,
                                                bool? isView,
                                                bool? isComponent,
                                                String temporalSupport
                                            )
                : this(schemaOfBackingCustomAttribute)
        {
            // The chained private constructor has already rejected a null schema, so a call with
            // both arguments null reports the schema first.
            m_container = container;
            ArgumentChecker.ThrowIfNull(m_container, "container");

            // Only class-level values are set here. Column-level fields such as column name,
            // isSpatial and spatialReferenceId stay null, so a later write removes those
            // properties.
            m_cascadeRank = cascadeRank;
            m_tableName = entityName;
            m_rotationColumnName = rotationColumnName;
            m_rotationColumnUnits = rotationColumnUnits;
            m_xScaleColumnName = xScaleColumnName;
            m_yScaleColumnName = yScaleColumnName;
            m_doNotFilter = doNotFilter;
            m_isFeature = isFeature;
            m_isView = isView;          
            m_isComponent = isComponent;
            m_temporalSupport = temporalSupport;
        }

        /// <summary>
        /// Constructor for an ECDbMapping instance attached to an IECProperty
        /// </summary>
        /// <param name="schemaOfBackingCustomAttribute"></param>
        /// <param name="container"></param>
        /// <param name="columnName"></param>
        /// <param name="isSpatial"></param>
        /// <param name="useCompositeSurfaces"></param>
        /// <param name="spatialReferenceId"></param>
        /// <param name="generator"></param>
        public ECRelationalDbMapping(IECSchema schemaOfBackingCustomAttribute,
                                                IECProperty container,
                                                String columnName,
                                                bool? isSpatial,
                                                bool? useCompositeSurfaces,
                                                int? spatialReferenceId,
                                                String generator,
                                                bool? useGuid                                                                                                
                                            )
                : this(schemaOfBackingCustomAttribute)
        {
            // Same order as the class overload: the schema check from the chained constructor runs
            // before this container check.
            m_container = container;
            ArgumentChecker.ThrowIfNull(m_container, "container");

            // Only property-level values are set here. Table name, cascade rank and the class
            // flags stay null and are removed on a later write.
            m_columnName = columnName;
            m_isSpatial = isSpatial;
            m_useCompositeSurfaces = useCompositeSurfaces;
            m_spatialReferenceId = spatialReferenceId;
            m_generator = generator;
            m_useGuid = useGuid;
        }

        /// <summary>
        /// Runs the empty default constructor first, then rejects a null schema before storing it.
        /// </summary>
        private ECRelationalDbMapping(IECSchema schemaOfBackingCustomAttribute) : this()
        {
            ArgumentChecker.ThrowIfNull(schemaOfBackingCustomAttribute, "schemaOfBackingCustomAttribute");
            this.SchemaOfCustomAttribute = schemaOfBackingCustomAttribute;
        }
#endregion

        /// <summary>
        /// Initializes all data members from the backing CA instance.
        /// </summary>
        /// <param name="customAttributeHolder"></param>
        /// <param name="customAttributeInstance"></param>
        protected override void PopulateFromECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
        {
            ArgumentChecker.ThrowIfNull(customAttributeHolder, "customAttributeHolder");
            ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");
            // The schema comes from the attribute instance's own class definition and replaces any
            // schema given to a constructor.
            SchemaOfCustomAttribute = customAttributeInstance.ClassDefinition.Schema;
            // The 'as' cast yields null when the holder is not an IECCustomAttributeContainer. The
            // instance then stays uninitialized, and later writes throw.
            m_container = customAttributeHolder as IECCustomAttributeContainer;
            this.PopulateECDbMappingInfosFromCustomAttribute(customAttributeInstance);
        }

        /// <summary>
        /// Overwrites every field it reads, including values a constructor set. A property missing
        /// from the instance therefore clears the field to null instead of keeping the earlier
        /// value.
        /// </summary>
        private void PopulateECDbMappingInfosFromCustomAttribute(IECInstance customAttributeInstance)
        {
            m_cascadeRank = GetDoubleValue(customAttributeInstance, DBCUSTATTRPROPNAME_CascadeRank);
            m_columnName = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_ColumnName);
            m_columnType = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_ColumnType);
            m_rotationColumnName = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_RotationColumnName);
            m_rotationColumnUnits = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_RotationColumnUnits);
            m_isComponent = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsComponent);
            m_isFeature = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsFeature);
            m_isSpatial = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsSpatial);
            m_isHidden = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsHidden);
            m_allowNonPlanar = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_AllowNonPlanar);
            m_isHorizontal = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsHorizontal);
            m_useCompositeSurfaces = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_UseCompositeSurface);
            m_spatialReferenceId = GetIntValue(customAttributeInstance, DBCUSTATTRPROPNAME_SpatialReferenceId);
            m_tableName = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_TableName);
            m_doNotFilter = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_DoNotFilter);
            m_generator = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_Generator);
            m_useGuid = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_UseGuid);
            m_isView = GetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsView);
            m_xScaleColumnName = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_XScaleColumnName);
            m_yScaleColumnName = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_YScaleColumnName);
            m_temporalSupport = GetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_TemporalSupport);
        }
       
        /// <summary>
        /// Finds the property with the specified name in the CA instance.
        /// If not found or null, returns null. Otherwise, returns the parsed value.
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        private static double? GetDoubleValue(IECInstance customAttributeInstance, string propName)
        {
            // A missing property and a property explicitly holding null both give null, so callers
            // cannot tell the two cases apart.
            IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/false, /*caseSensitive*/false, /*alwaysLookInBase*/false);
            if (val == null || val.IsNull)
            {
                return null;
            }
            else
            {
                return val.DoubleValue;
            }
        }
        
        /// <summary>
        /// Finds the property with the specified name in the CA instance.
        /// If not found or null, returns null. Otherwise, returns the parsed value.
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        private static int? GetIntValue(IECInstance customAttributeInstance, string propName)
        {
            IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/false, /*caseSensitive*/false, /*alwaysLookInBase*/false);
            if (val == null || val.IsNull)
            {
                return null;
            }
            else
            {
                return val.IntValue;
            }
        }

        /// <summary>
        /// Finds the property with the specified name in the CA instance.
        /// If not found or null, returns null. Otherwise, returns the parsed value.
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        private static string GetStringValue(IECInstance customAttributeInstance, string propName)
        {
            IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/false, /*caseSensitive*/false, /*alwaysLookInBase*/false);
            if (val == null || val.IsNull)
            {
                return null;
            }
            else
            {
                return val.StringValue;
            }
        }
                
        /// <summary>
        /// Finds the property with the specified name in the CA instance.
        /// If not found or null, returns null. Otherwise, returns the parsed value.
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        /// <param name="propName"></param>
        /// <returns></returns>
        private static bool? GetBooleanValue(IECInstance customAttributeInstance, string propName)
        {
            IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/false, /*caseSensitive*/false, /*alwaysLookInBase*/false);
            if (val == null || val.IsNull)
            {
                return null;
            }
            else
            {
                // The value is read as text and parsed with bool.TryParse, which accepts "True" or
                // "false" in any letter case. For example, "TRUE" gives true, but "1" or "yes"
                // fail to parse.
                string strVal = val.StringValue;
                bool b;
                if (bool.TryParse(strVal, out b))
                {
                    return b;
                }
                else
                {
                    // An unparsable boolean becomes null rather than throwing. A later write then
                    // removes the property, so the bad text does not survive a read-write round
                    // trip.
                    return null;
                }
            }

        }

        /// <summary>
        /// Writes all data members to the backing CA instance.
        /// </summary>
        /// <param name="customAttributeHolder"></param>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
        {
            // The holder argument is not used; only the instance matters once initialization is
            // confirmed.
            ThrowIfNotInitialized();
            this.SetValueOfECCustomAttribute(customAttributeInstance);
        }

        /// <summary>
        /// Writes all data members to the backing CA instance.
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            // Fails before any property is touched, so an uninitialized object never leaves the
            // instance half-written.
            ThrowIfNotInitialized();
            ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");

            // Each call either writes its field or, when the field is null, removes the property.
            // After this runs, these properties reflect the current field values rather than
            // anything left from an earlier state.
            SetDoubleValue(customAttributeInstance, DBCUSTATTRPROPNAME_CascadeRank, m_cascadeRank);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_ColumnName, m_columnName);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_ColumnType, m_columnType);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_RotationColumnName, m_rotationColumnName);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_RotationColumnUnits, m_rotationColumnUnits);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsComponent, m_isComponent);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsFeature, m_isFeature);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsSpatial, m_isSpatial);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_UseCompositeSurface, m_useCompositeSurfaces);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_AllowNonPlanar, m_allowNonPlanar);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsHorizontal, m_isHorizontal);
            SetIntValue(customAttributeInstance, DBCUSTATTRPROPNAME_SpatialReferenceId, m_spatialReferenceId);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_TableName, m_tableName);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_DoNotFilter, m_doNotFilter);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_Generator, m_generator);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_UseGuid, m_useGuid);
            SetBooleanValue(customAttributeInstance, DBCUSTATTRPROPNAME_IsView, m_isView);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_XScaleColumnName, m_xScaleColumnName);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_YScaleColumnName, m_yScaleColumnName);
            SetStringValue(customAttributeInstance, DBCUSTATTRPROPNAME_TemporalSupport, m_temporalSupport);
        }

        /// <summary>
        /// Finds the specified property in the CA instance and sets its value.
        /// </summary>
        private void SetIntValue(IECInstance customAttributeInstance, String propName, int? iVal)
        {
            // A null int removes the property instead of storing 0, so a later read returns null
            // again.
            if (!iVal.HasValue)
            {
                RemoveProperty(customAttributeInstance, propName);                
            }
            else
            {
                // createIfNotFound is true here, so a property absent from the instance is added
                // before its value is set.
                IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/true, /*caseSensitive*/false, /*alwaysLookInBase*/false);
                val.IntValue = iVal.Value;
            }
        }

        /// <summary>
        /// Finds the specified property in the CA instance and sets its value.
        /// </summary>
        private void SetBooleanValue(IECInstance customAttributeInstance, String propName, bool? bVal)
        {
            if (!bVal.HasValue)
            {
                RemoveProperty(customAttributeInstance, propName);                
            }
            else
            {
                IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/true, /*caseSensitive*/false, /*alwaysLookInBase*/false);
                // Booleans are stored as text: true becomes "True", which GetBooleanValue parses
                // back to true, so the value survives a round trip.
                val.StringValue = bVal.ToString();
            }
        }

        /// <summary>
        /// Finds the specified property in the CA instance and sets its value.
        /// </summary>
        private void SetStringValue(IECInstance customAttributeInstance, String propName, String sVal)
        {
            // Null and empty strings are treated alike and both remove the property. A field set
            // to "" therefore reads back as null after a write and a populate.
            if ((sVal == null) || (sVal.Length == 0))
            {
                RemoveProperty(customAttributeInstance, propName);                
            }
            else
            {
                IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/true, /*caseSensitive*/false, /*alwaysLookInBase*/false);
                val.StringValue = sVal;
            }
        }
    
        /// <summary>
        /// Finds the specified property in the CA instance and sets its value.
        /// </summary>
        private void SetDoubleValue(IECInstance customAttributeInstance, String propName, double? dVal)
        {
            if (!dVal.HasValue)
            {
                RemoveProperty(customAttributeInstance, propName);                
            }
            else
            {
                IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/true, /*caseSensitive*/false, /*alwaysLookInBase*/false);
                // The double is stored as text formatted by ToString with the current culture. For
                // example, 2.5 becomes "2,5" under a culture that uses a comma as the decimal
                // separator.
                val.StringValue = dVal.ToString();
            }
        }

        /// <summary>
        /// Removes a property from the CA instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        /// <param name="propName"></param>
        private static void RemoveProperty(IECInstance customAttributeInstance, string propName)
        {
            // Looks the property up without creating it. If the property is absent there is
            // nothing to remove and the call does nothing.
            IECPropertyValue val = customAttributeInstance.FindPropertyValue(propName, /*createIfNotFound*/false, /*caseSensitive*/false, /*alwaysLookInBase*/false);
            if (val != null)
            {
                customAttributeInstance.RemoveValue(val);
            }
        }

        /// <summary>
        /// Finds the attribute class by indexing the stored schema with
        /// NameOfECCustomAttributeClass. It needs an initialized instance, like the write path.
        /// </summary>
        protected override IECClass GetECCustomAttributeClass()
        {
            this.ThrowIfNotInitialized();
            return this.SchemaOfCustomAttribute[NameOfECCustomAttributeClass];
        }

        /// <summary>
        /// The exception passes through ThrowingPolicy.Apply, and whatever that call returns is
        /// what gets thrown.
        /// </summary>
        private void ThrowIfNotInitialized()
        {
            if (!IsInitialized)
            {
                throw ThrowingPolicy.Apply(new EnvironmentalException("The ECDbMappingInfoSpecification instance is not in a valid state. Maybe the instance was instantiated with the default constructor which must not be done."));
            }
        }

        /// <summary>
        /// Both parts are needed: the schema for class lookup, and the container as proof that a
        /// constructor or populate call bound the instance to an owner.
        /// </summary>
        private bool IsInitialized { get { return (SchemaOfCustomAttribute != null) && (m_container != null); } }

        private IECSchema SchemaOfCustomAttribute
        {
            get
            {
                return m_schemaOfCustomAttribute;
            }
            set
            {
                m_schemaOfCustomAttribute = value;
            }
        }
       
        // attribute members
        public double? CascadeRank { get { return m_cascadeRank; } }
        /// <summary>
        /// These accessors are read-only. After construction, their values change only through
        /// PopulateFromECCustomAttribute.
        /// </summary>
        public string ColumnName { get { return m_columnName; } }
        public string ColumnType { get { return m_columnType; } }
        public string RotationColumnName { get { return this.m_rotationColumnName; } }
        public string RotationColumnUnits { get { return this.m_rotationColumnUnits; } }
        public string XScaleColumnName { get { return this.m_xScaleColumnName; } }
        public string YScaleColumnName { get { return this.m_yScaleColumnName; } }
        /// <summary>
        /// Backed by the "isClassKey" property of the attribute instance.
        /// </summary>
        public bool? IsComponent { get { return this.m_isComponent; } }
        public bool? IsFeature  { get { return this.m_isFeature; } }
        public bool? IsSpatial  { get { return this.m_isSpatial; } }
        public bool? UseCompositeSurfaces { get { return this.m_useCompositeSurfaces; } }
        public bool? AllowNonPlanar { get { return this.m_allowNonPlanar; } }
        public bool? IsHorizontal { get { return this.m_isHorizontal; } }
        public int? SpatialReferenceId { get { return this.m_spatialReferenceId; } }
        /// <summary>
        /// The only mapping value with a public setter. A change here is written out on the next
        /// SetValueOfECCustomAttribute, and a later populate overwrites it.
        /// </summary>
        public string TableName { get { return m_tableName; } set { m_tableName = value; } }
        public bool? DoNotFilter { get { return this.m_doNotFilter; } }
        public string TemporalSupport { get { return this.m_temporalSupport; } }
        public string Generator { get { return this.m_generator; } }
        public bool? UseGuid { get { return this.m_useGuid; } }
        public bool? IsView { get { return this.m_isView; } }
    }
}
