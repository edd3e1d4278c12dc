/*
 * Shows a two-column table of the selected totalizing flow meter elements, built from the first
 * two supported fields of the collection field list manager. Unlike the sibling totalizing tables,
 * its definitions are not marked read-only and its columns are bound by list position instead of
 * by name.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves
{
    public class TotalizingFlowMeterSelectedElementCollectionTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        public TotalizingFlowMeterSelectedElementCollectionTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifield = null;
            ifield = CollectionFieldListManager.SupportedFields()[0];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));

            ifield = CollectionFieldListManager.SupportedFields()[1];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Column order follows field order directly, so index 0 and 1 must be the two
            // definitions just added.
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
            ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 15));
        }
    }
}
