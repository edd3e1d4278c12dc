namespace Syrofen.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// The formula fields of one element type.
	/// </summary>
	public interface IFormulaElementManager
	{
		int Count { get; }

		IFormulaElement this[int index] { get; }

		int ElementTypeId { get; }
	}
}
