/*
 * Exports the flex tables collected through AddTableModel as an XML report and opens it. The
 * output goes to a random .xml file in the user's temporary directory, with an XSLT stylesheet
 * taken from the common settings directory. The XmlReportModel is created lazily on first use with
 * the paths current at that moment and is given this exporter and the table list. ExportToXML runs
 * the report while a progress form disables the owner window, then closes forms. OpenXml and
 * Dispose act only if the model already exists.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
    /// <summary>
    /// FileExportXMLFlextable
    /// </summary>
    public class FileExportXMLFlextable : FileExportFlextableBase, IDisposable
    {
		private string m_strOutputPathFileName	        = string.Empty;
		private string m_strDefaultXSLTPathFileName	    = string.Empty;
		/// <summary>
		/// Each entry is a one-element object array that wraps a table model, as AddTableModel adds
		/// it.
		/// </summary>
		private ArrayList m_arrayListTableModel	        = null;
		private IProject m_project				        = null;
		private XmlReportModel m_reportModel			= null;
		private object m_ownerWindow					= null;

        public FileExportXMLFlextable(SyrofenFormModel aformModel, IProject aproject, string styleSheetName, object ownerWindow)
            : base(aformModel)
        {
			m_project = aproject;
			m_reportModel = null;
			m_arrayListTableModel = new ArrayList();
			m_strDefaultXSLTPathFileName = GetDefaultXSLTPathFileName(styleSheetName);
			m_strOutputPathFileName = GetOutputPathFileName();
			m_ownerWindow = ownerWindow;
		}

		#region Interface - IDisposable Members

		public void Dispose()
		{
			if (m_reportModel!= null)
			{
				m_reportModel.Dispose();
			}
		}
		#endregion Interface - IDisposable Members

		#region public methods

		public bool ExportToXML()
		{
			bool bPass = false;
            // A stale file at the output path is removed first. A failure to delete is ignored,
            // and the report run still proceeds.
            if ( File.Exists( OutputPathFileName ) )
            {
                try 
                {
                    File.Delete( OutputPathFileName );
                }
                catch{}
            }
            
            try 
            {
				EyeCandyProgressForm progressForm = NewEyeCandyProgressForm();
				bPass = ReportModel.RunReport();
			} 
            finally
            {
                // Runs whether RunReport succeeds or throws, so the progress form never stays
                // open.
                FormManager.Current.CloseAll();
            }

			return bPass;
		}

		public void OpenXml()
		{
			object[] objects = new Object[1];
			objects[0] = m_ownerWindow;

			// Does nothing until ExportToXML, or another use of ReportModel, has created the
			// model.
			if (m_reportModel != null)
			{
				ReportModel.OpenReport(objects);
			}
		}

		public void AddTableModel( ITableEditorModel atableEditorModel )
		{
			m_arrayListTableModel.Add( new object[]{ atableEditorModel } );
		}

		#endregion  

		#region public properties

		public string OutputFileName
		{
			get
			{
				return Path.GetFileName( OutputPathFileName );
			}
		}

		public string DefaultXSLTFileName
		{
			get
			{
				return Path.GetFileName( DefaultXSLTPathFileName );
			}
		}

		public string DefaultXSLTPathFileName
		{
			get
			{
				return m_strDefaultXSLTPathFileName;
			}
			set
			{
				m_strDefaultXSLTPathFileName = value;
			}
		}

		public string OutputPathFileName
		{
			get
			{
				return m_strOutputPathFileName;
			}
			// Changing a path after the report model exists has no effect on it, because the paths
			// are passed only to its constructor.
			set
			{
				m_strOutputPathFileName = value;
			}
		}

		#endregion

		#region private methods

        private string GetOutputPathFileName()
		{
			string strPath = FormModel.ApplicationDescription.LocalUserTemporaryDirectory;
            // GetRandomFileName gives a name such as "abcd1234.xyz", which becomes "abcd1234.xml".
            // This keeps separate exports from colliding.
            return System.IO.Path.Combine( strPath,
                System.IO.Path.ChangeExtension( System.IO.Path.GetRandomFileName(), ".xml" ) );
		}

        private string GetDefaultXSLTPathFileName(string xslName)
		{
			string strPath = FormModel.ApplicationDescription.CommonApplicationSettingsDirectory;
			return System.IO.Path.Combine( strPath, xslName );
		}

		private EyeCandyProgressForm NewEyeCandyProgressForm()
		{
			EyeCandyProgressForm pForm = new EyeCandyProgressForm( ReportModel, m_ownerWindow );
			// The owner window is disabled while the progress form is loaded and enabled again
			// when that form closes.
			pForm.Load += new EventHandler( progressForm_Load );
			pForm.FormClosed += new FormClosedEventHandler( progressForm_FormClosed );
			return pForm;
		}

		#endregion

		#region private properties

		private XmlReportModel ReportModel
		{
			get
			{
				if ( m_reportModel == null )
				{
					m_reportModel = new XmlReportModel( m_project, this.OutputPathFileName, this.DefaultXSLTPathFileName );
					m_reportModel.DataTables = m_arrayListTableModel;
					m_reportModel.FlexTableExporter = this;
				}

				return m_reportModel;
			}
		}

		#endregion private property members

		#region Form and UserControl event Handlers

		void progressForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			FormLibrary.EnableOwnerWindow( m_ownerWindow );
		}

		void progressForm_Load(object sender, EventArgs e)
		{
			FormLibrary.DisableOwnerWindow( m_ownerWindow );
		}

		#endregion


	}

}
