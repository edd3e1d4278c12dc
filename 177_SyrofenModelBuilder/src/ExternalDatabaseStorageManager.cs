/*
 * Storage manager for a given storage file that adds nothing to StorageManagerBase.
 */
namespace Syrofen.ModelBuilder
{
    using Syrofen.Support.Storage;

    public class ExternalDatabaseStorageManager : StorageManagerBase
    {
        public ExternalDatabaseStorageManager( IStorageFile astoragefile )
            : base( astoragefile )
        {
        }
    }
}
