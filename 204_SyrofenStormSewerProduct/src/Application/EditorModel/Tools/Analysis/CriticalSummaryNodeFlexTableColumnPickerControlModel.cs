/*
 * Column picker for the critical summary node flex table that offers a single table type and no
 * field filtering. The type id comes from the virtual CurrentSelectedTableType property. The
 * constructor copies it into SelectedTableType, and InitializeTableTypesTable uses it both as the
 * value of its only row and as its return value. A subclass that overrides that property therefore
 * changes all three at once.
 */
namespace Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis
{
    using System.Data;
    using System.Globalization;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.StormSewerProduct.Support.Tools.Analysis;
    using Syrofen.Support.Support;

    public class CriticalSummaryNodeFlexTableColumnPickerControlModel : FlexTableColumnPickerControlModel
    {
        //***********************************************************************
        /// <summary>
        /// Initializes a new instance of the CriticalSummaryNodeFlexTableColumnPickerControlModel class
        /// </summary>
        //***********************************************************************
        public CriticalSummaryNodeFlexTableColumnPickerControlModel(string astringName, IApplicationModel amodel, FlexTableManagerElement aflexTableManagerElement, FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel, bool aAddingFlexTable)
            : base(astringName, amodel, aflexTableManagerElement, aflexTableDefinitionEventChannel, aAddingFlexTable)
        {
            // The selection starts on the one row that the table-types table offers.
            SelectedTableType = CurrentSelectedTableType;
        }

        public override bool SupportsFieldFiltering()
        {
            // Field filtering is switched off for this table whatever the base picker supports.
            return false;
        }

        public override int Commit()
        {
            return base.Commit();
        }

        protected override int InitializeTableTypesTable()
        {
            //disable adding other table types
            TableTypesTable = new DataTable { Locale = CultureInfo.InvariantCulture };
            TableTypesTable.Columns.AddRange(new[] {
			                                       new DataColumn(DisplayFieldName, typeof(string)),
			                                       new DataColumn(ValueFieldName, typeof(int))
		                                       });

            TableTypesTable.BeginLoadData();
            // The row's value comes from the same property that the method returns, so the list
            // and the selection cannot disagree.
            TableTypesTable.Rows.Add(new object[] { TextManager.Current["CriticalSummary"], CurrentSelectedTableType });
            TableTypesTable.EndLoadData();
            ///set this so it does not appear as changed
            TableTypesTable.AcceptChanges();

            TableTypesTable.DefaultView.Sort = DisplayFieldName;

            return CurrentSelectedTableType;
        }

        //***********************************************************************
        /// <summary>
        /// CurrentSelectedTableType
        /// </summary>
        //***********************************************************************
        protected virtual int CurrentSelectedTableType
        {
            // The enum value is cast to int because the table-types table stores its values in an
            // int column.
            get { return (int)StormSewerProductTools.CriticalSummaryNodeTable; }
        }
    }
}
