/*
 * Drives the first page of a wizard that links an external database. The user picks a database
 * type, browses for a data source, checks which table links to use, previews their rows and can
 * set a where clause on each link. The page edits a lazily cloned working list
 * (ExternalTableLinks), and OnPreDeactivate copies it back onto the database link. On forward
 * navigation, OnPreActivate must run before OnPostActivate fills the controls, because it loads
 * m_iproject, which later data source changes use. ExternalTableLink is the selected link, shared
 * by the list, preview grid and where-clause controls, and each change refreshes all of them
 * together.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.ModelBuilder.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder.Forms
{
	public class HmExternalDatabasePage1 : UserControl, IWizardPageControl
	{ 
		#region Class member variables

		private IDomainProject m_iproject = null;
		private IProjectManager m_iprojectManager = null;
		private IExternalDatabaseLink m_externalDatabaseLink = null;
		/// <summary>
		/// Working list of table links; null means the next read of ExternalTableLinks rebuilds it
		/// from m_externalDatabaseLink.
		/// </summary>
		private ArrayList m_externalTableLinks = null;
		/// <summary>
		/// Selected link; list view items match ExternalTableLinks by position.
		/// </summary>
		private IExternalTableLink m_externalTableLink = null;
		/// <summary>
		/// Coordinate unit set when the chosen database type is anything other than SQLite.
		/// </summary>
		private Unit m_spatialOptionsDefaultUnit = Unit.Feet;
		ISyrofenArcGisHelper m_ArcGisHelper = null;
		/// <summary>
		/// Passed on to BrowseForDataSource when the user browses.
		/// </summary>
		bool m_hasPolygonElementTypes;

		private System.Windows.Forms.Button m_buttonBrowse;
		private System.Windows.Forms.ComboBox m_comboBoxDatabaseType;
		private System.Windows.Forms.Label m_labelDatabasePath;
		private System.Windows.Forms.Label m_labelDatabaseType;
		private System.Windows.Forms.TextBox m_textBoxDatabasePath;
		private System.Windows.Forms.Label m_labelTableLinks;
		private System.Windows.Forms.ContextMenu m_contextMenuTables;
		private System.Windows.Forms.MenuItem m_menuItemSelectAll;
		private System.Windows.Forms.MenuItem m_menuItemClearSelection;
		private System.Windows.Forms.ListView m_listViewTableLinks;
		private System.Windows.Forms.ColumnHeader m_columnHeaderLabel;
		private System.Windows.Forms.Splitter m_splitter;
		private System.Windows.Forms.CheckBox m_checkBoxPreview;
		private System.Windows.Forms.DataGrid m_dataGridPreview;
		private System.Windows.Forms.HelpProvider m_helpProvider;
		private System.Windows.Forms.ToolBar m_toolBar;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonDuplicate;
		private System.Windows.Forms.CheckBox m_checkBoxWhere;
		private System.Windows.Forms.TextBox m_textBoxWhere;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonRemove;
		private System.Windows.Forms.Panel m_panelLeft;
		private System.Windows.Forms.Panel m_panelBottom;
		private System.Windows.Forms.Panel m_panelRight;
		private System.Windows.Forms.Panel m_panelPreview;
		private System.Windows.Forms.Button m_buttonRefresh;
		private System.ComponentModel.IContainer components = null;
		#endregion Class member variables

		#region Class constructor

		public HmExternalDatabasePage1(IProjectManager projectManager, IExternalDatabaseLink aexdblink, ISyrofenArcGisHelper arcGisHelper, bool hasPolygonElementTypes)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent because it sets images and tooltips on the
			// designer-created controls; no data is loaded until OnPostActivate.
			InitializeVisually();
			InitializeListViewTableLinks();

			m_externalDatabaseLink = aexdblink;
			m_iprojectManager = projectManager;
			m_ArcGisHelper = arcGisHelper;
			m_hasPolygonElementTypes = hasPolygonElementTypes;
		}

		/// <summary>
		/// Blocks leaving the page with a warning unless a data source is set, no selected link has
		/// the ExternalCGConduits type and at least one list item is checked.
		/// </summary>
		public bool QueryDeactivate()
		{
			if (m_externalDatabaseLink.ExternalDataSource.Length == 0)
			{
				MessageBoxLibrary.ShowWarning(this, TextManager.Current["MBPage1WarningChooseSource"], TextManager.Current["MBName"]);
				m_textBoxDatabasePath.Focus();
				return false;
			}

			foreach (IExternalTableLink externalTableLink in ExternalTableLinks)
			{
				if (externalTableLink.IsSelected && externalTableLink.TableLinkType == HmEnumExternalTableLinkTypes.ExternalCGConduits)
				{
					MessageBoxLibrary.ShowWarning(this, TextManager.Current["MBPage1WarningInvalidShapeType", externalTableLink.Label], TextManager.Current["MBName"]);
					return false;
				}
			}

			// Reads the check boxes rather than IsSelected; the ItemCheck handler keeps the two in
			// step.
			foreach (ListViewItem ilistviewitem in m_listViewTableLinks.Items)
			{
				if (ilistviewitem.Checked)
				{
					return true;
				}
			}
			MessageBoxLibrary.ShowWarning(this, TextManager.Current["MBPage1WarningSelectATable"], TextManager.Current["MBName"]);
			m_listViewTableLinks.Focus();
			return false;
		}

		/// <summary>
		/// Gives the database link a new ArrayList with the same link objects in the same order, so
		/// duplicates and removals made here carry over.
		/// </summary>
		public void OnPreDeactivate()
		{
			m_externalDatabaseLink.ExternalTableLinks = new ArrayList();
			foreach (IExternalTableLink iexternalTablelink in ExternalTableLinks)
			{
				m_externalDatabaseLink.ExternalTableLinks.Add(iexternalTablelink);
			}
		}

		/// <summary>
		/// Only forward moves reload the current project and fix up field link attributes against
		/// its data set.
		/// </summary>
		public void OnPreActivate(bool aboolforward)
		{
			if (aboolforward)
			{
				m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
				m_externalDatabaseLink.FixUpFieldLinkAttributes(m_iproject.DomainDataSet);
			}
		}

		public void OnPostActivate(bool aboolforward)
		{
			if (aboolforward)
			{
				m_comboBoxDatabaseType_Update();
				m_textBoxDatabasePath_Update();
				m_listViewTableLinks_Update();
			}
		}

        #endregion Class constructor
	
		#region Public methods

		/// <summary>
		/// Matches combo items by ID and returns the position, or 0 when none matches. Example:
		/// items with IDs A, B, C and a type with ID B give 1; an unknown ID gives 0, which selects
		/// the first type.
		/// </summary>
		public int GetIndexOfDatabaseType(IExternalDatabaseType aexdbtype)
		{
			int indexOfDbType = 0;
			foreach (IExternalDatabaseType externalDatabaseType in m_comboBoxDatabaseType.Items)
			{
				if (externalDatabaseType.ID == aexdbtype.ID)
				{
					return indexOfDbType;
				}
				indexOfDbType++;
			}
			return 0;
		}

		/// <summary>
		/// Discards the working list, so the rebuilt list reflects the database link's current
		/// table links.
		/// </summary>
		public void m_listViewTableLinks_Update()
		{
			m_listViewTableLinks_Update(true);
		}

		/// <summary>
		/// Passing false keeps the working list, which after a duplicate or removal holds changes
		/// not yet written back.
		/// </summary>
		private void m_listViewTableLinks_Update(bool resetExternalTableLinks)
		{
			// toggle to true if the external table links are not based on the external database link object
			if (resetExternalTableLinks)
			{
				m_externalTableLinks = null;
			}

			// Clear out view
			m_listViewTableLinks.Items.Clear();

			// Measures each description to size the single column: widest text plus 25 pixels, so
			// a widest text of 180 gives 205.
			Graphics g = Graphics.FromHwnd(this.Handle);
			int cxPrefWidthColumn1 = 0;
			foreach (IExternalTableLink iexternalTableLink in ExternalTableLinks)
			{
				// Ensure that there is always a Selected Table Link
				if (null == ExternalTableLink)
				{
					// The first link becomes the selection when none is set; an empty list leaves
					// it null.
					ExternalTableLink = iexternalTableLink;
				}

				// Add an item for this table link
				string description = ModelBuilderFormLibrary.GetTableLinkDescription(iexternalTableLink);
				cxPrefWidthColumn1 = Math.Max(cxPrefWidthColumn1, (int)g.MeasureString(description, m_listViewTableLinks.Font).Width);
				ListViewItem listViewItem = new ListViewItem(description);
				listViewItem.Checked = iexternalTableLink.IsSelected;
				if (ExternalTableLink == iexternalTableLink)
				{
					listViewItem.Selected = true;
				}
				m_listViewTableLinks.Items.Add(listViewItem);
			}
			g.Dispose();
			m_columnHeaderLabel.Width = cxPrefWidthColumn1 + 25;

			// Duplicate and Remove both act on ExternalTableLink, so they are enabled only while a
			// link is selected.
			m_toolBarButtonDuplicate.Enabled = m_toolBarButtonRemove.Enabled = (ExternalTableLink != null);
		}

		public string HelpKeyword
		{
			get
			{
				return "40011";
			}
		}

		public IExternalTableLink ExternalTableLink
		{
			get
			{
				return m_externalTableLink;
			}
			set
			{
				m_externalTableLink = value;
			}
		}

		/// <summary>
		/// Going back is always allowed from this page.
		/// </summary>
		public bool QueryBackButtonEnable()
		{
			return true;
		}

		/// <summary>
		/// The page has no separate model (as the other model builder pages), so this always throws.
		/// </summary>
		public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
		{
			get { throw new System.NotSupportedException(); }
		}

		public ArrayList ExternalTableLinks
		{
			get
			{
				if (m_externalTableLinks == null)
				{
					// ArrayList.Clone is shallow: the list is separate, but the link objects are
					// shared, so IsSelected or where-clause edits reach the database link's
					// objects at once.
					m_externalTableLinks = (ArrayList)m_externalDatabaseLink.ExternalTableLinks.Clone();
				}
				return m_externalTableLinks;
			}
			set
			{
				m_externalTableLinks = value;
			}
		}

		#endregion Public methods
		
		#region Protected methods

		protected void InitializeVisually()
		{
			ImageList il = new ImageList();
			// Image order matters: 0 duplicate, 1 remove, 2 compute. The toolbar handler
			// dispatches on these indices.
			il.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
			il.Images.Add((Icon)GraphicResourceManager.Current["remove"]);
			il.Images.Add((Icon)GraphicResourceManager.Current["compute"]);
			m_toolBar.ImageList = il;
			m_buttonRefresh.ImageList = il;

			// Set Toolbar tooltips
			m_toolBarButtonRemove.ToolTipText = TextManager.Current["tooltipRemove"];
			m_toolBarButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];

			// Set Refresh button image
			m_buttonRefresh.ImageIndex = 2;
		}

		#endregion Protected methods

		#region Private methods

		/// <summary>
		/// Scales the list view's column widths horizontally along with the rest of the control.
		/// </summary>
		protected override void ScaleCore(float adx, float ady)
		{
			base.ScaleCore(adx, ady);

			foreach (ColumnHeader columnHeader in m_listViewTableLinks.Columns)
			{
				columnHeader.Width = (int)(columnHeader.Width * adx);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// References are dropped so the page holds no project data after disposal.
				m_externalDatabaseLink = null;
				m_externalTableLinks = null;
				m_externalTableLink = null;
			}

			m_iproject = null;
			base.Dispose(disposing);
		}

		private void InitializeListViewTableLinks()
		{
			ListViewLibrary.SetLabelTipStyle(m_listViewTableLinks);
		}

		private void m_comboBoxDatabaseType_Update()
		{
			ArrayList allDbTypes = HmExternalDatabaseType.AvailableExternalDatabaseTypes(m_ArcGisHelper);

			m_comboBoxDatabaseType.BeginUpdate();
			// The data source is replaced on each forward activation; the selection is set after
			// EndUpdate from the link's current type.
			m_comboBoxDatabaseType.DataSource = allDbTypes;
			m_comboBoxDatabaseType.DisplayMember = "Label";
			m_comboBoxDatabaseType.EndUpdate();
			m_comboBoxDatabaseType.SelectedIndex = GetIndexOfDatabaseType(m_externalDatabaseLink.ExternalDatabaseType);
		}

		private void m_comboBoxDatabaseType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Returns unless the combo has focus, so the SelectedIndex set in
			// m_comboBoxDatabaseType_Update does not reset the data source.
			if (!((ComboBox)sender).Focused)
			{
				return;
			}
			
			IExternalDatabaseType iexternalDatabaseType = (IExternalDatabaseType)m_comboBoxDatabaseType.SelectedItem;
			// was it really changed?
			if (m_externalDatabaseLink.ExternalDatabaseType.ID != iexternalDatabaseType.ID)
			{
				m_externalDatabaseLink.ExternalDatabaseType = iexternalDatabaseType;

				// SQLite uses meters by default, while everything else uses feet
				if(m_externalDatabaseLink.ExternalDatabaseType.ID == HmEnumExternalDatabaseTypes.DBQSQLite)
				{
					m_externalDatabaseLink.SpatialOptions.CoordinateUnit = Unit.Meters;
				}
				else
				{
					m_externalDatabaseLink.SpatialOptions.CoordinateUnit = m_spatialOptionsDefaultUnit;
				}

				HandleDatasourceChanged(); 
			}
		}

		private void m_listViewTableLinks_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Setup the preview grid if table link is selected
			ListView listView = (ListView)sender;
			// With no selection, nothing is updated; otherwise the first selected index picks the
			// link at that position in the working list.
			if (listView.SelectedIndices.Count > 0)
			{
				int idxSelectedTable = listView.SelectedIndices[0];
				ExternalTableLink = (IExternalTableLink)ExternalTableLinks[idxSelectedTable];
				m_dataGridPreview_Update();
				m_textBoxWhere_Update();
				m_checkBoxWhere_Update();
			}
		}

		private void m_dataGridPreview_Update()
		{
			Cursor.Current = Cursors.WaitCursor;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				m_listViewTableLinks.Cursor = Cursors.WaitCursor;
				// The grid is cleared first so stale rows do not stay if loading fails. Rows load
				// only when preview is checked and the link is valid.
				m_checkBoxPreview.Enabled = (m_externalTableLink != null);
				m_dataGridPreview.DataSource = null;
				m_dataGridPreview.Refresh();
				if (m_checkBoxPreview.Checked && m_externalTableLink != null && m_externalTableLink.IsValid)
				{
					// Lets the cleared grid repaint before the possibly slow GetDataView call.
					Application.DoEvents();
					this.Cursor = Cursors.WaitCursor;
					DataView dataView = m_externalDatabaseLink.GetDataView(m_externalTableLink);
					m_dataGridPreview.DataSource = dataView;
					ModelBuilderFormLibrary.UpdateDataGridColumnWidths(m_dataGridPreview, dataView.Table);
					m_dataGridPreview.Refresh();
				}
			}
			catch (Exception ex)
			{
				// Load errors are shown as a warning, and the finally block restores all three
				// cursors.
				MessageBoxLibrary.ShowWarning(ex.Message, TextManager.Current["MBName"]);
			}
			finally
			{
				m_listViewTableLinks.Cursor = Cursors.Default;
				this.Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		private void m_textBoxDatabasePath_Update()
		{
			m_textBoxDatabasePath.Text = m_externalDatabaseLink.FriendlyExternalDataSourcePath();
		}

		/// <summary>
		/// Rebuilds in order: path, cleared selection, list from the database link, then fix-up,
		/// then the list again. Selected links that are no longer valid are unchecked; valid ones
		/// get field attributes fixed up using m_iproject from OnPreActivate. The second rebuild
		/// keeps the working list so the new check states show.
		/// </summary>
		private void HandleDatasourceChanged()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;

				m_textBoxDatabasePath_Update();
				
				// Clear Selected Table link and Refresh tables
				ExternalTableLink = null;
				m_listViewTableLinks_Update();

				// Fix up each external table link
				foreach (IExternalTableLink iexternalTableLink in ExternalTableLinks)
				{
					if (iexternalTableLink.IsSelected)
					{
						if (!iexternalTableLink.IsValid)
						{
							iexternalTableLink.IsSelected = false;
						}
						else
						{
							iexternalTableLink.FixUpFieldLinkAttributes(m_iproject.DomainDataSet, m_externalDatabaseLink.SyncOptions.InternalKeyField);
						}
					}
				}
				m_listViewTableLinks_Update(false);
				m_dataGridPreview_Update();
				m_textBoxWhere_Update();
				m_checkBoxWhere_Update();
			}
			catch (Exception ex)
			{
				// Any failure is traced and shown, and the cursor is reset in finally.
				TraceLibrary.WriteLine(HmTraceLevel.Release, typeof(HmExternalDatabasePage1), "HandleDatasourceChanged", ex);
				MessageBoxLibrary.ShowException(this, ex, TextManager.Current["MBName"], this);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		#endregion Private methods

		#region Events

		private void m_buttonBrowse_Click(Object sender, EventArgs e)
		{
			IExternalDatabaseType iexternalDatabaseType = m_externalDatabaseLink.ExternalDatabaseType;
			// The database type runs its own browse dialog; a false result leaves the page
			// unchanged.
			if(iexternalDatabaseType.BrowseForDataSource(m_externalDatabaseLink, m_hasPolygonElementTypes))
			{
				HandleDatasourceChanged();
				// Checked after the reload, so an empty data source shows an info message rather
				// than an empty list with no explanation.
				if (m_externalDatabaseLink.ExternalTableLinks.Count == 0)
				{
					MessageBoxLibrary.ShowInfo(this, TextManager.Current["MBPage1WarningEmptyDataSource"], TextManager.Current["MBName"]);
				}
			}
		}

		private void m_checkBoxPreview_CheckedChanged(object sender, EventArgs e)
		{
			m_dataGridPreview_Update();
		}

		private void m_listViewTableLinks_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// ItemCheck fires before the check changes; e.Index indexes the working list by
			// position.
			IExternalTableLink iexternalTableLink = (IExternalTableLink)ExternalTableLinks[e.Index];

			if (!iexternalTableLink.IsValid)
			{
				MessageBoxLibrary.ShowWarning(this, TextManager.Current["MBWarningInvalidExternalTable", iexternalTableLink.Label], TextManager.Current["MBName"]);
				// Restoring the current value keeps an invalid link's check box from changing in
				// either direction.
				e.NewValue = e.CurrentValue;
			}
			else
			{
				// note: e.NewValue CORRECTLY indicates the true new state.
				iexternalTableLink.IsSelected = e.NewValue == CheckState.Checked;
			}
		}

		private void m_menuItemSelectAll_Click(object sender, EventArgs e)
		{
			// Iterate through all items and set checked state
			foreach (ListViewItem listViewItem in m_listViewTableLinks.Items)
			{
				// Each assignment raises ItemCheck, so invalid links keep their state and valid
				// ones update IsSelected.
				listViewItem.Checked = true;
			}
		}

		private void m_menuItemClearSelection_Click(object sender, EventArgs e)
		{
			// Iterate through all Link Items and set checked state false
			foreach (ListViewItem listViewItem in m_listViewTableLinks.Items)
			{
				listViewItem.Checked = false;
			}
		}

		private void DuplicateTableLink()
		{
			Cursor.Current = Cursors.WaitCursor;
			// Needs a selected link; the button is only enabled when one exists. The clone goes
			// right after the original and becomes the selection.
			IExternalTableLink newExternalTableLink = (ExternalTableLink.Clone() as IExternalTableLink);
			ExternalTableLinks.Insert(ExternalTableLinks.IndexOf(ExternalTableLink) + 1, newExternalTableLink);

			ExternalTableLink = newExternalTableLink;
			m_listViewTableLinks_Update(false);
			m_dataGridPreview_Update();
			m_textBoxWhere_Update();
			m_checkBoxWhere_Update();
			Cursor.Current = Cursors.Default;
		}

		private void RemoveTableLink()
		{
			Cursor.Current = Cursors.WaitCursor;
			// Removes by label from the database link, telling it whether another working link
			// shares the label, then removes by index from the working list.
			int indexToRemove = ExternalTableLinks.IndexOf(ExternalTableLink);
			bool hasDupeReference = HasDupeReference(ExternalTableLink.Label);
			m_externalDatabaseLink.RemoveTableLink(ExternalTableLink.Label, hasDupeReference);
			ExternalTableLinks.RemoveAt(indexToRemove);

			// Select a new Table Link based on the Index to be removed
			indexToRemove = Math.Min(indexToRemove, ExternalTableLinks.Count - 1);
			// Selection stays at the same index or moves to the new last item. Example: removing
			// index 2 of 3 gives min(2, 1) = 1; removing the only link gives -1, so nothing is
			// selected.
			ExternalTableLink = indexToRemove < 0 ? null : ExternalTableLinks[indexToRemove] as IExternalTableLink;
			m_listViewTableLinks_Update(false);
			m_dataGridPreview_Update();
			m_textBoxWhere_Update();
			m_checkBoxWhere_Update();
			Cursor.Current = Cursors.Default;
		}

		private bool HasDupeReference(string tableLinkLabel)
		{
			// Counts exact, case-sensitive label matches, including the link being checked; an
			// original plus one duplicate gives 2, which is true.
			int numFoundDupes = 0;
			foreach (IExternalTableLink exLink in ExternalTableLinks)
			{
				if (exLink.Label.Equals(tableLinkLabel))
				{
					++numFoundDupes;
				}
			}
			return numFoundDupes > 1;
		}

		private void m_toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Dispatches on image index, matching the image order set in InitializeVisually.
			switch (e.Button.ImageIndex)
			{
			case 0:
				DuplicateTableLink();
				break;
			case 1:
				RemoveTableLink();
				break;
			}
		}

		#endregion Events

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage1));
            this.m_labelDatabaseType = new System.Windows.Forms.Label();
            this.m_labelDatabasePath = new System.Windows.Forms.Label();
            this.m_comboBoxDatabaseType = new System.Windows.Forms.ComboBox();
            this.m_textBoxDatabasePath = new System.Windows.Forms.TextBox();
            this.m_buttonBrowse = new System.Windows.Forms.Button();
            this.m_contextMenuTables = new System.Windows.Forms.ContextMenu();
            this.m_menuItemSelectAll = new System.Windows.Forms.MenuItem();
            this.m_menuItemClearSelection = new System.Windows.Forms.MenuItem();
            this.m_labelTableLinks = new System.Windows.Forms.Label();
            this.m_panelBottom = new System.Windows.Forms.Panel();
            this.m_panelRight = new System.Windows.Forms.Panel();
            this.m_buttonRefresh = new System.Windows.Forms.Button();
            this.m_panelPreview = new System.Windows.Forms.Panel();
            this.m_checkBoxPreview = new System.Windows.Forms.CheckBox();
            this.m_dataGridPreview = new System.Windows.Forms.DataGrid();
            this.m_textBoxWhere = new System.Windows.Forms.TextBox();
            this.m_checkBoxWhere = new System.Windows.Forms.CheckBox();
            this.m_splitter = new System.Windows.Forms.Splitter();
            this.m_panelLeft = new System.Windows.Forms.Panel();
            this.m_listViewTableLinks = new System.Windows.Forms.ListView();
            this.m_columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
            this.m_toolBar = new System.Windows.Forms.ToolBar();
            this.m_toolBarButtonDuplicate = new System.Windows.Forms.ToolBarButton();
            this.m_toolBarButtonRemove = new System.Windows.Forms.ToolBarButton();
            this.m_helpProvider = new System.Windows.Forms.HelpProvider();
            this.m_panelBottom.SuspendLayout();
            this.m_panelRight.SuspendLayout();
            this.m_panelPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridPreview)).BeginInit();
            this.m_panelLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_labelDatabaseType
            // 
            resources.ApplyResources(this.m_labelDatabaseType, "m_labelDatabaseType");
            this.m_labelDatabaseType.Name = "m_labelDatabaseType";
            this.m_helpProvider.SetShowHelp(this.m_labelDatabaseType, ((bool)(resources.GetObject("m_labelDatabaseType.ShowHelp"))));
            // 
            // m_labelDatabasePath
            // 
            resources.ApplyResources(this.m_labelDatabasePath, "m_labelDatabasePath");
            this.m_labelDatabasePath.Name = "m_labelDatabasePath";
            this.m_helpProvider.SetShowHelp(this.m_labelDatabasePath, ((bool)(resources.GetObject("m_labelDatabasePath.ShowHelp"))));
            // 
            // m_comboBoxDatabaseType
            // 
            this.m_comboBoxDatabaseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.m_comboBoxDatabaseType, "m_comboBoxDatabaseType");
            this.m_comboBoxDatabaseType.Name = "m_comboBoxDatabaseType";
            this.m_helpProvider.SetShowHelp(this.m_comboBoxDatabaseType, ((bool)(resources.GetObject("m_comboBoxDatabaseType.ShowHelp"))));
            this.m_comboBoxDatabaseType.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxDatabaseType_SelectedIndexChanged);
            // 
            // m_textBoxDatabasePath
            // 
            resources.ApplyResources(this.m_textBoxDatabasePath, "m_textBoxDatabasePath");
            this.m_textBoxDatabasePath.BackColor = System.Drawing.SystemColors.Control;
            this.m_textBoxDatabasePath.Name = "m_textBoxDatabasePath";
            this.m_textBoxDatabasePath.ReadOnly = true;
            this.m_helpProvider.SetShowHelp(this.m_textBoxDatabasePath, ((bool)(resources.GetObject("m_textBoxDatabasePath.ShowHelp"))));
            // 
            // m_buttonBrowse
            // 
            resources.ApplyResources(this.m_buttonBrowse, "m_buttonBrowse");
            this.m_buttonBrowse.Name = "m_buttonBrowse";
            this.m_helpProvider.SetShowHelp(this.m_buttonBrowse, ((bool)(resources.GetObject("m_buttonBrowse.ShowHelp"))));
            this.m_buttonBrowse.Click += new System.EventHandler(this.m_buttonBrowse_Click);
            // 
            // m_contextMenuTables
            // 
            this.m_contextMenuTables.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_menuItemSelectAll,
            this.m_menuItemClearSelection});
            // 
            // m_menuItemSelectAll
            // 
            this.m_menuItemSelectAll.Index = 0;
            resources.ApplyResources(this.m_menuItemSelectAll, "m_menuItemSelectAll");
            this.m_menuItemSelectAll.Click += new System.EventHandler(this.m_menuItemSelectAll_Click);
            // 
            // m_menuItemClearSelection
            // 
            this.m_menuItemClearSelection.Index = 1;
            resources.ApplyResources(this.m_menuItemClearSelection, "m_menuItemClearSelection");
            this.m_menuItemClearSelection.Click += new System.EventHandler(this.m_menuItemClearSelection_Click);
            // 
            // m_labelTableLinks
            // 
            resources.ApplyResources(this.m_labelTableLinks, "m_labelTableLinks");
            this.m_labelTableLinks.Name = "m_labelTableLinks";
            this.m_helpProvider.SetShowHelp(this.m_labelTableLinks, ((bool)(resources.GetObject("m_labelTableLinks.ShowHelp"))));
            // 
            // m_panelBottom
            // 
            resources.ApplyResources(this.m_panelBottom, "m_panelBottom");
            this.m_panelBottom.Controls.Add(this.m_panelRight);
            this.m_panelBottom.Controls.Add(this.m_splitter);
            this.m_panelBottom.Controls.Add(this.m_panelLeft);
            this.m_panelBottom.Name = "m_panelBottom";
            this.m_helpProvider.SetShowHelp(this.m_panelBottom, ((bool)(resources.GetObject("m_panelBottom.ShowHelp"))));
            // 
            // m_panelRight
            // 
            this.m_panelRight.Controls.Add(this.m_buttonRefresh);
            this.m_panelRight.Controls.Add(this.m_panelPreview);
            this.m_panelRight.Controls.Add(this.m_textBoxWhere);
            this.m_panelRight.Controls.Add(this.m_checkBoxWhere);
            resources.ApplyResources(this.m_panelRight, "m_panelRight");
            this.m_panelRight.Name = "m_panelRight";
            this.m_helpProvider.SetShowHelp(this.m_panelRight, ((bool)(resources.GetObject("m_panelRight.ShowHelp"))));
            // 
            // m_buttonRefresh
            // 
            resources.ApplyResources(this.m_buttonRefresh, "m_buttonRefresh");
            this.m_buttonRefresh.Name = "m_buttonRefresh";
            this.m_buttonRefresh.UseVisualStyleBackColor = true;
            this.m_buttonRefresh.Click += new System.EventHandler(this.m_buttonRefresh_Click);
            // 
            // m_panelPreview
            // 
            resources.ApplyResources(this.m_panelPreview, "m_panelPreview");
            this.m_panelPreview.Controls.Add(this.m_checkBoxPreview);
            this.m_panelPreview.Controls.Add(this.m_dataGridPreview);
            this.m_panelPreview.Name = "m_panelPreview";
            this.m_helpProvider.SetShowHelp(this.m_panelPreview, ((bool)(resources.GetObject("m_panelPreview.ShowHelp"))));
            // 
            // m_checkBoxPreview
            // 
            resources.ApplyResources(this.m_checkBoxPreview, "m_checkBoxPreview");
            this.m_checkBoxPreview.Name = "m_checkBoxPreview";
            this.m_helpProvider.SetShowHelp(this.m_checkBoxPreview, ((bool)(resources.GetObject("m_checkBoxPreview.ShowHelp"))));
            this.m_checkBoxPreview.CheckedChanged += new System.EventHandler(this.m_checkBoxPreview_CheckedChanged);
            // 
            // m_dataGridPreview
            // 
            resources.ApplyResources(this.m_dataGridPreview, "m_dataGridPreview");
            this.m_dataGridPreview.CaptionVisible = false;
            this.m_dataGridPreview.DataMember = "";
            this.m_dataGridPreview.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_dataGridPreview.Name = "m_dataGridPreview";
            this.m_dataGridPreview.ReadOnly = true;
            this.m_helpProvider.SetShowHelp(this.m_dataGridPreview, ((bool)(resources.GetObject("m_dataGridPreview.ShowHelp"))));
            // 
            // m_textBoxWhere
            // 
            resources.ApplyResources(this.m_textBoxWhere, "m_textBoxWhere");
            this.m_textBoxWhere.Name = "m_textBoxWhere";
            this.m_helpProvider.SetShowHelp(this.m_textBoxWhere, ((bool)(resources.GetObject("m_textBoxWhere.ShowHelp"))));
            this.m_textBoxWhere.TextChanged += new System.EventHandler(this.m_textBoxWhere_TextChanged);
            // 
            // m_checkBoxWhere
            // 
            resources.ApplyResources(this.m_checkBoxWhere, "m_checkBoxWhere");
            this.m_checkBoxWhere.Name = "m_checkBoxWhere";
            this.m_helpProvider.SetShowHelp(this.m_checkBoxWhere, ((bool)(resources.GetObject("m_checkBoxWhere.ShowHelp"))));
            this.m_checkBoxWhere.CheckedChanged += new System.EventHandler(this.m_checkBoxWhere_CheckedChanged);
            // 
            // m_splitter
            // 
            resources.ApplyResources(this.m_splitter, "m_splitter");
            this.m_splitter.Name = "m_splitter";
            this.m_helpProvider.SetShowHelp(this.m_splitter, ((bool)(resources.GetObject("m_splitter.ShowHelp"))));
            this.m_splitter.TabStop = false;
            // 
            // m_panelLeft
            // 
            this.m_panelLeft.Controls.Add(this.m_listViewTableLinks);
            this.m_panelLeft.Controls.Add(this.m_toolBar);
            resources.ApplyResources(this.m_panelLeft, "m_panelLeft");
            this.m_panelLeft.Name = "m_panelLeft";
            this.m_helpProvider.SetShowHelp(this.m_panelLeft, ((bool)(resources.GetObject("m_panelLeft.ShowHelp"))));
            // 
            // m_listViewTableLinks
            // 
            resources.ApplyResources(this.m_listViewTableLinks, "m_listViewTableLinks");
            this.m_listViewTableLinks.CheckBoxes = true;
            this.m_listViewTableLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderLabel});
            this.m_listViewTableLinks.ContextMenu = this.m_contextMenuTables;
            this.m_listViewTableLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.m_listViewTableLinks.HideSelection = false;
            this.m_listViewTableLinks.MultiSelect = false;
            this.m_listViewTableLinks.Name = "m_listViewTableLinks";
            this.m_helpProvider.SetShowHelp(this.m_listViewTableLinks, ((bool)(resources.GetObject("m_listViewTableLinks.ShowHelp"))));
            this.m_listViewTableLinks.UseCompatibleStateImageBehavior = false;
            this.m_listViewTableLinks.View = System.Windows.Forms.View.Details;
            this.m_listViewTableLinks.SelectedIndexChanged += new System.EventHandler(this.m_listViewTableLinks_SelectedIndexChanged);
            this.m_listViewTableLinks.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_listViewTableLinks_ItemCheck);
            // 
            // m_columnHeaderLabel
            // 
            resources.ApplyResources(this.m_columnHeaderLabel, "m_columnHeaderLabel");
            // 
            // m_toolBar
            // 
            resources.ApplyResources(this.m_toolBar, "m_toolBar");
            this.m_toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.m_toolBarButtonDuplicate,
            this.m_toolBarButtonRemove});
            this.m_toolBar.Divider = false;
            this.m_toolBar.Name = "m_toolBar";
            this.m_helpProvider.SetShowHelp(this.m_toolBar, ((bool)(resources.GetObject("m_toolBar.ShowHelp"))));
            this.m_toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBar_ButtonClick);
            // 
            // m_toolBarButtonDuplicate
            // 
            resources.ApplyResources(this.m_toolBarButtonDuplicate, "m_toolBarButtonDuplicate");
            this.m_toolBarButtonDuplicate.Name = "m_toolBarButtonDuplicate";
            // 
            // m_toolBarButtonRemove
            // 
            resources.ApplyResources(this.m_toolBarButtonRemove, "m_toolBarButtonRemove");
            this.m_toolBarButtonRemove.Name = "m_toolBarButtonRemove";
            // 
            // HmExternalDatabasePage1
            // 
            this.Controls.Add(this.m_labelDatabaseType);
            this.Controls.Add(this.m_labelDatabasePath);
            this.Controls.Add(this.m_comboBoxDatabaseType);
            this.Controls.Add(this.m_textBoxDatabasePath);
            this.Controls.Add(this.m_buttonBrowse);
            this.Controls.Add(this.m_labelTableLinks);
            this.Controls.Add(this.m_panelBottom);
            this.m_helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.Name = "HmExternalDatabasePage1";
            this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.m_panelBottom.ResumeLayout(false);
            this.m_panelRight.ResumeLayout(false);
            this.m_panelRight.PerformLayout();
            this.m_panelPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridPreview)).EndInit();
            this.m_panelLeft.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void m_textBoxWhere_Update()
		{
			// The where text can only be edited when a link is selected and uses a where clause;
			// Refresh needs only a selection.
			m_textBoxWhere.Enabled = (ExternalTableLink != null && ExternalTableLink.UseWhereClause);
			// Setting Text raises TextChanged, which writes the same value back into the link.
			m_textBoxWhere.Text = ExternalTableLink != null ? ExternalTableLink.WhereClause : string.Empty;
			m_buttonRefresh.Enabled = (ExternalTableLink != null);
		}
		private void m_checkBoxWhere_Update()
		{
			m_checkBoxWhere.Enabled = (ExternalTableLink != null); 
			m_checkBoxWhere.Checked = (ExternalTableLink != null && ExternalTableLink.UseWhereClause);
		}

		private void m_textBoxWhere_TextChanged(object sender, EventArgs e)
		{
			if (ExternalTableLink == null)
			{
				return;
			}

			// Each keystroke updates the link and redraws the selected item, because its
			// description is computed from the link.
			ExternalTableLink.WhereClause = m_textBoxWhere.Text;
			if (m_listViewTableLinks.SelectedItems.Count > 0)
			{
				m_listViewTableLinks.SelectedItems[0].Text = ModelBuilderFormLibrary.GetTableLinkDescription(ExternalTableLink);
				m_listViewTableLinks.RedrawItems(m_listViewTableLinks.SelectedItems[0].Index, m_listViewTableLinks.SelectedItems[0].Index, false);
			}
		}

		private void m_checkBoxWhere_CheckedChanged(object sender, EventArgs e)
		{
			if (ExternalTableLink != null)
			{
				// Stores the flag first so m_textBoxWhere_Update enables or disables the text box
				// from the new value.
				ExternalTableLink.UseWhereClause = m_checkBoxWhere.Checked;
			}
			m_textBoxWhere_Update();
		}

		private void m_buttonRefresh_Click(object sender, EventArgs e)
		{
			// Reloads the preview so it reflects the link's current settings.
			m_dataGridPreview_Update();
		}
	}
}
