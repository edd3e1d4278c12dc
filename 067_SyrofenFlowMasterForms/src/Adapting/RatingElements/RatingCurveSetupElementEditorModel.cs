using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements
{
	/// <summary>
	/// The setup of a rating curve: the value plotted, the input it is plotted against with its
	/// range, and for a family of curves the input that varies from curve to curve with its range.
	/// </summary>
	public class RatingCurveSetupElementEditorModel : ObjectListTableEditorModelBase
	{
		public RatingCurveSetupElementEditorModel(RatingCurveElementEditorModelBase ratingCurveEditorModel)
			: base("RatingCurveSetupElementEditorModel", ratingCurveEditorModel.RatingCurveSetupElementManager, ratingCurveEditorModel.NumericPresentationManager)
		{
		}

		public RatingCurveSetupElement CurrentElement
		{
			get { return (RatingCurveSetupElement)Elements[Position]; }
		}

		/// <summary>
		/// The curve's ids are choices among the labels the manager was given; the limits take the
		/// unit of the chosen input.
		/// </summary>
		protected override IFieldDefinition NewFieldDefinition(IField field)
		{
			if (field.Name.StartsWith("Field") && field.Name.EndsWith("ID"))
				return new ChoiceFieldDefinition(this, field, field.Name);
			if (field.Name == "WorksheetSolveFor")
				return new FieldDefinition(this, field, field.Name);
			return new RatingCurveSetUpDynamicNumericFormatterFieldDefinition(this, field, field.Name);
		}
	}
}
