/*
 * Holds the scenario id and engine type name for a calculation summary form and hands out five
 * summary viewer models: calculation options, catchment, general, gutter and node. Each viewer is
 * created on the first read of its property by a protected virtual factory. That factory reads the
 * current project from DomainApplicationModel at that moment and passes the project's managers,
 * numeric presentation manager, event channel and undo manager into the viewer. Derived forms
 * supply ShowReport and CanReport and may override any factory. Dispose releases whichever viewers
 * were built and clears their fields, so a later property read builds a new viewer.
 */
#region Using directives

using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// CalculationSummaryViewerFormModelBase
    /// </summary>
    public abstract class CalculationSummaryViewerFormModelBase : SyrofenFormModel
    {
        #region Private Fields

        /// <summary>
        /// Passed to every viewer factory as the scenario to summarise; the -1 initializer is
        /// always replaced by the constructor.
        /// </summary>
        private int m_intActiveScenarioId = -1;
        /// <summary>
        /// Only the calculation options factory uses this; the other four factories pass the
        /// literal "CivilStormDynamicEngine" instead.
        /// </summary>
        private string m_stringEngineTypeName = string.Empty;

        #endregion

        #region Private Fields

        /// <summary>
        /// Each viewer field stays null until its property is first read, and returns to null after
        /// Dispose.
        /// </summary>
        private CalculationOptionsCalculationSummaryViewerModel m_summaryCalculationOptions;
        private CatchmentCalculationSummaryViewerModel m_summaryCatchment;
        private GeneralCalculationSummaryViewerModel m_summaryGeneral;
        private GutterCalculationSummaryViewerModel m_summaryGutter;
        private NodeCalculationSummaryViewerModel m_summaryNode;

        #endregion

        #region Constructors

        /// <summary>
        /// The base always receives the fixed name "CalculationSummaryViewerFormModelBase",
        /// whatever the derived type.
        /// </summary>
        public CalculationSummaryViewerFormModelBase(IApplicationModel aapplicationmodel, int aintActiveScenarioId, string astringEngineTypeName)
            : base("CalculationSummaryViewerFormModelBase", aapplicationmodel)
            {
            m_intActiveScenarioId = aintActiveScenarioId;
            m_stringEngineTypeName = astringEngineTypeName;
            }

        #endregion // Constructors

        #region Public Methods

        /// <summary>
        /// Call ShowReport with a windows form and a Measurement string delegate to 
        /// display the summary report.
        /// </summary>
        public abstract void ShowReport(object aobjectOwnerWindow, object measureStringDelegate);

        /// <summary>
        /// Dispose Managed Resources
        /// </summary>
        public override void Dispose()
        {
            // Only viewers that were actually created are disposed; a summary that was never read
            // has a null field and is skipped.
            if (null != m_summaryCalculationOptions)
            {
                m_summaryCalculationOptions.Dispose();
            }
            if (null != m_summaryCatchment)
            {
                m_summaryCatchment.Dispose();
            }
            if (null != m_summaryGeneral)
            {
                m_summaryGeneral.Dispose();
            }
            if (null != m_summaryNode)
            {
                m_summaryNode.Dispose();
            }
            if (m_summaryGutter != null) { m_summaryGutter.Dispose(); }
            // Nulling the fields after disposal keeps the properties from returning disposed
            // viewers; a read after Dispose goes back through the factory.
            m_summaryCalculationOptions = null;
            m_summaryCatchment = null;
            m_summaryGeneral = null;
            m_summaryNode = null;
            m_summaryGutter = null;

            // The child viewers are released before the base form model.
            base.Dispose();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Lets callers check whether ShowReport will work; CalculationSummaryViewerFormModel
        /// returns false and throws from ShowReport.
        /// </summary>
        public abstract bool CanReport
        {
            get;
        }

        public int ActiveScenarioId
        {
            get
            {
                return m_intActiveScenarioId;
            }
        }

        public CalculationOptionsCalculationSummaryViewerModel CalculationOptionsSummary
        {
            get
            {
                // Built once and cached: repeated reads return the same instance until Dispose
                // clears it.
                if (null == m_summaryCalculationOptions)
                {
                    m_summaryCalculationOptions = NewCalculationOptionsCalculationSummaryViewerModel();
                }

                return m_summaryCalculationOptions;
            }
        }

        public CatchmentCalculationSummaryViewerModel CatchmentSummary
        {
            get
            {
                if (null == m_summaryCatchment)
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
                if (null == m_summaryGeneral)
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
                if (null == m_summaryGutter)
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
                if (null == m_summaryNode)
                {
                    m_summaryNode = NewNodeCalculationSummaryViewerModel();
                }

                return m_summaryNode;
            }
        }

        #endregion

        #region Protected/Internal Methods

        /// <summary>
        /// Reads CurrentProject when CalculationOptionsSummary is first read, so the viewer is
        /// bound to that project. The cast to IDomainProject throws InvalidCastException if the
        /// current project does not implement it. The options manager is looked up by
        /// EngineTypeName.
        /// </summary>
        protected virtual CalculationOptionsCalculationSummaryViewerModel NewCalculationOptionsCalculationSummaryViewerModel()
        {
            return new CalculationOptionsCalculationSummaryViewerModel(ActiveScenarioId, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.CalculationOptionsManager(EngineTypeName), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }

        protected virtual CatchmentCalculationSummaryViewerModel NewCatchmentCalculationSummaryViewerModel()
        {
            // Binds the viewer to the catchment element manager of the current project's domain
            // data set.
            return new CatchmentCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine", ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.Catchment), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }

        protected virtual GeneralCalculationSummaryViewerModel NewGeneralCalculationSummaryViewerModel()
        {
            // Works over the scenario manager rather than an element manager and receives an array
            // of eight element type ids; changing what the general summary covers means editing
            // this array.
            return new GeneralCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine", ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, new int[] {(int)Syrofen.Domain.DomainElementType.Node, (int)Syrofen.Domain.DomainElementType.DownstreamPipe, (int)Syrofen.Domain.DomainElementType.UpstreamPipe, (int)Syrofen.Domain.DomainElementType.Pump, (int)Syrofen.Domain.DomainElementType.Channel, (int)Syrofen.Domain.DomainElementType.WeirOrifice, (int)Syrofen.Domain.DomainElementType.StormWaterSource, (int)Syrofen.Domain.DomainElementType.Connector});
        }

        protected virtual GutterCalculationSummaryViewerModel NewGutterCalculationSummaryViewerModel()
        {
            // The gutter viewer is bound to the GradeBreak element manager.
            return new GutterCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine", ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.GradeBreak), DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
        }

        protected virtual NodeCalculationSummaryViewerModel NewNodeCalculationSummaryViewerModel()
        {
            // Like the general viewer this uses the scenario manager, but with a five-id array
            // that includes Outfall and omits upstream pipe, pump, channel and connector.
            return new NodeCalculationSummaryViewerModel(ActiveScenarioId, "CivilStormDynamicEngine", ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, DomainApplicationModel.ProjectManager.CurrentProject.UndoManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, new int[] {(int)Syrofen.Domain.DomainElementType.Node, (int)Syrofen.Domain.DomainElementType.DownstreamPipe, (int)Syrofen.Domain.DomainElementType.Outfall, (int)Syrofen.Domain.DomainElementType.WeirOrifice, (int)Syrofen.Domain.DomainElementType.StormWaterSource});
        }

        /// <summary>
        /// Protected so overriding factories can pass on the engine name given to the constructor.
        /// </summary>
        protected string EngineTypeName
        {
            get
            {
                return m_stringEngineTypeName;
            }
        }

        #endregion // Internal and Protected Methods
    }
}
