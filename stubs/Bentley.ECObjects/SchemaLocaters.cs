// Stand-in for the maker's EC object model, continued: schema locaters (sources of schemas by name
// and version, asked in order of priority), full schema names, the installed types and the
// object model's own exceptions.
using System;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Schema
{
    /// <summary>How a located schema's version must match the one asked for.</summary>
    public enum SchemaMatchType
    {
        Exact,
        LatestCompatible,
        Latest
    }

    /// <summary>A source of schemas; answers null for a schema it does not hold.</summary>
    public interface IECSchemaLocater
    {
        IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context);
        int GetPriority(object context);
    }
}

namespace Bentley.ECObjects
{
    public static partial class ECObjects
    {
        private static readonly List<IECSchemaLocater> s_locaters = new List<IECSchemaLocater>();
        private static readonly Dictionary<string, IECType> s_installedTypes = new Dictionary<string, IECType>();

        /// <summary>"Name.MM.mm".</summary>
        public static string FormatFullSchemaName(string schemaName, int versionMajor, int versionMinor)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2:00}", schemaName, versionMajor, versionMinor);
        }

        /// <summary>Splits "Name.MM.mm" into its parts; a name without a version gets 0.0.</summary>
        public static void ParseFullSchemaName(string fullName, out string schemaName, out int versionMajor, out int versionMinor)
        {
            string[] parts = fullName.Split('.');
            versionMajor = 0;
            versionMinor = 0;
            if (parts.Length >= 3 && int.TryParse(parts[parts.Length - 2], NumberStyles.Integer, CultureInfo.InvariantCulture, out versionMajor)
                && int.TryParse(parts[parts.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out versionMinor))
            {
                schemaName = string.Join(".", parts, 0, parts.Length - 2);
                return;
            }
            versionMajor = 0;
            versionMinor = 0;
            schemaName = fullName;
        }

        /// <summary>Splits "prefix:Class" into the class name and the prefix (empty without one).</summary>
        public static void ParseClassName(out string className, out string schemaNameOrPrefix, string fullClassName)
        {
            int colon = fullClassName.IndexOf(':');
            if (colon < 0)
            {
                className = fullClassName;
                schemaNameOrPrefix = string.Empty;
                return;
            }
            schemaNameOrPrefix = fullClassName.Substring(0, colon);
            className = fullClassName.Substring(colon + 1);
        }

        /// <summary>Exact: the same version; latest compatible: the same major, a minor as high or higher; latest: any.</summary>
        public static bool SchemaVersionsMatch(SchemaMatchType matchType, int desiredMajor, int desiredMinor, int availableMajor, int availableMinor)
        {
            switch (matchType)
            {
                case SchemaMatchType.Exact:
                    return desiredMajor == availableMajor && desiredMinor == availableMinor;
                case SchemaMatchType.LatestCompatible:
                    return desiredMajor == availableMajor && availableMinor >= desiredMinor;
                default:
                    return true;
            }
        }

        public static bool IsSchemaLocaterRegistered(IECSchemaLocater locater)
        {
            lock (s_locaters)
                return s_locaters.Contains(locater);
        }

        public static void AddSchemaLocater(IECSchemaLocater locater)
        {
            lock (s_locaters)
                s_locaters.Add(locater);
        }

        public static void RemoveSchemaLocater(IECSchemaLocater locater)
        {
            lock (s_locaters)
                s_locaters.Remove(locater);
        }

        /// <summary>Asks the registered locaters, highest priority first; null when none holds the schema.</summary>
        public static IECSchema LocateSchema(string schemaName, int versionMajor, int versionMinor, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            List<IECSchemaLocater> locaters;
            lock (s_locaters)
                locaters = new List<IECSchemaLocater>(s_locaters);
            locaters.Sort((a, b) => b.GetPriority(context).CompareTo(a.GetPriority(context)));
            foreach (IECSchemaLocater locater in locaters)
            {
                IECSchema schema = locater.LocateSchema(schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
                if (schema != null)
                    return schema;
            }
            return null;
        }

        /// <summary>Locates a schema by its full name ("Name.MM.mm").</summary>
        public static IECSchema LocateSchema(string fullSchemaName, SchemaMatchType matchType, IECSchema parentSchema, object context)
        {
            string schemaName;
            int versionMajor, versionMinor;
            ParseFullSchemaName(fullSchemaName, out schemaName, out versionMajor, out versionMinor);
            return LocateSchema(schemaName, versionMajor, versionMinor, matchType, parentSchema, context);
        }

        public static void AddInstalledType(string name, IECType type)
        {
            lock (s_installedTypes)
                s_installedTypes[name] = type;
        }

        /// <summary>The installed type of that name, or null.</summary>
        public static IECType GetInstalledType(string name)
        {
            IECType type;
            lock (s_installedTypes)
                return s_installedTypes.TryGetValue(name, out type) ? type : null;
        }
    }

    /// <summary>A failure of the EC object model; its kinds are nested.</summary>
    [Serializable]
    public class ECObjectsException : ApplicationException
    {
        public ECObjectsException(string message) : base(message) { }
        public ECObjectsException(string message, Exception innerException) : base(message, innerException) { }

        [Serializable]
        public class SchemaNotFound : ECObjectsException
        {
            public SchemaNotFound(string schemaFullName, string where)
                : base(string.Format(CultureInfo.CurrentCulture, "Schema {0} not found in {1}.", schemaFullName, where)) { }
        }

        [Serializable]
        public class CantConvert : ECObjectsException
        {
            public CantConvert(string fromType, string toType)
                : base(string.Format(CultureInfo.CurrentCulture, "Can't convert {0} to {1}.", fromType, toType)) { }
        }

        [Serializable]
        public class ArgumentError : ECObjectsException
        {
            public ArgumentError(string messageKey, string argumentName)
                : base(messageKey + ": " + argumentName) { }
        }
    }
}
