/*
 * Shows a modeless window holding one docking list-view control of user notifications, fed from
 * the form model that the base form keeps. The constructor builds the designer layout, then gives
 * the control its control model and a zoom-to-element handler from that model, and refreshes it.
 * Window settings are loaded after the base load step and saved before the base closing step. The
 * form listens on the model's project event channel and closes itself on any project change.
 * InitializeEvents adds that listener and DisposeEvents removes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;

namespace Syrofen.DesignStandards.Forms.Forms
{
    public class DesignStandardsMessagesDetailEditorForm : SyrofenModelessForm
    {
        #region public constructors

        /// <summary>
        /// Initializes a new instance of DesignStandardsMessagesDetailEditorForm.
        /// </summary>
        public DesignStandardsMessagesDetailEditorForm(Syrofen.Framework.Application.SyrofenFormModel aformmodel)
            : base(aformmodel)
        {
            // InitializeComponent must come first: it creates
            // userNotificationDockingListViewControl, which is null until then, so the three calls
            // below would throw if moved above it.
            InitializeComponent();

            userNotificationDockingListViewControl.LoadUserControl(UserNotificationFormModel.UserNotificationControlModel);
            userNotificationDockingListViewControl.SetZoomToElementHandler(UserNotificationFormModel.ZoomToDelegate);
            // Refreshed last, after both the control model and the zoom handler have been
            // supplied.
            userNotificationDockingListViewControl.RefreshUserControl();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components stays null unless the designer adds container-owned components, so it
                // is checked before disposing.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Replaces the base handler with no action, so a bound-control refresh does nothing on
        /// this form.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
        }

        #endregion

        #region private methods

        #region form event handlers

        /// <summary>
        /// Occurs when the form is loaded.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            // Runs after the base load handler has finished.
            LoadFormSettings();
        }

        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // Settings are written before the base closing handler runs.
            SaveFormSettings();

            base.SyrofenForm_Closing(sender, e);
        }
        #endregion
        #endregion

        #region designer generated code
        private UserNotificationDockingListViewControl userNotificationDockingListViewControl;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        protected override void InitializeEvents()
        {
            this.UserNotificationFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
        }

        protected override void InitializeVisually()
        {
            Icon = (Icon)GraphicResourceManager.Current["designstandards"];
        }

        protected override void DisposeEvents()
        {
            // A new delegate still removes the handler added in InitializeEvents, because delegate
            // equality compares target and method, not the instance.
            UserNotificationFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignStandardsMessagesDetailEditorForm));
            this.userNotificationDockingListViewControl = new Syrofen.Framework.Windows.Forms.Components.UserNotificationDockingListViewControl();
            this.panelTopLevelClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.userNotificationDockingListViewControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // userNotificationDockingListViewControl
            // 
            resources.ApplyResources(this.userNotificationDockingListViewControl, "userNotificationDockingListViewControl");
            this.userNotificationDockingListViewControl.SyrofenContainerControlModel = null;
            this.userNotificationDockingListViewControl.Name = "userNotificationDockingListViewControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.userNotificationDockingListViewControl, ((bool)(resources.GetObject("userNotificationDockingListViewControl.ShowHelp"))));
            // 
            // DesignStandardsMessagesDetailEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "DesignStandardsMessagesDetailEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Properties

        /// <summary>
        /// Casts the base FormModel, so an InvalidCastException follows if the form was built with
        /// another model type; the constructor reads it straight away.
        /// </summary>
        private UserNotificationDetailEditorFormModel UserNotificationFormModel
        {
            get
            {
                return (UserNotificationDetailEditorFormModel)FormModel;
            }
        }

   

        #endregion

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // Any project change closes the form, so notifications from the previous project are
            // not left on screen.
            Close();
        }
    }
}
