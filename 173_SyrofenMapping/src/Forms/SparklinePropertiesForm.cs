/*
 * Dialog for editing a sparkline's lower and upper limits, plus two colours that can be edited
 * only while the out-of-range box is checked, with a quick-graph mode that cuts it down to one
 * checkbox and two limit boxes. InitializeBindings binds the controls to field definitions
 * supplied by the SparklinePropertiesEditorModel. The public setters push values into that editor
 * model, while the getters return checkbox states or cached values. The Calculate Range button
 * opens a two-item menu that asks the editor model for a full or a quick range and then refreshes
 * the limit boxes. On OK the entered limits are converted from display to storage units and the
 * colours are read back. The dialog then closes unless both limits are enabled and the lower one
 * exceeds the upper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
    public class SparklinePropertiesForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {
        #region Fields

        /// <summary>
        /// The form model is kept typed so its SparklineField can be read, and aEditorModel caches
        /// the editor model for event wiring and bindings.
        /// </summary>
        SparklinePropertiesFormModel m_formModel;
        SparklinePropertiesEditorModel aEditorModel;
        /// <summary>
        /// These hold the last value a caller set or, after OK, the entered value converted to
        /// storage units; the getters return these rather than the live control values.
        /// </summary>
        double m_maxValue;
        double m_minValue;
        DrawingColor m_sparklineMinColor;
        DrawingColor m_sparklineMaxColor;

        ContextMenu contextMenuCalculateRange;
        Button buttonOK;
        Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMin;
        Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fdcMax;
        CheckBox checkBoxMin;
        CheckBox checkBoxMax;
        Button buttonCalculateRange;
        Button buttonCancel;
        Button buttonHelp;
        CheckBox checkBoxShowOutOfRange;
        Panel panel1;
        Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlSparklineMax;
        Syrofen.Framework.Windows.Forms.Components.ColorPickerControl colorPickerControlSparklineMin;

        #endregion Fields

        #region Constructors

        public SparklinePropertiesForm(SparklinePropertiesFormModel formModel)
            : base(formModel)
        {
            this.m_formModel = formModel;
          
            InitializeComponent();
            
            this.AcceptButton = buttonOK;

            // The order of these adds matters: InitializeEvents hooks index 0 to the full
            // calculation and index 1 to the quick one, and it would fail with an index out of
            // range if the items were missing.
            contextMenuCalculateRange.MenuItems.Add(new System.Windows.Forms.MenuItem(TextManager.Current["FullRange", new string[] { }]));
            contextMenuCalculateRange.MenuItems.Add(new System.Windows.Forms.MenuItem(TextManager.Current["QuickRange", new string[] { }]));

            // Cached here because InitializeEvents, DisposeEvents and InitializeBindings use this
            // field rather than the property.
            aEditorModel = this.EditorModel;
        }
        #endregion
        #region Properties and Functions
        /// <summary>
        /// Must be called before the form loads: it sets UsingQuickGraph, which decides the help
        /// topic in InitializeBindings and the shrinking in SyrofenForm_Load.
        /// </summary>
        public void InitializeForQuickGraphSettings(string fieldLabel)
        {
            // In this mode checkBoxMin alone enables or disables both limit boxes, so checkBoxMax
            // is hidden and fdcMax takes its place.
            this.UsingQuickGraph = true;
            this.checkBoxMin.Text = TextManager.Current["QG_" + checkBoxMin.Name, new string[] { }];
            this.checkBoxMax.Visible = false;
            this.fdcMax.Location = checkBoxMax.Location;
            this.fdcMax.BringToFront();
            this.checkBoxShowOutOfRange.Visible = false;
            this.colorPickerControlSparklineMin.Visible = false;
            this.colorPickerControlSparklineMax.Visible = false;
            this.Text = TextManager.Current["YAxisLimitsTitle", new string[] { fieldLabel }];
            InitializeHelpEx(buttonHelp, "81290");
        }

        /// <summary>
        /// Setting a limit also stores it in the editor model and refreshes its box so the bound
        /// control shows it; reading returns only the cached field.
        /// </summary>
        public double SparklineMinValue
        {
            get { return this.m_minValue; }
            set
            {
                this.m_minValue = value;
                this.EditorModel.SetMinFieldValue(this.m_minValue);
                this.fdcMin.RefreshControls();
            }
        }
        public double SparklineMaxValue
        {
            get { return this.m_maxValue; }
            set
            {
                this.m_maxValue = value;
                EditorModel.SetMaxFieldValue(this.m_maxValue);
                fdcMax.RefreshControls();
            }
        }

        /// <summary>
        /// Colours go to the editor model too, but no picker is refreshed here;
        /// RefreshSparklinePropertiesForm refreshes both pickers on load.
        /// </summary>
        public DrawingColor SparklineMinColor
        {
            get { return this.m_sparklineMinColor; }
            set
            {
                this.m_sparklineMinColor = value;
                this.EditorModel.SetMinColor(this.m_sparklineMinColor);
            }
        }

        public DrawingColor SparklineMaxColor
        {
            get { return this.m_sparklineMaxColor; }
            set
            {
                this.m_sparklineMaxColor = value;
                this.EditorModel.SetMaxColor(this.m_sparklineMaxColor);
            }
        }



        /// <summary>
        /// Assigning Checked raises CheckedChanged when the state actually changes, so
        /// CheckBoxMinCheckedChanged also runs and, in quick-graph mode, sets the enabled state of
        /// fdcMax as well.
        /// </summary>
        public bool IsMinValueSpecified
        {
            get { return checkBoxMin.Checked; }
            set
            {
                checkBoxMin.Checked = value;
                this.fdcMin.Enabled = checkBoxMin.Checked ? true : false;
            }
        }

        public bool IsMaxValueSpecified
        {
            get { return checkBoxMax.Checked; }
            set
            {
                checkBoxMax.Checked = value;
                this.fdcMax.Enabled = checkBoxMax.Checked ? true : false;
            }
        }

        /// <summary>
        /// Changing the state runs ShowOutOfRangeSparklineChecked, which enables or disables both
        /// colour pickers together.
        /// </summary>
        public bool IfShowOutOfRangeSparkline
        {
            get { return checkBoxShowOutOfRange.Checked; }
            set
            {
                checkBoxShowOutOfRange.Checked = value;
            }
        }
        #endregion Properties

        #region Methods

        protected override void InitializeEvents()
        {
            base.InitializeEvents();
            contextMenuCalculateRange.MenuItems[0].Click += new EventHandler(MenuCalculateRange_Click);
            contextMenuCalculateRange.MenuItems[1].Click += new EventHandler(MenuQuickRange_Click);
            // Lets both limit boxes redisplay their values whenever the editor model reports a
            // format change.
            aEditorModel.FormatChanged += new Syrofen.Framework.Support.FormatChangeHandler(SparklinePropertiesEditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();
            // Removing a new delegate instance works because delegates compare equal by target and
            // method, so the handler added in InitializeEvents is detached.
            aEditorModel.FormatChanged -= new Syrofen.Framework.Support.FormatChangeHandler(SparklinePropertiesEditorModel_FormatChanged);
        }

        protected override void InitializeBindings()
        {
            this.fdcMax.FieldDefinition = aEditorModel.BindingFieldDefinitionNamed("Max");
            this.fdcMin.FieldDefinition = aEditorModel.BindingFieldDefinitionNamed("Min");
            // Skipped in quick-graph mode so the help topic set by InitializeForQuickGraphSettings
            // is not replaced.
            if (!this.UsingQuickGraph)
            {
                InitializeHelpEx(buttonHelp, "76021");
            }
            this.colorPickerControlSparklineMin.FieldDefinition = aEditorModel.BindingFieldDefinitionNamed("SparklineMinColor");
            this.colorPickerControlSparklineMax.FieldDefinition = aEditorModel.BindingFieldDefinitionNamed("SparklineMaxColor");
        }

        void SparklinePropertiesEditorModel_FormatChanged(object aobject, Syrofen.Framework.Support.FormatChangeEventArgs afea)
        {
            this.fdcMax.RefreshControls();
            this.fdcMin.RefreshControls();
        }

        void SparklinePropertiesForm_load(object sender, EventArgs e)
        {
            // Visibility is settled first, then all bound controls are refreshed from their field
            // definitions.
            RefreshSparklinePropertiesForm();
            RefreshBoundControls(this, new EventArgs());
        }

        void RefreshSparklinePropertiesForm()
        {
            // Only Real and Integer fields have numeric limits: for them the limit boxes, their
            // child control at index 3 and the Calculate Range button are shown; for any other
            // type all three are hidden.
            FieldDataType type = m_formModel.SparklineField.FieldDataType;
            bool areLimitFieldsVisible = false;
            bool isCalculateRangeViable = false;
            this.colorPickerControlSparklineMin.RefreshControls();
            this.colorPickerControlSparklineMax.RefreshControls();

            switch (type)
            {
                case FieldDataType.Real:
                case FieldDataType.Integer:
                    areLimitFieldsVisible = true;
                    isCalculateRangeViable = true;
                    this.fdcMax.Controls[3].Visible = true;
                    this.fdcMin.Controls[3].Visible = true;
                    break;
                default:
                    break;
            }

            this.fdcMax.Visible = areLimitFieldsVisible;
            this.fdcMin.Visible = areLimitFieldsVisible;
            this.buttonCalculateRange.Visible = isCalculateRangeViable;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            OnButtonOK();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void buttonCalculateRange_Click(object sender, EventArgs e)
        {
            // The point is in the button's own coordinates, so the menu opens left-aligned just
            // under its bottom edge.
            contextMenuCalculateRange.Show(buttonCalculateRange, new Point(0, buttonCalculateRange.Height));
        }

        private void MenuCalculateRange_Click(object sender, EventArgs e)
        {
            CalculateRange(false);
        }
        private void MenuQuickRange_Click(object sender, EventArgs e)
        {
            CalculateRange(true);
        }

        private void CheckBoxMaxCheckedChanged(object sender, EventArgs e)
        {
            if (!this.checkBoxMax.Checked)
            {
                this.fdcMax.Enabled = false;
            }
            else
            {
                this.fdcMax.Enabled = true;
            }
        }

        private void ShowOutOfRangeSparklineChecked(object sender, EventArgs e)
        {
            if (!this.checkBoxShowOutOfRange.Checked)
            {
                this.colorPickerControlSparklineMax.Enabled = false;
                this.colorPickerControlSparklineMin.Enabled = false;
            }
            else
            {
                this.colorPickerControlSparklineMax.Enabled = true;
                this.colorPickerControlSparklineMin.Enabled = true;
            }
        }

        /// <summary>
        /// In quick-graph mode checkBoxMax is hidden, so this one checkbox also switches fdcMax.
        /// </summary>
        private void CheckBoxMinCheckedChanged(object sender, EventArgs e)
        {
            if (!this.checkBoxMin.Checked)
            {
                this.fdcMin.Enabled = false;
                if (this.UsingQuickGraph)
                {
                    this.fdcMax.Enabled = false;
                }
            }
            else
            {
                this.fdcMin.Enabled = true;
                if (this.UsingQuickGraph)
                {
                    this.fdcMax.Enabled = true;
                }
            }
        }

        private void CalculateRange( bool quick)
        {
            aEditorModel = this.EditorModel;
            // The wait cursor covers the editor model's calculation; afterwards both limit boxes
            // are refreshed to show the new range.
            Cursor.Current = Cursors.WaitCursor;
            aEditorModel.CalculateRange(quick);
            fdcMin.RefreshControls();
            fdcMax.RefreshControls();
            Cursor.Current = Cursors.Default;
        }

        private void OnButtonOK()
        {
            {
                // The box holds the value in display units, and it is converted to storage units
                // before being cached. The property setters are bypassed here, so the editor model
                // is not updated again.
                m_maxValue = Convert.ToDouble(fdcMax.FieldDefinition.Value);
                m_maxValue = getValueInStorageUnit(m_maxValue);
            }
            {
                m_minValue = Convert.ToDouble(fdcMin.FieldDefinition.Value);
                m_minValue = getValueInStorageUnit(m_minValue);
            }
            // Colours are read back from the pickers' bound field definitions.
            m_sparklineMinColor =  (DrawingColor)this.colorPickerControlSparklineMin.FieldDefinition.Value;
            m_sparklineMaxColor = (DrawingColor)this.colorPickerControlSparklineMax.FieldDefinition.Value;
            validateMinMax();
        }

        /// <summary>
        /// Decides the outcome of the OK click: buttonOK's DialogResult would close the form, so
        /// setting None keeps it open after the warning. For example, min 10 and max 5 with both
        /// boxes checked warns and stays open; with either box unchecked, or with min 5 and max 5,
        /// the dialog closes with OK.
        /// </summary>
        private void validateMinMax()
        {
            if (SparklineMinValue > SparklineMaxValue)
            {
                if (IsMaxValueSpecified == true)
                {
                    if (IsMinValueSpecified == true)
                    {
                        this.DialogResult = DialogResult.None;
                        MessageBoxLibrary.ShowWarning(this, TextManager.Current["hmf.invalidRange", new string[] { }], FormModel.ApplicationDescription.Label);
                        return;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Converts a displayed number to the field's storage unit using the field's numeric
        /// formatter and its storage unit. A field that is not unitized gives NaN, and because any
        /// comparison with NaN is false, validateMinMax then lets the dialog close.
        /// </summary>
        private double getValueInStorageUnit(double displayValue)
        {
            NumericFormatter  nf = EditorModel.GetNumericFormatter(m_formModel.SparklineField);
            if (m_formModel.SparklineField is IUnitizedField)
            {
                Unit unit = UnitConversionManager.Current.UnitAt((m_formModel.SparklineField as IUnitizedField).StorageUnitIndex);
                NumericConversionHandler numConvert = new NumericConversionHandler(unit, nf);
                double numericValueInStorageUnit = numConvert.StorageDoubleFromViewDouble(displayValue);
                
                return numericValueInStorageUnit;
            }
            return double.NaN;
        }

        #region properties

        private SparklinePropertiesEditorModel EditorModel
        {
            // Read through the base form model each time rather than from m_formModel.
            get { return ((SparklinePropertiesFormModel)base.FormModel).SparklinePropertiesEditorModel; }
        }

        /// <summary>
        /// False unless InitializeForQuickGraphSettings has been called.
        /// </summary>
        bool UsingQuickGraph { get; set; }
        #endregion properties
        #endregion Methods

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SparklinePropertiesForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxShowOutOfRange = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonCalculateRange = new System.Windows.Forms.Button();
            this.checkBoxMax = new System.Windows.Forms.CheckBox();
            this.checkBoxMin = new System.Windows.Forms.CheckBox();
            this.fdcMax = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcMin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.colorPickerControlSparklineMax = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.colorPickerControlSparklineMin = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.contextMenuCalculateRange = new System.Windows.Forms.ContextMenu();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxShowOutOfRange);
            this.panel1.Controls.Add(this.buttonHelp);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonCalculateRange);
            this.panel1.Controls.Add(this.checkBoxMax);
            this.panel1.Controls.Add(this.checkBoxMin);
            this.panel1.Controls.Add(this.fdcMax);
            this.panel1.Controls.Add(this.fdcMin);
            this.panel1.Controls.Add(this.colorPickerControlSparklineMax);
            this.panel1.Controls.Add(this.colorPickerControlSparklineMin);
            this.panel1.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // checkBoxShowOutOfRange
            // 
            resources.ApplyResources(this.checkBoxShowOutOfRange, "checkBoxShowOutOfRange");
            this.checkBoxShowOutOfRange.Name = "checkBoxShowOutOfRange";
            this.checkBoxShowOutOfRange.UseVisualStyleBackColor = true;
            this.checkBoxShowOutOfRange.CheckedChanged += new System.EventHandler(this.ShowOutOfRangeSparklineChecked);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonCalculateRange
            // 
            resources.ApplyResources(this.buttonCalculateRange, "buttonCalculateRange");
            this.buttonCalculateRange.Name = "buttonCalculateRange";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCalculateRange, ((bool)(resources.GetObject("buttonCalculateRange.ShowHelp"))));
            this.buttonCalculateRange.Click += new System.EventHandler(this.buttonCalculateRange_Click);
            // 
            // checkBoxMax
            // 
            resources.ApplyResources(this.checkBoxMax, "checkBoxMax");
            this.checkBoxMax.Name = "checkBoxMax";
            this.checkBoxMax.UseVisualStyleBackColor = true;
            this.checkBoxMax.CheckedChanged += new System.EventHandler(this.CheckBoxMaxCheckedChanged);
            // 
            // checkBoxMin
            // 
            resources.ApplyResources(this.checkBoxMin, "checkBoxMin");
            this.checkBoxMin.Name = "checkBoxMin";
            this.checkBoxMin.UseVisualStyleBackColor = true;
            this.checkBoxMin.CheckedChanged += new System.EventHandler(this.CheckBoxMinCheckedChanged);
            // 
            // fdcMax
            // 
            this.fdcMax.ControlWidthPercent = 60;
            resources.ApplyResources(this.fdcMax, "fdcMax");
            this.fdcMax.FieldDefinition = null;
            this.fdcMax.FieldDefinitionName = null;
            this.fdcMax.InputBackColor = System.Drawing.Color.Empty;
            this.fdcMax.LabelWidthPercent = 40;
            this.fdcMax.ManualSizing = true;
            this.fdcMax.Name = "fdcMax";
            this.fdcMax.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcMax, ((bool)(resources.GetObject("fdcMax.ShowHelp"))));
            this.fdcMax.SupportsTooltips = false;
            this.fdcMax.TooltipAutoPopDelay = 0;
            this.fdcMax.UnitWidth = 75;
            this.fdcMax.UseDropdownButton = false;
            this.fdcMax.UseExtraEditButton2 = false;
            // 
            // fdcMin
            // 
            this.fdcMin.ControlWidthPercent = 60;
            resources.ApplyResources(this.fdcMin, "fdcMin");
            this.fdcMin.FieldDefinition = null;
            this.fdcMin.FieldDefinitionName = null;
            this.fdcMin.InputBackColor = System.Drawing.Color.Empty;
            this.fdcMin.LabelWidthPercent = 40;
            this.fdcMin.ManualSizing = true;
            this.fdcMin.Name = "fdcMin";
            this.fdcMin.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcMin, ((bool)(resources.GetObject("fdcMin.ShowHelp"))));
            this.fdcMin.SupportsTooltips = false;
            this.fdcMin.TooltipAutoPopDelay = 0;
            this.fdcMin.UnitWidth = 75;
            this.fdcMin.UseDropdownButton = false;
            this.fdcMin.UseExtraEditButton2 = false;
            // 
            // colorPickerControlSparklineMax
            // 
            resources.ApplyResources(this.colorPickerControlSparklineMax, "colorPickerControlSparklineMax");
            this.colorPickerControlSparklineMax.FieldDefinition = null;
            this.colorPickerControlSparklineMax.Name = "colorPickerControlSparklineMax";
            // 
            // colorPickerControlSparklineMin
            // 
            resources.ApplyResources(this.colorPickerControlSparklineMin, "colorPickerControlSparklineMin");
            this.colorPickerControlSparklineMin.FieldDefinition = null;
            this.colorPickerControlSparklineMin.Name = "colorPickerControlSparklineMin";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SparklinePropertiesForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SparklinePropertiesForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SparklinePropertiesForm_load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        #region SyrofenForm overrides
        /// <summary>
        /// After the base load, quick-graph mode removes the height of the hidden out-of-range row.
        /// For example, with the OK button at top 180 and the checkbox at 150, the form loses 30
        /// pixels; both tops are in panel1's coordinates, which is enough because only their
        /// difference is used.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            base.SyrofenForm_Load(sender, e);

            if (UsingQuickGraph)
            {
                this.Size = new Size(this.Width, this.Height - (this.buttonOK.Top - checkBoxShowOutOfRange.Top));
            }
        }
        #endregion
    }
}
