/*
 * Table editor for the time and flow rows of one inflow hydrograph, the nested model that the
 * inflow hydrograph field definition creates for each hydrograph load. It reports a multi-row
 * layout with sorting enabled and builds unit-aware field definitions whose formatter comes from
 * each field's own type. It adds one 15-wide column per field and defines a two-series graph.
 * Sorting is keyed on time and rewrites the rows in sorted order.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class InflowHydrographListCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        #region Constructors

        public InflowHydrographListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }

        #endregion

        #region Public Properties

        public override CollectionType CollectionType
        {
            get { return CollectionType.MultiRow; }
        }

        public override bool SupportsSorting
        {
            get { return true; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Each field must implement both IEditField and IDomainField, or the casts throw. The
        /// formatter name comes from the field's FieldType.NumericFormatterName, so changing a
        /// field's type changes which formatter the table uses without any edit here.
        /// </summary>
        override protected void InitializeFieldDefinitions()
        {
            IField field = null;

            field = CollectionFieldListManager.Field("InflowHydrographList_HydrographTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));

            field = CollectionFieldListManager.Field("InflowHydrographList_HydrographFlow");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]));
        }

        /// <summary>
        /// The column names must match the field names registered just above, because
        /// FieldDefinitionNamed looks the definitions up by name.
        /// </summary>
        override protected void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("InflowHydrographList_HydrographTime"),
                15));

            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("InflowHydrographList_HydrographFlow"),
                15));
        }

        /// <summary>
        /// Time goes in slot 0 on the LeftAxis and flow in slot 1 on UpperLeft. Here the formatter
        /// names come from NumericFormatterLibrary rather than from the field types used by the
        /// table columns.
        /// </summary>
        override protected IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] graphfielddefinitionsReturn = new IGraphFieldDefinition[2];

            IGraphFieldDefinition graphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("InflowHydrographList_HydrographTime"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);
            graphfielddefinitionsReturn[0] = graphfielddefinition;

            graphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.UpperLeft, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("InflowHydrographList_HydrographFlow"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow)]);
            graphfielddefinitionsReturn[1] = graphfielddefinition;

            return graphfielddefinitionsReturn;
        }

        /// <summary>
        /// adblincrement and ideffieldIncrement hold and access the flow field. The values are read
        /// in ahmidcollection order, the manager is cleared, and rows are re-added and set by
        /// position, so an empty ID collection leaves the manager empty.
        /// </summary>
        override protected ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            double[] adbltime = new double[ahmidcollection.Count];
            double[] adblincrement = new double[ahmidcollection.Count];
            IEditField ideffieldTime = (IEditField)acollectionmanager.Field("InflowHydrographList_HydrographTime");
            IEditField ideffieldIncrement = (IEditField)acollectionmanager.Field("InflowHydrographList_HydrographFlow");


            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                adbltime[i] = (double)ideffieldTime.GetValue(ahmidcollection[i]);
                adblincrement[i] = (double)ideffieldIncrement.GetValue(ahmidcollection[i]);
            }

            // Both arrays must be filled before this point, because after Clear the original rows
            // can no longer be read.
            acollectionmanager.Clear();

            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                acollectionmanager.Add();

                ideffieldTime.SetValue(i, adbltime[i]);
                ideffieldIncrement.SetValue(i, adblincrement[i]);
            }
            return acollectionmanager;
        }

        /// <summary>
        /// Sorting is keyed on hydrograph time.
        /// </summary>
        override protected IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("InflowHydrographList_HydrographTime");
        }
        #endregion
    }
}
