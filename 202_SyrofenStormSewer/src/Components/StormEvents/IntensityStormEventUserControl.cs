/*
 * A Windows Forms control for editing a group of intensity storm events, with the event list in
 * one split pane and the selected event's intensity curve grid in the other, plus a toolbar to
 * add, import, generate, edit and remove events. All data lives in an
 * IntensityStormEventUserControlModel taken from the base UserControlModel. Most operations follow
 * one pattern: unbind the list and clear the grid, change the editor model, commit, then rebind
 * through ReInitializeBindings and re-subscribe the list events through InitializeEvents. The
 * inherited flags ForceFullRefresh, RefreshNode and CommitData decide whether RefreshBoundControls
 * reloads the model or only repaints, and what gets committed. List position changes are copied
 * into the grid's editor model, with UpdatePosition guarding against re-entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer;
using Syrofen.StormSewer.Support.StormEvents;
using Syrofen.StormSewer.Application.StormEvents;
using Syrofen.StormSewer.Forms.StormEvents;

namespace Syrofen.StormSewer.Components.StormEvents
{
    /// <summary>
    /// Summary description for IntensityStormEventUserControl.
    /// </summary>
    public class IntensityStormEventUserControl : IDFStormEventUserControlBase
    {
        #region Fields

        /// <summary>
        /// Backing field for ReInitialize, the re-entry guard of ReInitializeBindings.
        /// </summary>
        private bool m_boolReinitialize;
        /// <summary>
        /// Counts the list event subscriptions. InitializeEvents only increments from 0 and
        /// DisposeEvents only decrements above 0, so starting from 0 it stays 0 or 1 and the three
        /// handlers are never attached twice.
        /// </summary>
        private int eventCount;
        /// <summary>
        /// Backing field for UpdatePosition, which is true only while UpdateOnPositionChanged
        /// writes the grid editor position.
        /// </summary>
        private bool m_boolUpdatePosition;
        /// <summary>
        /// Backing field for ActiveStormEventIndex, the list position saved while the toolbar
        /// drop-down is open.
        /// </summary>
        private int m_intActiveStormIndex;
        /// <summary>
        /// List position saved when the four-item context menu opens and restored when it
        /// collapses. The collapse handler resets it to -1, which it treats as nothing saved.
        /// </summary>
        private int m_intLastStormEventIndex;
        private System.ComponentModel.IContainer components;
        private Syrofen.Framework.Windows.Forms.Components.ListViewControlEx listViewControlStormEvents;
        private CollectionFieldDefinitionControl flexGridControlIntensityCurve;
        private SplitContainer splitContainer;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripStormEvents;
        private ToolStripSplitButton toolStripSplitButtonReturnEvent;
        private ToolStripButton toolStripButtonRemoveReturnEvent;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonEdit;
        private ToolStripMenuItem addReturnEventToolStripMenuItem;
        private ToolStripMenuItem importStormEventToolStripMenuItem;
        private ToolStripMenuItem fromDictionaryToolStripMenuItem;
        private ToolStripMenuItem fromChicagoToolStripMenuItem;

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Only builds the child controls. InitializeComponent leaves the list model and the grid
        /// field definition null, so nothing is bound until the binding overrides run.
        /// </summary>
        public IntensityStormEventUserControl()
        {
            InitializeComponent();
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Computes the graph of the active storm event.
        /// </summary>
        public override void Compute()
        {
            // RefreshNode is true only while the graph event is raised, and the finally clears it
            // even if NewGraphModel or a handler throws.
            RefreshNode = true;
            try
            {
                OnGraphRefreshed(IntensityStormEventUserControlModel.NewGraphModel());
            }
            finally {
                RefreshNode = false;
            }
        }

        /// <summary>
        /// Refreshes the storm event dialog, taking a StormEventGroupID as a parameter.
        /// </summary>
        public override void Refresh(int id)
        {
            // Before a model is attached, only the group id is stored. InitializeBindings later
            // refreshes the model with StormEventGroupID, so the id is applied then.
            if (IntensityStormEventUserControlModel != null)
            {
                // A full refresh detaches the list, its events and the grid before the model
                // reloads. It then runs FullRefresh, Refresh and Reset on the model, points the
                // list at the rebuilt editor model, rebinds the grid and reattaches the events.
                if (ForceFullRefresh)
                {
                    listViewControlStormEvents.UnbindToListViewModel();
                    DisposeEvents();
                    flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
                    StormEventGroupID = id;
                    IntensityStormEventUserControlModel.FullRefresh(id, CommitData);
                    IntensityStormEventUserControlModel.Refresh(id);
                    IntensityStormEventUserControlModel.Reset();
                    listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
                    ReInitializeBindings();
                    InitializeEvents();
                }
                // Runs on both paths. When the caller left ForceFullRefresh set and the control is
                // loaded, RefreshBoundControls performs its own full reload as well.
                RefreshBoundControls();
            }
            else
            {
                StormEventGroupID = id;
            }
        }

        /// <summary>
        /// Goes through RefreshBoundControls. With ForceFullRefresh false this only repaints the
        /// list cells and the grid, then raises a new graph.
        /// </summary>
        public override void RefreshGraph()
        {
            RefreshBoundControls();
        }

        /// <summary>
        /// Does nothing while CommitData is false. The grid's HandleLeave runs before the model
        /// commit, in the same order as every other commit path in this control.
        /// </summary>
        public override void Commit()
        {
            if (CommitData) {
                flexGridControlIntensityCurve.HandleLeave();
                IntensityStormEventUserControlModel.Commit();
            }
        }

        /// <summary>
        /// Same gate and order as Commit, but calls the model's ForceCommit.
        /// </summary>
        public void ForceCommit()
        {
            if (CommitData) {
                flexGridControlIntensityCurve.HandleLeave();
                IntensityStormEventUserControlModel.ForceCommit();
            }
        }

        /// <summary>
        /// Runs the normal load path again with the given model.
        /// </summary>
        public void ReLoadUserControl(SyrofenUserControlModel userControlModel)
        {
            LoadUserControl(userControlModel);
        }

        /// <summary>
        /// Commits any pending grid edit before the dialog model is built, so the dialog starts
        /// from committed data. The false flag and "AddTimeDepthReturnPeriod" text select the add
        /// mode, where EditStormEvent passes true and "EditTimeDepthReturnPeriod".
        /// </summary>
        public void AddReturnPeriod()
        {
            flexGridControlIntensityCurve.HandleLeave();
            IntensityStormEventUserControlModel.Commit();
            StormEventCurveTimeSettingsElementEditorFormModel stormEventCurveTimeSettingsElementEditorFormModel = IntensityStormEventUserControlModel.NewStormEventCurveTimeSettingsElementEditorFormModel(TextManager.Current["AddTimeDepthReturnPeriod"], false);
            using (StormEventCurveTimeSettingsElementEditorForm stormEventCurveTimeSettingsElementEditorForm = new StormEventCurveTimeSettingsElementEditorForm(stormEventCurveTimeSettingsElementEditorFormModel)) {
                // Only an OK result adds the event. StopAnimation in the finally runs even when
                // NeedsAnimation was false and no animation was started.
                if (FormLibrary.ShowDialog(stormEventCurveTimeSettingsElementEditorForm, this) == DialogResult.OK) {
                    try {
                        if (stormEventCurveTimeSettingsElementEditorFormModel.NeedsAnimation()) {
                            StartAnimation(TextManager.Current["AddStormEvent"]);
                        }
                        Select();
                        AddReturnPeriod(stormEventCurveTimeSettingsElementEditorFormModel.StormLabel,
                            stormEventCurveTimeSettingsElementEditorFormModel.ReturnEvent,
                            stormEventCurveTimeSettingsElementEditorFormModel.StartTime,
                            stormEventCurveTimeSettingsElementEditorFormModel.Increment,
                            stormEventCurveTimeSettingsElementEditorFormModel.EndTime,
                            stormEventCurveTimeSettingsElementEditorFormModel.Element.SnowCatchFactor);
                    }
                    finally {
                        StopAnimation();
                    }
                }
                // Runs after the dialog closes, whether or not it was confirmed. The grid position
                // is set to -1 first so the comparison in UpdateOnPositionChanged sees a different
                // value and assigns the last list index. For example, with three events the grid
                // moves to position 2.
                flexGridControlIntensityCurve.HandleLeave();
                IntensityStormEventUserControlModel.ForceCommit();
                flexGridControlIntensityCurve.CollectionDomainFieldDefinition.EditorModel.Position = -1;
                UpdateOnPositionChanged(new PositionEventArgs(listViewControlStormEvents.ListViewModel.Count - 1));
            }
        }

        /// <summary>
        /// Adds a return event directly from values, without a dialog. Unlike Commit, the model
        /// commit here is not gated by CommitData.
        /// </summary>
        public void AddReturnPeriod(string label, double returnEvent, double startTime, double increment, double endTime, double snowCatchFactor)
        {
            // The list and grid are detached before the editor model changes and are rebound by
            // the full refresh below.
            listViewControlStormEvents.UnbindToListViewModel();
            flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            // The identifier comes from OnReturnEventAdded, keyed by the return event formatted
            // with double.ToString in the current culture. For example, 2.5 becomes "2.5" or "2,5"
            // depending on culture.
            Guid lngGUID = OnReturnEventAdded(returnEvent.ToString());
            IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.AddReturnEvent(lngGUID, label, returnEvent, startTime, increment, endTime, snowCatchFactor);
            try {
                IntensityStormEventUserControlModel.Commit();
                // ForceFullRefresh and RefreshNode are set only around this refresh, and the
                // finally clears both even if it throws.
                ForceFullRefresh = true;
                RefreshNode = true;
                RefreshBoundControls();
            }
            finally {
                ForceFullRefresh = false;
                RefreshNode = false;
            }
        }

        /// <summary>
        /// Adds an event copied from an engineering reference and ends with that event selected.
        /// </summary>
        public void AddStormEvent(IEngineeringReference reference)
        {
            listViewControlStormEvents.UnbindToListViewModel();
            flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            IUnitizedField returnEventField = reference.EngineeringReferenceField("StormEvent_ReturnEvent") as IUnitizedField;
            // The working unit is switched to years before reading, so the value passed to
            // OnReturnEventAdded is the return event in years.
            returnEventField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
            Guid lngGUID = OnReturnEventAdded(returnEventField.GetDoubleValue(reference.Id).ToString());
            // The returned id is the position selected at the end.
            int id = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.AddStormEvent(lngGUID, reference);
            ReInitializeBindings();
            try {
                ForceFullRefresh = true;
                RefreshNode = true;
                RefreshBoundControls();
            }
            finally {
                // Cleanup order matters. RefreshNode is cleared, then Commit runs while
                // ForceFullRefresh is still true, then bindings and events are restored. The new
                // event is selected last, once the list is bound again.
                RefreshNode = false;
                Commit();
                ForceFullRefresh = false;
                ReInitializeBindings();
                InitializeEvents();
                IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.Position = id;
            }
        }

        /// <summary>
        /// Creates a storm event, or rebuilds one when regenerate is true. Callers pass -1 and
        /// Guid.Empty for a new import.
        /// </summary>
        public void GenerateStormEvent(int position, Guid stormIdentifier, IEngineeringReference reference, string label, double returnEvent, double startTime, double depth, double newDepth, double duration, double newDuration, bool regenerate, double snowCatchFactor)
        {
            listViewControlStormEvents.UnbindToListViewModel();
            flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            DisposeEvents();
            Guid lngGUID = stormIdentifier;
            // Regeneration keeps the caller's identifier. Only a new event gets a fresh one from
            // OnReturnEventAdded.
            if (!regenerate) {
                lngGUID = OnReturnEventAdded(returnEvent.ToString());
            }
            // The model returns the position the event ends up at, and that position is selected
            // after rebinding.
            position = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.GenerateStormEvent(lngGUID, position, reference, label, returnEvent, startTime, depth, newDepth, duration, newDuration, regenerate, snowCatchFactor);
            try {
                ForceFullRefresh = true;
                RefreshNode = true;
                RefreshBoundControls();
            }
            finally {
                ForceFullRefresh = false;
                RefreshNode = false;
                Commit();
                ReInitializeBindings();
                InitializeEvents();
                IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.Position = position;
            }
        }

        /// <summary>
        /// Replaces the settings of the event at index. The old element is passed so the model can
        /// tell what changed.
        /// </summary>
        public void EditStormEvent(int index, StormEventCurveTimeSettingsElement oldElement, StormEventCurveTimeSettingsElement element)
        {
            // Pending grid edits are committed before the list is detached and its model cleared
            // to null. This keeps the list from showing rows while ChangeReturnEvent runs.
            flexGridControlIntensityCurve.HandleLeave();
            IntensityStormEventUserControlModel.Commit();
            listViewControlStormEvents.UnbindToListViewModel();
            listViewControlStormEvents.ListViewModel = null;
            flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            try {
                IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.ChangeReturnEvent(index, oldElement, element);
                IntensityStormEventUserControlModel.Commit();
                listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
            }
            finally {
                // The grid is rebound in a finally, so it gets its intensity field definition back
                // even if ChangeReturnEvent or the commit throws.
                flexGridControlIntensityCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventIntensities");
            }
            try {
                // The second phase refreshes, commits, rebinds and reattaches events, then
                // reselects the edited index.
                RefreshNode = true;
                RefreshBoundControls();
            }
            finally {
                RefreshNode = false;
                Commit();
                ReInitializeBindings();
                InitializeEvents();
                IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.Position = index;
            }
        }

        public override void LoadUserControl(Framework.Application.SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }

        /// <summary>
        /// Teardown order: finish the grid edit, force a commit, clear the graph with null, cancel
        /// any open edit on the editor model, then detach the list and grid before the base unload.
        /// </summary>
        public override void UnloadUserControl()
        {
            flexGridControlIntensityCurve.HandleLeave();
            ForceCommit();
            OnGraphRefreshed(null);
            IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.CancelEdit();
            listViewControlStormEvents.UnbindToListViewModel();
            listViewControlStormEvents.ListViewModel = null;
            flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            base.UnloadUserControl();
        }
        #endregion //Public Methods

        #region Public Properties

        /// <summary>
        /// This control exposes no IDF collection field list manager.
        /// </summary>
        override public IIDFCollectionFieldListManager ActiveIDFCollection
        {
            get { return null; }
        }

        /// <summary>
        /// The table model of the event list, meaning the whole set of storm events.
        /// </summary>
        override public Framework.Adapting.ITableEditorModel ActiveTableEditorModel
        {
            get { return listViewControlStormEvents.ListViewModel; }
        }

        /// <summary>
        /// The table model of the intensity grid, meaning the rows of the selected event's curve.
        /// </summary>
        override public Framework.Adapting.ITableEditorModel ActiveInputTableModel
        {
            get { return flexGridControlIntensityCurve.CollectionTableModel; }
        }

        #endregion //Public Properties

        #region Protected Methods

        /// <summary>
        /// Refreshes the model for the current group before binding, and detaches events first so
        /// binding changes raise no handlers. The finally blocks restore events and grid visibility
        /// even if binding throws.
        /// </summary>
        protected override void InitializeBindings()
        {
            IntensityStormEventUserControlModel.Refresh(StormEventGroupID);
            DisposeEvents();
            try {
                listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
                listViewControlStormEvents.BindToListViewModel();
                listViewControlStormEvents.ListView.FullRowSelect = true;
                // The grid stays hidden while its field definition is replaced and is shown again
                // in the finally.
                flexGridControlIntensityCurve.Visible = false;
                try {
                    flexGridControlIntensityCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventIntensities");
                }
                finally {
                    flexGridControlIntensityCurve.Visible = true;
                    // Remove and edit are enabled only when a row is selected. Position -1 means
                    // no selection.
                    toolStripButtonRemoveReturnEvent.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
                    toolStripButtonEdit.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
                }
            }
            finally {
                InitializeEvents();
            }
        }

        /// <summary>
        /// The order of the image list sets the indices: new is 0, delete is 1, edit is 2 and
        /// import is 3. The split button, remove and edit use 0, 1 and 2.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList toolbarImageList = new ImageList();
            toolbarImageList.Images.Add(GraphicResourceManager.Current["new"] as Icon);
            toolbarImageList.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
            toolbarImageList.Images.Add(GraphicResourceManager.Current["edit"] as Icon);
            toolbarImageList.Images.Add(GraphicResourceManager.Current["import"] as Icon);
            toolStripStormEvents.ImageList = toolbarImageList;
            toolStripSplitButtonReturnEvent.ImageIndex = 0;
            toolStripButtonRemoveReturnEvent.ImageIndex = 1;
            toolStripButtonEdit.ImageIndex = 2;
            // Menu texts come from TextManager. The Chicago item gets no designer resources, so
            // this is its only text source.
            addReturnEventToolStripMenuItem.Text = TextManager.Current["StormEventGroup_AddReturnEvent"];
            importStormEventToolStripMenuItem.Text = TextManager.Current["StormEventGroup_ImportStormEvent"];
            fromDictionaryToolStripMenuItem.Text = TextManager.Current["stormeventdatatype_fromdictionary"];
            fromChicagoToolStripMenuItem.Text = TextManager.Current["stormeventdatatype_fromchicago"];
        }

        /// <summary>
        /// Only tooltips are set here; the buttons show images only, as the designer's DisplayStyle
        /// sets.
        /// </summary>
        protected override void InitializeText()
        {
            toolStripSplitButtonReturnEvent.ToolTipText = TextManager.Current["toolBarButtonReturnEvent"];
            toolStripButtonRemoveReturnEvent.ToolTipText = TextManager.Current["toolBarButtonRemoveReturnEvent"];
            toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
        }

        /// <summary>
        /// Chooses between a full reload, when loaded and ForceFullRefresh is set, and a repaint,
        /// when only loaded. Both paths raise the graph event and update the remove and edit
        /// buttons.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            #region Refreshing List Views

            if (IsLoaded && ForceFullRefresh)
            {
                // The list and grid are detached before FullRefresh rebuilds the model, so they
                // never point at data being replaced.
                listViewControlStormEvents.UnbindToListViewModel();
                flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
                IntensityStormEventUserControlModel.FullRefresh(StormEventGroupID, CommitData);
                // test to see if the model is not there
                if (listViewControlStormEvents.ListViewModel == null) {
                    // if not set the model and bind it up
                    listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
                    listViewControlStormEvents.BindToListViewModel();
                    listViewControlStormEvents.ListView.FullRowSelect = true;
                }
                // The selection is carried across the model swap. For example, if row 2 was
                // selected before the reload, position 2 is reassigned on the new editor model.
                int x = listViewControlStormEvents.ListViewModel.Position;
                listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
                listViewControlStormEvents.ListViewModel.Position = x;
                ReInitializeBindings();
            }
            else if (IsLoaded)
            {
                // The cheap path repaints every list cell, and the grid only when it has a field
                // definition.
                RefreshListView();
                if (flexGridControlIntensityCurve.CollectionDomainFieldDefinition != null) {
                    flexGridControlIntensityCurve.RefeshControls();
                }
            }
            #endregion
            // An unloaded control raises null, which clears the graph.
            if (IsLoaded)
            {
                OnGraphRefreshed(IntensityStormEventUserControlModel.NewGraphModel());
            }
            else
            {
                OnGraphRefreshed(null);
            }
            toolStripButtonRemoveReturnEvent.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
            toolStripButtonEdit.Enabled = listViewControlStormEvents.ListViewModel.Position > -1;
        }

        /// <summary>
        /// Returns at once if the handlers are already attached, so repeated calls add no
        /// duplicates.
        /// </summary>
        protected override void InitializeEvents()
        {
            if (eventCount > 0) {
                return;
            }
            listViewControlStormEvents.FormatChanged += new FormatChangeHandler(IntensityStormEvents_FormatChanged);
            listViewControlStormEvents.PositionChanged += new PositionChangeHandler(IntensityStormEvents_PositionChanged);
            listViewControlStormEvents.ItemsChanged += new ItemsChangedEventHandler(IntensityStormEvents_ItemsChanged);
            eventCount++;
        }

        /// <summary>
        /// Returns at once when nothing is attached. If the list has no model, one is bound before
        /// the handlers come off.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (eventCount == 0) {
                return;
            }
            if (listViewControlStormEvents.ListViewModel == null) {
                listViewControlStormEvents.ListViewModel = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel;
                listViewControlStormEvents.BindToListViewModel();
                listViewControlStormEvents.ListView.FullRowSelect = true;
            }
            // Removing a new delegate instance works because C# delegate equality compares target
            // and method.
            listViewControlStormEvents.FormatChanged -= new FormatChangeHandler(IntensityStormEvents_FormatChanged);
            listViewControlStormEvents.PositionChanged -= new PositionChangeHandler(IntensityStormEvents_PositionChanged);
            listViewControlStormEvents.ItemsChanged -= new ItemsChangedEventHandler(IntensityStormEvents_ItemsChanged);
            eventCount--;
        }

        /// <summary>
        /// Disposes the designer components container, then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion //Protected Methods

        #region Private Methods

        /// <summary>
        /// CommitData is forced true so ForceCommit runs whatever the current setting, and the
        /// finally restores the caller's value. The removal is then reported and the control fully
        /// refreshed.
        /// </summary>
        private void RefreshAfterDelete()
        {
            bool commit = CommitData;
            try {
                CommitData = true;
                ForceCommit();
            }
            finally {
                CommitData = commit;
            }
            OnReturnEventRemoved();
            try {
                ForceFullRefresh = true;
                RefreshNode = true;
                RefreshBoundControls();
            }
            finally {
                ForceFullRefresh = false;
                RefreshNode = false;
            }
        }

        /// <summary>
        /// Repaints one cell per row and column. For example, 3 events with 4 columns make 12
        /// RefreshListView calls. A missing model returns without doing anything.
        /// </summary>
        private void RefreshListView()
        {
            if (listViewControlStormEvents.ListViewModel == null) {
                return;
            }
            for (int i = 0; i < listViewControlStormEvents.ListViewModel.Count; i++) {
                for (int j = 0; j < listViewControlStormEvents.ListViewModel.ColumnDefinitions.Count; j++) {
                    listViewControlStormEvents.RefreshListView(i, j);
                }
            }
        }

        /// <summary>
        /// ReInitialize blocks nested calls, so anything this rebinding triggers that calls back in
        /// returns immediately. Events are detached for the duration and reattached in the finally.
        /// </summary>
        private void ReInitializeBindings()
        {
            if (!ReInitialize) {
                ReInitialize = true;
                try {
                    DisposeEvents();
                    listViewControlStormEvents.BindToListViewModel();
                    listViewControlStormEvents.ListView.FullRowSelect = true;
                    // The grid definition is cleared, reassigned from the editor model, and its
                    // bindings then rebuilt.
                    flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
                    flexGridControlIntensityCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.BindingFieldDefinitionNamed("StormEventIntensities");
                    flexGridControlIntensityCurve.ForceRefreshBindings();
                }
                finally {
                    ReInitialize = false;
                    InitializeEvents();
                }
            }
        }

        /// <summary>
        /// Edits the selected event in the dialog that fits its kind. Typed events use the time
        /// settings form, generated events use the depth form, and Chicago-based events use the
        /// Chicago form.
        /// </summary>
        private void EditStormEvent()
        {
            // Commits and reloads before reading the position. Setting the position to -1 keeps
            // the row deselected while a dialog is open.
            ForceCommit();
            ForceReload();
            int position = listViewControlStormEvents.ListViewModel.Position;
            listViewControlStormEvents.ListViewModel.Position = -1;
            try {
                if (!IntensityStormEventUserControlModel.IsGenerated(position)) {
                    StormEventCurveTimeSettingsElementEditorFormModel stormEventCurveTimeSettingsElementEditorFormModel = IntensityStormEventUserControlModel.NewStormEventCurveTimeSettingsElementEditorFormModel(TextManager.Current["EditTimeDepthReturnPeriod"], true);
                    // The element is filled from the stored settings, then passed to Save before
                    // the dialog opens. PreviousElement is later handed to EditStormEvent as the
                    // old element.
                    IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.GetTimeSettings(position, stormEventCurveTimeSettingsElementEditorFormModel.Element);
                    stormEventCurveTimeSettingsElementEditorFormModel.Save(stormEventCurveTimeSettingsElementEditorFormModel.Element);
                    using (StormEventCurveTimeSettingsElementEditorForm stormEventCurveTimeSettingsElementEditorForm = new StormEventCurveTimeSettingsElementEditorForm(stormEventCurveTimeSettingsElementEditorFormModel)) {
                        if (FormLibrary.ShowDialog(stormEventCurveTimeSettingsElementEditorForm, this) == DialogResult.OK) {
                            try {
                                if (stormEventCurveTimeSettingsElementEditorFormModel.NeedsAnimation()) {
                                    StartAnimation(TextManager.Current["UpdatingStormEvent"]);
                                }
                                Select();
                                EditStormEvent(position, stormEventCurveTimeSettingsElementEditorFormModel.PreviousElement, stormEventCurveTimeSettingsElementEditorFormModel.Element);
                            }
                            finally {
                                StopAnimation();
                            }
                        }
                    }
                }
                else {
                    GeneratedDepthStormEventFormModel generatedDepthStormEventFormModel = IntensityStormEventUserControlModel.NewGeneratedDepthStormEventFormModel(true, true, null);
                    // The stored identifier is kept so GenerateStormEvent, called with regenerate
                    // true, rebuilds the same event instead of adding one.
                    Guid lngIdentifier = IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.GetTimeSettings(position, generatedDepthStormEventFormModel.Element);
                    if (!generatedDepthStormEventFormModel.Element.IsChicagoData) {
                        using (GeneratedDepthStormEventForm generatedDepthStormEventForm = new GeneratedDepthStormEventForm(generatedDepthStormEventFormModel)) {
                            if (FormLibrary.ShowDialog(generatedDepthStormEventForm, this) == DialogResult.OK) {
                                Select();
                                GenerateStormEvent(position, lngIdentifier, null, generatedDepthStormEventFormModel.Element.Label, generatedDepthStormEventFormModel.Element.ReturnEvent, generatedDepthStormEventFormModel.Element.StartTime,
                                 generatedDepthStormEventFormModel.Element.Depth, generatedDepthStormEventFormModel.Element.NewDepth, generatedDepthStormEventFormModel.Element.Duration, generatedDepthStormEventFormModel.Element.NewDuration, true,
                                 generatedDepthStormEventFormModel.Element.SnowCatchFactor);
                            }
                        }
                    }
                    else {
                        EditChicagoData(position, false);
                    }
                }
            }
            finally {
                // Runs on confirm, cancel or exception. It fully refreshes, reselects the original
                // position and marks the model dirty.
                try {
                    ForceFullRefresh = true;
                    Refresh(StormEventGroupID);
                }
                finally {
                    ForceFullRefresh = false;
                    IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.Position = position;
                    IntensityStormEventUserControlModel.MakeDirty();
                }
            }
        }

        #endregion //Private Methods

        #region Private Properties

        /// <summary>
        /// Null when the base UserControlModel is of another type.
        /// </summary>
        private IntensityStormEventUserControlModel IntensityStormEventUserControlModel
        {
            get { return UserControlModel as IntensityStormEventUserControlModel; }
        }

        private bool ReInitialize
        {
            get { return m_boolReinitialize; }
            set { m_boolReinitialize = value; }
        }

        private bool UpdatePosition
        {
            get { return m_boolUpdatePosition; }
            set { m_boolUpdatePosition = value; }
        }

        private int ActiveStormEventIndex
        {
            get { return m_intActiveStormIndex; }
            set { m_intActiveStormIndex = value; }
        }

        #endregion //Private Properties

        #region Private Event Handlers

        private void addMenu_Popup(object sender, EventArgs e)
        {
            Commit();
        }

        /// <summary>
        /// Click handler of the add return event menu item.
        /// </summary>
        private void AddReturnEvent(object sender, EventArgs e)
        {
            AddReturnPeriod();
        }

        /// <summary>
        /// A null reference from the picker means nothing was chosen, and the method does nothing.
        /// </summary>
        private void ImportStormEvent(object sender, EventArgs e)
        {
            IEngineeringReference reference = this.IntensityStormEventUserControlModel.SelectToCreateFromStormEvent(StormEventDataType.IntensityStormEvent);
            if (reference != null) {
                AddStormEvent(reference);
                // AddStormEvent has already refreshed; this second pass runs with RefreshNode set.
                try {
                    RefreshNode = true;
                    RefreshBoundControls();
                }
                finally {
                    RefreshNode = false;
                }
            }
        }

        /// <summary>
        /// Adds a blank row first, then opens the Chicago editor on that position as a new event.
        /// </summary>
        private void GenerateFromChicagoData_Click(object sender, EventArgs e)
        {
            int position = listViewControlStormEvents.ListViewModel.AddNew();
            EditChicagoData(position, true);
        }

        /// <summary>
        /// On OK, the generated Chicago curve replaces the row through EditStormEvent, with an old
        /// element flagged IsChicagoData. On cancel, the editor model is reset from the form
        /// model's collection field list manager and the control is fully refreshed.
        /// </summary>
        private void EditChicagoData(int position, bool isNew)
        {
            GenerateChicagoStormEventFormModel generateChicagoStormEventFormModel = IntensityStormEventUserControlModel.NewGenerateChicagoStormEventFormModel(position, isNew);
            using (GenerateChicagoStormEventForm generateChicagoStormEventForm = new GenerateChicagoStormEventForm(generateChicagoStormEventFormModel)) {
                if (FormLibrary.ShowDialog(generateChicagoStormEventForm, this) == DialogResult.OK) {
                    EditStormEvent(position, new StormEventCurveTimeSettingsElement(){IsChicagoData = true}, generateChicagoStormEventFormModel.ChicagoStormEventCurve);
                }
                else {
                    IntensityStormEventUserControlModel.IntensityStormEventsEditorModel.ResetEditorModel(generateChicagoStormEventFormModel.CollectionFieldListManager);
                    ForceFullRefresh = true;
                    try {
                        Refresh(StormEventGroupID);
                    }
                    finally {
                        ForceFullRefresh = false;
                    }
                }
            }
        }

        /// <summary>
        /// Validation can fail with or without a message, and only a non-null message is shown.
        /// After a valid curve, the refresh runs whether the dialog was confirmed or cancelled.
        /// </summary>
        private void ImportFromDictionary(object sender, EventArgs e)
        {
            IEngineeringReference reference = this.IntensityStormEventUserControlModel.SelectToCreateFromDictionary();
            if (reference != null) {
                string message = null;
                if (this.IntensityStormEventUserControlModel.ValidateDimensionlessRainfallCurve(reference, out message)) {
                    GeneratedDepthStormEventFormModel generatedDepthStormEventFormModel = IntensityStormEventUserControlModel.NewGeneratedDepthStormEventFormModel(false, false, reference);
                    using (GeneratedDepthStormEventForm generatedDepthStormEventForm = new GeneratedDepthStormEventForm(generatedDepthStormEventFormModel)) {
                        if (FormLibrary.ShowDialog(generatedDepthStormEventForm, this) == DialogResult.OK) {
                            // Position -1, Guid.Empty and regenerate false make GenerateStormEvent
                            // create a new event with a fresh identifier.
                            GenerateStormEvent(-1, Guid.Empty, reference, generatedDepthStormEventFormModel.Element.Label, generatedDepthStormEventFormModel.Element.ReturnEvent,
                                generatedDepthStormEventFormModel.Element.StartTime, generatedDepthStormEventFormModel.Element.Depth, generatedDepthStormEventFormModel.Element.NewDepth,
                                generatedDepthStormEventFormModel.Element.Duration, generatedDepthStormEventFormModel.Element.NewDuration, false,
                                generatedDepthStormEventFormModel.Element.SnowCatchFactor);
                        }
                    }
                    try {
                        RefreshNode = true;
                        RefreshBoundControls();
                    }
                    finally {
                        RefreshNode = false;
                    }
                }
                else {
                    if (message != null)
                        MessageBoxLibrary.ShowWarning(this, message, this.UserControlModel.ApplicationDescription.Label);
                }
            }
        }

        /// <summary>
        /// A removal first commits and fully refreshes through RefreshAfterDelete. Every change
        /// then refreshes again and marks the model dirty.
        /// </summary>
        private void IntensityStormEvents_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsRemoved) {
                RefreshAfterDelete();
            }
            RefreshBoundControls();
            IntensityStormEventUserControlModel.MakeDirty();
        }

        private void IntensityStormEvents_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshListView();
        }

        /// <summary>
        /// The grid edit is finished and committed before acting. The action is picked by the Tag
        /// strings set in the designer. The separator has no Tag, so the cast gives null and falls
        /// to default.
        /// </summary>
        private void toolStripStormEvents_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            flexGridControlIntensityCurve.HandleLeave();
            Commit();
            switch ((string)e.ClickedItem.Tag) {
                case "RemoveReturnEvent":
                    listViewControlStormEvents.DeleteSelectedItems();
                    break;
                case "Edit":
                    EditStormEvent();
                    break;
                case "ReturnEvent":
                    toolStripSplitButtonReturnEvent.ShowDropDown();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Commits and saves the selection, then deselects the list while the drop-down is open.
        /// </summary>
        private void toolStripSplitButtonReturnEvent_DropDownOpening(object sender, EventArgs e)
        {
            flexGridControlIntensityCurve.HandleLeave();
            IntensityStormEventUserControlModel.ForceCommit();
            ActiveStormEventIndex = listViewControlStormEvents.ListViewModel.Position;
            listViewControlStormEvents.ListViewModel.Position = -1;
        }

        /// <summary>
        /// Restores the position saved when the drop-down opened.
        /// </summary>
        private void toolStripSplitButtonReturnEvent_DropDownClosed(object sender, EventArgs e)
        {
            listViewControlStormEvents.ListViewModel.Position = ActiveStormEventIndex;
        }

        /// <summary>
        /// Input that does not parse gives NaN, as with "abc". The user gets a warning and an
        /// ApplicationException aborts the caller. Input such as "25" returns normally.
        /// </summary>
        private void HandleValidationReturnEvent(string input)
        {
            double returnEvent = StringLibrary.ParseDoubleAny(input, double.NaN);
            if (double.IsNaN(returnEvent))
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["InvalidReturnEvent"], this.UserControlModel.ApplicationDescription.Label);
                throw new ApplicationException();
            }
        }

        private void IntensityStormEvents_PositionChanged(object aobject, PositionEventArgs apea)
        {
            UpdateOnPositionChanged(apea);
        }

        /// <summary>
        /// Copies the list position into the grid's editor model only when the grid is bound, the
        /// positions differ and no copy is already running. For example, a list move to row 3 while
        /// the grid is on row 1 sets the grid to 3. The bound controls refresh in every case.
        /// </summary>
        private void UpdateOnPositionChanged(PositionEventArgs apea)
        {
            if (flexGridControlIntensityCurve.CollectionDomainFieldDefinition != null && flexGridControlIntensityCurve.CollectionDomainFieldDefinition.EditorModel.Position != apea.Position
                && !UpdatePosition) {
                UpdatePosition = true;
                try {
                    flexGridControlIntensityCurve.CollectionDomainFieldDefinition.EditorModel.Position = apea.Position;
                }
                finally {
                    UpdatePosition = false;
                }
            }
            RefreshBoundControls();
        }

        /// <summary>
        /// Commits first. When the menu has exactly four items, it saves the selection, hooks the
        /// collapse handler and drops the last two items, leaving two.
        /// </summary>
        private void listViewControlStormEvents_MenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuEventArgs e)
        {
            Commit();
            if (e.ContextMenu.MenuItems.Count == 4) {
                e.ContextMenu.Collapse += new EventHandler(listViewControlStormEventsMenu_Collapsed);
                m_intLastStormEventIndex = listViewControlStormEvents.ListViewModel.Position;
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
            }
        }

        /// <summary>
        /// Restores only a saved index still within the list's count. The position is set to -1
        /// first so the restoring assignment is a different value from the current one.
        /// </summary>
        private void listViewControlStormEventsMenu_Collapsed(object sender, EventArgs e)
        {
            if (m_intLastStormEventIndex > -1 && m_intLastStormEventIndex < listViewControlStormEvents.ListViewModel.Count) {
                listViewControlStormEvents.ListViewModel.Position = -1;
                listViewControlStormEvents.ListViewModel.Position = m_intLastStormEventIndex;
            }
            m_intLastStormEventIndex = -1;
        }

        /// <summary>
        /// Only edits to existing rows redraw here. ForceFullRefresh is cleared so RefreshGraph
        /// takes the repaint path.
        /// </summary>
        private void flexGridControlIntensityCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsModified) {
                ForceFullRefresh = false;
                RefreshGraph();
            }
        }

        /// <summary>
        /// The change handler is detached during a paste, so pasted cells trigger no per-change
        /// redraw.
        /// </summary>
        private void flexGridControlIntensityCurve_BeforePaste(object sender, EventArgs e)
        {
            flexGridControlIntensityCurve.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlIntensityCurve_ItemsChanged);
        }

        /// <summary>
        /// Reattaches the handler and redraws once for the whole paste.
        /// </summary>
        private void flexGridControlIntensityCurve_AfterPaste(object sender, EventArgs e)
        {
            flexGridControlIntensityCurve.ItemsChanged += new ItemsChangedEventHandler(flexGridControlIntensityCurve_ItemsChanged);
            RefreshGraph();
        }

        /// <summary>
        /// The stored confirmation prompt decides e.Cancel. The cursors of the control, the list
        /// control and its ListView are reset in the finally, even if the prompt throws.
        /// </summary>
        private void listViewControlStormEvents_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try {
                e.Cancel = listViewControlStormEvents.StandardStoredConfirmationDeletePromptHandler();
            }
            finally {
                this.Cursor = Cursors.Default;
                listViewControlStormEvents.Cursor = Cursors.Default;
                listViewControlStormEvents.ListView.Cursor = Cursors.Default;
            }
        }
        #endregion //Private Event Handlers

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the list goes in the first split panel and the grid in the second. It
        /// also wires the menu, toolbar, paste and delete-confirmation handlers that drive the
        /// methods above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntensityStormEventUserControl));
            this.listViewControlStormEvents = new Syrofen.Framework.Windows.Forms.Components.ListViewControlEx();
            this.flexGridControlIntensityCurve = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.toolStripStormEvents = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripSplitButtonReturnEvent = new System.Windows.Forms.ToolStripSplitButton();
            this.addReturnEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importStormEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromDictionaryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fromChicagoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRemoveReturnEvent = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.toolStripStormEvents.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlStormEvents
            // 
            this.listViewControlStormEvents.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlStormEvents, "listViewControlStormEvents");
            this.listViewControlStormEvents.ListViewLargeImageList = null;
            this.listViewControlStormEvents.ListViewModel = null;
            this.listViewControlStormEvents.ListViewSmallImageList = null;
            this.listViewControlStormEvents.Name = "listViewControlStormEvents";
            this.listViewControlStormEvents.OverrideDoubleClick = false;
            this.listViewControlStormEvents.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlStormEvents_ConfirmDeleteRequested);
            this.listViewControlStormEvents.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlStormEvents_MenuRequested);
            // 
            // flexGridControlIntensityCurve
            // 
            this.flexGridControlIntensityCurve.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.flexGridControlIntensityCurve, "flexGridControlIntensityCurve");
            this.flexGridControlIntensityCurve.Name = "flexGridControlIntensityCurve";
            this.flexGridControlIntensityCurve.NoCollectionDisplayText = "<No Collection>";
            this.flexGridControlIntensityCurve.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlIntensityCurve_ItemsChanged);
            this.flexGridControlIntensityCurve.FlexGridControl.BeforePaste += new EventHandler(this.flexGridControlIntensityCurve_BeforePaste);
            this.flexGridControlIntensityCurve.FlexGridControl.AfterPaste += new EventHandler(this.flexGridControlIntensityCurve_AfterPaste);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.listViewControlStormEvents);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.flexGridControlIntensityCurve);
            // 
            // toolStripStormEvents
            // 
            this.toolStripStormEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonReturnEvent,
            this.toolStripButtonRemoveReturnEvent,
            this.toolStripSeparator1,
            this.toolStripButtonEdit});
            resources.ApplyResources(this.toolStripStormEvents, "toolStripStormEvents");
            this.toolStripStormEvents.Name = "toolStripStormEvents";
            this.toolStripStormEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripStormEvents.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripStormEvents_ItemClicked);
            // 
            // toolStripSplitButtonReturnEvent
            // 
            this.toolStripSplitButtonReturnEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonReturnEvent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addReturnEventToolStripMenuItem,
            this.importStormEventToolStripMenuItem,
            this.fromDictionaryToolStripMenuItem,
            this.fromChicagoToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonReturnEvent, "toolStripSplitButtonReturnEvent");
            this.toolStripSplitButtonReturnEvent.Name = "toolStripSplitButtonReturnEvent";
            this.toolStripSplitButtonReturnEvent.Tag = "ReturnEvent";
            this.toolStripSplitButtonReturnEvent.DropDownOpening += new System.EventHandler(this.toolStripSplitButtonReturnEvent_DropDownOpening);
            this.toolStripSplitButtonReturnEvent.DropDownClosed += new System.EventHandler(this.toolStripSplitButtonReturnEvent_DropDownClosed);
            // 
            // addReturnEventToolStripMenuItem
            // 
            this.addReturnEventToolStripMenuItem.Name = "addReturnEventToolStripMenuItem";
            resources.ApplyResources(this.addReturnEventToolStripMenuItem, "addReturnEventToolStripMenuItem");
            this.addReturnEventToolStripMenuItem.Click += new System.EventHandler(this.AddReturnEvent);
            // 
            // importStormEventToolStripMenuItem
            // 
            this.importStormEventToolStripMenuItem.Name = "importStormEventToolStripMenuItem";
            resources.ApplyResources(this.importStormEventToolStripMenuItem, "importStormEventToolStripMenuItem");
            this.importStormEventToolStripMenuItem.Tag = "StormEventGroup_ImportStormEvent";
            this.importStormEventToolStripMenuItem.Click += new System.EventHandler(this.ImportStormEvent);
            // 
            // fromDictionaryToolStripMenuItem
            // 
            this.fromDictionaryToolStripMenuItem.Name = "fromDictionaryToolStripMenuItem";
            resources.ApplyResources(this.fromDictionaryToolStripMenuItem, "fromDictionaryToolStripMenuItem");
            this.fromDictionaryToolStripMenuItem.Click += new System.EventHandler(this.ImportFromDictionary);
            // 
            // fromChicagoToolStripMenuItem
            // 
            this.fromChicagoToolStripMenuItem.Name = "fromChicagoToolStripMenuItem";
            this.fromChicagoToolStripMenuItem.Click += new System.EventHandler(this.GenerateFromChicagoData_Click);
            // 
            // toolStripButtonRemoveReturnEvent
            // 
            this.toolStripButtonRemoveReturnEvent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRemoveReturnEvent, "toolStripButtonRemoveReturnEvent");
            this.toolStripButtonRemoveReturnEvent.Name = "toolStripButtonRemoveReturnEvent";
            this.toolStripButtonRemoveReturnEvent.Tag = "RemoveReturnEvent";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Tag = "Edit";
            // 
            // IntensityStormEventUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStripStormEvents);
            this.Name = "IntensityStormEventUserControl";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.toolStripStormEvents.ResumeLayout(false);
            this.toolStripStormEvents.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
