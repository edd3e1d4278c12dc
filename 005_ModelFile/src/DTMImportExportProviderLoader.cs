/*
 * Constructing this type creates an MX provider, which registers itself with the DTM import/export
 * manager, unless a provider named MXProduct is already registered.
 */
using Bentley.Civil.DTM.ImportExport;
using Bentley.Civil.DTM;

[DTMImportExportProviderAttribute(Name = "MXShared",
Description = "MX", FileFilter = "*.fil",
CanImport = true, CanExport = true)]
class DTMImportExportProviderLoader
{
    MXDTMImportExportProvider m_provider;

    public DTMImportExportProviderLoader()
    {
        if (!DTMImportExportManager.Instance.ProviderExists("MXProduct"))
        {
            m_provider = new MXDTMImportExportProvider();
        }
    }
}
