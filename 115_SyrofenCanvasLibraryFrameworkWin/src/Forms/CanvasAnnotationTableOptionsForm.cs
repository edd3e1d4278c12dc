/*
 * Runs an edit session on the annotation-table options. The constructor begins the session, OK or
 * Cancel tell the form model how to finish, and the closing handler ends it once the close goes
 * through. The list view and the property grid are bound to the same editor model, so selecting a
 * table in the list shows its properties in the grid. Changes to the list's position or items
 * refresh the grid and the toolbar buttons. Toolbar clicks go to the list view or to the editor
 * model.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    /// <summary>
    /// Dialog that edits the profile's annotation tables: the list of tables (checked when
    /// visible; new, delete, rename and the order) and the properties of the selected one. Cancel
    /// puts back the tables as they were when the dialog opened.
    /// </summary>
    public class CanvasAnnotationTableOptionsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        private GroupBox groupBoxAnnotationTable;
        private ToolStrip toolStripAnnotationTable;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripButton toolStripButtonShiftUp;
        private ToolStripButton toolStripButtonShiftDown;
        private SplitContainer splitContainerAnnotationTable;
        private ListViewControl listViewControlAnnotationTables;
        private PropertyGridControl propertyGridControlAnnotationTable;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;

        public CanvasAnnotationTableOptionsForm( CanvasAnnotationTableOptionsFormModel formModel )
            : base( formModel )
        {
            // The controls that the overrides below work on are created here, ahead of Begin.
            InitializeComponent();

            // As in the other option dialogs, the edit session is ended when the form closes.
            FormModel.Begin();
        }

        #region SyrofenForm Overrides

        protected override void InitializeBindings()
        {
            // The Help button gets no Click handler in InitializeComponent; it is set up here with
            // the form model's help id.
            InitializeHelpEx( buttonHelp, FormModel.HelpId );

            listViewControlAnnotationTables.ListViewModel = CanvasAnnotationTableOptionsFormModel.CanvasAnnotationTableOptionsEditorModel;
            listViewControlAnnotationTables.BindToListViewModel();

            propertyGridControlAnnotationTable.ElementEditorModel = CanvasAnnotationTableOptionsFormModel.CanvasAnnotationTableOptionsEditorModel;
            propertyGridControlAnnotationTable.RefreshControls();

            // Without this call the buttons keep their designer state, enabled, until the first
            // position or item change.
            UpdateButtons();
        }

        protected override void InitializeEvents()
        {
            listViewControlAnnotationTables.PositionChanged += listViewControlAnnotationTables_PositionChanged;
            listViewControlAnnotationTables.ItemsChanged += listViewControlAnnotationTables_ItemsChanged;
        }

        /// <summary>
        /// Detaches the same two handlers that InitializeEvents attached, so the list view keeps no
        /// reference back to this form.
        /// </summary>
        protected override void DisposeEvents()
        {
            listViewControlAnnotationTables.PositionChanged -= listViewControlAnnotationTables_PositionChanged;
            listViewControlAnnotationTables.ItemsChanged -= listViewControlAnnotationTables_ItemsChanged;
        }

        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "new" ] );
            imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "delete" ] );
            imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "rename" ] );
            imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "shiftup" ] );
            imageList.Images.Add( (Icon)GraphicResourceManager.Current[ "shiftdown" ] );
            toolStripAnnotationTable.ImageList = imageList;

            // Each index is the position at which its icon was added above, so reordering the Add
            // calls without these shifts the icons onto other buttons.
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 2;
            toolStripButtonShiftUp.ImageIndex = 3;
            toolStripButtonShiftDown.ImageIndex = 4;
        }

        protected override void InitializeText()
        {
            Text = TextManager.Current[ "CanvasAnnotationTableOptionsForm.Text" ];
            groupBoxAnnotationTable.Text = TextManager.Current[ "CanvasAnnotationTableOptionsForm.groupBoxAnnotationTable.Text" ];
            toolStripButtonNew.ToolTipText = TextManager.Current[ "CanvasAnnotationTableOptionsForm.toolStripButtonNew.Text" ];
            toolStripButtonDelete.ToolTipText = TextManager.Current[ "CanvasAnnotationTableOptionsForm.toolStripButtonDelete.Text" ];
            toolStripButtonRename.ToolTipText = TextManager.Current[ "CanvasAnnotationTableOptionsForm.toolStripButtonRename.Text" ];
            toolStripButtonShiftUp.ToolTipText = TextManager.Current[ "CanvasAnnotationTableOptionsForm.toolStripButtonShiftUp.Text" ];
            toolStripButtonShiftDown.ToolTipText = TextManager.Current[ "CanvasAnnotationTableOptionsForm.toolStripButtonShiftDown.Text" ];
            buttonOK.Text = TextManager.Current[ "CanvasAnnotationTableOptionsForm.buttonOK.Text" ];
            buttonCancel.Text = TextManager.Current[ "CanvasAnnotationTableOptionsForm.buttonCancel.Text" ];
            buttonHelp.Text = TextManager.Current[ "CanvasAnnotationTableOptionsForm.buttonHelp.Text" ];
        }

        /// <summary>
        /// The base handler may cancel the close; the edit session ends only when the form really
        /// closes.
        /// </summary>
        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            base.SyrofenForm_Closing( sender, e );
            // A close started by OK, Cancel, Escape or the title bar passes here, so End runs once
            // per close that actually happens.
            if ( !e.Cancel )
            {
                FormModel.End();
            }
        }

        #endregion

        #region Properties

        private CanvasAnnotationTableOptionsFormModel CanvasAnnotationTableOptionsFormModel
        {
            // Because of "as", a form model of another type yields null, and every use below would
            // then throw a NullReferenceException.
            get { return FormModel as CanvasAnnotationTableOptionsFormModel; }
        }

        #endregion

        #region Event Handlers

        private void buttonOK_Click( object sender, System.EventArgs e )
        {
            // The result is set before Ok and Close. Enter reaches this handler too, since
            // buttonOK is the AcceptButton.
            DialogResult = DialogResult.OK;
            FormModel.Ok();
            Close();
        }

        private void buttonCancel_Click( object sender, System.EventArgs e )
        {
            // Escape also lands here, as buttonCancel is the CancelButton, and Cancel on the model
            // runs before Close ends the session.
            DialogResult = DialogResult.Cancel;
            FormModel.Cancel();
            Close();
        }

        /// <summary>
        /// Buttons are told apart by reference against the fields. New goes through the list view's
        /// add handler with the toolbar's sender and args, Delete and Rename act on the list view's
        /// selection and focus, and the shifts call the editor model directly.
        /// </summary>
        private void toolStripAnnotationTable_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            if ( e.ClickedItem == toolStripButtonNew )
            {
                listViewControlAnnotationTables.HandleClickMenuAdd( sender, e );
            }
            else if ( e.ClickedItem == toolStripButtonDelete )
            {
                listViewControlAnnotationTables.DeleteSelectedItems();
            }
            else if ( e.ClickedItem == toolStripButtonRename )
            {
                listViewControlAnnotationTables.RenameFocusedItem();
            }
            else if ( e.ClickedItem == toolStripButtonShiftUp )
            {
                CanvasAnnotationTableOptionsFormModel.CanvasAnnotationTableOptionsEditorModel.ShiftUp();
            }
            else if ( e.ClickedItem == toolStripButtonShiftDown )
            {
                CanvasAnnotationTableOptionsFormModel.CanvasAnnotationTableOptionsEditorModel.ShiftDown();
            }
        }

        /// <summary>
        /// Position and item changes both redo the grid and the buttons, so the grid follows the
        /// table at the new position.
        /// </summary>
        private void listViewControlAnnotationTables_PositionChanged( object aobject, Syrofen.Framework.Adapting.PositionEventArgs apea )
        {
            propertyGridControlAnnotationTable.RefreshControls();
            UpdateButtons();
        }

        private void listViewControlAnnotationTables_ItemsChanged( object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e )
        {
            propertyGridControlAnnotationTable.RefreshControls();
            UpdateButtons();
        }

        #endregion

        private void UpdateButtons()
        {
            // A Position below zero, such as -1, counts as no selection and disables Delete,
            // Rename and both shifts. New is never disabled here, and the shifts stay enabled at
            // either end of the list.
            bool hasSelection = CanvasAnnotationTableOptionsFormModel.CanvasAnnotationTableOptionsEditorModel.Position >= 0;
            toolStripButtonDelete.Enabled = hasSelection;
            toolStripButtonRename.Enabled = hasSelection;
            toolStripButtonShiftUp.Enabled = hasSelection;
            toolStripButtonShiftDown.Enabled = hasSelection;
        }

        /// <summary>
        /// Layout is suspended while the controls are built. The split container puts the list in
        /// the left panel (200 of 476 pixels) and the grid in the right. The group box anchors to
        /// all four sides so it grows with the form, and the three buttons anchor bottom-right
        /// below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxAnnotationTable = new GroupBox();
            this.toolStripAnnotationTable = new ToolStrip();
            this.toolStripButtonNew = new ToolStripButton();
            this.toolStripButtonDelete = new ToolStripButton();
            this.toolStripButtonRename = new ToolStripButton();
            this.toolStripButtonShiftUp = new ToolStripButton();
            this.toolStripButtonShiftDown = new ToolStripButton();
            this.splitContainerAnnotationTable = new SplitContainer();
            this.listViewControlAnnotationTables = new ListViewControl();
            this.propertyGridControlAnnotationTable = new PropertyGridControl();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.buttonHelp = new Button();
            this.groupBoxAnnotationTable.SuspendLayout();
            this.splitContainerAnnotationTable.Panel1.SuspendLayout();
            this.splitContainerAnnotationTable.Panel2.SuspendLayout();
            this.splitContainerAnnotationTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripAnnotationTable
            // 
            this.toolStripAnnotationTable.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripAnnotationTable.Items.AddRange( new ToolStripItem[] {
                this.toolStripButtonNew, this.toolStripButtonDelete, this.toolStripButtonRename,
                this.toolStripButtonShiftUp, this.toolStripButtonShiftDown } );
            this.toolStripAnnotationTable.Name = "toolStripAnnotationTable";
            this.toolStripAnnotationTable.ItemClicked += new ToolStripItemClickedEventHandler( this.toolStripAnnotationTable_ItemClicked );
            this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonShiftUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShiftUp.Name = "toolStripButtonShiftUp";
            this.toolStripButtonShiftDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButtonShiftDown.Name = "toolStripButtonShiftDown";
            // 
            // listViewControlAnnotationTables
            // 
            this.listViewControlAnnotationTables.Dock = DockStyle.Fill;
            this.listViewControlAnnotationTables.Name = "listViewControlAnnotationTables";
            // 
            // propertyGridControlAnnotationTable
            // 
            this.propertyGridControlAnnotationTable.Dock = DockStyle.Fill;
            this.propertyGridControlAnnotationTable.Name = "propertyGridControlAnnotationTable";
            // 
            // splitContainerAnnotationTable
            // 
            this.splitContainerAnnotationTable.Dock = DockStyle.Fill;
            this.splitContainerAnnotationTable.Name = "splitContainerAnnotationTable";
            this.splitContainerAnnotationTable.Panel1.Controls.Add( this.listViewControlAnnotationTables );
            this.splitContainerAnnotationTable.Panel2.Controls.Add( this.propertyGridControlAnnotationTable );
            this.splitContainerAnnotationTable.Size = new Size( 476, 300 );
            this.splitContainerAnnotationTable.SplitterDistance = 200;
            // 
            // groupBoxAnnotationTable
            // 
            this.groupBoxAnnotationTable.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxAnnotationTable.Controls.Add( this.splitContainerAnnotationTable );
            this.groupBoxAnnotationTable.Controls.Add( this.toolStripAnnotationTable );
            this.groupBoxAnnotationTable.Location = new Point( 12, 12 );
            this.groupBoxAnnotationTable.Name = "groupBoxAnnotationTable";
            this.groupBoxAnnotationTable.Size = new Size( 488, 348 );
            this.groupBoxAnnotationTable.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point( 263, 370 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size( 75, 23 );
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point( 344, 370 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size( 75, 23 );
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonHelp.Location = new Point( 425, 370 );
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size( 75, 23 );
            // 
            // CanvasAnnotationTableOptionsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size( 512, 405 );
            this.Controls.Add( this.groupBoxAnnotationTable );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonHelp );
            this.MinimizeBox = false;
            this.Name = "CanvasAnnotationTableOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.splitContainerAnnotationTable.Panel1.ResumeLayout( false );
            this.splitContainerAnnotationTable.Panel2.ResumeLayout( false );
            this.splitContainerAnnotationTable.ResumeLayout( false );
            this.groupBoxAnnotationTable.ResumeLayout( false );
            this.groupBoxAnnotationTable.PerformLayout();
            this.ResumeLayout( false );
        }
    }
}
