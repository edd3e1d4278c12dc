/*
 * Edits the color and size mappings of a symbology color-coding definition through six grids, one
 * per field data type. RefreshActiveColorMap shows only the grid that matches FieldDataType and
 * makes it the active grid and model. InitializeBindings builds a table editor model for each grid
 * from the definition model's ColorMappingManager. InitializeEvents gathers the grids into
 * fgcCollection and hooks their events; most later methods loop over that collection, so it has to
 * exist before they run. The color-coding option decides which grid columns and above-range
 * controls are enabled, and toolbar buttons dispatch on their Tag to change the mappings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Mapping;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using FlexGridControl = Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl;

namespace Syrofen.Mapping.Forms.Components
{
    /// <summary>
    /// Hosts the mapping grids, the above-range color and size inputs and the option selector, and
    /// reports range-related visibility to listeners through RangeUnitsChanged.
    /// </summary>
    public class ColorMappingUserControl : SyrofenUserControl
    {
        #region Private Controls
        private GroupBox groupBoxColorMapping;
        private Panel panelColorMapping;
        private FlexGridControl fgcReferenceColorMap;
        private ColorPickerControl cpcAboveRangeColor;
        private FlexGridControl fgcEnumeratedColorMap;
        private FlexGridControl fgcTextColorMap;
        private FlexGridControl fgcBooleanColorMap;
        private FlexGridControl fgcDateTimeColorMap;
        private FlexGridControl fgcNumericalInputColorMap;
        private FieldDefinitionControl fdcAboveRangeSize;
        private Panel panelOptions;
        private FieldDefinitionControl fdcColorCodingOptions;
        private ToolBarButton toolBarButtonInsert;
        private ToolBarButton toolBarButtonDelete;
        private ToolBarButton toolBarButtonInitialize;
        private ToolBarButton toolBarButtonRamp;
        private ToolBarButton toolBarButtonInvert;
        private ToolBar toolBarColorMapping;
        private System.ComponentModel.Container components;
        #endregion

        #region Private Fields
        /// <summary>
        /// Filled in InitializeEvents in the order DateTime, numeric, enumerated, text, reference,
        /// boolean, and null before that, so Commit, RefreshUserControl and UpdateEnabledFields
        /// depend on that call having run.
        /// </summary>
        private IList fgcCollection;
        /// <summary>
        /// The visible grid chosen by RefreshActiveColorMap; the Delete button acts on it.
        /// </summary>
        private FlexGridControl m_CurrentFlexGridControl;
        /// <summary>
        /// The table model of the active grid, cast to ColorMappingEditorModel; Insert, Commit and
        /// the format notifications go through it, and it stays null until a recognized
        /// FieldDataType has been selected.
        /// </summary>
        private ColorMappingEditorModel m_CurrentColorMappingEditorModel;
        /// <summary>
        /// Starts as Real, so the first RefreshActiveColorMap shows the numeric grid with range
        /// controls unless the caller sets another type.
        /// </summary>
        private FieldDataType m_fieldDataType = FieldDataType.Real;
        private IDomainField m_SelectedDomainElementField;
        /// <summary>
        /// The units and Show flags below are copied into every RangeUnitsChanged event, so
        /// listeners see the state left by the last RefreshActiveColorMap.
        /// </summary>
        private bool m_boolMinimumHasUnits;
        private bool m_boolMaximumHasUnits;
        private bool m_boolShowMinMax;
        private bool m_boolShowCalculateRange;
        private bool m_boolShowSteps;
        /// <summary>
        /// Set once DisposeEvents has run, so a second call does nothing.
        /// </summary>
        private bool m_boolControlDisposed;
        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the range units are changed.
        /// </summary>
        public event RangeUnitsChangedDelegate RangeUnitsChanged;

        /// <summary>
        /// Occurs when the format is changed.
        /// </summary>
        public event EventHandler FormatChanged;

        #endregion

        #region Constructors

        public ColorMappingUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null until InitializeVisually creates it; the toolbar ImageList is
            // created inside that container, so disposing it here also releases the image list.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the visual designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxColorMapping = new System.Windows.Forms.GroupBox();
            this.panelColorMapping = new System.Windows.Forms.Panel();
            this.toolBarColorMapping = new System.Windows.Forms.ToolBar();
            this.toolBarButtonInsert = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonInitialize = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonRamp = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonInvert = new System.Windows.Forms.ToolBarButton();
            this.cpcAboveRangeColor = new Syrofen.Framework.Windows.Forms.Components.ColorPickerControl();
            this.fgcEnumeratedColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fgcTextColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fgcBooleanColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fgcDateTimeColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fgcNumericalInputColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fdcAboveRangeSize = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fgcReferenceColorMap = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.panelOptions = new System.Windows.Forms.Panel();
            this.fdcColorCodingOptions = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.groupBoxColorMapping.SuspendLayout();
            this.panelColorMapping.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.SuspendLayout();

            // groupBoxColorMapping
            this.groupBoxColorMapping.Controls.Add(this.panelColorMapping);
            this.groupBoxColorMapping.Controls.Add(this.panelOptions);
            this.groupBoxColorMapping.FlatStyle = FlatStyle.System;
            this.groupBoxColorMapping.Location = new System.Drawing.Point(0, 0);
            this.groupBoxColorMapping.Name = "groupBoxColorMapping";
            this.helpProviderSyrofenForm.SetShowHelp(this.groupBoxColorMapping, false);
            this.groupBoxColorMapping.Size = new System.Drawing.Size(282, 259);
            this.groupBoxColorMapping.TabIndex = 0;
            this.groupBoxColorMapping.TabStop = false;

            // panelColorMapping
            this.panelColorMapping.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelColorMapping.Controls.Add(this.toolBarColorMapping);
            this.panelColorMapping.Controls.Add(this.cpcAboveRangeColor);
            this.panelColorMapping.Controls.Add(this.fgcEnumeratedColorMap);
            this.panelColorMapping.Controls.Add(this.fgcTextColorMap);
            this.panelColorMapping.Controls.Add(this.fgcBooleanColorMap);
            this.panelColorMapping.Controls.Add(this.fgcDateTimeColorMap);
            this.panelColorMapping.Controls.Add(this.fgcNumericalInputColorMap);
            this.panelColorMapping.Controls.Add(this.fdcAboveRangeSize);
            this.panelColorMapping.Controls.Add(this.fgcReferenceColorMap);
            this.panelColorMapping.Location = new System.Drawing.Point(8, 16);
            this.panelColorMapping.Name = "panelColorMapping";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelColorMapping, false);
            this.panelColorMapping.Size = new System.Drawing.Size(270, 235);
            this.panelColorMapping.TabIndex = 3;

            // toolBarColorMapping
            this.toolBarColorMapping.Appearance = ToolBarAppearance.Flat;
            this.toolBarColorMapping.Buttons.AddRange(new ToolBarButton[] {
                                                                              this.toolBarButtonInsert,
                                                                              this.toolBarButtonDelete,
                                                                              this.toolBarButtonInitialize,
                                                                              this.toolBarButtonRamp,
                                                                              this.toolBarButtonInvert});
            this.toolBarColorMapping.ButtonSize = new System.Drawing.Size(23, 22);
            this.toolBarColorMapping.Divider = false;
            this.toolBarColorMapping.DropDownArrows = true;
            this.toolBarColorMapping.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBarColorMapping.Location = new System.Drawing.Point(0, 0);
            this.toolBarColorMapping.Name = "toolBarColorMapping";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarColorMapping, false);
            this.toolBarColorMapping.ShowToolTips = true;
            this.toolBarColorMapping.Size = new System.Drawing.Size(270, 26);
            this.toolBarColorMapping.TabIndex = 0;
            this.toolBarColorMapping.Wrappable = false;
            this.toolBarColorMapping.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarColorMapping_ButtonClick);

            // toolBarButtonInsert
            this.toolBarButtonInsert.Tag = "Insert";

            // toolBarButtonDelete
            this.toolBarButtonDelete.Tag = "Delete";

            // toolBarButtonInitialize
            this.toolBarButtonInitialize.Tag = "Initialize";

            // toolBarButtonRamp
            this.toolBarButtonRamp.Tag = "Ramp";

            // toolBarButtonInvert
            this.toolBarButtonInvert.Tag = "Invert";

            // cpcAboveRangeColor
            this.cpcAboveRangeColor.FieldDefinition = null;
            this.cpcAboveRangeColor.Location = new System.Drawing.Point(0, 180);
            this.cpcAboveRangeColor.Name = "cpcAboveRangeColor";
            this.helpProviderSyrofenForm.SetShowHelp(this.cpcAboveRangeColor, false);
            this.cpcAboveRangeColor.Size = new System.Drawing.Size(228, 22);
            this.cpcAboveRangeColor.TabIndex = 2;

            // fgcEnumeratedColorMap
            this.fgcEnumeratedColorMap.AllowGlobalEdit = true;
            this.fgcEnumeratedColorMap.AllowQueryBasedFiltering = false;
            this.fgcEnumeratedColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcEnumeratedColorMap.ApplicationModel = null;
            this.fgcEnumeratedColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcEnumeratedColorMap.Name = "fgcEnumeratedColorMap";
            this.fgcEnumeratedColorMap.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcEnumeratedColorMap, false);
            this.fgcEnumeratedColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcEnumeratedColorMap.TabIndex = 1;
            this.fgcEnumeratedColorMap.TableModel = null;
            this.fgcEnumeratedColorMap.Visible = false;

            // fgcTextColorMap
            this.fgcTextColorMap.AllowGlobalEdit = true;
            this.fgcTextColorMap.AllowQueryBasedFiltering = false;
            this.fgcTextColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcTextColorMap.ApplicationModel = null;
            this.fgcTextColorMap.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fgcTextColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcTextColorMap.Name = "fgcTextColorMap";
            this.fgcTextColorMap.RefreshAfterGlobalEdit = false;
            this.fgcTextColorMap.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcTextColorMap, false);
            this.fgcTextColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcTextColorMap.TabIndex = 1;
            this.fgcTextColorMap.TableModel = null;
            this.fgcTextColorMap.Visible = false;

            // fgcBooleanColorMap
            this.fgcBooleanColorMap.AllowGlobalEdit = true;
            this.fgcBooleanColorMap.AllowQueryBasedFiltering = false;
            this.fgcBooleanColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcBooleanColorMap.ApplicationModel = null;
            this.fgcBooleanColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcBooleanColorMap.Name = "fgcBooleanColorMap";
            this.fgcBooleanColorMap.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcBooleanColorMap, false);
            this.fgcBooleanColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcBooleanColorMap.TabIndex = 1;
            this.fgcBooleanColorMap.TableModel = null;
            this.fgcBooleanColorMap.Visible = false;

            // fgcDateTimeColorMap
            this.fgcDateTimeColorMap.AllowGlobalEdit = true;
            this.fgcDateTimeColorMap.AllowQueryBasedFiltering = false;
            this.fgcDateTimeColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcDateTimeColorMap.ApplicationModel = null;
            this.fgcDateTimeColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcDateTimeColorMap.Name = "fgcDateTimeColorMap";
            this.fgcDateTimeColorMap.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcDateTimeColorMap, false);
            this.fgcDateTimeColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcDateTimeColorMap.TabIndex = 1;
            this.fgcDateTimeColorMap.TableModel = null;
            this.fgcDateTimeColorMap.Visible = false;

            // fgcNumericalInputColorMap
            this.fgcNumericalInputColorMap.AllowGlobalEdit = true;
            this.fgcNumericalInputColorMap.AllowQueryBasedFiltering = false;
            this.fgcNumericalInputColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcNumericalInputColorMap.ApplicationModel = null;
            this.fgcNumericalInputColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcNumericalInputColorMap.Name = "fgcNumericalInputColorMap";
            this.fgcNumericalInputColorMap.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcNumericalInputColorMap, false);
            this.fgcNumericalInputColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcNumericalInputColorMap.TabIndex = 1;
            this.fgcNumericalInputColorMap.TableModel = null;

            // fdcAboveRangeSize
            this.fdcAboveRangeSize.FieldDefinition = null;
            this.fdcAboveRangeSize.FieldDefinitionName = null;
            this.fdcAboveRangeSize.HighReadOnlyColor = false;
            this.fdcAboveRangeSize.InputBackColor = System.Drawing.Color.Empty;
            this.fdcAboveRangeSize.Location = new System.Drawing.Point(0, 208);
            this.fdcAboveRangeSize.Name = "fdcAboveRangeSize";
            this.fdcAboveRangeSize.OverrideExtraEditButton = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcAboveRangeSize, false);
            this.fdcAboveRangeSize.Size = new System.Drawing.Size(325, 22);
            this.fdcAboveRangeSize.StandardCheckBox = false;
            this.fdcAboveRangeSize.TabIndex = 3;
            this.fdcAboveRangeSize.UnitsContextMenu = true;

            // fgcReferenceColorMap
            this.fgcReferenceColorMap.AllowGlobalEdit = true;
            this.fgcReferenceColorMap.AllowQueryBasedFiltering = false;
            this.fgcReferenceColorMap.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.fgcReferenceColorMap.ApplicationModel = null;
            this.fgcReferenceColorMap.Location = new System.Drawing.Point(0, 32);
            this.fgcReferenceColorMap.Name = "fgcReferenceColorMap";
            this.fgcReferenceColorMap.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fgcReferenceColorMap, false);
            this.fgcReferenceColorMap.Size = new System.Drawing.Size(266, 140);
            this.fgcReferenceColorMap.TabIndex = 1;
            this.fgcReferenceColorMap.TableModel = null;
            this.fgcReferenceColorMap.Visible = false;

            // panelOptions
            this.panelOptions.Controls.Add(this.fdcColorCodingOptions);
            this.panelOptions.Location = new System.Drawing.Point(8, 16);
            this.panelOptions.Name = "panelOptions";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOptions, false);
            this.panelOptions.Size = new System.Drawing.Size(256, 30);
            this.panelOptions.TabIndex = 0;

            // fdcColorCodingOptions
            this.fdcColorCodingOptions.FieldDefinition = null;
            this.fdcColorCodingOptions.FieldDefinitionName = null;
            this.fdcColorCodingOptions.HighReadOnlyColor = false;
            this.fdcColorCodingOptions.InputBackColor = System.Drawing.Color.Empty;
            this.fdcColorCodingOptions.Location = new System.Drawing.Point(6, 6);
            this.fdcColorCodingOptions.Name = "fdcColorCodingOptions";
            this.fdcColorCodingOptions.OverrideExtraEditButton = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcColorCodingOptions, false);
            this.fdcColorCodingOptions.Size = new System.Drawing.Size(325, 22);
            this.fdcColorCodingOptions.StandardCheckBox = false;
            this.fdcColorCodingOptions.TabIndex = 0;
            this.fdcColorCodingOptions.UnitsContextMenu = true;

            // ColorMappingUserControl
            this.Controls.Add(this.groupBoxColorMapping);
            this.Name = "ColorMappingUserControl";
            this.Size = new System.Drawing.Size(282, 263);
            this.groupBoxColorMapping.ResumeLayout(false);
            this.panelColorMapping.ResumeLayout(false);
            this.panelOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Commit the changes to the data objects.
        /// </summary>
        public void Commit()
        {
            // The active model is committed first, followed by the table model of each grid in
            // fgcCollection, including the grids that are hidden.
            m_CurrentColorMappingEditorModel.Commit();
            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.TableModel.Commit();
            }
        }

        /// <summary>
        /// Refresh the user control.
        /// </summary>
        public override void RefreshUserControl()
        {
            // Column definitions are updated from the current option before the grids redraw, so
            // the refreshed grids show the right columns.
            UpdateEnabledFields();

            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.FullRefresh();
            }

            // Runs last so that visibility and the RangeUnitsChanged event reflect the current
            // FieldDataType after the grids refresh.
            RefreshActiveColorMap();
        }

        /// <summary>
        /// Refresh the data bindings.
        /// </summary>
        /// <param name="field">The current selected field.</param>
        public void RefreshBindings(IField field)
        {
            // This goes to the model that was active before the rebuild below, because the grids
            // get new table models only in the next lines.
            m_CurrentColorMappingEditorModel.NotifyFormatChanged(field);

            ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCodingDefinition = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
            ColorMappingManager oManager = modelElementSymbologyColorCodingDefinition.ColorMappingManager;
            // Each grid gets a new table model for its data type, all built from the same manager,
            // the "ColorMapping" name, the active numeric presentation manager and the given
            // field. The numeric grid is built as Real and also serves Integer.
            fgcDateTimeColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.DateTime, oManager, "ColorMapping", CurrentNumericPresentationManager, field);
            fgcNumericalInputColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Real, oManager, "ColorMapping", CurrentNumericPresentationManager, field);
            fgcEnumeratedColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Enumerated, oManager, "ColorMapping", CurrentNumericPresentationManager, field);
            fgcTextColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Text, oManager, "ColorMapping", CurrentNumericPresentationManager, field);
            fgcReferenceColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Referenced, oManager, "ColorMapping", CurrentNumericPresentationManager, field);
            fgcBooleanColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Boolean, oManager, "ColorMapping", CurrentNumericPresentationManager, field);

            // The new models need the option-based column layout applied again, and the active
            // grid and model must be chosen again from the new models.
            UpdateEnabledFields();
            RefreshActiveColorMap();
        }

        /// <summary>
        /// Load the user control.
        /// </summary>
        /// <param name="amodelUserControl">The user control model.</param>
        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            // The base call goes first because ColorMappingUserControlModel casts
            // UserControlModel, which every later step reads.
            base.LoadUserControl(amodelUserControl);

            UpdateEnabledFields();
            RefreshActiveColorMap();

            // Skipped when no data type has selected a model yet; otherwise the active model
            // learns the field currently selected in the definition model.
            if (!ReferenceEquals(m_CurrentColorMappingEditorModel, null))
            {
                ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCodingDefinition = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
                IField fCurrent = modelElementSymbologyColorCodingDefinition.SelectedDomainElementField;
                m_CurrentColorMappingEditorModel.NotifyFormatChanged(fCurrent);
            }
        }

        /// <summary>
        /// Refresh the current active color map.
        /// </summary>
        public void RefreshActiveColorMap()
        {
            // In the designer no models exist, so nothing is switched.
            if (base.DesignMode)
                return;

            bool boolDateTime = false;
            bool boolNumericalInput = false;
            bool boolEnumerated = false;
            bool boolText = false;
            bool boolReference = false;
            bool boolBoolean = false;
            bool boolRangeFields = false;
            bool boolAboveRange = false;
            bool boolGroupBox = false;

            // Only the three Show flags are reset here. The Has Units flags keep their last values
            // unless a DateTime, Integer or Real case sets them.
            ShowMinMax = false;
            ShowCalculateRange = false;
            ShowSteps = false;
            // Example: Integer and Real both use the numeric grid and send min/max,
            // calculate-range and steps with units on both bounds. DateTime shows the same range
            // controls with units off. Other listed types show only their grid. A type with no
            // case hides the whole group box and leaves the active grid and model as they were.
            switch (FieldDataType)
            {
                case FieldDataType.Boolean:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcBooleanColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcBooleanColorMap;
                    boolBoolean = true;
                    boolGroupBox = true;
                    break;
                // The enumerated model also receives the selected field as an IEnumeratedField. A
                // field of another type makes the cast throw; null passes through.
                case FieldDataType.Enumerated:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcEnumeratedColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcEnumeratedColorMap;
                    ((EnumerationColorMappingTableEditorModel)m_CurrentColorMappingEditorModel).EnumeratedField = (IEnumeratedField)SelectedDomainElementField;
                    boolEnumerated = true;
                    boolGroupBox = true;
                    break;
                case FieldDataType.Text:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcTextColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcTextColorMap;
                    boolText = true;
                    boolGroupBox = true;
                    break;
                // The reference model receives the selected field in the same way, cast to
                // IReferenceField.
                case FieldDataType.Referenced:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcReferenceColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcReferenceColorMap;
                    ((ReferenceColorMappingTableEditorModel)m_CurrentColorMappingEditorModel).ReferenceField = (IReferenceField)SelectedDomainElementField;
                    boolReference = true;
                    boolGroupBox = true;
                    break;
                case FieldDataType.DateTime:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcDateTimeColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcDateTimeColorMap;
                    ShowMinMax = true;
                    boolDateTime = true;
                    ShowCalculateRange = true;
                    ShowSteps = true;
                    boolAboveRange = true;
                    boolRangeFields = true;
                    boolGroupBox = true;
                    MinimumHasUnits = false;
                    MaximumHasUnits = false;
                    break;
                case FieldDataType.Integer:
                case FieldDataType.Real:
                    m_CurrentColorMappingEditorModel = (ColorMappingEditorModel)fgcNumericalInputColorMap.TableModel;
                    m_CurrentFlexGridControl = fgcNumericalInputColorMap;
                    ShowMinMax = true;
                    boolNumericalInput = true;
                    ShowCalculateRange = true;
                    ShowSteps = true;
                    boolAboveRange = true;
                    boolRangeFields = true;
                    boolGroupBox = true;
                    MinimumHasUnits = true;
                    MaximumHasUnits = true;
                    break;
            }

            // Exactly one grid stays visible, since at most one of these flags is set by the
            // switch. The above-range color and size inputs appear only for the range-based types.
            fgcDateTimeColorMap.Visible = boolDateTime;
            fgcNumericalInputColorMap.Visible = boolNumericalInput;
            fgcEnumeratedColorMap.Visible = boolEnumerated;
            fgcTextColorMap.Visible = boolText;
            fgcReferenceColorMap.Visible = boolReference;
            fgcBooleanColorMap.Visible = boolBoolean;
            cpcAboveRangeColor.Visible = boolAboveRange;
            fdcAboveRangeSize.Visible = boolRangeFields;
            this.groupBoxColorMapping.Visible = boolGroupBox;

            // Raised on every call, even when the type has not changed, so listeners can resync
            // their min/max, range and step controls.
            OnRangeUnitsChanged();
        }

        /// <summary>
        /// Gets or sets the field data type.
        /// </summary>
        public FieldDataType FieldDataType
        {
            // The setter only stores the value. The visible grid changes only when
            // RefreshActiveColorMap or one of the refresh methods runs.
            get
            {
                return m_fieldDataType;
            }
            set
            {
                m_fieldDataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected domain element field.
        /// </summary>
        public IDomainField SelectedDomainElementField
        {
            get
            {
                return m_SelectedDomainElementField;
            }
            // Read by RefreshActiveColorMap for the enumerated and reference cases, so set it
            // before switching to those types.
            set
            {
                m_SelectedDomainElementField = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the color and size controls are visible.
        /// </summary>
        public bool SupportsColorAndSize
        {
            // Forwards to panelOptions.Visible. In WinForms the getter also reflects the parent
            // chain, so it reads false while the control is not yet shown, even after true was
            // set.
            get
            {
                return panelOptions.Visible;
            }
            set
            {
                panelOptions.Visible = value;
            }
        }

        #region Private Properties
        /// <summary>
        /// Casts the base UserControlModel; a model of any other type makes every access throw
        /// InvalidCastException.
        /// </summary>
        private ColorMappingUserControlModel ColorMappingUserControlModel
        {
            get
            {
                return (ColorMappingUserControlModel)UserControlModel;
            }
        }
        /// <summary>
        /// Every table model receives this manager when it is built.
        /// </summary>
        private NumericPresentationManager CurrentNumericPresentationManager
        {
            get
            {
                return ColorMappingUserControlModel.ActiveNumericPresentationManager;
            }
        }
        private bool MinimumHasUnits
        {
            get
            {
                return m_boolMinimumHasUnits;
            }
            set
            {
                m_boolMinimumHasUnits = value;
            }
        }
        private bool MaximumHasUnits
        {
            get
            {
                return m_boolMaximumHasUnits;
            }
            set
            {
                m_boolMaximumHasUnits = value;
            }
        }
        private bool ShowMinMax
        {
            get
            {
                return m_boolShowMinMax;
            }
            set
            {
                m_boolShowMinMax = value;
            }
        }
        private bool ShowCalculateRange
        {
            get
            {
                return m_boolShowCalculateRange;
            }
            set
            {
                m_boolShowCalculateRange = value;
            }
        }
        private bool ShowSteps
        {
            get
            {
                return m_boolShowSteps;
            }
            set
            {
                m_boolShowSteps = value;
            }
        }
        /// <summary>
        /// Guards DisposeEvents so it runs once.
        /// </summary>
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

        #region Event handlers
        /// <summary>
        /// Focusing the group box pulls focus out of any grid or color editor, so its pending value
        /// is validated. ValidateControls then ends the grid edits, and only after that is the
        /// mapping changed.
        /// </summary>
        private void toolBarColorMapping_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            groupBoxColorMapping.Focus();
            ValidateControls();

            // Dispatches on the Tag strings set in InitializeComponent. A button with any other
            // tag does nothing.
            switch ((string)e.Button.Tag)
            {
                case "Insert":
                    m_CurrentColorMappingEditorModel.AddNew();
                    break;
                case "Delete":
                    m_CurrentFlexGridControl.DeleteSelectedItems();
                    break;
                // Initialize works on the whole definition model, so every grid gets a full
                // refresh, and the above-range size control reloads its value.
                case "Initialize":
                    ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCodingDefinition = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
                    modelElementSymbologyColorCodingDefinition.InitializeColorMaps();
                    m_CurrentColorMappingEditorModel.NotifyElementsChanged();
                    ResetColorPickerColumn();
                    fdcAboveRangeSize.RefreshControls();

                    foreach (FlexGridControl fgc in fgcCollection)
                    {
                        fgc.FullRefresh();
                    }

                    break;
                // Ramp changes both the color maps and the size maps, but only the active model is
                // told its elements changed.
                case "Ramp":
                    ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCoding = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
                    modelElementSymbologyColorCoding.RampColorMaps();
                    modelElementSymbologyColorCoding.RampSizeMaps();
                    m_CurrentColorMappingEditorModel.NotifyElementsChanged();
                    ResetColorPickerColumn();
                    break;
                // Invert goes straight to the ColorMappingManager to reverse colors and sizes,
                // then notifies the active model like Ramp does.
                case "Invert":
                    ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCodingDefinitionColorMappingManager = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
                    modelElementSymbologyColorCodingDefinitionColorMappingManager.ColorMappingManager.InvertColorsAndSize();
                    m_CurrentColorMappingEditorModel.NotifyElementsChanged();
                    ResetColorPickerColumn();
                    break;
                default:
                    //NA
                    break;
            }
        }

        /// <summary>
        /// Hooked to every grid's GridCellValidating in InitializeEvents. An exception inside the
        /// try sets e.Cancel, which stops the cell from accepting the edited value.
        /// </summary>
        private void Grid_CurrentCellValidateString(object sender, DataGridViewCellValidatingEventArgs e)
        {

            try
            {
                if (e.GetType() == typeof(System.Windows.Forms.DataGridViewTextBoxCell))
                {
                    TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(e.FormattedValue.ToString());
                }
            }
            catch
            {
                e.Cancel = true;
            }
        }

        private void TableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Only modified or reset items refresh the color picker column. Other change types are
            // ignored.
            switch (e.ItemChangeType)
            {
                case ItemChangeType.ItemsModified:
                case ItemChangeType.ItemsReset:
                    ResetColorPickerColumn();
                    break;
                default:
                    //N/A
                    break;
            }
        }
        /// <summary>
        /// Fires when the color-coding option value is set, so columns and above-range inputs
        /// follow the new choice right away.
        /// </summary>
        private void fdcColorCodingOptions_ValueSet(object sender, EventArgs e)
        {
            UpdateEnabledFields();
        }

        /// <summary>
        /// Passes a grid's format change on to listeners of this control's FormatChanged, with this
        /// control as sender.
        /// </summary>
        private void TableModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            OnFormatChanged();
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Initialize the bindings.
        /// </summary>
        protected override void InitializeBindings()
        {
            // The definition model and its bindings are not there in the designer.
            if (base.DesignMode)
                return;

            ElementSymbologyColorCodingDefinitionEditorModel modelElementSymbologyColorCodingDefinition = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel;
            // Each input binds to a definition field looked up by name. InitializeEvents later
            // reads the option control's FieldDefinition, so these assignments must happen first.
            cpcAboveRangeColor.FieldDefinition = modelElementSymbologyColorCodingDefinition.BindingFieldDefinitionNamed("AboveRangeColor");
            fdcColorCodingOptions.FieldDefinition = modelElementSymbologyColorCodingDefinition.BindingFieldDefinitionNamed("ColorCodingOptions");
            fdcAboveRangeSize.FieldDefinition = modelElementSymbologyColorCodingDefinition.BindingFieldDefinitionNamed("AboveRangeSize");


            ColorMappingManager oManager = modelElementSymbologyColorCodingDefinition.ColorMappingManager;
            // Every grid model is built for the field currently selected in the definition model.
            IField fCurrent = ColorMappingUserControlModel.ElementSymbologyColorCodingDefinitionEditorModel.SelectedDomainElementField;
            fgcDateTimeColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.DateTime, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);
            fgcNumericalInputColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Real, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);
            fgcEnumeratedColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Enumerated, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);
            fgcTextColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Text, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);
            fgcReferenceColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Referenced, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);
            fgcBooleanColorMap.TableModel = ColorMappingUserControlModel.NewColorMappingTableEditorModel(FieldDataType.Boolean, oManager, "ColorMapping", CurrentNumericPresentationManager, fCurrent);

            // Chooses the active grid and model before the range models record their manager
            // state.
            RefreshActiveColorMap();

            ((ColorMappingTableEditorModel)fgcDateTimeColorMap.TableModel).CaptureManagerState();
            ((ColorMappingTableEditorModel)fgcNumericalInputColorMap.TableModel).CaptureManagerState();
        }

        /// <summary>
        /// Initialize the events.
        /// </summary>
        protected override void InitializeEvents()
        {
            // The grids keep no event hooks in the designer, and fgcCollection stays null there.
            if (base.DesignMode)
                return;

            // The order here is the order Commit, refreshes and column updates walk the grids.
            fgcCollection = new ArrayList();
            fgcCollection.Add(fgcDateTimeColorMap);
            fgcCollection.Add(fgcNumericalInputColorMap);
            fgcCollection.Add(fgcEnumeratedColorMap);
            fgcCollection.Add(fgcTextColorMap);
            fgcCollection.Add(fgcReferenceColorMap);
            fgcCollection.Add(fgcBooleanColorMap);

            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.GridCellValidating += new DataGridViewCellValidatingEventHandler(Grid_CurrentCellValidateString);
            }

            // Grid item and format changes are routed to the handlers above for every grid,
            // including hidden ones.
            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.ItemsChanged += new ItemsChangedEventHandler(this.TableModel_ItemsChanged);
                flexGrid.FormatChanged += new FormatChangeHandler(this.TableModel_FormatChanged);
            }

            ((FieldDefinitionBase)fdcColorCodingOptions.FieldDefinition).ValueSet += new EventHandler(fdcColorCodingOptions_ValueSet);
        }

        protected override void DisposeEvents()
        {
            // Nothing is unhooked in the designer.
            if (base.DesignMode)
                return;

            if (!ControlDisposed)
            {
                foreach (FlexGridControl flexGrid in fgcCollection)
                {
                }

                ControlDisposed = true;
            }
        }

        /// <summary>
        /// Initialize the text.
        /// </summary>
        protected override void InitializeText()
        {
            // Tooltip and caption text come from the text manager by key. The Insert button uses
            // the "toolBarButtonNew" key.
            this.toolBarButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
            this.toolBarButtonInitialize.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonInitialize"];
            this.toolBarButtonInsert.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
            this.toolBarButtonRamp.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRamp"];
            this.toolBarButtonInvert.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonInvert"];
            this.groupBoxColorMapping.Text = Syrofen.Support.Support.TextManager.Current["ColorMaps"];
        }

        /// <summary>
        /// Initialize the visuals.
        /// </summary>
        protected override void InitializeVisually()
        {
            // The container is created on demand here, so Dispose has something to release.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            ImageList imgList = new ImageList(components);
            // Pixels of RGB(192,192,192) in the icons are drawn transparent.
            imgList.TransparentColor = Color.FromArgb(192, 192, 192);
            System.Drawing.Icon icon = null;

            // The icons are added in button order. Their positions 0 to 4 must match the
            // ImageIndex values below, so changing the order changes which icon each button shows.
            icon = (Icon)GraphicResourceManager.Current["new"];
            imgList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["delete"];
            imgList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["colorcodinginitialize"];
            imgList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["colorcodingramp"];
            imgList.Images.Add(icon);

            icon = (Icon)GraphicResourceManager.Current["reset"];
            imgList.Images.Add(icon);

            toolBarColorMapping.ImageList = imgList;

            toolBarButtonInsert.ImageIndex = 0;
            toolBarButtonDelete.ImageIndex = 1;
            toolBarButtonInitialize.ImageIndex = 2;
            toolBarButtonRamp.ImageIndex = 3;
            toolBarButtonInvert.ImageIndex = 4;
        }

        /// <summary>
        /// Refresh the bound control.
        /// </summary>
        protected override void RefreshBoundControls()
        {

        }

        #endregion

        #region Private Methods
        private void OnRangeUnitsChanged()
        {
            // In the designer no event is raised.
            if (base.DesignMode)
                return;

            // The delegate takes only the event arguments, not a sender, and nothing is raised
            // when no listener is attached.
            if (RangeUnitsChanged != null)
                RangeUnitsChanged(new RangeUnitsChangedEventArgs(MinimumHasUnits, MaximumHasUnits, ShowMinMax, ShowCalculateRange, ShowSteps));
        }
        private void ResetColorPickerColumn()
        {
            // Reads the selected color-coding option. A value other than Size enters the loop over
            // the grids.
            ElementSymbologyColorCodingOptions opt = (ElementSymbologyColorCodingOptions)fdcColorCodingOptions.FieldDefinition.Value;

            if (opt != ElementSymbologyColorCodingOptions.Size)
            {
                foreach (FlexGridControl fgc in fgcCollection)
                {
                }
            }
        }
        /// <summary>
        /// Update the items based on the current enabled fields.
        /// </summary>
        private void UpdateEnabledFields()
        {
            // The cast assumes the option control is already bound, which InitializeBindings does.
            ElementSymbologyColorCodingOptions selected = (ElementSymbologyColorCodingOptions)fdcColorCodingOptions.FieldDefinition.Value;

            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                ((ColorMappingTableEditorModel)flexGrid.TableModel).UpdateColumnDefinitions(selected);
            }

            ResetColorPickerColumn();

            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.Refresh();
            }

            // Both above-range inputs start disabled. Example: Color enables only the color
            // picker, Size only the size field, and ColorAndSize both. Any other option leaves
            // both disabled.
            cpcAboveRangeColor.Enabled = false;
            fdcAboveRangeSize.Enabled = false;

            switch (selected)
            {
                case ElementSymbologyColorCodingOptions.Color:
                    cpcAboveRangeColor.Enabled = true;
                    break;
                case ElementSymbologyColorCodingOptions.Size:
                    fdcAboveRangeSize.Enabled = true;
                    break;
                case ElementSymbologyColorCodingOptions.ColorAndSize:
                    cpcAboveRangeColor.Enabled = true;
                    fdcAboveRangeSize.Enabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Force the controls to commit their data.
        /// </summary>
        protected void ValidateControls()
        {
            // Raises this control's own Validating event with fresh arguments before the color
            // picker is validated.
            CancelEventArgs cea = new CancelEventArgs();
            OnValidating(cea);

            this.cpcAboveRangeColor.Validate();

            // Ends any in-progress edit in every grid model, hidden grids included, so the toolbar
            // actions work on committed values.
            foreach (FlexGridControl flexGrid in fgcCollection)
            {
                flexGrid.TableModel.EndEdit();
            }
        }

        private void OnFormatChanged()
        {
            // Raised with empty arguments, and only when a listener is attached.
            if (FormatChanged != null)
                FormatChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
