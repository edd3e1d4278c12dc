using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
    {
    /// <summary>
    /// A simple encapsulated CustomAttribute for specifing which property/ies should be understood
    /// as holders that can be used to uniquely identify (primary keys) of an instance of 
    /// a given ECClass.
    /// </summary>
    public sealed class PrimaryKeySpecification : EncapsulatedECCustomAttribute<IECClass, PrimaryKeySpecification>
        {
        #region Constants
        
        private const string KEYPROPERTYNAMES_PROPERTYNAME = "KeyPropertyNames";
        
        #endregion // Constants

        #region Fields

        private ReadOnlyCollection<string> m_keyPropertyNames;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Instantiate a PrimaryKeySpecification without values. This needs to be done because this class 
        /// is supposed to be usable from ECXML and as such needs to have a parameterless constructor.
        /// If you instantiate using this constructor the class will be in an invalid state where 
        /// any subsequent property access or function call (except for <see cref="IsInitialized"/>)
        /// will throw an exception. Use this constructor only to pass the object on to methods like
        /// ECCustomAttributeHolder.GetCustomAttribute{T}().
        /// </summary>
        public PrimaryKeySpecification()
            {
            // intentionally left empty
            }

        /// <summary>
        /// Instantiate the PrimaryKeySpecification attribute. 
        /// </summary>
        /// <param name="keyPropertyNames">>Names of the property/ies that together form the primary key on a collection holding instances. Must not contain <c>null</c> nor empty strings.</param>
        public PrimaryKeySpecification (params string [] keyPropertyNames) : this()
            {
            // The guard throws on null before keyPropertyNames.Length is read on the next line.
            ArgumentChecker.ThrowIfTrue (keyPropertyNames == null || keyPropertyNames.Length == 0, "Argument 'keyPropertyNames' is null or an empty array.");
            var keyPropertyNamesList = new List<string> (keyPropertyNames.Length);
            foreach (string keyPropertyName in keyPropertyNames)
                {
                // Every element is checked up front, so a bad name causes the throw before any
                // state is set.
                ArgumentChecker.ThrowIfNullOrEmpty (keyPropertyName, "Element of keyPropertyNames");

                keyPropertyNamesList.Add (keyPropertyName);
                }
            // Setting this makes the instance initialized. The parameterless constructor never
            // sets it.
            KeyPropertyNames = keyPropertyNamesList;
            }

        #endregion // Constructors

        #region Instance methods - template method implementation

        /// <summary>
        /// Populates this instance from the ECCustomAttribute instance inside the given ECCustomAttributeHolder instance.
        /// </summary>
        /// <param name="customAttributeHolder">The custom attribute holder holding custom attribute instance to populate from.</param>
        /// <param name="customAttributeInstance">ECCustomAttribute instance inside the given ECCustomAttributeHolder instance to populate from.</param>
        protected override void PopulateFromECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            ArgumentChecker.ThrowIfNull (customAttributeHolder, "customAttributeHolder");
            ArgumentChecker.ThrowIfNull (customAttributeInstance, "customAttributeInstance");

            // The "as" cast yields null for a non-array value, and the next check reports that as
            // corruption.
            var keyPropertyNamesProperty = customAttributeInstance.GetPropertyValue (KEYPROPERTYNAMES_PROPERTYNAME) as IECArrayValue;
            ArgumentChecker.ThrowIfTrue (keyPropertyNamesProperty == null, "Custom attribute from which the PrimaryKeySpecification instance is populated appears to be corrupt. Property '{0}' could not be found or is not of the expected type.", KEYPROPERTYNAMES_PROPERTYNAME);
            ArgumentChecker.ThrowIfTrue (keyPropertyNamesProperty.IsNull || keyPropertyNamesProperty.Count == 0, "Custom attribute from which the PrimaryKeySpecification instance is populated appears to be corrupt. Property '{0}' is unset or does not contain any key property names.", KEYPROPERTYNAMES_PROPERTYNAME);

            var keyPropertyNamesList = new List<string> (keyPropertyNamesProperty.Count);
            foreach (IECPropertyValue arrayElementValue in keyPropertyNamesProperty)
                {
                string keyPropertyName = null;
                // TryGetStringValue is evaluated only for non-null elements, so keyPropertyName is
                // assigned before it is used.
                ArgumentChecker.ThrowIfTrue (arrayElementValue.IsNull || ! arrayElementValue.TryGetStringValue (out keyPropertyName), "Custom attribute from which the PrimaryKeySpecification instance is populated appears to be corrupt. One of the elements in the key property name array is null or an empty string.");
                // Passing true means a name missing from the class, or one that is not primitive,
                // throws instead of being skipped.
                ValidatePropertyName (customAttributeHolder, keyPropertyName, true);
                keyPropertyNamesList.Add (keyPropertyName);
                }

            KeyPropertyNames = keyPropertyNamesList;
            }

        /// <summary>
        /// Sets the value of the given ECCustomAttribute instance inside the given ECCustomAttributeHolder to current values of this instance.
        /// If the given ECCustomAttribute instance is <c>null</c> instanciates a new one and adds it to the holder.
        /// </summary>
        /// <param name="customAttributeHolder">The custom attribute holder holding custom attribute instance whose value is to be set.</param>
        /// <param name="customAttributeInstance">ECCustomAttribute instance inside the given ECCustomAttributeHolder whose value is to be set.</param>
        protected override void SetValueOfECCustomAttribute (IECClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            ThrowIfNotInitialized();

            // Names are validated against the holder class before anything is written, so the
            // attribute is never left half-written with bad names.
            ValidatePropertyNames (customAttributeHolder, KeyPropertyNames, true);

            SetValueOfECCustomAttribute (customAttributeInstance);
            }

        /// <summary>
        /// Sets the value of the given ECCustomAttribute instance inside the given ECCustomAttributeHolder to current values of this instance.
        /// If the given ECCustomAttribute instance is <c>null</c> instanciates a new one and adds it to the holder.
        /// </summary>
        /// <param name="customAttributeInstance">ECCustomAttribute instance to set values to.</param>
        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            ArgumentChecker.ThrowIfNull (customAttributeInstance, "customAttributeInstance");

            ThrowIfNotInitialized();

            var keyPropertyNamesProperty = customAttributeInstance[KEYPROPERTYNAMES_PROPERTYNAME] as IECArrayValue;
            // Cleared first so that repeated writes replace the names rather than appending to
            // them.
            keyPropertyNamesProperty.Clear();

            foreach (string keyPropertyName in KeyPropertyNames)
                {
                IECPropertyValue arrayElementValue = keyPropertyNamesProperty.Add();
                arrayElementValue.StringValue = keyPropertyName;
                }
            }

        /// <summary>
        /// Retrieves the ECClass that describes a custom attribute corresponding to this class. 
        /// </summary>
        /// <returns>ECClass corresponding to this class.</returns>
        protected override IECClass GetECCustomAttributeClass()
            {
            ThrowIfNotInitialized();

            var schema = Schema;
            var customAttributeClass = schema [NameOfECCustomAttributeClass];
            if (customAttributeClass == null)
                throw ThrowingPolicy.Apply (new InvalidOperationException (String.Format (CultureInfo.InvariantCulture, "Custom attribute {0} not found in schema {1}", NameOfECCustomAttributeClass, schema.FullName)));
            return customAttributeClass;
            }

        #endregion // Instance methods - template method implementation

        #region Instance methods - validation helper methods

        /// <summary>
        /// Determines whether is all the information contained <b>in this instance</b> in order and also
        /// that this instance is applied on the given class only once (the same instance of this attribute
        /// is not applied twice on the same class). May also throw an exception.
        /// </summary>
        /// <param name="classHoldingPrimaryKey">Class that ought to hold this attribute with proper values.</param>
        /// <param name="throwIfFailed">Set <c>true</c> to cause an exception with an appropriate message otherwise set <c>false</c>.</param>
        /// <returns><c>true</c> if this instance validates; <c>false</c> otherwise (given there was no exception).</returns>
        public bool Validate (IECClass classHoldingPrimaryKey, bool throwIfFailed)
            {
            ArgumentChecker.ThrowIfNull (classHoldingPrimaryKey, "classHoldingPrimaryKey");

            if (! IsInitialized)
                {
                if (throwIfFailed)
                    ThrowIfNotInitialized();
                return false;
                }

            // Validation also requires that this exact instance is attached to the class.
            if (! ExistsOn (classHoldingPrimaryKey))
                return ValidationFailed (throwIfFailed, "ECClass passed to Validate does not hold this PrimaryKeySpecification instance.");

            return ValidatePropertyNames (classHoldingPrimaryKey, KeyPropertyNames, throwIfFailed);
            }

        /// <summary>
        /// Validates the property names.
        /// </summary>
        /// <param name="customAttributeHolder">The custom attribute holder.</param>
        /// <param name="keyPropertyNames">The key property names.</param>
        /// <param name="throwIfFailed">if set to <c>true</c> [throw error if failed].</param>
        /// <returns><c>true</c> if all validations pass; <c>false</c> otherwise.</returns>
        private static bool ValidatePropertyNames (IECClass customAttributeHolder, IEnumerable<string> keyPropertyNames, bool throwIfFailed)
            {
            ArgumentChecker.ThrowIfNull (keyPropertyNames, "keyPropertyNames");

            // Note: key property names in the list are not guarateed to be unique, we do not check for uniqueness

            foreach (string keyPropertyName in keyPropertyNames)
                {
                // Stops at the first invalid name. Duplicate names are accepted.
                if (! ValidatePropertyName (customAttributeHolder, keyPropertyName, throwIfFailed))
                    return false;
                }

            return true;
            }

        /// <summary>
        /// Validates the property name.
        /// </summary>
        /// <param name="customAttributeHolder">The custom attribute holder.</param>
        /// <param name="keyPropertyName">Name of the key property.</param>
        /// <param name="throwIfFailed">if set to <c>true</c> [throw error if failed].</param>
        /// <returns><c>true</c> if the property name validation succeeded; <c>false</c> otherwise.</returns>
        private static bool ValidatePropertyName (IECClass customAttributeHolder, string keyPropertyName, bool throwIfFailed)
            {
            ArgumentChecker.ThrowIfNull (customAttributeHolder, "customAttributeHolder");
            ArgumentChecker.ThrowIfNullOrEmpty (keyPropertyName, "keyPropertyName");

            if (! customAttributeHolder.Contains (keyPropertyName))
                return ValidationFailed (throwIfFailed, "Primary key property '{0}' not found in class '{1}'.", keyPropertyName, customAttributeHolder.Name);

            IECProperty keyProperty = customAttributeHolder [keyPropertyName];
            // Non-primitive keys are refused because InstanceIdConverter can only turn primitive
            // values into strings.
            if (! keyProperty.Type.IsPrimitive)
                return ValidationFailed (throwIfFailed, "Data type of primary key property '{0}' is not primitive.", keyPropertyName);

            return true;
            }

        /// <summary>
        /// Validations the failed.
        /// </summary>
        /// <param name="throwIfFailed">if set to <c>true</c> [throw if failed].</param>
        /// <param name="exceptionMessage">The exception message.</param>
        /// <param name="exceptionMessageArgs">The exception message args.</param>
        /// <returns><c>false</c> if an exception if not thrown. An exception is thrown if <paramref name="throwIfFailed"/> is <c>true</c>.</returns>
        private static bool ValidationFailed (bool throwIfFailed, string exceptionMessage, params string [] exceptionMessageArgs)
            {
            if (throwIfFailed)
                throw ThrowingPolicy.Apply (new EnvironmentalException (exceptionMessage, exceptionMessageArgs));
            return false;
            }

        #endregion // Instance methods - validation helper methods

        #region Properties

        // Gets the Schema instance in which the custom attribute class resides.
        private static IECSchema Schema
            {
            // Loading this may deserialize the embedded schema on first access.
            get { return StandardSchemaHelper.GeoStandardCustomAttributesSchema; }
            }

        /// <summary>
        /// Throw an exception if this instance has not been populated with key property names yet.
        /// </summary>
        private void ThrowIfNotInitialized()
            {
            if (! IsInitialized)
                throw ThrowingPolicy.Apply (new EnvironmentalException ("The PrimaryKeySpecification instance is not in a valid state. Maybe the instance was instantiated with the default constructor which must not be done."));
            }

        /// <summary>
        /// Gets the value indicating whether this instance is in a valid state.
        /// </summary>
        private bool IsInitialized
            {
            // An empty collection counts as uninitialized, matching the non-empty rule the
            // constructors enforce.
            get { return m_keyPropertyNames != null && m_keyPropertyNames.Count > 0; }
            }

        /// <summary>
        /// Gets the list of property names.
        /// </summary>
        public IList<string> KeyPropertyNames
            {
            get
                {
                ThrowIfNotInitialized();
                return m_keyPropertyNames;
                }
            private set
                {
                ArgumentChecker.ThrowIfNull (value, "KeyPropertyNames.set");
                // The incoming list is wrapped, not copied, so callers only get a read-only view.
                // The setter stays private.
                m_keyPropertyNames = new ReadOnlyCollection<string> (value);
                }
            }

        #endregion // Properties
        }
    }
