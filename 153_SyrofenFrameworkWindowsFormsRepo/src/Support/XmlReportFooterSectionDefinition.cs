/*
 * Footer variant of the XML header/footer section. All building, layout and token translation come
 * from the base class; only the band name differs.
 */
using System.Drawing;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Implements the report footer section.
	/// </summary>
	public class XmlReportFooterSectionDefinition : XmlReportHeaderFooterSectionBase
	{
		public XmlReportFooterSectionDefinition(ReportHeaderFooterTableElementManager textLayoutTableManager, 
			Font font, 
			IApplicationModel aapplicationModel)
			:base(textLayoutTableManager,font,aapplicationModel)
		{}
		protected override string BandName
		{
			// Band name that marks this section as the footer.
			get{return "Footer";}
		}
	}

}
