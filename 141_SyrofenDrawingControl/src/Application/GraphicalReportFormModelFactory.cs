/*
 * Builds and shows XtraReports-based reports for domain elements, tables and system alternatives,
 * using the application model given to the constructor for the current project, event channel and
 * owner window. ShowReport routes on the docking manager type and unpacks positional
 * additionalParameters for each report kind. Every Open method follows one sequence: raise
 * ModalOperationStarted, gather report generators into a ReportGeneratorCollection, wrap it in an
 * XtraGenericReportModel, run it and open it only if the run succeeds, close all managed forms,
 * and raise ModalOperationEnded in a finally block. The For methods return a report model without
 * running it.
 */
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Support;
using Steema.TeeChart;

namespace Syrofen.Drawing.Control.Application
{
	public partial class GraphicalReportFormModelFactory : IReportFormModelFactory
	{
		#region GraphicalReportFormModelFactory Implementation
		/// <summary>
		/// The stored model is not null-checked here, but every report path later dereferences it
		/// through DomainApplicationModel.
		/// </summary>
		public GraphicalReportFormModelFactory(IDomainApplicationModel domainApplicationModel)
		{
			m_domainApplicationModel = domainApplicationModel;
		}
		#endregion

		#region IReportFormModelFactory Members
		/// <summary>
		/// Scenario and UserNotifications go to methods that do nothing in this class, and any
		/// other enum value falls through the switch without action.
		/// </summary>
		public virtual void ShowReport(DockingManagerType dockingManagerType, object ownerWindow, params object[] additionalParameters)
		{
			switch(dockingManagerType)
			{
				case DockingManagerType.Scenario:
					OpenScenarioReport(additionalParameters);
					break;
				case DockingManagerType.Alternative:
					bool isComposite = false;
					// A bool in slot 0 marks a composite request. For example, {true, models,
					// node, "A", d, chart} opens the composite report. {false, ...} or {sender,
					// model, d, 2}, where the sender is not a bool, both leave isComposite false
					// and open the single alternative report.
					if (additionalParameters[0] is bool)
						isComposite = (bool)additionalParameters[0];
					if(isComposite == false)
						OpenAlternativeReport(additionalParameters);
					else
						OpenCompositeAlternativeReport(additionalParameters);
					break;
				case DockingManagerType.UserNotifications:
					OpenUserNotificationsReport(additionalParameters);
					break;
			}
		}
      public IReportModel BasicTabularReportFor(ITableEditorModel tableModel, string reportTitle, object measureStringDelegate)
      {
         // A single generator with one table section is built from the table model's label, which
         // serves as both generator and section strings.
         IReportGenerator reportGenerator = new XtraReportGenerator(tableModel.Label, tableModel.Label, -1, -1);
         ITableReportSection tableReportSection = new XtraReportCollectionSection(tableModel.Label, tableModel.Label, reportGenerator, tableModel);
         tableReportSection.AddPageBreak = false;
         tableReportSection.DisplayGroupHeader = false;
         tableReportSection.UseBorders = true;
         // The `is` test fails for null, so the null check adds nothing. Column widths are
         // measured in characters only when a real MeasureStringDelegate is supplied.
         tableReportSection.UseColumnWidthInCharacters = measureStringDelegate != null && measureStringDelegate is MeasureStringDelegate;
         tableReportSection.UseGroupHeader = false;
         tableReportSection.WrapTable = true;
         reportGenerator.ReportSections.Add(tableReportSection);
         ReportGeneratorCollection reportGenaratorCollection = new ReportGeneratorCollection();
         reportGenaratorCollection.Add(reportGenerator);
         XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGenaratorCollection);
         // `as` yields null for any other object type, matching the flag set above.
         reportModel.MeasureStringDelegate = measureStringDelegate as MeasureStringDelegate;
         return reportModel;
      }

		public IReportModel GenericDetailedReportFor(int elementTypeID, int id, IReportEditorModelEx areportEditorModel, bool isSupportElement, object measureStringDelegate, object graphImage)
      {
         string reportTitle = string.Empty;

         // The element type ID is looked up in the support-element or domain-element name table
         // depending on isSupportElement. The localized name and the element label are then
         // formatted through the "ReportTitle" text key.
         if (isSupportElement)
         {
            reportTitle = TextManager.Current["ReportTitle", new string[] { TextManager.Current[StandardSupportElementTypeName.GetStandardSupportElementTypeName(elementTypeID)], areportEditorModel.ElementLabel }];
         }
         else
         {
            reportTitle = TextManager.Current["ReportTitle", new string[] { TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)], areportEditorModel.ElementLabel }];
         }
         // The editor model builds the generator for the given id. The graph section is appended
         // after whatever sections it already holds.
         IReportGenerator reportGenerator = areportEditorModel.NewReportGenerator(id);
         if (graphImage != null)
         {
            // graphImage must be a TChart when non-null, or the cast throws InvalidCastException.
            IGraphReportSection iGraphReportSection = new XtraReportGraphSection("Graph", TextManager.Current["Graph"], reportGenerator, ChartType.Bar, ((TChart)graphImage));
            iGraphReportSection.Scale = true;
            reportGenerator.ReportSections.Add(iGraphReportSection);
         }

         ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
         reportGeneratorCollection.Add(reportGenerator);
         XtraGenericReportModel reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection);
         reportModel.MeasureStringDelegate = measureStringDelegate as MeasureStringDelegate;
         return reportModel;
      }
		public virtual SyrofenFormModel NewCollectionDetailedReportFormModel(CollectionDomainFieldDefinition cfd, int position)
		{
			// Passes the field definition's label as both string arguments of the four-argument
			// overload.
			return this.NewCollectionDetailedReportFormModel(cfd, position, cfd.Label, cfd.Label);
		}
		public virtual SyrofenFormModel NewCollectionGravphViewerFormModel(string label, CollectionElementTableEditorModelBase tableModel)
		{
			return new GenericGraphViewerFormModel("GenericGraphViewerFormModel", label, tableModel);
		}
		public virtual SyrofenFormModel NewGenericReportFormModel(IReportModel reportModel)
		{
			// Passes empty strings for both string arguments of the three-argument overload.
			return this.NewGenericReportFormModel(reportModel, string.Empty, string.Empty);
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Does nothing here. A subclass may override it to handle the Scenario case.
		/// </summary>
		protected virtual void OpenScenarioReport(object[] additionalParameters)
		{
		}

		/// <summary>
		/// Expects slot 1 to be an IEditorModel, slot 2 a MeasureStringDelegate and slot 3 a boxed
		/// int. A mismatched type throws on the cast before any notification is raised.
		/// </summary>
		protected virtual void OpenAlternativeReport(object[] additionalParameters)
		{
			object sender = additionalParameters[0];
			IEditorModel editorModel = (IEditorModel)additionalParameters[1];
			MeasureStringDelegate measureStringDelegate = (MeasureStringDelegate)additionalParameters[2];
			int measureGraph = (int)additionalParameters[3];
			XtraGenericReportModel reportModel = null;

			EyeCandyProgressForm eyeCandyProgressForm = null;
			if (editorModel is SystemAlternativeRecordEditorModelBase)
			{
				try
				{
					// Started is raised inside the try so the matching Ended in the finally fires
					// even if building or running the report throws.
					DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
					// The int from slot 3 is passed as the generator's argument.
					IReportGenerator reportGenerator = (editorModel as SystemAlternativeRecordEditorModelBase).NewReportGenerator(measureGraph);
					ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
					reportGeneratorCollection.Add(reportGenerator);
					// The collection takes the generator's label. The table branch below does not
					// do this.
					reportGeneratorCollection.Label = reportGenerator.Label;

					// The using block disposes the report model once the report has been opened or
					// the run has failed.
					using (reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
					{
						reportModel.MeasureStringDelegate = measureStringDelegate;
						reportModel.UsePageBreak = false;

						try
						{
							eyeCandyProgressForm = new EyeCandyProgressForm(reportModel, DomainApplicationModel.UserInterface.OwnerWindow);
							// OpenReport is called only when RunReport returns true.
							if (reportModel.RunReport()) reportModel.OpenReport();
						}
						finally
						{
							// Closes every form FormManager tracks, whether the run succeeded or
							// threw.
							FormManager.Current.CloseAll();
						}
					}
				}
				finally
				{
					DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
				}
			}
			else if (editorModel is ITableEditorModel)
			{
				try
				{
					DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
					
					ITableEditorModel tableEditorModel = (ITableEditorModel)editorModel;
					// The table model must also implement IReportEditorModelEx, or the cast
					// throws.
					IReportGenerator reportGenerator = ((IReportEditorModelEx)tableEditorModel).NewReportGenerator(measureGraph);
					ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection();
					((ITableReportSection)reportGenerator.ReportSections[0]).DisplayGroupHeader = false;
					reportGenerator.ReportSections[0].UseGroupHeader = false;
					reportGeneratorCollection.Add(reportGenerator);

					using (reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
					{
						reportModel.MeasureStringDelegate = measureStringDelegate;
						reportModel.UsePageBreak = false;
						
						eyeCandyProgressForm = new EyeCandyProgressForm(reportModel, DomainApplicationModel.UserInterface.OwnerWindow);
						
						try
						{
							if (reportModel.RunReport()) reportModel.OpenReport();
						}
						finally
						{
							FormManager.Current.CloseAll();
						}
					}
				}
				finally
				{
					DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
				}
			}
			else
				MessageBoxLibrary.ShowWarning(TextManager.Current["alternativereportNoData"], DomainApplicationModel.Description.Label);
		}

		/// <summary>
		/// Slot 0 is the composite flag already tested by ShowReport. Slots 1–5 must hold an
		/// IEditorModel[], an AlternativeTreeNodeEditorModel, a string label, a
		/// MeasureStringDelegate and the object passed to the progress form.
		/// </summary>
		protected void OpenCompositeAlternativeReport(object[] additionalParameters)
		{
			bool isAlternativeRecord = (bool)additionalParameters[0];
			IEditorModel[] editorModels = (IEditorModel[])additionalParameters[1];
			AlternativeTreeNodeEditorModel alternativeModel = (AlternativeTreeNodeEditorModel)additionalParameters[2];
			string label = (string)additionalParameters[3];
			MeasureStringDelegate measureStringDelegate = (MeasureStringDelegate)additionalParameters[4];
			object tchart = additionalParameters[5];
			XtraGenericReportModel reportModel = null;
			IReportGenerator reportGenerator = null;

			try
			{
				DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);
				ReportGeneratorCollection reportGeneratorCollection = new ReportGeneratorCollection(editorModels.Length);

				reportGeneratorCollection.Label = TextManager.Current["AlternativeSummaryReport", label];
				// One generator, keyed by the alternative's name and id, collects the sections of
				// every editor model below. The combined report therefore has a single generator.
				reportGenerator = new XtraReportGenerator(alternativeModel.Name, reportGeneratorCollection.Label, -1, alternativeModel.AlternativeId);
				foreach (var editorModel in editorModels)
				{
					if (editorModel is SystemAlternativeRecordEditorModelBase)
					{
						// Record models generate their sections from their own ElementId.
						IReportGenerator tempRepGen = ((SystemAlternativeRecordEditorModelBase)editorModel).NewReportGenerator(((SystemAlternativeRecordEditorModelBase)editorModel).ElementId);
						reportGenerator.ReportSections.AddRange(tempRepGen.ReportSections);
					}
					else if (editorModel is ITableEditorModel)
					{
						// Table models that are not AlternativeRecordTableEditorModelBase
						// contribute no sections.
						if (editorModel is AlternativeRecordTableEditorModelBase)
						{
							AlternativeRecordTableEditorModelBase alternativeRecordTableEditorModel = (AlternativeRecordTableEditorModelBase)editorModel;
							alternativeRecordTableEditorModel.InitializeEditorModel();

							ISelectableTableEditorModel selectableTableEditorModel = (ISelectableTableEditorModel)editorModel;
							// Empty filter and sort contexts are set and applied after
							// initialization, so the table is reported with no filter or sort from
							// its current state.
							selectableTableEditorModel.FilterContext = new TableEditorFilterContext[]{};
							selectableTableEditorModel.SortContext = new TableEditorSortContext[]{};
							selectableTableEditorModel.ApplySortFilter();
							
							// Table sections are generated for the alternative's id, not the
							// element's.
							int id = alternativeModel.AlternativeId;
							IReportGenerator tempRepGen = ((IReportEditorModelEx)editorModel).NewReportGenerator(id);
							reportGenerator.ReportSections.AddRange(tempRepGen.ReportSections);
						}
					}
				}
				reportGeneratorCollection.Add(reportGenerator);

				using (reportModel = new XtraGenericReportModel(DomainApplicationModel.ProjectManager.CurrentProject, reportGeneratorCollection))
				{
					reportModel.MeasureStringDelegate = measureStringDelegate;
					reportModel.UsePageBreak = false;
					// Unlike the single report, the progress form receives the slot-5 object
					// instead of the owner window.
					EyeCandyProgressForm eyeCandyProgressForm = new EyeCandyProgressForm(reportModel, tchart);
					try
					{
						if (reportModel.RunReport()) reportModel.OpenReport();
					}
					finally
					{
						FormManager.Current.CloseAll();
					}
				}
			}
			finally
			{
				DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);
			}
		}

		/// <summary>
		/// Does nothing here. A subclass may override it to handle the UserNotifications case.
		/// </summary>
		protected virtual void OpenUserNotificationsReport(object[] additionalParameters)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns the model given to the constructor. It is the source of the current project,
		/// event channel and UI owner for every report.
		/// </summary>
		protected IDomainApplicationModel DomainApplicationModel
		{
			get { return m_domainApplicationModel; }
		}
		#endregion

		#region Fields
		IDomainApplicationModel m_domainApplicationModel;
		#endregion
	}
}
