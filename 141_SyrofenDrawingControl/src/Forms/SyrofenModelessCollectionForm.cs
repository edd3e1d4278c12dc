/*
 * A modeless tool window that shows one collection field of the selected domain element in a grid,
 * with a toolbar to add and delete rows. InitializeBindings builds one grid control for each
 * supported element type and keys it by type id. The current type id picks which control is in
 * front and sets the toolbar state. Selection, project, scenario and undo events all end in
 * DomainElement_SelectionChanged, which commits pending edits, moves the editor model's position
 * and refreshes the grid. RedrawForm rebuilds the form in the order InitializeComponent,
 * InitializeBindings, InitializeVisually, InitializeText, InitializeEvents. Event registration
 * reads the control map that InitializeBindings fills, so bindings must come before events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;

using Syrofen.Mapping.Support;

using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Grid;

namespace Syrofen.Drawing.Control.Forms
{
	public class SyrofenModelessCollectionForm : SyrofenModelessForm
	{
		#region Members
		private System.Windows.Forms.Panel panelContainer;
		private System.Windows.Forms.ToolBar toolBarCollection;
		private System.Windows.Forms.Panel panelTable;
		/// <summary>
		/// Maps an element type id to the grid control for that type. It stays null until
		/// InitializeBindings runs, and every lookup through
		/// CurrentCollectionFieldDefinitionControl depends on it.
		/// </summary>
		private System.Collections.IDictionary m_cfdcByElementTypeMap = null;
		/// <summary>
		/// The designer-created control. After InitializeBindings it is hidden and sent to the
		/// back, and the per-type controls in the map do the real work.
		/// </summary>
		private CollectionFieldDefinitionControl collectionFieldDefinitionControl;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		/// <summary>
		/// Set to the project from the last opened or changed event, and cleared when a project
		/// closes.
		/// </summary>
		private IProject m_projectActive = null;
		/// <summary>
		/// Set during form closing and for the whole span of Save. While it is set, CommitEdits,
		/// RefreshBoundControls and the Deactivate handler return early.
		/// </summary>
		private bool m_boolIsClosing = false;
		/// <summary>
		/// True while bindings are rebuilt or a grid global edit runs. Save, CommitEdits,
		/// Deactivate and RefreshBoundControls do nothing while it holds.
		/// </summary>
		private bool m_boolIgnoreSave = false;
		/// <summary>
		/// True while a project event handler is running, so the item-change and undo handlers
		/// ignore the events it triggers.
		/// </summary>
		private bool m_boolHandleProjectEvent = false;
		/// <summary>
		/// Raised each time HandleUndoChanged is attached to an undo manager and lowered each time
		/// it is detached. DisposeEvents checks whether it has gone below zero.
		/// </summary>
		private int m_intUndoChangedCount = 0;
		/// <summary>
		/// Set when an items-added change arrives. HandleUndoChanged reselects the element only
		/// while it is set, then clears it.
		/// </summary>
		private bool m_boolIsModifying = false;
		/// <summary>
		/// Set by UpdateData. While it is true, HandleUndoChanged skips reselecting the element.
		/// </summary>
		private bool m_boolIsDeactivating = false;
		/// <summary>
		/// Both InitializeEvents and InitializeEditorModelEvents raise this, so one
		/// InitializeEvents call adds 2 and one DisposeEvents call subtracts 2. Both dispose paths
		/// clamp negative values back to 0.
		/// </summary>
		private int m_intInitializeEventsCount = 0;
		/// <summary>
		/// The element type whose grid is current. It is -1 when the parameterless constructor is
		/// used, and becomes the constructor argument otherwise.
		/// </summary>
		private int m_CurrentDomainElementTypeId = -1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Supplies the selected element identifiers of a project to
		/// GetCurrentSelectionFromProject.
		/// </summary>
		private IFeatureManager m_FeatureManager = null;
		#endregion Members

		#region Constructors

		/// <summary>
		/// Builds only the designer controls. The type id stays -1 and there is no feature manager,
		/// which GetCurrentSelectionFromProject needs.
		/// </summary>
		public SyrofenModelessCollectionForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// The initial type id picks the grid that SyrofenForm_Load selects first.
        /// </summary>
        public SyrofenModelessCollectionForm(SyrofenModelessCollectionFormModel modelessCollectionFormModel, int initialDomainElementTypeId, IFeatureManager featureManager)
            : base(modelessCollectionFormModel)
        {
            InitializeComponent();
            m_CurrentDomainElementTypeId = initialDomainElementTypeId;
            m_FeatureManager = featureManager;
        }

        #endregion Constructors

        #region Overrides and Region.

        /// <summary>
        /// Icons are added to the image list in a fixed order, and the button image indexes depend
        /// on that order: 0 is "new" and 1 is "delete". The window icon reuses the "new" icon.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            Icon icon = null;

            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"];
            imageList.Images.Add(icon);
            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"];
            imageList.Images.Add(icon);

            toolBarCollection.ImageList = imageList;
            toolBarButtonNew.ImageIndex = 0;
            toolBarButtonDelete.ImageIndex = 1;

            Size = new Size(315, 345);

            icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"];
            Icon = icon;
        }

        /// <summary>
        /// Starts with the blank title. A title naming an element is set later, once a supported
        /// element is selected.
        /// </summary>
        protected override void InitializeText()
        {
            string text = "";

            Text = SyrofenModelessCollectionFormModel.GetBlankTitle();

            text = Syrofen.Support.Support.TextManager.Current["tooltipDelete", new string[0]];
            toolBarButtonDelete.ToolTipText = text;

            text = Syrofen.Support.Support.TextManager.Current["tooltipNew", new string[0]];
            toolBarButtonNew.ToolTipText = text;
        }

        /// <summary>
        /// Creates a grid control docked to fill the top-level panel. Its PositionChanged event is
        /// hooked so that the toolbar follows row moves. Layout is suspended on the panel, the
        /// container and the form so the control is configured before any layout pass. Every call
        /// adds one more control to the panel.
        /// </summary>
        private CollectionFieldDefinitionControl NewCollectionFieldDefinitionControl()
        {
            CollectionFieldDefinitionControl collectionFieldDefinitionControl = null;

            panelTopLevelClientArea.SuspendLayout();
            panelContainer.SuspendLayout();
            this.SuspendLayout();

            collectionFieldDefinitionControl = new CollectionFieldDefinitionControl();
            panelTopLevelClientArea.Controls.Add(collectionFieldDefinitionControl);

            //
            // collectionFieldDefinitionControl
            // 
            collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
            collectionFieldDefinitionControl.Dock = System.Windows.Forms.DockStyle.Fill;
            collectionFieldDefinitionControl.Location = new System.Drawing.Point(0, 28);
            collectionFieldDefinitionControl.Name = "aCollectionFieldDefinitionControl";
            collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
            collectionFieldDefinitionControl.Size = new System.Drawing.Size(264, 250);
            collectionFieldDefinitionControl.TabIndex = 8;
            collectionFieldDefinitionControl.PositionChanged += new PositionChangeHandler(this.collectionFieldDefinitionControl_PositionChanged);

            panelTopLevelClientArea.ResumeLayout(false);
            panelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

            return collectionFieldDefinitionControl;
        }

		/// <summary>
		/// IgnoreSave is held true so that events fired while rebinding cannot save or refresh. The
		/// finally block clears it even if binding throws.
		/// </summary>
		protected override void InitializeBindings()
		{
            IgnoreSave = true;

            try
            {
                collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;

                collectionFieldDefinitionControl.Visible = false;
                collectionFieldDefinitionControl.SendToBack();


                // A fresh map is built on every call. Each supported type gets a new control bound
                // to the field named CollectionFieldName in that type's editor model.
                m_cfdcByElementTypeMap = new Hashtable(SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.Count);

                HmIDCollection.IHmIDCollectionEnumerator enumerator = SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    CollectionFieldDefinitionControl collectionFieldDefinitionControl = NewCollectionFieldDefinitionControl();

                    // A null field definition passes this cast. A field of another kind throws
                    // InvalidCastException.
                    collectionFieldDefinitionControl.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)(SyrofenModelessCollectionFormModel.EditorModel(enumerator.Current).FieldDefinitionNamed(SyrofenModelessCollectionFormModel.CollectionFieldName));

                    // Setting the position to -1 leaves the editor with no element until a
                    // selection sets one.
                    SyrofenModelessCollectionFormModel.EditorModel(enumerator.Current).Position = -1;

                    m_cfdcByElementTypeMap[enumerator.Current] = collectionFieldDefinitionControl;
                }

                // The editor is placed on the domain editor model's element only when the model
                // returns an editor for the current type.
                if (SyrofenModelessCollectionFormModel.NewDomainElementEditorModel(CurrentDomainElementTypeId) != null)
                {
                    SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).SetPosition(SyrofenModelessCollectionFormModel.GetDomainEditorModel().ElementId);
                    Text = SyrofenModelessCollectionFormModel.GetTitle(CurrentDomainElementTypeId);
                }

                if (CurrentCollectionFieldDefinitionControl != null)
                {
                    toolBarCollection.Enabled = true;
                    toolBarButtonNew.Enabled = true;
                    // Delete is enabled only when the collection has rows. For example, a count of
                    // 0 disables it while New stays enabled.
                    toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
                }
                else
                {
                    toolBarCollection.Enabled = false;
                    toolBarButtonNew.Enabled = false;
                    toolBarButtonDelete.Enabled = false;
                }
            }
            finally
            {
                IgnoreSave = false;
            }
		}

		/// <summary>
		/// Does nothing while a save is suppressed or the form is closing. It needs a current
		/// control with a field definition, a collection table model and a grid table model. Each
		/// of the two refresh calls has its own empty catch, so a failure in the first still lets
		/// the second run and no exception reaches the event source.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			if (IgnoreSave)
				return;

			if (IsClosing)
				return;
			
			if (CurrentCollectionFieldDefinitionControl != null)
			{
				if (CurrentCollectionFieldDefinitionControl.CollectionDomainFieldDefinition != null
					&& CurrentCollectionFieldDefinitionControl.CollectionTableModel != null)
				{
					if (CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel != null)
					{
						try
						{
							CurrentCollectionFieldDefinitionControl.RefeshControls();
						}
						catch
						{
						}

						try
						{
							CurrentCollectionFieldDefinitionControl.ForceRefreshBindings();
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// After the base lock, every toolbar button takes the state aenabled. Delete is then
		/// narrowed to New's state and a non-empty collection. For example, aenabled true with 0
		/// rows leaves Delete disabled.
		/// </summary>
		protected override void LockDownForm(bool aenabled)
		{
			base.LockDownForm(aenabled);

			foreach (ToolBarButton tbb in toolBarCollection.Buttons)
			{
				tbb.Enabled = aenabled;
			}

			if (CurrentCollectionFieldDefinitionControl != null)
				if (CurrentCollectionFieldDefinitionControl.CollectionTableModel != null)
                    toolBarButtonDelete.Enabled = toolBarButtonNew.Enabled && CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
		}

        /// <summary>
        /// Subscribes to the project, selection, scenario and undo events of the form model. Each
        /// call adds another delegate, so every call must be balanced by a DisposeEvents call.
        /// </summary>
        protected override void InitializeEvents()
        {
            InitializeEventsCount++;

            InitializeEditorModelEvents();

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

			SyrofenModelessCollectionFormModel.DomainSelectionEventChannel.SelectionChanged += new DomainSelectionChangedHandler(DomainElement_SelectionChanged);

			SyrofenModelessCollectionFormModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

			UndoChangedCount++;

			SyrofenModelessCollectionFormModel.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);
		}

        /// <summary>
        /// Unsubscribing with new delegate instances works because delegates compare equal by
        /// target and method.
        /// </summary>
        protected override void DisposeEvents()
        {
            InitializeEventsCount--;

            DisposeEditorModelEvents();

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);

			SyrofenModelessCollectionFormModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);

			SyrofenModelessCollectionFormModel.DomainSelectionEventChannel.SelectionChanged -= new DomainSelectionChangedHandler(DomainElement_SelectionChanged);

			SyrofenModelessCollectionFormModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);

			UndoChangedCount--;

			// Example: UndoChangedCount starts at 0 and drops to -1 here. If the current type has
			// no editor model, the method returns, leaves the undo handler attached and clamps
			// InitializeEventsCount to 0.
			if (UndoChangedCount < 0 && SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId) == null)
			{
				if (InitializeEventsCount < 0)
				{
					InitializeEventsCount = 0;
				}

				return;
			}

			SyrofenModelessCollectionFormModel.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);

			if (InitializeEventsCount < 0)
			{
				InitializeEventsCount = 0;
			}
		}

		#endregion Overrides

		#region Designer Generated Code

		/// <summary>
		/// Disposes only the components container. The other controls are disposed through the base
		/// call.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// RedrawForm calls this again, which assigns new instances to all designer fields. The
		/// SetChildIndex calls leave panelTopLevelClientArea at index 0, ahead of panelContainer.
		/// </summary>
		private void InitializeComponent()
		{

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyrofenModelessCollectionForm));
            this.panelContainer = new System.Windows.Forms.Panel();
            this.panelTable = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarCollection = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.panelTopLevelClientArea.SuspendLayout();
            this.panelContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            this.panelTopLevelClientArea.Controls.Add(this.collectionFieldDefinitionControl);
            this.panelTopLevelClientArea.Controls.Add(this.toolBarCollection);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.panelTable);
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // panelTable
            // 
            resources.ApplyResources(this.panelTable, "panelTable");
            this.panelTable.Name = "panelTable";
            // 
            // collectionFieldDefinitionControl
            // 
            this.collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControl, "collectionFieldDefinitionControl");
            this.collectionFieldDefinitionControl.Name = "collectionFieldDefinitionControl";
            this.collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControl_PositionChanged);
            // 
            // toolBarCollection
            // 
            resources.ApplyResources(this.toolBarCollection, "toolBarCollection");
            this.toolBarCollection.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete});
            this.toolBarCollection.Name = "toolBarCollection";
            this.toolBarCollection.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarCollection_ButtonClick);
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "New";
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // SyrofenModelessCollectionForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "SyrofenModelessCollectionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Deactivate += new System.EventHandler(this.SyrofenModelessCollectionForm_Deactivate);
            this.Controls.SetChildIndex(this.panelContainer, 0);
            this.Controls.SetChildIndex(this.panelTopLevelClientArea, 0);
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.panelTopLevelClientArea.PerformLayout();
            this.panelContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Designer Generated Code

        #region Private Properties
        
        private int InitializeEventsCount
		{
			get { return m_intInitializeEventsCount; }
			set { m_intInitializeEventsCount = value; }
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

		private int CurrentDomainElementTypeId
		{
			get { return m_CurrentDomainElementTypeId; }
			set { m_CurrentDomainElementTypeId = value; }
		}

		/// <summary>
		/// Looks up the current type id in the map. The Hashtable indexer returns null for a type
		/// that has no entry. If InitializeBindings has not run, the map is null and this throws.
		/// </summary>
		private CollectionFieldDefinitionControl CurrentCollectionFieldDefinitionControl
		{
			get
			{
				return (CollectionFieldDefinitionControl)m_cfdcByElementTypeMap[CurrentDomainElementTypeId];
			}
		}

		/// <summary>
		/// Every model call in this class goes through this cast of the base FormModel.
		/// </summary>
		private SyrofenModelessCollectionFormModel SyrofenModelessCollectionFormModel
		{
			get { return (SyrofenModelessCollectionFormModel)FormModel; }
		}

		private bool HandleProjectEvent
		{
			get { return m_boolHandleProjectEvent; }
			set { m_boolHandleProjectEvent = value; }
		}

		private int UndoChangedCount
		{
			get
			{
				return m_intUndoChangedCount;
			}
			set
			{
				m_intUndoChangedCount = value;
			}
		}

		private bool IsModifying
		{
			get
			{
				return m_boolIsModifying;
			}
			set
			{
				m_boolIsModifying = value;
			}
		}

		private bool IsDeactivating
		{
			get
			{
				return m_boolIsDeactivating;
			}
			set
			{
				m_boolIsDeactivating = value;
			}
		}

		#endregion Private Properties

		#region Events

		/// <summary>
		/// Branches on the number of selected items. A single item of a supported type with ids
		/// makes its grid current. A single unsupported item, several items or no items disable the
		/// form and hide the panel. The multi-item branch leaves the title unchanged.
		/// </summary>
		private void DomainElement_SelectionChanged(object sender, DomainSelectionChangedEventArgs e)
		{
			if (e.SelectionSetItems.Count == 1)
			{
				SelectionSetItem item = e.SelectionSetItems[0];

				// Pending grid edits are saved before the position moves, so they go to the
				// element that was shown.
				CommitEdits();

				if (SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.Contains(item.ElementTypeId) && item.Ids != null)
				{
					LockDownForm(true);
					panelTopLevelClientArea.Visible = true;

					// The type id has to change first, because SetPosition and
					// CurrentCollectionFieldDefinitionControl both look up this id.
					CurrentDomainElementTypeId = item.ElementTypeId;
					SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).SetPosition(item.Ids[0]);

					if (CurrentCollectionFieldDefinitionControl != null)
					{
						CurrentCollectionFieldDefinitionControl.BringToFront();
					}
					Text = SyrofenModelessCollectionFormModel.GetTitle(CurrentDomainElementTypeId);
				}
				else
				{
					LockDownForm(false);
					panelTopLevelClientArea.Visible = false;
					// The type id is not updated in this branch, so this clears the previous
					// type's editor.
					SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).Position = -1;
					Text = SyrofenModelessCollectionFormModel.GetBlankTitle();
				}
			
				// Refreshes after the position has moved, so the grid shows the newly selected
				// element.
				RefreshBoundControls(this, EventArgs.Empty);

				if (CurrentCollectionFieldDefinitionControl != null)
				{
					toolBarButtonNew.Enabled = true;
					toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
				}
				else
				{
					toolBarCollection.Enabled = false;
					toolBarButtonNew.Enabled = false;
					toolBarButtonDelete.Enabled = false;
				}
			}
			else if (e.SelectionSetItems.Count > 1)
			{
				SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).Position = -1;
				LockDownForm(false);
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
				panelTopLevelClientArea.Visible = false;
			}
			else if (e.SelectionSetItems.Count == 0)
			{
				Text = SyrofenModelessCollectionFormModel.GetBlankTitle();
				LockDownForm(false);
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
				panelTopLevelClientArea.Visible = false;
			}
		}

		/// <summary>
		/// Rebinds when the project manager holds exactly one project. It then rebuilds the form
		/// and attaches the undo handler while HandleProjectEvent is set. Finally it leaves the
		/// form blank and disabled until a selection arrives.
		/// </summary>
		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{
			if (apea.Project.ProjectManager.Count == 1)
			{
				InitializeBindings();
			}
		    HandleProjectEvent = true;

            m_projectActive = apea.Project;

		    LockDownForm(true);
		    panelTopLevelClientArea.Visible = true;

		    CommitEdits();
            RedrawForm();

            UndoChangedCount++;

            // This subscription is to the project's own undo manager, in addition to the form
            // model's undo manager. UndoChangedCount counts both.
            apea.Project.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);

			HandleProjectEvent = false;

			SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).Position = -1;
			LockDownForm(false);
			panelTopLevelClientArea.Visible = false;
			Text = SyrofenModelessCollectionFormModel.GetBlankTitle();
			toolBarCollection.Enabled = false;
			toolBarButtonNew.Enabled = false;
			toolBarButtonDelete.Enabled = false;
			panelTopLevelClientArea.Visible = false;

		}

        /// <summary>
        /// Moves the undo handler from the old project to the new one and rebuilds the form. It
        /// then replays the project's current selection. The arguments must be a
        /// ChangedProjectEventArgs, and the project an IDomainProject, or the casts throw.
        /// </summary>
        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            if (apea.Project == null)
                return;

            HandleProjectEvent = true;
            m_projectActive = apea.Project;

            bool boolProjectIsOpen = apea.Project != null && apea.Project.IsOpen;

            LockDownForm(boolProjectIsOpen);
            panelTopLevelClientArea.Visible = boolProjectIsOpen;

            if (boolProjectIsOpen)
            {
                IProject oldproj = ((ChangedProjectEventArgs)apea).OldProject;

                UndoChangedCount--;

                oldproj.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);

                // This call lowers both counters once before RedrawForm's own dispose and
                // initialize pair. That is where the below-zero clamps in DisposeEvents and
                // DisposeEditorModelEvents take effect.
                DisposeEvents();

                CommitEdits();
                RedrawForm();

                UndoChangedCount++;

                apea.Project.UndoManager.UndoChanged += new UndoChangeHandler(HandleUndoChanged);
            }

            HandleProjectEvent = false;

            // A selection with several items goes down the multi-item branch and blanks the form.
            DomainElement_SelectionChanged(this, new DomainSelectionChangedEventArgs(GetCurrentSelectionFromProject((IDomainProject)apea.Project)));
		}

        /// <summary>
        /// Groups the project's selected identifiers by supported type and returns at most one item
        /// per supported type, in the order of SupportedDomainElementTypeIds. If the drawing is
        /// null, the result is empty.
        /// </summary>
        private SelectionSetItemCollection GetCurrentSelectionFromProject(IDomainProject domainProject)
        {
            SelectionSetItemCollection result = new SelectionSetItemCollection();

            if (((IGraphicalProject)domainProject).Drawing == null)
                return result;

            ElementIdentifier[] selectedElementIdentifiers = null;
            IDictionary idCollectionsByElementTypeId = new Hashtable(SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.Count);
            m_FeatureManager.GetSelectedElementIdentifiers(domainProject, out selectedElementIdentifiers);
            // Example: with the selection (3,10), (3,11), (7,5) and only type 3 supported, type 3
            // collects ids {10, 11} and type 7 is dropped.
            foreach (ElementIdentifier selectedFeature in selectedElementIdentifiers)
            {
                if (SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.Contains(selectedFeature.ElementTypeID))
                {
                    if (!idCollectionsByElementTypeId.Contains(selectedFeature.ElementTypeID))
                    {
                        idCollectionsByElementTypeId[selectedFeature.ElementTypeID] = new HmIDCollection(50);
                    }
                    ((HmIDCollection)idCollectionsByElementTypeId[selectedFeature.ElementTypeID]).Add(selectedFeature.ID);
                }
            }

            SelectionSetItem item = null;
            foreach (int itemTypeId in SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds)
            {
                // A type with no selected ids gets null from the Hashtable, and it is left out
                // when the item's Ids is null.
                item = new SelectionSetItem(itemTypeId, (HmIDCollection)idCollectionsByElementTypeId[itemTypeId]);
                if(item.Ids != null)
                    result.Add(item);
            }

            return result;
        }

		/// <summary>
		/// The undo handler is detached only if the closing project still reports itself open. The
		/// project's cached data is removed and the form is left blank and disabled.
		/// </summary>
		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
			HandleProjectEvent = true;

			UndoChangedCount--;

			m_projectActive = null;

			if (apea.Project != null && apea.Project.IsOpen)
			{
				apea.Project.UndoManager.UndoChanged -= new UndoChangeHandler(HandleUndoChanged);
                SyrofenModelessCollectionFormModel.EditorModel(CurrentDomainElementTypeId).Position = -1;
			}

			SyrofenModelessCollectionFormModel.RemoveProjectFromCache(apea.Project);
            CurrentCollectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
			Text = SyrofenModelessCollectionFormModel.GetBlankTitle();
			LockDownForm(false);
			toolBarCollection.Enabled = false;
			toolBarButtonNew.Enabled = false;
			toolBarButtonDelete.Enabled = false;

			HandleProjectEvent = false;

			panelTopLevelClientArea.Visible = false;
		}

		/// <summary>
		/// Loads the saved settings before the base load runs. It then builds a one-item selection
		/// of the current type and its editor's element id, so startup goes through the same path
		/// as a real selection.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.LoadFormSettings();
			base.SyrofenForm_Load(sender, e);

			LockDownForm(true);
			panelTopLevelClientArea.Visible = true;

			SelectionSetItemCollection testItems = new SelectionSetItemCollection();
			testItems.Add(new SelectionSetItem(m_CurrentDomainElementTypeId, new HmIDCollection( new int[] { SyrofenModelessCollectionFormModel.EditorModel(m_CurrentDomainElementTypeId).ElementId } ) ));
			DomainElement_SelectionChanged(this, new DomainSelectionChangedEventArgs(testItems));
		}

		/// <summary>
		/// IsClosing is set first so that saves and refreshes triggered during teardown do nothing.
		/// Ending the grid edit and moving the position to -1 push pending row values before the
		/// commit.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			IsClosing = true;

			if (CurrentCollectionFieldDefinitionControl != null)
			{
				CurrentCollectionFieldDefinitionControl.FlexGridControl.GridEndEdit();
				CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel.Position = -1;
                CurrentCollectionFieldDefinitionControl.HandleLeave();
				CurrentCollectionFieldDefinitionControl.CollectionDomainFieldDefinition.EditorModel.Commit();
			}
			if (CurrentCollectionFieldDefinitionControl != null)
			{
				toolBarButtonNew.Enabled = true;
				toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
			}
			else
			{
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
			}
			base.SaveFormSettings();
			base.SyrofenForm_Closing(sender, e);
		}

		/// <summary>
		/// Reselects the editor's element only after an items-added change, and only while neither
		/// UpdateData nor a project event is in effect. IsModifying is always cleared, so one
		/// items-added change causes at most one reselect.
		/// </summary>
		private void HandleUndoChanged(object aobject, UndoChangedEventArgs e)
		{
			if (IsModifying && !IsDeactivating && !HandleProjectEvent)
			{
				if (CurrentCollectionFieldDefinitionControl != null)
				{
					IDomainElementEditorModel model = (IDomainElementEditorModel)CurrentCollectionFieldDefinitionControl.CollectionDomainFieldDefinition.EditorModel;

					SetNewPosition(model.ElementTypeID, model.ElementId);
					RefreshBoundControls(this, EventArgs.Empty);
				}
			}

			IsModifying = false;
		}

		/// <summary>
		/// Ignored during project events. Only additions mark the form as modifying and trigger a
		/// refresh, but the toolbar state is updated for every change type.
		/// </summary>
		private void EditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (HandleProjectEvent)
				return;

			IsModifying = false;

			if (e.ItemChangeType == ItemChangeType.ItemsAdded)
			{
				IsModifying = true;
				RefreshBoundControls(this, EventArgs.Empty);
			}
			if (CurrentCollectionFieldDefinitionControl != null)
			{
				toolBarButtonNew.Enabled = true;
				toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
			}
			else
			{
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
			}
		}

		/// <summary>
		/// Does the same as EditorModel_ItemsChanged for changes raised by a grid control, without
		/// touching the toolbar.
		/// </summary>
		private void Collection_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (HandleProjectEvent)
				return;

			IsModifying = false;

			if (e.ItemChangeType == ItemChangeType.ItemsAdded)
			{
				IsModifying = true;
				RefreshBoundControls(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Holds IgnoreSave for the length of a continuing global edit, so that Deactivate and
		/// CommitEdits do not save partway through it.
		/// </summary>
		private void FlexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
		{
			if (e.Continue)
			{
				IgnoreSave = true;
			}
		}

		/// <summary>
		/// Releases IgnoreSave only when the edit continued, which matches the set in
		/// FlexGridControl_BeforeGlobalEdit.
		/// </summary>
		private void FlexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			if (e.Continue)
			{
				IgnoreSave = false;
			}
		}
		
		/// <summary>
		/// Saves whenever the tool window loses focus, unless it is closing or a save is
		/// suppressed.
		/// </summary>
		private void SyrofenModelessCollectionForm_Deactivate(object sender, EventArgs e)
		{
			if (IsClosing)
				return;

			if (IgnoreSave)
				return;

			Save();
		}

		/// <summary>
		/// Only making a scenario current refreshes the data. Other scenario change types are
		/// ignored.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
		{
			ScenarioChangeType type = e.ScenarioChangeType;

			if (type == ScenarioChangeType.SetCurrent)
			{
				UpdateData();
			}
		}

		/// <summary>
		/// Keeps the toolbar in step with the current grid's row count after each row move.
		/// </summary>
		private void collectionFieldDefinitionControl_PositionChanged(object aobject, PositionEventArgs apea)
		{
			if (CurrentCollectionFieldDefinitionControl != null)
			{
				toolBarButtonNew.Enabled = true;
				toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
			}
			else
			{
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
			}
		}

		/// <summary>
		/// HandleLeave runs first so the grid leaves its edit state before rows are added or
		/// removed. The Tag strings come from InitializeComponent, and any other tag does nothing.
		/// </summary>
		private void toolBarCollection_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (CurrentCollectionFieldDefinitionControl != null)
			{
                CurrentCollectionFieldDefinitionControl.HandleLeave();
			}

			switch ((string)e.Button.Tag)
			{
				case "New":
					if (CurrentCollectionFieldDefinitionControl != null)
					{
						int position = CurrentCollectionFieldDefinitionControl.AddNew();
						// Assigns the table model position only when AddNew's returned position
						// differs from it.
						if (CurrentCollectionFieldDefinitionControl.CollectionTableModel.Position != position)
						{
							CurrentCollectionFieldDefinitionControl.CollectionTableModel.Position = position;
						}
					}
					break;
				case "Delete":
					if (CurrentCollectionFieldDefinitionControl != null)
					{
						CurrentCollectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
					}
					break;
			}
		}
		#endregion Events

		#region EditorModel Event Registration

		/// <summary>
		/// Hooks each supported type's editor model and then its grid control. Every supported type
		/// must have an entry in the map, or the cast yields null and subscribing throws.
		/// </summary>
		private void InitializeEditorModelEvents()
		{
			InitializeEventsCount++;

			HmIDCollection.IHmIDCollectionEnumerator enumerator = SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.GetEnumerator();

			while(enumerator.MoveNext())
			{
				SyrofenModelessCollectionFormModel.EditorModel(enumerator.Current).ItemsChanged += new ItemsChangedEventHandler(EditorModel_ItemsChanged);
			}

			InitializeCollectionFieldDefinitionControlEvents();
		}

		private void InitializeCollectionFieldDefinitionControlEvents()
		{
			HmIDCollection.IHmIDCollectionEnumerator enumerator = SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.GetEnumerator();

			CollectionFieldDefinitionControl cfdc = null;
			
			while (enumerator.MoveNext())
			{
				cfdc = (CollectionFieldDefinitionControl)m_cfdcByElementTypeMap[enumerator.Current];

				cfdc.ItemsChanged += new ItemsChangedEventHandler(Collection_ItemsChanged);

				cfdc.FlexGridControl.BeforeGlobalEdit += new Framework.Adapting.GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

				cfdc.FlexGridControl.AfterGlobalEdit += new Framework.Adapting.GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
			}
		}

		/// <summary>
		/// Grid control handlers are always removed. Editor models that return null are skipped.
		/// </summary>
		private void DisposeEditorModelEvents()
		{
			InitializeEventsCount--;

			DisposeCollectionFieldDefinitionControlEvents();

			// When the counter drops below 0 here, the editor-model handlers stay attached. Only the
			// grid control handlers are removed.
			if (InitializeEventsCount < 0)
				return;

			HmIDCollection.IHmIDCollectionEnumerator enumerator = SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.GetEnumerator();

			while (enumerator.MoveNext())
			{
				IDomainElementEditorModel editorModel = SyrofenModelessCollectionFormModel.EditorModel(enumerator.Current);

				if (editorModel == null)
					continue;

				editorModel.ItemsChanged -= new ItemsChangedEventHandler(EditorModel_ItemsChanged);
			}
		}

		/// <summary>
		/// Needs a map entry for every supported type, just as the matching subscribe method does.
		/// </summary>
		private void DisposeCollectionFieldDefinitionControlEvents()
		{
			HmIDCollection.IHmIDCollectionEnumerator enumerator = SyrofenModelessCollectionFormModel.SupportedDomainElementTypeIds.GetEnumerator();

			CollectionFieldDefinitionControl cfdc = null;

			while (enumerator.MoveNext())
			{
				cfdc = (CollectionFieldDefinitionControl)m_cfdcByElementTypeMap[enumerator.Current];

				cfdc.ItemsChanged -= new ItemsChangedEventHandler(Collection_ItemsChanged);

				cfdc.FlexGridControl.BeforeGlobalEdit -= new Framework.Adapting.GlobalEditEventHandler(FlexGridControl_BeforeGlobalEdit);

				cfdc.FlexGridControl.AfterGlobalEdit -= new Framework.Adapting.GlobalEditEventHandler(FlexGridControl_AfterGlobalEdit);
			}
		}
		#endregion EditorModel Event Registration

		#region Helper Funcitons

		/// <summary>
		/// Save already checks IgnoreSave but not IsClosing. The IsClosing check here stops
		/// selection changes made during closing from saving again.
		/// </summary>
		private void CommitEdits()
		{
			if (IgnoreSave)
				return;

			if (IsClosing)
				return;

			Save();
		}

		/// <summary>
		/// Records the window location, the window size and the current grid's size, then hides the
		/// form. It disposes and rebuilds every control in the top-level panel. The finally block
		/// restores location and size and shows the form even if the rebuild throws. A current grid
		/// control must exist, because its size is read first.
		/// </summary>
		private void RedrawForm()
		{
			Point modelessFormLocation = Location;
			Size modelelssFormSize = this.Size;
			Size currentCfdcSize = CurrentCollectionFieldDefinitionControl.Size;

			this.Hide();

			try
			{
				SaveFormSettings();
				DisposeEvents();

				// The controls are copied into an ArrayList first, because disposing a child
				// removes it from the Controls collection being enumerated.
				foreach (System.Windows.Forms.Control c in new ArrayList(panelTopLevelClientArea.Controls))
				{
					if (c != null)
					{
						c.Dispose();
					}
				}
				panelTopLevelClientArea.Controls.Clear();

				InitializeComponent();

				InitializeBindings();
				InitializeVisually();
				InitializeText();
				InitializeEvents(); // wires again the events DisposeEvents took off above

				LoadFormSettings();
			}
			finally
			{
				Location = modelessFormLocation;
				Show();
				Size = modelelssFormSize;

				ResumeLayout(true);

				// The rebuild creates a new designer control, so it is hidden and sent to the back
				// again.
				collectionFieldDefinitionControl.Visible = false;
				collectionFieldDefinitionControl.SendToBack();

				CurrentCollectionFieldDefinitionControl.Size = currentCfdcSize;
			}
		}

		/// <summary>
		/// Sets IsDeactivating so that later undo changes do not reselect. It then resets the
		/// toolbar and refreshes the current grid.
		/// </summary>
		public void UpdateData()
		{
			IsModifying = false;
			IsDeactivating = true;

			if (CurrentCollectionFieldDefinitionControl != null)
			{
				toolBarCollection.Enabled = true;
				toolBarButtonNew.Enabled = true;
				toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
				RefreshBoundControls(this, EventArgs.Empty);
			}
			else
			{
				toolBarCollection.Enabled = false;
				toolBarButtonNew.Enabled = false;
				toolBarButtonDelete.Enabled = false;
			}
		}

		/// <summary>
		/// Ignores negative ids. Otherwise it builds a one-item selection and runs the normal
		/// selection path, including the commit of pending edits.
		/// </summary>
		public void SetNewPosition(int elementTypeId, int newId)
		{
			if (newId > -1)
			{
				SelectionSetItemCollection items = new SelectionSetItemCollection();
				HmIDCollection ids = new HmIDCollection(1);
				ids.Add(newId);

				SelectionSetItem item = new SelectionSetItem(elementTypeId, ids);
				items.Add(item);
				DomainElement_SelectionChanged(this, new DomainSelectionChangedEventArgs(items));
			}
		}

		/// <summary>
		/// IsClosing is held for the whole save, so RefreshBoundControls and CommitEdits triggered
		/// by nested events do nothing. The finally block clears it and refreshes once, even on the
		/// early return.
		/// </summary>
		public void Save()
		{
			if (IgnoreSave)
				return;

			IsClosing = true;

			try
			{
				if (CurrentCollectionFieldDefinitionControl == null)
					return;
				
				CurrentCollectionFieldDefinitionControl.FlexGridControl.GridEndEdit();

				if (CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel != null)
				{
					// Moving to -1 and back forces the grid to leave the current row and push its
					// values. For example, row 3 goes to -1 and then back to 3.
					int currentPosition = CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel.Position;
					CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel.Position = -1;
					CurrentCollectionFieldDefinitionControl.FlexGridControl.TableModel.Position = currentPosition;
					CurrentCollectionFieldDefinitionControl.HandleLeave();

					CurrentCollectionFieldDefinitionControl.CollectionDomainFieldDefinition.EditorModel.Commit();
					
					if (CurrentCollectionFieldDefinitionControl != null)
					{
						toolBarCollection.Enabled = true;
						toolBarButtonNew.Enabled = true;
						toolBarButtonDelete.Enabled = CurrentCollectionFieldDefinitionControl.CollectionTableModel.Count > 0;
					}
					else
					{
						toolBarCollection.Enabled = false;
						toolBarButtonNew.Enabled = false;
						toolBarButtonDelete.Enabled = false;
					}
				}
			}

			finally
			{
				IsClosing = false;
				RefreshBoundControls(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Exposes the name of the model's collection field, which InitializeBindings uses to find
		/// each grid's field definition.
		/// </summary>
		public string CollectionFieldName
		{
			get
			{
				return SyrofenModelessCollectionFormModel.CollectionFieldName;
			}
		}

		#endregion Helper Funcitons


       
    }
}
