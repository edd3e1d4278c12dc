/*
 * Wizard page where the user assigns each selected external table link a model element type and
 * feature definitions, and copies mappings from one link to another. Moving forward, OnPreActivate
 * loads the current project and OnPostActivate rebuilds the link list, makes the first listed link
 * current, then fills the type flyout and the settings controls. Choosing a list row, a flyout
 * entry or a feature definition writes straight into the current link held in m_externalTableLink.
 * QueryDeactivate checks every selected link before the wizard may leave, and OnPreDeactivate then
 * fills internal key fields. m_iproject is only set by LoadProject, so the page must be activated
 * forward before any method that reads the project runs.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Forms.Components;
using Syrofen.ModelBuilder.Domain;

namespace Syrofen.ModelBuilder.Forms
{
	/// <summary>
	/// Implements IWizardPageControl, so the wizard drives it through the Query and On callbacks
	/// below rather than by direct calls.
	/// </summary>
	public class HmExternalDatabasePage3a : System.Windows.Forms.UserControl, IWizardPageControl
	{
		#region Private Members

		/// <summary>
		/// Null until OnPreActivate(true) calls LoadProject, so EnsureElementTypeIsValid, the
		/// flyout builders and the feature definition combos must not run before then.
		/// </summary>
		IDomainProject m_iproject = null;
		IProjectManager m_iprojectManager = null;

		/// <summary>
		/// Supplies both the sync options and the ExternalTableLinksSelected collection that the
		/// list view and the validation loop walk.
		/// </summary>
		IExternalDatabaseLink m_externalDatabaseLink = null;
		/// <summary>
		/// The link all settings controls read and write; OnPostActivate clears it so the next list
		/// rebuild adopts the first selected link.
		/// </summary>
		IExternalTableLink m_externalTableLink = null;
		/// <summary>
		/// Holds the clone made by Copy Mappings; it lives only in this page and is read back as an
		/// IExternalTableLink by GetTableLinkFromClipboard.
		/// </summary>
		object m_temporaryObject = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ToolBar m_toolBarTableLinks;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonCopyMappings;
		private System.Windows.Forms.ToolBarButton m_toolBarButtonPasteMappings;
		private System.Windows.Forms.ListView m_listViewTableLinks;
		private System.Windows.Forms.ColumnHeader m_columnHeaderLabel;
		private System.Windows.Forms.ColumnHeader m_columnHeaderType;
		private System.Windows.Forms.SplitContainer splitContainerPage3a;
		private System.Windows.Forms.ContextMenu m_contextMenuTableLinks;
		private System.Windows.Forms.MenuItem m_menuItemCopyMappings;
		private System.Windows.Forms.MenuItem m_menuItemPasteMappings;
		private System.Windows.Forms.TabControl m_tabControl;
		private System.Windows.Forms.TabPage m_tabPageSettings;
		private System.Windows.Forms.Panel m_panelAttributeMappings;
		private System.Windows.Forms.ComboBox m_comboBoxFeatureDefinition;
		private System.Windows.Forms.Label m_labelFeatureDefinition;
		private FilteredComboboxFlyout m_filteredComboboxFlyout;
		private Label m_LabelMissingNodeFeatureDefinition;
		private ComboBox m_cboMissingNodeFD;

		/// <summary>
		/// The three arrays come from the constructor; the node array feeds the missing-node combo
		/// without a null check, so it must be non-null whenever a polyline domain element table is
		/// shown.
		/// </summary>
		private string[] m_nodeFeatureDefinitions = null;
		private string[] m_linkFeatureDefinitions = null;
		private string[] m_polygonFeatureDefinitions = null;

		#endregion 

		#region Constructors

		/// <summary>
		/// Only stores its inputs and builds the controls; the project is not read until the page
		/// is activated.
		/// </summary>
		public HmExternalDatabasePage3a(
			IProjectManager projectManager, IExternalDatabaseLink aexdblink,
			string[] nodeFeatureDefinitions, string[] linkFeatureDefinitions, string[] polygonFeatureDefinitions)
		{

			m_nodeFeatureDefinitions = nodeFeatureDefinitions;
			m_linkFeatureDefinitions = linkFeatureDefinitions;
			m_polygonFeatureDefinitions = polygonFeatureDefinitions;

			InitializeComponent();
			ListViewLibrary.SetLabelTipStyle(m_listViewTableLinks);

			m_externalDatabaseLink = aexdblink;
			m_iprojectManager = projectManager;
			m_temporaryObject = null;
		}

		#endregion

		#region WizardPageControlModel Methods

		/// <summary>
		/// Returns false and leaves the page when a link fails a check, so the wizard stays here
		/// with the offending row selected.
		/// </summary>
		public bool QueryDeactivate()
		{
			// Row position in the list view of the link being checked, advanced once per link.
			int index = 0;
			// determine for each table link
			foreach (IExternalTableLink tableLink in m_externalDatabaseLink.ExternalTableLinksSelected)
			{
				Control controlToFocus = null;
				string toolTip = String.Empty;
				// Runs before the none check, so a zero or mismatched element type is first
				// replaced by a default and only a link still left with none is reported.
				EnsureElementTypeIsValid(tableLink);

				if (tableLink.IsNoneElementType())
				{
					controlToFocus = m_filteredComboboxFlyout;
					toolTip = TextManager.Current["MBUnspecifiedTableType"];
				}

				// Switches to the settings tab, selects and scrolls to the row, focuses the type
				// flyout and warns, so the user lands on the control to fix.
				if (controlToFocus != null)
				{
					m_tabControl.SelectedTab = m_tabPageSettings;
					m_listViewTableLinks.Focus();
					m_listViewTableLinks.Items[index].Selected = true;
					m_listViewTableLinks.EnsureVisible(index);
					controlToFocus.Focus();
					MessageBoxLibrary.ShowWarning(this, toolTip, TextManager.Current["MBName"]);
					return false;
				}
				// When the sync key is neither the label nor the GIS ids field, each domain
				// element link of a domain manager needs its own internal key that is not null and
				// not one of those two fields.
				if (tableLink.ManagerType == ManagerType.DomainManager)
				{	// ensure that internal table link id's set when not link back to the label
					if ((tableLink.TableDataType == TableDataType.DomainElement)
						&& (m_externalDatabaseLink.SyncOptions.InternalKeyField != "Label")
						//the internal key field should no longer be an unique alpha field,
						//so changing it to the node/link GIS id is a mistake.
						//However, we want to continue to support legacy external databases.
						&& (m_externalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs"))
					{
						if ((tableLink.InternalKeyField == null
							|| tableLink.InternalKeyField.Name == "Label"
							|| tableLink.InternalKeyField.Name == "HMIModelingElementGISIDs"))
						{
							m_listViewTableLinks.Items[index].Selected = true;
							m_listViewTableLinks.EnsureVisible(index);
							m_tabPageSettings.Focus();

							MessageBoxLibrary.ShowWarning(this, 
								TextManager.Current["MBUnspecifiedInternalKey"], TextManager.Current["MBName"]);
							return false; 
						}								
					}
				}
				index++;
			}
			// Reached only when every selected link passed both checks.
			CloseProject();
			return true;
		}


		/// <summary>
		/// When the label or the GIS id is the internal key field, sets that field as the
		/// internal key of every domain element table link that does not already use it.
		/// </summary>
		public void OnPreDeactivate()
		{
			// Looks up the key field by name across all modeling element types and walks
			// ExternalTableLinks, not only the selected ones; for example with key "Label", a link
			// whose key is null or another field gets the label field, and one already on "Label"
			// is untouched.
			if ((m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label")
				|| (m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs"))
			{
				IField label = m_iproject.DomainDataSet.FieldManager.ModelingElementField(
					m_externalDatabaseLink.SyncOptions.InternalKeyField, ModelingElementType.All, 0);

				foreach (IExternalTableLink atablelink in m_externalDatabaseLink.ExternalTableLinks)
				{

					if ((atablelink.ElementTypeDefinition.TableDataType == TableDataType.DomainElement)
						&& ((atablelink.InternalKeyField == null)
						|| (atablelink.InternalKeyField.Name != m_externalDatabaseLink.SyncOptions.InternalKeyField)
						))
					{
						atablelink.InternalKeyField = label;
					}
				}
			}
		}

		public bool QueryBackButtonEnable()
		{
			return true;
		}

		/// <summary>
		/// Only a forward move reloads the project and toolbar images; returning from a later page
		/// keeps the current state.
		/// </summary>
		public void OnPreActivate(bool aboolforward)
		{
			if (aboolforward)
			{
				this.LoadProject();
				this.InitializeVisually();
				this.InitializeEvents();
			}
		}

		/// <summary>
		/// The list rebuild must come first because it sets ExternalTableLink, which the copy/paste
		/// update, flyout and settings refresh all dereference.
		/// </summary>
		public void OnPostActivate(bool aboolforward)
		{
			if (aboolforward)
			{
				this.ExternalTableLink = null;
				m_listViewTableLinks_Update();
				UpdateCopyPasteMappingCommands();
				InitializeFlyout();
				UpdateSettingsPage();
			}
		}

		public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
		{
			get { return null; }
		}

		public string HelpKeyword
		{
			get { return "40022"; }
		}

		#endregion

		#region Initialization Methods

		/// <summary>
		/// Images are added copy then paste, giving indices 0 and 1, which match the buttons'
		/// ImageIndex values and the switch in m_toolBarTableLinks_ButtonClick.
		/// </summary>
		protected void InitializeVisually() 
		{
			ImageList imageList = new System.Windows.Forms.ImageList();
			imageList.Images.Add((Icon) Syrofen.Support.Support.GraphicResourceManager.Current["copy"]);
			imageList.Images.Add((Icon) Syrofen.Support.Support.GraphicResourceManager.Current["paste"]);
			m_toolBarTableLinks.ImageList = imageList;
		}

		protected void InitializeEvents() {}

		protected void DisposeEvents() {}
		#endregion

		#region Private Helper Methods

		private void LoadProject() 
		{
			m_iproject = (IDomainProject) m_iprojectManager.CurrentProject;
		}

		private void CloseProject() {}

		#endregion
		/// <summary>
		/// Copy needs a current link; paste also needs a copied link that the current link accepts
		/// through CanInitializeMappingsFrom. The context menu items mirror the toolbar buttons.
		/// </summary>
		private void UpdateCopyPasteMappingCommands()
		{
			m_toolBarButtonCopyMappings.Enabled = (ExternalTableLink != null);
			IExternalTableLink tableLink = GetTableLinkFromClipboard();
			m_toolBarButtonPasteMappings.Enabled = 
				((ExternalTableLink != null) && (tableLink != null) && 
				ExternalTableLink.CanInitializeMappingsFrom(tableLink));
			m_menuItemCopyMappings.Enabled = m_toolBarButtonCopyMappings.Enabled;
			m_menuItemPasteMappings.Enabled = m_toolBarButtonPasteMappings.Enabled;
		}

		/// <summary>
		/// Replaces an element type that is zero or of the wrong kind with the first entry of the
		/// ordered type list for the link's shape; indexing [0] throws if that list is empty.
		/// </summary>
		private void EnsureElementTypeIsValid(IExternalTableLink tableLink)
		{
			if (tableLink.IsNodeTableType())
			{
				if ((tableLink.ElementType == 0) || !HmModelBuilderDomainLibrary.IsNodeDomainType(m_iproject.DomainDataSet, tableLink.ElementType))
				{
					SetTableToDomainElement(tableLink, (int) GetElementTypesForShapeType(DomainElementShapeType.Point)[0]);
				}
			}
			else if (tableLink.IsLinkTableType())
			{
				if ((tableLink.ElementType == 0) || !HmModelBuilderDomainLibrary.IsLinkDomainType(m_iproject.DomainDataSet, tableLink.ElementType))
				{
					SetTableToDomainElement(tableLink, (int) GetElementTypesForShapeType(DomainElementShapeType.Polyline)[0]);
				}
			}
			else if (tableLink.IsTableType())
			{
				// Plain tables are only reset when the type is zero, so a nonzero support or
				// collection type chosen in the flyout survives.
				if (tableLink.ElementType == 0)
				{
					SetTableToDomainElement(tableLink, (int) GetElementTypesForShapeType(DomainElementShapeType.Polyline)[0]);
				}
			}
			else
			{
				// Polygon links only get their element type set; TableDataType is left as it is.
				if ((tableLink.ElementType == 0) || !HmModelBuilderDomainLibrary.IsPolygonDomainType(m_iproject.DomainDataSet, tableLink.ElementType))
				{
					tableLink.ElementType = (int) GetElementTypesForShapeType(DomainElementShapeType.Polygon)[0];
				}
			}
		}

		private void SetTableToDomainElement(IExternalTableLink tableLink, int domainElementType)
		{
			tableLink.ElementType = domainElementType;
			tableLink.TableDataType = TableDataType.DomainElement;
		}

		private IExternalTableLink GetTableLinkFromClipboard()
		{
			IExternalTableLink tableLink = (IExternalTableLink) m_temporaryObject;

			return tableLink; 
		}

		/// <summary>
		/// Rebuilds the flyout as up to three groups, adding a group only when it has rows; for
		/// links that are not plain tables the support and collection groups come back empty and
		/// are skipped.
		/// </summary>
		private void InitializeFlyout()
		{
			m_filteredComboboxFlyout.Clear();

			object parent;
			ArrayList availableTableTypes = GetAvailableTableTypes(TableTypes.Domain);
			if (availableTableTypes.Count > 0)
			{
				parent = m_filteredComboboxFlyout.AddParentMenuItem(TextManager.Current["hm.DomainElements"]);
				m_filteredComboboxFlyout.AddMenuItems((IArrayListRow[]) availableTableTypes.ToArray(typeof(IArrayListRow)), parent);
			}
			
			availableTableTypes = GetAvailableTableTypes(TableTypes.Support);
			if (availableTableTypes.Count > 0)
			{
				parent = m_filteredComboboxFlyout.AddParentMenuItem(TextManager.Current["hm.SupportElements"]);
				m_filteredComboboxFlyout.AddMenuItems((IArrayListRow[]) availableTableTypes.ToArray(typeof(IArrayListRow)), parent);
			}

			availableTableTypes = GetAvailableTableTypes(TableTypes.Collections);
			if (availableTableTypes.Count > 0)
			{
				parent = m_filteredComboboxFlyout.AddParentMenuItem(TextManager.Current["hm.CollectionElements"]);
				m_filteredComboboxFlyout.AddMenuItems((IArrayListRow[]) availableTableTypes.ToArray(typeof(IArrayListRow)), parent);
			}


			m_filteredComboboxFlyout.Label = TextManager.Current["hm.Page3TableTypeLabel"];
		}

		/// <summary>
		/// The flyout is refreshed first so its SelectedItem exists before the feature definition
		/// combos read it; panel visibility is queued with BeginInvoke and runs after the current
		/// message is handled.
		/// </summary>
		private void UpdateSettingsPage()
		{
			this.m_listViewTableLinks.Focus();
			m_filteredComboboxFlyout_Update();
			BeginInvoke(new SimpleDelegate(UpdateSettingsPageVisibility));
			UpdateAttributeMappingFields();
			m_comboBoxFeatureDefinition_Update();
			m_comboBoxMissingNodeFeatureDefinition_Update();
		}

		private ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType)
		{
			return HmModelBuilderDomainLibrary.GetOrderedElementTypesForShapeType(shapeType, m_iproject);
		}

		/// <summary>
		/// Tests each bit of the flags value separately, so Collections (12) asks for both domain
		/// and support collections, while support and collection rows are offered only for plain
		/// tables.
		/// </summary>
		private ArrayList GetAvailableTableTypes(TableTypes typesDesired)
		{
			ArrayList tableTypeArray = new ArrayList();
		
			if ((typesDesired & TableTypes.Domain) != 0)
			{
				AddDomainElementsToTypeList(tableTypeArray);
			}

			if (ExternalTableLink.IsTableType())
			{
				if ((typesDesired & TableTypes.Support) != 0)
				{
					AddSupportElementsToTypeList(tableTypeArray);
				}

				if ((typesDesired & TableTypes.Collections) != 0)
				{
					AddCollectionsToTypeList(tableTypeArray, typesDesired);
				}
			}

			// A pure Domain request keeps the order-index ordering from
			// AddDomainElementsToTypeList; any other request sorts the whole list, domain rows
			// included.
			if (typesDesired != TableTypes.Domain)
			{
				tableTypeArray.Sort();
			}

			return tableTypeArray;
		}


		/// <summary>
		/// The handler is detached while the flyout is rebuilt and its index set, so the
		/// programmatic selection does not write back into the link; it is reattached afterwards.
		/// </summary>
		private void m_filteredComboboxFlyout_Update()
		{
			// remove events
			m_filteredComboboxFlyout.SelectionChangedEvent -=new EventHandler(m_filteredComboboxFlyout_SelectedIndexChanged);

			// Coerces the type first so GetIndexOfTableType can find a matching row.
			EnsureElementTypeIsValid(ExternalTableLink);
			InitializeFlyout();
			m_filteredComboboxFlyout.SelectedIndex = GetIndexOfTableType(ExternalTableLink);

			m_filteredComboboxFlyout.SelectionChangedEvent +=new EventHandler(m_filteredComboboxFlyout_SelectedIndexChanged);
		}

		/// <summary>
		/// Hides the attribute mapping panel for a link with no element type; any exception from
		/// the check is swallowed, leaving visibility as it was.
		/// </summary>
		private void UpdateSettingsPageVisibility()
		{
			try
			{
				m_panelAttributeMappings.Visible = !ExternalTableLink.IsNoneElementType();
			}
			catch {}
		}


		private void UpdateAttributeMappingFields()
		{
		}

		/// <summary>
		/// Chooses rows by link kind: nodes get node types, links get link types, and every other
		/// link gets polygon types, preceded by link and node types when it is a plain table.
		/// </summary>
		private void AddDomainElementsToTypeList(ArrayList elementTypeArray)
		{
			ArrayList rows = new ArrayList(50);
			if (ExternalTableLink.IsNodeTableType())
			{
				AddNodeDomainElementsToTypeList(rows);
			}
			else if (ExternalTableLink.IsLinkTableType())
			{
				AddLinkDomainElementsToTypeList(rows);
			}
			else
			{
				if (ExternalTableLink.IsTableType())		// add node and link domain element types to table, but not polygons
				{
					AddLinkDomainElementsToTypeList(rows);
					AddNodeDomainElementsToTypeList(rows);
				}

				AddPolygonDomainElementsToTypeList(rows);
			}

			// Parallel arrays let Array.Sort reorder the rows by their order index; for indices
			// [3, 1, 2] the rows come out as the second, third, then first. Equal indices may end
			// up in any relative order.
			HmTableTypeArrayListRow[] sortedByOrderColumn = new HmTableTypeArrayListRow[rows.Count];
			int[] orderIndex = new int[rows.Count];

			IDomainDataSetType domainDataSetType = m_iproject.DomainDataSet.DomainDataSetType();
			for(int i=0; i < rows.Count; i++)
			{	
				sortedByOrderColumn[i] = (HmTableTypeArrayListRow)rows[i];
				orderIndex[i] = DomainElementTypeLibrary.GetOrderIndex(domainDataSetType, sortedByOrderColumn[i].TableTypeValue.ElementType);
			}

			Array.Sort(orderIndex, sortedByOrderColumn);

			foreach (HmTableTypeArrayListRow domainData in sortedByOrderColumn)
			{
				elementTypeArray.Add(domainData);
			}
		}

		/// <summary>
		/// Adds one row per support element type in the data set type's order; sorting, if any,
		/// happens in GetAvailableTableTypes.
		/// </summary>
		private void AddSupportElementsToTypeList(ArrayList tableTypeArray)
		{
			ArrayList sortedElements = new ArrayList();
			SupportElementTypeCollection supportElementTypes = this.m_iproject.DomainDataSet.DomainDataSetType().SupportElementTypes();
			for (int i = 0; i < supportElementTypes.Count; i++)
			{
				int supportElementType = supportElementTypes[i].Id;
				ISupportElementManager supportEleMan = this.m_iproject.DomainDataSet.SupportElementManager(supportElementType);
				SupportElementTableTypeRecord tableTypeRecord = new SupportElementTableTypeRecord(supportElementType, m_iproject.DomainDataSet);
				sortedElements.Add(new HmTableTypeArrayListRow(tableTypeRecord));
			}
			tableTypeArray.AddRange(sortedElements);
		}


		/// <summary>
		/// Builds rows for collection fields of the domain and support types. With All, the domain
		/// and support rows already in tableTypeArray are scanned; otherwise a private list of them
		/// is built. For Collections (12), which is not All, the private list is used.
		/// </summary>
		private void AddCollectionsToTypeList(ArrayList tableTypeArray, TableTypes typesDesired)
		{
			// New rows are collected apart and appended after the loop, because adding to the list
			// being enumerated would throw.
			ArrayList sortedElements = new ArrayList();

			ArrayList hmAllTableTypeArrayList = tableTypeArray;
			if (typesDesired != TableTypes.All)
			{
				hmAllTableTypeArrayList = new ArrayList();
				AddDomainElementsToTypeList(hmAllTableTypeArrayList);
				AddSupportElementsToTypeList(hmAllTableTypeArrayList);
			}
	
			foreach (HmTableTypeArrayListRow hmTableTypeArrayListRow in hmAllTableTypeArrayList)
			{
				TableDataType tableDataType = hmTableTypeArrayListRow.TableTypeValue.TableDataType;
				int elementType = hmTableTypeArrayListRow.TableTypeValue.ElementType;
				IModelingElementManager elementManager = null;
				// Support types are scanned only with the SupportCollections bit, domain types
				// only with the DomainCollections bit; with neither, the manager stays null and
				// the row adds nothing.
				if (tableDataType == TableDataType.SupportElement)
				{
					if ((typesDesired & TableTypes.SupportCollections) != 0)
					{
						elementManager = m_iproject.DomainDataSet.SupportElementManager(elementType);
					}
				}
				else if ((typesDesired & TableTypes.DomainCollections) != 0)
				{
					elementManager = m_iproject.DomainDataSet.DomainElementManager(elementType);
				}

				if (elementManager != null)
				{
					foreach (IField field in elementManager.SupportedFields())
					{

						// The GIS ids field is skipped for any manager that is not a domain
						// element manager.
						if ((field.Name == "HMIModelingElementGISIDs") && (!(elementManager is IDomainElementManager)))
						{
							continue;
						}
						if (field.FieldDataType == FieldDataType.Collection)
						{
							CollectionTableTypeRecord tableTypeRecord = new CollectionTableTypeRecord(elementType, (ICollectionField) field, m_iproject.DomainDataSet);
							sortedElements.Add(new HmTableTypeArrayListRow(tableTypeRecord));
						}
					}
				}
			}
			tableTypeArray.AddRange(sortedElements);

		}


		/// <summary>
		/// Returns the flyout row whose element type and data type match the link; collection rows
		/// must also match the collection field name, compared case-sensitively. With no match it
		/// returns 0, selecting the first row.
		/// </summary>
		public int GetIndexOfTableType(IExternalTableLink tableLink)
		{
			int elementType = tableLink.ElementType;
			TableDataType tableDataType = tableLink.TableDataType;

			int index = 0;
			foreach (HmTableTypeArrayListRow rowValue in m_filteredComboboxFlyout.Items)
			{
				TableTypeRecordBase typeRecord = rowValue.TableTypeValue;
				if (typeRecord.ElementType == elementType && typeRecord.TableDataType == tableDataType)
				{
					if (typeRecord.TableDataType == TableDataType.CollectionField)
					{
						CollectionTableTypeRecord valueTableTypeRecord = (CollectionTableTypeRecord)rowValue.Value;
						if (string.Compare(tableLink.ElementTypeDefinition.CollectionFieldname, valueTableTypeRecord.CollectionField.Name, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							return index;
						}
					}
					else
					{
						return index;
					}
				}
				index++;
			}
			return 0;
		}

		/// <summary>
		/// Appends point types, then water quality and pressure node types, then pressure-only node
		/// types, without removing duplicates.
		/// </summary>
		private void AddNodeDomainElementsToTypeList(ArrayList elementTypeArray)
		{
			foreach (DomainElementType nodeDomainElementType in GetElementTypesForShapeType(DomainElementShapeType.Point))
			{
				elementTypeArray.Add(new HmTableTypeArrayListRow(new DomainTableTypeRecord((int) nodeDomainElementType)));
			}
			foreach (DomainElementType nodeDomainElementType in GetElementTypesForShapeType(DomainElementShapeType.WaterQualityAndPressureNode))
			{
				elementTypeArray.Add(new HmTableTypeArrayListRow(new DomainTableTypeRecord((int) nodeDomainElementType)));
			}
			foreach (DomainElementType nodeDomainElementType in GetElementTypesForShapeType(DomainElementShapeType.PressureOnlyNode))
			{
				elementTypeArray.Add(new HmTableTypeArrayListRow(new DomainTableTypeRecord((int) nodeDomainElementType)));
			}
		}

		private void AddLinkDomainElementsToTypeList(ArrayList elementTypeArray)
		{
			foreach (DomainElementType linkDomainElementType in GetElementTypesForShapeType(DomainElementShapeType.Polyline))
			{
				elementTypeArray.Add(new HmTableTypeArrayListRow(new DomainTableTypeRecord((int) linkDomainElementType)));
			}
		}

		private void AddPolygonDomainElementsToTypeList(ArrayList elementTypeArray)
		{
			foreach (DomainElementType polygonDomainElementType in GetElementTypesForShapeType(DomainElementShapeType.Polygon))
			{
				elementTypeArray.Add(new HmTableTypeArrayListRow(new DomainTableTypeRecord((int) polygonDomainElementType)));
			}
		}

		#region Button Click Events
		private void OnCopyMappings()
		{
			CopyTableLinkToClipboard(ExternalTableLink);
			UpdateCopyPasteMappingCommands();
		}

		private void OnPasteMappings()
		{
			PasteTableLink(GetTableLinkFromClipboard());
		}

		/// <summary>
		/// A null link means nothing was copied, so only the command states are refreshed.
		/// </summary>
		private void PasteTableLink(IExternalTableLink atablelink)
		{
			if (atablelink == null)
			{
				UpdateCopyPasteMappingCommands();
				return;
			}

			// Copies the mappings, then fixes field link attributes against the data set and the
			// sync key field; any failure is shown as a warning, and the settings page is
			// refreshed in both cases.
			try
			{
				ExternalTableLink.InitializeMappingsFrom(atablelink);
				ExternalTableLink.FixUpFieldLinkAttributes(m_iproject.DomainDataSet, m_externalDatabaseLink.SyncOptions.InternalKeyField);
			}
			catch (Exception exception)
			{
				MessageBoxLibrary.ShowWarning(this, exception.Message, TextManager.Current["MBName"]);
			}
			finally
			{
				UpdateSettingsPage();
			}
		}

		/// <summary>
		/// Stores a clone of the current link, not a reference, as the pasteable source.
		/// </summary>
		private void CopyTableLinkToClipboard(IExternalTableLink atablelink)
		{
			m_temporaryObject = ExternalTableLink.Clone();
		}

		/// <summary>
		/// Shown only for domain element links whose type supports feature definitions. The
		/// selection handler is detached while the data source and index are set, so filling the
		/// combo does not overwrite the link's stored default.
		/// </summary>
		private void m_comboBoxFeatureDefinition_Update()
		{
			bool featureDefinitionSupported = false;

			if (RequiresDomainFields)
			{
				ArrayList fdComboboxDataSource = GetAvailableFeatureDefinitions();

				featureDefinitionSupported = HmModelBuilderDomainLibrary.SupportsFeatureDefinition(
					ExternalTableLink.DomainElementTypeID, m_iproject, fdComboboxDataSource);

				if (featureDefinitionSupported)
				{
					m_comboBoxFeatureDefinition.BeginUpdate();
					m_comboBoxFeatureDefinition.SelectedIndexChanged -= new EventHandler(m_comboBoxFeatureDefinition_SelectedIndexChanged);
					m_comboBoxFeatureDefinition.DataSource = fdComboboxDataSource;
					
					if (ExternalTableLink != null)
					{
						// An unknown or empty stored default selects index 0, the leading none
						// entry.
						m_comboBoxFeatureDefinition.SelectedIndex = GetIndexOfFD(fdComboboxDataSource, ExternalTableLink.ElementTypeDefinition.DefaultFeatureDefinition);
					}
					m_comboBoxFeatureDefinition.DisplayMember = "Label";

					UpdateDropDownWidth(m_comboBoxFeatureDefinition);
				
					m_comboBoxFeatureDefinition.SelectedIndexChanged += new EventHandler(m_comboBoxFeatureDefinition_SelectedIndexChanged);
					m_comboBoxFeatureDefinition.EndUpdate();
					ComboBoxLibrary.UpdateDropDownWidth(m_comboBoxFeatureDefinition);
				}
			}
			m_comboBoxFeatureDefinition.Visible = featureDefinitionSupported;
			m_labelFeatureDefinition.Visible = featureDefinitionSupported;
		}

		/// <summary>
		/// Shown only for polyline domain element links; it offers node feature definitions,
		/// checked against the base node element manager.
		/// </summary>
		private void m_comboBoxMissingNodeFeatureDefinition_Update()
		{
			bool featureDefinitionSupported = false;

			if (RequiresDomainFields)
			{
				if (GetCurrentElementShapeType() == DomainElementShapeType.Polyline)
				{
					
					ArrayList fdComboboxDataSource = ConvertToComboBoxDataSource(NodeFeatureDefinitions);
					
					featureDefinitionSupported = HmModelBuilderDomainLibrary.SupportsFeatureDefinition(
						DomainElementType.BaseNodeElementManager, m_iproject, fdComboboxDataSource);
					
					if (featureDefinitionSupported)
					{
						m_cboMissingNodeFD.BeginUpdate();
						m_cboMissingNodeFD.SelectedIndexChanged -= new EventHandler(m_comboBoxMissingNodeFeatureDefinition_SelectedIndexChanged);
						m_cboMissingNodeFD.DataSource = fdComboboxDataSource;
						
						if (ExternalTableLink != null)
						{
							m_cboMissingNodeFD.SelectedIndex = GetIndexOfFD(fdComboboxDataSource, ExternalTableLink.ElementTypeDefinition.MissingNodeFeatureDefinition);
						}
						m_cboMissingNodeFD.DisplayMember = "Label";

						m_cboMissingNodeFD.SelectedIndexChanged += new EventHandler(m_comboBoxMissingNodeFeatureDefinition_SelectedIndexChanged);
						m_cboMissingNodeFD.EndUpdate();
						ComboBoxLibrary.UpdateDropDownWidth(m_cboMissingNodeFD);
					}
				}
			}
			m_cboMissingNodeFD.Visible = featureDefinitionSupported;
			m_LabelMissingNodeFeatureDefinition.Visible = featureDefinitionSupported;
		}

		private void UpdateDropDownWidth(ComboBox comboBox)
		{
			ComboBoxLibrary.UpdateDropDownWidth(comboBox);
		}

		/// <summary>
		/// Exact label match; returns 0, the none entry of lists from ConvertToComboBoxDataSource,
		/// when nothing matches. For [none, "A", "B"] and "B" it returns 2.
		/// </summary>
		private int GetIndexOfFD(ArrayList featureDefs, string featureDefinition)
		{
			for (int i = 0; i < featureDefs.Count; i++)
			{
				HmArrayListRow row = (HmArrayListRow) featureDefs[i];
				if(row.Label == featureDefinition)
				{
					return i;
				}
			}
			return 0;
		}

		/// <summary>
		/// Polyline types use link definitions, polygon types use polygon definitions and every
		/// other shape uses node definitions. Returns null when the selected flyout row is not a
		/// domain element or the chosen array is null.
		/// </summary>
		private ArrayList GetAvailableFeatureDefinitions()
		{
			ArrayList availFeatureDefs = null;
		
			TableTypeRecordBase tableTypeRecord = ((HmTableTypeArrayListRow)m_filteredComboboxFlyout.SelectedItem).TableTypeValue;
			if (tableTypeRecord.TableDataType == TableDataType.DomainElement)
			{
				string[] featureDefinitions = null;

				DomainElementShapeType shapeType = GetCurrentElementShapeType();
				switch (shapeType)
				{
					case DomainElementShapeType.Polyline:
					{
						featureDefinitions = LinkFeatureDefinitions;
						break;
					}
					case DomainElementShapeType.Polygon:
					{
						featureDefinitions = PolygonFeatureDefinitions;
						break;
					}
					default:
					{
						featureDefinitions = NodeFeatureDefinitions;
						break;
					}
				}

				if (featureDefinitions != null)
				{
					availFeatureDefs = ConvertToComboBoxDataSource(featureDefinitions);
				}
			}
			return availFeatureDefs;
		}


		/// <summary>
		/// Capacity is one more than the input for the leading none entry, so ["A", "B"] becomes
		/// [none, A, B]; the array must not be null.
		/// </summary>
		private ArrayList ConvertToComboBoxDataSource(string[] data)
		{
			ArrayList availableItems = new System.Collections.ArrayList(data.Length +1);
			availableItems.Add(new HmArrayListRow(HmExternalDatabaseLibrary.NoneField, HmExternalDatabaseLibrary.NoneField));
			foreach (string featureDefinition in data)
			{
				availableItems.Add(new HmArrayListRow(featureDefinition, featureDefinition));
			}
			return availableItems;
		}

		/// <summary>
		/// Reads the shape through the domain element manager of the flyout's selected type, so the
		/// selected row must name a domain element type.
		/// </summary>
		private DomainElementShapeType GetCurrentElementShapeType()
		{
			IDomainElementManager elementManager = m_iproject.DomainDataSet.DomainElementManager(((HmTableTypeArrayListRow)m_filteredComboboxFlyout.SelectedItem).TableTypeValue.ElementType);
			return elementManager.DomainElementType().DomainElementShapeType();
		}

		#endregion

		/// <summary>
		/// The handler is detached while rows are cleared and re-added, so marking the current row
		/// selected does not trigger a settings refresh. Only links with IsSelected are listed, and
		/// the first becomes current when none is set.
		/// </summary>
		public void m_listViewTableLinks_Update()
		{
			m_listViewTableLinks.SelectedIndexChanged -= new EventHandler(m_listViewTableLinks_SelectedIndexChanged);
			m_listViewTableLinks.BeginUpdate();
			m_listViewTableLinks.Items.Clear();
			foreach (IExternalTableLink tableLink in m_externalDatabaseLink.ExternalTableLinksSelected)
			{
				if(tableLink.IsSelected)
				{
					if (m_externalTableLink == null)
					{
						m_externalTableLink = tableLink;
					}

					string tableLinkDescription = Syrofen.ModelBuilder.Forms.Support.ModelBuilderFormLibrary.GetTableLinkDescription(tableLink);
					ListViewItem listViewItem = new ListViewItem(tableLinkDescription);

					listViewItem.SubItems.Add(tableLink.TableLinkTypeLabel);
					if (m_externalTableLink == tableLink)
					{
						listViewItem.Selected = true;
					}
					m_listViewTableLinks.Items.Add(listViewItem);
				}
			}
			m_listViewTableLinks.EndUpdate();
			m_listViewTableLinks.SelectedIndexChanged += new EventHandler(m_listViewTableLinks_SelectedIndexChanged);
		}

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Properties

		/// <summary>
		/// True when the current link maps to domain elements; both feature definition combos stay
		/// hidden otherwise.
		/// </summary>
		private bool RequiresDomainFields
		{
			get
			{
				return ExternalTableLink.TableDataType == TableDataType.DomainElement;
			}
		}

		private string[] NodeFeatureDefinitions
		{
			get
			{
				return m_nodeFeatureDefinitions;
			}
		}

		private string[] LinkFeatureDefinitions
		{
			get
			{
				return m_linkFeatureDefinitions;
			}
		}

		private string[] PolygonFeatureDefinitions
		{
			get
			{
				return m_polygonFeatureDefinitions;
			}
		}

		private IExternalTableLink ExternalTableLink
		{
			get { return m_externalTableLink; }
			set { m_externalTableLink = value; }
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// A support element type missing from the data set type is not applied, leaving the link's
		/// type unchanged; otherwise the type, data type and, for collection rows, the collection
		/// field are written to the link.
		/// </summary>
		private void m_filteredComboboxFlyout_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox senderComboBox = (ComboBox) sender;
			HmTableTypeArrayListRow arrayListRow = (HmTableTypeArrayListRow) m_filteredComboboxFlyout.SelectedItem;
			bool changeType = false;
			if (arrayListRow.TableTypeValue.TableDataType == TableDataType.SupportElement)
			{
				if (!m_iproject.DomainDataSet.DomainDataSetType().SupportElementTypeExists(arrayListRow.TableTypeValue.ElementType))
				{
					changeType = true;
				}
			}
			
			if (!changeType)
			{
				ExternalTableLink.ElementType = arrayListRow.TableTypeValue.ElementType;
				ExternalTableLink.TableDataType = arrayListRow.TableTypeValue.TableDataType;
				if (arrayListRow.TableTypeValue.TableDataType == TableDataType.CollectionField)
				{
					ExternalTableLink.ElementTypeDefinition.CollectionField = ((CollectionTableTypeRecord)(arrayListRow.Value)).CollectionField;
				}
			}
			UpdateSettingsPageVisibility();

			// Mapping fields are refreshed only when the link now has a real element type.
			if (!ExternalTableLink.IsNoneElementType())
			{
				UpdateAttributeMappingFields();
			}
		}

		/// <summary>
		/// Dispatches on the button's image index: 0 copies and 1 pastes.
		/// </summary>
		private void m_toolBarTableLinks_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (e.Button.ImageIndex)
			{
				case 0:
					OnCopyMappings();
					break;
				case 1:
					OnPasteMappings();
					break;
			}
		}

		/// <summary>
		/// The list is single-select; a cleared selection is ignored, so the previous link stays
		/// current. The row index is used as the index into ExternalTableLinksSelected.
		/// </summary>
		private void m_listViewTableLinks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListView listView = (ListView) sender;
			if (listView.SelectedIndices.Count > 0)
			{
				this.Cursor = Cursors.WaitCursor;
				int selected = listView.SelectedIndices[0];

				ExternalTableLink = (IExternalTableLink) 
					m_externalDatabaseLink.ExternalTableLinksSelected[selected];
			
				UpdateCopyPasteMappingCommands();
				UpdateSettingsPage();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Stores the selected row's label, so choosing the none entry stores the none label as the
		/// default.
		/// </summary>
		private void m_comboBoxFeatureDefinition_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox senderComboBox = (ComboBox) sender;
			ExternalTableLink.ElementTypeDefinition.DefaultFeatureDefinition = 
				((HmArrayListRow) senderComboBox.SelectedItem).Label;
		}

		/// <summary>
		/// Same as the feature definition handler but for the node feature definition used for
		/// missing nodes.
		/// </summary>
		private void m_comboBoxMissingNodeFeatureDefinition_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox senderComboBox = (ComboBox) sender;
			ExternalTableLink.ElementTypeDefinition.MissingNodeFeatureDefinition = 
				((HmArrayListRow) senderComboBox.SelectedItem).Label;
		}

		#endregion

		#region Delegates

		/// <summary>
		/// Lets UpdateSettingsPage queue UpdateSettingsPageVisibility through BeginInvoke.
		/// </summary>
		private delegate void SimpleDelegate();

		#endregion

		#region Enumerations

		/// <summary>
		/// Bit flags: Collections is 4 + 8 = 12 for both collection kinds, and All is 1 + 2 + 4 + 8
		/// = 15.
		/// </summary>
		[Flags]
		private enum TableTypes
		{
			Domain = 1,
			Support = 2,
			DomainCollections = 4,
			SupportCollections = 8,
			Collections = 12,
			All = 15
		}
		
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_toolBarTableLinks = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonCopyMappings = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonPasteMappings = new System.Windows.Forms.ToolBarButton();
			this.m_listViewTableLinks = new System.Windows.Forms.ListView();
			this.m_columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
			this.m_columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.splitContainerPage3a = new System.Windows.Forms.SplitContainer();
			this.m_tabControl = new System.Windows.Forms.TabControl();
			this.m_tabPageSettings = new System.Windows.Forms.TabPage();
			this.m_panelAttributeMappings = new System.Windows.Forms.Panel();
			this.m_cboMissingNodeFD = new System.Windows.Forms.ComboBox();
			this.m_LabelMissingNodeFeatureDefinition = new System.Windows.Forms.Label();
			this.m_comboBoxFeatureDefinition = new System.Windows.Forms.ComboBox();
			this.m_labelFeatureDefinition = new System.Windows.Forms.Label();
			this.m_filteredComboboxFlyout = new Syrofen.ModelBuilder.Forms.Components.FilteredComboboxFlyout();
			this.m_contextMenuTableLinks = new System.Windows.Forms.ContextMenu();
			this.m_menuItemCopyMappings = new System.Windows.Forms.MenuItem();
			this.m_menuItemPasteMappings = new System.Windows.Forms.MenuItem();
			this.splitContainerPage3a.Panel1.SuspendLayout();
			this.splitContainerPage3a.Panel2.SuspendLayout();
			this.splitContainerPage3a.SuspendLayout();
			this.m_tabControl.SuspendLayout();
			this.m_tabPageSettings.SuspendLayout();
			this.m_panelAttributeMappings.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_toolBarTableLinks
			// 
			this.m_toolBarTableLinks.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.m_toolBarTableLinks.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.m_toolBarButtonCopyMappings,
            this.m_toolBarButtonPasteMappings});
			this.m_toolBarTableLinks.ButtonSize = new System.Drawing.Size(16, 16);
			this.m_toolBarTableLinks.Divider = false;
			this.m_toolBarTableLinks.DropDownArrows = true;
			this.m_toolBarTableLinks.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_toolBarTableLinks.Location = new System.Drawing.Point(0, 0);
			this.m_toolBarTableLinks.Name = "m_toolBarTableLinks";
			this.m_toolBarTableLinks.ShowToolTips = true;
			this.m_toolBarTableLinks.Size = new System.Drawing.Size(182, 26);
			this.m_toolBarTableLinks.TabIndex = 0;
			this.m_toolBarTableLinks.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarTableLinks_ButtonClick);
			// 
			// m_toolBarButtonCopyMappings
			// 
			this.m_toolBarButtonCopyMappings.ImageIndex = 0;
			this.m_toolBarButtonCopyMappings.Name = "m_toolBarButtonCopyMappings";
			this.m_toolBarButtonCopyMappings.ToolTipText = "Copy Mappings";
			// 
			// m_toolBarButtonPasteMappings
			// 
			this.m_toolBarButtonPasteMappings.ImageIndex = 1;
			this.m_toolBarButtonPasteMappings.Name = "m_toolBarButtonPasteMappings";
			this.m_toolBarButtonPasteMappings.ToolTipText = "Paste Mappings";
			// 
			// m_listViewTableLinks
			// 
			this.m_listViewTableLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderLabel,
            this.m_columnHeaderType});
			this.m_listViewTableLinks.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listViewTableLinks.FullRowSelect = true;
			this.m_listViewTableLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_listViewTableLinks.HideSelection = false;
			this.m_listViewTableLinks.Location = new System.Drawing.Point(0, 26);
			this.m_listViewTableLinks.MultiSelect = false;
			this.m_listViewTableLinks.Name = "m_listViewTableLinks";
			this.m_listViewTableLinks.Size = new System.Drawing.Size(182, 334);
			this.m_listViewTableLinks.TabIndex = 1;
			this.m_listViewTableLinks.UseCompatibleStateImageBehavior = false;
			this.m_listViewTableLinks.View = System.Windows.Forms.View.Details;
			this.m_listViewTableLinks.SelectedIndexChanged += new System.EventHandler(this.m_listViewTableLinks_SelectedIndexChanged);
			// 
			// m_columnHeaderLabel
			// 
			this.m_columnHeaderLabel.Text = "Table";
			this.m_columnHeaderLabel.Width = 90;
			// 
			// m_columnHeaderType
			// 
			this.m_columnHeaderType.Text = "Type";
			this.m_columnHeaderType.Width = 72;
			// 
			// splitContainerPage3a
			// 
			this.splitContainerPage3a.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerPage3a.Location = new System.Drawing.Point(0, 0);
			this.splitContainerPage3a.Name = "splitContainerPage3a";
			// 
			// splitContainerPage3a.Panel1
			// 
			this.splitContainerPage3a.Panel1.Controls.Add(this.m_listViewTableLinks);
			this.splitContainerPage3a.Panel1.Controls.Add(this.m_toolBarTableLinks);
			// 
			// splitContainerPage3a.Panel2
			// 
			this.splitContainerPage3a.Panel2.Controls.Add(this.m_tabControl);
			this.splitContainerPage3a.Size = new System.Drawing.Size(584, 360);
			this.splitContainerPage3a.SplitterDistance = 182;
			this.splitContainerPage3a.TabIndex = 3;
			// 
			// m_tabControl
			// 
			this.m_tabControl.Controls.Add(this.m_tabPageSettings);
			this.m_tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_tabControl.ItemSize = new System.Drawing.Size(50, 18);
			this.m_tabControl.Location = new System.Drawing.Point(0, 0);
			this.m_tabControl.Name = "m_tabControl";
			this.m_tabControl.SelectedIndex = 0;
			this.m_tabControl.Size = new System.Drawing.Size(398, 360);
			this.m_tabControl.TabIndex = 1;
			// 
			// m_tabPageSettings
			// 
			this.m_tabPageSettings.Controls.Add(this.m_panelAttributeMappings);
			this.m_tabPageSettings.Controls.Add(this.m_filteredComboboxFlyout);
			this.m_tabPageSettings.Location = new System.Drawing.Point(4, 22);
			this.m_tabPageSettings.Name = "m_tabPageSettings";
			this.m_tabPageSettings.Size = new System.Drawing.Size(390, 334);
			this.m_tabPageSettings.TabIndex = 0;
			this.m_tabPageSettings.Text = "Settings";
			// 
			// m_panelAttributeMappings
			// 
			this.m_panelAttributeMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_panelAttributeMappings.Controls.Add(this.m_cboMissingNodeFD);
			this.m_panelAttributeMappings.Controls.Add(this.m_LabelMissingNodeFeatureDefinition);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxFeatureDefinition);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelFeatureDefinition);
			this.m_panelAttributeMappings.Location = new System.Drawing.Point(0, 32);
			this.m_panelAttributeMappings.Name = "m_panelAttributeMappings";
			this.m_panelAttributeMappings.Size = new System.Drawing.Size(390, 302);
			this.m_panelAttributeMappings.TabIndex = 1;
			this.m_panelAttributeMappings.TabStop = true;
			// 
			// m_cboMissingNodeFD
			// 
			this.m_cboMissingNodeFD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cboMissingNodeFD.FormattingEnabled = true;
			this.m_cboMissingNodeFD.Items.AddRange(new object[] {
            "test1",
            "test2"});
			this.m_cboMissingNodeFD.Location = new System.Drawing.Point(28, 90);
			this.m_cboMissingNodeFD.MaxDropDownItems = 12;
			this.m_cboMissingNodeFD.Name = "m_cboMissingNodeFD";
			this.m_cboMissingNodeFD.Size = new System.Drawing.Size(251, 21);
			this.m_cboMissingNodeFD.TabIndex = 23;
			this.m_cboMissingNodeFD.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxMissingNodeFeatureDefinition_SelectedIndexChanged);
			// 
			// m_LabelMissingNodeFeatureDefinition
			// 
			this.m_LabelMissingNodeFeatureDefinition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_LabelMissingNodeFeatureDefinition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_LabelMissingNodeFeatureDefinition.Location = new System.Drawing.Point(25, 71);
			this.m_LabelMissingNodeFeatureDefinition.Name = "m_LabelMissingNodeFeatureDefinition";
			this.m_LabelMissingNodeFeatureDefinition.Size = new System.Drawing.Size(173, 16);
			this.m_LabelMissingNodeFeatureDefinition.TabIndex = 21;
			this.m_LabelMissingNodeFeatureDefinition.Text = "Missing Node Feature Definition:";
			this.m_LabelMissingNodeFeatureDefinition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_comboBoxFeatureDefinition
			// 
			this.m_comboBoxFeatureDefinition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxFeatureDefinition.DropDownWidth = 200;
			this.m_comboBoxFeatureDefinition.ItemHeight = 13;
			this.m_comboBoxFeatureDefinition.Location = new System.Drawing.Point(28, 27);
			this.m_comboBoxFeatureDefinition.MaxDropDownItems = 12;
			this.m_comboBoxFeatureDefinition.Name = "m_comboBoxFeatureDefinition";
			this.m_comboBoxFeatureDefinition.Size = new System.Drawing.Size(251, 21);
			this.m_comboBoxFeatureDefinition.TabIndex = 18;
			// 
			// m_labelFeatureDefinition
			// 
			this.m_labelFeatureDefinition.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_labelFeatureDefinition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_labelFeatureDefinition.Location = new System.Drawing.Point(25, 8);
			this.m_labelFeatureDefinition.Name = "m_labelFeatureDefinition";
			this.m_labelFeatureDefinition.Size = new System.Drawing.Size(100, 16);
			this.m_labelFeatureDefinition.TabIndex = 19;
			this.m_labelFeatureDefinition.Text = "Feature Definition:";
			this.m_labelFeatureDefinition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_filteredComboboxFlyout
			// 
			this.m_filteredComboboxFlyout.Enabled = false;
			this.m_filteredComboboxFlyout.Label = "label1";
			this.m_filteredComboboxFlyout.Location = new System.Drawing.Point(7, 2);
			this.m_filteredComboboxFlyout.Name = "m_filteredComboboxFlyout";
			this.m_filteredComboboxFlyout.SelectedIndex = -1;
			this.m_filteredComboboxFlyout.SelectedItem = null;
			this.m_filteredComboboxFlyout.Size = new System.Drawing.Size(272, 24);
			this.m_filteredComboboxFlyout.TabIndex = 0;
			// 
			// m_contextMenuTableLinks
			// 
			this.m_contextMenuTableLinks.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_menuItemCopyMappings,
            this.m_menuItemPasteMappings});
			// 
			// m_menuItemCopyMappings
			// 
			this.m_menuItemCopyMappings.Index = 0;
			this.m_menuItemCopyMappings.Text = "&Copy Mappings";
			// 
			// m_menuItemPasteMappings
			// 
			this.m_menuItemPasteMappings.Index = 1;
			this.m_menuItemPasteMappings.Text = "&Paste Mappings";
			// 
			// HmExternalDatabasePage3a
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainerPage3a);
			this.Name = "HmExternalDatabasePage3a";
			this.Size = new System.Drawing.Size(584, 360);
			this.splitContainerPage3a.Panel1.ResumeLayout(false);
			this.splitContainerPage3a.Panel1.PerformLayout();
			this.splitContainerPage3a.Panel2.ResumeLayout(false);
			this.splitContainerPage3a.ResumeLayout(false);
			this.m_tabControl.ResumeLayout(false);
			this.m_tabPageSettings.ResumeLayout(false);
			this.m_panelAttributeMappings.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
