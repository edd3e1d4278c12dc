/*
 * Extends element results collection fields with a settable column width, and lets their list
 * managers add element ids and fields with widths.
 */
namespace Syrofen.Water.Forms.Support.Domain
{
	#region Using Directives


	using Syrofen.Domain;
	using Syrofen.Support.Support;

	#endregion

	#region Other

	public interface IElementResultsCollectionField : IField
	{
		int ColumnWidth
		{
			get;
			set;
		}
	}

	public interface IElementResultsCollectionFieldListManager : ICollectionFieldListManager
	{
		void AddElementID(int id);
		void AddField(IField field, int columnWidth);
	}

	#endregion
}
