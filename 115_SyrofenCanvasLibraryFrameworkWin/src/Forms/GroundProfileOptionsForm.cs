/*
 * Edits ground profile options: an elevation data type chosen from a combo, and a station,
 * elevation and depth table shown in a grid with insert, delete and import tools. The form model's
 * edit session is opened in the constructor, resolved by Ok or Cancel from the buttons, and ended
 * when the form closes without cancelling. The grid panel is enabled only while the data type is a
 * ground elevation depth curve. The Delete tool is enabled only while the table has rows, and it
 * is updated when bindings are set and each time the grid reports changed items.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.CanvasLibrary.Framework.Windows.Forms.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Forms
{
    public partial class GroundProfileOptionsForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        #region Constructors

        public GroundProfileOptionsForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            InitializeComponent();

            // The model's edit session starts here and is ended in SyrofenForm_Closing only when
            // closing is not cancelled. Ok or Cancel decides its outcome before that.
            FormModel.Begin();
        }
        
        #endregion

        #region SyrofenForm Overrides

        protected override void InitializeBindings()
        {
            InitializeHelpEx( buttonHelp, FormModel.HelpId );

            // Hiding the unit label frees room beside the combo, which is then widened by 90
            // pixels to use it.
            fieldDefinitionControlElevationDataType.FieldDefinition = GroundProfileOptionsFormModel.GroundProfileOptionsEditorModel.BindingFieldDefinitionNamed( "ElevationDataType" );
            fieldDefinitionControlElevationDataType.UnitLabel.Visible = false;
            fieldDefinitionControlElevationDataType.ActiveInputControl.Width += 90;                        

            // The grid gets its table model only here, so FullRefresh is needed to fill it with
            // the rows already in the model.
            flexGridControlStationElevationDepth.TableModel = GroundProfileOptionsFormModel.StationElevationDepthTableModel;
            flexGridControlStationElevationDepth.FullRefresh();

            // Sets the starting enabled state of the grid panel from the bound value. A value
            // matching neither case leaves the panel as the designer set it.
            switch( ( ElevationDataType )fieldDefinitionControlElevationDataType.FieldDefinition.Value )
            {
                case ElevationDataType.Automatic:
                    {
                        splitContainer1.Panel2.Enabled = false;
                        break;
                    }
                case ElevationDataType.GroundElevationDepthCurve:
                    {
                        splitContainer1.Panel2.Enabled = true;
                        break;
                    }
            }

            // Called after the table model is attached, because it reads the row count through the
            // form model.
            UpdateButtons();
        }

        protected override void InitializeEvents()
        {
            GroundProfileOptionsFormModel.GroundProfileOptionsEditorModel.FormatChanged += GroundProfileOptionsEditorModel_FormatChanged;

            flexGridControlStationElevationDepth.ItemsChanged += flexGridControlStationElevationDepth_ItemsChanged;
        }

        protected override void DisposeEvents()
        {
            GroundProfileOptionsFormModel.GroundProfileOptionsEditorModel.FormatChanged -= GroundProfileOptionsEditorModel_FormatChanged;
        }

        protected override void RefreshBoundControls( object aoSender, System.EventArgs aea )
        {
            fieldDefinitionControlElevationDataType.RefreshControls();
        }

        protected override void InitializeVisually()
        {
            // Indexes below follow the order of these Add calls: 0 is "new" for Insert, 1 is
            // "delete" for Delete, 2 is "import" for Import.
            ImageList ImageList = new ImageList();

            ImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "new" ] );
            ImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "delete" ] );
            ImageList.Images.Add( ( Icon )GraphicResourceManager.Current[ "import" ] );

            toolStripStationElevationDepth.ImageList = ImageList;
      
            toolStripButtonInsert.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonImport.ImageIndex = 2;
        }

        protected override void InitializeText()
        {            
            // The title is looked up by the form's Name, "GroundProfileOptionsForm", as set in the
            // designer.
            Text = TextManager.Current[ Name ];
        }

        #endregion

        #region Properties

        private GroundProfileOptionsFormModel GroundProfileOptionsFormModel
        {
            get { return FormModel as GroundProfileOptionsFormModel; }
        }

        #endregion

        #region Event Handlers

        private void GroundProfileOptionsEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            RefreshBoundControls( this, System.EventArgs.Empty );
        }

        protected override void SyrofenForm_Closing( object sender, CancelEventArgs e )
        {
            // The base handler runs first so that, if it cancels, the edit session stays open and
            // the form stays shown.
            base.SyrofenForm_Closing( sender, e );
            if (!e.Cancel)
            {
                FormModel.End();
            }
        }

        private void buttonOK_Click( object sender, System.EventArgs e )
        {
            // Ok is applied to the model before Close, since Close runs SyrofenForm_Closing, which
            // ends the session.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            FormModel.Ok();
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // Cancel is applied before Close for the same reason, so the session ends only after
            // its outcome is decided.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            FormModel.Cancel();
            Close();
        }

        private void toolStripStationElevationDepth_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // Dispatches on the Tag strings set in the designer. The separator has no Tag, so a
            // click on it matches no case.
            switch ( ( string )e.ClickedItem.Tag )
            {
                case "Insert":
                    {
                        GroundProfileOptionsFormModel.StationElevationDepthTableModel.Insert();
                        break;
                    }
                case "Delete":
                    {
                        // Removes the rows selected in the grid, unlike Insert, which works on the
                        // table model directly.
                        flexGridControlStationElevationDepth.DeleteSelectedItems();
                        break;
                    }
                case "Import":
                    {
                        OpenFileWrapper openFileDialog = new OpenFileWrapper();

                        openFileDialog.AddExtension = true;
                        openFileDialog.CheckFileExists = true;
                        openFileDialog.CheckPathExists = true;
                        openFileDialog.DefaultExt = "txt";
                        // Builds two filter entries, one for tab-separated .txt files and one for
                        // comma-separated .csv files, with labels from TextManager.
                        openFileDialog.Filter = TextManager.Current[ "GroundProfileFilterTab" ] + " (*.txt)|*.txt|" +
                                                TextManager.Current[ "GroundProfileFilterComma" ] + " (*.csv)|*.csv";
                        openFileDialog.Multiselect = false;
                        openFileDialog.ReadOnlyChecked = false;
                        openFileDialog.ShowHelp = false;
                        openFileDialog.ShowReadOnly = false;
                        openFileDialog.Title = TextManager.Current[ "GroundProfileImportTitle" ];

                        if ( openFileDialog.ShowPrompt( this, false ) == System.Windows.Forms.DialogResult.OK )
                        {                            
                            // Reads the chosen file into the ground elevation curve. The table
                            // model is then refreshed so the grid shows the imported rows.
                            GroundProfileOptionsFormModel.GroundProfileOptions.GroundElevationCurve.Import( openFileDialog.FileProxy.LocalFileName, false );
                            GroundProfileOptionsFormModel.StationElevationDepthTableModel.Refresh();
                        }
                        break;
                    }
            }
        }

        private void fieldDefinitionControlElevationDataType_ComboSelectionCommitted( object sender, ComboSelectionCommittedEventArgs e )
        {
            // Applies the same rule as InitializeBindings, using the value just committed in the
            // combo: Automatic disables the grid panel, GroundElevationDepthCurve enables it.
            switch ( ( ElevationDataType )e.Value )
            {
                case ElevationDataType.Automatic:
                {
                    splitContainer1.Panel2.Enabled = false;
                    break;
                }
                case ElevationDataType.GroundElevationDepthCurve:
                {
                    splitContainer1.Panel2.Enabled = true;
                    break;
                }
            }
        }

        private void flexGridControlStationElevationDepth_ItemsChanged( object aobject, ItemsChangedEventArgs e )
        {
            UpdateButtons();
        }

        #endregion

        #region Utility

        /// <summary>
        /// Keeps Delete usable only when there is something to delete. For example, a Count of 0
        /// disables it, and a Count of 3 enables it.
        /// </summary>
        private void UpdateButtons()
        {
            if ( GroundProfileOptionsFormModel.StationElevationDepthTableModel.Count <= 0 )
            {
                toolStripButtonDelete.Enabled = false;
            }
            else
            {
                toolStripButtonDelete.Enabled = true;
            }      
        }
        #endregion
    }
}
