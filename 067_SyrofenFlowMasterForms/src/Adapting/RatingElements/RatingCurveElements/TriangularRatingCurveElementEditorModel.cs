using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.RatingElements.Channels;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements
{
	/// <summary>
	/// Rating curve of a Triangular worksheet.
	/// </summary>
	public class TriangularRatingCurveElementEditorModel : RatingCurveElementEditorModelBase
	{
		/// <summary>
		/// Adds no state of its own; the worksheet model, field lists, manager and solve settings
		/// all go to the base.
		/// </summary>
		public TriangularRatingCurveElementEditorModel(FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList plotFieldIDs, ArrayList selectableFieldIDs, string name, int elementTypeID,
			RatingCurveElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
			WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod)
			: base(worksheetElementEditorModel, plotFieldIDs, selectableFieldIDs, name, elementTypeID, manager, npm, channel, undoManager, solveFor, frictionMethod)
		{
		}

		/// <summary>
		/// Factory override; each call yields a new, default-constructed triangular element with
		/// nothing set on it here.
		/// </summary>
		protected override RatingElementBase NewRatingElement()
		{
			return new TriangularRatingElement();
		}
	}
}
