/*
 * Edits one background layer definition in a docked WinForms panel: four field controls are bound
 * to named field definitions of the editor model, and a swatch shows the layer's line colour. The
 * Browse button opens a file dialog filtered to the current layer type and loads the chosen file
 * through the tree model. A file whose detected type differs is rejected; otherwise its name,
 * relative path, data sets and extents are written into the element. ControlModel and
 * LayerFileDefinitionData are re-read from the container model on every access, so every handler
 * works on whichever element the editor currently holds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Cad;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Drawing.Control.Components
{
	public class BackgroundLayerInputControlBase : SyrofenDockingUserControl
    {
		#region Instance Variables
		private FieldDefinitionControl fdcFileName;
		private FieldDefinitionControl fdcLabel;
		private System.Windows.Forms.Button BrowseButton;
		private FieldDefinitionControl fdcLengthUnit;
		private System.Windows.Forms.PictureBox LineColorPictureBox;
		private System.Windows.Forms.Button ColorDialogButton;
		private System.Windows.Forms.Label LineColorLabel;
		private ColorDialog colorDialog;
		private OpenFileDialog openFileDialog;
        private FieldDefinitionControl fdcTransparency;

        /// <summary>
        /// Set only through InProjectWise and false by default; when true, the Browse button shows
        /// an information message instead of the file dialog.
        /// </summary>
        private bool m_InProjectWise;
		#endregion 
        
        private System.ComponentModel.Container components = null;
			
		#region Constructors
		public BackgroundLayerInputControlBase()
		{
			InitializeComponent();
		}
		#endregion

        #region Public Functions

        /// <summary>
        /// The base load runs first, then LineColorEnable brings the colour controls in line with
        /// the element the editor holds after loading.
        /// </summary>
        public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel)
        {

            base.LoadUserControl(usercontrolmodel);
            LineColorEnable();

        }

        /// <summary>
        /// When the element uses its default colour, the label, button and swatch are disabled and
        /// the swatch is cleared to Color.Empty. Otherwise they are enabled and the stored ARGB
        /// integer is painted, e.g. LineColor = -65536 (0xFFFF0000) gives opaque red.
        /// </summary>
        public void LineColorEnable()
        {
            if (LayerFileDefinitionData.DefaultColor)
            {
                LineColorLabel.Enabled = false;
                ColorDialogButton.Enabled = false;
                LineColorPictureBox.Enabled = false;
                LineColorPictureBox.BackColor = Color.Empty;
            }
            else
            {
                LineColorLabel.Enabled = true;
                ColorDialogButton.Enabled = true;
                LineColorPictureBox.Enabled = true;
                LineColorPictureBox.BackColor = Color.FromArgb(LayerFileDefinitionData.LineColor);
            }
        }

		/// <summary>
		/// Write-only; the flag is read only by BrowseButton_Click.
		/// </summary>
		public bool InProjectWise
		{
			set { m_InProjectWise = value; }
		}


        #endregion

        #region User Control Framework Methods

	    /// <summary>
	    /// Each field control is tied to the editor model's binding definition named by its
	    /// interface-qualified property path. The input controls are then widened. The casts assume
	    /// each field's active input is a TextBox or, for the length unit, a ComboBox; any other
	    /// control type throws InvalidCastException.
	    /// </summary>
	    protected override void InitializeBindings()
		{
            fdcFileName.FieldDefinition = ControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Filename");
            fdcLabel.FieldDefinition = ControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Label");
            fdcLengthUnit.FieldDefinition = ControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.LengthUnit");
		    fdcTransparency.FieldDefinition = ControlModel.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Transparency");
            // The swatch is painted from LineColor here whatever DefaultColor says;
            // LineColorEnable is what clears it for default-colour layers.
            LineColorPictureBox.BackColor = Color.FromArgb(LayerFileDefinitionData.LineColor);

		    ((TextBox)fdcFileName.ActiveInputControl).Width = 200;
            ((TextBox)fdcLabel.ActiveInputControl).Width = 200;
            ((ComboBox)fdcLengthUnit.ActiveInputControl).Width = 200;
            ((TextBox)fdcTransparency.ActiveInputControl).Width = 200;
            LineColorPictureBox.Width = 200;
            // Must follow the width change. The button is placed one pixel right of the swatch on
            // its own row, e.g. a swatch at X = 120 and width 200 puts the button at X = 321.
            ColorDialogButton.Location = new Point(LineColorPictureBox.Location.X + LineColorPictureBox.Width + 1, ColorDialogButton.Location.Y);
		}

		/// <summary>
		/// Pulls the element's current values back into the four field controls and repaints the
		/// swatch. Called after a file is browsed and after a colour is picked, because those
		/// handlers write to the element directly rather than through the bound controls.
		/// </summary>
		protected override void RefreshBoundControls() 
		{
            fdcFileName.RefreshControls();
            fdcLabel.RefreshControls();
            fdcLengthUnit.RefreshControls();
            fdcTransparency.RefreshControls();
            LineColorPictureBox.BackColor = Color.FromArgb(LayerFileDefinitionData.LineColor);
		}

		/// <summary>
		/// The two button Click handlers are attached in InitializeComponent, so nothing needs
		/// wiring or unwiring here.
		/// </summary>
		protected override void InitializeEvents() {}
		protected override void DisposeEvents() {}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        /// <summary>
        /// Replaces the designer resource texts of the two buttons and the colour label with
        /// TextManager lookups.
        /// </summary>
        protected override void InitializeText()
        {
            BrowseButton.Text = TextManager.Current[ "hdcc.BackgroundLayerInputControlBrowseWithEllipsis" ];
            ColorDialogButton.Text = TextManager.Current[ "hdcc.BackgroundLayerInputControlEllipsis" ];
            LineColorLabel.Text = TextManager.Current[ "hdcc.BackgroundLayerInputControlLineColor" ];
        }

        #endregion

        private void BrowseButton_Click(object sender, System.EventArgs e)
        {
            if (m_InProjectWise) ShowProjectWiseBrowseError();
            else ShowBackgroundDialog();
        }

        /// <summary>
        /// The dialog is configured from the element's current type and path. Once OK is pressed,
        /// the file is test-loaded. The element is only changed when the detected type equals the
        /// original type and at least one data set came back.
        /// </summary>
        private void ShowBackgroundDialog()
        {
            BackgroundLayerType originalBackgroundLayerType = LayerFileDefinitionData.BackgroundLayerType;
            DialogResult dialogResult = DialogResult.Cancel; 
            string fileName = string.Empty;
            // The wrapper is disposed at the end of the block, so the chosen local file name is
            // copied out before it closes.
            using (OpenFileWrapper openFileDialog = new OpenFileWrapper())
            {
                openFileDialog.AddExtension = true; 
                openFileDialog.CheckFileExists = true; 
                openFileDialog.CheckPathExists = true; 
                // DXF, DgnDb, iModel and DgnV8 get their own extensions. Every other type,
                // including the three shapefile geometry types, falls through to the .shp filter.
                if (originalBackgroundLayerType == BackgroundLayerType.DXF)
                {
                    openFileDialog.DefaultExt = "dxf"; 
                    openFileDialog.Filter = TextManager.Current[ "hdcc.BackgroundLayerDXFFileFilter" ] + @" (*.dxf)|*.dxf";
                }
                else if (originalBackgroundLayerType == BackgroundLayerType.DgnDb)
				{ 
                    openFileDialog.DefaultExt = "idgndb"; 
                    openFileDialog.Filter = TextManager.Current[ "hdwf.FilterDgnDb" ] + @" (*.idgndb)|*.idgndb";
				}
                else if (originalBackgroundLayerType == BackgroundLayerType.iModel)
                {
                    openFileDialog.DefaultExt = "imodel";
                    openFileDialog.Filter = TextManager.Current[ "hdwf.FilterIModel" ] + @" (*.imodel)|*.imodel";
	            }
                else if (originalBackgroundLayerType == BackgroundLayerType.DgnV8)
                {
                    openFileDialog.DefaultExt = "dgn";
                    openFileDialog.Filter = TextManager.Current[ "hdwf.FilterDgnV8" ] + @" (*.dgn)|*.dgn";
	            }
                else
                {
                    openFileDialog.DefaultExt = "shp"; 
                    openFileDialog.Filter = TextManager.Current[ "hdcc.BackgroundLayerShapefileFileFilter" ] + " (*.shp)|*.shp";
                }


                openFileDialog.Title = TextManager.Current[ "DXFSHPFileSelectorTitle" ];
                // The dialog opens at the current file, e.g. D:\data\roads.shp gives the folder
                // D:\data and the preselected name roads.shp.
                string filename = LayerFileDefinitionData.Filename; 
                openFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(filename); 
                openFileDialog.FileName = System.IO.Path.GetFileName(filename); 
                openFileDialog.ValidateNames = true; 
                openFileDialog.RestoreDirectory = true; 
                openFileDialog.ShowReadOnly = false; 
                openFileDialog.ShowHelp = false; 

                dialogResult = openFileDialog.ShowPrompt(this, false);
                if (dialogResult == DialogResult.OK)
                    fileName = openFileDialog.FileProxy.LocalFileName;

            }

            if (dialogResult == DialogResult.OK)
            {
                // Try loading the file to see if the background layer can be loaded ok.
                IVectorFileDataSet[] dataSets = null; 
                // The loader reports the type it detected and hands back the data sets through the
                // out parameter.
                BackgroundLayerType file_load_type = ControlModel.BackgroundLayerTreeUserControlModel.LoadBackgroundFile(fileName, out dataSets);
                // The comparison is exact, so a shapefile of another geometry kind is refused too,
                // e.g. a point file for a ShpLine layer. The element keeps its old values.
                if (file_load_type != originalBackgroundLayerType)
                {
                    string fileloadstring;
                    // Maps the detected type to localized wording; DXF and any type not listed use
                    // the DXF text. The second switch does the same for the expected type.
                    switch (file_load_type) {
                        case BackgroundLayerType.ShpPoint:
                            fileloadstring = TextManager.Current["shapefileType", TextManager.Current["point"]];
                            break;
                        case BackgroundLayerType.ShpLine:
                            fileloadstring = TextManager.Current["shapefileType",TextManager.Current["polyline"]];
                            break;
                        case BackgroundLayerType.ShpPolygon:
                            fileloadstring = TextManager.Current["shapefileType", TextManager.Current["area"]];
                            break;
                        case BackgroundLayerType.DgnDb:
                            fileloadstring = TextManager.Current["dgndbFile"];
                            break;
                        case BackgroundLayerType.DgnV8:
                            fileloadstring = TextManager.Current["dgnv8File"];
                            break;
                        case BackgroundLayerType.iModel:
                            fileloadstring = TextManager.Current["imodelFile"];
                            break;
                        default:
                            fileloadstring = TextManager.Current["dxfFile"];
                            break;
                    }

                    string originalloadstring;
                    switch (originalBackgroundLayerType) {
                        case BackgroundLayerType.ShpPoint:
                            originalloadstring = TextManager.Current["shapefileType", TextManager.Current["point"]];
                            break;
                        case BackgroundLayerType.ShpLine:
                            originalloadstring = TextManager.Current["shapefileType",TextManager.Current["polyline"]];
                            break;
                        case BackgroundLayerType.ShpPolygon:
                            originalloadstring = TextManager.Current["shapefileType", TextManager.Current["area"]];
                            break;
                        case BackgroundLayerType.DgnDb:
                            originalloadstring = TextManager.Current["dgndbFile"];
                            break;
                        case BackgroundLayerType.DgnV8:
                            originalloadstring = TextManager.Current["dgnv8File"];
                            break;
                        case BackgroundLayerType.iModel:
                            originalloadstring = TextManager.Current["imodelFile"];
                            break;
                        default:
                            originalloadstring = TextManager.Current["dxfFile"];
                            break;
                    }

                    // The message shows the file name, what was found and what was expected, then
                    // the method returns without touching the element.
                    MessageBox.Show(TextManager.Current["wrongBackgroundTypeError", fileName, fileloadstring, originalloadstring],
                                    TextManager.Current["wrongBackgroundTypeCaption"], 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // This make the editor think that an item value was changed (and enable the accept (checkmark) button).
                if (dataSets != null && dataSets.Length > 0)
                {
                    // If the loader returned null or an empty array, nothing below runs and no
                    // message is shown.
                    LayerFileDefinitionData.Filename = fileName;
                    // The relative path is computed against the process's current working
                    // directory at the moment of browsing, so it changes if that directory
                    // changes.
                    LayerFileDefinitionData.RelativePath = DirectoryLibrary.GetRelativePath(fileName, Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);
                    LayerFileDefinitionData.DataSets = dataSets;
                    LayerFileDefinitionData.IsVisibleStateModified = true;
                    // Extents are derived from the freshly loaded data sets, not read from the
                    // file name.
                    LayerFileDefinitionData.Extents = ControlModel.GetExtents(dataSets);

                    // Bound controls are refreshed, colour controls re-evaluated, then DoEvents
                    // lets pending repaints run before the handler returns.
                    RefreshBoundControls();
                    LineColorEnable();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void ShowProjectWiseBrowseError()
        {
            MessageBox.Show(TextManager.Current["projectWiseBackgroundBrowseError"], TextManager.Current["projectWiseMessageBoxTitle"], 
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
        
        }

        /// <summary>
        /// On OK the chosen colour is stored as its ARGB integer and the swatch is repainted
        /// through RefreshBoundControls. Cancel leaves LineColor unchanged, though DoEvents still
        /// runs.
        /// </summary>
        private void ColorDialogButton_Click(object sender, System.EventArgs e)
        {
            DialogResult result = colorDialog.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                LayerFileDefinitionData.LineColor = colorDialog.Color.ToArgb();
                RefreshBoundControls();
            }
            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Casts the container model on every access; a container model of any other type throws
        /// InvalidCastException.
        /// </summary>
        private BackgroundLayerInputControlModel ControlModel
		{get{ return (BackgroundLayerInputControlModel)this.SyrofenContainerControlModel; }}

        /// <summary>
        /// The editor model's current element is cast on every read, so after the editor switches
        /// elements every method here acts on the new one.
        /// </summary>
        private BackgroundLayerFileDefinitionData LayerFileDefinitionData
        { get { return (BackgroundLayerFileDefinitionData)ControlModel.BackgroundLayerEditorModel.CurrentElement; } }

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates the controls and loads most of their layout, text and help settings from the
		/// class's resources. It attaches the Click handlers for the Browse and colour buttons and
		/// adds all eight controls to the panel.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BackgroundLayerInputControlBase));
            this.fdcFileName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcLabel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.fdcLengthUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.LineColorPictureBox = new System.Windows.Forms.PictureBox();
            this.ColorDialogButton = new System.Windows.Forms.Button();
            this.LineColorLabel = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.fdcTransparency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.SuspendLayout();
            // 
            // fdcFileName
            // 
            this.fdcFileName.AccessibleDescription = resources.GetString("fdcFileName.AccessibleDescription");
            this.fdcFileName.AccessibleName = resources.GetString("fdcFileName.AccessibleName");
            this.fdcFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fdcFileName.Anchor")));
            this.fdcFileName.AutoScroll = ((bool)(resources.GetObject("fdcFileName.AutoScroll")));
            this.fdcFileName.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fdcFileName.AutoScrollMargin")));
            this.fdcFileName.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fdcFileName.AutoScrollMinSize")));
            this.fdcFileName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fdcFileName.BackgroundImage")));
            this.fdcFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fdcFileName.Dock")));
            this.fdcFileName.Enabled = ((bool)(resources.GetObject("fdcFileName.Enabled")));
            this.fdcFileName.FieldDefinition = null;
            this.fdcFileName.FieldDefinitionName = null;
            this.fdcFileName.Font = ((System.Drawing.Font)(resources.GetObject("fdcFileName.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.fdcFileName, resources.GetString("fdcFileName.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.fdcFileName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fdcFileName.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.fdcFileName, resources.GetString("fdcFileName.HelpString"));
            this.fdcFileName.HighReadOnlyColor = false;
            this.fdcFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fdcFileName.ImeMode")));
            this.fdcFileName.InputBackColor = System.Drawing.Color.Empty;
            this.fdcFileName.Location = ((System.Drawing.Point)(resources.GetObject("fdcFileName.Location")));
            this.fdcFileName.Name = "fdcFileName";
            this.fdcFileName.OverrideExtraEditButton = false;
            this.fdcFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fdcFileName.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcFileName, ((bool)(resources.GetObject("fdcFileName.ShowHelp"))));
            this.fdcFileName.Size = ((System.Drawing.Size)(resources.GetObject("fdcFileName.Size")));
            this.fdcFileName.StandardCheckBox = false;
            this.fdcFileName.TabIndex = ((int)(resources.GetObject("fdcFileName.TabIndex")));
            this.fdcFileName.UnitsContextMenu = true;
            this.fdcFileName.Visible = ((bool)(resources.GetObject("fdcFileName.Visible")));
            // 
            // fdcLabel
            // 
            this.fdcLabel.AccessibleDescription = resources.GetString("fdcLabel.AccessibleDescription");
            this.fdcLabel.AccessibleName = resources.GetString("fdcLabel.AccessibleName");
            this.fdcLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fdcLabel.Anchor")));
            this.fdcLabel.AutoScroll = ((bool)(resources.GetObject("fdcLabel.AutoScroll")));
            this.fdcLabel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fdcLabel.AutoScrollMargin")));
            this.fdcLabel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fdcLabel.AutoScrollMinSize")));
            this.fdcLabel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fdcLabel.BackgroundImage")));
            this.fdcLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fdcLabel.Dock")));
            this.fdcLabel.Enabled = ((bool)(resources.GetObject("fdcLabel.Enabled")));
            this.fdcLabel.FieldDefinition = null;
            this.fdcLabel.FieldDefinitionName = null;
            this.fdcLabel.Font = ((System.Drawing.Font)(resources.GetObject("fdcLabel.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.fdcLabel, resources.GetString("fdcLabel.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.fdcLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fdcLabel.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.fdcLabel, resources.GetString("fdcLabel.HelpString"));
            this.fdcLabel.HighReadOnlyColor = false;
            this.fdcLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fdcLabel.ImeMode")));
            this.fdcLabel.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLabel.Location = ((System.Drawing.Point)(resources.GetObject("fdcLabel.Location")));
            this.fdcLabel.Name = "fdcLabel";
            this.fdcLabel.OverrideExtraEditButton = false;
            this.fdcLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fdcLabel.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLabel, ((bool)(resources.GetObject("fdcLabel.ShowHelp"))));
            this.fdcLabel.Size = ((System.Drawing.Size)(resources.GetObject("fdcLabel.Size")));
            this.fdcLabel.StandardCheckBox = false;
            this.fdcLabel.TabIndex = ((int)(resources.GetObject("fdcLabel.TabIndex")));
            this.fdcLabel.UnitsContextMenu = true;
            this.fdcLabel.Visible = ((bool)(resources.GetObject("fdcLabel.Visible")));
            // 
            // BrowseButton
            // 
            this.BrowseButton.AccessibleDescription = resources.GetString("BrowseButton.AccessibleDescription");
            this.BrowseButton.AccessibleName = resources.GetString("BrowseButton.AccessibleName");
            this.BrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BrowseButton.Anchor")));
            this.BrowseButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BrowseButton.BackgroundImage")));
            this.BrowseButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BrowseButton.Dock")));
            this.BrowseButton.Enabled = ((bool)(resources.GetObject("BrowseButton.Enabled")));
            this.BrowseButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BrowseButton.FlatStyle")));
            this.BrowseButton.Font = ((System.Drawing.Font)(resources.GetObject("BrowseButton.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.BrowseButton, resources.GetString("BrowseButton.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.BrowseButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("BrowseButton.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.BrowseButton, resources.GetString("BrowseButton.HelpString"));
            this.BrowseButton.Image = ((System.Drawing.Image)(resources.GetObject("BrowseButton.Image")));
            this.BrowseButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BrowseButton.ImageAlign")));
            this.BrowseButton.ImageIndex = ((int)(resources.GetObject("BrowseButton.ImageIndex")));
            this.BrowseButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BrowseButton.ImeMode")));
            this.BrowseButton.Location = ((System.Drawing.Point)(resources.GetObject("BrowseButton.Location")));
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BrowseButton.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.BrowseButton, ((bool)(resources.GetObject("BrowseButton.ShowHelp"))));
            this.BrowseButton.Size = ((System.Drawing.Size)(resources.GetObject("BrowseButton.Size")));
            this.BrowseButton.TabIndex = ((int)(resources.GetObject("BrowseButton.TabIndex")));
            this.BrowseButton.Text = resources.GetString("BrowseButton.Text");
            this.BrowseButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BrowseButton.TextAlign")));
            this.BrowseButton.Visible = ((bool)(resources.GetObject("BrowseButton.Visible")));
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // fdcLengthUnit
            // 
            this.fdcLengthUnit.AccessibleDescription = resources.GetString("fdcLengthUnit.AccessibleDescription");
            this.fdcLengthUnit.AccessibleName = resources.GetString("fdcLengthUnit.AccessibleName");
            this.fdcLengthUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fdcLengthUnit.Anchor")));
            this.fdcLengthUnit.AutoScroll = ((bool)(resources.GetObject("fdcLengthUnit.AutoScroll")));
            this.fdcLengthUnit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fdcLengthUnit.AutoScrollMargin")));
            this.fdcLengthUnit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fdcLengthUnit.AutoScrollMinSize")));
            this.fdcLengthUnit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fdcLengthUnit.BackgroundImage")));
            this.fdcLengthUnit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fdcLengthUnit.Dock")));
            this.fdcLengthUnit.Enabled = ((bool)(resources.GetObject("fdcLengthUnit.Enabled")));
            this.fdcLengthUnit.FieldDefinition = null;
            this.fdcLengthUnit.FieldDefinitionName = null;
            this.fdcLengthUnit.Font = ((System.Drawing.Font)(resources.GetObject("fdcLengthUnit.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.fdcLengthUnit, resources.GetString("fdcLengthUnit.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.fdcLengthUnit, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fdcLengthUnit.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.fdcLengthUnit, resources.GetString("fdcLengthUnit.HelpString"));
            this.fdcLengthUnit.HighReadOnlyColor = false;
            this.fdcLengthUnit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fdcLengthUnit.ImeMode")));
            this.fdcLengthUnit.InputBackColor = System.Drawing.Color.Empty;
            this.fdcLengthUnit.Location = ((System.Drawing.Point)(resources.GetObject("fdcLengthUnit.Location")));
            this.fdcLengthUnit.Name = "fdcLengthUnit";
            this.fdcLengthUnit.OverrideExtraEditButton = false;
            this.fdcLengthUnit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fdcLengthUnit.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcLengthUnit, ((bool)(resources.GetObject("fdcLengthUnit.ShowHelp"))));
            this.fdcLengthUnit.Size = ((System.Drawing.Size)(resources.GetObject("fdcLengthUnit.Size")));
            this.fdcLengthUnit.StandardCheckBox = false;
            this.fdcLengthUnit.TabIndex = ((int)(resources.GetObject("fdcLengthUnit.TabIndex")));
            this.fdcLengthUnit.UnitsContextMenu = true;
            this.fdcLengthUnit.Visible = ((bool)(resources.GetObject("fdcLengthUnit.Visible")));
            // 
            // LineColorPictureBox
            // 
            this.LineColorPictureBox.AccessibleDescription = resources.GetString("LineColorPictureBox.AccessibleDescription");
            this.LineColorPictureBox.AccessibleName = resources.GetString("LineColorPictureBox.AccessibleName");
            this.LineColorPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LineColorPictureBox.Anchor")));
            this.LineColorPictureBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("LineColorPictureBox.BackgroundImage")));
            this.LineColorPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.LineColorPictureBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LineColorPictureBox.Dock")));
            this.LineColorPictureBox.Enabled = ((bool)(resources.GetObject("LineColorPictureBox.Enabled")));
            this.LineColorPictureBox.Font = ((System.Drawing.Font)(resources.GetObject("LineColorPictureBox.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.LineColorPictureBox, resources.GetString("LineColorPictureBox.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.LineColorPictureBox, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("LineColorPictureBox.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.LineColorPictureBox, resources.GetString("LineColorPictureBox.HelpString"));
            this.LineColorPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("LineColorPictureBox.Image")));
            this.LineColorPictureBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LineColorPictureBox.ImeMode")));
            this.LineColorPictureBox.Location = ((System.Drawing.Point)(resources.GetObject("LineColorPictureBox.Location")));
            this.LineColorPictureBox.Name = "LineColorPictureBox";
            this.LineColorPictureBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LineColorPictureBox.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.LineColorPictureBox, ((bool)(resources.GetObject("LineColorPictureBox.ShowHelp"))));
            this.LineColorPictureBox.Size = ((System.Drawing.Size)(resources.GetObject("LineColorPictureBox.Size")));
            this.LineColorPictureBox.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("LineColorPictureBox.SizeMode")));
            this.LineColorPictureBox.TabIndex = ((int)(resources.GetObject("LineColorPictureBox.TabIndex")));
            this.LineColorPictureBox.TabStop = false;
            this.LineColorPictureBox.Text = resources.GetString("LineColorPictureBox.Text");
            this.LineColorPictureBox.Visible = ((bool)(resources.GetObject("LineColorPictureBox.Visible")));
            // 
            // ColorDialogButton
            // 
            this.ColorDialogButton.AccessibleDescription = resources.GetString("ColorDialogButton.AccessibleDescription");
            this.ColorDialogButton.AccessibleName = resources.GetString("ColorDialogButton.AccessibleName");
            this.ColorDialogButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ColorDialogButton.Anchor")));
            this.ColorDialogButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ColorDialogButton.BackgroundImage")));
            this.ColorDialogButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ColorDialogButton.Dock")));
            this.ColorDialogButton.Enabled = ((bool)(resources.GetObject("ColorDialogButton.Enabled")));
            this.ColorDialogButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ColorDialogButton.FlatStyle")));
            this.ColorDialogButton.Font = ((System.Drawing.Font)(resources.GetObject("ColorDialogButton.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.ColorDialogButton, resources.GetString("ColorDialogButton.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.ColorDialogButton, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("ColorDialogButton.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.ColorDialogButton, resources.GetString("ColorDialogButton.HelpString"));
            this.ColorDialogButton.Image = ((System.Drawing.Image)(resources.GetObject("ColorDialogButton.Image")));
            this.ColorDialogButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ColorDialogButton.ImageAlign")));
            this.ColorDialogButton.ImageIndex = ((int)(resources.GetObject("ColorDialogButton.ImageIndex")));
            this.ColorDialogButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ColorDialogButton.ImeMode")));
            this.ColorDialogButton.Location = ((System.Drawing.Point)(resources.GetObject("ColorDialogButton.Location")));
            this.ColorDialogButton.Name = "ColorDialogButton";
            this.ColorDialogButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ColorDialogButton.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.ColorDialogButton, ((bool)(resources.GetObject("ColorDialogButton.ShowHelp"))));
            this.ColorDialogButton.Size = ((System.Drawing.Size)(resources.GetObject("ColorDialogButton.Size")));
            this.ColorDialogButton.TabIndex = ((int)(resources.GetObject("ColorDialogButton.TabIndex")));
            this.ColorDialogButton.Text = resources.GetString("ColorDialogButton.Text");
            this.ColorDialogButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ColorDialogButton.TextAlign")));
            this.ColorDialogButton.Visible = ((bool)(resources.GetObject("ColorDialogButton.Visible")));
            this.ColorDialogButton.Click += new System.EventHandler(this.ColorDialogButton_Click);
            // 
            // LineColorLabel
            // 
            this.LineColorLabel.AccessibleDescription = resources.GetString("LineColorLabel.AccessibleDescription");
            this.LineColorLabel.AccessibleName = resources.GetString("LineColorLabel.AccessibleName");
            this.LineColorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LineColorLabel.Anchor")));
            this.LineColorLabel.AutoSize = ((bool)(resources.GetObject("LineColorLabel.AutoSize")));
            this.LineColorLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LineColorLabel.Dock")));
            this.LineColorLabel.Enabled = ((bool)(resources.GetObject("LineColorLabel.Enabled")));
            this.LineColorLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.LineColorLabel.Font = ((System.Drawing.Font)(resources.GetObject("LineColorLabel.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.LineColorLabel, resources.GetString("LineColorLabel.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.LineColorLabel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("LineColorLabel.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.LineColorLabel, resources.GetString("LineColorLabel.HelpString"));
            this.LineColorLabel.Image = ((System.Drawing.Image)(resources.GetObject("LineColorLabel.Image")));
            this.LineColorLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LineColorLabel.ImageAlign")));
            this.LineColorLabel.ImageIndex = ((int)(resources.GetObject("LineColorLabel.ImageIndex")));
            this.LineColorLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LineColorLabel.ImeMode")));
            this.LineColorLabel.Location = ((System.Drawing.Point)(resources.GetObject("LineColorLabel.Location")));
            this.LineColorLabel.Name = "LineColorLabel";
            this.LineColorLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LineColorLabel.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.LineColorLabel, ((bool)(resources.GetObject("LineColorLabel.ShowHelp"))));
            this.LineColorLabel.Size = ((System.Drawing.Size)(resources.GetObject("LineColorLabel.Size")));
            this.LineColorLabel.TabIndex = ((int)(resources.GetObject("LineColorLabel.TabIndex")));
            this.LineColorLabel.Text = resources.GetString("LineColorLabel.Text");
            this.LineColorLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LineColorLabel.TextAlign")));
            this.LineColorLabel.Visible = ((bool)(resources.GetObject("LineColorLabel.Visible")));
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = resources.GetString("openFileDialog.Filter");
            this.openFileDialog.Title = resources.GetString("openFileDialog.Title");
            // 
            // fdcTransparency
            // 
            this.fdcTransparency.AccessibleDescription = resources.GetString("fdcTransparency.AccessibleDescription");
            this.fdcTransparency.AccessibleName = resources.GetString("fdcTransparency.AccessibleName");
            this.fdcTransparency.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fdcTransparency.Anchor")));
            this.fdcTransparency.AutoScroll = ((bool)(resources.GetObject("fdcTransparency.AutoScroll")));
            this.fdcTransparency.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fdcTransparency.AutoScrollMargin")));
            this.fdcTransparency.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fdcTransparency.AutoScrollMinSize")));
            this.fdcTransparency.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fdcTransparency.BackgroundImage")));
            this.fdcTransparency.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fdcTransparency.Dock")));
            this.fdcTransparency.Enabled = ((bool)(resources.GetObject("fdcTransparency.Enabled")));
            this.fdcTransparency.FieldDefinition = null;
            this.fdcTransparency.FieldDefinitionName = null;
            this.fdcTransparency.Font = ((System.Drawing.Font)(resources.GetObject("fdcTransparency.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this.fdcTransparency, resources.GetString("fdcTransparency.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this.fdcTransparency, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fdcTransparency.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this.fdcTransparency, resources.GetString("fdcTransparency.HelpString"));
            this.fdcTransparency.HighReadOnlyColor = false;
            this.fdcTransparency.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fdcTransparency.ImeMode")));
            this.fdcTransparency.InputBackColor = System.Drawing.Color.Empty;
            this.fdcTransparency.Location = ((System.Drawing.Point)(resources.GetObject("fdcTransparency.Location")));
            this.fdcTransparency.Name = "fdcTransparency";
            this.fdcTransparency.OverrideExtraEditButton = false;
            this.fdcTransparency.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fdcTransparency.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTransparency, ((bool)(resources.GetObject("fdcTransparency.ShowHelp"))));
            this.fdcTransparency.Size = ((System.Drawing.Size)(resources.GetObject("fdcTransparency.Size")));
            this.fdcTransparency.StandardCheckBox = false;
            this.fdcTransparency.TabIndex = ((int)(resources.GetObject("fdcTransparency.TabIndex")));
            this.fdcTransparency.UnitsContextMenu = true;
            this.fdcTransparency.Visible = ((bool)(resources.GetObject("fdcTransparency.Visible")));
            // 
            // BackgroundLayerInputControlBase
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.fdcTransparency);
            this.Controls.Add(this.LineColorLabel);
            this.Controls.Add(this.ColorDialogButton);
            this.Controls.Add(this.fdcLengthUnit);
            this.Controls.Add(this.BrowseButton);
            this.Controls.Add(this.fdcLabel);
            this.Controls.Add(this.fdcFileName);
            this.Controls.Add(this.LineColorPictureBox);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "BackgroundLayerInputControlBase";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);

        }
		#endregion    
	}
}
