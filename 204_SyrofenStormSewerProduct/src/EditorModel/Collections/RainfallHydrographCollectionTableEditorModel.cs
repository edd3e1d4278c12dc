using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;



namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    /// <summary>
    /// CollectionElementTableEditorModelBase implementation for the Rainfall Hydrograph
    /// Time Series tables.
    /// </summary>
    public class RainfallHydrographCollectionTableEditorModel:StormSewerProductCollectionElementTableEditorModelBase
    {
        /// <summary>
        /// Construction.
        /// </summary>
        /// <param name="aicflm">The <see cref="ICollectionFieldListManager">manager</see>
        /// that provides the elements managed by this table model.</param>
        /// <param name="stringName">The <see cref="IEditorModel.Name">name</see> of
        /// this <see cref="IEditorModel">edit model</see>.</param>
        /// <param name="anpm">The <see cref="NumericPresentationManager">manager</see>
        /// that can be used to resolve <see cref="INumericFormatter">numeric
        /// presentations</see> for <see cref="IAttributeModel">attribute models</see>
        /// of type <see cref="AttributeType.Unitized"/>.</param>
        /// <param name="arguments">The <see cref="CollectionEventArgs">collection event
        /// properties</see>.</param>
        public RainfallHydrographCollectionTableEditorModel(
            ICollectionFieldListManager aicflm, string stringName,
            NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
            // Intentionally left blank.
        }

        /// <summary>Gets whether the collection supports adding elements at <b>any</b>
        /// location other than the last position (appending), <b>if</b> <see
        /// cref="AllowNew">adding elements</see> is otherwise supported.</summary>
        public override bool AllowInsert
        {
            // Rows may be inserted anywhere, not only appended, since the series is re-sorted on
            // time anyway.
            get { return true; }
        }

        /// <summary>
        /// Returns whether or not the implementing object supports sorting.
        /// </summary>
        public override bool SupportsSorting
        {
            get { return true; }
        }

        /// <summary>
        /// Initialize the <see cref="IFieldDefinition"/>s for the collection table.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Cleared first because this can run again, and adding would duplicate the fields.
            this.FieldDefinitions.Clear();
            this.AddNewDomainFieldDefinition(
                "RainfallHydrograph_Time",
                FieldDefinitionType.UnitizedDomainFieldDefinition,
                this.NumericPresentationManager[
                    NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.HydrographTime)]);
            this.AddNewDomainFieldDefinition(
                "RainfallHydrograph_Flow",
                FieldDefinitionType.UnitizedDomainFieldDefinition,
                this.NumericPresentationManager[
                    NumericFormatterLibrary.GetNumericFormatterName(
                    StandardNumericFormatters.RainDepth)]);
        }

        /// <summary>
        /// Initializes the column definitions
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            base.ColumnDefinitions.Clear();
            base.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RainfallHydrograph_Time"), 20));
            base.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("RainfallHydrograph_Flow"), 20));
        }

        /// <summary>
        /// Returns the graph field definitions used for the graph in the form
        /// </summary>
        /// <returns>The flow and time graph field definitions</returns>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] arrayGraphFieldDefinitions = new IGraphFieldDefinition[2];

            IGraphFieldDefinition newGridDefinition = null;
            // Flow (rainfall) on the left axis against time on the top axis.
            newGridDefinition = new UnitizedGraphFieldDefinition(
                AxisType.LeftAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)CollectionFieldListManager.Field("RainfallHydrograph_Flow"),
                NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RainDepth)] );
            arrayGraphFieldDefinitions[0] = newGridDefinition;

            
            newGridDefinition = new UnitizedGraphFieldDefinition(
                AxisType.TopHorizontalAxis, NewGenericCollectionGraphModel(),
                (IUnitizedField)CollectionFieldListManager.Field("RainfallHydrograph_Time"), 
                NumericPresentationManager[ NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.HydrographTime)] );

            arrayGraphFieldDefinitions[1] = newGridDefinition;

            return arrayGraphFieldDefinitions;
        }

        /// <summary>
        /// Sorts the collectionmanager based on the passed in sort order from the 
        /// sparse dimension control.
        /// </summary>
        /// <param name="acollectionmanager">Collection Manager to sort</param>
        /// <param name="ahmidcollection">Array of Id's for the already sorted collection</param>
        /// <returns>The passed in manager with its records sorted</returns>
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            // Values are read out by sorted ID before the rows are deleted, because deleting
            // invalidates those IDs.
            double[] fieldValueTimes = new double[ahmidcollection.Count];
            double[] fieldValueFlows = new double[ahmidcollection.Count];
            IEditField ufd = (IEditField)acollectionmanager.Field("RainfallHydrograph_Time");
            IEditField ufd2 = (IEditField)acollectionmanager.Field("RainfallHydrograph_Flow");

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                fieldValueTimes[i] = (double)ufd.GetValue(ahmidcollection[i]);
                fieldValueFlows[i] = (double)ufd2.GetValue(ahmidcollection[i]);
            }

            // Always delete row 0 while any remain, since indexes shift down after each delete.
            while (acollectionmanager.Count > 0)
            {
                acollectionmanager.Delete(0);
            }
            
            // Rows are re-added in sorted order; SetValue uses the new row index i, not the old
            // ID. With sorted IDs [7, 3] the values of 7 go to row 0 and those of 3 to row 1.
            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                acollectionmanager.Add();
                ufd.SetValue(i, fieldValueTimes[i]);
                ufd2.SetValue(i, fieldValueFlows[i]);
            }
            return acollectionmanager;
        }
        /// <summary>
        /// Returns the field (on which to sort) within the passed in collectionmanager
        /// </summary>
        /// <param name="acollectionmanager">Collectionmanager in which to find the sorted field</param>
        /// <returns>IField object containing the sorted field in the passed in collectionmanager</returns>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            // Rows are sorted by time.
            return acollectionmanager.Field("RainfallHydrograph_Time");
        }
    }
}
