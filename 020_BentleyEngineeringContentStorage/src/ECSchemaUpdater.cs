using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.Ogc;
using Bentley.Exceptions;
using Bentley.ECObjects;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Utility;
using Bentley.EngineeringContent.TopologyPosting;

using Bentley.Geospatial.Support;
using resx = Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.StringResourceManager;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
    {
    public class ECSchemaUpdater : IECSchemaUpdater
    {
        #region Private Data
        //******************************************************************************
        //
        internal const string GIS_DOMAIN_LIBRARY_ATTR_NAME = "GISDomainLibrary";

        internal const string GIS_OBJECT_ID_GENERATOR_LIBRARY_NAME = "GISObjectIdGeneratorLibrary";
        internal const string GIS_OBJECT_ID_GENERATOR_STRUCT_NAME = "GISObjectIdGenerator";
        
        internal const string GIS_PROPERTY_ATTR_NAME = "GISProperty";
        internal const string GIS_DOMAIN_REFERENCE_ATTR_NAME = "GISDomainReference";
        internal const string APPLIES_TO_DATA_TYPE_PROP_NAME = "AppliesToDataType";

        internal const string EC_RELATIONAL_TABLE_INFO_LIB_ATTR_NAME = "ECRelationalTableInfoLibrary";
        internal const string EC_RELATIONAL_LOOKUP_TABLE_INFO_ATTR_NAME = "ECRelationalLookupTableInfo";
        internal const string EC_RELATIONAL_DB_MAPPING_ATTR_NAME = "ECRelationalDbMapping";
        internal const string GENERATOR_PROP_NAME = "Generator";
        internal const string USE_GUID_PROP_NAME = "UseGuid";

        internal const string GENERATORS_PROP_NAME                  = "Generators";
        internal const string GENERATOR_TYPE_PROP_NAME              = "GeneratorType";
        internal const string GENERATOR_NAME_PROP_NAME              = "GeneratorName";

        internal const string ALIAS_PROP_NAME                       = "Alias";
        internal const string TABLE_NAME_PROP_NAME                  = "TableName";

        internal const string IS_FEATURE_PROP_NAME                  = "isFeature";
        internal const string IS_VIEW_PROP_NAME                     = "isView";
        internal const string DO_NOT_FILTER_PROP_NAME               = "doNotFilter";
        internal const string IS_SPATIAL_PROP_NAME                  = "isSpatial";
        internal const string IS_HIDDEN_PROP_NAME                   = "isHidden";
        internal const string SAMPLED_TYPE_PROP_NAME                = "sampledType";
        internal const string SPATIAL_DIMENSIONS_PROP_NAME          = "spatialDimensions";

        internal const string COLUMN_NAME_PROP_NAME                 = "ColumnName";
        internal const string COLUMN_TYPE_PROP_NAME                 = "ColumnType";
        internal const string DOMAIN_NAME_PROP_NAME                 = "domainName";
        internal const string DEFAULT_VALUE_PROP_NAME               = "defaultValue";
        internal const string EDITABLE_PROP_NAME                    = "editable";
        internal const string NULLABLE_PROP_NAME                    = "nullable";
        internal const string LENGTH_PROP_NAME                      = "length";
        internal const string PRECISION_PROP_NAME                   = "precision";
        internal const string SCALE_PROP_NAME                       = "scale";
        internal const string NAME_PROP_NAME                        = "name";
        internal const string VALUE_PROP_NAME                       = "value";

        internal const string INTERVAL_DOMAINS_PROP_NAME            = "intervalDomains";
        internal const string LIST_DOMAINS_PROP_NAME                = "listDomains";
        internal const string NAME_AND_VALUE_PAIRS_PROP_NAME        = "nameAndValuePairs";
        internal const string NAME_AND_VALUE_PAIR_STRUCT_NAME       = "GISNameValuePair";
        internal const string LOOKUP_TABLE_INFO_PROP_NAME           = "lookupTableInfo";
        internal const string KEY_COLUMN_NAME_PROP_NAME             = "KeyColumnName";
        internal const string VALUE_COLUMN_NAME_PROP_NAME           = "ValueColumnName";
        internal const string CASCADE_RANK_PROP_NAME                = "CascadeRank";

        internal const string ROTATION_COLUMN_NAME_PROP_NAME        = "RotationColumnName";
        internal const string ROTATION_COLUMN_UNITS_PROP_NAME       = "RotationColumnUnits";
        internal const string XSCALE_COLUMN_NAME_PROP_NAME          = "XScaleColumnName";
        internal const string YSCALE_COLUMN_NAME_PROP_NAME          = "YScaleColumnName";
        internal const string USE_COMPOSITE_SURFACES_PROP_NAME      = "UseCompositeSurfaces";
        internal const string IS_HORIZONTAL_PROP_NAME               = "isHorizontal";
        internal const string ALLOW_NONPLANAR_PROP_NAME             = "allowNonPlanar";
        internal const string SPATIAL_REFERENCE_ID_PROP_NAME        = "spatialReferenceId";

        internal const string GIS_TOPO_LIBRARY_ATTR_NAME        = "GISTopoLibrary";
        internal const string GIS_TOPO_DEF                      = "GISTopoDef";
        internal const string GIS_TOPO_LAYER_DEF                = "GISTopoLayerDef";

        internal const string GEOGRAPHIC_PROP_NAME              = "geographic";
        internal const string LAYERS_PROP_NAME                  = "layers";
        internal const string OWNER_PROP_NAME                   = "owner";
        internal const string TOPOLOGIES_PROP_NAME              = "topologies";
        internal const string TOPOLOGY_ID_PROP_NAME             = "topologyId";
        internal const string TOLERANCE_PROP_NAME               = "tolerance";
        internal const string LAYER_ID_PROP_NAME                = "layerId";
        internal const string LEVEL_PROP_NAME                   = "level";
        internal const string TYPE_PROP_NAME                    = "type";
        internal const string CHILD_ID_PROP_NAME                = "childId";

        internal const string GIS_SCHEMA_ATTRIBUTES_ATTR_NAME   = "GISSchemaAttributes";
        internal const string SUPPORTS_COMPOSITE_SURFACES_PROP_NAME     = "SupportsCompositeSurfaces";

        internal const string TEMPORAL_SUPPORT_PROP             = "temporalSupport";
        internal const string IS_CLASS_KEY_PROP_NAME            = "isClassKey";
        internal const string IS_COMPONENT_PROP_NAME            = "isComponent";
        internal const string IS_INSTANCE_KEY_PROP_NAME         = "isInstanceKey";

        //
        //******************************************************************************

        //******************************************************************************
        //The above are the "standard" things...Below is what's needed to "adorn" our
        //topology information into a format that will enable it to operate with the 
        //rest of the ECRelational stuff.  Right now, i'm inserting a DOMAIN class
        //that will be mapped to the XXX_NODE$, XXX_EDGE$ and XXX_FACE$ tables.
        //
        private const string EC_TOPO_RELATIONAL_NODE        = "ECTopoRelationalNode";
        private const string EC_TOPO_RELATIONAL_EDGE        = "ECTopoRelationalEdge";
        private const string EC_TOPO_RELATIONAL_FACE        = "ECTopoRelationalFace";
        
        private const string GEOMETRY_COLUMN_NAME           = "GEOMETRY";

        // ECTopoRelationalNode properties
        private const string EDGE_COLUMN_NAME               = "EDGE_ID";
        private const string FACE_COLUMN_NAME               = "FACE_ID";

        // ECTopoRelationalEdge properties
        private const string START_NODE_COLUMN_NAME         = "START_NODE_ID";
        private const string END_NODE_COLUMN_NAME           = "END_NODE_ID";
        private const string NEXT_LEFT_EDGE_COLUMN_NAME     = "NEXT_LEFT_EDGE_ID";
        private const string NEXT_RIGHT_EDGE_COLUMN_NAME    = "NEXT_RIGHT_EDGE_ID";
        private const string PREV_LEFT_EDGE_COLUMN_NAME     = "PREV_LEFT_EDGE_ID";
        private const string PREV_RIGHT_EDGE_COLUMN_NAME    = "PREV_RIGHT_EDGE_ID";
        private const string LEFT_FACE_COLUMN_NAME          = "LEFT_FACE_ID";
        private const string RIGHT_FACE_COLUMN_NAME         = "RIGHT_FACE_ID";

        // ECTopoRelationalFace properties
        private const string BOUNDARY_EDGE_COLUMN_NAME      = "BOUNDARY_EDGE_ID";
        private const string ISLAND_EDGE_LIST_COLUMN_NAME   = "ISLAND_EDGE_ID_LIST";

        private IECRelationalStorageSession m_session;

        private IECSchema   m_schema;
        private IDictionary m_tables;
        private IDictionary m_typesToKeep;
        private IDictionary m_domainsInSchema;
        
        private IECClass m_gisPropertyClass;
        private IECClass m_relationalMappingClass;
        private IECClass m_domainReferenceClass;
        private IECClass m_gisObjectIdGeneratorLibraryClass;
        private IECClass m_gisObjectIdGeneratorStruct;
        private IECClass m_nameValuePairStruct;

        private System.Collections.Hashtable m_rankings;

   
        private IDictionary         m_topologies;
    
        private ECTopoNode          m_ecTopoNodeClass     = null;
        private ECTopoEdge          m_ecTopoEdgeClass     = null;
        private ECTopoFace          m_ecTopoFaceClass     = null;
        private ECTopoComplex       m_ecTopoComplexClass  = null;
        private ECTopoComplexRef    m_ecTopoComplexRefClass = null;


        private IECClass            m_gisTopoLibrary;
        private IECClass            m_gisTopoDef;
        private IECClass            m_gisTopoLayerDef;



        private IECClass m_gisSchemaAttributes;
        //
        #endregion

        //******************************************************************************
        //
        //
        //******************************************************************************

        #region Protected Members
        /// <summary>
        /// Gets or sets the <see cref="IECRelationalStorageSession"/>
        /// </summary>
        protected virtual IECRelationalStorageSession Session
            {
            get
                {
                return m_session;
                }
            set
                {
                m_session = value;
                }
            }
        /// <summary>
        /// Gets or sets the <see cref="IECSchema"/> that is being processed.
        /// </summary>
        protected virtual IECSchema Schema
            {
            get
                {
                return m_schema;
                }
            set
                {
                m_schema = value;
                }
            }
                    /// <summary>
        /// Gets or sets the <see cref="IDictionary"/> of types that are being retained in the processing.
        /// </summary>
        protected virtual IDictionary TypesToKeep
            {
            get
                {
                return m_typesToKeep;
                }
            set
                {
                m_typesToKeep = value;
                }
            }
        /// <summary>
        /// Gets or sets the <see cref="IDictionary"/> of domains that were found in the schema.
        /// </summary>
        protected virtual IDictionary Domains
            {
            get
                {
                return m_domainsInSchema;
                }
            set
                {
                m_domainsInSchema = value;
                }
            }
        /// <summary>
        /// Gets or sets the <see cref="IDictionary"/> of tables that will drive the processing.
        /// </summary>
        protected virtual IDictionary Tables
            {
            get
                {
                return m_tables;
                }
            set
                {
                m_tables = value;
                }
            }

     
        /// <summary>
        /// Gets or sets the <see cref="IDictionary"/> of topologies that will drive the processing.
        /// </summary>
        protected virtual IDictionary Topologies
            {
            get
                {
                return m_topologies;
                }
            set
                {
                m_topologies = value;
                }
            }

        private bool m_includeRelatedObjects = true;
        /// <summary>
        /// Determines whether related objects (foreign keys that are not dependent on the primary key
        /// of the table) are included in the query of schema information
        /// </summary>
        public bool IncludeRelatedObjects
            {
            get
                {
                return m_includeRelatedObjects;
                }
            set
                {
                m_includeRelatedObjects = value;
                }
            }
        /// <summary>
        /// Reset the variables that collect and store the primary source of information.
        /// </summary>
        protected virtual void InitTablesVariables ()
            {
            Tables      = new System.Collections.Hashtable ();
            m_rankings  = new System.Collections.Hashtable ();
            }
        /// <summary>
        /// Resets the variables for tables and topologies
        /// </summary>
        /// <param name="allowedSchemaObjects">null if all objects should be used</param>
        protected virtual void InitTables (IECSchemaObjectId[] allowedSchemaObjects)
            {
            //
            // initialize the needed variables.
            InitTablesVariables ();


            // Null means every selectable table; otherwise only the listed objects, plus related
            // tables when IncludeRelatedObjects is set.
            IECTableInfo[] foundTables = (null == allowedSchemaObjects) ?
                Session.GetTableInfo (ECPrivilege.RELPRIVILEGE_Select, false) :
                Session.GetTableInfo (ECPrivilege.RELPRIVILEGE_Select, allowedSchemaObjects, IncludeRelatedObjects);

            foreach (IECTableInfo newInfo in foundTables)
                {
                // Hashtable.Add throws if the session reports two tables with the same name.
                Tables.Add (newInfo.TableName, newInfo);
                }

            // SchemaToolkit defaults all constraints to dependent for views. This prevents views from being 
            // treated incorrectly as domain classes.
            InferViewConstraintTypes(foundTables);
            }

        /// <summary>
        /// Views come back with every foreign key marked dependent; this clears the dependent flag
        /// where needed so views are not folded into struct classes.
        /// </summary>
        private void InferViewConstraintTypes(IECTableInfo[] foundTables)
            {
            IDictionary<string, bool> viewDependentTargets = new Dictionary<string, bool>();
            IDictionary<string, bool> tablesWithPKConstraints = new Dictionary<string, bool>();

            // Key is foreignTargetTable and value is list of source table columns that have foreign key to target table columns
            IDictionary<string, IList<IECForeignKeyInfo>> viewTableToForeignKeyInfo = new Dictionary<string, IList<IECForeignKeyInfo>>();

            // First determine:
            // 1) the view tables that have dependent foreign key(s)
            // 2) the tables that have primary key constraints
            foreach (IECTableInfo foundTable in foundTables)
                {
                bool foundPKs = false;
                string tableName = foundTable.TableName;
                foreach (IECColumnInfo column in foundTable.Columns)
                    {
                    foreach (IECConstraintInfo constraintInfo in column.ConstraintInfo)
                        {
                        if (constraintInfo is IECPrimaryKeyInfo)
                            {
                            foundPKs = true;
                            }
                        IECForeignKeyInfo fKeyConstraintInfo = constraintInfo as IECForeignKeyInfo;
                        if (fKeyConstraintInfo != null)
                            {
                            // foundPKs is also set when the table holds at least one
                            // foreign key.
                            foundPKs = true;
                            if (foundTable.IsView)
                                {
                                // Save the dependents for any view so what will know what to toggle later on to ensure 
                                // that the view is detached at the appropriate target.
                                IList<IECForeignKeyInfo> dependentFKListForView;
                                if (!viewTableToForeignKeyInfo.TryGetValue(tableName, out dependentFKListForView))
                                    {
                                    dependentFKListForView = new List<IECForeignKeyInfo>();
                                    viewTableToForeignKeyInfo.Add(tableName, dependentFKListForView);
                                    }
                                dependentFKListForView.Add(fKeyConstraintInfo);
                                }
                            else if (!fKeyConstraintInfo.IsDependent)
                                {
                                // Remember the dependent view target tables. We will determine whether or not we need to toggle dependency state
                                // for the foreign key going from a view table to this target once we know what tables to include.
                                string targetTableName = fKeyConstraintInfo.TargetColumnInfo.TableName;
                                if (!viewDependentTargets.ContainsKey(targetTableName))
                                    {
                                    viewDependentTargets.Add(targetTableName, true);
                                    }
                                }
                            }
                        }
                    }

                if (foundPKs)
                    {
                    tablesWithPKConstraints.Add(tableName, true);
                    }
                }

            // Second determine which views should be dropped. We need to determine what dependent views to toggle to
            // independent that map between view tables. A view can only be dropped if all targets are views as well.
            // In a case where the FK constraints on a view contain targets that are views as well as some that are not,
            // then the dependent view targets should be toggle to independent since that is where the view ultimately gets
            // detached from the target.
            foreach (IList<IECForeignKeyInfo> foreignKeyList in viewTableToForeignKeyInfo.Values)
                {
                string nonViewTargetTable = null;
                foreach (IECForeignKeyInfo foreignKeyInfo in foreignKeyList)
                    {
                    string foreignTargetTable = foreignKeyInfo.TargetColumnInfo.TableName;
                    // The first view constraint whose target has constraints of its own is kept
                    // dependent; every other constraint on that view becomes independent.
                    if (tablesWithPKConstraints.ContainsKey(foreignTargetTable))
                        {
                        nonViewTargetTable = foreignKeyInfo.ConstraintName;
                        break;
                        }
                    }
                if (nonViewTargetTable != null)
                    {
                    // Note that at least one of the constraints points to a PK table so go ahead and change ones 
                    // that do not have that property
                    foreach (IECForeignKeyInfo foreignKeyInfo in foreignKeyList)
                        {
                        if (foreignKeyInfo.ConstraintName != nonViewTargetTable)
                            {
                            foreignKeyInfo.IsDependent = false;

                            // Also mark the view target table as one that has PK constraints
                            string foreignTargetTable = foreignKeyInfo.TargetColumnInfo.TableName;
                            if (!viewDependentTargets.ContainsKey(foreignTargetTable))
                                {
                                viewDependentTargets.Add(foreignTargetTable, true);
                                }
                            }
                        }
                    }
                }

            // Finally update sourceListToTargetMap to ensure independent constraints exist to prevent view 
            // mapping from being dropped.
            foreach (IList<IECForeignKeyInfo> foreignKeyList in viewTableToForeignKeyInfo.Values)
                {
                foreach (IECForeignKeyInfo foreignKeyInfo in foreignKeyList)
                    {
                    string foreignTargetTable = foreignKeyInfo.TargetColumnInfo.TableName;
                    if (viewDependentTargets.ContainsKey(foreignTargetTable))
                        {
                        foreignKeyInfo.IsDependent = false;
                        }
                    }
                }
            }

        /// <summary>
        /// Resets the variables for topology
        /// </summary>
        protected virtual void InitTopologies()
            {
            IECTopologyStorageSession t = this.m_session as IECTopologyStorageSession;

            if ( t == null )
                {
                return;
                }

            m_topologies = new System.Collections.Hashtable();

            IECTopologyInfo[] ti = t.GetTopologyInfo();

            if ( ti == null )
                {
                return;
                }

            foreach ( IECTopologyInfo p in ti )
                {
                m_topologies.Add(p.Name , p);
                }
            }
        //******************************************************************************
        private IECSchema LocateTopologySchema()
            {
            const int attempts = 2;

            for (int n = 0; n < attempts; ++n)
                {
                //  Attempts:
                //  #0  Check whether geometry schema is already locateable, and cache it.
                //  #1  If schema not found, register a locater for the geometry schema, then go 
                //      again to cache it.

                string schemaName = "Bentley_Geospatial_Geometry";
                IECSchema schema = ECObjects.ECObjects.LocateSchema
                    (
                    schemaName,
                    1,
                    0,
                    SchemaMatchType.LatestCompatible,
                    this.Schema,
                    null
                    );

                if (null != schema)
                    return schema;

                if (0 == n)
                    {//  Locater probably has not been registered.
                    ECObjects.ECObjects.AddSchemaLocater(new GeometrySchemaLocater());
                    }
                }

            return null;
            }
        //******************************************************************************
        protected virtual void InitSchema (IECSchema inputSchema)
            {
            //
            // seed information into the schema:

            ECSchema mySchema = inputSchema as ECSchema;

            if (null != mySchema)
                {
                if (!String.IsNullOrEmpty(Session.Name))
                    {
                    var schemaName = Session.Name;
                    ECNameValidation.EncodeToValidName(ref schemaName);
                    mySchema.Name = schemaName;
                    }
                else
                    {
                    // The above is a problem... The Delta Test application (up to version 1.0.27.2) sets the name
                    // of the schema before the extract is called and that is a problem because it may not be a 
                    // valid name.  It should not be creating the ECRelational schema before extracting it.
                    if (String.IsNullOrEmpty(mySchema.Name))
                        {
                        mySchema.Name = "Unknown";
                        }
                    }
                }
            //
            // seed information into the schema:
            CreateOrUpdateGISPropertyCustomAttributeClass();

            //**************************************************************************
            // read the SeedECSchema.xml into this class.  After that it will be appended
            // with the additional custom attributes and classes that are specific to
            // ObjectToRelationalStorage.
            //
            m_nameValuePairStruct   = Schema.GetClass (NAME_AND_VALUE_PAIR_STRUCT_NAME);

            if (null == m_nameValuePairStruct)
                {
                m_nameValuePairStruct   = CreateNameValuePairStruct ();
                Schema.AddClass (m_nameValuePairStruct);
                }
            //
            //**************************************************************************

            //**************************************************************************
            // Deal with the ECRelationalDbMapping stuff.  This has additional properties
            // added as well.  So, we have to add these properties if they aren't already
            // there.
            //
            m_relationalMappingClass   = Schema.GetClass (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
            // Added only if not already present, because the mapping class comes from the seed
            // schema.
            AddProperty (m_relationalMappingClass, IS_HIDDEN_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (m_relationalMappingClass, COLUMN_TYPE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            //
            //**************************************************************************
            m_domainReferenceClass  = Schema.GetClass (GIS_DOMAIN_REFERENCE_ATTR_NAME);
            m_gisObjectIdGeneratorLibraryClass  = Schema.GetClass    (GIS_OBJECT_ID_GENERATOR_LIBRARY_NAME);
            m_gisObjectIdGeneratorStruct        = Schema.GetClass    (GIS_OBJECT_ID_GENERATOR_STRUCT_NAME);

            m_gisTopoLibrary    = Schema.GetClass   (GIS_TOPO_LIBRARY_ATTR_NAME);
            m_gisTopoDef        = Schema.GetClass   (GIS_TOPO_DEF);
            m_gisTopoLayerDef   = Schema.GetClass   (GIS_TOPO_LAYER_DEF);



            IECSchema gsimplSchema = this.LocateTopologySchema();

            if ( null != gsimplSchema )
                {
                ECTopoPlanarNode    tNode   = gsimplSchema.GetClass ("ECTopoPlanarNode")  as ECTopoPlanarNode;
                ECTopoPlanarEdge    tEdge   = gsimplSchema.GetClass ("ECTopoPlanarEdge")  as ECTopoPlanarEdge;
                ECTopoPlanarFace    tFace   = gsimplSchema.GetClass ("ECTopoPlanarFace")  as ECTopoPlanarFace;

                m_ecTopoComplexClass    =  gsimplSchema.GetClass ("ECTopoComplex")  as ECTopoComplex;
                m_ecTopoComplexRefClass =  gsimplSchema.GetClass (ECTopoComplexRef.DefaultTypeName)  as ECTopoComplexRef;

                m_ecTopoNodeClass    = CreateAdornedNodeClass    (tNode);
                Schema.AddClass (m_ecTopoNodeClass);

                m_ecTopoEdgeClass    = CreateAdornedEdgeClass    (tEdge);
                Schema.AddClass (m_ecTopoEdgeClass);

                m_ecTopoFaceClass    = CreateAdornedFaceClass    (tFace);
                Schema.AddClass (m_ecTopoFaceClass);
                }

            m_gisSchemaAttributes = Schema.GetClass (GIS_SCHEMA_ATTRIBUTES_ATTR_NAME);
            if (null != m_gisSchemaAttributes)
                {
                bool supportsCompositeSurfaces = m_session.SupportsCompositeSurfaces;
                IECInstance customAttribute = m_gisSchemaAttributes.CreateInstance();
                SetPropertyValue (customAttribute, SUPPORTS_COMPOSITE_SURFACES_PROP_NAME, supportsCompositeSurfaces.ToString());
                ((IECCustomAttributeContainer)this.Schema).SetCustomAttribute(customAttribute);
                }

            }
        //******************************************************************************
        // This is where the seed schema gets updated to fit our needs.
        //
        private void CreateOrUpdateGISPropertyCustomAttributeClass()
            {
            //**************************************************************************
            // Deal with the GISProperty stuff.  This property lives on it's own in the
            // seed schema.xml because it's not being encoded ObjectToRelationalStorage,
            // but it kinda does, because we need to worry about backward compatibility,
            // so I dumped it here.
            //
            //
            m_gisPropertyClass  = Schema.GetClass (GIS_PROPERTY_ATTR_NAME);
            if (null == m_gisPropertyClass)
                {
                m_gisPropertyClass = CreateGISPropertyCustomAttributeClass();
                Schema.AddClass (m_gisPropertyClass);
                }
            else
                {
                AddAllGISPropertyProperties (m_gisPropertyClass as ECClass);
                }
            }

        /// <summary>
        /// Maps the node class onto the XXX_NODE$ table at rank 0 with doNotFilter, so later
        /// updates do not prune it. It is not a domain class, so it is never offered as an instance
        /// type.
        /// </summary>
        ECTopoPlanarNode CreateAdornedNodeClass (ECTopoPlanarNode baseClass)
            {
            ECTopoPlanarNode    topoNodeClass = new ECTopoPlanarNode();

            topoNodeClass.Name = EC_TOPO_RELATIONAL_NODE;

            topoNodeClass.AddBaseClass (baseClass);
 
            IECInstance seedAttr = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, TABLE_NAME_PROP_NAME, "XXX_NODE$");
            SetPropertyValue (seedAttr, CASCADE_RANK_PROP_NAME, "0");
            SetPropertyValue (seedAttr, DO_NOT_FILTER_PROP_NAME, "true");

            topoNodeClass.SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, EDGE_COLUMN_NAME);
            topoNodeClass["EdgeId"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, FACE_COLUMN_NAME);
            topoNodeClass["FaceId"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, GEOMETRY_COLUMN_NAME);
            SetPropertyValue (seedAttr, IS_SPATIAL_PROP_NAME, "true");

            topoNodeClass["Geometry"].SetCustomAttribute (seedAttr);

            topoNodeClass.IsDomainClass = false;

            return (topoNodeClass);
            }

        ECTopoPlanarEdge CreateAdornedEdgeClass (ECTopoPlanarEdge baseClass)
            {
            ECTopoPlanarEdge    topoEdgeClass = new ECTopoPlanarEdge();

            topoEdgeClass.Name = EC_TOPO_RELATIONAL_EDGE;

            topoEdgeClass.AddBaseClass (baseClass);
 
            IECInstance seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, TABLE_NAME_PROP_NAME, "XXX_EDGE$");
            SetPropertyValue (seedAttr, CASCADE_RANK_PROP_NAME, "0");
            SetPropertyValue (seedAttr, DO_NOT_FILTER_PROP_NAME, "true");

            topoEdgeClass.SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, START_NODE_COLUMN_NAME);
            topoEdgeClass["StartNode"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, END_NODE_COLUMN_NAME);
            topoEdgeClass["EndNode"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, NEXT_LEFT_EDGE_COLUMN_NAME);
            topoEdgeClass["NextLeftEdgeID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, NEXT_RIGHT_EDGE_COLUMN_NAME);
            topoEdgeClass["NextRightEdgeID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, PREV_LEFT_EDGE_COLUMN_NAME);
            topoEdgeClass["PrevLeftEdgeID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, PREV_RIGHT_EDGE_COLUMN_NAME);
            topoEdgeClass["PrevRightEdgeID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, LEFT_FACE_COLUMN_NAME);
            topoEdgeClass["LeftFaceID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, RIGHT_FACE_COLUMN_NAME);
            topoEdgeClass["RightFaceID"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, GEOMETRY_COLUMN_NAME);
            SetPropertyValue (seedAttr, IS_SPATIAL_PROP_NAME, "true");

            topoEdgeClass["Geometry"].SetCustomAttribute (seedAttr);

            topoEdgeClass.IsDomainClass = false;

            return (topoEdgeClass);
            }

        ECTopoPlanarFace CreateAdornedFaceClass (ECTopoPlanarFace baseClass)
            {
            ECTopoPlanarFace    topoFaceClass = new ECTopoPlanarFace();

            topoFaceClass.Name = EC_TOPO_RELATIONAL_FACE;

            topoFaceClass.AddBaseClass (baseClass);
 
            IECInstance seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, TABLE_NAME_PROP_NAME, "XXX_FACE$");
            SetPropertyValue (seedAttr, CASCADE_RANK_PROP_NAME, "0");
            SetPropertyValue (seedAttr, DO_NOT_FILTER_PROP_NAME, "true");

            topoFaceClass.SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, BOUNDARY_EDGE_COLUMN_NAME);
            topoFaceClass["OuterEdgeId"].SetCustomAttribute (seedAttr);

            seedAttr    = m_relationalMappingClass.CreateInstance();

            SetPropertyValue (seedAttr, COLUMN_NAME_PROP_NAME, ISLAND_EDGE_LIST_COLUMN_NAME);
            topoFaceClass["InnerEdgeIdList"].SetCustomAttribute (seedAttr);

            topoFaceClass.IsDomainClass = false;

            return (topoFaceClass);
            }


        //******************************************************************************
        protected virtual void InitDomains()
            {
            Domains = new System.Collections.Hashtable();

            //
            // Make sure the processing only happens if there is a schema to process...
            if (this.Schema == null)
                {
                return;
                }

            // We're going to look in the source ECSchema for any instances of ECRelationalTableInfo. 
            // If we find any, then we're going to remove any of the Tables found that aren't in the 
            // search list.
            IECInstance ecRelationalTableInfoCA = null;
            IECArrayValue aliasArray = null;
            System.Collections.Hashtable originalValues = new System.Collections.Hashtable();

            ecRelationalTableInfoCA = ((IECCustomAttributeContainer)Schema).GetCustomAttributes(EC_RELATIONAL_TABLE_INFO_LIB_ATTR_NAME);
            if (ecRelationalTableInfoCA != null)
                {
                aliasArray = ecRelationalTableInfoCA[LOOKUP_TABLE_INFO_PROP_NAME] as IECArrayValue;

                if (aliasArray != null)
                    {
                    foreach (IECStructValue structValue in aliasArray)
                        {
                        IECPropertyValue tableNameProp = structValue[ALIAS_PROP_NAME];
                        if (tableNameProp != null)
                            {
                            string tableName = tableNameProp.StringValue;
                            // Hashtable.Add throws if two lookup entries share an alias.
                            originalValues.Add(tableName, structValue);
                            }
                        }
                    }
                }

            IECPropertyValue propVal;

            //
            // get the gis domains (if any) and include them in the class of domains...
            IECInstance userInstance = ((IECCustomAttributeContainer)this.Schema).GetCustomAttributes(GIS_DOMAIN_LIBRARY_ATTR_NAME);
            if (userInstance == null)
                {
                return;
                }

            //
            // look through the interval domains.
            IECArrayValue domainArray = (userInstance[INTERVAL_DOMAINS_PROP_NAME] as IECArrayValue);
            if (domainArray != null)
                {
                foreach (IECStructValue structValue in domainArray)
                    {
                    propVal = structValue[DOMAIN_NAME_PROP_NAME];
                    if (propVal == null)
                        {
                        throw new ApplicationException(string.Format(resx.GetString("MissingProperty"), DOMAIN_NAME_PROP_NAME, GIS_DOMAIN_LIBRARY_ATTR_NAME));
                        }
                    Domains.Add(propVal.StringValue, structValue);
                    }
                }

            //
            // look through the list of domains.
            domainArray = (userInstance[LIST_DOMAINS_PROP_NAME] as IECArrayValue);
            if (domainArray != null)
                {
                ArrayList toRemove = new ArrayList();
                foreach (IECStructValue structValue in domainArray)
                    {
                    propVal = structValue[DOMAIN_NAME_PROP_NAME];
                    if (propVal == null)
                        {
                        throw new ApplicationException(string.Format(resx.GetString("MissingProperty"), DOMAIN_NAME_PROP_NAME, GIS_DOMAIN_LIBRARY_ATTR_NAME));
                        }
                    string domainName = propVal.StringValue;

                    IECStructValue originalStructValue = originalValues[domainName] as IECStructValue;

                    if (originalStructValue == null)
                        {
                        Domains.Add(domainName, structValue);
                        continue;
                        }

                    IECPropertyValue tableVal = originalStructValue[TABLE_NAME_PROP_NAME];
                    IECPropertyValue keyVal = originalStructValue[KEY_COLUMN_NAME_PROP_NAME];
                    IECPropertyValue valueVal = originalStructValue[VALUE_COLUMN_NAME_PROP_NAME];

                    IECTableInfo desiredTable = null;
                    if (tableVal != null && keyVal != null && valueVal != null)
                        {
                        desiredTable = Tables[tableVal.StringValue] as IECTableInfo;
                        }

                    IECColumnInfo desiredKeyColumn = null;
                    IECColumnInfo desiredValueColumn = null;

                    if (desiredTable != null)
                        {
                        foreach (IECColumnInfo column in desiredTable.Columns)
                            {
                            if (column.ColumnName == keyVal.StringValue)
                                {
                                desiredKeyColumn = column;
                                if (desiredValueColumn != null)
                                    {
                                    break;
                                    }
                                }
                            else if (column.ColumnName == valueVal.StringValue)
                                {
                                desiredValueColumn = column;
                                if (desiredKeyColumn != null)
                                    {
                                    break;
                                    }
                                }
                            }
                        }

                    if (desiredTable == null || desiredKeyColumn == null || desiredValueColumn == null)
                        {
                        toRemove.Add(structValue);
                        // This removal happens right away while only domain array removals are
                        // deferred, so indexes in aliasArray move after each removal.
                        aliasArray.RemoveAt(originalStructValue.ArrayIndex);
                        continue;
                        }

                    // else we need to populate it.
                    IECArrayValue nameAndValuePairProp = structValue[NAME_AND_VALUE_PAIRS_PROP_NAME] as IECArrayValue;

                    if (nameAndValuePairProp == null)
                        {
                        throw new ApplicationException(string.Format(resx.GetString("MissingProperty"), NAME_AND_VALUE_PAIRS_PROP_NAME, EC_RELATIONAL_TABLE_INFO_LIB_ATTR_NAME));
                        }

                    //clear the values we found.
                    nameAndValuePairProp.Clear();

                    // find the name value pairs...then
                    ECQueryDefinition query = new ECQueryDefinition();
                    query.Tables.Add(desiredTable.TableName);

                    query.Columns.Add(desiredKeyColumn);
                    query.Columns.Add(desiredValueColumn);
                    IECDataRowCursor cursor = Session.ExecuteQuery(query);
                    // The cursor is closed even if reading a row throws.
                    try
                        {
                        IECDataRow row = cursor.Read();
                        while (row != null)
                            {
                            IECStructValue nameValuePair = (IECStructValue)nameAndValuePairProp.Add();

                            IECPropertyValue newName = nameValuePair[NAME_PROP_NAME];
                            newName.StringValue = row.GetString(desiredKeyColumn.ColumnName);

                            IECPropertyValue newValue = nameValuePair[VALUE_PROP_NAME];
                            newValue.StringValue = row.GetString(desiredValueColumn.ColumnName);

                            row = cursor.Read();
                            }
                        }
                    finally
                        {
                        cursor.Close();
                        }
                    }

                // Domain entries are removed after the loop so the array is not changed while it
                // is being enumerated. Later indexes move after each removal.
                foreach (IECPropertyValue removal in toRemove)
                    {
                    domainArray.RemoveAt(removal.ArrayIndex);
                    }
                }
            }
        //******************************************************************************
        protected virtual void InitTypesToKeep()
            {
            TypesToKeep         = new System.Collections.Hashtable();
            }
        //
        #endregion

        #region Public Members
        /// <summary>
        /// Initializes a new instance of the <see cref="ECSchemaUpdater"/> class.
        /// </summary>
        /// <param name="session">Database connection to retrieve table and column descriptions from.</param>
        public ECSchemaUpdater(IECRelationalStorageSession session)
            {
            this.Session = session;
            }
        /// <summary>
        /// Occurs before a class is added to the owner of this event. 
        /// You may cancel this event by setting <see cref="Bentley.EngineeringContent.Schema.ECGeneratingClassForSchemaEventArgs.CancelFlag"/> argument to true. 
        /// You may generate a new instance of <see cref="Bentley.ECObjects.Schema.IECClass"/> and return it in the argument, or let the storage mechanism return the default value.
        /// </summary>
        public event ECGeneratingClassForSchemaEventHandler GeneratingClass;
        /// <summary>
        /// Occurs after a class is added to the owner of this event. You may add additional properties to the newly generated class in the event arg.
        /// </summary>
        public event ECGeneratedClassForSchemaEventHandler GeneratedClass;
        /// <summary>
        /// Create a set of metadata for the relational database.
        /// </summary>
        /// <returns>IECSchema containing relational database metadata</returns>
        public virtual IECSchema Extract ()
            {
            if (Session == null)
                {
                throw new ArgumentNullException ("Session");
                }

            this.Schema = GetSeedSchema ();

            //
            // Handle any updates to the class attributes...
            InitSchema(this.Schema);


            InitTables (null);

            InitTopologies();

            AddTopologyMetadata();

            //
            // we'll deal with the structs first...
            Dictionary<IECColumnInfo, IECColumnInfo> fkToPkTables = ProcessTablesForStructs ();

            // now the classes...
            ProcessTablesForClasses ();

            //
            // we finish up with the foreign key constraints...
            ProcessDependentTableMappings (fkToPkTables);

            // We need to add any generators that are referenced by this schema.
            AddGenerators();

            return this.Schema;
            }

        /// <summary>
        /// Adds generators that are referenced by the schema.
        /// </summary>
        private void AddGenerators()
            {
            IECGeneratorInfo[] generators = Session.GetGeneratorInfo();
            if (generators == null)
                {
                return;
                }

            IECInstance generatorInstance = ((IECCustomAttributeContainer)this.Schema).GetCustomAttributes(GIS_OBJECT_ID_GENERATOR_LIBRARY_NAME);
            if (null == generatorInstance)
                {
                ECSchema mySchema = this.Schema as ECSchema;
                if (null == mySchema)
                    {
                    return;
                    }
                generatorInstance = m_gisObjectIdGeneratorLibraryClass.CreateInstance();
                mySchema.SetCustomAttribute (generatorInstance);
                }

            // The seed's generator library class must declare the Generators array; otherwise this
            // throws.
            ECArrayValue generatorArray = generatorInstance[GENERATORS_PROP_NAME] as ECArrayValue;

            if (generatorArray == null)
                {
                throw new ArgumentNullException (GENERATORS_PROP_NAME);
                }

            foreach (IECGeneratorInfo info in generators)
                {
                IECStructValue generatorStruct = (IECStructValue)generatorArray.Add();
                generatorStruct[GENERATOR_NAME_PROP_NAME].StringValue = info.GeneratorName;
                generatorStruct[GENERATOR_TYPE_PROP_NAME].StringValue = info.GeneratorType;
                }
            }

        /// <summary>
        /// Each topology with layer info becomes one entry; the layer name is
        /// "&lt;owner&gt;_&lt;table&gt;". The attribute is always set, even with no entries.
        /// </summary>
        private void AddTopologyMetadata()
            {
            if ( m_topologies == null )
                {
                return;
                }

            IECInstance topologies      = m_gisTopoLibrary.CreateInstance();
            IECArrayValue topologyArray = topologies[TOPOLOGIES_PROP_NAME]  as IECArrayValue;

            int tCnt = 0;

            foreach ( IECTopologyInfo tInfo in Topologies.Values )
                {
                IECTopoLayerInfo[] li = tInfo.GetTopoLayerInfo();

                if ( li != null )
                    {
                    IECStructValue topology = (IECStructValue) topologyArray.Add();

                    ++tCnt;

                    topology.SetAsString (NAME_PROP_NAME    , tInfo.Name );
 
                    topology.SetAsString (OWNER_PROP_NAME   , tInfo.Owner );
                    
                    // A zero or negative tolerance is left unset, not written as 0.
                    if ( 0 < tInfo.Tolerance )
                        {
                        topology.SetAsString (TOLERANCE_PROP_NAME , tInfo.Tolerance.ToString() );
                        }
                    IECArrayValue layerArray = topology[LAYERS_PROP_NAME]  as IECArrayValue;

                    int lCnt = 0;

                    foreach ( IECTopoLayerInfo dli in li )
                        {
                        IECStructValue layer = (IECStructValue) layerArray.Add();
                        ++lCnt;

                        layer.SetAsString (LAYER_ID_PROP_NAME    , dli.LayerId.ToString() );
                        layer.SetAsString (TYPE_PROP_NAME        , dli.LayerType.ToString() );
                        layer.SetAsString (NAME_PROP_NAME        , dli.LayerTableOwner + "_" + dli.LayerTableName );
                        layer.SetAsString (OWNER_PROP_NAME       , dli.LayerTableOwner.ToString() );
                        layer.SetAsString (TABLE_NAME_PROP_NAME  , dli.LayerTableName.ToString() );
                        layer.SetAsString (COLUMN_NAME_PROP_NAME , dli.TopoColumnName.ToString() );
                        }
                    }

                }
            ((IECCustomAttributeContainer)this.Schema).SetCustomAttribute (topologies);
            }

        /// <summary>
        /// Sets up dependent object mapping.
        /// </summary>
        /// <param name="mappings">Mapping between foreign key columns and Primary key source columns</param>
        private void ProcessDependentTableMappings (IDictionary<IECColumnInfo, IECColumnInfo> mappings)
            {
            Dictionary<IECColumnInfo, IECColumnInfo> fkToPKMap = new Dictionary<IECColumnInfo, IECColumnInfo>(mappings);
            Dictionary<IECColumnInfo, IECColumnInfo> unchanged = new Dictionary<IECColumnInfo, IECColumnInfo>();

            // Used to avoid duplicating foreign key addition to the same class.
            //
            // Key is the source ECClass where the foreign keys are recorded
            // Value dictionary:
            //      Key is ECClass that is being referenced by the attribute by name
            //      Value dictionary:
            //          Key is the name of the foreign key constraint for key subkey and 
            //              the constraint name is the value. The constraint name can be shared with multiple
            //              columns in a combined key.
            //          Value is the name of the source column that is tied with the fk constraint.
            //              We need to preserve the key order also. sortedDictionary is used for that.
            //
            IDictionary<IECClass, IDictionary<IECClass, IDictionary<string, IDictionary<int, string>>>> allForeignKeysToAdd = new Dictionary<IECClass, IDictionary<IECClass, IDictionary<string, IDictionary<int, string>>>>();

            // Cascade ranks must spread out from the top-level tables, so mappings whose target
            // has no rank yet are retried on a later pass. The loop stops when a pass makes no
            // progress, which keeps cycles from looping forever.
            while (fkToPKMap.Count > 0)
                {
                foreach (var entry in mappings)
                    {
                    IECColumnInfo fkColumnInfo = entry.Key;
                    if (fkColumnInfo == null)
                        {
                        throw new ArgumentNullException ("fkColumnInfo");
                        }
                    
                    IECColumnInfo fkTargetColumnInfo = entry.Value;
                    if (fkTargetColumnInfo == null)
                        {
                        throw new ArgumentNullException ("fkTargetColumnInfo");
                        }

                    // The rank is one more than the target's rank: a struct under a top-level
                    // table (rank 0) gets 1, and one under that gets 2.
                    double fkCascadeRank = 0;
                    //
                    // make sure we know the rank of the fk's target...
                    if (m_rankings.ContainsKey (fkTargetColumnInfo.TableName))
                        {
                        fkCascadeRank   = (double) m_rankings[fkTargetColumnInfo.TableName];
                        }
                    else
                        {
                        // Unchanged.Add throws on a duplicate key, so each pass must start with an
                        // empty unchanged set; the swap below keeps that true.
                        unchanged.Add (entry.Key, entry.Value);
                        continue;
                        }
                    //
                    //********************************************************************************************
                    // fix the attributes of both classes...
                    // the object name should be the table for the source
                    //
                    string sourceObjName = ReplaceIllegalECObjectCharacters(fkColumnInfo.TableName);
                    IECClass sourceECClass    = Schema.GetClass (sourceObjName);
                    
                    if (null == sourceECClass)
                        {
                        throw new ArgumentException (sourceObjName, "sourceECClass");
                        }

                    string targetObjName = ReplaceIllegalECObjectCharacters(fkTargetColumnInfo.TableName);
                    IECClass targetECClass    = Schema.GetClass (targetObjName);
                    
                    if (null == targetECClass)
                        {
                        throw new ArgumentException (targetObjName, "targetECClass");
                        }
                            
                    IECInstance rootMappingCA = sourceECClass.GetCustomAttributes (m_relationalMappingClass.Name);
                    double newRank  = fkCascadeRank + 1;

                    SetPropertyValue (rootMappingCA, CASCADE_RANK_PROP_NAME, newRank.ToString ());
                    //
                    // this bit gets rid of an old entry (if it exists) and then adds the 
                    // new rank.
                    if (m_rankings.ContainsKey (fkColumnInfo.TableName))
                        {
                        m_rankings.Remove (fkColumnInfo.TableName);
                        }
                    
                    m_rankings.Add (fkColumnInfo.TableName, newRank);
                    //
                    //********************************************************************************************

                    //
                    // we know that we have to override the key in this rare case...
                    int targetPKPropertyOrder = GetPKPropertyOrder (fkColumnInfo, fkTargetColumnInfo.TableName);
                    // A zero order means the column has no foreign key to this target, so no key
                    // entry is recorded for it.
                    if (0 != targetPKPropertyOrder)
                        {
                        string name = ReplaceIllegalECObjectCharacters(fkColumnInfo.ColumnName);

                        if (null != sourceECClass.FindLocalProperty (name))
                            {
                            //
                            // find or create the list of attributes we're going to need for mapping this relationship.
                            IDictionary<IECClass, IDictionary<string, IDictionary<int, string>>> foreignKeysToAddForOneClass;  // key class is a referenced class
                            IDictionary<string, IDictionary<int, string>> foreignKeysToAddForOneRefClass;
                            IDictionary<int, string> fkAttributesToAdd;

                            if (!allForeignKeysToAdd.TryGetValue(sourceECClass, out foreignKeysToAddForOneClass))
                                {
                                foreignKeysToAddForOneClass = new Dictionary<IECClass, IDictionary<string, IDictionary<int, string>>>();
                                allForeignKeysToAdd.Add(sourceECClass, foreignKeysToAddForOneClass);
                                }

                            if (!foreignKeysToAddForOneClass.TryGetValue(targetECClass, out foreignKeysToAddForOneRefClass))
                                {
                                foreignKeysToAddForOneRefClass = new Dictionary<string, IDictionary<int, string>>();
                                foreignKeysToAddForOneClass.Add(targetECClass, foreignKeysToAddForOneRefClass);
                                }

                            IECConstraintInfo pFkConstraintInfo = null; // The parent (i.e. the source) foreign key constraint
                            foreach (IECConstraintInfo cBaseInfo in fkColumnInfo.ConstraintInfo)
                                {
                                IECForeignKeyInfo cInfo = cBaseInfo as IECForeignKeyInfo;
                                if (null == cInfo)
                                    {
                                    continue;
                                    }
                                if (true == cInfo.IsDependent)
                                    {
                                    pFkConstraintInfo = cBaseInfo;
                                    break;
                                    }
                                }
                            // A mapping only comes from a dependent foreign key, so finding none
                            // here means the column data is inconsistent.
                            if( null == pFkConstraintInfo )
                                {
                                throw new ArgumentNullException("No dependent foreign key constraint found on source column in mapping.");
                                }

                            if (!foreignKeysToAddForOneRefClass.TryGetValue(pFkConstraintInfo.ConstraintName, out fkAttributesToAdd))
                                {
                                // The SortedDictionary keeps the key columns in constraint column
                                // order, which CreateForeignKey relies on to build the property
                                // list.
                                fkAttributesToAdd = new SortedDictionary<int, string>();
                                foreignKeysToAddForOneRefClass.Add(pFkConstraintInfo.ConstraintName, fkAttributesToAdd);
                                }

                            // A column order already filled in for this constraint is skipped,
                            // which keeps the same key from being added twice across passes.
                            if(false == fkAttributesToAdd.ContainsKey(targetPKPropertyOrder))
                                {
                                fkAttributesToAdd.Add(targetPKPropertyOrder, name);

                                // Also need to add a new array property to the target class to manage the foreign key.
                                // at the moment, the name of the array is the opposite of the targetObjName plus the sourceObjName.
                                ECArrayType type = new ECArrayType(sourceECClass, 0, uint.MaxValue);
                                // The parent gets an unbounded array of the struct named
                                // "<target>_<source>", created only once per parent.
                                string arrayPropertyName = targetObjName + "_" + sourceObjName;
                                ECProperty newProperty = new ECProperty(arrayPropertyName, type);
                                if (targetECClass[arrayPropertyName] == null)
                                    {
                                    targetECClass.Add(newProperty);
                                    }
                                }
                            }
                        }
                    }
                // With no progress, the rest of the mappings stay unranked and get no foreign key
                // attribute.
                if (unchanged.Count == fkToPKMap.Count)
                    break;
                else
                    {
                    Dictionary<IECColumnInfo, IECColumnInfo> previous = fkToPKMap;
                    fkToPKMap = unchanged;
                    unchanged = previous;
                    unchanged.Clear();
                    }
                }

            foreach (KeyValuePair<IECClass, IDictionary<IECClass, IDictionary<string, IDictionary<int, string>>>> entry in allForeignKeysToAdd)
                {
                IECClass classToAddFKAttributes = entry.Key;
                IDictionary<IECClass, IDictionary<string, IDictionary<int, string>>> foreignKeysToAddForOneClass = entry.Value;

                List<ForeignKey> newFKsForThisClass = new List<ForeignKey>();
                foreach (KeyValuePair<IECClass, IDictionary<string, IDictionary<int, string>>> cInfo in foreignKeysToAddForOneClass)
                    {
                    IECClass refClassForFK = cInfo.Key;
                    string nameofECClassForFKAttribute = refClassForFK.Name;
                    IDictionary<string, IDictionary<int, string>> foreignKeysToAddForOneRefClass = cInfo.Value;
                    
                    // For each constraint:
                    foreach (var cfInfo in foreignKeysToAddForOneRefClass)
                        {
                        IDictionary<int, string> sortedList = cfInfo.Value;
                        newFKsForThisClass.Add(this.CreateForeignKey(nameofECClassForFKAttribute, sortedList));
                        }
                    }

                int numFK = newFKsForThisClass.Count;
                if( numFK > 0 )
                    {
                    ForeignKeySpecification foreignKeyAttribute = new ForeignKeySpecification (this.m_schema, newFKsForThisClass.ToArray());

                    foreignKeyAttribute.ApplyTo(classToAddFKAttributes);
                }
            }
            }

        /// <summary>
        /// Property names come out in ascending key order, so column order 1 comes first in the
        /// foreign key.
        /// </summary>
        private ForeignKey CreateForeignKey(string targetClassName, IDictionary<int, string> orderedPropertyNames)
            {
            int numProps = orderedPropertyNames.Count;
            string[] propArray = new string[numProps];

            int i = 0;
            foreach( var s in orderedPropertyNames )
                {
                propArray[i++] = s.Value;
                }

            return ForeignKey.CreateInstance (targetClassName, propArray);
            }

        /// <summary>
        /// Converts available tables in <see cref="ECRelationalStorageSession"/> into classes in the <see cref="IECSchema"/>.
        /// </summary>
        private void ProcessTablesForClasses ()
            {
            // Structs have already been removed from Tables, so only the remaining tables become
            // domain classes here.
            foreach (IECTableInfo tableInfo in Tables.Values)
                {
                string objName = ReplaceIllegalECObjectCharacters(tableInfo.TableName);

                bool shouldTheClassBeAdded = false;
                bool shouldTheSchemaProcessingBeStopped = false;
                IECClass newClass = null;
                IECClass hiddenClass = null;


                if (null != GeneratingClass)
                    {
                    // The handler gets no table info and a null sender, so it cannot tell which
                    // table is being generated.
                    ECGeneratingClassForSchemaEventArgs evtArgs = new ECGeneratingClassForSchemaEventArgs(null);
                    GeneratingClass(null, evtArgs);
                    if (evtArgs.SkipThisClassAndContinueProcessing)
                        {
                        // we don't care about that table this time...
                        continue;
                        }
                    if (evtArgs.ClassWasGeneratedByEventHandler)
                        {
                        // they've provided a class to add...
                        shouldTheClassBeAdded = true;
                        newClass = evtArgs.GeneratedECClass;
                        }

                    shouldTheSchemaProcessingBeStopped = evtArgs.StopProcessingAfterAddingThisClass;
                    }

                    if (false == shouldTheClassBeAdded)
                    {
                    //
                    // We make a new class...
                    newClass = new ECClass (objName);
                    newClass.DisplayLabel = tableInfo.TableName;
                        
                    //
                    // used below...
                    string hiddenName = objName + "_hidden";

                    //
                    // get the candidate columns list of hidden and visible properties
                    List<IECColumnInfo> columns     = new List<IECColumnInfo>();
                    bool atLeastOneColumnIsSpatial  = false;

                    SortedList<int,string> pkPropertyNames = new SortedList<int, string>();
                    int totalPKCnt = 0;

                    foreach (IECColumnInfo column in tableInfo.Columns)
                        {
                        //
                        // don't process columns we don't understand!!!
                        if (null != column.TypeForColumn)
                            {
                            if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType ||
                                ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType ||
                                ECRelationalDataTypes.RELDATATYPE_TopoGeometry == column.DataType ||
                                ECRelationalDataTypes.RELDATATYPE_RasterGeometry == column.DataType)
                                {
                                atLeastOneColumnIsSpatial = true;
                                }

                            //
                            // Modified to include the "geometry" properties.  They need to have
                            // a diifferent form in the ECClass definition but they are there.
                            //
                            // this include the GEOMETRY, GEOGRAPHY, TOPOLOGY & RASTER property setups
                            // so we should be golden for all the future cases.
                            ECProperty property = CreatePropertyForColumn (column);

                            // Hidden columns go into a separate "<name>_hidden" class, made only
                            // when the first hidden column appears.
                            if (column.IsHidden)
                                {
                                //
                                // has a hidden member to keep the column...Lazy Load - move create to point of add
                                if (null == hiddenClass)
                                    {
                                    hiddenClass = new ECClass (hiddenName);
                                    }
                                hiddenClass.Add (property);
                                }
                            else
                                {
                                if (column.IsPartOfPrimaryKey)
                                    {
                                    totalPKCnt++;
                                    int order = GetPKPropertyOrder (column);

                                    // A primary key column with no recorded order takes its
                                    // position among PK columns seen so far; a clash with an
                                    // explicit order makes SortedList.Add throw.
                                    if( 0 == order )
                                        {
                                        order = totalPKCnt;
                                        }

                                    pkPropertyNames.Add (order, property.Name);

                                    columns.Add (column);
                                    }
                                newClass.Add (property);
                                }
                            }
                        }

                    AddPKSpecToClass (newClass, pkPropertyNames);

                    AddDatabaseMappingAttribute (newClass, tableInfo, atLeastOneColumnIsSpatial, true);

                    if (null != hiddenClass)
                        {
                        //
                        // set up all of the hidden properties in the hidden class
                        foreach (IECColumnInfo column in columns)
                            {
                            ECProperty property  = CreatePropertyForColumn (column);

                            hiddenClass.Add (property);
                            }
                        //
                        // seed the class with any custom attributes...
                        foreach (IECInstance attribute in newClass.GetCustomAttributes())
                            {
                            //
                            // Lazy Load - move set attribute to point of add
                            hiddenClass.SetCustomAttribute (attribute);
                            }
                        }
                    // ok, we're done with the new class.
                    }


                if (null != newClass)
                    {
                    //
                    // let someone contemplate what we've got...
                    if (null != GeneratedClass)
                        {
                        ECGeneratedClassForSchemaEventArgs evtArgs = new ECGeneratedClassForSchemaEventArgs();
                        evtArgs.GeneratedECClass = newClass;
                        GeneratedClass(null, evtArgs);
                        if (evtArgs.RemoveThisClassAndContinueProcessing)
                            {
                            // we don't care about this table this time...
                            hiddenClass = null;
                            continue;
                            }
                        if (evtArgs.ClassWasUpdatedByEventHandler)
                            {
                            // they've handled the class, so we'll use theirs instead.
                            newClass = evtArgs.GeneratedECClass;
                            }

                        if (false == shouldTheSchemaProcessingBeStopped)
                            {
                            shouldTheSchemaProcessingBeStopped = evtArgs.StopProcessingAfterAddingThisClass;
                            }
                        }
                    Schema.AddClass (newClass);            
                    if (null != hiddenClass)
                        {
                        Schema.AddClass (hiddenClass);
                        }
                    }

                if (shouldTheSchemaProcessingBeStopped)
                    {
                    return;
                    }
                }
            }
        private static void AddPKSpecToClass (IECClass newClass,
                                                     SortedList<int,string> pkPropertyNames)
            {
            int pkPropCnt = pkPropertyNames.Count;
            
            // A class with no primary key columns gets no key specification.
            if( 0 >= pkPropCnt )
                {//  No pk attribute
                return;
                }

            string[] arr = new string [pkPropCnt];
            int j = 0;

            foreach( var s in pkPropertyNames )
                {
                arr [j++] = s.Value;
                }

            PrimaryKeySpecification pkInfo = 
                    new PrimaryKeySpecification ( arr );

            pkInfo.ApplyTo (newClass);

            return;
            }
        
        //
        // Modified to return the value rather than the string...
        //
        private static int GetPKPropertyOrder (IECColumnInfo column)
            {
            IECPrimaryKeyInfo pkInfo    = null;
            
            foreach (IECConstraintInfo constraintInfo in column.ConstraintInfo)
                {
                pkInfo  = constraintInfo as IECPrimaryKeyInfo;
                if (null != pkInfo)
                    {
                    //
                    // several other impacts with short->int for ColumnOrder...
                    return pkInfo.ColumnOrder;
                    }
                }
            return 0;
            }

        private static int GetPKPropertyOrder (IECColumnInfo column, string  targetTableName)
            {
            IECForeignKeyInfo   fkInfo  = null;

            foreach (IECConstraintInfo constraintInfo in column.ConstraintInfo)
                {
                fkInfo  = constraintInfo as IECForeignKeyInfo;

                if (fkInfo != null &&
                    fkInfo.TargetColumnInfo.TableName == targetTableName)
                    {
                    return fkInfo.ColumnOrder;
                    }
                }

            return 0;
            }

        /// <summary>
        /// Adds the Database Mapping info to the class.
        /// </summary>
        /// <param name="newClass">The ECClass being added to the schema.</param>
        /// <param name="tableInfo">The Interface that describes the mapped table</param>
        /// <param name="isFeature">Is this a bindable object.</param>
        /// <param name="topLevel">Is this a top-level class</param>
        private void AddDatabaseMappingAttribute (
            IECClass newClass,
            IECTableInfo tableInfo,
            bool isFeature,
            bool topLevel)
            {
            IECInstance mappingInfo = m_relationalMappingClass.CreateInstance ();

            SetPropertyValue (mappingInfo, TABLE_NAME_PROP_NAME, tableInfo.TableName);
            if (topLevel)
                {
                SetPropertyValue (mappingInfo, CASCADE_RANK_PROP_NAME, "0");
                // Only top-level classes are seeded at rank 0, and ProcessDependentTableMappings
                // builds every other rank from these; adding the same table twice throws.
                m_rankings.Add (tableInfo.TableName, (double) 0);
                }

            if (isFeature)
                {
                SetPropertyValue (mappingInfo, IS_FEATURE_PROP_NAME, "true");
                }

            if (tableInfo.HasValidTime)
                {
                SetPropertyValue (mappingInfo, TEMPORAL_SUPPORT_PROP, TemporalType.ValidTime.ToString());
                }
            else if (tableInfo.HasHistory)
                {
                SetPropertyValue (mappingInfo, TEMPORAL_SUPPORT_PROP, TemporalType.History.ToString());
                }
            else
                {
                SetPropertyValue (mappingInfo, TEMPORAL_SUPPORT_PROP, TemporalType.None.ToString ());
                }

            if (tableInfo.IsView)
                {
                SetPropertyValue(mappingInfo, IS_VIEW_PROP_NAME, bool.TrueString);
                }
            else
                {
                SetPropertyValue(mappingInfo, IS_VIEW_PROP_NAME, bool.FalseString);
                }

            newClass.SetCustomAttribute (mappingInfo);
            }

        [Flags]
        private enum BackingObjectType
            {
            NotBackedByEntity               = 0x00,
            BackedByView                    = 0x01,
            BackedByTable                   = 0x02,
            BackedByEntityOfUnknownType     = 0x04,
            BackedByMultipleEntities        = 0x08,
            }

        private enum TemporalType
            {
            None,
            History,
            ValidTime
            }

        /// <summary>
        /// Splits a possibly owner-qualified table name at its last dot, so "A.B.T" gives owner
        /// "A.B" and native name "T"; a name with no dot gets an empty owner.
        /// </summary>
        internal class TableNameSchemaObjectId : IECSchemaObjectId
            {
            private IECNamed m_name;
            private string m_nativeName;
            private string m_owner;

            public TableNameSchemaObjectId(string tableName, IECNamed named)
                {
                m_name = named;
                int indexOfDot = tableName.LastIndexOf('.');
                if (0 > indexOfDot)
                    {
                    m_nativeName = tableName;
                    m_owner = string.Empty;
                    }
                else
                    {
                    m_nativeName = tableName.Substring(indexOfDot + 1);
                    m_owner = tableName.Substring(0, indexOfDot);
                    }
                }

            #region ISchemaObjectId Members

            public string Owner { get { return m_owner; } }

            public string ObjectType { get { return "UNKNOWN"; } }

            public IECNamed Name { get { return m_name; } }

            public string NativeName { get { return m_nativeName; } }

            #endregion
            }

        #endregion

        /// <summary>
        /// Convert an ECTable into a struct class for use in the schema.
        /// </summary>
        private Dictionary<IECColumnInfo, IECColumnInfo> ProcessTablesForStructs ()
            {
            Dictionary<IECColumnInfo, IECColumnInfo> ret = new Dictionary<IECColumnInfo, IECColumnInfo> ();

            foreach (IECTableInfo tableInfo in Tables.Values)
                {
                if (null != tableInfo.Columns)
                    {
                    //
                    // in here we find ECClasses that are 
                    Dictionary<IECColumnInfo, IECColumnInfo> fkToPkCol = 
                        GetFKToPKMapping(tableInfo);

                    // A table with at least one dependent foreign key becomes a struct, not a
                    // domain class.
                    if (0 < fkToPkCol.Count)
                        {
                        string objName = ReplaceIllegalECObjectCharacters(tableInfo.TableName);

                        ECClass newClass = new ECClass (objName);
                        newClass.DisplayLabel = tableInfo.TableName;
                        //
                        // this is a structClass...
                        newClass.IsStruct   = true;

                        bool atLeastOneColumnIsGeometry = false;

                        SortedList<int,string> pkPropertyNames = new SortedList<int, string>();

                        int totalPKCnt = 0;

                        foreach (IECColumnInfo column in tableInfo.Columns)
                            {
                            //
                            // don't include columns we don't understand!!!
                            if (null != column.TypeForColumn)
                                {
                                if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType ||
                                    ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType ||
                                    ECRelationalDataTypes.RELDATATYPE_TopoGeometry == column.DataType ||
                                    ECRelationalDataTypes.RELDATATYPE_RasterGeometry == column.DataType)
                                    {
                                    atLeastOneColumnIsGeometry = true;
                                    }

                                //
                                // Modified to include the "geometry" properties.  They need to have
                                // a diifferent form in the ECClass definition but they are there.
                                //
                                // this include the GEOMETRY, GEOGRAPHY, TOPOLOGY & RASTER property setups
                                // so we should be golden for all the future cases.
                                ECProperty property = CreatePropertyForColumn (column);

                                if (column.IsPartOfPrimaryKey)
                                    {
                                    totalPKCnt++;
                                    int order = GetPKPropertyOrder (column);

                                    if( 0 == order )
                                        {
                                        order = totalPKCnt;
                                        }

                                    pkPropertyNames.Add (order, property.Name);
                                    }

                                newClass.Add (property);
                                }
                            }

                        AddPKSpecToClass (newClass, pkPropertyNames);

                        //
                        // add the mapping info...
                        AddDatabaseMappingAttribute (newClass, tableInfo, atLeastOneColumnIsGeometry, false);

                        //
                        // add the resultant class to the schema we'll be using...
                        Schema.AddClass (newClass);
                        //
                        // save off the FKtoPK mappings for later...
                        foreach (KeyValuePair<IECColumnInfo, IECColumnInfo> entry in fkToPkCol)
                            {
                            ret.Add (entry.Key, entry.Value);
                            }
                        }
                    }
                }

            // the tables will now be garbage collected because we won't be using them in the
            // future.  I need to handle the removal of the array all at once so that the collection
            // won't be inadvertantly changed as it's being read.
            string lastTableReferenced = string.Empty;

            // Tables become structs once, and they are dropped from Tables so
            // ProcessTablesForClasses does not also make them classes. The last-name check only
            // skips repeats that come one after another; Remove on a missing key does nothing.
            foreach (IECColumnInfo key in ret.Keys)
                {
                string currentTableReferenced = key.TableName;
                if (lastTableReferenced != currentTableReferenced)
                    {
                    lastTableReferenced = currentTableReferenced;
                    Tables.Remove (currentTableReferenced);
                    }
                }
            return ret;
            }

        /// <summary>
        /// Only the first foreign key on each column is looked at, and a column counts only if that
        /// key is dependent.
        /// </summary>
        private Dictionary<IECColumnInfo, IECColumnInfo> GetFKToPKMapping (IECTableInfo table)
            {
            Dictionary<IECColumnInfo, IECColumnInfo> ret = new Dictionary<IECColumnInfo, IECColumnInfo> ();
            
            foreach (IECColumnInfo column in table.Columns)
                {
                IECForeignKeyInfo rInfo = null;
                foreach (IECConstraintInfo cInfo in column.ConstraintInfo)
                    {
                    rInfo = cInfo as IECForeignKeyInfo;
                    if (null != rInfo)
                        {
                        break;
                        }
                    }
                if (null != rInfo && true == rInfo.IsDependent)
                    {
                    IECColumnInfo fkColInfo = rInfo.TargetColumnInfo;
                    ret.Add (column, fkColInfo);
                    }
                }
            return ret;
            }

        // builds a standard ECProperty for use in the Schemas.
        private ECProperty CreatePropertyForColumn (IECColumnInfo column)
            {
            string name         = ReplaceIllegalECObjectCharacters(column.ColumnName);
            ECProperty property = new ECProperty (name, column.TypeForColumn);
            property.DisplayLabel = column.ColumnName;

            UpdatePropertyUsingColumn (property, column);

            IECInstance mappingInstance = m_relationalMappingClass.CreateInstance ();

            SetPropertyValue (mappingInstance, COLUMN_NAME_PROP_NAME, column.ColumnName);

            if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType ||
                ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType ||
                ECRelationalDataTypes.RELDATATYPE_TopoGeometry == column.DataType ||
                ECRelationalDataTypes.RELDATATYPE_RasterGeometry == column.DataType)
            {
            SetPropertyValue (mappingInstance, IS_SPATIAL_PROP_NAME, "true");
            if (null != column.CoordinateReference)
                {
                SetPropertyValue (mappingInstance, SPATIAL_REFERENCE_ID_PROP_NAME, column.CoordinateReference.AuthorityCode );
                }
            else if (0 < column.SRID )
                {
                SetPropertyValue (mappingInstance, SPATIAL_REFERENCE_ID_PROP_NAME, column.SRID.ToString () );
                }
            }
			//
            string colType = column.ColumnType;
            if (null != colType && 0 < colType.Length)
                {
                SetPropertyValue (mappingInstance, COLUMN_TYPE_PROP_NAME, column.ColumnType);
                }

            if (column.IsHidden)
                {
                SetPropertyValue (mappingInstance, IS_HIDDEN_PROP_NAME, "true");
                }

            //
            // timecard... FIX: modified to explicitly require character type primary keys and
            // a length of at least 32...
            //
            if (column.IsPartOfPrimaryKey && ECRelationalDataTypes.RELDATATYPE_String == column.DataType && 32 <= column.Length)
                {
                SetPropertyValue (mappingInstance, USE_GUID_PROP_NAME, bool.TrueString);
                }
            //
            // end of timecard #33997

            //
            // implement GUID as a primary key
            if ("AUTOMATICALLY_GENERATED_BY_ENTITY" == column.DefaultValue)
                {
                SetPropertyValue (mappingInstance, GENERATOR_PROP_NAME, column.DefaultValue);
                }
            // end
            //
            property.SetCustomAttribute (mappingInstance);

            //
            // I'm almost certain that this won't work because we don't know the domains yet
            // but who knows, perhaps it will...
            IECForeignKeyInfo rInfo = null;
            foreach (IECConstraintInfo cInfo in column.ConstraintInfo)
                {
                rInfo = cInfo as IECForeignKeyInfo;
                if (null != rInfo)
                    {
                    break;
                    }
                }

            // An independent foreign key is shown as a domain reference named after its target
            // table.
            if (null != rInfo && false == rInfo.IsDependent && null != rInfo.TargetColumnInfo)
                {
                IECInstance domainReference = m_domainReferenceClass.CreateInstance();
                ECStringValue domainName = domainReference[DOMAIN_NAME_PROP_NAME] as ECStringValue;
                if (null != domainName)
                    {
                    string fkName = ReplaceIllegalECObjectCharacters(rInfo.TargetColumnInfo.TableName);
                    domainName.StringValue = fkName;
                    // However, this does because it'll be there no matter what for a backward compatibility question.
                    property.SetCustomAttribute (domainReference);
                    }
                }

            return property;
            }

        /// <summary>
        /// Each '.' becomes '_' before EC name encoding, so "dbo.Parcels" gives "dbo_Parcels".
        /// </summary>
        internal static string ReplaceIllegalECObjectCharacters (string dbToken)
            {
            string ecObjCompliant = string.Empty;

            string[] tokens = dbToken.Split (ILLEGAL_CHARS);

            if (1 >= tokens.Length)
                {
                ecObjCompliant = dbToken;
                }
            else
                {
                //
                // the tokens is > 1 length wise...
                StringWriter str = new StringWriter();

                str.Write(tokens[0]);

                for (int i=1;i<tokens.Length;++i)
                    {
                    str.Write( '_' + tokens[i]);
                    }
                ecObjCompliant = str.ToString();
                }
            ECNameValidation.EncodeToValidName(ref ecObjCompliant);
            return ecObjCompliant;
            }

        /// <summary>
        /// Reads the seed schema embedded in this assembly; a missing resource gives a null stream
        /// that the reader cannot use.
        /// </summary>
        private IECSchema GetSeedSchema()
            {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(ECSchemaUpdater));
            Stream strm = assembly.GetManifestResourceStream("Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.SeedECSchema.xml");
            ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(strm, new GeometrySchemaFactory ());
            IECSchema schema = reader.Deserialize();
            reader.Dispose();
            return schema;
            }

        private static char[] ILLEGAL_CHARS = new char[] { '.' };

        #region Not Tested Against Null

        /// <summary>
        /// This will update the IECSchema that is passed-in with updated information.  The pre-existing
        /// schema is expected to have this revision of the Update in mind in that it requires that
        /// the ECRelationalDbMapping on classes, properties and that it have a ECRelationalTableInfo
        /// defined on the schema.  
        /// The newSchema parameter overrides any missing metadata in the Extract() based on 
        /// Session name.  It also updates non relational storage metadata such as the load rules.
        /// </summary>
        /// <param name="schema">The schema to update for relational storage.</param>
        /// <param name="allowedSchemaObjects">The list of tables to include into the schema or null
        /// to indicate that all tables should be included.</param>
        /// <returns>The updated IECSchema, including the updated mapping information.</returns>
        internal virtual IECSchema Update (IECSchema schema, IECSchemaObjectId[] allowedSchemaObjects)
            {
            // raise an exception if the session is missing.
            if (Session == null)
                {
                throw new ArgumentNullException ("Session");
                }

            //
            // seed the output
            this.Schema = GetSeedSchema ();

            InitSchema (this.Schema);
            
            //
            // make sure the code knows which table contain which columns...
            InitTables (allowedSchemaObjects);


            InitTopologies();

            AddTopologyMetadata();

            //    
            // we'll deal with the structs first...
            Dictionary<IECColumnInfo, IECColumnInfo> fkToPkTables = 
                ProcessTablesForStructs ();

            // now the classes...
            ProcessTablesForClasses ();


            //
            // we finish up with the foreign key constraints...
            ProcessDependentTableMappings (fkToPkTables);

            // We need to add any generators that are referenced by this schema.
            AddGenerators();

            return this.Schema;
            }

        private IECSchemaObjectId[] GetSchemaObjects (IECSchema schema)
            {
            IList list = new ArrayList ();

            foreach (IECClass ecClass in schema)
                {
                IECInstance mappingInfo = ecClass.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
                if (null != mappingInfo)
                    {
                    string tableName = mappingInfo.GetAsString (TABLE_NAME_PROP_NAME);
                    if (!string.IsNullOrEmpty (tableName))
                        {
                        list.Add (new TableNameSchemaObjectId (tableName, ecClass));
                        }
                    }
                }

            if (list.Count == 0)
                {
                return null;
                }

            IECSchemaObjectId[] ids = new IECSchemaObjectId [list.Count];

            list.CopyTo(ids, 0);

            return ids;
            }


        /// <summary>
        /// This will update the IECSchema that is passed-in with updated information.  The pre-existing
        /// schema is expected to have this revision of the Update in mind in that it requires that
        /// the ECRelationalDbMapping on classes, properties and that it have a ECRelationalTableInfo
        /// defined on the schema.  Note, this will create a new schema to work with so the changes
        /// made will not be to the original IECSchema instance.
        /// </summary>
        /// <param name="schema">The schema to update for relational storage.</param>
        /// <returns>The updated IECSchema, including the updated mapping information.</returns>
        public virtual IECSchema Update(IECSchema schema)
            {
            // raise an exception if the session is missing.
            if (Session == null)
                {
                throw new ArgumentNullException("Session");
                }
            //
            // handle updating the database when there isn't a pre-existing IECSchema
            // passed in.
            if (null == schema)
                {
                return Extract();
                }

            // The input schema is round-tripped through XML so the working copy is separate from
            // the caller's instance.
            try
                {
                //
                // recreate the input IECSchema...

                Stream stream = new MemoryStream();
                ECSchemaXmlStreamWriter writer = new ECSchemaXmlStreamWriter(stream);
                ECSchemaXmlStreamReader reader = new ECSchemaXmlStreamReader(stream, new GeometrySchemaFactory ());

                writer.Serialize(schema);

                stream.Seek(0, SeekOrigin.Begin);

                this.Schema = reader.Deserialize();

                reader.Dispose();




                //
                // Handle any updates to the class attributes...
                InitSchema(schema);

                //
                // seed the output
                InitTables(GetSchemaObjects(schema));


                InitTopologies();

                AddTopologyMetadata();

                //
                // Only do this if we have a domain information...
                InitDomains();

                // With no domain classes the copy is returned as it is, and no domains are
                // validated.
                IECClass[] domainClasses = this.Schema.GetDomainClasses();

                if (null == domainClasses || 0 == domainClasses.Length)
                    {
                    //
                    // we're done...
                    return this.Schema;
                    }
                //
                // make sure that the code knows which classes are being retained
                InitTypesToKeep ();

                // now we cycle through the list of classes...
                ArrayList classes = new ArrayList (domainClasses);

                foreach (IECClass ecClass in classes)
                    {
                    ProcessClass (ecClass);
                    }
                return this.Schema;
                }
            finally
                {
                //
                // to be sure that the pointer is released...
                this.Schema     = null;
                TypesToKeep     = null;
                //
                // end of timecard #34406
                }
            }
        
        private static BackingObjectType GetBackingObjectType(IECClass ecClass)
            {
            BackingObjectType type = BackingObjectType.NotBackedByEntity;
            if (!EncapsulatedECCustomAttribute<IExtensibleMetadata, ECRelationalDbMapping>.ExistsOn(ecClass))
                {
                // We still expect that all classes that are being checked will be backed by some combination of entities.
                return type;
                }

            ECRelationalDbMapping mappingInfo = EncapsulatedECCustomAttribute<IExtensibleMetadata, ECRelationalDbMapping>.Get(ecClass);
            string tableName;

            bool? isView = mappingInfo.IsView;
            // GetValueOrDefault already rules out null, so the second check adds nothing to the
            // result.
            if (true == isView.GetValueOrDefault() && isView != null)
                {
                type |= BackingObjectType.BackedByView;
                }
            else
                {
                tableName = mappingInfo.TableName;
                if (null != tableName && 0 < tableName.Length)
                    {
                    type |= BackingObjectType.BackedByTable;
                    }
                else
                    {
                    //
                    // timecard fix...
                    type |= BackingObjectType.BackedByEntityOfUnknownType;
                    // end of timecard
                    }
                }
            return type;
            }

        /// <summary>
        /// A class can become a domain only if it is not a struct, has exactly one key property and
        /// has no domain references. It also needs at least one struct array whose element is
        /// backed by a view and carries a ForeignKeySpecification.
        /// </summary>
        public static bool CanConvertToDomain(IECClass ecClass, out IList<IECProperty> constrainedProperties)
            {
            constrainedProperties = new List<IECProperty>();

            if (true == ecClass.IsStruct)
                {
                // Class MUST be non Struct
                return false;
                }

            // Class must have a key that is a plain text attribute
            IList<string>       pkPropertyNames = null;

            if( false == KeyConstraintHelper.TryGetPrimaryKeyPropertyNames(ecClass, out pkPropertyNames) ||
                null == pkPropertyNames || 0 == pkPropertyNames.Count || 
                1 < pkPropertyNames.Count)
                {//  Class must have a unique key composed of exactly one attribute
                return (false);
                }

            // The class must be entirely structural at this point
            // It must by made up of properties that are correctly constrained (i.e. only constrained structs are allowed)
            bool hasProperties = false;
            IECClass domainReferenceClass = ecClass.Schema[GIS_DOMAIN_REFERENCE_ATTR_NAME]; 

            foreach( IECProperty p in ecClass )
                {
                if( null != p.GetPrimaryCustomAttributes(domainReferenceClass) )
                    {
                    return false;
                    }
                IECArrayType    at          = p.Type as IECArrayType;

                if (null != at)
                    {
                    IECClass        structClass = at.ElementType as IECClass;

                    if (null != structClass)
                        {
                        if (GeometryHelper.IsGeometryProperty(p) || (structClass is ECChangeableGeometry))
                            {
                            continue;
                            }

                        BackingObjectType structType = GetBackingObjectType(structClass);
                        if (BackingObjectType.NotBackedByEntity != structType)
                            {
                            if ((structType & BackingObjectType.BackedByMultipleEntities) == BackingObjectType.BackedByMultipleEntities)
                                {
                                // We don't support converting something that backed by multiple entities
                                return false;
                                }
                            // The equality checks need the flags to be exactly BackedByView, so a
                            // mix of flags is refused.
                            if (BackingObjectType.BackedByTable == structType)
                                {
                                return false;
                                }
                            if (BackingObjectType.BackedByView != structType)
                                {
                                return false;
                                }

                            if (EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.ExistsOn(structClass))
                                {
                                ForeignKeySpecification   fkSpec = 
                                    EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.Get(structClass);
                                foreach (ForeignKey fk in fkSpec.ForeignKeys)
                                    {
                                    if (fk.ParentClassName == ecClass.Name)
                                        {
                                        foreach (string pName in fk.ForeignKeyPropertyNames)
                                            {
                                            IECProperty     constrainedProperty = structClass[pName];
                                            constrainedProperties.Add(constrainedProperty);
                                            }
                                        }
                                    }
                                hasProperties = true;
                                }
                            }
                        }
                    }
                }

            return hasProperties;
            }

        /// <summary>
        /// Throws if CanConvertToDomain refuses. Each constrained child property gets a domain
        /// reference, its class stops being a struct, and the parent's back-pointer arrays and
        /// foreign keys to it are removed.
        /// </summary>
        public static void ConvertToDomain (IECClass ecClass)
            {
            IList<IECProperty>  constrainedProperties = null;
            if (false == CanConvertToDomain(ecClass, out constrainedProperties))
                {
                throw ThrowingPolicy.Apply(new ProgrammerException("Attempt to convert unsuitable class [" + ecClass.Name + "] to domain."));
                }

            //
            // Adorn the child properties with the affected domain...
            string domainName = AddListDomain (ecClass);

            IECClass        domainClass     = ecClass.Schema[GIS_DOMAIN_REFERENCE_ATTR_NAME];
            IECInstance     domainAttrInst  = domainClass.CreateInstance();
            domainAttrInst.SetAsString (DOMAIN_NAME_PROP_NAME, domainName);

            // They are structs but not struct arrays...Hmmm...

            IECClass        currChildClass = null;

            foreach (IECProperty p in constrainedProperties)
                {
                // Apply custom attribute to property 
                p.SetCustomAttribute (domainAttrInst);
                currChildClass = p.ClassDefinition;
                currChildClass.IsStruct   = false;

                // Remove the last array property that was used as back-pointer to class.
                RemoveArrayInParent(ecClass, currChildClass);
                }
            }

        /// <summary>
        /// Array properties are gathered first and removed afterwards because the class cannot be
        /// changed while it is being enumerated.
        /// </summary>
        private static void RemoveArrayInParent(IECClass parentClass, IECClass constrainedPropertyClass)
            {
            IList<string>   constrainedPropertiesToRemove = new List<string>();

            foreach (IECProperty aProp in parentClass)
                {
                IECArrayType arrayType = aProp.Type as IECArrayType;
                if (null != arrayType)
                    {
                    if (arrayType.ElementType == constrainedPropertyClass)
                        {
                        constrainedPropertiesToRemove.Add(aProp.Name);
                        }
                    }
                }
            //
            // Need to do this as separate pass because we don't want to
            // change the contained property while we are iterating over
            // the container's properties.
            //
            foreach (string pName in constrainedPropertiesToRemove)
                {
                parentClass.Remove(pName);
                }
 

            if (EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.ExistsOn(constrainedPropertyClass))
                {
                ForeignKeySpecification fkSpec = 
                    EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.Get(constrainedPropertyClass);
                string parentClassName = parentClass.Name;
                List<ForeignKey>    fksToRemove = new List<ForeignKey>();
                foreach (ForeignKey fk in fkSpec.ForeignKeys)
                    {
                    if (fk.ParentClassName == parentClassName)
                        {
                        fksToRemove.Add(fk);
                        }
                    }

                foreach (ForeignKey removedFK in fksToRemove)
                    {
                    ForeignKeySpecification.RemoveForeignKey(constrainedPropertyClass, removedFK);
                    }
                }
            }

        /// <summary>
        /// The domain takes the class's name, so the class name must be unique among domains.
        /// </summary>
        private static string AddListDomain (IECClass ecClass)
            {
            //
            // interesting aside, because the Delta Test cleans this out a priori, 
            // this didn't exist in 1.1.7p01.  this is going to complicated the
            // schema delta utility, but at least now we'll have a reasonable way
            // of finding the fields.
            //
            // Now... we're going to name the domain the same as the class we are converting to a domain.
            string ret = ecClass.Name;

            return ret;
            }

        /// <summary>
        /// Classes flagged doNotFilter are kept as they are. A class whose mapped table is not
        /// found even by name suffix is removed from the schema.
        /// </summary>
        private void ProcessClass (IECClass classToProcess)
            {
            if (null == classToProcess)
                {
                throw new ArgumentNullException ("classToProcess");
                }

            IECTableInfo tableInfo = null;

            //
            // Process the mapping data...
            IECInstance mappingInfo = classToProcess.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
            if (null != mappingInfo)
                {
                //
                // Need to make sure we have right do not filter set.
                IECPropertyValue doNotFilter = mappingInfo[DO_NOT_FILTER_PROP_NAME];
                if ((null != doNotFilter) && (false==doNotFilter.IsNull) && ("true" == doNotFilter.StringValue.ToLower()))
                    {
                    return;
                    }

                IECPropertyValue tableName = mappingInfo[TABLE_NAME_PROP_NAME];
                if (null != tableName)
                    {
                    string value = tableName.StringValue;
                    tableInfo = Tables[value] as IECTableInfo;
                    if (null == tableInfo)
                        {
                        //
                        // If we didn't find the table name we're looking for at the top level,
                        // look for it without regards to the schema qualifier.
                        foreach (DictionaryEntry de in Tables)
                            {
                            // Only a whole part after a dot matches, so "T" matches "dbo.T" but
                            // not "XT"; the first entry in the Hashtable's order wins.
                            if (de.Key.ToString().EndsWith("." + value))
                                {
                                tableInfo = de.Value as IECTableInfo;
                                break;
                                }
                            }
                        }
                    }
                if (null == tableInfo)
                    {
                    // If a class does not have any source tables associated with it, should we remove the ECClass?
                    // I think we probably should since much of the code in ECRelational schema storage assumes the
                    // table names on classes to be valid.
                    Schema.RemoveClass(classToProcess);
                    return;
                    }
                }
            //******************
            ProcessProperties (classToProcess, tableInfo);
            //******************
            }

        /// <summary>
        /// A struct with no mapping is kept as it is. When its table is missing, only the class
        /// mapping is removed, and properties without a matching column are then removed by
        /// ProcessProperties.
        /// </summary>
        private void ProcessStruct (IECClass structToProcess)
            {
            if (null == structToProcess)
                {
                throw new ArgumentNullException ("structToProcess");
                }

            IECTableInfo tableInfo = null;

            //
            // Process the mapping data...
            IECInstance mappingInfo = structToProcess.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
            if (null == mappingInfo)
                {
                TypesToKeep.Add (structToProcess.Name, structToProcess);
                return ;
                }

            //
            // At some point, we can drop this foreach by forcing the "uniqueness"
            // behavior to be applied to tables...
            IECPropertyValue tableName = mappingInfo[TABLE_NAME_PROP_NAME];
            if (null != tableName)
                {
                tableInfo = Tables[tableName.StringValue] as IECTableInfo;
                }
            //
            // Could not find associated table info (probably a missing view). Therefore, remove the mapping.
            // ProcessProperties will remove properties that don't have their own mappings.
            if (null == tableInfo)
                {
                structToProcess.RemoveCustomAttribute (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
                }

            //
            // make sure that the code knows which classes are being retained
            TypesToKeep.Add (structToProcess.Name, structToProcess);
            //
            // end of timecard #34406

            //******************
            ProcessProperties (structToProcess, tableInfo);
            //******************
            }

        private void ProcessProperties (IECClass properties, IECTableInfo tableInfo)
            {
            //
            // Copy the columns from the table info into a hashtable...
            System.Collections.Hashtable columns = new System.Collections.Hashtable ();

            if (null != tableInfo)
                {
                foreach (IECColumnInfo column in tableInfo.Columns)
                    {
                    columns.Add (column.ColumnName.ToUpper (), column);
                    }
                }

            //
            // I need to make a snap shot because some of the properties may be deleted out
            // of the class and the collection would be updated.
            ArrayList iprops = new ArrayList ();

            foreach (IECProperty property in properties)
                {
                iprops.Add (property);
                }
            
            foreach (IECProperty property in iprops)
                {
                if (ProcessProperty (property, columns))
                    {
                    //
                    // we're potentially dealing with an older factoried version
                    // of the database mismatched to a new version of the schema
                    properties.Remove (property.Name);
                    }
                }
            }

        // process the properties...
        private bool ProcessProperty (IECProperty property, System.Collections.Hashtable columns)
            {
            //
            // set the domainnames to null if they don't appear on the list.
            ValidatePropertyDomains (property as ECProperty);

            //
            // Need to get the class into the existing TypesToKeep list if it isn't
            // there yet...
            IECClass   aComplexType   = property.Type as IECClass;
            if (null == aComplexType)
                {
                IECArrayType arrayType = property.Type as IECArrayType;
                if (null != arrayType)
                    {
                    aComplexType = arrayType.ElementType as IECClass;
                    }
                }


            //
            // end of timecard #34406

            //
            //remember whether we're including the class so we can remove this property.
            if (aComplexType != null && !TypesToKeep.Contains (aComplexType.Name))
                {
                ProcessStruct (aComplexType);
                }

            IECInstance mappingInfo = property.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
            if (null == mappingInfo)
                {
                return false;
                }
            IECPropertyValue columnName = mappingInfo[COLUMN_NAME_PROP_NAME];

            if (null == columnName)
                {
                return false;
                }
            else
                {
                string colName = columnName.StringValue.ToUpper ();
                if (columns.ContainsKey (colName))
                    {
                    IECColumnInfo columnInfo = columns[colName] as IECColumnInfo;

                    UpdatePropertyUsingColumn (property as ECProperty, columnInfo);

                    // Removing the matched column means a second property mapped to the same
                    // column is treated as missing and removed.
                    columns.Remove (colName);

                    //
                    // make sure that the code knows which classes are being retained

                    if (false == TypesToKeep.Contains (property.Type.Name))
                        {
                        TypesToKeep.Add (property.Type.Name, property.Type);
                        }
                    //
                    // end of timecard #34406

                    return false;
                    }
                else
                    {
                    return true;
                    }
                }
            }

        /// <summary>
        /// A domain reference naming a domain that InitDomains did not collect is removed.
        /// </summary>
        private void ValidatePropertyDomains (ECProperty property)
            {
            if (null == property)
                {
                return;
                }

            IECInstance gisDomainReferenceCA = property.GetCustomAttributes (GIS_DOMAIN_REFERENCE_ATTR_NAME);
            if (null != gisDomainReferenceCA)
                {
                IECPropertyValue prop = gisDomainReferenceCA[DOMAIN_NAME_PROP_NAME];
                if (null == prop || !Domains.Contains (prop.StringValue))
                    {
                    property.RemoveCustomAttribute (gisDomainReferenceCA.ClassDefinition.Name);
                    }
                }
            }

        public static void UpgradeCustomAttributes (IECSchema schema)
            {
            IECClass        gisPropertyCustomAttributeClass     = schema.GetClass (GIS_PROPERTY_ATTR_NAME);

            if (null == gisPropertyCustomAttributeClass)
                {
                gisPropertyCustomAttributeClass = new ECClass (GIS_PROPERTY_ATTR_NAME);
                gisPropertyCustomAttributeClass.IsDomainClass           = false;
                gisPropertyCustomAttributeClass.IsCustomAttribute       = true;
                schema.AddClass (gisPropertyCustomAttributeClass);
                }
            //
            // setup all of the new GIS properties
            AddAllGISPropertyProperties (gisPropertyCustomAttributeClass as ECClass);


            IECClass    relationalDbMappingCustomAttributeClass = schema.GetClass (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);

            if (null == relationalDbMappingCustomAttributeClass)
                {
                relationalDbMappingCustomAttributeClass = new ECClass (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
                relationalDbMappingCustomAttributeClass.IsDomainClass      = false;
                relationalDbMappingCustomAttributeClass.IsCustomAttribute  = true;
                schema.AddClass (relationalDbMappingCustomAttributeClass);
                }
            //
            // setup the new relational database mapping properties
            AddAllRelationalMappingProperties (relationalDbMappingCustomAttributeClass as ECClass);
            }

        private static void AddAllRelationalMappingProperties (ECClass eCClass)
            {
            AddProperty (eCClass, CASCADE_RANK_PROP_NAME, ECObjects.ECObjects.DoubleType, 0, 1);
            AddProperty (eCClass, COLUMN_NAME_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, COLUMN_TYPE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, ROTATION_COLUMN_NAME_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, ROTATION_COLUMN_UNITS_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, XSCALE_COLUMN_NAME_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, YSCALE_COLUMN_NAME_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, IS_CLASS_KEY_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_COMPONENT_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_FEATURE_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_INSTANCE_KEY_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_SPATIAL_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, USE_COMPOSITE_SURFACES_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, ALLOW_NONPLANAR_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_HORIZONTAL_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, SPATIAL_REFERENCE_ID_PROP_NAME, ECObjects.ECObjects.IntegerType, 0, 1);
            AddProperty (eCClass, TABLE_NAME_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, DO_NOT_FILTER_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, TEMPORAL_SUPPORT_PROP, ECObjects.ECObjects.StringType, 0, 1);

            // FIX: need to make the property after the class name the same.
            AddProperty (eCClass, GENERATOR_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (eCClass, USE_GUID_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty(eCClass, IS_VIEW_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            AddProperty (eCClass, IS_HIDDEN_PROP_NAME, ECObjects.ECObjects.BooleanType, 0, 1);
            }

        /// <summary>
        /// Searches the class provide and backfills it if none of the properties in the list are already present.
        /// </summary>
        public static IECClass CreateGISPropertyCustomAttributeClass ()
            {
            ECClass gisPropertyClass = new ECClass (GIS_PROPERTY_ATTR_NAME);
            gisPropertyClass.IsCustomAttribute = true;

            AddAllGISPropertyProperties (gisPropertyClass);

            return gisPropertyClass;
            }

        private static void AddAllGISPropertyProperties (ECClass gisPropertyClass)
            {
            AddProperty (gisPropertyClass, DEFAULT_VALUE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (gisPropertyClass, EDITABLE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (gisPropertyClass, NULLABLE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (gisPropertyClass, SCALE_PROP_NAME, ECObjects.ECObjects.IntegerType, 0, 1);
            AddProperty (gisPropertyClass, PRECISION_PROP_NAME, ECObjects.ECObjects.IntegerType, 0, 1);
            AddProperty (gisPropertyClass, LENGTH_PROP_NAME, ECObjects.ECObjects.IntegerType, 0, 1);
            AddProperty (gisPropertyClass, TOLERANCE_PROP_NAME, ECObjects.ECObjects.DoubleType, 0, 1);
            AddProperty (gisPropertyClass, GEOGRAPHIC_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (gisPropertyClass, SAMPLED_TYPE_PROP_NAME, ECObjects.ECObjects.StringType, 0, 1);
            AddProperty (gisPropertyClass, SPATIAL_DIMENSIONS_PROP_NAME, ECObjects.ECObjects.IntegerType, 0, 1);
            }

        /// <summary>
        /// Existing properties are left unchanged, so calling this again adds nothing. maxOccurs
        /// above 1 makes an array property; the &lt; 0 test can never be true for a uint.
        /// </summary>
        internal static void AddProperty (IECClass classToChange, string propertyName, IECType baseType, uint minOccurs, uint maxOccurs)
            {
            // only add the property if it hasn't already been added to the class.
            if (null != classToChange.FindLocalProperty (propertyName))
                {
                return;
                }

            ECProperty property;
            // With maxOccurs 0 or 1 a scalar is made, so every call here passing (0, 1) produces
            // plain properties.
            if (maxOccurs < 0 || maxOccurs > 1)
                {
                property = new ECProperty (propertyName, new ECArrayType (baseType, minOccurs, maxOccurs));
                }
            else
                {
                property = new ECProperty (propertyName, baseType);
                }
            classToChange.Add (property);
            }

        private static IECClass CreateNameValuePairStruct ()
            {
            ECClass nameValuePair = new ECClass (NAME_AND_VALUE_PAIR_STRUCT_NAME, true);
            nameValuePair.IsStruct  = true;
            nameValuePair.Add (new ECProperty (NAME_PROP_NAME, ECObjects.ECObjects.StringType));
            nameValuePair.Add (new ECProperty (VALUE_PROP_NAME, ECObjects.ECObjects.StringType));
            return nameValuePair;
            }

        private void UpdatePropertyUsingColumn (ECProperty property, IECColumnInfo column)
            {
            //
            // timecard... FIX: modified to include the new ECRelationalDataTypes.ReldataTypeGeography
            // no sense putting in highly specialized handling yet..it really doesn't work any different 
            // than the geometry processing...
            // This looks for all of the geometry properties and checks the underlying type to be sure 
            // it's of type IECClass

            //
            // defensive against potential future code reorganization.  This will check
            // to ensure that there is a special mapping of types to columns, otherwise
            // it will look for geometry against a non IECClass attribute and fail.
            if (null == column.TypeForColumn)
                {
                if (ECRelationalDataTypes.RELDATATYPE_Geometry == column.DataType || ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType)
                    {
                    if (!(property.Type is IECClass))
                        {
                        throw new NotSupportedException (string.Format (resx.GetString("PropertyNotGeometry"), property.Name, property.Type, column.ColumnName));
                        }
                    }
                }

            IECInstance customAttribute = property.GetCustomAttributes (GIS_PROPERTY_ATTR_NAME);
            if (null == customAttribute)
                {
                customAttribute = m_gisPropertyClass.CreateInstance ();
                property.SetCustomAttribute (customAttribute);
                }
            SetGISPropertyUsingColumn (customAttribute, column);
            // Read-only follows the column's editability, and this runs on every refresh.
            property.IsReadOnly = !column.Editable;
            }

        private static void SetGISPropertyUsingColumn (IECInstance gisProperty, IECColumnInfo column)
            {
            if (null == column)
                {
                throw new ArgumentNullException("column");
                }

            if (null == gisProperty)
                {
                throw new ArgumentNullException("gisProperty");
                }


            SetPropertyValue (gisProperty, DEFAULT_VALUE_PROP_NAME, column.DefaultValue);
            //
            // does not return a null but an empty string when set improperly...
            SetPropertyValue (gisProperty, NULLABLE_PROP_NAME, column.Nullable.ToString());

            SetPropertyValue (gisProperty, EDITABLE_PROP_NAME, column.Editable.ToString());

            SetPropertyValue (gisProperty, LENGTH_PROP_NAME, column.Length.ToString());

            switch (column.DataType)
                {
                case ECRelationalDataTypes.RELDATATYPE_Integer:
                case ECRelationalDataTypes.RELDATATYPE_Double:
                    SetPropertyValue (gisProperty, PRECISION_PROP_NAME, column.Precision.ToString());
                    SetPropertyValue (gisProperty, SCALE_PROP_NAME, column.Scale.ToString());
                    break;
                case ECRelationalDataTypes.RELDATATYPE_Geometry:
                case ECRelationalDataTypes.RELDATATYPE_RasterGeometry:
                case ECRelationalDataTypes.RELDATATYPE_Geography:
                    SetPropertyValue (gisProperty, TOLERANCE_PROP_NAME, column.Tolerance.ToString());
                    SetPropertyValue (gisProperty, PRECISION_PROP_NAME, string.Empty);
                    SetPropertyValue (gisProperty, SCALE_PROP_NAME, string.Empty);
                    if (ECRelationalDataTypes.RELDATATYPE_Geography == column.DataType)
                        {
                        SetPropertyValue (gisProperty, GEOGRAPHIC_PROP_NAME, "true");
                        }

                    if (null != column.SampledTypeForColumn)
                        {
                        SetPropertyValue (gisProperty, SAMPLED_TYPE_PROP_NAME, column.SampledTypeForColumn.ToString());
                        }

                    if (0 != column.NumberOfSpatialDimensions)
                        {
                        SetPropertyValue (gisProperty, SPATIAL_DIMENSIONS_PROP_NAME, column.NumberOfSpatialDimensions.ToString());
                        }
                    break;
                default:
                    SetPropertyValue (gisProperty, PRECISION_PROP_NAME, string.Empty);
                    SetPropertyValue (gisProperty, SCALE_PROP_NAME, string.Empty);
                    break;
                }
            }

        /// <summary>
        /// Throws if the attribute class lacks the property. For an array property the array is
        /// replaced by a single element holding the value.
        /// </summary>
        private static void SetPropertyValue (IECInstance customAttribute, string propertyName, string newValue)
            {
            IECPropertyValue propertyValue = customAttribute[propertyName];

            if (null == propertyValue)
                {
                throw new ArgumentNullException ("propertyValue", propertyName);
                }

            if (propertyValue.IsArray)
                {
                IECArrayValue propertyArray = propertyValue as IECArrayValue;

                if (null == propertyArray)
                    {
                    throw new NotSupportedException ("Struct Properties");
                    }

                propertyArray.Clear();
                propertyValue = propertyArray.Add();
                }

            propertyValue.StringValue = newValue;
            }

        public IECSchemaDelta CompareSchemas (IECSchema targetSchema)
            {
            return new ECRelationalSchemaDelta (m_session, targetSchema);
            }

        
        /// <summary>
        /// Provides a mechanism for reconciling any databases that might need to interoperate within a single schema.  The
        /// basic concept is that two databases define topics 1 and 2, while the schema for the two are the same, there 
        /// might be underlying differences that need to be recocniled within the generator identifier spaces to prevent
        /// data collisions.  This system is to create a new generator in the destination database that starts at a higher
        /// numeric value that exists in the first database so that data merges will not conflict with the natural sequences
        /// within the destination.
        /// </summary>
        internal class ECRelationalSchemaDelta : IECSchemaDelta
            {
            private IECRelationalStorageSession m_session;
            private IDictionary                 m_generatorsToCreate;

            /// <summary>
            /// Keeps only the generators the target schema references whose names are not already
            /// present in the session's database.
            /// </summary>
            public ECRelationalSchemaDelta (IECRelationalStorageSession session, IECSchema targetSchema)
                {
                m_session = session;
                //
                // Get the list of references that need to be generated in the database.
                m_generatorsToCreate = GetGeneratorReferences (targetSchema);

                //
                // The list is now used to remove values we find present in the target
                // database...
                if (null == m_generatorsToCreate)
                    {
                    return;
                    }

                IECGeneratorInfo[] generators = session.GetGeneratorInfo();

                if (null != generators)
                    {
                    foreach (IECGeneratorInfo generatorInfo in generators)
                        {
                        if (m_generatorsToCreate.Contains(generatorInfo.GeneratorName))
                            {
                            m_generatorsToCreate.Remove(generatorInfo.GeneratorName);
                            }
                        }
                    }
                }


            /// <summary>
            /// Result maps generator name to a table of (table name, key column) pairs; only the
            /// first primary key property that has both a generator and a column name counts for
            /// each class.
            /// </summary>
            private IDictionary GetGeneratorReferences (IECSchema schema)
                {
                Hashtable result = new Hashtable();

                //
                // We want to look at all of the ECClasses in the targt schema as those entities
                // are all of potential interest.
                foreach (IECClass ecClass in schema.GetClasses())
                    {
                    //
                    // start with the mapping info.  This will allow us to know for sure the name of
                    // the corresponding SQL Server table.

                    IECInstance mappingInfo = ecClass.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);

                    if (null != mappingInfo)
                        {
                        IECPropertyValue tableNamePropertyValue = mappingInfo[TABLE_NAME_PROP_NAME];

                        if (null != tableNamePropertyValue)
                            {
                            string tableName = tableNamePropertyValue.StringValue;

                            //
                            // we want to find the properties of the class that represent primary keys
                            // as those are the only things where generator funnys are allowed...
                            IList<string>   primaryKeyPropertyNames = null;

                            if (true == KeyConstraintHelper.TryGetPrimaryKeyPropertyNames(ecClass, out primaryKeyPropertyNames))
                                {
                                //
                                // var to store the information about any generator that we find
                                string primaryKeyGenerator      = string.Empty;
                                string currentPrimaryKeyColumn  = string.Empty;

                                foreach (string propertyName in primaryKeyPropertyNames)
                                    {
                                    IECProperty property = ecClass[propertyName];
                                    IECInstance propertyMappingInfo = property.GetCustomAttributes (EC_RELATIONAL_DB_MAPPING_ATTR_NAME);
                                    if (null == propertyMappingInfo)
                                        {
                                        //
                                        // skip the property...no mapping specifications...
                                        continue;
                                        }
                                    IECPropertyValue gpv = propertyMappingInfo[GENERATOR_PROP_NAME];
                                    if (null == gpv || gpv.IsNull)
                                        {
                                        //
                                        // skip the property...no generator...
                                        continue;
                                        }
                                    //
                                    // Unfortunately, generating the uids doesn't depend on "creating" one.  
                                    if ("AUTOMATICALLY_GENERATED_BY_ENTITY" == gpv.StringValue)
                                        {
                                        // Because we can't change the generator name or create
                                        // the params on-the-fly because the GUID backfilling handles
                                        // this automatically, we need just exit the logic.
                                        //
                                        // This conditional exists in the event that by some happenstance
                                        // we find an object property (which can't be sequenced, but could
                                        // be defined as an auto-backfilled GenerateUniqueID(...) guid.
                                        primaryKeyGenerator = string.Empty;
                                        break;
                                        }
                                    IECPropertyValue gcv = propertyMappingInfo[COLUMN_NAME_PROP_NAME];

                                    if (null == gcv || gcv.IsNull)
                                        {
                                        //
                                        // skip the property...no specified column...we'll use the default...
                                        continue;
                                        }
                                    //
                                    // name is set so set up the details so later the loop can save
                                    // the details
                                    currentPrimaryKeyColumn = gcv.StringValue;
                                    primaryKeyGenerator     = gpv.StringValue;
                                    break;
                                    }

                                if (string.Empty != primaryKeyGenerator && null != primaryKeyGenerator)
                                    {
                                    //
                                    // I need to look and see if the value for the generator has been
                                    // previously set...
                                    Hashtable tableNameGeneratorColumnCombo = result[primaryKeyGenerator] as Hashtable;
                                    if (null == tableNameGeneratorColumnCombo)
                                        {
                                        tableNameGeneratorColumnCombo = new Hashtable();
                                        result.Add (primaryKeyGenerator, tableNameGeneratorColumnCombo);
                                        }

                                    //
                                    // cleanup the references to prevent future collision...
                                    tableNameGeneratorColumnCombo.Add (tableName, currentPrimaryKeyColumn);
                                    }

                                }
                            }
                        }
                    }

                return result;
                }

            /// <summary>
            /// Only letters, digits, '_', '$' and '#' (plus '.' when a qualifier is allowed) pass,
            /// because the name is concatenated straight into SQL text below; null or empty never
            /// passes.
            /// </summary>
            private static bool IsPlainIdentifier (string name, bool allowQualifier)
                {
                if (string.IsNullOrEmpty (name))
                    {
                    return false;
                    }

                foreach (char c in name)
                    {
                    if (!char.IsLetterOrDigit (c) && c != '_' && c != '$' && c != '#' && !(allowQualifier && c == '.'))
                        {
                        return false;
                        }
                    }
                return true;
                }


            /// <summary>
            /// For each generator the schema needs but the database lacks, builds a union of
            /// per-table max() subqueries, then creates a sequence starting one above the largest
            /// existing key. Failures are collected and raised together after every generator has
            /// been tried.
            /// </summary>
            public void ReconcileSourceAndTarget ()
                {
                bool failed = false;
                StringWriter errorMessage = new StringWriter ();

                if (null == m_generatorsToCreate || null == m_session)
                    {
                    return;
                    }

                foreach (DictionaryEntry generator in m_generatorsToCreate)
                    {
                    string generatorName = generator.Key as string;
                    if (null == generatorName || string.Empty == generatorName || !IsPlainIdentifier (generatorName, true))
                        {
                        continue;
                        }

                    IDictionary tableNameColumnInfoCombos = generator.Value as IDictionary;
                    if (null == tableNameColumnInfoCombos)
                        {
                        continue;
                        }

                    StringWriter specQuery = new StringWriter ();

                    specQuery.Write ("(");

                    bool firstPass = false;

                    foreach (DictionaryEntry specEntry in tableNameColumnInfoCombos)
                        {
                        string tableName  = specEntry.Key as string;
                        string columnName = specEntry.Value as string;

                        // Column names are written into the SQL unquoted, so anything that is not
                        // a plain identifier is skipped rather than escaped.
                        if (!IsPlainIdentifier (columnName, false))
                            {
                            continue;
                            }

                        int i = tableName.LastIndexOf (".");
                        if (0 <= i)
                            {
                            // We have to format the table name and check the ECRelationalStorageSession
                            // whether to add the schema or not.
                            string schemaName = tableName.Substring (0, i);
                            string tableNamePortion = tableName.Substring (i + 1);

                            // Embedded double quotes are doubled so the owner and table parts stay
                            // single quoted identifiers; "dbo.T" becomes "\"dbo\".\"T\"".
                            tableName = "\"" + schemaName.Replace ("\"", "\"\"") + "\".\"" + tableNamePortion.Replace ("\"", "\"\"") + "\"";
                            }
                        else
                            {
                            tableName = "\"" + tableName.Replace ("\"", "\"\"") + "\"";
                            }

                        if (firstPass)
                            {
                            specQuery.Write (" union ");
                            }
                        else
                            {
                            firstPass   = true;
                            }

                        specQuery.Write ("(select max(" + columnName + ") colMax from " + tableName + ")");
                        }

                    specQuery.Write (") maxValTable");

                    // firstPass stays false when every column was skipped, and then no query runs,
                    // because an empty "()" would not be valid SQL.
                    if( true == firstPass )
                        {
                        //
                        // From the database...
                        ECQueryDefinition query = new ECQueryDefinition();
                        query.Tables.Add (specQuery.ToString());

                        query.Columns.Add (new ECColumnInfo (string.Empty, "max(colMax)", ECRelationalDataTypes.RELDATATYPE_Double));

                        IECDataRow row = m_session.ExecuteScalarQuery(query);

                        double startValue = 0;

                        if (null != row && false == row.IsNull(0))
                            {
                            // If the tables' largest key is 41, the sequence starts at 42; when
                            // every table is empty, max() is NULL and the start falls back to 1.
                            startValue = row.GetDouble (0) + 1;
                            }

                        // This also clamps negative or zero maxima, so a sequence never starts
                        // below 1.
                        if (startValue < 1)
                            {
                            startValue = 1;
                            }

                        string sqlServerCreateSequence = "create sequence " + generatorName + " start with " + startValue;

                        try
                            {
                            m_session.ExecuteNonQuery (sqlServerCreateSequence);
                            }
                        catch (Exception se)
                            {
                            // The error is recorded and the loop goes on, so one bad generator
                            // does not stop the others from being created.
                            failed = true;
                            errorMessage.Write (resx.GetString("Unable to create new generator"));
                            errorMessage.Write (" " + generatorName + " ");
                            errorMessage.WriteLine (resx.GetString("due to error from underlying database:"));
                            errorMessage.Write ("    ");
                            errorMessage.WriteLine (se.Message);
                            }
                        }
                    }

                if (failed)
                    {
                    throw new ApplicationException (errorMessage.ToString ());
                    }
                }
            }
        #endregion
        }
    }
