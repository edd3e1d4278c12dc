/*
 * A modal dialog for picking a new worksheet: a category from a tree on the left, then a worksheet
 * type from a list on the right. The load handler builds the five category nodes and restores the
 * last category, type position and icon view from application settings. A node index passed to the
 * constructor overrides the saved category. Selecting a category refills the list. The list
 * position is tracked in m_LastSelection, and HandleNewWorksheet maps it, together with the
 * category index, to a ProjectExplorerTreeNodeType that callers read through SelectedWorksheet.
 * SaveSettings writes the choices back only when DialogResult is OK.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;

using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Images;

namespace Syrofen.FlowMaster.Forms
{
	public class CreateWorksheetForm : SyrofenForm
	{
		private System.Windows.Forms.TreeView treeViewWorksheetCategories;
		private System.Windows.Forms.ListView listViewWorksheets;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RadioButton radioButtonLargeIcons;
		private System.Windows.Forms.RadioButton radioButtonSmallIcons;
		private System.Windows.Forms.Label labelWorksheetCategories;
		private System.Windows.Forms.Label labelWorksheetType;
		private System.Windows.Forms.Label labelWorksheetDescription;
        private System.Windows.Forms.ToolTip toolTipButtons;	
		/// <summary>
		/// Helper object for launching the Help subsystem.
		/// </summary>
		HtmlHelp aHelpDocument;		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private FlowMasterParentFormModel m_FlowMasterParentFormModel;
		/// <summary>
		/// Holds Invalid until HandleNewWorksheet finds a matching category and position, so a
		/// dialog closed without OK or a double-click reports Invalid.
		/// </summary>
		private ProjectExplorerTreeNodeType m_SelectedWorksheet = ProjectExplorerTreeNodeType.Invalid;
		/// <summary>
		/// A negative value makes the load handler fall back to the saved WorksheetCategory
		/// setting.
		/// </summary>
		private int m_DefaultSelectedNodeIndex = -1;
		/// <summary>
		/// Zero-based position of the chosen item within the current category's list. It is reset
		/// to 0 on every category change and read by HandleNewWorksheet.
		/// </summary>
		private int m_LastSelection;

		/// <summary>
		/// aSelectedNodeIndex is used directly as an index into the category nodes during load, so
		/// a non-negative value must be below the five nodes built there.
		/// </summary>
		public CreateWorksheetForm( FlowMasterParentFormModel parentFormModel, int aSelectedNodeIndex ) : base( parentFormModel )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            m_FlowMasterParentFormModel = parentFormModel;
            aHelpDocument = new HtmlHelp( m_FlowMasterParentFormModel.HelpFile );
            
            m_DefaultSelectedNodeIndex = aSelectedNodeIndex;
		}

		public ProjectExplorerTreeNodeType SelectedWorksheet
		{
			get
			{
				return m_SelectedWorksheet;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void InitializeBindings()
		{
		}

		protected override void InitializeEvents()
		{
		}

		/// <summary>
		/// Saves three values: the category node index, the first selected list index (0 when
		/// nothing is selected), and the view as 0 for large icons or 1 for list.
		/// CreateWorksheetForm_Load reads them back with the same encoding.
		/// </summary>
		protected override void SaveSettings()
		{
			if( DialogResult == DialogResult.OK )
			{
                m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetCategory =
                    treeViewWorksheetCategories.SelectedNode.Index;

                int aWorksheetType = 0;
                if( listViewWorksheets.SelectedIndices.Count > 0 )
                    aWorksheetType = listViewWorksheets.SelectedIndices[0];

                m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetType = aWorksheetType;
                m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetView =
                    (radioButtonLargeIcons.Checked ? 0 : 1);

                base.SaveSettings();
			}
		}

		protected override void LockDownForm( bool aenabled )
		{
		}

		#region Utility Methods
		private void InitializeTooltips()
		{
			toolTipButtons.SetToolTip( radioButtonLargeIcons, TextManager.Current["fmLargeIcons"] );
			toolTipButtons.SetToolTip( radioButtonSmallIcons, TextManager.Current["fmSmallIcons"] );
		}

		/// <summary>
		/// The order matters. Image lists are assigned before any items exist, and the nodes are
		/// built before one is selected. Selecting a node raises AfterSelect, which fills the list,
		/// and the saved type can only be selected after that. Example: a saved category of 2 and a
		/// saved type of 3 first select the Weirs node, which fills five items with item 0
		/// selected. Item 3 is then selected and scrolled into view.
		/// </summary>
		private void CreateWorksheetForm_Load(object sender, System.EventArgs e)
		{
			InitializeImageLists();
			InitializeWorksheetCategoriesView();
			InitializeTooltips();
            InitializeHelp( buttonHelp );

			helpProviderSyrofenForm.SetHelpKeyword( this, 25150.ToString() );

			int aWorkSheetCategory = m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetCategory;
			// The constructor's index wins over the saved setting. If neither applies, no node is
			// selected and the list stays empty.
			if( m_DefaultSelectedNodeIndex >= 0 )
                treeViewWorksheetCategories.SelectedNode = treeViewWorksheetCategories.Nodes[ m_DefaultSelectedNodeIndex ];
			else if( aWorkSheetCategory < treeViewWorksheetCategories.Nodes.Count )
                treeViewWorksheetCategories.SelectedNode = treeViewWorksheetCategories.Nodes[ aWorkSheetCategory ];

			listViewWorksheets.Focus();

			// m_LastSelection is assigned directly here, so HandleNewWorksheet uses the saved
			// position even if the list raises no selection event for it.
			m_LastSelection = m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetType;
			// The saved type may come from a category with more items. For example, a saved type
			// of 7 with Orifices (3 items) is skipped, which leaves item 0 selected by
			// AfterSelect.
			if( m_LastSelection < listViewWorksheets.Items.Count )
			{
				listViewWorksheets.Items[ m_LastSelection ].Selected = true;
				listViewWorksheets.Items[ m_LastSelection ].Focused = true;
				listViewWorksheets.Items[ m_LastSelection ].EnsureVisible();
			}

			// Any stored value other than 0 selects the list view. Changing Checked raises the
			// matching CheckedChanged handler, which sets listViewWorksheets.View.
			if( m_FlowMasterParentFormModel.FlowMasterApplicationModel.ApplicationSettings.WorksheetView == 0 )
				radioButtonLargeIcons.Checked = true;
			else
				radioButtonSmallIcons.Checked = true;
		}

		/// <summary>
		/// The order of these nodes defines the category indices. Those indices are used by the
		/// switch statements in AfterSelect and HandleNewWorksheet and by the saved
		/// WorksheetCategory, so reordering or inserting nodes means updating all of them.
		/// </summary>
		private void InitializeWorksheetCategoriesView()
		{
			TreeNode aTreeNodeFolder1 = new TreeNode( TextManager.Current[ "fmOpenChannels" ]);
			TreeNode aTreeNodeFolder2 = new TreeNode( TextManager.Current[ "fmPipes" ]);
			TreeNode aTreeNodeFolder3 = new TreeNode( TextManager.Current[ "fmWeirs" ]);
			TreeNode aTreeNodeFolder4 = new TreeNode( TextManager.Current[ "fmOrifices" ]);
			TreeNode aTreeNodeFolder5 = new TreeNode( TextManager.Current[ "fmInlets" ]);

			treeViewWorksheetCategories.Nodes.Add( aTreeNodeFolder1 );
			treeViewWorksheetCategories.Nodes.Add( aTreeNodeFolder2 );
			treeViewWorksheetCategories.Nodes.Add( aTreeNodeFolder3 );
			treeViewWorksheetCategories.Nodes.Add( aTreeNodeFolder4 );
			treeViewWorksheetCategories.Nodes.Add( aTreeNodeFolder5 );

			SetCategoryFolderImages( treeViewWorksheetCategories.Nodes );
		}
		/// <summary>
		/// Index 0 is the closed-folder icon and index 1 the open-folder icon, matching the order
		/// in which InitializeWorksheetCategoriesTreeViewImages adds them.
		/// </summary>
		private void SetCategoryFolderImages( TreeNodeCollection treeNodes )
		{
			for( int i = 0; i < treeNodes.Count; ++i )
			{
				treeNodes[ i ].ImageIndex = 0;
				treeNodes[ i ].SelectedImageIndex = 1;
			}
		}
		private void InitializeImageLists()
		{
			InitializeWorksheetListViewImages();
			InitializeWorksheetCategoriesTreeViewImages();
		}

		private void InitializeWorksheetCategoriesTreeViewImages()
		{
			// A fresh ImageList is created on each call. The order of the Add calls fixes the
			// indices that SetCategoryFolderImages relies on.
			treeViewWorksheetCategories.ImageList = new ImageList();
			treeViewWorksheetCategories.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current[ "folderclosed" ] );
			treeViewWorksheetCategories.ImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current[ "folderopen" ] );
		}

		private void InitializeWorksheetListViewImages()
		{
			// The second argument of each Items.Add call in the Populate methods is an index into
			// these two shared lists.
			listViewWorksheets.SmallImageList = WorksheetImages.Images;
			listViewWorksheets.LargeImageList = WorksheetImages.LargeImages;
		}
		#endregion Utility Methods

		#region Event Handlers

		/// <summary>
		/// A double-click accepts the current selection exactly as the OK button does.
		/// </summary>
		private void listViewWorksheets_DoubleClick(object sender, System.EventArgs e)
		{
			buttonOK_Click(sender,e);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
            Cursor.Current = Cursors.WaitCursor;
			HandleNewWorksheet();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Clear empties the list before refilling it. Any index outside 1 to 4 falls to the
		/// open-channel list. Every Populate method adds at least one item, so Items[0] exists when
		/// the first item is selected and the position is reset.
		/// </summary>
		private void treeViewWorksheetCategories_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			listViewWorksheets.Clear();

			switch( treeViewWorksheetCategories.SelectedNode.Index )
			{
				case 0:
				default:
					PopulateOpenChannelsView();
					break;
				case 1:
					PopulatePipesView();
					break;
				case 2:
					PopulateWeirsView();
					break;
				case 3:
					PopulateOrificesView();
					break;
				case 4:
					PopulateInletsView();
					break;
			}
			m_LastSelection = 0;
			listViewWorksheets.Items[ 0 ].Selected = true;
		}

		/// <summary>
		/// The position of each item here is the case value used under category 0 in
		/// HandleNewWorksheet. For example, Gutter is added fourth, so it is position 3, which maps
		/// to GutterWorksheet.
		/// </summary>
		private void PopulateOpenChannelsView()
		{
			listViewWorksheets.Items.Add( TextManager.Current[ "fmRectangularChannel" ], 3 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmTriangularChannel" ], 5 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmTrapezoidalChannel" ], 4 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmGutter" ], 12 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmParabolicChannel" ], 10 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmIrregularSection" ], 8 );
		}

		private void PopulatePipesView()
		{
			// The irregular-section item here sits at position 4. It maps to the same
			// IrregularWorksheet type as position 5 in the open-channel list.
			listViewWorksheets.Items.Add( TextManager.Current[ "fmPressurePipe" ], 11 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCircularPipe" ], 7 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmBoxPipe" ], 6 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmEllipticalPipe" ], 9 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmIrregularSection" ], 8 );
		}

		private void PopulateWeirsView()
		{
			// All five weir items share image 14, and positions 0 to 4 match the weir cases in
			// HandleNewWorksheet.
			listViewWorksheets.Items.Add( TextManager.Current[ "fmRectangularWeir" ], 14 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmVNotchWeir" ], 14 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCipollettiWeir" ], 14 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmBroadCrestedWeir" ], 14 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmGenericWeir" ], 14 );
		}

		private void PopulateOrificesView()
		{
			listViewWorksheets.Items.Add( TextManager.Current[ "fmRectangularOrifice" ], 13 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCircularOrifice" ], 13 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmGenericOrifice" ], 13 );
		}

		private void PopulateInletsView()
		{
			// Items come in pairs: even positions are the in-sag variants and odd positions the
			// on-grade variants. HandleNewWorksheet relies on this exact order for positions 0 to
			// 9.
			listViewWorksheets.Items.Add( TextManager.Current[ "fmGrateInletInSag" ], 18 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmGrateInletOnGrade" ], 18 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCurbInletInSag" ], 16 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCurbInletOnGrade" ], 16 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmDitchInletInSag" ], 17 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmDitchInletOnGrade" ], 17 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmSlottedDrainInletInSag" ], 19 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmSlottedDrainInletOnGrade" ], 19 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCombinationInletInSag" ], 15 );
			listViewWorksheets.Items.Add( TextManager.Current[ "fmCombinationInletOnGrade" ], 15 );
		}

		/// <summary>
		/// This handler also runs when the button becomes unchecked, and it sets the view without
		/// looking at the new Checked state.
		/// </summary>
		private void radioButtonLargeIcons_CheckedChanged(object sender, System.EventArgs e)
		{
			listViewWorksheets.View = View.LargeIcon;
		}

		private void radioButtonSmallIcons_CheckedChanged(object sender, System.EventArgs e)
		{
			listViewWorksheets.View = View.List;
		}

		/// <summary>
		/// MultiSelect is off, so at most one index is selected. While the selection is empty, for
		/// example during Clear, the count is 0 and m_LastSelection keeps its previous value. The
		/// chosen item's text is copied into the description label.
		/// </summary>
		private void listViewWorksheets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( listViewWorksheets.SelectedIndices.Count > 0 )
			{
				if( listViewWorksheets.SelectedIndices.Count > 0 )
				{
					int aSelection = listViewWorksheets.SelectedIndices[ 0 ];
					if( aSelection >= 0 && aSelection < listViewWorksheets.Items.Count )
					{
						labelWorksheetDescription.Text = listViewWorksheets.Items[ aSelection ].Text;
						m_LastSelection = aSelection;
					}
				}
			}
		}
		/// <summary>
		/// Maps the pair of category index and list position to a worksheet type. For example,
		/// category 4 with position 7 gives SlotInletOnGradeWorksheet. A pair with no case leaves
		/// m_SelectedWorksheet unchanged, but DialogResult is still set to OK.
		/// </summary>
		private void HandleNewWorksheet()
		{
			ProjectExplorerTreeNodeType aTreeNode = ProjectExplorerTreeNodeType.Invalid;
			switch( treeViewWorksheetCategories.SelectedNode.Index )
			{
				// Open Channels
				case 0:
					switch( m_LastSelection )
					{
						case 0:
							aTreeNode = ProjectExplorerTreeNodeType.RectangularWorksheet;
							break;
						case 1:
							aTreeNode = ProjectExplorerTreeNodeType.TriangularWorksheet;
							break;
						case 2:
							aTreeNode = ProjectExplorerTreeNodeType.TrapezoidalWorksheet;
							break;
						case 3:
							aTreeNode = ProjectExplorerTreeNodeType.GutterWorksheet;
							break;
						case 4:
							aTreeNode = ProjectExplorerTreeNodeType.ParabolicWorksheet;
							break;
						case 5:
							aTreeNode = ProjectExplorerTreeNodeType.IrregularWorksheet;
							break;
					}
					break;

				// Pipes
				case 1:
					switch( m_LastSelection )
					{
						case 0:
							aTreeNode = ProjectExplorerTreeNodeType.PressurePipeWorksheet;
							break;
						case 1:
							aTreeNode = ProjectExplorerTreeNodeType.CircularWorksheet;
							break;
						case 2:
							aTreeNode = ProjectExplorerTreeNodeType.BoxSectionWorksheet;
							break;
						case 3:
							aTreeNode = ProjectExplorerTreeNodeType.EllipseSectionWorksheet;
							break;
						case 4:
							aTreeNode = ProjectExplorerTreeNodeType.IrregularWorksheet;
							break;
					}
					break;

				// Weirs
				case 2:
					switch( m_LastSelection )
					{
						case 0:
							aTreeNode = ProjectExplorerTreeNodeType.RectangularWeirWorksheet;
							break;
						case 1:
							aTreeNode = ProjectExplorerTreeNodeType.VNotchWeirWorksheet;
							break;
						case 2:
							aTreeNode = ProjectExplorerTreeNodeType.CipollettiWeirWorksheet;
							break;
						case 3:
							aTreeNode = ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet;
							break;
						case 4:
							aTreeNode = ProjectExplorerTreeNodeType.GenericWeirWorksheet;
							break;
					}
					break;

				// Orifices
				case 3:
					switch( m_LastSelection )
					{
						case 0:
							aTreeNode = ProjectExplorerTreeNodeType.RectangularOrificeWorksheet;
							break;
						case 1:
							aTreeNode = ProjectExplorerTreeNodeType.CircularOrificeWorksheet;
							break;
						case 2:
							aTreeNode = ProjectExplorerTreeNodeType.GenericOrificeWorksheet;
							break;
					}
					break;

				// Inlets
				case 4:
					switch( m_LastSelection )
					{
						case 0:
							aTreeNode = ProjectExplorerTreeNodeType.GrateInletInSagWorksheet;
							break;
						case 1:
							aTreeNode = ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet;
							break;
						case 2:
							aTreeNode = ProjectExplorerTreeNodeType.CurbInletInSagWorksheet;
							break;
						case 3:
							aTreeNode = ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet;
							break;
						case 4:
							aTreeNode = ProjectExplorerTreeNodeType.DitchInletInSagWorksheet;
							break;
						case 5:
							aTreeNode = ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet;
							break;
						case 6:
							aTreeNode = ProjectExplorerTreeNodeType.SlotInletInSagWorksheet;
							break;
						case 7:
							aTreeNode = ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet;
							break;
						case 8:
							aTreeNode = ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet;
							break;
						case 9:
							aTreeNode = ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet;
							break;
					}
					break;

			}
			if( aTreeNode != ProjectExplorerTreeNodeType.Invalid )
				m_SelectedWorksheet = aTreeNode;
            
            // Setting DialogResult on a modal form closes it. This happens whether or not a type
            // was matched, and SaveSettings then sees OK.
            DialogResult = DialogResult.OK;
		}
		#endregion Event Handlers

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CreateWorksheetForm));
            this.treeViewWorksheetCategories = new System.Windows.Forms.TreeView();
            this.listViewWorksheets = new System.Windows.Forms.ListView();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonLargeIcons = new System.Windows.Forms.RadioButton();
            this.radioButtonSmallIcons = new System.Windows.Forms.RadioButton();
            this.labelWorksheetCategories = new System.Windows.Forms.Label();
            this.labelWorksheetType = new System.Windows.Forms.Label();
            this.labelWorksheetDescription = new System.Windows.Forms.Label();
            this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // treeViewWorksheetCategories
            // 
            this.treeViewWorksheetCategories.HideSelection = false;
            this.treeViewWorksheetCategories.ImageIndex = -1;
            this.treeViewWorksheetCategories.Indent = 19;
            this.treeViewWorksheetCategories.ItemHeight = 16;
            this.treeViewWorksheetCategories.Location = new System.Drawing.Point(8, 40);
            this.treeViewWorksheetCategories.Name = "treeViewWorksheetCategories";
            this.treeViewWorksheetCategories.Scrollable = false;
            this.treeViewWorksheetCategories.SelectedImageIndex = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewWorksheetCategories, false);
            this.treeViewWorksheetCategories.Size = new System.Drawing.Size(146, 224);
            this.treeViewWorksheetCategories.TabIndex = 1;
            this.treeViewWorksheetCategories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewWorksheetCategories_AfterSelect);
            // 
            // listViewWorksheets
            // 
            this.listViewWorksheets.Alignment = System.Windows.Forms.ListViewAlignment.Default;
            this.listViewWorksheets.HideSelection = false;
            this.listViewWorksheets.Location = new System.Drawing.Point(156, 40);
            this.listViewWorksheets.MultiSelect = false;
            this.listViewWorksheets.Name = "listViewWorksheets";
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewWorksheets, false);
            this.listViewWorksheets.Size = new System.Drawing.Size(324, 224);
            this.listViewWorksheets.TabIndex = 3;
            this.listViewWorksheets.DoubleClick += new System.EventHandler(this.listViewWorksheets_DoubleClick);
            this.listViewWorksheets.SelectedIndexChanged += new System.EventHandler(this.listViewWorksheets_SelectedIndexChanged);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonHelp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonHelp.Location = new System.Drawing.Point(408, 285);
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, false);
            this.buttonHelp.Size = new System.Drawing.Size(72, 24);
            this.buttonHelp.TabIndex = 9;
            this.buttonHelp.Text = "Help";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonCancel.Location = new System.Drawing.Point(328, 285);
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, false);
            this.buttonCancel.Size = new System.Drawing.Size(72, 24);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.buttonOK.Location = new System.Drawing.Point(248, 285);
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, false);
            this.buttonOK.Size = new System.Drawing.Size(72, 24);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonLargeIcons
            // 
            this.radioButtonLargeIcons.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonLargeIcons.Checked = true;
            this.radioButtonLargeIcons.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonLargeIcons.Image")));
            this.radioButtonLargeIcons.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonLargeIcons.Location = new System.Drawing.Point(432, 8);
            this.radioButtonLargeIcons.Name = "radioButtonLargeIcons";
            this.helpProviderSyrofenForm.SetShowHelp(this.radioButtonLargeIcons, false);
            this.radioButtonLargeIcons.Size = new System.Drawing.Size(24, 24);
            this.radioButtonLargeIcons.TabIndex = 4;
            this.radioButtonLargeIcons.TabStop = true;
            this.radioButtonLargeIcons.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonLargeIcons.CheckedChanged += new System.EventHandler(this.radioButtonLargeIcons_CheckedChanged);
            // 
            // radioButtonSmallIcons
            // 
            this.radioButtonSmallIcons.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButtonSmallIcons.Image = ((System.Drawing.Image)(resources.GetObject("radioButtonSmallIcons.Image")));
            this.radioButtonSmallIcons.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonSmallIcons.Location = new System.Drawing.Point(456, 8);
            this.radioButtonSmallIcons.Name = "radioButtonSmallIcons";
            this.helpProviderSyrofenForm.SetShowHelp(this.radioButtonSmallIcons, false);
            this.radioButtonSmallIcons.Size = new System.Drawing.Size(24, 24);
            this.radioButtonSmallIcons.TabIndex = 5;
            this.radioButtonSmallIcons.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButtonSmallIcons.CheckedChanged += new System.EventHandler(this.radioButtonSmallIcons_CheckedChanged);
            // 
            // labelWorksheetCategories
            // 
            this.labelWorksheetCategories.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelWorksheetCategories.Location = new System.Drawing.Point(8, 24);
            this.labelWorksheetCategories.Name = "labelWorksheetCategories";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelWorksheetCategories, false);
            this.labelWorksheetCategories.Size = new System.Drawing.Size(120, 16);
            this.labelWorksheetCategories.TabIndex = 0;
            this.labelWorksheetCategories.Text = "&Categories:";
            this.labelWorksheetCategories.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelWorksheetType
            // 
            this.labelWorksheetType.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelWorksheetType.Location = new System.Drawing.Point(156, 24);
            this.labelWorksheetType.Name = "labelWorksheetType";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelWorksheetType, false);
            this.labelWorksheetType.Size = new System.Drawing.Size(140, 16);
            this.labelWorksheetType.TabIndex = 2;
            this.labelWorksheetType.Text = "&Worksheets:";
            this.labelWorksheetType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelWorksheetDescription
            // 
            this.labelWorksheetDescription.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWorksheetDescription.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelWorksheetDescription.Location = new System.Drawing.Point(8, 264);
            this.labelWorksheetDescription.Name = "labelWorksheetDescription";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelWorksheetDescription, false);
            this.labelWorksheetDescription.Size = new System.Drawing.Size(472, 16);
            this.labelWorksheetDescription.TabIndex = 6;
            this.labelWorksheetDescription.Text = "Worksheet Description";
            this.labelWorksheetDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CreateWorksheetForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(490, 317);
            this.Controls.Add(this.labelWorksheetDescription);
            this.Controls.Add(this.labelWorksheetType);
            this.Controls.Add(this.labelWorksheetCategories);
            this.Controls.Add(this.radioButtonSmallIcons);
            this.Controls.Add(this.radioButtonLargeIcons);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.listViewWorksheets);
            this.Controls.Add(this.treeViewWorksheetCategories);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateWorksheetForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Worksheet";
            this.Load += new System.EventHandler(this.CreateWorksheetForm_Load);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
