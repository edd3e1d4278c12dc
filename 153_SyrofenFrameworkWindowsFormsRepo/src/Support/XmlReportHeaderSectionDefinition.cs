/*
 * Header variant of the XML header/footer section. Building, layout and token translation come
 * from the base class; only the band name differs.
 */
using System.Drawing;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	/// <summary>
	/// Implements the report header section.
	/// </summary>
	public class XmlReportHeaderSectionDefinition : XmlReportHeaderFooterSectionBase
	{

		public XmlReportHeaderSectionDefinition(ReportHeaderFooterTableElementManager textLayoutTableManager, 
			Font font, 
			IApplicationModel aapplicationModel)
			:base(textLayoutTableManager,font,aapplicationModel)
		{}

		protected override string BandName
		{
			// Band name that marks this section as the header.
			get{return "Header";}
		}
		
	}
}
