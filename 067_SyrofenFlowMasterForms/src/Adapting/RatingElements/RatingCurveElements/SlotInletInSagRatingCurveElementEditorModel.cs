using System.Collections;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.FlowMaster.Domain.RatingElements.Inlets;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingCurveElements
{
	/// <summary>
	/// Rating curve of a SlotInletInSag worksheet.
	/// </summary>
	public class SlotInletInSagRatingCurveElementEditorModel : RatingCurveElementEditorModelBase
	{
		/// <summary>
		/// The manager arrives as IObjectListManager and is cast to RatingCurveElementManager for
		/// the base, so an object of another type throws InvalidCastException here, while null
		/// passes through as null.
		/// </summary>
		public SlotInletInSagRatingCurveElementEditorModel(FlowMasterElementEditorModel worksheetElementEditorModel, ArrayList plotFieldIDs, ArrayList selectableFieldIDs, string name, int elementTypeID,
			IObjectListManager manager, NumericPresentationManager npm, DomainElementEventChannel channel, UndoManager undoManager,
			WorksheetSolveFor solveFor, SelectedFrictionMethod frictionMethod)
			: base(worksheetElementEditorModel, plotFieldIDs, selectableFieldIDs, name, elementTypeID, (RatingCurveElementManager)manager, npm, channel, undoManager, solveFor, frictionMethod)
		{
		}

		/// <summary>
		/// Each call returns a new, default-constructed SlotInletInSagRatingElement with no values
		/// set.
		/// </summary>
		protected override RatingElementBase NewRatingElement()
		{
			return new SlotInletInSagRatingElement();
		}
	}
}
