using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support
{
    public class XtraReportCollectionSection : XtraReportTableSectionBase, ICollectionReportSection, ITableReportSection
    {
        #region Class Member Variables

        ICollectionFieldDefinition m_cfd;
        XtraBasicTabularSubreport m_subreport;
        ITableEditorModel m_tableEditorModel;
        XRTable m_headerTable;
        XRTable m_dataTable;
        XtraReport m_masterReport;
        MeasureStringDelegate m_measureStringDelegate;
        IReportGenerator m_innerGenerator;
        int m_intMaxTableWidth;
        #endregion

        #region Constructors


        public XtraReportCollectionSection(String name, String label, IReportGenerator generator, ICollectionFieldDefinition cfd)
            : base(name, label, generator)
        {
            ReportSectionType = ReportSectionType.Tabular;
            SupportsRegeneration = true;
            m_cfd = cfd;
        }

        public XtraReportCollectionSection(String name, String label, IReportGenerator generator, ITableEditorModel tableEditorModel)
            : this(name, label, generator, (ICollectionFieldDefinition)null)
        {
            TableEditorModel = tableEditorModel;

        }

        #endregion

        #region ReportSectionBase Overridden Methods


        public override void Cancel()
        {
            base.Cancel();
            if (InnerGenerator != null)
            {
                InnerGenerator.Cancel();
            }
        }

        public override bool RegenerateSection(params object[] args)
        {
            ElementId = (int)args[0];

            // Set the Element ID only on those sections where the Element ID is used, not at generator level
            if (UseGeneratorElementId)
            {
                ElementId = ReportGenerator.ElementId;
            }

            MasterReport = (XtraReport)args[1];

            MeasureStringDelegate = (MeasureStringDelegate)args[2];    

            if (TableEditorModel != null && TableEditorModel.ColumnDefinitions.Count == 0)
            {
                return false;
            }
            // The collection item index may have changed, so discard the table editor model before regenerating.
            if (CollectionFieldDefinition != null)
            {
                if (TableEditorModel != null)
                {
                    TableEditorModel.Dispose();
                }
                TableEditorModel = null;
            }
            return GenerateSection(args);
        }
        #endregion

        #region Public Methods
        #endregion

        #region Protected Methods


        #endregion

        #region Private Methods

        void ReportSection_ReportProgressUpdated(ReportProgressEventArgs e)
        {
            OnReportProgressUpdated(e);
        }

        #endregion

        #region Properties

        #region ICollectionReportSection Interface Implementation

        public ICollectionFieldDefinition CollectionFieldDefinition
        {
            get
            {
                return m_cfd;
            }
        }

        #endregion

        #region ReportSectionBase Overridden Properties

        public override Object Section
        {
            get
            {
                return Subreport;
            }
        }

        #endregion

        protected virtual XtraReport Subreport
        {
            get
            {
                if (m_subreport == null)
                {
                    m_subreport = new XtraBasicTabularSubreport();
                }
                return m_subreport;
            }
        }

        protected ITableEditorModel TableEditorModel
        {
            get
            {
                return m_tableEditorModel;
            }

            set
            {
                m_tableEditorModel = value;
            }
        }

        protected XRTable HeaderTable
        {
            get
            {
                return m_headerTable;
            }

            set
            {
                m_headerTable = value;
            }
        }

        protected XRTable DataTable
        {
            get
            {
                return m_dataTable;
            }

            set
            {
                m_dataTable = value;
            }
        }

        protected XtraReport MasterReport
        {
            get
            {
                return m_masterReport;
            }

            set
            {
                m_masterReport = value;
            }
        }

        protected MeasureStringDelegate MeasureStringDelegate
        {
            get
            {
                return m_measureStringDelegate;
            }

            set
            {
                m_measureStringDelegate = value;
            }
        }

        protected IReportGenerator InnerGenerator
        {
            get
            {
                return m_innerGenerator;
            }

            set
            {
                m_innerGenerator = value;
            }
        }

        protected int MaxTableWidth
        {
            get
            {
                return m_intMaxTableWidth;
            }

            set
            {
                m_intMaxTableWidth = value;
            }
        }

        protected virtual Font CategoryFont
        {
            get
            {
                return new Font("Tahoma", 10, FontStyle.Bold, GraphicsUnit.Point);
            }
        }

        protected virtual TextAlignment CategoryAlignment
        {
            get
            {
                return TextAlignment.TopCenter;
            }
        }
        #endregion

        #region ReportSectionBaseOverrides
        bool ITableReportSection.UseConservativeColumnWidths
        {
            get
            {
                return base.UseConservativeColumnWidths;
            }
            set
            {
                base.UseConservativeColumnWidths = value;
            }
        }
        #endregion
        #region Events
        #endregion

        #region Nested Classes
        #endregion
    }
}
