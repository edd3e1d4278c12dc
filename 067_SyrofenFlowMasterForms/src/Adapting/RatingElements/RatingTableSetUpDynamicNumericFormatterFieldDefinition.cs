using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// The minimum, maximum or increment of a rating table setup row: stored in the storage unit of
	/// the field the row steps through and shown with that field's formatter, which differ from
	/// row to row.
	/// </summary>
	public class RatingTableSetUpDynamicNumericFormatterFieldDefinition : UnitizedFieldDefinition
	{
		public RatingTableSetUpDynamicNumericFormatterFieldDefinition(IElementEditorModel editorModel, IField field, string name)
			: base(editorModel, field, name, FlowMasterElementEditorModel.Formatter(((ElementEditorModelBase)editorModel).NumericPresentationManager, StandardNumericFormatters.None))
		{
		}

		public override object GetValueAt(int aposition)
		{
			SetConversionFor(aposition);
			return base.GetValueAt(aposition);
		}

		public override void SetValueAt(int aposition, object avalue)
		{
			SetConversionFor(aposition);
			base.SetValueAt(aposition, avalue);
		}

		public override NumericFormatterEditorModel NumericFormatterEditorModel()
		{
			SetConversionFor(EditorModel.Position);
			return base.NumericFormatterEditorModel();
		}

		/// <summary>
		/// Takes the unit and formatter of the worksheet field that the row at that position steps
		/// through.
		/// </summary>
		private void SetConversionFor(int position)
		{
			NumericConversionHandler handler = ((RatingTableSetupElementEditorModel)EditorModel).ConversionAt(position);
			if (handler != null)
				SetNumericConversionHandler(handler);
		}
	}
}
