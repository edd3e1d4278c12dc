/*
 * Keeps the table editor models behind an energy cost scenario view: usage tables for standard
 * pumps, turbines and Vspb elements, per-scenario pump, Vspb, turbine and tank tables, and a
 * summary results table. Each model is built on the first read of its property, using the scenario
 * id held at that moment, and is cached until a reset disposes it and clears its field. The
 * constructor starts on the project's active scenario. The ScenarioId setter calls the metadata's
 * ScenarioChangerAction with the old and new ids, then pushes the new id into the per-scenario and
 * usage tables. ResetEditorModels and ResetResultsSummaryEditorModel make later reads rebuild
 * tables. Dispose runs the full reset before the base class disposes.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Support.Support;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    /// <summary>
    /// NOTE: To simplify lazy construction, most things that should really be private, are public
    /// </summary>
    public class EnergyCostsScenarioTabularUserControlModel : SyrofenUserControlModel
    {
        /// <summary>
        /// Each cache field stays null until its property is first read, and returns to null after
        /// a reset disposes it.
        /// </summary>
        private EnergyCostsVspbUsageTableEditorModel m_energyCostsVspbUsageTableEditorModel;
        private EnergyCostsPumpUsageTableEditorModel m_energyCostsPumpUsageTableEditorModel;
        private EnergyCostsTurbineUsageTableEditorModel m_energyCostsTurbineUsageTableEditorModel;
        private EnergyCostsScenarioSummaryResultsTableEditorModel m_energyCostsScenarioSummaryTableEditorModel;
        private EnergyCostsScenarioElementTableEditorModel m_EnergyCostsScenarioPumpTableEditorModel;
        private EnergyCostsScenarioElementTableEditorModel m_EnergyCostsScenarioVspbTableEditorModel;
        private EnergyCostsScenarioTankTableEditorModel m_EnergyCostsScenarioTankTableEditorModel;
        private EnergyCostsScenarioElementTableEditorModel m_energyCostsScenarioTurbineTableEditorModel;
        /// <summary>
        /// Starts as the project's active scenario id. It changes only through the ScenarioId
        /// setter, which ignores zero, negative and unchanged values.
        /// </summary>
        private int m_scenarioId;

        public EnergyCostsScenarioTabularUserControlModel(IApplicationModel amodel)
            : base("EnergyCostsScenarioTabularUserControlModel", amodel)
        {
            // The current project must be an IDomainProject, or this cast throws.
            IDomainProject project = (IDomainProject) DomainApplicationModel.ProjectManager.CurrentProject;
            m_scenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;
            // The constructor passes 0 as the previous id, where the setter passes the id being
            // replaced.
            EnergyCostMetaData.ScenarioChangerAction(project.DomainDataSet, 0, m_scenarioId);
        }

        /// <summary>
        /// Disposes each cached table that has been built, then clears its field, so the next
        /// property read builds a fresh table from the current scenario id and data. A second call
        /// does nothing more, because every field is already null.
        /// </summary>
        public void ResetEditorModels()
        {
            if(m_energyCostsPumpUsageTableEditorModel != null)
            {
                m_energyCostsPumpUsageTableEditorModel.Dispose();
            }
            m_energyCostsPumpUsageTableEditorModel = null;

            if(m_energyCostsTurbineUsageTableEditorModel != null)
            {
                m_energyCostsTurbineUsageTableEditorModel.Dispose();
            }
            m_energyCostsTurbineUsageTableEditorModel = null;

            if(m_energyCostsVspbUsageTableEditorModel != null)
            {
                m_energyCostsVspbUsageTableEditorModel.Dispose();
            }
            m_energyCostsVspbUsageTableEditorModel = null;

            if(m_EnergyCostsScenarioPumpTableEditorModel != null)
            {
                m_EnergyCostsScenarioPumpTableEditorModel.Dispose();
            }
            m_EnergyCostsScenarioPumpTableEditorModel = null;

            if(m_energyCostsScenarioTurbineTableEditorModel != null)
            {
                m_energyCostsScenarioTurbineTableEditorModel.Dispose();
            }
            m_energyCostsScenarioTurbineTableEditorModel = null;

            if(m_EnergyCostsScenarioVspbTableEditorModel != null)
            {
                m_EnergyCostsScenarioVspbTableEditorModel.Dispose();
            }
            m_EnergyCostsScenarioVspbTableEditorModel = null;

            if(m_energyCostsScenarioSummaryTableEditorModel != null)
            {
                m_energyCostsScenarioSummaryTableEditorModel.Dispose();
            }
            m_energyCostsScenarioSummaryTableEditorModel = null;

            if(m_EnergyCostsScenarioTankTableEditorModel != null)
            {
                m_EnergyCostsScenarioTankTableEditorModel.Dispose();
            }
            m_EnergyCostsScenarioTankTableEditorModel = null;
        }

        /// <summary>
        /// The cached tables are released before the base class disposes.
        /// </summary>
        public override void Dispose()
        {
            ResetEditorModels();

            base.Dispose();
        }

        #region Properties

        public UndoManager UndoManager
        {
            get { return CurrentProject.UndoManager; }
        }

        public NumericPresentationManager NumericPresentationManager
        {
            get { return CurrentProject.NumericPresentationManager; }
        }

        /// <summary>
        /// Returns the same DomainApplicationModel the base class holds, typed as
        /// IApplicationModel.
        /// </summary>
        public IApplicationModel GetApplicationModel()
        {
            return DomainApplicationModel;
        }

        public int ScenarioId
        {
            get
            {
                return m_scenarioId;
            }
            set
            {
                // For example, if the current id is 3, setting 3, 0 or -2 does nothing. Setting 5
                // calls ScenarioChangerAction(dataSet, 3, 5) and then stores 5.
                if(value > 0 && m_scenarioId != value)
                {
                    // This runs before m_scenarioId is overwritten, so it still receives the old
                    // id. It uses the data set of the calculation options manager rather than the
                    // project's own data set.
                    EnergyCostMetaData.ScenarioChangerAction(this.CalculationOptionsManager.DomainDataSet, m_scenarioId, value);

                    // The id is stored before any table property is read. A table that is built by
                    // one of the reads below is therefore created with the new id and then given
                    // it again.
                    m_scenarioId = value;

                    // Setting ScenarioId on these properties builds any that were still null,
                    // using the new id. The summary table is not retargeted here; the
                    // summary captured its id when it was built, so it needs
                    // ResetResultsSummaryEditorModel or ResetEditorModels to follow the new
                    // scenario.
                    this.EnergyCostsScenarioPumpTableEditorModel.ScenarioId = value;
                    this.EnergyCostsScenarioVspbTableEditorModel.ScenarioId = value;

                    // The usage tables take no scenario id when they are built, so this assignment
                    // is how they receive it.
                    EnergyCostsPumpUsageTableEditorModel.ScenarioId = value;
                    EnergyCostsVspbUsageTableEditorModel.ScenarioId = value;

                    // Turbine and tank tables are touched only when the metadata reports that
                    // element type as supported. The setter therefore never builds tables for
                    // unsupported types.
                    if(EnergyCostMetaData.isSupported(DomainElementType.TurbineElementManager))
                    {
                        EnergyCostsTurbineUsageTableEditorModel.ScenarioId = value;
                        EnergyCostsScenarioTurbineTableEditorModel.ScenarioId = value;
                    }

                    if(EnergyCostMetaData.isSupported(DomainElementType.IdahoTankElementManager))
                    {
                        EnergyCostsScenarioTankTableEditorModel.ScenarioId = value;
                    }
                }
            }
        }

        /// <summary>
        /// Built by the water editor model factory with the scenario id held at the first read.
        /// </summary>
        public EnergyCostsScenarioElementTableEditorModel EnergyCostsScenarioPumpTableEditorModel
        {
            get
            {
                if(m_EnergyCostsScenarioPumpTableEditorModel == null)
                {
                    m_EnergyCostsScenarioPumpTableEditorModel = EditorModelFactory.NewEnergyCostsScenarioPumpTableEditorModel(m_scenarioId);
                }

                return m_EnergyCostsScenarioPumpTableEditorModel;
            }
        }

        public EnergyCostsScenarioElementTableEditorModel EnergyCostsScenarioVspbTableEditorModel
        {
            get
            {
                if(m_EnergyCostsScenarioVspbTableEditorModel == null)
                {
                    m_EnergyCostsScenarioVspbTableEditorModel = EditorModelFactory.NewEnergyCostsScenarioVspbTableEditorModel(m_scenarioId);
                }

                return m_EnergyCostsScenarioVspbTableEditorModel;
            }
        }

        /// <summary>
        /// The included element IDs are computed once, when the table is built. Later changes to an
        /// element's include flag are not reflected until ResetEditorModels clears this table.
        /// </summary>
        public EnergyCostsPumpUsageTableEditorModel EnergyCostsPumpUsageTableEditorModel
        {
            get
            {
                if(m_energyCostsPumpUsageTableEditorModel == null)
                {
                    m_energyCostsPumpUsageTableEditorModel = new EnergyCostsPumpUsageTableEditorModel("energyCostsPumpUsage",
                        (int)DomainElementType.StandardPumpElementManager, StandardPumpElementManager, NumericPresentationManager, DomainElementEventChannel,
                        UndoManager, (IDomainProject)CurrentProject, DomainApplicationModel, GetIncludedElementIDs(DomainElementType.StandardPumpElementManager, (IDomainElementManager)StandardPumpElementManager)); 
                }

                return (m_energyCostsPumpUsageTableEditorModel);
            }
        }

        /// <summary>
        /// Built the same way as the pump usage table, but for the turbine element manager and its
        /// included turbines.
        /// </summary>
        public EnergyCostsTurbineUsageTableEditorModel EnergyCostsTurbineUsageTableEditorModel
        {
            get
            {
                if(m_energyCostsTurbineUsageTableEditorModel == null)
                {
                    m_energyCostsTurbineUsageTableEditorModel = new EnergyCostsTurbineUsageTableEditorModel("energyCostsTurbineUsage",
                        (int)DomainElementType.TurbineElementManager, TurbineElementManager, NumericPresentationManager, DomainElementEventChannel,
                        UndoManager, (IDomainProject)CurrentProject, DomainApplicationModel, GetIncludedElementIDs(DomainElementType.TurbineElementManager, (IDomainElementManager)TurbineElementManager));
                }

                return (m_energyCostsTurbineUsageTableEditorModel);
            }
        }

        /// <summary>
        /// Built the same way as the pump usage table, but for the Vspb element manager and its
        /// included elements.
        /// </summary>
        public EnergyCostsVspbUsageTableEditorModel EnergyCostsVspbUsageTableEditorModel
        {
            get
            {
                if(m_energyCostsVspbUsageTableEditorModel == null)
                {
                    m_energyCostsVspbUsageTableEditorModel = new EnergyCostsVspbUsageTableEditorModel("energyCostsVspbUsage",
                        (int)DomainElementType.VariableSpeedPumpBatteryElementManager, VspbElementManager, NumericPresentationManager, DomainElementEventChannel,
                        UndoManager, (IDomainProject)CurrentProject, DomainApplicationModel, GetIncludedElementIDs(DomainElementType.VariableSpeedPumpBatteryElementManager, (IDomainElementManager)VspbElementManager));
                }

                return (m_energyCostsVspbUsageTableEditorModel);
            }
        }

        /// <summary>
        /// Selects, with an empty sort, the IDs of the manager's elements whose
        /// EnergyCost_InlcudeInEnergyCalculation field in the EnergyCost group equals true. The
        /// result is cast to HmIDCollection.
        /// </summary>
        private HmIDCollection GetIncludedElementIDs(DomainElementType domType, IDomainElementManager manager)
        {
            // An implicit conversion, so IDomainElementManager is assignable to
            // ISelectableManager.
            ISelectableManager selMgr = manager;

            IField field = manager.DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost");
            FilterContext filterContext = new FilterContext(field, ComparisonOperator.EqualTo, true);
            FilterContextCollection filter = new FilterContextCollection(1);
            filter.Add(filterContext);

            return (HmIDCollection)selMgr.SelectElementIDs(new SortContextCollection(), filter);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The summary manager captures m_scenarioId at build time. Because of that, the summary
        /// follows a later scenario change only after a reset.
        /// </summary>
        private EnergyCostsScenarioSummaryResultsTableEditorModel
            NewEnergyCostsScenarioSummaryResultsTableEditorModel()
        {
            EnergyCostsScenarioSummaryManager energyCostsScenarioSummaryManager =
                new EnergyCostsScenarioSummaryManager(m_scenarioId, CalculationOptionsManager.DomainDataSet, NumericPresentationManager, EnergyCostMetaData);

            return new EnergyCostsScenarioSummaryResultsTableEditorModel(CalculationOptionsManager, ScenarioId, energyCostsScenarioSummaryManager, NumericPresentationManager);
        }

        /// <summary>
        /// Builds the summary rows in display order. A storage cost row follows energy cost only
        /// when tanks are supported, and a carbon emission row comes just before run duration only
        /// when carbon emissions are supported. With neither there are 8 rows, and with both there
        /// are 10.
        /// </summary>
        private List<EnergyCostsScenarioTabRowModelBase> GetRowMetaData(IDomainDataSet dataSet)
        {
            List<EnergyCostsScenarioTabRowModelBase> retval = new List<EnergyCostsScenarioTabRowModelBase>();

            retval.Add(new EnergyRowModel(dataSet, NumericPresentationManager));
            retval.Add(new EnergyCostRowModel(dataSet, NumericPresentationManager));

            if(EnergyCostMetaData.isSupported(DomainElementType.IdahoTankElementManager))
            {
                retval.Add(new StorageCostRowModel(dataSet, NumericPresentationManager));
            }

            retval.Add(new DailyEnergyCostRowModel(dataSet, NumericPresentationManager));
            retval.Add(new VolumeRowModel(dataSet, NumericPresentationManager));
            retval.Add(new UnitEnergyUseRowModel(dataSet, NumericPresentationManager));
            retval.Add(new UnitEnergyCostRowModel(dataSet, NumericPresentationManager));
            retval.Add(new PeakDemandCostRowModel(dataSet, NumericPresentationManager));

            if(EnergyCostMetaData.SupportsCarbonEmmisions)
            {
                retval.Add(new CarbonEmissionRowModel(dataSet, NumericPresentationManager));
            }

            retval.Add(new RunDurationRowModel(dataSet, NumericPresentationManager));

            return retval;
        }

        /// <summary>
        /// Built on first read from the current scenario id, then cached until a reset.
        /// </summary>
        public EnergyCostsScenarioSummaryResultsTableEditorModel
            EnergyCostsScenarioSummaryTableEditorModel
        {
            get
            {
                if(m_energyCostsScenarioSummaryTableEditorModel == null)
                {
                    m_energyCostsScenarioSummaryTableEditorModel =
                        NewEnergyCostsScenarioSummaryResultsTableEditorModel();
                }

                return m_energyCostsScenarioSummaryTableEditorModel;
            }
        }
        #endregion

        /// <summary>
        /// Clears only the summary table and leaves the element and usage tables cached. The next
        /// read builds a new summary for the current scenario id.
        /// </summary>
        public void ResetResultsSummaryEditorModel()
        {
            if(m_energyCostsScenarioSummaryTableEditorModel != null)
            {
                m_energyCostsScenarioSummaryTableEditorModel.Dispose();
            }
            m_energyCostsScenarioSummaryTableEditorModel = null;
        }

        /// <summary>
        /// Read through the water application model on every access, so the application model must
        /// implement IWaterApplicationModel.
        /// </summary>
        public EnergyCostFormMetaData EnergyCostMetaData
        {
            get { return ((IWaterApplicationModel)DomainApplicationModel).EnergyCostMetaData; }
        }

        public EnergyCostsScenarioTankTableEditorModel EnergyCostsScenarioTankTableEditorModel
        {
            get
            {
                if(m_EnergyCostsScenarioTankTableEditorModel == null)
                {
                    // The factory takes no scenario id here. The tank table receives the id only
                    // when the ScenarioId setter changes it.
                    m_EnergyCostsScenarioTankTableEditorModel = EditorModelFactory.NewEnergyCostsScenarioTankTableEditorModel();
                }

                return m_EnergyCostsScenarioTankTableEditorModel;
            }
        }

        public EnergyCostsScenarioElementTableEditorModel EnergyCostsScenarioTurbineTableEditorModel
        {
            get
            {
                if(m_energyCostsScenarioTurbineTableEditorModel == null)
                {
                    // Reads the ScenarioId property, which returns the same value as m_scenarioId.
                    m_energyCostsScenarioTurbineTableEditorModel = EditorModelFactory.NewEnergyCostsScenarioTurbineTableEditorModel(ScenarioId);
                }

                return m_energyCostsScenarioTurbineTableEditorModel;
            }
        }

        #region Properties
        /// <summary>
        /// Both factory properties require the application model to be a GraphicalApplicationModel,
        /// or the cast throws.
        /// </summary>
        protected WaterEditorModelFactory EditorModelFactory
        {
            get { return (WaterEditorModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).EditorModelFactory; }
        }
        
        protected WaterEditorFormModelFactory FormModelFactory
        {
            get { return (WaterEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)ApplicationModel).EditorFormModelFactory; }
        }      

        private EnergyCostFormMetaData EnergyCostData
        {
            get { return ((IWaterApplicationModel)ApplicationModel).EnergyCostMetaData; }
        }

        private DomainElementEventChannel DomainElementEventChannel
        {
            get{return (DomainApplicationModel.DomainElementEventChannel);}
        }

        private IProject CurrentProject
        {
            get { return DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        /// <summary>
        /// The element managers are looked up in the project's data set on every read and are not
        /// cached.
        /// </summary>
        private IModelingElementManager StandardPumpElementManager
        {
            get { return (((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager)); }
        }

        /// <summary>
        /// Selects the calculation options for the metadata's source calculation engine. Its
        /// DomainDataSet is used by the ScenarioId setter and by the summary manager.
        /// </summary>
        private ICalculationOptionsManager CalculationOptionsManager
        {
            get { return (((IDomainProject)CurrentProject).ScenarioManager.CalculationOptionsManager(EnergyCostMetaData.SourceCalculationEngine)); }
        }

        private IModelingElementManager TurbineElementManager
        {
            get { return (((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.TurbineElementManager)); }
        }

        private IModelingElementManager VspbElementManager
        {
            get { return (((IDomainProject)CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.VariableSpeedPumpBatteryElementManager)); }
        }
        #endregion
    }
}
