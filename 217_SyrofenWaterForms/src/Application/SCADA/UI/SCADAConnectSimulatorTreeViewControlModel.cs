/*
 * Backs the simulator's tree view control. It creates the tree editor model on first use, from the
 * current project and the dependencies handed to the constructor, and disposes it with itself.
 * Each edit method looks up a named collection field in the tree model's property grid editor
 * model and runs that field's first extra edit command. Control overrides and demand adjustments
 * also raise the tree model's IsEditing flag around the command and clear it in finally. Demand
 * adjustments afterwards reset and refresh the daily demand adjustments node.
 */
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Water.Forms.EditorModel.SCADA.UI;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;
using Syrofen.Water.Forms.EditorModel.SCADA;

using Syrofen.Mapping.Support;

using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.Application.SCADA;

namespace Syrofen.Water.Forms.Application.SCADA.UI
{
    public class SCADAConnectSimulatorTreeViewControlModel : SyrofenUserControlModel
    {

        public SCADAConnectSimulatorTreeViewControlModel(IApplicationModel applicationModel,
            SCADAWaterSimulatorFormModel scadaConnectSimulatorFormModel,
            ISelectFromDrawingAssistanceFormHelper selectFromDrawingAssistanceFormHelper,
            IFeatureManager featureManager,
            IMessageHandler messageHandler,
            GetOwnerFormDelegate ownerFormDelegate)
            : base("SCADAConnectTreeViewControlModel", applicationModel)
        {
            OwnerFormDelegate = ownerFormDelegate;
            FeatureManager = featureManager;
            SCADAConnectSimulatorFormModel = scadaConnectSimulatorFormModel;
            MessageHandler = messageHandler;
            SelectFromDrawingAssistanceFormHelper = selectFromDrawingAssistanceFormHelper;
        }

        /// <summary>
        /// Disposes the tree model only if it was created. The field is left null, so reading
        /// SCADAConnectSimulatorTreeModel afterwards would build a new one.
        /// </summary>
        public override void Dispose()
        {

            if (m_treeModel != null)
            {
                m_treeModel.Dispose();
            }

            m_treeModel = null;

            this.IsDisposed = true;

            base.Dispose();
        }

        /// <summary>
        /// Like the next three methods, this leaves IsEditing untouched while the command runs,
        /// unlike EditControlOverrides and EditDemandAdjustments.
        /// </summary>
        public void EditPipeBreaks()
        {
            IFieldDefinition fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("PipeBreakCollection");
            // Index 0 must exist in the field definition's extra edit commands; every edit method
            // here relies on this.
            fieldDefinition.ExtraEditCommands[0].Execute();
        }

        public void EditShutdowns()
        {
            IFieldDefinition fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ShutdownCollection");
            fieldDefinition.ExtraEditCommands[0].Execute();
        }

        public void EditPowerOutages()
        {
            IFieldDefinition fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("PowerOutageCollection");
            fieldDefinition.ExtraEditCommands[0].Execute();
        }

        public void EditFireDemand()
        {
            IFieldDefinition fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("QuickAddFireDemandCollection");
            fieldDefinition.ExtraEditCommands[0].Execute();
        }

        public void EditControlOverrides()
        {
            // IsEditing stays true while the command runs and is cleared in finally even if the
            // command throws.
            this.SCADAConnectSimulatorTreeModel.IsEditing = true;

            try
            {
                IFieldDefinition fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("ControlOverridesCollection");
                fieldDefinition.ExtraEditCommands[0].Execute();
            }
            finally
            {
                this.SCADAConnectSimulatorTreeModel.IsEditing = false;
            }
        }

        public void EditDemandAdjustments(SCADAConnectNodeType nodeType)
        {

            IFieldDefinition fieldDefinition = null;

            // Both the single and the plural daily node types map to the normal demand
            // adjustments, and the unit node maps to the unit adjustments. Any other type leaves
            // the definition null, so nothing runs.
            if (nodeType == SCADAConnectNodeType.DailyDemandAdjustment || nodeType == SCADAConnectNodeType.DailyDemandAdjustments)
            {
                fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADANormalDemandAdjustmentsCollection");
            }
            else if (nodeType == SCADAConnectNodeType.DailyUnitDemandAdjustment)
            {
                fieldDefinition = this.SCADAConnectSimulatorTreeModel.SCADAPropertyGridEditorModel.FieldDefinitionNamed("SCADAUnitDemandAdjustmentsCollection");
            }

            if (fieldDefinition != null)
            {
                SCADAConnectSimulatorTreeModel.IsEditing = true;
                try
                {
                    fieldDefinition.ExtraEditCommands[0].Execute();
                }
                finally
                {
                    // Reaches the tree model through the form model's tree view control model. The
                    // node is reset while IsEditing is still true and refreshed with a
                    // value-changed notice after the flag is cleared.
                    this.SCADAConnectSimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.ResetNode(SCADAConnectNodeType.DailyDemandAdjustments);
                    SCADAConnectSimulatorTreeModel.IsEditing = false;
                    this.SCADAConnectSimulatorFormModel.TreeViewControlModel.SCADAConnectSimulatorTreeModel.RefreshNode(SCADAConnectNodeType.DailyDemandAdjustments, TreeNodeChangedType.ValueChanged, true);
                }
            }
        }

        /// <summary>
        /// Built on first access with the project that is current at that moment; later reads
        /// return the same instance.
        /// </summary>
        public SCADAConnectSimulatorTreeEditorModel SCADAConnectSimulatorTreeModel
        {
            get
            {
                if (m_treeModel == null)
                {
                    m_treeModel = new SCADAConnectSimulatorTreeEditorModel(GetProject(),
                                                                            this.SCADAConnectSimulatorFormModel,
                                                                            FeatureManager,
                                                                            SelectFromDrawingAssistanceFormHelper,
                                                                            MessageHandler,
                                                                            OwnerFormDelegate);

                }

                return m_treeModel;
            }
        }

        public bool IsDisposed
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when the current project is not an IDomainProject.
        /// </summary>
        private IDomainProject GetProject()
        {
            return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
        }

        private SCADAWaterSimulatorFormModel SCADAConnectSimulatorFormModel
        {
            get;
            set;
        }

        private ISelectFromDrawingAssistanceFormHelper SelectFromDrawingAssistanceFormHelper
        {
            get;
            set;
        }

        private IFeatureManager FeatureManager
        {
            get;
            set;
        }

        private IMessageHandler MessageHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Null until first access and again after Dispose.
        /// </summary>
        private SCADAConnectSimulatorTreeEditorModel m_treeModel;

        private Syrofen.Water.Forms.EditorModel.Collections.SCADA.GetOwnerFormDelegate OwnerFormDelegate
        {
            get;
            set;
        }

    }

}
