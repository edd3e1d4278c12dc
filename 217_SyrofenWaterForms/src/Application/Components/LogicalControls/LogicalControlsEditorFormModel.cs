/*
 * Coordinates the logical-control editor form and its four tab-page models, for controls, actions,
 * conditions and sets. Each is created on first access from the water editor-form factory for the
 * assigned project, then cached. Ok goes only to the control, action and condition tab models
 * already created, and Dispose releases whichever tab models exist. The constructor subscribes to
 * domain element changes and Dispose unsubscribes. On any add, remove or update, the three list
 * editor models are refreshed.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Pressure;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class LogicalControlsEditorFormModel : LogicalControlFormModelBase
	{
        private ControlActionTabPageUserControlModel m_controlModelControlActionTabPage = null;
        private ControlConditionTabPageUserControlModel m_controlModelControlConditionTabPage = null;
        private LogicalControlTabPageUserControlModel m_controlModelLogicalControlTabPage = null;
        private LogicalControlSetTabPageUserControlModel m_controlModelLogicalControlSets = null; 
        
		public LogicalControlsEditorFormModel(IApplicationModel aapplicationModel, IProject assignedProject)
            : base("LogicalControlEditorFormModel", aapplicationModel, assignedProject)
		{
			// Pairs with the unsubscribe in Dispose; while subscribed, the event channel holds a
			// reference to this form model.
			DomainApplicationModel.DomainElementEventChannel.ElementsChanged += HandleElementsChanged;
        }
        public void LockUI()
        {
            // Pairs with UnlockUI; nothing here re-enables the owner window automatically.
            FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
        }
        public void UnlockUI()
        {
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
        }
        #region FormModelBase
        public override void Dispose()
        {
            // Checks the fields rather than the properties, because the getters would create a tab
            // model just to dispose it.
            if (m_controlModelLogicalControlTabPage != null)
            {
                LogicalControlTabControlModel.Dispose();
            }
            m_controlModelLogicalControlTabPage = null;

            if (m_controlModelControlActionTabPage != null)
            {
                ControlActionTabControlModel.Dispose();
            }
            m_controlModelControlActionTabPage = null;

            if (m_controlModelControlConditionTabPage != null)
            {
                ControlConditionTabControlModel.Dispose();
            }
            m_controlModelControlConditionTabPage = null;

            if (m_controlModelLogicalControlSets != null)
            {
                m_controlModelLogicalControlSets.Dispose();
            }
            m_controlModelLogicalControlSets = null;

            // Unsubscribes before base.Dispose so no change events reach a disposed form.
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= HandleElementsChanged;
            base.Dispose();
        }
        public override void Ok()
		{
            // Tabs get Ok in action, condition, logical-control order before base.Ok. Tab models
            // not yet created are skipped, and the sets tab is not sent Ok.
            if (m_controlModelControlActionTabPage != null)
            {
                ControlActionTabControlModel.Ok();
            }
            if (m_controlModelControlConditionTabPage != null)
            {
                ControlConditionTabControlModel.Ok();
            }
            if (m_controlModelLogicalControlTabPage != null)
            {
                LogicalControlTabControlModel.Ok();
            }

            base.Ok();
		}
        public void Reset()
        {
            // The next access to ControlActionTabControlModel or ControlConditionTabControlModel
            // builds a new model from the factory; the logical-control and set tab models stay
            // cached.
            m_controlModelControlActionTabPage = null;
            m_controlModelControlConditionTabPage = null;
        }
        public void EndSelection()
		{
			// Raises an ElementSelected application change with this form model as sender.
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ElementSelected);
        }
        #endregion
        #region Public Properties
        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                // The project manager itself serves as the project event channel.
                return DomainApplicationModel.ProjectManager;
            }
        }
        public LogicalControlTabPageUserControlModel LogicalControlTabControlModel
        {
            get
            {
                // Each tab property works the same way: it is built through its factory method on
                // first read, then returned from the field.
                if (m_controlModelLogicalControlTabPage == null)
                {
                    m_controlModelLogicalControlTabPage = NewLogicalControlTabPageUserControlModel();
                }
                return m_controlModelLogicalControlTabPage;
            }
        }
        public ControlActionTabPageUserControlModel ControlActionTabControlModel
        {
            get
            {
                if (m_controlModelControlActionTabPage == null)
                {
                    m_controlModelControlActionTabPage = NewControlActionTabPageUserControlModel();
                }
                return m_controlModelControlActionTabPage;
            }
        }
        public ControlConditionTabPageUserControlModel ControlConditionTabControlModel
        {
            get
            {
                if (m_controlModelControlConditionTabPage == null)
                {
                    m_controlModelControlConditionTabPage = NewControlConditionTabPageUserControlModel();
                }
                return m_controlModelControlConditionTabPage;
            }
        }
        public LogicalControlSetTabPageUserControlModel LogicalControlSetTabPageUserControlModel
        {
            get
            { 
                if (m_controlModelLogicalControlSets == null)
                {
                    m_controlModelLogicalControlSets = NewLogicalControlSetsTagPageUserControl();
                }
                return m_controlModelLogicalControlSets;
            }
        }
        public Object OwnerWindow
        {
            get
            {
                return ApplicationModel.UserInterface.OwnerWindow;
            }
        }
        #endregion
        #region Private Methods
        private LogicalControlTabPageUserControlModel NewLogicalControlTabPageUserControlModel()
        {
            // Throws InvalidCastException unless the application model is a
            // GraphicalApplicationModel whose EditorFormModelFactory is a
            // WaterEditorFormModelFactory. The other three factory methods use the same casts.
            return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).
                    NewLogicalControlTabPageUserControlModel(AssignedProject);
        }
        private ControlActionTabPageUserControlModel NewControlActionTabPageUserControlModel()
        {
            return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).
                    NewControlActionTabPageUserControlModel(AssignedProject);
        }
        private ControlConditionTabPageUserControlModel NewControlConditionTabPageUserControlModel()
        {
            return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).
                    NewControlConditionTabPageUserControlModel(AssignedProject);
        }
        private LogicalControlSetTabPageUserControlModel NewLogicalControlSetsTagPageUserControl()
        {
            return ((WaterEditorFormModelFactory)((GraphicalApplicationModel)DomainApplicationModel).EditorFormModelFactory).
                NewLogicalControlSetTabPageUserControlModel(AssignedProject);
        }
        #endregion
        #region Event Handlers
        void HandleElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            // Adds, removes and updates refresh the control, condition and action list editor
            // models. Reading the tab properties here creates any of those tab models not built
            // yet.
            switch (e.ElementChangeType)
            {
				case ElementChangeType.ElementsAdded:
                case ElementChangeType.ElementsRemoved:
                case ElementChangeType.ElementsUpdated:
                    LogicalControlTabControlModel.LogicalControlListViewControlModel.ControlListViewEditorModel.Refresh();
                    ControlConditionTabControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Refresh();
                    ControlActionTabControlModel.ControlActionListViewControlModel.ControlActionEditorModel.Refresh();
					break;
				// Other change types leave the lists unrefreshed.
				default:
					return;
            }
        }
        #endregion
    }
}
