/*
 * Defines the weir submergence table as the pair WeirSubmergenceTable_HwTwRatio and
 * WeirSubmergenceTable_QMultiplier. Each field is wrapped in a unitized field definition that uses
 * the formatter its field type names. The same pair is shown as two columns of width 20 and
 * graphed with the ratio on the bottom axis and the multiplier on the left axis. Columns look up
 * field definitions by name, so the field definitions must exist before the columns are built.
 */
using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class WeirSubmergenceTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
         public WeirSubmergenceTableEditorModel(ICollectionFieldListManager aicflm, 
            string stringName,
            NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("WeirSubmergenceTable_HwTwRatio");
            // Each field must implement both IEditField and IDomainField; otherwise an as-cast
            // yields null and the member access throws.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("WeirSubmergenceTable_QMultiplier");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Column order follows the order given here, ratio first and multiplier second,
            // matching the graph's bottom and left axes.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WeirSubmergenceTable_HwTwRatio"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WeirSubmergenceTable_QMultiplier"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
            IUnitizedField ufield;

            // The field must also implement IUnitizedField; if it does not, ufield is null and the
            // IDomainField cast in the formatter lookup throws.
            ufield = CollectionFieldListManager.Field("WeirSubmergenceTable_HwTwRatio") as IUnitizedField;
            definitions[0] = new StormSewerUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                ufield,
                NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            ufield = CollectionFieldListManager.Field("WeirSubmergenceTable_QMultiplier") as IUnitizedField;
            definitions[1] = new StormSewerUnitizedGraphFieldDefinition(AxisType.LeftAxis,
                                        NewGenericCollectionGraphModel(),
                                        ufield,
                                        NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            // Always exactly two definitions, ordered bottom axis then left axis.
            return definitions;
        }
    }
}
