/*
 * Drives the energy cost dialog: it checks pumps before a run, runs the energy cost engine on one
 * scenario, and hands out lazily created models for the dialog's tree, grids and sub-forms. The
 * engine name and the scenario-change callback come from the EnergyCostFormMetaData held by the
 * water application model. Creating the model records the project's active scenario, and callers
 * may switch scenarios through SetActiveScenarioId while the dialog is open. Dispose disposes the
 * child models it created and then restores the recorded scenario. Notifications from the last run
 * are kept so NewUserNotificationDetailEditorFormModel can show them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Application.Components;
using Syrofen.Water.Forms.Application;


namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
    public class EnergyCostsFormModel : SyrofenFormModel
    {
        #region Fields

        /// <summary>
        /// Domain element type ID passed to DomainElementManager to reach the manager whose
        /// elements ValidatePreRunEnergyCostEngine checks.
        /// </summary>
        private const int PumpDomainElementTypeId = 59;

        private EnergyCostsTreeEditorModel m_EnergyCostsTreeEditorModel;
        private EnergyCostsFormEditorModel m_EnergyCostsFormEditorModel;
        private EnergyCostsGraphableTabularUserControlModel m_EnergyCostsGraphableTabularUserControlModel;
        private EnergyCostsScenarioTabularUserControlModel m_EnergyCostsScenarioTabularUserControlModel;
        /// <summary>
        /// Active scenario at construction. Dispose writes it back, so scenario changes made
        /// through the dialog do not outlast it.
        /// </summary>
        private int m_intOriginalActiveScenarioId;
        /// <summary>
        /// Notifications from the last RunEnergyCostEngine. It is null before a run and after a run
        /// that threw neither engine exception.
        /// </summary>
        private IUserNotification[] m_userNotifications;
        #endregion


        #region Constructors

        public EnergyCostsFormModel()
            : this(string.Empty, null)
        {
        }


        public EnergyCostsFormModel(string name, IApplicationModel applicationModel)
            : base(name, applicationModel)
        {

            // Reads the active scenario immediately, so a project must already be current when
            // this model is built.
            m_intOriginalActiveScenarioId = ((CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID));
        }


        #endregion


        #region FormModel members.

        public bool IsActiveScenarioId(int scenarioId)
        {
            return CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID == scenarioId;
        }


        public void SetActiveScenarioId(int scenarioId)
        {
            CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID = scenarioId;
        }


        /// <summary>
        /// Returns true when validation fails, not when it passes. On failure, validationMessage
        /// holds a text key rather than display text; on success it stays empty.
        /// </summary>
        public bool ValidatePreRunEnergyCostEngine(int selectedScenarioId, out string validationMessage)
        {
            bool madeMistake = false;
            validationMessage = String.Empty;

            //Utilize datamanager listmanager attributes
            IDomainElementManager listManager = CurrentProject.DomainDataSet.DomainElementManager(PumpDomainElementTypeId);
            ISelectableManager selectableManager = listManager;

            // The flag field drives the filter, and the pricing field is then read for each ID
            // that passes it.
            IField flag = listManager.DomainElementField("EnergyCost_InlcudeInEnergyCalculation", "EnergyCost");
            IField energyPricing = listManager.DomainElementField("EnergyCost_EnergyPricingID", "EnergyCost");

            //Establish filters to only deal with pumps who have be marked as ready for energy cost calculation
            FilterContext filter = new FilterContext(flag, ComparisonOperator.EqualTo, true);
            FilterContextCollection filters = new FilterContextCollection(1);
            filters.Add(filter);


            //Find those ids.  If any one of those ids has not EnergyCost pricing, error out.
            HmIDCollection pumpIdsWithIncludeInEnergyCalculationEqualsTrue = (HmIDCollection)selectableManager.SelectElementIDs(new SortContextCollection(), filters);
            for (int i = 0; i < pumpIdsWithIncludeInEnergyCalculationEqualsTrue.Count; i++)
            {
                object result = energyPricing.GetValue(pumpIdsWithIncludeInEnergyCalculationEqualsTrue[i]);
                // An element fails if its pricing value is not an int or if no element with that
                // ID exists in the data set. The first failure stops the loop.
                if (!(result is int) || !CurrentProject.DomainDataSet.Exists((int)result))
                {
                    madeMistake = true;
                    validationMessage = "energycosts.promptcomputewithoutenergypricing";
                    break;
                }
            }
            ((IDisposable)pumpIdsWithIncludeInEnergyCalculationEqualsTrue).Dispose();

            return madeMistake;
        }


        /// <summary>
        /// Returns false only when the engine throws EngineFatalErrorException; a warnings
        /// exception still counts as success. In both cases the exception's notifications are kept
        /// in UserNotifications. Any other exception leaves the method after the finally block
        /// runs.
        /// </summary>
        public bool RunEnergyCostEngine(int selectedScenarioId)
        {
            CurrentProject.UserNotificationManager.Clear();

            //Force restart of calculations of the pressurecalc engine.  PC engine can be closed and you won't get
            // a proper PC engine.
            string sourceEngine = ((IWaterApplicationModel)ApplicationModel).EnergyCostMetaData.SourceCalculationEngine;

            // The close-then-open pair runs only when the connection reports inactive; an active
            // connection is left as it is.
            if (!CurrentProject.DomainDataSet.NumericalEngine(sourceEngine).ResultDataConnection.IsActive(selectedScenarioId))
            {
                CurrentProject.DomainDataSet.NumericalEngine(sourceEngine).ResultDataConnection.Close(selectedScenarioId);
                CurrentProject.DomainDataSet.NumericalEngine(sourceEngine).ResultDataConnection.Open(selectedScenarioId);
            }

            //Create and run engine
            EnergyCostNumericalEngine EnergyCostEngine = (EnergyCostNumericalEngine)CurrentProject.DomainDataSet.NumericalEngine("EnergyCostEngine");
            // The engine runs on a collection holding only the selected scenario element.
            IModelingElement scenario = CurrentProject.DomainDataSet.ScenarioManager.Element(selectedScenarioId);
            ModelingElementCollection elements = new ModelingElementCollection();
            elements.Add(scenario);

            bool success = true;
            m_userNotifications = null;
            try
            {
                // The progress display is set up inside the try, so the CloseAll in the finally
                // block also runs if setup throws.
                InitializeCalculationProgressDisplay(EnergyCostEngine);
                EnergyCostEngine.Run(elements);
            }
            catch (Calculations.Support.EngineFatalErrorException ex)
            {
                success = false;
                m_userNotifications = ex.UserNotifications;
            }
            catch (Calculations.Support.EngineWarningsException ex)
            {
                m_userNotifications = ex.UserNotifications;
            }
            finally { Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll(); }

            return success;
        }


        /// <summary>
        /// Looks up the scenario's label and passes the ID and label to the tree editor model,
        /// creating that model on first use.
        /// </summary>
        public void RefreshTreeWithSelectedScenario(int selectedScenarioId)
        {
            //Update the tree view for the engergy cost results
            string selectedScenarioname = CurrentProject.ScenarioManager.Element(selectedScenarioId).Label;
            this.EnergyCostsTreeEditorModel.RefreshTreeWithSelectedScenario(selectedScenarioId, selectedScenarioname);
        }


        /// <summary>
        /// Replaces the project's notification list with the notifications from the last run. It
        /// then wraps that manager in a control model and a detail form model, and clears
        /// ZoomToDelegate so no zoom action is offered.
        /// </summary>
        public UserNotificationDetailEditorFormModel NewUserNotificationDetailEditorFormModel()
        {
            IUserNotificationManager mgr = CurrentProject.UserNotificationManager;
            mgr.Clear();
            mgr.AddRange(UserNotifications);

            StandardUserNotificationUserControlModel standardUserNotificationUserControlModel =
                new StandardUserNotificationUserControlModel(DomainApplicationModel, mgr, null);

            UserNotificationDetailEditorFormModel result =
                new UserNotificationDetailEditorFormModel(
                    standardUserNotificationUserControlModel, mgr, null);

            result.ZoomToDelegate = null;
            
            return result;
        }


        /// <summary>
        /// Forwards to the metadata's ScenarioChangerAction. By default this is the empty handler
        /// set in the metadata constructor unless an application assigns another.
        /// </summary>
        public void RefreshScenario(int oldScenarioID, int newScenarioID)
        {
            EnergyCostMetaData.ScenarioChangerAction(CurrentProject.DomainDataSet, oldScenarioID, newScenarioID);
        }

        /// <summary>
        /// Each child model is disposed only if it was created, and its field is cleared so a later
        /// getter would build a new one. The active scenario is restored before base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            if (m_EnergyCostsFormEditorModel != null)
            {
                EnergyCostsFormEditorModel.Dispose();
            }
            m_EnergyCostsFormEditorModel = null;

            if (m_EnergyCostsGraphableTabularUserControlModel != null)
            {
                EnergyCostsGraphableTabularUserControlModel.Dispose();
            }
            m_EnergyCostsGraphableTabularUserControlModel = null;

            if (m_EnergyCostsScenarioTabularUserControlModel != null)
            {
                EnergyCostsScenarioTabularUserControlModel.Dispose();
            }
            m_EnergyCostsScenarioTabularUserControlModel = null;

            CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID = m_intOriginalActiveScenarioId;
            

            base.Dispose();
        }


        #endregion


        #region EditorModel properties

        public EnergyCostsTreeEditorModel EnergyCostsTreeEditorModel
        {
            get
            {
                if (m_EnergyCostsTreeEditorModel == null)
                {
                    // Built with the shared metadata on first access and cached for the life of
                    // this model.
                    m_EnergyCostsTreeEditorModel = this.EditorModelFactory.NewEnergyCostsTreeEditorModel(EnergyCostMetaData);
                }
                return m_EnergyCostsTreeEditorModel;
            }
        }


        /// <summary>
        /// Each read creates a new form model from the factory; nothing is cached here.
        /// </summary>
        public EnergyPricingFormModel EnergyPricingFormModel
        {
            get
            {
                return this.FormModelFactory.NewEnergyPricingFormModel();
            }
        }


        public UnitCarbonEmissionsEditorFormModel UnitCarbonEmissionsEditorFormModel
        {
            get
            {
                return this.FormModelFactory.NewUnitCarbonEmissionsEditorFormModel();
            }
        }


        public EnergyCostsFormEditorModel EnergyCostsFormEditorModel
        {
            get
            {
                if (m_EnergyCostsFormEditorModel == null)
                {
                    // Captures the scenario tabular model's ScenarioId once, at first access,
                    // creating that model if needed. Later changes to that ScenarioId do not reach
                    // the cached editor model.
                    m_EnergyCostsFormEditorModel = this.EditorModelFactory.NewEnergyCostsFormEditorModel(EnergyCostsScenarioTabularUserControlModel.ScenarioId);
                }
                return m_EnergyCostsFormEditorModel;
            }
        }


        /// <summary>
        /// Read from the water application model on each access, so ApplicationModel must implement
        /// IWaterApplicationModel or the cast throws.
        /// </summary>
        public EnergyCostFormMetaData EnergyCostMetaData
        {
            get
            {
                return ((IWaterApplicationModel)ApplicationModel).EnergyCostMetaData;
            }
        }


        public EnergyCostsGraphableTabularUserControlModel EnergyCostsGraphableTabularUserControlModel
        {
            get
            {
                if (m_EnergyCostsGraphableTabularUserControlModel == null)
                {
                    m_EnergyCostsGraphableTabularUserControlModel = new EnergyCostsGraphableTabularUserControlModel("EnergyCostsGraphableTabularUserControlModel", DomainApplicationModel);
                }
                return m_EnergyCostsGraphableTabularUserControlModel;
            }
        }


        public EnergyCostsScenarioTabularUserControlModel EnergyCostsScenarioTabularUserControlModel
        {
            get
            {
                if (m_EnergyCostsScenarioTabularUserControlModel == null)
                {
                    m_EnergyCostsScenarioTabularUserControlModel = new EnergyCostsScenarioTabularUserControlModel(ApplicationModel);
                }
                return m_EnergyCostsScenarioTabularUserControlModel;
            }
        }


        public IUserNotification[] UserNotifications
        {
            get { return m_userNotifications; }
        }

        #endregion


        #region Private members.

        /// <summary>
        /// Wraps the engine in a process adapter and builds the progress form from the adapter and
        /// the user interface. The form is not stored, and RunEnergyCostEngine's finally block
        /// closes all forms through FormManager.
        /// </summary>
        private void InitializeCalculationProgressDisplay(INumericalEngine numericalEngine)
        {
            EnergyCostEngineProcessAdapter processAdapter = new EnergyCostEngineProcessAdapter(numericalEngine);
            EyeCandyProgressForm progressForm = new EyeCandyProgressForm(processAdapter, ApplicationModel.UserInterface);
        }

        #endregion

        #region Protected properties

        /// <summary>
        /// Every scenario and data set access in this class goes through this cast of the current
        /// project.
        /// </summary>
        private DomainProjectBase CurrentProject
        {
            get { return (DomainProjectBase)DomainApplicationModel.ProjectManager.CurrentProject; }
        }

        /// <summary>
        /// This factory and the form factory below both need DomainApplicationModel to be a
        /// GraphicalApplicationModel with water-specific factories; otherwise the casts throw
        /// InvalidCastException.
        /// </summary>
        protected WaterEditorModelFactory EditorModelFactory
        {
            get { return (WaterEditorModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorModelFactory; }
        }


        protected WaterEditorFormModelFactory FormModelFactory
        {
            get { return (WaterEditorFormModelFactory)((GraphicalApplicationModel)this.DomainApplicationModel).EditorFormModelFactory; }
        }

        #endregion


        #region EnergyCostsFormState nested class.

        /// <summary>
        /// Holds a source engine name that is set once, at construction.
        /// </summary>
        public class EnergyCostsFormState
        {
            public EnergyCostsFormState(string sourceEngine)
            {
                SourceEngine = sourceEngine;
            }


            public string SourceEngine { get; private set; }
        }


        #endregion

    }
}
