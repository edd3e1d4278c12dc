/*
 * Maps one schema class onto relational tables and splits its instances into rows for those
 * tables. The constructor reads the mapping custom attribute of the class and of each property,
 * falling back to class and property names. It follows any joins to related classes and builds
 * shared state: a map of tables by name, a map of properties by key, a map of column definitions
 * by property, and a list of equality joins. CreateDbPropertyForProperty recurses into structure
 * properties through a chain of property contexts, and key columns are marked only after a class's
 * properties are already in its table. DecomposeInstanceToRelationalRows then walks an instance
 * against the property map and fills one row set per table and instance identifier, while static
 * helpers read and write the mapping attribute itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.Exceptions;
using Bentley.Geospatial.GeometryConvert;
using Bentley.Geospatial.Support;

using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Utility;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
    {

    /// <summary>
    /// This class represents a class that has been mapped to relational storage.
    /// It contains runtime knowledge of which tables and properties are mapped in
    /// to the class.
    /// </summary>
    public class ECDbMappedClass
        {
        /// <summary>
        /// Constructor for Db-mapping a class definition.
        /// </summary>
        /// <param name="classDefinition">The class being mapped.</param>
        /// <param name="session">The session from which classDefinition was retrieved.
        /// The session may be needed while constructing geometric property data types
        /// because at times spatial references may need to be retrieved
        /// from the session.</param>
        public ECDbMappedClass(IECClass classDefinition, IECRelationalStorageSession session)
            {
            m_primaryTable = null;
            m_session = session;
            m_classDefinition = classDefinition;
            // Three non-generic Hashtables: tables by table name, mapped properties by key
            // (table.column for primitives, the property name otherwise), and column definitions
            // by IECProperty. Hashtable.Add throws on a duplicate key, so a second property that
            // resolves to the same key stops construction.
            m_tables = new Hashtable();
            m_properties = new Hashtable();
            m_columnDefinitions = new Hashtable();
            
            // The root mapping starts from defaults and then takes the class's mapping attribute;
            // without one, a domain class gets its own name as table name. Every property's
            // mapping is seeded from this object, so its table name is the default table for all
            // properties of the class.
            ECDbMappingInfo rootDbMappingInfo = new ECDbMappingInfo();
            ExtractDbMappingInfoFromCustomAttributes (rootDbMappingInfo, classDefinition);
            
            // The primary table is registered before any property is mapped, so GetTableInfo finds
            // and reuses it for every property that keeps the root table name instead of creating
            // a second entry.
            m_primaryTable = new ECDbTableInfo(rootDbMappingInfo.TableName);
            m_primaryTable.IsSingleton = rootDbMappingInfo.IsSingleton;
            m_primaryTable.PriorityLevel = rootDbMappingInfo.TablePriority;
            Tables.Add(rootDbMappingInfo.TableName, m_primaryTable);
            
            // Raised in the property loop below when a mapped property is a singleton structure;
            // exposed through HasSingletonStructureProperties.
            m_hasSingletonStructureProperties = false;
            
            // Scan for joins!
            ECJoinManager joinManager = new ECJoinManager (classDefinition.Schema);
            // Each join links a property of this class (left side) to a property of another class
            // (right side) and lists properties that are mapped through that join.
            IList<ECJoin> joins = joinManager.GetJoins(classDefinition);
            // Maps each property reached through a join to the right-side class's mapping info, so
            // the property loop below seeds it with that class's table instead of the root one.
            IDictionary<IECProperty, ECDbMappingInfo> joinChildPropertyMappingInfo = new Dictionary<IECProperty, ECDbMappingInfo>();
            // Caches the db property built for each join side, keyed by IECProperty, so a property
            // shared by several joins, or met again in the property loop, is built only once;
            // building it twice would hit the duplicate check on m_columnDefinitions in
            // CreateDbPropertyForProperty and throw.
            IDictionary<IECProperty, ECDbPrimitivePropertyWithInstructions> createdJoinProperties = new Dictionary<IECProperty, ECDbPrimitivePropertyWithInstructions>();
            m_joins = new List<ECTableJoinDefinition>();
            if (joins != null)
                {
                // Create the DbPropertyWithInstructions...
                
                foreach (ECJoin join in joins)
                    {
                    IECClass joinRightSideClass = join.RightSideClass;
                    ECDbMappingInfo joinDbMapping = new ECDbMappingInfo();
                    // Reads the right-side class's own mapping; column settings for its properties
                    // come later from each property's attribute.
                    ExtractDbMappingInfoFromCustomAttributes (joinDbMapping, joinRightSideClass);
                    ECDbPropertyWithInstructions[] additionalDbProperties = null;
                    ECDbPrimitivePropertyWithInstructions leftSide;
                    if (!createdJoinProperties.TryGetValue (join.LeftSideProperty, out leftSide))
                        {
                        // The left side is mapped against the root mapping info, so it resolves to
                        // a column of the primary table unless the property's own attribute names
                        // another table.
                        leftSide = CreateDbPropertyForProperty(out additionalDbProperties, join.LeftSideProperty, rootDbMappingInfo, null) as ECDbPrimitivePropertyWithInstructions;
                        createdJoinProperties.Add(join.LeftSideProperty, leftSide);
                        }
                    ECDbPrimitivePropertyWithInstructions rightSide;
                    if (!createdJoinProperties.TryGetValue (join.RightSideProperty, out rightSide))
                        {
                        // The right side is mapped with the right-side class's info, which creates
                        // or reuses that class's table through GetTableInfo and registers the
                        // column there.
                        rightSide = CreateDbPropertyForProperty(out additionalDbProperties, join.RightSideProperty, joinDbMapping, null) as ECDbPrimitivePropertyWithInstructions;
                        // Marked as joined so
                        // DecomposePropertyValueCollectionUsingDbPropertyCollection skips it; the
                        // joined column is not written from this class's instances.
                        rightSide.IsJoined = true;
                        createdJoinProperties.Add(join.RightSideProperty, rightSide);
                        
                        // Update the priority level of the right hand table, just for the sake of processing update correctly
                        ECDbTableInfo leftSideTable = m_tables[rootDbMappingInfo.TableName] as ECDbTableInfo;
                        ECDbTableInfo rightSideTable = m_tables[joinDbMapping.TableName] as ECDbTableInfo;
                        // Places the right-side table one priority step after the root table.
                        // Example: root priority 0 gives the joined table 1, so PrimaryTable,
                        // which prefers the lowest level, still resolves to the root table.
                        rightSideTable.PriorityLevel = leftSideTable.PriorityLevel + 1;
                        }

                    // Master each distinctly created table and property.
                    IECColumnDefinition leftSideResult = new ECColumnDefinition(leftSide.TableName, leftSide.ColumnName, leftSide.RelationalDataType, leftSide.ElementType, leftSide.ColumnType);
                    // Each side becomes a plain column definition built from the db property's
                    // table, column and data types; these two are what the join definition
                    // compares.
                    IECColumnDefinition rightSideResult = new ECColumnDefinition(rightSide.TableName, rightSide.ColumnName, rightSide.RelationalDataType, rightSide.ElementType, rightSide.ColumnType);

                    // Update the join definitions with information about the joins...
                    ECTableJoinDefinition joinDef = new ECTableJoinDefinition(leftSideResult, rightSideResult, ECPropertyComparisonOperations.PROPCOMP_Equal);
                    // One equality join definition is added per ECJoin, even when both sides were
                    // already built for an earlier join.
                    Joins.Add (joinDef);
                    // Each included property is keyed by its counterpart on this class, as
                    // returned by ECJoinManager.GetLeftProperty; Dictionary.Add throws if the same
                    // property is included by two joins.
                    foreach (IECProperty joinProperty in join.PropertiesToInclude)
                        joinChildPropertyMappingInfo.Add(ECJoinManager.GetLeftProperty(classDefinition, joinProperty), joinDbMapping);
                    }
                }

            // Add all properties belonging to the root table or related tables (one level deep)
            // to our table and property storage.
            foreach (IECProperty property in classDefinition)
                {
                // Receives the scale and rotation column properties that
                // CreateDbPropertyForProperty may return for a point property.
                ECDbPropertyWithInstructions[] additionalDbProperties = null;
                bool isInJoin = true;
                ECDbMappingInfo propertyDbMappingInfo;
                // Properties not reached through a join fall back to the root mapping and are
                // flagged as outside any join.
                if (!joinChildPropertyMappingInfo.TryGetValue(property, out propertyDbMappingInfo))
                    {
                    propertyDbMappingInfo = rootDbMappingInfo;
                    isInJoin = false;
                    }
                ECDbPropertyWithInstructions dbProperty;
                ECDbPrimitivePropertyWithInstructions joinedDbProperty;
                // Join-side properties reuse the object built above instead of being mapped a
                // second time.
                if (createdJoinProperties.TryGetValue(property, out joinedDbProperty))
                    dbProperty = joinedDbProperty;
                else dbProperty = CreateDbPropertyForProperty(out additionalDbProperties, property, propertyDbMappingInfo, null);
                // A null result means the property had no table or no column to map to, and it is
                // left out of m_properties.
                if (dbProperty != null)
                    {
                    string propertyKey = property.Name;
                    // Primitive properties are keyed as table.column, e.g. table Pipe and column
                    // Diameter give Pipe.Diameter; structure properties keep the bare property
                    // name.
                    if (dbProperty != null && dbProperty.IsPrimitive)
                        {
                        ECDbPrimitivePropertyWithInstructions primitiveDbPropertyWithInstructions = (ECDbPrimitivePropertyWithInstructions) dbProperty;
                        propertyKey = primitiveDbPropertyWithInstructions.TableName + '.' + primitiveDbPropertyWithInstructions.ColumnName;
                        }
                    
                    m_properties.Add (propertyKey, dbProperty);
                    if (dbProperty.IsSingleton && dbProperty is ECDbStructurePropertyWithInstructions)
                        m_hasSingletonStructureProperties = true;
                    }
                // Scale and rotation columns of a point are recorded only for properties outside a
                // join.
                if (additionalDbProperties != null && !isInJoin)
                    {
                    foreach (ECDbPropertyWithInstructions addProperty in additionalDbProperties)
                        {
                        string propertyKey = addProperty.PropertyName;
                        // The extra properties are named like Location<XScale>, where '<' sits
                        // past index 0, so this test keeps that name as the key; the point
                        // decomposition later looks them up by exactly that name. A name without
                        // '<', or with '<' first, is rekeyed as table.column.
                        if (addProperty != null && addProperty.IsPrimitive && propertyKey.IndexOf("<") < 1)
                            {
                            ECDbPrimitivePropertyWithInstructions primitiveDbPropertyWithInstructions = (ECDbPrimitivePropertyWithInstructions) addProperty;
                            propertyKey = primitiveDbPropertyWithInstructions.TableName + '.' + primitiveDbPropertyWithInstructions.ColumnName;
                            }
                        
                        m_properties.Add (propertyKey, addProperty);
                        if (dbProperty.IsSingleton && dbProperty is ECDbStructurePropertyWithInstructions)
                            m_hasSingletonStructureProperties = true;
                        }
                    }
                }

            // Key columns are marked only now, after every property is in the primary table,
            // because PopulateKeyColumnDefinitions looks each key property up there and throws
            // when one is missing. The null context means key names carry no prefix.
            PopulateKeyPropertyNames(classDefinition, m_primaryTable, null);
            } // ECDbMappedClass constructor
            
            
       
        /// <summary>
        /// Adds one column to a table's row definition and registers the db property under its
        /// context-qualified name in the table's property map; returns the column so the caller can
        /// attach coordinate data to it.
        /// </summary>
        static ECColumnInfo AddPrimitivePropertyToTable (ECDbPrimitivePropertyWithInstructions dbProperty, ECDbTableInfo relevantTableInfo)
            {
            ECColumnInfo columnInfo = new ECColumnInfo(
                dbProperty.TableName, 
                dbProperty.ColumnName, 
                dbProperty.RelationalDataType, 
                dbProperty.ElementType, 
                dbProperty.ColumnType);
            columnInfo.IsHidden = dbProperty.IsHidden;
            // The object-key flag comes from the mapping attribute here;
            // PopulateKeyColumnDefinitions may also mark the column later from key constraints.
            columnInfo.IsPartOfPrimaryKey = dbProperty.IsObjectKey;
            relevantTableInfo.DataRowDefinition.Columns.Add (columnInfo);
            
            // Maybe add to the properties that are mapped in to the Table.
            string resolvedPropertyName = "";
            // Walks the context chain from the innermost structure outward, prefixing each name.
            // Example: property Depth inside Inner, itself inside Outer, gives Inner. then
            // Outer.Inner. then Outer.Inner.Depth, the same form PopulateKeyColumnDefinitions and
            // FindTableAndProperty use for lookups.
            IECPropertyContext ctxt = dbProperty.Context;
            while (null != ctxt)
                {
                resolvedPropertyName = ctxt.ContextName + "." + resolvedPropertyName;
                ctxt = ctxt.ParentContext;
                }
            resolvedPropertyName += dbProperty.PropertyName;
            relevantTableInfo.Properties.Add(resolvedPropertyName, dbProperty);

            // The flag is only raised here: one column using composite surfaces marks the whole
            // table.
            if (dbProperty.UseCompositeSurface)
                {
                relevantTableInfo.UseCompositeSurface = true;
                }
                
            return columnInfo;
            }
        
        /// <summary>
        /// Builds the db metadata for one property and registers its columns. Primitive and
        /// geometric types yield an ECDbPrimitivePropertyWithInstructions; class types yield an
        /// ECDbStructurePropertyWithInstructions whose members are mapped by recursion with a
        /// longer context chain. Returns null when a primitive has no table or column name, and for
        /// types matching neither branch. additionalProperties is set only for point properties
        /// with scale or rotation columns.
        /// </summary>
        ECDbPropertyWithInstructions CreateDbPropertyForProperty (out ECDbPropertyWithInstructions[] additionalProperties, IECProperty property, 
            ECDbMappingInfo seedMappingInfo, ECPropertyContext context)
            {
            additionalProperties = null;
            ECDbPropertyWithInstructions dbProperty = null;
            
            // Declare a local db mapping info object that we can assign values to that are specific to 
            // the property at hand.
            ECDbMappingInfo localMappingInfo = new ECDbMappingInfo (seedMappingInfo);
            // The property's attribute overrides the seed; without an attribute only the column
            // name is set, to the property name.
            ExtractDbMappingInfoFromCustomAttributes (localMappingInfo, property);

            // Determine the NativeCLR type of the target, and whether that represents a primitive property,
            // a structure property (class), or an array of primitive or structure values.
            IECType propertyType = property.Type;
            
            // A type that carries an attribute is applied after the property, so its settings win;
            // a domain class type without one sets the table name to the class name.
            if (propertyType is IECCustomAttributeContainer)
                {
                ExtractDbMappingInfoFromCustomAttributes (localMappingInfo, (IECCustomAttributeContainer) propertyType);
                }
                
            IECArrayType arrayType = propertyType as IECArrayType;
            // Multi-point, multi-curve, multi-polygon and changeable geometry types count as array
            // types here but are stored whole in one column, so they are excluded. Any other array
            // is mapped through its element type and marked non-singleton.
            if (null != arrayType && !(propertyType is ECMultiPoint) && !(propertyType is ECMultiCurve) && !(propertyType is ECMultiPolygon) &&
                !(propertyType is ECChangeableGeometry))
                {
                localMappingInfo.IsSingleton = false;
                propertyType = arrayType.ElementType;
                // The element type's attribute, if any, is applied last and so overrides both the
                // property's and the array's settings.
                if (propertyType is IECCustomAttributeContainer)
                    {
                    ExtractDbMappingInfoFromCustomAttributes (localMappingInfo, (IECCustomAttributeContainer) propertyType);
                    }
                }

            // Primitive and geometric types, and arrays of them, map to a single column.
            if (propertyType is IECPrimitiveType || 
                propertyType is ECCurve ||
                propertyType is ECCurveRing ||
                propertyType is ECCurveSegment ||
                propertyType is ECPoint ||
                propertyType is ECPolygon ||
                propertyType is ECMultiPoint ||
                propertyType is ECMultiCurve ||
                propertyType is ECMultiPolygon ||
                propertyType is ECTopoComplexRef ||
                propertyType is ECValidTimePeriod ||
                propertyType is ECChangeableGeometry)
                {
                // Reset to true even for arrays of primitives: the whole array goes into one
                // column of the row, marked by the Array relational type below, not into rows of
                // its own.
                localMappingInfo.IsSingleton = true;
                // If the property is a geometric type, the column name becomes the property name.
                if (GeometricPropertyManager.IsGeometricProperty (property))
                    {
                    // Overrides any column name taken from the attributes.
                    localMappingInfo.ColumnName = property.Name;
                    }
                
                // Maps primitive data type etc.
                if (localMappingInfo.TableName != string.Empty && localMappingInfo.ColumnName != string.Empty)
                    {
                    // For arrays this is the element's relational type, because propertyType was
                    // replaced by the element type above.
                    ECRelationalDataTypes relationalDataType = ECDbSupport.RelationalDatatypeForProperty (propertyType);
                    
                    // Stays Unknown except for primitive arrays, where it records the element's
                    // relational type.
                    ECRelationalDataTypes elementType = ECRelationalDataTypes.RELDATATYPE_Unknown;
                    
                    if (ECRelationalDataTypes.RELDATATYPE_Geometry == relationalDataType)
                        {
                        // Check to see if we're looking at a geographic property
                        IECInstance gisPropertyCA = property.GetCustomAttributes ("GISProperty");
                        if (null != gisPropertyCA)
                            {
                            IECPropertyValue geographicValue = gisPropertyCA.FindPropertyValue("geographic", false, false, false);
                            if (null != geographicValue)
                                {
                                // Any value other than false, compared case-insensitively, turns a
                                // geometry column into a geography column; a missing attribute or
                                // value leaves it as geometry.
                                if (geographicValue.StringValue.ToLower() != "false")
                                    {
                                    relationalDataType = ECRelationalDataTypes.RELDATATYPE_Geography;
                                    }
                                }
                            }
                        }
                    else if (null != arrayType)
                        {
                        // The element's relational type moves to elementType and the column itself
                        // becomes an Array column.
                        elementType = relationalDataType;
                        relationalDataType = ECRelationalDataTypes.RELDATATYPE_Array;
                        }
                    else if (ECRelationalDataTypes.RELDATATYPE_String == relationalDataType)
                        {
                        // Check to see if the string length is unbounded
                        IECInstance gisPropertyCA = property.GetCustomAttributes ("GISProperty");
                        if (null != gisPropertyCA)
                            {
                            IECPropertyValue stringLength = gisPropertyCA.FindPropertyValue ("length", false, false, false);
                            // Only a length of exactly Int32.MaxValue selects the large string
                            // type; any other length keeps the ordinary string type.
                            if (null != stringLength && Int32.MaxValue == stringLength.IntValue)
                                {
                                relationalDataType = ECRelationalDataTypes.RELDATATYPE_LargeString;
                                }
                            }
                        }

                    // Make sure that if the user specified a length geometric property
                    // it is properly mapped as such.
                    if (GeometricPropertyManager.IsLengthGeometricProperty (property))
                        {
                        // Length and area geometric properties override whatever type was chosen
                        // above, including Array or Geography.
                        relationalDataType = ECRelationalDataTypes.RELDATATYPE_LengthGeometricProperty;
                        }
                    else if (GeometricPropertyManager.IsAreaGeometricProperty (property))
                        {
                        relationalDataType = ECRelationalDataTypes.RELDATATYPE_AreaGeometricProperty;
                        }

                    // Create the db metadata for the primitive property
                    ECDbPrimitivePropertyWithInstructions primitiveDbProperty = new ECDbPrimitivePropertyWithInstructions (
                        property.Name,
                        localMappingInfo.TableName,
                        localMappingInfo.TablePriority,
                        localMappingInfo.IsSingleton,
                        context,
                        localMappingInfo.ColumnName,
                        localMappingInfo.IsObjectKey,
                        localMappingInfo.IsContainerKey,
                        localMappingInfo.IsClassKey,
                        localMappingInfo.IsSpatial,
                        localMappingInfo.IsHidden,
                        localMappingInfo.IsFeature,
                        localMappingInfo.IsComponent,
                        localMappingInfo.UseCompositeSurface,
                        relationalDataType,
                        elementType,
                        localMappingInfo.ColumnType);
                    // These two flags are not constructor arguments and are copied separately.
                    primitiveDbProperty.AllowNonPlanar = localMappingInfo.AllowNonPlanar;
                    primitiveDbProperty.IsHorizontal = localMappingInfo.IsHorizontal;

                    // Finds or creates the table this column belongs to; the first property naming
                    // a table fixes that table's singleton flag and priority.
                    ECDbTableInfo relevantTableInfo = GetTableInfo (localMappingInfo, primitiveDbProperty, property.ClassDefinition, context);
                   
                    // Placing the DbMap database table/column context into the property meta data

                    IECColumnDefinition columnDefinition = AddPrimitivePropertyToTable (primitiveDbProperty, relevantTableInfo);

                    // Set CLR coordinate system meta data on the columnDefinition.
                    ECColumnInfo columnInfo = columnDefinition as ECColumnInfo;
                    // The SRID comes from the mapping attribute when positive, otherwise from an
                    // SRID entry in the schema's extended data, defaulting to 0. Example:
                    // attribute SRID -1 (isSpatial without an id) with schema SRID 100 gives 100;
                    // with neither, no coordinate reference is set.
                    if (null != columnInfo)
                        {
                        int srid = localMappingInfo.SpatialReferenceID;
                        if (srid <= 0)
                            {
                            // Didn't map a srid for the property: look for a sr ext-prop on the schema.
                            srid = property.ClassDefinition.Schema.ExtendedData.GetValueAs<Int32>("SRID", 0);
                            }

                        if (0 < srid)
                            {
                            // The spatial reference system is looked up by the SRID's decimal
                            // text.
                            columnInfo.CoordinateReference = (new SpatialReferenceHelper()).GetSRS(srid.ToString());
                            columnInfo.SRID = srid;
                            }

                        // Stores the property's declared type, not the array element type,
                        // together with a back link to the db property.
                        columnInfo.TypeForColumn = property.Type;
                        columnInfo.AssociatedDbProperty = primitiveDbProperty;
                        columnInfo.IsAssociatedDbPropertyValid = true;
                        }

                    // A property may be mapped to a column only once in this class; the message
                    // names the table and column of the repeated mapping.
                    if (m_columnDefinitions.Contains (property))
                        {
                        throw new ApplicationException ("Column " + columnDefinition.TableName + "." + columnDefinition.ColumnName + " referenced twice in context of root table " + m_primaryTable.TableName);
                        }

                    m_columnDefinitions.Add (property, columnDefinition);
                    dbProperty = primitiveDbProperty;

                    // For spatial indexing on ECPoint/ECRotatedPoint properties we allow specification of columns
                    // to hold XScale/YScale/Rotation.  Check for that and create additional
                    // db metadata for the properties if specified.
                    if (propertyType is ECPoint)
                        {
                        // Each count is 0 or 1 and is used both to size the array and to place its
                        // entries; rotation counts only for rotated points.
                        int xScaleColumnCount = ((null != localMappingInfo.XScaleColumnName && string.Empty != localMappingInfo.XScaleColumnName) ? 1 : 0);
                        int yScaleColumnCount = ((null != localMappingInfo.YScaleColumnName && string.Empty != localMappingInfo.YScaleColumnName) ? 1 : 0);
                        int rotationColumnCount = ((propertyType is ECRotatedPoint && null != localMappingInfo.RotationColumnName && string.Empty != localMappingInfo.RotationColumnName) ? 1 : 0);
                        int scaleColumnCount = xScaleColumnCount + yScaleColumnCount;
                        int neededAdditionalProperties = scaleColumnCount + rotationColumnCount;
                        if (0 < neededAdditionalProperties)
                            {
                            // No array is created when no extra column is named, so
                            // additionalProperties stays null.
                            additionalProperties = new ECDbPrimitivePropertyWithInstructions[neededAdditionalProperties];
                            }
                        // Don't try to build geometry from the member properties because the geometric aspects of the relationship have already been constructed.
                        bool attemptToBuildGeometryFromMemberProperties = false;
                        if (1 == xScaleColumnCount)
                            {
                            ECDbPrimitivePropertyWithInstructions xScaleDbProperty = new ECDbPrimitivePropertyWithInstructions (
                                property.Name + "<XScale>",
                                localMappingInfo.TableName,
                                localMappingInfo.TablePriority,
                                localMappingInfo.IsSingleton,
                                context,
                                localMappingInfo.XScaleColumnName,
                                localMappingInfo.IsObjectKey,
                                localMappingInfo.IsContainerKey,
                                localMappingInfo.IsClassKey,
                                attemptToBuildGeometryFromMemberProperties,
                                localMappingInfo.IsHidden,
                                localMappingInfo.IsFeature,
                                localMappingInfo.IsComponent,
                                localMappingInfo.UseCompositeSurface,
                                ECRelationalDataTypes.RELDATATYPE_Double,
                                ECRelationalDataTypes.RELDATATYPE_Unknown,
                                "NUMBER");
                            AddPrimitivePropertyToTable (xScaleDbProperty, relevantTableInfo);
                            // Slots: X scale at 0, Y scale after it, rotation after both scales.
                            // Example: X scale and rotation only give length 2, with X at 0 and
                            // rotation at 1.
                            additionalProperties[0] = xScaleDbProperty;
                            }
                        if (1 == yScaleColumnCount)
                            {
                            ECDbPrimitivePropertyWithInstructions yScaleDbProperty = new ECDbPrimitivePropertyWithInstructions (
                                property.Name + "<YScale>",
                                localMappingInfo.TableName,
                                localMappingInfo.TablePriority,
                                localMappingInfo.IsSingleton,
                                context,
                                localMappingInfo.YScaleColumnName,
                                localMappingInfo.IsObjectKey,
                                localMappingInfo.IsContainerKey,
                                localMappingInfo.IsClassKey,
                                attemptToBuildGeometryFromMemberProperties,
                                localMappingInfo.IsHidden,
                                localMappingInfo.IsFeature,
                                localMappingInfo.IsComponent,
                                localMappingInfo.UseCompositeSurface,
                                ECRelationalDataTypes.RELDATATYPE_Double,
                                ECRelationalDataTypes.RELDATATYPE_Unknown,
                                "NUMBER");
                            AddPrimitivePropertyToTable (yScaleDbProperty, relevantTableInfo);
                            // Index 0 when there is no X scale column, otherwise 1.
                            additionalProperties[xScaleColumnCount] = yScaleDbProperty;
                            }
                        if (1 == rotationColumnCount)
                            {
                            ECDbPrimitivePropertyWithInstructions rotationDbProperty = new ECDbPrimitivePropertyWithInstructions (
                                property.Name + "<Rotation>",
                                localMappingInfo.TableName,
                                localMappingInfo.TablePriority,
                                localMappingInfo.IsSingleton,
                                context,
                                localMappingInfo.RotationColumnName,
                                localMappingInfo.IsObjectKey,
                                localMappingInfo.IsContainerKey,
                                localMappingInfo.IsClassKey,
                                attemptToBuildGeometryFromMemberProperties,
                                localMappingInfo.IsHidden,
                                localMappingInfo.IsFeature,
                                localMappingInfo.IsComponent,
                                localMappingInfo.UseCompositeSurface,
                                ECRelationalDataTypes.RELDATATYPE_Double,
                                ECRelationalDataTypes.RELDATATYPE_Unknown,
                                "NUMBER");
                            // Units are set only on the rotation property; the point decomposition
                            // reads them to decide whether to convert the rotation.
                            rotationDbProperty.Units = localMappingInfo.RotationColumnUnits;
                            AddPrimitivePropertyToTable (rotationDbProperty, relevantTableInfo);
                            // scaleColumnCount equals the number of scale entries already placed,
                            // so rotation always takes the last slot.
                            additionalProperties[scaleColumnCount] = rotationDbProperty;
                            }
                        }
                    }
                } 
            else if (propertyType is IECClass)
                {
                // Handling a class/structure property
                IECClass asClass = propertyType as IECClass;
                // The structure property takes its table and priority from the mapping info, which
                // inherits the parent's unless an attribute changed them.
                ECDbStructurePropertyWithInstructions structurePropertyDbProperty = new ECDbStructurePropertyWithInstructions(
                    property.Name, 
                    localMappingInfo.TableName,
                    localMappingInfo.TablePriority,
                    localMappingInfo.IsSingleton,
                    context);
                
                // Iterate the properties of the struct...
                ECPropertyContext structPropertyContext = new ECPropertyContext(property.Name);
                // Chains this structure's context to the caller's, so nested structures produce
                // qualified names like Outer.Inner.
                structPropertyContext.ParentContext = context;
                
                // Set structure properties only if a table name for contents has been defined
                if (structurePropertyDbProperty.TableName != null && structurePropertyDbProperty.TableName.Length > 0)
                    {
                    // The table is looked up while the flag still reflects the structure itself
                    // (false for an array of structures), before it is reset for the members.
                    ECDbTableInfo tableInfo = GetTableInfo (localMappingInfo, structurePropertyDbProperty, asClass, structPropertyContext);
                    // Members are single values of one row, even when the structure is an array
                    // element.
                    localMappingInfo.IsSingleton = true;
                    
                    foreach (IECProperty anIECProperty in asClass)
                        {
                        ECDbPropertyWithInstructions[] additionalDbProperties = null;
                        // Members inherit this structure's mapping info, including its table name,
                        // so they land in the structure's table unless their own attribute
                        // redirects them.
                        ECDbPropertyWithInstructions childProperty = CreateDbPropertyForProperty(out additionalDbProperties, anIECProperty, localMappingInfo, structPropertyContext);
                        string propertyKeyInInstance = anIECProperty.Name;
                        if (null != childProperty)
                            {
                            // Prefixes every enclosing context name. Example: member Depth of
                            // Inner nested in Outer becomes Inner.Depth, then Outer.Inner.Depth. A
                            // member that failed to map keeps its bare name.
                            for (IECPropertyContext walker = structPropertyContext; null != walker; walker = walker.ParentContext)
                                {
                                propertyKeyInInstance = walker.ContextName + "." + propertyKeyInInstance;
                                }
                            }

                        // A member that could not be mapped is stored with a null value; the
                        // decomposition loop skips null entries.
                        structurePropertyDbProperty.Properties.Add (propertyKeyInInstance, childProperty);
                        if (null != additionalDbProperties)
                            {
                            foreach (ECDbPropertyWithInstructions addProps in additionalDbProperties)
                                {
                                // Scale and rotation entries start out keyed by names such as
                                // Location<XScale>, the form the point decomposition searches for
                                // in this collection.
                                propertyKeyInInstance = addProps.PropertyName;
                                if (null != structurePropertyDbProperty && structurePropertyDbProperty.IsPrimitive)
                                    {
                                    ECDbPrimitivePropertyWithInstructions primitiveDbPropertyWithInstructions = (ECDbPrimitivePropertyWithInstructions) addProps;
                                    propertyKeyInInstance = primitiveDbPropertyWithInstructions.TableName + '.' + primitiveDbPropertyWithInstructions.ColumnName;
                                    }
                                    
                                structurePropertyDbProperty.Properties.Add (propertyKeyInInstance, addProps);
                                }
                            }
                        }
                    
                    // Key columns are marked only after all members are in the table, with this
                    // structure's context as name prefix.
                    PopulateKeyPropertyNames(asClass, tableInfo, structPropertyContext);
                    }
                // Returned even without a table name, in which case it has no members.
                dbProperty = structurePropertyDbProperty;
                }

            return dbProperty;
            }

        /// <summary>
        /// Returns the table info for the property's table name, creating and registering it on
        /// first use; later properties naming the same table share it, and their singleton flag and
        /// priority do not change it.
        /// </summary>
        ECDbTableInfo GetTableInfo (ECDbMappingInfo localMappingInfo, ECDbPropertyWithInstructions dbProperty, IECClass relevantClass, ECPropertyContext context)
            {
            // If the table already exists, don't use the new table - we want one copy per {dbTable,dbSchema}.
            ECDbTableInfo relevantTableInfo = (ECDbTableInfo) this.Tables[dbProperty.TableName];
            if (null != relevantTableInfo)
            {
                return relevantTableInfo;
            }

            // Create the new table, and add to the collection of mapped tables
            relevantTableInfo = new ECDbTableInfo(dbProperty.TableName);
            relevantTableInfo.IsSingleton = localMappingInfo.IsSingleton;
            relevantTableInfo.PriorityLevel = localMappingInfo.TablePriority;
            
            this.Tables.Add(localMappingInfo.TableName, relevantTableInfo);

            return relevantTableInfo;
            }

        #region KeySupport

        void PopulateKeyPropertyNames (IECClass classDefinition, ECDbTableInfo tableInfo, IECPropertyContext propertyContext)
            {
            // Primary keys are processed before foreign keys; both need the class's key properties
            // to be in tableInfo already.
            PopulatePrimaryKeyPropertyNames (classDefinition, tableInfo, propertyContext);
            PopulateForeignKeyPropertyNames (classDefinition, tableInfo, propertyContext);
            }

        void PopulatePrimaryKeyPropertyNames (IECClass classDefinition, ECDbTableInfo tableInfo, IECPropertyContext propertyContext)
            {
            IList<string> primaryKeyPropertyNames;
            // A class without primary key constraints gets no object key columns from this step.
            if (KeyConstraintHelper.TryGetPrimaryKeyPropertyNames (classDefinition, out primaryKeyPropertyNames))
                {
                PopulateKeyColumnDefinitions (primaryKeyPropertyNames, true, propertyContext, tableInfo);
                }
            }

        void PopulateForeignKeyPropertyNames (IECClass classDefinition, ECDbTableInfo tableInfo, IECPropertyContext propertyContext)
            {
            IList<ForeignKeyPropertyNameList> foreignKeyPropertyNames;
            // A null or empty foreign key list leaves the container keys unset.
            if (KeyConstraintHelper.TryGetForeignKeyPropertyNames (classDefinition, out foreignKeyPropertyNames) && foreignKeyPropertyNames != null && 0 < foreignKeyPropertyNames.Count)
                {
                if (1 == foreignKeyPropertyNames.Count)
                    {
                    // A single foreign key is used whatever its parent class is.
                    PopulateKeyColumnDefinitions (foreignKeyPropertyNames[0], false, propertyContext, tableInfo);
                    return;
                    }

                // Several foreign keys: use the one whose parent is this class.
                if (EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.ExistsOn (classDefinition))
                    {
                    ForeignKeySpecification foreignKeySpecification = EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.Get (classDefinition);
                    // Only the first foreign key whose parent class name equals this class's name
                    // is used; if none matches, or the ForeignKeySpecification attribute is
                    // absent, no container key is set.
                    foreach (ForeignKey foreignKey in foreignKeySpecification.ForeignKeys)
                        {
                        if (foreignKey.ParentClassName == classDefinition.Name)
                            {
                            PopulateKeyColumnDefinitions (foreignKey.ForeignKeyPropertyNames, false, propertyContext, tableInfo);
                            break;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Marks each named key property's column as part of the object key (primary) or the
        /// container key (foreign), appends it to the table's matching key list and attaches a
        /// constraint with its position.
        /// </summary>
        void PopulateKeyColumnDefinitions (IList<string> keyPropertyNames, bool isPrimaryKey, IECPropertyContext context, ECDbTableInfo tableInfo)
            {
            // Key names are relative to the class, so the context path is prefixed. Example:
            // context Outer then Inner and key Id look up Outer.Inner.Id, the name
            // AddPrimitivePropertyToTable registered.
            string contextPrefix = GetCompleteContext (context);
            if (contextPrefix.Length > 0)
                {
                contextPrefix = contextPrefix + '.';
                }

            // Position of the column within the key, counted from 0 in list order. Example: keys
            // Site and Number give Site order 0 and Number order 1.
            int columnOrder = 0;
            foreach (string keyPropertyName in keyPropertyNames)
                {
                string propertyName = contextPrefix + keyPropertyName;
                // The 'as' cast yields null for a missing name, which raises an ArgumentException
                // naming the qualified property.
                ECDbPrimitivePropertyWithInstructions keyDbProperty = tableInfo.Properties[propertyName] as ECDbPrimitivePropertyWithInstructions;
                if (null == keyDbProperty)
                    {
                    throw new ArgumentException ("[" + propertyName + "] not found in tableInfo", "propertyName");
                    }

                // The db property's column name finds the column actually stored in the table's
                // row definition.
                int columnIndex = tableInfo.DataRowDefinition.GetColumnIndexByName (keyDbProperty.ColumnName);
                IECColumnDefinition keyColumnDefinition = tableInfo.DataRowDefinition.Columns[columnIndex] as IECColumnDefinition;
                if (isPrimaryKey)
                    {
                    IList<IECColumnDefinition> objectKeyColumns = tableInfo.ObjectKeyColumnDefinition;
                    // The key list is created on first use, so a table with no keys of this kind
                    // keeps a null list; DecomposeApplyPrimitivePropertyToRelationalRows tests
                    // ContainerKeyColumnDefinition against null.
                    if (null == objectKeyColumns)
                        {
                        objectKeyColumns = new List<IECColumnDefinition>();
                        tableInfo.ObjectKeyColumnDefinition = objectKeyColumns;
                        }
                    objectKeyColumns.Add (keyColumnDefinition);
                    // Set on the db property as well, so decomposition can recognise key values.
                    keyDbProperty.IsObjectKey = true;

                    IECColumnInfo keyColumnInfo = keyColumnDefinition as IECColumnInfo;
                    if (null != keyColumnInfo)
                        {
                        // Columns not implementing IECColumnInfo join the key list but get no
                        // constraint entry.
                        keyColumnInfo.IsPartOfPrimaryKey = true;
                        ECPrimaryKeyInfo primaryKeyInfo = new ECPrimaryKeyInfo (tableInfo.TableName);
                        primaryKeyInfo.ColumnOrder = columnOrder;
                        keyColumnInfo.ConstraintInfo.Add (primaryKeyInfo);
                        }
                    }
                else
                    {
                    // Foreign key columns form the table's container key, handled the same way as
                    // the object key.
                    IList<IECColumnDefinition> containerKeyColumns = tableInfo.ContainerKeyColumnDefinition;
                    if (null == containerKeyColumns)
                        {
                        containerKeyColumns = new List<IECColumnDefinition>();
                        tableInfo.ContainerKeyColumnDefinition = containerKeyColumns;
                        }
                    containerKeyColumns.Add (keyColumnDefinition);
                    keyDbProperty.IsContainerKey = true;

                    IECColumnInfo keyColumnInfo = keyColumnDefinition as IECColumnInfo;
                    if (null != keyColumnInfo)
                        {
                        // The constraint is built from the column's own name.
                        ECForeignKeyInfo foreignKeyInfo = new ECForeignKeyInfo (keyColumnDefinition.ColumnName, true, null);
                        foreignKeyInfo.ColumnOrder = columnOrder;
                        keyColumnInfo.ConstraintInfo.Add (foreignKeyInfo);
                        }
                    }
                columnOrder++;
                }
            }

        /// <summary>
        /// Joins context names from outermost to innermost with dots, e.g. Outer holding Inner
        /// gives Outer.Inner; a null context gives an empty string.
        /// </summary>
        static string GetCompleteContext (IECPropertyContext context)
            {
            if (null == context)
                return string.Empty;
            if (null != context.ParentContext)
                return GetCompleteContext (context.ParentContext) + "." + context.ContextName;
            return context.ContextName;
            }

        #endregion

        #region DbMappingSupport

        /// <summary>
        /// Extracts DbMappingInfo from the custom attribute, falling back to source code derived values.
        /// </summary>
        /// <param name="dbMappingInfo">The DbMapping metadata object to be filled.</param>
        /// <param name="provider">The custom attribute container from which to extract dbMappinginformation.</param>
        public static void ExtractDbMappingInfoFromCustomAttributes (ECDbMappingInfo dbMappingInfo, IECCustomAttributeContainer provider)
            {
            // The attribute is looked up by its class name on the given class, property or type.
            IECInstance customAttribute = provider.GetCustomAttributes (DBCUSTATTRNAME_ECDbMapping);
            if (null != customAttribute)
                {
                // Extract the DbMapping settings...
                
                IECPropertyValue value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_TableName);
                if (null != value)
                    dbMappingInfo.TableName = value.StringValue;
                
                // CascadeRank supplies the table priority used by PrimaryTable and by GetTableInfo
                // for new tables.
                value = ECDbMappedClass.GetValueIfNotNull(customAttribute, DBCUSTATTRPROPNAME_CascadeRank);
                if (null != value)
                    dbMappingInfo.TablePriority = value.DoubleValue;
                
                value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_ColumnName);
                if (null != value)
                    dbMappingInfo.ColumnName = value.StringValue;

                value = ECDbMappedClass.GetValueIfNotNull(customAttribute, DBCUSTATTRPROPNAME_ColumnType);
                if (null != value)
                    dbMappingInfo.ColumnType = value.StringValue;

                // Read with FindPropertyValue and copied only when a non-null value is found, like
                // the settings above.
                value = customAttribute.FindPropertyValue(DBCUSTATTRPROPNAME_TemporalSupport, false, false, false);
                if (null != value && !value.IsNull)
                    dbMappingInfo.TemporalSupport = value.StringValue;

                value = ECDbMappedClass.GetValueIfNotNull(customAttribute, DBCUSTATTRPROPNAME_RotationColumnName);
                if (null != value)
                    dbMappingInfo.RotationColumnName = value.StringValue;

                value = customAttribute.FindPropertyValue(DBCUSTATTRPROPNAME_RotationColumnUnits, false, false, false);
                if (null != value && !value.IsNull)
                    dbMappingInfo.RotationColumnUnits = value.StringValue;

                value = customAttribute.FindPropertyValue(DBCUSTATTRPROPNAME_XScaleColumnName, false, false, false);
                if (null != value && !value.IsNull)
                    dbMappingInfo.XScaleColumnName = value.StringValue;

                value = customAttribute.FindPropertyValue(DBCUSTATTRPROPNAME_YScaleColumnName, false, false, false);
                if (null != value && !value.IsNull)
                    dbMappingInfo.YScaleColumnName = value.StringValue;

                value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_IsSpatial);
                // Any non-null value sets the flag, whatever its text; an absent or null value
                // resets it to false, even if the seed had it set.
                dbMappingInfo.IsSpatial = (null == value) ? false : true;

                if (dbMappingInfo.IsSpatial)
                    {
                    // A spatial mapping without an id records -1, which
                    // CreateDbPropertyForProperty treats as unset and replaces with the schema's
                    // SRID.
                    IECPropertyValue tmpSrid = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_SpatialReferenceId);
                    if (null == tmpSrid)
                        dbMappingInfo.SpatialReferenceID = -1;
                    else dbMappingInfo.SpatialReferenceID = tmpSrid.IntValue;
                    }


                value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_IsHidden);
                // Same presence rule as isSpatial: any non-null value means true.
                dbMappingInfo.IsHidden = (null == value) ? false : true;

                value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_IsFeature);
                dbMappingInfo.IsFeature = (null == value) ? false : true;

                value = ECDbMappedClass.GetValueIfNotNull (customAttribute, DBCUSTATTRPROPNAME_IsComponent);
                dbMappingInfo.IsComponent = (null == value) ? false : true;

                value = customAttribute.GetPropertyValue(DBCUSTATTRPROPNAME_UseCompositeSurface);
                // Boolean.Parse accepts true or false in any letter case and throws
                // FormatException for other text.
                if (null != value && !value.IsNull)
                    dbMappingInfo.UseCompositeSurface = Boolean.Parse(value.StringValue);

                value = customAttribute.GetPropertyValue(DBCUSTATTRPROPNAME_AllowNonPlanar);
                if (null != value && !value.IsNull)
                    dbMappingInfo.AllowNonPlanar = Boolean.Parse(value.StringValue);

                value = customAttribute.GetPropertyValue(DBCUSTATTRPROPNAME_IsHorizontal);
                if (null != value && !value.IsNull)
                    dbMappingInfo.IsHorizontal = Boolean.Parse(value.StringValue);
                }
            else
                {
                // no DbCA on the container, set default values
                SetDefaultDbMapping (dbMappingInfo, provider);
                }
            }
            
            
        /// <summary>
        /// Returns the named value only when the attribute's class declares that property locally
        /// and the value is not null; otherwise null.
        /// </summary>
        static IECPropertyValue GetValueIfNotNull (IECInstance instance, string propName)
            {
            if (null == instance.ClassDefinition.FindLocalProperty (propName))
                return null;
            IECPropertyValue v = instance[propName];
            if (! v.IsNull)
                return v;
            return null;
            }

        // Sets default db mapping consistent with use source code (attributes).
        static void SetDefaultDbMapping (ECDbMappingInfo dbMappingInfo, IECCustomAttributeContainer provider)
            {
            // Class
            IECClass asClass = provider as IECClass;
            // Only domain classes get a default table name; other classes keep the table name
            // already in dbMappingInfo.
            if (null != asClass && asClass.IsDomainClass)
                {
                SetDefaultDbMapping (dbMappingInfo, asClass);
                }

            // Property
            IECProperty asProperty = provider as IECProperty;
            // A property gets its own name as column name.
            if (null != asProperty)
                {
                SetDefaultDbMapping (dbMappingInfo, asProperty);
                }
            }


        static void SetDefaultDbMapping (ECDbMappingInfo dbMappingInfo, IECProperty asProperty)
            {
            dbMappingInfo.ColumnName = asProperty.Name;
            }
            

        static void SetDefaultDbMapping (ECDbMappingInfo dbMappingInfo, IECClass asClass)
            {
            // The default table name is the class name itself.
            dbMappingInfo.TableName = asClass.Name;
            }

        /// <summary>
        /// Modifies a schema to allow content to be annotated with database mapping information (an ECDbMapping custom attribute is added to the schema).
        /// </summary>
        /// <param name="schema">The schema to modify.</param>
        /// <returns>The added ECDbMapping custom attribute class</returns>
        public static IECClass AddDbMappingCustomAttributeClass(IECSchema schema)
            {
            // If this has already been mapped, don't bother to do it again...
            IECClass ecdbMappingCustomAttributeClass = schema[DBCUSTATTRNAME_ECDbMapping];
            // Reuses the class if the schema already holds one under this name, otherwise creates
            // and adds it.
            if (null == ecdbMappingCustomAttributeClass)
                {
                ecdbMappingCustomAttributeClass = new ECClass (DBCUSTATTRNAME_ECDbMapping);
                schema.AddClass (ecdbMappingCustomAttributeClass);
                }
                
            // Set ClassDefinition attribs
            ecdbMappingCustomAttributeClass.IsCustomAttribute = true;
            // The flags are set each time, even on a class that already existed.
            ecdbMappingCustomAttributeClass.IsDomainClass = false;
            
            // Declares every setting the reader looks for: CascadeRank as a double,
            // spatialReferenceId as an integer, and all others as strings, including the flags,
            // which the writer stores as the text true.
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_TableName, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_CascadeRank, Bentley.ECObjects.ECObjects.DoubleType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_ColumnName, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_ColumnType, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_RotationColumnName, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_RotationColumnUnits, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_XScaleColumnName, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_YScaleColumnName, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_IsSpatial, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_IsHidden, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_AllowNonPlanar, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_IsHorizontal, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_SpatialReferenceId, Bentley.ECObjects.ECObjects.IntegerType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_IsFeature, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_IsComponent, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_UseCompositeSurface, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            ECSchemaUpdater.AddProperty(ecdbMappingCustomAttributeClass, DBCUSTATTRPROPNAME_TemporalSupport, Bentley.ECObjects.ECObjects.StringType, 0, 1);
            
            return ecdbMappingCustomAttributeClass;
            }
            
            
        /// <summary>
        /// Writes dbMappingInfo back as a mapping attribute instance on container, the inverse of
        /// ExtractDbMappingInfoFromCustomAttributes: string settings only when non-empty,
        /// CascadeRank always, and each flag as true only when set, so unset flags read back as
        /// false.
        /// </summary>
        public static void SetCustomAttributesFromDbMappingInfo (IECCustomAttributeContainer container, ECDbMappingInfo dbMappingInfo, IECSchema schema)
            {
            // This call will add the class if necessary, and returns the class handle
            IECClass ecdbMappingCustomAttributeClass = AddDbMappingCustomAttributeClass (schema);
            // Ensures the attribute class exists in the schema first, so the property indexers
            // below resolve.
            IECInstance mapping = ecdbMappingCustomAttributeClass.CreateInstance();
            
            if (dbMappingInfo.TableName != null && dbMappingInfo.TableName.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_TableName].StringValue = dbMappingInfo.TableName;
                }
                
            // Always written, so a zero priority is stored explicitly.
            mapping[DBCUSTATTRPROPNAME_CascadeRank].DoubleValue = dbMappingInfo.TablePriority;

            if (dbMappingInfo.ColumnName != null && dbMappingInfo.ColumnName.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_ColumnName].StringValue = dbMappingInfo.ColumnName;
                }

            if (dbMappingInfo.ColumnType != null && dbMappingInfo.ColumnType.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_ColumnType].StringValue = dbMappingInfo.ColumnType;
                }

            if (dbMappingInfo.RotationColumnName != null && dbMappingInfo.RotationColumnName.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_RotationColumnName].StringValue = dbMappingInfo.RotationColumnName;
                }
                
            if (dbMappingInfo.RotationColumnUnits != null && dbMappingInfo.RotationColumnUnits.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_RotationColumnUnits].StringValue = dbMappingInfo.RotationColumnUnits;
                }

            if (dbMappingInfo.XScaleColumnName != null && dbMappingInfo.XScaleColumnName.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_XScaleColumnName].StringValue = dbMappingInfo.XScaleColumnName;
                }

            if (dbMappingInfo.YScaleColumnName != null && dbMappingInfo.YScaleColumnName.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_YScaleColumnName].StringValue = dbMappingInfo.YScaleColumnName;
                }
            
            if (dbMappingInfo.TemporalSupport != null && dbMappingInfo.TemporalSupport.Length > 0)
                {
                mapping[DBCUSTATTRPROPNAME_TemporalSupport].StringValue = dbMappingInfo.TemporalSupport;
                }

            // Flags are stored as the text true, which passes both the presence test and
            // Boolean.Parse in the reader.
            string trueString = "true";
            if (dbMappingInfo.IsSpatial)
                {
                mapping[DBCUSTATTRPROPNAME_IsSpatial].StringValue = trueString;
                // A negative SRID, such as the -1 recorded for a missing id, is left out, so
                // reading the attribute back yields -1 again.
                if (0 <= dbMappingInfo.SpatialReferenceID)
                    {
                    mapping[DBCUSTATTRPROPNAME_SpatialReferenceId].IntValue = dbMappingInfo.SpatialReferenceID;
                    }
                }
                
            if (dbMappingInfo.IsHidden)
                    {
                    mapping[DBCUSTATTRPROPNAME_IsHidden].StringValue = trueString;
                    }

            if (dbMappingInfo.IsFeature)
                    {
                    mapping[DBCUSTATTRPROPNAME_IsFeature].StringValue = trueString;
                    }
            
            if (dbMappingInfo.IsComponent)
                    {
                    mapping[DBCUSTATTRPROPNAME_IsComponent].StringValue = trueString;
                    }
                
            if (dbMappingInfo.UseCompositeSurface)
                    {
                    mapping[DBCUSTATTRPROPNAME_UseCompositeSurface].StringValue = trueString;
                    }

            if (dbMappingInfo.IsHorizontal)
                    {
                    mapping[DBCUSTATTRPROPNAME_IsHorizontal].StringValue = trueString;
                    }

            if (dbMappingInfo.AllowNonPlanar)
                    {
                    mapping[DBCUSTATTRPROPNAME_AllowNonPlanar].StringValue = trueString;
                    }
            
            // The attribute is attached only after all its values are set.
            container.SetCustomAttribute(mapping);
            }

        #endregion
        
        #region Decompose to relational rows common code

        
        /// <summary>
        /// Walks the db properties of one value collection (an instance or a structure value) and
        /// writes its values into relationalRows, a map from table name to a sorted list of row
        /// sets keyed by instance id. Singleton structures recurse with the same parentId so their
        /// columns share the parent's row; arrays go to DecomposeProcessArrayProperty keyed by this
        /// collection's own identifier.
        /// </summary>
        void DecomposePropertyValueCollectionUsingDbPropertyCollection (IDictionary<string, IDictionary> relationalRows, IECNamedValueContainer propertyValueCollection, IDictionary dbPropertyCollection, string parentId)
            {
            // Computed up front from the primary key properties, so GetStructureIdentifier throws
            // for a class without key info even when no array property needs the id.
            string instanceId = GetStructureIdentifier (propertyValueCollection);
            string primaryTableName = PrimaryTable.TableName;

            foreach (DictionaryEntry dbPropertyEntry in dbPropertyCollection)
                {
                ECDbPropertyWithInstructions dbProperty = (ECDbPropertyWithInstructions) dbPropertyEntry.Value;
                // Null entries (unmapped structure members) and joined right-side columns are
                // skipped.
                if (dbProperty != null && !dbProperty.IsJoined)
                    {
                    // Scale and rotation entries, named like Location<XScale>, match no class
                    // property and are skipped here; they are written together with their point
                    // value.
                    IECProperty ecProperty = (IECProperty) propertyValueCollection.ClassDefinition[dbProperty.PropertyName];
                    if (null != ecProperty)
                        {
                        IECPropertyValue ecPropertyValue = (IECPropertyValue) propertyValueCollection[dbProperty.PropertyName];
                        if (null != ecPropertyValue)
                            {
                            // Non-singleton db properties are arrays of structures, and the value
                            // is cast to an array value.
                            if (! dbProperty.IsSingleton)
                                {
                                DecomposeProcessArrayProperty(relationalRows, (IECArrayValue) ecPropertyValue, dbProperty, instanceId);
                            } else if (dbProperty is ECDbStructurePropertyWithInstructions) {
                                ECDbStructurePropertyWithInstructions dbStructureProperty = (ECDbStructurePropertyWithInstructions) dbProperty;
                                // Recursion keeps parentId, not instanceId, so members land in the
                                // same row set as the enclosing collection.
                                DecomposePropertyValueCollectionUsingDbPropertyCollection(
                                    relationalRows, (IECStructValue) ecPropertyValue, 
                                    dbStructureProperty.Properties, parentId);
                            } else if (dbProperty is ECDbPrimitivePropertyWithInstructions) {
                                // The whole collection is passed so a point value can find its
                                // scale and rotation entries.
                                this.DecomposeApplyPrimitivePropertyToRelationalRows(
                                    relationalRows, ecPropertyValue, 
                                    (ECDbPrimitivePropertyWithInstructions) dbProperty, 
                                    dbPropertyCollection, parentId);
                                }
                            }
                        }
                    }
                }
            }
            
            
        /// <summary>
        /// Writes one row per element of a structure array into the array's table. The row set for
        /// instanceId keeps a singleton row as template; each element starts from a clone of it,
        /// its members fill the clone, and the clone is added to NonSingletonRows.
        /// </summary>
        void DecomposeProcessArrayProperty (IDictionary<string, IDictionary> relationalRows, IECArrayValue arrayPropertyValue, 
            ECDbPropertyWithInstructions dbArrayElementProperty, string instanceId)
            {
            // Only structure arrays can be split into rows; any other array mapping raises an
            // error built from a resource message naming the property.
            if (! (dbArrayElementProperty is ECDbStructurePropertyWithInstructions))
                {
                string tmpString = ObjectToRelationalStorage.StringResourceManager.GetString("ArrayDbMappingTypeRestrictions");
                string tmpString2 = string.Format (tmpString, dbArrayElementProperty.PropertyName);
                throw new ApplicationException (tmpString2);
                }
            ECDbStructurePropertyWithInstructions dbStructureProperty = (ECDbStructurePropertyWithInstructions) dbArrayElementProperty;
            ECDbTableInfo tableInfo = (ECDbTableInfo) this.Tables [dbArrayElementProperty.TableName];
            ECDbDecomposedDataRows rows = null;
            
            IDictionary elems;
            // Rows of one table are grouped per instance id in a SortedList; the table's list and
            // the id's row set are both created on first use.
            if (!relationalRows.TryGetValue(dbArrayElementProperty.TableName, out elems))
                {
                elems = new SortedList();
                relationalRows.Add(dbArrayElementProperty.TableName, elems);
                }
            else rows = (ECDbDecomposedDataRows)elems[instanceId];
                
            if (null == rows)
                {
                rows = new ECDbDecomposedDataRows (tableInfo, instanceId);
                elems.Add(instanceId, rows);
                }
            // Set the singleton row aside as the template for each array element row.
            IECDataRow backupNormalRow = rows.SingletonRow;

            // Each element is decomposed with instanceId as parentId, so its members are written
            // to rows.SingletonRow, which at that moment is the element's fresh clone. Example:
            // three elements yield three new rows, each starting from the same template.
            foreach (IECStructValue arrayElement in arrayPropertyValue)
                {
                rows.SingletonRow = backupNormalRow.Clone();
                this.DecomposePropertyValueCollectionUsingDbPropertyCollection(relationalRows, 
                    arrayElement, dbStructureProperty.Properties, instanceId);
                rows.NonSingletonRows.Add(rows.SingletonRow);
                }

            // Restoring the template keeps element values out of the singleton row used by later
            // properties.
            rows.SingletonRow = backupNormalRow;
            }

        // Builds the identifier of a structure value from the primary key properties of its class.
        internal static string GetStructureIdentifier (IECNamedValueContainer currStructValue)
            {
            IECClass classOfStruct = currStructValue.ClassDefinition;
            IList<string> keyProperties;
            // A class without primary key info raises a ProgrammerException through the throwing
            // policy.
            if (! KeyConstraintHelper.TryGetPrimaryKeyPropertyNames(classOfStruct, out keyProperties))
                throw ThrowingPolicy.Apply(new ProgrammerException("Unable to construct Id for structure value due to lack of primary key info."));

            // The id is built by the default converter from the values of the key properties, in
            // key order.
            return InstanceIdConverter.Default.BuildInstanceId(currStructValue, keyProperties);
            }
        
        
        /// <summary>
        /// Writes one primitive, geometric, time period or primitive-array value into the singleton
        /// row of the row set for its table and instanceId, creating that set on first use. Some
        /// values are deliberately not written, and point values may also fill scale and rotation
        /// columns found in relatedDbPropertyCollection.
        /// </summary>
        void DecomposeApplyPrimitivePropertyToRelationalRows (IDictionary<string, IDictionary> relationalRows, IECPropertyValue propertyValue, 
            ECDbPrimitivePropertyWithInstructions dbProperty, IDictionary relatedDbPropertyCollection, string instanceId)
            {
            // dbPropertyCollection/dbProperty contains all the db information...
            ECDbDecomposedDataRows rows = null;
            
            IDictionary elems;
            if (!relationalRows.TryGetValue(dbProperty.TableName, out elems))
                {
                elems = new SortedList();
                relationalRows.Add(dbProperty.TableName, elems);
                }
            else rows = (ECDbDecomposedDataRows)elems[instanceId];
                
            if (null == rows)
                {
                ECDbTableInfo tableInfo = (ECDbTableInfo) this.Tables[dbProperty.TableName];
                rows = new ECDbDecomposedDataRows (tableInfo, instanceId);
                elems.Add(instanceId, rows);
                }

            // A couple of special-case considerations...
            
            // A null container key is left unset.
            if (dbProperty.IsContainerKey && propertyValue.IsNull)
                {
                return;
                }

            // A null object key is left unset when the table has no container key.
            if (dbProperty.IsObjectKey && rows.Table.ContainerKeyColumnDefinition == null && propertyValue.IsNull)
                {
                return;
                }

            // Topology complex references are not written to the row.
            if (propertyValue is IECStructValue)
                {
                if (((IECStructValue)propertyValue).ClassDefinition is ECTopoComplexRef)
                    {
                    return;
                    }
                }


            // This is the current singleton row; inside a structure array it is the element's
            // cloned row.
            IECDataRow row = rows.SingletonRow;

            // Read-only values are not written; their column is marked not editable instead.
            if (propertyValue.Property.IsReadOnly)
                {
                // Read only properties are marked as not editable and not written.
                int index = row.RowDefinition.GetColumnIndexByName(dbProperty.ColumnName);
                IECColumnInfo columnInfo = row.RowDefinition.Columns[index] as IECColumnInfo;
                columnInfo.Editable = false;
                return;
                }
                
            if (propertyValue.Type is ECChangeableGeometry)
                {
                // Changeable geometry wraps the actual value, which is unwrapped before the type
                // tests below.
                propertyValue = propertyValue.NativeValue as IECPropertyValue;
                }

            // Null primitives become database nulls; int, string, double and DateTime use typed
            // setters, and any other primitive goes through Set with its native value.
            IECPrimitiveType primType = propertyValue.Type as IECPrimitiveType;
            if (null != primType)
                {
                // Defer to helper functions specialized in setting properties of the appropriate CLR type.
                if (primType.NativeCLRType == typeof(int))
                    {
                    if (propertyValue.IsNull)
                        {
                        row.SetToNull (dbProperty.ColumnName);
                        }
                    else
                        {
                        row.SetInteger (dbProperty.ColumnName, propertyValue.IntValue);
                        }
                    }
                else if (primType.NativeCLRType == typeof(string))
                    {
                    if (propertyValue.IsNull)
                        {
                        row.SetToNull (dbProperty.ColumnName);
                        }
                    else
                        {
                        row.SetString (dbProperty.ColumnName, propertyValue.StringValue);
                        }
                    }
                else if (primType.NativeCLRType == typeof(double))
                    {
                    if (propertyValue.IsNull)
                        {
                        row.SetToNull (dbProperty.ColumnName);
                        }
                    else
                        {
                        row.SetDouble (dbProperty.ColumnName, propertyValue.DoubleValue);
                        }
                    }
                else if (primType.NativeCLRType == typeof(DateTime))
                    {
                    if (propertyValue.IsNull)
                        {
                        row.SetToNull (dbProperty.ColumnName);
                        }
                    else
                        {
                        row.SetDate (dbProperty.ColumnName, (DateTime) propertyValue.NativeValue);
                        }
                    } else {
                    row.Set (dbProperty.ColumnName, propertyValue.NativeValue);
                    }
                }
            else if (propertyValue is IOgcGeometry)
                {
                // Common case, since we need to convert properties of supported geometric types
                // to an external spatial reference system (or else visualizer won't know how
                // to interpret the resultant geometry).
                bool isGeometryInColumnsSpatialReferenceSystem = true;
                if (null != m_session)
                    {
                    IECPropertyValue originalPropertyValue = propertyValue;
                    // The session converts the geometry to the column's reference system; a
                    // converted result is a different object, so reference equality tells whether
                    // conversion happened.
                    propertyValue = this.m_session.ConvertGeometryToColumnSpatialReference((IOgcGeometry)propertyValue, dbProperty.TableName, dbProperty.ColumnName) as IECPropertyValue;
                    isGeometryInColumnsSpatialReferenceSystem = (propertyValue == originalPropertyValue);
                    }
                
                // Points may have their scale and rotation written to separate columns.
                if (propertyValue is ECPointValue)
                    {
                    ECPointValue geometry = (ECPointValue)propertyValue;
                    ECDbPrimitivePropertyWithInstructions xscaleProp = (ECDbPrimitivePropertyWithInstructions)
                        relatedDbPropertyCollection[dbProperty.PropertyName+"<XScale>"];
                    if (null != xscaleProp)
                        {
                        // A scale of 0 is stored as null rather than as 0.
                        if (0d != geometry.XScale)
                            {
                            row.SetDouble (xscaleProp.ColumnName, geometry.XScale);
                            }
                        else
                            {
                            row.SetToNull (xscaleProp.ColumnName);
                            }
                        }
                    ECDbPrimitivePropertyWithInstructions yscaleProp = (ECDbPrimitivePropertyWithInstructions)
                        relatedDbPropertyCollection[dbProperty.PropertyName+"<YScale>"];
                    if (null != yscaleProp)
                        {
                        if (0d != geometry.YScale)
                            {
                            row.SetDouble (yscaleProp.ColumnName, geometry.YScale);
                            }
                        else
                            {
                            row.SetToNull (yscaleProp.ColumnName);
                            }
                        }

                    if (propertyValue is ECRotatedPointValue)
                        {
                        ECDbPrimitivePropertyWithInstructions rotationProp = (ECDbPrimitivePropertyWithInstructions)
                            relatedDbPropertyCollection[dbProperty.PropertyName+"<Rotation>"];
                        if (null != rotationProp)
                            {
                            ECRotatedPointValue rotatedPointGeometry = (ECRotatedPointValue) propertyValue;
                            double rotation = rotatedPointGeometry.Rotation;

                            // Units text longer than one character that starts with d or D, such
                            // as deg, multiplies the rotation by 180/π, so 1.5708 is stored as
                            // about 90. Shorter or other units keep the value unchanged.
                            if (rotationProp.Units.Length > 1)
                                {
                                if(rotationProp.Units[0] == 'd' || rotationProp.Units[0] == 'D')
                                    /* Degrees */
                                    rotation *= 180.0 / Math.PI;
                                }

                            row.SetDouble (rotationProp.ColumnName, rotation);

                            // An unconverted value is still the instance's own object, so it is
                            // cloned before its rotation and elevation are zeroed; a converted
                            // value is already a separate object and is changed directly.
                            if(isGeometryInColumnsSpatialReferenceSystem)
                                {
                                rotatedPointGeometry = rotatedPointGeometry.Clone() as ECRotatedPointValue;
                                }
                            // Rotation and elevation are cleared on the geometry that goes into
                            // the geometry column; the rotation itself was already written to its
                            // own column.
                            rotatedPointGeometry.Rotation = 0;
                            rotatedPointGeometry.Elevation = 0;
                            propertyValue = rotatedPointGeometry;
                            }
                        }
                    }
                
                // Points without a rotation column reach this line with their geometry unchanged.
                row.SetGeometry (dbProperty.ColumnName, (IOgcGeometry) propertyValue);
                }
            else if (propertyValue is ECValidTimePeriodValue)
                {
                row.SetTimePeriod (dbProperty.ColumnName, propertyValue as ECValidTimePeriodValue);
                }
            else if (propertyValue is IECArrayValue && ECRelationalDataTypes.RELDATATYPE_Array == dbProperty.RelationalDataType)
                {
                IECArrayValue array = (IECArrayValue)propertyValue;
                int arrayElementCount = array.Count;
                // An empty array is stored as null.
                if (0 == arrayElementCount)
                    {
                    row.SetToNull (dbProperty.ColumnName);
                    }
                else
                    {
                    // The native array takes the runtime type of the first element, so
                    // Array.SetValue throws if a later element has an incompatible type. Example:
                    // three int elements give an int array of length 3.
                    object firstElement = array[0].NativeValue;
                    Type elementType = firstElement.GetType();
                    Array nativeArray = Array.CreateInstance (elementType, arrayElementCount);
                    for (int ii = 0; ii < arrayElementCount; ++ii)
                        {
                        IECPropertyValue arrayElementValue = array[ii];
                        nativeArray.SetValue (arrayElementValue.NativeValue, ii);
                        }
                    row.SetArray (dbProperty.ColumnName, nativeArray);
                    }
                }
            else
                {
                // Any other value type raises an error from a resource message naming the value's
                // type.
                string tmpString = ObjectToRelationalStorage.StringResourceManager.GetString("DbMappingUnhandledPropertyType");
                string tmpString2 = string.Format (tmpString, propertyValue.GetType().ToString());
                throw new ApplicationException (tmpString2);
                }
            } // DecomposeApplyPrimitivePropertyToRelationalRows
            
        #endregion
        
        #region ECDbMappedClass public interface

        /// <summary>
        /// The ECClass definition which has been Db-mapped through this.
        /// </summary>
        public IECClass ClassDefinition { get { return this.m_classDefinition; } }

        /// <summary>
        /// The collection of tables that may potentially have data mapped in to this class instance.
        /// </summary>
        public IDictionary Tables { get { return this.m_tables; } }

        /// <summary>
        /// The constructor sets the primary table, so the search below runs only if the field is
        /// null. It then picks the table with the lowest PriorityLevel; on ties the first in
        /// Hashtable order wins, and that order is not defined.
        /// </summary>
        internal ECDbTableInfo PrimaryTable
            {
            get
                {
                if (m_primaryTable == null)
                    {
                    IDictionaryEnumerator de = m_tables.GetEnumerator ();
                    while (de.MoveNext ())
                        {
                        if (m_primaryTable == null)
                            m_primaryTable = (ECDbTableInfo)de.Value;
                        else
                            {
                            ECDbTableInfo tableInfo = (ECDbTableInfo)de.Value;
                            if (tableInfo.PriorityLevel < m_primaryTable.PriorityLevel)
                                {
                                m_primaryTable = tableInfo;
                                }
                            }
                        }
                    }

                return m_primaryTable;
                }
            } // PrimaryTable

        /// <summary>
        /// The IDictionary of properties that have been Db-mapped into this.
        /// </summary>
        public IDictionary Properties { get { return this.m_properties; } }

        /// <summary>
        /// Returns the first spatial primitive in Properties, or null when none is spatial;
        /// Hashtable order is not defined, so with several spatial properties which one comes back
        /// is not fixed.
        /// </summary>
        internal ECDbPrimitivePropertyWithInstructions GeometryProperty
            {
            get
                {
                ECDbPrimitivePropertyWithInstructions foundPrimitive;
                foreach (object property in Properties.Values)
                    {
                    foundPrimitive = (property as ECDbPrimitivePropertyWithInstructions);
                    if (null != foundPrimitive && foundPrimitive.IsSpatial)
                        {
                        return foundPrimitive;
                        }
                    }

                return null;
                }
            } // GeometryProperty

        /// <summary>
        /// Decompose a target instance into a set of relational rows that can be added to
        /// container instances.
        /// </summary>
        /// <param name="relationalRows">A map, from table name to relational rows containing
        /// data from the passed in property value.</param>
        /// <param name="instance">The property value to decompose into relational rows.</param>
        public void DecomposeInstanceToRelationalRows (out IDictionary<string, IDictionary> relationalRows, IECInstance instance)
            {
            // The output map is new on each call: table name to a SortedList of instance id to
            // decomposed rows.
            relationalRows = new Dictionary<string, IDictionary>();
            // Top-level values are keyed by the instance's InstanceId.
            DecomposePropertyValueCollectionUsingDbPropertyCollection (relationalRows, instance, this.m_properties, instance.InstanceId);
            }

        /// <summary>
        /// Given a property name relative to a context, finds matching property and table instances.
        /// </summary>
        /// <param name="matchingTable">The place where the found table will be placed.</param>
        /// <param name="matchingProperty">The place where the found property will be placed.</param>
        /// <param name="propertyName">The name of the property to search for.</param>
        /// <param name="propertyContext">The property context in which the property name applies.</param>
        internal void FindTableAndProperty (out ECDbTableInfo matchingTable, out ECDbPrimitivePropertyWithInstructions matchingProperty, string propertyName, IECPropertyContext propertyContext)
            {
            matchingTable = null;
            matchingProperty = null;
            
            // First let's try the easy check of the primary table
            ECDbTableInfo primaryTable = this.PrimaryTable;
            if (null != primaryTable)
            {
                // Property names here are the context-qualified keys AddPrimitivePropertyToTable
                // registered, e.g. Outer.Inner.Depth.
                ECDbPrimitivePropertyWithInstructions tableProperty = (ECDbPrimitivePropertyWithInstructions) primaryTable.Properties[propertyName];
                if (null != tableProperty)
                {
                    // make sure the property usage context matches
                    IECPropertyContext declaringContext = propertyContext;
                    IECPropertyContext usageContext = tableProperty.Context;
                    // Compares both context chains from the innermost outward. A match needs the
                    // requested chain to end first or together; the registered chain may have
                    // extra outer levels. Example: requested Inner against registered Inner inside
                    // Outer matches; requested Outer against registered Inner does not. A null
                    // requested context matches any registration.
                    while (null != declaringContext && null != usageContext && string.Equals(declaringContext.ContextName, usageContext.ContextName))
                    {
                        declaringContext = declaringContext.ParentContext;
                        usageContext = usageContext.ParentContext;
                    }
                    if (null == declaringContext)
                    {
                        matchingTable = primaryTable;
                        matchingProperty = tableProperty;
                    }
                }
            }

            // If not, then lets iterate through all the other table (more expensive). that are mapped to our class
            if (null == matchingTable)
            {
                // Searches every table, the primary one included, and stops at the first match in
                // Hashtable order.
                foreach (DictionaryEntry entry in this.Tables)
                {
                    ECDbTableInfo secondaryTable = (ECDbTableInfo)entry.Value;
                    ECDbPrimitivePropertyWithInstructions tableProperty = (ECDbPrimitivePropertyWithInstructions)secondaryTable.Properties[propertyName];
                    if (null != tableProperty)
                    {
                        // make sure the property usage context matches
                        IECPropertyContext declaringContext = propertyContext;
                        IECPropertyContext usageContext = tableProperty.Context;
                        while (null != declaringContext && null != usageContext && string.Equals(declaringContext.ContextName, usageContext.ContextName))
                        {
                            declaringContext = declaringContext.ParentContext;
                            usageContext = usageContext.ParentContext;
                        }
                        if (null == declaringContext)
                        {
                            matchingTable = secondaryTable;
                            matchingProperty = tableProperty;
                            break;
                        }
                    }
                }
            }
            } // FindTableAndProperty

        // "DbMapping" custom attribute support
        static string DBCUSTATTRPROPNAME_TableName = "TableName";
        /// <summary>
        /// Property names of the mapping attribute class; AddDbMappingCustomAttributeClass declares
        /// them and the reader and writer look values up by them, so the text must match existing
        /// attributes exactly, including letter case.
        /// </summary>
        static string DBCUSTATTRPROPNAME_CascadeRank = "CascadeRank";
        static string DBCUSTATTRPROPNAME_ColumnName = "ColumnName";
        static string DBCUSTATTRPROPNAME_ColumnType = "ColumnType";
        static string DBCUSTATTRPROPNAME_RotationColumnName = "RotationColumnName";
        static string DBCUSTATTRPROPNAME_RotationColumnUnits = "RotationColumnUnits";
        static string DBCUSTATTRPROPNAME_XScaleColumnName = "XScaleColumnName";
        static string DBCUSTATTRPROPNAME_YScaleColumnName = "YScaleColumnName";
        static string DBCUSTATTRPROPNAME_IsSpatial = "isSpatial";
        static string DBCUSTATTRPROPNAME_IsHidden = "isHidden";
        static string DBCUSTATTRPROPNAME_SpatialReferenceId = "spatialReferenceId";
        static string DBCUSTATTRPROPNAME_AllowNonPlanar = "allowNonPlanar";
        static string DBCUSTATTRPROPNAME_IsHorizontal = "isHorizontal";
        static string DBCUSTATTRPROPNAME_IsFeature = "isFeature";
        static string DBCUSTATTRPROPNAME_IsComponent = "isComponent";
        static string DBCUSTATTRPROPNAME_UseCompositeSurface = "useCompositeSurfaces";
        static string DBCUSTATTRPROPNAME_TemporalSupport = "temporalSupport";

        /// <summary>
        /// Name of the attribute class, used for the schema lookup, for creating the class and for
        /// reading attributes.
        /// </summary>
        static string DBCUSTATTRNAME_ECDbMapping = "ECRelationalDbMapping";

        /// <summary>
        /// The IDictionary of columns that have been Db-mapped into this.  The Key in the mapping is the IECProperty that is mapped,
        /// and the value is the IECColumnDefinition meta data that describes the table and column at which the information is mapped.
        /// </summary>
        public IDictionary ColumnDefinitions { get { return this.m_columnDefinitions; } }

        /// <summary>
        /// True when any top-level mapped property is a singleton structure.
        /// </summary>
        public bool HasSingletonStructureProperties { get { return this.m_hasSingletonStructureProperties; } }

        /// <summary>
        /// Retrieves a list of joins.
        /// </summary>
        public virtual IList<ECTableJoinDefinition> Joins
            {
            get
                {
                // Filled by the constructor with one equality definition per join, in join order.
                return this.m_joins;
                }
            internal set
                {
                // Replaces the list as a whole; the constructor's list is no longer used
                // afterwards.
                this.m_joins = value;
                }
            }
        #endregion
        
        #region Member Variables
        
        /// <summary>
        /// Used during decomposition to convert geometry to the column's spatial reference; when
        /// null, geometry is written unconverted.
        /// </summary>
        IECRelationalStorageSession m_session;
        IECClass m_classDefinition;
        /// <summary>
        /// Table name to ECDbTableInfo; the same object is returned by Tables.
        /// </summary>
        IDictionary m_tables;
        /// <summary>
        /// Set by the constructor to the root class's table.
        /// </summary>
        ECDbTableInfo m_primaryTable;
        /// <summary>
        /// Key (table.column for primitives, property name for structures, names like
        /// Location&lt;XScale&gt; for point extras) to db property; this is the root collection
        /// that decomposition walks.
        /// </summary>
        IDictionary m_properties;
        bool m_hasSingletonStructureProperties;
        /// <summary>
        /// IECProperty to column definition, used to reject a second mapping of one property.
        /// </summary>
        IDictionary m_columnDefinitions;
        IList<ECTableJoinDefinition> m_joins;

        #endregion
        }
    }
