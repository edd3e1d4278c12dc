/*
 * Provides default values for connection properties and default file extensions for connection
 * types. Defaults set through the two-argument DefaultValue go into one static dictionary and take
 * precedence over the built-in values for as long as the process runs. The private constructor
 * keeps the class from being instantiated.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    public sealed class ConnectionPropertyHelper
    {
        private ConnectionPropertyHelper() { }

        /// <summary>
        /// Created on the first override and shared by all callers.
        /// </summary>
        static private Dictionary<ConnectionProperty, object> s_overridenDefaultValues;

        public static object DefaultValue(ConnectionProperty prop)
        {
            object retVal;

            // Overrides are checked first; an override stored as null returns null instead of the
            // built-in value.
            if (s_overridenDefaultValues != null && s_overridenDefaultValues.TryGetValue(prop, out retVal))
            {
                return retVal; 
            }

            switch (prop)
            {
                case ConnectionProperty.FileName:
                    return "";
                case ConnectionProperty.ConnectionType:
                    return ConnectionType.Jet4pt0;
                case ConnectionProperty.DatabasePassword:
                    return "";
                case ConnectionProperty.JetWorkspaceUserName:
                    return "admin";
                case ConnectionProperty.JetWorkspacePassword:
                    return "";
                case ConnectionProperty.EnableSchemaUpdate:
                    return true;
                case ConnectionProperty.ShouldUpdateCounters:
                    return true;
                case ConnectionProperty.EnableCoreSchemaUpdate:
                    return true;
                case ConnectionProperty.CheckSuccessfulCloseFlag:
                    return true;
            }
            
            // A property with no built-in value and no override throws.
            throw new ArgumentOutOfRangeException();
        }

        public static void DefaultValue(ConnectionProperty prop, object newValue)
        {
            if (s_overridenDefaultValues == null) { s_overridenDefaultValues = new Dictionary<ConnectionProperty, object>(); }

            // The indexer replaces any earlier override for the same property.
            s_overridenDefaultValues[prop] = newValue;
        }

        public static string DefaultFileExtension(ConnectionType connectionType)
        {
            switch (connectionType)
            {
                case ConnectionType.Jet4pt0:
                    return "mdb";
                case ConnectionType.Sqlite:
                    return "sqlite";
                case ConnectionType.Geodatabase:
                    // The GIS host's file geodatabase.
                    return "gdb";
            }
            
            // Only Access, Sqlite and the geodatabase have a default extension; any other type throws.
            throw new ArgumentException();
        }

        /// <summary>
        /// Removes the last case-insensitive occurrence of the type's extension and keeps any text
        /// after it. Example: Sqlite with "Data.SQLITE" finds ".sqlite" at 4 and returns "Data"; a
        /// path without the extension comes back unchanged.
        /// </summary>
        public static string GetFileNameWithNoDatabaseExtension(string path, ConnectionType connectionType)
        {
            // A connection type with no default extension throws here, before the path is
            // examined.
            string extension = "." + DefaultFileExtension(connectionType);
            int index = path.ToLowerInvariant().LastIndexOf(extension);

            if (index < 0) { return path; }

            return path.Substring(0, index) + path.Substring(index + extension.Length);
        }
    }
}
