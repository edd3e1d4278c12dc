/*
 * Supplies CombinationInletOnGradeRatingElement objects to the base rating-curve model, one per
 * point of a combination inlet on grade worksheet's curve. Nothing is added in
 * PrepareRatingElement, so each element holds only the worksheet's values and the point's varied
 * inputs when its plotted property is read.
 */
using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.RatingElements.Inlets;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements
{
	/// <summary>
	/// Rating curve of a CombinationInletOnGrade worksheet.
	/// </summary>
	public class CombinationInletOnGradeRatingCurveElementEditorModel : RatingCurveElementEditorModelBase
	{
		/// <summary>
		/// Hands every argument unchanged to the base constructor.
		/// </summary>
		public CombinationInletOnGradeRatingCurveElementEditorModel(FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList plotFieldIDs, ArrayList selectableFieldIDs, string name, int elementTypeID,
			RatingCurveElementManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
			WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod)
			: base(worksheetElementEditorModel, plotFieldIDs, selectableFieldIDs, name, elementTypeID, manager, npm, channel, undoManager, solveFor, frictionMethod)
		{
		}

		/// <summary>
		/// A new element per point, so no point reuses another's inputs.
		/// </summary>
		protected override RatingElementBase NewRatingElement()
		{
			return new CombinationInletOnGradeRatingElement();
		}
	}
}
