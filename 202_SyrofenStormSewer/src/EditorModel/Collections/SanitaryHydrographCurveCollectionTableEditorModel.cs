/*
 * Presents a sanitary hydrograph curve as an editable two-column table of time and flow that is
 * also linked to a graph. Both fields are fetched by name from the collection's field list manager
 * and shown with a 15-wide column each; time uses the extended time formatter and flow uses the
 * flow formatter, in the table and the graph alike. Rows can be added, edited and removed. Sorting
 * keys on the time field, and ApplySort rebuilds the rows in the order of the ID collection it is
 * handed.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections
{
    public class SanitaryHydrographCurveCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
    {
        public SanitaryHydrographCurveCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        public override CollectionType CollectionType
        {
            // Marks the table as graph linked, which GraphFieldDefinitions below serves with its
            // flow and time axes.
            get { return CollectionType.GraphLinked; }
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

        protected override void InitializeFieldDefinitions()
        {
            // Both locals start null and are set from the field list manager; a missing field name
            // would make the cast or the member access fail.
            IEditField iefHydTime = null;
            IEditField iefHydFlow = null;

            //Hydrograpph Curve time
            iefHydTime = (IEditField)CollectionFieldListManager.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            // Time takes the extended time formatter (stored in seconds, as the importers write it).
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, 
                                                    iefHydTime,
                                                    iefHydTime.Name, 
                                                    iefHydTime.DefaultValue, 
                                                    NumericPresentationManager[StandardNumericFormatters.Time_Extended.ToString().ToLowerInvariant()]));


            //Hydrograph curve flow
            iefHydFlow = (IEditField)CollectionFieldListManager.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
            // Flow is formatted with the flow formatter, found by the formatter name in lower
            // case.
            FieldDefinitions.Add(
                new UnitizedDomainFieldDefinition(this, 
                                                    iefHydFlow,
                                                    iefHydFlow.Name, 
                                                    iefHydFlow.DefaultValue, 
                                                    NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // Columns look up the field definitions added in InitializeFieldDefinitions by name,
            // so that method has to run first.
            ColumnDefinitions.Add(
                new ColumnDefinition(FieldDefinitionNamed("SanitaryInflowHydrographCurve_SanitaryHydTime"),
                                     15));

            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SanitaryInflowHydrographCurve_SanitaryHydFlow"),
                                                       15));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Two axes: flow at index 0 on the linked Y axis, time at index 1 on the linked axis.
            IGraphFieldDefinition[] grphFldDefinitions = new IGraphFieldDefinition[2];
            IGraphFieldDefinition grphFld = null;

            grphFld = new UnitizedGraphFieldDefinition(AxisType.LinkedY,
                                                        NewGenericCollectionGraphModel(),
                                                        (CollectionFieldListManager.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow") as IUnitizedField),
                                                        NumericPresentationManager[StandardNumericFormatters.Flow.ToString().ToLowerInvariant()]);
            grphFldDefinitions[0] = grphFld;

            grphFld = new UnitizedGraphFieldDefinition(AxisType.Linked,
                                                        NewGenericCollectionGraphModel(),
                                                        (CollectionFieldListManager.Field("SanitaryInflowHydrographCurve_SanitaryHydTime") as IUnitizedField),
                                                        NumericPresentationManager[StandardNumericFormatters.Time_Extended.ToString().ToLowerInvariant()]);
            grphFldDefinitions[1] = grphFld;

            return grphFldDefinitions;
        }
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager,HmIDCollection ahmidcollection)
        {
            // Time and flow are copied into arrays first because Clear below drops the stored rows
            // they come from.
            double[] adoubtimes=new double[ahmidcollection.Count];
            double[] adoubflows = new double[ahmidcollection.Count];

            IEditField idoubtimes = (IEditField)acollectionmanager.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
            IEditField idoubflows = (IEditField)acollectionmanager.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                // Values are read in the order of ahmidcollection, so that order becomes the new
                // row order; each stored value must be a boxed double or the cast throws.
                adoubtimes[i] = (double)idoubtimes.GetValue(ahmidcollection[i]);
                adoubflows[i] = (double)idoubflows.GetValue(ahmidcollection[i]);
            }

            // After clearing, one row is added per entry and filled at its position i; an empty ID
            // collection leaves the table empty.
            acollectionmanager.Clear();

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                acollectionmanager.Add();
                idoubtimes.SetValue(i, adoubtimes[i]);
                idoubflows.SetValue(i, adoubflows[i]);
            }

            return acollectionmanager;
        }

        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            // The time field is the sort key handed back to the base class.
            return acollectionmanager.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
        }
    }

}
