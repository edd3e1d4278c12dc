using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// A limit of a rating curve's range: its stored value is in the storage unit of the field the
	/// range steps through, and it is shown with that field's formatter, both set when the field
	/// is chosen.
	/// </summary>
	public class RatingCurveSetUpDynamicNumericFormatterFieldDefinition : UnitizedFieldDefinition
	{
		public RatingCurveSetUpDynamicNumericFormatterFieldDefinition(IElementEditorModel editorModel, IField field, string name)
			: base(editorModel, field, name, FlowMasterElementEditorModel.Formatter(((ElementEditorModelBase)editorModel).NumericPresentationManager, StandardNumericFormatters.None))
		{
		}

		/// <summary>
		/// The unit the values are stored in and the formatter they are shown with.
		/// </summary>
		public void Set(Unit storageUnit, NumericFormatter numericFormatter)
		{
			SetNumericConversionHandler(new NumericConversionHandler(storageUnit, numericFormatter));
		}
	}
}
