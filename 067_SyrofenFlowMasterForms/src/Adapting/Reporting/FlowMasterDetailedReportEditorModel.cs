/*
 * Builds the detailed report of the worksheet held by a FlowMasterElementEditorModel.
 * NewReportGenerator takes the localized "WorksheetFor" text and the current element's label as
 * the title, and ReportFieldDefinitions supplies the fields the generator lays out. Subclasses
 * either reuse this path unchanged or override NewReportGenerator to report one section of their
 * own.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Adapting.Reporting
{
	/// <summary>
	/// The detailed report of a worksheet: its inputs and results, as the worksheet shows them.
	/// </summary>
	public class FlowMasterDetailedReportEditorModel : IReportEditorModelEx
	{
		private FlowMasterElementEditorModel m_elementEditorModel;

		public FlowMasterDetailedReportEditorModel(FlowMasterElementEditorModel elementEditorModel)
		{
			m_elementEditorModel = elementEditorModel;
		}

		public string Name
		{
			// Uses the runtime type's name, so each subclass gives its report a distinct name.
			get { return GetType().Name; }
		}

		public string ElementLabel
		{
			// The current element must implement IEditLabeled, or this cast throws.
			get { return ((IEditLabeled)m_elementEditorModel.CurrentElement).Label; }
		}

		public string ReportTypeKey
		{
			get { return "WorksheetFor"; }
		}

		protected FlowMasterElementEditorModel ElementEditorModel
		{
			get { return m_elementEditorModel; }
		}

		/// <summary>
		/// The worksheet's fields but the second copies shown on its profile page.
		/// </summary>
		public virtual IList ReportFieldDefinitions()
		{
			ArrayList fieldDefinitions = new ArrayList();
			foreach (IFieldDefinition fieldDefinition in m_elementEditorModel.FieldDefinitions)
			{
				// Drops every field whose name begins with "GVF" and keeps the rest in their
				// original order.
				if (!fieldDefinition.Name.StartsWith("GVF"))
					fieldDefinitions.Add(fieldDefinition);
			}
			return fieldDefinitions;
		}

		public virtual IReportGenerator NewReportGenerator(int elementId)
		{
			// The title is the localized report type text, one space, then the label.
			return XtraReportGenerator.NewReportGenerator(Name, TextManager.Current[ReportTypeKey] + " " + ElementLabel, 0, elementId, ReportFieldDefinitions(), false, true);
		}

		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			// Always returns an empty collection.
			return new ReportSectionCollection();
		}

		public void Dispose()
		{
		}
	}
}
