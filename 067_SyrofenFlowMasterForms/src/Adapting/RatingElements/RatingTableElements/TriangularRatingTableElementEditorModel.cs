/*
 * Chooses the Triangular element manager for the shared rating table base model; no state or
 * overrides are added.
 */
using System.Collections;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of a Triangular worksheet.
	/// </summary>
	public class TriangularRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// Forwards the arguments untouched and appends a manager created anew for each instance.
		/// </summary>
		public TriangularRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new TriangularRatingTableElementManager())
		{
		}
	}
}
