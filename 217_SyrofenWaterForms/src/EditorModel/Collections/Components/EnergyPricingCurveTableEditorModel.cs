/*
 * Describes the editor for an energy price curve, a collection of time-from-start and energy price
 * rows. Field definitions and columns are built from the same two collection fields, and the graph
 * plots time on the bottom axis against price on the left. Rows can be added, inserted, edited and
 * removed. Sorting, row reordering and column relabeling or reordering are all turned off.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components
{
    public class EnergyPricingCurveTableEditorModel : WaterCollectionElementTableEditorModelBase
    {
        #region Constructors

        public EnergyPricingCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }

        #endregion

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// With row reordering and sorting both off, the grid keeps the rows in collection order.
        /// </summary>
        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSorting
        {
            get
            {
                return false;
            }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public override bool AllowInsert
        {
            get { return true; }
        }

        /// <summary>
        /// The field's own name and default value are passed through, and the formatter comes from
        /// the name its domain field type carries, so each field must implement both IEditField and
        /// IDomainField.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {  
            IEditField field = null;
            
            field = (IEditField)CollectionFieldListManager.Field("EnergyPriceCurve_TimeFromStart");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = (IEditField)CollectionFieldListManager.Field("EnergyPriceCurve_EnergyPrice");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, field.DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Looked up by name, so these must match the field names used in
        /// InitializeFieldDefinitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyPriceCurve_TimeFromStart"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("EnergyPriceCurve_EnergyPrice"), 20));
        }

        /// <summary>
        /// Builds one graph definition per axis in the same order as the columns: index 0 is the
        /// time axis and index 1 the price axis. Here the fields are read as IUnitizedField rather
        /// than IEditField.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IUnitizedField field;
            IGraphFieldDefinition[] graphFieldDefs = new IGraphFieldDefinition[2];
           
            field = (IUnitizedField)CollectionFieldListManager.Field("EnergyPriceCurve_TimeFromStart");
            graphFieldDefs[0] = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), field, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            
            field = (IUnitizedField)CollectionFieldListManager.Field("EnergyPriceCurve_EnergyPrice");
            graphFieldDefs[1] = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), field, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);

            return graphFieldDefs;
        }
    }
}
