/*
 * Connects the shared rating table base model to the DitchInletInSag element manager, which is the
 * only thing set here.
 */
using System.Collections;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of a DitchInletInSag worksheet.
	/// </summary>
	public class DitchInletInSagRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// Each instance gets its own new manager; the five parameters are handed to the base
		/// exactly as received.
		/// </summary>
		public DitchInletInSagRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new DitchInletInSagRatingTableElementManager())
		{
		}
	}
}
