/*
 * Models a flow–depth curve for a pump as a table and a graph. Flow and depth fields are wrapped
 * in unitized definitions using the Flow and Length formatters, and columns are bound to them by
 * name. GraphFieldDefinitions plots the same two fields, flow on the bottom axis and depth on the
 * left, each with its own new generic collection graph model.
 */
#region

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
    public class PumpFlowDepthCurveTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        public PumpFlowDepthCurveTableEditorModel
            (ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        protected override void InitializeFieldDefinitions()
        {
            IField ifield = null;
            ifield = CollectionFieldListManager.Field("PumpFlowDepthCurve_Flow");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]));

            ifield = CollectionFieldListManager.Field("PumpFlowDepthCurve_Depth");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ifield, ifield.Name, ((IEditField)ifield).DefaultValue,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)]));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpFlowDepthCurve_Flow"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PumpFlowDepthCurve_Depth"), 15));
        }

        /// <summary>
        /// Returns exactly two entries: index 0 for the bottom axis and index 1 for the left axis,
        /// matching the order of the table columns.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] graphFieldDefinitions = new IGraphFieldDefinition[2];

            // The as cast yields null if the field is not an IUnitizedField, and that value is
            // passed straight into the graph definition.
            IUnitizedField channelcrossiufield = CollectionFieldListManager.Field("PumpFlowDepthCurve_Flow") as IUnitizedField;
            graphFieldDefinitions[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), channelcrossiufield,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);

            IUnitizedField channelvelocityiurield = CollectionFieldListManager.Field("PumpFlowDepthCurve_Depth") as IUnitizedField;
            // Depth uses the Length formatter, the same one as its table column, so graph and grid
            // show depth in the same units.
            graphFieldDefinitions[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), channelvelocityiurield,
                NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Length)]);

            return graphFieldDefinitions;
        }
    }
}
