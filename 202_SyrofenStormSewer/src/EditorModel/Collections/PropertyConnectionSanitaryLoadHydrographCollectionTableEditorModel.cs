/*
 * Edits a sanitary load hydrograph as two columns, time and flow, with a graph and a custom sort.
 * The table formats time with TimeInSecondsAs4dp, the graph with TimeInSecondsAs3dp. Both format
 * flow with Volume3dp. Sorting goes through two overrides: GetFieldToSort names time as the key,
 * and ApplySort writes the rows back in the order it is given.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	public class PropertyConnectionSanitaryLoadHydrographCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public PropertyConnectionSanitaryLoadHydrographCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
    		: base(aicflm, stringName, anpm)
    	{
    	}

        /// <summary>
        /// Turns sorting on, which brings GetFieldToSort and ApplySort into use.
        /// </summary>
        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #region overrides

        /// <summary>
        /// Clearing first keeps a repeated initialisation from adding the same two definitions
        /// twice.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();
            AddNewDomainFieldDefinition("PropertyConnectionSanitaryHydrographType_Hydrograph_Time", FieldDefinitionType.UnitizedDomainFieldDefinition
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeInSecondsAs4dp)]);

            AddNewDomainFieldDefinition("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow", FieldDefinitionType.UnitizedDomainFieldDefinition
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Volume3dp)]);
        }

        /// <summary>
        /// Cleared for the same reason. Each column is 20 wide and looks up a definition made
        /// above.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PropertyConnectionSanitaryHydrographType_Hydrograph_Time"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow"), 20));
        }

        /// <summary>
        /// Time goes on the left axis and flow on the bottom axis. Each definition gets a separate
        /// graph model.
        /// </summary>
        protected override IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            IGraphFieldDefinition[] fdarray = new IGraphFieldDefinition[2];
            IGraphFieldDefinition fd = null;

            fd = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel()
                , CollectionFieldListManager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Time") as IUnitizedField
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.TimeInSecondsAs3dp)]);
            fdarray[0] = fd;

            fd = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel()
                , CollectionFieldListManager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow") as IUnitizedField
                , NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Volume3dp)]);
            fdarray[1] = fd;

            return fdarray;
        }

        /// <summary>
        /// Values are copied out as objects in ahmidcollection order before the collection is
        /// cleared. Rows are then re-added, and each one is written by index i, so this relies on
        /// new rows being addressed as 0, 1, 2 after Clear. Example: with the order [2, 0, 1], row
        /// 0 gets the old row 2's time and flow.
        /// </summary>
        protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.HmIDCollection ahmidcollection)
        {
            IList listTime = new ArrayList(ahmidcollection.Count);
            IList listFlow = new ArrayList(ahmidcollection.Count);
            IEditField fieldtime = acollectionmanager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Time") as IEditField;
            IEditField fieldflow = acollectionmanager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Flow") as IEditField;

            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                listTime.Add(fieldtime.GetValue(ahmidcollection[i]));
                listFlow.Add(fieldflow.GetValue(ahmidcollection[i]));
            }

            acollectionmanager.Clear();
            // Add is called once per row before its values are set, so index i exists when
            // SetValue writes to it.
            for (int i = 0; i < ahmidcollection.Count; i++)
            {
                acollectionmanager.Add();
                fieldtime.SetValue(i, listTime[i]);
                fieldflow.SetValue(i, listFlow[i]);
            }
            return acollectionmanager;
        }

        /// <summary>
        /// Rows are ordered by the time field.
        /// </summary>
        protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
        {
            return acollectionmanager.Field("PropertyConnectionSanitaryHydrographType_Hydrograph_Time");
        }
        #endregion
    }
}
