using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
    {
    /// <summary>
    /// Custom implementation of <see cref="IECSchemaLocater"/> that is registered with ECObjects.ECObjects.
    /// </summary>
    internal sealed class StandardSchemaLocater : IECSchemaLocater
        {
        #region Constants

        /// <summary>
        /// Besides naming the schema, this also forms part of the embedded resource name, so
        /// changing it breaks loading.
        /// </summary>
        private const string GEO_STANDARD_CUSTOMATTRIBUTES_SCHEMA_NAME = "Geo_Standard_CustomAttributes";
        private const string GEO_APPEARANCE_SCHEMA_NAME = "Geo_Appearance";
        /// <summary>
        /// Appended after the full schema name, giving
        /// "&lt;namespace&gt;.&lt;fullname&gt;.ecschema.xml".
        /// </summary>
        private const string SCHEMA_FILEEXT = "ecschema.xml";
        
        #endregion // Constants

        #region Static fields

        /// <summary>
        /// Built lazily and without locking. Its keys decide which schemas this locater will serve.
        /// </summary>
        private static IDictionary<string, Version> s_schemaVersionLookup = null;
        // List populated the first time it is needed, once populated never changes
        private static IList<string> s_schemaFullNameList = null;
        /// <summary>
        /// Created without locking. Register and unregister depend on this being the same instance
        /// each time.
        /// </summary>
        private static StandardSchemaLocater s_singleton = null;
        
        #endregion // Static fields

        #region Fields

        /// <summary>
        /// Keyed by full schema name, so each embedded schema is deserialized at most once per
        /// locater.
        /// </summary>
        private readonly IDictionary<string, IECSchema> m_schemaCache;
        
        #endregion // Fields

        #region Constructors

        private StandardSchemaLocater()
            {
            m_schemaCache = new Dictionary<string, IECSchema>();
            }

        #endregion // Constructors
        
        #region Static methods

        /// <summary>
        /// Determines whether is the given schema a standard schema created or maintained by Geographic Services.
        /// Version is not considered during this evaluation.
        /// </summary>
        /// <param name="schemaName">Schema name to test.</param>
        /// <returns><c>true</c> if the given schema name is a standard schema; <c>false</c> otherwise.</returns>
        internal static bool IsStandardSchema (string schemaName)
            {
            ArgumentChecker.ThrowIfNullOrEmpty (schemaName, "schemaName");

            return SchemaVersionLookup.ContainsKey (schemaName);
            }

        /// <summary>
        /// Determines whether is the given full schema name identifies a standard schema created or maintained by Geographic Services.
        /// </summary>
        /// <param name="schemaFullName">Schema name to test.</param>
        /// <returns><c>true</c> if the given full schema name is a standard schema; <c>false</c> otherwise.</returns>
        internal static bool IsStandardSchemaByFullName (string schemaFullName)
            {
            ArgumentChecker.ThrowIfNullOrEmpty (schemaFullName, "schemaFullName");

            return SchemaFullNames.Contains (schemaFullName);
            }

        /// <summary>
        /// Returns full name of all schemas created or maintained by Geographic Services,
        /// that can be located by an instance of this class.
        /// </summary>
        private static IList<string> SchemaFullNames
            {
            get
                {
                // Derived from the version lookup. If the lookup is edited, this list must be
                // rebuilt to match.
                if (s_schemaFullNameList == null)
                    {
                    var schemaVersionLookup = SchemaVersionLookup;
                    var schemaFullNameList = new List<string> (schemaVersionLookup.Count);
                    foreach (var schemaVersionEntry in schemaVersionLookup)
                        {
                        string schemaFullName = BuildSchemaFullName (schemaVersionEntry.Key, schemaVersionEntry.Value);
                        schemaFullNameList.Add (schemaFullName);
                        }
                    s_schemaFullNameList = schemaFullNameList;
                    }
                return s_schemaFullNameList;
                }
            }

        /// <summary>
        /// Builds schema full name from its name and version
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="schemaVersion">Schema version.</param>
        /// <returns>Schema full name.</returns>
        private static string BuildSchemaFullName (string schemaName, Version schemaVersion)
            {
            ArgumentChecker.ThrowIfNullOrEmpty (schemaName, "schemaName");
            ArgumentChecker.ThrowIfNull (schemaVersion, "schemaVersion");

            // Only major and minor go into the name, so Version.Build and Revision have no effect.
            return ECObjects.ECObjects.FormatFullSchemaName (schemaName, schemaVersion.Major, schemaVersion.Minor);
            }

        #endregion // Static methods

        #region Instance methods - implementation of IECSchemaLocater

        /// <summary>
        /// Looks to locate the BeXmlSchema identified by the given name and version if <see cref="StandardSchemaLocater"/>.
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="versionMajor">Major version. Not relevant if <paramref name="matchType"/> is something else then <see cref="SchemaMatchType.Exact"/></param>
        /// <param name="versionMinor">Minor version. Not relevant if <paramref name="matchType"/> is something else then <see cref="SchemaMatchType.Exact"/></param>
        /// <param name="matchType">The constraint applied to the versioning requirements when locating a schema.</param>
        /// <param name="parentSchema">BeXmlSchema that referencing the schema being looked for.</param>
        /// <param name="context">An object used its implementation to decide how to search.</param>
        /// <returns>The reqested schema or <c>null</c> if not found. <c>null</c> is also returned in case the schema 
        /// name is cannot be handled by this instance.</returns>
        public IECSchema LocateSchema (string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
            {
            // Returning null for unknown names lets other registered locaters try them.
            if (! CanHandleSchema (schemaName))
                return null;

            Version schemaVersionInLocator = LookupSchemaVersion (schemaName);
            // Only the one embedded version is offered. If it does not match the request, null
            // lets other locaters answer.
            if (! ECObjects.ECObjects.SchemaVersionsMatch (matchType, versionMajor, versionMinor, schemaVersionInLocator.Major, schemaVersionInLocator.Minor))
                return null;

            return GetSchema (schemaName, schemaVersionInLocator);
            }

        /// <summary>
        /// Determines whether is this instance able to handle the given schema name.
        /// </summary>
        /// <param name="schemaName">Schema name to test.</param>
        /// <returns><c>true</c> if the given schema name can be handle; <c>false</c> otherwise.</returns>
        private static bool CanHandleSchema (string schemaName)
            {
            return SchemaVersionLookup.ContainsKey (schemaName);
            }
        
        /// <summary>
        /// Gets the priority to assign this <see cref="IECSchemaLocater"/> implementation.
        /// </summary>
        /// <param name="context">An object used by the implementation of this method to evaluate the priority.</param>
        /// <returns>The priority for this <see cref="IECSchemaLocater"/> with the given context.</returns>
        /// <remarks>
        /// This implementation always returns 1.
        /// </remarks>
        public int GetPriority (object context)
            {
            // A constant priority. The context argument is ignored.
            return 1;
            }
        
        #endregion // Instance methods - implementation of IECSchemaLocater

        #region Properties

        /// <summary>
        /// Gets an immutable instance of the standard CustomAttributes schema.
        /// </summary>
        internal IECSchema GeoStandardCustomAttributesSchema
            {
            get
                {
                string schemaName = GEO_STANDARD_CUSTOMATTRIBUTES_SCHEMA_NAME;
                Version schemaVersion = LookupSchemaVersion (schemaName);
                return GetSchema (schemaName, schemaVersion);
                }
            }

        /// <summary>
        /// Gets an immutable instance of the standard appearance schema.
        /// </summary>
        internal IECSchema GeoAppearanceSchema
            {
            get
                {
                string schemaName = GEO_APPEARANCE_SCHEMA_NAME;
                Version schemaVersion = LookupSchemaVersion (schemaName);
                return GetSchema (schemaName, schemaVersion);
                }
            }

        /// <summary>
        /// Gets the schema of the given name and version. The schema is
        /// deserialized once and store in memory. Deserialization
        /// is triggered by the first call of this method for the given
        /// schema full name.
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <param name="schemaVersion">Schema version.</param>
        /// <returns>IECSchema identified by the given names and version.</returns>
        private IECSchema GetSchema (string schemaName, Version schemaVersion)
            {
            string schemaFullName = BuildSchemaFullName (schemaName, schemaVersion);

            IECSchema schema;
            // Dictionary is not thread-safe. Two threads loading the same schema could both
            // deserialize it, and the second Add would throw.
            if (SchemaCache.TryGetValue (schemaFullName, out schema))
                return schema;
            
            schema = DeserializeSchema (schemaFullName);
            // The add happens only after successful deserialization, so a failed load is retried
            // on the next call.
            SchemaCache.Add (schemaFullName, schema);

            return schema;
            }

        /// <summary>
        /// Builds the schema resource path for the given schema name.
        /// </summary>
        /// <param name="schemaFullName">Schema full name.</param>
        /// <returns>Schema resource path.</returns>
        private static string BuildSchemaResourcePath (string schemaFullName)
            {
            // Schema resource name path has to be complete for the schema to be loaded.
            // We need to prepend assembly namespace, and full schema name, and file extension. 
            string namespaceName = typeof (StandardSchemaHelper).Namespace;
            // The resource name is namespace, full name and extension. The resource must be
            // embedded under exactly this name.
            return namespaceName + '.' + schemaFullName + '.' + SCHEMA_FILEEXT;
            }

        /// <summary>
        /// Deserializes the schema with the given full name from
        /// an embedded resource in the current assembly.
        /// </summary>
        /// <param name="schemaFullName">Schema full name.</param>
        /// <returns>IECSchema deserialized from the embedded schema representation.</returns>
        private static IECSchema DeserializeSchema (string schemaFullName)
            {
            var assembly = Assembly.GetExecutingAssembly();
            string schemaResourcePath = BuildSchemaResourcePath (schemaFullName);
            using (Stream schemaStream = assembly.GetManifestResourceStream (schemaResourcePath))
                {
                // GetManifestResourceStream returns null for an unknown name, so that case is
                // turned into SchemaNotFound.
                if (schemaStream == null)
                    throw ThrowingPolicy.Apply (new SchemaNotFound (schemaFullName, assembly.GetName().FullName));

                using (var schemaStreamReader = new ECSchemaXmlStreamReader (schemaStream))
                    {
                    IECSchema schema = schemaStreamReader.Deserialize();
                    if (schema == null)
                        throw ThrowingPolicy.Apply (new SchemaNotFound (schemaFullName, assembly.GetName().FullName));
                    return schema;
                    }
                }
            }

        /// <summary>
        /// Looks up the given schema name and returns its version as known by this instance.
        /// </summary>
        /// <param name="schemaName">Schema name.</param>
        /// <returns>Schema version.</returns>
        private static Version LookupSchemaVersion (string schemaName)
            {
            ArgumentChecker.ThrowIfNullOrEmpty (schemaName, "schemaName");

            Version schemaVersion = null;
            // A null version is treated the same as a missing entry.
            if (! SchemaVersionLookup.TryGetValue (schemaName, out schemaVersion)
                || schemaVersion == null)
                {
                string exceptionMessage = "No locateable version defined for schema {0} in StandardSchemaLocater.";
                object [] exceptionMessageArgs = new object [] { schemaName };
                throw ThrowingPolicy.Apply (new ProgrammerException (exceptionMessage, exceptionMessageArgs));
                }

            return schemaVersion;
            }

        /// <summary>
        /// Gets the schema version lookup.
        /// </summary>
        private static IDictionary<string, Version> SchemaVersionLookup
            {
            get
                {
                if (s_schemaVersionLookup == null)
                    {
                    // Each entry's version must match the embedded resource file name, or the
                    // schema fails to load.
                    s_schemaVersionLookup = new Dictionary<string, Version> (2);
                    s_schemaVersionLookup.Add (GEO_STANDARD_CUSTOMATTRIBUTES_SCHEMA_NAME, new Version (1, 0));
                    s_schemaVersionLookup.Add (GEO_APPEARANCE_SCHEMA_NAME, new Version (1, 0));
                    }
                return s_schemaVersionLookup;
                }
            }

        /// <summary>
        /// Gets the schema cache.
        /// </summary>
        private IDictionary<string, IECSchema> SchemaCache
            {
            get { return m_schemaCache; }
            }

        /// <summary>
        /// Gets the singleton instance of this class.
        /// </summary>
        internal static StandardSchemaLocater Singleton
            {
            get
                {
                if (s_singleton == null)
                    s_singleton = new StandardSchemaLocater();
                return s_singleton;
                }
            }

        #endregion // Properties
        }
    }
