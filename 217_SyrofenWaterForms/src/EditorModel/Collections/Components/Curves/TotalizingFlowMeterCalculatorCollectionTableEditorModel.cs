/*
 * Builds a read-only table of totalizing flow meter results per element type. The first five
 * supported fields of the collection field list manager become read-only field definitions in that
 * order. Columns are then bound by name to the element type label and the net, positive, negative
 * and total volumes. The two steps only agree if those five fields carry exactly these names.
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
    public class TotalizingFlowMeterCalculatorCollectionTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        public TotalizingFlowMeterCalculatorCollectionTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifield = null;

            // Fields are taken by position, so the manager must expose at least five supported
            // fields; any beyond the fifth get no definition.
            ifield = CollectionFieldListManager.SupportedFields()[0];
            // The definition just added is the last one in the list, which is why ReadOnly is set
            // through Count - 1 right after each Add.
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
            
        }

        protected override void InitializeColumnDefinitions()
        {
            // Columns come out in this order regardless of the field order, all 15 wide.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementTypeLabel"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NetVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PositiveVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("NegativeVolume"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TotalVolume"), 15));
        }
    }
}
