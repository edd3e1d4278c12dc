/*
 * Models a control-action tab page built from three child models, each created on first access.
 * These are a list-view model, a description summary model and an action editor model that shares
 * the list-view model. Project events, selection and Ok all flow into the list-view model, which
 * passes them on to its editor model. The description summary is bound to three named fields and
 * the control description of that same editor model. OpenReport builds a report form over the
 * editor model, runs the report and opens it if the run succeeds.
 */
using Syrofen.Support.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class ControlActionTabPageUserControlModel : ControlUserControlModelBase
    {
        /// <summary>
        /// Created by the water form-model factory on first access. The action editor model built
        /// below holds this same instance.
        /// </summary>
        private ControlActionListViewControlModel m_controlModelControlActions = null;
        private LogicalControlsDescriptionSummaryUserControlModel m_controlModelDescriptionSummary = null;
        private ControlActionEditorUserControlModel m_controlModelActionEditor = null;

        public ControlActionTabPageUserControlModel(IApplicationModel aapplicationModel, 
            IProject assignedProject) 
            : 
            base("ControlActionTabPageUserControlModel", aapplicationModel, assignedProject) { }

        public int SelectElementId(int id)
        {
            return ControlActionListViewControlModel.SelectElementId(id);
        }

        /// <summary>
        /// Disposes the summary model only if it exists and clears it. The next read of
        /// DescriptionSummaryControlModel then rebuilds it and rebinds its fields to the current
        /// editor model.
        /// </summary>
        public void ResetDescriptionSummaryControlModel()
        {
            if (m_controlModelDescriptionSummary != null)
                DescriptionSummaryControlModel.Dispose();

            m_controlModelDescriptionSummary = null;
        }
        #region Life and Death

        public void HandleProjectOpened(ProjectEventArgs apea)
        {
            ControlActionListViewControlModel.HandleProjectOpened(apea);
        }
        public void HandleProjectChanged(ProjectEventArgs apea)
        {
            ControlActionListViewControlModel.HandleProjectChanged(apea);
        }
        public void HandleProjectClosed(ProjectEventArgs apea)
        {
            ControlActionListViewControlModel.HandleProjectClosed(apea);
        }

        /// <summary>
        /// Disposes the list-view model, then the summary model, each only if created. The cached
        /// action editor model is kept. Afterwards its IsDisposed reports true, because the
        /// list-view model it shares has dropped its editor model.
        /// </summary>
        public override void Dispose()
        {
            if (m_controlModelControlActions != null)
                ControlActionListViewControlModel.Dispose();
            m_controlModelControlActions = null;

            if (m_controlModelDescriptionSummary != null)
                DescriptionSummaryControlModel.Dispose();
            m_controlModelDescriptionSummary = null;

            base.Dispose();
        }

        /// <summary>
        /// Unlike Dispose, this goes through the property, so a list-view model is created here if
        /// none exists. It commits only when that model already has an editor model.
        /// </summary>
        public override void Ok()
        {
            ControlActionListViewControlModel.Ok();
            base.Ok();
        }


        /// <summary>
        /// The report form model is disposed when the using block ends. The report is opened only
        /// when RunReport returns true. The finally block closes every form through FormManager,
        /// whether the run succeeded, failed or threw.
        /// </summary>
        public void OpenReport(object aformParent)
        {
            // The application model and its form factory must be the graphical and water types, or
            // these casts throw. The project is passed as null if it is not an IDomainProject.
            using (var lformModelControlActionReports = ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewControlActionReportFormModel(
                ControlActionListViewControlModel.ControlActionEditorModel, AssignedProject as IDomainProject))
            {
                var progressForm = new EyeCandyProgressForm(lformModelControlActionReports.GenericReport, aformParent);

                try
                {
                    if (lformModelControlActionReports.GenericReport.RunReport())
                        lformModelControlActionReports.GenericReport.OpenReport();
                }
                finally
                {
                    FormManager.Current.CloseAll();
                }
            }
        }

        #endregion

        #region Properties

        public ControlActionListViewControlModel ControlActionListViewControlModel
        {
            get
            {
                if (m_controlModelControlActions == null)
                    m_controlModelControlActions = NewControlActionListViewControlModel();

                return m_controlModelControlActions;
            }
        }

        public LogicalControlsDescriptionSummaryUserControlModel DescriptionSummaryControlModel
        {
            get
            {
                if (m_controlModelDescriptionSummary == null)
                {
                    m_controlModelDescriptionSummary = NewLogicalControlsDescriptionSummaryUserControlModel();
                }
                return m_controlModelDescriptionSummary;
            }
        }
        /// <summary>
        /// Built with this page's Name and the same list-view model, so both work on one editor
        /// model.
        /// </summary>
        public ControlActionEditorUserControlModel ControlActionEditorUserControlModel
        {
            get
            {
                if (m_controlModelActionEditor == null)
                {
                    m_controlModelActionEditor = new ControlActionEditorUserControlModel(Name,
                        DomainApplicationModel, ControlActionListViewControlModel, AssignedProject as IDomainProject);
                }
                    
                return m_controlModelActionEditor;
            }
        }

        #endregion

        /// <summary>
        /// Reuses the list-view model's toolbar model instead of building one from binding fields.
        /// </summary>
        protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel()
        {
            return ControlActionListViewControlModel.FilterToolbarControlModel;
        }

        private ControlActionListViewControlModel NewControlActionListViewControlModel()
        {
            return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).NewControlActionListViewControlModel(AssignedProject);
        }


        /// <summary>
        /// The summary model comes from the factory with false as its first argument. It is then
        /// given the DefineDescription, Description and prefixed summary fields, the control
        /// description and the editor model itself.
        /// </summary>
        private LogicalControlsDescriptionSummaryUserControlModel NewLogicalControlsDescriptionSummaryUserControlModel()
        {
            LogicalControlsDescriptionSummaryUserControlModel lusercontrolModelLogicalControlsDescriptionSummaryControlModel =
                        ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).
                        NewLogicalControlsDescriptionSummaryUserControlModel(false, AssignedProject);

            IBindingFieldDefinition definitionBfd = ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("IdahoControlAction_DefineDescription");
            IBindingFieldDefinition descriptionBfd = ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("IdahoControlAction_Description");
            IBindingFieldDefinition descriptionPrefixedBfd = ControlActionListViewControlModel.ControlActionEditorModel.BindingFieldDefinitionNamed("ControlActionSummaryFieldPrefixed");
            lusercontrolModelLogicalControlsDescriptionSummaryControlModel.SetFieldDefinitions(definitionBfd, descriptionBfd, descriptionPrefixedBfd, ControlActionListViewControlModel.ControlActionEditorModel.ControlDescription, ControlActionListViewControlModel.ControlActionEditorModel);
            return lusercontrolModelLogicalControlsDescriptionSummaryControlModel;
        }

    }
}
