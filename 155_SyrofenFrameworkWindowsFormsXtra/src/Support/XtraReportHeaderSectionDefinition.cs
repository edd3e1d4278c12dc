/*
 * Makes the header variant of the shared header and footer section. It places the table in the
 * band named "Header" and gives it no vertical anchor.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using DevExpress.XtraReports.UI;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportHeaderSectionDefinition : XtraReportHeaderFooterSectionBase
    {
        #region Constructors (1) 

        public XtraReportHeaderSectionDefinition(Syrofen.Framework.Manager.ReportHeaderFooterTableElementManager textLayoutTableManager, Font font, IApplicationModel aapplicationModel)
            : base(textLayoutTableManager, font, aapplicationModel)
        {
        }

        #endregion Constructors 

        #region Properties (2) 

        protected override string BandName
        {
            get 
            {
                // This name selects the report band and starts each cell name. It also takes the
                // non-footer branch in LayoutControlsImpl, so a single-column header is possible.
                return "Header";
            }
        }


        protected override VerticalAnchorStyles DockStyle
        {
            get 
            {
                return VerticalAnchorStyles.None;
            }
        }
       

        #endregion Properties 
    }
}
