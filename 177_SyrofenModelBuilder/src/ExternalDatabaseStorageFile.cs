namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// An XML storage file identified by a label and a path.
    /// </summary>
    public class ExternalDatabaseStorageFile : Syrofen.Support.Storage.XmlStorageFileBase
    {
        /// <summary>
        /// Both arguments pass straight to the base class; this constructor adds no checks of its
        /// own.
        /// </summary>
        public ExternalDatabaseStorageFile(string asLabel, string astringPath)
            : base(asLabel, astringPath)
        {
        }
    }
}
