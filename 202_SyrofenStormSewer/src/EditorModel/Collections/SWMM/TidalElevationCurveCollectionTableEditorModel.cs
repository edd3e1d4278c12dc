/*
 * Edits a tidal curve of time and elevation pairs, shown as two 20-wide columns and a graph, and
 * turns on sorting. Field and column setup clear their lists first, so running either again
 * rebuilds the list rather than appending to it. GetFieldToSort returns tide time as the sort
 * field. ApplySort rewrites the collection's rows in the order of the ID collection it receives.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.SWMM
{
    public class TidalElevationCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public TidalElevationCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }

        /// <summary>
        /// Turns sorting on for this table; the two sort overrides at the end supply the sort field
        /// and the reordering.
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
            FieldDefinitions.Clear();
            // Fixed standard formatters are used here, TimeLarge for time and SmallDistance for
            // elevation, and the graph below uses the same ones.
            AddNewDomainFieldDefinition("TimeElevationCurve_TideTime", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeLarge)]);
            AddNewDomainFieldDefinition("TimeElevationCurve_TideElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallDistance)]);
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeElevationCurve_TideTime"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("TimeElevationCurve_TideElevation"), 20));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] defs = new IGraphFieldDefinition[2];
            IGraphFieldDefinition def = null;

            // The array holds elevation first, on the left axis, and time second, on the bottom
            // axis.
            def = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("TimeElevationCurve_TideElevation"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.SmallDistance)]);
            defs[0] = def;
            def = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("TimeElevationCurve_TideTime"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeLarge)]);
            defs[1] = def;

            return defs;
        }

        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            // Values are copied out before the Clear below, because the rows they are read from no
            // longer exist afterwards. For example, if the ID collection lists an element with
            // time 1.0 before one with time 3.0, row 0 gets 1.0 and row 1 gets 3.0, whatever
            // positions they held before.
            double[] timeValues = new double[ahmidcollection.Count];
            double[] elevationValues = new double[ahmidcollection.Count];

            IEditField fieldTime = (IEditField)acollectionmanager.Field("TimeElevationCurve_TideTime");
            IEditField fieldElevation = (IEditField)acollectionmanager.Field("TimeElevationCurve_TideElevation");

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                // Each value must be a boxed double, or the unboxing cast throws.
                timeValues[i] = (double)fieldTime.GetValue(ahmidcollection[i]);
                elevationValues[i] = (double)fieldElevation.GetValue(ahmidcollection[i]);
            }

            // Only time and elevation were copied, so any other field on these rows is not carried
            // over.
            acollectionmanager.Clear();

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                // Add appends a row, and SetValue then writes by position i, so new row i receives
                // the i-th copied pair.
                acollectionmanager.Add();
                fieldTime.SetValue(i, timeValues[i]);
                fieldElevation.SetValue(i, elevationValues[i]);
            }

            return acollectionmanager;
        }

        /// <summary>
        /// Tide time is the field the base sorting works from.
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("TimeElevationCurve_TideTime");
        }
    }
}
