/*
 * Hosts a property grid for the selected model element, with a find box, a zoom box and
 * upstream/downstream navigation drop-down buttons above it. The Find button, Enter in the find
 * box and picking a most-recently-used entry all go through ZoomToSelectedElement, which searches
 * the current data set by label and falls back to a numeric element ID. When the grid's editor
 * model changes, PropertyGridControl_PropertyEditorModelChanged reloads customizations and raises
 * PropertyGridNavigated. If navigation is supported, it then raises the two NavigationChanged
 * events so listeners can supply upstream and downstream IDs, and fills the drop-downs from the
 * model. Four flags gate this flow: IsLockedDown, ProcessNavigation, Override and
 * RefreshingMRUList. Handlers attached in InitializeEvents are detached in DisposeEvents.
 */
namespace Syrofen.Mapping.Forms.Components
{
	using System;
	using System.Xml.Xsl;
	using System.Xml.XPath;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Globalization;

	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.Support.User;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;


	using Syrofen.Framework.Windows.Forms;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Adapting;

	using Syrofen.Mapping.Application;
	using Syrofen.Mapping.Support;

	/// <summary>
	/// Summary description for PropertyGridUserControl.
	/// </summary>
	public class PropertyGridUserControl: DrawingNavigationUserControlBase
    {
		#region Designer Variables
 
        private System.Windows.Forms.Panel panelSelectionSet;
        private ComboBoxEx comboBoxZoom;
		private ComboBoxEx comboBoxFind;
		private CheckBox checkBoxAddToSelection;
        private PropertyGridControl propertyGridControl;
		private ToolStripEx toolStripFind;
		private ToolStripButton toolStripButtonFind;
		private ToolStripButton toolStripButtonHelp;
		private ToolStripEx toolStripNavigation;
		private ToolStripDropDownButton toolStripButtonUpstream;
		private ToolStripDropDownButton toolStripButtonDownstream;
		private System.ComponentModel.Container components = null;

		#endregion
 
		#region Events

		public event PropertyGridNavigationHandler PropertyGridNavigated;
		public event PropertyGridNavigationChangedHandler PropertyGridUpstreamNavigationChanged;
		public event PropertyGridNavigationChangedHandler PropertyGridDownstreamNavigationChanged;

		#endregion

		#region Private Variables

		/// <summary>
		/// True only while RefreshMRUList rebinds the find combo's DataSource.
		/// comboBoxFind_SelectedIndexChanged checks it so that selection changes raised by
		/// rebinding do not start a search.
		/// </summary>
		private bool m_refreshingMRUList = false;
		/// <summary>
		/// IDs returned by the last label search; replaced each time a find reaches the lookup
		/// step.
		/// </summary>
		private HmIDCollection m_foundIDs;
		/// <summary>
		/// Index into m_foundIDs; set to 0 whenever a search returns at least one ID.
		/// </summary>
		private int m_currentPosition;
		/// <summary>
		/// Holds the inverse of the last flag passed to RefreshControls. While true, MRU rebinding
		/// and items-changed handling are skipped, and so is editor-model handling unless Override
		/// is set.
		/// </summary>
		private bool m_boolIsLockedDown;
		/// <summary>
		/// Starts true. Cleared on project close, or when a project change leaves no open project,
		/// which makes both grid change handlers return at once.
		/// </summary>
		private bool m_boolProcessNavigation = true;
		/// <summary>
		/// Set only while ItemsModified is being handled, so the editor-model handler still runs
		/// when locked down or while a test unit is running.
		/// </summary>
		private bool m_boolOverride;

		#endregion

		#region Constructors / Destructor

		public PropertyGridUserControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Destructor

		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				// DisposeEvents dereferences the model to detach its handler, so it runs only when
				// a model has been loaded.
				if( this.UserControlModel != null )
				{
					DisposeEvents();
					this.UserControlModel.Dispose();
				}
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer Code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyGridUserControl));
			this.panelSelectionSet = new System.Windows.Forms.Panel();
			this.toolStripFind = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonFind = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.checkBoxAddToSelection = new System.Windows.Forms.CheckBox();
			this.comboBoxFind = new Syrofen.Mapping.Forms.Components.ComboBoxEx();
			this.comboBoxZoom = new Syrofen.Mapping.Forms.Components.ComboBoxEx();
			this.toolStripNavigation = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonUpstream = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripButtonDownstream = new System.Windows.Forms.ToolStripDropDownButton();
			this.propertyGridControl = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.panelSelectionSet.SuspendLayout();
			this.toolStripFind.SuspendLayout();
			this.toolStripNavigation.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelSelectionSet
			// 
			this.panelSelectionSet.Controls.Add(this.toolStripFind);
			this.panelSelectionSet.Controls.Add(this.checkBoxAddToSelection);
			this.panelSelectionSet.Controls.Add(this.comboBoxFind);
			this.panelSelectionSet.Controls.Add(this.comboBoxZoom);
			this.panelSelectionSet.Controls.Add(this.toolStripNavigation);
			resources.ApplyResources(this.panelSelectionSet, "panelSelectionSet");
			this.panelSelectionSet.Name = "panelSelectionSet";
			// 
			// toolStripFind
			// 
			resources.ApplyResources(this.toolStripFind, "toolStripFind");
			this.toolStripFind.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripFind.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFind,
            this.toolStripButtonHelp});
			this.toolStripFind.Name = "toolStripFind";
			this.toolStripFind.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripFind_ItemClicked);
			// 
			// toolStripButtonFind
			// 
			this.toolStripButtonFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonFind, "toolStripButtonFind");
			this.toolStripButtonFind.Name = "toolStripButtonFind";
			this.toolStripButtonFind.Tag = "Find";
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// checkBoxAddToSelection
			// 
			resources.ApplyResources(this.checkBoxAddToSelection, "checkBoxAddToSelection");
			this.checkBoxAddToSelection.Name = "checkBoxAddToSelection";
			// 
			// comboBoxFind
			// 
			resources.ApplyResources(this.comboBoxFind, "comboBoxFind");
			this.comboBoxFind.DropDownWidth = 150;
			this.comboBoxFind.Name = "comboBoxFind";
			this.comboBoxFind.SelectedIndexChanged += new System.EventHandler(this.comboBoxFind_SelectedIndexChanged);
			this.comboBoxFind.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxFind_KeyDown);
			// 
			// comboBoxZoom
			// 
			resources.ApplyResources(this.comboBoxZoom, "comboBoxZoom");
			this.comboBoxZoom.Name = "comboBoxZoom";
			this.comboBoxZoom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxZoom_KeyDown);
			// 
			// toolStripNavigation
			// 
			resources.ApplyResources(this.toolStripNavigation, "toolStripNavigation");
			this.toolStripNavigation.CanOverflow = false;
			this.toolStripNavigation.GripMargin = new System.Windows.Forms.Padding(0);
			this.toolStripNavigation.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripNavigation.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUpstream,
            this.toolStripButtonDownstream});
			this.toolStripNavigation.Name = "toolStripNavigation";
			this.toolStripNavigation.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripNavigation_ItemClicked);
			// 
			// toolStripButtonUpstream
			// 
			this.toolStripButtonUpstream.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonUpstream, "toolStripButtonUpstream");
			this.toolStripButtonUpstream.Name = "toolStripButtonUpstream";
			this.toolStripButtonUpstream.Tag = "Upstream";
			// 
			// toolStripButtonDownstream
			// 
			this.toolStripButtonDownstream.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDownstream, "toolStripButtonDownstream");
			this.toolStripButtonDownstream.Name = "toolStripButtonDownstream";
			this.toolStripButtonDownstream.Tag = "Downstream";
			// 
			// propertyGridControl
			// 
			this.propertyGridControl.AllowModelChange = true;
			this.propertyGridControl.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
			resources.ApplyResources(this.propertyGridControl, "propertyGridControl");
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.IgnoreEqualCheck = false;
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.ShowCustomizations = true;
			this.propertyGridControl.ShowToolbar = true;
			this.propertyGridControl.CustomizationChanged += new Syrofen.Framework.Windows.Forms.Components.CustomizationChangedHandler(this.propertyGridControl_CustomizationChanged);
			// 
			// PropertyGridUserControl
			// 
			this.Controls.Add(this.propertyGridControl);
			this.Controls.Add(this.panelSelectionSet);
			this.Name = "PropertyGridUserControl";
			resources.ApplyResources(this, "$this");
			this.panelSelectionSet.ResumeLayout(false);
			this.panelSelectionSet.PerformLayout();
			this.toolStripFind.ResumeLayout(false);
			this.toolStripFind.PerformLayout();
			this.toolStripNavigation.ResumeLayout(false);
			this.toolStripNavigation.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Overrides

		/// <summary>
		/// Base loading comes first because PropertyGridUserControlModel is a cast of the
		/// UserControlModel it sets. The panel grows to 70 pixels when navigation is supported. The
		/// control then starts disabled, which also sets IsLockedDown.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel)
		{
			base.LoadUserControl(usercontrolmodel);

			if (PropertyGridUserControlModel.SupportsNavigation)
			{
				panelSelectionSet.Height = 70;
			}
			RefreshControls(false);
		}

		public override void UnloadUserControl()
		{
			base.UnloadUserControl();
		}

		#endregion

		#region Public Methods
		public void Reset()
		{
			PropertyGridUserControlModel.Reset();
		}

		#endregion

		#region Properties

		public PropertyGridControl PropertyGridControl
		{
			get { return propertyGridControl; }
		}
		
        public ComboBoxEx ComboBoxFind
		{
			get
			{
				return comboBoxFind;
			}
		}

		#endregion

		#region Protected methods

		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			// Every subscription here has a matching removal in DisposeEvents; keep the two lists
			// in step.
			PropertyGridControl.ItemsChanged += PropertyGridControl_ItemsChanged;
			PropertyGridControl.PropertyEditorModelChanged += PropertyGridControl_PropertyEditorModelChanged;

			PropertyGridUserControlModel.NavigationCompleted += PropertyGridUserControlModel_NavigationCompleted;
		}

		protected override void InitializeBindings()
		{
			// MRU entries are bound as key/value pairs: the combo shows Key and exposes Value.
			comboBoxFind.DisplayMember = "Key";
			comboBoxFind.ValueMember = "Value";
			comboBoxFind.Items.Clear();

			System.Collections.IList list = this.ElementMRUChoices;
			if (list != null) {
				// Seeds the combo with the entries already in the MRU list; a null list leaves it
				// empty.
				comboBoxFind.Items.AddRange(((ArrayList)list).ToArray());
			}

			// Registers RefreshMRUList with the shared model base so later MRU list changes rebind
			// the find combo.
			DrawingNavigationUserControlModelBase.SetMRUListDelegate(RefreshMRUList);

			InitializeHelpEx(this, "35059");

			base.InitializeBindings();

			// Raises both combo boxes in the panel's z-order after base binding, so they draw
			// above overlapping siblings.
			comboBoxFind.BringToFront();
			comboBoxZoom.BringToFront();
		}

		protected override void InitializeVisually()
		{
			if( components == null )
				components = new Container( );
			
			// The image list is owned by components, so it is disposed with them. Index 0 is the
			// Find icon and index 1 the Help icon, matching the ImageIndex values below.
			ImageList imageList = new ImageList( components );
			imageList.Images.Add( (Icon)GraphicResourceManager.Current["zoomin"] );
			imageList.Images.Add( (Icon)GraphicResourceManager.Current["help"] );
			toolStripFind.ImageList = imageList;

			toolStripButtonFind.ImageIndex = 0;
			toolStripButtonHelp.ImageIndex = 1;

			// The second list backs the navigation strip: index 0 is upstream and index 1 is
			// downstream.
			ImageList imageList1 = new ImageList( components );
			imageList1.Images.Add( (Icon)GraphicResourceManager.Current["upstreamarrow"] );
			imageList1.Images.Add( (Icon)GraphicResourceManager.Current["downstreamarrow"] );
			toolStripNavigation.ImageList = imageList1;

			toolStripButtonUpstream.ImageIndex = 0;
			toolStripButtonDownstream.ImageIndex = 1;
		}

		protected override void InitializeText()
		{
			toolStripButtonFind.ToolTipText = TextManager.Current["toolBarButtonFind"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
			toolStripButtonUpstream.ToolTipText = TextManager.Current["navigateUpstream"];
			toolStripButtonDownstream.ToolTipText = TextManager.Current["navigateDownstream"];
			checkBoxAddToSelection.Text = TextManager.Current["AddToSelectionNavigation"];
		}

		protected override void DisposeEvents()
		{
			PropertyGridControl.ItemsChanged -= PropertyGridControl_ItemsChanged;
			PropertyGridControl.PropertyEditorModelChanged -= PropertyGridControl_PropertyEditorModelChanged;

			PropertyGridUserControlModel.NavigationCompleted -= PropertyGridUserControlModel_NavigationCompleted;
			
			base.DisposeEvents();
		}

		protected override void RefreshBoundControls()
		{
			base.RefreshBoundControls();
		}

		/// <summary>
		/// Passing false disables every control and sets IsLockedDown to true; passing true clears
		/// it.
		/// </summary>
		protected override void RefreshControls(bool aenabled)
		{			
			toolStripButtonFind.Enabled = aenabled;
			toolStripButtonHelp.Enabled = aenabled;

			comboBoxFind.Enabled = aenabled;
			comboBoxZoom.Enabled = aenabled;
			propertyGridControl.Enabled = aenabled;

			// The navigation strip and its buttons need both the enabled flag and an element
			// editor model in the grid; with no element shown they stay disabled.
			toolStripNavigation.Enabled = aenabled && PropertyGridControl.ElementEditorModel != null;
			toolStripButtonUpstream.Enabled = aenabled && PropertyGridControl.ElementEditorModel != null;
			toolStripButtonDownstream.Enabled = aenabled && PropertyGridControl.ElementEditorModel != null;

			// The grid refreshes its own contents only when a project is current and the control
			// is being enabled.
			if (DrawingNavigationUserControlModelBase.CurrentProject != null && aenabled)
			{
				propertyGridControl.RefreshControls();
			}
			IsLockedDown = !aenabled;
		}

		/// <summary>
		/// Skipped while locked down, so the combo keeps its old list until the control is enabled
		/// again.
		/// </summary>
		protected override void RefreshMRUList()
		{
			if (IsLockedDown) {
				return;
			}

			RefreshingMRUList = true;
			try {			
				object listobject = this.ElementMRUChoices;
				// An empty list is bound as null, which clears the combo's data source instead of
				// binding zero items.
				if (listobject is IList && ((IList)listobject).Count == 0) {
					listobject = null;
				}
				comboBoxFind.DataSource = listobject;
			}
			finally {
				// Clearing the flag in finally keeps later user selections working even if binding
				// throws.
				RefreshingMRUList = false;
			}
		}

		/// <summary>
		/// When zoomOnly is true, this only calls ZoomTo and restores the cursor. Otherwise it
		/// performs a find: blank text shows a warning and stops. A SQLite connection with '*' or
		/// '?' in the text shows a stored-response warning, and the search then continues anyway.
		/// </summary>
		protected override void ZoomToSelectedElement(bool zoomOnly)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (zoomOnly)
			{
				ZoomTo();
				Cursor.Current = Cursors.Default;
				return;
			}

			if ( IsNothingToFind())
			{
				Cursor.Current = Cursors.Default;
				return;
			}

			string lookupLabel = comboBoxFind.Text.Trim();
			if (DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Sqlite &&
				lookupLabel.IndexOfAny(new char[] { '*', '?' }) != -1)
			{
				// Walks the project → manager → application model → UI chain with null checks; if
				// any link is missing, the message box gets a null owner.
				object windowOwner = null;
				if (PropertyGridUserControlModel.CurrentProject != null && PropertyGridUserControlModel.CurrentProject.ProjectManager != null &&
					PropertyGridUserControlModel.CurrentProject.ProjectManager.ApplicationModel != null &&
					PropertyGridUserControlModel.CurrentProject.ProjectManager.ApplicationModel.UserInterface != null)
				{
					windowOwner = PropertyGridUserControlModel.CurrentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow;
				}
				MessageBoxLibrary.ShowStoredResponseMessageBox(PromptKey.WildcardsChangedWithSQLite, DialogResult.OK, windowOwner as IWin32Window,
					TextManager.Current["hmfc_info_WildcardsChangedWithSQLite"], PropertyGridUserControlModel.ApplicationDescription.Label,
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
					PropertyGridUserControlModel.ApplicationDescription.HelpFile, "76022");
			}
				
			// The label search uses the trimmed text. The numeric fallback below parses the combo
			// text as typed.
			FoundIDs = GetIDForLabel(lookupLabel);			

			if (FoundIDs.Count > 0)
			{
				CurrentPosition = 0;
				string text = comboBoxFind.Text;
				// With exactly one match, the view zooms straight to it. Any non-empty result is
				// still passed to ShowFindResults.
				if (FoundIDs.Count == 1)
				{
					ZoomToElement(FoundIDs[CurrentPosition]);
				}
				((PropertyGridUserControlModel)UserControlModel).ShowFindResults(FoundIDs, text);
			}
			else if( StringLibrary.IsWholeNumber(comboBoxFind.Text) && int.Parse(comboBoxFind.Text, CultureInfo.CurrentCulture) > 0 )
			{
				// Reached only when no label matched. For example, "42" finds no label, parses to
				// 42 > 0, and ZoomToElement(42) is tried; a false result shows the
				// cannot-locate-ID warning. Text such as "abc" or "0" falls to the general warning
				// instead.
				if (ZoomToElement(int.Parse(comboBoxFind.Text, CultureInfo.CurrentCulture))==false)
				{
					MessageBox.Show(TextManager.Current["cannotLocateElementOrIDComboBoxFindText", comboBoxFind.Text],
						TextManager.Current["findElement"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
			{
				MessageBox.Show(TextManager.Current["cannotLocateElementComboBoxFindText", comboBoxFind.Text],
                    TextManager.Current["findElement"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Shows the nothing-to-find warning and returns true when the find text is blank, so
		/// callers stop without searching.
		/// </summary>
		bool IsNothingToFind()
		{
			if ( StringLibrary.IsBlank(comboBoxFind.Text) )
			{
				MessageBox.Show(TextManager.Current["nothingToFind"], TextManager.Current["findElement"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Disables the whole control during the lookup; DoEvents lets the disabled state paint
		/// before the search blocks. A data set that is not searchable yields an empty collection.
		/// The finally block re-enables the control even if the search throws.
		/// </summary>
		HmIDCollection GetIDForLabel( string alabel )
		{
			IDomainDataSetSearch dataSetSearch = CurrentDomainDataSet as IDomainDataSetSearch;

			try
			{
				Enabled = false;
				Application.DoEvents();
				return dataSetSearch == null ? new HmIDCollection() : dataSetSearch.GetDomainElementIDsForLabel(alabel, true);
			}
			finally
			{
				Enabled = true;
			}
		}

		#endregion

		#region Private properties

		/// <summary>
		/// Supplies the zoom combo to the base class's zoom handling.
		/// </summary>
		protected override ComboBox ZoomComboBox
		{
			get
			{
				return comboBoxZoom;
			}
		}

		IList ElementMRUChoices
		{
			get 
			{
				return DrawingNavigationUserControlModelBase.ElementMRUChoices;
			}
		}

		HmIDCollection FoundIDs
		{
			get { return m_foundIDs; }
			set { m_foundIDs = value; }
		}

		int CurrentPosition
		{
			get { return m_currentPosition; }
			set { m_currentPosition = value; }
		}

		bool RefreshingMRUList
		{
			get { return m_refreshingMRUList; }
			set { m_refreshingMRUList = value; }
		}

		/// <summary>
		/// A plain cast, so a UserControlModel of any other type throws InvalidCastException on
		/// first use.
		/// </summary>
		PropertyGridUserControlModel PropertyGridUserControlModel
		{
			get { return (PropertyGridUserControlModel)UserControlModel; }
		}



		bool IsLockedDown
		{
			get { return m_boolIsLockedDown; }
			set { m_boolIsLockedDown = value; }
		}

		bool ProcessNavigation
		{
			get { return m_boolProcessNavigation; }
			set { m_boolProcessNavigation = value; }
		}

		bool Override
		{
			get { return m_boolOverride; }
			set { m_boolOverride = value; }
		}
		
		#endregion // Private properties

		#region Private methods

		/// <summary>
		/// Dispatches on the Tag strings set in InitializeComponent; items with any other tag are
		/// ignored.
		/// </summary>
		private void toolStripFind_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			switch ((string)e.ClickedItem.Tag)
			{
				case "Find":
					ZoomToSelectedElement(false);
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, 35059); 
					break;
			}
		}

		/// <summary>
		/// Enter in the zoom box zooms only and runs no find; Handled stops further processing of
		/// the key.
		/// </summary>
		private void comboBoxZoom_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
                ZoomToSelectedElement(true);
                e.Handled = true;
            }
		}

		private void comboBoxFind_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
                ZoomToSelectedElement(false);
                e.Handled = true;
            }
		}

		/// <summary>
		/// Picking an MRU entry runs a find, except while RefreshMRUList is rebinding the list.
		/// </summary>
		private void comboBoxFind_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (RefreshingMRUList)
				return;
            ZoomToSelectedElement(false);
		}

		/// <summary>
		/// ProcessNavigation is set before base handling runs. The navigation buttons start
		/// disabled and stay so until an editor-model change re-enables them. Customizations are
		/// then loaded for an open project.
		/// </summary>
		protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
		{
			ProcessNavigation = true;
			base.HandleProjectEventChannel_ProjectOpened(sender, e);
			toolStripNavigation.Enabled = false;
			toolStripButtonUpstream.Enabled = false;
			toolStripButtonDownstream.Enabled = false;

			if (e.Project != null && e.Project.IsOpen)
			{
				int index;
				bool boolRefresh;
				IList list;
				list = PropertyGridUserControlModel.CurrentCustomizations(e.Project, out index, out boolRefresh, true);
				PropertyGridControl.LoadCustomizations(list, index, boolRefresh);
			}
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			base.HandleProjectEventChannel_ProjectChanged(sender, e);

			// Navigation is allowed only while an open project is present; otherwise it is
			// switched off together with the buttons.
			if (e.Project != null && e.Project.IsOpen)
			{
				ProcessNavigation = true;
				toolStripNavigation.Enabled = true;
				toolStripButtonUpstream.Enabled = true;
				toolStripButtonDownstream.Enabled = true;
			}
			else
			{
				ProcessNavigation = false;
				toolStripNavigation.Enabled = false;
				toolStripButtonUpstream.Enabled = false;
				toolStripButtonDownstream.Enabled = false;
				
			}
			if (e.Project != null && e.Project.IsOpen)
			{
				int index;
				bool boolRefresh;
				IList list;
				list = PropertyGridUserControlModel.CurrentCustomizations(e.Project, out index, out boolRefresh, true);
				PropertyGridControl.LoadCustomizations(list, index, boolRefresh);
			}
		}


		/// <summary>
		/// Persists the customization set and index chosen in the grid through the model.
		/// </summary>
		private void propertyGridControl_CustomizationChanged(object sender, CustomizationChangedArgs e)
		{
			PropertyGridUserControlModel.SaveCustomizationSetting(e.Customizations, e.Index);
		}

		/// <summary>
		/// Navigation is switched off before base close handling, so grid events raised during the
		/// close are ignored.
		/// </summary>
		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			ProcessNavigation = false;
			toolStripNavigation.Enabled = false;
			toolStripButtonUpstream.Enabled = false;
			toolStripButtonDownstream.Enabled = false;
			
			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}

		/// <summary>
		/// Core refresh path, also called directly after navigation and after item edits. Gates run
		/// in this order: lock-down and test-unit check (bypassed by Override), then
		/// ProcessNavigation, then project availability.
		/// </summary>
		private void PropertyGridControl_PropertyEditorModelChanged(object sender, PropertyEditorModelChangedArgs e)
		{
			if (Override == false)
			{
				if (IsLockedDown || TestUnitPermission.IsTestUnitRunning())
				{
					return;
				}
			}

			if (ProcessNavigation == false)
			{
				return;
			}

			if (PropertyGridUserControlModel.IsProjectAvailable == false)
				return;

			int index;
			bool boolRefresh;
			IList list;
			// Reloads the grid customizations that apply to the newly shown element.
			list = PropertyGridUserControlModel.CurrentCustomizations(out index, out boolRefresh);
			PropertyGridControl.LoadCustomizations(list, index, boolRefresh);

			// Without a PropertyGridNavigated subscriber, nothing below runs and the navigation
			// buttons keep their current state.
			if (PropertyGridNavigated != null)
			{
				PropertyGridNavigationEventArgs args = new PropertyGridNavigationEventArgs(e.EditorModel, checkBoxAddToSelection.Checked);
				PropertyGridNavigated(args);

				// The listener decides through SupportsNavigation whether the buttons are enabled.
				toolStripNavigation.Enabled = args.SupportsNavigation;
                toolStripButtonUpstream.Enabled = args.SupportsNavigation;
                toolStripButtonDownstream.Enabled = args.SupportsNavigation;
                if (args.SupportsNavigation)
				{
					// Both direction events need subscribers; otherwise the drop-downs are not
					// refreshed.
					if (PropertyGridUpstreamNavigationChanged != null && 
						PropertyGridDownstreamNavigationChanged != null)
					{
						PropertyGridNavigationChangedEventArgs argsUpstreamChanged = null;
						PropertyGridNavigationChangedEventArgs argsDownstreamChanged = null;
						
						// A single domain element becomes the source ID for both directions.
						if (e.EditorModel != null && 
							e.EditorModel is IDomainElementEditorModel)
						{
							PropertyGridUserControlModel.UpstreamSourceID = ((IDomainElementEditorModel)e.EditorModel).ElementId;
							PropertyGridUserControlModel.DownstreamSourceID = ((IDomainElementEditorModel)e.EditorModel).ElementId;
							
							argsUpstreamChanged = new PropertyGridNavigationChangedEventArgs(((IDomainElementEditorModel)e.EditorModel).ElementId);
							argsDownstreamChanged = new PropertyGridNavigationChangedEventArgs(((IDomainElementEditorModel)e.EditorModel).ElementId);
						}
						else
						{
							// Otherwise the previously recorded source IDs are reused. A value
							// below 1 means none was recorded, so navigation is disabled.
							if (PropertyGridUserControlModel.UpstreamSourceID < 1 ||
								PropertyGridUserControlModel.DownstreamSourceID < 1)
							{
								toolStripNavigation.Enabled = false;
								toolStripButtonUpstream.Enabled = false;
								toolStripButtonDownstream.Enabled = false;
								return;
							}
							else if(PropertyGridUserControlModel.GetSelectionCount()>1)
							{
								// With more than one element selected, the recorded IDs must still
								// be valid; if not, both directions are reset and disabled.
								if(!PropertyGridUserControlModel.IsUpstreamIDValid()||
									!PropertyGridUserControlModel.IsDownstreamIDValid() )
								{
									toolStripNavigation.Enabled = false;
									toolStripButtonUpstream.Enabled = false;
									toolStripButtonDownstream.Enabled = false;

									PropertyGridUserControlModel.ResetUpstream();
									PropertyGridUserControlModel.ResetDownstream();
									return;
								}

							}
									
							
							argsUpstreamChanged = new PropertyGridNavigationChangedEventArgs(PropertyGridUserControlModel.UpstreamSourceID);
							argsDownstreamChanged = new PropertyGridNavigationChangedEventArgs(PropertyGridUserControlModel.DownstreamSourceID);
						}
						
						// Listeners fill in IDs and Completed on these args; upstream is asked
						// before downstream.
						PropertyGridUpstreamNavigationChanged(argsUpstreamChanged);
						PropertyGridDownstreamNavigationChanged(argsDownstreamChanged);
						
						

						// Completed with non-null IDs lets the model build the drop-down items,
						// and the button is enabled only for at least one ID. Completed with null
						// IDs leaves the button unchanged.
						if (argsUpstreamChanged.Completed)
						{
							
							if (argsUpstreamChanged.IDs != null)
							{
								PropertyGridUserControlModel.NavigationChanged(argsUpstreamChanged, true, checkBoxAddToSelection.Checked);
								toolStripButtonUpstream.DropDown = PropertyGridUserControlModel.UpstreamElements;
								toolStripButtonUpstream.Enabled = (argsUpstreamChanged != null && argsUpstreamChanged.IDs != null &&
									argsUpstreamChanged.IDs.Count > 0);
							}
						}
						else
						{
							// An incomplete result clears the upstream list, rebinds the emptied
							// drop-down and disables the button.
							PropertyGridUserControlModel.ResetUpstream();
							toolStripButtonUpstream.DropDown = PropertyGridUserControlModel.UpstreamElements;
							toolStripButtonUpstream.Enabled = false;
						}		

						if (argsDownstreamChanged.Completed)
						{
							if (argsDownstreamChanged.IDs != null)
							{
								PropertyGridUserControlModel.NavigationChanged(argsDownstreamChanged, false, checkBoxAddToSelection.Checked);
								toolStripButtonDownstream.DropDown = PropertyGridUserControlModel.DownstreamElements;
								toolStripButtonDownstream.Enabled = (argsDownstreamChanged != null && argsDownstreamChanged.IDs != null &&
									argsDownstreamChanged.IDs.Count > 0);
							}
						}
						else
						{
							// Mirrors the upstream reset for the downstream direction.
							PropertyGridUserControlModel.ResetDownstream();
							toolStripButtonDownstream.DropDown = PropertyGridUserControlModel.DownstreamElements;
							toolStripButtonDownstream.Enabled = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// A button whose drop-down has items just opens that list. Only an empty or missing
		/// drop-down navigates directly, after which the editor-model handler reruns to rebuild
		/// both lists from the new position.
		/// </summary>
		private void toolStripNavigation_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
		    if (((ToolStripDropDownItem)e.ClickedItem).DropDown == null ||
				((ToolStripDropDownItem)e.ClickedItem).DropDown.Items.Count == 0)
			{
				switch ((string)e.ClickedItem.Tag)
				{
					case "Upstream":										
						PropertyGridUserControlModel.NavigateUpstream(checkBoxAddToSelection.Checked);
						PropertyGridControl_PropertyEditorModelChanged(this, 
							new PropertyEditorModelChangedArgs(PropertyGridControl.ElementEditorModel));
						break;

					case "Downstream":
						PropertyGridUserControlModel.NavigateDownstream(checkBoxAddToSelection.Checked);
						PropertyGridControl_PropertyEditorModelChanged(this, 
							new PropertyEditorModelChangedArgs(PropertyGridControl.ElementEditorModel));
						break;
				}
			}
		}

		/// <summary>
		/// On ArcGIS, only selections of more than one element trigger a refresh. First the grid's
		/// editor model is cleared if it is set, then the handler reruns with null. Every other
		/// platform reruns the handler with the current editor model.
		/// </summary>
		private void PropertyGridUserControlModel_NavigationCompleted(object sender, EventArgs e)
		{
			if (PropertyGridUserControlModel.IsArcGIS)
			{
				if (PropertyGridUserControlModel.GetSelectionCount() > 1)
				{
					if (PropertyGridControl.ElementEditorModel != null)
					{
						PropertyGridControl.ElementEditorModel = null;
						PropertyGridControl_PropertyEditorModelChanged(this,
							new PropertyEditorModelChangedArgs(PropertyGridControl.ElementEditorModel));
					}
					else
					{
						PropertyGridControl_PropertyEditorModelChanged(this,
							new PropertyEditorModelChangedArgs(PropertyGridControl.ElementEditorModel));
					}
				}
			}
			else
			{
				PropertyGridControl_PropertyEditorModelChanged(this, 
					new PropertyEditorModelChangedArgs(PropertyGridControl.ElementEditorModel));
			}

		}

		/// <summary>
		/// Handles only ItemsModified, re-raising the editor-model change for the same model so
		/// navigation reflects the edited values. The refresh happens only when IsSameProject
		/// accepts the model. Override is set around the call so lock-down and test-unit checks are
		/// bypassed, and it is cleared in finally.
		/// </summary>
		private void PropertyGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (IsLockedDown)
			{
				return;
			}

			if (ProcessNavigation == false)
			{
				return;
			}

		    if (e.ItemChangeType == ItemChangeType.ItemsModified)
			{
				Override = true;
				try
				{
					if (PropertyGridUserControlModel.IsSameProject(PropertyGridControl.ElementEditorModel))
					{
						propertyGridControl.OnPropertyEditorModelChanged(propertyGridControl.ElementEditorModel);
					}
				}
				finally
				{
					Override = false;
				}
			}
		}


        #endregion
    }
}
