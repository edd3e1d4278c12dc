/*
 * Supplies the table-specific parts of the shared report setup dialog. The proposed report title
 * is the table model's Label, and SetReportTitle writes the entered title back into that Label.
 * TableEditorForm's Print and PrintPreview then read it to label the report generator and its
 * section.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.FlowMaster.Forms
{
    public class TableEditorSetupForm : ReportSetupFormBase
    {
        private FlexTableEditorModel m_tableModel;

        public TableEditorSetupForm(FlexTableEditorModel tableModel, SyrofenFormModel formModel)
            : base(formModel)
        {
            m_tableModel = tableModel;
        }
     
        protected override String DefaultReportTitle
        {
            get { return m_tableModel.Label; }
        }
        
        protected override void SetReportTitle()
        {
            m_tableModel.Label = ReportTitleText;
        }
    }
}
