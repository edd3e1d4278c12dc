/*
 * Limits the flex-table column picker to one table type, the conduit element manager, shown under
 * the localized "CriticalSummary" text. InitializeTableTypesTable builds a display-text and
 * integer-id table holding that single row and returns the same id that CurrentSelectedTableType
 * reports, so the listed choice and the selected choice always agree.
 */
namespace Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis
{
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;
	using Syrofen.Support.Support;

	public class CriticalSummaryConduitFlexTableColumnPickerControlModel : CriticalSummaryNodeFlexTableColumnPickerControlModel
	{
		#region Constructors

		public CriticalSummaryConduitFlexTableColumnPickerControlModel(string astringName, IApplicationModel amodel, FlexTableManagerElement aflexTableManagerElement, FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel, bool aAddingFlexTable)
			: base(astringName, amodel, aflexTableManagerElement, aflexTableDefinitionEventChannel, aAddingFlexTable)
		{
		}

		#endregion

		#region Overriden Methods

		/// <summary>
		/// Replaces TableTypesTable with a new instance on every call instead of clearing it. The
		/// invariant culture makes the label sort independent of the user's locale.
		/// </summary>
		protected override int InitializeTableTypesTable()
		{
			this.TableTypesTable = new DataTable();
			this.TableTypesTable.Locale = CultureInfo.InvariantCulture;
			this.TableTypesTable.Columns.AddRange(new DataColumn[]
            {
                new DataColumn(DisplayFieldName, typeof(string)),
                new DataColumn(ValueFieldName, typeof(int))
            });

			TableTypesTable.BeginLoadData();
			// The single row pairs the localized label with the conduit element manager id. The
			// sort set below has only one row to order.
			this.TableTypesTable.Rows.Add(new object[] { TextManager.Current["CriticalSummary"], (int)DomainElementType.ConduitElementManager });
			TableTypesTable.EndLoadData();
			this.TableTypesTable.AcceptChanges();

			// set up sort on the table (by label instead of id)
			this.TableTypesTable.DefaultView.Sort = DisplayFieldName;

			// This return value, the row's value and CurrentSelectedTableType must all name the
			// same type. If one is changed alone, the picker would select a type that is not in
			// its list.
			return (int)DomainElementType.ConduitElementManager;
		}

		#region Properties

		protected override int CurrentSelectedTableType { get { return ((int)DomainElementType.ConduitElementManager); } }

		#endregion
		#endregion
	}
}
