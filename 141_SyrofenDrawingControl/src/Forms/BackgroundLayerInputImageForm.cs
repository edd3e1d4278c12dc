/*
 * A dialog for editing the properties of an image background layer: file name, filter,
 * transparency, resolution, compression, raster mode, length unit and pin points. The field
 * controls get their definitions by name from the editor model in the control model passed in. The
 * pin-point grid takes its table model directly from that control model. The Browse button either
 * shows a message, when the form runs inside ProjectWise, or opens a file dialog. A chosen file
 * has its resolutions loaded and written into the editor model's current element. The pin-point
 * table is then resized to the selected resolution, and the bound controls are refreshed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	using IBitmap = Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image.IBitmap;
	public class BackgroundLayerInputImageForm : SyrofenForm
	{
      #region Designer generated components

      private System.ComponentModel.Container components = null;
      /// <summary>
      /// Stored as the base model type and read back through BackgroundLayerInputControlModel,
      /// which casts it to the image input control model. Only the constructor that takes models
      /// sets it.
      /// </summary>
      private SyrofenUserControlModel m_controlModel;

      private System.Windows.Forms.Button buttonHelp;
      private System.Windows.Forms.Button buttonCancel;
      private System.Windows.Forms.Button buttonOK;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcImageFilter;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcTransparency;
      private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl fgcPinPoints;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcCurrentResolution;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUseImageCompression;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcUseOptimalRasterMode;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcBackgroundUnit;
      private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcFilename;
      private Button BrowseButton;
      /// <summary>
      /// When true, Browse shows an information message and never opens the file dialog.
      /// </summary>
      private bool m_InProjectWise = false;
      private System.Windows.Forms.OpenFileDialog openFileDialog;
      #endregion

      /// <summary>
      /// Only builds the designer controls; it sets no model, no help id and no ProjectWise flag.
      /// </summary>
      public BackgroundLayerInputImageForm()
      {
         InitializeComponent();
      }

      public BackgroundLayerInputImageForm( BackgroundLayerInputImageFormModel formModel,
                                            SyrofenUserControlModel aBackgroundLayerInputControlModel,
                                            bool inProjectWise)
         :  base( formModel )
      {
         InitializeComponent();

         m_controlModel = aBackgroundLayerInputControlModel;
         
         // The help id is a fixed value and is attached to the help button, not to the form.
         InitializeHelpEx( buttonHelp, "35092" );

         m_InProjectWise = inProjectWise;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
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

      #region Bind fields
      /// <summary>
      /// Each field control looks up its definition by an
      /// "IBackgroundLayerDefinitionData.&lt;property&gt;" name on the editor model. The pin-point
      /// grid instead gets its table model from the control model.
      /// </summary>
      protected override void InitializeBindings()
      {
         fdcFilename.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Filename");
         fdcImageFilter.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.ImageFilter");
         fdcTransparency.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.Transparency");
         fdcCurrentResolution.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.CurrentResolution");
         fdcUseImageCompression.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.UseImageCompression");
         fdcUseOptimalRasterMode.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.UseOptimalRasterMode");
         fgcPinPoints.TableModel = BackgroundLayerInputControlModel.BackgroundLayerImageTableEditorModel;
         fdcBackgroundUnit.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("IBackgroundLayerDefinitionData.LengthUnit");
      }
      #endregion

      /// <summary>
      /// Refreshes the seven field controls only. The pin-point grid is updated separately, through
      /// UpdateElements in ShowBackgroundDialog.
      /// </summary>
      protected override void RefreshBoundControls( object aoSender, EventArgs aea )
      {
         fdcFilename.RefreshControls();
         fdcImageFilter.RefreshControls();
         fdcTransparency.RefreshControls();
         fdcCurrentResolution.RefreshControls();
         fdcUseImageCompression.RefreshControls();
         fdcUseOptimalRasterMode.RefreshControls();
         fdcBackgroundUnit.RefreshControls();

         return;
      }

      protected override void InitializeEvents()
      {
      }

      protected override void DisposeEvents()
      {
      }

		protected override void InitializeText()
		{
			// The OK button uses the fixed key "buttonOk", while Cancel and Help use their control
			// names as keys.
			buttonOK.Text = TextManager.Current[ "buttonOk" ];
			buttonCancel.Text = TextManager.Current[ buttonCancel.Name ];
         buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			BrowseButton.Text = TextManager.Current["hdcc.BackgroundLayerInputControlBrowseWithEllipsis"];
			Text = TextManager.Current["hdcf.BackgroundLayerInputImageFormImageProperties"];
		}

      #region Event Handlers

      private void BrowseButton_Click(object sender, EventArgs e)
      {
         if (m_InProjectWise)
            ShowProjectWiseBrowseError();
         else
            ShowBackgroundDialog();
      }

      private void ShowProjectWiseBrowseError()
      {
         MessageBox.Show(TextManager.Current["projectWiseBackgroundBrowseError"],
                         TextManager.Current["projectWiseMessageBoxTitle"],
                         MessageBoxButtons.OK,
                         MessageBoxIcon.Information);
      }

      /// <summary>
      /// Returns at once unless the current element's layer type is Image. The new file is accepted
      /// only if the user confirms the dialog and either its resolutions or its bitmap can be
      /// loaded. Otherwise the layer data is left unchanged.
      /// </summary>
      private void ShowBackgroundDialog()
      {
         // Check to ensure layer type is of type image layer
         if (BackgroundLayerFileDefinitionData.BackgroundLayerType != BackgroundLayerType.Image)
            return;

         // This local wrapper hides the designer's openFileDialog field, and the using block
         // disposes it when the block ends.
         using (OpenFileWrapper openFileDialog = new OpenFileWrapper())
         {
            openFileDialog.AddExtension=true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;

            string fileName = BackgroundLayerFileDefinitionData.Filename;
            // For example, "maps\site.tif" gives "tif", and then the filter "tif (*.tif)|*.tif",
            // so only files with the current file's extension are offered.
            string fileExtension = Path.GetExtension(fileName).Replace(".", "");
            openFileDialog.Filter = string.Format("{0} (*.{0})|*.{0}", fileExtension);

            openFileDialog.FilterIndex = 0;
            openFileDialog.InitialDirectory = Path.GetDirectoryName(fileName);
            openFileDialog.FileName = Path.GetFileName(fileName);
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowReadOnly = false;
            openFileDialog.ShowHelp = false;
            openFileDialog.Title = TextManager.Current["DXFSHPFileSelectorTitle"];
            openFileDialog.ValidateNames = true;
            if (openFileDialog.ShowPrompt(this, false) == DialogResult.OK)
            {
               ImageSize[] availableResolutions;

               // If the file's list of resolutions cannot be loaded, the code loads the bitmap
               // itself and falls back to using its size.
               if (!BackgroundLayerInputControlModel.BackgroundLayerTreeUserControlModel.LoadImageFileResolutions(openFileDialog.FileProxy.LocalFileName, out availableResolutions))
               {
                  IBitmap bitmap;
                  // When even the bitmap cannot be loaded, the method returns and writes nothing
                  // back.
                  if (!BackgroundLayerInputControlModel.BackgroundLayerTreeUserControlModel.LoadBackgroundFile(openFileDialog.FileProxy.LocalFileName, new ImageSize(0, 0), out bitmap, false))
                     return;

                  // A bitmap of 1024 by 768 gives exactly one resolution entry, 1024 by 768.
                  availableResolutions = new ImageSize[] { new ImageSize(bitmap.Width, bitmap.Height) };
               }

               // The resolutions are stored first, because the index check and the table update
               // below read them.
               BackgroundLayerFileDefinitionData.ImageResolutions = availableResolutions;
               BackgroundLayerFileDefinitionData.Filename = openFileDialog.FileProxy.LocalFileName;
               // The relative path is computed against the process's current directory.
               BackgroundLayerFileDefinitionData.RelativePath = DirectoryLibrary.GetRelativePath(openFileDialog.FileProxy.LocalFileName, Directory.GetCurrentDirectory(), Path.DirectorySeparatorChar);

               // Keeps the stored index inside the new list. For example, an old index of 3 with a
               // one-entry list becomes 0.
               if (BackgroundLayerFileDefinitionData.CurrentResolution < 0 || BackgroundLayerFileDefinitionData.CurrentResolution >= availableResolutions.Length)
                  BackgroundLayerFileDefinitionData.CurrentResolution = 0;

               // Resizes the pin-point table to the size at the selected resolution index.
               BackgroundLayerInputControlModel.BackgroundLayerImageTableEditorModel.UpdateElements(BackgroundLayerFileDefinitionData.ImageResolutions[BackgroundLayerFileDefinitionData.CurrentResolution]);

               RefreshBoundControls(null, null);
               // Processes pending window messages so the refreshed controls can repaint before
               // the handler returns.
               System.Windows.Forms.Application.DoEvents();
            }
         }
      }
      #endregion

      #region Private Methods
      /// <summary>
      /// The cast assumes that the control model passed to the constructor is an image input
      /// control model.
      /// </summary>
      private BackgroundLayerImageInputControlModel BackgroundLayerInputControlModel
      {
         get{ return (BackgroundLayerImageInputControlModel)m_controlModel; }
      }

      private BackgroundLayerInputImageFormModel BackgroundLayerInputImageFormModel
      {
         get{ return (BackgroundLayerInputImageFormModel)FormModel; }
      }

      private BackgroundLayerDefinitionEditorModelBase BackgroundLayerEditorModel 
      {
         get{ return BackgroundLayerInputControlModel.BackgroundLayerEditorModel; }
      }

      /// <summary>
      /// The cast assumes that the editor's current element is file definition data; every binding
      /// and browse step reads the layer through this.
      /// </summary>
      private BackgroundLayerFileDefinitionData BackgroundLayerFileDefinitionData
      {
         get{ return (BackgroundLayerFileDefinitionData) BackgroundLayerEditorModel.CurrentElement; }
      }

      #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerInputImageForm));
			this.fdcBackgroundUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fgcPinPoints = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.fdcTransparency = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcImageFilter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcCurrentResolution = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUseImageCompression = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcUseOptimalRasterMode = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.fdcFilename = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.BrowseButton = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// fdcBackgroundUnit
			// 
			this.fdcBackgroundUnit.ControlWidthPercent = 65;
			this.fdcBackgroundUnit.FieldDefinition = null;
			this.fdcBackgroundUnit.FieldDefinitionName = null;
			this.fdcBackgroundUnit.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBackgroundUnit.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcBackgroundUnit, "fdcBackgroundUnit");
			this.fdcBackgroundUnit.ManualSizing = true;
			this.fdcBackgroundUnit.Name = "fdcBackgroundUnit";
			this.fdcBackgroundUnit.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcBackgroundUnit, ((bool)(resources.GetObject("fdcBackgroundUnit.ShowHelp"))));
			this.fdcBackgroundUnit.SupportsTooltips = false;
			this.fdcBackgroundUnit.TooltipAutoPopDelay = 0;
			this.fdcBackgroundUnit.UnitWidth = 0;
			this.fdcBackgroundUnit.UseDropdownButton = false;
			this.fdcBackgroundUnit.UseExtraEditButton2 = false;
			// 
			// fgcPinPoints
			// 
			this.fgcPinPoints.AllowGlobalEdit = true;
			this.fgcPinPoints.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.fgcPinPoints, "fgcPinPoints");
			this.fgcPinPoints.ApplicationModel = null;
			this.fgcPinPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.fgcPinPoints.CausesValidation = false;
			this.fgcPinPoints.IsDockingWindow = false;
			this.fgcPinPoints.Name = "fgcPinPoints";
			this.fgcPinPoints.QueryModelingElementType = Syrofen.Domain.ModelingElementType.PinPoint;
			this.fgcPinPoints.RefreshAfterGlobalEdit = false;
			helpProviderSyrofenForm.SetShowHelp(this.fgcPinPoints, ((bool)(resources.GetObject("fgcPinPoints.ShowHelp"))));
			this.fgcPinPoints.SupportsColumnTooltips = false;
			this.fgcPinPoints.TableModel = null;
			// 
			// fdcTransparency
			// 
			this.fdcTransparency.ControlWidthPercent = 65;
			this.fdcTransparency.FieldDefinition = null;
			this.fdcTransparency.FieldDefinitionName = null;
			this.fdcTransparency.InputBackColor = System.Drawing.Color.Empty;
			this.fdcTransparency.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcTransparency, "fdcTransparency");
			this.fdcTransparency.ManualSizing = true;
			this.fdcTransparency.Name = "fdcTransparency";
			this.fdcTransparency.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcTransparency, ((bool)(resources.GetObject("fdcTransparency.ShowHelp"))));
			this.fdcTransparency.SupportsTooltips = false;
			this.fdcTransparency.TooltipAutoPopDelay = 0;
			this.fdcTransparency.UnitWidth = 0;
			this.fdcTransparency.UseDropdownButton = false;
			this.fdcTransparency.UseExtraEditButton2 = false;
			// 
			// fdcImageFilter
			// 
			this.fdcImageFilter.ControlWidthPercent = 65;
			this.fdcImageFilter.FieldDefinition = null;
			this.fdcImageFilter.FieldDefinitionName = null;
			this.fdcImageFilter.InputBackColor = System.Drawing.Color.Empty;
			this.fdcImageFilter.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcImageFilter, "fdcImageFilter");
			this.fdcImageFilter.ManualSizing = true;
			this.fdcImageFilter.Name = "fdcImageFilter";
			this.fdcImageFilter.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcImageFilter, ((bool)(resources.GetObject("fdcImageFilter.ShowHelp"))));
			this.fdcImageFilter.SupportsTooltips = false;
			this.fdcImageFilter.TooltipAutoPopDelay = 0;
			this.fdcImageFilter.UnitWidth = 0;
			this.fdcImageFilter.UseDropdownButton = false;
			this.fdcImageFilter.UseExtraEditButton2 = false;
			// 
			// fdcCurrentResolution
			// 
			this.fdcCurrentResolution.ControlWidthPercent = 65;
			this.fdcCurrentResolution.FieldDefinition = null;
			this.fdcCurrentResolution.FieldDefinitionName = null;
			this.fdcCurrentResolution.InputBackColor = System.Drawing.Color.Empty;
			this.fdcCurrentResolution.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcCurrentResolution, "fdcCurrentResolution");
			this.fdcCurrentResolution.ManualSizing = true;
			this.fdcCurrentResolution.Name = "fdcCurrentResolution";
			this.fdcCurrentResolution.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcCurrentResolution, ((bool)(resources.GetObject("fdcCurrentResolution.ShowHelp"))));
			this.fdcCurrentResolution.SupportsTooltips = false;
			this.fdcCurrentResolution.TooltipAutoPopDelay = 0;
			this.fdcCurrentResolution.UnitWidth = 0;
			this.fdcCurrentResolution.UseDropdownButton = false;
			this.fdcCurrentResolution.UseExtraEditButton2 = false;
			// 
			// fdcUseImageCompression
			// 
			this.fdcUseImageCompression.ControlWidthPercent = 65;
			this.fdcUseImageCompression.FieldDefinition = null;
			this.fdcUseImageCompression.FieldDefinitionName = null;
			this.fdcUseImageCompression.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUseImageCompression.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcUseImageCompression, "fdcUseImageCompression");
			this.fdcUseImageCompression.ManualSizing = true;
			this.fdcUseImageCompression.Name = "fdcUseImageCompression";
			this.fdcUseImageCompression.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcUseImageCompression, ((bool)(resources.GetObject("fdcUseImageCompression.ShowHelp"))));
			this.fdcUseImageCompression.SupportsTooltips = false;
			this.fdcUseImageCompression.TooltipAutoPopDelay = 0;
			this.fdcUseImageCompression.UnitWidth = 0;
			this.fdcUseImageCompression.UseDropdownButton = false;
			this.fdcUseImageCompression.UseExtraEditButton2 = false;
			// 
			// fdcUseOptimalRasterMode
			// 
			this.fdcUseOptimalRasterMode.ControlWidthPercent = 65;
			this.fdcUseOptimalRasterMode.FieldDefinition = null;
			this.fdcUseOptimalRasterMode.FieldDefinitionName = null;
			this.fdcUseOptimalRasterMode.InputBackColor = System.Drawing.Color.Empty;
			this.fdcUseOptimalRasterMode.LabelWidthPercent = 35;
			resources.ApplyResources(this.fdcUseOptimalRasterMode, "fdcUseOptimalRasterMode");
			this.fdcUseOptimalRasterMode.ManualSizing = true;
			this.fdcUseOptimalRasterMode.Name = "fdcUseOptimalRasterMode";
			this.fdcUseOptimalRasterMode.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcUseOptimalRasterMode, ((bool)(resources.GetObject("fdcUseOptimalRasterMode.ShowHelp"))));
			this.fdcUseOptimalRasterMode.SupportsTooltips = false;
			this.fdcUseOptimalRasterMode.TooltipAutoPopDelay = 0;
			this.fdcUseOptimalRasterMode.UnitWidth = 0;
			this.fdcUseOptimalRasterMode.UseDropdownButton = false;
			this.fdcUseOptimalRasterMode.UseExtraEditButton2 = false;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			// 
			// fdcFilename
			// 
			resources.ApplyResources(this.fdcFilename, "fdcFilename");
			this.fdcFilename.ControlWidthPercent = 65;
			this.fdcFilename.FieldDefinition = null;
			this.fdcFilename.FieldDefinitionName = null;
			this.fdcFilename.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFilename.LabelWidthPercent = 35;
			this.fdcFilename.ManualSizing = true;
			this.fdcFilename.Name = "fdcFilename";
			this.fdcFilename.ReadOnlyDelegate = null;
			helpProviderSyrofenForm.SetShowHelp(this.fdcFilename, ((bool)(resources.GetObject("fdcFilename.ShowHelp"))));
			this.fdcFilename.SupportsTooltips = false;
			this.fdcFilename.TooltipAutoPopDelay = 0;
			this.fdcFilename.UnitWidth = 0;
			this.fdcFilename.UseDropdownButton = false;
			this.fdcFilename.UseExtraEditButton2 = false;
			// 
			// BrowseButton
			// 
			resources.ApplyResources(this.BrowseButton, "BrowseButton");
			this.BrowseButton.Name = "BrowseButton";
			helpProviderSyrofenForm.SetShowHelp(this.BrowseButton, ((bool)(resources.GetObject("BrowseButton.ShowHelp"))));
			this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "openFileDialog";
			// 
			// BackgroundLayerInputImageForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.BrowseButton);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.fdcFilename);
			this.Controls.Add(this.fdcBackgroundUnit);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.fgcPinPoints);
			this.Controls.Add(this.fdcTransparency);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.fdcImageFilter);
			this.Controls.Add(this.fdcUseImageCompression);
			this.Controls.Add(this.fdcUseOptimalRasterMode);
			this.Controls.Add(this.fdcCurrentResolution);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BackgroundLayerInputImageForm";
			helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
