/*
 * Table model that reads and sets the active alternative id for each alternative type name.
 */
namespace Syrofen.Framework.Adapting
{
	public interface IAlternativeTableEditorModel : ITableEditorModel
	{
		int GetActiveAlternativeID(string alternativeTypeName);
		void SetActiveAlternativeID(string alternativeTypeName, int alternativeID);
	}
}
