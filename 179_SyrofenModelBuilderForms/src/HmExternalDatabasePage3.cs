/*
 * Drives one wizard page where the user maps each selected external table link onto the model: its
 * table type, key field, internal key field, geometry and topology columns, sequence generator,
 * sort order, and an attribute and unit for every external field, with an optional data preview.
 * Forward activation loads the project and wires events. Post-activation builds the table list,
 * the table type flyout, the settings controls and the preview. Selecting a table link makes it
 * current and cascades through UpdateSettingsPage, which fills the flyout first, then the field
 * combo boxes, then the field list and the attribute and unit combos. The current table link and
 * current field link are shared by every handler, and each handler writes the user's choice
 * straight back to them; handlers are detached or guarded while lists are rebuilt. QueryDeactivate
 * validates every selected link before the page may be left, and copy/paste of mappings goes
 * through a private clone rather than the system clipboard.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.ModelBuilder.Forms.Components;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Forms.Support;
using Hashset = Syrofen.Support.Support.Hashset;

#endregion

namespace Syrofen.ModelBuilder.Forms
{
	public partial class HmExternalDatabasePage3 : UserControl, IWizardPageControl
	{

		#region Member Variables
		/// <summary>
		/// Bit flags choosing which groups GetAvailableTableTypes builds; the combined values cover
		/// several groups at once, e.g. Collections = 4 | 8 = 12 and All = 1 | 2 | 12 = 15.
		/// </summary>
		[Flags]
		enum TableTypes
		{
			Domain = 1,
			Support = 2,
			DomainCollections = 4,
			SupportCollections = 8,
			Collections = DomainCollections | SupportCollections,
			All = Domain | Support | Collections
		}

		/// <summary>
		/// Built lazily by the ForbiddenFields property and null until first read.
		/// </summary>
		Hashset _ForbiddenFields;
		/// <summary>
		/// Set by LoadProject on forward activation; almost every helper dereferences it, so those
		/// helpers only work after OnPreActivate(true). Dispose clears it.
		/// </summary>
		IDomainProject m_iproject;
		IProjectManager m_iprojectManager;

		/// <summary>
		/// Supplied by the constructor; its ExternalTableLinksSelected drives the table list and
		/// validation, and its SyncOptions.InternalKeyField decides how internal keys are forced or
		/// checked.
		/// </summary>
		IExternalDatabaseLink m_externalDatabaseLink;
		/// <summary>
		/// Current table link. Normally set through the ExternalTableLink property, which also
		/// clears the current field link; m_listViewTableLinks_Update assigns this field directly
		/// and so leaves the field link alone.
		/// </summary>
		IExternalTableLink m_externalTableLink;
		/// <summary>
		/// Current field link, matching the selected row of the field list; the attribute and unit
		/// handlers write into it.
		/// </summary>
		HmExternalFieldLink m_externalFieldLink;

		/// <summary>
		/// Holds the clone made by copy and read back by paste; while null, paste stays disabled.
		/// It lives only in this control, so copied mappings do not reach other applications.
		/// </summary>
		object m_temporaryObject;

		private ListView m_listViewTableLinks;
		private ColumnHeader m_columnHeaderLabel;
		private ColumnHeader m_columnHeaderType;
		private ContextMenu m_contextMenuTableLinks;
		private MenuItem m_menuItemCopyMappings;
		private MenuItem m_menuItemPasteMappings;
		private Panel m_panelLeft;
		private Splitter m_splitter;
		private TabControl m_tabControl;
		private TabPage m_tabPageSettings;
		private TabPage m_tabPagePreview;
		private DataGrid m_dataGridPreview;
		private Panel m_panelAttributeMappings;
		private Label m_labelAttribute;
		private Label m_labelUnit;
		private ComboBox m_comboBoxAttribute;
		private Label m_labelKeyField;
		private ComboBox m_comboBoxKeyField;
		private Label m_labelXField;
		private ComboBox m_comboBoxXField;
		private Label m_labelYField;
		private ComboBox m_comboBoxYField;
		private Label m_labelStart;
		private Label m_labelStop;
		private ComboBox m_comboBoxStart;
		private ComboBox m_comboBoxStop;
		private ComboBox m_comboBoxUnit;
		private CheckBox m_checkBoxPreview;
		private ToolBar m_toolBarTableLinks;
		private ToolBarButton m_toolBarButtonCopyMappings;
		private ToolBarButton m_toolBarButtonPasteMappings;
		private HelpProvider m_helpProvider;
		private Label m_labelDownstreamEdge;
		private ComboBox m_comboBoxDownstreamEdge;
		private ComboBox m_comboBoxSortDirection;
		private FilteredComboboxFlyout m_filteredComboboxFlyout;
		private Label m_labelSortBy;
		private ComboBox m_comboBoxSortByField;
		private ComboBox m_comboBoxReferenceNode;
		private Label m_labelReferenceNode;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Replaced with a new instance every time the QuickAttributeSelectionUserControlModel
		/// property is read.
		/// </summary>
		private QuickAttributeSelectionUserControlModel m_QuickAttributeSelectionUserControlModel;


		private Label m_labelOracleSequenceGenerator;
		private ComboBox m_comboBoxOracleSequenceGenerator;
		private ComboBox m_comboBoxInternalKeyField;
		private SplitContainer splitContainer1;
		private ListView m_listViewFieldLinks;
		private ColumnHeader m_columnField;
		private ColumnHeader m_columnAttribute;
		private ColumnHeader m_columnUnit;
		private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl1;
		/// <summary>
		/// Refilled by GetAvailableAttributeRows with each field that passed
		/// ShouldIncludeAttributeField, and handed to the quick attribute model, so that model must
		/// be built after the attribute rows (UpdateAttributeMappingTable keeps that order).
		/// </summary>
		FieldCollection m_supportedAttributesFieldCollection;
		#endregion

		#region Constructors & Destructors

		/// <summary>
		/// Only builds the controls and stores the collaborators; no project is loaded until
		/// OnPreActivate runs forward.
		/// </summary>
		public HmExternalDatabasePage3( IProjectManager projectManager, IExternalDatabaseLink aexdblink )
		{
			InitializeComponent();

			// Applies the label tip style to both list views so long labels can be read.
			ListViewLibrary.SetLabelTipStyle( m_listViewTableLinks );
			ListViewLibrary.SetLabelTipStyle( m_listViewFieldLinks );

			m_externalDatabaseLink = aexdblink;
			m_iprojectManager = projectManager;
			m_temporaryObject = null;
		}

		#endregion


		#region IWizardPageControl Members
		/// <summary>
		/// Walks the selected table links in order, counting them with ii so that row ii of the
		/// table list is taken to be the ii-th link. The first failing link gets its row selected
		/// and scrolled into view, the offending control focused and a warning shown, and false is
		/// returned; only when every link passes does the page allow leaving.
		/// </summary>
		public bool QueryDeactivate()
		{
			//
			// Make sure there are no invalid table links
			//

			int ii = 0;
			// Keeps the "no sequence generators found" warning to one showing per call even when
			// several links need a generator; that case warns but does not block leaving.
			bool hasCheckedForSequenceGenerators = false;
			foreach ( IExternalTableLink t in m_externalDatabaseLink.ExternalTableLinksSelected )
			{
				Control control = null;
				string msg = string.Empty;

				// Repairs an element type that is no longer valid into a default before the
				// checks, so such a link is reset rather than reported.
				EnsureElementTypeIsValid( t );

				// A link still without an element type points the user to the table type flyout.
				if ( t.IsNoneElementType() )
				{
					control = m_filteredComboboxFlyout;
					msg = TextManager.Current["MBUnspecifiedTableType"];
				}
				else if ( HmExternalDatabaseLibrary.IsNoneField( t.KeyField ) )
				{
					// A link without a key field points the user to the key field combo.
					control = m_comboBoxKeyField;
					msg = TextManager.Current["MBUnspecifiedKeyField"];
				}
				else
				{
					TableDataType dataType = t.TableDataType;
				}

				// A non-null control means one of the two checks above failed.
				if ( control != null )
				{
					// The offending controls live on the settings tab, so it is brought to the
					// front before focus moves.
					m_tabControl.SelectedTab = m_tabPageSettings;
					m_listViewTableLinks.Focus();
					m_listViewTableLinks.Items[ii].Selected = true;
					m_listViewTableLinks.EnsureVisible( ii );
					control.Focus();
					MessageBoxLibrary.ShowWarning( this, msg, TextManager.Current["MBName"] );
					return false;
				}

				// Only links of type HmECExternalTableLink that report RequiresSequenceGenerator
				// are checked for a generator.
				if ( t is HmECExternalTableLink && ( t as HmECExternalTableLink ).RequiresSequenceGenerator )
				{
					// The generator combo always holds the none entry first, so a count of one or
					// less means no generators were found; the user is warned but may still leave.
					if ( m_comboBoxOracleSequenceGenerator.Items.Count <= 1 )
					{
						if ( hasCheckedForSequenceGenerators == false )
						{
							MessageBox.Show( this, TextManager.Current["MBNoSequenceGeneratorsFound"], TextManager.Current["MBName"], MessageBoxButtons.OK, MessageBoxIcon.Warning );
							hasCheckedForSequenceGenerators = true;
						}
					}
					else if ( StringLibrary.IsBlank( ( t as HmECExternalTableLink ).SequenceGeneratorName ) || ( t as HmECExternalTableLink ).SequenceGeneratorName == HmExternalDatabaseLibrary.NoneField )
					{
						msg = TextManager.Current["MBNoSequenceGeneratorsFound"];

						// Generators exist but none is chosen: Yes accepts the link without one
						// and the loop goes on, any other answer keeps the page and focuses the
						// generator combo.
						DialogResult dialogResult = MessageBox.Show( this, TextManager.Current["MBUnspecifiedSequenceGenerator", t.Description], TextManager.Current["MBName"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning );
						if ( dialogResult != DialogResult.Yes )
						{
							m_tabControl.SelectedTab = m_tabPageSettings;
							m_listViewTableLinks.Focus();
							m_listViewTableLinks.Items[ii].Selected = true;
							m_listViewTableLinks.EnsureVisible( ii );
							m_comboBoxOracleSequenceGenerator.Focus();
							return false;
						}
					}
				}

				// When the global internal key option is a custom field (neither "Label" nor
				// "HMIModelingElementGISIDs"), every domain-manager link of a domain element table
				// needs its own internal key, and it may not be one of those two fields.
				if( t.ManagerType == ManagerType.DomainManager && 
					t.TableDataType == TableDataType.DomainElement && 
					m_externalDatabaseLink.SyncOptions.InternalKeyField != "Label" && 
					m_externalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs")
				{
					if( t.InternalKeyField == null || t.InternalKeyField.Name == "Label" || t.InternalKeyField.Name == "HMIModelingElementGISIDs")
					{
						m_listViewTableLinks.Items[ii].Selected = true;
						m_listViewTableLinks.EnsureVisible( ii );
						m_tabPageSettings.Focus();
						m_comboBoxInternalKeyField.Focus();
						MessageBoxLibrary.ShowWarning( this, TextManager.Current["MBUnspecifiedInternalKey"], TextManager.Current["MBName"] );
						return false;
					}
				}

				// Only counts a link after it passed every check, which keeps ii in step with the
				// list rows.
				ii++;

			}

			CloseProject();


			return true;

		}
		/// <summary>
		/// When the global internal key option is "Label" or "HMIModelingElementGISIDs", every
		/// domain element link, selected or not, receives the matching project field, so all links
		/// agree with the option before the wizard moves on. Links already holding a field of that
		/// name are left as they are.
		/// </summary>
		public void OnPreDeactivate()
		{
			if( m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label" || m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs" )
			{
				// Looked up once outside the loop, so every link that is changed gets the same
				// field instance.
				IField internalKeyField = m_iproject.DomainDataSet.FieldManager.ModelingElementField( m_externalDatabaseLink.SyncOptions.InternalKeyField, ModelingElementType.DomainElement, 0 );
				foreach( IExternalTableLink tableLink in m_externalDatabaseLink.ExternalTableLinks )
				{
					if( tableLink.ElementTypeDefinition.TableDataType == TableDataType.DomainElement )
					{
						if( tableLink.InternalKeyField == null || tableLink.InternalKeyField.Name != m_externalDatabaseLink.SyncOptions.InternalKeyField )
						{
							tableLink.InternalKeyField = internalKeyField;
						}
					}
				}
			}
			
		}
		public bool QueryBackButtonEnable()
		{
			// Going back from this page is always allowed.
			return true;
		}

		/// <summary>
		/// The page has no separate model (as the other model builder pages), so this always throws.
		/// </summary>
		public Syrofen.Framework.Windows.Forms.Application.IWizardPageControlModel WizardPageControlModel
		{
			// No separate model exists for this page; reading the property throws.
			get { throw new System.NotSupportedException(); }
		}
		/// <summary>
		/// Only forward activation loads the project and wires events; returning from a later page
		/// keeps the existing state.
		/// </summary>
		public void OnPreActivate( bool aboolforward )
		{
			if ( aboolforward )
			{
				LoadProject();
				InitializeVisually();
				InitializeEvents();
			}
		}
		public void OnPostActivate( bool aboolforward )
		{
			if ( aboolforward )
			{
				// Clearing the current link first lets m_listViewTableLinks_Update make the first
				// selected link current; the table list must exist before the flyout and settings
				// are filled, since both read the current link.
				ExternalTableLink = null;
				m_listViewTableLinks_Update();
				UpdateCopyPasteMappingCommands();
				InitializeFlyout();
				UpdateSettingsPage();
				UpdatePreviewPage();
                quickAttributeSelectionUserControl1.LoadUserControl(QuickAttributeSelectionUserControlModel);
			}
		}

		#endregion

        /// <summary>
        /// Picks the first ordered element type of the shape matching the link kind: point for node
        /// tables, polyline for link tables, polygon for everything else, plain tables included.
        /// The lookup lists must not be empty, since index 0 is taken unchecked.
        /// </summary>
        public DomainElementType DefaultElementType()
        {
            if (ExternalTableLink.IsNodeTableType()) 
            {
                return (DomainElementType) GetElementTypesForShapeType(DomainElementShapeType.Point)[0];
            }
            if (ExternalTableLink.IsLinkTableType())
            {
                return (DomainElementType)GetElementTypesForShapeType(DomainElementShapeType.Polyline)[0];
            }

            return (DomainElementType)GetElementTypesForShapeType(DomainElementShapeType.Polygon)[0];
        }

		#region ListView Update Functions

		/// <summary>
		/// Rebuilds the table list from the selected links with its selection handler detached, so
		/// clearing items and preselecting a row do not run the selection cascade. If no link is
		/// current yet, the first shown link becomes current.
		/// </summary>
		public void m_listViewTableLinks_Update()
		{
			m_listViewTableLinks.SelectedIndexChanged -= new EventHandler( m_listViewTableLinks_SelectedIndexChanged );

			m_listViewTableLinks.BeginUpdate();
			m_listViewTableLinks.Items.Clear();

			foreach ( IExternalTableLink tablelink in m_externalDatabaseLink.ExternalTableLinksSelected )
			{
				if ( tablelink.IsSelected )
				{
					if ( m_externalTableLink == null )
					{
						m_externalTableLink = tablelink;
					}

					// The first column shows the link description, the second its link type label.
					string label = ModelBuilderFormLibrary.GetTableLinkDescription( tablelink );
					ListViewItem itemViewItem = new ListViewItem( label );
					itemViewItem.SubItems.Add( tablelink.TableLinkTypeLabel );
					if ( m_externalTableLink == tablelink )
					{
						itemViewItem.Selected = true;
					}
					m_listViewTableLinks.Items.Add( itemViewItem );
				}
			}

			m_listViewTableLinks.EndUpdate();

			m_listViewTableLinks.SelectedIndexChanged += new EventHandler( m_listViewTableLinks_SelectedIndexChanged );
		}
		/// <summary>
		/// Rebuilds the field list for the current link: field label, attribute display name and
		/// unit per row. The first field link becomes current when none is, and its row is
		/// preselected.
		/// </summary>
		public void m_listViewFieldLinks_Update()
		{
			// Runs before filling so the list has already taken over the space of a hidden
			// generator row.
			AdjustSizeOfListView();
			m_listViewFieldLinks.BeginUpdate();
			// Detached so preselecting a row does not run
			// m_listViewFieldLinks_SelectedIndexChanged, which would push attribute choices into a
			// combo that has not been refilled yet.
			m_listViewFieldLinks.SelectedIndexChanged -= new EventHandler( m_listViewFieldLinks_SelectedIndexChanged );
			m_listViewFieldLinks.Items.Clear();

			if ( ExternalTableLink != null )
			{
				foreach ( HmExternalFieldLink fieldLink in ExternalFieldLinks )
				{
					ListViewItem itemViewItem = new ListViewItem( fieldLink.FieldDisplayLabel, 0 );

					if ( ExternalFieldLink == null )
					{
						ExternalFieldLink = fieldLink;
					}

					itemViewItem.SubItems.Add( GetModelBuilderAttributeDisplayName( fieldLink.Attribute, fieldLink.UseValueDirectly ) );
					itemViewItem.SubItems.Add( fieldLink.UnitString );


					if ( fieldLink == ExternalFieldLink )
					{
						itemViewItem.Selected = true;
					}
					m_listViewFieldLinks.Items.Add( itemViewItem );
				}
			}
			m_listViewFieldLinks.SelectedIndexChanged += new EventHandler( m_listViewFieldLinks_SelectedIndexChanged );
			m_listViewFieldLinks.EndUpdate();
		}


		/// <summary>
		/// Finds the attribute combo row for a field link by field Id. Reference-collection and
		/// referenced fields have two rows with the same Id, one per UseValueDirectly value, and
		/// the negated XOR takes the row whose flag equals the link's. E.g. a link with
		/// UseValueDirectly true and rows (Id 7, false) at 3 and (Id 7, true) at 4: row 3 gives
		/// not(true ^ false) = false and is skipped, row 4 gives not(true ^ true) = true, so 4 is
		/// returned. Returns -1 for a null attribute or no match.
		/// </summary>
		public int GetIndexOfAttribute( HmExternalFieldLink afieldLink )
		{
			//
			// Find the index to which this object belongs, and returns it.
			//
			IField thisField = afieldLink.Attribute;
			int iindex = 0;

			if ( thisField == null )
				return -1;

			int thisFieldID = thisField.Id;
			// Only these two data types produce the paired direct/indirect rows built in
			// GetAvailableAttributeRows.
			bool isIndirect = ( thisField.FieldDataType == FieldDataType.ObjectIDReferenceCollection || thisField.FieldDataType == FieldDataType.Referenced );

			foreach ( HmArrayListRow arrayListRow in m_comboBoxAttribute.Items )
			{
				if ( ( (IField) arrayListRow.Value ).Id == thisFieldID )
				{
					if ( isIndirect )
					{
						bool useValueDirectly = ( bool ) arrayListRow.SecondaryValue;

						if ( !( useValueDirectly ^ afieldLink.UseValueDirectly ) )
						{
							return iindex;
						}
					}
					else
					{
						return iindex;
					}
				}

				iindex++;
			}
			return -1;
		}
		/// <summary>
		/// Matches internal key rows by field Id; -1 for a null field or a field not offered, which
		/// leaves the combo with no selection.
		/// </summary>
		public int GetIndexOfInternalKeyField( IField afield )
		{
			if ( afield == null )
				return -1;

			int iindex = 0;
			foreach ( HmArrayListRow row in m_comboBoxInternalKeyField.Items )
			{
				if ( ( row.Value as IField ).Id == afield.Id )
				{
					return iindex;
				}

				iindex++;
			}
			return -1;
		}
		/// <summary>
		/// Finds the flyout row whose element type and table data type both equal the link's;
		/// collection rows must also carry the same collection field name, compared
		/// case-sensitively under the invariant culture. When nothing matches it returns 0, the
		/// first flyout row, not -1.
		/// </summary>
		public int GetIndexOfTableType( IExternalTableLink tableLink )
		{
			int elementType = tableLink.ElementType;
			TableDataType tableDataType = tableLink.TableDataType;

			int index = 0;
			foreach ( HmTableTypeArrayListRow typeArrayListRow in m_filteredComboboxFlyout.Items )
			{
				TableTypeRecordBase tableTypeRecord = typeArrayListRow.TableTypeValue;

				//
				//  This is the element type we are looking for if the element type and data types are the same.
				//
				if ( tableTypeRecord.ElementType == elementType && tableTypeRecord.TableDataType == tableDataType )
				{
					//
					//  If this is a collection type, then we need to check the collection field as well.
					//

					if ( tableTypeRecord.TableDataType == TableDataType.CollectionField )
					{
						CollectionTableTypeRecord tableTypeCollectionRecord = (CollectionTableTypeRecord) typeArrayListRow.Value;
						// Two collection fields of the same element type share element type and
						// data type, so the name is what tells their rows apart.
						if ( string.Compare( tableLink.ElementTypeDefinition.CollectionFieldname, tableTypeCollectionRecord.CollectionField.Name, false, CultureInfo.InvariantCulture ) != 0 )
						{
							index++;
							continue;
						}

						return index;
					}
					else
					{
						return index;
					}
				}
				index++;
			}

			// A link with no matching row falls back to the first row.
			return 0;
		}
		/// <summary>
		/// Compares units by their UnitConversionManager index rather than by reference, so a
		/// different Unit object for the same unit still matches. Returns -1 for a null unit or a
		/// unit not among the items.
		/// </summary>
		public int GetIndexOfUnit( Unit aunit, IEnumerable aitems )
		{
			if ( aunit != null )
			{
				//
				// Find the index to which this unit belongs, and returns it.
				//
				int iindex = 0;

				foreach ( HmArrayListRow row in aitems )
				{
					if ( UnitConversionManager.Current.UnitIndexFor( (Unit) row.Value ) == UnitConversionManager.Current.UnitIndexFor( aunit ) )
					{
						return iindex;
					}
					iindex++;
				}
			}
			return -1;
		}

		public string HelpKeyword
		{
			get
			{
				return "40022";
			}
		}
		#endregion

		#region Region: Dispose & Scale
		/// <summary>
		/// After the base scaling, column widths of both lists are scaled horizontally and
		/// truncated by the int cast, e.g. a 150 pixel column with adx 1.25 becomes 187.
		/// </summary>
		protected override void ScaleCore( float adx, float ady )
		{
			base.ScaleCore( adx, ady );

			foreach ( ColumnHeader i in m_listViewFieldLinks.Columns )
			{
				i.Width = ( int ) ( i.Width * adx );
			}
			foreach ( ColumnHeader i in m_listViewTableLinks.Columns )
			{
				i.Width = ( int ) ( i.Width * adx );
			}
		}

		#endregion

		#region Region: Visual Components
		protected override void Dispose( bool disposing )
		{
			// Events and components are released only when disposing; the project reference is
			// dropped in both cases.
			if ( disposing && components != null )
			{
				DisposeEvents();
				components.Dispose();
			}
			m_iproject = null;
			base.Dispose( disposing );
		}

		/// <summary>
		/// Copy goes in at image index 0 and paste at index 1; m_toolBarTableLinks_ButtonClick
		/// dispatches on exactly those indices, so the order here must stay aligned with it.
		/// </summary>
		protected void InitializeVisually()
		{
			var imageList = new ImageList();
			imageList.Images.Add( (Icon)GraphicResourceManager.Current["copy"] );
			imageList.Images.Add( (Icon)GraphicResourceManager.Current["paste"] );

			m_toolBarTableLinks.ImageList = imageList;
		}

		/// <summary>
		/// Paired with DisposeEvents, which removes the same handler on dispose.
		/// </summary>
		protected void InitializeEvents()
		{
            quickAttributeSelectionUserControl1.SelectionEnded += new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControl1_SelectionEnded);
		}

		protected void DisposeEvents()
		{
             quickAttributeSelectionUserControl1.SelectionEnded -= new QuickAttributeSelectionEndedEventHandler(quickAttributeSelectionUserControl1_SelectionEnded);
		}

		#endregion

		#region Region: Helper Functions
		/// <summary>
		/// Returns the project's ordered element types for one shape; callers take element 0 as the
		/// default type.
		/// </summary>
		private ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType)
		{
			return HmModelBuilderDomainLibrary.GetOrderedElementTypesForShapeType(shapeType, m_iproject);
		}

		/// <summary>
		/// Clears and rebuilds the table type flyout in three groups: domain, support and
		/// collection element types, each added under a parent entry only when it has rows. Support
		/// and collection groups come out empty unless the current link is a plain table, so the
		/// current link must be set first.
		/// </summary>
		private void InitializeFlyout()
		{
			m_filteredComboboxFlyout.Clear();

			//
			// Add Domain Types:
			//
			{
				ArrayList domainList = GetAvailableTableTypes( TableTypes.Domain );
				if( domainList.Count > 0 )
				{
					Object parentMenuItem = m_filteredComboboxFlyout.AddParentMenuItem( TextManager.Current["hm.DomainElements"] );
					m_filteredComboboxFlyout.AddMenuItems( (IArrayListRow[])domainList.ToArray( typeof( IArrayListRow ) ), parentMenuItem );
				}
			}

			//
			// Add Support Types:
			//
			{
				ArrayList supportList = GetAvailableTableTypes( TableTypes.Support );
				if ( supportList.Count > 0 )
				{
					Object parentMenuItem = m_filteredComboboxFlyout.AddParentMenuItem( TextManager.Current["hm.SupportElements"] );
					m_filteredComboboxFlyout.AddMenuItems( (IArrayListRow[])supportList.ToArray( typeof( IArrayListRow ) ), parentMenuItem );
				}
			}

			//
			// Add Collection Types:
			//
			{
				// Collections is not All, so AddCollectionsToTypeList builds its own source list
				// of domain and support types.
				ArrayList collectionList = GetAvailableTableTypes( TableTypes.Collections );
				if ( collectionList.Count > 0 )
				{
					Object parentMenuItem = m_filteredComboboxFlyout.AddParentMenuItem( TextManager.Current[ "hm.CollectionElements" ] );
					m_filteredComboboxFlyout.AddMenuItems( ( IArrayListRow [ ] ) collectionList.ToArray( typeof( IArrayListRow ) ), parentMenuItem );
				}
			}

			//
			//  Update Label:
			//
			m_filteredComboboxFlyout.Label = TextManager.Current[ "hm.Page3TableTypeLabel" ];
		}

		/// <summary>
		/// The flyout is filled first because the field combos and the attribute rows read its
		/// selected row. Panel visibility is queued with BeginInvoke and so runs after the current
		/// message has been handled.
		/// </summary>
		private void UpdateSettingsPage()
		{
			m_listViewTableLinks.Focus();

			m_filteredComboboxFlyout_Update();

			BeginInvoke( new SimpleDelegate( UpdateSettingsPageVisibility ) );

			UpdateAttributeMappingFields();
			UpdateAttributeMappingTable();
		}

		private void UpdatePreviewPage()
		{
			m_dataGridPreview_Update();
		}

		private delegate void SimpleDelegate();

		/// <summary>
		/// Hides the mapping panel for a link without an element type. Any exception, such as no
		/// current link, is caught and the visibility stays as it was.
		/// </summary>
		private void UpdateSettingsPageVisibility()
		{
			try
			{
				m_panelAttributeMappings.Visible = !ExternalTableLink.IsNoneElementType();
			}
			catch
			{
			}
		}

		/// <summary>
		/// All of these read the current link; several also read the flyout selection, which
		/// m_filteredComboboxFlyout_Update has already set.
		/// </summary>
		private void UpdateAttributeMappingFields()
		{
			m_comboBoxKeyField_Update();
			m_comboBoxInternalKeyField_Update();
			m_comboBoxXField_Update();
			m_comboBoxYField_Update();
			m_comboBoxDownstreamEdge_Update();
			m_comboBoxReferencedNode_Update();
			m_comboBoxOracleSequenceGenerator_Update();
			m_comboBoxStart_Update();
			m_comboBoxStop_Update();
			m_comboBoxSortByField_Update();
		}

		/// <summary>
		/// The field list comes first so the current field link exists before the attribute combo
		/// selects its row and the unit combo reads its unit; the quick attribute model is built
		/// last so it sees the newly collected fields.
		/// </summary>
		private void UpdateAttributeMappingTable()
		{
			m_listViewFieldLinks_Update();
			m_comboBoxAttribute_Update();
			m_comboBoxUnit_Update();
            quickAttributeSelectionUserControl1.LoadUserControl(QuickAttributeSelectionUserControlModel);
		}

		/// <summary>
		/// After a table type change, each field link whose attribute Id is 0 or not among the
		/// newly offered attributes gets the same shared HmNoneField; the rest are resolved again
		/// from their FieldNameProperties against the new element manager.
		/// </summary>
		private void FixupAttributeMappings()
		{
			ArrayList supportedAttributes = GetAvailableAttributeRows();

			ArrayList theSupportedAttributes = new ArrayList();
			foreach ( HmArrayListRow tableRow in supportedAttributes )
			{
				// Ids are stored boxed; ArrayList.IndexOf compares them with Equals, so matching
				// is by value.
				theSupportedAttributes.Add( ( ( IField ) tableRow.Value ).Id );
			}

			IField defaultfield = new HmNoneField();
			foreach ( HmExternalFieldLink externalfieldLink in ExternalFieldLinks )
			{
				if ( externalfieldLink.AttributeID == 0 || theSupportedAttributes.IndexOf( externalfieldLink.AttributeID ) < 0 )
				{
					externalfieldLink.Attribute = defaultfield;
				}
                else 
                {
                    externalfieldLink.Attribute = GetIField(externalfieldLink.FieldNameProperties);
                }
			}
		}
		/// <summary>
		/// Refreshes the command states so paste is enabled once a compatible link is current.
		/// </summary>
		private void OnCopyMappings()
		{
			CopyTableLinkToClipboard( ExternalTableLink );
			UpdateCopyPasteMappingCommands();
		}
		private void OnPasteMappings()
		{
			// A null clone is handled inside PasteTableLink.
			PasteTableLink( GetTableLinkFromClipboard() );
		}

		private void LoadProject()
		{
			// Direct cast, so a current project that is not an IDomainProject throws here.
			m_iproject = (IDomainProject)m_iprojectManager.CurrentProject;
		}
		private void CloseProject()
		{
		}

		/// <summary>
		/// Reads the numeric formatter name of the field's type; a null name gives a null unit,
		/// otherwise the project's presentation manager supplies that dimension's display unit. The
		/// cast throws for fields that are not IDomainField.
		/// </summary>
		private Unit GetDisplayUnit( IField ifield )
		{
			string dimension = ( (IDomainField)(object) ifield ).FieldType.NumericFormatterName;
			return dimension == null ? null : m_iproject.NumericPresentationManager[dimension].DisplayUnit;
		}

		/// <summary>
		/// Builds the label shown for an attribute: empty for a null or none field; for reference
		/// collections either the integer-identifier text (direct) or a text naming the key used to
		/// look up the referenced element, the key field name for domain elements or the label
		/// column otherwise; for referenced fields the integer or string text; for all other types
		/// the field label. Leading spaces are trimmed.
		/// </summary>
		private string GetModelBuilderAttributeDisplayName( IField attrib, bool useValueDirectly )
		{
			string s = "";
			if ( attrib != null && !HmExternalDatabaseLibrary.IsNoneField( attrib.Name ) )
			{
				switch ( attrib.FieldDataType )
				{
					case FieldDataType.ObjectIDReferenceCollection:
						{
							if ( useValueDirectly )
							{
								s = TextManager.Current["IntegerIdentifierForIndirectField", attrib.Label];
							}
							else
							{
								IElementType referenceElementType = ((IDomainField)(object)attrib).FieldType.GetReferenceElementType();

								if (referenceElementType is IDomainElementType)
								{
									s = TextManager.Current["hmf.info.StringIdentifierForIndirectField", attrib.Label, GetModelBuilderKeyFieldDisplayName()];
								}
								else
								{
									s = TextManager.Current["hmf.info.StringIdentifierForIndirectField", attrib.Label, TextManager.Current["columnLabel"]];
								}
							}
						}
						break;
					case FieldDataType.Referenced:
						{
							if ( useValueDirectly )
							{
								s = TextManager.Current[ "IntegerIdentifierForIndirectField", attrib.Label ];
							}
							else
							{
								s = TextManager.Current[ "StringIdentifierForIndirectField", attrib.Label ];
							}
						}
						break;
					default:
						s = attrib.Label;
						break;
				}
			}

			return s.TrimStart();
		}

		/// <summary>
		/// A null or "Label" option shows the label column text, "HMIModelingElementGISIDs" the GIS
		/// ID text, and any other option the custom key text.
		/// </summary>
		private string GetModelBuilderKeyFieldDisplayName()
		{
			if ( ( m_externalDatabaseLink.SyncOptions.InternalKeyField == null ) || ( m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label" ) )
			{
				return TextManager.Current[ "columnLabel" ];
			}
			else if ( m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs" )
			{
				return TextManager.Current [ "hmf.info.GISIDKeyField" ];
			}
			else
			{
				return TextManager.Current [ "hmf.info.CustomKeyField" ];
			}
		}

		/// <summary>
		/// When the database type has no sequence generators, the field list is moved up to the
		/// generator combo's top and grown by the gap, e.g. list at y 60 and combo at y 30 gives a
		/// list at 30 that is 30 pixels taller. Once moved, both tops are equal, so later calls add
		/// 0.
		/// </summary>
		private void AdjustSizeOfListView()
		{
			if ( !( m_externalDatabaseLink.ExternalDatabaseType is HmOracleExternalDatabaseType ) )
			{
				int listViewTop = m_listViewFieldLinks.Location.Y;
				int sequenceGeneratorTop = m_comboBoxOracleSequenceGenerator.Location.Y;

				m_listViewFieldLinks.Location = new Point( m_listViewFieldLinks.Location.X, sequenceGeneratorTop );
				m_listViewFieldLinks.Size = new Size( m_listViewFieldLinks.Size.Width, m_listViewFieldLinks.Size.Height + Math.Abs( sequenceGeneratorTop - listViewTop ) );
			}
		}

		/// <summary>
		/// Leaves only the auto entry and selects it, so the user cannot pick a column; the
		/// selection raises the combo's handler, which stores the auto entry in the link.
		/// </summary>
		private void ComboBox_AutoMappingUpdate( ComboBox acombobox, string afield )
		{
			acombobox.BeginUpdate();

			acombobox.Items.Clear();
			acombobox.Items.Add( HmExternalDatabaseLibrary.AutoField );

			acombobox.SelectedItem = HmExternalDatabaseLibrary.AutoField;
			ComboBoxLibrary.UpdateDropDownWidth( acombobox );

			acombobox.EndUpdate();
		}

		private void ComboBox_Update( ComboBox acombobox, string afield )
		{
			ComboBox_Update( acombobox, afield, HmExternalDatabaseLibrary.NoneField );
		}

		/// <summary>
		/// Offers the extra entry (none by default) followed by every field link's field name, then
		/// selects afield. If afield is not among the items the index stays below zero and entry 0
		/// is chosen. Selection raises the combo's handler, so whatever ends up selected is written
		/// back to the link.
		/// </summary>
		private void ComboBox_Update( ComboBox acombobox, string afield, string additionalField )
		{
			acombobox.BeginUpdate();

			acombobox.Items.Clear();
			acombobox.Items.Add( additionalField );

			foreach ( HmExternalFieldLink fieldLink in ExternalFieldLinks )
			{
				acombobox.Items.Add( fieldLink.Field );
			}

			acombobox.SelectedItem = afield;
			if ( acombobox.SelectedIndex < 0 )
			{
				acombobox.SelectedIndex = 0;
			}

			ComboBoxLibrary.UpdateDropDownWidth( acombobox );
			acombobox.EndUpdate();
		}

		private void m_comboBoxKeyField_Update()
		{
			// A spatial join shows the label field and disables the combo; otherwise the link's
			// own key field is shown.
			bool isSpatialJoin = m_externalDatabaseLink.SyncOptions.SpatialJoin;
			string keyField = isSpatialJoin ? HmExternalDatabaseLibrary.LabelField : ExternalTableLink.KeyField;

			ComboBox_Update( m_comboBoxKeyField, keyField );
			m_comboBoxKeyField.Enabled = !isSpatialJoin;
		}

		/// <summary>
		/// Shown only for domain element table types. When the global option is "Label" or
		/// "HMIModelingElementGISIDs", the single offered row is forced onto the link and the combo
		/// is locked; otherwise a link still holding one of those two fields is reset to null so
		/// the user must choose a custom key.
		/// </summary>
		private void m_comboBoxInternalKeyField_Update()
		{
			TableTypeRecordBase tableTypeRecord = ( ( HmTableTypeArrayListRow ) m_filteredComboboxFlyout.SelectedItem ).TableTypeValue;
			bool visible = ( tableTypeRecord.TableDataType == TableDataType.DomainElement );
			m_comboBoxInternalKeyField.Visible = visible;
			if ( !visible )
				return;

			IField internalKeyField = ExternalTableLink.InternalKeyField;

			// Update the comboBox control:
			ArrayList availableInternalKeyRows = GetAvailableInternalKeyRows();
			bool isMutable = true;

			if ( m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label" || m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
			{
				isMutable = false;

				if ( internalKeyField == null || internalKeyField.Name != m_externalDatabaseLink.SyncOptions.InternalKeyField )
				{
					// In this branch GetAvailableInternalKeyRows returns exactly one row.
					ExternalTableLink.InternalKeyField = internalKeyField = (IField)( (HmArrayListRow) availableInternalKeyRows[ 0 ] ).Value;
				}
			}
			else if ( internalKeyField != null )
			{
				if ( internalKeyField.Name == "Label" || internalKeyField.Name == "HMIModelingElementGISIDs" )
				{
					ExternalTableLink.InternalKeyField = internalKeyField = null;
				}
			}

			//
			// Update Control:
			//
			m_comboBoxInternalKeyField.BeginUpdate();

			// A non-null Tag tells m_comboBoxInternalKeyField_SelectedIndexChanged to ignore the
			// index changes caused by rebinding.
			m_comboBoxInternalKeyField.Tag = true;
			try
			{
				m_comboBoxInternalKeyField.DataSource = availableInternalKeyRows;
				m_comboBoxInternalKeyField.DisplayMember = "Label";
				UpdateDropDownWidth( m_comboBoxInternalKeyField );
				m_comboBoxInternalKeyField.SelectedIndex = GetIndexOfInternalKeyField( internalKeyField );
			}
			finally
			{
				m_comboBoxInternalKeyField.Tag = null;

				// Uses the non-short-circuit &, so both operands are evaluated; the combo is
				// enabled only with rows to choose and a mutable option.
				m_comboBoxInternalKeyField.Enabled = ( availableInternalKeyRows.Count > 0 ) & isMutable;
				ComboBoxLibrary.UpdateDropDownWidth( m_comboBoxInternalKeyField );
				m_comboBoxInternalKeyField.EndUpdate();
			}
		}

		/// <summary>
		/// The user's choice of internal key field goes to the table link; rebinding (Tag set) is
		/// not a choice.
		/// </summary>
		private void m_comboBoxInternalKeyField_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( m_comboBoxInternalKeyField.Tag != null || m_comboBoxInternalKeyField.SelectedItem == null )
				return;

			ExternalTableLink.InternalKeyField = ( ( HmArrayListRow ) m_comboBoxInternalKeyField.SelectedItem ).Value as IField;
		}

		/// <summary>
		/// Only domain element links get an X column. The auto entry is used when the database
		/// derives node geometry itself and the link is not EXTERNAL_ELEMENT; the combo is hidden
		/// for polyline shapes.
		/// </summary>
		private void m_comboBoxXField_Update()
		{
			bool visible = false;
			if ( RequiresDomainFields )
			{
				if ( m_externalDatabaseLink.ExternalDatabaseType.SupportsImplicitNodeGeometry( m_externalDatabaseLink ) && ExternalTableLink.TableLinkType != HmEnumExternalTableLinkTypes.EXTERNAL_ELEMENT )
				{
					ComboBox_AutoMappingUpdate( m_comboBoxXField, ExternalTableLink.ElementTypeDefinition.XField );
				}
				else
				{
					ComboBox_Update( m_comboBoxXField, ExternalTableLink.ElementTypeDefinition.XField );
				}

				visible = ( m_iproject.DomainDataSet.DomainDataSetType().DomainElementType( ExternalTableLink.ElementType ).DomainElementShapeType() != DomainElementShapeType.Polyline );
			}
			m_comboBoxXField.Visible = visible;
			m_labelXField.Visible = visible;
		}

		/// <summary>
		/// Mirrors the X field logic for the Y column.
		/// </summary>
		private void m_comboBoxYField_Update()
		{
			bool visible = false;
			if ( RequiresDomainFields )
			{
				if ( m_externalDatabaseLink.ExternalDatabaseType.SupportsImplicitNodeGeometry( m_externalDatabaseLink ) && ExternalTableLink.TableLinkType != HmEnumExternalTableLinkTypes.EXTERNAL_ELEMENT )
				{
					ComboBox_AutoMappingUpdate( m_comboBoxYField, ExternalTableLink.ElementTypeDefinition.YField );
				}
				else
				{
					ComboBox_Update( m_comboBoxYField, ExternalTableLink.ElementTypeDefinition.YField );
				}


				visible = ( m_iproject.DomainDataSet.DomainDataSetType().DomainElementType( ExternalTableLink.ElementType ).DomainElementShapeType() != DomainElementShapeType.Polyline );
			}
			m_comboBoxYField.Visible = visible;
			m_labelYField.Visible = visible;
		}

		/// <summary>
		/// Filled for every domain element link but shown only when IsDirectedNode reports the
		/// element type as directed.
		/// </summary>
		private void m_comboBoxDownstreamEdge_Update()
		{
			bool visible = false;
			if( RequiresDomainFields )
			{
				ComboBox_Update( m_comboBoxDownstreamEdge,  ExternalTableLink.ElementTypeDefinition.DownstreamEdgeField );
				visible = HmModelBuilderDomainLibrary.IsDirectedNode( m_iproject.DomainDataSet, ExternalTableLink.ElementType );
			}
			m_comboBoxDownstreamEdge.Visible = visible;
			m_labelDownstreamEdge.Visible = visible;
		}


		/// <summary>
		/// Filled for every domain element link but shown only when IsReferenceNode reports the
		/// element type as a reference node.
		/// </summary>
		private void m_comboBoxReferencedNode_Update()
		{
			bool visible = false;
			if ( RequiresDomainFields )
			{

				ComboBox_Update( m_comboBoxReferenceNode, ExternalTableLink.ElementTypeDefinition.ReferencedNodeField );
				visible = HmModelBuilderDomainLibrary.IsReferenceNode( ExternalTableLink.DomainElementTypeID, m_iproject );
			}
			m_comboBoxReferenceNode.Visible = visible;
			m_labelReferenceNode.Visible = visible;
		}


		///
		///	Oracle Sequence Generator Update
		///
		private void m_comboBoxOracleSequenceGenerator_Update()
		{
			bool visible = false;
			if ( m_externalDatabaseLink.ExternalDatabaseType is HmOracleExternalDatabaseType )
			{
				HmOracleExternalDatabaseType oracleDatabase = ( HmOracleExternalDatabaseType ) m_externalDatabaseLink.ExternalDatabaseType;

				m_comboBoxOracleSequenceGenerator.BeginUpdate();

				m_comboBoxOracleSequenceGenerator.Items.Clear();
				m_comboBoxOracleSequenceGenerator.Items.Add( HmExternalDatabaseLibrary.NoneField );

				ArrayList sequenceGenerators = oracleDatabase.GetSequenceGenerators( m_externalDatabaseLink );
				foreach ( string sequenceGenerator in sequenceGenerators )
				{
					m_comboBoxOracleSequenceGenerator.Items.Add( sequenceGenerator );
				}

				if ( m_comboBoxOracleSequenceGenerator.Items.Count > 0 )
				{
					m_comboBoxOracleSequenceGenerator.SelectedItem = ( (HmECExternalTableLink) ExternalTableLink ).SequenceGeneratorName;
					if ( m_comboBoxOracleSequenceGenerator.SelectedIndex < 0 )
					{
						m_comboBoxOracleSequenceGenerator.SelectedIndex = 0;
					}
					UpdateDropDownWidth( m_comboBoxOracleSequenceGenerator );
				}

				ComboBoxLibrary.UpdateDropDownWidth( m_comboBoxOracleSequenceGenerator );
				m_comboBoxOracleSequenceGenerator.EndUpdate();
				visible = true;
			}

			m_comboBoxOracleSequenceGenerator.Visible = visible;
			m_labelOracleSequenceGenerator.Visible = visible;

		}
		/// <summary>
		/// Start and stop columns are shown only for polyline shapes; when the database derives
		/// pipe topology itself only the auto entry is offered.
		/// </summary>
		private void m_comboBoxStart_Update()
		{
			bool visible = false;
			if ( RequiresDomainFields )
			{
				if ( m_externalDatabaseLink.ExternalDatabaseType.SupportsImplicitPipeTopology )
				{
					ComboBox_AutoMappingUpdate( m_comboBoxStart, ExternalTableLink.ElementTypeDefinition.StartField );
				}
				else
				{
					ComboBox_Update( m_comboBoxStart, ExternalTableLink.ElementTypeDefinition.StartField );
				}

				visible = ( m_iproject.DomainDataSet.DomainDataSetType().DomainElementType( ExternalTableLink.ElementType ).DomainElementShapeType() == DomainElementShapeType.Polyline );
			}
			m_comboBoxStart.Visible = visible;
			m_labelStart.Visible = visible;
		}
		/// <summary>
		/// Mirrors the start column logic for the stop column.
		/// </summary>
		private void m_comboBoxStop_Update()
		{
			bool visible = false;
			if ( RequiresDomainFields )
			{
				if ( m_externalDatabaseLink.ExternalDatabaseType.SupportsImplicitPipeTopology )
				{
					ComboBox_AutoMappingUpdate( m_comboBoxStop, ExternalTableLink.ElementTypeDefinition.StopField );
				}
				else
				{
					ComboBox_Update( m_comboBoxStop, ExternalTableLink.ElementTypeDefinition.StopField );
				}

				visible = ( m_iproject.DomainDataSet.DomainDataSetType().DomainElementType( ExternalTableLink.ElementType ).DomainElementShapeType() == DomainElementShapeType.Polyline );
			}
			m_comboBoxStop.Visible = visible;
			m_labelStop.Visible = visible;
		}

		/// <summary>
		/// Only collection field links get sort controls; the first entry is the auto entry instead
		/// of none, and direction index 0 means ascending, 1 descending.
		/// </summary>
		private void m_comboBoxSortByField_Update()
		{
			bool visible = false;
			if ( ExternalTableLink.TableDataType == TableDataType.CollectionField )
			{
				ComboBox_Update( m_comboBoxSortByField, ExternalTableLink.ElementTypeDefinition.OrderByField, HmExternalDatabaseLibrary.AutoField );
				if ( ExternalTableLink.ElementTypeDefinition.SortAscending )
				{
					m_comboBoxSortDirection.SelectedIndex = 0;
				}
				else
				{
					m_comboBoxSortDirection.SelectedIndex = 1;
				}

				visible = true;
			}

			m_comboBoxSortByField.Visible = visible;
			m_labelSortBy.Visible = visible;
			m_comboBoxSortDirection.Visible = visible;
		}


		/// <summary>
		/// A refused change puts the old key field back into the combo, which re-enters this
		/// handler with the old value; SnapshotKeyFieldChangePrompt then returns true without
		/// asking because the value equals the link's key field.
		/// </summary>
		private void m_comboBoxKeyField_SelectedIndexChanged( object sender, EventArgs e )
		{
			string newKeyField = (string)((ComboBox)sender).SelectedItem;
			if (SnapshotKeyFieldChangePrompt(newKeyField))
			{
				ExternalTableLink.KeyField = (string)((ComboBox)sender).SelectedItem;
			}
			else
			{
				((ComboBox)sender).SelectedItem = ExternalTableLink.KeyField;
			}
		}

		/// <summary>
		/// Like the Y, start and stop handlers below, this also runs during combo refreshes, so the
		/// refreshed selection is what gets stored.
		/// </summary>
		private void m_comboBoxXField_SelectedIndexChanged( object sender, EventArgs e )
		{
			ExternalTableLink.ElementTypeDefinition.XField = (string) ( ( ComboBox ) sender ).SelectedItem;
		}

		private void m_comboBoxYField_SelectedIndexChanged( object sender, EventArgs e )
		{
			ExternalTableLink.ElementTypeDefinition.YField = (string) ( ( ComboBox ) sender ).SelectedItem;
		}

		private void m_comboBoxStart_SelectedIndexChanged( object sender, EventArgs e )
		{
			ExternalTableLink.ElementTypeDefinition.StartField = (string) ( ( ComboBox ) sender ).SelectedItem;
		}

		private void m_comboBoxStop_SelectedIndexChanged( object sender, EventArgs e )
		{
			ExternalTableLink.ElementTypeDefinition.StopField = (string) ( ( ComboBox ) sender ).SelectedItem;
		}

		private void m_dataGridPreview_Update()
		{
			// Cleared first so an unchecked box or a missing link leaves the grid empty.
			m_dataGridPreview.DataSource = null;
			if ( m_checkBoxPreview.Checked && ExternalTableLink != null )
			{
				m_listViewTableLinks.Cursor = Cursors.WaitCursor;
				Cursor = Cursors.WaitCursor;
				Cursor.Current = Cursors.WaitCursor;

				try
				{
					DataView databaseDataView = m_externalDatabaseLink.GetDataView( ExternalTableLink );
					m_dataGridPreview.DataSource = databaseDataView;
					ModelBuilderFormLibrary.UpdateDataGridColumnWidths( m_dataGridPreview, databaseDataView.Table );
				}
				catch ( Exception ex )
				{
					// A failing data view is shown as a warning and the grid stays empty.
					MessageBoxLibrary.ShowWarning( this, ex.Message, TextManager.Current["MBName"] );
				}

				m_listViewTableLinks.Cursor = Cursors.Default;
				Cursor = Cursors.Default;
				Cursor.Current = Cursors.Default;
			}
		}

		private void m_checkBoxPreview_CheckedChanged( object sender, EventArgs e )
		{
			m_dataGridPreview_Update();
		}

		/// <summary>
		/// Unchecking raises m_checkBoxPreview_CheckedChanged, which clears the grid, so every tab
		/// switch discards the preview until the box is checked again; if it was already unchecked
		/// no event fires.
		/// </summary>
		private void m_tabControl_SelectedIndexChanged( object sender, EventArgs e )
		{
			m_checkBoxPreview.Checked = false;
		}

		private void m_listViewTableLinks_SelectedIndexChanged( object sender, EventArgs e )
		{
			ListView s = ( ListView ) sender;
			// The event also fires when the selection is cleared; that case is ignored.
			if ( s.SelectedIndices.Count > 0 )
			{
				Cursor = Cursors.WaitCursor;

				int iindex = s.SelectedIndices[ 0 ];
				// The row index is used directly on ExternalTableLinksSelected. The property
				// setter clears the current field link, so the field list will start at its first
				// row.
				ExternalTableLink = ( IExternalTableLink ) m_externalDatabaseLink.ExternalTableLinksSelected[ iindex ];

				UpdateCopyPasteMappingCommands();
				UpdateSettingsPage();
				UpdatePreviewPage();

				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// A support element row whose type no longer exists in the data set is not applied to the
		/// link; otherwise the link takes the row's element type and data type and, for collection
		/// rows, its collection field. For any link with an element type, the field combos are
		/// refreshed, mappings are fixed up against the new type, and the field and attribute lists
		/// are rebuilt in that order.
		/// </summary>
		private void m_filteredComboboxFlyout_SelectedIndexChanged( object sender, EventArgs e )
		{
			ComboBox cb = (ComboBox)sender;
			HmTableTypeArrayListRow r = (HmTableTypeArrayListRow)m_filteredComboboxFlyout.SelectedItem;

			bool isEditervalForbidden = false;
			if( r.TableTypeValue.TableDataType == TableDataType.SupportElement )
			{
				if( !m_iproject.DomainDataSet.DomainDataSetType().SupportElementTypeExists( r.TableTypeValue.ElementType ) )
				{
					isEditervalForbidden = true;
				}
			}

			if( !isEditervalForbidden )
			{
				ExternalTableLink.ElementType = r.TableTypeValue.ElementType;
				ExternalTableLink.TableDataType = r.TableTypeValue.TableDataType;

				if( r.TableTypeValue.TableDataType == TableDataType.CollectionField )
				{
					ExternalTableLink.ElementTypeDefinition.CollectionField = ((CollectionTableTypeRecord)r.Value).CollectionField;
				}
			}

			// Called directly here, not queued, so the panel state matches the new type before the
			// combos are filled.
			UpdateSettingsPageVisibility();

			if ( !ExternalTableLink.IsNoneElementType() )
			{
				UpdateAttributeMappingFields();
				FixupAttributeMappings();
				UpdateAttributeMappingTable();
			}
		}

		/// <summary>
		/// Applies a chosen attribute to the current field link: the unit combo is refilled for it,
		/// the row's secondary value becomes UseValueDirectly, a none attribute (Id 0) clears the
		/// name properties and units, and the link's unit is reset to the attribute's display unit.
		/// Both list columns for the row are then refreshed.
		/// </summary>
		private void m_comboBoxAttribute_SelectedIndexChanged( object sender, EventArgs e )
		{
			m_comboBoxUnit_Update();

			// Setting the item re-raises this handler with a non-null selection; the outer call
			// then goes on with that row.
			if ( ( ( ComboBox ) sender ).SelectedItem == null )
			{
				( ( ComboBox ) sender ).SelectedItem = ( HmArrayListRow ) ( ( ComboBox ) sender ).Items[ 0 ];
			}

			//
			//  We update the unit combo box when the attribute changes:
			//

			HmArrayListRow row = ( HmArrayListRow ) ( ( ComboBox ) sender ).SelectedItem;
			IField attribute = ( IField ) row.Value;

			if ( m_listViewFieldLinks.SelectedIndices.Count > 0 )
			{
				int iindex = m_listViewFieldLinks.SelectedIndices[ 0 ];

				// NewFieldPropertiesObject may return null; the attribute is only stored when it
				// does not.
				ExternalFieldLink.FieldNameProperties = NewFieldPropertiesObject( attribute );
				ExternalFieldLink.UseValueDirectly = (bool)row.SecondaryValue;

				if( ExternalFieldLink.FieldNameProperties != null )
				{
                    ExternalFieldLink.Attribute = attribute;
				}

                //If the None attribute is selected, make sure the FieldNameProperties are null.  This just makes deserialization easier.
                if (attribute.Id == 0)
                {
                    ExternalFieldLink.Attribute = attribute;
                    ExternalFieldLink.FieldNameProperties = null;
                    ResetUnitComboBox();
                }

                // Attributes without a real unit leave the link with no unit.
                if (!HmModelBuilderDomainLibrary.FieldHasRealUnit(attribute))
                {
                    ResetUnitComboBox();
                }

				m_listViewFieldLinks.Items[ iindex ].SubItems[ 1 ].Text = GetModelBuilderAttributeDisplayName( ExternalFieldLink.Attribute, ExternalFieldLink.UseValueDirectly );

				if ( m_comboBoxUnit.Items.Count > 0 )
				{
					m_comboBoxUnit.SelectedIndexChanged -= new EventHandler( m_comboBoxUnit_SelectedIndexChanged );
					// Any unit chosen earlier is replaced by the display unit of the newly chosen
					// attribute.
					ExternalFieldLink.Unit = GetDisplayUnit( ExternalFieldLink.Attribute );
					if ( ExternalFieldLink.Unit == null )
					{
						ResetUnitComboBox();
					}
					// A found unit is selected with the handler detached; if not found, index 0 is
					// set after re-attaching, so the handler stores row 0's unit in the link.
					m_comboBoxUnit.SelectedIndex = GetIndexOfUnit( ExternalFieldLink.Unit, m_comboBoxUnit.Items );
					m_comboBoxUnit.SelectedIndexChanged += new EventHandler( m_comboBoxUnit_SelectedIndexChanged );

					if ( m_comboBoxUnit.SelectedIndex < 0 )
					{
						m_comboBoxUnit.SelectedIndex = 0;
					}
				}
				m_listViewFieldLinks.Items[ iindex ].SubItems[ 2 ].Text = ExternalFieldLink.UnitString;
			}
		}

		/// <summary>
		/// The current definition's collection field properties are passed along with the field.
		/// </summary>
		private FieldNameProperties NewFieldPropertiesObject( IField field )
		{
			return HmModelBuilderDomainLibrary.NewFieldPropertiesObject( field, ExternalTableLink.ElementTypeDefinition.CollectionFieldProperties );
		}

		/// <summary>
		/// Support field properties are resolved against the support element manager, all others
		/// against the domain element manager, both for the element type of the selected flyout
		/// row.
		/// </summary>
		private IField GetIField( FieldNameProperties fieldProperties )
		{
			IModelingElementManager elementManager;
			if( fieldProperties is SupportFieldNameProperties )
			{
				elementManager = m_iproject.DomainDataSet.SupportElementManager( ( ( HmTableTypeArrayListRow ) m_filteredComboboxFlyout.SelectedItem ).TableTypeValue.ElementType );
			}
			else
			{
				elementManager = m_iproject.DomainDataSet.DomainElementManager( ( ( HmTableTypeArrayListRow ) m_filteredComboboxFlyout.SelectedItem ).TableTypeValue.ElementType );
			}
			return HmModelBuilderDomainLibrary.GetField( elementManager, fieldProperties );
		}

		/// <summary>
		/// Unbinds the unit list with its handler detached, so clearing does not write a unit, then
		/// clears the current field link's unit; a current field link must exist.
		/// </summary>
		private void ResetUnitComboBox()
		{
			m_comboBoxUnit.BeginUpdate();
			m_comboBoxUnit.SelectedIndexChanged -= new EventHandler( m_comboBoxUnit_SelectedIndexChanged );
			m_comboBoxUnit.DataSource = null;
			m_comboBoxUnit.SelectedIndexChanged += new EventHandler( m_comboBoxUnit_SelectedIndexChanged );
			ComboBoxLibrary.UpdateDropDownWidth( m_comboBoxUnit );
			m_comboBoxUnit.EndUpdate();
			ExternalFieldLink.Unit = null;
		}

		/// <summary>
		/// Stores the chosen unit in the current field link and refreshes that row's attribute and
		/// unit columns.
		/// </summary>
		private void m_comboBoxUnit_SelectedIndexChanged( object sender, EventArgs e )
		{
			//
			// We do this because unit changes are totally dependent on the attribute selected:
			//

			ComboBox us = ( ComboBox ) sender;

			HmArrayListRow row = ( HmArrayListRow ) us.SelectedItem;
			Unit unit = ( Unit ) row.Value;

			if ( m_listViewFieldLinks.SelectedIndices.Count > 0 )
			{
				int iindex = m_listViewFieldLinks.SelectedIndices[ 0 ];

				ExternalFieldLink.Unit = unit;

				m_listViewFieldLinks.Items[ iindex ].SubItems[ 1 ].Text = GetModelBuilderAttributeDisplayName( ExternalFieldLink.Attribute, ExternalFieldLink.UseValueDirectly );
				m_listViewFieldLinks.Items[ iindex ].SubItems[ 2 ].Text = ExternalFieldLink.UnitString;
			}
		}

		/// <summary>
		/// Makes the clicked field link current and shows its attribute and unit. With nothing
		/// selected, the current field link is cleared and the attribute combo goes to row 0.
		/// </summary>
		private void m_listViewFieldLinks_SelectedIndexChanged( object sender, EventArgs e )
		{
			ListView s = ( ListView ) sender;
			if ( s.SelectedIndices.Count > 0 )
			{
				int iindex = s.SelectedIndices[ 0 ];
				ExternalFieldLink = ( HmExternalFieldLink ) ExternalFieldLinks[ iindex ];

				// Selecting the attribute below raises the attribute handler, which replaces the
				// unit with the display unit; the saved unit is put back afterwards so the user's
				// unit survives.
				var currentunit = ExternalFieldLink.Unit;
				m_comboBoxAttribute.SelectedIndex = GetIndexOfAttribute( ExternalFieldLink );
				ExternalFieldLink.Unit = currentunit;

				//
				//  We update the unit combo box when the attribute changes:
				//
				if ( m_comboBoxAttribute.SelectedItem != null )
				{
					// Only unitized attributes keep a unit list; for others the unit combo is
					// emptied and the link's unit cleared.
					if ( ( ( HmArrayListRow )m_comboBoxAttribute.SelectedItem ).Value is IUnitizedField )
					{
						if ( m_comboBoxUnit.Items.Count > 0 )
						{
							m_comboBoxUnit.SelectedIndex = GetIndexOfUnit( ExternalFieldLink.Unit, m_comboBoxUnit.Items );
						}
					}
					else
					{
						ResetUnitComboBox();
					}
				}

			}
			else
			{
				ExternalFieldLink = null;
				m_comboBoxAttribute.SelectedIndex = 0;
			}
		}


		#endregion

		#region Region: Copy/Paste Mappings
		private void m_menuItemCopyMappings_Click( object sender, EventArgs e )
		{
			OnCopyMappings();
		}

		private void m_menuItemPasteMappings_Click( object sender, EventArgs e )
		{
			OnPasteMappings();
		}

		/// <summary>
		/// Copy needs a current link; paste also needs a copied link that the current link accepts
		/// through CanInitializeMappingsFrom. Menu items mirror the toolbar buttons.
		/// </summary>
		private void UpdateCopyPasteMappingCommands()
		{
			m_toolBarButtonCopyMappings.Enabled = ExternalTableLink != null;

			IExternalTableLink tableLink = GetTableLinkFromClipboard();
			m_toolBarButtonPasteMappings.Enabled = ExternalTableLink != null && tableLink != null && ExternalTableLink.CanInitializeMappingsFrom( tableLink );

			m_menuItemCopyMappings.Enabled = m_toolBarButtonCopyMappings.Enabled;
			m_menuItemPasteMappings.Enabled = m_toolBarButtonPasteMappings.Enabled;
		}

		private void m_toolBarTableLinks_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
		{
			// Image index 0 is copy and 1 is paste, matching the order set in InitializeVisually.
			switch ( e.Button.ImageIndex )
			{
				case 0:
					OnCopyMappings();
					break;
				case 1:
					OnPasteMappings();
					break;
				default:
					break;
			}
		}

		#endregion

		private void m_comboBoxDownstreamEdge_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExternalTableLink.ElementTypeDefinition.DownstreamEdgeField = (string)((ComboBox)sender).SelectedItem;
		}

		private void m_comboBoxReferenceNode_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExternalTableLink.ElementTypeDefinition.ReferencedNodeField = (string)((ComboBox)sender).SelectedItem;
		}

		/// <summary>
		/// The sort direction has no effect with the auto entry, so it is disabled then.
		/// </summary>
		private void m_comboBoxSortByField_SelectedIndexChanged(object sender, EventArgs e)
		{
			ExternalTableLink.ElementTypeDefinition.OrderByField = (string)((ComboBox)sender).SelectedItem;
			if ( HmExternalDatabaseLibrary.IsAutoField( ExternalTableLink.ElementTypeDefinition.OrderByField ) )
			{
				m_comboBoxSortDirection.Enabled = false;
			}
			else
			{
				m_comboBoxSortDirection.Enabled = true;
			}
		}

		private void m_comboBoxSortDirection_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Index 0 is ascending, matching how m_comboBoxSortByField_Update selects the index.
			ExternalTableLink.ElementTypeDefinition.SortAscending = ( ( ( ComboBox ) sender ).SelectedIndex == 0 ? true : false );
		}

		#region Member Accessors
		private IExternalTableLink ExternalTableLink
		{
			get
			{
				return m_externalTableLink;
			}
			// Clearing the field link makes the next field list build select the new link's first
			// field.
			set
			{
				m_externalTableLink = value;
				ExternalFieldLink = null;
			}
		}

		/// <summary>
		/// Reads through the current link, so it throws when no link is current.
		/// </summary>
		private ArrayList ExternalFieldLinks
		{
			get
			{
				return ExternalTableLink.ExternalFieldLinks;
			}
		}

		/// <summary>
		/// Geometry-derived field names excluded by ShouldIncludeAttributeField for fields of the
		/// BaseNodeElementManager alternative type.
		/// </summary>
		private Hashset ForbiddenFields
		{
			get
			{
				if( _ForbiddenFields == null )
				{
					_ForbiddenFields = new Hashset();
					_ForbiddenFields.Add( "HMIGeometry" );
					_ForbiddenFields.Add( "HMIGeometryScaledArea" );
					_ForbiddenFields.Add( "HMIGeometryScaledLength" );
					_ForbiddenFields.Add( "HMIGeometryXCoordinate" );
					_ForbiddenFields.Add( "HMIGeometryYCoordinate" );
				}
				
				return _ForbiddenFields;
			}
		}

		private HmExternalFieldLink ExternalFieldLink
		{
			get
			{
				return m_externalFieldLink;
			}
			set
			{
				m_externalFieldLink = value;
			}
		}

		#endregion

		#region Table Links

		/// <summary>
		/// Detaches the flyout handler while repairing the element type, rebuilding the rows and
		/// selecting the link's row, so the programmatic selection does not rewrite the link; the
		/// handler is re-attached at the end.
		/// </summary>
		private void m_filteredComboboxFlyout_Update()
		{
			m_filteredComboboxFlyout.SelectionChangedEvent -= new EventHandler( m_filteredComboboxFlyout_SelectedIndexChanged );

			EnsureElementTypeIsValid( ExternalTableLink );

			InitializeFlyout();
			m_filteredComboboxFlyout.SelectedIndex = GetIndexOfTableType( ExternalTableLink );
			m_filteredComboboxFlyout.SelectionChangedEvent += new EventHandler( m_filteredComboboxFlyout_SelectedIndexChanged );
		}

		/// <summary>
		/// Node links with type 0 or a non-node type become the first point type as domain
		/// elements; link tables the first polyline type; plain tables only when the type is 0,
		/// also the first polyline type. Any other link gets the first polygon type when its type
		/// is 0 or not a polygon type, with its data type left unchanged.
		/// </summary>
		private void EnsureElementTypeIsValid( IExternalTableLink tableLink )
		{
			//
			//  If current ElementTypeWatehr has been invalidated, swtich element types.
			//
			if ( tableLink.IsNodeTableType() )
			{
				if ( tableLink.ElementType == 0 || !HmModelBuilderDomainLibrary.IsNodeDomainType( m_iproject.DomainDataSet, tableLink.ElementType ) )
				{
					SetTableToDomainElement( tableLink, (int)GetElementTypesForShapeType( DomainElementShapeType.Point )[0] );
				}
			}
			else if ( tableLink.IsLinkTableType() )
			{
				if ( tableLink.ElementType == 0 || !HmModelBuilderDomainLibrary.IsLinkDomainType( m_iproject.DomainDataSet, tableLink.ElementType ) )
				{
					SetTableToDomainElement( tableLink, (int)GetElementTypesForShapeType( DomainElementShapeType.Polyline )[0] );
				}
			}
			else if ( tableLink.IsTableType() )
			{
				if ( tableLink.ElementType == 0 )
				{
					SetTableToDomainElement( tableLink, (int)GetElementTypesForShapeType( DomainElementShapeType.Polyline )[0] );
				}
			}
			else
			{
				if ( tableLink.ElementType == 0 || !HmModelBuilderDomainLibrary.IsPolygonDomainType( m_iproject.DomainDataSet, tableLink.ElementType ) )
				{
					tableLink.ElementType = (int)GetElementTypesForShapeType( DomainElementShapeType.Polygon )[0];
				}
			}
		}

		/// <summary>
		/// Sets both the element type and the data type, so a repaired link is always a domain
		/// element table.
		/// </summary>
		private void SetTableToDomainElement( IExternalTableLink tableLink, int domainElementType )
		{
			tableLink.ElementType = domainElementType;
			tableLink.TableDataType = TableDataType.DomainElement;
		}


		/// <summary>
		/// Domain rows are added whenever requested; support and collection rows only for plain
		/// table links. A request for exactly Domain keeps the order AddDomainElementsToTypeList
		/// produced, any other request is sorted.
		/// </summary>
		private ArrayList GetAvailableTableTypes( TableTypes typesDesired )
		{
			ArrayList tableTypeArray = new ArrayList();
			if ( ( typesDesired & TableTypes.Domain ) != 0 )
				AddDomainElementsToTypeList( tableTypeArray );

			if ( ExternalTableLink.IsTableType() )
			{
				if ( ( typesDesired & TableTypes.Support ) != 0 )
					AddSupportElementsToTypeList( tableTypeArray );

				if ( ( typesDesired & TableTypes.Collections ) != 0 )
					AddCollectionsToTypeList( tableTypeArray, typesDesired );
			}

			// We want to maintain the order of Domain, Support, Geometries, etc.
			if ( typesDesired != TableTypes.Domain )
				tableTypeArray.Sort();

			return tableTypeArray;
		}

		/// <summary>
		/// Collects the shape groups that fit the link kind (plain tables take link, node and
		/// polygon types), then orders them by DomainElementTypeLibrary.GetOrderIndex before
		/// appending. E.g. keys [5, 2, 9] with rows [A, B, C] sort to [B, A, C].
		/// </summary>
		private void AddDomainElementsToTypeList( ArrayList elementTypeArray )
		{
			ArrayList tempList = new ArrayList( 50 );

			if ( ExternalTableLink.IsNodeTableType() )
			{
				AddNodeDomainElementsToTypeList( tempList );
			}
			else if ( ExternalTableLink.IsLinkTableType() )
			{
				AddLinkDomainElementsToTypeList( tempList );
			}
			else if ( ExternalTableLink.IsTableType() )
			{
				AddLinkDomainElementsToTypeList( tempList );
				AddNodeDomainElementsToTypeList( tempList );
				AddPolygonDomainElementsToTypeList( tempList );
			}
			else
			{
				AddPolygonDomainElementsToTypeList( tempList );
			}

			//
			// Sort the elements before adding to array because we want to maintain
			//  the original order in other lists:
			//

			HmTableTypeArrayListRow[] domainList = new HmTableTypeArrayListRow[ tempList.Count ];
			int[] ids = new int[ tempList.Count ];

			IDomainDataSetType dataSetType = m_iproject.DomainDataSet.DomainDataSetType();
			for ( int i = 0; i < tempList.Count; i++ )
			{
				domainList[ i ] = ( HmTableTypeArrayListRow ) tempList[ i ];
				ids[ i ] = DomainElementTypeLibrary.GetOrderIndex( dataSetType, domainList[ i ].TableTypeValue.ElementType );
			}

			// Sorts the rows by their order keys in step, keys and rows being parallel arrays.
			Array.Sort<int, HmTableTypeArrayListRow>( ids, domainList );

			for ( int i = 0; i < domainList.Length; i++ )
			{
				elementTypeArray.Add( domainList[ i ] );
			}
		}

		/// <summary>
		/// Node tables offer point shapes and both annotation shapes.
		/// </summary>
		private void AddNodeDomainElementsToTypeList( ArrayList elementTypeArray )
		{
            foreach (DomainElementType domainElement in GetElementTypesForShapeType(DomainElementShapeType.Point))
            {
                elementTypeArray.Add( new HmTableTypeArrayListRow( new DomainTableTypeRecord( (int)domainElement ) ) );
			}
            foreach (DomainElementType domainElement in GetElementTypesForShapeType(DomainElementShapeType.LabelAnnotation))
            {
                elementTypeArray.Add( new HmTableTypeArrayListRow( new DomainTableTypeRecord( (int)domainElement ) ) );
			}
            foreach (DomainElementType domainElement in GetElementTypesForShapeType(DomainElementShapeType.NoteAnnotation))
            {
                elementTypeArray.Add( new HmTableTypeArrayListRow( new DomainTableTypeRecord( (int)domainElement ) ) );
			}
		}

		private void AddLinkDomainElementsToTypeList( ArrayList elementTypeArray )
		{
			foreach ( DomainElementType domainElement in GetElementTypesForShapeType( DomainElementShapeType.Polyline ) )
			{
				elementTypeArray.Add( new HmTableTypeArrayListRow( new DomainTableTypeRecord( (int)domainElement ) ) );
			}
		}

		private void AddPolygonDomainElementsToTypeList( ArrayList elementTypeArray )
		{
			foreach ( DomainElementType domainElement in GetElementTypesForShapeType( DomainElementShapeType.Polygon ) )
			{
				elementTypeArray.Add( new HmTableTypeArrayListRow( new DomainTableTypeRecord( (int)domainElement ) ) );
			}
		}

		/// <summary>
		/// Adds one row per Collection field of each element manager in the source list. With All,
		/// the domain and support rows are already in the caller's list and serve as the source;
		/// otherwise a separate source is built. Support managers are read only with the
		/// SupportCollections bit, domain managers only with the DomainCollections bit.
		/// </summary>
		private void AddCollectionsToTypeList( ArrayList tableTypeArray, TableTypes typesDesired )
		{
			ArrayList of = new ArrayList();

			ArrayList sourceTypeArray = tableTypeArray;


			if( typesDesired != TableTypes.All )
			{	//Some of the items have already been added to the list. (happens for greater than 2 external table links)
				sourceTypeArray = new ArrayList();
				AddDomainElementsToTypeList( sourceTypeArray );
				AddSupportElementsToTypeList( sourceTypeArray );
			}
			
			
			foreach ( HmTableTypeArrayListRow row in sourceTypeArray )
			{
				TableDataType tableDataType = row.TableTypeValue.TableDataType;
				int elementType = row.TableTypeValue.ElementType;

				IModelingElementManager elementManager = null;
				if( tableDataType == TableDataType.SupportElement)
				{
					if( (typesDesired & TableTypes.SupportCollections) != 0) 
					{
						elementManager = m_iproject.DomainDataSet.SupportElementManager( elementType );
					}
				}
				else 
				{
					if( (typesDesired & TableTypes.DomainCollections) != 0 ) 
					{
						elementManager = m_iproject.DomainDataSet.DomainElementManager( elementType );
					}
				}
	
				if( elementManager != null )
				{
					foreach ( IField field in elementManager.SupportedFields() )
					{
						// The GIS ID collection is only offered for domain element managers.
						if ( field.Name == "HMIModelingElementGISIDs" && !(elementManager is IDomainElementManager))
						{
							continue;
						}

						if ( field.FieldDataType == FieldDataType.Collection )
						{
							CollectionTableTypeRecord record = new CollectionTableTypeRecord( elementType, ( ICollectionField ) field, m_iproject.DomainDataSet );
							of.Add( new HmTableTypeArrayListRow( record ) );
						}
					}
				}
			}
 			// Rows are gathered in a separate list and appended after the loop, because with All
 			// the loop enumerates tableTypeArray itself and adding during enumeration would throw.
 			tableTypeArray.AddRange( of );
		}

        /// <summary>
        /// Adds one row per support element type in the data set's order; GetAvailableTableTypes
        /// sorts the result afterwards.
        /// </summary>
        private void AddSupportElementsToTypeList(ArrayList tableTypeArray)
        {
            var tempList = new ArrayList();

            SupportElementTypeCollection supportElementTypes = m_iproject.DomainDataSet.DomainDataSetType().SupportElementTypes();

            for (int i = 0; i < supportElementTypes.Count; i++)
            {
                int supportElementType = supportElementTypes[i].Id;
                ISupportElementManager supportElementManager = m_iproject.DomainDataSet.SupportElementManager(supportElementType);
                var record = new SupportElementTableTypeRecord(supportElementType, m_iproject.DomainDataSet);
                tempList.Add(new HmTableTypeArrayListRow(record));
            }

            tableTypeArray.AddRange(tempList);
        }

		#endregion

		#region Attributes

		/// <summary>
		/// Internal key candidates are editable Integer or AutoNumber fields other than "Label"
		/// whose names do not end in "Count".
		/// </summary>
		private bool ShouldIncludeInternalKeyField( IField field )
		{
			bool isSupported = false;
			if ( field is IEditField && field.Name != "Label" )
			{
				FieldDataType dataType = field.FieldDataType;
				switch ( dataType )
				{
					case FieldDataType.AutoNumber:
					case FieldDataType.Integer:
						isSupported = true;
						break;
					default:
						isSupported = false;
						break;
				}
			}

			if (isSupported && field.Name.EndsWith("Count"))
			{
				//Count is generated dynamically and not eligible to be an internal key field.
				return false;
			}
			return isSupported;
		}

		/// <summary>
		/// Rejects ElementID on modeling element fields and any field of the label annotation
		/// alternative type; fields of the BaseNodeElementManager alternative type are decided by
		/// the forbidden set alone. Otherwise editable UserData and Collection fields, the two
		/// topology link id fields and names ending in "Count" are rejected; other non-editable
		/// fields pass.
		/// </summary>
		private bool ShouldIncludeAttributeField( IField field )
		{
            bool fieldSupported = true;

            if ((field is IModelingElementField) && string.Compare(field.Name, "ElementID", false, CultureInfo.InvariantCulture) == 0)
            {
                return false;
            }
            
            if (field is IDomainElementField)
            {
                IDomainElementField domainField = (IDomainElementField)field;
                if (domainField.AlternativeType.Id == (int)DomainElementType.LabelAnnotation)
                {
                    return false;                    
                }

                if (domainField.AlternativeType.Id == (int)DomainElementType.BaseNodeElementManager)
                {
                    return !ForbiddenFields.Contains(field.Name);
                }
            }

			if( field is IEditField)
			{
				FieldDataType dataType = field.FieldDataType;

				switch( dataType )
				{
					case FieldDataType.UserData:
					case FieldDataType.Collection:
						fieldSupported =  false;
						break;
					default:
						fieldSupported =  true;
						break;
				}
			}

			if ( string.Compare( field.Name, "HMITopologyDownstreamLinkID", false, CultureInfo.InvariantCulture ) == 0 )
			{
				return false;
			}

			if ( string.Compare( field.Name, "HMITopologyReferenceNodeLinkID", false, CultureInfo.InvariantCulture ) == 0 )
			{
				return false;
			}

			if (field.Name.EndsWith("Count"))
			{
				//Count is generated dynamically and not eligible to be mapped.
				return false;
			}

			return fieldSupported;
		}

		/// <summary>
		/// Starts with a none row, then takes the fields of the selected flyout row: domain
		/// supported and result fields, the collection field's list manager fields, or support
		/// manager fields. Each field that passes the filter gets a direct row, reference types
		/// also an indirect row, and the result is sorted. As a side effect it refills
		/// m_supportedAttributesFieldCollection.
		/// </summary>
		private ArrayList GetAvailableAttributeRows()
		{
			//
			//  This returns the attributes available based on table - type & retained data collections. This method ignores data mirroring.
			//
			ArrayList availableAttributes = new ArrayList();

            IField noneField = new HmNoneField();
            HmArrayListRow noneRow = new HmArrayListRow( noneField, noneField.Label, true );
			availableAttributes.Add( noneRow );

			FieldCollection supportedFields = null;

			TableTypeRecordBase record = ( ( HmTableTypeArrayListRow ) m_filteredComboboxFlyout.SelectedItem).TableTypeValue;
			if (record.TableDataType == TableDataType.DomainElement)
			{
				IDomainElementManager domainElementManager = m_iproject.DomainDataSet.DomainElementManager( ( ( HmTableTypeArrayListRow ) m_filteredComboboxFlyout.SelectedItem).TableTypeValue.ElementType );
				supportedFields = domainElementManager.SupportedFields();
				supportedFields.AddRange( domainElementManager.SupportedResultFields() );
			}
			else if (record.TableDataType == TableDataType.CollectionField)
			{
				supportedFields = ( ( CollectionTableTypeRecord ) record ).CollectionField.GetEmptyCollectionFieldListManager().SupportedFields();
			}
			else
			{
				ISupportElementManager supportElementManager = m_iproject.DomainDataSet.SupportElementManager((((HmTableTypeArrayListRow)m_filteredComboboxFlyout.SelectedItem).TableTypeValue).ElementType);
				supportedFields = supportElementManager.SupportedFields();
			}

			//
			// Add Editable Support Field Definitions to List:
			//
			m_supportedAttributesFieldCollection = new FieldCollection();
			
			foreach ( IField field in supportedFields )
			{
				if ( ShouldIncludeAttributeField( field ) )
				{
					switch ( field.FieldDataType )
					{
						case FieldDataType.ObjectIDReferenceCollection:
						case FieldDataType.Referenced:
							{
								// The indirect row carries false as its secondary value; the
								// attribute handler stores that value as UseValueDirectly.
								availableAttributes.Add( new HmArrayListRow( field, GetModelBuilderAttributeDisplayName( field, false ), false ) );
							}
							break;
					}
					availableAttributes.Add( new HmArrayListRow( field, GetModelBuilderAttributeDisplayName( field, true ), true ) );
					m_supportedAttributesFieldCollection.Add( field );
				}
			}
			availableAttributes.Sort();
			return availableAttributes;
		}

		/// <summary>
		/// With the "Label" or "HMIModelingElementGISIDs" option, exactly one row is returned; the
		/// GIS row takes its label from the GISID collection field type. Otherwise every field
		/// passing ShouldIncludeInternalKeyField is offered, possibly none, which disables the
		/// combo.
		/// </summary>
		private ArrayList GetAvailableInternalKeyRows()
		{
			//
			//  This returns attributes available based on table-type & retained data collections. This method ignores data mirroring.
			//
			ArrayList availableAttributes = new ArrayList();

			//
			// Add Support Field Definitions to List:
			//
			TableTypeRecordBase record = ( m_filteredComboboxFlyout.SelectedItem as HmTableTypeArrayListRow ).TableTypeValue;
			IDomainElementManager domainElementManager = m_iproject.DomainDataSet.DomainElementManager( record.ElementType );

			if ( m_externalDatabaseLink.SyncOptions.InternalKeyField == "Label" )
			{
				IField field = domainElementManager.ModelingElementField( "Label" );
				availableAttributes.Add( new HmArrayListRow( field, field.Label, true ) );
			}
			else if (m_externalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs" )
			{
				IField gisField = domainElementManager.ModelingElementField( "HMIModelingElementGISIDs" );
				IFieldType fieldType = m_iproject.DomainDataSet.DomainDataSetType().ModelingElementType( ModelingElementType.DomainElement ).FieldType( "HMIModelingElementGISIDs" ).CollectionFieldType( "GISID" );

				availableAttributes.Add( new HmArrayListRow( gisField, fieldType.Label, true ) );
			}
			else
			{
				foreach ( IField field in domainElementManager.SupportedFields() )
				{
					if ( ShouldIncludeInternalKeyField( field ) )
					{
						availableAttributes.Add( new HmArrayListRow( field, field.Label, true ) );
					}
				}
			}
			availableAttributes.Sort();

			return availableAttributes;
		}

		private void UpdateDropDownWidth( ComboBox comboBox )
		{
			ComboBoxLibrary.UpdateDropDownWidth( comboBox );
		}

		/// <summary>
		/// Rebinds the attribute rows with the handler detached, so selecting the current field
		/// link's row does not rewrite its mapping.
		/// </summary>
		private void m_comboBoxAttribute_Update()
		{
			m_comboBoxAttribute.BeginUpdate();
			m_comboBoxAttribute.SelectedIndexChanged -= new EventHandler( m_comboBoxAttribute_SelectedIndexChanged );

			ArrayList availableAttributes = GetAvailableAttributeRows();
			m_comboBoxAttribute.DataSource = availableAttributes;

			if ( ExternalFieldLink != null )
			{
				m_comboBoxAttribute.SelectedIndex = GetIndexOfAttribute( ExternalFieldLink );
			}

			m_comboBoxAttribute.DisplayMember = "Label";
			UpdateDropDownWidth( m_comboBoxAttribute );

			m_comboBoxAttribute.SelectedIndexChanged += new EventHandler( m_comboBoxAttribute_SelectedIndexChanged );
			ComboBoxLibrary.UpdateDropDownWidth( m_comboBoxAttribute );
			m_comboBoxAttribute.EndUpdate();

		}

		/// <summary>
		/// Refills units only for unitized attribute rows; the combo is enabled only when a field
		/// link is current and units exist. For other attributes the combo is disabled but its
		/// previous list stays bound.
		/// </summary>
		private void m_comboBoxUnit_Update()
		{
			IField selectedIField;
			bool unitok = false;


			HmArrayListRow row = ( HmArrayListRow ) m_comboBoxAttribute.SelectedItem;
			if ( row != null )
			{
				selectedIField = ( IField ) row.Value;
				if ( selectedIField is IUnitizedField )
				{
					m_comboBoxUnit.BeginUpdate();
					m_comboBoxUnit.SelectedIndexChanged -= new EventHandler( m_comboBoxUnit_SelectedIndexChanged );
					m_comboBoxUnit.DataSource = HmModelBuilderDomainLibrary.GetAvailableUnits( selectedIField );
					if ( ExternalFieldLink != null && m_comboBoxUnit.Items.Count > 0 )
					{
						unitok = true;
						m_comboBoxUnit.SelectedIndex = GetIndexOfUnit( ExternalFieldLink.Unit, m_comboBoxUnit.Items );
					}
					m_comboBoxUnit.DisplayMember = "Label";
					m_comboBoxUnit.SelectedIndexChanged += new EventHandler( m_comboBoxUnit_SelectedIndexChanged );
					ComboBoxLibrary.UpdateDropDownWidth( m_comboBoxUnit );
					m_comboBoxUnit.EndUpdate();
				}
			}
			m_comboBoxUnit.Enabled = unitok;
		}

		#endregion

		#region Clipboard Mapping Functions
		/// <summary>
		/// Keeps a clone of the current table link in m_temporaryObject for a later paste.
		/// </summary>
		private void CopyTableLinkToClipboard( IExternalTableLink atablelink )
		{
            //This could be placed in the table link object but it is only needed here...:
			m_temporaryObject = ExternalTableLink.Clone();
		}

		private IExternalTableLink GetTableLinkFromClipboard()
		{
			IExternalTableLink tempTableExternal = (IExternalTableLink) m_temporaryObject;
            return tempTableExternal;
		}

		/// <summary>
		/// A null clone or a refused key field change only refreshes the commands. Otherwise the
		/// mappings are copied and their attributes fixed up for the internal key option; a failure
		/// is shown as a warning, and the settings page is refreshed in either case.
		/// </summary>
		private void PasteTableLink( IExternalTableLink atablelink )
		{
			if ( atablelink == null || !SnapshotKeyFieldChangePrompt(atablelink.KeyField))
			{
				UpdateCopyPasteMappingCommands();
				return;
			}

			try
			{
				ExternalTableLink.InitializeMappingsFrom( atablelink );
				ExternalTableLink.FixUpFieldLinkAttributes( m_iproject.DomainDataSet, m_externalDatabaseLink.SyncOptions.InternalKeyField );
			}
			catch ( Exception ex )
			{
				MessageBoxLibrary.ShowWarning( this, ex.Message, TextManager.Current["MBName"] );
			}
			finally
			{
				UpdateSettingsPage();
			}
		}
		#endregion

		#region Quick Attribute Control

		private bool RequiresDomainFields
		{
			get
			{
				// True only for domain element tables; gates the geometry and topology combos.
				return ExternalTableLink.TableDataType == TableDataType.DomainElement;
			}
		}


		private QuickAttributeSelectionUserControlModel QuickAttributeSelectionUserControlModel
		{
			get
			{
				// Built fresh from the application model and the most recently collected supported
				// fields.
				m_QuickAttributeSelectionUserControlModel = new QuickAttributeSelectionUserControlModel((IDomainApplicationModel)m_iprojectManager.ApplicationModel, 
                    m_supportedAttributesFieldCollection, true, true);
				return m_QuickAttributeSelectionUserControlModel;
			}
		}

		/// <summary>
		/// Asks only when the link already has a real key field, the new one differs and a
		/// change-detection snapshot exists for the database link; otherwise returns true. E.g.
		/// "ID" to "CODE" with a snapshot asks; none to "CODE" does not.
		/// </summary>
		private bool SnapshotKeyFieldChangePrompt(string newKeyField)
		{
			string snapshotKey = m_externalDatabaseLink.SyncOptions.SnapshotForDetectingChanges(m_externalDatabaseLink.Label);

			string tableKeyField = ExternalTableLink.KeyField;

			if( !HmExternalDatabaseLibrary.IsNoneField( tableKeyField ) && tableKeyField != newKeyField && snapshotKey != null )
			{
				return MessageBoxLibrary.ConfirmYesNo( this, TextManager.Current["MBSnapshotKeyFieldPrompt"], TextManager.Current["MBName"]).Equals( DialogResult.Yes );
			}

			return true;
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HmExternalDatabasePage3));
			this.m_listViewTableLinks = new System.Windows.Forms.ListView();
			this.m_columnHeaderLabel = new System.Windows.Forms.ColumnHeader();
			this.m_columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.m_contextMenuTableLinks = new System.Windows.Forms.ContextMenu();
			this.m_menuItemCopyMappings = new System.Windows.Forms.MenuItem();
			this.m_menuItemPasteMappings = new System.Windows.Forms.MenuItem();
			this.m_panelLeft = new System.Windows.Forms.Panel();
			this.m_toolBarTableLinks = new System.Windows.Forms.ToolBar();
			this.m_toolBarButtonCopyMappings = new System.Windows.Forms.ToolBarButton();
			this.m_toolBarButtonPasteMappings = new System.Windows.Forms.ToolBarButton();
			this.m_splitter = new System.Windows.Forms.Splitter();
			this.m_tabControl = new System.Windows.Forms.TabControl();
			this.m_tabPageSettings = new System.Windows.Forms.TabPage();
			this.m_panelAttributeMappings = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.m_listViewFieldLinks = new System.Windows.Forms.ListView();
			this.m_columnField = new System.Windows.Forms.ColumnHeader();
			this.m_columnAttribute = new System.Windows.Forms.ColumnHeader();
			this.m_columnUnit = new System.Windows.Forms.ColumnHeader();
			this.quickAttributeSelectionUserControl1 = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
			this.m_labelUnit = new System.Windows.Forms.Label();
			this.m_labelAttribute = new System.Windows.Forms.Label();
			this.m_comboBoxAttribute = new System.Windows.Forms.ComboBox();
			this.m_comboBoxUnit = new System.Windows.Forms.ComboBox();
			this.m_labelOracleSequenceGenerator = new System.Windows.Forms.Label();
			this.m_comboBoxOracleSequenceGenerator = new System.Windows.Forms.ComboBox();
			this.m_labelReferenceNode = new System.Windows.Forms.Label();
			this.m_comboBoxReferenceNode = new System.Windows.Forms.ComboBox();
			this.m_comboBoxSortDirection = new System.Windows.Forms.ComboBox();
			this.m_labelSortBy = new System.Windows.Forms.Label();
			this.m_comboBoxSortByField = new System.Windows.Forms.ComboBox();
			this.m_labelDownstreamEdge = new System.Windows.Forms.Label();
			this.m_comboBoxDownstreamEdge = new System.Windows.Forms.ComboBox();
			this.m_labelKeyField = new System.Windows.Forms.Label();
			this.m_comboBoxKeyField = new System.Windows.Forms.ComboBox();
			this.m_labelXField = new System.Windows.Forms.Label();
			this.m_comboBoxXField = new System.Windows.Forms.ComboBox();
			this.m_labelYField = new System.Windows.Forms.Label();
			this.m_comboBoxYField = new System.Windows.Forms.ComboBox();
			this.m_labelStart = new System.Windows.Forms.Label();
			this.m_labelStop = new System.Windows.Forms.Label();
			this.m_comboBoxStart = new System.Windows.Forms.ComboBox();
			this.m_comboBoxStop = new System.Windows.Forms.ComboBox();
			this.m_comboBoxInternalKeyField = new System.Windows.Forms.ComboBox();
			this.m_filteredComboboxFlyout = new Syrofen.ModelBuilder.Forms.Components.FilteredComboboxFlyout();
			this.m_tabPagePreview = new System.Windows.Forms.TabPage();
			this.m_checkBoxPreview = new System.Windows.Forms.CheckBox();
			this.m_dataGridPreview = new System.Windows.Forms.DataGrid();
			this.m_helpProvider = new System.Windows.Forms.HelpProvider();
			this.m_panelLeft.SuspendLayout();
			this.m_tabControl.SuspendLayout();
			this.m_tabPageSettings.SuspendLayout();
			this.m_panelAttributeMappings.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.m_tabPagePreview.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridPreview)).BeginInit();
			this.SuspendLayout();
			// 
			// m_listViewTableLinks
			// 
			resources.ApplyResources(this.m_listViewTableLinks, "m_listViewTableLinks");
			this.m_listViewTableLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnHeaderLabel,
            this.m_columnHeaderType});
			this.m_listViewTableLinks.ContextMenu = this.m_contextMenuTableLinks;
			this.m_listViewTableLinks.FullRowSelect = true;
			this.m_listViewTableLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_listViewTableLinks.HideSelection = false;
			this.m_listViewTableLinks.MultiSelect = false;
			this.m_listViewTableLinks.Name = "m_listViewTableLinks";
			this.m_helpProvider.SetShowHelp(this.m_listViewTableLinks, ((bool)(resources.GetObject("m_listViewTableLinks.ShowHelp"))));
			this.m_listViewTableLinks.UseCompatibleStateImageBehavior = false;
			this.m_listViewTableLinks.View = System.Windows.Forms.View.Details;
			this.m_listViewTableLinks.SelectedIndexChanged += new System.EventHandler(this.m_listViewTableLinks_SelectedIndexChanged);
			// 
			// m_columnHeaderLabel
			// 
			resources.ApplyResources(this.m_columnHeaderLabel, "m_columnHeaderLabel");
			// 
			// m_columnHeaderType
			// 
			resources.ApplyResources(this.m_columnHeaderType, "m_columnHeaderType");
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
			resources.ApplyResources(this.m_menuItemCopyMappings, "m_menuItemCopyMappings");
			this.m_menuItemCopyMappings.Click += new System.EventHandler(this.m_menuItemCopyMappings_Click);
			// 
			// m_menuItemPasteMappings
			// 
			this.m_menuItemPasteMappings.Index = 1;
			resources.ApplyResources(this.m_menuItemPasteMappings, "m_menuItemPasteMappings");
			this.m_menuItemPasteMappings.Click += new System.EventHandler(this.m_menuItemPasteMappings_Click);
			// 
			// m_panelLeft
			// 
			this.m_panelLeft.Controls.Add(this.m_toolBarTableLinks);
			this.m_panelLeft.Controls.Add(this.m_listViewTableLinks);
			resources.ApplyResources(this.m_panelLeft, "m_panelLeft");
			this.m_panelLeft.Name = "m_panelLeft";
			this.m_helpProvider.SetShowHelp(this.m_panelLeft, ((bool)(resources.GetObject("m_panelLeft.ShowHelp"))));
			// 
			// m_toolBarTableLinks
			// 
			resources.ApplyResources(this.m_toolBarTableLinks, "m_toolBarTableLinks");
			this.m_toolBarTableLinks.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.m_toolBarButtonCopyMappings,
            this.m_toolBarButtonPasteMappings});
			this.m_toolBarTableLinks.Divider = false;
			this.m_toolBarTableLinks.Name = "m_toolBarTableLinks";
			this.m_helpProvider.SetShowHelp(this.m_toolBarTableLinks, ((bool)(resources.GetObject("m_toolBarTableLinks.ShowHelp"))));
			this.m_toolBarTableLinks.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBarTableLinks_ButtonClick);
			// 
			// m_toolBarButtonCopyMappings
			// 
			resources.ApplyResources(this.m_toolBarButtonCopyMappings, "m_toolBarButtonCopyMappings");
			this.m_toolBarButtonCopyMappings.Name = "m_toolBarButtonCopyMappings";
			// 
			// m_toolBarButtonPasteMappings
			// 
			resources.ApplyResources(this.m_toolBarButtonPasteMappings, "m_toolBarButtonPasteMappings");
			this.m_toolBarButtonPasteMappings.Name = "m_toolBarButtonPasteMappings";
			// 
			// m_splitter
			// 
			resources.ApplyResources(this.m_splitter, "m_splitter");
			this.m_splitter.Name = "m_splitter";
			this.m_helpProvider.SetShowHelp(this.m_splitter, ((bool)(resources.GetObject("m_splitter.ShowHelp"))));
			this.m_splitter.TabStop = false;
			// 
			// m_tabControl
			// 
			this.m_tabControl.Controls.Add(this.m_tabPageSettings);
			this.m_tabControl.Controls.Add(this.m_tabPagePreview);
			resources.ApplyResources(this.m_tabControl, "m_tabControl");
			this.m_tabControl.Name = "m_tabControl";
			this.m_tabControl.SelectedIndex = 0;
			this.m_helpProvider.SetShowHelp(this.m_tabControl, ((bool)(resources.GetObject("m_tabControl.ShowHelp"))));
			this.m_tabControl.SelectedIndexChanged += new System.EventHandler(this.m_tabControl_SelectedIndexChanged);
			// 
			// m_tabPageSettings
			// 
			this.m_tabPageSettings.Controls.Add(this.m_panelAttributeMappings);
			this.m_tabPageSettings.Controls.Add(this.m_filteredComboboxFlyout);
			resources.ApplyResources(this.m_tabPageSettings, "m_tabPageSettings");
			this.m_tabPageSettings.Name = "m_tabPageSettings";
			this.m_helpProvider.SetShowHelp(this.m_tabPageSettings, ((bool)(resources.GetObject("m_tabPageSettings.ShowHelp"))));
			// 
			// m_panelAttributeMappings
			// 
			resources.ApplyResources(this.m_panelAttributeMappings, "m_panelAttributeMappings");
			this.m_panelAttributeMappings.Controls.Add(this.splitContainer1);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelOracleSequenceGenerator);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxOracleSequenceGenerator);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelReferenceNode);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxReferenceNode);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxSortDirection);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelSortBy);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxSortByField);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelDownstreamEdge);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxDownstreamEdge);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelKeyField);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxKeyField);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelXField);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxXField);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelYField);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxYField);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelStart);
			this.m_panelAttributeMappings.Controls.Add(this.m_labelStop);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxStart);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxStop);
			this.m_panelAttributeMappings.Controls.Add(this.m_comboBoxInternalKeyField);
			this.m_panelAttributeMappings.Name = "m_panelAttributeMappings";
			this.m_helpProvider.SetShowHelp(this.m_panelAttributeMappings, ((bool)(resources.GetObject("m_panelAttributeMappings.ShowHelp"))));
			this.m_panelAttributeMappings.TabStop = true;
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.m_listViewFieldLinks);
			this.m_helpProvider.SetShowHelp(this.splitContainer1.Panel1, ((bool)(resources.GetObject("splitContainer1.Panel1.ShowHelp"))));
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.quickAttributeSelectionUserControl1);
			this.splitContainer1.Panel2.Controls.Add(this.m_labelUnit);
			this.splitContainer1.Panel2.Controls.Add(this.m_labelAttribute);
			this.splitContainer1.Panel2.Controls.Add(this.m_comboBoxAttribute);
			this.splitContainer1.Panel2.Controls.Add(this.m_comboBoxUnit);
			this.m_helpProvider.SetShowHelp(this.splitContainer1.Panel2, ((bool)(resources.GetObject("splitContainer1.Panel2.ShowHelp"))));
			this.m_helpProvider.SetShowHelp(this.splitContainer1, ((bool)(resources.GetObject("splitContainer1.ShowHelp"))));
			// 
			// m_listViewFieldLinks
			// 
			this.m_listViewFieldLinks.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_columnField,
            this.m_columnAttribute,
            this.m_columnUnit});
			resources.ApplyResources(this.m_listViewFieldLinks, "m_listViewFieldLinks");
			this.m_listViewFieldLinks.FullRowSelect = true;
			this.m_listViewFieldLinks.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.m_listViewFieldLinks.HideSelection = false;
			this.m_listViewFieldLinks.MultiSelect = false;
			this.m_listViewFieldLinks.Name = "m_listViewFieldLinks";
			this.m_helpProvider.SetShowHelp(this.m_listViewFieldLinks, ((bool)(resources.GetObject("m_listViewFieldLinks.ShowHelp"))));
			this.m_listViewFieldLinks.UseCompatibleStateImageBehavior = false;
			this.m_listViewFieldLinks.View = System.Windows.Forms.View.Details;
			// 
			// m_columnField
			// 
			resources.ApplyResources(this.m_columnField, "m_columnField");
			// 
			// m_columnAttribute
			// 
			resources.ApplyResources(this.m_columnAttribute, "m_columnAttribute");
			// 
			// m_columnUnit
			// 
			resources.ApplyResources(this.m_columnUnit, "m_columnUnit");
			// 
			// quickAttributeSelectionUserControl1
			// 
			resources.ApplyResources(this.quickAttributeSelectionUserControl1, "quickAttributeSelectionUserControl1");
			this.quickAttributeSelectionUserControl1.FilterFieldsByActiveSolver = false;
			this.quickAttributeSelectionUserControl1.SyrofenContainerControlModel = null;
			this.quickAttributeSelectionUserControl1.Name = "quickAttributeSelectionUserControl1";
			this.quickAttributeSelectionUserControl1.QuickAttributeButtonText = ">";
			this.m_helpProvider.SetShowHelp(this.quickAttributeSelectionUserControl1, ((bool)(resources.GetObject("quickAttributeSelectionUserControl1.ShowHelp"))));
			// 
			// m_labelUnit
			// 
			this.m_labelUnit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelUnit, "m_labelUnit");
			this.m_labelUnit.Name = "m_labelUnit";
			this.m_helpProvider.SetShowHelp(this.m_labelUnit, ((bool)(resources.GetObject("m_labelUnit.ShowHelp"))));
			// 
			// m_labelAttribute
			// 
			resources.ApplyResources(this.m_labelAttribute, "m_labelAttribute");
			this.m_labelAttribute.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_labelAttribute.Name = "m_labelAttribute";
			this.m_helpProvider.SetShowHelp(this.m_labelAttribute, ((bool)(resources.GetObject("m_labelAttribute.ShowHelp"))));
			// 
			// m_comboBoxAttribute
			// 
			resources.ApplyResources(this.m_comboBoxAttribute, "m_comboBoxAttribute");
			this.m_comboBoxAttribute.DisplayMember = "Label";
			this.m_comboBoxAttribute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxAttribute.DropDownWidth = 200;
			this.m_comboBoxAttribute.Name = "m_comboBoxAttribute";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxAttribute, ((bool)(resources.GetObject("m_comboBoxAttribute.ShowHelp"))));
			// 
			// m_comboBoxUnit
			// 
			this.m_comboBoxUnit.DisplayMember = "Label";
			this.m_comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxUnit.DropDownWidth = 120;
			resources.ApplyResources(this.m_comboBoxUnit, "m_comboBoxUnit");
			this.m_comboBoxUnit.Name = "m_comboBoxUnit";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxUnit, ((bool)(resources.GetObject("m_comboBoxUnit.ShowHelp"))));
			// 
			// m_labelOracleSequenceGenerator
			// 
			this.m_labelOracleSequenceGenerator.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelOracleSequenceGenerator, "m_labelOracleSequenceGenerator");
			this.m_labelOracleSequenceGenerator.Name = "m_labelOracleSequenceGenerator";
			this.m_helpProvider.SetShowHelp(this.m_labelOracleSequenceGenerator, ((bool)(resources.GetObject("m_labelOracleSequenceGenerator.ShowHelp"))));
			this.m_labelOracleSequenceGenerator.Click += new System.EventHandler(this.m_labelOracleSequenceGenerator_Click);
			// 
			// m_comboBoxOracleSequenceGenerator
			// 
			this.m_comboBoxOracleSequenceGenerator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxOracleSequenceGenerator.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxOracleSequenceGenerator, "m_comboBoxOracleSequenceGenerator");
			this.m_comboBoxOracleSequenceGenerator.Name = "m_comboBoxOracleSequenceGenerator";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxOracleSequenceGenerator, ((bool)(resources.GetObject("m_comboBoxOracleSequenceGenerator.ShowHelp"))));
			this.m_comboBoxOracleSequenceGenerator.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxOracleSequenceGenerator_SelectedIndexChanged);
			// 
			// m_labelReferenceNode
			// 
			this.m_labelReferenceNode.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelReferenceNode, "m_labelReferenceNode");
			this.m_labelReferenceNode.Name = "m_labelReferenceNode";
			this.m_helpProvider.SetShowHelp(this.m_labelReferenceNode, ((bool)(resources.GetObject("m_labelReferenceNode.ShowHelp"))));
			// 
			// m_comboBoxReferenceNode
			// 
			this.m_comboBoxReferenceNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxReferenceNode, "m_comboBoxReferenceNode");
			this.m_comboBoxReferenceNode.Name = "m_comboBoxReferenceNode";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxReferenceNode, ((bool)(resources.GetObject("m_comboBoxReferenceNode.ShowHelp"))));
			this.m_comboBoxReferenceNode.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxReferenceNode_SelectedIndexChanged);
			// 
			// m_comboBoxSortDirection
			// 
			this.m_comboBoxSortDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.m_comboBoxSortDirection, "m_comboBoxSortDirection");
			this.m_comboBoxSortDirection.Items.AddRange(new object[] {
            resources.GetString("m_comboBoxSortDirection.Items"),
            resources.GetString("m_comboBoxSortDirection.Items1")});
			this.m_comboBoxSortDirection.Name = "m_comboBoxSortDirection";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxSortDirection, ((bool)(resources.GetObject("m_comboBoxSortDirection.ShowHelp"))));
			this.m_comboBoxSortDirection.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxSortDirection_SelectedIndexChanged);
			// 
			// m_labelSortBy
			// 
			this.m_labelSortBy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelSortBy, "m_labelSortBy");
			this.m_labelSortBy.Name = "m_labelSortBy";
			this.m_helpProvider.SetShowHelp(this.m_labelSortBy, ((bool)(resources.GetObject("m_labelSortBy.ShowHelp"))));
			// 
			// m_comboBoxSortByField
			// 
			this.m_comboBoxSortByField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxSortByField.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxSortByField, "m_comboBoxSortByField");
			this.m_comboBoxSortByField.Name = "m_comboBoxSortByField";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxSortByField, ((bool)(resources.GetObject("m_comboBoxSortByField.ShowHelp"))));
			this.m_comboBoxSortByField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxSortByField_SelectedIndexChanged);
			// 
			// m_labelDownstreamEdge
			// 
			resources.ApplyResources(this.m_labelDownstreamEdge, "m_labelDownstreamEdge");
			this.m_labelDownstreamEdge.Name = "m_labelDownstreamEdge";
			this.m_helpProvider.SetShowHelp(this.m_labelDownstreamEdge, ((bool)(resources.GetObject("m_labelDownstreamEdge.ShowHelp"))));
			// 
			// m_comboBoxDownstreamEdge
			// 
			this.m_comboBoxDownstreamEdge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxDownstreamEdge.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxDownstreamEdge, "m_comboBoxDownstreamEdge");
			this.m_comboBoxDownstreamEdge.Name = "m_comboBoxDownstreamEdge";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxDownstreamEdge, ((bool)(resources.GetObject("m_comboBoxDownstreamEdge.ShowHelp"))));
			this.m_comboBoxDownstreamEdge.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxDownstreamEdge_SelectedIndexChanged);
			// 
			// m_labelKeyField
			// 
			this.m_labelKeyField.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelKeyField, "m_labelKeyField");
			this.m_labelKeyField.Name = "m_labelKeyField";
			this.m_helpProvider.SetShowHelp(this.m_labelKeyField, ((bool)(resources.GetObject("m_labelKeyField.ShowHelp"))));
			// 
			// m_comboBoxKeyField
			// 
			this.m_comboBoxKeyField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxKeyField.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxKeyField, "m_comboBoxKeyField");
			this.m_comboBoxKeyField.Name = "m_comboBoxKeyField";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxKeyField, ((bool)(resources.GetObject("m_comboBoxKeyField.ShowHelp"))));
			this.m_comboBoxKeyField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxKeyField_SelectedIndexChanged);
			// 
			// m_labelXField
			// 
			resources.ApplyResources(this.m_labelXField, "m_labelXField");
			this.m_labelXField.Name = "m_labelXField";
			this.m_helpProvider.SetShowHelp(this.m_labelXField, ((bool)(resources.GetObject("m_labelXField.ShowHelp"))));
			// 
			// m_comboBoxXField
			// 
			this.m_comboBoxXField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxXField.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxXField, "m_comboBoxXField");
			this.m_comboBoxXField.Name = "m_comboBoxXField";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxXField, ((bool)(resources.GetObject("m_comboBoxXField.ShowHelp"))));
			this.m_comboBoxXField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxXField_SelectedIndexChanged);
			// 
			// m_labelYField
			// 
			this.m_labelYField.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.m_labelYField, "m_labelYField");
			this.m_labelYField.Name = "m_labelYField";
			this.m_helpProvider.SetShowHelp(this.m_labelYField, ((bool)(resources.GetObject("m_labelYField.ShowHelp"))));
			// 
			// m_comboBoxYField
			// 
			this.m_comboBoxYField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxYField.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxYField, "m_comboBoxYField");
			this.m_comboBoxYField.Name = "m_comboBoxYField";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxYField, ((bool)(resources.GetObject("m_comboBoxYField.ShowHelp"))));
			this.m_comboBoxYField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxYField_SelectedIndexChanged);
			// 
			// m_labelStart
			// 
			resources.ApplyResources(this.m_labelStart, "m_labelStart");
			this.m_labelStart.Name = "m_labelStart";
			this.m_helpProvider.SetShowHelp(this.m_labelStart, ((bool)(resources.GetObject("m_labelStart.ShowHelp"))));
			// 
			// m_labelStop
			// 
			resources.ApplyResources(this.m_labelStop, "m_labelStop");
			this.m_labelStop.Name = "m_labelStop";
			this.m_helpProvider.SetShowHelp(this.m_labelStop, ((bool)(resources.GetObject("m_labelStop.ShowHelp"))));
			// 
			// m_comboBoxStart
			// 
			this.m_comboBoxStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxStart.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxStart, "m_comboBoxStart");
			this.m_comboBoxStart.Name = "m_comboBoxStart";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxStart, ((bool)(resources.GetObject("m_comboBoxStart.ShowHelp"))));
			this.m_comboBoxStart.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxStart_SelectedIndexChanged);
			// 
			// m_comboBoxStop
			// 
			this.m_comboBoxStop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxStop.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxStop, "m_comboBoxStop");
			this.m_comboBoxStop.Name = "m_comboBoxStop";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxStop, ((bool)(resources.GetObject("m_comboBoxStop.ShowHelp"))));
			this.m_comboBoxStop.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxStop_SelectedIndexChanged);
			// 
			// m_comboBoxInternalKeyField
			// 
			this.m_comboBoxInternalKeyField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxInternalKeyField.DropDownWidth = 200;
			resources.ApplyResources(this.m_comboBoxInternalKeyField, "m_comboBoxInternalKeyField");
			this.m_comboBoxInternalKeyField.Name = "m_comboBoxInternalKeyField";
			this.m_helpProvider.SetShowHelp(this.m_comboBoxInternalKeyField, ((bool)(resources.GetObject("m_comboBoxInternalKeyField.ShowHelp"))));
			this.m_comboBoxInternalKeyField.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxInternalKeyField_SelectedIndexChanged);
			// 
			// m_filteredComboboxFlyout
			// 
			this.m_filteredComboboxFlyout.Label = "label1";
			resources.ApplyResources(this.m_filteredComboboxFlyout, "m_filteredComboboxFlyout");
			this.m_filteredComboboxFlyout.Name = "m_filteredComboboxFlyout";
			this.m_filteredComboboxFlyout.SelectedIndex = -1;
			this.m_filteredComboboxFlyout.SelectedItem = null;
			this.m_helpProvider.SetShowHelp(this.m_filteredComboboxFlyout, ((bool)(resources.GetObject("m_filteredComboboxFlyout.ShowHelp"))));
			this.m_filteredComboboxFlyout.SelectionChangedEvent += new System.EventHandler(this.m_filteredComboboxFlyout_SelectedIndexChanged);
			// 
			// m_tabPagePreview
			// 
			this.m_tabPagePreview.Controls.Add(this.m_checkBoxPreview);
			this.m_tabPagePreview.Controls.Add(this.m_dataGridPreview);
			resources.ApplyResources(this.m_tabPagePreview, "m_tabPagePreview");
			this.m_tabPagePreview.Name = "m_tabPagePreview";
			this.m_helpProvider.SetShowHelp(this.m_tabPagePreview, ((bool)(resources.GetObject("m_tabPagePreview.ShowHelp"))));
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
			// HmExternalDatabasePage3
			// 
			this.Controls.Add(this.m_tabControl);
			this.Controls.Add(this.m_splitter);
			this.Controls.Add(this.m_panelLeft);
			this.m_helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.Name = "HmExternalDatabasePage3";
			this.m_helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.m_panelLeft.ResumeLayout(false);
			this.m_panelLeft.PerformLayout();
			this.m_tabControl.ResumeLayout(false);
			this.m_tabPageSettings.ResumeLayout(false);
			this.m_panelAttributeMappings.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.m_tabPagePreview.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_dataGridPreview)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Selects the attribute row whose field Id matches the quick selection; reference types
        /// have two rows per Id, so the row text must also equal the event text. Selecting raises
        /// the attribute handler, which applies the mapping; with no match the selection is
        /// unchanged.
        /// </summary>
        private void quickAttributeSelectionUserControl1_SelectionEnded(object sender, QuickAttributeSelectionEventArgs e)
        {
            IField field = null;
            for (int i = 0; i < m_comboBoxAttribute.Items.Count; i++)
            {
                field = (IField)((HmArrayListRow)m_comboBoxAttribute.Items[i]).Value;
                if (field.Id == e.Field.Id)
                {
                    if (field.FieldDataType == (FieldDataType.ObjectIDReferenceCollection) || field.FieldDataType == (FieldDataType.Referenced)) 
                    {
                        if (e.Text == m_comboBoxAttribute.Items[i].ToString())
                        {
                            m_comboBoxAttribute.SelectedIndex = i;
                            break;
                        }
                    }
                    else 
                    {
                        m_comboBoxAttribute.SelectedIndex = i;
                        break;
                    }
                }
            }
        }


		/// <summary>
		/// Stores the chosen generator on HmECExternalTableLink links; a blank choice or the none
		/// entry is stored as an empty string.
		/// </summary>
		private void m_comboBoxOracleSequenceGenerator_SelectedIndexChanged(object sender, EventArgs e)
		{
			if ( ExternalTableLink is HmECExternalTableLink )
			{
				string selectedSequenceGenerator = (string)((ComboBox)sender).SelectedItem;
				if ( !StringLibrary.IsBlank( selectedSequenceGenerator ) && selectedSequenceGenerator != HmExternalDatabaseLibrary.NoneField )
				{
					((HmECExternalTableLink)ExternalTableLink).SequenceGeneratorName = selectedSequenceGenerator;
				}
				else
				{
					((HmECExternalTableLink)ExternalTableLink).SequenceGeneratorName = string.Empty;
				}
			}
		}

		private void m_labelOracleSequenceGenerator_Click(object sender, EventArgs e)
		{

		}


	}
}
