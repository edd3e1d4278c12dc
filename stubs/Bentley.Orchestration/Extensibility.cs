// Stand-in for the maker's orchestration framework (Bentley.Orchestration): the extension loader
// contract, the directory in which loaders register their extension objects by id, and the CAD
// (MicroStation) processor's constants.
using System;
using System.Collections.Generic;

namespace Bentley.Orchestration.Extensibility
{
    /// <summary>Created by the framework when it loads an extension assembly.</summary>
    public interface IExtensionLoader
    {
        void Initialize();
    }

    public static class ExtensionsDirectory
    {
        private static readonly Dictionary<Guid, object> s_objects = new Dictionary<Guid, object>();

        /// <summary>Registers (or replaces) the extension object under its id.</summary>
        public static void RegisterExtensionObject(Guid id, object extension)
        {
            lock (s_objects)
                s_objects[id] = extension;
        }

        /// <summary>The object registered under the id, or null.</summary>
        public static object GetExtensionObject(Guid id)
        {
            lock (s_objects)
                return s_objects.TryGetValue(id, out object extension) ? extension : null;
        }
    }
}

namespace Bentley.Orchestration.MSProcessor
{
    public static class MSPConstants
    {
        /// <summary>Folder of the key-in files injected around i-model events (ends with a separator).</summary>
        public const string IModelKeyinInjectionPath = @"[PASInstallDir]iModelKeyins\";

        /// <summary>Extension of a package i-model.</summary>
        public const string IModelExt = ".imodel";
    }
}
