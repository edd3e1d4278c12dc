using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Provides display text for the elements selected for the post-calculation processor.
    /// </summary>
    public class PostCalculationProcessorSelectedElementsFieldDefinition : FieldDefinition
    {
        #region Constructor

        /// <summary>
        /// Constructs a selected elements field definition.
        /// </summary>
        /// <param name="deemb">The editor model associated with this field definition.</param>
        /// <param name="aad">The field associated with this field definition.</param>
        /// <param name="asName">The name this field definition should have.</param>
        public PostCalculationProcessorSelectedElementsFieldDefinition(IElementEditorModel deemb, IField aad, String asName)
            : base(deemb, aad, asName)
        {
        }

        #endregion

        #region FieldDefinition Overrides

        /// <summary>
        /// This field is always readonly.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            // The value is a computed summary with no setter behind it, so editing is refused at
            // every position.
            return true;
        }

        /// <summary>
        /// Returns a text describing the count of selected elements.
        /// </summary>
        public override Object GetValueAt(int aposition)
        {
            // The position is ignored, so every row shows the same summary of the whole selection.
            // The cast assumes the owning editor model is a
            // PostCalculationProcessorSingleElementEditorModel; any other model makes the next
            // line throw.
            PostCalculationProcessorSingleElementEditorModel selectedElementsListViewEditorModel = EditorModel as PostCalculationProcessorSingleElementEditorModel;
            // Exactly one ID gets the singular text; zero or more than one IDs get the plural text
            // with the count filled in, so an empty selection reads as "0" items.
            if (selectedElementsListViewEditorModel.PostCalculationProcessorElement.ElementIDs.Count == 1)
            {
                return TextManager.Current["CollectionOneItem"];
            }
            else
            {
                return TextManager.Current["CollectionMoreItems",
                    selectedElementsListViewEditorModel.PostCalculationProcessorElement.ElementIDs.Count.ToString()];
            }
        }

        #endregion
    }
}
