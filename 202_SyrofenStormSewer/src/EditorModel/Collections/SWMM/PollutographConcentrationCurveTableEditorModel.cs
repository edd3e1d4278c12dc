/*
 * Defines the editable table and graph for a time–concentration curve made of two unitized fields,
 * time and concentration. Each field is shown as a 15-wide column and plotted, with time on the
 * bottom axis and concentration on the left axis. Field definitions must exist before the columns
 * are built, because the columns look them up by name.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class PollutographConcentrationCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public PollutographConcentrationCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {}

        protected override void InitializeFieldDefinitions()
        {
            IEditField fieldTime = null;

            // The default value comes from the field itself. The numeric formatter is the one
            // named by the field's domain type, looked up in the numeric presentation manager.
            fieldTime = (IEditField)CollectionFieldListManager.Field("TimeConcentrationCurve_Time");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                fieldTime,
                fieldTime.Name,
                fieldTime.DefaultValue,
                NumericPresentationManager[(fieldTime as IDomainField).FieldType.NumericFormatterName]));

            IEditField fieldConcentration = null;

            // Uses the same pattern as the time field, so concentration gets its own default value
            // and its own type-named formatter.
            fieldConcentration = (IEditField)CollectionFieldListManager.Field("TimeConcentrationCurve_Concentration");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
                fieldConcentration,
                fieldConcentration.Name,
                fieldConcentration.DefaultValue,
                NumericPresentationManager[(fieldConcentration as IDomainField).FieldType.NumericFormatterName]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // The order of the columns sets the grid order: time first, then concentration.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeConcentrationCurve_Time"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeConcentrationCurve_Concentration"), 15));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];
            // The graph uses the fixed standard formatters TimeLarge and Concentration, not the
            // field-type formatters used by the table. Grid and graph can therefore format values
            // differently when those formatter names differ. Each axis gets its own new generic
            // collection graph model.
            defs[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)this.CollectionFieldListManager.Field("TimeConcentrationCurve_Time"),
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeLarge)]);
            defs[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)this.CollectionFieldListManager.Field("TimeConcentrationCurve_Concentration"),
                this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Concentration)]);
            return defs;
        }
    }
}
