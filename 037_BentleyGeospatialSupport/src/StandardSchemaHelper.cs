using System;
using Bentley.ECObjects;
using static Bentley.ECObjects.ECObjectsException;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
    {
    /// <summary>
    /// Helper class that keeps track of standard schemas created or maintained by 
    /// Geographic Services that are embedded into or part of the library for which
    /// this class is also part. 
    /// </summary>
    public static class StandardSchemaHelper
        {
        #region Static methods

        /// <summary>
        /// Registers the singleton instance of <see cref="StandardSchemaLocater"/> with ECObjects.ECObjects,
        /// unless it is already registered.
        /// </summary>
        public static void RegisterLocater()
            {
            // The check stops the same locater from being added twice, so repeated calls are
            // harmless.
            if (! ECObjects.ECObjects.IsSchemaLocaterRegistered (StandardSchemaLocater.Singleton))
                ECObjects.ECObjects.AddSchemaLocater (StandardSchemaLocater.Singleton);
            }

        /// <summary>
        /// Unregisters the singleton instance of <see cref="StandardSchemaLocater"/> with ECObjects.ECObjects,
        /// if it is registered.
        /// </summary>
        public static void UnregisterLocater()
            {
            // Removal is guarded, so calling this when the locater was never registered does
            // nothing.
            if (ECObjects.ECObjects.IsSchemaLocaterRegistered (StandardSchemaLocater.Singleton))
                ECObjects.ECObjects.RemoveSchemaLocater (StandardSchemaLocater.Singleton);
            }

        /// <summary>
        /// Determines whether is the given schema a standard schema created or maintained by Geographic Services.
        /// Version is not considered during this evaluation. Names are case-sensitive. 
        /// </summary>
        /// <param name="schemaName">Schema name to test.</param>
        /// <returns><c>true</c> if the given schema name is a standard schema; <c>false</c> otherwise.</returns>
        public static bool IsStandardSchema (string schemaName)
            {
            // Matching is an exact key lookup in a plain Dictionary, which is why names are
            // case-sensitive.
            return StandardSchemaLocater.IsStandardSchema (schemaName);
            }

        /// <summary>
        /// Determines whether is the given full schema name identifies a standard schema created or maintained by Geographic Services
        /// that is embedded into the same library as is this helper. 
        /// </summary>
        /// <param name="schemaFullName">Schema name to test.</param>
        /// <returns><c>true</c> if the given full schema name is an embedded schema; <c>false</c> otherwise.</returns>
        public static bool IsEmbeddedStandardSchema (string schemaFullName)
            {
            // A full name includes major and minor version, so this only matches the version
            // embedded here.
            return StandardSchemaLocater.IsStandardSchemaByFullName (schemaFullName);
            }

        #endregion // Static methods

        #region Properties

        /// <summary>
        /// Reaching this loads the schema on first use and throws SchemaNotFound if its resource is
        /// missing.
        /// </summary>
        internal static IECSchema GeoStandardCustomAttributesSchema
            {
            get { return StandardSchemaLocater.Singleton.GeoStandardCustomAttributesSchema; }
            }
        
        internal static IECSchema GeoAppearanceSchema
            {
            get { return StandardSchemaLocater.Singleton.GeoAppearanceSchema; }
            }

        #endregion // Properties
        }
    }
