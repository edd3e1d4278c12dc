/*
 * Runs a dialog where the user adds, renames, deletes and edits the annotation definitions of an
 * element symbology: a list view on one side picks the current definition, and a properties user
 * control edits it through a shared editor model. On opening, the form snapshots every existing
 * definition into an edit memento keyed by annotation ID, so later edits are applied against the
 * state the definition had before. Definitions created with New are tracked as added, edited ones
 * as unapplied (both keyed by element id), and deletions are queued; all of these are only sent to
 * the form model by Apply or OK. Apply commits the current definition, OK removes queued deletions
 * and applies every unapplied definition, and Cancel restores the manager state captured at
 * binding time or after the latest apply.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Forms.Components;


namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Flexibly formats symbology annotations.
	/// </summary>
	public class AnnotationPropertiesForm : SyrofenForm
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Container components = null;
		private Syrofen.Mapping.Forms.Components.ElementSymbologyAnnotationsListViewControl listViewControlAnnotations;
		private ToolBar toolBar1;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonDelete;
		private ToolBarButton toolBarButtonRename;
		private Button buttonOK;
		private Button buttonHelp;
		private Button buttonApply;
		private Button buttonCancel;
		private Splitter splitter;
		private AnnotationPropertiesUserControl annotationPropertiesUserControl;
		/// <summary>
		/// Taken from the form model in the constructor and handed to AddElement whenever New
		/// creates a definition.
		/// </summary>
		private ElementSymbologyTreeNodeModel m_ParentNodeModel;
		/// <summary>
		/// Element ids created with New but not yet added to the model, used as a set (key equals
		/// value); ApplyAnnotation calls AddAnnotation for these instead of applying edits, then
		/// drops the id.
		/// </summary>
		private IDictionary m_AddedAnnotations = new System.Collections.Hashtable();
		/// <summary>
		/// Element ids whose edits have not been applied yet, filled by New and by ItemsChanged;
		/// the OK loop applies only definitions whose id is here, and Apply removes the current
		/// one.
		/// </summary>
		private IDictionary m_UnappliedAnnotations = new System.Collections.Hashtable();
		/// <summary>
		/// Definitions deleted in the list but not yet removed from the model;
		/// RemoveApplicableAnnotationDefinitions sends them to the form model and clears the list.
		/// </summary>
		private ArrayList m_RemovedAnnotationDefinitions = new ArrayList();
		private Panel panelOuter;
		/// <summary>
		/// Set by OK when a definition fails validation, so SyrofenForm_Closing cancels the close
		/// that buttonOK's DialogResult would otherwise cause; it stays set until OK or Cancel
		/// resets it.
		/// </summary>
		private bool m_boolCancelClose;
		/// <summary>
		/// One edit memento per AnnotationID; filled for every existing definition in the
		/// constructor and lazily by GetAnnotationState, then passed to ApplyAnnotationEdits as the
		/// before-state.
		/// </summary>
		private Dictionary<int, ElementSymbologyAnnotationDefinitionEditMemento> m_annotationIdToStateMap = new Dictionary<int, ElementSymbologyAnnotationDefinitionEditMemento>();
		private ElementSymbologyUserControlModel m_ElementSymbologyUserControlModel;


		#region Constructors
		/// <summary>
		/// Builds a new instance of AnnotationPropertiesForm.
		/// </summary>
		public AnnotationPropertiesForm(AnnotationPropertiesFormModel aModel, ElementSymbologyUserControlModel userControlModel)
			: base(aModel)
		{
			// AnnotationPropertiesFormModel casts FormModel, so this relies on base(aModel) having
			// stored the model first.
			m_ParentNodeModel = AnnotationPropertiesFormModel.ParentNodeModel;
			m_ElementSymbologyUserControlModel = userControlModel;

			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The list view model is assigned before the next line, which reads it back and casts
			// it to the editor model type the user control expects.
			listViewControlAnnotations.ListViewModel = this.ElementSymbologyAnnotationDefinitionEditorModel.ListViewEditorModel;

			annotationPropertiesUserControl.SetListViewEditorModel((ElementSymbologyAnnotationDefinitionListViewEditorModel)listViewControlAnnotations.ListViewModel);
			annotationPropertiesUserControl.LoadUserControl(AnnotationPropertiesFormModel.AnnotationPropertiesUserControlModel);

			InitializeHelpEx(buttonHelp, AnnotationPropertiesFormModel.HelpId);
			ElementSymbologyAnnotationDefinitionEditorModel.Commit();

			// Runs after Commit and before any user edit, so the mementos hold the definitions as
			// they were when the dialog opened.
			CacheAnnotationState();
		}
		#endregion


		/// <summary>
		/// The container may be created later by InitializeVisually to own the toolbar image list,
		/// so it is disposed here with the form.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing == true && components != null)
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationPropertiesForm));
            this.listViewControlAnnotations = new Syrofen.Mapping.Forms.Components.ElementSymbologyAnnotationsListViewControl();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.splitter = new System.Windows.Forms.Splitter();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.annotationPropertiesUserControl = new Syrofen.Mapping.Forms.Components.AnnotationPropertiesUserControl();
            this.panelOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonApply, ((bool)(resources.GetObject("buttonApply.ShowHelp"))));
            // 
            // listViewControlAnnotations
            // 
            this.listViewControlAnnotations.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlAnnotations, "listViewControlAnnotations");
            this.listViewControlAnnotations.ListViewLargeImageList = null;
            this.listViewControlAnnotations.ListViewModel = null;
            this.listViewControlAnnotations.ListViewSmallImageList = null;
            this.listViewControlAnnotations.Name = "listViewControlAnnotations";
            this.listViewControlAnnotations.OverrideDoubleClick = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlAnnotations, ((bool)(resources.GetObject("listViewControlAnnotations.ShowHelp"))));
            this.listViewControlAnnotations.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlAnnotations_ConfirmDeleteRequested);
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonRename});
            this.toolBar1.Divider = false;
            this.toolBar1.Name = "toolBar1";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBar1, ((bool)(resources.GetObject("toolBar1.ShowHelp"))));
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Tag = "New";
            // 
            // toolBarButtonDelete
            // 
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // toolBarButtonRename
            // 
            this.toolBarButtonRename.Name = "toolBarButtonRename";
            this.toolBarButtonRename.Tag = "Rename";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            // 
            // panelOuter
            // 
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Controls.Add(this.annotationPropertiesUserControl);
            this.panelOuter.Controls.Add(this.splitter);
            this.panelOuter.Controls.Add(this.listViewControlAnnotations);
            this.panelOuter.Name = "panelOuter";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
            // 
            // annotationPropertiesUserControl
            // 
            resources.ApplyResources(this.annotationPropertiesUserControl, "annotationPropertiesUserControl");
            this.annotationPropertiesUserControl.SyrofenContainerControlModel = null;
            this.annotationPropertiesUserControl.Name = "annotationPropertiesUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this.annotationPropertiesUserControl, ((bool)(resources.GetObject("annotationPropertiesUserControl.ShowHelp"))));
            this.annotationPropertiesUserControl.UserInterfaceUpdated += new System.EventHandler(this.annotationPropertiesUserControl_UserInterfaceUpdated);
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.Name = "splitter";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitter, ((bool)(resources.GetObject("splitter.ShowHelp"))));
            this.splitter.TabStop = false;
            // 
            // AnnotationPropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonApply);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnnotationPropertiesForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.panelOuter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

        private void listViewControlAnnotations_ConfirmDeleteRequested(object sender, CancelEventArgs e)
        {
            // Cancel is set from the list control's stored delete prompt.
            e.Cancel = listViewControlAnnotations.StandardStoredConfirmationDeletePromptHandler();
        }

		#region Public Properties

		/// <summary>
		/// Read by ApplyAnnotation to decide whether Apply also updates annotation offsets.
		/// </summary>
		public bool OffsetChecked
		{
			get { return annotationPropertiesUserControl.OffsetChecked; }
		}

		public bool MultiplierChecked
		{
			get { return annotationPropertiesUserControl.MultiplierChecked; }
		}

		#endregion

		#region Protected Properties

		#region Protected Overridden Methods

		#region Initializations

		/// <summary>
		/// Every subscription here has a matching removal in DisposeEvents; removing with a new
		/// delegate works because delegates compare by target and method, so both lists must be
		/// changed together.
		/// </summary>
		protected override void InitializeEvents()
		{
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);

			listViewControlAnnotations.ListView.MouseUp += new MouseEventHandler(this.listViewControlAnnotations_MouseUp);
			listViewControlAnnotations.PositionChanged += new PositionChangeHandler(this.listViewControlAnnotations_PositionChanged);

			ElementSymbologyAnnotationDefinitionEditorModel.PositionChanged += new PositionChangeHandler(this.ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged);

			listViewControlAnnotations.ListView.AfterLabelEdit += new LabelEditEventHandler(this.ListView_AfterLabelEdit);
			ElementSymbologyAnnotationDefinitionEditorModel.FormatChanged += new FormatChangeHandler(this.ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged);
			ElementSymbologyAnnotationDefinitionEditorModel.ItemsChanged += new ItemsChangedEventHandler(ElementSymbologyAnnotationDefinitionEditorModel_ItemsChanged);
		}

		protected override void InitializeVisually()
		{
			// Creating the container here lets the image list below be disposed through Dispose.
			if(components == null) components = new Container();
			
			ImageList imageList1 = new ImageList(this.components);

			toolBar1.ImageList = imageList1;
			
			// ImageIndex values follow the Add order: new is 0, delete is 1, rename is 2;
			// reordering the Add calls requires changing the indices.
			imageList1.Images.Add((System.Drawing.Icon) GraphicResourceManager.Current["new"]);
			toolBarButtonNew.ImageIndex = 0;

			imageList1.Images.Add((System.Drawing.Icon) GraphicResourceManager.Current["delete"]);
			toolBarButtonDelete.ImageIndex = 1;
			
			imageList1.Images.Add((System.Drawing.Icon) GraphicResourceManager.Current["rename"]);
			toolBarButtonRename.ImageIndex = 2;

			this.Icon = (System.Drawing.Icon) GraphicResourceManager.Current["annotation"];
		}

		protected override void InitializeText()
		{
			toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			toolBarButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonHelp.Text = TextManager.Current["&Help"];
			buttonApply.Text = TextManager.Current["&Apply"];
			buttonCancel.Text = TextManager.Current["Cancel"];
			this.Text = TextManager.Current["AnnotationProperties"];
		}

		#endregion

		#region Dispose

		protected override void DisposeEvents()
		{
			this.buttonApply.Click -= new System.EventHandler(this.buttonApply_Click);
			this.buttonOK.Click -= new System.EventHandler(this.buttonOK_Click);
			this.buttonCancel.Click -= new System.EventHandler(this.buttonCancel_Click);

			this.toolBar1.ButtonClick -= new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);

			listViewControlAnnotations.ListView.MouseUp -= new MouseEventHandler(this.listViewControlAnnotations_MouseUp);
			listViewControlAnnotations.PositionChanged -= new PositionChangeHandler(this.listViewControlAnnotations_PositionChanged);

			ElementSymbologyAnnotationDefinitionEditorModel.PositionChanged -= new PositionChangeHandler(this.ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged);

			listViewControlAnnotations.ListView.AfterLabelEdit -= new LabelEditEventHandler(this.ListView_AfterLabelEdit);
			ElementSymbologyAnnotationDefinitionEditorModel.FormatChanged -= new FormatChangeHandler(this.ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged);
			ElementSymbologyAnnotationDefinitionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ElementSymbologyAnnotationDefinitionEditorModel_ItemsChanged);
		}

		#endregion

		#region Bind / Refresh Controls

		/// <summary>
		/// The captured state is what buttonCancel_Click restores; ApplyAnnotation captures again
		/// after each apply, so Cancel only reverts changes made since the last Apply.
		/// </summary>
		protected override void InitializeBindings()
		{
			ElementSymbologyAnnotationDefinitionEditorModel.CaptureManagerState();
		}

		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
		}

		private void CacheAnnotationState()
		{
			// Walks every definition held by the symbology's manager and snapshots each into the
			// map.
			ElementListManagerElementCollection annotationDefinitions = m_ElementSymbologyUserControlModel.ElementSymbologyAnnotationDefinitionManager.Elements();
			for (int i = 0; i < annotationDefinitions.Count; i++)
			{
				this.CacheAnnotationState((ElementSymbologyAnnotationDefinition)annotationDefinitions[i]);
			}
		}

		private void CacheAnnotationState(ElementSymbologyAnnotationDefinition annotationDefinition)
		{
			ElementSymbologyAnnotationDefinitionEditMemento memento = new ElementSymbologyAnnotationDefinitionEditMemento();
			annotationDefinition.InitializeEditMemento(memento);

			// Dictionary.Add throws ArgumentException for an ID already present, so callers must
			// not cache the same AnnotationID twice.
			m_annotationIdToStateMap.Add(annotationDefinition.AnnotationID, memento);
		}

		/// <summary>
		/// Returns the cached before-state for a definition, creating one from its current values
		/// when its ID has not been cached yet.
		/// </summary>
		private ElementSymbologyAnnotationDefinitionEditMemento GetAnnotationState(ElementSymbologyAnnotationDefinition annotationDefinition)
		{
			if (!m_annotationIdToStateMap.ContainsKey(annotationDefinition.AnnotationID))
			{
				this.CacheAnnotationState(annotationDefinition);
			}

			return m_annotationIdToStateMap[annotationDefinition.AnnotationID];
		}

		#endregion

		#region Open / Close Form

		private void quickAttributeSelectionUserControl_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
		{
			FieldNameProperties fieldNameProperties = null;

			// The field's runtime type picks the FieldNameProperties wrapper, checked in this
			// order with the first match winning; a field of none of these types leaves null,
			// which is still written to the FieldName binding.
			if (e.Field is ModelingElementFieldBase)
			{
				fieldNameProperties = new ModelingElementFieldNameProperties((ModelingElementFieldBase)e.Field);
			}
			else if (e.Field is DomainElementFieldBase)
			{
				fieldNameProperties = new DomainElementFieldNameProperties((DomainElementFieldBase)e.Field);
			}
			else if (e.Field is DomainElementReadOnlyFieldBase)
			{
				fieldNameProperties = new DomainElementFieldNameProperties((DomainElementReadOnlyFieldBase)e.Field);
			}
			else if (e.Field is ResultFieldBase)
			{
				fieldNameProperties = new ResultFieldNameProperties((ResultFieldBase)e.Field);
			}

			((IBindingFieldDefinition)AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel.FieldDefinitionNamed("FieldName")).Value = fieldNameProperties;

			RefreshBoundControls(this, EventArgs.Empty);
		}
		#endregion

		#endregion

		#endregion

		#region Private Properties

		#region Form Display Model

		private AnnotationPropertiesFormModel AnnotationPropertiesFormModel
		{
			get
			{
				// Throws InvalidCastException if the form was built with a model of another type.
				return (AnnotationPropertiesFormModel)this.FormModel;
			}
		}

		private ElementSymbologyAnnotationDefinitionEditorModel ElementSymbologyAnnotationDefinitionEditorModel
		{
			get
			{
				return AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel;
			}
		}

		#endregion

		private void UpdateCheckBoxes()
		{
		}

		/// <summary>
		/// Applies the current definition: a newly added one is inserted into the model, an
		/// existing one has its edits applied against its memento.
		/// ignoreOffsetsAndInitialMultipliers is false from Apply and true from OK, so only Apply
		/// updates offsets and heights.
		/// </summary>
		private void ApplyAnnotation(bool ignoreOffsetsAndInitialMultipliers)
		{
			Cursor.Current = Cursors.WaitCursor;
			AnimationFormManager.Current.StartAnimation(TextManager.Current["ApplyingAnnotations"], this);
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
			// True only when no feature update batch is active yet, so this call opens and closes
			// its own batch and leaves an outer batch untouched.
			bool bUpdateFeaturesActive = !annotationEditorModel.IsUpdateFeaturesActive();
			if (bUpdateFeaturesActive) annotationEditorModel.BeginUpdateFeatures();
			try
			{
				int nElementId = annotationEditorModel.ElementId;

				// The memento is cached right after AddAnnotation, once the definition exists in
				// the model, and the id is removed so a later Apply treats it as an edit.
				if (m_AddedAnnotations.Contains(nElementId))
				{
					annotationEditorModel.AddAnnotation();
					this.CacheAnnotationState(annotationEditorModel.CurrentAnnotationDefinition);
					this.AnnotationPropertiesFormModel.ApplyAnnotationDefinition(annotationEditorModel.CurrentAnnotationDefinition, m_ElementSymbologyUserControlModel);
					m_AddedAnnotations.Remove(nElementId);
					UpdateCheckBoxes();
				}
				else
				{
					this.AnnotationPropertiesFormModel.ApplyAnnotationEdits(
						annotationEditorModel.CurrentAnnotationDefinition, 
						m_ElementSymbologyUserControlModel,
						this.GetAnnotationState(annotationEditorModel.CurrentAnnotationDefinition));

					if (!ignoreOffsetsAndInitialMultipliers && this.OffsetChecked) annotationEditorModel.UpdateAnnotationOffset(); // baggage from deep labeling
					if (!ignoreOffsetsAndInitialMultipliers && this.MultiplierChecked) annotationEditorModel.UpdateAnnotationHeight(); // baggage from deep labeling
				}
                // Recapturing here moves the point Cancel restores to, so applied changes survive
                // a later Cancel.
                annotationEditorModel.CaptureManagerState();
			}
			finally
			{
				// The finally block closes the batch and stops the wait animation even when
				// applying throws.
				if (bUpdateFeaturesActive) annotationEditorModel.EndUpdateFeatures(true);
				AnimationFormManager.Current.StopAnimation();
				Cursor.Current = Cursors.Default;
			}
		}

		private void RemoveApplicableAnnotationDefinitions()
		{
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel;
			// Queued deletions are sent only when an editor model exists, but the queue is cleared
			// in either case.
			if (annotationEditorModel != null) AnnotationPropertiesFormModel.RemoveAnnotationDefinitions(m_RemovedAnnotationDefinitions, m_ElementSymbologyUserControlModel);
			m_RemovedAnnotationDefinitions.Clear();
		}

		private void DeleteCurrentAnnotationDefinition()
		{
			// Does nothing when no list item is selected; under a test run the confirmation prompt
			// is skipped, and answering No leaves everything unchanged.
			if (listViewControlAnnotations.ListView.SelectedIndices.Count > 0)
			{
				if (!TestUnitPermission.IsTestUnitRunning())
				{
					DialogResult result = MessageBoxLibrary.ShowQuestion(this, 
						TextManager.Current["deleteItemQuestion", AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel.CurrentAnnotationDefinition.Label], 
						TextManager.Current["deleteItemQuestionCaption"]);
					if (result == DialogResult.No) return;
				}

				m_RemovedAnnotationDefinitions.Add(AnnotationPropertiesFormModel.ElementSymbologyAnnotationDefinitionEditorModel.CurrentAnnotationDefinition);

				// The id of the deleted definition is dropped from the pending maps.
				int nElementId = ElementSymbologyAnnotationDefinitionEditorModel.ElementId;
				((ElementSymbologyAnnotationDefinitionListViewEditorModel)listViewControlAnnotations.ListViewModel).RemoveElement();
				m_AddedAnnotations.Remove(nElementId);
				m_UnappliedAnnotations.Remove(nElementId);
				RefreshBoundControls(this, new EventArgs());
				// Calling the position handler directly moves the editor model to the new list
				// position and disables Apply and the edit controls when the list has become
				// empty.
				listViewControlAnnotations_PositionChanged(this, new PositionEventArgs(this.listViewControlAnnotations.ListViewModel.Position));
			}
		}

		#endregion

		#region Private Methods

		#region Event Handlers

		/// <summary>
		/// Handler of the form load event.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			if (!TestUnitPermission.IsTestUnitRunning()) 
			{
				// Saved bounds are restored only when the settings contain an entry for the list
				// control, which SyrofenForm_Closing writes on every close outside test runs.
				FormSettingsStorageElement formSettings = FormModel.LoadFormSettings();
				
				if (formSettings.Controls.Contains(listViewControlAnnotations.Name)) 
				{
					Location = new Point(formSettings.Left, formSettings.Top);
					Size = new Size(formSettings.Width, formSettings.Height);
					ControlSettingsElement listControl = formSettings.GetControl(listViewControlAnnotations.Name);
					
					listViewControlAnnotations.Width = listControl.Width;
					
					// if form moved off-screen, move it to default Screen location
					if (!IsOnScreen(Location)) 
					{
						Location = new Point(Screen.PrimaryScreen.WorkingArea.Left, 
							Screen.PrimaryScreen.WorkingArea.Top);
					}
				}
			}
			base.SyrofenForm_Load (sender, e);
		}

		/// <summary>
		/// Places listViewControlAnnotations to application settings before closing.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// A close pending after a failed OK validation is cancelled before the base handler or
			// the settings save runs.
			if (!TestUnitPermission.IsTestUnitRunning() && m_boolCancelClose)
			{
				e.Cancel = true;
				return;
			}
			base.SyrofenForm_Closing(sender, e);
			if (!TestUnitPermission.IsTestUnitRunning()) 
			{
				// The list view's width is stored so the next load restores the splitter position
				// along with the form bounds.
				ControlSettingsElement listControl = new ControlSettingsElement (
					listViewControlAnnotations.Name, 
					listViewControlAnnotations.Left,
					listViewControlAnnotations.Top,
					listViewControlAnnotations.Width,
					listViewControlAnnotations.Height);
		
				FormModel.FormSettings.AddControl(listControl);
				FormModel.SaveFormSettings (Left, Top, Width, Height, false);
			}
		}

		private void listViewControlAnnotations_MouseUp(object sender, MouseEventArgs e)
		{
			// A new context menu with Delete and Rename replaces the previous one on every mouse
			// up over the list.
			ContextMenu aMenu = new ContextMenu();
			aMenu.MenuItems.Add(TextManager.Current["hmf.menu.AnnotationPropertiesFormListViewControlAnnotationsMouseUpDelete"],
				new System.EventHandler (this.HandleClickMenuDelete));
			aMenu.MenuItems.Add(TextManager.Current["hmf.menu.AnnotationPropertiesFormListViewControlAnnotationsMouseUpRename"],
				new System.EventHandler (this.HandleClickMenuRename));
			listViewControlAnnotations.ListView.ContextMenu = aMenu;
		}

		private void HandleClickMenuRename(object sender, EventArgs e)
		{
			listViewControlAnnotations.RenameFocusedItem();
		}

		private void HandleClickMenuDelete(object sender, EventArgs e)
		{
			DeleteCurrentAnnotationDefinition();
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			// Validation is skipped under a test run; otherwise nothing happens when the user
			// control reports invalid input.
			if (TestUnitPermission.IsTestUnitRunning() || annotationPropertiesUserControl.IsValid())
			{
				RemoveApplicableAnnotationDefinitions();
				ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
				// EndEdit commits the control's pending edits before applying, and BeginEdit
				// afterwards resumes editing the same definition.
				annotationEditorModel.EndEdit();
				ApplyAnnotation(false);
				m_UnappliedAnnotations.Remove(annotationEditorModel.ElementId);
				annotationEditorModel.BeginEdit();
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Removes queued deletions, then applies each unapplied definition in list order,
			// moving the editor model to it so the user control validates that definition. The
			// loop stops at the first invalid one, leaving it selected. Example: three definitions
			// with unapplied ids at positions 1 and 2, where position 2 is invalid: position 1 is
			// applied, position 2 fails, the warning shows and the close is cancelled.
			Cursor.Current = Cursors.WaitCursor;
			AnimationFormManager.Current.StartAnimation(TextManager.Current["ApplyingAnnotations"], this);

			RemoveApplicableAnnotationDefinitions();
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
			annotationEditorModel.EndEdit();
			bool boolValidAnnotations = true;
			m_boolCancelClose = false;
			bool boolApplySuccessful = false;
			for (int i = 0; i < annotationEditorModel.Count; ++i)
			{
				int nElementId = annotationEditorModel.ElementIdAt(i);
				if (m_UnappliedAnnotations.Contains(nElementId))
				{
                    annotationEditorModel.Position = i;
					// Set as soon as any unapplied definition is reached, even one that then
					// fails, so the user control is refreshed whenever the loop moved the
					// position.
					boolApplySuccessful = true;
					if (TestUnitPermission.IsTestUnitRunning() || annotationPropertiesUserControl.IsValid())
					{
						ApplyAnnotation(true);
					}
					else
					{
						boolValidAnnotations = false;
						m_boolCancelClose = true;
						break;
					}
				}
			}
			AnimationFormManager.Current.StopAnimation();
			Cursor.Current = Cursors.Default;
			// Close runs only when every unapplied definition passed; otherwise the DialogResult
			// close is cancelled through m_boolCancelClose.
			if (boolValidAnnotations) Close();
			else
			{
				if (boolApplySuccessful) annotationPropertiesUserControl.RefreshUserControl();
				ShowWarning(TextManager.Current["MustSpecifyFieldForAnnotation"]);
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			m_boolCancelClose = false;
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
			// Queued deletions and unapplied edits are discarded; the manager goes back to the
			// state captured at binding time or after the latest apply.
			annotationEditorModel.RestoreManagerState();
			this.Close();
		}

		/// <summary>
		/// Performs actions for the toolBar buttons (New, Delete, and Rename).
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The cases must match the Tag strings set on the toolbar buttons in
			// InitializeComponent; any other tag is ignored.
			switch((string)e.Button.Tag)
			{
				case "New":
				{
					// AddElement returns the new definition's index, which is used below to look
					// up its element id and mark it as both added and unapplied.
					int nIndex = ((ElementSymbologyAnnotationDefinitionListViewEditorModel)listViewControlAnnotations.ListViewModel).AddElement(m_ParentNodeModel);					
					
					listViewControlAnnotations.Invalidate();
					annotationPropertiesUserControl.UpdateFieldName(listViewControlAnnotations.ListViewModel);

					listViewControlAnnotations.RefreshListView(listViewControlAnnotations.ListViewModel.Position, 0);
					int nElementId = ElementSymbologyAnnotationDefinitionEditorModel.ElementIdAt(nIndex);
					m_AddedAnnotations[nElementId] = nElementId;
					m_UnappliedAnnotations[nElementId] = nElementId;
					UpdateCheckBoxes();
					break;
				}
				case "Rename":
				{
					listViewControlAnnotations.RenameFocusedItem();
					break;
				}
				case "Delete":
				{
					DeleteCurrentAnnotationDefinition();
					break;
				}
				default:
				{
					break;
				}
			}
		}

		private void listViewControlAnnotations_PositionChanged(object aobject, PositionEventArgs apea)
		{
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
			// The real position is stepped down until it is below the editor model's count, for
			// example 4 with a count of 3 becomes 2, and an empty model gives -1.
			int nPosition = ((ElementSymbologyAnnotationDefinitionListViewEditorModel)listViewControlAnnotations.ListViewModel).GetRealPosition();
			for (; nPosition >= annotationEditorModel.Count; --nPosition);
			// EndEdit before moving commits pending edits to the previously selected definition,
			// and BeginEdit starts editing the new one.
			annotationEditorModel.EndEdit();
			annotationEditorModel.Position = nPosition;
			annotationEditorModel.BeginEdit();

			// An empty list disables Apply and the property controls.
			bool boolValidAnnotations = listViewControlAnnotations.ListViewModel.Count > 0;
			this.buttonApply.Enabled = boolValidAnnotations;
			annotationPropertiesUserControl.EnableUserControlItems(boolValidAnnotations);
			UpdateCheckBoxes();
			annotationPropertiesUserControl.RefreshUserControl();
		}

		private void ElementSymbologyAnnotationDefinitionEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			RefreshBoundControls(aobject, apea);
		}

		private void ListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			ElementSymbologyAnnotationDefinitionEditorModel annotationEditorModel = ElementSymbologyAnnotationDefinitionEditorModel;
			ElementSymbologyAnnotationDefinitionListViewEditorModel editorModel = (ElementSymbologyAnnotationDefinitionListViewEditorModel)listViewControlAnnotations.ListViewModel;
			((IBindingFieldDefinition)annotationEditorModel.FieldDefinitionNamed("Label")).Value = ((IBindingFieldDefinition)editorModel.FieldDefinitionNamed("Label")).Value;
		}

		private void ElementSymbologyAnnotationDefinitionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(aobject, afea);
		}

		private void ElementSymbologyAnnotationDefinitionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Any item change marks the current definition as unapplied, so OK applies it.
			int nElementId = ElementSymbologyAnnotationDefinitionEditorModel.ElementId;
			if (!m_UnappliedAnnotations.Contains(nElementId)) m_UnappliedAnnotations[nElementId] = nElementId;
		}
		#endregion

		private void annotationPropertiesUserControl_UserInterfaceUpdated(object sender, EventArgs e)
		{
			// Redraws the current list row so values changed in the user control show in the list.
			listViewControlAnnotations.RefreshListView(listViewControlAnnotations.ListViewModel.Position, 0);
			this.RefreshBoundControls(this, EventArgs.Empty);
		}

		#endregion
	}
}
