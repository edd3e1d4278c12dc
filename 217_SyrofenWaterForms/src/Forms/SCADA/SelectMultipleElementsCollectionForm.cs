/*
 * Edits one element collection through a grid bound to the form model's
 * SelectedElementsTableModel; the remove buttons and Remove All act on that same table. A drawing
 * pick works in two halves. SelectElements subscribes to the SelectionEnded event of the model's
 * current MultipleSelect, shows the pick assistant over the model's owner window, hides this form
 * and calls BeginSelection. MultipleSelect_SelectionEnded then unsubscribes, passes the result to
 * the model's EndSelection and shows the form again. OK first commits any grid edit in progress
 * and then calls the model's Ok. Form settings are loaded on Load and saved on Closing.
 */
using System;
using System.Windows.Forms;

using Syrofen.Support.Support;

using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Forms.SCADA
{
    /// <summary>
    /// The list of the elements picked into one row's element collection (the outage elements of a
    /// power outage, the elements a shutdown closes). Its callers are the power outage and shutdown
    /// tables, its form model 141's SelectMultipleElementsCollectionFormModel; laid out as
    /// ElementsToExcludeForm: the picked
    /// elements in a grid, a toolbar to pick more on the drawing, remove one or remove all, and OK
    /// and Cancel (Cancel puts the collection back as it was when the form opened).
    /// SelectElements starts a pick on the drawing at once; the form shows when the pick ends.
    /// </summary>
    public class SelectMultipleElementsCollectionForm : SyrofenForm
    {
        private System.ComponentModel.IContainer components = null;
        private ToolStripEx toolStripSelectedElements;
        private ToolStripButton toolStripButtonSelectFromDrawing;
        private ToolStripButton toolStripButtonRemove;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonRemoveAll;
        private FlexGridControl flexGridControlSelectedElements;
        private Button buttonOK;
        private Button buttonCancel;

        // The selection the current drawing pick reports its end through (the form model makes a
        // new one for each pick).
        private IMultipleSelectEx m_multipleSelect;

        public SelectMultipleElementsCollectionForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hides this form and starts picking elements on the drawing, with the pick assistant (by
        /// query or by drawing) shown over the owner window; when the pick ends, the picked
        /// elements replace the list and the form shows again.
        /// </summary>
        public void SelectElements()
        {
            // The subscription is made before BeginSelection, so the end of this pick reaches the
            // handler.
            m_multipleSelect = SelectMultipleElementsFormModel.MultipleSelect;
            m_multipleSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler( MultipleSelect_SelectionEnded );
            MultiPickAssistWithQueriesFormModel assistFormModel = SelectMultipleElementsFormModel.NewMultiPickAssistWithQueriesFormModel();
            MultiPickAssistWithQueriesForm assistForm = new MultiPickAssistWithQueriesForm( assistFormModel );
            FormLibrary.Show( assistForm, SelectMultipleElementsFormModel.OwnerWindow );
            // The form stays hidden until MultipleSelect_SelectionEnded makes it visible again.
            Visible = false;
            SelectMultipleElementsFormModel.BeginSelection();
        }

        protected override void InitializeBindings()
        {
            // The grid shows and edits the model's table directly, with no copy in between.
            flexGridControlSelectedElements.TableModel = SelectMultipleElementsFormModel.SelectedElementsTableModel;
        }

        protected override void InitializeText()
        {
            // The title comes from the model's label. Button texts are keyed by each control's
            // Name.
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
            // The order the images are added in matches ImageIndex 0 for Select and 1 for Remove.
            // Remove All shows text only, so it needs no image.
            ImageList il = new ImageList();
            // A direct cast is used here, not "as", so a resource of another type raises an
            // exception instead of being skipped.
            il.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["selectfromdrawing"] );
            il.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["remove"] );
            toolStripSelectedElements.ImageList = il;
            toolStripButtonSelectFromDrawing.ImageIndex = 0;
            toolStripButtonRemove.ImageIndex = 1;
        }

        private SelectMultipleElementsCollectionFormModel SelectMultipleElementsFormModel
        {
            get { return FormModel as SelectMultipleElementsCollectionFormModel; }
        }

        protected override void HandleApplicationLock( object sender, ApplicationLockEventArgs e )
        {
            // The form hides itself while the drawing pick runs.
        }

        /// <summary>
        /// Unlock needs no action either. The end-of-pick handler is what makes the form visible
        /// again.
        /// </summary>
        protected override void HandleApplicationUnlock( object sender, ApplicationLockEventArgs e )
        {
        }

        private void buttonOK_Click( object sender, EventArgs e )
        {
            // Commits the cell being edited so that Ok sees its value.
            if ( flexGridControlSelectedElements.Grid.IsCurrentCellInEditMode )
            {
                flexGridControlSelectedElements.Grid.EndEdit();
            }
            FormModel.Ok();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            FormModel.Cancel();
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void toolStripButtonSelectFromDrawing_Click( object sender, EventArgs e )
        {
            SelectElements();
        }

        private void toolStripButtonRemove_Click( object sender, EventArgs e )
        {
            // Deletes the rows selected in the grid from the bound table.
            flexGridControlSelectedElements.DeleteSelectedItems();
        }

        private void toolStripButtonRemoveAll_Click( object sender, EventArgs e )
        {
            SelectMultipleElementsFormModel.SelectedElementsTableModel.RemoveAll();
        }

        private void MultipleSelect_SelectionEnded( object sender, MultiSelectExSelectionEndedEventArgs e )
        {
            // Unsubscribes and drops the selection, so each pick reports into this form once. The
            // next SelectElements subscribes on whatever selection the model then holds.
            if ( m_multipleSelect != null )
            {
                m_multipleSelect.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler( MultipleSelect_SelectionEnded );
                m_multipleSelect = null;
            }
            SelectMultipleElementsFormModel.EndSelection( sender, e );
            Visible = true;
            FormLibrary.BringToFrontAndFocus( this );
        }

        protected override void SyrofenForm_Load( object sender, EventArgs e )
        {
            // Saved placement is applied before the base load handler runs. Closing saves it
            // before the base closing handler.
            LoadFormSettings();
            base.SyrofenForm_Load( sender, e );
        }

        protected override void SyrofenForm_Closing( object sender, System.ComponentModel.CancelEventArgs e )
        {
            SaveFormSettings();
            base.SyrofenForm_Closing( sender, e );
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The toolstrip is docked at the top and the grid below it is anchored on all sides.
        /// Accept and Cancel map Enter and Esc onto the OK and Cancel buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.flexGridControlSelectedElements = new FlexGridControl();
            this.toolStripSelectedElements = new ToolStripEx();
            this.toolStripButtonSelectFromDrawing = new ToolStripButton();
            this.toolStripButtonRemove = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButtonRemoveAll = new ToolStripButton();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.toolStripSelectedElements.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlSelectedElements
            // 
            this.flexGridControlSelectedElements.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flexGridControlSelectedElements.Location = new System.Drawing.Point( 4, 28 );
            this.flexGridControlSelectedElements.Size = new System.Drawing.Size( 352, 252 );
            this.flexGridControlSelectedElements.TabIndex = 0;
            this.flexGridControlSelectedElements.AllowGlobalEdit = true;
            this.flexGridControlSelectedElements.AllowQueryBasedFiltering = false;
            this.flexGridControlSelectedElements.ApplicationModel = null;
            this.flexGridControlSelectedElements.BorderStyle = BorderStyle.Fixed3D;
            this.flexGridControlSelectedElements.CausesValidation = false;
            this.flexGridControlSelectedElements.IsDockingWindow = false;
            this.flexGridControlSelectedElements.ListViewMode = false;
            this.flexGridControlSelectedElements.Name = "flexGridControlSelectedElements";
            this.flexGridControlSelectedElements.QueryModelingElementType = ModelingElementType.DomainElement;
            this.flexGridControlSelectedElements.RefreshAfterGlobalEdit = false;
            this.flexGridControlSelectedElements.SupportsColumnTooltips = false;
            this.flexGridControlSelectedElements.TableModel = null;
            // 
            // toolStripSelectedElements
            // 
            this.toolStripSelectedElements.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripSelectedElements.Dock = DockStyle.Top;
            this.toolStripSelectedElements.Items.AddRange( new ToolStripItem[] {
                this.toolStripButtonSelectFromDrawing,
                this.toolStripButtonRemove,
                this.toolStripSeparator1,
                this.toolStripButtonRemoveAll} );
            this.toolStripSelectedElements.Name = "toolStripSelectedElements";
            // 
            // toolStripButtonSelectFromDrawing
            // 
            this.toolStripButtonSelectFromDrawing.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonSelectFromDrawing.Name = "toolStripButtonSelectFromDrawing";
            this.toolStripButtonSelectFromDrawing.Click += new EventHandler( this.toolStripButtonSelectFromDrawing_Click );
            // 
            // toolStripButtonRemove
            // 
            this.toolStripButtonRemove.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRemove.Name = "toolStripButtonRemove";
            this.toolStripButtonRemove.Click += new EventHandler( this.toolStripButtonRemove_Click );
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // toolStripButtonRemoveAll
            // 
            this.toolStripButtonRemoveAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripButtonRemoveAll.Name = "toolStripButtonRemoveAll";
            this.toolStripButtonRemoveAll.Click += new EventHandler( this.toolStripButtonRemoveAll_Click );
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new System.Drawing.Point( 200, 288 );
            this.buttonOK.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new System.Drawing.Point( 281, 288 );
            this.buttonCancel.Size = new System.Drawing.Size( 75, 23 );
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler( this.buttonCancel_Click );
            // 
            // SelectMultipleElementsCollectionForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size( 360, 320 );
            this.MinimumSize = new System.Drawing.Size( 260, 200 );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.flexGridControlSelectedElements );
            this.Controls.Add( this.toolStripSelectedElements );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectMultipleElementsCollectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolStripSelectedElements.ResumeLayout( false );
            this.toolStripSelectedElements.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
    }
}
