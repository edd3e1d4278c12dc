/*
 * Builds a read-only per-element breakdown of totalizing flow meter volumes. The first six
 * supported fields of the collection field list manager become read-only definitions in their
 * given order. Six columns are then bound by name: element label, element type label, and net,
 * positive, negative and total volume. The names used here (PosVolume, NegVolume, TotVolume)
 * differ from those of the per-type calculator table, so each model needs a field list named to
 * match it.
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
    public class TotalizingFlowMeterElementDetailsCollectionTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        public TotalizingFlowMeterElementDetailsCollectionTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifield = null;
            // Positional lookup needs at least six supported fields; extra fields are ignored.
            ifield = CollectionFieldListManager.SupportedFields()[0];
            // Each Add is followed by setting ReadOnly on the entry at Count - 1, the one just
            // added, so all six definitions end up read-only.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            ifield = CollectionFieldListManager.SupportedFields()[1];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            ifield = CollectionFieldListManager.SupportedFields()[2];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

            ifield = CollectionFieldListManager.SupportedFields()[3];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            
            ifield = CollectionFieldListManager.SupportedFields()[4];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            
            ifield = CollectionFieldListManager.SupportedFields()[5];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, ifield, ifield.Name));
            ((FieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            
        }

        protected override void InitializeColumnDefinitions()
        {
            // Every name here must match one of the six fields above; columns follow this list,
            // each 15 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementTypeLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NetVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PosVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NegVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TotVolume"), 15));
        }
    }
}
