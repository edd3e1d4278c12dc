/*
 * Backs the simulator's main user control. It keeps the form model and the editor model taken from
 * it at construction. It creates the tree view control model on first use with the same
 * dependencies and disposes it with itself. OnSimulateClick uses the tree's property grid editor
 * model to choose between opening the auto compute form, opening the training auto compute form or
 * calculating the selected scenario once. It warns instead when auto compute is not supported on
 * this platform. SetSelectedScenarioActive switches the active scenario through an undoable
 * action, and IsEditing passes on the tree model's editing flag.
 */
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain;

using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel;
using Syrofen.Framework.EditorModel;

using System.Windows.Forms;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Support;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA.UI
{
    public class SCADAConnectSimulatorUserControlModel : SyrofenUserControlModel
    {

        public SCADAConnectSimulatorUserControlModel(IApplicationModel applicationModel,
                                                    SCADAWaterSimulatorFormModel scadaConnectSimulatorFormModel,
                                                    ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
                                                    IFeatureManager featureManager,
                                                    IMessageHandler messageHandler,
                                                    GetOwnerFormDelegate ownerFormDelegate)
            : base("SCADAConnectSimulatorUserControlModel", applicationModel)
        {
            OwnerFormDelegate = ownerFormDelegate;
            FeatureManager = featureManager;
            SCADAConnectSimulatorFormModel = scadaConnectSimulatorFormModel;
            // Reads the property set on the line above, so that assignment must come first; the
            // editor model is taken once here and not refreshed later.
            SCADAConnectSimulatorEditorModel = this.SCADAConnectSimulatorFormModel.SCADAConnectSimulatorEditorModel;            
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
            MessageHandler = messageHandler;
        }

        /// <summary>
        /// Disposes the tree view control model only if it was created; that model in turn disposes
        /// its tree model.
        /// </summary>
        public override void Dispose()
        {
            if (m_treeViewControlModel != null)
            {
                m_treeViewControlModel.Dispose();
            }

            m_treeViewControlModel = null;

            this.IsDisposed = true;

            base.Dispose();
        }

        public void OnSimulateClick()
        {
            // Auto compute is tested first, so when the property grid would also qualify as
            // training auto compute, the auto compute form opens.
            if (SCADAConnectSimulatorFormModel.IsAutoCompute(TreeViewControlModel.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel))
            {
                //auto compute
                if (SCADAConnectSimulatorFormModel.IsAutoComputeSupported())
                {
                    SCADAConnectSimulatorFormModel.OpenAutoComputeForm();
                }
                else
                {
                    // Warns on the application's owner window with the localized message and the
                    // application label, and no compute starts.
                    MessageBoxLibrary.ShowWarning(this.ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["AutoComputeNotSupportedOnThisPlatform"], ApplicationDescription.Label);
                }
            }

            else if (SCADAConnectSimulatorFormModel.IsTrainingAutoCompute(TreeViewControlModel.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel))
            {
                //training auto compute
                if (SCADAConnectSimulatorFormModel.IsAutoComputeSupported())
                {
                    SCADAConnectSimulatorFormModel.OpenTrainingAutoComputeForm();
                }
                else
                {
                    MessageBoxLibrary.ShowWarning(this.ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["AutoComputeNotSupportedOnThisPlatform"], ApplicationDescription.Label);
                }
            }

            else
            {
                // Neither auto mode applies, so the selected scenario is calculated once.
                SCADAConnectSimulatorFormModel.CalculateSelectedScenario();
            }
        }

        public void SetSelectedScenarioActive(int scenarioID)
        {

            IDomainProject project = this.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            // Acts only when the scenario differs from the active one, so no action is created or
            // done when it is already current.
            if (project.DomainDataSet.ScenarioManager.ActiveScenarioID != scenarioID)
            {    //this could still be the parent with auto compute
                UndoableScenarioMakeCurrentAction userAction = new UndoableScenarioMakeCurrentAction(project, this.DomainApplicationModel.ScenarioEventChannel, project.DomainDataSet.ScenarioManager, scenarioID, FeatureManager);
                // Carried out through the project's undo manager so the switch is recorded as an
                // undoable step.
                userAction.DoAction(project.UndoManager);
            }
        }

        private Syrofen.Water.Forms.EditorModel.Collections.SCADA.GetOwnerFormDelegate OwnerFormDelegate
        {
            get;
            set;
        }

        private IFeatureManager FeatureManager
        {
            get;
            set;
        }

        public Syrofen.Water.Forms.EditorModel.SCADA.SCADAConnectSimulatorEditorModel SCADAConnectSimulatorEditorModel 
        {
            get;set;
        }

        public SCADAConnectSimulatorTreeViewControlModel TreeViewControlModel
        {
            get
            {
                if (m_treeViewControlModel == null)
                {
                    // The application model passed on is this control's domain application model.
                    m_treeViewControlModel = new SCADAConnectSimulatorTreeViewControlModel(this.DomainApplicationModel,
                                                                                            this.SCADAConnectSimulatorFormModel,
                                                                                            this.SelectFromDrawingAssistanceFormHelper,
                                                                                            FeatureManager,
                                                                                            MessageHandler,
                                                                                            OwnerFormDelegate);

                }

                return m_treeViewControlModel;  
            }
        }

        public bool IsEditing
        {
            get
            {
                // Reading this creates the tree view control model and its tree model if they do
                // not exist yet.
                return this.TreeViewControlModel.SCADAConnectSimulatorTreeModel.IsEditing;
            }
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        private SCADAWaterSimulatorFormModel SCADAConnectSimulatorFormModel
        {
            get;
            set;
        }

        private IMessageHandler MessageHandler
        {
            get;
            set;
        }

        private ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper
        {
            get;
            set;
        }

        /// <summary>
        /// Null until first access and again after Dispose.
        /// </summary>
        private SCADAConnectSimulatorTreeViewControlModel m_treeViewControlModel;
    }
}
