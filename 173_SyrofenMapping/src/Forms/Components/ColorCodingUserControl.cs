/*
 * A WinForms user control that edits a color-coding definition. It binds field-definition inputs
 * for field name, minimum, maximum, selection set and steps to the editor model held by its user
 * control model, and shows a color mapping control beside them. When the mapping control reports a
 * change in range units, the handler decides which inputs and whether the calculate-range button
 * are visible. Choosing a field commits pending edits, moves the model to that field and rebinds
 * the mapping control. Position and format events from the editor model and the mapping control
 * only re-read the bound inputs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Mapping.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms.Components
{
	/// <summary>
	/// Summary description for ColorCodingUserControl.
	/// </summary>
	public class ColorCodingUserControl : SyrofenUserControl
	{
		private GroupBox groupBoxProperties;
		protected Panel panelProperties;
		private FieldDefinitionControl fdcSteps;
		private Button buttonCalculateRange;
		private FieldDefinitionControl fdcSelectionSet;
		private Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl quickAttributeSelectionUserControl;
		private FieldDefinitionControl fdcMax;
		private FieldDefinitionControl fdcMin;
		private FieldDefinitionControl fdcFieldName;
		private ColorMappingUserControl colorMappingUserControl;
		private ContextMenu contextMenuCalculateRange;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set by DisposeEvents once it has detached the model handlers, so later calls skip the
		/// detach.
		/// </summary>
		private bool m_boolControlDisposed = false;

		public ColorCodingUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// During test runs the menu is attached to the button directly, so a right-click opens
			// it; otherwise the click handler shows it. Its items are only added in
			// InitializeBindings.
			if (TestUnitPermission.IsTestUnitRunning())
			{
				buttonCalculateRange.ContextMenu = contextMenuCalculateRange;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxProperties = new System.Windows.Forms.GroupBox();
			this.panelProperties = new System.Windows.Forms.Panel();
			this.fdcSteps = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonCalculateRange = new System.Windows.Forms.Button();
			this.fdcSelectionSet = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcMax = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcMin = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fdcFieldName = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.quickAttributeSelectionUserControl = new Syrofen.Framework.Windows.Forms.Forms.Components.QuickAttributeSelectionUserControl();
			this.colorMappingUserControl = new Syrofen.Mapping.Forms.Components.ColorMappingUserControl();
			this.contextMenuCalculateRange = new System.Windows.Forms.ContextMenu();
			this.groupBoxProperties.SuspendLayout();
			this.panelProperties.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxProperties
			// 
			this.groupBoxProperties.Controls.Add(this.panelProperties);
			this.groupBoxProperties.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxProperties.Location = new System.Drawing.Point(0, 0);
			this.groupBoxProperties.Name = "groupBoxProperties";
			this.groupBoxProperties.Size = new System.Drawing.Size(312, 294);
			this.groupBoxProperties.TabIndex = 5;
			this.groupBoxProperties.TabStop = false;
			// 
			// panelProperties
			// 
			this.panelProperties.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
			this.panelProperties.Controls.Add(this.fdcSteps);
			this.panelProperties.Controls.Add(this.buttonCalculateRange);
			this.panelProperties.Controls.Add(this.fdcSelectionSet);
			this.panelProperties.Controls.Add(this.fdcMax);
			this.panelProperties.Controls.Add(this.fdcMin);
			this.panelProperties.Controls.Add(this.fdcFieldName);
			this.panelProperties.Controls.Add(this.quickAttributeSelectionUserControl);
			this.panelProperties.Location = new System.Drawing.Point(8, 16);
			this.panelProperties.Name = "panelProperties";
			this.panelProperties.Size = new System.Drawing.Size(300, 272);
			this.panelProperties.TabIndex = 0;
			// 
			// fdcSteps
			// 
			this.fdcSteps.FieldDefinition = null;
			this.fdcSteps.FieldDefinitionName = null;
			this.fdcSteps.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSteps.Location = new System.Drawing.Point(8, 168);
			this.fdcSteps.Name = "fdcSteps";
			this.fdcSteps.ReadOnlyDelegate = null;
			this.fdcSteps.Size = new System.Drawing.Size(325, 22);
			this.fdcSteps.StandardCheckBox = false;
			this.fdcSteps.TabIndex = 5;
			this.fdcSteps.Visible = false;
			// 
			// buttonCalculateRange
			// 
			this.buttonCalculateRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCalculateRange.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.buttonCalculateRange.Location = new System.Drawing.Point(124, 88);
			this.buttonCalculateRange.Name = "buttonCalculateRange";
			this.buttonCalculateRange.Size = new System.Drawing.Size(113, 25);
			this.buttonCalculateRange.TabIndex = 2;
			this.buttonCalculateRange.Visible = false;
			this.buttonCalculateRange.Click += new System.EventHandler(this.buttonCalculateRange_Click);
			// 
			// fdcSelectionSet
			// 
			this.fdcSelectionSet.ExpandInputControlOverUnitLabel = true;
			this.fdcSelectionSet.FieldDefinition = null;
			this.fdcSelectionSet.FieldDefinitionName = null;
			this.fdcSelectionSet.InputBackColor = System.Drawing.Color.Empty;
			this.fdcSelectionSet.Location = new System.Drawing.Point(8, 32);
			this.fdcSelectionSet.Name = "fdcSelectionSet";
			this.fdcSelectionSet.ReadOnlyDelegate = null;
			this.fdcSelectionSet.Size = new System.Drawing.Size(289, 22);
			this.fdcSelectionSet.StandardCheckBox = false;
			this.fdcSelectionSet.TabIndex = 1;
			// 
			// fdcMax
			// 
			this.fdcMax.FieldDefinition = null;
			this.fdcMax.FieldDefinitionName = null;
			this.fdcMax.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMax.Location = new System.Drawing.Point(8, 144);
			this.fdcMax.Name = "fdcMax";
			this.fdcMax.ReadOnlyDelegate = null;
			this.fdcMax.Size = new System.Drawing.Size(325, 22);
			this.fdcMax.StandardCheckBox = false;
			this.fdcMax.TabIndex = 4;
			this.fdcMax.Visible = false;
			// 
			// fdcMin
			// 
			this.fdcMin.FieldDefinition = null;
			this.fdcMin.FieldDefinitionName = null;
			this.fdcMin.InputBackColor = System.Drawing.Color.Empty;
			this.fdcMin.Location = new System.Drawing.Point(8, 120);
			this.fdcMin.Name = "fdcMin";
			this.fdcMin.ReadOnlyDelegate = null;
			this.fdcMin.Size = new System.Drawing.Size(325, 22);
			this.fdcMin.StandardCheckBox = false;
			this.fdcMin.TabIndex = 3;
			this.fdcMin.Visible = false;
			// 
			// fdcFieldName
			// 
			this.fdcFieldName.ExpandInputControlOverUnitLabel = true;
			this.fdcFieldName.FieldDefinition = null;
			this.fdcFieldName.FieldDefinitionName = null;
			this.fdcFieldName.InputBackColor = System.Drawing.Color.Empty;
			this.fdcFieldName.Location = new System.Drawing.Point(8, 8);
			this.fdcFieldName.Name = "fdcFieldName";
			this.fdcFieldName.ReadOnlyDelegate = null;
			this.fdcFieldName.Size = new System.Drawing.Size(289, 22);
			this.fdcFieldName.StandardCheckBox = false;
			this.fdcFieldName.TabIndex = 0;
			this.fdcFieldName.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fdcFieldName_ComboSelectionCommitted);
			// 
			// quickAttributeSelectionUserControl
			// 
			this.quickAttributeSelectionUserControl.SyrofenContainerControlModel = null;
			this.quickAttributeSelectionUserControl.Location = new System.Drawing.Point(236, 8);
			this.quickAttributeSelectionUserControl.Name = "quickAttributeSelectionUserControl";
			this.quickAttributeSelectionUserControl.QuickAttributeButtonText = ">";
			this.quickAttributeSelectionUserControl.Size = new System.Drawing.Size(20, 20);
			this.quickAttributeSelectionUserControl.TabIndex = 4;
			// 
			// colorMappingUserControl
			// 
			this.colorMappingUserControl.FieldDataType = FieldDataType.Real;
			this.colorMappingUserControl.SyrofenContainerControlModel = null;
			this.colorMappingUserControl.Location = new System.Drawing.Point(317, 0);
			this.colorMappingUserControl.Name = "colorMappingUserControl";
			this.colorMappingUserControl.SelectedDomainElementField = null;
			this.colorMappingUserControl.Size = new System.Drawing.Size(282, 294);
			this.colorMappingUserControl.SupportsColorAndSize = true;
			this.colorMappingUserControl.TabIndex = 6;
			this.colorMappingUserControl.Visible = false;
			this.colorMappingUserControl.Validating += new System.ComponentModel.CancelEventHandler(this.colorMappingUserControl_Validating);
			this.colorMappingUserControl.FormatChanged += new System.EventHandler(this.colorMappingUserControl_FormatChanged);
			this.colorMappingUserControl.RangeUnitsChanged += new Syrofen.Mapping.Forms.Components.RangeUnitsChangedDelegate(this.colorMappingUserControl_RangeUnitsChanged);
			// 
			// ColorCodingUserControl
			// 
			this.Controls.Add(this.colorMappingUserControl);
			this.Controls.Add(this.groupBoxProperties);
			this.Name = "ColorCodingUserControl";
			this.Size = new System.Drawing.Size(600, 295);
			this.groupBoxProperties.ResumeLayout(false);
			this.panelProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Order matters: the mapping control commits first, then the editor model ends its edit
		/// and rebuilds its selected IDs. The color coding is recomputed only if refreshCC is true.
		/// CaptureState runs last, so the saved state includes everything committed here.
		/// </summary>
		public void Commit(bool refreshCC)
		{
			colorMappingUserControl.Commit();

            ElementSymbologyColorCodingDefinitionEditorModel ecd = ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
            
			ecd.EndEdit();
			ecd.RepopulateSelectedIDs();

			if (refreshCC)
			{
				ecd.RefreshColorCoding();
			}
            ecd.CaptureState();
		}

        public override void RefreshUserControl()
		{
            colorMappingUserControl.Visible = true;
		}

        public void SetSupportsColorAndSize(bool supportsColorAndSize)
        {
            if (colorMappingUserControl != null)
            {
                colorMappingUserControl.SupportsColorAndSize = supportsColorAndSize;
            }
        }

        #region Overrides

        protected override void InitializeBindings()
        {
            ElementSymbologyColorCodingDefinitionEditorModel m_colorCodingUserControlModel = ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;

            // The drop-down is 1.75 times the width of the input, for example 200 px gives 350 px;
            // the cast assumes the active input for this field is a ComboBox.
            fdcFieldName.FieldDefinition = m_colorCodingUserControlModel.BindingFieldDefinitionNamed("FieldName");
            ((ComboBox)fdcFieldName.ActiveInputControl).DropDownWidth = (int)(fdcFieldName.ActiveInputControl.Width * 1.75);

            fdcMin.FieldDefinition = m_colorCodingUserControlModel.BindingFieldDefinitionNamed("Min");
            fdcMax.FieldDefinition = m_colorCodingUserControlModel.BindingFieldDefinitionNamed("Max");
            fdcSelectionSet.FieldDefinition = m_colorCodingUserControlModel.BindingFieldDefinitionNamed("SelectionSet");
            fdcSteps.FieldDefinition = m_colorCodingUserControlModel.BindingFieldDefinitionNamed("Steps");

            // The selected field is set before LoadUserControl, so the mapping control loads with
            // that field already known.
            colorMappingUserControl.SelectedDomainElementField = (IDomainField)ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.SelectedDomainElementField;
            colorMappingUserControl.LoadUserControl(ColorCodingUserControlModel.ColorMappingUserControlModel);

            // Records the freshly bound values as the model's baseline state.
            m_colorCodingUserControlModel.CaptureState();

            // Full Range calls CalculateRange(false) and Quick Range calls CalculateRange(true).
            // The items are added on every call, so calling this method again adds them a second
            // time.
            contextMenuCalculateRange.MenuItems.Add(new MenuItem(TextManager.Current["FullRange"], new EventHandler(MenuCalculateRange_Click)));
            contextMenuCalculateRange.MenuItems.Add(new MenuItem(TextManager.Current["QuickRange"], new EventHandler(MenuQuickRange_Click)));

            // Makes the mapping control visible, since the designer creates it hidden, and then
            // refreshes its contents.
            RefreshUserControl();
            colorMappingUserControl.RefreshUserControl();
        }

        protected override void InitializeEvents()
        {
            ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.PositionChanged += new PositionChangeHandler(ElementSymbologyColorCodingDefinitionEditorModel_PositionChanged);
            ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.FormatChanged += new FormatChangeHandler(ElementSymbologyColorCodingDefinitionEditorModel_FormatChanged);
        }

        protected override void DisposeEvents()
        {
            // Handlers are removed only while the model is open and only on the first call.
            // ControlDisposed then stays true, so each later call does nothing.
            if (ControlDisposed == false && ColorCodingUserControlModel.IsOpen())
            {
                ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.PositionChanged -= new PositionChangeHandler(ElementSymbologyColorCodingDefinitionEditorModel_PositionChanged);
                ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.FormatChanged -= new FormatChangeHandler(ElementSymbologyColorCodingDefinitionEditorModel_FormatChanged);
                ControlDisposed = true;
            }
        }

        /// <summary>
        /// fdcFieldName is left out, so only the range, selection set and steps inputs re-read
        /// their values from the model.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            fdcMin.RefreshControls();
            fdcMax.RefreshControls();
            fdcSelectionSet.RefreshControls();
            fdcSteps.RefreshControls();
        }

        protected override void InitializeText()
        {
            buttonCalculateRange.Text = TextManager.Current["CalculateRange"];
            groupBoxProperties.Text = TextManager.Current["Properties"];
        }

        #endregion

        #region Methods

        /// <summary>
        /// The editor model computes the range; its full or quick mode comes from the menu item.
        /// The bound inputs then re-read the new values, and the wait cursor is shown while this
        /// runs.
        /// </summary>
        private void CalculateRange(bool quick)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            ElementSymbologyColorCodingDefinitionEditorModel ecd = ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;

			ecd.CalculateRange(quick);
            RefreshBoundControls();

			// In test runs the control and its children are invalidated and repainted at once, so
			// the new values are drawn before the method returns.
			if (TestUnitPermission.IsTestUnitRunning())
			{
				this.Invalidate(true);
				this.Refresh();
			}

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Each field ends its edit, which commits any pending input, and then begins a new edit so
        /// the inputs stay editable afterwards.
        /// </summary>
        private void CommitData()
        {
            fdcMin.FieldDefinition.EndEdit();
            fdcMax.FieldDefinition.EndEdit();
            fdcSteps.FieldDefinition.EndEdit();
            fdcSelectionSet.FieldDefinition.EndEdit();

            fdcMin.FieldDefinition.BeginEdit();
            fdcMax.FieldDefinition.BeginEdit();
            fdcSteps.FieldDefinition.BeginEdit();
            fdcSelectionSet.FieldDefinition.BeginEdit();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The inputs are validated whenever the mapping control validates. e.Cancel is never set
        /// here, so this handler does not block focus from leaving.
        /// </summary>
        private void colorMappingUserControl_Validating(object sender, CancelEventArgs e)
        {
            fdcFieldName.Validate();
            fdcMin.Validate();
            fdcMax.Validate();
            fdcSelectionSet.Validate();
        }

        void colorMappingUserControl_RangeUnitsChanged(RangeUnitsChangedEventArgs e)
        {
            buttonCalculateRange.Visible = e.ShowCalculateRange;

            fdcMin.Visible = e.ShowMinMax;
            fdcMax.Visible = e.ShowMinMax;
            if (e.ShowMinMax)
            {
                // The child at index 5 of each field control is shown or hidden by its units flag,
                // so this depends on the order of that control's children.
                fdcMin.Controls[5].Visible = e.MinimumHasUnits;
                fdcMax.Controls[5].Visible = e.MaximumHasUnits;

                fdcMin.RefreshControls();
                fdcMax.RefreshControls();
            }

            // Steps visibility is set whether or not min and max are shown.
            fdcSteps.Visible = e.ShowSteps;
        }

        /// <summary>
        /// Pending edits are committed before UpdatePosition, so they belong to the previously
        /// selected field. The selected field is read only after the position has moved to the new
        /// one.
        /// </summary>
        private void fdcFieldName_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            ElementSymbologyColorCodingDefinitionEditorModel ecd = ColorCodingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;

            CommitData();

            ColorCodingUserControlModel.UpdatePosition(e.Value.ToString());

            IField selectedDEField = ecd.SelectedDomainElementField;

            // The format-change notification goes out before the mapping control refreshes its
            // color map and bindings for the new field.
            ecd.NotifyFormatChanged();

			colorMappingUserControl.RefreshActiveColorMap();

            colorMappingUserControl.RefreshBindings(selectedDEField);

            RefreshBoundControls();
            // Runs last, after every control has been refreshed for the new field.
            ecd.ResetFieldNameProperty();
        }

        private void MenuCalculateRange_Click(object sender, System.EventArgs e)
        {
            CalculateRange(false);
        }

        private void MenuQuickRange_Click(object sender, System.EventArgs e)
        {
            CalculateRange(true);
        }

        #endregion

        #region Properties

        /// <summary>
        /// UserControlModel must be a ColorCodingUserControlModel, or this cast throws
        /// InvalidCastException.
        /// </summary>
        private Syrofen.Mapping.Application.ColorCodingUserControlModel ColorCodingUserControlModel
        {
            get
            {
                return (Syrofen.Mapping.Application.ColorCodingUserControlModel)UserControlModel;
            }
        }

        private bool ControlDisposed
        {
            get
            {
                return m_boolControlDisposed;
            }
            set
            {
                m_boolControlDisposed = value;
            }
        }

        #endregion

        #region Event Handlers
        private void ElementSymbologyColorCodingDefinitionEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshBoundControls();
        }

        private void colorMappingUserControl_FormatChanged(object sender, EventArgs e)
        {
            RefreshBoundControls();
        }

        private void ElementSymbologyColorCodingDefinitionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls();
        }

        private void buttonCalculateRange_Click(object sender, System.EventArgs e)
        {
            // The menu opens just below the button, offset by its height, for example 25 px with
            // the designer size.
            contextMenuCalculateRange.Show(buttonCalculateRange, new Point(0, buttonCalculateRange.Height));
        }
        #endregion
    }
}
