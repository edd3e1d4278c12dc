/*
 * Adds, detects and removes read-only double properties that a repository computes from geometry,
 * each marked by a RepositoryComputedPropertySpec custom attribute whose GeometricProperty string
 * is "Length" or "Area". Spatial properties are found through the ECRelationalDbMapping
 * attribute's isSpatial value and their type name: curve types get one length property, and
 * polygon types get a perimeter and an area. AddGeometricProperties first asks
 * AreGeometricPropertiesEnabled and does nothing when it answers true. RemoveGeometricProperties
 * drops the attribute class and every attributed property. The Is* and Get* queries read the same
 * attribute, so they recognise such properties wherever they came from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Bentley.Geospatial.Support;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Utility
    {
    /// <summary>
    /// Helper methods to create and manipulate Repository Computed Properties (Geometric Properties)
    /// </summary>
    public static class GeometricPropertyManager
        {
        #region Private Members
        private const string CLASS_NAME_TYPE_NAME       = "ClassName";
        private const string NAME_PROP_NAME             = "Name";
        private const string FULL_SCHEMA_NAME_PROP_NAME = "SchemaFullName";
        /// <summary>
        /// A property whose ECRelationalDbMapping custom attribute has a non-null isSpatial value
        /// is treated as the geometry of its class; the value itself is never read.
        /// </summary>
        private static String DBCUSTATTRPROPNAME_IsSpatial          = "isSpatial";
        private static String DBCUSTATTRNAME_ECDbMapping            = "ECRelationalDbMapping";
        /// <summary>
        /// Name of the custom attribute class that marks a computed property; its GeometricProperty
        /// string member carries the kind, compared against the Length and Area tags below.
        /// </summary>
        private static String DBCUSTATTRNAME_RepositoryComputedProperty    = "RepositoryComputedPropertySpec";
        private static String DBCUSTATTRNAME_GeometricProperty             = "GeometricProperty";

        /// <summary>
        /// Default names: the one-argument overload uses all three as property names, and both
        /// shorter overloads use all three as display labels.
        /// </summary>
        private static String GEOMETRIC_PROPERTY_PERIMETER_NAME    = "Database_Perimeter";
        private static String GEOMETRIC_PROPERTY_LENGTH_NAME     = "Database_Length";
        private static String GEOMETRIC_PROPERTY_AREA_NAME      = "Database_Area";

        /// <summary>
        /// Tag values stored in GeometricProperty; there is no perimeter tag, because perimeter
        /// properties are tagged Length as well.
        /// </summary>
        private static String GEOMETRIC_PROPERTY_LENGTH_CUSTOM_ATTR_VALUE     = "Length";
        private static String GEOMETRIC_PROPERTY_AREA_CUSTOM_ATTR_VALUE      = "Area";

        #region Methods
        /// <summary>
        /// For a polygon class this finds the perimeter property, since perimeters are tagged
        /// Length; it returns null when the class has no such property.
        /// </summary>
        private static IECProperty GetLengthGeometricProperty (IECClass classToCheck)
            {
            return GetGeometricProperty (classToCheck, GEOMETRIC_PROPERTY_LENGTH_CUSTOM_ATTR_VALUE);
            }
        private static IECProperty GetAreaGeometricProperty (IECClass classToCheck)
            {
            return GetGeometricProperty (classToCheck, GEOMETRIC_PROPERTY_AREA_CUSTOM_ATTR_VALUE);
            } 

        /// <summary>
        /// Scans the class's properties in enumeration order and returns the first whose
        /// GeometricProperty tag equals the requested value ordinally, so "length" would not match
        /// "Length"; returns null if none matches.
        /// </summary>
        private static IECProperty GetGeometricProperty (IECClass classToCheck, string geomPropCustAttrValue)
            {
            IEnumerator<IECProperty> enumerater = (classToCheck as IECClass).GetEnumerator();
            string  propCustomAttributeValue    = string.Empty;
            while (enumerater.MoveNext())
                {
                IECProperty property    = enumerater.Current;
                // A property that has the attribute but no GeometricProperty value reports true
                // with an empty tag, and that tag matches neither Length nor Area.
                bool isGeometricProperty    = GetGeometricPropertyValue (property, out propCustomAttributeValue);

                if (isGeometricProperty && ( string.Compare (propCustomAttributeValue, geomPropCustAttrValue, StringComparison.Ordinal) == 0))
                    {
                    return property;
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns true when the property carries a RepositoryComputedPropertySpec instance, and
        /// outputs its GeometricProperty string, or an empty string when that value is absent;
        /// false means there is no attribute, with an empty output.
        /// </summary>
        private static bool GetGeometricPropertyValue (IECProperty prop, out string geomPropCustAttVal)
            {
            ArgumentChecker.ThrowIfNull (prop, "prop");
            geomPropCustAttVal = string.Empty;
            
            IECCustomAttributeContainer ctpProperty = prop;
            // IsDefined is checked before GetCustomAttributes, so properties without the attribute
            // return at once with the empty tag already set.
            if (!ctpProperty.IsDefined (DBCUSTATTRNAME_RepositoryComputedProperty))
                {
                return false;
                }
            IECInstance customAttributeInstance = prop.GetCustomAttributes (DBCUSTATTRNAME_RepositoryComputedProperty);
            if (customAttributeInstance != null)
                {
                IECPropertyValue PropRepComputedPropGeometricProperty = customAttributeInstance.GetPropertyValue (DBCUSTATTRNAME_GeometricProperty);
                if (PropRepComputedPropGeometricProperty != null)
                    {
                    geomPropCustAttVal = PropRepComputedPropGeometricProperty.StringValue;
                    }
                return true;
                }
            return false;
            }

        /// <summary>
        /// Writes a string into a named member of a custom attribute instance: an array member is
        /// reset to a single element holding the string, and a plain member is overwritten.
        /// </summary>
        private static void SetPropertyValue (IECInstance customAttribute, string propertyName, string newValue)
            {
            IECPropertyValue PropProp = customAttribute[propertyName];
            if (PropProp.IsArray)
                {
                IECArrayValue arrayProp = PropProp as IECArrayValue;
                if (arrayProp == null)
                    {
                    // An array member whose value is not an IECArrayValue cannot be reset here, so
                    // the call throws NotSupportedException.
                    throw new NotSupportedException ("Struct Properties");
                    }
                // Clearing before adding leaves exactly one element, so a repeated call replaces
                // the value rather than appending to it.
                arrayProp.Clear();
                PropProp = arrayProp.Add();
                }
            PropProp.StringValue = newValue;
            }

        /// <summary>
        /// The length and area wrappers differ only in the tag they pass; AddGeometricProperties
        /// also uses the length wrapper for perimeters.
        /// </summary>
        private static void AddLengthGeometricProperty (IECClass classToAddLen, string lenPropName, string displayName)
            {
            AddGeometricProperty (classToAddLen, lenPropName, displayName, GEOMETRIC_PROPERTY_LENGTH_CUSTOM_ATTR_VALUE);
            }

        private static void AddAreaGeometricProperty (IECClass classToAddArea, string areaPropName, string displayName)
            {
            AddGeometricProperty (classToAddArea, areaPropName, displayName, GEOMETRIC_PROPERTY_AREA_CUSTOM_ATTR_VALUE);
            }

        /// <summary>
        /// Creates a read-only double property named propertyName, with the given label and a
        /// GeometricProperty tag of value, then adds it to the class; it does nothing when a local
        /// property of that name already exists.
        /// </summary>
        private static void AddGeometricProperty (IECClass gpClass, string propertyName, string displayName, string value)
            {
            // The existing property is kept as it is, even if it is not geometric or carries
            // another tag, so repeated calls add no duplicates.
            IECProperty ecProperty = gpClass.FindLocalProperty (propertyName);
            if (ecProperty != null)
                {
                return;
                }
            ecProperty = new ECProperty (propertyName, ECObjects.ECObjects.DoubleType);
            (ecProperty as IECNamed).DisplayLabel = displayName;
            ecProperty.IsReadOnly = true;
            IECCustomAttributeContainer customAtrrContainer = ecProperty as IECCustomAttributeContainer;
            // Each call builds its own attribute class, with the same name and GeometricProperty
            // member as the one AddGeometricProperties places in the schema.
            IECClass rpClass    = new ECClass (DBCUSTATTRNAME_RepositoryComputedProperty);
            rpClass.IsCustomAttribute = true;
            IECProperty gpProperty  = new ECProperty (DBCUSTATTRNAME_GeometricProperty, ECObjects.ECObjects.StringType);
            rpClass.Add (gpProperty);
            IECInstance rcpCustAttField = rpClass.CreateInstance();
            // The instance's GeometricProperty member is a plain string, so SetPropertyValue
            // simply overwrites it with the tag.
            SetPropertyValue (rcpCustAttField, DBCUSTATTRNAME_GeometricProperty, value);
            customAtrrContainer.SetCustomAttribute (rcpCustAttField);
            // The property goes into the class only after its attribute is attached, so it is
            // never in the class untagged.
            gpClass.Add (customAtrrContainer as IECProperty);
            }
        #endregion
        #endregion

        #region Public API
        /// <summary>
        /// Adds Geometric Properties to all the Domain featureClass in a given EC Schema
        /// </summary>
        /// <param name="schema">Target ECSchema</param>
        /// <param name="lengthGeometricPropertyName">Name of the Property to add to featureClasses whose Geometry Property is a Polyline.</param>
        /// <param name="areaGeometricPropertyName">
        /// Name of the Property to add to featureClasses whose Geometry Property is a Polygon.</param>
        /// <param name="perimeterGeometricPropertyName">
        /// Name of the Property to add to featureClasses whose Geometry Property is a Polygon.
        /// </param>
        /// <param name="lengthDisplayName">
        /// DisplayName of the Property to add to featureClasses whose Geometry Property is a Polyline.
        ///</param>
        /// <param name="areaDisplayName">
        /// DisplayName of the Property to add to featureClasses whose Geometry Property is a Polygon.</param>
        /// <param name="perimeterDisplayName">
        /// DisplayName of the Property to add to featureClasses whose Geometry Property is a Polygon.
        /// </param>
        public static void AddGeometricProperties (IECSchema schema, string lengthGeometricPropertyName, string areaGeometricPropertyName, string perimeterGeometricPropertyName, string lengthDisplayName, string areaDisplayName, string perimeterDisplayName)
            {
            ArgumentChecker.ThrowIfNull (schema, "schema");
            // Returns without change when every class with a curve or polygon spatial property
            // already has its tagged properties. A schema with no such properties counts as not
            // enabled, so the method goes on and may still register the attribute class.
            if (AreGeometricPropertiesEnabled (schema))
                {
                // this ECSchema already has Geometric Properties present.
                return;
                }

            // Only classes returned by GetDomainClasses are decorated.
            IECClass[] classes  = schema.GetDomainClasses ();            
            IECClass rpClass    = new ECClass (DBCUSTATTRNAME_RepositoryComputedProperty);
            rpClass.IsDomainClass   = false;
            rpClass.IsCustomAttribute   = true;

            IECProperty gpProperty  = new ECProperty (DBCUSTATTRNAME_GeometricProperty, ECObjects.ECObjects.StringType);
            rpClass.Add (gpProperty);
            // The attribute class is built every time but is added only if the schema lacks a
            // class of that name, so an existing class is left untouched.
            if (schema[DBCUSTATTRNAME_RepositoryComputedProperty] == null)
                schema.AddClass (rpClass);
            // Each domain class gets at most one round of additions: the inner loop stops at the
            // first property carrying a non-null isSpatial value, whatever its type.
            foreach (IECClass spaObj in classes)
                {
                IEnumerator<IECProperty> Props = spaObj.GetEnumerator();
                while (Props.MoveNext())
                    {
                    IECProperty spaProp = Props.Current;
                    IECCustomAttributeContainer spaPropAttrContainer = spaProp as IECCustomAttributeContainer;
                    // A null attribute instance means the property has no database mapping, and it
                    // is skipped.
                    IECInstance customAttributeInstance = spaPropAttrContainer.GetCustomAttributes (DBCUSTATTRNAME_ECDbMapping);                
                    if (customAttributeInstance != null)
                        {
                        IECPropertyValue Prop = customAttributeInstance[DBCUSTATTRPROPNAME_IsSpatial];
                        if (!Prop.IsNull)
                            {                           
                            String spaPropValue = string.Empty;
                            // For array properties the element type's name is tested, so an array
                            // of ECPolygon is handled like a single ECPolygon.
                            IECArrayType arrayType = spaProp.Type as IECArrayType;
                            if (arrayType != null)
                                {
                                spaPropValue    = (arrayType.ElementType as IECNamed).Name;
                                }
                            else
                                {
                                spaPropValue    = (spaProp.Type as IECNamed).Name;
                                }                           
                            // Type names are compared ordinally and case-sensitively; ECCurve and
                            // ECMultiCurve get one length property.
                            if ((string.Compare (spaPropValue, "ECCurve", StringComparison.Ordinal) == 0)
                                    || (string.Compare (spaPropValue, "ECMultiCurve", StringComparison.Ordinal) == 0))
                                {
                                AddLengthGeometricProperty (spaObj, lengthGeometricPropertyName, lengthDisplayName);
                                break;
                                }
                            else if ((string.Compare (spaPropValue, "ECPolygon", StringComparison.Ordinal) == 0)
                                    || (string.Compare (spaPropValue, "ECMultiPolygon", StringComparison.Ordinal) == 0))
                                {
                                // Polygons get two properties: the perimeter, which is created
                                // through the length helper and so tagged Length, and the area,
                                // which is tagged Area.
                                AddLengthGeometricProperty (spaObj, perimeterGeometricPropertyName, perimeterDisplayName);
                                AddAreaGeometricProperty (spaObj, areaGeometricPropertyName, areaDisplayName);
                                break;
                                }
                            else
                                {
                                // Any other spatial type also ends the scan of this class, so a
                                // later curve or polygon property in the same class is never
                                // reached.
                                break;
                                }
                            }
                        }
                    }
                }
            }
        
        /// <summary>
        /// Adds Geometric Property to all the Domain featureClass in given EC Schema with Default Property Names.
        /// </summary>
        /// <param name="schema">Target ECSchema</param>
        public static void AddGeometricProperties (IECSchema schema)
            {            
            // Uses the default names for both property names and display labels; for example, a
            // curve class gains Database_Length labelled Database_Length.
            AddGeometricProperties (schema, GEOMETRIC_PROPERTY_LENGTH_NAME, GEOMETRIC_PROPERTY_AREA_NAME, GEOMETRIC_PROPERTY_PERIMETER_NAME,
                                    GEOMETRIC_PROPERTY_LENGTH_NAME, GEOMETRIC_PROPERTY_AREA_NAME, GEOMETRIC_PROPERTY_PERIMETER_NAME);
            }

        /// <summary>
        /// Adds Geometric Property to all the Solid Line and Polygon featureClass in given EC Schema with given names.
        /// </summary>
        /// <param name="schema">Target ECSchema</param>
        /// <param name="lengthPropName">Length PropertyName</param>
        /// <param name="areaPropName">Area PropertyName</param>
        public static void AddGeometricProperties (IECSchema schema, string lengthPropName, string areaPropName)
            {
            // Only the length and area names come from the caller; the perimeter name and all
            // three display labels are defaults, so a length property named Len is still labelled
            // Database_Length.
            AddGeometricProperties (schema, lengthPropName, areaPropName, GEOMETRIC_PROPERTY_PERIMETER_NAME,
                                    GEOMETRIC_PROPERTY_LENGTH_NAME, GEOMETRIC_PROPERTY_AREA_NAME, GEOMETRIC_PROPERTY_PERIMETER_NAME);
            }

        /// <summary>
        /// Removes all Geometric Properties from the EC Schema.
        /// </summary>
        /// <param name="schema">Target Schema</param>
        public static void RemoveGeometricProperties (IECSchema schema)
            {
            ArgumentChecker.ThrowIfNull (schema, "schema");
            StringCollection classNames = new StringCollection();
            // The shared attribute class is dropped from the schema first, before the classes that
            // use it are edited.
            IECClass rpClass    = schema[DBCUSTATTRNAME_RepositoryComputedProperty];
            if (rpClass != null)
                {
                schema.RemoveClass (rpClass);
                }
            IECClass[] classes  = schema.GetDomainClasses();
            foreach (IECClass ecClass in classes)
                {
                // The first pass only records the names of domain classes holding at least one
                // attributed property; the schema is changed afterwards, in a second pass.
                IEnumerable<IECProperty> geomProps    = GetGeometricProperties (ecClass);
                if (geomProps != null)
                    {
                    bool hasGeometricProps  = false;
                    // The loop only tests whether the enumeration yields anything; the properties
                    // themselves are not used here.
                    foreach (IECProperty propr in geomProps)
                        {
                        hasGeometricProps   = true;
                        }
                    if (hasGeometricProps)
                        {
                        classNames.Add (ecClass.Name);
                        }
                    }
                }
            // For each recorded class, the class is fetched again by name and taken out of the
            // schema. Every property carrying RepositoryComputedPropertySpec is then stripped,
            // whatever its tag, and the class is added back.
            foreach (string className in classNames)
                {
                IECClass targetClass = schema.GetClass (className);
                schema.RemoveClass (targetClass);
                // GetGeometricProperties returns a separate list, so removing properties from
                // targetClass during this loop does not disturb the enumeration.
                IEnumerable<IECProperty> geomProps  = GetGeometricProperties (targetClass);
                foreach (IECProperty prop in geomProps)
                    {
                    targetClass.Remove (prop.Name);
                    }
                schema.AddClass (targetClass);
                }
            }
        
        /// <summary>
        /// Gets a value indicating if this schema has geometric properties.
        /// </summary>
        /// <param name="schema">Target Schema</param>
        /// <returns>true if schema has geometric properties; false otherwise.</returns>
        public static bool AreGeometricPropertiesEnabled (IECSchema schema)
            {
            // Returns true only if at least one domain class has a curve or polygon spatial
            // property and each such property's class holds the tagged properties it needs; the
            // first class found lacking one ends the search with false.
            ArgumentChecker.ThrowIfNull (schema, "schema");
            bool retVal             = false;
            IECClass[] classes      = schema.GetDomainClasses ();
            foreach (IECClass spaObj in classes)
                {
                IEnumerator<IECProperty> Props = spaObj.GetEnumerator ();
                // Unlike AddGeometricProperties, this checks every spatial property of every
                // class, with no early break.
                while (Props.MoveNext ())
                    {
                    IECProperty spaProp = Props.Current;
                    IECCustomAttributeContainer spaPropAttrContainer = spaProp as IECCustomAttributeContainer;
                    IECInstance customAttributeInstance = spaPropAttrContainer.GetCustomAttributes (DBCUSTATTRNAME_ECDbMapping);                
                    if (customAttributeInstance != null)
                        {
                        IECPropertyValue Prop = customAttributeInstance[DBCUSTATTRPROPNAME_IsSpatial];
                        if (!Prop.IsNull)
                            {                           
                            String spaPropValue = string.Empty;
                            IECArrayType arrayType = spaProp.Type as IECArrayType;
                            if (arrayType != null)
                                {
                                spaPropValue    = (arrayType.ElementType as IECNamed).Name;
                                }
                            else
                                {
                                spaPropValue    = (spaProp.Type as IECNamed).Name;
                                }
                            IECProperty geoProp = null;
                            if ((string.Compare (spaPropValue, "ECCurve", StringComparison.Ordinal) == 0)
                                    || (string.Compare (spaPropValue, "ECMultiCurve", StringComparison.Ordinal) == 0)
                                    || ( string.Compare (spaPropValue, "ECPolygon", StringComparison.Ordinal) == 0)
                                    || (string.Compare (spaPropValue, "ECMultiPolygon", StringComparison.Ordinal) == 0))
                                {
                                // Finding any curve or polygon spatial property is what makes the
                                // result true; a schema with only other spatial types, or with
                                // none, gives false.
                                retVal  = true;
                                // Curves and polygons both need a Length-tagged property; for a
                                // polygon the perimeter satisfies this, because it is tagged
                                // Length.
                                geoProp = GetLengthGeometricProperty (spaObj);
                                if (geoProp == null)
                                    {
                                    return false;
                                    }
                                }
                            // Polygons also need an Area tag. For example, a class with an
                            // ECMultiPolygon spatial property and a perimeter but no area property
                            // makes the whole method return false.
                            if (( string.Compare (spaPropValue, "ECPolygon", StringComparison.Ordinal) == 0)
                                     || (string.Compare (spaPropValue, "ECMultiPolygon", StringComparison.Ordinal) == 0))
                                {
                                geoProp = GetAreaGeometricProperty (spaObj);
                                if (geoProp == null)
                                    {
                                    return false;
                                    }
                                }
                            }
                        }
                    }
                }
            return retVal;
            }
        /// <summary>
        /// Gets a value indicating if a Property is geometric property.
        /// </summary>
        /// <param name="prop">Target Property</param>
        /// <returns>true if Property is geometric property; false otherwise.</returns>
        public static bool IsGeometricProperty (IECProperty prop)
            {
            // Checks only that the attribute is present and does not read the GeometricProperty
            // tag, so a property tagged with neither Length nor Area still counts.
            ArgumentChecker.ThrowIfNull (prop, "prop");
            IECCustomAttributeContainer customAttributeContainer   = prop as IECCustomAttributeContainer;
            if (customAttributeContainer.IsDefined (DBCUSTATTRNAME_RepositoryComputedProperty) == true)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Gets a value indicating if a Property is Length geometric property.
        /// </summary>
        /// <param name="prop">Target Property</param>
        /// <returns>true if Property is Length geometric property; false otherwise.</returns>
        public static bool IsLengthGeometricProperty (IECProperty prop)
            {
            ArgumentChecker.ThrowIfNull (prop, "prop");
            string geoPropCstAttributeVal   = string.Empty;
            // GetGeometricPropertyValue gives false for a property without the attribute, and an
            // empty tag when the attribute lacks GeometricProperty; both cases end as false here.
            bool retVal     = GetGeometricPropertyValue (prop, out geoPropCstAttributeVal);
            if (!retVal)
                {
                return false;
                }
            // Perimeter properties made by AddGeometricProperties are tagged Length, so they also
            // pass this test.
            if (string.Compare (geoPropCstAttributeVal, GEOMETRIC_PROPERTY_LENGTH_CUSTOM_ATTR_VALUE, StringComparison.Ordinal) == 0)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Gets a value indicating if a Property is Area geometric property.
        /// </summary>
        /// <param name="prop">Target Property</param>
        /// <returns>true if Property is Area geometric property; false otherwise.</returns>
        public static bool IsAreaGeometricProperty (IECProperty prop)
            {
            ArgumentChecker.ThrowIfNull (prop, "prop");
            string geoPropCstAttributeVal = string.Empty;
            bool retVal = GetGeometricPropertyValue (prop, out geoPropCstAttributeVal);
            if (!retVal)
                {
                return false;
                }
            // The comparison is ordinal, so only the exact tag Area matches, and "area" or "AREA"
            // does not.
            if (string.Compare (geoPropCstAttributeVal, GEOMETRIC_PROPERTY_AREA_CUSTOM_ATTR_VALUE, StringComparison.Ordinal) == 0)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Gets the Geometric Properties present in a feature class.
        /// </summary>
        /// <param name="featClass">Target featureClass</param>
        /// <returns>IEnumerable of Geometric Properties</returns>
        public static IEnumerable<IECProperty> GetGeometricProperties (IECClass featClass)
            {
            // Collects, in the class's enumeration order, every property with the
            // RepositoryComputedPropertySpec attribute, whatever its tag; the result is a new
            // list, empty rather than null when there are none.
            ArgumentChecker.ThrowIfNull (featClass, "featClass");           
            IEnumerator<IECProperty> enumerater = (featClass as IECClass).GetEnumerator();            
            IList<IECProperty> geoProperties    = new List<IECProperty>();
            while (enumerater.MoveNext())
                {
                IECProperty property    = enumerater.Current;
                IECCustomAttributeContainer customAttributeContainer = property as IECCustomAttributeContainer;                
                if (customAttributeContainer.IsDefined (DBCUSTATTRNAME_RepositoryComputedProperty) == true)
                    {
                    geoProperties.Add (property);
                    }
                }
            return geoProperties;
            }
        #endregion
    
    // End of GeometricPropertyManager class
    }
// End of Bentley.EngineeringContent.Utility namespace
    }
