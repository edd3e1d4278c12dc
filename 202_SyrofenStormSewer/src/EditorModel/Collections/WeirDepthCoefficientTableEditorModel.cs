/*
 * Defines the weir depth/coefficient table. The two collection fields become unitized field
 * definitions, each using the formatter its field type names. They are shown as two columns of
 * width 20 and plotted with depth on the bottom axis and coefficient on the left axis. Columns
 * resolve field definitions by name, so InitializeFieldDefinitions has to run before
 * InitializeColumnDefinitions.
 */
using Syrofen.StormSewer.EditorModel;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Adapting;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class WeirDepthCoefficientTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public WeirDepthCoefficientTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
            NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("WeirDepthCoefficientTable_WeirDepth");
            // The default comes from the field's IEditField side and the formatter name from its
            // IDomainField type; if the field lacks either interface, the cast gives null and the
            // line throws.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("WeirDepthCoefficientTable_WeirCoefficient");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // The names passed here must match the ones the field definitions were created under,
            // so a renamed field has to change in every method.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WeirDepthCoefficientTable_WeirDepth"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("WeirDepthCoefficientTable_WeirCoefficient"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Index 0 becomes the horizontal series and index 1 the vertical series; each gets its
            // own new graph model.
            IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
            IUnitizedField ufield;

            ufield = CollectionFieldListManager.Field("WeirDepthCoefficientTable_WeirDepth") as IUnitizedField;
            definitions[0] = new StormSewerUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                ufield,
                NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            ufield = CollectionFieldListManager.Field("WeirDepthCoefficientTable_WeirCoefficient") as IUnitizedField;
            definitions[1] = new StormSewerUnitizedGraphFieldDefinition(AxisType.LeftAxis,
                                        NewGenericCollectionGraphModel(),
                                        ufield,
                                        NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            return definitions;
        }
    }
}
