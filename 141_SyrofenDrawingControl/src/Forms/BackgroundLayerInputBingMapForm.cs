/*
 * Edits a map background layer through a view model: the map key, the map type, the number of
 * control points, and a grid of control points. The form model is begun in the model constructor
 * and ended in SyrofenForm_Closing once a close is not cancelled. Edits to the editor model raise
 * ItemsChanged, which refreshes the bound controls. Picking a control point hides the form, and
 * the model's SelectionEnded event shows it again. OK applies the layer definition, updates its
 * provider and notifies a settings change, but only when a key string is present.
 */
namespace Syrofen.Drawing.Control.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Grid.Components;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Support.Support;

	using Application;
	using Adapting;
	using Domain;
	using TextManager = Syrofen.Support.Support.TextManager;

	/// <summary>
	/// Implements the background layer input virtual map properties form.
	/// </summary>
	public class BackgroundLayerInputBingMapForm : SyrofenForm
	{
		/// <summary>
		/// Grid that shows ControlPointTableModel. The designer leaves TableModel null, and
		/// InitializeBindings assigns it.
		/// </summary>
		private FlexGridControl fgcControlPoints;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelBingMapKey;
		/// <summary>
		/// Holds the map key. Its extra edit button opens the key dialog, and OK and closing both
		/// require its value to be a non-empty string.
		/// </summary>
		private FieldDefinitionControl fdcBingMapKey;
		private FieldDefinitionControl fdcMapType;
		private System.Windows.Forms.GroupBox groupBoxGeneral;
		private System.Windows.Forms.Label labelMapStyle;
		private FieldDefinitionControl fdcControlPoints;
		private System.Windows.Forms.Button buttonReset;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the BackgroundLayerInputBingMapForm class.
		/// </summary>
		public BackgroundLayerInputBingMapForm()
		{
			// Builds only the controls. No model is passed to the base or begun here.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the BackgroundLayerInputBingMapForm class.
		/// </summary>
		/// <param name="formModel">View model for this form.</param>
		public BackgroundLayerInputBingMapForm(BackgroundLayerInputBingMapFormModel formModel)
			: base(formModel)
		{
			// Begin runs before InitializeComponent, so the model is open before any control
			// exists. It is paired with the End call in SyrofenForm_Closing.
			base.FormModel.Begin();
			InitializeComponent();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True, disposing specified.</param>
		protected override void Dispose(bool disposing)
		{
			// Only a true disposing call releases the designer container, following the standard
			// dispose pattern.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes data bindings for the dialog unit controls.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Field definitions are looked up by name in the editor model, so each name must match
			// a field that model defines.
			this.fdcBingMapKey.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("BingMapKey");
			fdcControlPoints.FieldDefinition = BackgroundLayerEditorModel.BindingFieldDefinitionNamed("NumberOfControlPoints");
			fdcMapType.FieldDefinition = this.BackgroundLayerEditorModel.BindingFieldDefinitionNamed("BingMapsImagerySet");
			// The key's extra edit button is enabled here, again in RefreshBoundControls, and
			// again after the key dialog returns.
			this.fdcBingMapKey.ExtraEditButton.Enabled = true;

			// Cell commands are added with empty text. The latitude/longitude column uses
			// SelectLatitudeLongitude, and both X and Y share SelectXY.
			BackgroundLayerInputBingMapFormModel.ControlPointTableModel.FieldDefinitionNamed("LatitudeLongitude").ExtraEditCommands
				.Add(new CommandItem(string.Empty, new SimpleCommand(this.SelectLatitudeLongitude)));

			BackgroundLayerInputBingMapFormModel.ControlPointTableModel.FieldDefinitionNamed("X").ExtraEditCommands
				.Add(new CommandItem(string.Empty, new SimpleCommand(this.SelectXY)));

			BackgroundLayerInputBingMapFormModel.ControlPointTableModel.FieldDefinitionNamed("Y").ExtraEditCommands
				.Add(new CommandItem(string.Empty, new SimpleCommand(this.SelectXY)));

			// The grid gets its table model only after the extra commands have been added to that
			// model's field definitions.
			fgcControlPoints.TableModel = BackgroundLayerInputBingMapFormModel.ControlPointTableModel;
			InitializeHelpEx(buttonHelp, "81590");
		}

		/// <summary>
		/// Refreshes data on any controls that are bound to data.
		/// </summary>
		/// <param name="aoSender">Event sender object.</param>
		/// <param name="aea">Event arguments.</param>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			// Refreshes the three field controls only. The grid is rebuilt separately by
			// FullRefresh when the control-point count is committed.
			this.fdcBingMapKey.RefreshControls();
			this.fdcControlPoints.RefreshControls();
			this.fdcMapType.RefreshControls();
			this.fdcBingMapKey.ExtraEditButton.Enabled = true;
		}

		/// <summary>
		/// Initializes event handlers for the Dialog Unit input form.
		/// </summary>
		protected override void InitializeEvents()
		{
			// Both subscriptions are removed again in DisposeEvents.
			this.BackgroundLayerEditorModel.ItemsChanged += this.BackgroundLayerEditorModel_ItemsChanged;
			this.BackgroundLayerInputBingMapFormModel.SelectionEnded += this.BackgroundLayerInputBingMapFormModel_SelectionEnded;
		}

		/// <summary>
		/// Disposes the events.
		/// </summary>
		protected override void DisposeEvents()
		{
			// The editor-model handler is removed only when that model is not null.
			if (BackgroundLayerEditorModel != null)
			{ 
				this.BackgroundLayerEditorModel.ItemsChanged -= this.BackgroundLayerEditorModel_ItemsChanged;
			}
			
			this.BackgroundLayerInputBingMapFormModel.SelectionEnded -= this.BackgroundLayerInputBingMapFormModel_SelectionEnded;
		}

		/// <summary>
		/// Resolves all the references in the TextManager.
		/// </summary>
		protected override void InitializeText()
		{
			// The OK text uses the fixed key "buttonOk", while the other controls use their Name
			// as the key, so renaming a control changes which text it looks up.
			buttonOK.Text = TextManager.Current["buttonOk"];
			buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			buttonHelp.Text = TextManager.Current[buttonHelp.Name];
			this.Text = TextManager.Current["hdcf.BackgroundLayerInputBingMapFormProperties"];
			this.labelBingMapKey.Text = TextManager.Current[this.labelBingMapKey.Name];
			this.labelMapStyle.Text = TextManager.Current[this.labelMapStyle.Name];
			this.groupBoxGeneral.Text = TextManager.Current[this.groupBoxGeneral.Name];
			this.buttonReset.Text = TextManager.Current[buttonReset.Name];
		}

		/// <summary>
		/// Casts on every access, so an InvalidCastException results if FormModel holds another
		/// type.
		/// </summary>
		private BackgroundLayerInputBingMapFormModel BackgroundLayerInputBingMapFormModel
		{
			get { return (BackgroundLayerInputBingMapFormModel)FormModel; }
		}

		/// <summary>
		/// Read through the form model on each use rather than cached.
		/// </summary>
		private BackGroundLayerInputBingMapEditorModel BackgroundLayerEditorModel
		{
			get { return BackgroundLayerInputBingMapFormModel.BackgroundLayerDefinitionEditorModel; }
		}

		private void BackgroundLayerEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// On OK, the editor model is committed before the refresh so the controls show the new
		/// key, then the definition is applied, its provider updated and listeners notified. A
		/// cancelled dialog changes nothing.
		/// </summary>
		private void fdcBingMapKey_ExtraEditCommandExecuted(object sender, EventArgs e)
		{
			BackgroundLayerBingMapKeyFormModel blbmkfm =
					BackgroundLayerInputBingMapFormModel.NewBackgroundLayerBingMapKeyFormModel();
			using (BackgroundLayerBingMapKeyForm blbmkf =
					new BackgroundLayerBingMapKeyForm(blbmkfm))
			{
				if (FormLibrary.ShowDialog(blbmkf, this, false) == DialogResult.OK)
				{
					BackgroundLayerEditorModel.Commit();
					RefreshBoundControls(this, EventArgs.Empty);
					BackgroundLayerInputBingMapFormModel.BackgroundLayerDefinition.ApplyChanges();
					BackgroundLayerInputBingMapFormModel.BackgroundLayerDefinition.UpdateProvider();
                    BackgroundLayerInputBingMapFormModel.NotifyBingMapSettingsChanged();
				}
			}
			// Runs whether the dialog returned OK or not.
			this.fdcBingMapKey.ExtraEditButton.Enabled = true;
		}

		private void ValidateBingMapKey(string aname)
		{
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// `as string` gives null for a non-string value, so both a non-string and an empty key
			// are treated as missing. Because buttonOK has DialogResult OK, the form's result is
			// already OK here, and resetting it to None keeps a modal dialog open.
			if (string.IsNullOrEmpty(this.fdcBingMapKey.FieldDefinition.Value as string))
			{
				ShowWarning(TextManager.Current["BingMaps_MustEnterValidKey"]);
				DialogResult = DialogResult.None;
				return;
			}

			// Same apply, update and notify order as the key dialog path.
			this.BackgroundLayerInputBingMapFormModel.BackgroundLayerDefinition.ApplyChanges();
			this.BackgroundLayerInputBingMapFormModel.BackgroundLayerDefinition.UpdateProvider();
            BackgroundLayerInputBingMapFormModel.NotifyBingMapSettingsChanged();

            // DialogResult is set before Close so SyrofenForm_Closing sees OK and runs the key
            // check.
            DialogResult = DialogResult.OK;
			// Ok is called on the model before Close. End follows later in SyrofenForm_Closing.
			FormModel.Ok();
			Close();

        }

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Because the result is not OK, the closing key check is skipped, and End still runs
			// unless something else cancels the close.
			DialogResult = DialogResult.Cancel;
			FormModel.Cancel();
			Close();
		}

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// The key check runs only for an OK close. Setting e.Cancel keeps the form open and
			// also skips FormModel.End below.
			if (DialogResult == DialogResult.OK)
			{
				string bingMapKey = this.fdcBingMapKey.FieldDefinition.Value as string;

				if (string.IsNullOrEmpty(bingMapKey))
				{
					ShowWarning(TextManager.Current["BingMaps_MustEnterValidKey"]);
					e.Cancel = true;
				}
			}
			
			// Form settings are saved before the base closing logic, and FormModel.End runs last
			// when the close goes ahead.
			SaveFormSettings();
			base.SyrofenForm_Closing(sender, e);
			// The base logic may also cancel the close, so End runs only if no step cancelled it.
			if (!e.Cancel)
			{
				FormModel.End();
			}
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// Saved settings are loaded before the base load logic runs.
			LoadFormSettings();
			base.SyrofenForm_Load(sender, e);
		}

		private void fieldDefinitionControl1_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			// After the control-point count is committed, the grid is rebuilt fully from its table
			// model.
			this.BackgroundLayerInputBingMapFormModel.ControlPointTableModel.FullRefresh();
		}

		private void SelectLatitudeLongitude()
		{
			// When selection is not possible, only a warning is shown and the form stays visible.
			if (this.BackgroundLayerInputBingMapFormModel.CanSelectLatitudeLongitude())
			{
				// Once hidden, the form reappears only when the model raises SelectionEnded.
				this.BackgroundLayerInputBingMapFormModel.BeginSelection();
				this.Hide();
				BackgroundLayerInputBingMapFormModel.DoSelectPointInDrawing(true);
			}
			else
			{
				ShowWarning(TextManager.Current["bingMapsNotInitialized"]);
			}
		}

		private void BackgroundLayerInputBingMapFormModel_SelectionEnded(object sender, EventArgs e)
		{
			// Show alone may leave the form behind the drawing, so it is also brought to front and
			// focused.
			Show();
			FormLibrary.BringToFrontAndFocus(this);
		}

		private void SelectXY()
		{
			// Unlike latitude/longitude selection, this path has no availability check, and it
			// passes false to the point selection.
			this.BackgroundLayerInputBingMapFormModel.BeginSelection();
			this.Hide();
			BackgroundLayerInputBingMapFormModel.DoSelectPointInDrawing(false);
		}

        private void buttonReset_Click(object sender, EventArgs e)
        {
	        // Button2 is the default, so pressing Enter does not reset. Only a Yes answer resets
	        // the control points.
	        if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["bingMapProperties_ResetControlPoints"],
		        TextManager.Current["bingMapProperties_ResetTitle"], MessageBoxDefaultButton.Button2) == DialogResult.Yes)
	        {
                BackgroundLayerInputBingMapFormModel.ResetControlPoints();
	        }
        }

        private void fdcMapType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // A map type change is only notified here. The definition is not applied until OK or
            // the key dialog.
            this.BackgroundLayerInputBingMapFormModel.NotifyBingMapSettingsChanged();
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerInputBingMapForm));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.fgcControlPoints = new FlexGridControl();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelBingMapKey = new System.Windows.Forms.Label();
			this.fdcBingMapKey = new FieldDefinitionControl();
			this.fdcMapType = new FieldDefinitionControl();
			this.groupBoxGeneral = new System.Windows.Forms.GroupBox();
			this.labelMapStyle = new System.Windows.Forms.Label();
			this.fdcControlPoints = new FieldDefinitionControl();
			this.buttonReset = new System.Windows.Forms.Button();
			this.groupBoxGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// fgcControlPoints
			// 
			this.fgcControlPoints.AllowGlobalEdit = true;
			this.fgcControlPoints.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.fgcControlPoints, "fgcControlPoints");
			this.fgcControlPoints.ApplicationModel = null;
			((System.Windows.Forms.UserControl)this.fgcControlPoints).BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			((System.Windows.Forms.Control)this.fgcControlPoints).CausesValidation = false;
			this.fgcControlPoints.IsDockingWindow = false;
			this.fgcControlPoints.ListViewMode = false;
			((System.Windows.Forms.Control)this.fgcControlPoints).Name = "fgcControlPoints";
			this.fgcControlPoints.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.fgcControlPoints.RefreshAfterGlobalEdit = false;
			this.fgcControlPoints.SupportsColumnTooltips = false;
			this.fgcControlPoints.TableModel = null;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelBingMapKey
			// 
			resources.ApplyResources(this.labelBingMapKey, "labelBingMapKey");
			this.labelBingMapKey.Name = "labelBingMapKey";
			// 
			// fdcBingMapKey
			// 
			resources.ApplyResources(this.fdcBingMapKey, "fdcBingMapKey");
			this.fdcBingMapKey.ControlWidthPercent = 100;
			this.fdcBingMapKey.ExpandInputControlOverUnitLabel = true;
			this.fdcBingMapKey.FieldDefinition = null;
			this.fdcBingMapKey.FieldDefinitionName = null;
			this.fdcBingMapKey.InputBackColor = System.Drawing.Color.Empty;
			this.fdcBingMapKey.LabelWidthPercent = 0;
			this.fdcBingMapKey.ManualSizing = true;
			((System.Windows.Forms.Control)this.fdcBingMapKey).Name = "fdcBingMapKey";
			this.fdcBingMapKey.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcBingMapKey, ((bool)(resources.GetObject("fdcBingMapKey.ShowHelp"))));
			this.fdcBingMapKey.SupportsTooltips = false;
			this.fdcBingMapKey.TooltipAutoPopDelay = 0;
			this.fdcBingMapKey.UnitWidth = 0;
			this.fdcBingMapKey.UseDropdownButton = false;
			this.fdcBingMapKey.UseExtraEditButton2 = false;
			this.fdcBingMapKey.ExtraEditCommandExecuted += new System.EventHandler(this.fdcBingMapKey_ExtraEditCommandExecuted);
			// 
			// fdcMapType
			// 
			this.fdcMapType.ControlWidthPercent = 100;
			this.fdcMapType.FieldDefinition = null;
			this.fdcMapType.FieldDefinitionName = null;
			this.fdcMapType.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMapType.LabelWidthPercent = 0;
			resources.ApplyResources(this.fdcMapType, "fdcMapType");
			this.fdcMapType.ManualSizing = true;
			((System.Windows.Forms.Control)this.fdcMapType).Name = "fdcMapType";
			this.fdcMapType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcMapType, ((bool)(resources.GetObject("fdcMapType.ShowHelp"))));
			this.fdcMapType.SupportsTooltips = false;
			this.fdcMapType.TooltipAutoPopDelay = 0;
			this.fdcMapType.UnitWidth = 0;
			this.fdcMapType.UseDropdownButton = false;
			this.fdcMapType.UseExtraEditButton2 = false;
			this.fdcMapType.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fdcMapType_ComboSelectionCommitted);
			// 
			// groupBoxGeneral
			// 
			resources.ApplyResources(this.groupBoxGeneral, "groupBoxGeneral");
			this.groupBoxGeneral.Controls.Add(this.labelMapStyle);
			this.groupBoxGeneral.Controls.Add(this.fdcBingMapKey);
			this.groupBoxGeneral.Controls.Add(this.labelBingMapKey);
			this.groupBoxGeneral.Controls.Add(this.fdcMapType);
			this.groupBoxGeneral.Name = "groupBoxGeneral";
			this.groupBoxGeneral.TabStop = false;
			// 
			// labelMapStyle
			// 
			resources.ApplyResources(this.labelMapStyle, "labelMapStyle");
			this.labelMapStyle.Name = "labelMapStyle";
			// 
			// fdcControlPoints
			// 
			this.fdcControlPoints.ControlWidthPercent = 60;
			this.fdcControlPoints.FieldDefinition = null;
			this.fdcControlPoints.FieldDefinitionName = null;
			this.fdcControlPoints.InputBackColor = System.Drawing.Color.Empty;
			this.fdcControlPoints.LabelWidthPercent = 40;
			resources.ApplyResources(this.fdcControlPoints, "fdcControlPoints");
			this.fdcControlPoints.ManualSizing = true;
			((System.Windows.Forms.Control)this.fdcControlPoints).Name = "fdcControlPoints";
			this.fdcControlPoints.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fdcControlPoints, ((bool)(resources.GetObject("fdcControlPoints.ShowHelp"))));
			this.fdcControlPoints.SupportsTooltips = false;
			this.fdcControlPoints.TooltipAutoPopDelay = 0;
			this.fdcControlPoints.UnitWidth = 0;
			this.fdcControlPoints.UseDropdownButton = false;
			this.fdcControlPoints.UseExtraEditButton2 = false;
			this.fdcControlPoints.ComboSelectionCommitted += new ComboSelectionCommittedHandler(this.fieldDefinitionControl1_ComboSelectionCommitted);
			// 
			// buttonReset
			// 
			resources.ApplyResources(this.buttonReset, "buttonReset");
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
			// 
			// BackgroundLayerInputBingMapForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.fdcControlPoints);
			this.Controls.Add(this.fgcControlPoints);
			this.Controls.Add(this.groupBoxGeneral);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BackgroundLayerInputBingMapForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBoxGeneral.ResumeLayout(false);
			this.groupBoxGeneral.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
