namespace Syrofen.StormSewerProduct.Forms.Reports
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.StormSewer.Forms;

	/// <summary>
	/// The headloss reports' table window (HEC-22 second and third edition, AASHTO; the report
	/// actions open it): the storm-sewer flex table on the report's table, whose row
	/// picks select and centre the element. Its own type keys the report's window in the modeless form registry.
	/// </summary>
	public class HeadlossFlexTableEditorForm : StormSewerFlexTableEditorForm
	{
		public HeadlossFlexTableEditorForm(SyrofenFormModel formModel, ITableEditorModel tableModel, ZoomToElementHandler zoomToElement)
			: base(formModel, tableModel, zoomToElement)
		{
		}
	}
}
