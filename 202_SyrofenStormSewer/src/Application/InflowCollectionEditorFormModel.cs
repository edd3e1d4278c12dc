/*
 * Collection editor form model for inflow collections that sorts the collection when Commit is
 * called through this type.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.StormSewer.Library;

namespace Syrofen.StormSewer.Application
{
    public class InflowCollectionEditorFormModel : StormSewerCollectionEditorFormModel
    {

        #region Constructors
        public InflowCollectionEditorFormModel(string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, int elementID, int elementTypeID, CollectionDomainFieldDefinition acfdreporting)
            : base(name, elementmodel, collectionfielddefinition, helpid, elementID, elementTypeID, acfdreporting)
        {
        }
        
        #endregion
        /// <summary>
        /// Declared with new, so it hides rather than overrides the base Commit. Only calls made
        /// through this type reach it, and it does not call the base version.
        /// </summary>
        public new void Commit(IField attribute, ICollectionFieldListManager cflm, int id)
        {
            DataTableLibrary.SortInflowCollection(attribute, cflm, id);
        }
    }
}
