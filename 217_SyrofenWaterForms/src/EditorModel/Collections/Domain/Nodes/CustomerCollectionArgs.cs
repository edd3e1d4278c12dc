/*
 * Event arguments for customer collection editors: they pass the application model to the base and
 * keep the collection field, set once in the constructor.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Domain.Nodes
{
    public class CustomerCollectionArgs : CollectionEventArgs
    {
        public CustomerCollectionArgs(IApplicationModel applicationModel, IField collectionField)
            : base(applicationModel)
        {
            CollectionField = collectionField;
        }

        public IField CollectionField { get; private set; }
    }
}
