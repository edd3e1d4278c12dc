/*
 * Registers one DocumentProcessorPlugin instance with the extensions directory when the loader is
 * initialized.
 */
using Bentley.Orchestration.Extensibility;

namespace Bentley.Map.Mobile.ICS.Plugin
{
    public class MyPluginLoader : IExtensionLoader
    {
        public void Initialize()
        {
            ExtensionsDirectory.RegisterExtensionObject(new System.Guid("BEB59C1C-3197-452A-B2C3-0AE99185BEA9"), new DocumentProcessorPlugin());
        }
    }
}
