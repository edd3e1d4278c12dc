/*
 * Reports a table computed from a worksheet. NewReportGenerator builds a generator titled with the
 * localized label key and the worksheet's label, then adds one collection section that lays out
 * the given table editor model.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// A report of a table calculated from a worksheet (its rating table, its profile stations):
	/// the table under the worksheet's name.
	/// </summary>
	public class FlowMasterTableReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		private ITableEditorModel m_tableEditorModel;
		private string m_labelKey;

		public FlowMasterTableReportEditorModel(FlowMasterElementEditorModel elementEditorModel, ITableEditorModel tableEditorModel, string labelKey)
			: base(elementEditorModel)
		{
			m_tableEditorModel = tableEditorModel;
			m_labelKey = labelKey;
		}

		public override IReportGenerator NewReportGenerator(int elementId)
		{
			// For example, with a key text of "Rating Table" and a label of "Weir 1", the title
			// becomes "Rating Table : Weir 1".
			string label = TextManager.Current[m_labelKey] + " : " + ElementLabel;
			XtraReportGenerator generator = new XtraReportGenerator(Name, label, 0, elementId);
			// The label key also serves as the section's key, so the section and the title stay
			// paired.
			XtraReportCollectionSection section = new XtraReportCollectionSection(m_labelKey, label, generator, m_tableEditorModel);
			// Widths are counted in characters, and the table wraps instead of keeping one fixed
			// line width.
			section.UseColumnWidthInCharacters = true;
			section.WrapTable = true;
			generator.ReportSections.Add(section);
			return generator;
		}
	}
}
