/*
 * Dialog that shows a workspace customization tree model in a tree view, with toolbar buttons to
 * expand or collapse every node. The constructor calls Begin on the form model, and the OK and
 * Cancel handlers later call Ok or Cancel on that same model before closing. The base class hooks
 * fill in the rest: InitializeBindings attaches the tree model and help, InitializeText sets the
 * title and tooltips, and InitializeVisually builds the toolbar and tree image lists.
 * InitializeVisually also records, in the tree model's ImageIndexMap, which image index belongs to
 * each domain element type ID. Form settings are loaded on Load and saved on Closed.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Form for customizing the WorkspacePropertyGrid
	/// </summary>
	public class WorkspacePropertyGridCustomizationForm : SyrofenForm
	{
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private TreeViewControl treeViewControlCustomization;
		private System.Windows.Forms.ToolBar toolBarCustomization;
		private System.Windows.Forms.ToolBarButton toolBarButtonExpand;
		private System.Windows.Forms.ToolBarButton toolBarButtonCollapse;

		private System.ComponentModel.IContainer components;

		#region Fields.

			private IHmIDToObjectDictionary m_quickSelectMap = null;
			private System.Collections.IDictionary m_menuMap = null;
			private IHmIDToObjectDictionary m_elementTypeToMenuMap = null;

		#endregion // Fields.

		#region Constructors.

			public WorkspacePropertyGridCustomizationForm( SyrofenFormModel formModel ) : base( formModel )
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				// Begin is paired with the Ok or Cancel call made in buttonOK_Click or
				// buttonCancel_Click.
				this.FormModel.Begin();
			}

		#endregion // Constructors.

		#region Methods.
			
			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// Child components are released only on an explicit Dispose, not from a finalizer;
				// the base call runs in both cases.
				if( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
		#endregion // Methods.

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspacePropertyGridCustomizationForm));
			this.treeViewControlCustomization = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.toolBarCustomization = new System.Windows.Forms.ToolBar();
			this.toolBarButtonExpand = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCollapse = new System.Windows.Forms.ToolBarButton();
			this.SuspendLayout();
			// 
			// treeViewControlCustomization
			// 
			resources.ApplyResources(this.treeViewControlCustomization, "treeViewControlCustomization");
			this.treeViewControlCustomization.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControlCustomization.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			this.treeViewControlCustomization.EditAfterAdd = true;
			this.treeViewControlCustomization.Name = "treeViewControlCustomization";
			this.treeViewControlCustomization.ReflectChildOrder = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlCustomization, ((bool)(resources.GetObject("treeViewControlCustomization.ShowHelp"))));
			this.treeViewControlCustomization.TreeModel = null;
			this.treeViewControlCustomization.TreeViewImageList = null;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// toolBarCustomization
			// 
			resources.ApplyResources(this.toolBarCustomization, "toolBarCustomization");
			this.toolBarCustomization.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.toolBarButtonExpand,
																									this.toolBarButtonCollapse});
			this.toolBarCustomization.Divider = false;
			this.toolBarCustomization.Name = "toolBarCustomization";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarCustomization, ((bool)(resources.GetObject("toolBarCustomization.ShowHelp"))));
			this.toolBarCustomization.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarCustomization_ButtonClick);
			// 
			// toolBarButtonExpand
			// 
			this.toolBarButtonExpand.Name = "toolBarButtonExpand";
			this.toolBarButtonExpand.Tag = "Expand";
			// 
			// toolBarButtonCollapse
			// 
			this.toolBarButtonCollapse.Name = "toolBarButtonCollapse";
			this.toolBarButtonCollapse.Tag = "Collapse";
			// 
			// WorkspacePropertyGridCustomizationForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.treeViewControlCustomization);
			this.Controls.Add(this.toolBarCustomization);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WorkspacePropertyGridCustomizationForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region abstract method implementation

			/// <summary>									 
			/// Initialize data bindings in 
			/// this method.  Override and call method on base class at end.
			/// </summary>
			protected override void InitializeBindings()
			{
				// The model is assigned first, so InitializeTree works against this form's
				// customization tree model.
				treeViewControlCustomization.TreeModel = this.WorkspacePropertyGridCustomizationFormModel.WorkspaceCustomizationTreeModel;
				treeViewControlCustomization.InitializeTree();

				InitializeHelpEx(this.buttonHelp, "45005");
			}					
			
			/// <summary>
			/// Event handler references to DataBoundControl's must be 
			/// stored by form in this method.  Add event handlers
			/// to DataBoundControl's by calling their AssignEventHandler
			/// method in this method now.  Override and call
			/// method on base class at end.
			/// </summary>
			protected override void InitializeEvents()
			{
			}

			/// <summary>
			/// Null references for initialized
			/// event handlers here.  
			/// Override and call method on base
			/// class at end.
			/// </summary>
			protected override void DisposeEvents()
			{
			}

			/// <summary>
			/// Used in CommitData to refresh all controls bound to the 
			/// model that require refreshing after data is applied.
			/// Override and call method on base class at end.
			/// </summary>
			protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
			{
			}

			/// <summary>
			/// Manage text in this method.
			/// Also add the follow statement to the form constructor when accessing and
			/// assigning strings so that form can be translated to other languages using
			/// an automated external process:
			/// // this.GetText(this);
			/// </summary>
			protected override void InitializeText()
			{
				// Set form name

				this.Text = TextManager.Current[this.Name, new string[] {WorkspacePropertyGridCustomizationFormModel.Workspace.Label}] ;

				// Tooltips take no format arguments, hence the empty arrays. The title above
				// instead gets the workspace label as its one argument.
				toolBarButtonExpand.ToolTipText = TextManager.Current["toolBarButtonExpandAll", new string[0]];
				toolBarButtonCollapse.ToolTipText = TextManager.Current["toolBarButonCollapseAll", new string[0]];
			}

			/// <summary>
			/// Finalize visual properties 
			/// in this method.  Visual
			/// properties must NOT be
			/// assigned in constructor.
			/// </summary>
			protected override void InitializeVisually()
			{
				// Images are added in the same order as the ImageIndex values assigned below:
				// expandall is at 0 and collapseall at 1.
				ImageList toolbarButtons= new ImageList();
			
				toolbarButtons.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
				toolbarButtons.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);

				toolBarCustomization.ImageList = toolbarButtons;

				toolBarButtonExpand.ImageIndex = 0;
				toolBarButtonCollapse.ImageIndex = 1;


				ImageList tvcBoldImages = new ImageList();
				ImageList tvcImages = new ImageList();

				// The four fixed icons take indexes 0 to 3, so domain element type icons start at
				// index 4.
				tvcImages.Images.Add((Icon)GraphicResourceManager.Current["prototype"]);
				tvcImages.Images.Add((Icon)GraphicResourceManager.Current["new"]);
				tvcImages.Images.Add((Icon)GraphicResourceManager.Current["flextableresultfield"] );
				tvcImages.Images.Add((Icon)GraphicResourceManager.Current["unavailable"] );

				// Cleared first, so the map reflects only the image list built in this call.
				WorkspacePropertyGridCustomizationFormModel.WorkspaceCustomizationTreeModel.ImageIndexMap.Clear();
				
				HmIDCollection domainIDs = WorkspacePropertyGridCustomizationFormModel.DomainElementTypeIDs;
				
				// Each ID's icon is appended and the index it lands at is recorded. For example,
				// with IDs {7, 12}, 7 maps to 4 and 12 maps to 5.
				for( int i = 0; i < domainIDs.Count; i++ )
				{
					int id = domainIDs[i];

					tvcImages.Images.Add( (Icon)GraphicResourceManager.Current[ StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( id ) ] );

					int imgIndex = tvcImages.Images.Count - 1;
					WorkspacePropertyGridCustomizationFormModel.WorkspaceCustomizationTreeModel.ImageIndexMap.Add( id, imgIndex );
				}

				treeViewControlCustomization.TreeViewImageList = tvcImages;
				
				this.Icon = (Icon)GraphicResourceManager.Current["customizations"];
			}
		#endregion

		#region Accessors.

		private WorkspacePropertyGridCustomizationFormModel WorkspacePropertyGridCustomizationFormModel
		{
			// Casts the base FormModel. Constructing the form with any other model type makes this
			// throw InvalidCastException.
			get{return (WorkspacePropertyGridCustomizationFormModel)FormModel;}
		}

		/// <summary>
		/// Created on first read; every later read returns the same instance.
		/// </summary>
		private IHmIDToObjectDictionary QuickSelectionMap
		{
			get 
			{
				if( m_quickSelectMap == null )
				{
					m_quickSelectMap = new HmIDToObjectHashtable();
				}
				return m_quickSelectMap;
			}
		}

		private System.Collections.IDictionary MenuMap
		{
			get
			{
				if( m_menuMap == null )
				{
					m_menuMap = new System.Collections.Hashtable();
				}

				return m_menuMap;
			}
		}

		private IHmIDToObjectDictionary ElementTypeToMenuMap
		{
			get
			{
				if( m_elementTypeToMenuMap == null )
				{
					m_elementTypeToMenuMap = new HmIDToObjectHashtable();
				}
				return m_elementTypeToMenuMap;
			}
		}
			
		#endregion Accessors.

		#region Event Handlers.

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// DialogResult is set before the model's Ok runs, so a caller of ShowDialog sees OK
			// once Close ends the dialog.
			this.DialogResult = DialogResult.OK;
			this.FormModel.Ok();
			this.Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Escape also reaches this handler, because the button is the form's CancelButton.
			this.DialogResult = DialogResult.Cancel;
			this.FormModel.Cancel();
			this.Close();
		}

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			// Saved settings are applied before the base Load handler runs; the Closed override
			// saves them before its base handler.
			LoadFormSettings();
			base.SyrofenForm_Load( sender, e );
		}

		protected override void SyrofenForm_Closed(object sender, System.EventArgs e)
		{
			this.SaveFormSettings();
			base.SyrofenForm_Closed( sender, e );
		}


		private void treeViewControlCustomization_TreeNodeMenuRequested( object aobject, TreeNodeMenuEventArgs e )
		{

			e.ContextMenu.MenuItems.Clear();

		}

		private void toolBarCustomization_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The designer sets Tag to "Expand" or "Collapse" on the two buttons. Any other tag,
			// or a null Tag, falls to default and does nothing.
			string action = (string)e.Button.Tag;

			switch (action) 
			{
				case "Expand":	this.treeViewControlCustomization.ExpandAll();
								
					break;

				case "Collapse":this.treeViewControlCustomization.CollapseAll();
					break;

				default:
					break;
			}
		}


		#endregion Event Handlers.

	}
}
