/*
 * Chooses the CurbInletInSag element manager for the shared rating table base model; nothing else
 * differs from that base.
 */
using System.Collections;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of a CurbInletInSag worksheet.
	/// </summary>
	public class CurbInletInSagRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// A new CurbInletInSagRatingTableElementManager is created for each instance and passed
		/// last, after the unchanged arguments.
		/// </summary>
		public CurbInletInSagRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new CurbInletInSagRatingTableElementManager())
		{
		}
	}
}
