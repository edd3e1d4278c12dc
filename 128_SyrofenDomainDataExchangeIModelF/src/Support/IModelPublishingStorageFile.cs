/*
 * Declares an XML storage file type that adds no members and only passes its label and path to
 * XmlStorageFileBase.
 */
using Syrofen.Support.Storage;

namespace Syrofen.Domain.DataExchange.IModel.Forms.Support
{
    public class IModelPublishingStorageFile : XmlStorageFileBase
    {
        public IModelPublishingStorageFile(string asLabel, string astringPath) : base(asLabel, astringPath)
        {
        }
    }
}
