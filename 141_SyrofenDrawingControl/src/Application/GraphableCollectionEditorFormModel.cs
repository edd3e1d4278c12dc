/*
 * Backs a form that edits one collection field of a domain element. It holds the field definition,
 * the element type and ID, and lists of importers and exporters, and it builds the form's caption
 * and help ID. The caption starts with the field's label. When a positive element type and ID are
 * set and the type exists in the current project's data set, it appends the type name and the
 * element's label through a localized format. OpenDetailedReport turns a table editor model into a
 * report with a table section and a line-graph section, then runs and opens it behind a progress
 * form.
 */
#region using declarations

using System.Collections.Generic;
using System.Data;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Export;
using Steema.TeeChart.Styles;

#endregion

namespace Syrofen.Drawing.Control.Application
{
	/// <summary>
	/// Model for the graphable collection editor form
	/// </summary>
	public class GraphableCollectionEditorFormModel : SyrofenFormModel
	{
		#region constructors

		public GraphableCollectionEditorFormModel(IApplicationModel aapplicationModel, CollectionDomainFieldDefinition cfd)
			: base("GraphableCollectionEditorFormModel", aapplicationModel)
		{
			// HelpId returns the empty string set here until SetHelpId is called.
			m_cfd = cfd;
			m_stringHelpID = string.Empty;
		}
		#endregion constructors

		#region methods

		public void OpenDetailedReport(CollectionElementTableEditorModelBase tableModel, object owner, Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate measureStringDelegate)
		{
			//build the report
			Syrofen.Framework.Support.IReportGenerator newReport = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(
					this.CollectionDomainFieldDefinition.Name,
					this.Label,
					0,
					this.CollectionDomainFieldDefinition.EditorModel.Position);

			Syrofen.Framework.Support.ITableReportSection newTable =
				new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(
					this.CollectionDomainFieldDefinition.Name,
					this.Label,
					newReport,
					tableModel);

			newTable.AddPageBreak = false;
			newTable.DisplayGroupHeader = false;
			newTable.UseBorders = true;
			newTable.UseColumnWidthInCharacters = true;
			newTable.UseGroupHeader = false;
			newTable.WrapTable = true;
			newReport.ReportSections.Add(newTable);
			
			// Built from the same table model as the table section, so the graph plots the data
			// the table lists.
			IGraphReportSection newGraph = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection(this.CollectionDomainFieldDefinition.Name, Label, newReport, Syrofen.Framework.Adapting.ChartType.FastLine, tableModel.GraphModel(), false);
			newGraph.AddPageBreak = false;
			newGraph.UseLegends = false;
			newGraph.Scale = false;

			newReport.ReportSections.Add(newGraph);

			Syrofen.Framework.Support.ReportGeneratorCollection lReports = new Syrofen.Framework.Support.ReportGeneratorCollection();
			lReports.Add(newReport);

			// reportModel is disposed when this block ends, after the finally has run.
			using (var reportModel = new Syrofen.Framework.Windows.Forms.XtraReports.EditorModel.XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, lReports))
			{

				reportModel.MeasureStringDelegate = measureStringDelegate;

				var pip = new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(reportModel, owner);
				try
				{
					// The report is opened only when RunReport returns true; otherwise nothing is
					// shown.
					if (reportModel.RunReport())
						reportModel.OpenReport(new object[] { });
				}
				finally
				{
					// Runs even when RunReport or OpenReport throws. It closes every form
					// FormManager tracks, not only the one created above.
					Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
				}
			}
		}

		/// <summary>
		/// Sets the help id
		/// </summary>
		/// <param name="helpID"></param>
		public void SetHelpId(string helpID)
		{
			m_stringHelpID = helpID;
		}

		#endregion

		#region properties

		public List<Syrofen.Framework.Adapting.ICollectionImporter> Importers
		{
			// Returns the live list, so callers register importers by adding to it; Exporters
			// works the same way.
			get { return m_Importers; }
		}

		/// <summary>
		/// Gets the CollectionDomainFieldDefinition
		/// </summary>
		/// <returns>
		/// An instance of CollectionDomainFieldDefinition
		/// </returns>
		public CollectionDomainFieldDefinition CollectionDomainFieldDefinition
		{
			get { return m_cfd; }
		}

		/// <summary>
		/// Gets the ShowLegend
		/// </summary>
		/// <returns>
		/// An instance of bool
		/// </returns>
		public bool ShowLegend
		{
			get { return m_boolShowLegend; }
			set { m_boolShowLegend = value; }
		}

		public int ElementTypeID
		{
			get { return m_intElementTypeId; }
			set { m_intElementTypeId = value; }
		}

		public int ElementId
		{
			get { return m_intElementId; }
			set { m_intElementId = value; }
		}

		public bool SupportsCancel
		{
			get { return m_boolSupportsCancel; }
			set { m_boolSupportsCancel = value; }
		}

		public override string Label
		{
			get
			{
				string stringLabel =
					CollectionDomainFieldDefinition.Label;

				// The inner if is the outer one's whole body. For example, ElementTypeID 3 with
				// ElementId 0 stops here and the caption is just the field label.
				if (ElementTypeID > 0 && ElementId > 0)

					if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(ElementTypeID))
					{
						string stringElementTypeName =
							Syrofen.Support.Support.TextManager.Current[Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(ElementTypeID)];

						// Reads the element's label through the cached Label field, then appends
						// it with the type name through the localized format.
						string lblID = (string)LabelField.GetValue(ElementId);
						stringLabel += Syrofen.Support.Support.TextManager.Current["hfwfst.GenericCollectionEditorFormDomainElementTypeNameLabelID",
						                                                           lblID,
						                                                           stringElementTypeName];
					}
				return stringLabel;
			}
		}

		public List<Syrofen.Framework.Adapting.ICollectionExporter> Exporters
		{
			get { return m_Exporters; }
		}

		private IField LabelField
		{
			get
			{
				// Looked up by name on first use, then kept in m_fieldLabel for later calls.
				if (m_fieldLabel == null)
					m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField("Label", Syrofen.Domain.ModelingElementType.TableDefinition, 0);
				return m_fieldLabel;
			}
		}

		/// <summary>
		/// Gets an instance of IDomainDataSet which represents the DomainDataSet in this MDI Model.
		/// </summary>
		private Syrofen.Domain.IDomainDataSet DomainDataSet
		{
			get
			{
				// The cast throws if the current project is not an IDomainProject.
				return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet;
			}
		}

		/// <summary>
		/// Returns this dialog's help id
		/// </summary>
		public override string HelpId
		{
			get
			{
				return m_stringHelpID;
			}
		}

		#endregion //properties

		#region member variables

		Syrofen.Framework.Adapting.CollectionDomainFieldDefinition m_cfd;
		bool m_boolShowLegend;
		int m_intElementTypeId;
		int m_intElementId;
		IField m_fieldLabel;
		bool m_boolSupportsCancel = false;
		string m_stringHelpID;

		private List<Syrofen.Framework.Adapting.ICollectionImporter> m_Importers = new List<Syrofen.Framework.Adapting.ICollectionImporter>();
		private List<Syrofen.Framework.Adapting.ICollectionExporter> m_Exporters = new List<Syrofen.Framework.Adapting.ICollectionExporter>();
		#endregion //member variables
	}
}
