using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// The list of variables the formula editor offers.
	/// </summary>
	public interface IFormulaVariableListViewEditorModel : IListViewEditorModel
	{
		IFormulaVariable GetVariableAt(int positionID);

		/// <summary>
		/// -1 when no variable has that name.
		/// </summary>
		int GetPositionOfVariable(string variableName);

		/// <summary>
		/// The variable as written in a formula.
		/// </summary>
		string GetVariableText(int position);
	}
}
