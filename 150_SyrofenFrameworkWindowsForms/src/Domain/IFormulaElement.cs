using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Domain
{
	/// <summary>
	/// A calculated field whose value comes from a formula (a user data extension field): what the
	/// formula editor reads and writes.
	/// </summary>
	public interface IFormulaElement
	{
		/// <summary>
		/// The formula text.
		/// </summary>
		string Expression { get; set; }

		string Name { get; }

		string Label { get; }

		/// <summary>
		/// Not yet stored in the model.
		/// </summary>
		bool IsNew { get; }

		/// <summary>
		/// The field's data type, as a FieldDataType value.
		/// </summary>
		int DataType { get; }

		UnitConversionManager.UnitIndex StorageUnitIndex { get; }

		/// <summary>
		/// The element type the field belongs to.
		/// </summary>
		int ElementTypeId { get; }
	}
}
