/*
 * Column picker for the conduit DOT flex table that offers only one table type.
 * InitializeTableTypesTable replaces the base's table-types table with a two-column table (display
 * text and integer type id). That table holds one row, for the conduit element manager type, and
 * the method returns that same id. Commit adds nothing to the base.
 */
using TextManager = Syrofen.Support.Support.TextManager;
using Syrofen.Domain;
namespace Syrofen.StormSewerProduct.Application.EditorModel.Domain.Polylines
{
    using System.Data;
    using System.Globalization;
    using Framework.Application;
    using Framework.Manager;

    public class ConduitDOTFlexTableColumnPickerControlModel : FlexTableColumnPickerControlModel
    {
        //***********************************************************************
        /// <summary>
        /// Initializes a new instance of the ConduitDOTFlexTableColumnPickerControlModel class
        /// </summary>
        //***********************************************************************
        public ConduitDOTFlexTableColumnPickerControlModel(string astringName, IApplicationModel amodel, FlexTableManagerElement aflexTableManagerElement, FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel, bool aAddingFlexTable)
            : base(astringName, amodel, aflexTableManagerElement, aflexTableDefinitionEventChannel, aAddingFlexTable)
        {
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

            // BeginLoadData and EndLoadData bracket the row load, so notifications, index upkeep
            // and constraint checks wait until the load ends.
            TableTypesTable.BeginLoadData();
            TableTypesTable.Rows.Add(new object[] { TextManager.Current["ConduitDOTReport"], (int)DomainElementType.ConduitElementManager });
            TableTypesTable.EndLoadData();
            ///set this so it does not appear as changed
            TableTypesTable.AcceptChanges();

            TableTypesTable.DefaultView.Sort = DisplayFieldName;

            // The returned id equals the value in the single row, so the picker's chosen type and
            // its only option agree.
            return (int)DomainElementType.ConduitElementManager;
        }
    }
}
