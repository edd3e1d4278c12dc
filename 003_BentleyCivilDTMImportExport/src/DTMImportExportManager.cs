using System.Collections.Generic;
using Bentley.Civil.BCSystem;

namespace Bentley.Civil.DTM.ImportExport
{
    /// <summary>
    /// The terrain import/export providers of the process: the LandXML provider built in here, and
    /// the providers that plug-in classes marked with DTMImportExportProviderAttribute register when
    /// the plug-in manager creates them.
    /// </summary>
    public sealed class DTMImportExportManager
    {
        private static DTMImportExportManager s_instance;

        private readonly List<DTMImportExportProvider> m_providers = new List<DTMImportExportProvider>();

        private DTMImportExportManager()
        {
            RegisterProvider(new LandXMLDTMImportExportProvider());
        }

        public static DTMImportExportManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // Set before the plug-ins load, since their constructors ask this instance.
                    s_instance = new DTMImportExportManager();
                    if (!PlugInManager.HasLoader)
                    {
                        PlugInManager.Initialize(new DTMImportExportProviderLoader());
                    }
                    PlugInManager.Instance.InstantiatePlugIns(typeof(DTMImportExportProviderAttribute));
                }
                return s_instance;
            }
        }

        /// <summary>
        /// A second provider of a name already registered is not added.
        /// </summary>
        public void RegisterProvider(DTMImportExportProvider provider)
        {
            if (!ProviderExists(provider.Name))
            {
                m_providers.Add(provider);
            }
        }

        public bool ProviderExists(string name)
        {
            return GetProvider(name) != null;
        }

        public DTMImportExportProvider GetProvider(string name)
        {
            foreach (DTMImportExportProvider provider in m_providers)
            {
                if (provider.Name == name)
                {
                    return provider;
                }
            }
            return null;
        }
    }
}
