/*
 * A tabbed comparison view with one tab per domain element type id supplied by the control's
 * model. Each tab's content is built only when the tab is first selected: either a property
 * comparison sub-control or a grid bound to a table editor model, with differing cells tinted. Two
 * structures stay in step with the tab pages: the tableEditorModels array (slot i belongs to page
 * i) and each page's Tag, which holds a loaded flag and the type id. Toolbar drop-downs and the
 * grid's row menu pass selection, selection-set and zoom requests for the current tab's table to
 * the control's model. InitializeBindings must run before InitializeVisually, which reads the
 * current table model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Domain;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.EditorModel;

namespace Syrofen.ScenarioComparison.Components
{
	/// <summary>
	/// Page i's content is built from the model returned for DomainElementTypeIds[i].
	/// </summary>
	public class AlternativeRecordUserControl : SyrofenUserControl
	{
		/// <summary>
		/// Set after LoadUserControl succeeds. Cleared in UnloadUserControl's finally block, so it
		/// is false even if the base unload throws.
		/// </summary>
		private bool m_boolIsLoaded;
		/// <summary>
		/// Margins in pixels for the grid's first Location and Size. With 15 each, the grid starts
		/// at (15,15) and is 30 pixels narrower and shorter than the page, until Dock = Fill takes
		/// over.
		/// </summary>
		private int VerticalGridSpace = 15;
		private int HorizontalGridSpace = 15;
		/// <summary>
		/// Index of the most recently selected tab, written in HandleTabIndexChanged.
		/// </summary>
		private int lastTabPageIndex;
		/// <summary>
		/// Parallel to the tab pages. A slot stays null until InitializeTabPage fills it.
		/// LoadUserControl resets the field to null so the getter allocates a fresh array.
		/// </summary>
		private IEditorModel[] tableEditorModels;
		private int[] m_intDomainElementTypeIds;
        private Syrofen.Framework.Application.GetDomainElementTypeLabelDelegate m_delegateDomainElementType;
		private GetNewTableEditorModelDelegate m_delegateTableEditorModel;
		private IContainer components;
		private ToolBar toolBarAlternative;
		private ToolBarButton toolBarButtonSelectionSet;
		private ToolBarButton toolBarButtonSelection;
		private TabControl tabDomainElementTypes;
		private Label labelNoDifferences;

		public event ZoomToElementHandler ZoomToElement;
		public event EventHandler SelectedIndexChanged;

		public AlternativeRecordUserControl()
		{
			InitializeComponent();
		}

		public AlternativeRecordUserControlModel AlternativeRecordUserControlModel
		{
			get { return (AlternativeRecordUserControlModel)UserControlModel; }
		}

		public bool IsLoaded
		{
			get { return m_boolIsLoaded; }
		}

		public IEditorModel[] TableEditorModels
		{
			// The array is allocated on first read, sized to the type id count, so
			// DomainElementTypeIds must be set before then. In design mode there are no ids, so an
			// empty array is used instead.
			get
			{
				//hack for the designer
				if (tableEditorModels == null)
				{
					if (DesignMode)
					{
						tableEditorModels = new IEditorModel[] { };
					}
					else
					{
						tableEditorModels = new IEditorModel[DomainElementTypeIds.Length];
					}
				}
				return tableEditorModels;
			}
			set { tableEditorModels = value; }
		}

        public int[] DomainElementTypeIds
		{
			get { return m_intDomainElementTypeIds; }
			set { m_intDomainElementTypeIds = value; }
		}

		public GetDomainElementTypeLabelDelegate DomainElementTypeLabelDelegate
		{
			get { return m_delegateDomainElementType; }
			set { m_delegateDomainElementType = value; }
		}

		public GetNewTableEditorModelDelegate TableEditorModelDelegate
		{
			get { return m_delegateTableEditorModel; }
			set { m_delegateTableEditorModel = value; }
		}

		public int CurrentTabIndex
		{
			get
			{
				return tabDomainElementTypes.SelectedIndex;
			}
		}

		/// <summary>
		/// Returns null when there are no models or the current slot is not a table model, for
		/// example a page that has not been loaded yet.
		/// </summary>
		public ITableEditorModel CurrentTableEditorModel
		{
			get
			{
				if ((TableEditorModels.Length > 0) && (TableEditorModels[CurrentTabIndex] is ITableEditorModel))
				{
					return (ITableEditorModel)TableEditorModels[CurrentTabIndex];
				}
				return null;
			}
		}

		public bool IsTableCurrent
		{
			// Checks the index range before indexing, so a selected index of -1 or past the array
			// gives false rather than throwing.
			get
			{
				return ((CurrentTabIndex > -1) 
					&& (CurrentTabIndex< TableEditorModels.Length)
					&& (TableEditorModels[CurrentTabIndex] is ITableEditorModel));
			}
		}

		protected override void InitializeBindings()
		{
			InitializeControl();
			// The selection buttons only make sense for grid tables, so they stay disabled for a
			// property comparison tab.
			toolBarButtonSelection.Enabled = this.IsTableCurrent && !(this.CurrentTableEditorModel is SystemRecordPropertyComparisonTableEditorModel);
			toolBarButtonSelectionSet.Enabled = this.IsTableCurrent && !(this.CurrentTableEditorModel is SystemRecordPropertyComparisonTableEditorModel);
		}

		protected override void InitializeVisually()
		{
			// Icon order sets the image indices below: 0 is the selection-set icon and 1 is the
			// select-in-drawing icon.
			ImageList alternativeImages = new ImageList();
			alternativeImages.Images.Add((Icon)GraphicResourceManager.Current["selectionsets"]);
			alternativeImages.Images.Add((Icon)GraphicResourceManager.Current["selectindrawing"]);
			toolBarAlternative.ImageList = alternativeImages;
			toolBarButtonSelectionSet.ImageIndex = 0;
			toolBarButtonSelection.ImageIndex = 1;

			//toolbarbutton drop down selection set menu
			SelectionSetContextMenu menuSelectionSet = new SelectionSetContextMenu();
			menuSelectionSet.UnloadContextMenu();
			// Fills the selection-set menu for the first tab's table. HandleTabIndexChanged
			// reloads it for each newly selected tab. CurrentTableEditorModel may be null here
			// when no tab holds a table.
			AlternativeRecordUserControlModel.LoadSelectionSetContextMenu(menuSelectionSet, CurrentTableEditorModel);
			toolBarButtonSelectionSet.DropDownMenu = menuSelectionSet;

			//toolbarbutton drop down selection drawing menu
			ContextMenu menuSelection = new ContextMenu();
			menuSelection.MenuItems.Add(TextManager.Current["toolBarButtonSelectInDrawing", new string[] { }], 
				new EventHandler(HandleCreateSelection));
			menuSelection.MenuItems.Add(TextManager.Current["addToSelection", new string[] { }], 
				new EventHandler(HandleAddToSelection));
			menuSelection.MenuItems.Add(TextManager.Current["removeFromSelection", new string[] { }], 
				new EventHandler(HandleRemoveFromSelection));
			menuSelection.MenuItems.Add(TextManager.Current["selectionMenuSelectInCurrentSelection", new string[] { }], 
				new EventHandler(HandleSelectInCurrentSelection));
			toolBarButtonSelection.DropDownMenu = menuSelection;

			toolBarButtonSelection.Enabled = (this.IsTableCurrent && !(this.CurrentTableEditorModel is SystemRecordPropertyComparisonTableEditorModel));
			toolBarButtonSelectionSet.Enabled = (this.IsTableCurrent && !(this.CurrentTableEditorModel is SystemRecordPropertyComparisonTableEditorModel));
			toolBarButtonSelection.ToolTipText = TextManager.Current["toolBarButtonSelectInDrawing", new string[] { }];
			toolBarButtonSelectionSet.ToolTipText = TextManager.Current["toolBarButtonSelectionSet", new string[] { }];

			PlaceLabelOnCenter();
		}

		/// <summary>
		/// Rebuilds all tab pages from the model's type ids. Delegates and ids are fetched first
		/// because the TableEditorModels getter and InitializeTabPage depend on them.
		/// </summary>
		private void InitializeControl()
		{
			DomainElementTypeLabelDelegate = AlternativeRecordUserControlModel.GetDomainElementTypeLabel;
			TableEditorModelDelegate = AlternativeRecordUserControlModel.GetNewTableEditorModel;
			DomainElementTypeIds =  AlternativeRecordUserControlModel.DomainElementTypeIds();
			ZoomToElement += HandleAlternativeZoomToElement;
			
			//Adding Tab Pages
			tabDomainElementTypes.SuspendLayout();
			// The handler is detached while pages are cleared and added, so those changes do not
			// trigger lazy loading mid-rebuild. It is reattached only after all pages exist.
			tabDomainElementTypes.SelectedIndexChanged -= HandleTabIndexChanged;
			tabDomainElementTypes.TabPages.Clear();
			// With no ids the tabs are hidden and the "no differences" label is shown. The method
			// returns with the tab handler still detached.
			if (DomainElementTypeIds == null || DomainElementTypeIds.Length == 0)
			{
				tabDomainElementTypes.Visible = false;
				labelNoDifferences.BringToFront();
				tabDomainElementTypes.ResumeLayout(true);
				return;
			}
			TabPage[] pages = new TabPage[DomainElementTypeIds.Length];
			for (int i = 0; i < DomainElementTypeIds.Length; i ++)
			{
                TabPage newPage = new TabPage(DomainElementTypeLabelDelegate(DomainElementTypeIds[i]));
				// Tag layout read elsewhere: element 0 is the loaded flag (false until built),
				// element 1 is the domain element type id passed to the table model delegate.
				newPage.Tag = new object[] { false, DomainElementTypeIds[i] };
				pages[i] = newPage;
				tabDomainElementTypes.TabPages.Add(newPage);
			}
			tabDomainElementTypes.SelectedIndexChanged += HandleTabIndexChanged;
			// Page 0 is built directly so the control shows content without waiting for a tab
			// change.
			InitializeTabPage(0);
			tabDomainElementTypes.Visible = true;
			tabDomainElementTypes.BringToFront();
			tabDomainElementTypes.ResumeLayout(true);
		}

		/// <summary>
		/// Chances the tag of tab page from Not Loaded to Loaded, retrieves alternative
		/// editor model and intializes it to the newly created table, changes the text
		/// of the tab properly
		/// </summary>
		/// <param name="tabIndex">Index of Tab Page</param>
		private void InitializeTabPage(int tabIndex)
		{
			// Indexes both the tab pages and TableEditorModels with tabIndex, relying on the two
			// staying parallel.
			TabPage page = tabDomainElementTypes.TabPages[tabIndex];
			//check tag
			if (!((bool)((object[])page.Tag)[0]))
			{
				//call delegate
				TableEditorModels[tabIndex] = TableEditorModelDelegate((int)((object[])page.Tag)[1]);
				// Falls back to the model's label when the type label delegate gave empty text.
				if (page.Text == "")
				{
					page.Text = TableEditorModels[tabIndex].Label;
				}
			}

			// This more specific type is tested first. The control elsewhere treats
			// SystemRecordPropertyComparisonTableEditorModel as a possible ITableEditorModel, so
			// testing it second would give it a grid instead of the comparison control.
			if (TableEditorModels[tabIndex] is SystemRecordPropertyComparisonTableEditorModel)
			{
				page.SuspendLayout();
				toolBarButtonSelection.Enabled = false;
				toolBarButtonSelectionSet.Enabled = false;
				PropertyComparisonUserControl propertyComparisonUserControl = new PropertyComparisonUserControl();
				SystemRecordPropertyComparisonUserControlModel comparisonControlModel =
					AlternativeRecordUserControlModel.NewSystemRecordPropertyComparisonUserControlModel(
						(SystemRecordPropertyComparisonTableEditorModel)TableEditorModels[tabIndex]);
				propertyComparisonUserControl.SuspendLayout();
				propertyComparisonUserControl.Dock = DockStyle.Fill;
				page.Controls.Add(propertyComparisonUserControl);
				propertyComparisonUserControl.LoadUserControl(comparisonControlModel);
				propertyComparisonUserControl.ResumeLayout(true);
				page.ResumeLayout(true);
			}
			else if (TableEditorModels[tabIndex] is ITableEditorModel)
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					// Sort and filter contexts are emptied and applied before binding, so a new
					// grid starts unsorted and unfiltered. The cast to ISelectableTableEditorModel
					// throws if the table model does not implement it.
					ITableEditorModel tableEditorModel = (ITableEditorModel)TableEditorModels[tabIndex];
					((ISelectableTableEditorModel)tableEditorModel).SortContext = new TableEditorSortContext[] { };
					((ISelectableTableEditorModel)tableEditorModel).FilterContext = new TableEditorFilterContext[] { };
					((ISelectableTableEditorModel)tableEditorModel).ApplySortFilter();
					page.SuspendLayout();
					FlexGridControl flexGridControl = new FlexGridControl();
					flexGridControl.SuspendLayout();
					flexGridControl.AllowQueryBasedFiltering = true;
					flexGridControl.Location = new Point(HorizontalGridSpace, VerticalGridSpace);
					flexGridControl.Size = new Size(page.Width - 2 * HorizontalGridSpace,
						page.Height - 2 * VerticalGridSpace);
					flexGridControl.Anchor =
						AnchorStyles.Top |
						AnchorStyles.Bottom |
						AnchorStyles.Left |
						AnchorStyles.Right;
                    flexGridControl.TableModel = tableEditorModel;
					flexGridControl.MakeCommitOnLeave();
					flexGridControl.FlexGridRowMenuRequested += HandleRowMenuRequested;
                    flexGridControl.PostCellFormatting += HandleQueryCellInfo;
					// Gives code that only has the inner grid a way back to its FlexGridControl
					// wrapper.
					flexGridControl.Grid.Tag = flexGridControl;
					flexGridControl.Dock = DockStyle.Fill;
					flexGridControl.BringToFront();
                    page.Controls.Add(flexGridControl);
					flexGridControl.ResumeLayout(true);
					page.ResumeLayout(true);
				}
				finally
				{
					// Runs in finally, so the buttons are re-enabled and the cursor reset even if
					// grid construction throws.
					toolBarButtonSelection.Enabled = true;
					toolBarButtonSelectionSet.Enabled = true;
					Cursor = Cursors.Default;
				}
			}
			((object[])page.Tag)[0] = true;//loaded
		}

		/// <summary>
		/// Row -1 is the header and column 0 is skipped, so only data cells from column 1 on are
		/// tinted. The grid's model must be an AlternativeRecordTableEditorModel or the cast
		/// throws.
		/// </summary>
		private void HandleQueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 1)
			{
				return;
			}

			FlexGridControl currentGrid = (FlexGridControl)sender;
			AlternativeRecordTableEditorModel currentModel = (AlternativeRecordTableEditorModel)(currentGrid.TableModel);

			if (currentModel.IsValueDifference(e.RowIndex, e.ColumnIndex))
			{
				DrawingColor color = AlternativeRecordUserControlModel.DifferenceColor;
				// The model's DrawingColor is converted field by field to an ARGB Color.
				e.CellStyle.BackColor = Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
			}
		}

		/// <summary>
		/// Builds the page on first visit, then reloads the selection-set menu for the new tab's
		/// table.
		/// </summary>
		private void HandleTabIndexChanged(object sender, EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				int index = tabDomainElementTypes.SelectedIndex;
				if (index == -1)
				{
					// Index -1 means no tab is selected. The finally block still raises
					// SelectedIndexChanged in that case.
					return;
				}
				TabPage page = tabDomainElementTypes.TabPages[index];
				lastTabPageIndex = index;
				if (!((bool)((object[])page.Tag)[0]))
				{
					InitializeTabPage(index);
				}
				if ((TableEditorModels.Length > 0) && (TableEditorModels[index] is ITableEditorModel))
				{
					if (toolBarButtonSelectionSet.DropDownMenu is ISelectionSetContextMenu)
					{
						AlternativeRecordUserControlModel.LoadSelectionSetContextMenu((ISelectionSetContextMenu)toolBarButtonSelectionSet.DropDownMenu,
							(ITableEditorModel)TableEditorModels[index]);
					}
				}
			}
			finally
			{
				// Raised for every change, including failed or early-returning ones, so listeners
				// can re-read CurrentTabIndex.
				if (SelectedIndexChanged != null)
				{
					SelectedIndexChanged(this, EventArgs.Empty);
				}
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Adds a zoom item to each grid row's context menu. The row index is stored in the item's
		/// Tag for HandleZoomToElement.
		/// </summary>
		private void HandleRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
		{
			if (TableEditorModels[CurrentTabIndex] is ITableEditorModel)
			{
				TaggedMenuItem menuItemZoomToElements = new TaggedMenuItem(
					TextManager.Current["ZoomToElementLabel", new string[] { }], HandleZoomToElement);
				menuItemZoomToElements.Tag = e.Row;
				e.ContextMenu.MenuItems.Add(menuItemZoomToElements);
			}
		}

		private void HandleZoomToElement(object aobject, EventArgs e)
		{
			// The row index is turned into an element id by the current tab's model, which must
			// also be an IDomainElementEditorModel.
			int row = (int)((TaggedMenuItem)aobject).Tag;
			ITableEditorModel currentModel = (ITableEditorModel)TableEditorModels[CurrentTabIndex];
			if (ZoomToElement != null)
			{
				// InitializeControl subscribes HandleAlternativeZoomToElement to this event, so
				// the request ends up at the control model.
				ZoomToElement(((IDomainElementEditorModel)currentModel).ElementIdAt(row));
			}
		}

		private void toolBarAlternative_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The button Tag strings "Selection" and "SelectionSet" are set in
			// InitializeComponent. Any other button would make index null here.
			string index = (string)e.Button.Tag;
			if (index.Equals("Selection"))
			{
				// The button is drawn pressed around showing its drop-down menu just below the
				// button's rectangle.
				e.Button.Pushed = true;
				ContextMenu dropDown = (ContextMenu)e.Button.DropDownMenu;
				dropDown.Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
				e.Button.Pushed = false;
			}
			else if (index.Equals("SelectionSet"))
			{
				e.Button.Pushed = true;
				ContextMenu dropDown = (ContextMenu)e.Button.DropDownMenu;
				dropDown.Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
				e.Button.Pushed = false;
			}
		}

		private void HandleCreateNewSelection(object sender, EventArgs e)
		{
			// CurrentTableEditorModel is passed on even when null, for example on a property
			// comparison tab.
			AlternativeRecordUserControlModel.CreateSelection((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleCreateSelection(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.CreateSelection((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleAddToSelection(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.AddToSelection((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleRemoveFromSelection(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.RemoveFromSelection((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleSelectInCurrentSelection(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.SelectInCurrentSelection((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleCreateSelectionSet(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.CreateSelectionSet((IDomainElementEditorModel)CurrentTableEditorModel);
			// The last two items of the selection-set menu are enabled only while the model has
			// selection sets. This relies on those two being the final items in the menu.
			toolBarButtonSelectionSet.DropDownMenu.MenuItems[toolBarButtonSelectionSet.DropDownMenu.MenuItems.Count - 2].Enabled = AlternativeRecordUserControlModel.HasSelectionSets;
			toolBarButtonSelectionSet.DropDownMenu.MenuItems[toolBarButtonSelectionSet.DropDownMenu.MenuItems.Count - 1].Enabled = AlternativeRecordUserControlModel.HasSelectionSets;
		}

		private void HandleAddToSelectionSet(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.AddToSelectionSet((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleRemoveFromSelectionSet(object sender, EventArgs e)
		{
			AlternativeRecordUserControlModel.RemoveFromSelectionSet((IDomainElementEditorModel)CurrentTableEditorModel);
		}

		private void HandleAlternativeZoomToElement(int aintElementId)
		{
			AlternativeRecordUserControlModel.ZoomToElement(aintElementId);
		}

		/// <summary>
		/// Reloads from the given model, then refreshes controls bound to it.
		/// </summary>
		public void RefreshControl(SyrofenContainerControlModel amodelUserControl)
		{
			LoadUserControl(amodelUserControl);
			RefreshBoundControls();
		}

		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			// The cached models are cleared before the base load, so the getter allocates an array
			// sized for the new type ids.
			tableEditorModels = null;
			base.LoadUserControl(amodelUserControl);
			m_boolIsLoaded = true;
		}

		public override void UnloadUserControl()
		{
			try
			{
				base.UnloadUserControl();
				// The control model is disposed after the base unload, so it must not be reused
				// after this call.
				this.UserControlModel.Dispose();
			}
			finally
			{
				m_boolIsLoaded = false;
			}
		}

		private void AlternativeRecordUserControl_SizeChanged(object sender, EventArgs e)
		{
			PlaceLabelOnCenter();
		}

		private void PlaceLabelOnCenter()
		{
			// Centres the "no differences" label. For example, a 400 by 300 control and a 100 by
			// 20 label give the point (150, 140).
			int labelx = (this.Width - labelNoDifferences.Width) / 2;
			int labely = (this.Height - labelNoDifferences.Height) / 2;
			labelNoDifferences.Location = new Point(labelx, labely);
		}

		private void toolBarAlternative_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
		{
			string index = (string)e.Button.Tag;
			// Only the selection-set button's arrow is handled here. Clicks on both buttons go
			// through toolBarAlternative_ButtonClick.
			if (index.Equals("SelectionSet"))
			{
				ContextMenu dropDown = (ContextMenu)e.Button.DropDownMenu;
				dropDown.Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlternativeRecordUserControl));
			this.toolBarAlternative = new System.Windows.Forms.ToolBar();
			this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelection = new System.Windows.Forms.ToolBarButton();
			this.tabDomainElementTypes = new System.Windows.Forms.TabControl();
			this.labelNoDifferences = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// toolBarAlternative
			// 
			resources.ApplyResources(this.toolBarAlternative, "toolBarAlternative");
			this.toolBarAlternative.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonSelectionSet,
            this.toolBarButtonSelection});
			this.toolBarAlternative.Divider = false;
			this.toolBarAlternative.Name = "toolBarAlternative";
			this.toolBarAlternative.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarAlternative_ButtonClick);
			this.toolBarAlternative.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarAlternative_ButtonDropDown);
			// 
			// toolBarButtonSelectionSet
			// 
			this.toolBarButtonSelectionSet.Name = "toolBarButtonSelectionSet";
			this.toolBarButtonSelectionSet.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSelectionSet.Tag = "SelectionSet";
			// 
			// toolBarButtonSelection
			// 
			this.toolBarButtonSelection.Name = "toolBarButtonSelection";
			this.toolBarButtonSelection.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSelection.Tag = "Selection";
			// 
			// tabDomainElementTypes
			// 
			resources.ApplyResources(this.tabDomainElementTypes, "tabDomainElementTypes");
			this.tabDomainElementTypes.Name = "tabDomainElementTypes";
			this.tabDomainElementTypes.SelectedIndex = 0;
			// 
			// labelNoDifferences
			// 
			resources.ApplyResources(this.labelNoDifferences, "labelNoDifferences");
			this.labelNoDifferences.Name = "labelNoDifferences";
			// 
			// AlternativeRecordUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabDomainElementTypes);
			this.Controls.Add(this.labelNoDifferences);
			this.Controls.Add(this.toolBarAlternative);
			this.Name = "AlternativeRecordUserControl";
			this.SizeChanged += new System.EventHandler(this.AlternativeRecordUserControl_SizeChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The body is empty, so calling this has no effect.
		/// </summary>
		public void Commit()
		{
		}
	}
}
