/*
 * Tells where a data source is stored: file, folder, DSN file, or not file-based.
 */
namespace Syrofen.SCADA.Domain
{
    public enum DataSourceFileType
    {
        File,
        Folder,
        DSNFile,
        NotFileBased
    }
}
