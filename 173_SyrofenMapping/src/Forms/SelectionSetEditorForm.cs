/*
 * A fixed dialog that lets the user edit the elements of a selection set in a grid-based
 * collection editor, and returns OK or Cancel. The field definition given to the constructor is
 * bound to the editor control in InitializeBindings, and the form's other overrides hook up the
 * grid's change event, the toolbar icon and the localized text. Whether the toolbar Delete button
 * is enabled follows the row count of the editor's table model: it is set at binding time, after
 * each delete and whenever the grid reports changed items. Removal is switched on at binding, and
 * OK and Cancel both switch it off again before closing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping.Adapting;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Includes a collection editor control for editing a selection set.
	/// </summary>
	public class SelectionSetEditorForm : SyrofenForm
	{
        private Button buttonOk;
		private Button buttonCancel;
		private Button buttonHelp;
        private ToolBar toolBarSelectionSetEditor;
        private ToolBarButton toolBarButtonDelete;

        private CollectionFieldDefinitionControl collectionFieldDefinitionControl;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The collection being edited; it comes from the constructor, is exposed through
        /// CollectionFieldDefinition and is bound to the editor control in InitializeBindings.
        /// </summary>
        private HmIDCollectionDomainFieldDefinition m_fielddefinitionCollection;
        /// <summary>
        /// Passed as the second key when the window title is looked up in InitializeText.
        /// </summary>
        private string m_stringSelectionSetLabel = string.Empty;
    
        /// <summary>
		/// Constructor.
		/// </summary>
		public SelectionSetEditorForm(HmIDCollectionDomainFieldDefinition acollectionfielddefinition, string astringSelectionSetLabel,
                                      string astringHelpFilename)
		{
			InitializeComponent();
            m_fielddefinitionCollection = acollectionfielddefinition;
            m_stringSelectionSetLabel = astringSelectionSetLabel;
			InitializeHelpEx(buttonHelp, astringHelpFilename, "35126");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectionSetEditorForm));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolBarSelectionSetEditor = new System.Windows.Forms.ToolBar();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.collectionFieldDefinitionControl = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOk, ((bool)(resources.GetObject("buttonOk.ShowHelp"))));
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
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
            // toolBarSelectionSetEditor
            // 
            resources.ApplyResources(this.toolBarSelectionSetEditor, "toolBarSelectionSetEditor");
            this.toolBarSelectionSetEditor.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDelete});
            this.toolBarSelectionSetEditor.Divider = false;
            this.toolBarSelectionSetEditor.Name = "toolBarSelectionSetEditor";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarSelectionSetEditor, ((bool)(resources.GetObject("toolBarSelectionSetEditor.ShowHelp"))));
            this.toolBarSelectionSetEditor.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarSelectionSetEditor_ButtonClick);
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // collectionFieldDefinitionControl
            // 
            this.collectionFieldDefinitionControl.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControl, "collectionFieldDefinitionControl");
            this.collectionFieldDefinitionControl.Name = "collectionFieldDefinitionControl";
            this.collectionFieldDefinitionControl.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControl, ((bool)(resources.GetObject("collectionFieldDefinitionControl.ShowHelp"))));
            // 
            // SelectionSetEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.collectionFieldDefinitionControl);
            this.Controls.Add(this.toolBarSelectionSetEditor);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectionSetEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        protected override void InitializeBindings()
        {
            // Binding has to happen first, because TableEditorModel and the Count check below both
            // read the control's table model.
            collectionFieldDefinitionControl.CollectionDomainFieldDefinition = CollectionFieldDefinition;
            // Allows rows to be removed while the dialog is open; both OK and Cancel reset this to
            // false.
            TableEditorModel.ResetAllowRemove(true);
            // If the collection is empty, Count is 0, so Delete starts out disabled.
            toolBarButtonDelete.Enabled = (collectionFieldDefinitionControl.CollectionTableModel.Count > 0);
        }

        protected override void InitializeEvents()
        {
            collectionFieldDefinitionControl.FlexGridControl.ItemsChanged += new ItemsChangedEventHandler(FlexGridControl_ItemsChanged);
        }

        protected override void InitializeVisually()
        {
            // The designer code never creates components, so it is created here so that Dispose
            // also disposes the ImageList.
            if (components == null)
            {
                components = new Container();
            }

            ImageList imagelist = new ImageList(components);
            imagelist.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolBarSelectionSetEditor.ImageList = imagelist;
            // Index 0 is the single delete icon added to the list above.
            toolBarButtonDelete.ImageIndex = 0;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[Name, m_stringSelectionSetLabel];
            buttonOk.Text = TextManager.Current[buttonOk.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
        }

        protected override void DisposeEvents()
        {
            // Removes the handler attached in InitializeEvents; a new delegate for the same method
            // and target compares equal, so the removal works.
            collectionFieldDefinitionControl.FlexGridControl.ItemsChanged -= new ItemsChangedEventHandler(FlexGridControl_ItemsChanged);
        }

        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
        }

        #region Public properties.
        /// <summary>
        /// A CollectionDomainFieldDefinition object that is being edited.
        /// </summary>
        public HmIDCollectionDomainFieldDefinition CollectionFieldDefinition
        {
            get{return m_fielddefinitionCollection;}
        }
        #endregion

        #region Private properties.
        private SelectionSetElementCollectionEditorModel TableEditorModel
        {
            // The cast throws if the control's model is not a
            // SelectionSetElementCollectionEditorModel.
            get{return (SelectionSetElementCollectionEditorModel)collectionFieldDefinitionControl.CollectionTableModel;}
        }
        #endregion

        #region Event handlers.
        private void buttonOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Only OK runs the control's leave handling before closing; Cancel skips it.
            collectionFieldDefinitionControl.HandleLeave();
            TableEditorModel.ResetAllowRemove(false);
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            TableEditorModel.ResetAllowRemove(false);
            Close();
        }

        private void toolBarSelectionSetEditor_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string sTag = e.Button.Tag.ToString();
            // Matches the Tag value that InitializeComponent gives the delete button.
            if (sTag=="Delete")
            {
                collectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
                // Checks the count again after the delete, so removing the last row disables the
                // button.
                toolBarButtonDelete.Enabled = collectionFieldDefinitionControl.CollectionTableModel.Count>0;
            }
        }

        private void FlexGridControl_ItemsChanged(object aobject,ItemsChangedEventArgs e)
        {
            // Leaves the button as it is when the control or its model is absent.
            if (collectionFieldDefinitionControl!=null && collectionFieldDefinitionControl.CollectionTableModel!=null)
            {
                toolBarButtonDelete.Enabled = collectionFieldDefinitionControl.CollectionTableModel.Count>0;
            }
        }
        #endregion
    }
}
