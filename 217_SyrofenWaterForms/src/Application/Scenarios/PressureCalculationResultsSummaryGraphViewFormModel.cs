/*
 * Serves as the model behind a pressure calculation summary graph view, holding the graph, its
 * scenario and result-field picker trees, the options form model and the pipe animation model.
 * Each of these is built on first access from the current project of the domain application model
 * and then cached. Reset disposes or drops most of them so the next access rebuilds them. The
 * graph model is fed a graph element, three flow result fields whose engine type depends on the
 * product, and the subnetwork ID held when the model is created. Because that ID is copied at
 * creation, calling SetPressureSubnetworkID and then Reset before the next GraphModel access is
 * what makes a new ID take effect.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Scenarios;
using Syrofen.Water.Forms.Application.Scenarios;

namespace Syrofen.Water.Forms.Application.Scenarios
{
    /// <summary>
    /// Model class for the pressure 
    /// <see cref="PressureCalculationResultsSummaryGraphView"/> 
    /// results summary form. This model class encapsulates all of the logic/data for 
    /// this form apart from a "form".  This model is passed to forms requiring this 
    /// model as a dependency.
    /// </summary>
    public class PressureCalculationResultsSummaryGraphViewFormModel : SyrofenFormModel, IMessageHandler
    {
        #region Fields (9)

        /// <summary>
        /// These two picker trees and the options form model are created on first access and
        /// disposed by Reset, which lets them be rebuilt.
        /// </summary>
        private GraphOptionsScenarioPickerTreeEditorModel m_GraphOptionsScenarioPickerTreeEditorModel; 
        private GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel; 
        private CalculationSummaryGraphViewerOptionsFormModel m_CalculationSummaryGraphViewerOptionsFormModel;
        private GraphElement m_GraphElement;
        /// <summary>
        /// Cached graph model; it receives the subnetwork ID and graph element that exist when it
        /// is created, and keeps them until Reset clears it.
        /// </summary>
        private PressureCalculationResultsSummaryGraphModel m_GraphModel;
        private ScenarioAnimationOptionsControlModel m_ScenarioAnimationOptionsControlModel;
        /// <summary>
        /// Read only when a new graph model is built, so changing it does not reach a graph model
        /// that already exists.
        /// </summary>
        private int m_intSubnetworkID;
        /// <summary>
        /// Stored from the constructor and handed on only to the scenario picker tree when that
        /// tree is built.
        /// </summary>
        private IFeatureTransactionManager m_featureTransactionManager;
        
        #endregion Fields 

        #region Constructors (1)

          /// <summary>
          /// Constructor
          /// </summary>
          /// <param name="aapplicationModel"></param>
        public PressureCalculationResultsSummaryGraphViewFormModel(
            IDomainApplicationModel applicationModel,
            IFeatureTransactionManager featureTransactionManager,
            int subnetworkID)
            : base("PressureCalculationResultsSummaryGraphViewFormModel", applicationModel)
        {
            // The constructor only stores these values; nothing touches the current project until
            // a property is first read.
            m_featureTransactionManager = featureTransactionManager;
            m_intSubnetworkID = subnetworkID;
        }


        #endregion Constructors 

        #region Methods (3)

        // Public Methods (3) 


        public void SetPressureSubnetworkID(int subnetworkID)
        {
            // An int is passed by value, so a cached graph model keeps the old ID, e.g. 3. Only
            // after Reset will the next GraphModel access pass the new value, e.g. 7.
            m_intSubnetworkID = subnetworkID;
        }

        /// <summary>
        /// Indicates to the rest of the application that the project has been modified 
        /// by the Pressure Subnetwork Data Exchange process.
        /// </summary>
        public void MakeDirty()
        {
            ((ProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// Built through the virtual factory, so a subclass can supply its own graph model; the
        /// result is cached until Reset sets the field back to null.
        /// </summary>
        public PressureCalculationResultsSummaryGraphModel GraphModel
        {
            get
            {
                if (null == m_GraphModel)
                {
                    m_GraphModel = NewPressureCalculationResultsSummaryGraphModel();
                }

                return m_GraphModel;
            }
        }

        /// <summary>
        /// Show Warning Message
        /// </summary>
        /// <param name="astringMessage"></param>
        public void ShowWarning(string astringMessage)
        {
        }

        /// <summary>
        /// Reset the Model.  This will force the model attributes to be reset next time they are accessed.
        /// </summary>
        public void Reset()
        {
            // The graph model and graph element are dropped without being disposed. Clearing both
            // means a rebuilt graph model is paired with a fresh element rather than the old one.
            m_GraphModel = null;
            m_GraphElement = null;
            // Each picker and the options model are disposed before being nulled, and the null
            // checks let Reset run when they were never created. The animation model is left
            // untouched and survives Reset.
            if (null != m_GraphOptionsScenarioPickerTreeEditorModel)
            {
                m_GraphOptionsScenarioPickerTreeEditorModel.Dispose();
            }
            m_GraphOptionsScenarioPickerTreeEditorModel = null;
            if (null != m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel)
            {
                m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel.Dispose();
            }
            m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel = null;
            if (null != m_CalculationSummaryGraphViewerOptionsFormModel)
            {
                m_CalculationSummaryGraphViewerOptionsFormModel.Dispose();
            }
            m_CalculationSummaryGraphViewerOptionsFormModel = null;
        }

        #endregion Methods 

        #region Properties (7)

        /// <summary>
        /// Gets the model used to animate the pressure pipes on the map.
        /// </summary>
        public ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel
        {
            get
            {
                // Needs only the application model, and since Reset never clears it, one instance
                // lasts for the life of this form model.
                if (null == m_ScenarioAnimationOptionsControlModel)
                {
                    m_ScenarioAnimationOptionsControlModel = 
                        new ScenarioAnimationOptionsControlModel(
							this.DomainApplicationModel);
                }

                return m_ScenarioAnimationOptionsControlModel;
            }
        }
        
        public IDomainProject CurrentProject
        {   
            get
            {
                // Read afresh on every access rather than cached, so it follows whichever project
                // the project manager currently holds.
                return (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get { return this.DomainApplicationModel.ProjectManager; }
        }

        public IScenarioEventChannel ScenarioEventChannel
        {
            get { return DomainApplicationModel.ScenarioEventChannel; }
        }

        /// <summary>
        /// Gets the scenario manager in this project.
        /// </summary>
        public IScenarioManager ScenarioManager
        {
            // Goes through CurrentProject each time, so it is always the scenario manager of the
            // current project.
            get { return CurrentProject.ScenarioManager; }
        }

        /// <summary>
        /// Gets the graph element.
        /// </summary>
        public GraphElement GraphElement
        {
            get
            {
                if (null == m_GraphElement)
                {
                    // The bar chart type and localized title are applied only here, at creation.
                    // After Reset, the new element starts from these defaults again.
                    m_GraphElement = new GraphElement(420, ((ProjectBase)this.CurrentProject).GraphElementManager, this.CurrentProject.NumericPresentationManager, this.CurrentProject.DomainDataSet);
                    
                    //Sets the default chart type in the GraphElement.
                    m_GraphElement.ChartType = ChartType.Bar;
                    m_GraphElement.Label = TextManager.Current["CalculationSummaryGraphTitle"];
                }

                return m_GraphElement; 
            }
        }


		/// <summary>
		/// Gets the scenario picker tree editor model.
		/// </summary>
		public GraphOptionsScenarioPickerTreeEditorModel GraphOptionsScenarioPickerTreeEditorModel
		{
			get
			{
				if (null == m_GraphOptionsScenarioPickerTreeEditorModel)
				{
					// The tree gets this form model as its owner, along with the event channels
					// and the feature transaction manager passed to the constructor.
					m_GraphOptionsScenarioPickerTreeEditorModel = new GraphOptionsScenarioPickerTreeEditorModel(
						CurrentProject.DomainDataSet.ScenarioManager, 
						this, 
						this.DomainApplicationModel.ScenarioEventChannel, 
						this.ProjectEventChannel, 
						DomainApplicationModel.ModelingElementEventChannel, DomainApplicationModel, FeatureTransactionManager);
				}

				return m_GraphOptionsScenarioPickerTreeEditorModel; 
			}
		}

        public IDictionary SelectedElementIDsElementTypeIDs
        {
            get
            {
                // A new Hashtable is built on every read, holding one entry: the active scenario
                // ID mapped to -1. For example, active scenario 12 gives {12: -1}.
                IDictionary graphSelectedIds = new Hashtable();
                graphSelectedIds.Add(this.ScenarioManager.ActiveScenarioID, -1);
                return graphSelectedIds;
            }
            
        }

        /// <summary>
        /// Gets the summary field picker tree editor model.
        /// </summary>
        public GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel
        {
            get
            {
                if (null == m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel)
                {
                    // Receives its own freshly built field collection. The casts require
                    // DomainApplicationModel to be the concrete Framework class, otherwise an
                    // InvalidCastException is thrown.
                    m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel = new GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel(
                        this,
						CurrentProject.NumericPresentationManager,
                        GetAvailableFields(), this.ScenarioManager, 
						((Syrofen.Framework.Application.DomainApplicationModel)this.DomainApplicationModel).CommonGraphFieldsManager,
						((Syrofen.Framework.Application.DomainApplicationModel)this.DomainApplicationModel).GraphDefaultsManager);
                }

                return m_GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel;
            }
        }

        /// <summary>
        /// Gets
        /// <see cref="Syrofen.Framework.Application.CalculationOptionViewerFormModel"/> 
        /// containing the available TabPageOptions used to populate the options
        /// form.
        /// </summary>
        public CalculationSummaryGraphViewerOptionsFormModel CalculationSummaryGraphViewerOptionsFormModel
        {
            get
            {
                if (null == m_CalculationSummaryGraphViewerOptionsFormModel)
                {
                    // Needs only the application model; it is disposed and rebuilt through Reset
                    // like the picker trees.
                    m_CalculationSummaryGraphViewerOptionsFormModel =
                        new CalculationSummaryGraphViewerOptionsFormModel(this.DomainApplicationModel);
                }

                return m_CalculationSummaryGraphViewerOptionsFormModel;
            }
        }

        /// <summary>
        /// Gets tThe Summary Graph data provider will return data associated only to this subnetworkID.
        /// </summary>
        public int SubnetworkID
        {
            get { return m_intSubnetworkID; }
        }

        #endregion Properties 

        #region Methods (5)
        // Protected Methods (5) 

        protected virtual PressureCalculationResultsSummaryGraphModel NewPressureCalculationResultsSummaryGraphModel()
        {
            // Reading GraphElement here creates the element if it is missing, and SubnetworkID is
            // taken at this moment. This is how the ID reaches the graph data.
            return new PressureCalculationResultsSummaryGraphModel (
				this.DomainApplicationModel,
                 this.CurrentProject.DomainDataSet,
                 this.GraphElement,
                 this.CurrentProject.NumericPresentationManager,
                 this.GetAvailableFields(), SubnetworkID);
        }
        
        /// <summary>
        /// This method initializes the set of HmiFields that are available to this graph. 
        /// Only the flow demanded, flow supplied and flow stored scenario results are available.
        /// </summary>
        protected FieldCollection GetAvailableFields()
        {
            // Capacity 3 matches the three flow results added below: demanded, supplied and
            // stored.
            FieldCollection fields = new FieldCollection(3);

            // Each field is looked up by result name together with the engine type name, so the
            // product setting decides which engine's result field definitions are used.
            fields.Add(ScenarioManager.ResultField("HmiScenarioResultRecord_FlowDemanded", NumericalEngineTypeName));
            fields.Add(ScenarioManager.ResultField("HmiScenarioResultRecord_FlowSupplied", NumericalEngineTypeName));
            fields.Add(ScenarioManager.ResultField("HmiScenarioResultRecord_FlowStored", NumericalEngineTypeName));

            return fields;
        }
        
        private string NumericalEngineTypeName
        {
            get
            {
                // The three listed products map to GVFPressureEngine. Any other product value,
                // including ones not named here, falls through to EpaNetEngine.
                switch ((HmiProductBeta)this.ApplicationModel.Description.HmiProduct)
                {
                    case HmiProductBeta.Garvivik:
                    case HmiProductBeta.Ixsalio: //CCN-206
                    case HmiProductBeta.Zendadex:
                        return "GVFPressureEngine";
                    default:
                    return "EpaNetEngine";
                }
            }
        }
        
        private IFeatureTransactionManager FeatureTransactionManager
        {
            get
            {
                return m_featureTransactionManager;
            }

        }

        #endregion Methods 
    }
}
