using System;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.Components;
using Syrofen.StormSewer.EditorModel.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Hydraulics
{
    public class StormSewerProductOutletStructureTreeNodeModel : OutletStructureTreeNodeModelBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StormSewerProductOutletStructureTreeNodeModel"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="isPondMaker">if set to <c>true</c> [is pond maker].</param>
        /// <param name="pondMakerHandler">The pond maker handler.</param>
        public StormSewerProductOutletStructureTreeNodeModel(int type, Object identifier, IStructureTreeNodeModel parent, bool isPondMaker, IPondMakerHandler pondMakerHandler)
            : base(type, identifier, parent, isPondMaker, pondMakerHandler)
        { }

        #endregion

        /// <summary>
        /// id must be the structure GUID as a string, and Parent must be a composite outlet
        /// structure node, or the casts fail.
        /// </summary>
        public override Framework.Adapting.IPropertyGridEditorModel PropertyGridEditorModelFor(object id)
        {
            // The GUID is resolved to its current row index, so the editor follows the row
            // position at the time it is created.
            int index = IndexForGuid((string)id);

            // The parent composite node supplies the composite ID, used as parentId, and the
            // shared presentation and application models. The index of the GUID in the outlet
            // structure collection becomes this model's row.
            return new StormSewerProductOutletStructurePropertyGridEditorModel((int)((ICompositeOutletStructureTreeNodeModel)Parent).Identifier,
                index,
                OutletStructureCollection,
                "OutletStructureList",
                ((ICompositeOutletStructureTreeNodeModel)Parent).NumericPresentationManager,
                ((ICompositeOutletStructureTreeNodeModel)Parent).DomainApplicationModel,
                IsPondMaker);
        }
    }
}
