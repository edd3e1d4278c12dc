using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.UserDataExtensions.EditorModel;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.UserDataExtensions.Application;
using System.Windows.Forms.Layout;
using System.Collections;

namespace Syrofen.UserDataExtensions.Forms
{
	/// <summary>
	/// Provides functionality common to all UDX tools.
	/// </summary>
	public class UDXParentForm
		: SyrofenParentForm
	{
		public UDXParentForm()
			: this( null )
		{
		}

		public UDXParentForm( SyrofenParentFormModel aformModelParent )
			: base( aformModelParent )
		{
			InitializeComponent();

			// Set the icon on the [Please Wait] animation dialog.
			ProcessAnimationForm.DefaultIconResourceName = "udx32";
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( UDXParentForm ) );
			this.propertyGridControlUDX = new Syrofen.Framework.Windows.Forms.Components.PropertyGridControl();
			this.treeViewControlUDX = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.panelUDXTree = new System.Windows.Forms.Panel();
			this.panelUDXProperties = new System.Windows.Forms.Panel();
			this.panelPrimary = new System.Windows.Forms.Panel();
			this.splitterUDX = new System.Windows.Forms.Splitter();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.toolStripUDX = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonFileImport = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonFileExportXML = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonUDXAddField = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUDXShareField = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUDXDeleteField = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUDXRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonUDXExpandAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUDXCollapseAll = new System.Windows.Forms.ToolStripButton();
			this.panelUDXTree.SuspendLayout();
			this.panelUDXProperties.SuspendLayout();
			this.panelPrimary.SuspendLayout();
			this.toolStripUDX.SuspendLayout();
			this.SuspendLayout();
			// 
			// propertyGridControlUDX
			// 
			this.propertyGridControlUDX.AllowModelChange = true;
			this.propertyGridControlUDX.AmbiguousSelectionLabel = "Ambiguous selection.  Select a single element.";
			resources.ApplyResources( this.propertyGridControlUDX, "propertyGridControlUDX" );
			this.propertyGridControlUDX.ElementEditorModel = null;
			this.propertyGridControlUDX.HasUserDefinedAmbiguousSelectionLabel = false;
			this.propertyGridControlUDX.IgnoreEqualCheck = false;
			this.propertyGridControlUDX.Name = "propertyGridControlUDX";
			this.propertyGridControlUDX.PropertyGridHelpVisible = true;
			this.propertyGridControlUDX.PropertyGridToolbarVisible = true;
			this.propertyGridControlUDX.ShowCustomizations = false;
			this.helpProviderSyrofenForm.SetShowHelp( this.propertyGridControlUDX, ( (bool)( resources.GetObject( "propertyGridControlUDX.ShowHelp" ) ) ) );
			this.propertyGridControlUDX.ShowToolbar = false;
			// 
			// treeViewControlUDX
			// 
			this.treeViewControlUDX.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControlUDX.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			resources.ApplyResources( this.treeViewControlUDX, "treeViewControlUDX" );
			this.treeViewControlUDX.EditAfterAdd = true;
			this.treeViewControlUDX.Name = "treeViewControlUDX";
			this.treeViewControlUDX.ReflectChildOrder = false;
			this.helpProviderSyrofenForm.SetShowHelp( this.treeViewControlUDX, ( (bool)( resources.GetObject( "treeViewControlUDX.ShowHelp" ) ) ) );
			this.treeViewControlUDX.TreeModel = null;
			this.treeViewControlUDX.TreeViewImageList = null;
			// 
			// panelUDXTree
			// 
			this.panelUDXTree.Controls.Add( this.treeViewControlUDX );
			resources.ApplyResources( this.panelUDXTree, "panelUDXTree" );
			this.panelUDXTree.Name = "panelUDXTree";
			this.helpProviderSyrofenForm.SetShowHelp( this.panelUDXTree, ( (bool)( resources.GetObject( "panelUDXTree.ShowHelp" ) ) ) );
			// 
			// panelUDXProperties
			// 
			this.panelUDXProperties.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelUDXProperties.Controls.Add( this.propertyGridControlUDX );
			resources.ApplyResources( this.panelUDXProperties, "panelUDXProperties" );
			this.panelUDXProperties.Name = "panelUDXProperties";
			this.helpProviderSyrofenForm.SetShowHelp( this.panelUDXProperties, ( (bool)( resources.GetObject( "panelUDXProperties.ShowHelp" ) ) ) );
			// 
			// panelPrimary
			// 
			resources.ApplyResources( this.panelPrimary, "panelPrimary" );
			this.panelPrimary.Controls.Add( this.panelUDXProperties );
			this.panelPrimary.Controls.Add( this.splitterUDX );
			this.panelPrimary.Controls.Add( this.panelUDXTree );
			this.panelPrimary.Name = "panelPrimary";
			this.helpProviderSyrofenForm.SetShowHelp( this.panelPrimary, ( (bool)( resources.GetObject( "panelPrimary.ShowHelp" ) ) ) );
			// 
			// splitterUDX
			// 
			this.splitterUDX.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources( this.splitterUDX, "splitterUDX" );
			this.splitterUDX.Name = "splitterUDX";
			this.helpProviderSyrofenForm.SetShowHelp( this.splitterUDX, ( (bool)( resources.GetObject( "splitterUDX.ShowHelp" ) ) ) );
			this.splitterUDX.TabStop = false;
			// 
			// buttonOk
			// 
			resources.ApplyResources( this.buttonOk, "buttonOk" );
			this.buttonOk.Name = "buttonOk";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonOk, ( (bool)( resources.GetObject( "buttonOk.ShowHelp" ) ) ) );
			this.buttonOk.Click += new System.EventHandler( this.buttonOk_Click );
			// 
			// buttonCancel
			// 
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonCancel, ( (bool)( resources.GetObject( "buttonCancel.ShowHelp" ) ) ) );
			this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
			// 
			// buttonHelp
			// 
			resources.ApplyResources( this.buttonHelp, "buttonHelp" );
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp( this.buttonHelp, ( (bool)( resources.GetObject( "buttonHelp.ShowHelp" ) ) ) );
			// 
			// toolStripUDX
			// 
			this.toolStripUDX.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripUDX.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFileImport,
            this.toolStripButtonFileExportXML,
            this.toolStripSeparator1,
            this.toolStripButtonUDXAddField,
            this.toolStripButtonUDXShareField,
            this.toolStripButtonUDXDeleteField,
            this.toolStripButtonUDXRename,
            this.toolStripSeparator2,
            this.toolStripButtonUDXExpandAll,
            this.toolStripButtonUDXCollapseAll} );
			resources.ApplyResources( this.toolStripUDX, "toolStripUDX" );
			this.toolStripUDX.Name = "toolStripUDX";
			// 
			// toolStripButtonFileImport
			// 
			this.toolStripButtonFileImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonFileImport, "toolStripButtonFileImport" );
			this.toolStripButtonFileImport.Name = "toolStripButtonFileImport";
			this.toolStripButtonFileImport.Tag = "FileImport";
			this.toolStripButtonFileImport.Click += new System.EventHandler( this.menuButtonItemFileImport_Activate );
			// 
			// toolStripButtonFileExportXML
			// 
			this.toolStripButtonFileExportXML.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonFileExportXML, "toolStripButtonFileExportXML" );
			this.toolStripButtonFileExportXML.Name = "toolStripButtonFileExportXML";
			this.toolStripButtonFileExportXML.Tag = "FileExportXML";
			this.toolStripButtonFileExportXML.Click += new System.EventHandler( this.menuButtonItemFileExportXML_Activate );
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );
			// 
			// toolStripButtonUDXAddField
			// 
			this.toolStripButtonUDXAddField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXAddField, "toolStripButtonUDXAddField" );
			this.toolStripButtonUDXAddField.Name = "toolStripButtonUDXAddField";
			this.toolStripButtonUDXAddField.Tag = "UDXAddField";
			this.toolStripButtonUDXAddField.Click += new System.EventHandler( this.menuButtonItemAddUDX_Activate );
			// 
			// toolStripButtonUDXShareField
			// 
			this.toolStripButtonUDXShareField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXShareField, "toolStripButtonUDXShareField" );
			this.toolStripButtonUDXShareField.Name = "toolStripButtonUDXShareField";
			this.toolStripButtonUDXShareField.Tag = "UDXShareField";
			this.toolStripButtonUDXShareField.Click += new System.EventHandler( this.menuButtonItemShareUDX_Activate );
			// 
			// toolStripButtonUDXDeleteField
			// 
			this.toolStripButtonUDXDeleteField.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXDeleteField, "toolStripButtonUDXDeleteField" );
			this.toolStripButtonUDXDeleteField.Name = "toolStripButtonUDXDeleteField";
			this.toolStripButtonUDXDeleteField.Tag = "UDXDeleteField";
			this.toolStripButtonUDXDeleteField.Click += new System.EventHandler( this.menuButtonItemDeleteUDX_Activate );
			// 
			// toolStripButtonUDXRename
			// 
			this.toolStripButtonUDXRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXRename, "toolStripButtonUDXRename" );
			this.toolStripButtonUDXRename.Name = "toolStripButtonUDXRename";
			this.toolStripButtonUDXRename.Tag = "UDXRename";
			this.toolStripButtonUDXRename.Click += new System.EventHandler( this.menuButtonItemRenameUDX_Activate );
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources( this.toolStripSeparator2, "toolStripSeparator2" );
			// 
			// toolStripButtonUDXExpandAll
			// 
			this.toolStripButtonUDXExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXExpandAll, "toolStripButtonUDXExpandAll" );
			this.toolStripButtonUDXExpandAll.Name = "toolStripButtonUDXExpandAll";
			this.toolStripButtonUDXExpandAll.Tag = "UDXExpandAll";
			this.toolStripButtonUDXExpandAll.Click += new System.EventHandler( this.menuButtonItemExpandAll_Activate );
			// 
			// toolStripButtonUDXCollapseAll
			// 
			this.toolStripButtonUDXCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources( this.toolStripButtonUDXCollapseAll, "toolStripButtonUDXCollapseAll" );
			this.toolStripButtonUDXCollapseAll.Name = "toolStripButtonUDXCollapseAll";
			this.toolStripButtonUDXCollapseAll.Tag = "UDXCollapseAll";
			this.toolStripButtonUDXCollapseAll.Click += new System.EventHandler( this.menuButtonItemCollapseAll_Activate );
			// 
			// UDXParentForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.buttonCancel;
			this.Controls.Add( this.toolStripUDX );
			this.Controls.Add( this.panelPrimary );
			this.Controls.Add( this.buttonHelp );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonOk );
			this.MinimizeBox = false;
			this.Name = "UDXParentForm";
			this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.panelUDXTree.ResumeLayout( false );
			this.panelUDXProperties.ResumeLayout( false );
			this.panelPrimary.ResumeLayout( false );
			this.toolStripUDX.ResumeLayout( false );
			this.toolStripUDX.PerformLayout();
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion
		
		private System.Windows.Forms.Panel panelUDXProperties;
		private System.Windows.Forms.Panel panelUDXTree;
		private PropertyGridControl propertyGridControlUDX;
		private TreeViewControl treeViewControlUDX;
		private System.Windows.Forms.Panel panelPrimary;
		private System.Windows.Forms.Splitter splitterUDX;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ToolStrip toolStripUDX;
		private System.Windows.Forms.ToolStripButton toolStripButtonFileImport;
		private System.Windows.Forms.ToolStripButton toolStripButtonFileExportXML;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXAddField;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXShareField;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXDeleteField;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXRename;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXExpandAll;
		private System.Windows.Forms.ToolStripButton toolStripButtonUDXCollapseAll;

		#region Fields...

		private IContainer components;

		/// <summary>
		/// A value that indicates whether the specified field was removed.
		/// </summary>
		private bool m_boolRemoved = false;

		/// <summary>
		/// Delegates dialog behavior to a specific class for Validation functionality.
		/// </summary>
		private UserNotificationValidationForm m_formUDXValidation;

		/// <summary>
		/// TRUE if ItemsChanged event is being handled; otherwise, FALSE.
		/// </summary>
		private bool m_boolItemsChangedHandled = false;

		public override MessageHandlerResult ShowQuestion( string question, string caption, bool allowCancel )
		{
			// The message box always offers Yes and No with No as the default. The caption shown
			// is the application label, and allowCancel does not add a Cancel button, so only Yes
			// or No is returned.
			DialogResult dlgRslt = MessageBox.Show( this, question, this.FormModel.ApplicationDescription.Label, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2 );

			if( dlgRslt == DialogResult.Yes )
			{
				return MessageHandlerResult.Yes;
			}
			else
			{
				return MessageHandlerResult.No;
			}
		}

		
		/// <summary>
		/// Contains the UDX-based image list.
		/// </summary>
		private ImageList m_imageList = new ImageList();
		#endregion

		#region Accessors...

		/// <summary>
		/// The UDX-based parent form model.
		/// </summary>
		private UDXParentFormModel UDXParentFormModel
		{
			get
			{
				return (UDXParentFormModel)this.ParentFormModel;
			}
		}

		/// <summary>
		/// The UDX-based image list.
		/// </summary>
		private ImageList ImageList
		{
			get
			{
				return m_imageList;
			}
		}

		/// <summary>
		/// Delegates dialog behavior to a specific class for Validation functionality.
		/// </summary>
		private UserNotificationValidationForm ValidationForm
		{
			get
			{
				return m_formUDXValidation;
			}
			set
			{
				m_formUDXValidation = value;
			}
		}

		/// <summary>
		/// TRUE if ItemsChanged event is being handled; otherwise, FALSE.
		/// </summary>
		private bool ItemsChangedHandled
		{
			get
			{
				return m_boolItemsChangedHandled;
			}
			set
			{
				m_boolItemsChangedHandled = value;
			}
		}

		protected override bool IsManagingExternalTools
		{
			get { return false; }
		}

		#endregion

		#region Protected functions...


		protected TreeViewControl UDXTreeViewControl
		{
			get
			{
				return treeViewControlUDX;
			}
		}

		protected PropertyGridControl PropertyGridControl
		{
			get
			{
				return propertyGridControlUDX;
			}
		}

		/// <summary>
		/// Loads the form settings and applies the stored panel and splitter sizes.
		/// </summary>
		protected override void LoadSettings()
		{
			// Base form settings load first, then the stored UDX widths are applied, and only then
			// does base.LoadSettings run.
			base.LoadFormSettings();
			UDXParentFormModel.LoadUDXFormSettings();
			this.panelUDXTree.Width = UDXParentFormModel.UDXFormSettings.UDXTreeWidth;
			this.panelUDXProperties.Width = UDXParentFormModel.UDXFormSettings.UDXPropertiesWidth;
			this.splitterUDX.Left = UDXParentFormModel.UDXFormSettings.SplitterWidth;
			base.LoadSettings();
		}

		/// <summary>
		/// Stores the panel and splitter sizes and saves the form settings.
		/// </summary>
		protected override void SaveSettings()
		{
			// The current widths are copied into the settings before they are written, otherwise
			// the old values would be saved.
			UDXParentFormModel.UDXFormSettings.UDXTreeWidth = this.panelUDXTree.Width;
			UDXParentFormModel.UDXFormSettings.UDXPropertiesWidth = this.panelUDXProperties.Width;
			UDXParentFormModel.UDXFormSettings.SplitterWidth = this.splitterUDX.Left;
			base.SaveFormSettings();
			base.SaveSettings();
		}

		/// <summary>
		/// Sets the tool tips of the toolbar buttons and the empty property grid label.
		/// </summary>
		protected override void InitializeText()
		{
			// Each button's Tag is used as the text key for its tool tip. Separators and items
			// without a Tag are skipped.
			for( int i = 0; i < this.toolStripUDX.Items.Count; i++ )
			{
				ToolStripButton button = this.toolStripUDX.Items[i] as ToolStripButton;
				if( button != null && button.Tag != null )
				{
					button.ToolTipText = StringLibrary.StripAmpersands( TextManager.Current[ button.Tag as string ] );
				}
			}
			this.propertyGridControlUDX.AmbiguousSelectionLabel = TextManager.Current[ "PropertyGridEmptyProperties" ];
		}

		#endregion

		#region Private functions...

		/// <summary>
		/// Controls the visibility/clean-up of the UDX UI elements based on whether the user is in Standalone or InApp mode.
		/// </summary>
		/// <param name="aboolEnable">TRUE if the user interface should be enabled; otherwise, FALSE.</param>
		private void SetupUI( bool aboolEnable )
		{
			this.toolStripButtonFileImport.Enabled = aboolEnable;
			this.toolStripButtonFileExportXML.Enabled = aboolEnable;
			this.toolStripUDX.Enabled = aboolEnable;
			if( UDXParentFormModel.UDXModeType == UDXModeType.InApp )
			{
				// In InApp mode the first call only sets the enable state and returns, so the
				// Standalone layout step is never reached in that mode.
				if( !m_boolRemoved )
				{
					m_boolRemoved = true;
					return;
				}
			}
			if( UDXParentFormModel.UDXModeType == UDXModeType.StandAlone )
			{
				// In Standalone mode the primary panel fills the form and is brought to the front
				// over the other docked controls.
				this.panelPrimary.Dock = DockStyle.Fill;
				this.panelPrimary.BringToFront();
			}
		}

		/// <summary>
		/// Controls the visibility/clean-up of the UDX UI elements based on whether the user is in Standalone or InApp mode.
		/// </summary>
		/// <param name="aboolEnable">TRUE if the user interface should be enabled; otherwise, FALSE.</param>
		/// <param name="astringFilename">A value that indicates the filename of the currently opened datasource.</param>
		private void SetupUI( bool aboolEnable, string astringFilename )
		{
			SetupUI( aboolEnable );
			if( astringFilename != null && astringFilename.Length > 0 )
			{
				this.Text = TextManager.Current[ this.ParentFormModel.ApplicationDescription.Name + "Title", astringFilename ];
			}
			else
			{
				this.Text = TextManager.Current[ this.ParentFormModel.ApplicationDescription.Name ];
			}
		}

		/// <summary>
		/// Given a Domain Element Type Id, return the proper image index to use for that element.
		/// </summary>
		/// <param name="aintDomainElementTypeId">The supplied Domain Element Type Id.</param>
		/// <returns>The appropriate image to use for the supplied Domain Element Type Id.</returns>
		private int HandleGetImageIndex( int aintDomainElementTypeId )
		{
			string strDomainElementName = StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( aintDomainElementTypeId );
			System.Drawing.Icon iconUseThisImage = ( System.Drawing.Icon )GraphicResourceManager.Current[strDomainElementName];
			if( iconUseThisImage == null )
			{
				// A type with no icon of its own gets this fallback icon, so the tree always
				// receives a valid image.
				iconUseThisImage = ( System.Drawing.Icon )GraphicResourceManager.Current[StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( 69 )];
			}
			// Each call appends a new image and returns its index, the last position. For example,
			// with 5 images present the call returns 5.
			ImageList.Images.Add( iconUseThisImage );
			return ImageList.Images.Count - 1;
		}
		/// <summary>
		/// Shows a dialog to determine whether user wants to delete the given element.
		/// </summary>
		/// <param name="aelement">The UDX element to be possibly deleted.</param>
		/// <returns>True if the element should be deleted; false otherwise.</returns>
		private bool DeleteField( UDXElement aelement )
		{
			return ( MessageBox.Show(
				this,
				TextManager.Current[ "DeleteField", aelement.Label ],
				this.FormModel.ApplicationDescription.Label,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button2 ) == DialogResult.Yes );
		}
		/// <summary>
		/// Shows properties based on the current selection.
		/// </summary>
		/// <param name="e">The event argument that contains the new selection.</param>
		private void DisplayProperties( TreeNodeSelectionChangedEventArgs e )
		{
			DisplayProperties( new TreeNodeSelectionEditedEventArgs( e.Selection ) );
		}

		/// <summary>
		/// Shows properties based on the current selection.
		/// </summary>
		/// <param name="e">The event argument that contains the new selection.</param>
		private void DisplayProperties( TreeNodeSelectionEditedEventArgs e )
		{
			// The grid is detached before a new editor model is built, so it never shows a model
			// for the previous selection.
			this.propertyGridControlUDX.ElementEditorModel = null;

			IPropertyGridEditorModel pgem = null;
			if( e.TreeNodeModel == null )
			{
				return;
			}
			switch( e.TreeNodeModel.Type )
			{
				case TreeNodeModelType.Categorical:
					// No Property Grid for folder categories.
					pgem = null;
					break;
				case TreeNodeModelType.UDXField:
					// Need to get at the Domain Element Type Id for this field.
					UDXFieldTreeNodeModel fieldNode = ( UDXFieldTreeNodeModel )e.TreeNodeModel;

					//Only supply a Property Grid if this is not a deleted field.
					if( !( ( UDXFieldTreeNodeModel )e.TreeNodeModel ).IsDeleted )
					{
						// Index is a position in the manager that holds the field. That is the
						// per-type manager for unshared fields and the shared manager for shared
						// ones.
						if( !( ( UDXFieldTreeNodeModel )e.TreeNodeModel ).IsShared )
						{
							pgem = new UDXElementPropertyGridEditorModel(
							   fieldNode.Index,
							   fieldNode.UDXElementManager,
							   this.UDXParentFormModel.CurrentProject.NumericPresentationManager,
							   ( ( UDXProject )UDXParentFormModel.CurrentProject ).HandleAlternativeTypeList,
							   new CommandItem( TextManager.Current[ "GetCategories" ], new SimpleCommand( HandleGetCategories ) ),
							   new CommandItem( TextManager.Current[ "EditEnumeratedField" ], new SimpleCommand( HandleEditEnumeratedField ) ),
							   new CommandItem( TextManager.Current[ "EditExpression" ], new SimpleCommand( HandleEditExpressionField ) ) );
						}
						else
						{
							pgem = new UDXElementPropertyGridEditorModel(
							  fieldNode.Index,
							  fieldNode.SharedUDXManager,
							  this.UDXParentFormModel.CurrentProject.NumericPresentationManager,
							  ( ( UDXProject )UDXParentFormModel.CurrentProject ).HandleAlternativeTypeList,
							  new CommandItem( TextManager.Current[ "GetCategories" ], new SimpleCommand( HandleGetCategories ) ),
							  new CommandItem( TextManager.Current[ "EditEnumeratedField" ], new SimpleCommand( HandleEditEnumeratedField ) ),
							  new CommandItem( TextManager.Current[ "EditExpression" ], new SimpleCommand( HandleEditExpressionField ) ) );
						}
					}
					break;
			}
			this.propertyGridControlUDX.ElementEditorModel = pgem;
		}

		/// <summary>
		/// Validates any UDX/UDF elements currently in the datasource.
		/// </summary>
		/// <returns>TRUE if everything is valid; otherwise, FALSE.</returns>
		public bool Validate()
		{
			// With no project open, or no unsaved changes, validation is not run and the result
			// counts as valid.
			if( this.ParentFormModel.CurrentProject == null )
			{
				return true;
			}
			if( !this.ParentFormModel.CurrentProject.IsDirty )
			{
				return true;
			}
			AnimationFormManager.Current.StartAnimation( TextManager.Current[ "ValidationStarted" ], this );
			bool boolValid = UDXParentFormModel.Validate();
			AnimationFormManager.Current.StopAnimation();
			if( !boolValid )
			{
				// Any earlier validation window is closed and disposed, so at most one is open at
				// a time.
				if( this.ValidationForm != null )
				{
					this.ValidationForm.Close();
					this.ValidationForm.Dispose();
					this.ValidationForm = null;
				}
				// The window is shown modeless and owned by this form, so it stays above the
				// editor while the user corrects fields.
				this.ValidationForm = new UserNotificationValidationForm( UDXParentFormModel.NewUserNotificationValidationFormModel() );
				this.ValidationForm.Owner = this;
				this.ValidationForm.Show();
			}
			return boolValid;
		}
		/// <summary>
		/// Refreshes the toolbars.
		/// </summary>
		/// <param name="anodeSelection">Currently selected node.</param>
		private void RefreshToolbars( ITreeNodeModel anodeSelection )
		{
			if( anodeSelection != null )
			{
				UDXTreeNodeModelBase node = ( UDXTreeNodeModelBase )anodeSelection;
				// Get the wherewithall to know if the node is shared. We only want fields to be considered candidates for being shared.
				bool boolIsShared = false;
				if( node.TreeNodeType == TreeNodeType.UserDataExtensionField )
				{
					boolIsShared = ( ( UDXFieldTreeNodeModel )node ).IsShared;
				}
				// Determine the proper toolbar states.
				this.toolStripButtonUDXShareField.Enabled = ( node.Parent != null );
				this.toolStripButtonUDXDeleteField.Enabled = treeViewControlUDX.TreeModel.AllowRemove( node );
				this.toolStripButtonUDXRename.Enabled = treeViewControlUDX.TreeModel.AllowLabelEdit( node );
			}
			else
			{
				this.toolStripButtonUDXShareField.Enabled = false;
				this.toolStripButtonUDXDeleteField.Enabled = false;
				this.toolStripButtonUDXRename.Enabled = false;
			}
		}

		#endregion


		protected override void SyrofenForm_Load( object sender, EventArgs e )
		{
			// The UI stays disabled until ProjectOpened enables it.
			SetupUI( false, String.Empty );
			LoadSettings();
			base.SyrofenForm_Load( sender, e );
			if( UDXParentFormModel.UDXModeType == UDXModeType.InApp )
			{
				ProjectProperties props = ProjectProperties.Default;
				try
				{
					// In InApp mode the model's file opens at once. The progress indicator is
					// closed even if opening throws, and the exception still propagates.
					OpenDatasource( UDXParentFormModel.Filename );
				}
				finally
				{
					if( props.ProgressIndicator != null )
					{
						( ( Form )props.ProgressIndicator ).Close();
					}
				}
			}
		}

		protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
		{
			SaveSettings();
			base.SyrofenForm_Closing( sender, e );
		}

		/// <summary>
		/// Used to deal with the Open File menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemFileOpen_Activate( object sender, EventArgs e )
		{
			OpenFileWrapper ow = new OpenFileWrapper();
			ow.AddExtension = true;
			ow.CheckFileExists = true;
			ow.CheckPathExists = true;
			ow.DefaultExt = "mdb";
			ow.Filter = TextManager.Current[ "OpenFilter" ] + " (*.mdb)|*.mdb";
			ow.FilterIndex = 0;
			ow.Multiselect = false;
			ow.ReadOnlyChecked = false;
			ow.RestoreDirectory = true;
			ow.ShowReadOnly = false;
			ow.ShowHelp = false;
			ow.Title = TextManager.Current[ "OpenTitle" ];
			ProjectProperties props = ProjectProperties.Default;
			try
			{
				if( ow.ShowPrompt( this, false ) == DialogResult.OK )
				{
					OpenDatasource( ow.FileProxy.LocalFileName );
				}
			}
			catch( ProjectException projectException )
			{
				ShowException( projectException );
			}
			catch( Exception exception )
			{
				ShowException( exception );
			}
			finally
			{
				// Close the animation indefinitely.
				if( props.ProgressIndicator != null )
				{
					( ( Form )props.ProgressIndicator ).Close();
				}
			}
		}

		/// <summary>
		/// Used to deal with the Close File menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		protected void menuButtonItemFileClose_Activate( object sender, EventArgs e )
		{
			AnimationFormManager.Current.StartAnimation( TextManager.Current[ "ValidationStarted" ], this );
			bool boolValidated = Validate();
			AnimationFormManager.Current.StopAnimation();
			if( boolValidated )
			{
				CloseCurrentFile();
			}
		}

		/// <summary>
		/// Used to deal with the Save File menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemFileSave_Activate( object sender, EventArgs e )
		{
			bool boolValidated = Validate();
			if( boolValidated )
			{
				SaveCurrentFile();
			}
		}

		/// <summary>
		/// Used to deal with the Import menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemFileImport_Activate( object sender, EventArgs e )
		{
			OpenFileWrapper ow = new OpenFileWrapper();
			ow.AddExtension = true;
			ow.CheckFileExists = true;
			ow.CheckPathExists = true;
			ow.DefaultExt = "udx.xml";
			ow.Filter = TextManager.Current[ "UDXXMLFileFilter" ] + " (*.udx.xml;*.xml)|*.udx.xml;*.xml";
			ow.ReadOnlyChecked = false;
			ow.ShowHelp = false;
			ow.ShowReadOnly = false;
			ow.ShowHelp = false;
			ow.Title = TextManager.Current[ "ImportTitle" ];

			if( ow.ShowPrompt( this, false ) == DialogResult.OK )
			{
				ImportEditorForm iefImport = null;
				try
				{
					// Import returns true only when the file held fields. If the user cancels the
					// import editor, the managers saved before import are put back, which discards
					// the imported fields.
					if( ( ( UDXProject )this.ParentFormModel.CurrentProject ).Import( ow.FileProxy.LocalFileName, true, false ) )
					{
						ImportEditorFormModel iefmImportParentFormModel = UDXParentFormModel.NewImportEditorFormModel();
						iefImport = new ImportEditorForm( iefmImportParentFormModel );
						if( iefImport.ShowDialog( this ) == DialogResult.OK )
						{
							// After an accepted import the project is marked dirty and the tree
							// rebuilt, so the imported fields appear and will be saved.
							AnimationFormManager.Current.StartAnimation( TextManager.Current[ "Importing" ], this );
							( ( UDXProject )this.UDXParentFormModel.CurrentProject ).MakeDirty();
							( ( UDXTreeEditorModel )treeViewControlUDX.TreeModel ).Reset();
							AnimationFormManager.Current.StopAnimation();
						}
						else
						{
							( ( UDXProject )this.ParentFormModel.CurrentProject ).UDXElementManagers = ( ( UDXProject )this.ParentFormModel.CurrentProject ).PreImportUDXElementManagers;
							( ( UDXProject )this.ParentFormModel.CurrentProject ).SharedUDXManager = ( ( UDXProject )this.ParentFormModel.CurrentProject ).PreImportSharedUDXManager;
						}
					}
					else if( ( ( UDXProject )this.ParentFormModel.CurrentProject ).ValidSchema )
					{
						AnimationFormManager.Current.StopAnimation();
						ShowWarning( TextManager.Current[ "NoFieldsToImport", ow.FileProxy.LocalFileName ] );
					}
					else if( !( ( UDXProject )this.ParentFormModel.CurrentProject ).ValidSchema )
					{
						AnimationFormManager.Current.StopAnimation();
						ShowWarning( TextManager.Current[ "InvalidSchema", ow.FileProxy.LocalFileName ] );
					}
				}
				catch( Exception e2 )
				{
					AnimationFormManager.Current.StopAnimation();
					ShowException( e2 );
				}
				finally
				{
					if( iefImport != null )
					{
						iefImport.Dispose();
					}
				}
			}
			ow.Dispose();
		}

		/// <summary>
		/// Used to deal with the Export XML menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemFileExportXML_Activate( object sender, EventArgs e )
		{
			AnimationFormManager.Current.StartAnimation( TextManager.Current[ "ValidationStarted" ], this );
			bool boolValidated = Validate();
			AnimationFormManager.Current.StopAnimation();
			if( boolValidated )
			{
				SaveFileWrapper sw = new SaveFileWrapper();
				sw.AddExtension = true;
				sw.CheckFileExists = false;
				sw.CheckPathExists = false;
				sw.CreatePrompt = false;
				sw.DefaultExt = "udx.xml";
				sw.Filter = TextManager.Current[ "UDXXMLFileFilter" ] + " (*.udx.xml)|*.udx.xml";
				sw.OverwritePrompt = true;
				sw.ShowHelp = false;
				sw.Title = TextManager.Current[ "ExportTitle" ];
				sw.ShowPrompt( this, new SaveDelegate( SaveUDX ), null );
			}
		}

		private bool SaveUDX( ref string filename, object param, SaveOptions options )
		{
			if( FileLibrary.IsAuthorizedForWrite( filename ) )
			{
				// Validate returns true without checking when the project is clean. Marking the
				// project dirty forces a real validation before export, and a successful export
				// restores the clean state.
				bool boolRestoreDirty = false;
				if( !this.ParentFormModel.CurrentProject.IsDirty )
				{
					( ( ProjectBase )this.ParentFormModel.CurrentProject ).MakeDirty();
					boolRestoreDirty = true;
				}
				if( Validate() )
				{
					( ( UDXProject )this.ParentFormModel.CurrentProject ).Export( filename );
					if( boolRestoreDirty )
					{
						( ( ProjectBase )this.ParentFormModel.CurrentProject ).MakeClean();
					}
					return true;
				}
				return false;
			}
			else
			{
				ShowWarning( TextManager.Current[ "NotAuthorizedToWrite", filename ] );
				// The export dialog opens again after the warning, so the user can pick a location
				// they can write to.
				menuButtonItemFileExportXML_Activate( this, EventArgs.Empty );
				return false;
			}
		}

		/// <summary>
		/// Used to deal with the Exit menu item.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemFileExit_Activate( object sender, EventArgs e )
		{
			AnimationFormManager.Current.StartAnimation( TextManager.Current[ "ValidationStarted" ], this );
			bool boolValidated = Validate();
			AnimationFormManager.Current.StopAnimation();
			CloseCurrentFile();
			Close();
		}
		#region Project event channel events
		/// <summary>
		/// Used to deal with the project event channel's Project Opened event.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="apea">Event argument used by caller.</param>
		private void ProjectEventChannel_ProjectOpened( object aobject, ProjectEventArgs apea )
		{
			// Enable the UI to allow for better user interaction and functionality.
			SetupUI( true, UDXParentFormModel.DisplayFilename );

			// Set the delegate for UDX image list retrieval.
			( ( UDXProject )this.UDXParentFormModel.CurrentProject ).GetImageIndexDelegate = new GetImageIndexDelegate( HandleGetImageIndex );
			// A question handler that is already set is kept. This form becomes the handler only
			// if none is set.
			if( ( ( UDXProject )this.UDXParentFormModel.CurrentProject ).QuestionHandler == null )
			{
				( ( UDXProject )this.UDXParentFormModel.CurrentProject ).QuestionHandler = this;
			}
			treeViewControlUDX.TreeModel = UDXParentFormModel.UDXTreeEditorModel;

			( ( UDXTreeEditorModel )this.UDXParentFormModel.UDXTreeEditorModel ).UDXTreeDirty += new EventHandler( UDXParentForm_UDXTreeDirty );
			( ( UDXTreeEditorModel )this.UDXParentFormModel.UDXTreeEditorModel ).UDXTreeClean += new EventHandler( UDXParentForm_UDXTreeClean );
			treeViewControlUDX.InitializeTree();
		}

		/// <summary>
		/// Used to deal with the project event channel's Project Closed event.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="apea">Event argument used by caller.</param>
		private void ProjectEventChannel_ProjectClosed( object aobject, ProjectEventArgs apea )
		{
			// Disable the UI.
			SetupUI( false, String.Empty );
			propertyGridControlUDX.ElementEditorModel = null;
			( ( UDXTreeEditorModel )this.UDXParentFormModel.UDXTreeEditorModel ).UDXTreeDirty -= new EventHandler( UDXParentForm_UDXTreeDirty );
			( ( UDXTreeEditorModel )this.UDXParentFormModel.UDXTreeEditorModel ).UDXTreeClean -= new EventHandler( UDXParentForm_UDXTreeClean );
			treeViewControlUDX.DeinitializeTree();
			treeViewControlUDX.TreeModel = null;
			( ( UDXProject )this.UDXParentFormModel.CurrentProject ).GetImageIndexDelegate = null;
			// Closing a project clears the image list, so the indices handed out by
			// HandleGetImageIndex no longer apply.
			ImageList.Images.Clear();
		}
		#endregion

		#region Initialization/finalization..

		/// <summary>
		/// Binds the events to be handled.
		/// </summary>
		protected override void InitializeEvents()
		{
			base.ParentFormModel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
			base.ParentFormModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler( ProjectEventChannel_ProjectClosed );

			propertyGridControlUDX.ItemsChanged += new ItemsChangedEventHandler( propertyGridControlUDX_ItemsChanged );
			treeViewControlUDX.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler( treeViewControlUDX_TreeNodeSelectionEdited );
			treeViewControlUDX.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler( treeViewControlUDX_TreeNodeSelectionChanged );
			treeViewControlUDX.TreeNodeChanged += new TreeNodeChangedEventHandler( treeViewControlUDX_TreeNodeChanged );
			treeViewControlUDX.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler( treeViewControlUDX_TreeNodeMenuRequested );
			treeViewControlUDX.TreeNodeRemoved += new TreeNodeRemovedEventHandler( treeViewControlUDX_TreeNodeRemoved );
		}

		/// <summary>
		/// Unbinds the events to be handled.
		/// </summary>
		protected override void DisposeEvents()
		{
			base.ParentFormModel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
			base.ParentFormModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler( ProjectEventChannel_ProjectClosed );

			propertyGridControlUDX.ItemsChanged -= new ItemsChangedEventHandler( propertyGridControlUDX_ItemsChanged );
			treeViewControlUDX.TreeNodeSelectionEdited -= new TreeNodeSelectionEditedEventHandler( treeViewControlUDX_TreeNodeSelectionEdited );
			treeViewControlUDX.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler( treeViewControlUDX_TreeNodeSelectionChanged );
			treeViewControlUDX.TreeNodeChanged -= new TreeNodeChangedEventHandler( treeViewControlUDX_TreeNodeChanged );
			treeViewControlUDX.TreeNodeMenuRequested -= new TreeNodeMenuRequestedHandler( treeViewControlUDX_TreeNodeMenuRequested );
			treeViewControlUDX.TreeNodeRemoved -= new TreeNodeRemovedEventHandler( treeViewControlUDX_TreeNodeRemoved );
		}

		/// <summary>
		/// Performs any visual initialiation.
		/// </summary>
		protected override void InitializeVisually()
		{
			// Set up and initialize the image list.
			ImageList.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["new"] ); // Index 0
			ImageList.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["fieldshared"] ); // Index 1
			ImageList.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["fieldcommitted"] ); // Index 2
			ImageList.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["fieldsharedcommitted"] ); // Index 3

			// Specify that the deleted field image should be the last in the ImageList.  The UDXFieldTreeNodeModel class relies on
            // the deleted field image to be the last in the list.
			ImageList.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["unavailable"] ); // Index 4

			treeViewControlUDX.TreeViewImageList = ImageList;

			this.Icon = ( System.Drawing.Icon )GraphicResourceManager.Current[@"udx"];
			propertyGridControlUDX.PropertyGrid.PropertySort = PropertySort.Categorized;

			//Ensure toolbar on the Property Grid is not visible.
			propertyGridControlUDX.PropertyGrid.ToolbarVisible = false;

			// The toolbar uses its own image list. The ImageIndex values below must match the
			// order of this list.
			ImageList il = new ImageList();
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["import"] ); // Index 0
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["export"] ); // Index 1
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["new"] ); // Index 2
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["fieldshared"] ); // Index 3
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["delete"] ); // Index 4
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["rename"] ); // Index 5
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["expandall"] ); // Index 6
			il.Images.Add( ( System.Drawing.Icon )GraphicResourceManager.Current["collapseall"] ); // Index 7
			this.toolStripUDX.ImageList = il;

			toolStripButtonFileImport.ImageIndex = 0;
			toolStripButtonFileExportXML.ImageIndex = 1;
			toolStripButtonUDXAddField.ImageIndex = 2;
			toolStripButtonUDXShareField.ImageIndex = 3;
			toolStripButtonUDXDeleteField.ImageIndex = 4;
			toolStripButtonUDXRename.ImageIndex = 5;
			toolStripButtonUDXExpandAll.ImageIndex = 6;
			toolStripButtonUDXCollapseAll.ImageIndex = 7;
		}

		/// <summary>
		/// Performs any initialization relating to Bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			treeViewControlUDX.InitializeTree( UDXParentFormModel.UDXTreeEditorModel );
			base.InitializeHelpEx( buttonHelp, "31014" );
		}

		/// <summary>
		/// Opens the supplied file assumed to be a datasource.
		/// </summary>
		/// <param name="astringFilename">The supplied datasource.</param>
		protected void OpenDatasource( string astringFilename )
		{
			// Opening a file that is not a valid datasource throws ProjectException instead of
			// opening it.
			if( UDXParentFormModel.IsValidDataSource( astringFilename ) )
			{
				ProjectProperties props = ProjectProperties.Default;
				props.NominalProjectPath = astringFilename;
				props.ProgressIndicator = null;
				this.OpenFile( props );
			}
			else
			{
				throw new ProjectException( "The file selected (" + astringFilename + ") is not a valid datasource." );
			}
		}

		/// <summary>
		/// Performs any necessary refreshing of bound control elements.
		/// </summary>
		/// <param name="aoSender">Event sender.</param>
		/// <param name="aea">The supplied event argument.</param>
		protected override void RefreshBoundControls( object aoSender, EventArgs aea )
		{
			// The base form's Load refreshes before any project is open, when there is no tree yet.
			if( this.treeViewControlUDX.TreeModel != null )
			( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).Reset();
		}


		/// <summary>
		/// Prompts the user to save their changes in project mode or clean up the TreeEditorModel in standalone mode.
		/// </summary>
		protected override bool CheckForUnsavedChanges( bool aboolAll )
		{
			// In InApp mode changes are discarded without a prompt. The project is marked clean,
			// the dialog result becomes Cancel, and true is returned.
			if( UDXParentFormModel.UDXModeType == UDXModeType.InApp )
			{
				( ( ProjectBase )UDXParentFormModel.CurrentProject ).MakeClean();
				this.DialogResult = DialogResult.Cancel;
				return true;
			}
			return base.CheckForUnsavedChanges( aboolAll );
		}
		#endregion

		#region Event handlers...

		#region Tree view events
		/// <summary>
		/// Handles the tree view control's Node Edited event.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void treeViewControlUDX_TreeNodeSelectionEdited( object aobject, TreeNodeSelectionEditedEventArgs e )
		{
			DisplayProperties( e );
		}

		/// <summary>
		/// Handles the tree view control's Node Selection Changed event.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void treeViewControlUDX_TreeNodeSelectionChanged( object aobject, TreeNodeSelectionChangedEventArgs e )
		{
			RefreshToolbars( e.Selection );
			DisplayProperties( e );
		}

		/// <summary>
		/// Handles the Tree View Control's Node Changed event.
		/// </summary>
		/// <param name="aobject">The sender of this event.</param>
		/// <param name="e">The event data.</param>
		private void treeViewControlUDX_TreeNodeChanged( object aobject, TreeNodeChangedEventArgs e )
		{
			switch( e.TreeNodeChangedType )
			{
				case TreeNodeChangedType.LabelChanged:
					propertyGridControlUDX.RefreshControls();
					break;
				case TreeNodeChangedType.ExpandedChanged:
					// A node path of length 1 means the changed node is a root node, one per
					// domain element type. Expansion changes on deeper nodes are ignored here.
					if( e.NodePath.Length == 1 )
					{
						// The changed node is a root node representing a Domain Element Type.

						if( treeViewControlUDX.TreeView.SelectedNode != null )
						{
							// The tree view control's Tag holds the node model. A node with no
							// parent is the root itself; otherwise the parent is the root whose
							// Expanded flag drives the view.
							UDXTreeNodeModelBase node = ( UDXTreeNodeModelBase )treeViewControlUDX.TreeView.SelectedNode.Tag;
							if( node.Parent == null )
							{
								if( ( ( DomainElementTypeTreeNodeModel )node ).Expanded )
								{
									treeViewControlUDX.TreeView.SelectedNode.Expand();
								}
								else
								{
									treeViewControlUDX.TreeView.SelectedNode.Collapse();
								}
							}
							else
							{
								// The selected node is a field, so its parent's model flag decides
								// whether the parent view node is expanded or collapsed.
								if( ( ( DomainElementTypeTreeNodeModel )node.Parent ).Expanded )
								{
									treeViewControlUDX.TreeView.SelectedNode.Parent.Expand();
								}
								else
								{
									treeViewControlUDX.TreeView.SelectedNode.Parent.Collapse();
								}
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Handles the tree view control's Tree Node Menu Requested event.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void treeViewControlUDX_TreeNodeMenuRequested( object aobject, TreeNodeMenuEventArgs e )
		{
			if( ( ( UDXTreeNodeModelBase )e.Node ).TreeNodeType == TreeNodeType.UserDataExtensionField )
			{
				ContextMenu popupMenu = e.ContextMenu;

				// Formula-based fields never get the Share entry. The inserted items and the
				// removal of the trailing entries happen only for fields that are not formula
				// based.
				if( !( ( UDXFieldTreeNodeModel )e.Node ).GetUDXElement().IsFormulaBased )
				{
					popupMenu.MenuItems.Add( 0, new MenuItem( @"-" ) );
					popupMenu.MenuItems.Add( 0, new MenuItem( TextManager.Current[ "ShareField" ], new EventHandler( HandleShareField ) ) );
					// Share and a separator were both inserted at position 0, so Share ends up
					// first and the separator second. Removing the last item twice then drops the
					// menu's two trailing entries, which leaves the item count as it was.
					popupMenu.MenuItems.RemoveAt( popupMenu.MenuItems.Count - 1 );
					popupMenu.MenuItems.RemoveAt( popupMenu.MenuItems.Count - 1 );
				}
			}
		}

		/// <summary>
		/// Shares the currently selected field.
		/// </summary>
		/// <param name="aobject">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		/// <remarks>
		/// Since this is a universal function for all tools invoking the function,
		/// it is the responsibility of the individual tool to make the populated
		/// shared field a shared availability field by tacking on UoM availability
		/// if it is appropriate for the tool.  i.e. A Wall Thickness is a Water
		/// UoM field, so this tool should make this field a shared availability
		/// field.
		/// </remarks>
		private void HandleShareField( object aobject, EventArgs e )
		{
			if( treeViewControlUDX.TreeModel.SelectedNodeModel != null )
			{
				// The grid is detached before the share dialog runs, because sharing can move the
				// element between managers.
				propertyGridControlUDX.ElementEditorModel = null;
				UDXFieldTreeNodeModel node = ( UDXFieldTreeNodeModel )treeViewControlUDX.TreeModel.SelectedNodeModel;
				UDXElement aelement = null;
				if( !node.IsShared )
				{
					aelement = node.UDXElementManager.ElementAt( node.Index );
				}
				else
				{
					aelement = node.SharedUDXManager.ElementAt( node.Index );
				}
				SharedFieldEditorFormModel sfemFormModel = UDXParentFormModel.NewSharedFieldEditorFormModel( node );
				SharedFieldEditorForm sharedFieldEditor = new SharedFieldEditorForm( sfemFormModel );
				DialogResult dlgRslt = sharedFieldEditor.ShowDialog( this );
				sharedFieldEditor.Dispose();
				// The tree is reset only after OK, since sharing changes which types list the
				// field.
				if( dlgRslt == DialogResult.OK )
				{
					( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).SetIsDirty( true );
					( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).Reset();
				}
			}
		}

		/// <summary>
		/// Handles the tree view control's New Field menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemAddUDX_Activate( object sender, EventArgs e )
		{
			if( treeViewControlUDX.TreeModel.SelectedNodeModel != null )
			{
				UDXTreeNodeModelBase node = ( UDXTreeNodeModelBase )treeViewControlUDX.TreeModel.SelectedNodeModel;
				if( node.Parent == null )
				{
					// A selected root receives the new field directly. A selected field passes the
					// new field to its parent type.
					treeViewControlUDX.TreeModel.AddElement( node, 1/*field count*/ );
				}
				else
				{
					treeViewControlUDX.TreeModel.AddElement( node.Parent, 1/*field count*/ );
				}
				if( treeViewControlUDX.TreeView.SelectedNode != null )
				{
					// Label editing starts on the newly selected node so the user can name the
					// field straight away.
					treeViewControlUDX.TreeView.SelectedNode.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Handles the tree view control's Share Field menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemShareUDX_Activate( object sender, EventArgs e )
		{
			HandleShareField( sender, e );
		}

		/// <summary>
		/// Handles the tree view control's Delete Field menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemDeleteUDX_Activate( object sender, EventArgs e )
		{
			// We have to clear the Property Grid affiliated with this element before any type
			// of removal from the tree is executed...
			propertyGridControlUDX.ElementEditorModel = null;
			treeViewControlUDX.TreeModel.RemoveElement( treeViewControlUDX.TreeModel.SelectedNodeModel );
		}


		/// <summary>
		/// Handles the tree view control's rename UDX menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemRenameUDX_Activate( object sender, EventArgs e )
		{
			if( this.treeViewControlUDX.TreeModel.SelectedNodeModel != null )
			{
				UDXTreeNodeModelBase node = ( UDXTreeNodeModelBase )treeViewControlUDX.TreeModel.SelectedNodeModel;
				// Root type nodes are not renamed. Only fields enter label editing.
				if( node.Parent != null )
				{
					if( treeViewControlUDX.TreeView.SelectedNode != null )
						treeViewControlUDX.TreeView.SelectedNode.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Handles the tree view control's Expand All menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemExpandAll_Activate( object sender, EventArgs e )
		{
			// Get all the root (parent) nodes.
			ITreeNodeModel[] nodeRoots = treeViewControlUDX.TreeModel.GetRootTreeNodeModels();
			// The cast in the loop requires every root to be a DomainElementTypeTreeNodeModel.
			foreach( DomainElementTypeTreeNodeModel node in nodeRoots )
			{
				// For each parent node, set the expanded flag to true.
				treeViewControlUDX.TreeModel.SetExpanded( node, true );
			}
			( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).Reset();
		}

		/// <summary>
		/// Handles the tree view control's Collapse All menu item click event.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void menuButtonItemCollapseAll_Activate( object sender, EventArgs e )
		{
			// Get all the root (parent) nodes.
			ITreeNodeModel[] nodeRoots = treeViewControlUDX.TreeModel.GetRootTreeNodeModels();
			foreach( DomainElementTypeTreeNodeModel node in nodeRoots )
			{
				// For each parent node, set the expanded flag to false.
				treeViewControlUDX.TreeModel.SetExpanded( node, false );
			}
			( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).Reset();
		}
		#endregion

		#region Property grid events
		/// <summary>
		/// Invokes the functionality to show the category selector dialog.
		/// </summary>
		private void HandleGetCategories()
		{
			UDXElementPropertyGridEditorModel pgem = ( UDXElementPropertyGridEditorModel )this.propertyGridControlUDX.ElementEditorModel;
			UDXElement aelement = pgem.AssociatedElement;
			//Check if the specified category (currently in the property grid model) is in
			//the datasource and if not add it...
			( ( UDXProject )this.UDXParentFormModel.CurrentProject ).AddCategory( aelement.Category );

			CategorySelectorFormModel csfmEditedAt = UDXParentFormModel.NewCategorySelectorFormModel( aelement );
			CategorySelectorForm cse = new CategorySelectorForm( csfmEditedAt );
			DialogResult dlgRslt = FormLibrary.ShowDialog( cse, this, true );
			if( dlgRslt == DialogResult.OK )
			{
				( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).SetIsDirty( true );
				this.propertyGridControlUDX.RefreshControls();
			}
		}

		/// <summary>
		/// Invokes the functionality to show the enumerated field definition editor.
		/// </summary>
		private void HandleEditEnumeratedField()
		{
			UDXElementPropertyGridEditorModel pgem = ( UDXElementPropertyGridEditorModel )this.propertyGridControlUDX.ElementEditorModel;
			int intPosition = pgem.Position;
			UDXElement aelement = pgem.AssociatedElement;
			EnumeratedFieldDefinitionEditorFormModel edem = UDXParentFormModel.NewEnumeratedFieldDefinitionEditorFormModel( aelement );
			EnumeratedFieldDefinitionEditorForm efe = new EnumeratedFieldDefinitionEditorForm( edem );
			efe.StartPosition = FormStartPosition.CenterParent;
			DialogResult dlgRslt = efe.ShowDialog( this );
			efe.Dispose();
			if( dlgRslt == DialogResult.OK )
			{
				// If enumerations remain but the default is no longer one of them, the default
				// becomes the first enumeration's value. With no enumerations left, the default is
				// not changed.
				if( ( aelement.EnumeratedElementManager.Count > 0 ) && !( aelement.EnumeratedDefaultValueValid() ) )
				{
					//If the currently specified default value is no longer enumerated, set the default value to the
					//first in the list of enumerations...
					if( aelement.EnumeratedElementManager.Count > 0 )
					{
						int defaultValue = aelement.EnumeratedElementManager.ElementAt( 0 ).EnumerationValue;
						aelement.DefaultValue = defaultValue;
					}
				}
				( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).SetIsDirty( true );
				this.propertyGridControlUDX.RefreshControls();
			}
		}

		/// <summary>
		/// Invokes the functionality to show the formula field editor.
		/// </summary>
		private void HandleEditExpressionField()
		{
			UDXElementPropertyGridEditorModel pgem = ( UDXElementPropertyGridEditorModel )this.propertyGridControlUDX.ElementEditorModel;
			int intPosition = pgem.Position;
			UDXElement aelement = pgem.AssociatedElement;
			UDXTreeNodeModelBase node = ( UDXTreeNodeModelBase )treeViewControlUDX.TreeModel.SelectedNodeModel;
			// The formula editor receives the selected node's per-type element manager.
			FormulaFieldEditorFormModel ffefmEditedAt = UDXParentFormModel.NewFormulaFieldEditorFormModel( aelement, node.UDXElementManager );
			FormulaFieldEditorForm ffef = new FormulaFieldEditorForm( ffefmEditedAt );
			try
			{
				if( FormLibrary.ShowDialog( ffef, this, false ) == DialogResult.OK )
				{
					// Retrieve the positioning field definition from the Element Editor Model.
					IPositioningFieldDefinition pfd = ( IPositioningFieldDefinition )pgem.FieldDefinitionNamed( FieldNames.ExpressionFieldName );

					// Assigne the formula to the formula field element.
					pfd.SetValueAt( pgem.Position, ffefmEditedAt.Formula );
					( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).SetIsDirty( true );
					this.propertyGridControlUDX.RefreshControls();
				}
			}
			finally
			{
				ffef.Dispose();
			}
		}
		#endregion

		private void UDXParentForm_UDXTreeDirty( object sender, EventArgs e )
		{
			( ( ProjectBase )this.ParentFormModel.CurrentProject ).MakeDirty();
		}

		private void UDXParentForm_UDXTreeClean( object sender, EventArgs e )
		{
			( ( ProjectBase )this.ParentFormModel.CurrentProject ).MakeClean();
		}

		private void treeViewControlUDX_TreeNodeRemoved( object aobject, TreeNodeRemovedEventArgs e )
		{
			propertyGridControlUDX.ElementEditorModel = null;
			//The length of this path array should be 2 if the node is a Field.
			if( e.NodePath.Length == 2 )
			{
				// We know that this single node represents a UDX element.
				UDXFieldTreeNodeModel node = ( UDXFieldTreeNodeModel )e.NodePath[1];
				if( node.IsShared )
				{
					// We need to find the constant representing the type of element (for the shared element case)
					DomainElementTypeTreeNodeModel dettnParent = ( DomainElementTypeTreeNodeModel )node.Parent;
					// We need the underlying UDX element for the node referenced.
					if( node.GetUDXElement().SharedDomainElementTypeIds.Count == 2 )
					{
						UDXElement udxeToMove = node.SharedUDXManager.ElementAt( node.Index );
						// Set the ID to Not Supported
						udxeToMove.SharedDomainElementTypeIds.RemoveAt( udxeToMove.SharedDomainElementTypeIds.IndexOf( dettnParent.DomainElementTypeId ) );
						// The removed type is recorded as not supported, so the field no longer
						// shows under that type.
						udxeToMove.NotSupportedDomainElementTypeIds.Add( dettnParent.DomainElementTypeId );
						DomainElementTypeTreeNodeModel dttnToReceiveRemove = null;
						// This finds the root node for the remaining type. If no root matches, the
						// element stays in the shared manager with its lists already updated.
						foreach( DomainElementTypeTreeNodeModel dettnRoot in treeViewControlUDX.TreeModel.GetRootTreeNodeModels() )
						{
							if( dettnRoot.DomainElementTypeId == udxeToMove.SharedDomainElementTypeIds[0] )
							{
								dttnToReceiveRemove = dettnRoot;
								break;
							}
						}
						if( dttnToReceiveRemove != null )
						{
							// The flag is cleared before the element is added, so the per-type
							// manager receives it as an unshared field.
							udxeToMove.IsShared = false;
							// Add a copy of the element in the shared manager.
							dttnToReceiveRemove.UDXElementManager.Add( udxeToMove );
							// Remove the shared UDX field from the shared UDX manager.
							node.SharedUDXManager.Delete( node.Index );
							// Reset the label for the generic shared node whose UDX element we just moved off. For this to work LabelIndex must currently point to the
							// node we just moved from.
							IDictionary<int, int> dicContainer = new Dictionary<int, int>( node.SharedUDXManager.Count );
							HmIDCollection idsContainer = new HmIDCollection( node.SharedUDXManager.Count );
							foreach( UDXElement udxeSharedElement in node.SharedUDXManager.Elements() )
							{
								foreach( int elementTypeId in udxeSharedElement.SharedDomainElementTypeIds )
								{
									if( !dicContainer.ContainsKey( elementTypeId ) )
									{
										dicContainer.Add( elementTypeId, elementTypeId );
										idsContainer.Add( elementTypeId );
									}
								}
							}
							// If no shared elements remain, there are no shared type ids, and this
							// partial reset is skipped.
							if( idsContainer.Count > 0 )
							{
								( ( UDXTreeEditorModel )treeViewControlUDX.TreeModel ).Reset( idsContainer );
							}
						}
					}
					else
					{
						// Since there is more than one supported domain element removal, just remove the domain element from the shared element supported list
						UDXElement udxeToMove = node.SharedUDXManager.ElementAt( node.Index );
						udxeToMove.SharedDomainElementTypeIds.RemoveAt( udxeToMove.SharedDomainElementTypeIds.IndexOf( dettnParent.DomainElementTypeId ) );
						udxeToMove.NotSupportedDomainElementTypeIds.Add( dettnParent.DomainElementTypeId );
					}
				}
			}

			// Reset the tree from the node removed....
			( ( UDXTreeEditorModel )treeViewControlUDX.TreeModel ).Reset( e.ParentPath[0] );
			treeViewControlUDX.TreeModel.SelectedNodeModel = e.ParentPath[0];
			// The toolbar buttons depend on the new selection, which is now a root, so this runs
			// after the selection is set.
			RefreshToolbars( treeViewControlUDX.TreeModel.SelectedNodeModel );
		}

		private void propertyGridControlUDX_ItemsChanged( object aobject, ItemsChangedEventArgs e )
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "propertyGridControlUDX_ItemsChanged" );
			// This prevents re-entrant events from erroneously getting handled.
			if( !ItemsChangedHandled )
			{
				ItemsChangedHandled = true;
				// Check if the item change type results in a complete refresh.  If it does then handle appropriately.
				if( e.ItemChangeType == ItemChangeType.Sort )
				{
					HmIDCollection idsContainer = new HmIDCollection( e.ItemIndices.Count );
					for( int i = 0; i < e.ItemIndices.Count; i++ )
					{
						idsContainer.Add( ( int )e.ItemIndices[i] );
					}
					( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).Reset( idsContainer );
				}
				else
				{
					// Only need to reset the tree this one node specified...
					if( ( ( UDXTreeNodeModelBase )treeViewControlUDX.TreeModel.SelectedNodeModel ).TreeNodeType != TreeNodeType.DomainElementType )
						( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).ResetLabel( treeViewControlUDX.TreeModel.SelectedNodeModel );
				}

				// Set the IsDirty flag as required.
				if( e.ItemChangeType == ItemChangeType.ItemChangedNoAffect )
				{
					( ( UDXTreeEditorModel )this.treeViewControlUDX.TreeModel ).SetIsDirty( true );
				}
				ItemsChangedHandled = false;
			}
		}
		#endregion

		#region Button Handlers

		#region buttonOk Button Handler
		/// <summary>
		/// Used to deal with the click event of the OK form button.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void buttonOk_Click( object sender, EventArgs e )
		{
			AnimationFormManager.Current.StartAnimation( TextManager.Current[ "ValidationStarted" ], this );
			bool boolValidated = Validate();
			AnimationFormManager.Current.StopAnimation();
			if( boolValidated )
			{
				AnimationFormManager.Current.StartAnimation( TextManager.Current[ "SavingUDXFields" ], this );
				this.ParentFormModel.SaveCurrentProject();
				// The project is saved before it is closed. CloseUDX receives 0 on OK and 1 on
				// Cancel.
				this.ParentFormModel.CloseCurrentProject( ProjectProperties.Default );
				AnimationFormManager.Current.StopAnimation();
				this.DialogResult = DialogResult.OK;

				this.UDXParentFormModel.CloseUDX( 0 );
				this.Close();
			}
		}
		#endregion

		#region buttonCancel Button Handler
		/// <summary>
		/// Used to deal with the click event of the Cancel form button.
		/// </summary>
		/// <param name="sender">Object that called this method.</param>
		/// <param name="e">Event argument used by caller.</param>
		private void buttonCancel_Click( object sender, EventArgs e )
		{
			this.DialogResult = DialogResult.Cancel;
			( ( UDXTreeEditorModel )this.UDXParentFormModel.UDXTreeEditorModel ).SetIsDirty( false );
			CloseCurrentFile();
			this.UDXParentFormModel.CloseUDX( 1 );
			this.Close();
		}
		#endregion

		#endregion



	}
}
