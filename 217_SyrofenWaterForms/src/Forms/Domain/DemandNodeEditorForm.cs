/*
 * Hosts a modeless editor that shows the demand collection of one selected node in one of four
 * stacked grid controls: tanks, junctions and tap nodes, hydrants, and surge tanks. Domain
 * selection events decide which control is current, move that kind's editor model to the element
 * and bring the control to the front. Other selections reset every position and disable the
 * toolbar. Edits are committed through Save, which runs on deactivation, before a selection moves,
 * before a scenario switch, on project change and on closing. The IgnoreSave and IsClosing flags
 * keep saves and refreshes from re-entering one another. Project, scenario, selection and undo
 * subscriptions are added in InitializeEvents and removed in DisposeEvents, with counters tracking
 * the balance, and RedrawForm rebuilds the controls when a project opens or changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Domain;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Library;

namespace Syrofen.Water.Forms.Forms.Domain
{
    /// <summary>
    /// Everything model-related goes through IdahoDemandNodeEditorFormModel, which casts the base
    /// FormModel. The four collection controls share one panel, so the visible grid is whichever
    /// one was last raised with BringToFront.
    /// </summary>
    public class DemandNodeEditorForm : SyrofenModelessForm
    {
        #region Windows Controls

        /// <summary>
        /// Holds the toolbar and the four collection controls; it is rebuilt along with them
        /// whenever RedrawForm runs InitializeComponent again.
        /// </summary>
        private Panel panelNode;
        private ToolBar toolBarDemand;
        private ToolBarButton toolBarButtonNew;
        private ToolBarButton toolBarButtonDelete;
        /// <summary>
        /// One collection control per node kind. Each is bound to its editor model's collection
        /// field in InitializeBindings, and CurrentCollectionControl points to at most one of them
        /// at a time.
        /// </summary>
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlHydrants;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlTanks;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlJunctions;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlSurgeTanks;

        #endregion

        #region Private Members

        private Container components = null;
        /// <summary>
        /// Set when a project opens or changes and cleared when it closes. Selection events that
        /// name a different non-null project are dropped by comparing against this value.
        /// </summary>
        private IProject m_projectActive;
        /// <summary>
        /// Null when no single supported node is selected. While null, the toolbar is disabled,
        /// Save commits nothing, and RefreshBoundControls has nothing to refresh.
        /// </summary>
        private CollectionFieldDefinitionControl m_controlCurrentCollection;

        /// <summary>
        /// Set true only when an ItemsReset arrives, and cleared by every ItemsChanged handler and
        /// by each HandleUndoChanged call. The flag therefore lets exactly one following undo
        /// notification re-select the element.
        /// </summary>
        private bool m_boolIsModifying;
        /// <summary>
        /// Set by UpdateData. While it is true, HandleUndoChanged never re-selects or refreshes.
        /// </summary>
        private bool m_boolIsDeactivating;
        /// <summary>
        /// True while a project open, change or close handler runs. It makes the
        /// current-collection, hydrant, junction and customer ItemsChanged handlers return at once,
        /// so rebuilding controls does not trigger refreshes.
        /// </summary>
        private bool m_boolHandleProjectEvent;
        /// <summary>
        /// Raised by one in InitializeEvents and again in InitializeEditorModelEvents, so a single
        /// InitializeEvents call adds two. The matching Dispose methods each take one away, and
        /// DisposeEvents clamps the value so it never stays below zero.
        /// </summary>
        private int m_intInitializeEventsCount;
        /// <summary>
        /// Counts UndoChanged subscriptions made by this form, both on the form model's undo
        /// manager and on each project's. It goes up or down beside every += and -= of
        /// HandleUndoChanged.
        /// </summary>
        private int m_intUndoChangedCount;
        /// <summary>
        /// True during Save and from the start of closing. While set, RefreshBoundControls,
        /// CommitDemands and the Deactivate handler all return early, so a commit cannot start a
        /// second save.
        /// </summary>
        private bool m_boolIsClosing = false;
        /// <summary>
        /// True while InitializeBindings runs and between the before and after events of a grid
        /// global edit. While set, Save, CommitDemands, RefreshBoundControls and the Deactivate
        /// handler do nothing.
        /// </summary>
        private bool m_boolIgnoreSave = false;

        #endregion

        public DemandNodeEditorForm(SyrofenFormModel formModel, DemandNodeEditorType editorType)
            : base(formModel)
        {
            InitializeComponent();
            // The unit-demand editor gets a taller window, 600 pixels against 325 for the other
            // editor type.
            Height = editorType == DemandNodeEditorType.UnitDemand ? 600 : 325;
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created and the call comes from Dispose
            // rather than a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates new instances of the panel, toolbar and all four collection controls and wires
        /// ButtonClick and Deactivate. RedrawForm calls it again after clearing the client area, so
        /// the control fields point to fresh objects after each redraw.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DemandNodeEditorForm));
            panelNode = new Panel();
            collectionFieldDefinitionControlSurgeTanks = new CollectionFieldDefinitionControl();
            toolBarDemand = new ToolBar();
            toolBarButtonNew = new ToolBarButton();
            toolBarButtonDelete = new ToolBarButton();
            collectionFieldDefinitionControlJunctions = new CollectionFieldDefinitionControl();
            collectionFieldDefinitionControlHydrants = new CollectionFieldDefinitionControl();
            collectionFieldDefinitionControlTanks = new CollectionFieldDefinitionControl();
            panelTopLevelClientArea.SuspendLayout();
            panelNode.SuspendLayout();
            SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            panelTopLevelClientArea.Controls.Add(panelNode);
            helpProviderSyrofenForm.SetShowHelp(panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // panelNode
            // 
            panelNode.Controls.Add(collectionFieldDefinitionControlSurgeTanks);
            panelNode.Controls.Add(toolBarDemand);
            panelNode.Controls.Add(collectionFieldDefinitionControlJunctions);
            panelNode.Controls.Add(collectionFieldDefinitionControlHydrants);
            panelNode.Controls.Add(collectionFieldDefinitionControlTanks);
            resources.ApplyResources(panelNode, "panelNode");
            panelNode.Name = "panelNode";
            helpProviderSyrofenForm.SetShowHelp(panelNode, ((bool)(resources.GetObject("panelNode.ShowHelp"))));
            // 
            // collectionFieldDefinitionControlSurgeTanks
            // 
            collectionFieldDefinitionControlSurgeTanks.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(collectionFieldDefinitionControlSurgeTanks, "collectionFieldDefinitionControlSurgeTanks");
            collectionFieldDefinitionControlSurgeTanks.Name = "collectionFieldDefinitionControlSurgeTanks";
            collectionFieldDefinitionControlSurgeTanks.NoCollectionDisplayText = "<No Collection>";
            // 
            // toolBarDemand
            // 
            resources.ApplyResources(toolBarDemand, "toolBarDemand");
            toolBarDemand.Buttons.AddRange(new ToolBarButton[] {
            toolBarButtonNew,
            toolBarButtonDelete});
            toolBarDemand.Divider = false;
            toolBarDemand.Name = "toolBarDemand";
            toolBarDemand.ButtonClick += new ToolBarButtonClickEventHandler(toolBarDemand_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            toolBarButtonNew.Name = "toolBarButtonNew";
            toolBarButtonNew.Tag = "New";
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(toolBarButtonDelete, "toolBarButtonDelete");
            toolBarButtonDelete.Name = "toolBarButtonDelete";
            toolBarButtonDelete.Tag = "Delete";
            // 
            // collectionFieldDefinitionControlJunctions
            // 
            collectionFieldDefinitionControlJunctions.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(collectionFieldDefinitionControlJunctions, "collectionFieldDefinitionControlJunctions");
            collectionFieldDefinitionControlJunctions.Name = "collectionFieldDefinitionControlJunctions";
            collectionFieldDefinitionControlJunctions.NoCollectionDisplayText = "<No Collection>";
            // 
            // collectionFieldDefinitionControlHydrants
            // 
            collectionFieldDefinitionControlHydrants.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(collectionFieldDefinitionControlHydrants, "collectionFieldDefinitionControlHydrants");
            collectionFieldDefinitionControlHydrants.Name = "collectionFieldDefinitionControlHydrants";
            collectionFieldDefinitionControlHydrants.NoCollectionDisplayText = "<No Collection>";
            // 
            // collectionFieldDefinitionControlTanks
            // 
            collectionFieldDefinitionControlTanks.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(collectionFieldDefinitionControlTanks, "collectionFieldDefinitionControlTanks");
            collectionFieldDefinitionControlTanks.Name = "collectionFieldDefinitionControlTanks";
            collectionFieldDefinitionControlTanks.NoCollectionDisplayText = "<No Collection>";
            //
            // DemandNodeEditorForm
            // 
            resources.ApplyResources(this, "$this");
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "DemandNodeEditorForm";
            helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowInTaskbar = false;
            Deactivate += new EventHandler(IdahoDemandNodeEditorForm_Deactivate);
            panelTopLevelClientArea.ResumeLayout(false);
            panelNode.ResumeLayout(false);
            panelNode.PerformLayout();
            ResumeLayout(false);

        }

        #region Methods

        /// <summary>
        /// Re-reads the current collection from the form model, then pushes it into the grid
        /// bindings.
        /// </summary>
        public void UpdateData()
        {
            IsModifying = false;
            // After this, HandleUndoChanged stops re-positioning on undo notifications.
            IsDeactivating = true;

            if (CurrentCollectionControl != null)
            {
                // The model refresh comes first so that RefreshBoundControls rebinds against the
                // updated table model.
                IdahoDemandNodeEditorFormModel.Refresh(CurrentCollectionControl.CollectionTableModel);
                RefreshBoundControls(this, EventArgs.Empty);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Turns an element type and id into a one-item selection set and feeds it through
        /// DemandNode_SelectionChanged, exactly as if the selection channel had fired. For example,
        /// a junction type with newId 42 builds one SelectionSetItem holding {42}. That takes the
        /// single-selection branch and calls JunctionEditorModel.SetPosition(42). An id of -1 or
        /// lower does nothing.
        /// </summary>
        public void SetNewPosition(int elementTypeId, int newId)
        {
            if (newId > -1)
            {
                SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
                HmIDCollection ids = new HmIDCollection(1);
                ids.Add(newId);
                SelectionSetItem selectionSetItem = new SelectionSetItem(elementTypeId, ids);
                selectionSetItems.Add(selectionSetItem);
                // Passing ActiveProject as the project means the project-mismatch check in the
                // handler lets the call through.
                DemandNode_SelectionChanged(this, new DomainSelectionChangedEventArgs(selectionSetItems, ActiveProject));
            }
        }

        /// <summary>
        /// Commits pending grid edits of the current collection to its editor model. It does
        /// nothing while IgnoreSave is set or when no collection control with a table model is
        /// current.
        /// </summary>
        public void Save()
        {
            if (IgnoreSave)
            {
                return;
            }

            // Blocks RefreshBoundControls and CommitDemands while the commit runs, because the
            // commit can raise events that would otherwise call back into Save.
            IsClosing = true;

            try
            {
                if (CurrentCollectionControl != null && CurrentCollectionControl.FlexGridControl.TableModel != null)
                {
                    // Ends any open cell edit so the typed value reaches the table model before it
                    // is committed.
                    CurrentCollectionControl.FlexGridControl.GridEndEdit();

                    // Moving the position to -1 and back to the same row makes the table model
                    // leave and re-enter the row. Assigning the unchanged value directly would not
                    // do that.
                    int position = CurrentCollectionControl.FlexGridControl.TableModel.Position;
                    CurrentCollectionControl.FlexGridControl.TableModel.Position = -1;
                    CurrentCollectionControl.FlexGridControl.TableModel.Position = position;

                    CurrentCollectionControl.HandleLeave();
                    // HandleLeave runs before Commit so the control has finished with its row when
                    // the editor model writes the collection.
                    CurrentCollectionControl.CollectionDomainFieldDefinition.EditorModel.Commit();
                    RefreshToolButtonEnabledStates();
                }
            }
            finally
            {
                // IsClosing has to be cleared before the refresh. Otherwise RefreshBoundControls
                // would return without doing anything.
                IsClosing = false;

                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The image order sets the indices: "new" is image 0 and "delete" is image 1, which is
        /// what the two ImageIndex assignments below rely on.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList ilImages = new ImageList();
            ilImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            ilImages.Images.Add((Icon)GraphicResourceManager.Current["delete"]);

            toolBarDemand.ImageList = ilImages;
            toolBarButtonNew.ImageIndex = 0;
            toolBarButtonDelete.ImageIndex = 1;

            Icon = (Icon)GraphicResourceManager.Current["demand"];
        }

        /// <summary>
        /// Binds each collection control the form model supports to the collection field named by
        /// CollectionFieldName on that kind's editor model. Each supported model is first moved to
        /// position -1. If NewDemandEditorModel returns a model, the control for that element's
        /// type becomes current and is positioned on that element.
        /// </summary>
        protected override void InitializeBindings()
        {
            // IgnoreSave stays set for the whole rebinding so that deactivation and refresh events
            // raised along the way do not save half-bound grids.
            IgnoreSave = true;

            try
            {
                // All four controls are detached and their grids frozen with BeginUpdate, whether
                // or not the kind is supported. The finally block ends the update on all four even
                // if binding throws.
                collectionFieldDefinitionControlHydrants.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlHydrants.FlexGridControl.BeginUpdate();
                collectionFieldDefinitionControlJunctions.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlJunctions.FlexGridControl.BeginUpdate();
                collectionFieldDefinitionControlTanks.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlTanks.FlexGridControl.BeginUpdate();
                collectionFieldDefinitionControlSurgeTanks.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlSurgeTanks.FlexGridControl.BeginUpdate();

                if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                {
                    // Clearing the position first means the newly bound grid starts with no
                    // element selected.
                    IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = -1;
                    collectionFieldDefinitionControlHydrants.CollectionDomainFieldDefinition =
                        (CollectionDomainFieldDefinition)IdahoDemandNodeEditorFormModel.HydrantEditorModel.FieldDefinitionNamed(
                        IdahoDemandNodeEditorFormModel.CollectionFieldName);
                }

                if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                {
                    IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = -1;

                    collectionFieldDefinitionControlJunctions.CollectionDomainFieldDefinition =
                        (CollectionDomainFieldDefinition)IdahoDemandNodeEditorFormModel.JunctionEditorModel.FieldDefinitionNamed(
                        IdahoDemandNodeEditorFormModel.CollectionFieldName);
                }

                if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                {
                    IdahoDemandNodeEditorFormModel.TankEditorModel.Position = -1;

                    collectionFieldDefinitionControlTanks.CollectionDomainFieldDefinition =
                        (CollectionDomainFieldDefinition)IdahoDemandNodeEditorFormModel.TankEditorModel.FieldDefinitionNamed(
                        IdahoDemandNodeEditorFormModel.CollectionFieldName);
                }

                if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                {
                    IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = -1;

                    collectionFieldDefinitionControlSurgeTanks.CollectionDomainFieldDefinition =
                        (CollectionDomainFieldDefinition)IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.FieldDefinitionNamed(
                        IdahoDemandNodeEditorFormModel.CollectionFieldName);
                }

                // Only tank, junction, tap node, hydrant and surge tank types position a model and
                // pick a control. The other listed types, and any unlisted type, leave
                // CurrentCollectionControl as it already was.
                if (IdahoDemandNodeEditorFormModel.NewDemandEditorModel() != null)
                {
                    int elementId = IdahoDemandNodeEditorFormModel.NewDemandEditorModel().ElementId;
                    DomainElementType elementType = (DomainElementType)IdahoDemandNodeEditorFormModel.NewDemandEditorModel().ElementTypeID;

                    switch (elementType)
                    {
                        case DomainElementType.IdahoPipeElementManager:
                            break;
                        case DomainElementType.IdahoTankElementManager:
                            IdahoDemandNodeEditorFormModel.TankEditorModel.SetPosition(elementId);
                            CurrentCollectionControl = collectionFieldDefinitionControlTanks;
                            break;
                        case DomainElementType.PumpElementManager:
                            break;
                        case DomainElementType.CheckValvePipe:
                            break;
                        case DomainElementType.IdahoJunctionElementManager:
                        case DomainElementType.TapNodeElementManager:
                            IdahoDemandNodeEditorFormModel.JunctionEditorModel.SetPosition(elementId);
                            CurrentCollectionControl = collectionFieldDefinitionControlJunctions;
                            break;
                        case DomainElementType.BaseValveElementManager:
                            break;
                        case DomainElementType.CustomerNodeElementManager:
                            break;
                        case DomainElementType.IdahoHydrantElementManager:
                            IdahoDemandNodeEditorFormModel.HydrantEditorModel.SetPosition(elementId);
                            CurrentCollectionControl = collectionFieldDefinitionControlHydrants;
                            break;
                        case DomainElementType.IdahoReservoirElementManager:
                            break;
                        case DomainElementType.SurgeTank:
                            IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.SetPosition(elementId);
                            CurrentCollectionControl = collectionFieldDefinitionControlSurgeTanks;
                            break;
                    }

                    // Brings the chosen grid to the front of the shared panel so it covers the
                    // other three.
                    if (CurrentCollectionControl != null)
                    {
                        CurrentCollectionControl.BringToFront();
                    }

                    if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
                    {
                        // The customer model follows the same element id as the demand grid.
                        IdahoDemandNodeEditorFormModel.CustomerEditorModel.UpdateElementID(elementId);
                    }

                    // The title is taken from the new element's type id, replacing the generic
                    // title set by InitializeText.
                    Text = IdahoDemandNodeEditorFormModel.GetTitle(IdahoDemandNodeEditorFormModel.NewDemandEditorModel().ElementTypeID);
                }

                // Runs inside the try so the toolbar reflects the control chosen above before the
                // grids resume painting.
                RefreshToolButtonEnabledStates();
            }
            finally
            {
                collectionFieldDefinitionControlHydrants.FlexGridControl.EndUpdate();
                collectionFieldDefinitionControlJunctions.FlexGridControl.EndUpdate();
                collectionFieldDefinitionControlTanks.FlexGridControl.EndUpdate();
                collectionFieldDefinitionControlSurgeTanks.FlexGridControl.EndUpdate();
                IgnoreSave = false;
            }
        }

        /// <summary>
        /// Adds the collection-control ItemsChanged handler, the grid global-edit handlers and the
        /// editor-model ItemsChanged handler for each of the hydrant, junction and tank kinds the
        /// form model supports.
        /// </summary>
        private void InitializeEditorModelEvents()
        {
            InitializeEventsCount++;

            if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
            {
                IdahoDemandNodeEditorFormModel.HydrantEditorModel.ItemsChanged += new ItemsChangedEventHandler(HydrantEditorModel_ItemsChanged);
                collectionFieldDefinitionControlHydrants.ItemsChanged += new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlHydrants.FlexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlHydrants.FlexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
            {
                IdahoDemandNodeEditorFormModel.JunctionEditorModel.ItemsChanged += new ItemsChangedEventHandler(JunctionEditorModel_ItemsChanged);
                collectionFieldDefinitionControlJunctions.ItemsChanged += new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlJunctions.FlexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlJunctions.FlexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsTanks)
            {
                IdahoDemandNodeEditorFormModel.TankEditorModel.ItemsChanged += new ItemsChangedEventHandler(TankEditorModel_ItemsChanged);
                collectionFieldDefinitionControlTanks.ItemsChanged += new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlTanks.FlexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlTanks.FlexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }
        }

        /// <summary>
        /// Removes the collection-control handlers for each supported hydrant, junction and tank
        /// kind first. The editor-model ItemsChanged handlers are removed only when the count is
        /// still above zero after this call's decrement and all three of the hydrant, junction and
        /// tank models exist.
        /// </summary>
        private void DisposeEditorModelEvents()
        {
            InitializeEventsCount--;

            if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
            {
                collectionFieldDefinitionControlHydrants.ItemsChanged -= new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlHydrants.FlexGridControl.BeforeGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlHydrants.FlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
            {
                collectionFieldDefinitionControlJunctions.ItemsChanged -= new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlJunctions.FlexGridControl.BeforeGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlJunctions.FlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsTanks)
            {
                collectionFieldDefinitionControlTanks.ItemsChanged -= new ItemsChangedEventHandler(CurrentCollection_ItemsChanged);
                collectionFieldDefinitionControlTanks.FlexGridControl.BeforeGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);
                collectionFieldDefinitionControlTanks.FlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
            }

            // Trace: after one InitializeEvents the count is 2. DisposeEvents takes it to 1 and
            // this method to 0, so this check returns before the editor-model removals below.
            if (InitializeEventsCount == 0 ||
                IdahoDemandNodeEditorFormModel.HydrantEditorModel == null ||
                IdahoDemandNodeEditorFormModel.JunctionEditorModel == null ||
                IdahoDemandNodeEditorFormModel.TankEditorModel == null)
            {
                return;
            }

            if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
            {
                IdahoDemandNodeEditorFormModel.HydrantEditorModel.ItemsChanged -= new ItemsChangedEventHandler(HydrantEditorModel_ItemsChanged);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
            {
                IdahoDemandNodeEditorFormModel.JunctionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(JunctionEditorModel_ItemsChanged);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsTanks)
            {
                IdahoDemandNodeEditorFormModel.TankEditorModel.ItemsChanged -= new ItemsChangedEventHandler(TankEditorModel_ItemsChanged);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
            {
                IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.ItemsChanged -= new ItemsChangedEventHandler(SurgeTankEditorModel_ItemsChanged);
            }

            if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
            {
                IdahoDemandNodeEditorFormModel.CustomerEditorModel.ItemsChanged -= new ItemsChangedEventHandler(CustomerEditorModel_ItemsChanged);
            }
        }

        /// <summary>
        /// Subscribes to project, selection, element, scenario and undo notifications through the
        /// form model's channels. It adds one to InitializeEventsCount here, and
        /// InitializeEditorModelEvents adds another.
        /// </summary>
        protected override void InitializeEvents()
        {
            InitializeEventsCount++;

            InitializeEditorModelEvents();

            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            IdahoDemandNodeEditorFormModel.DomainSelectionEventChannel.SelectionChanged += new DomainSelectionChangedHandler(DemandNode_SelectionChanged);
            IdahoDemandNodeEditorFormModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleDomainElementEventChannel_ElementsChangedEvent);
            IdahoDemandNodeEditorFormModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

            // The counter goes up next to the subscription so DisposeEvents and the project
            // handlers can track how many UndoChanged attachments are outstanding.
            UndoChangedCount++;
            IdahoDemandNodeEditorFormModel.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);
        }

        /// <summary>
        /// Reverses InitializeEvents for the project, selection and scenario channels. It removes
        /// the form model's undo handler unless the undo count has gone negative while one of the
        /// hydrant, junction or tank models is null. In that case it only clamps
        /// InitializeEventsCount to zero and returns.
        /// </summary>
        protected override void DisposeEvents()
        {
            InitializeEventsCount--;

            DisposeEditorModelEvents();

            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            IdahoDemandNodeEditorFormModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            IdahoDemandNodeEditorFormModel.DomainSelectionEventChannel.SelectionChanged -= new DomainSelectionChangedHandler(DemandNode_SelectionChanged);
            IdahoDemandNodeEditorFormModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

            UndoChangedCount--;

            // Example: a second DisposeEvents after a single InitializeEvents takes
            // UndoChangedCount from 0 to -1. The undo handler is then still removed, unless one of
            // the three editor models is missing.
            if (UndoChangedCount < 0)
            {
                if (IdahoDemandNodeEditorFormModel.HydrantEditorModel == null ||
                    IdahoDemandNodeEditorFormModel.JunctionEditorModel == null ||
                    IdahoDemandNodeEditorFormModel.TankEditorModel == null)
                {
                    if (InitializeEventsCount < 0)
                    {
                        InitializeEventsCount = 0;
                    }

                    return;
                }
            }

            IdahoDemandNodeEditorFormModel.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);

            if (InitializeEventsCount < 0)
            {
                InitializeEventsCount = 0;
            }
        }

        /// <summary>
        /// Enables or disables every toolbar button together with the base lock-down. Callers that
        /// want New and Delete set separately follow this with RefreshToolButtonEnabledStates,
        /// which overrides these values.
        /// </summary>
        protected override void LockDownForm(bool aenabled)
        {
            base.LockDownForm(aenabled);
            foreach (ToolBarButton button in toolBarDemand.Buttons)
            {
                button.Enabled = aenabled;
            }
        }

        protected override void InitializeText()
        {
            // Title for element type id 0 is the generic one, and it is reused whenever nothing or
            // no single element is selected.
            Text = IdahoDemandNodeEditorFormModel.GetTitle(0);

            toolBarButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolBarButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
        }

        /// <summary>
        /// Refreshes only the current collection control, and does nothing during bindings, global
        /// edits, Save or closing.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            if (IgnoreSave)
            {
                return;
            }

            if (IsClosing)
            {
                return;
            }

            RefreshBoundCollectionControl(CurrentCollectionControl);
        }

        /// <summary>
        /// Save already checks IgnoreSave. The extra IsClosing check keeps a save from starting
        /// while another Save or the closing sequence is under way.
        /// </summary>
        private void CommitDemands()
        {
            if (IgnoreSave)
            {
                return;
            }

            if (IsClosing)
            {
                return;
            }

            Save();
        }

        /// <summary>
        /// Tears down and rebuilds all controls in the client area while the form is hidden,
        /// keeping the window's position, size and grid size. Settings are saved before the
        /// teardown so that LoadFormSettings can restore them onto the new controls.
        /// </summary>
        private void RedrawForm()
        {
            Point formPosition = Location;
            Size formSize = Size;
            // Only the junction control's size is captured. It is applied afterwards to each
            // supported junction, hydrant and tank control.
            Size collectionSize = collectionFieldDefinitionControlJunctions.Size;
            Hide();

            try
            {
                SaveFormSettings();

                // Event handlers are detached before the controls are disposed, so no handler
                // fires on a disposed grid.
                DisposeEvents();
                foreach (Control control in panelTopLevelClientArea.Controls)
                {
                    if (control != null)
                    {
                        control.Dispose();
                    }
                }
                // Clearing the collection removes the disposed controls, and InitializeComponent
                // then adds a fresh panel to the same client area.
                panelTopLevelClientArea.Controls.Clear();

                InitializeComponent();
                SuspendLayout();
                InitializeVisually();
                InitializeText();
                InitializeForm();
                LoadFormSettings();
            }
            finally
            {
                // Location is restored before Show and Size after it, then layout resumes before
                // the collection sizes are applied.
                Location = formPosition;
                Show();
                Size = formSize;
                ResumeLayout(true);
                if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                {
                    collectionFieldDefinitionControlJunctions.Size = collectionSize;
                }
                if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                {
                    collectionFieldDefinitionControlHydrants.Size = collectionSize;
                }
                if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                {
                    collectionFieldDefinitionControlTanks.Size = collectionSize;
                }
            }
        }

        /// <summary>
        /// The toolbar and New follow whether any collection is current, while Delete also needs at
        /// least one row. For example, a selected junction with zero demand rows enables New but
        /// leaves Delete disabled.
        /// </summary>
        private void RefreshToolButtonEnabledStates()
        {
            bool showTabControl = CurrentCollectionControl != null;
            toolBarDemand.Enabled = showTabControl;
            toolBarButtonNew.Enabled = showTabControl;
            toolBarButtonDelete.Enabled = (showTabControl && CurrentCollectionCount > 0);
        }


        /// <summary>
        /// Row count of the current collection. It returns 0 when no control is current or the
        /// control has no table model.
        /// </summary>
        public int CurrentCollectionCount
        {
            get
            {
                if (CurrentCollectionControl == null)
                {
                    return 0;
                }
                else if (CurrentCollectionControl.CollectionTableModel == null)
                {
                    return 0;
                }

                return CurrentCollectionControl.CollectionTableModel.Count;
            }
        }

        /// <summary>
        /// Refreshes a control only when it, its field definition, its collection table model and
        /// its grid's table model all exist.
        /// </summary>
        private void RefreshBoundCollectionControl(CollectionFieldDefinitionControl acfdControl)
        {
            if (acfdControl == null)
                return;
            if (acfdControl.CollectionDomainFieldDefinition == null)
                return;
            if (acfdControl.CollectionTableModel == null)
                return;
            if (acfdControl.FlexGridControl.TableModel == null)
                return;

            // The two refresh steps are wrapped separately, so an exception in the first still
            // lets ForceRefreshBindings run, and neither exception leaves this method.
            try
            {
                acfdControl.RefeshControls();
            }
            catch { }
            try
            {
                acfdControl.ForceRefreshBindings();
            }
            catch { }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Direct cast of the base model, which throws InvalidCastException if the form was built
        /// with any other model type.
        /// </summary>
        private DemandNodeEditorFormModel IdahoDemandNodeEditorFormModel
        {
            get
            {
                return (DemandNodeEditorFormModel)FormModel;
            }
        }

        private IProject ActiveProject
        {
            get { return m_projectActive; }
        }

        private CollectionFieldDefinitionControl CurrentCollectionControl
        {
            get { return m_controlCurrentCollection; }
            set { m_controlCurrentCollection = value; }
        }

        private bool IsModifying
        {
            get { return m_boolIsModifying; }
            set { m_boolIsModifying = value; }
        }

        private bool IsDeactivating
        {
            get { return m_boolIsDeactivating; }
            set { m_boolIsDeactivating = value; }
        }

        private bool HandleProjectEvent
        {
            get { return m_boolHandleProjectEvent; }
            set { m_boolHandleProjectEvent = value; }
        }

        private int InitializeEventsCount
        {
            get { return m_intInitializeEventsCount; }
            set { m_intInitializeEventsCount = value; }
        }

        private int UndoChangedCount
        {
            get { return m_intUndoChangedCount; }
            set { m_intUndoChangedCount = value; }
        }

        private bool IsClosing
        {
            get { return m_boolIsClosing; }
            set { m_boolIsClosing = value; }
        }

        private bool IgnoreSave
        {
            get { return m_boolIgnoreSave; }
            set { m_boolIgnoreSave = value; }
        }

        /// <summary>
        /// These four positions are captured when the active scenario is about to change and
        /// written back after the new scenario is set current.
        /// </summary>
        private int JunctionPosition { get; set; }

        private int TankPosition { get; set; }

        private int HydrantPosition { get; set; }

        private int SurgeTankPosition { get; set; }

        #endregion

        #region Event Handlers and Support Methods

        /// <summary>
        /// Handles both toolbar buttons, dispatching on the Tag string assigned in
        /// InitializeComponent. HandleLeave runs first so any edit in progress is finished before a
        /// row is added or deleted.
        /// </summary>
        private void toolBarDemand_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (CurrentCollectionControl != null)
            {
                CurrentCollectionControl.HandleLeave();
            }

            string actionTag = (string)e.Button.Tag;

            switch (actionTag)
            {
                case "New":
                    if (CurrentCollectionControl != null)
                    {
                        // AddNew returns the new row's index. The position is assigned only when
                        // it differs, so the table model is not told about an unchanged position.
                        int newPosition = CurrentCollectionControl.AddNew();

                        if (CurrentCollectionControl.CollectionTableModel.Position != newPosition)
                        {
                            CurrentCollectionControl.CollectionTableModel.Position = newPosition;
                        }
                    }

                    break;
                case "Delete":
                    if (CurrentCollectionControl != null)
                    {
                        CurrentCollectionControl.FlexGridControl.DeleteSelectedItems();
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Keeps the editor on the one selected node when exactly one element is selected.
        /// Selections in another open project are ignored, while a null project is accepted.
        /// </summary>
        private void DemandNode_SelectionChanged(object sender, DomainSelectionChangedEventArgs e)
        {
            if (e.Project != null && e.Project != ActiveProject)
            {
                return;
            }

            // With zero or several selected items, every supported model is cleared and no
            // collection is current. Only an empty selection resets the title, so a
            // multi-selection keeps the previous title.
            if (e.SelectionSetItems.Count != 1)
            {
                if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                    IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                    IdahoDemandNodeEditorFormModel.TankEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                    IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                    IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
                    IdahoDemandNodeEditorFormModel.CustomerEditorModel.Position = -1;

                CurrentCollectionControl = null;
                LockDownForm(false);

                if (e.SelectionSetItems.Count == 0)
                {
                    Text = IdahoDemandNodeEditorFormModel.GetTitle(0);
                }

                RefreshToolButtonEnabledStates();
                return;
            }
            else if (e.SelectionSetItems.Count == 1)
            {
                SelectionSetItem selection = e.SelectionSetItems[0];
                // Only the first id of the first selection item is used.
                int elementId = selection.Ids[0];

                LockDownForm(true);
                // Commits before CurrentCollectionControl is switched, so Save writes the
                // previously shown node's edits rather than the new one's.
                CommitDemands();

                DomainElementType elementType = (DomainElementType)selection.ElementTypeId;
                switch (elementType)
                {
                    case DomainElementType.IdahoTankElementManager:
                        IdahoDemandNodeEditorFormModel.TankEditorModel.SetPosition(selection.Ids[0]);
                        CurrentCollectionControl = collectionFieldDefinitionControlTanks;
                        IdahoDemandNodeEditorFormModel.CustomerEditorModel.UpdateElementID(elementId);
                        break;
                    case DomainElementType.IdahoJunctionElementManager:
                    case DomainElementType.TapNodeElementManager:
                        IdahoDemandNodeEditorFormModel.JunctionEditorModel.SetPosition(elementId);
                        CurrentCollectionControl = collectionFieldDefinitionControlJunctions;
                        IdahoDemandNodeEditorFormModel.CustomerEditorModel.UpdateElementID(elementId);
                        break;
                    case DomainElementType.IdahoHydrantElementManager:
                        IdahoDemandNodeEditorFormModel.HydrantEditorModel.SetPosition(selection.Ids[0]);
                        CurrentCollectionControl = collectionFieldDefinitionControlHydrants;
                        IdahoDemandNodeEditorFormModel.CustomerEditorModel.UpdateElementID(elementId);
                        break;
                    case DomainElementType.SurgeTank:
                        IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.SetPosition(selection.Ids[0]);
                        CurrentCollectionControl = collectionFieldDefinitionControlSurgeTanks;
                        IdahoDemandNodeEditorFormModel.CustomerEditorModel.UpdateElementID(elementId);
                        break;
                    // Unsupported types such as pipes or pumps clear every model position and
                    // leave no collection current. The title below is still set from that
                    // element's type.
                    default:
                        LockDownForm(false);
                        CurrentCollectionControl = null;

                        if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                            IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = -1;
                        if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                            IdahoDemandNodeEditorFormModel.TankEditorModel.Position = -1;
                        if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                            IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = -1;
                        if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                            IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = -1;
                        if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
                            IdahoDemandNodeEditorFormModel.CustomerEditorModel.Position = -1;

                        break;
                }

                if (CurrentCollectionControl != null)
                {
                    CurrentCollectionControl.BringToFront();
                }

                Text = IdahoDemandNodeEditorFormModel.GetTitle((int)elementType);
            }

            // Reloads the chosen collection from the form model after its position has moved to
            // the new element.
            if (CurrentCollectionControl != null)
            {
                IdahoDemandNodeEditorFormModel.Refresh(CurrentCollectionControl.CollectionTableModel);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// When unit demand load elements change and customers are supported, the customer model's
        /// position is reset to -1. Other element types are ignored.
        /// </summary>
        private void HandleDomainElementEventChannel_ElementsChangedEvent(object sender, DomainElementsChangedEventArgs e)
        {
            if (!IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
            {
                return;
            }

            if (e.ElementTypeID != (int)SupportElementType.UnitDemandLoadElementManager)
            {
                return;
            }

            IdahoDemandNodeEditorFormModel.CustomerEditorModel.Position = -1;
        }

        /// <summary>
        /// Binds the editor to a newly opened project. Edits of any previous project are committed
        /// first.
        /// </summary>
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            if (ActiveProject != null)
            {
                CommitDemands();
            }

            // Bindings are built here only when this is the sole project in the project manager.
            if (apea.Project.ProjectManager.Count == 1)
            {
                InitializeBindings();
            }

            // HandleProjectEvent stays true through the redraw so ItemsChanged events from the
            // rebuilt grids are ignored.
            HandleProjectEvent = true;
            m_projectActive = apea.Project;
            
            LockDownForm(true);
            RedrawForm();

            UndoChangedCount++;
            // Each opened project's undo manager also reports to HandleUndoChanged, counted in
            // UndoChangedCount.
            apea.Project.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);

            HandleProjectEvent = false;

            if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = -1;
            if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                IdahoDemandNodeEditorFormModel.TankEditorModel.Position = -1;
            if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = -1;
            if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = -1;
            if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
                IdahoDemandNodeEditorFormModel.CustomerEditorModel.Position = -1;

            // The form ends with nothing selected, a generic title and a disabled toolbar until a
            // selection arrives.
            CurrentCollectionControl = null;
            LockDownForm(false);
            Text = IdahoDemandNodeEditorFormModel.GetTitle(0);
            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Moves the undo subscription from the old project to the new one. Current edits are
        /// committed and the form is redrawn only when the new project is open. The cast requires
        /// the event arguments to be ChangedProjectEventArgs.
        /// </summary>
        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            HandleProjectEvent = true;
            if (apea.Project != null && apea.Project.IsOpen)
            {
                IProject oldProject = ((ChangedProjectEventArgs)apea).OldProject;

                UndoChangedCount--;
                oldProject.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);

                // Events are detached before the commit, so notifications raised by the commit do
                // not reach this form's handlers.
                DisposeEvents();
                CommitDemands();

                UndoChangedCount++;
                apea.Project.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);
            }

            if (apea.Project != null && apea.Project.IsOpen)
            {
                m_projectActive = apea.Project;
                RedrawForm();
            }

            // The form is unlocked only when an open project remains.
            LockDownForm(apea.Project != null && apea.Project.IsOpen);
            HandleProjectEvent = false;
        }

        /// <summary>
        /// Detaches from the closed project's undo manager, drops it from the form model's cache
        /// and resets the title and toolbar.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            HandleProjectEvent = true;

            UndoChangedCount--;
            apea.Project.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);

            m_projectActive = null;

            // Model positions are cleared only when the project still reports itself open.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                    IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                    IdahoDemandNodeEditorFormModel.TankEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                    IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                    IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = -1;
                if (IdahoDemandNodeEditorFormModel.SupportsCustomerNode)
                    IdahoDemandNodeEditorFormModel.CustomerEditorModel.Position = -1;
            }

            IdahoDemandNodeEditorFormModel.RemoveProjectFromCache(apea.Project);

            // All four controls are unbound only when a collection was current, so their grids
            // stop referring to the closed project's data.
            if (CurrentCollectionControl != null)
            {
                CurrentCollectionControl = null;

                collectionFieldDefinitionControlHydrants.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlJunctions.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlTanks.CollectionDomainFieldDefinition = null;
                collectionFieldDefinitionControlSurgeTanks.CollectionDomainFieldDefinition = null;
            }

            Text = IdahoDemandNodeEditorFormModel.GetTitle(0);
            LockDownForm(false);
            RefreshToolButtonEnabledStates();
            HandleProjectEvent = false;
        }

        /// <summary>
        /// Commits the current grid the same way Save does, but leaves the table position at -1.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            // IsClosing is set and not cleared here, so the Deactivate handler and later refreshes
            // skip saving while the form closes.
            IsClosing = true;
            if (CurrentCollectionControl != null)
            {
                CurrentCollectionControl.FlexGridControl.GridEndEdit();
                CurrentCollectionControl.FlexGridControl.TableModel.Position = -1;

                CurrentCollectionControl.HandleLeave();
                CurrentCollectionControl.CollectionDomainFieldDefinition.EditorModel.Commit();
            }
            RefreshToolButtonEnabledStates();
            // Settings are saved before the base closing logic runs.
            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        /// <summary>
        /// Only an ItemsReset marks the form as modifying and rebinds. Other change types just
        /// clear IsModifying, so the next undo notification does not re-select.
        /// </summary>
        private void CurrentCollection_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (HandleProjectEvent)
            {
                return;
            }

            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Follows the same reset-only pattern as CurrentCollection_ItemsChanged for customer
        /// items.
        /// </summary>
        private void HandleCustomer_ItemsChangedEvent(object aobject, ItemsChangedEventArgs e)
        {
            if (HandleProjectEvent)
            {
                return;
            }

            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Like CurrentCollection_ItemsChanged, but it also refreshes the toolbar because adding or
        /// removing hydrant demands can change whether Delete is enabled.
        /// </summary>
        private void HydrantEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (HandleProjectEvent)
            {
                return;
            }

            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Same as the hydrant handler, but for the junction editor model.
        /// </summary>
        private void JunctionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (HandleProjectEvent)
            {
                return;
            }

            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Unlike the hydrant and junction handlers, this one has no HandleProjectEvent check, so
        /// it also runs during project events.
        /// </summary>
        private void TankEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Same pattern as the tank handler, including the missing HandleProjectEvent check.
        /// </summary>
        private void SurgeTankEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }

            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// Same pattern as the tank handler, for customer items, without the toolbar refresh.
        /// </summary>
        private void CustomerEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            IsModifying = false;

            if (e.ItemChangeType == ItemChangeType.ItemsReset)
            {
                IsModifying = true;
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Loads saved settings before the base load. If a collection is already current, it
        /// reloads that collection from the form model, then locks down with the toolbar enabled.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e) 
        {
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            
            if (CurrentCollectionControl != null)
            {
                IdahoDemandNodeEditorFormModel.Refresh(CurrentCollectionControl.CollectionTableModel);
            }

            LockDownForm(true);
        }

        /// <summary>
        /// Re-evaluates the toolbar whenever the bound collection's position moves.
        /// </summary>
        private void HandleCurrentCollectionFieldDefinition_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshToolButtonEnabledStates();
        }

        /// <summary>
        /// After an ItemsReset, the first undo or redo notification re-selects the current editor
        /// model's element through SetNewPosition and rebinds. This requires an open active
        /// project, no project event in progress and no deactivation mode.
        /// </summary>
        private void HandleUndoChanged(object aobject, UndoChangedEventArgs e)
        {
            if (IsModifying && !IsDeactivating && !HandleProjectEvent && CurrentCollectionControl != null && ActiveProject != null && ActiveProject.IsOpen)
            {
                IDomainElementEditorModel editorModel = (IDomainElementEditorModel)CurrentCollectionControl.CollectionDomainFieldDefinition.EditorModel;
                SetNewPosition(editorModel.ElementTypeID, editorModel.ElementId);
                RefreshBoundControls(this, EventArgs.Empty);
            }

            // Cleared on every call, so at most one undo notification acts per reset.
            IsModifying = false;
        }

        /// <summary>
        /// Saves whenever the form loses activation, except while it is closing or while a bind or
        /// global edit is in progress.
        /// </summary>
        private void IdahoDemandNodeEditorForm_Deactivate(object sender, EventArgs e)
        {
            if (IsClosing)
            {
                return;
            }

            if (IgnoreSave)
            {
                return;
            }

            Save();
        }

        /// <summary>
        /// Keeps each demand model's position across a scenario switch and ignores other scenario
        /// change types.
        /// </summary>
        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Informational, "ChangeType:  " + e.ScenarioChangeType.ToString());
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.SetCurrent:

                    // InitializeBindings resets every supported model to -1, so the saved
                    // positions are restored only after it returns.
                    InitializeBindings();
                    if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                    {
                        IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position = HydrantPosition;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                    {
                        IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position = JunctionPosition;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                    {
                        IdahoDemandNodeEditorFormModel.TankEditorModel.Position = TankPosition;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                    {
                        IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position = SurgeTankPosition;
                    }
                    break;

                case ScenarioChangeType.ActiveScenarioChanging:

                    // Edits are committed while the old scenario is still active, and the
                    // positions are captured before the form model drops the current project.
                    CommitDemands();

                    if (IdahoDemandNodeEditorFormModel.SupportsJunctions)
                    {
                        JunctionPosition = IdahoDemandNodeEditorFormModel.JunctionEditorModel.Position;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsTanks)
                    {
                        TankPosition = IdahoDemandNodeEditorFormModel.TankEditorModel.Position;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsHydrants)
                    {
                        HydrantPosition = IdahoDemandNodeEditorFormModel.HydrantEditorModel.Position;
                    }
                    if (IdahoDemandNodeEditorFormModel.SupportsSurgeTanks)
                    {
                        SurgeTankPosition = IdahoDemandNodeEditorFormModel.SurgeTankEditorModel.Position;
                    }
                    
                    IdahoDemandNodeEditorFormModel.RemoveCurrentProject();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Sets IgnoreSave for the span of a global edit that is going ahead, so that deactivation
        /// and refreshes during the multi-row change do not start a save.
        /// </summary>
        private void FlexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
        {
            if (e.Continue)
            {
                IgnoreSave = true;
            }
        }

        /// <summary>
        /// Clears IgnoreSave again once the global edit that went ahead has finished.
        /// </summary>
        private void FlexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
        {
            if (e.Continue)
            {
                IgnoreSave = false;
            }
        }

        #endregion
    }
}
