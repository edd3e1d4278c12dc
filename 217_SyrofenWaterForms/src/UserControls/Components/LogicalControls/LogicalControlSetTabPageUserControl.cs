/*
 * Hosts a tab page that lists logical control sets in the upper panel and edits the
 * logical-control collection of the selected set in the lower panel. InitializeBindings refreshes
 * the model, loads the list view from its sub-model and points the lower control at the editor
 * model's "LogicalControlCollection" field. InitializeEvents then wires the two halves together.
 * While a list edit is in progress, changes made in the lower control are committed straight back
 * to the editor model, with a guard against re-entry. Report events toggle shared static reporting
 * flags, and a separate group of methods shows and hides a progress form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Components.LogicalControls;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    /// <summary>
    /// Expects UserControlModel to be a LogicalControlSetTabPageUserControlModel, which the private
    /// property below casts to.
    /// </summary>
    public class LogicalControlSetTabPageUserControl : SyrofenUserControl
    {
        #region Fields

        private Panel panelLogicalControlSetsTop;
        private Splitter splitterHorizontal;
        private Panel panelLogicalControlSetsBottom;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlLogicalControlSet;
        private LogicalControlSetListViewUserControl logicalControlSetListViewUserControl;
        private Container components = null;

        /// <summary>
        /// Set by LoadUserControl and cleared by UnloadUserControl; DisposeEvents does nothing
        /// while this is false.
        /// </summary>
        private bool m_boolIsLoaded;
        /// <summary>
        /// Keeps DisposeEvents from detaching twice: it is set after a completed detach and on
        /// unload, and cleared on load.
        /// </summary>
        private bool m_boolIsControlDisposed;
        /// <summary>
        /// Re-entry guard for the commit in
        /// collectionFieldDefinitionControlLogicalControlSet_ItemsChanged.
        /// </summary>
        private bool m_boolCommitting;
        /// <summary>
        /// True between the list view's EditStarted and EditFinished; only then are changes in the
        /// lower control committed at once.
        /// </summary>
        private bool m_boolIsEditing;
        /// <summary>
        /// The progress form while an animation is running, null otherwise; StartAnimation creates
        /// one only when this is null.
        /// </summary>
        private ProcessAnimationForm m_processanimationform;

        #endregion

        #region Constructors

        public LogicalControlSetTabPageUserControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The children are added bottom, splitter, top because WinForms docks the last-added
        /// control first. The top panel takes 180 px at the top, the 3 px splitter sits under it at
        /// y 180, and the bottom panel fills the remaining 242 px (180 + 3 + 242 = 425).
        /// </summary>
        private void InitializeComponent()
        {
            panelLogicalControlSetsTop = new Panel();
            logicalControlSetListViewUserControl = new LogicalControlSetListViewUserControl();
            splitterHorizontal = new Splitter();
            panelLogicalControlSetsBottom = new Panel();
            collectionFieldDefinitionControlLogicalControlSet = new CollectionFieldDefinitionControl();
            panelLogicalControlSetsTop.SuspendLayout();
            panelLogicalControlSetsBottom.SuspendLayout();
            SuspendLayout();
            //
            // panelLogicalControlSetsTop
            //
            panelLogicalControlSetsTop.Controls.Add(logicalControlSetListViewUserControl);
            panelLogicalControlSetsTop.Dock = DockStyle.Top;
            panelLogicalControlSetsTop.Location = new Point(0, 0);
            panelLogicalControlSetsTop.Name = "panelLogicalControlSetsTop";
            panelLogicalControlSetsTop.Size = new Size(640, 180);
            panelLogicalControlSetsTop.TabIndex = 0;
            //
            // logicalControlSetListViewUserControl
            //
            logicalControlSetListViewUserControl.Dock = DockStyle.Fill;
            logicalControlSetListViewUserControl.SyrofenContainerControlModel = null;
            logicalControlSetListViewUserControl.Location = new Point(0, 0);
            logicalControlSetListViewUserControl.Name = "logicalControlSetListViewUserControl";
            logicalControlSetListViewUserControl.Size = new Size(640, 180);
            logicalControlSetListViewUserControl.TabIndex = 0;
            //
            // splitterHorizontal
            //
            splitterHorizontal.Dock = DockStyle.Top;
            splitterHorizontal.Location = new Point(0, 180);
            splitterHorizontal.Name = "splitterHorizontal";
            splitterHorizontal.Size = new Size(640, 3);
            splitterHorizontal.TabIndex = 0;
            splitterHorizontal.TabStop = false;
            //
            // panelLogicalControlSetsBottom
            //
            panelLogicalControlSetsBottom.Controls.Add(collectionFieldDefinitionControlLogicalControlSet);
            panelLogicalControlSetsBottom.Dock = DockStyle.Fill;
            panelLogicalControlSetsBottom.Location = new Point(0, 183);
            panelLogicalControlSetsBottom.Name = "panelLogicalControlSetsBottom";
            panelLogicalControlSetsBottom.Size = new Size(640, 242);
            panelLogicalControlSetsBottom.TabIndex = 2;
            //
            // collectionFieldDefinitionControlLogicalControlSet
            //
            collectionFieldDefinitionControlLogicalControlSet.CollectionDomainFieldDefinition = null;
            collectionFieldDefinitionControlLogicalControlSet.Dock = DockStyle.Fill;
            collectionFieldDefinitionControlLogicalControlSet.Location = new Point(0, 0);
            collectionFieldDefinitionControlLogicalControlSet.Name = "collectionFieldDefinitionControlLogicalControlSet";
            collectionFieldDefinitionControlLogicalControlSet.NoCollectionDisplayText = "<No Collection>";
            collectionFieldDefinitionControlLogicalControlSet.Size = new Size(640, 242);
            collectionFieldDefinitionControlLogicalControlSet.TabIndex = 0;
            //
            // LogicalControlSetTabPageUserControl
            //
            Controls.Add(panelLogicalControlSetsBottom);
            Controls.Add(splitterHorizontal);
            Controls.Add(panelLogicalControlSetsTop);
            Name = "LogicalControlSetTabPageUserControl";
            Size = new Size(640, 425);
            panelLogicalControlSetsTop.ResumeLayout(false);
            panelLogicalControlSetsBottom.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Casts the base model, so an InvalidCastException is thrown if a model of another type
        /// has been loaded.
        /// </summary>
        private LogicalControlSetTabPageUserControlModel LogicalControlSetTabPageUserControlModel
        {
            get { return (LogicalControlSetTabPageUserControlModel)UserControlModel; }
        }

        private bool IsLoaded
        {
            get { return m_boolIsLoaded; }
            set { m_boolIsLoaded = value; }
        }

        private bool IsControlDisposed
        {
            get { return m_boolIsControlDisposed; }
            set { m_boolIsControlDisposed = value; }
        }

        private bool Committing
        {
            get { return m_boolCommitting; }
            set { m_boolCommitting = value; }
        }

        private bool IsEditing
        {
            get { return m_boolIsEditing; }
            set { m_boolIsEditing = value; }
        }

        #endregion

        #region Overriden Methods

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);

            // From here on, DisposeEvents is allowed to detach handlers again.
            IsLoaded = true;
            IsControlDisposed = false;
        }

        public override void UnloadUserControl()
        {
            base.UnloadUserControl();

            // With the flags left this way, any later DisposeEvents call returns at once.
            IsLoaded = false;
            IsControlDisposed = true;
        }

        #endregion

        #region Control Initializers

        protected override void InitializeBindings()
        {
            // The refresh comes first, so the list view and the field lookup below both read
            // refreshed data.
            LogicalControlSetTabPageUserControlModel.FullRefresh();

            logicalControlSetListViewUserControl.LoadUserControl(LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel);
            // The lower control edits the "LogicalControlCollection" field of the list's editor
            // model; the cast throws if that field is of another definition type.
            collectionFieldDefinitionControlLogicalControlSet.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)LogicalControlSetTabPageUserControlModel.
                                     LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.
                                     FieldDefinitionNamed("LogicalControlCollection");
            InitializeHelpEx(this, "31231");
        }

        protected override void InitializeEvents()
        {
            logicalControlSetListViewUserControl.EditStarted += logicalControlSetListViewUserControl_EditStarted;
            logicalControlSetListViewUserControl.EditFinished += logicalControlSetListViewUserControl_EditFinished;
            logicalControlSetListViewUserControl.ReportStarted += logicalControlSetListViewUserControl_ReportStarted;
            logicalControlSetListViewUserControl.ReportFinished += logicalControlSetListViewUserControl_ReportFinished;

            LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.PositionChanged += LogicalControlSetListViewEditorModel_PositionChanged;
            LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.ItemsChanged += LogicalControlSetListViewEditorModel_ItemsChanged;
            collectionFieldDefinitionControlLogicalControlSet.ItemsChanged += collectionFieldDefinitionControlLogicalControlSet_ItemsChanged;
        }

        /// <summary>
        /// Detaches only when the control is loaded, not already detached, and the assigned project
        /// exists and is open; otherwise it returns and leaves every subscription in place.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (!IsLoaded)
            {
                return;
            }

            if (IsControlDisposed)
            {
                return;
            }

            // A null project and a closed project both skip detaching.
            if (LogicalControlSetTabPageUserControlModel.AssignedProject == null ||
                (LogicalControlSetTabPageUserControlModel.AssignedProject != null && !LogicalControlSetTabPageUserControlModel.AssignedProject.IsOpen))
            {
                return;
            }

            logicalControlSetListViewUserControl.EditStarted -= logicalControlSetListViewUserControl_EditStarted;
            logicalControlSetListViewUserControl.EditFinished -= logicalControlSetListViewUserControl_EditFinished;
            logicalControlSetListViewUserControl.ReportStarted -= logicalControlSetListViewUserControl_ReportStarted;
            logicalControlSetListViewUserControl.ReportFinished -= logicalControlSetListViewUserControl_ReportFinished;

            LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.PositionChanged -= LogicalControlSetListViewEditorModel_PositionChanged;
            LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.ItemsChanged -= LogicalControlSetListViewEditorModel_ItemsChanged;

            // Once the handlers are removed, the list view is unloaded and the lower control is
            // unbound from its field.
            logicalControlSetListViewUserControl.UnloadUserControl();
            collectionFieldDefinitionControlLogicalControlSet.CollectionDomainFieldDefinition = null;

            // Marks the detach as done, so a repeated call returns early.
            IsControlDisposed = true;
        }

        #endregion

        #region Refresh Methods

        protected override void RefreshBoundControls()
        {
            collectionFieldDefinitionControlLogicalControlSet.RefeshControls();
            base.RefreshBoundControls();
        }

        #endregion

        #region AnimationForm Methods

        /// <summary>
        /// Does nothing if a progress form already exists, so a nested call keeps the first form
        /// and its task text; UpdateAnimationTask changes the text instead.
        /// </summary>
        protected virtual void StartAnimation(string currentTask)
        {
            if (m_processanimationform == null)
            {
                m_processanimationform = new ProcessAnimationForm(this, currentTask);
                m_processanimationform.StartPosition = FormStartPosition.CenterScreen;

                ShowAnimationForm();

                m_processanimationform.Cursor = Cursors.WaitCursor;
                // DoEvents processes pending messages so the new form can paint before control
                // returns to the caller.
                System.Windows.Forms.Application.DoEvents();
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            }
        }



        protected virtual void ShowAnimationForm()
        {
            Framework.Windows.Forms.Library.FormLibrary.Show(m_processanimationform, this);
        }



        /// <summary>
        /// Ignored when no progress form is showing.
        /// </summary>
        protected void UpdateAnimationTask(string newTask)
        {
            if (m_processanimationform != null)
            {
                m_processanimationform.CurrentTask = newTask;
            }
        }



        /// <summary>
        /// Clearing the field lets the next StartAnimation create a new form; calling this with no
        /// form does nothing.
        /// </summary>
        protected virtual void StopAnimation()
        {
            if (m_processanimationform != null)
            {
                m_processanimationform.Close();
                System.Windows.Forms.Cursor.Current = Cursors.Default;
                System.Windows.Forms.Application.DoEvents();
                m_processanimationform = null;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Goes through DisposeEvents, so its loaded, disposed and open-project checks still apply.
        /// </summary>
        private void HandleProjectEventUnload()
        {
            DisposeEvents();
        }

        /// <summary>
        /// Reloads with the current model, which resets IsLoaded and IsControlDisposed so
        /// DisposeEvents can run again.
        /// </summary>
        private void HandleProjectEventLoad()
        {
            LoadUserControl(UserControlModel);
        }


        /// <summary>
        /// Flushes any pending edit in the lower control through HandleLeave, then detaches its
        /// parent and collection handlers for the rest of the list edit; EditFinished reattaches
        /// them.
        /// </summary>
        private void logicalControlSetListViewUserControl_EditStarted(object sender, EventArgs e)
        {
            IsEditing = true;
            collectionFieldDefinitionControlLogicalControlSet.HandleLeave();
            collectionFieldDefinitionControlLogicalControlSet.DisposeParentEventHandlers();
            collectionFieldDefinitionControlLogicalControlSet.DisposeCollectionEventHandlers();
        }



        /// <summary>
        /// Reverses EditStarted: handlers are reattached before HandleLeave and before IsEditing is
        /// cleared, and only then is the editor model committed and the lower control redrawn.
        /// </summary>
        private void logicalControlSetListViewUserControl_EditFinished(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlLogicalControlSet.InitializeParentEventHandlers();
            collectionFieldDefinitionControlLogicalControlSet.InitializeCollectionEventHandlers();
            collectionFieldDefinitionControlLogicalControlSet.HandleLeave();
            IsEditing = false;
            LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Commit();
            collectionFieldDefinitionControlLogicalControlSet.RefeshControls();
        }

        /// <summary>
        /// These flags are static, so the reporting state is shared by every instance of those
        /// types and not held per tab page.
        /// </summary>
        private void logicalControlSetListViewUserControl_ReportStarted(object sender, EventArgs e)
        {
            ControlSummaryFieldBase.IsReporting = true;
            LogicalControlCollectionListViewEditorModel.IsReporting = true;
        }

        /// <summary>
        /// Clears the flags in the reverse order of ReportStarted.
        /// </summary>
        private void logicalControlSetListViewUserControl_ReportFinished(object sender, EventArgs e)
        {
            LogicalControlCollectionListViewEditorModel.IsReporting = false;
            ControlSummaryFieldBase.IsReporting = false;
        }


        #endregion

        private void LogicalControlSetListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
        }

        private void LogicalControlSetListViewEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
        }

        /// <summary>
        /// RefreshCollection changes are ignored. Other changes are committed only during a list
        /// edit. Committing makes a nested ItemsChanged, raised during the commit or the refresh,
        /// skip committing again, and the finally block clears it even if Commit throws.
        /// </summary>
        private void collectionFieldDefinitionControlLogicalControlSet_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.RefreshCollection)
            {
                return;
            }
            if (IsEditing && !Committing)
            {
                Committing = true;
                try
                {
                    collectionFieldDefinitionControlLogicalControlSet.HandleLeave();
                    LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.
                        LogicalControlSetListViewEditorModel.Commit();
                    // The list is repositioned after the commit and again after the refresh, once
                    // after each step.
                    logicalControlSetListViewUserControl.SetProperPosition();
                    LogicalControlSetTabPageUserControlModel.LogicalControlSetListViewUserControlModel.Refresh();
                    logicalControlSetListViewUserControl.SetProperPosition();
                }
                finally
                {
                    Committing = false;
                }
            }
        }



    }
}
