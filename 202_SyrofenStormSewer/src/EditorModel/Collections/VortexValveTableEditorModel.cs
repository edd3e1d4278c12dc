/*
 * Defines the vortex valve head/flow table. Each of the two collection fields is wrapped in a
 * unitized field definition that carries the numeric formatter its field type names. The fields
 * are then shown as two columns and graphed against each other. The base class drives the three
 * overrides, and the columns look up field definitions by name, so the fields must be added first.
 * The head and flow formatters are kept so callers can ask which unit each column displays.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class VortexValveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Set only by InitializeFieldDefinitions, so GetHeadUnit and GetFlowUnit throw a
        /// NullReferenceException if they are called before it runs.
        /// </summary>
        private NumericFormatter _HeadFormatter;
        private NumericFormatter _FlowFormatter;

        public VortexValveTableEditorModel(ICollectionFieldListManager aicflm, 
            string stringName,
            NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        /// <summary>
        /// Asks the current conversion manager for the index of the head formatter's display unit,
        /// so the result follows whatever unit that formatter is displaying at the time of the
        /// call.
        /// </summary>
        public UnitConversionManager.UnitIndex GetHeadUnit()
        {
            return UnitConversionManager.Current.UnitIndexFor(_HeadFormatter.DisplayUnit);
        }

        public UnitConversionManager.UnitIndex GetFlowUnit()
        {
            return UnitConversionManager.Current.UnitIndexFor(_FlowFormatter.DisplayUnit);
        }            

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("HeadFlowCurve_Head");
            // The formatter is picked by the name the field's type declares; if the field is not
            // an IDomainField, the cast yields null and this line throws.
            _HeadFormatter = NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName];
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue , _HeadFormatter));

            field = CollectionFieldListManager.Field("HeadFlowCurve_Flow");
            _FlowFormatter = NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName];
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, (field as IEditField).DefaultValue, _FlowFormatter));
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_Head"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HeadFlowCurve_Flow"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions() 
        {
            IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
            IUnitizedField ufield;
            
            // Flow goes on the bottom axis and head on the left axis, the reverse of the column
            // order; the formatters are looked up again here instead of reusing the cached ones.
            ufield = CollectionFieldListManager.Field("HeadFlowCurve_Flow") as IUnitizedField;
            definitions[0] = new StormSewerUnitizedGraphFieldDefinition(AxisType.BottomAxis,
                NewGenericCollectionGraphModel(),
                ufield,
                NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            ufield = CollectionFieldListManager.Field("HeadFlowCurve_Head") as IUnitizedField;
            definitions[1] = new StormSewerUnitizedGraphFieldDefinition(AxisType.LeftAxis,
                                        NewGenericCollectionGraphModel(), 
                                        ufield, 
                                        NumericPresentationManager[(ufield as IDomainField).FieldType.NumericFormatterName]);

            return definitions;
        }
    }
}
