/*
 * Abstract base for report form models. It stores the element type and ID being reported on, a
 * form title and a report title. It builds its editor model and its generic report lazily through
 * two abstract factories that the subclass supplies, and gives the generic report the application
 * description when it has none. StartReport and EndReport announce the form as opened and closed
 * on the application event channel. Dispose disposes whichever of the two lazily built objects
 * exist.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Reporting.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Reporting.Application 
{
	/// <summary>
	/// Summary description for ReportFormModelBase.
	/// </summary>
	public abstract class ReportFormModelBase : SyrofenFormModel, IReportFormModel
	{   
		/// <summary>
		/// Both start at -1 until the constructor stores the caller's values. The subclass
		/// factories receive them through ElementTypeId and ElementId.
		/// </summary>
		int	elementtypeid = -1;
		int elementid = -1;

		private string m_stringTitle = string.Empty;
		IReportEditorModelEx m_reportEditorModel = null;
		
		
		private IReportModel m_reportmodelGeneric = null;
		private ConvertInchesToPixelsCallback m_convertInchesToPixels = null;

		private string m_stringReportTitle;

		/// <summary>
		/// title must not be null, because its Length is read. An empty title falls back to the
		/// localized ReportForm text.
		/// </summary>
		public ReportFormModelBase( string aname, IApplicationModel applicationmodel, int elementtypeid, int elementid, string title) 
			: base( aname, applicationmodel ) 
		{		
			this.elementid     = elementid;
			this.elementtypeid = elementtypeid;
			m_stringTitle      = title.Length > 0 ? title : TextManager.Current["ReportForm"];
			m_convertInchesToPixels = null;
		}

		/// <summary>
		/// Disposes and drops the generic report, so the next GenericReport access calls ReportFor
		/// again and builds a new one.
		/// </summary>
		public void ResetReport()
		{
			if( m_reportmodelGeneric != null )
			{
				GenericReport.Dispose();
			}

			m_reportmodelGeneric = null;
		}

		/// <summary>
		/// Paired with EndReport, so listeners see this form first as opened and then as closed.
		/// </summary>
		public void StartReport()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.FormOpened);
		}

		public void EndReport()
		{
			DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.FormClosed);
		}
		
		public abstract string HelpKeyword
		{
			get;
		}

		protected abstract IReportEditorModelEx ReportEditorModelFor( int elementTypeId, int elementId );
		protected abstract IReportModel ReportFor( int elementTypeId );
			

		public string Title
		{
			get
			{
				return m_stringTitle;
			}
			set
			{
				m_stringTitle = value;
			}
		}

		public string ReportTitle
		{
			get
			{
				return m_stringReportTitle;
			}
			set
			{
				m_stringReportTitle = value;
			}
		}

		public override void Dispose()
		{
			if( m_reportmodelGeneric != null )
			{
				m_reportmodelGeneric.Dispose();
			}

			if( m_reportEditorModel != null )
			{
				m_reportEditorModel.Dispose();
			}
			
			base.Dispose();
		}

		public virtual bool HasResults()
		{
			return false;
		}

		public virtual void ShowReport()
		{
		}

		public virtual void RunAndOpenReport()
		{
		}

		public IReportEditorModelEx ReportEditorModel
		{
			get
			{
				if( m_reportEditorModel == null )
				{
					m_reportEditorModel = ReportEditorModelFor( ElementTypeId, ElementId );
				}
				
				return m_reportEditorModel;
			}
		}

		/// <summary>
		/// ReportFor may return null. In that case null is returned, the description step is
		/// skipped, and the next access calls ReportFor again.
		/// </summary>
		public virtual IReportModel GenericReport
		{
			get
			{
				if( m_reportmodelGeneric == null )
				{
					m_reportmodelGeneric = ReportFor( ElementTypeId );
				}

				if( m_reportmodelGeneric != null && m_reportmodelGeneric.ApplicationDescription == null )
				{
					m_reportmodelGeneric.ApplicationDescription = ApplicationModel.Description;
				}

				return m_reportmodelGeneric;			
			}
		}


		public ConvertInchesToPixelsCallback ConvertInchesToPixels
		{
			get
			{
				return m_convertInchesToPixels;
			}
			set
			{
				m_convertInchesToPixels = value;
			}
		}

		protected int ElementTypeId
		{
			get
			{
				return elementtypeid;
			}
		}

		protected int ElementId
		{
			get
			{
				return elementid;
			}
		}
	}

	/// <summary>
	/// Maps a size in inches to a pixel Size. The ConvertInchesToPixels property stays null unless
	/// a caller assigns one.
	/// </summary>
	public delegate Size ConvertInchesToPixelsCallback(SizeF sizeInInches);
}
