/*
 * Lets the user build a list of element IDs to leave out and hands that list back through
 * ElementsToExclude when the form closes. The list is shown in a grid bound to the form model's
 * table model. Elements are added by picking on the drawing: DoSelection hides this form and its
 * owner and starts a multi-pick session, and MultipleSelect_SelectionEnded passes the picked
 * result to the model and shows both forms again. Remove and Remove All edit the same collection
 * that OK and Cancel read into the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    public class ElementsToExcludeForm : SyrofenForm
    {
        /// <summary>
        /// Backing field for the result; it stays null until OK, Cancel or an Abort close assigns
        /// it.
        /// </summary>
        HmIDCollection m_elementsToExclude;

        private System.ComponentModel.IContainer components = null;
        private ToolStripEx toolStripElementsToExclude;
        private ToolStripButton toolStripButtonSelectFromDrawing;
        private ToolStripButton toolStripButtonRemove;
        private FlexGridControl flexGridControlElementsToExclude;
        private Button buttonOK;
        private Button buttonCancel;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonRemoveAll;

        public ElementsToExcludeForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();
        }

        /// <summary>
        /// The result the caller reads after the form closes; the private setter turns a null
        /// assignment into an empty collection, so once set it is never null.
        /// </summary>
        public HmIDCollection ElementsToExclude
        {
            get { return m_elementsToExclude; }
            private set
            {
                m_elementsToExclude = value;
                
                if ( m_elementsToExclude == null )
                    m_elementsToExclude = new HmIDCollection();
            }
        }

        protected override void InitializeBindings()
        {
            flexGridControlElementsToExclude.TableModel = ElementsToExcludeFormModel.ElementsToExcludeTableModel;
        }

        protected override void InitializeText()
        {
            Text = FormModel.Label;
            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];

            toolStripButtonSelectFromDrawing.ToolTipText = TextManager.Current["toolBarButtonSelectFromDrawing"];
            toolStripButtonRemove.ToolTipText = TextManager.Current["toolBarButtonRemoveElementFromResults"];
            toolStripButtonRemoveAll.Text = TextManager.Current[toolStripButtonRemoveAll.Name];
            toolStripButtonRemoveAll.ToolTipText = TextManager.Current[toolStripButtonRemoveAll.Name];
        }

        protected override void InitializeVisually()
        {
            // The order of Images.Add fixes the indexes used below: 0 is the select-from-drawing
            // icon and 1 the remove icon, while Remove All shows text only and takes no image.
            ImageList il = new ImageList();
            il.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["selectfromdrawing"] );
            il.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["remove"] );
            toolStripElementsToExclude.ImageList = il;
            toolStripButtonSelectFromDrawing.ImageIndex = 0;
            toolStripButtonRemove.ImageIndex = 1; 
        }

        private void DoSelection()
        {
            // The owner window is enabled for the pick and is disabled again in
            // MultipleSelect_SelectionEnded.
            Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(ElementsToExcludeFormModel.OwnerWindow);
            // A new handler is added on every pick and removed in MultipleSelect_SelectionEnded.
            ElementsToExcludeFormModel.MultipleSelect.SelectionEnded += new Mapping.Support.MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);
            MultiPickAssistWithQueriesFormModel xFormModel = ElementsToExcludeFormModel.NewMultiPickAssistWithQueriesFormModel();
            MultiPickAssistWithQueriesForm xForm = new MultiPickAssistWithQueriesForm(xFormModel);
            Framework.Windows.Forms.Library.FormLibrary.Show(xForm, ElementsToExcludeFormModel.OwnerWindow);
            // This form and its owner both stay hidden until the selection-ended handler shows
            // them again.
            Visible = false;
            Owner.Visible = false;
            ElementsToExcludeFormModel.BeginSelection();
        }

        private ElementsToExcludeFormModel ElementsToExcludeFormModel
        {
            get { return FormModel as ElementsToExcludeFormModel; }
        }

        protected override void HandleApplicationLock( object sender, ApplicationLockEventArgs e )
        {
            // Do nothing for this form.
        }

        protected override void HandleApplicationUnlock( object sender, ApplicationLockEventArgs e )
        {
            // Do nothing for this form.
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.OK;
            // Builds the result from the collection the grid shows at the moment OK is pressed.
            ElementsToExclude = new HmIDCollection(ElementsToExcludeFormModel.ElementsToExcludeTableModel.HmIDCollection);
            Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            DialogResult = DialogResult.Cancel;
            // The model's Cancel runs before the result is built, so ElementsToExclude holds
            // whatever the table model's collection contains after Cancel.
            FormModel.Cancel();
            ElementsToExclude = new HmIDCollection( ElementsToExcludeFormModel.ElementsToExcludeTableModel.HmIDCollection );
            Close();
        }

        private void toolStripButtonSelectFromDrawing_Click( object sender, EventArgs e )
        {
            DoSelection();
        }

        private void toolStripButtonRemove_Click( object sender, EventArgs e )
        {
            flexGridControlElementsToExclude.DeleteSelectedItems();
        }

        private void buttonRemoveAll_Click( object sender, EventArgs e )
        {
            // The grid's collection is emptied in place, and FullRefresh then redraws the grid
            // from it.
            ElementsToExcludeFormModel.ElementsToExcludeTableModel.HmIDCollection.Clear();
            ElementsToExcludeFormModel.ElementsToExcludeTableModel.FullRefresh();
        }

        private void MultipleSelect_SelectionEnded( object sender, Mapping.Support.MultiSelectExSelectionEndedEventArgs e )
        {
            // Unsubscribing first keeps one pick from being handled more than once once
            // DoSelection has subscribed again on a later pick.
            ElementsToExcludeFormModel.MultipleSelect.SelectionEnded -= new Mapping.Support.MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);
            ElementsToExcludeFormModel.EndSelection( e );
            Owner.Visible = true;
            Visible = true;
            // Disables the owner again after EnableOwnerWindow in DoSelection, so only this form
            // takes input while it is open.
            Owner.Enabled = false;
        }

        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            // Abort is the default result and lasts only if the form closes without OK or Cancel,
            // which is the case SyrofenForm_Closing checks for.
            DialogResult = DialogResult.Abort;
            LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On an Abort close neither button has set the result, so a still-null result is
            // replaced by an empty collection.
            if (DialogResult == DialogResult.Abort)
            {
                if (ElementsToExclude == null)
                {
                    ElementsToExclude = new HmIDCollection();
                }
            }
            // Settings are saved on every close, whatever the dialog result.
            SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ElementsToExcludeForm ) );
            this.flexGridControlElementsToExclude = new FlexGridControl();
            this.toolStripElementsToExclude = new ToolStripEx();
            this.toolStripButtonSelectFromDrawing = new ToolStripButton();
            this.toolStripButtonRemove = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonRemoveAll = new ToolStripButton();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.toolStripElementsToExclude.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlElementsToExclude
            // 
            this.flexGridControlElementsToExclude.AllowGlobalEdit = true;
            this.flexGridControlElementsToExclude.AllowQueryBasedFiltering = false;
            resources.ApplyResources( this.flexGridControlElementsToExclude, "flexGridControlElementsToExclude" );
            this.flexGridControlElementsToExclude.ApplicationModel = null;
            this.flexGridControlElementsToExclude.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlElementsToExclude.CausesValidation = false;
            this.flexGridControlElementsToExclude.IsDockingWindow = false;
            this.flexGridControlElementsToExclude.ListViewMode = false;
            this.flexGridControlElementsToExclude.Name = "flexGridControlElementsToExclude";
            this.flexGridControlElementsToExclude.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlElementsToExclude.RefreshAfterGlobalEdit = false;
            this.flexGridControlElementsToExclude.SupportsColumnTooltips = false;
            this.flexGridControlElementsToExclude.TableModel = null;
            // 
            // toolStripElementsToExclude
            // 
            this.toolStripElementsToExclude.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripElementsToExclude.Items.AddRange( new ToolStripItem[] {
                this.toolStripButtonSelectFromDrawing,
                this.toolStripButtonRemove,
                this.toolStripSeparator1,
                this.toolStripButtonRemoveAll} );
            resources.ApplyResources( this.toolStripElementsToExclude, "toolStripElementsToExclude" );
            this.toolStripElementsToExclude.Name = "toolStripElementsToExclude";
            // 
            // toolStripButtonSelectFromDrawing
            // 
            this.toolStripButtonSelectFromDrawing.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources( this.toolStripButtonSelectFromDrawing, "toolStripButtonSelectFromDrawing" );
            this.toolStripButtonSelectFromDrawing.Name = "toolStripButtonSelectFromDrawing";
            this.toolStripButtonSelectFromDrawing.Click += new EventHandler( this.toolStripButtonSelectFromDrawing_Click );
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources( this.toolStripButtonRemove, "toolStripButtonRemove" );
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new EventHandler( this.toolStripButtonRemove_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources( this.toolStripSeparator1, "toolStripSeparator1" );
            // 
            // toolStripButtonRemoveAll
            // 
            this.toolStripButtonRemoveAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources( this.toolStripButtonRemoveAll, "toolStripButtonRemoveAll" );
            this.toolStripButtonRemoveAll.Name = "toolStripButtonRemoveAll";
            this.toolStripButtonRemoveAll.Click += new EventHandler( this.buttonRemoveAll_Click );
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler( this.buttonCancel_Click );
            // 
            // ElementsToExcludeForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.toolStripElementsToExclude );
            this.Controls.Add( this.flexGridControlElementsToExclude );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ElementsToExcludeForm";
            this.helpProviderSyrofenForm.SetShowHelp( this, ( (bool)( resources.GetObject( "$this.ShowHelp" ) ) ) );
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolStripElementsToExclude.ResumeLayout( false );
            this.toolStripElementsToExclude.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}
