/*
 * Edits a unit hydrograph as a sortable table of time and flow pairs, and exposes the same pair
 * for graphing with flow on the left axis and time on the bottom. Sorting goes through two hooks.
 * GetFieldToSort names time as the key column. ApplySort rewrites the collection's rows in the
 * order of the id collection it is handed.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{
    public class GenericUnitHydrographCurveTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
    {
        #region Constructors...

        public GenericUnitHydrographCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
            : base(aicflm, stringName, anpm, arguments)
        {
           
        }
        #endregion

        #region Overridden...

        public override bool SupportsSorting
        {
            get { return true; }
        }

        protected override void InitializeFieldDefinitions()
        {
            // Cleared first so a repeated initialization does not duplicate the time and flow
            // definitions.
            FieldDefinitions.Clear();
            AddNewDomainFieldDefinition("GenericUnitHydrographCurve_UnitHydrographTime", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeHRMin)]);
            AddNewDomainFieldDefinition("GenericUnitHydrographCurve_UnitHydrographFlow", FieldDefinitionType.UnitizedDomainFieldDefinition, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowFineNoSep)]);
        }

        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GenericUnitHydrographCurve_UnitHydrographTime"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GenericUnitHydrographCurve_UnitHydrographFlow"), 15));
        }

        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Element 0 is the Y (flow) definition and element 1 the X (time) definition;
            // NewGenericCollectionGraphModel is called separately for each.
            IGraphFieldDefinition[] fieldDefinitions = new IGraphFieldDefinition[2];
            IGraphFieldDefinition fielddef = null;

            //Y
            fielddef = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("GenericUnitHydrographCurve_UnitHydrographFlow"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FlowFineNoSep)]);
            fieldDefinitions[0] = fielddef;

            //X
            fielddef = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)CollectionFieldListManager.Field("GenericUnitHydrographCurve_UnitHydrographTime"), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeHRMin)]);
            fieldDefinitions[1] = fielddef;

            return fieldDefinitions;
        }

        /// <summary>
        /// Sorts buy alorithm
        /// </summary>
        /// <returns>a sorted CollectionManager</returns>
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
        {
            // Values are copied out before Clear because clearing removes the rows they are read
            // from.
            IList t = new ArrayList(ahmidcollection.Count);
            IList f = new ArrayList(ahmidcollection.Count);
            IEditField timeField = (IEditField)acollectionmanager.Field("GenericUnitHydrographCurve_UnitHydrographTime");
            IEditField flowField = (IEditField)acollectionmanager.Field("GenericUnitHydrographCurve_UnitHydrographFlow");

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                // Reads follow the order of the id collection, not the manager's current row
                // order.
                t.Add(timeField.GetValue(ahmidcollection[i]));
                f.Add(flowField.GetValue(ahmidcollection[i]));
            }

            acollectionmanager.Clear();

            // Row i is rebuilt from the i-th cached pair. Example: ids [7, 3] with times 10 and 5
            // yield row 0 at time 10 and row 1 at time 5, so the new row order is exactly the id
            // collection's order.
            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                // Add runs before SetValue so that row i exists when its values are written.
                acollectionmanager.Add();
                timeField.SetValue(i, t[i]);
                flowField.SetValue(i, f[i]);
            }

            return acollectionmanager;
        }//end applySort...

        /// <summary>
        /// Returns the list manager field thats to be Sorted. index column
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            // Time is the column the sort keys on. Flow values stay with their time because
            // ApplySort rewrites both together.
            return acollectionmanager.Field("GenericUnitHydrographCurve_UnitHydrographTime");
        }//end getFieldToSort...
        #endregion
    }
}
