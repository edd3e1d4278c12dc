/*
 * Describes an editable customer table that maps row positions to customer ids, reports whether
 * changes commit, and records undo steps.
 */
namespace Syrofen.Water.Forms.Support
{
	#region Using Directives


	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using System.ComponentModel;

	#endregion

	public interface ICustomerCollectionTableModel : ITableEditorModel, IEditableObject
	{
		int CustomerIDAt(int position);
		bool CommitChanges { get; }
		void AddUndoAction(IEditField field, int customerID, object oldValue, object newValue);
	}
}
