/*
 * Defines an editable, sortable table for an evaporation curve with two unitized columns, time and
 * evaporation rate, and a graph of the same two fields. Every field definition and graph axis
 * takes its numeric formatter from the field's own domain type, so the table and the graph format
 * values alike. Time is plotted on the bottom axis and rate on the left.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Adapting.Collections.SWMM;
using Syrofen.Framework.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Framework.Application;
using Syrofen.Domain.StormSewer;


namespace Syrofen.StormSewerProduct.EditorModel.Collections.SWMM
{
    public class TimeEvaporationCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region constructors
        public TimeEvaporationCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Overrides the base setting so this table can be sorted.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        protected override void InitializeFieldDefinitions()
        {
            IEditField ief = null;

            ief = (IEditField)CollectionFieldListManager.Field("TimeEvaporationCurve_EvaporationTime");
            // Each definition takes the edit field's default value and the formatter named by its
            // domain field type.
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));

            ief = (IEditField)CollectionFieldListManager.Field("TimeEvaporationCurve_TimeSeriesEvaporationRate");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
                this, ief, ief.Name, ief.DefaultValue, NumericPresentationManager[((IDomainField)ief).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// Both columns are 15 wide and look up definitions added in InitializeFieldDefinitions, so
        /// the definitions must already exist.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("TimeEvaporationCurve_EvaporationTime"), 15));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("TimeEvaporationCurve_TimeSeriesEvaporationRate"), 15));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Exactly two entries are returned, each with its own new graph model. Index 0 is time
            // on the bottom axis and index 1 is rate on the left axis.
            IGraphFieldDefinition[] retVal = new IGraphFieldDefinition[2];

            IGraphFieldDefinition igfd = null;

            IField field = CollectionFieldListManager.Field("TimeEvaporationCurve_EvaporationTime");
            igfd = new
            UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(),
            field as IUnitizedField, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            retVal[0] = igfd;

            field = CollectionFieldListManager.Field("TimeEvaporationCurve_TimeSeriesEvaporationRate");
            igfd = new
             UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(),
             field as IUnitizedField, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            retVal[1] = igfd;

            return retVal;

        }
        #endregion Overrides
    }
}
