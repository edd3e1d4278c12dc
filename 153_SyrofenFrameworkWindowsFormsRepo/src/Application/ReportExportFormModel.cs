/*
 * Form model for exporting a report. It lazily creates one ReportExportElement and one editor
 * model built on it, and keeps both for the form's lifetime. When the form is confirmed it calls
 * Commit on the editor model, and on close it disposes only the editor model.
 */
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Reporting.Resources;
using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Application; 
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Reporting.Application
{
	#region Class ReportExportFormModel
	
	/// <summary>
	///  
	/// Class ReportExportFormModel supports the SyrofenAddIns Framework.
	///
	/// </summary>
	public class ReportExportFormModel : PreInitializedSyrofenFormModel
	{
		#region Constructors 
		public ReportExportFormModel()
			: base( "ReportExportFormModel" )
		{
		}
		#endregion // Constructors 
		
		#region SyrofenFormModel Members	

		/// <summary>
		/// Reading the property creates the editor model if needed, so Ok commits even when the
		/// editor was never opened. The commit runs before base.Ok.
		/// </summary>
		public override void Ok()
		{ 
			ReportExportEditorModel.Commit();

			base.Ok();
		}

		public override void Dispose()
		{
			if( m_editorModelExport != null )
			{
				m_editorModelExport.Dispose();
			}	
			
			m_editorModelExport = null;
			base.Dispose();
		}

		#endregion	// SyrofenFormModel Members	
		
		#region Properties

		/// <summary>
		/// Built on the shared ExportElement, so the editor model and the ExportElement property
		/// refer to the same element.
		/// </summary>
		public ReportExportEditorModel ReportExportEditorModel
		{
			get 
			{
				if( m_editorModelExport == null )
				{
					m_editorModelExport = new ReportExportEditorModel( ExportElement ); 
				}
				
				return m_editorModelExport;
			}
		}

		public ReportExportElement ExportElement
		{
			get 
			{
				if ( m_exportElement == null )
				{
					m_exportElement = new ReportExportElement();
				}
				
				return m_exportElement;
			}
		}
		#endregion // Properties
		
		#region Private Attributes 
		private ReportExportElement m_exportElement;
		private ReportExportEditorModel m_editorModelExport;
		#endregion //Private Members
	}
	#endregion // Class ReportExportFormModel
}
