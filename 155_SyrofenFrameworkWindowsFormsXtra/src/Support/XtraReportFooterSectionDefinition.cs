/*
 * Supplies the footer variant of the shared header/footer section. The base class receives the
 * table layout manager, font and application model, and this subclass fixes only three things: the
 * band name "Footer", a top vertical anchor, and a starting top location of zero.
 */
using System.Drawing;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportFooterSectionDefinition : XtraReportHeaderFooterSectionBase
    {

        #region Construction

        public XtraReportFooterSectionDefinition(ReportHeaderFooterTableElementManager textLayoutTableManager, 
                                                  Font font, IApplicationModel aapplicationModel) 
            :
            base(textLayoutTableManager, font, aapplicationModel)
        {
        }

        #endregion 	

        protected override string BandName
        {
            get { return "Footer"; }
        }

        protected override VerticalAnchorStyles DockStyle
        {
            get { return VerticalAnchorStyles.Top; }
        }

        protected override int StartTopLocation
        {
            get { return 0; }
        }
    }
}
