using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;

using Bentley.Exceptions;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Encapsulates information about a foreign key.
    /// </summary>
    /// <remarks>
    /// Instances of this class hold the information about a foreign key in an ECSchema:
    /// <list type="bullet">
    /// <item><description>The optional name and version of the schema holding the parent class.</description></item>
    /// <item><description>The name of the parent class.</description></item>
    /// <item><description>One or more foreign key property names of the class holding the foreign key.</description></item>
    /// </list>
    /// <para/>
    /// This class is used by the <see cref="ForeignKeySpecification"/>.
    /// </remarks>
    public sealed class ForeignKey
    {
        /// <summary>
        /// Name of ECClass to hold foreign key values in an ECSchema.
        /// </summary>
        private const string ECCLASSNAME = "ForeignKey";

        /// <summary>
        /// Name of parent schema property in the parent class struct
        /// </summary>
        private const string PARENTSCHEMANAME_ECPROPERTYNAME            = "ParentSchemaName";
       
        /// <summary>
        /// Name of major version property in the parent class struct
        /// </summary>
        private const string PARENTSCHEMAVERSIONMAJOR_ECPROPERTYNAME    = "ParentSchemaVersionMajor";
       
        /// <summary>
        /// Name of minor version property in the parent class struct
        /// </summary>
        private const string PARENTSCHEMAVERSIONMINOR_ECPROPERTYNAME    = "ParentSchemaVersionMinor";
       
        /// <summary>
        /// Name of parent class name property in the parent class struct
        /// </summary>
        private const string PARENTCLASSNAME_ECPROPERTYNAME             = "ParentClassName";
       
        /// <summary>
        /// Name of foreign key property names array property in the parent class struct
        /// </summary>
        private const string FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME     = "ForeignKeyPropertyNames";

        #region Private data members

        /// <summary>
        /// Name of parent schema. With pre EECS25 schemas, this value may be left unset
        /// </summary>
        private readonly string m_parentSchemaName;

        /// <summary>
        /// Version of schema holding parent class. With pre EECS25 schemas, this value may be left unset
        /// </summary>
        private readonly Version m_parentSchemaVersion;

        /// <summary>
        /// Name of parent class
        /// </summary>
        private readonly string m_parentClassName;

        /// <summary>
        /// List of foreign key property names
        /// </summary>
        private readonly ForeignKeyPropertyNameList m_foreignKeyPropertyNames;

        #endregion

        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        /// <param name="parentSchemaName"><see cref="ParentSchemaName"/></param>
        /// <param name="parentSchemaVersion"><see cref="ParentSchemaVersion"/></param>
        /// <param name="parentClassName"><see cref="ParentClassName"/></param>
        /// <param name="foreignKeyPropertyNames">A list consisting of <see cref="ForeignKeyPropertyNames"/></param>
        private ForeignKey(string parentSchemaName, Version parentSchemaVersion, string parentClassName, IList<string> foreignKeyPropertyNames)
        {
            // The class name and a non-empty property list are mandatory in every form of foreign
            // key; only the schema name and version are optional.
            ArgumentChecker.ThrowIfNullOrEmpty(parentClassName, "parentClassName");
            ArgumentChecker.ThrowIfNullOrEmpty(foreignKeyPropertyNames, "foreignKeyPropertyNames");

            // Each name is checked individually, so a list such as { "A", "" } is rejected even
            // though the list itself is not empty.
            foreach (string foreignKeyPropertyName in foreignKeyPropertyNames)
            {
                ArgumentChecker.ThrowIfNullOrEmpty(foreignKeyPropertyName, "Element in foreignKeyPropertyNames is null or empty");
            }

            // parentSchemaName may not be specified in pre EECS25 schemas
            if (!string.IsNullOrEmpty(parentSchemaName))
            {
                // A schema name always comes with a version. Both are set together, or both are
                // left null.
                m_parentSchemaName = parentSchemaName;
                // however, the version must be specified regardless
                ArgumentChecker.ThrowIfNull(parentSchemaVersion, "parentSchemaVersion");

                m_parentSchemaVersion = parentSchemaVersion;
            }
            else
            {
                // Leave parent schema name and version unset in pre EECS25 schemas or when the parent schema is the same as the one that has the foreign key
                m_parentSchemaName      = null;
                // A null schema name means the parent class is looked up in the schema of the
                // class holding the key; see LocateParentSchema.
                m_parentSchemaVersion   = null;
            }
            
            m_parentClassName = parentClassName;
            // The list is wrapped read-only, so ForeignKeyPropertyNames cannot be changed through
            // this instance.
            m_foreignKeyPropertyNames = new ForeignKeyPropertyNameList(foreignKeyPropertyNames);
        } // ForeignKey(2010/02/11)


        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="parentClassName">The name of the parent class</param>
        /// <param name="foreignKeyPropertyNames">The names of the foreign key properties. This parameter must not be empty.</param>
        /// <returns>The instance</returns>
        public static ForeignKey CreateInstance(string parentClassName, params string[] foreignKeyPropertyNames)
        {
            // The two-null overload places the parent class in the same schema as the holding
            // class.
            return CreateInstance(null, null, parentClassName, foreignKeyPropertyNames);
        }


        /// <summary>
        /// Creates an instance of this class
        /// </summary>
        /// <param name="parentSchemaName">The name of the parent schema or null if parent schema is the same as the one holding the class to which this custom attribute is applied</param>
        /// <param name="parentClassName">The name of the parent class</param>
        /// <param name="foreignKeyPropertyNames">The names of the foreign key properties. This parameter must not be empty.</param>
        /// <returns>The instance</returns>
        public static ForeignKey CreateInstance(string parentSchemaName, Version parentSchemaVersion, string parentClassName, params string[] foreignKeyPropertyNames)
        {
            // Checked here as well as in the constructor because the List copy below would throw a
            // less specific error on a null array.
            ArgumentChecker.ThrowIfNullOrEmpty(foreignKeyPropertyNames, "foreignKeyPropertyNames");

            // Copies the params array, so later changes to the caller's array do not reach this
            // instance.
            return new ForeignKey(parentSchemaName, parentSchemaVersion, parentClassName, new List<string>(foreignKeyPropertyNames));
        } // CreateInstance(2010/02/12)


        /// <summary>
        /// Instantiates a ForeignKey from the matching EC structure in the EC schema.
        /// </summary>
        /// <returns>
        /// An instance of ForeignKey with the information of the matching struct value from the EC schema.
        /// </returns>
        internal static ForeignKey CreateFromEC(IECClass customAttributeHolder, IECStructValue foreignKeyStructValue)
        {
            ArgumentChecker.ThrowIfNull(customAttributeHolder, "customAttributeHolder");
            // An unset struct value counts as missing, the same as a null reference.
            ArgumentChecker.ThrowIfTrue((foreignKeyStructValue == null) || foreignKeyStructValue.IsNull, "foreignKeyStructValue is null or empty");

            // parentSchemaName may not be specified in pre EECS25 schemas
            string parentSchemaName = null;
            Version parentSchemaVersion = null;
            // Name and version come out either both set or both null; the constructor relies on
            // this pairing.
            RetrieveParentSchemaNameAndVersionFromEC(foreignKeyStructValue, out parentSchemaName, out parentSchemaVersion);

            string parentClassName = RetrieveStringPropertyValue(foreignKeyStructValue, PARENTCLASSNAME_ECPROPERTYNAME);
            // An unset value and an empty string are both rejected here, because
            // RetrieveStringPropertyValue returns null for either.
            ArgumentChecker.ThrowIfTrue(string.IsNullOrEmpty(parentClassName), "Name of parent class must not be null in foreign key custom attribute.");

            // Throws if any named property is missing from the holding class, so a key read from a
            // schema always resolves to existing properties.
            IList<string> foreignKeyPropertyNames = RetrieveForeignKeyPropertyNamesFromEC(customAttributeHolder, foreignKeyStructValue);

            return new ForeignKey(parentSchemaName, parentSchemaVersion, parentClassName, foreignKeyPropertyNames);
        } // CreateFromEC(2010/02/11)


        /// <summary>
        /// For an optionally existing parent schema name and version from a given 
        /// foreign key struct value.
        /// </summary>
        /// <param name="foreignKeyStructValue">Struct value holding foreign key information.</param>
        /// <param name="parentSchemaName">Name of the parent schema, if any.</param>
        /// <param name="parentSchemaVersion">Version of the parent schema, if any.</param>
        private static void RetrieveParentSchemaNameAndVersionFromEC(IECStructValue foreignKeyStructValue, out string parentSchemaName, out Version parentSchemaVersion)
        {
            // parentSchemaName may not be specified in pre EECS25 schemas
            string schemaName = RetrieveStringPropertyValue(foreignKeyStructValue, PARENTSCHEMANAME_ECPROPERTYNAME);

            Version version = null;
            // The version is read only when a schema name is present; any version values stored
            // without a name are ignored.
            if (!string.IsNullOrEmpty(schemaName))
            {
                int? parentSchemaVersionMajor = RetrieveIntegerPropertyValue(foreignKeyStructValue, PARENTSCHEMAVERSIONMAJOR_ECPROPERTYNAME);
                int? parentSchemaVersionMinor = RetrieveIntegerPropertyValue(foreignKeyStructValue, PARENTSCHEMAVERSIONMINOR_ECPROPERTYNAME);

                // Once a schema name is present, both version parts must be set. For example,
                // major 1 with minor unset throws.
                ArgumentChecker.ThrowIfTrue((!parentSchemaVersionMajor.HasValue) || (!parentSchemaVersionMinor.HasValue), "Major or minor version of parent schema is not set in the foreign key custom attribute.");
                // Builds a two-part version; major 1 and minor 3 give "1.3", with Build and
                // Revision left at -1.
                version = new Version(parentSchemaVersionMajor.Value, parentSchemaVersionMinor.Value);
            }
            else
            {
                // Avoid wrong argument exceptions
                schemaName = null;
            }

            // Out parameters
            parentSchemaName = schemaName;
            parentSchemaVersion = version;
        } // RetrieveParentSchemaNameAndVersionFromEC(2010/03/22)


        /// <summary>
        /// Extracts and (shallow) copies foreign key property names from the match struct value in the EC schema.
        /// </summary>
        /// <returns>The strings representing foreign key property names</returns>
        private static IList<string> RetrieveForeignKeyPropertyNamesFromEC(IECClass customAttributeHolder, IECStructValue foreignKeyStructValue)
        {
            // The as-cast yields null when the property is missing or is not an array, and the
            // next check reports both cases the same way.
            IECArrayValue arrayValue = foreignKeyStructValue.GetPropertyValue(FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME) as IECArrayValue;

            ArgumentChecker.ThrowIfTrue(arrayValue == null,
                                        "Struct in custom attribute from which the ForeignKey instance is populated appears to be corrupt. Property '{0}' could not be found or is not of the expected type.", FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME);

            // An empty array is treated as corrupt, matching the rule that a foreign key has at
            // least one property.
            ArgumentChecker.ThrowIfTrue(arrayValue.IsNull || (arrayValue.Count == 0),
                                        "Struct in custom attribute from which the ForeignKey instance is populated appears to be corrupt. Property '{0}' is unset or does not contain any foreign key property names.", FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME);

            IList<string> foreignKeyPropertyNames = new List<string>(arrayValue.Count);
            foreach (IECPropertyValue valueElement in arrayValue)
            {
                string propertyName = RetrieveStringPropertyValue(valueElement);
                ArgumentChecker.ThrowIfTrue(string.IsNullOrEmpty(propertyName), "Struct in custom attribute from which the ForeignKey instance is populated appears to be corrupt. One of the elements in the foreign key property name array is null or an empty string.");

                // Passing true here means a name that does not resolve throws immediately instead
                // of returning false.
                ValidateForeignKeyPropertyName(customAttributeHolder, propertyName, true);
                foreignKeyPropertyNames.Add(propertyName);
            }
            return foreignKeyPropertyNames;
        } // RetrieveForeignKeyPropertyNamesFromEC(2010/02/18)


        /// <summary>
        /// Assigns this instance to the given struct value.
        /// </summary>
        /// <param name="foreignKeyPropValue">
        /// The struct value, which must be an item in an array.
        /// </param>
        internal void AssignToECEntity(IECStructValue foreignKeyPropValue)
        {
            ArgumentChecker.ThrowIfNull(foreignKeyPropValue, "foreignKeyPropValue");

            // Writes the name and version unconditionally, so a struct that is reused never keeps
            // parent schema values from a previous key.
            SetParentSchemaNameInECStructValue(foreignKeyPropValue, ParentSchemaName);
            SetParentSchemaVersionInECStructValue(foreignKeyPropValue, ParentSchemaVersion);

            foreignKeyPropValue[PARENTCLASSNAME_ECPROPERTYNAME].StringValue = ParentClassName;
            // Clears the array and rewrites it, so the stored order equals the order of
            // ForeignKeyPropertyNames.
            SetForeignKeyPropNamesInECStructValue(foreignKeyPropValue, ForeignKeyPropertyNames);
        } // AssignToECEntity(2010/02/18)


        /// <summary>
        /// Sets the parent schema name in the given struct value
        /// </summary>
        /// <param name="foreignKeyPropValue">Struct property (value) that holds foreign key information on the EC entity level</param> 
        /// <param name="parentSchemaName">The parent schema name or null to set the corresponding struct property to 'MakeUnset'.</param>
        private static void SetParentSchemaNameInECStructValue(IECStructValue foreignKeyPropValue, string parentSchemaName)
        {
            // A null or empty name leaves the property unset rather than storing an empty string,
            // which keeps it readable by the code above.
            if (!string.IsNullOrEmpty(parentSchemaName))
            {
                foreignKeyPropValue[PARENTSCHEMANAME_ECPROPERTYNAME].StringValue = parentSchemaName;
            }
            else
            {
                // Ensure that value is unset
                SetPropertyValueToNull(foreignKeyPropValue, PARENTSCHEMANAME_ECPROPERTYNAME);
            }
        } // SetParentSchemaNameInECStructValue(2010/03/22)


        /// <summary>
        /// Sets the parent schema version in the given struct value
        /// </summary>
        /// <param name="foreignKeyPropValue">Struct property (value) that holds foreign key information on the EC entity level</param> 
        /// <param name="parentSchemaVersion">The parent schema version or null to set the corresponding struct properties to 'MakeUnset'.</param>
        private static void SetParentSchemaVersionInECStructValue(IECStructValue foreignKeyPropValue, Version parentSchemaVersion)
        {
            // Major and minor are written or cleared together; when read back, one without the
            // other throws.
            if (parentSchemaVersion != null)
            {
                foreignKeyPropValue[PARENTSCHEMAVERSIONMAJOR_ECPROPERTYNAME].IntValue = parentSchemaVersion.Major;
                foreignKeyPropValue[PARENTSCHEMAVERSIONMINOR_ECPROPERTYNAME].IntValue = parentSchemaVersion.Minor;
            }
            else
            {
                // Ensure that values are unset
                SetPropertyValueToNull(foreignKeyPropValue, PARENTSCHEMAVERSIONMAJOR_ECPROPERTYNAME);
                SetPropertyValueToNull(foreignKeyPropValue, PARENTSCHEMAVERSIONMINOR_ECPROPERTYNAME);
            }
        } // SetParentSchemaVersionInECStructValue(2010/03/22)

        /// <summary>
        /// Sets the foreign key property names in the given struct value
        /// </summary>
        /// <param name="foreignKeyPropValue">Struct property (value) that holds foreign key information on the EC entity level</param> 
        /// <param name="foreignKeyPropertyNames">The foreign key property names</param>
        private static void SetForeignKeyPropNamesInECStructValue(IECStructValue foreignKeyPropValue, IEnumerable<string> foreignKeyPropertyNames)
        {
            // The as-cast result is not checked; if the property is missing or is not an array,
            // Clear throws a NullReferenceException.
            IECArrayValue arrayValue = foreignKeyPropValue[FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME] as IECArrayValue;
            arrayValue.Clear();
            foreach (string foreignKeyPropName in foreignKeyPropertyNames)
            {
                IECPropertyValue item = arrayValue.Add();
                item.StringValue = foreignKeyPropName;
            }
        } // SetForeignKeyPropNamesInECStructValue(2010/02/18)


        /// <summary>
        /// Validates this instance for use within the given class and throws
        /// an exception if validation fails.
        /// </summary>
        /// <param name="classHoldingForeignKey">
        /// The class holding the foreign key specification, which must not be null.
        /// </param>
        /// <param name="throwIfFailed">Indicating whether to throw an exception when validation fails instead of just returning false.</param>
        /// <returns>True if validation passed, otherwise false (or else an exception has been thrown).</returns>
        public bool Validate(IECClass classHoldingForeignKey, bool throwIfFailed)
        {
            // The public overload always checks the parent class. Skipping that check is available
            // only inside this assembly.
            return this.Validate(classHoldingForeignKey, false, throwIfFailed);
        } // Validate(2010/02/12)


        /// <summary>
        /// A light-weight version of <see cref="Validate(IECClass, bool)"/> that
        /// skips checking for referenced parent class's existence. Mainly used for schema constraint checking, where
        /// a schema referenced by the schema holding the foreign key custom attribute skips this check - as referencing
        /// schema and referenced schema may be in the same output file and therefore both be inaccessible via ECSchemaLoader.
        /// </summary>
        /// <param name="classHoldingForeignKey">The class holding the foreign key.</param>
        /// <param name="skipParentClassValidation">The flag indicating whether to skip the checking that the parent class referenced by this foreign key class actually exists.</param>
        /// <param name="throwIfFailed">Indicating whether to throw an exception when validation fails instead of just returning false.</param>
        /// <returns>True if validation passed, otherwise false (or else an exception has been thrown).</returns>
        internal bool Validate(IECClass classHoldingForeignKey, bool skipParentClassValidation, bool throwIfFailed)
        {
            ArgumentChecker.ThrowIfNull(classHoldingForeignKey, "classHoldingForeignKey");

            // First of all validate that all foreign key properties exist
            if (!ValidateForeignKeyPropertyNames(classHoldingForeignKey, this.ForeignKeyPropertyNames, throwIfFailed))
            {
                return false;
            }

            // Used for schema checks where the parent schema cannot be loaded yet; see the remarks
            // above.
            if (skipParentClassValidation)
            {
                // It's all we could do
                return true;
            }

            // If present, ParentSchemaName and ParentSchemaVersion must be checked and schema must be located. If not present, parent schema and child schema both refer to the same schema.
            IECSchema parentSchema = LocateParentSchema(classHoldingForeignKey.Schema, throwIfFailed);
            // LocateParentSchema has already reported the failure, or thrown, before returning
            // null.
            if (parentSchema == null)
            {
                return false;
            }

            // This cannot fail for instances built through the constructor; it is kept as a guard.
            if (string.IsNullOrEmpty(this.ParentClassName))
            {
                return ValidationFailed(throwIfFailed, "ForeignKey.ParentClassName is null or an empty string.");
            }

            IECClass parentClass = parentSchema[this.ParentClassName];
            if (parentClass == null)
            {
                return ValidationFailed(throwIfFailed, "Parent class '{0}' not found in schema '{1}'.", this.ParentClassName, parentSchema.FullName);
            }

            // A parent class without a primary key cannot be the target of a foreign key.
            if (!EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.ExistsOn(parentClass))
            {
                return ValidationFailed(throwIfFailed, "No PrimaryKeySpecification assigned to parent class '{0}'.", parentClass.Name);
            }

            PrimaryKeySpecification parentPrimaryKeySpec = EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(parentClass);
            // The parent's primary key is validated too, so an invalid parent key fails this
            // foreign key as well.
            if (!parentPrimaryKeySpec.Validate(parentClass, throwIfFailed))
            {
                return false;
            }

            int count = this.ForeignKeyPropertyNames.Count;
            IList<string> parentClassPrimaryKeyPropertyNames = parentPrimaryKeySpec.KeyPropertyNames;
            // Keys are paired by position, so the counts must match exactly. Two foreign key names
            // against one primary key property fails.
            if (parentClassPrimaryKeyPropertyNames.Count != count)
            {
                return ValidationFailed(throwIfFailed, "Count of foreign key properties does not match count of primary key properties of parent class '{0}'.", parentClass.Name);
            }

            // Finally check that all foreign key properties have the same type as the corresponding primary key properties of the parent class
            for (int i = 0; i < count; i++)
            {
                string foreignKeyPropertyName = this.ForeignKeyPropertyNames[i];
                // Always resolves, because every name was checked at the start of Validate.
                IECProperty foreignKeyProperty = classHoldingForeignKey[foreignKeyPropertyName];

                string primaryKeyPropertyName = parentClassPrimaryKeyPropertyNames[i];
                IECProperty primaryKeyProperty = parentClass[primaryKeyPropertyName];

                if (!ECTypeHelper.AreEqual(foreignKeyProperty, primaryKeyProperty))
                {
                    return ValidationFailed(throwIfFailed, "Data types of foreign key properties and corresponding primary key properties do not match.");
                }
            }
            return true;
        } // Validate(2010/02/12)


        /// <summary>
        /// Checks that foreign key property names can be resolved within the given class.
        /// </summary>
        /// <param name="customAttributeHolder">The class holding the custom attribute of which the foreign key property names shall be checked.</param>
        /// <param name="foreignKeyPropertyNames">The foreign key property names to be tested.</param>
        /// <param name="throwIfFailed">Flag indicating whether to throw an EnvironmentalException on validation failure.</param>
        /// <returns>True if all foreign key property names can be resolved within the given class custom attribute holder class, otherwise false (and eventually an exception will be thrown)</returns>
        private static bool ValidateForeignKeyPropertyNames(IECClass customAttributeHolder, IEnumerable<string> foreignKeyPropertyNames, bool throwIfFailed)
        {
            // A null list is an argument error and always throws; throwIfFailed does not turn it
            // into a false result.
            ArgumentChecker.ThrowIfNull(foreignKeyPropertyNames, "foreignKeyPropertyNames");

            foreach (string foreignKeyPropertyName in foreignKeyPropertyNames)
            {
                // Stops at the first name that does not resolve, so only that one is reported.
                if (!ValidateForeignKeyPropertyName(customAttributeHolder, foreignKeyPropertyName, throwIfFailed))
                {
                    return false;
                }
            }
            return true;
        } // ValidateForeignKeyPropertyNames(2010/03/25)


        /// <summary>
        /// Checks that a foreign key property name can be resolved within the given class.
        /// </summary>
        /// <param name="customAttributeHolder">The class holding the custom attribute of which the foreign key property names shall be checked.</param>
        /// <param name="foreignKeyPropertyName">The foreign key property name to be tested.</param>
        /// <param name="throwIfFailed">Flag indicating whether to throw an EnvironmentalException on validation failure.</param>
        /// <returns>True if all foreign key property names can be resolved within the given class custom attribute holder class, otherwise false (and eventually an exception will be thrown)</returns>
        private static bool ValidateForeignKeyPropertyName(IECClass customAttributeHolder, string foreignKeyPropertyName, bool throwIfFailed)
        {
            // Null arguments always throw, whatever throwIfFailed says; the flag governs only a
            // failed lookup.
            ArgumentChecker.ThrowIfNull(customAttributeHolder, "customAttributeHolder");
            ArgumentChecker.ThrowIfNullOrEmpty(foreignKeyPropertyName, "foreignKeyPropertyName");

            // The lookup uses the holding class's Contains, with whatever name matching that
            // applies.
            if (!customAttributeHolder.Contains(foreignKeyPropertyName))
            {
                return ValidationFailed(throwIfFailed, "Foreign key property '{0}' not found in class '{1}'.", foreignKeyPropertyName, customAttributeHolder.Name);
            }
            return true;
        } // ValidateForeignKeyPropertyName(2010/03/25)


        /// <summary>
        /// Looks up IECSchema object for accepting custom attribute holder class by this object's schema name and version.
        /// </summary>
        /// <param name="childSchema">Child schema in which we're located</param>
        /// <param name="throwIfFailed">If true, instead of returning null, throw environmental exception if schema could not be located</param>
        /// <returns>The IECSchema matching this object's schema name and version strings</returns>
        private IECSchema LocateParentSchema(IECSchema childSchema, bool throwIfFailed)
        {
            // With no parent schema name, the holding class's own schema is the parent schema, and
            // no lookup is done.
            if (string.IsNullOrEmpty(this.ParentSchemaName))
            {
                ArgumentChecker.ThrowIfNull(childSchema, "childSchema");

                // Both parent class and class holding the foreign key property are in the same schema.
                // No need to load the schema via ECSchemaLoader (which is expensive); we can simply re-use the already specified IECSchema instance.
                return childSchema; 
            }

            // Schema name is set, so schema version must be set, too.
            if (null == this.ParentSchemaVersion)
            {
                // When throwIfFailed is false this returns null; when it is true, the call throws
                // before reaching the return.
                ValidationFailed(throwIfFailed, "If ParentSchemaName is set in ForeignKeySpecification, ParentSchemaVersion must also be set.");
                return null;
            }

            // If the child schema is the same schema we shortcut the load (and this ensures we don't try to load it from a library while it's still in the editor)
            if (string.CompareOrdinal(this.ParentSchemaName, childSchema.Name) == 0 &&
                this.ParentSchemaVersion.Major == childSchema.VersionMajor &&
                this.ParentSchemaVersion.Minor == childSchema.VersionMinor)
            {
                return childSchema;
            }

            // An exact match is required, so a schema whose version differs in major or minor is
            // not accepted.
            IECSchema locatedSchema = ECObjects.ECObjects.LocateSchema(this.ParentSchemaName,
                                                                       this.ParentSchemaVersion.Major,
                                                                       this.ParentSchemaVersion.Minor,
                                                                       SchemaMatchType.Exact, 
                                                                       null, null);
            if (locatedSchema == null)
            {
                // The full name goes into the message so the failure shows which name and version
                // were expected.
                string expectedFullSchemaName = ECObjects.ECObjects.FormatFullSchemaName(this.ParentSchemaName, this.ParentSchemaVersion.Major, this.ParentSchemaVersion.Minor);
                ValidationFailed(throwIfFailed, "ECSchema '{0}' holding the parent class of the foreign key specification could not be located.", expectedFullSchemaName);
                return null;
            }
            
            return locatedSchema;
        } // LocateParentSchema(2010/02/12)

        /// <summary>
        /// Throws an EnvironmentalException or returns false, depending on the value of the throwIfFailed flag.
        /// </summary>
        /// <param name="throwIfFailed">Contains the flag indicating whether to throw an exception.</param>
        /// <param name="exceptionMessage">Exception message content</param>
        /// <param name="exceptionMessageArgs">Exception message arguments.</param>
        /// <returns>Always false.</returns>
        private static bool ValidationFailed(bool throwIfFailed, string exceptionMessage, params string[] exceptionMessageArgs)
        {
            // Every validation failure goes through here, so one flag decides whether to throw or
            // return false.
            if (throwIfFailed)
            {
                // The exception is passed through ThrowingPolicy.Apply before it is thrown.
                throw ThrowingPolicy.Apply(new EnvironmentalException(exceptionMessage, exceptionMessageArgs));
            }
            return false;
        } // ValidationFailed

        /// <summary>
        /// Generates an ECClass entity that can be used to store and exchange foreign key information in
        /// an ECSchema.
        /// </summary>
        /// <returns>Generated ECClass entity.</returns>
        internal static IECClass CreateForeignKeyStruct()
        {
            ECClass ecClass = new ECClass(ECCLASSNAME);
            // A struct class that is neither a custom attribute nor a domain class; it is used
            // only as the element type of foreign key arrays.
            ecClass.IsStruct = true;
            ecClass.IsCustomAttribute = false;
            ecClass.IsDomainClass = false;

            ecClass.Add(new ECProperty(PARENTSCHEMANAME_ECPROPERTYNAME,         ECObjects.ECObjects.StringType));
            ecClass.Add(new ECProperty(PARENTSCHEMAVERSIONMAJOR_ECPROPERTYNAME, ECObjects.ECObjects.IntegerType));
            ecClass.Add(new ECProperty(PARENTSCHEMAVERSIONMINOR_ECPROPERTYNAME, ECObjects.ECObjects.IntegerType));
            ecClass.Add(new ECProperty(PARENTCLASSNAME_ECPROPERTYNAME,          ECObjects.ECObjects.StringType));
            // The array requires at least one element, matching the non-empty rule enforced when
            // reading.
            ecClass.Add(new ECProperty(FOREIGNKEYPROPERTYNAMES_ECPROPERTYNAME,  new ECArrayType(ECObjects.ECObjects.StringType, 1, uint.MaxValue)));
            return ecClass;
        } // CreateForeignKeyStruct(2010/02/11)


        /// <summary>
        /// Sets a struct property to the 'unset' state.
        /// </summary>
        /// <param name="structValue">The struct value containing the requested property. Must not be null.</param>
        /// <param name="propertyName">The property name. Must not be null or empty.</param>
        private static void SetPropertyValueToNull(IECStructValue structValue, string propertyName)
        {
            IECPropertyValue propertyValue = structValue.GetPropertyValue(propertyName);
            // Only a set value is cleared, so a value that is already unset is left alone.
            if ((propertyValue != null) && !propertyValue.IsNull)
            {
                propertyValue.SetToNull();
            }
        } // SetPropertyValueToNull


        /// <summary>
        /// Retrieves the value of a struct property with string type.
        /// </summary>
        /// <param name="structValue">The struct value containing the requested property. Must not be null.</param>
        /// <param name="propertyName">The property name. Must not be null or empty.</param>
        /// <returns>The property value or null, if the property is unset or if the value is not set or an empty string.</returns>
        private static string RetrieveStringPropertyValue(IECStructValue structValue, string propertyName)
        {
            IECPropertyValue propertyValue = structValue.GetPropertyValue(propertyName);
            return RetrieveStringPropertyValue(propertyValue); 
        } // RetrieveStringPropertyValue

        /// <summary>
        /// Retrieves the value of a property value with string type.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        /// <returns>The string value or null, if the property is unset or if the value is not set or an empty string.</returns>
        private static string RetrieveStringPropertyValue(IECPropertyValue propertyValue)
        {                
            if ((propertyValue == null) || propertyValue.IsNull)
            {
                return null;
            }

            string value = null;
            // A failed string conversion and an empty string both give null, just like an unset
            // value.
            if (propertyValue.TryGetStringValue(out value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            else
            {
                return null;
            }
        } // RetrieveStringPropertyValue

        /// <summary>
        /// Retrieves the value of a struct property with integer type.
        /// </summary>
        /// <param name="structValue">The struct value containing the requested property. Must not be null.</param>
        /// <param name="propertyName">The property name. Must not be null or empty.</param>
        /// <returns>The property value or null, if the property is unset or if the value is not set.</returns>
        private static int? RetrieveIntegerPropertyValue(IECStructValue structValue, string propertyName)
        {
            IECPropertyValue propertyValue = structValue.GetPropertyValue(propertyName);
            if ((propertyValue == null) || propertyValue.IsNull)
            {
                return null;
            }
            // IntValue is read directly; a set value that is not an integer is not checked for
            // here.
            return propertyValue.IntValue;
        } // RetrieveIntegerPropertyValue

        /// <summary>
        /// Name of parent schema. With pre EECS25 schemas, this value may be left unset
        /// </summary>
        public string ParentSchemaName
        {
            get
            {
                return m_parentSchemaName;
            }
        } // ParentSchemaName(2010/03/22)

        /// <summary>
        /// Version of schema holding parent class. With pre EECS25 schemas, this value may be left unset
        /// </summary>
        public Version ParentSchemaVersion
        {
            get
            {
                return m_parentSchemaVersion;
            }
        } // ParentSchemaVersion(2010/03/22)

        /// <summary>
        /// Name of the parent class.
        /// </summary>
        /// <remarks>
        /// The class identified by this field must have a primary key specification and
        /// the type of the foreign key properties (as identified by
        /// <see cref="ForeignKeyPropertyNames"/>) must match those of
        /// the primary key properties in the parent class.
        /// </remarks>
        public string ParentClassName
        {
            get
            {
                return m_parentClassName;
            }
        } // ParentClassName(2010/02/12)

        /// <summary>
        /// Gets a list of the names of the properties of the containing class that make
        /// up the foreign key.
        /// </summary>
        /// <remarks>
        /// The order of the properties matches the order of the primary key properties
        /// of the class named by <see cref="ParentClassName"/>.
        /// </remarks>
        public IList<string> ForeignKeyPropertyNames
        {
            get
            {
                // This is a read-only wrapper, so callers cannot add or remove names.
                return m_foreignKeyPropertyNames;
            }
        } // ForeignKeyPropertyNames(2010/02/12)
    } // class ForeignKey


    /// <summary>
    /// Specialized list to hold foreign key property names.
    /// </summary>
    public sealed class ForeignKeyPropertyNameList : ReadOnlyCollection<string>
    {
        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="foreignKeyPropertyNames">The foreign key property names</param>
        internal ForeignKeyPropertyNameList(IList<string> foreignKeyPropertyNames) : base(foreignKeyPropertyNames)
        {
        } // ForeignKeyPropertyNameList
    } // ForeignKeyPropertyNameList(2010/03/01)


    /// <summary>
    /// Provides services to assist with foreign key classes.
    /// </summary>
    public static class KeyConstraintHelper
    {
        /// <summary>
        /// Gets by EECS12 (legacy) the name of the custom attribute ECClass that represents primary key references.
        /// </summary>
        private const string LEGACY_PRIMARYKEY_CA_NAME = "GISObjectId";

        /// <summary>
        /// Gets by EECS12 (legacy) the name of the custom attribute ECClass that represents foreign key references.
        /// </summary>
        private const string LEGACY_FOREIGNKEY_CA_NAME = "GISContainerId";


        #region Constraint enumeration methods

        /// <summary>
        /// Attempts to get the primary key property name(s) for an ECClass.
        /// </summary>
        /// <param name="ecClass">The ECClass to get the key(s) from.
        /// </param>
        /// <param name="primaryKeyPropertyNames">
        /// A list of primary key property names. This parameter is set to null if this method
        /// returns false.
        /// </param>
        /// <returns>True if a primary key is present; otherwise,
        /// false.</returns>
        public static bool TryGetPrimaryKeyPropertyNames(IECClass ecClass, out IList<string> primaryKeyPropertyNames)
        {
            ArgumentChecker.ThrowIfNull(ecClass, "ecClass");

            primaryKeyPropertyNames = null;

            // A current PrimaryKeySpecification wins; the legacy marker is read only when it is
            // absent.
            if (EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.ExistsOn(ecClass))
            {
                PrimaryKeySpecification primaryKeySpec = EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>.Get(ecClass);
                // The list is returned as the specification provides it.
                primaryKeyPropertyNames = primaryKeySpec.KeyPropertyNames;
                return true;
            }

            // Fall back: Check for a legacy primary key CA.
            string legacyPrimaryKeyPropertyName = null;
            // The legacy marker supplies only one property name, so the resulting key always has a
            // single property.
            if (TryGetLegacyPrimaryKeyPropertyName(ecClass, out legacyPrimaryKeyPropertyName))
            {
                // We found a legacy-primary key - therefore, create a key constraint for it
                List<string> legacyPrimaryKeyPropertyNames = new List<string>(1);
                legacyPrimaryKeyPropertyNames.Add(legacyPrimaryKeyPropertyName);
                primaryKeyPropertyNames = legacyPrimaryKeyPropertyNames.AsReadOnly();
                return true;
            }

            return false;
        } // TryGetPrimaryKeyPropertyNames


        /// <summary>
        /// Attempts to get the foreign key property names for an ECClass.
        /// </summary>
        /// <param name="ecClass">The ECClass to get the key(s) from.</param>
        /// <param name="foreignKeyPropertyNamesList">
        /// A list of strings collection indicating the names of the properties that make up a foreign key.
        /// </param>
        /// <returns>True if a foreign key is present; otherwise, false.</returns>
        public static bool TryGetForeignKeyPropertyNames(IECClass ecClass, out IList<ForeignKeyPropertyNameList> foreignKeyPropertyNamesList)
        {
            ArgumentChecker.ThrowIfNull(ecClass, "ecClass");

            foreignKeyPropertyNamesList = null;

            // If a ForeignKeySpecification exists, the legacy markers are not examined at all.
            if (EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.ExistsOn(ecClass))
            {
                ForeignKeySpecification foreignKeySpec = EncapsulatedECCustomAttribute<IECClass, ForeignKeySpecification>.Get(ecClass);

                IList<ForeignKey> foreignKeys = foreignKeySpec.ForeignKeys;
                List<ForeignKeyPropertyNameList> foreignKeyPropertyNamesLists = new List<ForeignKeyPropertyNameList>(foreignKeys.Count);

                foreach (ForeignKey foreignKey in foreignKeys)
                {
                    // Each name list is wrapped again, so the returned lists cannot change the
                    // keys they came from.
                    foreignKeyPropertyNamesLists.Add(new ForeignKeyPropertyNameList(foreignKey.ForeignKeyPropertyNames));
                }

                foreignKeyPropertyNamesList = foreignKeyPropertyNamesLists.AsReadOnly();

                return true;
            }
            else
            {
                // Fallback: Check for legacy the foreign key CA.
                IList<ForeignKeyPropertyNameList> legacyForeignKeyPropertyNameList = null;
                if (TryGetLegacyForeignKeyPropertyNameList(ecClass, out legacyForeignKeyPropertyNameList))
                {
                    // Every legacy marker becomes its own single-property foreign key rather than
                    // part of one combined key.
                    foreignKeyPropertyNamesList = new ReadOnlyCollection<ForeignKeyPropertyNameList>(legacyForeignKeyPropertyNameList);
                    return true;
                }
                return false;
            }
        } // TryGetForeignKeyPropertyNames

        /// <summary>
        /// Helper method that returns the legacy primary key property name of a given EC class.
        /// </summary>
        /// <param name="ecClass">ECClass for which to retrieve the legacy primary key.</param>
        /// <param name="legacyPrimaryKeyPropertyName">Contains the property name of the legacy primary
        /// key, or null if it does not exist.</param>
        /// <returns>True if the legacy primary key property name exists and could be retrieved, false otherwise.</returns>
        private static bool TryGetLegacyPrimaryKeyPropertyName(IECClass ecClass, out string legacyPrimaryKeyPropertyName)
        {
            IEnumerable<string> keyPropertyNames = FindKeyPropertyNames(ecClass, LEGACY_PRIMARYKEY_CA_NAME);
            // Only the first marked property counts; any further marked properties are ignored.
            foreach (string keyPropertyName in keyPropertyNames)
            {
                legacyPrimaryKeyPropertyName = keyPropertyName;
                return true;
            }
            legacyPrimaryKeyPropertyName = null;
            return false;
        } // TryGetLegacyPrimaryKeyPropertyName


        /// <summary>
        /// Helper method that returns the legacy foreign key property name of a given EC class.
        /// </summary>
        /// <param name="ecClass">ECClass for which to retrieve the foreign key property name list.</param>
        /// <param name="legacyForeignKeyPropertyNameList">Contains the foreign key property name list, or null if it does not exist.</param>
        /// <returns>True if legacy foreign key property names could be retrieved, false otherwise.</returns>
        private static bool TryGetLegacyForeignKeyPropertyNameList(IECClass ecClass, out IList<ForeignKeyPropertyNameList> legacyForeignKeyPropertyNameList)
        {
            IEnumerable<string> keyPropertyNames = FindKeyPropertyNames(ecClass, LEGACY_FOREIGNKEY_CA_NAME);

            List<ForeignKeyPropertyNameList> foreignKeyPropertyNameList = new List<ForeignKeyPropertyNameList>();
            foreach (string keyPropertyName in keyPropertyNames)
            {
                List<string> propertyName = new List<string>(1);
                propertyName.Add(keyPropertyName);

                foreignKeyPropertyNameList.Add(new ForeignKeyPropertyNameList(propertyName));
            }
            
            // A class with no marked properties gives false and a null list, never an empty list.
            if (foreignKeyPropertyNameList.Count > 0)
            {
                legacyForeignKeyPropertyNameList = foreignKeyPropertyNameList;
                return true;
            }
            else
            {
                legacyForeignKeyPropertyNameList = null;
                return false;
            }
        } // TryGetLegacyForeignKeyPropertyNameList

        /// <summary>
        /// Helper method that returns property names of all property values that are populated with the
        /// custom attributes that are specified.
        /// </summary>
        /// <param name="ecClass">ECClass to check for key property names.</param>
        /// <param name="legacyKeyCAName">The legacy key custom attribute name to check for.</param>
        /// <returns>An enumerable set of strings that are legacy key property names.</returns>
        private static IEnumerable<string> FindKeyPropertyNames(IECClass ecClass, string legacyKeyCAName)
        {
            ArgumentChecker.ThrowIfNull(ecClass, "ecClass");
            // The search is lazy and runs in the order the class lists its properties, which sets
            // which legacy primary key is taken first.
            foreach (IECProperty property in ecClass)
            {
                // A non-null custom attribute instance counts as the marker; its contents are not
                // read.
                IECInstance legacyCA = property.GetCustomAttributes(legacyKeyCAName);
                if (legacyCA != null)
                {
                    yield return property.Name;
                }
            }
        } // FindKeyPropertyNames
        #endregion Constraint enumeration methods
    } // KeyConstraintHelper
} // Bentley.EngineeringContent.Storage
