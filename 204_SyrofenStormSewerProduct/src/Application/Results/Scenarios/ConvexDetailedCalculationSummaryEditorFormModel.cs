/*
 * Backs a detailed calculation summary form. It holds the open project, a scenario id and a
 * pressure subnetwork id, and builds six child models lazily from them: executive summary,
 * calculation options, pressure summary control, and the pipe, node and pond tables. Project and
 * scenario events arrive through the Handle methods, which update those fields and pass each event
 * on to the children; some children are dropped so they get rebuilt. OpenReport draws on the same
 * children to assemble one multi-report document. Dispose releases every child and nulls its
 * field, so any getter called afterwards builds a fresh model from the current project.
 */
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.EditorModel.Results.Scenarios;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.EditorModel.Scenarios;

namespace Syrofen.StormSewerProduct.Application.Results.Scenarios
{
	public class ConvexDetailedCalculationSummaryEditorFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Child models stay null until their getter first runs. Dispose and some scenario events
		/// set them back to null, so the next getter call rebuilds them against the current project
		/// and scenario.
		/// </summary>
		private ConvexExecutiveCalculationSummaryEditorModel m_editorModelExecutiveSummary = null;
		private ConvexCalculationOptionsResultEditorModel m_editorModelCalculationOptions = null;
		
		private PressureCalculationResultsSummaryUserControlModel 
			m_controlModelPressureCalculationSummary = null;

		private ConvexNodeSummaryTableEditorModel m_editorModelNodeReport = null;
		private ConvexPondSummaryTableEditorModel m_editorMOdelPondReport = null;
		private ConvexPipeSummaryTableEditorModel m_editorModelPipeSummary = null;
		/// <summary>
		/// Set from the constructor argument and replaced when a project opens or changes and on
		/// SetCurrent or CurrentReset scenario events. It is set to 0 after the owning project
		/// closes.
		/// </summary>
		private int m_intScenarioId;
		/// <summary>
		/// Stays 0 until SetPressureSubnetworkID runs. Its value at the moment the pressure summary
		/// control model or the report graph model is created decides which subnetwork they are
		/// built for.
		/// </summary>
		int m_intSubnetworkID;
		/// <summary>
		/// Null when the current project is not an IDomainProject, or after the project closes.
		/// Every lazy factory dereferences it, so the child getters need it set.
		/// </summary>
		IDomainProject m_project;
    	IFeatureTransactionManager m_featureTransactionManager;
        
		public ConvexDetailedCalculationSummaryEditorFormModel(IApplicationModel aapplicationModel,
			int scenarioId, IFeatureTransactionManager featureTransactionManager) : 
			base("ZendadexDetailedCalculationSummaryEditorFormModel", aapplicationModel)
		{
		    m_intScenarioId = scenarioId;
            // Taken from whatever project is current at construction; HandleProjectOpened and
            // HandleProjectChanged replace it later.
            m_project = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
		    m_featureTransactionManager = featureTransactionManager;
		}

		/// <summary>
		/// Acts only on an open project, and the application model must be a
		/// GraphicalApplicationModel or the cast throws. It removes the after-draw under the same
		/// key that IsHighlighted checks, so the two stay paired.
		/// </summary>
		public void ClearHighlight()
		{
			if ((Project != null) && Project.IsOpen)
			{
				IFeatureManager featureManager = ((GraphicalApplicationModel)Project.ProjectManager.ApplicationModel).FeatureManager;
				featureManager.RemoveAfterDraw(Project, 1005);
			}
		}

		/// <summary>
		/// Returns false when there is no open project. Otherwise it asks the feature manager
		/// whether that after-draw key is enabled for the project manager's current project.
		/// </summary>
		public bool IsHighlighted()
		{
			if ((Project != null) && Project.IsOpen)
			{
				IFeatureManager featureManager = ((GraphicalApplicationModel)Project.ProjectManager.ApplicationModel).FeatureManager;
				return featureManager.IsAfterDrawEnabled(Project.ProjectManager.CurrentProject as IDomainProject, 1005);
			}
			return false;
		}
		
		/// <summary>
		/// Goes through the lazy getter, so the first call builds the executive summary model,
		/// which needs a non-null Project.
		/// </summary>
		public void HighlightSubnetwork()
		{
			ZendadexExecutiveCalculationSummaryEditorModel.HighlightPressureSubnetwork();
		}
    
        /// <summary>
        /// Builds six report generators in a fixed order: executive summary, calculation options,
        /// the pressure results graph report, then the pipe, node and pond tables. It gathers them
        /// in one collection labelled reportLabel, then runs and opens it. The executive, pipe,
        /// node and pond generators take their scenario id from the pressure summary editor model's
        /// ActiveScenarioId, not from this form's ScenarioId.
        /// </summary>
        public void OpenReport(string reportLabel, MeasureStringDelegate measureStringDelegate)
        {
            ReportGeneratorCollection reportSectionGeneratorCollection = new ReportGeneratorCollection();

            IReportGenerator reportGeneratorExecutiveSummaryReport =
                new XtraReportGenerator(
                    "ExecutiveSummary",
                    TextManager.Current["ExecutiveSummaryReport"],
                    PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.ActiveScenarioId,
                    ZendadexExecutiveCalculationSummaryEditorModel.ElementId);

            IReportSection executiveSummarySection =
                new XtraReportSection("ExecutiveSummarySection",
                    TextManager.Current["ExecutiveSummarySection"],
                    reportGeneratorExecutiveSummaryReport);

            // The executive summary generator gets two sections: a plain section holding the label
            // field and a scenario section holding the subnetwork results field.
            executiveSummarySection.FieldDefinitions.Add(
                ZendadexExecutiveCalculationSummaryEditorModel.FieldDefinitionNamed(
                    "Label"));

            reportGeneratorExecutiveSummaryReport.ReportSections.Add(executiveSummarySection);

            IReportSection computationResultsSection =
                new XtraReportScenarioSection("ComputationResultsSection",
                    TextManager.Current["ComputationResultsSection"],
                    reportGeneratorExecutiveSummaryReport);

            computationResultsSection.FieldDefinitions.Add(
                ZendadexExecutiveCalculationSummaryEditorModel.FieldDefinitionNamed(
                    "SubnetworkResults"));

            reportGeneratorExecutiveSummaryReport.ReportSections.Add(computationResultsSection);

            reportSectionGeneratorCollection.Add(reportGeneratorExecutiveSummaryReport);
            reportSectionGeneratorCollection.Add(
                CalculationOptionsResultsEditorModel.NewReportGenerator(CalculationOptionsResultsEditorModel.ElementId));

            // A separate graph view model is built for the cached SubnetworkID. Its graph is
            // updated with its own selected element ids before the report form model reads it, so
            // the graph report reflects that selection.
            PressureCalculationResultsSummaryGraphViewFormModel pressureCalculationResultsSummaryGraphViewFormModel = 
                PressureCalculationSummaryControlModel.NewPressureCalculationResultsSummaryGraphViewFormModel(
                    SubnetworkID);
            
            pressureCalculationResultsSummaryGraphViewFormModel.GraphModel.Update(
                pressureCalculationResultsSummaryGraphViewFormModel.SelectedElementIDsElementTypeIDs);

            PressureCalculationResultsSummaryReportFormModel reportFormModel = 
                PressureCalculationSummaryControlModel.NewReportFormModel(
                    pressureCalculationResultsSummaryGraphViewFormModel.GraphModel,
                    measureStringDelegate);

            reportSectionGeneratorCollection.Add(
                reportFormModel.OpenReport(false));

            // The pipe, node and pond reports share one shape. Each has a network section carrying
            // a filter field, then a table section over the matching lazy table model. The table
            // section uses group headers, borders, wrapping and character-based column widths, and
            // adds no page break of its own. Their element id argument is 0.
            IReportGenerator pipeReport = new XtraReportGenerator(
                "PipeReport",
                TextManager.Current["PipeReport"],
                PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.ActiveScenarioId,
                0);
                
            IReportSection networkSection =
                new XtraReportSection("NetworkSection",
                    TextManager.Current["SubnetworkSection"],
                    pipeReport);

            networkSection.FieldDefinitions.Add(
                ZendadexExecutiveCalculationSummaryEditorModel.FieldDefinitionNamed(
                    "PipeReportFilter"));

            pipeReport.ReportSections.Add(networkSection);

            ITableReportSection pipeSection = 
                new XtraReportCollectionSection(
                    PipeReportTableModel.Name,
                    PipeReportTableModel.Label,
                    pipeReport,
                    PipeReportTableModel);
                    
            pipeSection.AddPageBreak = false;
            pipeSection.DisplayGroupHeader = true;
            pipeSection.UseBorders = true;
            pipeSection.UseColumnWidthInCharacters = true;
            pipeSection.UseGroupHeader = true;
            pipeSection.WrapTable = true;
            
            pipeReport.ReportSections.Add(pipeSection);
            
            reportSectionGeneratorCollection.Add(pipeReport);
            
            IReportGenerator nodeReport = new XtraReportGenerator(
                "NodeReport",
                TextManager.Current["NodeReport"],
                PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.ActiveScenarioId,
                0);
                
            IReportSection networkSection2 =
                new XtraReportSection("NetworkSection",
                    TextManager.Current["SubnetworkSection"],
                    nodeReport);

            networkSection2.FieldDefinitions.Add(
                ZendadexExecutiveCalculationSummaryEditorModel.FieldDefinitionNamed(
                    "NodeReportFilter"));

            nodeReport.ReportSections.Add(networkSection2);

            ITableReportSection nodeSection = 
                new XtraReportCollectionSection(
                    NodeReportTableModel.Name,
                    NodeReportTableModel.Label,
                    nodeReport,
                    NodeReportTableModel);
                    
            nodeSection.AddPageBreak = false;
            nodeSection.DisplayGroupHeader = true;
            nodeSection.UseBorders = true;
            nodeSection.UseColumnWidthInCharacters = true;
            nodeSection.UseGroupHeader = true;
            nodeSection.WrapTable = true;
            
            nodeReport.ReportSections.Add(nodeSection);

            reportSectionGeneratorCollection.Add(nodeReport);
            
            IReportGenerator pondReport = new XtraReportGenerator(
                "PondReport",
                TextManager.Current["PondReport"],
                PressureCalculationSummaryControlModel.PressureCalcSummaryEditorModel.ActiveScenarioId,
                0);
                
            IReportSection networkSection3 =
                new XtraReportSection("NetworkSection",
                    TextManager.Current["SubnetworkSection"],
                    pondReport);

            networkSection3.FieldDefinitions.Add(
                ZendadexExecutiveCalculationSummaryEditorModel.FieldDefinitionNamed(
                    "NodeReportFilter"));

            pondReport.ReportSections.Add(networkSection3);

            ITableReportSection pondSection = 
                new XtraReportCollectionSection(
                    PondReportTableModel.Name,
                    PondReportTableModel.Label,
                    pondReport,
                    PondReportTableModel);
                    
            pondSection.AddPageBreak = false;
            pondSection.DisplayGroupHeader = true;
            pondSection.UseBorders = true;
            pondSection.UseColumnWidthInCharacters = true;
            pondSection.UseGroupHeader = true;
            pondSection.WrapTable = true;
            
            pondReport.ReportSections.Add(pondSection);

            reportSectionGeneratorCollection.Add(pondReport);
			reportSectionGeneratorCollection.Label = reportLabel;
            
            // The using block disposes the report model once the run ends; the report is opened
            // only when RunReport returns true.
            using (XtraGenericReportModel reportModel =
                new XtraGenericReportModel(Project, reportSectionGeneratorCollection))
            {

			    reportModel.UsePageBreak = true;
                reportModel.MeasureStringDelegate = measureStringDelegate;
                
                try
                {
				// The progress form is created around the report model before the run. The finally
				// block calls FormManager.Current.CloseAll whether RunReport returns true, returns
				// false or throws.
				EyeCandyProgressForm progressForm = new EyeCandyProgressForm(reportModel, 
                    ApplicationModel.UserInterface.OwnerWindow);

					if (reportModel.RunReport())
					{
						reportModel.OpenReport();
					}
				}
				finally
				{
					FormManager.Current.CloseAll();
				}
			}
        }
		
		/// <summary>
		/// Pushes the subnetwork id to the pressure engine's result connection, the cached field
		/// and the summary control model. All three must agree, or the tables and the graph read
		/// different subnetworks. This needs an open Project whose engine connection is an
		/// ZendadexResultDataConnection, otherwise the cast throws.
		/// </summary>
		public void SetPressureSubnetworkID(int pressureSubnetworkID)
		{
            IDomainDataSet dataSet = Project.DomainDataSet;
            INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
            ZendadexResultDataConnection conn = (ZendadexResultDataConnection)engine.ResultDataConnection;
			conn.ActiveSubnetworkID = pressureSubnetworkID;
			m_intSubnetworkID = pressureSubnetworkID;
			PressureCalculationSummaryControlModel.SetPressureSubnetworkID(pressureSubnetworkID);
		}
		
		/// <summary>
		/// With an open project, clears the engine connection's active subnetwork by setting it to
		/// -1; the same cast as in SetPressureSubnetworkID applies. m_intSubnetworkID itself keeps
		/// its value.
		/// </summary>
		public override void Dispose()
		{
			if ((Project != null) && Project.IsOpen)
			{
                    IDomainDataSet dataSet = Project.DomainDataSet;
                    INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
                    ZendadexResultDataConnection conn = (ZendadexResultDataConnection)engine.ResultDataConnection;
				conn.ActiveSubnetworkID = -1;
            }
		    if (m_editorModelExecutiveSummary != null)
		    {
		        m_editorModelExecutiveSummary.Dispose();
		    }
		    m_editorModelExecutiveSummary = null;			
			if (m_editorModelCalculationOptions != null)
		    {
                // The calculation options model is flagged AllowDispose before being disposed
                // here; the other children are disposed directly.
                m_editorModelCalculationOptions.AllowDispose = true;
		        m_editorModelCalculationOptions.Dispose();
		    }
		    m_editorModelCalculationOptions = null;
            if (m_controlModelPressureCalculationSummary != null)
		    {
		        m_controlModelPressureCalculationSummary.Dispose();
		    }
		    m_controlModelPressureCalculationSummary = null;
		    if (m_editorModelPipeSummary != null)
		    {
		        m_editorModelPipeSummary.Dispose();
		    }
		    m_editorModelPipeSummary = null;
		    if (m_editorModelNodeReport != null)
		    {
		        m_editorModelNodeReport.Dispose();
		    }
		    m_editorModelNodeReport = null;
		    if (m_editorMOdelPondReport != null)
		    {
		        m_editorMOdelPondReport.Dispose();
		    }
		    m_editorMOdelPondReport = null;
			base.Dispose();
		}

		/// <summary>
		/// m_project is replaced before forwarding because each forwarded call goes through a lazy
		/// getter, and any model built there is created from Project. The scenario id is read only
		/// after the children are notified, so a child first built during this call gets the
		/// previous ScenarioId.
		/// </summary>
		public void HandleProjectOpened(ProjectEventArgs apea)
		{
		    m_project = apea.Project as IDomainProject;
			ZendadexExecutiveCalculationSummaryEditorModel.HandleProjectOpened(apea);
			CalculationOptionsResultsEditorModel.HandleProjectOpened(apea);
            PressureCalculationSummaryControlModel.HandleProjectOpened(apea);
			PipeReportTableModel.HandleProjectOpened(apea);
			NodeReportTableModel.HandleProjectOpened(apea);
			m_intScenarioId = Project.ScenarioManager.ActiveScenarioID;
		}

		/// <summary>
		/// The stored project is swapped only when the event carries a different one, and children
		/// are notified only when the event's project is open. Between notifications the control
		/// model's subnetwork is reset to -1, and the calculation options model is refreshed last.
		/// </summary>
		public void HandleProjectChanged(ProjectEventArgs apea)
		{
			if (apea.Project != Project)
			{
			    m_project = apea.Project as IDomainProject;
			}
			if ((apea.Project != null) && apea.Project.IsOpen)
			{
				m_intScenarioId = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
				ZendadexExecutiveCalculationSummaryEditorModel.HandleProjectChanged(apea);
				PressureCalculationSummaryControlModel.HandleProjectChanged(apea);
				CalculationOptionsResultsEditorModel.HandleProjectChanged(apea);
				PressureCalculationSummaryControlModel.SetPressureSubnetworkID(-1);
				PipeReportTableModel.HandleProjectChanged(apea);
				NodeReportTableModel.HandleProjectChanged(apea);
				CalculationOptionsResultsEditorModel.Refresh();         
			}
		}

		/// <summary>
		/// Ignores closing events for other projects. m_project is nulled first, so the Dispose
		/// call below sees no project: it skips the engine connection reset and only releases the
		/// child models. The scenario id is then zeroed.
		/// </summary>
		public void HandleProjectClosing(ProjectEventArgs apea)
		{
			if (apea.Project == Project)
			{
			    m_project = null;
				ZendadexExecutiveCalculationSummaryEditorModel.HandleProjectClosing(apea);
				CalculationOptionsResultsEditorModel.HandleProjectClosing(apea);
                PressureCalculationSummaryControlModel.HandleProjectClosed(apea);
				PipeReportTableModel.HandleProjectClosing(apea);
				NodeReportTableModel.HandleProjectClosing(apea);
				Dispose();
                m_intScenarioId = 0;
			}
		}

		/// <summary>
		/// ClearResults, SetCurrent and CurrentReset all drop the calculation options model, and
		/// the latter two also record the new scenario id. Because the field is null by the time
		/// the event is forwarded, the getter rebuilds that model with the updated ScenarioId
		/// before it receives the event. Other change types leave every model in place and only
		/// forward the event.
		/// </summary>
		public void HandleScenarioChanged(ScenarioChangedEventArgs e)
		{
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.ClearResults:

                    if (m_editorModelCalculationOptions != null)
                    {
                        m_editorModelCalculationOptions.Dispose();
                    }

                    m_editorModelCalculationOptions = null;

                    break;
                case ScenarioChangeType.SetCurrent:
                case ScenarioChangeType.CurrentReset:

                    if (m_editorModelCalculationOptions != null)
                    {
                        m_editorModelCalculationOptions.Dispose();
                    }

                    m_editorModelCalculationOptions = null;

                    m_intScenarioId = e.ScenarioId;
                    break;
            }
                        
			ZendadexExecutiveCalculationSummaryEditorModel.HandleScenarioChanged(e);
			CalculationOptionsResultsEditorModel.HandleScenarioChanged(e);
		    PressureCalculationSummaryControlModel.HandleScenarioChanged(e);
			PipeReportTableModel.HandleScenarioChanged(e);
			NodeReportTableModel.HandleScenarioChanged(e);
		}

		public bool IsOpen
		{
			get
			{
				return (Project != null) && Project.IsOpen;
			}
		}
		
		/// <summary>
		/// All six child getters follow one pattern. Each builds its model on first access through
		/// the matching factory, then returns the cached instance until Dispose or a scenario event
		/// nulls the field.
		/// </summary>
		public ConvexExecutiveCalculationSummaryEditorModel ZendadexExecutiveCalculationSummaryEditorModel
		{
			get 
			{
				if (m_editorModelExecutiveSummary == null)
				{
					m_editorModelExecutiveSummary = NewZendadexExecutiveCalculationSummaryEditorModel();
	            }
				return m_editorModelExecutiveSummary;
			}
		}

		public ConvexCalculationOptionsResultEditorModel  CalculationOptionsResultsEditorModel
		{
			get 
			{
				if (m_editorModelCalculationOptions == null)
				{
					m_editorModelCalculationOptions = NewCalculationOptionsResultsEditorModel();
	            }
				return m_editorModelCalculationOptions;
			}
		}
		public PressureCalculationResultsSummaryUserControlModel PressureCalculationSummaryControlModel
		{
			get 
			{
				if (m_controlModelPressureCalculationSummary == null)
				{
					m_controlModelPressureCalculationSummary = 
						NewPressureCalculationSummaryControlModel();
	            }
				return m_controlModelPressureCalculationSummary;
			}
		}
		public IProjectEventChannel ProjectEventChannel
		{
			get
			{
				return DomainApplicationModel.ProjectManager;
			}
		}
		public ScenarioEventChannel ScenarioEventChannel
		{
			get 
			{
				return DomainApplicationModel.ScenarioEventChannel;
			}
		}

		public override string Label
		{
			get
			{
            	return TextManager.Current["DetailedCalculationSummary", Project != null ? 
					CurrentLabel() : new string[]{"<none>", "<none>"}];
			}
		}

		public ConvexNodeSummaryTableEditorModel  NodeReportTableModel
		{
			get 
			{
				if (m_editorModelNodeReport == null)
				{
					m_editorModelNodeReport = NewNodeReportTableModel();
	            }
				return m_editorModelNodeReport;
			}
		}

		public ConvexPondSummaryTableEditorModel PondReportTableModel
		{
			get 
			{
				if (m_editorMOdelPondReport == null)
				{
					m_editorMOdelPondReport = NewPondReportTableModel();
	            }
				return m_editorMOdelPondReport;
			}
		}

		public ConvexPipeSummaryTableEditorModel PipeReportTableModel
		{
			get 
			{
				if (m_editorModelPipeSummary == null)
				{
					m_editorModelPipeSummary = NewPipeReportTableModel();
	            }
				return m_editorModelPipeSummary;
			}
		}
		
		/// <summary>
		/// Built for the ScenarioId current at creation. This model is never dropped on a scenario
		/// change, so later switches reach it only through the forwarded events.
		/// </summary>
		private ConvexExecutiveCalculationSummaryEditorModel NewZendadexExecutiveCalculationSummaryEditorModel()
		{
			return new ConvexExecutiveCalculationSummaryEditorModel(
				ScenarioId,
				Project.DomainDataSet.ScenarioManager, 
				CurrentNumericPresentationManager, 
				DomainApplicationModel.ModelingElementEventChannel,
				Project);
		}

		private ConvexCalculationOptionsResultEditorModel NewCalculationOptionsResultsEditorModel()
		{
			return new ConvexCalculationOptionsResultEditorModel(
				ScenarioId,
				Project.DomainDataSet.ScenarioManager, 
				Project.NumericPresentationManager, 
				DomainApplicationModel.ModelingElementEventChannel,
				Project);
		}
		
		/// <summary>
		/// Built for the SubnetworkID held at creation, which is 0 until SetPressureSubnetworkID
		/// has run. Later changes reach the model through its own SetPressureSubnetworkID.
		/// </summary>
		private PressureCalculationResultsSummaryUserControlModel NewPressureCalculationSummaryControlModel()
		{
		    return new ConvexPressureCalculationResultsSummaryUserControlModel(
				ApplicationModel, SubnetworkID, Project, FeatureTransactionManager);
		}
		
        private string[] CurrentLabel()
        {
        	if (Project == null || (Project != null && ! Project.IsOpen))
        	{
        		return new string[]{"<none>", "<none>"};
        	}
        	
			string projectLabel = Project.Label;
			ModelingElementManagerWrapper mgrWrapper =
				new ModelingElementManagerWrapper(
				new HmIDCollection(new int[]{ScenarioId}), 
				Project.DomainDataSet.ScenarioManager, 
				true, 
				null, 
				Project.Options.ElementIdentifierFormat);
					
			string activeScenarioLabel = mgrWrapper.DisplayLabel(
				ScenarioId,
				((IScenario)Project.DomainDataSet.ScenarioManager.Element(ScenarioId)).Label);
				
			return new string[]{projectLabel, activeScenarioLabel};
        }	
    	
		/// <summary>
		/// The three table factories differ only in the element manager they read: base nodes,
		/// ponds, or base links for the pipe table.
		/// </summary>
		private ConvexNodeSummaryTableEditorModel NewNodeReportTableModel()
		{
			return new ConvexNodeSummaryTableEditorModel(
				Project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager), 
				Project.NumericPresentationManager, 
				DomainApplicationModel.DomainElementEventChannel, 
				Project);
		}
         
		private ConvexPondSummaryTableEditorModel NewPondReportTableModel()
		{
			return new ConvexPondSummaryTableEditorModel(
				Project.DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager), 
				Project.NumericPresentationManager, 
				DomainApplicationModel.DomainElementEventChannel, 
				Project);
		}
         
		private ConvexPipeSummaryTableEditorModel NewPipeReportTableModel()
		{
			return new ConvexPipeSummaryTableEditorModel(
				Project.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager), 
				Project.NumericPresentationManager, 
				DomainApplicationModel.DomainElementEventChannel, 
				Project);
		}
		
		private IDomainProject Project
		{
			get
			{
				return m_project;
			}
		}
		
		private int ScenarioId
		{
			get
			{
				return m_intScenarioId;
			}
		}
		
		private int SubnetworkID
		{
			get
			{
				return m_intSubnetworkID;
			}
		}

        private IFeatureTransactionManager FeatureTransactionManager
        {
        	get
        	{
        		return m_featureTransactionManager;
        	}
        }
    }
}
