using System;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    /// <summary>
    /// Consolidates the information required to establish the context
    /// needed to activate a compatible IModel Engine
    /// </summary>
    public class IModelEngineContext
    {
        /// <summary>
        /// All members start null except UseAnyEngineAvailableIfNotFound, which defaults to true.
        /// </summary>
        public IModelEngineContext()
        {
        }

        /// <summary>
        /// Actual engine name,
        /// e.g. "IModelEngineForHAndH", "MicroStation"
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Version of the engine being requested.
        /// E.g. 8.11.7
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Identifies the plug-in to be activated.
        /// </summary>
        public string PlugInId { get; set; }

        /// <summary>
        /// Path of the plug-in assembly.
        /// </summary>
        public string PlugInAssemblyPath { get; set; }

        /// <summary>
        /// Whether to settle for a different version of the Engine
        /// if the one indicated by Version isn't found.
        /// </summary>
        private bool useAnyEngineAvailableIfNotFound = true;
        /// <summary>
        /// Defaults to true, so a missing Version falls back to another engine unless this is set
        /// to false.
        /// </summary>
        public bool UseAnyEngineAvailableIfNotFound { get { return useAnyEngineAvailableIfNotFound; } set { useAnyEngineAvailableIfNotFound = value; } }

        /// <summary>
        /// Returns a shell IModelEngineContext set to use the HAndH
        /// IModel Engine.
        /// </summary>
        public static IModelEngineContext NewSyrofenEngineContext()
        {
            // Fills only Name and Version; PlugInId and PlugInAssemblyPath must still be set by
            // the caller.
            var ctx = new IModelEngineContext()
                {
                    Name = "IModelEngineForHAndH",
                    Version = new Version(8, 11, 7)
                };
            return ctx;
        }

        /// <summary>
        /// Returns a shell IModelEngineContext set to use the
        /// IModel Engine against version 8.11.7 of
        /// MicroStation
        /// </summary>
        public static IModelEngineContext NewUstn8_11_7EngineContext()
        {
            var ctx = new IModelEngineContext()
            {
                Name = "MicroStation",
                Version = new Version(8, 11, 7)
            };
            return ctx;
        }

        /// <summary>
        /// Returns a shell IModelEngineContext set to use the
        /// IModel Engine against version 8.11.9 of
        /// MicroStation
        /// </summary>
        public static IModelEngineContext NewUstn8_11_9EngineContext()
        {
            var ctx = new IModelEngineContext()
            {
                Name = "MicroStation",
                Version = new Version(8, 11, 9)
            };
            return ctx;
        }
    }
}
