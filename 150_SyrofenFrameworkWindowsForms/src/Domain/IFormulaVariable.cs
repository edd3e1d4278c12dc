using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// A value a formula can use, such as another field of the element.
	/// </summary>
	public interface IFormulaVariable
	{
		/// <summary>
		/// How the variable is written in a formula.
		/// </summary>
		string VariableText { get; }

		/// <summary>
		/// The unit the formula reads the variable in.
		/// </summary>
		UnitConversionManager.UnitIndex WorkingUnit { get; }
	}
}
