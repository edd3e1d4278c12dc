/*
 * Specializes the collection section to print through a multi-element generic subreport, starting
 * unindented with an indent step of 2, and rebuilds the detail band on every regeneration.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Library;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Support 
{
	public class XtraReportEnumeratedCollectionSection : XtraReportCollectionSection
	{
		private XtraMultiElementGenericReport m_subreport;

		public XtraReportEnumeratedCollectionSection(string name, string label, IReportGenerator generator, ICollectionFieldDefinition cfd)
			: base(name, label, generator, cfd)
		{
			Indented = false;
			Indent = 2;
		}

		public XtraReportEnumeratedCollectionSection(string name, string label, IReportGenerator generator, ITableEditorModel tableEditorModel)
			: base(name, label, generator, tableEditorModel)
		{
			Indented = false;
			Indent = 2;
		}

		#region "IReportSection Implementation"
		
		/// <summary>
		/// Clearing the detail band's controls first means GenerateSection starts from an empty
		/// detail band rather than the controls left by the previous run.
		/// </summary>
		public override bool RegenerateSection(params object[] args)
		{
			Subreport.Bands[BandKind.Detail].Controls.Clear();
			return GenerateSection(args);
		}
		#endregion

		#region "XtraReportCollectionSection Implementation"
		
		/// <summary>
		/// Created on first access and reused after that, so the cast in MultiElementSubreport
		/// holds as long as no subclass overrides Subreport again.
		/// </summary>
		protected override XtraReport Subreport
		{
			get
			{
				if (m_subreport == null)
					m_subreport = new XtraMultiElementGenericReport();
				return m_subreport;
			}
		}

		protected XtraMultiElementGenericReport MultiElementSubreport
		{
			get { return (XtraMultiElementGenericReport)Subreport; }
		}
		#endregion
	}
}
