/*
 * Supplies the VNotchWeir element manager to the shared rating table base model, which does all
 * the remaining work.
 */
using System.Collections;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Domain.RatingElements.RatingTableElements;

namespace Syrofen.FlowMaster.Adapting.RatingElements.RatingTableElements
{
	/// <summary>
	/// Rating table of a VNotchWeir worksheet.
	/// </summary>
	public class VNotchWeirRatingTableElementEditorModel : RatingTableElementEditorModelBase
	{
		/// <summary>
		/// The five arguments reach the base as given, plus a fresh
		/// VNotchWeirRatingTableElementManager for this instance only.
		/// </summary>
		public VNotchWeirRatingTableElementEditorModel(ArrayList selectableFieldIDs, string name, int elementTypeID, WorksheetSolveFor solveFor, FlowMasterElementEditorModel worksheetElementEditorModel)
			: base(selectableFieldIDs, name, elementTypeID, solveFor, worksheetElementEditorModel, new VNotchWeirRatingTableElementManager())
		{
		}
	}
}
