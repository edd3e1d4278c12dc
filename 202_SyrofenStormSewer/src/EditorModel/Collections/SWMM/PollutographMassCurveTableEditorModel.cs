/*
 * Defines the editable table and graph for a time–mass-rate curve made of two unitized fields,
 * each shown as a 15-wide column. In the graph, time is on the bottom axis and mass rate on the
 * left. Field definitions must be built before columns, because each column looks its definition
 * up by name.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class PollutographMassCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public PollutographMassCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {}

        protected override void InitializeFieldDefinitions()
        {
            IEditField fieldTime = null;

            // The default value and the formatter both come from the field. The formatter is the
            // one named by the field's domain type.
            fieldTime = (IEditField)CollectionFieldListManager.Field("TimeMassCurve_Time");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                fieldTime,
                fieldTime.Name,
                fieldTime.DefaultValue,
                NumericPresentationManager[(fieldTime as IDomainField).FieldType.NumericFormatterName]));

            IEditField fieldMassRate = null;

            fieldMassRate = (IEditField)CollectionFieldListManager.Field("TimeMassCurve_MassRate");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                fieldMassRate,
                fieldMassRate.Name,
                fieldMassRate.DefaultValue,
                NumericPresentationManager[(fieldMassRate as IDomainField).FieldType.NumericFormatterName]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Time is the first column and mass rate the second.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeMassCurve_Time"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeMassCurve_MassRate"), 15));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];
            // The graph takes each axis's formatter from the field type, the same one the table
            // uses, so grid and graph format values alike. The variable uf is reused for the
            // second field, and each axis gets a new graph model.
            IUnitizedField uf = (IUnitizedField)this.CollectionFieldListManager.Field("TimeMassCurve_Time");
            defs[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
                uf, this.NumericPresentationManager[(uf as IDomainField).FieldType.NumericFormatterName]);
            uf = (IUnitizedField)this.CollectionFieldListManager.Field("TimeMassCurve_MassRate");
            defs[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(),
            uf, this.NumericPresentationManager[(uf as IDomainField).FieldType.NumericFormatterName]);
            return defs;
        }
    }
}
