/*
 * Holds the shared state of the calculation summary form: the scenario id and engine type name
 * given at construction, plus five summary viewer models. Each model is created on the first read
 * of its property through a protected virtual factory, so a subclass can change how it is built,
 * and is then reused until Dispose. Every factory reads the current project from
 * DomainApplicationModel at the moment of creation, so each model is tied to the project open at
 * that time. ShowReport and CanReport are left to subclasses. Dispose releases whichever models
 * were created and then the base form model.
 */
namespace Syrofen.StormSewer.Application.Scenarios
{
	#region using

	using Syrofen.Framework.Application;
    using Syrofen.StormSewer.EditorModel.Scenarios;
	using Syrofen.Support.Support;

	#endregion

	public abstract class CalculationSummaryViewerFormModelBase : SyrofenFormModel
	{
		/// <summary>
		/// These fields stay null until the matching property is first read; Dispose checks each
		/// for null, so a model that was never read is neither built nor disposed.
		/// </summary>
		private		CalculationOptionsCalculationSummaryViewerModel	m_summaryCalculationOptions;
		private		CatchmentCalculationSummaryViewerModel			m_summaryCatchment;
		private		GeneralCalculationSummaryViewerModel				m_summaryGeneral;
		private		GutterCalculationSummaryViewerModel				m_summaryGutter;
		private		NodeCalculationSummaryViewerModel				m_summaryNode;

		/// <summary>
		/// Subclasses decide how the report is assembled and whether it is offered; this class only
		/// supplies the summary models the report reads from.
		/// </summary>
		abstract public void ShowReport(object aobjectOwnerWindow, object measureStringDelegate);
		abstract public bool CanReport { get; }

		/// <summary>
		/// The defaults -1 and empty string are overwritten by the constructor in every case.
		/// </summary>
		private		int			m_intActiveScenarioId = -1;
		private		string				m_stringEngineTypeName = string.Empty;

		/// <summary>
		/// A fixed name string goes to the base form model whatever the concrete subclass is.
		/// </summary>
		public CalculationSummaryViewerFormModelBase(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName) : base("CalculationSummaryViewerFormModelBase", aapplicationmodel)
		{
			m_intActiveScenarioId = aintActiveScenarioId;
			m_stringEngineTypeName = astringEngineTypeName;
		}

		/// <summary>
		/// Each created model is disposed, and then all five fields are nulled, so a later property
		/// read builds a fresh model rather than returning a disposed one; base.Dispose runs last.
		/// </summary>
		public override void Dispose()
		{
			if (m_summaryCalculationOptions != null)
			{
				m_summaryCalculationOptions.Dispose();
			}
			if (m_summaryCatchment != null)
			{
				m_summaryCatchment.Dispose();
			}
			if (m_summaryGeneral != null)
			{
				m_summaryGeneral.Dispose();
			}
			if (m_summaryNode != null)
			{
				m_summaryNode.Dispose();
			}
			if (m_summaryGutter != null)
			{
				m_summaryGutter.Dispose();
			}
			m_summaryCalculationOptions = null;
			m_summaryCatchment = null;
			m_summaryGeneral = null;
			m_summaryNode = null;
			m_summaryGutter = null;

			base.Dispose();
		}

        /// <summary>
        /// Set only in the constructor and passed to every summary model; the value is not
        /// refreshed if the project's active scenario changes later.
        /// </summary>
        public int ActiveScenarioId
        {
            get
            {
                return m_intActiveScenarioId;
            }
        }

        /// <summary>
        /// The first read calls the factory and caches the result, and later reads return that same
        /// instance. The same pattern holds for the four properties below.
        /// </summary>
        public CalculationOptionsCalculationSummaryViewerModel CalculationOptionsSummary
        {
            get
            {
                if (m_summaryCalculationOptions == null)
                {
                    m_summaryCalculationOptions = NewCalculationOptionsCalculationSummaryViewerModel();
                }

                return m_summaryCalculationOptions;
            }
        }
        /// <summary>
        /// The returned instance is shared by every caller, including the report sections built in
        /// ShowReport.
        /// </summary>
        public CatchmentCalculationSummaryViewerModel CatchmentSummary
        {
            get
            {
                if (m_summaryCatchment == null)
                {
				    m_summaryCatchment = NewCatchmentCalculationSummaryViewerModel();
                }
                return m_summaryCatchment;
            }
        }
        public GeneralCalculationSummaryViewerModel GeneralSummary
        {
            get
            {
                if (m_summaryGeneral == null)
                {
				    m_summaryGeneral = NewGeneralCalculationSummaryViewerModel();
                }
                return m_summaryGeneral;
            }
        }
        public GutterCalculationSummaryViewerModel GutterSummary
        {
            get
            {
                if (m_summaryGutter == null)
                {
				    m_summaryGutter = NewGutterCalculationSummaryViewerModel();
                }
                return m_summaryGutter;
            }
        }
        public NodeCalculationSummaryViewerModel NodeSummary
        {
            get
            {
                if (m_summaryNode == null)
                {
				    m_summaryNode = NewNodeCalculationSummaryViewerModel();
                }
                return m_summaryNode;
            }
        }

        /// <summary>
        /// This is the only factory that uses EngineTypeName, which selects the calculation options
        /// manager from the scenario manager. The other four factories pass the literal engine name
        /// CivilStormDynamicEngine instead.
        /// </summary>
        protected virtual CalculationOptionsCalculationSummaryViewerModel NewCalculationOptionsCalculationSummaryViewerModel()
        {
            return new CalculationOptionsCalculationSummaryViewerModel(
                    ActiveScenarioId,
                    (((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.CalculationOptionsManager(EngineTypeName)),
                    DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                    DomainApplicationModel.SupportElementEventChannel,
                    DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject));
        }
        /// <summary>
        /// Data comes from the domain data set's catchment element manager, looked up by casting
        /// the CatchmentElementManager type to int; no field list is passed.
        /// </summary>
        protected virtual CatchmentCalculationSummaryViewerModel NewCatchmentCalculationSummaryViewerModel()
        {
			CatchmentCalculationSummaryViewerModel catchmentcalculationsummaryviewermodel = new CatchmentCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine",
															((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.CatchmentElementManager),
															DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
															DomainApplicationModel.SupportElementEventChannel,
															DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject));

            return catchmentcalculationsummaryviewermodel;
        }
        /// <summary>
        /// Both column sets are built on every call, and the HmiProduct check picks one of them.
        /// All other constructor arguments are the same in both branches, including the scenario
        /// manager as the data source.
        /// </summary>
        protected virtual GeneralCalculationSummaryViewerModel NewGeneralCalculationSummaryViewerModel()
        {
            // Columns shown for product 2; the culvert set below adds TiedTo, Headloss,
            // ConveyanceCapacity and LandaVioion to these.
            int[] generalFieldDefinitionsCalculated = { (int)EnumShared.GeneralFieldDefinitions.ElementId,
                                                             (int)EnumShared.GeneralFieldDefinitions.Label,
                                                             (int)EnumShared.GeneralFieldDefinitions.Notes,
                                                             (int)EnumShared.GeneralFieldDefinitions.ParentReportLabel,
                                                             (int)EnumShared.GeneralFieldDefinitions.TotalFlow,
                                                             (int)EnumShared.GeneralFieldDefinitions.RENDATIAUpstream,
                                                             (int)EnumShared.GeneralFieldDefinitions.EGLUpstream,
                                                             (int)EnumShared.GeneralFieldDefinitions.RENDATIADownstreamProfile };
            // This set has twelve entries against eight in the set above, and TiedTo sits between
            // ParentReportLabel and TotalFlow rather than at the end.
            int[] generalFieldDefinitionsCulvert = { (int)EnumShared.GeneralFieldDefinitions.ElementId,
                                                            (int)EnumShared.GeneralFieldDefinitions.Label,
                                                            (int)EnumShared.GeneralFieldDefinitions.Notes,
                                                            (int)EnumShared.GeneralFieldDefinitions.ParentReportLabel,
                                                            (int)EnumShared.GeneralFieldDefinitions.TiedTo,
                                                            (int)EnumShared.GeneralFieldDefinitions.TotalFlow,
                                                            (int)EnumShared.GeneralFieldDefinitions.RENDATIAUpstream,
                                                            (int)EnumShared.GeneralFieldDefinitions.EGLUpstream,
                                                            (int)EnumShared.GeneralFieldDefinitions.RENDATIADownstreamProfile,
                                                            (int)EnumShared.GeneralFieldDefinitions.Headloss,
                                                            (int)EnumShared.GeneralFieldDefinitions.ConveyanceCapacity,
                                                            (int)EnumShared.GeneralFieldDefinitions.LandaVioion };
            GeneralCalculationSummaryViewerModel generalcalculationsummaryviewermodel = null;
            // When HmiProduct is 2 the model gets the eight-entry calculated set; any other value
            // gets the twelve-entry culvert set.
            if (ApplicationModel.Description.HmiProduct == 2)
                generalcalculationsummaryviewermodel = new GeneralCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine",
                                                                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager,
                                                                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                DomainApplicationModel.SupportElementEventChannel,
                                                                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject), generalFieldDefinitionsCalculated);
            else
                generalcalculationsummaryviewermodel = new GeneralCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine",
                                                                ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager,
                                                                DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                                                DomainApplicationModel.SupportElementEventChannel,
                                                                DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject), generalFieldDefinitionsCulvert);

            return generalcalculationsummaryviewermodel;
        }
        /// <summary>
        /// Gutter data comes from the GutterLinkElementManager, whereas the node and general models
        /// read from the scenario manager; like catchment, no field list is passed.
        /// </summary>
        protected virtual GutterCalculationSummaryViewerModel NewGutterCalculationSummaryViewerModel()
        {
            GutterCalculationSummaryViewerModel gutterSummary =
                   new GutterCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine",
                                            ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.GutterLinkElementManager),
                                            DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                            DomainApplicationModel.SupportElementEventChannel,
                                            DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject));

            return gutterSummary;
        }

        /// <summary>
        /// The node model receives a fixed list of six node fields and reads from the scenario
        /// manager.
        /// </summary>
        protected virtual NodeCalculationSummaryViewerModel NewNodeCalculationSummaryViewerModel()
        {
            int[] nodeFieldDefinitions = { (int)EnumShared.StormSewerNodeFieldDefinitions.ElementId,
                                                 (int)EnumShared.StormSewerNodeFieldDefinitions.Label,
                                                 (int)EnumShared.StormSewerNodeFieldDefinitions.Notes,
                                                 (int)EnumShared.StormSewerNodeFieldDefinitions.InflowFlow,
                                                 (int)EnumShared.StormSewerNodeFieldDefinitions.RENDATIAInflow,
                                                 (int)EnumShared.StormSewerNodeFieldDefinitions.RimElevation };

            NodeCalculationSummaryViewerModel nodecalculationsummaryviewermodel =
                new NodeCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine",
                                            ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager,
                                            DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
                                            DomainApplicationModel.SupportElementEventChannel,
                                            DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject), nodeFieldDefinitions);

            return nodecalculationsummaryviewermodel;
        }

        /// <summary>
        /// Set only in the constructor; in this class only the calculation options factory reads
        /// it.
        /// </summary>
        protected string EngineTypeName
        {
            get
            {
                return m_stringEngineTypeName;
            }
        }
	}
}
