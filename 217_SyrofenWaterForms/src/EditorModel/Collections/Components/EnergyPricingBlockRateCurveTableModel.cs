/*
 * Builds a two-column table editor for a block rate curve collection, with energy use and energy
 * price as its rows' fields. InitializeFieldDefinitions turns both fields from the collection
 * field list manager into unitized definitions. InitializeColumnDefinitions then shows each one as
 * a column of width 20, finding the definitions by the same names, so a column only resolves if
 * its field definition has been built.
 */
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
    public class EnergyPricingBlockRateCurveTableModel: WaterCollectionElementTableEditorModelBase
    {
        public EnergyPricingBlockRateCurveTableModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BlockRateCurve_EnergyUse"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("BlockRateCurve_EnergyPrice"), 20));
        }

        protected override void InitializeFieldDefinitions()
        {
            // Clearing first means a second run rebuilds the two definitions instead of adding
            // duplicates.
            FieldDefinitions.Clear();

            IEditField field = CollectionFieldListManager.Field("BlockRateCurve_EnergyUse") as IEditField;
            // The value formatter is chosen by the numeric formatter name on the field's own
            // domain type, so display units follow that field's setup.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("BlockRateCurve_EnergyPrice") as IEditField;
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, this.NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }

    }
}
