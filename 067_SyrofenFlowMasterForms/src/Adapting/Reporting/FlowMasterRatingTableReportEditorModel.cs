/*
 * Reports a worksheet's rating table through the generic table report, under the fixed label key
 * "fmRatingTable".
 */
using Syrofen.FlowMaster.Adapting.RatingElements;

namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// The report of a worksheet's rating table.
	/// </summary>
	public class FlowMasterRatingTableReportEditorModel : FlowMasterTableReportEditorModel
	{
		/// <summary>
		/// The rating table model becomes the table the report lays out.
		/// </summary>
		public FlowMasterRatingTableReportEditorModel(FlowMasterElementEditorModel elementEditorModel, RatingTableElementEditorModelBase ratingTableElementEditorModel)
			: base(elementEditorModel, ratingTableElementEditorModel, "fmRatingTable")
		{
		}
	}
}
