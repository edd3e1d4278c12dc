/*
 * Binds the Gutter element manager to the shared rating table base model, which does all the
 * remaining work.
 */
using System.Collections;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of a Gutter worksheet.
	/// </summary>
	public class GutterRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// Each construction creates a separate GutterRatingTableElementManager, handed to the base
		/// after the forwarded arguments.
		/// </summary>
		public GutterRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new GutterRatingTableElementManager())
		{
		}
	}
}
