/*
 * Sets up a two-column table editor for an infiltration hydrograph curve, in which each row pairs
 * a time with a flow value from the collection field list manager. The time and flow fields also
 * supply the graph series. Field definitions are built first, and the columns then look them up by
 * field name. Sorting is keyed on the time field. ApplySort rewrites every row into the manager in
 * the order of the ID collection it receives.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class InfiltrationHydrographCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        #region Constructors
        public InfiltrationHydrographCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        { }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Each formatter key is the enum member name in lower case, so
        /// StandardNumericFormatters.Time gives the key "time" and Flow gives "flow". Each field's
        /// own DefaultValue is passed into its definition.
        /// </summary>
        override protected void InitializeFieldDefinitions()
        {
            IEditField ideffield;
            ideffield = (IEditField)CollectionFieldListManager.Field("infHydrographCurve_infHydTime");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ideffield, ideffield.Name, ideffield.DefaultValue, NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]));

            ideffield = (IEditField)CollectionFieldListManager.Field("infHydrographCurve_infHydFlow");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, ideffield, ideffield.Name, ideffield.DefaultValue, NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));
        }

        /// <summary>
        /// Both columns are 15 wide. FieldDefinitionNamed finds the definitions added in
        /// InitializeFieldDefinitions, so these names must stay identical to the field names used
        /// there.
        /// </summary>
        override protected void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("infHydrographCurve_infHydTime"),
                15));

            ColumnDefinitions.Add(new ColumnDefinition(
                FieldDefinitionNamed("infHydrographCurve_infHydFlow"),
                15));
        }

        override protected IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Slot 0 holds flow on the UpperLeft axis and slot 1 holds time on the LeftAxis, which
            // is the opposite slot order from the inflow hydrograph table editor.
            IGraphFieldDefinition[] graphfielddefinitionsReturn = new IGraphFieldDefinition[2];

            //the x and y values need to be reversed for the graph to display correctly.
            IGraphFieldDefinition graphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.UpperLeft, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("infHydrographCurve_infHydFlow"), NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]);
            graphfielddefinitionsReturn[0] = graphfielddefinition;

            graphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("infHydrographCurve_infHydTime"), NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()]);
            graphfielddefinitionsReturn[1] = graphfielddefinition;

            return graphfielddefinitionsReturn;
        }


        /// <summary>
        /// Copies each row's time and flow into arrays in the order of ahmidcollection, clears the
        /// manager, then re-adds one row per entry and writes the saved values by position. For
        /// example, IDs ordered [7, 3] put row 7's values at position 0 and row 3's at position 1.
        /// The values are unboxed as double, so a field holding another boxed type throws
        /// InvalidCastException.
        /// </summary>
        override protected ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            double[] adbltime = new double[ahmidcollection.Count];
            double[] adblflow = new double[ahmidcollection.Count];
            IEditField ideffieldTime = (IEditField)acollectionmanager.Field("infHydrographCurve_infHydTime");
            IEditField ideffieldFlow = (IEditField)acollectionmanager.Field("infHydrographCurve_infHydFlow");


            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                adbltime[i] = (double)ideffieldTime.GetValue(ahmidcollection[i]);
                adblflow[i] = (double)ideffieldFlow.GetValue(ahmidcollection[i]);
            }

            // Clearing has to wait until both arrays are filled, because the values are read from
            // the rows of this same manager.
            acollectionmanager.Clear();

            for (int i = 0; i < ahmidcollection.Count; ++i)
            {
                acollectionmanager.Add();

                ideffieldTime.SetValue(i, adbltime[i]);
                ideffieldFlow.SetValue(i, adblflow[i]);
            }
            return acollectionmanager;
        }

        /// <summary>
        /// Time is the field the sort is keyed on.
        /// </summary>
        override protected IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("infHydrographCurve_infHydTime");
        }
        #endregion
    }
}
