using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// The report of a worksheet's drawing (its cross section or its water surface profile): the
	/// picture, under the worksheet's name.
	/// </summary>
	public class FlowMasterCrossSectionReportEditorModel : FlowMasterDetailedReportEditorModel
	{
		private Image m_image;
		private string m_labelKey;

		public FlowMasterCrossSectionReportEditorModel(FlowMasterElementEditorModel elementEditorModel, Image image, string labelKey)
			: base(elementEditorModel)
		{
			m_image = image;
			m_labelKey = labelKey;
		}

		public override IReportGenerator NewReportGenerator(int elementId)
		{
			string label = TextManager.Current[m_labelKey] + " : " + ElementLabel;
			XtraReportGenerator generator = new XtraReportGenerator(Name, label, 0, elementId);
			generator.ReportSections.Add(new XtraReportImageSection(m_labelKey, label, generator, m_image, true));
			return generator;
		}
	}
}
