using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
    {
	/// <summary>
	/// Helper class to convert between instance ids and primitive property values.
    /// Used to generate composite instance ids from primary key values.
	/// </summary>
	public sealed class InstanceIdConverter
		{
		#region Constants

		/// <summary>
		/// Used by Default. A key value that itself contains "::" splits into extra tokens on
		/// parse, so values and delimiter must not overlap.
		/// </summary>
		private const string DEFAULT_DELIMITER = "::";
		
		#endregion // Constants

        #region Static fields

		/// <summary>
		/// Created lazily with no locking, so concurrent first calls may each build a converter.
		/// They are equivalent, so either one may win.
		/// </summary>
		private static InstanceIdConverter s_defaultConverter = null;

        #endregion // Static fields

		#region Fields

		private readonly string m_delimiter;
		/// <summary>
		/// Kept as an array because string.Split takes the separator set as an array. Built once
		/// here rather than on every parse.
		/// </summary>
		private readonly string[] m_delimiterArray;

		#endregion // Fields

		#region Constructors

        /// <summary>
        /// Instantiate a converter for instance ids with the given delimiter.
        /// </summary>
        /// <param name="delimiter">Delimiter.</param>
        public InstanceIdConverter (string delimiter)
			{
            // An empty delimiter would join values with nothing between them, so the id could not
            // be split back.
            ArgumentChecker.ThrowIfNullOrEmpty (delimiter, "delimiter");

			m_delimiter = delimiter;
			m_delimiterArray = new string [] { delimiter };
			}

		#endregion // Constructors

		#region Instance Methods

        /// <summary>
        /// Build an instance id from the values of the given primary key specification on the given instance.
        /// </summary>
        /// <param name="instance">Instance from which to extract key property values.</param>
        /// <param name="primaryKeySpec">Primary key specification from which to extract key property names.</param>
        /// <returns>The instance id.</returns>
        public string BuildInstanceId (IECNamedValueContainer instance, PrimaryKeySpecification primaryKeySpec)
			{
			ArgumentChecker.ThrowIfNull (primaryKeySpec, "primaryKeySpec");

			// The specification's own getter throws if it was made with the parameterless
			// constructor and never populated.
			return BuildInstanceId (instance, primaryKeySpec.KeyPropertyNames);
			}

        /// <summary>
        /// Build an instance id from the values of the given property names on the given instance.
        /// </summary>
        /// <param name="instance">Instance from which to extract property values.</param>
        /// <param name="primaryKeyPropertyNames">List of primary key property names.</param>
        /// <returns>The instance id.</returns>
        public string BuildInstanceId (IECNamedValueContainer instance, IList<string> primaryKeyPropertyNames)
			{
			ArgumentChecker.ThrowIfNull (instance, "instance");
			// An empty name list is rejected because it would produce an empty id, which
			// ParseInstanceId refuses.
			ArgumentChecker.ThrowIfTrue (primaryKeyPropertyNames == null || primaryKeyPropertyNames.Count == 0, "primaryKeyPropertyNames is null or empty");

			StringBuilder instanceIdBuilder = new StringBuilder();
			int numKeyProperties = primaryKeyPropertyNames.Count;
			// With n key properties there are n-1 delimiters. For example, values "A", "7" and "x"
			// give "A::7::x".
			int maxDelimiterInsertIndex = numKeyProperties - 1;

            for (int iPkPropIndex = 0; iPkPropIndex < numKeyProperties; iPkPropIndex++)
				{
				string keyPropertyName = primaryKeyPropertyNames [iPkPropIndex];
				// Throws if the value is unset or not primitive, so a partly built id is never
				// returned.
				string keyPropValueString = RetrieveKeyPropertyValueString (instance, keyPropertyName);
				instanceIdBuilder.Append (keyPropValueString);

				// for all but last key property...
				if (iPkPropIndex < maxDelimiterInsertIndex)
					instanceIdBuilder.Append (Delimiter);
				}

			return instanceIdBuilder.ToString();
			}

        /// <summary>
        /// Tokenize the given instance id into its primary key property values.
        /// </summary>
        /// <param name="instanceId">Instance id to parse.</param>
        /// <returns>Primary key property values in the order they are encountered in the instance id.</returns>
        public string[] ParseInstanceId (string instanceId)
			{
            ArgumentChecker.ThrowIfNullOrEmpty (instanceId, "instanceId");

            // StringSplitOptions.None keeps empty tokens. "A::::x" yields "A", "", "x", so the
            // token count equals the key count only when no value contains the delimiter.
            return instanceId.Split (DelimiterArray, StringSplitOptions.None);
			}

		/// <summary>
		/// Converts value of the specified primary key property of the instance to a string.
        /// Do not use this method on datatypes which underlying System type is not IConvertible.
		/// </summary>
		/// <param name="instance">Instance holding the property to output as string.</param>
		/// <param name="keyPropertyName">Name of the primary key property whose value should be converted to a string.</param>
		/// <returns>Property value as a string.</returns>
        private static string RetrieveKeyPropertyValueString (IECNamedValueContainer instance, string keyPropertyName)
			{
			ArgumentChecker.ThrowIfNull (instance, "instance");
			ArgumentChecker.ThrowIfNullOrEmpty (keyPropertyName, "keyPropertyName");

			object valueAsNativeType = null;
			IECPropertyValue propVal = instance.GetPropertyValue (keyPropertyName);
			// The checks run left to right and stop at the first failure, so TryGetNativeValue
			// only runs on a non-null primitive value.
			if (propVal == null || propVal.IsNull || ! propVal.IsPrimitive || ! propVal.TryGetNativeValue (out valueAsNativeType))
				{
				string exceptionMessage = "Value of key property '{0}' could not be retrieved. It is unset or the data type is not primitive.";
				object [] exceptionMessageArgs = new object [] { keyPropertyName };
				throw ThrowingPolicy.Apply (new EnvironmentalException (exceptionMessage, exceptionMessageArgs));
				}

			// The invariant culture keeps ids the same on every machine. For example, 1.5 always
			// becomes "1.5", never "1,5".
			return Convert.ToString (valueAsNativeType, CultureInfo.InvariantCulture);
			}

		#endregion // Instance Methods
		
		#region Properties

        /// <summary>
        /// Gets the delimiter.
        /// </summary>
        public string Delimiter { get { return m_delimiter; } }

        /// <summary>
        /// Gets the delimiter array.
        /// </summary>
        private string[] DelimiterArray { get { return m_delimiterArray; } }

        /// <summary>
        /// Gets a default instance of an instance-id-converter whose delimiter is '::'.
        /// </summary>
        public static InstanceIdConverter Default
            {
            // The check-then-assign is not atomic. Two threads may each build a converter, and the
            // last one stored wins.
            get
                {
                if (s_defaultConverter == null)
                    s_defaultConverter = new InstanceIdConverter (DEFAULT_DELIMITER);
                return s_defaultConverter;
                }
            }

		#endregion // Properties
		}
	}
