using System;
using System.Collections.Generic;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
    {
    //------------------------------------------------------------------------
    //  Public API
    //------------------------------------------------------------------------

    /// <summary>
    /// Helper methods to attach a feature that allows to restrict on which geometric element types a
    /// GeometryProperty may be designed to take geometry representation data.
    /// </summary>
    /// <remarks>
    /// The class is public for extensibility. Other EC clients can retrieve and set the geometry type
    /// filter independently.
    /// </remarks>
    public static class GeometryTypeFilterHelper
        {
        /// <summary>
        /// Adds a geometry type filter to a <see cref="IECProperty"/>.
        /// </summary>
        /// <param name="geometryProperty">The EC property for which instances only certain geometry types are valid.</param>
        /// <param name="filterGeometryTypes">List of geometry types the property is restricted to.</param>
        public static void AssignFilter (IECProperty geometryProperty, params IECType[] filterGeometryTypes)
            {
            if (null == geometryProperty)
                throw new ArgumentNullException ("geometryProperty");

            // An empty array is rejected like null, because an attached filter must always name at
            // least one type. TryGetFilter treats an empty names array as an invalid attribute.
            if ((null == filterGeometryTypes) || (filterGeometryTypes.Length == 0))
              {
              throw new ArgumentNullException ("filterGeometryTypes", "filterGeometryTypes is null or an empty array.");
              }

            // Only one filter can be attached to a property. To change it, call RemoveFilter first
            // and then assign the new filter.
            if (GeometryTypeFilterCustomAttributeHelper.ContainsCAInstance (geometryProperty))
              {
              throw new ArgumentException ("Property already has a geometry type filter custom attribute.", "geometryProperty");
              }

            // validate all filter geometry types defined in the array
            foreach (var geometryType in filterGeometryTypes)
              {
              if (null == geometryType)
                throw new ArgumentNullException ("filterGeometryTypes", "A member of the filterGeometryTypes array is null.");

              // Only the type's name is checked against the built-in schema. A type from another
              // schema that shares a name with a built-in class is accepted and stored under that
              // name.
              if (null == GeometrySchema.GetClass (geometryType.Name))
                throw new ArgumentException ("The specified filter geometry types contain at least one unsupported filter geometry type. The filter geometry types must be one of the geometry types supported by ECStorages", "filterGeometryTypes");
              }

            // all valid filtered geometry types are provided, create the custom attribute instance using the builtin class definition
            IECInstance       geometryTypeFilterCAInstance = GeometryTypeFilterCustomAttributeHelper.CreateInstance (GeometryTypeFilterCA, filterGeometryTypes);

            // attach the custom attribute instance to the property
            geometryProperty.SetCustomAttribute (geometryTypeFilterCAInstance);
            }

        /// <summary>
        /// Removes the geometry type filter from the <see cref="IECProperty"/>.
        /// </summary>
        /// <param name="geometryProperty">The EC property on which to remove the geometry type filter custom attribute.</param>
        /// <returns>True, if the filter was just removed. False, if it didn't exist on the property prior to calling this method.</returns>
        public static bool RemoveFilter (IECProperty geometryProperty)
          {
          return GeometryTypeFilterCustomAttributeHelper.RemoveCAInstance (geometryProperty);
          }

        /// <summary>
        /// Gets the attached geometry type filter for a <see cref="IECProperty"/>. Prefer this method only if
        /// the geometry type filter contains only one filter geometry type. If it contains more than one filter
        /// type use the <see cref="TryGetFilter(IECProperty,out IList{IECType})"/> method instead.
        /// </summary>
        /// <param name="geometryProperty"></param>
        /// <param name="filterGeometryType"></param>
        /// <returns></returns>
        public static bool TryGetFilter (IECProperty geometryProperty, out IECType filterGeometryType)
          {
          // The out value stays null whenever the method returns false.
          filterGeometryType = null;
          IList<IECType> allFilterTypes = null;
          bool hasFilter = TryGetFilter (geometryProperty, out allFilterTypes);
          if (!hasFilter)
            return false;

          // A filter with two or more types throws instead of returning the first one, so callers
          // that may see several types must use the list overload. A count of zero cannot reach
          // this check, because the list overload throws first.
          if (allFilterTypes.Count != 1)
            throw new NotSupportedException ("The geometry type filter contains more than one filter types. Use TryGetFilterTypes instead.");

          filterGeometryType = allFilterTypes[0];
          return true;
          }

        /// <summary>
        /// Gets the attached geometry type filter for a <see cref="IECProperty"/>.
        /// </summary>
        /// <param name="geometryProperty"></param>
        /// <param name="filterGeometryTypes"></param>
        /// <returns></returns>
        public static bool TryGetFilter (IECProperty geometryProperty, out IList<IECType> filterGeometryTypes)
          {
          // try to get the attached custom attribute
          IECInstance  geometryTypeFilterCAInstance = null;
          // This throws ArgumentNullException when geometryProperty is null.
          bool         containsGeometryFilter       = GeometryTypeFilterCustomAttributeHelper.TryGetCAInstance (geometryProperty, out geometryTypeFilterCAInstance);
          if (!containsGeometryFilter)
            {
            filterGeometryTypes = null;
            return false;
            }

          // get the array holding the geometry type names
          IECArrayValue     arrPropVal = GeometryTypeFilterCustomAttributeHelper.GetCAGeometryTypeNamesPropValue (geometryTypeFilterCAInstance);

          // if the custom attribute instance exists, then the geometry type names array must contain one or more entries
          int               numFilterTypes;
          // The assignment to numFilterTypes happens only when the two earlier checks pass. A
          // filter attribute that exists but holds no entries is treated as corrupt and throws; it
          // is not read as "no filter".
          if (null == arrPropVal || arrPropVal.IsNull || (numFilterTypes = arrPropVal.Count) == 0)
            throw new ArgumentException("GeometryTypeFilter custom attribute attached to geometry property is not valid: No filter type set in the custom attribute.");

          // create list of filter IECTypes from all string values
          filterGeometryTypes        = new List<IECType> (numFilterTypes);
          // The entries are kept in stored order, so the single-type overload returns the entry
          // stored first.
          foreach (IECPropertyValue value in arrPropVal)
            {
            string typeName=null;
            // A null, unset or empty entry makes the whole filter invalid; such entries are not
            // skipped.
            if (null == value || value.IsNull || string.IsNullOrEmpty(typeName = value.StringValue))
              throw new ArgumentException("GeometryTypeFilter custom attribute attached to geometry property is not valid: At least one of the filter type property values is null or unset.");

            // Stored names are resolved against the built-in schema at read time, so a name that
            // is later removed from that schema makes every attribute that stores it throw here.
            IECType   type = GeometrySchema.GetClass (typeName);
            if (null == type)
              throw new ArgumentException("GeometryTypeFilter custom attribute attached to geometry property is not valid: Unknown filter type set in the custom attribute.");

            filterGeometryTypes.Add (type);
            }

          return true;
          }


        //------------------------------------------------------------------------
        //  Internal helpers
        //------------------------------------------------------------------------

        /// <summary>
        /// Provides access to the geometry type filter custom attribute class defined in the builtin schema.
        /// </summary>
        private static IECClass GeometryTypeFilterCA
          {
          get
            {
            // The class is looked up on each access. This throws if the schema has no
            // GeometryTypeFilter class.
            return GeometryTypeFilterCustomAttributeHelper.GetClass (GeometrySchema);
            }
          }

        /// <summary>
        /// Provides access to the builtin schema.
        /// </summary>
        private static IECSchema GeometrySchema
          {
          get
            {
            return GeometrySchemaLocater.GeometrySchema;
            }
          }
     }



    //------------------------------------------------------------------------
    //  Internal helpers
    //------------------------------------------------------------------------

    /// <summary>
    /// Helper methods for the custom attribute instance holding the geometry filter data. The feature
    /// is not meant to be used by the BCGE or non-BEC clients.
    /// </summary>
    /// <remarks>
    /// The methods access the GeometryTypeNames array of the GeometryTypeFilter custom attribute in the builtin
    /// schema "Bentley_Geospatial_Geometry". If changes are made to the geometry type filter custom attribute,
    /// be aware that these methods expect at least the 'GeometryTypeNames' array property and a property for
    /// the attached geometry property, that if null or unset indicates that the no filter is applied.
    /// </remarks>
    internal static class GeometryTypeFilterCustomAttributeHelper
      {
      private const string NAME                      = "GeometryTypeFilter";
      private const string GEOMTYPENAMES_PROPERTY_NAME = "GeometryTypeNames";

      /// <summary>
      /// Checks if a geometry type filter custom attribute instance is attached to the <see cref="IECProperty"/>.
      /// </summary>
      /// <param name="property"></param>
      /// <returns></returns>
      internal static bool ContainsCAInstance (IECProperty property)
        {
        IECInstance geometryTypeFilterCAInstance = null;
        return TryGetCAInstance (property, out geometryTypeFilterCAInstance);
        }

      /// <summary>
      /// Retrieves the geometry type filter custom attribute instance from the <see cref="IECProperty"/> if
      /// it has been attached before.
      /// </summary>
      /// <param name="property"></param>
      /// <param name="geometryTypeFilterCAInstance"></param>
      /// <returns></returns>
      internal static bool TryGetCAInstance (IECProperty property, out IECInstance geometryTypeFilterCAInstance)
        {

        if (null == property)
          throw new ArgumentNullException ("property");
          
        // The lookup is by class name only, so any custom attribute named GeometryTypeFilter
        // counts, whichever schema it comes from.
        geometryTypeFilterCAInstance = property.GetCustomAttributes (NAME);

        return (null != geometryTypeFilterCAInstance);
        }

      /// <summary>
      /// Retrieves the GeometryType array property value from the a geometry type filter custom attribute instance.
      /// </summary>
      /// <param name="geometryTypeFilterCAInstance"></param>
      /// <returns></returns>
      internal static IECArrayValue GetCAGeometryTypeNamesPropValue (IECInstance geometryTypeFilterCAInstance)
        {
        if (null == geometryTypeFilterCAInstance)
          throw new ArgumentNullException("geometryTypeFilterCAInstance");

        // The class name is compared ordinally, so the match is exact and case-sensitive.
        if (string.CompareOrdinal (geometryTypeFilterCAInstance.ClassDefinition.Name, NAME) != 0)
          throw new ArgumentException("Invalid custom attribute instance. Must be an instance of the GeometryTypeFilter custom attribute.");

        // The `as` cast turns both a missing property and a non-array property into null, and both
        // cases are reported with the same exception.
        var value = geometryTypeFilterCAInstance.GetPropertyValue (GEOMTYPENAMES_PROPERTY_NAME) as IECArrayValue;
        if (null == value)
          throw new ArgumentException("Invalid custom attribute instance. The geometry type names property must be an array property.");

        return value;
        }

      /// <summary>
      /// Removes a geometry type filer custom attribute instance from the <see cref="IECProperty"/>.
      /// </summary>
      /// <param name="geometryProperty"></param>
      internal static bool RemoveCAInstance (IECProperty geometryProperty)
        {
        if (null == geometryProperty)
          throw new ArgumentNullException ("geometryProperty");

        return geometryProperty.RemoveCustomAttribute (NAME);
        }

      /// <summary>
      /// Gets the builtin class definition for a geometry type filter custom attribute from the builtin schema.
      /// </summary>
      /// <returns></returns>
      internal static IECClass GetClass (IECSchema schema)
        {
        if (null == schema)
          throw new ArgumentNullException("schema");

        IECClass geometryTypeFilterCAClass = schema.GetClass (NAME, SchemaReferenceSearchType.CustomAttribute);
        if (null == geometryTypeFilterCAClass)
          throw new ArgumentException ("The schema does not contain the geometry type filter custom attribute.", "schema");

        return geometryTypeFilterCAClass;
        }

      /// <summary>
      /// Ceates instance of the geometry type filter custom attribute from a custom attribute class.
      /// </summary>
      /// <param name="geometryTypeFilterCAClass"></param>
      /// <returns></returns>
      internal static IECInstance CreateInstance (IECClass geometryTypeFilterCAClass, params IECType[] filterGeometryTypes)
        {
        if (null == geometryTypeFilterCAClass)
          throw new ArgumentNullException ("geometryTypeFilterCAClass");

        int numFilterTypes;
        // Null and empty arrays both throw ArgumentNullException, which matches the checks in
        // AssignFilter.
        if (null == filterGeometryTypes || (numFilterTypes = filterGeometryTypes.Length) == 0)
          throw new ArgumentNullException ("filterGeometryTypes");

        if (string.CompareOrdinal (geometryTypeFilterCAClass.Name, NAME) != 0)
          throw new ArgumentException ("Invalid custom attribute type. Expects GeometryTypeFilter custom attribute.");

        IECInstance       geometryTypeFilterCAInstance = geometryTypeFilterCAClass.CreateInstance();

        // The cast result is used without a null check, so a class that lacks the array property
        // fails at the index below with NullReferenceException.
        IECArrayValue     arrPropVal = geometryTypeFilterCAInstance[GEOMTYPENAMES_PROPERTY_NAME] as IECArrayValue;
        for (int i=0; i<numFilterTypes; i++)
          {
          // Writing to index i relies on the array value to provide element i. Names are stored in
          // the order the caller passed them, for example {Point, Polygon} becomes
          // [0]="ECPoint"-style names in that order.
          arrPropVal[i].StringValue = filterGeometryTypes[i].Name;
          }

        return geometryTypeFilterCAInstance;
        }


      //------------------------------------------------------------------------
      //  Internal helpers
      //------------------------------------------------------------------------

      /// <summary>
      /// Creates the geometry type filter custom attribute class definition.
      /// </summary>
      /// <returns></returns>
      internal static IECClass CreateClass()
        {
        IECClass           geometryTypeFilterCAClass = new ECClass (NAME);
        geometryTypeFilterCAClass.IsCustomAttribute = true;
        geometryTypeFilterCAClass.IsDomainClass     = false;
        geometryTypeFilterCAClass.IsStruct          = false;

        // The array is declared with a minimum of one entry and no practical maximum, which
        // matches the at-least-one rule that AssignFilter enforces.
        IECArrayType       arrType                  = new ECArrayType (ECObjects.ECObjects.StringType, 1, uint.MaxValue);
        IECProperty        geomTypeProperty         = new ECProperty (GEOMTYPENAMES_PROPERTY_NAME, arrType);

        geometryTypeFilterCAClass.Add (geomTypeProperty);
        return geometryTypeFilterCAClass;
        }
      }
  }
