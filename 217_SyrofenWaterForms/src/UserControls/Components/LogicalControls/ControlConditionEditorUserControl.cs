/*
 * Edits one control condition in one of two layouts. The simple layout has a type selector above
 * four overlapping sub-panels: element, clock time, time from start and system demand. The
 * composite layout has a toolbar and a grid that edit a collection of conditions. Each input is a
 * FieldDefinitionControl bound in InitializeBindings to a named field definition on the editor
 * model, and InitializeEvents then hooks model, grid and value-set events, so bindings must come
 * first. Callers choose the layout through UpdateUI or ShowConditionTypeUI; in the element
 * sub-panel, z-order and tab indices 0 to 3 decide which selector, operator and value field the
 * user sees. Combo commits and value edits write to the model, commit it and raise
 * SummaryRefreshed, while m_boolIsRefreshing suppresses the change events those commits echo back.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Framework.Windows.Forms.Grid.Components;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{

    /// <summary>
    /// The work happens in the overridden SyrofenUserControl hooks: InitializeBindings,
    /// InitializeEvents, DisposeEvents, InitializeText, InitializeVisually and
    /// RefreshBoundControls. Every model access goes through the private
    /// ControlConditionEditorUserControlModel property, which returns null when UserControlModel is
    /// of another type, so nearly every method here depends on the host having set a model of that
    /// type.
    /// </summary>
    public class ControlConditionEditorUserControl : SyrofenUserControl
    {
        #region VARIABLES

        private const int WIDTH = 75;

        #region Flicker stuff
        private bool m_boolIsBinding;
        /// <summary>
        /// Re-entrancy guard. It is set while a summary refresh, a grid AddNew or an element
        /// selection is being committed. The grid ItemsChanged handler, the editor model
        /// ItemsChanged handler and the time/demand ValueSet handler test it so they ignore the
        /// changes such a commit raises. It is a plain bool, not a counter, so whichever setter's
        /// finally runs first clears it for every outer setter as well.
        /// </summary>
        private bool m_boolIsRefreshing;
        #endregion

        /// <summary>
        /// Starts true so the first CustomInitializeControls call sizes and places the controls;
        /// that call then sets it false, so any later call leaves the layout untouched.
        /// </summary>
        private bool m_boolCustomSizeControls = true;

        /// <summary>
        /// Geometry captured by AdjustInputControls and reapplied by AdjustFieldDefintionControl
        /// when the shared operator control is rebound. All four stay 0 until AdjustInputControls
        /// has run.
        /// </summary>
        private int m_intActiveInputControlWidth;
        private int m_intActiveInputControlLeft;
        private int m_intExtraEditButtonLeft;
        private int m_intExtraEditButton2Left;

        /// <summary>
        /// Gates AdjustFieldDefintionControl. While it is false, rebinding the operator control
        /// keeps its current geometry, and the stored left and width values are ignored.
        /// </summary>
        private bool m_boolIsControlEditing = false;
        /// <summary>
        /// Decides whether RefreshBoundControls also calls ForceRefreshBindings on the composite
        /// grid. It starts true. The composite branches of the ShowConditionTypeUI methods raise it
        /// only for their own refresh and leave it false afterwards, and the editor model
        /// ItemsChanged handler forces it false. Later refreshes therefore rebind the grid only if
        /// a host sets it again.
        /// </summary>
        private bool m_boolRefreshCollection = true;

        #endregion VARIABLES

        private IContainer components;
        /// <summary>
        /// Docked to fill, like panelSimple, so the two top-level panels occupy the same area;
        /// Visible and BringToFront decide which layout the user sees.
        /// </summary>
        private Panel panelComposite;
        private CollectionFieldDefinitionControl collectionFieldDefinitionControlComposite;
        /// <summary>
        /// Holds the condition type selector at the top and four sub-panels that share one location
        /// and size (0,30, 355x170). Only the one made visible and brought to front is seen.
        /// </summary>
        private Panel panelSimple;
        /// <summary>
        /// Its children overlap by role. The element selector sits at y=0, every attribute selector
        /// at y=24, the operator at y=48 and every value field at y=72, so the methods below choose
        /// among them with BringToFront and SendToBack rather than by position.
        /// </summary>
        private Panel panelElement;
        private FieldDefinitionControl fieldDefinitionControlHydroTankAttribute;
        /// <summary>
        /// Element selector. CustomInitializeControls uses it as the template whose input width and
        /// left are copied to every other field control, and the element layouts give it tab index
        /// 0.
        /// </summary>
        private FieldDefinitionControl fieldDefinitionControlConditionElement;
        private FieldDefinitionControl fieldDefinitionControlTankAttribute;
        private FieldDefinitionControl fieldDefinitionControlNodeAttribute;
        /// <summary>
        /// A single operator control shared by all element kinds. The element layouts swap its
        /// FieldDefinition to the comparison operator list for the current element type; there is
        /// no separate operator control per type.
        /// </summary>
        private FieldDefinitionControl fieldDefinitionControlOperator;
        private FieldDefinitionControl fieldDefinitionControlTankTimeToDrain;
        private FieldDefinitionControl fieldDefinitionControlTankTimeToFill;
        private FieldDefinitionControl fieldDefinitionControlTankPercentFull;
        private FieldDefinitionControl fieldDefinitionControlTankLevel;
        private FieldDefinitionControl fieldDefinitionControlPressure;
        private FieldDefinitionControl fieldDefinitionControlHydraulicGrade;
        private FieldDefinitionControl fieldDefinitionControlDemand;
        private FieldDefinitionControl fieldDefinitionControlRelativeSpeedFactor;
        private FieldDefinitionControl fieldDefinitionControlValveStatus;
        private FieldDefinitionControl fieldDefinitionControlGPVStatus;
        private FieldDefinitionControl fieldDefinitionControlPipeStatus;
        private FieldDefinitionControl fieldDefinitionControlPumpStatus;
        private FieldDefinitionControl fieldDefinitionControlHeadlossCoefficient;
        private FieldDefinitionControl fieldDefinitionControlDischarge;
        private FieldDefinitionControl fieldDefinitionControlTCVAttribute;
        private FieldDefinitionControl fieldDefinitionControlGPVAttribute;
        private FieldDefinitionControl fieldDefinitionControlFCVAttribute;
        private FieldDefinitionControl fieldDefinitionControlPRVAttribute;
        private FieldDefinitionControl fieldDefinitionControlPipeAttribute;
        private FieldDefinitionControl fieldDefinitionControlPumpAttribute;
        private FieldDefinitionControl fieldDefinitionControlSurgeTankAttribute;
        private Panel panelTimeFromStart;
        private FieldDefinitionControl fieldDefinitionControlTimeFromStartOperator;
        private FieldDefinitionControl fieldDefinitionControlTimeFromStart;
        private Panel panelSystemDemand;
        private FieldDefinitionControl fieldDefinitionControlSystemDemandOperator;
        private FieldDefinitionControl fieldDefinitionControlSystemDemand;
        private Panel panelClockTime;
        private FieldDefinitionControl fieldDefinitionControlClockTime;
        private FieldDefinitionControl fieldDefinitionControlClockTimeOperator;
        /// <summary>
        /// Balloon tooltip that SetToolTip fills from each field definition's label and from the
        /// labels of its extra edit commands. With the field labels hidden by AdjustInputControls,
        /// it is where the user sees each field's name.
        /// </summary>
        private ToolTip toolTipCondition;
        /// <summary>
        /// Simple-condition type selector. ResetTabStop skips it, so it keeps its tab stop in every
        /// sub-panel layout, and committing a choice in it switches the visible sub-panel.
        /// </summary>
        private FieldDefinitionControl fieldDefintiionControlConditionType;

        /// <summary>
        /// This event is fired after any simple value is set within this user control
        /// </summary>
        public event EventHandler SummaryRefreshed;

        /// <summary>
        /// Raised by OnItemsChanged when the editor model reports item changes outside a refresh.
        /// The model's event args are passed on, with this control as the sender.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;

        /// <summary>
        /// ShowConditionTypeUI shows it for composite conditions and hides it for simple ones. Its
        /// buttons carry the designer tags "New" and "Delete", which
        /// toolBarConditionComposite_ButtonClick switches on.
        /// </summary>
        private ToolBar toolBarConditionComposite;
        private ToolBarButton toolBarButtonConditionCompositeInsert;
        private ToolBarButton toolBarButtonConditionCompositeDelete;


        #region INTERFACE

        /// <summary>
        /// Builds only the designer layout. Bindings, events, text and images are applied later by
        /// the overridden SyrofenUserControl hooks, and those read the user control model, so that
        /// model has to be set before they run.
        /// </summary>
        public ControlConditionEditorUserControl()
        {
            InitializeComponent();

            
        }

        /// <summary>
        /// Lines up the field controls in one column: labels hidden, each input at
        /// activeInputControlLeft with activeInputControlWidth, and each extra button at its given
        /// left. The four values are also stored so AdjustFieldDefintionControl can reapply them to
        /// the operator control after it is rebound. Tooltips are set last from the bound
        /// definitions, so a control whose definition is still null gets none.
        /// </summary>
        public void AdjustInputControls(int activeInputControlLeft, int activeInputControlWidth, int extraEditButton1Left, int extraEditButton2Left)
        {
            m_intActiveInputControlLeft = activeInputControlLeft;
            m_intActiveInputControlWidth = activeInputControlWidth;
            m_intExtraEditButtonLeft = extraEditButton1Left;
            m_intExtraEditButton2Left = extraEditButton2Left;

            // The list spans every sub-panel, including the condition type selector. Because the
            // sub-panels overlap and share one column, all of them take the same geometry.
            IList<FieldDefinitionControl> controls = new List<FieldDefinitionControl>();

            controls.Add(fieldDefinitionControlClockTime);
            controls.Add(fieldDefinitionControlClockTimeOperator);
            controls.Add(fieldDefinitionControlConditionElement);
            controls.Add(fieldDefinitionControlDemand);
            controls.Add(fieldDefinitionControlDischarge);
            controls.Add(fieldDefinitionControlFCVAttribute);
            controls.Add(fieldDefinitionControlGPVAttribute);
            controls.Add(fieldDefinitionControlGPVStatus);
            controls.Add(fieldDefinitionControlHeadlossCoefficient);
            controls.Add(fieldDefinitionControlHydraulicGrade);
            controls.Add(fieldDefinitionControlHydroTankAttribute);
            controls.Add(fieldDefinitionControlNodeAttribute);
            controls.Add(fieldDefinitionControlOperator);
            controls.Add(fieldDefinitionControlPipeAttribute);
            controls.Add(fieldDefinitionControlPipeStatus);
            controls.Add(fieldDefinitionControlPressure);
            controls.Add(fieldDefinitionControlPRVAttribute);
            controls.Add(fieldDefinitionControlPumpAttribute);
            controls.Add(fieldDefinitionControlPumpStatus);
            controls.Add(fieldDefinitionControlRelativeSpeedFactor);
            controls.Add(fieldDefinitionControlSurgeTankAttribute);
            controls.Add(fieldDefinitionControlSystemDemand);
            controls.Add(fieldDefinitionControlSystemDemandOperator);
            controls.Add(fieldDefinitionControlTankAttribute);
            controls.Add(fieldDefinitionControlTankLevel);
            controls.Add(fieldDefinitionControlTankTimeToDrain);
            controls.Add(fieldDefinitionControlTankTimeToFill);
            controls.Add(fieldDefinitionControlTankPercentFull);
            controls.Add(fieldDefinitionControlTCVAttribute);
            controls.Add(fieldDefinitionControlTimeFromStart);
            controls.Add(fieldDefinitionControlTimeFromStartOperator);
            controls.Add(fieldDefinitionControlValveStatus);
            controls.Add(fieldDefintiionControlConditionType);
            controls.Add(fieldDefinitionControlOperator);

            for (int i = 0; i < controls.Count; i++)
            {
                // With the label hidden, the field's name remains reachable through the tooltip
                // that SetToolTip attaches at the end of each pass.
                controls[i].FieldLabel.Visible = false;
                controls[i].ActiveInputControl.Left = activeInputControlLeft;
                controls[i].ActiveInputControl.Width = activeInputControlWidth;
                controls[i].UnitLabel.AutoSize = true;
                // The unit label starts 6 px right of the input's right edge. For example, with
                // left 120 and width 150 it is placed at 120 + 150 + 6 = 276, and AutoSize lets
                // its width follow the unit text.
                controls[i].UnitLabel.Left = controls[i].ActiveInputControl.Left + controls[i].ActiveInputControl.Width + 6;
                controls[i].ExtraEditButton.Left = extraEditButton1Left;
                controls[i].ExtraEditButton2.Left = extraEditButton2Left;
                controls[i].ExtraEditButton2.ImageAlign = ContentAlignment.MiddleLeft;

                // Runs after the geometry changes on the same control, so the tooltip is attached
                // to the input and labels as they are now placed.
                SetToolTip(controls[i]);
            }
        }

        /// <summary>
        /// Reapplies the stored AdjustInputControls geometry to a single control; the element
        /// layouts call it after the operator control receives a new definition. It does nothing
        /// unless IsControlEditing is true, and unlike AdjustInputControls it does not move the
        /// unit label or the second button's image alignment. Its callers overwrite the width with
        /// the element selector's width straight afterwards.
        /// </summary>
        private void AdjustFieldDefintionControl(FieldDefinitionControl control)
        {
            if (IsControlEditing)
            {
                control.FieldLabel.Visible = false;
                control.ActiveInputControl.Width = ActiveInputControlWidth;
                control.ActiveInputControl.Left = ActiveInputControlLeft;
                control.ExtraEditButton.Left = ExtraEditButtonLeft;
                control.ExtraEditButton2.Left = ExtraEditButton2Left;

                SetToolTip(control);
            }
        }

        public int AddSimpleCondition()
        {
            // NewConditionType has to be set before AddNew, because AddNew is called without
            // arguments and this assignment is how the kind of condition reaches the model.
            ControlConditionEditorUserControlModel.ControlConditionEditorModel.NewConditionType = ConditionTypeEnum.SimpleConditionType;
            ControlConditionEditorUserControlModel.ControlConditionEditorModel.AddNew();
            // Returns the model's ElementId as it reads straight after AddNew; no separate id is
            // tracked here.
            return ControlConditionEditorUserControlModel.ControlConditionEditorModel.ElementId;
        }

        /// <summary>
        /// Composite counterpart of AddSimpleCondition, with the same order: set the type, call
        /// AddNew, then read ElementId.
        /// </summary>
        public int AddCompositeCondition()
        {
            ControlConditionEditorUserControlModel.ControlConditionEditorModel.NewConditionType = ConditionTypeEnum.CompositeConditionType;
            ControlConditionEditorUserControlModel.ControlConditionEditorModel.AddNew();
            return ControlConditionEditorUserControlModel.ControlConditionEditorModel.ElementId;
        }

        public void Commit()
        {
            // The grid's leave handling runs first, so anything the composite grid still holds is
            // handled before the editor model commits.
            collectionFieldDefinitionControlComposite.HandleLeave();
            ControlConditionEditorUserControlModel.ControlConditionEditorModel.Commit();
        }

        /// <summary>
        /// Public refresh entry point. It goes through RefreshBoundControls, so the composite grid
        /// is rebound only while RefreshCollection is true.
        /// </summary>
        public override void RefreshUserControl()
        {
            RefreshBoundControls();
        }

        /// <summary>
        /// Looks up the condition type at the position carried by the event args and lays out the
        /// matching panel through ShowConditionTypeUIEx. The finally restores the default cursor
        /// even if the lookup or the layout throws.
        /// </summary>
        public void UpdateUIEx(PositionEventArgs apea)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ShowConditionTypeUIEx(ControlConditionEditorUserControlModel.GetConditionType(apea.Position));
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Same flow as UpdateUIEx, but it uses ShowConditionTypeUI, which handles the toolbar and
        /// the hidden panel differently.
        /// </summary>
        public void UpdateUI(PositionEventArgs apea)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ShowConditionTypeUI(ControlConditionEditorUserControlModel.GetConditionType(apea.Position));

            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows exactly one of the two top-level panels and hides the other. The simple branch
        /// also brings the condition type selector forward, lays out the sub-panel for the simple
        /// type reported by the list view model, and refreshes visible fields. The composite branch
        /// enables Insert, enables Delete only when the grid has rows, and rebinds the grid. Any
        /// other type hides both panels and refreshes nothing.
        /// </summary>
        public void ShowConditionTypeUIEx(ConditionTypeEnum atypeConditionType)
        {
            switch (atypeConditionType)
            {
                case ConditionTypeEnum.SimpleConditionType:
                    panelComposite.Visible = false;
                    panelSimple.Visible = true;
                    panelSimple.BringToFront();
                    fieldDefintiionControlConditionType.Visible = true;
                    fieldDefintiionControlConditionType.BringToFront();

                    // The simple type is read from the list view model's own state rather than
                    // from the position passed to UpdateUIEx, so that model must already describe
                    // the condition being shown.
                    ShowSimpleConditionTypeUIEx(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetSimpleConditionType());

                    // The refresh runs after the sub-panel has been chosen, because RefreshControl
                    // skips hidden controls; refreshing first would miss the fields that have just
                    // been made visible.
                    RefreshBoundControls();

                    break;
                case ConditionTypeEnum.CompositeConditionType:
                    panelComposite.Visible = true;
                    panelSimple.Visible = false;
                    panelComposite.BringToFront();
                    toolBarButtonConditionCompositeInsert.Enabled = true;
                    // With a RowCount of 0 there is nothing to delete, so Delete starts disabled.
                    // CollectionTableModel_ItemsChanged keeps it in step afterwards.
                    toolBarButtonConditionCompositeDelete.Enabled = collectionFieldDefinitionControlComposite.FlexGridControl.RowCount > 0;

                    // RefreshCollection is raised only for this one refresh so that the grid's
                    // ForceRefreshBindings runs. The finally sets it back to false even if the
                    // refresh throws.
                    RefreshCollection = true;
                    try
                    {
                        RefreshBoundControls();
                    }
                    finally
                    {
                        RefreshCollection = false;
                    }
                    break;
                default:
                    panelSimple.Visible = false;
                    panelComposite.Visible = false;
                    break;
            }

        }

        /// <summary>
        /// Differs from the Ex variant in three ways. The composite branch leaves panelSimple
        /// visible and relies on bringing panelComposite to the front. The toolbar is shown for
        /// composite conditions and hidden for simple ones. The default branch hides both panels
        /// but still refreshes the bound controls. The simple branch brings panelSimple forward and
        /// does not hide panelComposite.
        /// </summary>
        public void ShowConditionTypeUI(ConditionTypeEnum atypeConditionType)
        {
            switch (atypeConditionType)
            {
                case ConditionTypeEnum.SimpleConditionType:
                    panelSimple.Visible = true;
                    toolBarConditionComposite.Visible = false;
                    panelSimple.BringToFront();
                    panelSimple.BringToFront();
                    fieldDefintiionControlConditionType.Visible = true;

                    // Reads the simple type from the list view model, as the Ex variant does, and
                    // then lays out the sub-panel with the non-Ex element handling.
                    ShowSimpleConditionTypeUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetSimpleConditionType());

                    RefreshBoundControls();
                    break;
                case ConditionTypeEnum.CompositeConditionType:
                    panelComposite.Visible = true;
                    // panelSimple stays visible underneath, so only the z-order set on the next
                    // lines keeps the composite layout on top.
                    panelSimple.Visible = true;
                    toolBarConditionComposite.Visible = true;
                    panelComposite.BringToFront();
                    toolBarButtonConditionCompositeInsert.Enabled = true;
                    toolBarButtonConditionCompositeDelete.Enabled = collectionFieldDefinitionControlComposite.FlexGridControl.RowCount > 0;

                    RefreshCollection = true;
                    try
                    {
                        RefreshBoundControls();
                    }
                    finally
                    {
                        RefreshCollection = false;
                    }
                    break;
                default:
                    panelSimple.Visible = false;
                    panelComposite.Visible = false;
                    // Unlike the Ex variant, an unrecognised condition type still triggers a
                    // refresh. With both panels hidden, RefreshControl skips every field under
                    // them.
                    RefreshBoundControls();

                    break;
            }
        }

        /// <summary>
        /// Makes exactly one of the four sub-panels visible, or none if the value matches no case,
        /// then rebuilds tab order for it. For ClockTimeType, panelClockTime becomes visible, its
        /// operator gets tab index 1 and the clock time field index 2. The element case passes the
        /// element type read from the list view model on to ShowConditionElementUIEx.
        /// </summary>
        public void ShowSimpleConditionTypeUIEx(SimpleConditionTypeEnum atypeSimpleCondition)
        {
            panelElement.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.ElementType);
            panelClockTime.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.ClockTimeType);
            panelTimeFromStart.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.TimeFromStartType);
            panelSystemDemand.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.SystemDemandType);

            // All tab stops are cleared first, so after the switch only the fields set below and
            // the condition type selector remain tab stops.
            ResetTabStop();

            switch (atypeSimpleCondition)
            {
                case SimpleConditionTypeEnum.ElementType:
                    panelElement.BringToFront();
                    ShowConditionElementUIEx(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
                    break;
                case SimpleConditionTypeEnum.ClockTimeType:
                    SetTabStop(fieldDefinitionControlClockTimeOperator, 1);
                    SetTabStop(fieldDefinitionControlClockTime, 2);
                    panelClockTime.BringToFront();
                    break;
                case SimpleConditionTypeEnum.SystemDemandType:
                    SetTabStop(fieldDefinitionControlSystemDemandOperator, 1);
                    SetTabStop(fieldDefinitionControlSystemDemand, 2);
                    panelSystemDemand.BringToFront();
                    break;
                case SimpleConditionTypeEnum.TimeFromStartType:
                    SetTabStop(fieldDefinitionControlTimeFromStartOperator, 1);
                    SetTabStop(fieldDefinitionControlTimeFromStart, 2);
                    panelTimeFromStart.BringToFront();
                    break;

            }
        }

        /// <summary>
        /// Same sub-panel selection and tab order as ShowSimpleConditionTypeUIEx. The difference is
        /// the element case, which calls ShowConditionElementUI; that method also sets the Visible
        /// state of every element field.
        /// </summary>
        public void ShowSimpleConditionTypeUI(SimpleConditionTypeEnum atypeSimpleCondition)
        {
            panelElement.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.ElementType);
            panelClockTime.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.ClockTimeType);
            panelTimeFromStart.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.TimeFromStartType);
            panelSystemDemand.Visible = (atypeSimpleCondition == SimpleConditionTypeEnum.SystemDemandType);

            ResetTabStop();

            switch (atypeSimpleCondition)
            {
                case SimpleConditionTypeEnum.ElementType:
                    panelElement.BringToFront();
                    // The element type is re-read from the list view model instead of being passed
                    // in, so it reflects any value committed just before this call.
                    ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());

                    break;
                case SimpleConditionTypeEnum.ClockTimeType:
                    SetTabStop(fieldDefinitionControlClockTimeOperator, 1);
                    SetTabStop(fieldDefinitionControlClockTime, 2);
                    panelClockTime.BringToFront();
                    break;
                case SimpleConditionTypeEnum.SystemDemandType:
                    SetTabStop(fieldDefinitionControlSystemDemandOperator, 1);
                    SetTabStop(fieldDefinitionControlSystemDemand, 2);
                    panelSystemDemand.BringToFront();
                    break;
                case SimpleConditionTypeEnum.TimeFromStartType:
                    SetTabStop(fieldDefinitionControlTimeFromStartOperator, 1);
                    SetTabStop(fieldDefinitionControlTimeFromStart, 2);
                    panelTimeFromStart.BringToFront();
                    break;
            }
        }

        /// <summary>
        /// Arranges the element sub-panel for a domain element type. The element selector is made
        /// visible with tab index 0; the type's attribute selector is brought forward with index 1;
        /// the shared operator is rebound to the type's operator list; and the value field for the
        /// attribute read from the list view model is brought forward with index 3. It never
        /// changes the Visible state of the other children, so it can only show fields that are
        /// already visible.
        /// </summary>
        public void ShowConditionElementUIEx(Int32 aintDomainElementType)
        {
            ResetTabStop();

            fieldDefinitionControlConditionElement.Visible = true;
            SetTabStop(fieldDefinitionControlConditionElement, 0);

            // The int is cast directly to DomainElementType. A value that matches no case falls
            // through, leaving only the element selector arranged and tab-enabled.
            switch ((DomainElementType)aintDomainElementType)
            {
                // Pipes and open channels share the pipe attribute list and the
                // "CompareOperatorPipe" operator list.
                case DomainElementType.IdahoPipeElementManager:
                case DomainElementType.Open_Channel:
                    fieldDefinitionControlPipeAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlPipeAttribute, 1);

                    // The operator is rebound only when its current definition differs from the
                    // one looked up here, so laying out the same element kind again does not
                    // reload the control. After rebinding, AdjustFieldDefintionControl and
                    // RefreshControl update its geometry and contents, and its width is set to the
                    // element selector's width so the two inputs line up.
                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPipe"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPipe");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    // The operator occupies its own row (y=48), so bringing it forward matters
                    // only relative to any control that overlaps that row.
                    fieldDefinitionControlOperator.BringToFront();

                    // Pipe status and discharge share the value slot at y=72. The unused one is
                    // sent to back as well as the chosen one being brought forward, and any other
                    // attribute leaves the slot unchanged.
                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPipeAttribute())
                    {
                        case ConditionPipeAttributeEnum.ConditionPipeStatusType:
                            fieldDefinitionControlDischarge.SendToBack();
                            SetTabStop(fieldDefinitionControlPipeStatus, 3);
                            fieldDefinitionControlPipeStatus.BringToFront();
                            break;
                        case ConditionPipeAttributeEnum.PipeDischargeType:
                            fieldDefinitionControlPipeStatus.SendToBack();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            fieldDefinitionControlDischarge.BringToFront();
                            break;
                    }
                    break;
                // Flow control valves offer discharge, headloss coefficient or valve status as the
                // value field, with the "CompareOperatorFCV" operator list.
                case DomainElementType.FCVElementManager:

                    fieldDefinitionControlFCVAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlFCVAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorFCV"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorFCV");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetFCVAttribute())
                    {
                        case ControlConditionFCVAttributeEnum.FCVDischargeType:
                            fieldDefinitionControlDischarge.BringToFront();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            break;

                        case ControlConditionFCVAttributeEnum.HeadlossCoefficient:
                            fieldDefinitionControlHeadlossCoefficient.BringToFront();
                            SetTabStop(fieldDefinitionControlHeadlossCoefficient, 3);
                            break;

                        case ControlConditionFCVAttributeEnum.FCVStatusType:
                            fieldDefinitionControlValveStatus.BringToFront();
                            SetTabStop(fieldDefinitionControlValveStatus, 3);
                            break;
                    }

                    break;

                // General purpose valves offer discharge or their own GPV status field, with the
                // "CompareOperatorGPV" operator list.
                case DomainElementType.GPVElementManager:
                    fieldDefinitionControlGPVAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlGPVAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorGPV"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorGPV");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetGPVAttribute())
                    {
                        case ControlConditionGPVAttributeEnum.GPVDischargeType:
                            fieldDefinitionControlDischarge.BringToFront();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            break;

                        case ControlConditionGPVAttributeEnum.GPVStatusType:
                            fieldDefinitionControlGPVStatus.BringToFront();
                            SetTabStop(fieldDefinitionControlGPVStatus, 3);
                            break;
                    }

                    break;

                // The four junction kinds share the node attribute list and "CompareOperatorNode".
                // Their demand, hydraulic grade and pressure values use the same value controls as
                // the tank cases.
                case DomainElementType.Pattern_Junction:
                case DomainElementType.Demand_Junction:
                case DomainElementType.Base_Flow_Junction:
                case DomainElementType.IdahoJunctionElementManager:
                    fieldDefinitionControlNodeAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlNodeAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorNode"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorNode");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetNodeAttribute())
                    {
                        case NodeAttributeEnum.NodeDemandType:
                            fieldDefinitionControlDemand.BringToFront();
                            SetTabStop(fieldDefinitionControlDemand, 3);
                            break;

                        case NodeAttributeEnum.NodeHydraulicGradeType:
                            fieldDefinitionControlHydraulicGrade.BringToFront();
                            SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                            break;

                        case NodeAttributeEnum.NodePressureType:
                            fieldDefinitionControlPressure.BringToFront();
                            SetTabStop(fieldDefinitionControlPressure, 3);
                            break;

                    }

                    break;

                // Customer meters are laid out exactly like tanks, with the tank attribute list
                // and "CompareOperatorTank". Tanks are the only kind here that can show level,
                // percent full, time to fill or time to drain.
                case DomainElementType.CustomerMeter:
                case DomainElementType.IdahoTankElementManager:
                    fieldDefinitionControlTankAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlTankAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetTankAttribute())
                    {
                        case TankAttributeEnum.TankDemandType:
                            fieldDefinitionControlDemand.BringToFront();
                            SetTabStop(fieldDefinitionControlDemand, 3);
                            break;

                        case TankAttributeEnum.TankHydraulicGradeType:
                            fieldDefinitionControlHydraulicGrade.BringToFront();
                            SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                            break;

                        case TankAttributeEnum.TankPressureType:
                            fieldDefinitionControlPressure.BringToFront();
                            SetTabStop(fieldDefinitionControlPressure, 3);
                            break;

                        case TankAttributeEnum.TankLevelType:
                            fieldDefinitionControlTankLevel.BringToFront();
                            SetTabStop(fieldDefinitionControlTankLevel, 3);
                            break;

                        case TankAttributeEnum.TankPercentFullType:
                            fieldDefinitionControlTankPercentFull.BringToFront();
                            SetTabStop(fieldDefinitionControlTankPercentFull, 3);
                            break;

                        case TankAttributeEnum.TankTimeToDrainType:
                            fieldDefinitionControlTankTimeToDrain.BringToFront();
                            SetTabStop(fieldDefinitionControlTankTimeToDrain, 3);
                            break;

                        case TankAttributeEnum.TankTimeToFillType:
                            fieldDefinitionControlTankTimeToFill.BringToFront();
                            SetTabStop(fieldDefinitionControlTankTimeToFill, 3);
                            break;

                    }

                    break;

                // In this variant hydropneumatic tanks bind the "CompareOperatorTank" operator
                // list; ShowConditionElementUI binds "CompareOperatorHydroTank" for the same type.
                case DomainElementType.HydropneumaticTankElementManager:
                    fieldDefinitionControlHydroTankAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlHydroTankAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetHydroTankAttribute())
                    {
                        case HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                            fieldDefinitionControlHydraulicGrade.BringToFront();
                            SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                            break;

                        case HydroTankAttributeEnum.HydroTankPressureType:
                            fieldDefinitionControlPressure.BringToFront();
                            SetTabStop(fieldDefinitionControlPressure, 3);
                            break;
                    }

                    break;

                // In this variant surge tanks also bind "CompareOperatorTank";
                // ShowConditionElementUI binds "CompareOperatorSurgeTank" instead.
                case DomainElementType.SurgeTank:

                    fieldDefinitionControlSurgeTankAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlSurgeTankAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetSurgeTankAttribute())
                    {
                        case SurgeTankAttributeEnum.SurgeTankDemandType:
                            fieldDefinitionControlDemand.BringToFront();
                            SetTabStop(fieldDefinitionControlDemand, 3);
                            break;

                        case SurgeTankAttributeEnum.SurgeTankHydraulicGradeType:
                            fieldDefinitionControlHydraulicGrade.BringToFront();
                            SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                            break;

                        case SurgeTankAttributeEnum.SurgeTankPressureType:
                            fieldDefinitionControlPressure.BringToFront();
                            SetTabStop(fieldDefinitionControlPressure, 3);
                            break;

                    }

                    break;

                // The three pressure valve kinds share one attribute list. Their setting attribute
                // is entered in the hydraulic grade field, not in a field of its own.
                case DomainElementType.PBVElementManager:
                case DomainElementType.PRVElementManager:
                case DomainElementType.PSVElementManager:
                    fieldDefinitionControlPRVAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlPRVAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPressureValve"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPressureValve");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPressureValveAttribute())
                    {
                        case ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                            fieldDefinitionControlDischarge.BringToFront();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            break;

                        case ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                            fieldDefinitionControlHydraulicGrade.BringToFront();
                            SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                            break;

                        case ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                            fieldDefinitionControlValveStatus.BringToFront();
                            SetTabStop(fieldDefinitionControlValveStatus, 3);
                            break;
                    }

                    break;

                // Pump setting is entered in the relative speed factor field. Status and discharge
                // use the pump status and shared discharge fields.
                case DomainElementType.PumpElementManager:
                    fieldDefinitionControlPumpAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlPumpAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPump"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPump");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPumpAttribute())
                    {
                        case ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                            fieldDefinitionControlRelativeSpeedFactor.BringToFront();
                            SetTabStop(fieldDefinitionControlRelativeSpeedFactor, 3);
                            break;

                        case ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                            fieldDefinitionControlPumpStatus.BringToFront();
                            SetTabStop(fieldDefinitionControlPumpStatus, 3);
                            break;
                        case ControlConditionPumpAttributeEnum.PumpDischargeType:
                            fieldDefinitionControlDischarge.BringToFront();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            break;
                    }

                    break;

                // TCV setting is entered in the headloss coefficient field, the same control FCVs
                // use for their headloss coefficient attribute.
                case DomainElementType.TCVElementManager:

                    fieldDefinitionControlTCVAttribute.BringToFront();
                    SetTabStop(fieldDefinitionControlTCVAttribute, 1);

                    if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTCV"))
                    {
                        fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTCV");
                        AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                        RefreshControl(fieldDefinitionControlOperator);
                        fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                        SetTabStop(fieldDefinitionControlOperator, 2);
                    }

                    fieldDefinitionControlOperator.BringToFront();

                    switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetTCVAttribute())
                    {
                        case ControlConditionTCVAttributeEnum.TCVDischargeType:
                            fieldDefinitionControlDischarge.BringToFront();
                            SetTabStop(fieldDefinitionControlDischarge, 3);
                            break;

                        case ControlConditionTCVAttributeEnum.TCVSettingType:
                            fieldDefinitionControlHeadlossCoefficient.BringToFront();
                            SetTabStop(fieldDefinitionControlHeadlossCoefficient, 3);
                            break;

                        case ControlConditionTCVAttributeEnum.TCVStatusType:
                            fieldDefinitionControlValveStatus.BringToFront();
                            SetTabStop(fieldDefinitionControlValveStatus, 3);
                            break;
                    }

                    break;

            }
        }

        /// <summary>
        /// Same arrangement as ShowConditionElementUIEx, with two differences. It first sets every
        /// child of panelElement visible when the element type is above 0 and hidden otherwise, so
        /// z-order alone then decides what shows in each overlapping slot. It also arranges the
        /// fields only while panelElement is visible. Hydropneumatic and surge tanks bind their own
        /// operator lists here.
        /// </summary>
        public void ShowConditionElementUI(Int32 aintDomainElementType)
        {
            ResetTabStop();

            // For a type of 0 or below every child is hidden. The element selector is made visible
            // again straight afterwards so the user can still pick an element.
            foreach (Control control in panelElement.Controls)
            {
                control.Visible = (aintDomainElementType > 0);
            }

            fieldDefinitionControlConditionElement.Visible = true;
            SetTabStop(fieldDefinitionControlConditionElement, 0);

            // In WinForms, Visible reads false when any ancestor is hidden, so nothing is arranged
            // while the element sub-panel or the simple layout is not shown.
            if (panelElement.Visible)
            {

                switch ((DomainElementType)aintDomainElementType)
                {
                    case DomainElementType.IdahoPipeElementManager:
                    case DomainElementType.Open_Channel:
                        fieldDefinitionControlPipeAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlPipeAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPipe"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPipe");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPipeAttribute())
                        {
                            case ConditionPipeAttributeEnum.ConditionPipeStatusType:
                                fieldDefinitionControlDischarge.SendToBack();
                                SetTabStop(fieldDefinitionControlPipeStatus, 3);
                                fieldDefinitionControlPipeStatus.BringToFront();
                                break;
                            case ConditionPipeAttributeEnum.PipeDischargeType:
                                fieldDefinitionControlPipeStatus.SendToBack();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                fieldDefinitionControlDischarge.BringToFront();
                                break;
                        }
                        break;
                    case DomainElementType.FCVElementManager:

                        fieldDefinitionControlFCVAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlFCVAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorFCV"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorFCV");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetFCVAttribute())
                        {
                            case ControlConditionFCVAttributeEnum.FCVDischargeType:
                                fieldDefinitionControlDischarge.BringToFront();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                break;

                            case ControlConditionFCVAttributeEnum.HeadlossCoefficient:
                                fieldDefinitionControlHeadlossCoefficient.BringToFront();                                
                                SetTabStop(fieldDefinitionControlHeadlossCoefficient, 3);
                                break;

                            case ControlConditionFCVAttributeEnum.FCVStatusType:
                                fieldDefinitionControlValveStatus.BringToFront();
                                SetTabStop(fieldDefinitionControlValveStatus, 3);
                                break;
                        }

                        break;

                    case DomainElementType.GPVElementManager:
                        fieldDefinitionControlGPVAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlGPVAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorGPV"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorGPV");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetGPVAttribute())
                        {
                            case ControlConditionGPVAttributeEnum.GPVDischargeType:
                                fieldDefinitionControlDischarge.BringToFront();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                break;

                            case ControlConditionGPVAttributeEnum.GPVStatusType:
                                fieldDefinitionControlGPVStatus.BringToFront();
                                SetTabStop(fieldDefinitionControlGPVStatus, 3);
                                break;
                        }

                        break;

                    case DomainElementType.Pattern_Junction:
                    case DomainElementType.Demand_Junction:
                    case DomainElementType.Base_Flow_Junction:
                    case DomainElementType.IdahoJunctionElementManager:
                        fieldDefinitionControlNodeAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlNodeAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorNode"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorNode");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetNodeAttribute())
                        {
                            case NodeAttributeEnum.NodeDemandType:
                                fieldDefinitionControlDemand.BringToFront();
                                SetTabStop(fieldDefinitionControlDemand, 3);
                                break;

                            case NodeAttributeEnum.NodeHydraulicGradeType:
                                fieldDefinitionControlHydraulicGrade.BringToFront();
                                SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                                break;

                            case NodeAttributeEnum.NodePressureType:
                                fieldDefinitionControlPressure.BringToFront();
                                SetTabStop(fieldDefinitionControlPressure, 3);
                                break;

                        }

                        break;

                    case DomainElementType.CustomerMeter:
                    case DomainElementType.IdahoTankElementManager:
                        fieldDefinitionControlTankAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlTankAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTank");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetTankAttribute())
                        {
                            case TankAttributeEnum.TankDemandType:
                                fieldDefinitionControlDemand.BringToFront();
                                SetTabStop(fieldDefinitionControlDemand, 3);
                                break;

                            case TankAttributeEnum.TankHydraulicGradeType:
                                fieldDefinitionControlHydraulicGrade.BringToFront();
                                SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                                break;

                            case TankAttributeEnum.TankPressureType:
                                fieldDefinitionControlPressure.BringToFront();
                                SetTabStop(fieldDefinitionControlPressure, 3);
                                break;

                            case TankAttributeEnum.TankLevelType:
                                fieldDefinitionControlTankLevel.BringToFront();
                                SetTabStop(fieldDefinitionControlTankLevel, 3);
                                break;

                            case TankAttributeEnum.TankPercentFullType:
                                fieldDefinitionControlTankPercentFull.BringToFront();
                                SetTabStop(fieldDefinitionControlTankPercentFull, 3);
                                break;

                            case TankAttributeEnum.TankTimeToDrainType:
                                fieldDefinitionControlTankTimeToDrain.BringToFront();
                                SetTabStop(fieldDefinitionControlTankTimeToDrain, 3);
                                break;

                            case TankAttributeEnum.TankTimeToFillType:
                                fieldDefinitionControlTankTimeToFill.BringToFront();
                                SetTabStop(fieldDefinitionControlTankTimeToFill, 3);
                                break;

                        }

                        break;

                    // Hydropneumatic tanks use "CompareOperatorHydroTank" here and offer only
                    // hydraulic grade or pressure as the value.
                    case DomainElementType.HydropneumaticTankElementManager:
                        fieldDefinitionControlHydroTankAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlHydroTankAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorHydroTank"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorHydroTank");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetHydroTankAttribute())
                        {
                            case HydroTankAttributeEnum.HydroTankHydraulicGradeType:
                                fieldDefinitionControlHydraulicGrade.BringToFront();
                                SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                                break;

                            case HydroTankAttributeEnum.HydroTankPressureType:
                                fieldDefinitionControlPressure.BringToFront();
                                SetTabStop(fieldDefinitionControlPressure, 3);
                                break;
                        }

                        break;

                    // Surge tanks use "CompareOperatorSurgeTank" here and offer hydraulic grade,
                    // pressure or demand.
                    case DomainElementType.SurgeTank:

                        fieldDefinitionControlSurgeTankAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlSurgeTankAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorSurgeTank"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorSurgeTank");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetSurgeTankAttribute())
                        {
                            case SurgeTankAttributeEnum.SurgeTankHydraulicGradeType:
                                fieldDefinitionControlHydraulicGrade.BringToFront();
                                SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                                break;

                            case SurgeTankAttributeEnum.SurgeTankPressureType:
                                fieldDefinitionControlPressure.BringToFront();
                                SetTabStop(fieldDefinitionControlPressure, 3);
                                break;
                            case SurgeTankAttributeEnum.SurgeTankDemandType:
                                fieldDefinitionControlDemand.BringToFront();
                                SetTabStop(fieldDefinitionControlDemand, 3);
                                break;
                        }

                        break;

                    case DomainElementType.PBVElementManager:
                    case DomainElementType.PRVElementManager:
                    case DomainElementType.PSVElementManager:
                        fieldDefinitionControlPRVAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlPRVAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPressureValve"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPressureValve");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPressureValveAttribute())
                        {
                            case ControlConditionPressureValveAttributeEnum.PressureValveDischargeType:
                                fieldDefinitionControlDischarge.BringToFront();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                break;

                            case ControlConditionPressureValveAttributeEnum.PressureValveSettingType:
                                fieldDefinitionControlHydraulicGrade.BringToFront();
                                SetTabStop(fieldDefinitionControlHydraulicGrade, 3);
                                break;

                            case ControlConditionPressureValveAttributeEnum.PressureValveStatusType:
                                fieldDefinitionControlValveStatus.BringToFront();
                                SetTabStop(fieldDefinitionControlValveStatus, 3);
                                break;
                        }

                        break;

                    case DomainElementType.PumpElementManager:
                        fieldDefinitionControlPumpAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlPumpAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPump"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorPump");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetPumpAttribute())
                        {
                            case ControlConditionPumpAttributeEnum.ConditionPumpSettingType:
                                fieldDefinitionControlRelativeSpeedFactor.BringToFront();
                                SetTabStop(fieldDefinitionControlRelativeSpeedFactor, 3);
                                break;

                            case ControlConditionPumpAttributeEnum.ConditionPumpStatusType:
                                fieldDefinitionControlPumpStatus.BringToFront();
                                SetTabStop(fieldDefinitionControlPumpStatus, 3);
                                break;
                            case ControlConditionPumpAttributeEnum.PumpDischargeType:
                                fieldDefinitionControlDischarge.BringToFront();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                break;
                        }

                        break;
                    case DomainElementType.TCVElementManager:

                        fieldDefinitionControlTCVAttribute.BringToFront();
                        SetTabStop(fieldDefinitionControlTCVAttribute, 1);

                        if (fieldDefinitionControlOperator.FieldDefinition != ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTCV"))
                        {
                            fieldDefinitionControlOperator.FieldDefinition = ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTCV");
                            AdjustFieldDefintionControl(fieldDefinitionControlOperator);
                            RefreshControl(fieldDefinitionControlOperator);
                            fieldDefinitionControlOperator.ActiveInputControl.Width = fieldDefinitionControlConditionElement.ActiveInputControl.Width;
                            SetTabStop(fieldDefinitionControlOperator, 2);
                        }

                        fieldDefinitionControlOperator.BringToFront();

                        switch (ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetTCVAttribute())
                        {
                            case ControlConditionTCVAttributeEnum.TCVDischargeType:
                                fieldDefinitionControlDischarge.BringToFront();
                                SetTabStop(fieldDefinitionControlDischarge, 3);
                                break;

                            case ControlConditionTCVAttributeEnum.TCVSettingType:
                                fieldDefinitionControlHeadlossCoefficient.BringToFront();
                                SetTabStop(fieldDefinitionControlHeadlossCoefficient, 3);
                                break;

                            case ControlConditionTCVAttributeEnum.TCVStatusType:
                                fieldDefinitionControlValveStatus.BringToFront();
                                SetTabStop(fieldDefinitionControlValveStatus, 3);
                                break;
                        }

                        break;

                }
            }
        }

        /// <summary>
        /// Sets the grid model's position to -1, an index before any row, and then runs the grid's
        /// leave handling, so the grid no longer has a current row.
        /// </summary>
        public void RefreshConditions()
        {
            collectionFieldDefinitionControlComposite.CollectionTableModel.Position = -1;
            collectionFieldDefinitionControlComposite.HandleLeave();
        }

        #endregion INTERFACE

        #region PROPERTIES

        /// <summary>
        /// Set by the host. While it is true, rebinding the operator control reapplies the geometry
        /// stored by AdjustInputControls.
        /// </summary>
        public bool IsControlEditing
        {
            get
            {
                return this.m_boolIsControlEditing;
            }
            set
            {
                m_boolIsControlEditing = value;
            }
        }

        /// <summary>
        /// Public so a host can ask the next RefreshBoundControls call to rebind the composite grid
        /// as well.
        /// </summary>
        public bool RefreshCollection
        {
            get
            {
                return m_boolRefreshCollection;
            }
            set
            {
                m_boolRefreshCollection = value;
            }
        }

        #region Flicker stuff

        public bool IsBinding
        {
            get
            {
                return m_boolIsBinding;
            }
            set
            {
                m_boolIsBinding = value;
            }
        }

        /// <summary>
        /// Read-only view of the re-entrancy flag. It is true while a summary refresh or a guarded
        /// commit in this control is running.
        /// </summary>
        public bool IsRefreshing
        {
            get
            {
                return m_boolIsRefreshing;
            }
        }
        #endregion

        #endregion PROPERTIES

        #region SYROFENUSERCONTROL

        /// <summary>
        /// Binds each field control to the editor model's field definition of the given name. The
        /// operator starts on the generic "CompareOperator" list and the element layouts swap it
        /// later. The collection definition is cast explicitly, so that name must resolve to a
        /// CollectionDomainFieldDefinition or the cast throws. The grid is then forced to rebind,
        /// whole-grid editing is switched off, and CustomInitializeControls sizes the now-bound
        /// inputs.
        /// </summary>
        protected override void InitializeBindings()
        {
            fieldDefintiionControlConditionType.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("SimpleConditionType");
            fieldDefinitionControlConditionElement.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_Element");
            fieldDefinitionControlFCVAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionFCVAttribute");
            fieldDefinitionControlGPVAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionGPVAttribute");
            fieldDefinitionControlNodeAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("NodeAttribute");
            fieldDefinitionControlPipeAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionPipeAttribute");
            fieldDefinitionControlPRVAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPressureValveAttribute");
            fieldDefinitionControlPumpAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPumpAttribute");
            fieldDefinitionControlTankAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("TankAttribute");
            fieldDefinitionControlHydroTankAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("HydroTankAttribute");
            fieldDefinitionControlSurgeTankAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("SurgeTankAttribute");
            fieldDefinitionControlTCVAttribute.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionTCVAttribute");
            fieldDefinitionControlOperator.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperator");
            fieldDefinitionControlSystemDemandOperator.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorSystemDemand");
            fieldDefinitionControlTimeFromStartOperator.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorTimeFromStart");
            fieldDefinitionControlClockTimeOperator.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("CompareOperatorClockTime");
            fieldDefinitionControlPumpStatus.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPumpStatus");
            fieldDefinitionControlPipeStatus.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPipeStatus");
            fieldDefinitionControlGPVStatus.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionGPVStatus");
            fieldDefinitionControlValveStatus.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionValveStatus");
            fieldDefinitionControlClockTime.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ClockTimeType_ClockTime");
            fieldDefinitionControlTimeFromStart.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("TimeFromStartType_TimeFromStart");
            fieldDefinitionControlSystemDemand.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("SystemDemandType_SystemDemand");
            fieldDefinitionControlDemand.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_Demand");
            fieldDefinitionControlHydraulicGrade.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_HydraulicGrade");
            fieldDefinitionControlPressure.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_Pressure");
            fieldDefinitionControlTankLevel.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_TankLevel");
            fieldDefinitionControlTankTimeToFill.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_TankTimeToFill");
            fieldDefinitionControlTankTimeToDrain.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_TankTimeToDrain");
            fieldDefinitionControlTankPercentFull.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_TankPercentFull");
            fieldDefinitionControlDischarge.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_Discharge");
            fieldDefinitionControlHeadlossCoefficient.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_HeadlossCoefficient");
            fieldDefinitionControlRelativeSpeedFactor.FieldDefinition = this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_RelativeSpeedFactor");
            // The grid receives its definition here and is rebound on the next line; DisposeEvents
            // sets the same property back to null.
            this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionCollection");
            this.collectionFieldDefinitionControlComposite.ForceRefreshBindings();
            collectionFieldDefinitionControlComposite.FlexGridControl.AllowGlobalEdit = false;

            // Runs after all the bindings are in place, because its sizing reads the inputs of the
            // bound controls.
            CustomInitializeControls();
        }

        /// <summary>
        /// Wires model, grid and field events. The ValueSet subscriptions dereference each
        /// control's FieldDefinition, so InitializeBindings must already have run. Numeric element
        /// values go to ElementTypeAttribute_ValueSet, which commits without a guard. System
        /// demand, time from start and clock time go to
        /// ControlConditionTabPageUserControl_ValueSet, which is guarded by the re-entrancy flag.
        /// </summary>
        protected override void InitializeEvents()
        {
            this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.ItemsChanged += new ItemsChangedEventHandler(ControlConditionEditorModel_ItemsChanged);
            this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.FormatChanged += new FormatChangeHandler(ControlConditionEditorModel_FormatChanged);

            // The handler is attached to the grid's table model, not to the grid control; the
            // ItemsChanged subscription on the next line is on the control itself.
            this.collectionFieldDefinitionControlComposite.CollectionTableModel.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlComposite_PositionChanged);
            this.collectionFieldDefinitionControlComposite.ItemsChanged += new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);

            this.fieldDefinitionControlDemand.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlHydraulicGrade.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlPressure.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlTankLevel.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlTankTimeToFill.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlTankTimeToDrain.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlTankPercentFull.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlDischarge.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlHeadlossCoefficient.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlRelativeSpeedFactor.FieldDefinition.ValueSet += new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            this.fieldDefinitionControlSystemDemand.FieldDefinition.ValueSet += new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);
            this.fieldDefinitionControlTimeFromStart.FieldDefinition.ValueSet += new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);
            this.fieldDefinitionControlClockTime.FieldDefinition.ValueSet += new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);

        }

        /// <summary>
        /// Mirrors InitializeEvents. The editor model handlers are detached only while the list
        /// view model is not yet disposed. Each ValueSet handler is detached only when its control
        /// still has a definition, so this also runs safely when bindings were never made. Removing
        /// with a new delegate works because delegates with the same target and method compare
        /// equal.
        /// </summary>
        protected override void DisposeEvents()
        {
            if (!ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.IsDisposed)
            {
                ControlConditionEditorUserControlModel.ControlConditionEditorModel.ItemsChanged -= new ItemsChangedEventHandler(ControlConditionEditorModel_ItemsChanged);
                ControlConditionEditorUserControlModel.ControlConditionEditorModel.FormatChanged -= new FormatChangeHandler(ControlConditionEditorModel_FormatChanged);
            }

            this.collectionFieldDefinitionControlComposite.CollectionTableModel.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlComposite_PositionChanged);
            this.collectionFieldDefinitionControlComposite.ItemsChanged -= new ItemsChangedEventHandler(CollectionTableModel_ItemsChanged);

            if (fieldDefinitionControlDemand.FieldDefinition != null)
            {
                this.fieldDefinitionControlDemand.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlHydraulicGrade.FieldDefinition != null)
            {
                this.fieldDefinitionControlHydraulicGrade.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlPressure.FieldDefinition != null)
            {
                this.fieldDefinitionControlPressure.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlTankLevel.FieldDefinition != null)
            {
                this.fieldDefinitionControlTankLevel.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlTankTimeToFill.FieldDefinition != null)
            {
                this.fieldDefinitionControlTankTimeToFill.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlTankTimeToDrain.FieldDefinition != null)
            {
                this.fieldDefinitionControlTankTimeToDrain.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlTankPercentFull.FieldDefinition != null)
            {
                this.fieldDefinitionControlTankPercentFull.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlDischarge.FieldDefinition != null)
            {
                this.fieldDefinitionControlDischarge.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlHeadlossCoefficient.FieldDefinition != null)
            {
                this.fieldDefinitionControlHeadlossCoefficient.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlRelativeSpeedFactor.FieldDefinition != null)
            {
                this.fieldDefinitionControlRelativeSpeedFactor.FieldDefinition.ValueSet -= new System.EventHandler(this.ElementTypeAttribute_ValueSet);
            }
            if (fieldDefinitionControlSystemDemand.FieldDefinition != null)
            {
                this.fieldDefinitionControlSystemDemand.FieldDefinition.ValueSet -= new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);
            }
            if (fieldDefinitionControlTimeFromStart.FieldDefinition != null)
            {
                this.fieldDefinitionControlTimeFromStart.FieldDefinition.ValueSet -= new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);
            }
            if (fieldDefinitionControlClockTime.FieldDefinition != null)
            {
                this.fieldDefinitionControlClockTime.FieldDefinition.ValueSet -= new System.EventHandler(this.ControlConditionTabPageUserControl_ValueSet);
            }

            // Clearing the grid's collection definition is the last step, after all handlers that
            // read through the grid model have been removed.
            this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = null;
        }

        /// <summary>
        /// The button tooltips are fetched from the current TextManager by key, so they are set in
        /// code rather than in the designer.
        /// </summary>
        protected override void InitializeText()
        {
            toolBarButtonConditionCompositeInsert.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
            toolBarButtonConditionCompositeDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
        }

        /// <summary>
        /// Builds a five-icon list for the toolbar. Insert uses index 0 ("new") and Delete index 1
        /// ("delete"), so the order of the Add calls must match those indices.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList il = new ImageList();
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["refresh"]);
            il.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
            toolBarConditionComposite.ImageList = il;

            toolBarButtonConditionCompositeInsert.ImageIndex = 0;
            toolBarButtonConditionCompositeDelete.ImageIndex = 1;
        }

        /// <summary>
        /// Refreshes every visible field and notes control under this control, then rebinds the
        /// composite grid only when RefreshCollection is set, so most refreshes leave the grid as
        /// it is.
        /// </summary>
        protected override void RefreshBoundControls()
        {

            this.RefreshControls(this, false);

            if (RefreshCollection)
            {
                collectionFieldDefinitionControlComposite.ForceRefreshBindings();
            }
        }
        
        /// <summary>
        /// Refreshes only visible fields whose definitions are unitized. The format-change handler
        /// uses it so fields without units are not reloaded.
        /// </summary>
        private void RefreshUnitizedFields()
        {
            RefreshControls(this, true);
        }

        /// <summary>
        /// Sizes the two selectors once, scaled by ScaleFactor. Their input width is 131.25 ×
        /// ScaleFactor rounded by Convert.ToInt32, so a factor of 1.0 gives 131 and 2.0 gives 262,
        /// because 262.5 rounds to the even integer. The element selector's two extra buttons lose
        /// their text and get 12x12 icons. SetupPanelControls then copies the element selector's
        /// geometry to the other field controls.
        /// </summary>
        private void CustomInitializeControls()
        {
            if (CustomSizeControls)
            {
                this.fieldDefintiionControlConditionType.ActiveInputControl.Width = Convert.ToInt32(this.ScaleFactor * 131.25);
                // The first extra button sits a scaled 6 px right of the input. At ScaleFactor 1.0
                // with an input left of 100, that is 100 + 131 + 6 = 237.
                this.fieldDefintiionControlConditionType.ExtraEditButton.Left = fieldDefintiionControlConditionType.ActiveInputControl.Left + fieldDefintiionControlConditionType.ActiveInputControl.Width + Convert.ToInt32(this.ScaleFactor * 6);
                this.fieldDefinitionControlConditionElement.ActiveInputControl.Width = Convert.ToInt32(this.ScaleFactor * 131.25);
                this.fieldDefinitionControlConditionElement.ExtraEditButton.Left = fieldDefinitionControlConditionElement.ActiveInputControl.Left + fieldDefinitionControlConditionElement.ActiveInputControl.Width + Convert.ToInt32(this.ScaleFactor * 6);
                this.fieldDefinitionControlConditionElement.ExtraEditButton.Text = String.Empty;
                this.fieldDefinitionControlConditionElement.ExtraEditButton.FlatStyle = FlatStyle.Standard;
                // The second button is placed 6 unscaled pixels after the first button's right
                // edge, so its spacing does not grow with ScaleFactor.
                this.fieldDefinitionControlConditionElement.ExtraEditButton2.Left = fieldDefinitionControlConditionElement.ExtraEditButton.Left + fieldDefinitionControlConditionElement.ExtraEditButton.Width + 6;
                this.fieldDefinitionControlConditionElement.ExtraEditButton2.Text = String.Empty;
                this.fieldDefinitionControlConditionElement.ExtraEditButton2.FlatStyle = FlatStyle.Standard;

                // The images are resized to 12x12 to match the list's ImageSize before they are
                // added.
                ImageList theButtonImages = new ImageList();
                theButtonImages.ImageSize = new Size(12, 12);
                theButtonImages.Images.Add(new Icon((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find12"], new Size(12, 12)));
                theButtonImages.Images.Add(new Icon((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectbyelement12"], new Size(12, 12)));

                fieldDefinitionControlConditionElement.ExtraEditButton.ImageList = theButtonImages;
                // ExtraEditButton shows list index 1 and ExtraEditButton2 index 0, so changing the
                // order of the Add calls above swaps the two buttons' icons.
                fieldDefinitionControlConditionElement.ExtraEditButton.ImageIndex = 1;
                fieldDefinitionControlConditionElement.ExtraEditButton.ImageAlign = ContentAlignment.MiddleCenter;

                fieldDefinitionControlConditionElement.ExtraEditButton2.ImageList = theButtonImages;
                fieldDefinitionControlConditionElement.ExtraEditButton2.ImageIndex = 0;
                fieldDefinitionControlConditionElement.ExtraEditButton2.ImageAlign = ContentAlignment.MiddleCenter;


                // The width passed on is the scaled width just assigned, so every other field
                // control gets the scaled width as well.
                SetupPanelControls(this, fieldDefinitionControlConditionElement.ActiveInputControl.Width, fieldDefinitionControlConditionElement.ActiveInputControl.Left, fieldDefinitionControlConditionElement.FieldLabel.Width, fieldDefinitionControlConditionElement.UnitLabel.Left);

                // Cleared only after everything else has been applied, so an exception part-way
                // through would leave the flag set and the sizing would run again on the next
                // call.
                CustomSizeControls = false;
            }
        }

        /// <summary>
        /// Walks the control tree depth-first, descending only into Panels, and applies the
        /// template geometry to every FieldDefinitionControl except the element selector, which is
        /// matched by Name. The condition type selector in panelSimple is included, so it takes the
        /// template's label width too. Controls inside containers other than Panels are not
        /// visited.
        /// </summary>
        private void SetupPanelControls(Control parentCtrl, int activeInputControlwidth, int activeInputControlLeft, int fieldLabelWidth, int unitLabelLeft)
        {
            for (int i = 0; i < parentCtrl.Controls.Count; i++)
            {
                Control ctrl = parentCtrl.Controls[i];
                if (ctrl is Panel)
                {
                    SetupPanelControls(ctrl, activeInputControlwidth, activeInputControlLeft, fieldLabelWidth, unitLabelLeft);
                }
                else if (ctrl is FieldDefinitionControl && ctrl.Name != fieldDefinitionControlConditionElement.Name)
                {
                    SetupFieldDefinition((FieldDefinitionControl)ctrl, activeInputControlwidth, activeInputControlLeft, fieldLabelWidth, unitLabelLeft);
                }
            }
        }

        /// <summary>
        /// Copies the input width, label width and input left, then puts both the unit label and
        /// the first extra button 6 px past the input's right edge. With left 100 and width 131,
        /// both land at 237. The unit label is brought to the front, so it is drawn over the button
        /// at that position.
        /// </summary>
        private void SetupFieldDefinition(FieldDefinitionControl fdc, int activeInputControlwidth, int activeInputControlLeft, int fieldLabelWidth, int unitLabelLeft)
        {

            fdc.ActiveInputControl.Width = activeInputControlwidth;
            fdc.FieldLabel.Width = fieldLabelWidth;
            fdc.ActiveInputControl.Left = activeInputControlLeft;
            fdc.UnitLabel.Left = fdc.ActiveInputControl.Left + fdc.ActiveInputControl.Width + 6;
            fdc.ExtraEditButton.Left = fdc.ActiveInputControl.Left + fdc.ActiveInputControl.Width + 6;
            fdc.UnitLabel.BringToFront();

        }

        /// <summary>
        /// Field controls inside the nested panels are visited as well. The condition type
        /// selector keeps its tab stop.
        /// </summary>
        private void ResetTabStop()
        {
            ResetTabStop(this);
        }

        /// <summary>
        /// Recurses into Panels and clears TabStop on each FieldDefinitionControl and on its inner
        /// input. ControlFilterToolbarControl instances and the condition type selector are
        /// skipped. SetTabStop re-enables the fields a layout needs.
        /// </summary>
        private void ResetTabStop(Control parentCtrl)
        {
            foreach (Control ctrl in parentCtrl.Controls)
            {
                // The Panel test comes first, so a Panel is only recursed into and never has its
                // own TabStop changed.
                if (ctrl is Panel)
                {
                    ResetTabStop(ctrl);
                }
                else if (!(ctrl is ControlFilterToolbarControl) && ctrl is FieldDefinitionControl && ctrl != fieldDefintiionControlConditionType)
                {
                    ctrl.TabStop = false;
                    ((FieldDefinitionControl)ctrl).ActiveInputControl.TabStop = false;
                }

            }
        }

        /// <summary>
        /// Sets TabStop on both the wrapper and its inner input, because ResetTabStop clears both.
        /// TabIndex orders the control only among its siblings in the same panel.
        /// </summary>
        private void SetTabStop(FieldDefinitionControl acontrol, int tabIndex)
        {
            acontrol.TabStop = true;
            acontrol.ActiveInputControl.TabStop = true;
            acontrol.TabIndex = tabIndex;
        }

        /// <summary>
        /// Full refresh of one control, not limited to unitized fields.
        /// </summary>
        private void RefreshControl(FieldDefinitionControl afieldDefinitionControl)
        {
            RefreshControl(afieldDefinitionControl, false);
        }

        /// <summary>
        /// Hidden controls are skipped, so only what the user can see is reloaded. When
        /// unitizedOnly is set, controls whose definition is not an IUnitizedFieldDefinition are
        /// skipped as well; a null definition also fails that test.
        /// </summary>
        private void RefreshControl(FieldDefinitionControl afieldDefinitionControl, bool unitizedOnly)
        {
            if (afieldDefinitionControl.Visible)
            {
                if (unitizedOnly && !(afieldDefinitionControl.FieldDefinition is IUnitizedFieldDefinition))
                {
                    return;
                }
                afieldDefinitionControl.RefreshControls();
            }
        }

        /// <summary>
        /// Notes controls have no unit filter, so a visible one is refreshed even during a
        /// unitized-only pass.
        /// </summary>
        private void RefreshControl(NotesFieldDefinitionControl anotesFieldDefinitionControl)
        {
            if (anotesFieldDefinitionControl.Visible)
            {
                anotesFieldDefinitionControl.RefreshControls();
            }
        }

        /// <summary>
        /// Depth-first over every child. Field and notes controls are refreshed first and then
        /// descended into like any other child. A ControlFilterToolbarControl and everything under
        /// it is skipped.
        /// </summary>
        private void RefreshControls(Control acontrol, bool unitizedOnly)
        {
            foreach (Control control in acontrol.Controls)
            {
                if (!(control is ControlFilterToolbarControl))
                {
                    if (control is FieldDefinitionControl)
                    {
                        RefreshControl((FieldDefinitionControl)control, unitizedOnly);
                    }
                    else if (control is NotesFieldDefinitionControl)
                    {
                        RefreshControl((NotesFieldDefinitionControl)control);
                    }
                    RefreshControls(control, unitizedOnly);
                }
            }
        }

        /// <summary>
        /// Default overload; it asks for a full summary refresh.
        /// </summary>
        private void RefreshFromComboBox(String astringFieldName, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox(astringFieldName, e, true);
        }

        /// <summary>
        /// Writes the committed combo value into the named model field, then refreshes the summary.
        /// The names used here are model field names and need not match the binding names in
        /// InitializeBindings: the element selector is bound to "ElementType_Element" but written
        /// as "ControlConditionElementType".
        /// </summary>
        private void RefreshFromComboBox(String astringFieldName, ComboSelectionCommittedEventArgs e, bool refresh)
        {
            this.ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.SetField(astringFieldName, e.Value);
            OnSummaryRefreshed(refresh);
        }

        /// <summary>
        /// Raises ItemsChanged only when a handler is attached; with no subscribers the change is
        /// dropped.
        /// </summary>
        private void OnItemsChanged(ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(this, e);
            }
        }

        private void OnSummaryRefreshed()
        {
            OnSummaryRefreshed(true);    
        }

        /// <summary>
        /// Does nothing when SummaryRefreshed has no subscribers, so in that case the model's
        /// summary is not rebuilt either. Otherwise it sets the re-entrancy flag, asks the model to
        /// refresh its summary, raises the event, and clears the flag in finally. Because the flag
        /// is not counted, a caller that set it beforehand finds it cleared when this returns.
        /// </summary>
        private void OnSummaryRefreshed(bool refresh)
        {
            if (this.SummaryRefreshed != null)
            {
                m_boolIsRefreshing = true;
                try
                {
                    // The model's summary is rebuilt before the event fires, so subscribers read
                    // the updated summary.
                    ControlConditionEditorUserControlModel.ControlConditionEditorModel.RefreshSummary(refresh);
                    this.SummaryRefreshed(this, EventArgs.Empty);
                }
                finally
                {
                    m_boolIsRefreshing = false;
                }
            }
        }      

        /// <summary>
        /// Puts the definition's label on the input, the field label and the unit label. The labels
        /// of the first and second extra edit commands go on the two extra buttons, if those
        /// commands exist. With one command only the first button gets a tooltip, and an unbound
        /// control gets none.
        /// </summary>
        private void SetToolTip(FieldDefinitionControl control)
        {
            if (control.FieldDefinition != null)
            {
                toolTipCondition.SetToolTip(control.ActiveInputControl, control.FieldDefinition.Label);
                toolTipCondition.SetToolTip(control.FieldLabel, control.FieldDefinition.Label);
                toolTipCondition.SetToolTip(control.UnitLabel, control.FieldDefinition.Label);
                if (control.FieldDefinition.ExtraEditCommands.Count > 0)
                {
                    toolTipCondition.SetToolTip(control.ExtraEditButton, control.FieldDefinition.ExtraEditCommands[0].Label);
                    if (control.FieldDefinition.ExtraEditCommands.Count > 1)
                    {
                        toolTipCondition.SetToolTip(control.ExtraEditButton2, control.FieldDefinition.ExtraEditCommands[1].Label);
                    }
                }
            }
        }

        

        #endregion SYROFENUSERCONTROL

        #region PRIVATE PROPERTIES

        /// <summary>
        /// Casts UserControlModel with as, so it returns null when the model is missing or of
        /// another type, and the caller's next member access then throws.
        /// </summary>
        private Syrofen.Water.Forms.Application.Components.LogicalControls.ControlConditionEditorUserControlModel ControlConditionEditorUserControlModel
        {
            get { return this.UserControlModel as Syrofen.Water.Forms.Application.Components.LogicalControls.ControlConditionEditorUserControlModel; }
        }  

        #endregion PRIVATE PROPERTIES

        #region PRIVATE PROPERTIES

        /// <summary>
        /// One-shot flag consumed by CustomInitializeControls.
        /// </summary>
        private bool CustomSizeControls
        {
            get
            {
                return m_boolCustomSizeControls;
            }
            set
            {
                m_boolCustomSizeControls = value;
            }
        }

        private int ActiveInputControlLeft
        {
            get { return m_intActiveInputControlLeft; }
        }

        private int ActiveInputControlWidth
        {
            get { return m_intActiveInputControlWidth; }
        }

        private int ExtraEditButtonLeft
        {
            get { return m_intExtraEditButtonLeft; }
        }

        private int ExtraEditButton2Left
        {
            get { return m_intExtraEditButton2Left; }
        }

        #endregion PRIVATE PROPERTIES


        #region EVENTS

        /// <summary>
        /// Moving to another grid row refreshes the summary in full. This handler has no
        /// re-entrancy check.
        /// </summary>
        private void collectionFieldDefinitionControlComposite_PositionChanged(object aobject, PositionEventArgs apea)
        {
            OnSummaryRefreshed(true);
        }

        private void CollectionTableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            // Delete follows the row count on every change, including changes raised during a
            // refresh.
            toolBarButtonConditionCompositeDelete.Enabled = collectionFieldDefinitionControlComposite.CollectionTableModel.Count > 0;
            // Only AddNew is acted on, and only outside a refresh. The new row is committed in the
            // grid model, the grid's leave handling runs, the editor model commits and the summary
            // refreshes. The flag stops the changes these steps raise from re-entering.
            if (!m_boolIsRefreshing)
            {
                m_boolIsRefreshing = true;
                try
                {
                    switch (e.ItemChangeType)
                    {
                        case ItemChangeType.AddNew:
                            collectionFieldDefinitionControlComposite.CollectionTableModel.Commit();
                            collectionFieldDefinitionControlComposite.HandleLeave();
                            ControlConditionEditorUserControlModel.ControlConditionEditorModel.Commit();
                            OnSummaryRefreshed(true);
                            break;
                    }
                }
                finally
                {
                    m_boolIsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Every edit of a numeric element value commits the editor model and refreshes the
        /// summary. Unlike the time and demand handler, it does not check the re-entrancy flag.
        /// </summary>
        private void ElementTypeAttribute_ValueSet(object sender, System.EventArgs e)
        {
            this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Commit();
            OnSummaryRefreshed();
        }

        /// <summary>
        /// Commits and refreshes only outside a refresh. The flag is set around the commit so that
        /// ValueSet or ItemsChanged raised by it are ignored here and in the model ItemsChanged
        /// handler.
        /// </summary>
        private void ControlConditionTabPageUserControl_ValueSet(object sender, System.EventArgs e)
        {
            if (!m_boolIsRefreshing)
            {
                m_boolIsRefreshing = true;
                this.ControlConditionEditorUserControlModel.ControlConditionEditorModel.Commit();
                OnSummaryRefreshed();
                m_boolIsRefreshing = false;
            }
        }

        /// <summary>
        /// Writes the chosen simple type and then switches the sub-panel using the committed value
        /// directly, without reading it back from the model.
        /// </summary>
        private void fieldDefintiionControlConditionType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("SimpleConditionType", e);
            ShowSimpleConditionTypeUI((SimpleConditionTypeEnum)e.Value);
        }

        private void fieldDefinitionControlConditionElement_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            // The flag is held while the model commits and the element type is written, so
            // ItemsChanged raised by those steps does not trigger a whole-control refresh part-way
            // through.
            m_boolIsRefreshing = true;
            try
            {
                ControlConditionEditorUserControlModel.ControlConditionEditorModel.Commit();

                RefreshFromComboBox("ControlConditionElementType", e, true);
                // The element panel is rebuilt from the element type the list view model reports
                // after the write, not from e.Value.
                ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
            }
            finally
            {
                m_boolIsRefreshing = false;
            }
        }

        /// <summary>
        /// Each attribute, operator and status selector follows the same pattern: write its model
        /// field, then rebuild the element panel. The attribute decides which value field is
        /// brought forward and given tab index 3.
        /// </summary>
        private void fieldDefinitionControlTCVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionTCVAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlGPVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionGPVAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlFCVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionFCVAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlPRVAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionPressureValveAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlPipeAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ConditionPipeAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlPumpAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionPumpAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlTankAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("TankAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlSurgeTankAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("SurgeTankAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlHydroTankAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("HydroTankAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlNodeAttribute_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("NodeAttribute", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlOperator_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("CompareOperator", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlValveStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionValveStatus", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlGPVStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionGPVStatus", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlPipeStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionPipeStatus", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        private void fieldDefinitionControlPumpStatus_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            RefreshFromComboBox("ControlConditionPumpStatus", e);
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
        }

        /// <summary>
        /// Runs after one of the element selector's extra commands. The panel is rebuilt from the
        /// element type the model now reports, and the summary is refreshed.
        /// </summary>
        private void fieldDefinitionControlConditionElement_ExtraEditCommandExecuted(object sender, System.EventArgs e)
        {
            ShowConditionElementUI(ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.GetElementType());
            OnSummaryRefreshed();
        }

        private void toolBarConditionComposite_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Dispatches on the Tag strings set in the designer, "New" and "Delete". Whichever
            // button was clicked, the grid's leave handling and an editor model commit follow; a
            // button with any other tag triggers only those two steps.
            switch ((String)e.Button.Tag)
            {
                case "New":
                    collectionFieldDefinitionControlComposite.CollectionTableModel.AddNew();
                    break;
                case "Delete":
                    collectionFieldDefinitionControlComposite.FlexGridControl.DeleteSelectedItems();
                    break;
            }
            collectionFieldDefinitionControlComposite.HandleLeave();
            ControlConditionEditorUserControlModel.ControlConditionListViewControlModel.ControlConditionEditorModel.Commit();
        }

        /// <summary>
        /// Format changes affect only unitized values, so only those fields are refreshed.
        /// </summary>
        private void ControlConditionEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshUnitizedFields();
        }

        /// <summary>
        /// Outside a refresh, reloads the visible fields without rebinding the grid and passes the
        /// change on to ItemsChanged subscribers. RefreshCollection is forced false both before and
        /// after, so it is still false when OnItemsChanged runs and when this returns.
        /// </summary>
        private void ControlConditionEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if (!m_boolIsRefreshing)
            {
                RefreshCollection = false;
                RefreshBoundControls();
                RefreshCollection = false;
                OnItemsChanged(e);
            }
        }

        #endregion EVENTS

        #region Windows Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only when disposing are the designer container's components disposed here. The base
            // class's Dispose runs in either case.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelComposite = new System.Windows.Forms.Panel();
            this.collectionFieldDefinitionControlComposite = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarConditionComposite = new System.Windows.Forms.ToolBar();
            this.toolBarButtonConditionCompositeInsert = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonConditionCompositeDelete = new System.Windows.Forms.ToolBarButton();
            this.panelSimple = new System.Windows.Forms.Panel();
            this.fieldDefintiionControlConditionType = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelElement = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDischarge = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTankTimeToDrain = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTankTimeToFill = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTankPercentFull = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTankLevel = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHydroTankAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTankAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlNodeAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTCVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGPVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlFCVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPRVAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPipeAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPumpAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlConditionElement = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSurgeTankAttribute = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPressure = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHydraulicGrade = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlDemand = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlRelativeSpeedFactor = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlValveStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlGPVStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPipeStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlPumpStatus = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlHeadlossCoefficient = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelSystemDemand = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlSystemDemandOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlSystemDemand = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelClockTime = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlClockTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlClockTimeOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panelTimeFromStart = new System.Windows.Forms.Panel();
            this.fieldDefinitionControlTimeFromStart = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlTimeFromStartOperator = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.toolTipCondition = new System.Windows.Forms.ToolTip(this.components);
            this.panelComposite.SuspendLayout();
            this.panelSimple.SuspendLayout();
            this.panelElement.SuspendLayout();
            this.panelSystemDemand.SuspendLayout();
            this.panelClockTime.SuspendLayout();
            this.panelTimeFromStart.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelComposite
            // 
            this.panelComposite.Controls.Add(this.collectionFieldDefinitionControlComposite);
            this.panelComposite.Controls.Add(this.toolBarConditionComposite);
            this.panelComposite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelComposite.Location = new System.Drawing.Point(0, 0);
            this.panelComposite.Name = "panelComposite";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelComposite, false);
            this.panelComposite.Size = new System.Drawing.Size(355, 200);
            this.panelComposite.TabIndex = 14;
            // 
            // collectionFieldDefinitionControlComposite
            // 
            this.collectionFieldDefinitionControlComposite.CollectionDomainFieldDefinition = null;
            this.collectionFieldDefinitionControlComposite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.collectionFieldDefinitionControlComposite.Location = new System.Drawing.Point(0, 26);
            this.collectionFieldDefinitionControlComposite.Name = "collectionFieldDefinitionControlComposite";
            this.collectionFieldDefinitionControlComposite.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlComposite, false);
            this.collectionFieldDefinitionControlComposite.Size = new System.Drawing.Size(355, 174);
            this.collectionFieldDefinitionControlComposite.TabIndex = 7;
            // 
            // toolBarConditionComposite
            // 
            this.toolBarConditionComposite.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBarConditionComposite.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonConditionCompositeInsert,
            this.toolBarButtonConditionCompositeDelete});
            this.toolBarConditionComposite.ButtonSize = new System.Drawing.Size(23, 22);
            this.toolBarConditionComposite.Divider = false;
            this.toolBarConditionComposite.DropDownArrows = true;
            this.toolBarConditionComposite.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.toolBarConditionComposite.Location = new System.Drawing.Point(0, 0);
            this.toolBarConditionComposite.Name = "toolBarConditionComposite";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarConditionComposite, false);
            this.toolBarConditionComposite.ShowToolTips = true;
            this.toolBarConditionComposite.Size = new System.Drawing.Size(355, 26);
            this.toolBarConditionComposite.TabIndex = 9;
            this.toolBarConditionComposite.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarConditionComposite_ButtonClick);
            // 
            // toolBarButtonConditionCompositeInsert
            // 
            this.toolBarButtonConditionCompositeInsert.Enabled = false;
            this.toolBarButtonConditionCompositeInsert.Name = "toolBarButtonConditionCompositeInsert";
            this.toolBarButtonConditionCompositeInsert.Tag = "New";
            // 
            // toolBarButtonConditionCompositeDelete
            // 
            this.toolBarButtonConditionCompositeDelete.Enabled = false;
            this.toolBarButtonConditionCompositeDelete.Name = "toolBarButtonConditionCompositeDelete";
            this.toolBarButtonConditionCompositeDelete.Tag = "Delete";
            // 
            // panelSimple
            // 
            this.panelSimple.Controls.Add(this.fieldDefintiionControlConditionType);
            this.panelSimple.Controls.Add(this.panelElement);
            this.panelSimple.Controls.Add(this.panelSystemDemand);
            this.panelSimple.Controls.Add(this.panelClockTime);
            this.panelSimple.Controls.Add(this.panelTimeFromStart);
            this.panelSimple.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSimple.Location = new System.Drawing.Point(0, 0);
            this.panelSimple.Name = "panelSimple";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSimple, false);
            this.panelSimple.Size = new System.Drawing.Size(355, 200);
            this.panelSimple.TabIndex = 15;
            // 
            // fieldDefintiionControlConditionType
            // 
            this.fieldDefintiionControlConditionType.FieldDefinition = null;
            this.fieldDefintiionControlConditionType.FieldDefinitionName = null;
            this.fieldDefintiionControlConditionType.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefintiionControlConditionType.Location = new System.Drawing.Point(6, 4);
            this.fieldDefintiionControlConditionType.Name = "fieldDefintiionControlConditionType";
            this.fieldDefintiionControlConditionType.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefintiionControlConditionType, false);
            this.fieldDefintiionControlConditionType.Size = new System.Drawing.Size(346, 22);
            this.fieldDefintiionControlConditionType.StandardCheckBox = false;
            this.fieldDefintiionControlConditionType.SupportsTooltips = false;
            this.fieldDefintiionControlConditionType.TabIndex = 15;
            this.fieldDefintiionControlConditionType.TooltipAutoPopDelay = 0;
            this.fieldDefintiionControlConditionType.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefintiionControlConditionType_ComboSelectionCommitted);
            // 
            // panelElement
            // 
            this.panelElement.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelElement.Controls.Add(this.fieldDefinitionControlOperator);
            this.panelElement.Controls.Add(this.fieldDefinitionControlDischarge);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTankTimeToDrain);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTankTimeToFill);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTankPercentFull);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTankLevel);
            this.panelElement.Controls.Add(this.fieldDefinitionControlHydroTankAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTankAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlNodeAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlTCVAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlGPVAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlFCVAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPRVAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPipeAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPumpAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlConditionElement);
            this.panelElement.Controls.Add(this.fieldDefinitionControlSurgeTankAttribute);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPressure);
            this.panelElement.Controls.Add(this.fieldDefinitionControlHydraulicGrade);
            this.panelElement.Controls.Add(this.fieldDefinitionControlDemand);
            this.panelElement.Controls.Add(this.fieldDefinitionControlRelativeSpeedFactor);
            this.panelElement.Controls.Add(this.fieldDefinitionControlValveStatus);
            this.panelElement.Controls.Add(this.fieldDefinitionControlGPVStatus);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPipeStatus);
            this.panelElement.Controls.Add(this.fieldDefinitionControlPumpStatus);
            this.panelElement.Controls.Add(this.fieldDefinitionControlHeadlossCoefficient);
            this.panelElement.Location = new System.Drawing.Point(0, 30);
            this.panelElement.Name = "panelElement";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelElement, false);
            this.panelElement.Size = new System.Drawing.Size(355, 170);
            this.panelElement.TabIndex = 2;
            this.panelElement.Visible = false;
            // 
            // fieldDefinitionControlOperator
            // 
            this.fieldDefinitionControlOperator.FieldDefinition = null;
            this.fieldDefinitionControlOperator.FieldDefinitionName = null;
            this.fieldDefinitionControlOperator.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlOperator.Location = new System.Drawing.Point(6, 48);
            this.fieldDefinitionControlOperator.Name = "fieldDefinitionControlOperator";
            this.fieldDefinitionControlOperator.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlOperator, false);
            this.fieldDefinitionControlOperator.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlOperator.StandardCheckBox = false;
            this.fieldDefinitionControlOperator.SupportsTooltips = false;
            this.fieldDefinitionControlOperator.TabIndex = 2;
            this.fieldDefinitionControlOperator.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlOperator.Visible = false;
            this.fieldDefinitionControlOperator.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlOperator_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlDischarge
            // 
            this.fieldDefinitionControlDischarge.FieldDefinition = null;
            this.fieldDefinitionControlDischarge.FieldDefinitionName = null;
            this.fieldDefinitionControlDischarge.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDischarge.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlDischarge.Name = "fieldDefinitionControlDischarge";
            this.fieldDefinitionControlDischarge.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDischarge, false);
            this.fieldDefinitionControlDischarge.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlDischarge.StandardCheckBox = false;
            this.fieldDefinitionControlDischarge.SupportsTooltips = false;
            this.fieldDefinitionControlDischarge.TabIndex = 3;
            this.fieldDefinitionControlDischarge.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDischarge.Visible = false;
            // 
            // fieldDefinitionControlTankTimeToDrain
            // 
            this.fieldDefinitionControlTankTimeToDrain.FieldDefinition = null;
            this.fieldDefinitionControlTankTimeToDrain.FieldDefinitionName = null;
            this.fieldDefinitionControlTankTimeToDrain.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTankTimeToDrain.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlTankTimeToDrain.Name = "fieldDefinitionControlTankTimeToDrain";
            this.fieldDefinitionControlTankTimeToDrain.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTankTimeToDrain, false);
            this.fieldDefinitionControlTankTimeToDrain.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTankTimeToDrain.StandardCheckBox = false;
            this.fieldDefinitionControlTankTimeToDrain.SupportsTooltips = false;
            this.fieldDefinitionControlTankTimeToDrain.TabIndex = 3;
            this.fieldDefinitionControlTankTimeToDrain.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTankTimeToDrain.Visible = false;
            // 
            // fieldDefinitionControlTankTimeToFill
            // 
            this.fieldDefinitionControlTankTimeToFill.FieldDefinition = null;
            this.fieldDefinitionControlTankTimeToFill.FieldDefinitionName = null;
            this.fieldDefinitionControlTankTimeToFill.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTankTimeToFill.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlTankTimeToFill.Name = "fieldDefinitionControlTankTimeToFill";
            this.fieldDefinitionControlTankTimeToFill.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTankTimeToFill, false);
            this.fieldDefinitionControlTankTimeToFill.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTankTimeToFill.StandardCheckBox = false;
            this.fieldDefinitionControlTankTimeToFill.SupportsTooltips = false;
            this.fieldDefinitionControlTankTimeToFill.TabIndex = 3;
            this.fieldDefinitionControlTankTimeToFill.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTankTimeToFill.Visible = false;
            // 
            // fieldDefinitionControlTankPercentFull
            // 
            this.fieldDefinitionControlTankPercentFull.FieldDefinition = null;
            this.fieldDefinitionControlTankPercentFull.FieldDefinitionName = null;
            this.fieldDefinitionControlTankPercentFull.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTankPercentFull.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlTankPercentFull.Name = "fieldDefinitionControlTankPercentFull";
            this.fieldDefinitionControlTankPercentFull.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTankPercentFull, false);
            this.fieldDefinitionControlTankPercentFull.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTankPercentFull.StandardCheckBox = false;
            this.fieldDefinitionControlTankPercentFull.SupportsTooltips = false;
            this.fieldDefinitionControlTankPercentFull.TabIndex = 3;
            this.fieldDefinitionControlTankPercentFull.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTankPercentFull.Visible = false;
            // 
            // fieldDefinitionControlTankLevel
            // 
            this.fieldDefinitionControlTankLevel.FieldDefinition = null;
            this.fieldDefinitionControlTankLevel.FieldDefinitionName = null;
            this.fieldDefinitionControlTankLevel.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTankLevel.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlTankLevel.Name = "fieldDefinitionControlTankLevel";
            this.fieldDefinitionControlTankLevel.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTankLevel, false);
            this.fieldDefinitionControlTankLevel.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTankLevel.StandardCheckBox = false;
            this.fieldDefinitionControlTankLevel.SupportsTooltips = false;
            this.fieldDefinitionControlTankLevel.TabIndex = 3;
            this.fieldDefinitionControlTankLevel.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTankLevel.Visible = false;
            // 
            // fieldDefinitionControlHydroTankAttribute
            // 
            this.fieldDefinitionControlHydroTankAttribute.FieldDefinition = null;
            this.fieldDefinitionControlHydroTankAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlHydroTankAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHydroTankAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlHydroTankAttribute.Name = "fieldDefinitionControlHydroTankAttribute";
            this.fieldDefinitionControlHydroTankAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHydroTankAttribute, false);
            this.fieldDefinitionControlHydroTankAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlHydroTankAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlHydroTankAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlHydroTankAttribute.TabIndex = 26;
            this.fieldDefinitionControlHydroTankAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHydroTankAttribute.Visible = false;
            this.fieldDefinitionControlHydroTankAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlHydroTankAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlTankAttribute
            // 
            this.fieldDefinitionControlTankAttribute.FieldDefinition = null;
            this.fieldDefinitionControlTankAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlTankAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTankAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlTankAttribute.Name = "fieldDefinitionControlTankAttribute";
            this.fieldDefinitionControlTankAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTankAttribute, false);
            this.fieldDefinitionControlTankAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTankAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlTankAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlTankAttribute.TabIndex = 1;
            this.fieldDefinitionControlTankAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTankAttribute.Visible = false;
            this.fieldDefinitionControlTankAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlTankAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlNodeAttribute
            // 
            this.fieldDefinitionControlNodeAttribute.FieldDefinition = null;
            this.fieldDefinitionControlNodeAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlNodeAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlNodeAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlNodeAttribute.Name = "fieldDefinitionControlNodeAttribute";
            this.fieldDefinitionControlNodeAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNodeAttribute, false);
            this.fieldDefinitionControlNodeAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlNodeAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlNodeAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlNodeAttribute.TabIndex = 1;
            this.fieldDefinitionControlNodeAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlNodeAttribute.Visible = false;
            this.fieldDefinitionControlNodeAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlNodeAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlTCVAttribute
            // 
            this.fieldDefinitionControlTCVAttribute.FieldDefinition = null;
            this.fieldDefinitionControlTCVAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlTCVAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTCVAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlTCVAttribute.Name = "fieldDefinitionControlTCVAttribute";
            this.fieldDefinitionControlTCVAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTCVAttribute, false);
            this.fieldDefinitionControlTCVAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTCVAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlTCVAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlTCVAttribute.TabIndex = 1;
            this.fieldDefinitionControlTCVAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlTCVAttribute.Visible = false;
            this.fieldDefinitionControlTCVAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlTCVAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlGPVAttribute
            // 
            this.fieldDefinitionControlGPVAttribute.FieldDefinition = null;
            this.fieldDefinitionControlGPVAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlGPVAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlGPVAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlGPVAttribute.Name = "fieldDefinitionControlGPVAttribute";
            this.fieldDefinitionControlGPVAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGPVAttribute, false);
            this.fieldDefinitionControlGPVAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlGPVAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlGPVAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlGPVAttribute.TabIndex = 1;
            this.fieldDefinitionControlGPVAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGPVAttribute.Visible = false;
            this.fieldDefinitionControlGPVAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlFCVAttribute
            // 
            this.fieldDefinitionControlFCVAttribute.FieldDefinition = null;
            this.fieldDefinitionControlFCVAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlFCVAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlFCVAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlFCVAttribute.Name = "fieldDefinitionControlFCVAttribute";
            this.fieldDefinitionControlFCVAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFCVAttribute, false);
            this.fieldDefinitionControlFCVAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlFCVAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlFCVAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlFCVAttribute.TabIndex = 1;
            this.fieldDefinitionControlFCVAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlFCVAttribute.Visible = false;
            this.fieldDefinitionControlFCVAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlFCVAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPRVAttribute
            // 
            this.fieldDefinitionControlPRVAttribute.FieldDefinition = null;
            this.fieldDefinitionControlPRVAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlPRVAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPRVAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlPRVAttribute.Name = "fieldDefinitionControlPRVAttribute";
            this.fieldDefinitionControlPRVAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPRVAttribute, false);
            this.fieldDefinitionControlPRVAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPRVAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlPRVAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlPRVAttribute.TabIndex = 1;
            this.fieldDefinitionControlPRVAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPRVAttribute.Visible = false;
            this.fieldDefinitionControlPRVAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPRVAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPipeAttribute
            // 
            this.fieldDefinitionControlPipeAttribute.FieldDefinition = null;
            this.fieldDefinitionControlPipeAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPipeAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlPipeAttribute.Name = "fieldDefinitionControlPipeAttribute";
            this.fieldDefinitionControlPipeAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPipeAttribute, false);
            this.fieldDefinitionControlPipeAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPipeAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlPipeAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlPipeAttribute.TabIndex = 1;
            this.fieldDefinitionControlPipeAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeAttribute.Visible = false;
            this.fieldDefinitionControlPipeAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPipeAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPumpAttribute
            // 
            this.fieldDefinitionControlPumpAttribute.FieldDefinition = null;
            this.fieldDefinitionControlPumpAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlPumpAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPumpAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlPumpAttribute.Name = "fieldDefinitionControlPumpAttribute";
            this.fieldDefinitionControlPumpAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPumpAttribute, false);
            this.fieldDefinitionControlPumpAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPumpAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlPumpAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlPumpAttribute.TabIndex = 1;
            this.fieldDefinitionControlPumpAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPumpAttribute.Visible = false;
            this.fieldDefinitionControlPumpAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPumpAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlConditionElement
            // 
            this.fieldDefinitionControlConditionElement.FieldDefinition = null;
            this.fieldDefinitionControlConditionElement.FieldDefinitionName = null;
            this.fieldDefinitionControlConditionElement.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlConditionElement.Location = new System.Drawing.Point(6, 0);
            this.fieldDefinitionControlConditionElement.Name = "fieldDefinitionControlConditionElement";
            this.fieldDefinitionControlConditionElement.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlConditionElement, false);
            this.fieldDefinitionControlConditionElement.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlConditionElement.StandardCheckBox = false;
            this.fieldDefinitionControlConditionElement.SupportsTooltips = false;
            this.fieldDefinitionControlConditionElement.TabIndex = 0;
            this.fieldDefinitionControlConditionElement.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlConditionElement.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlConditionElement_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlSurgeTankAttribute
            // 
            this.fieldDefinitionControlSurgeTankAttribute.FieldDefinition = null;
            this.fieldDefinitionControlSurgeTankAttribute.FieldDefinitionName = null;
            this.fieldDefinitionControlSurgeTankAttribute.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlSurgeTankAttribute.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlSurgeTankAttribute.Name = "fieldDefinitionControlSurgeTankAttribute";
            this.fieldDefinitionControlSurgeTankAttribute.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSurgeTankAttribute, false);
            this.fieldDefinitionControlSurgeTankAttribute.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlSurgeTankAttribute.StandardCheckBox = false;
            this.fieldDefinitionControlSurgeTankAttribute.SupportsTooltips = false;
            this.fieldDefinitionControlSurgeTankAttribute.TabIndex = 27;
            this.fieldDefinitionControlSurgeTankAttribute.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlSurgeTankAttribute.Visible = false;
            this.fieldDefinitionControlSurgeTankAttribute.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlSurgeTankAttribute_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPressure
            // 
            this.fieldDefinitionControlPressure.FieldDefinition = null;
            this.fieldDefinitionControlPressure.FieldDefinitionName = null;
            this.fieldDefinitionControlPressure.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPressure.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlPressure.Name = "fieldDefinitionControlPressure";
            this.fieldDefinitionControlPressure.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPressure, false);
            this.fieldDefinitionControlPressure.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPressure.StandardCheckBox = false;
            this.fieldDefinitionControlPressure.SupportsTooltips = false;
            this.fieldDefinitionControlPressure.TabIndex = 3;
            this.fieldDefinitionControlPressure.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPressure.Visible = false;
            // 
            // fieldDefinitionControlHydraulicGrade
            // 
            this.fieldDefinitionControlHydraulicGrade.FieldDefinition = null;
            this.fieldDefinitionControlHydraulicGrade.FieldDefinitionName = null;
            this.fieldDefinitionControlHydraulicGrade.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHydraulicGrade.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlHydraulicGrade.Name = "fieldDefinitionControlHydraulicGrade";
            this.fieldDefinitionControlHydraulicGrade.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHydraulicGrade, false);
            this.fieldDefinitionControlHydraulicGrade.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlHydraulicGrade.StandardCheckBox = false;
            this.fieldDefinitionControlHydraulicGrade.SupportsTooltips = false;
            this.fieldDefinitionControlHydraulicGrade.TabIndex = 3;
            this.fieldDefinitionControlHydraulicGrade.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHydraulicGrade.Visible = false;
            // 
            // fieldDefinitionControlDemand
            // 
            this.fieldDefinitionControlDemand.FieldDefinition = null;
            this.fieldDefinitionControlDemand.FieldDefinitionName = null;
            this.fieldDefinitionControlDemand.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlDemand.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlDemand.Name = "fieldDefinitionControlDemand";
            this.fieldDefinitionControlDemand.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDemand, false);
            this.fieldDefinitionControlDemand.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlDemand.StandardCheckBox = false;
            this.fieldDefinitionControlDemand.SupportsTooltips = false;
            this.fieldDefinitionControlDemand.TabIndex = 3;
            this.fieldDefinitionControlDemand.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlDemand.Visible = false;
            // 
            // fieldDefinitionControlRelativeSpeedFactor
            // 
            this.fieldDefinitionControlRelativeSpeedFactor.FieldDefinition = null;
            this.fieldDefinitionControlRelativeSpeedFactor.FieldDefinitionName = null;
            this.fieldDefinitionControlRelativeSpeedFactor.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlRelativeSpeedFactor.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlRelativeSpeedFactor.Name = "fieldDefinitionControlRelativeSpeedFactor";
            this.fieldDefinitionControlRelativeSpeedFactor.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlRelativeSpeedFactor, false);
            this.fieldDefinitionControlRelativeSpeedFactor.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlRelativeSpeedFactor.StandardCheckBox = false;
            this.fieldDefinitionControlRelativeSpeedFactor.SupportsTooltips = false;
            this.fieldDefinitionControlRelativeSpeedFactor.TabIndex = 20;
            this.fieldDefinitionControlRelativeSpeedFactor.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlRelativeSpeedFactor.Visible = false;
            // 
            // fieldDefinitionControlValveStatus
            // 
            this.fieldDefinitionControlValveStatus.FieldDefinition = null;
            this.fieldDefinitionControlValveStatus.FieldDefinitionName = null;
            this.fieldDefinitionControlValveStatus.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlValveStatus.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlValveStatus.Name = "fieldDefinitionControlValveStatus";
            this.fieldDefinitionControlValveStatus.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlValveStatus, false);
            this.fieldDefinitionControlValveStatus.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlValveStatus.StandardCheckBox = false;
            this.fieldDefinitionControlValveStatus.SupportsTooltips = false;
            this.fieldDefinitionControlValveStatus.TabIndex = 24;
            this.fieldDefinitionControlValveStatus.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlValveStatus.Visible = false;
            this.fieldDefinitionControlValveStatus.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlValveStatus_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlGPVStatus
            // 
            this.fieldDefinitionControlGPVStatus.FieldDefinition = null;
            this.fieldDefinitionControlGPVStatus.FieldDefinitionName = null;
            this.fieldDefinitionControlGPVStatus.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlGPVStatus.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlGPVStatus.Name = "fieldDefinitionControlGPVStatus";
            this.fieldDefinitionControlGPVStatus.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlGPVStatus, false);
            this.fieldDefinitionControlGPVStatus.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlGPVStatus.StandardCheckBox = false;
            this.fieldDefinitionControlGPVStatus.SupportsTooltips = false;
            this.fieldDefinitionControlGPVStatus.TabIndex = 23;
            this.fieldDefinitionControlGPVStatus.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlGPVStatus.Visible = false;
            this.fieldDefinitionControlGPVStatus.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlGPVStatus_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPipeStatus
            // 
            this.fieldDefinitionControlPipeStatus.FieldDefinition = null;
            this.fieldDefinitionControlPipeStatus.FieldDefinitionName = null;
            this.fieldDefinitionControlPipeStatus.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPipeStatus.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlPipeStatus.Name = "fieldDefinitionControlPipeStatus";
            this.fieldDefinitionControlPipeStatus.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPipeStatus, false);
            this.fieldDefinitionControlPipeStatus.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPipeStatus.StandardCheckBox = false;
            this.fieldDefinitionControlPipeStatus.SupportsTooltips = false;
            this.fieldDefinitionControlPipeStatus.TabIndex = 22;
            this.fieldDefinitionControlPipeStatus.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPipeStatus.Visible = false;
            this.fieldDefinitionControlPipeStatus.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPipeStatus_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlPumpStatus
            // 
            this.fieldDefinitionControlPumpStatus.FieldDefinition = null;
            this.fieldDefinitionControlPumpStatus.FieldDefinitionName = null;
            this.fieldDefinitionControlPumpStatus.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlPumpStatus.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlPumpStatus.Name = "fieldDefinitionControlPumpStatus";
            this.fieldDefinitionControlPumpStatus.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPumpStatus, false);
            this.fieldDefinitionControlPumpStatus.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlPumpStatus.StandardCheckBox = false;
            this.fieldDefinitionControlPumpStatus.SupportsTooltips = false;
            this.fieldDefinitionControlPumpStatus.TabIndex = 21;
            this.fieldDefinitionControlPumpStatus.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlPumpStatus.Visible = false;
            this.fieldDefinitionControlPumpStatus.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlPumpStatus_ComboSelectionCommitted);
            // 
            // fieldDefinitionControlHeadlossCoefficient
            // 
            this.fieldDefinitionControlHeadlossCoefficient.FieldDefinition = null;
            this.fieldDefinitionControlHeadlossCoefficient.FieldDefinitionName = null;
            this.fieldDefinitionControlHeadlossCoefficient.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlHeadlossCoefficient.Location = new System.Drawing.Point(6, 72);
            this.fieldDefinitionControlHeadlossCoefficient.Name = "fieldDefinitionControlHeadlossCoefficient";
            this.fieldDefinitionControlHeadlossCoefficient.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlHeadlossCoefficient, false);
            this.fieldDefinitionControlHeadlossCoefficient.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlHeadlossCoefficient.StandardCheckBox = false;
            this.fieldDefinitionControlHeadlossCoefficient.SupportsTooltips = false;
            this.fieldDefinitionControlHeadlossCoefficient.TabIndex = 3;
            this.fieldDefinitionControlHeadlossCoefficient.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlHeadlossCoefficient.Visible = false;
            // 
            // panelSystemDemand
            // 
            this.panelSystemDemand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSystemDemand.Controls.Add(this.fieldDefinitionControlSystemDemandOperator);
            this.panelSystemDemand.Controls.Add(this.fieldDefinitionControlSystemDemand);
            this.panelSystemDemand.Location = new System.Drawing.Point(0, 30);
            this.panelSystemDemand.Name = "panelSystemDemand";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelSystemDemand, false);
            this.panelSystemDemand.Size = new System.Drawing.Size(355, 170);
            this.panelSystemDemand.TabIndex = 7;
            this.panelSystemDemand.Visible = false;
            // 
            // fieldDefinitionControlSystemDemandOperator
            // 
            this.fieldDefinitionControlSystemDemandOperator.FieldDefinition = null;
            this.fieldDefinitionControlSystemDemandOperator.FieldDefinitionName = null;
            this.fieldDefinitionControlSystemDemandOperator.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlSystemDemandOperator.Location = new System.Drawing.Point(6, 0);
            this.fieldDefinitionControlSystemDemandOperator.Name = "fieldDefinitionControlSystemDemandOperator";
            this.fieldDefinitionControlSystemDemandOperator.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSystemDemandOperator, false);
            this.fieldDefinitionControlSystemDemandOperator.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlSystemDemandOperator.StandardCheckBox = false;
            this.fieldDefinitionControlSystemDemandOperator.SupportsTooltips = false;
            this.fieldDefinitionControlSystemDemandOperator.TabIndex = 0;
            this.fieldDefinitionControlSystemDemandOperator.TooltipAutoPopDelay = 0;
            // 
            // fieldDefinitionControlSystemDemand
            // 
            this.fieldDefinitionControlSystemDemand.FieldDefinition = null;
            this.fieldDefinitionControlSystemDemand.FieldDefinitionName = null;
            this.fieldDefinitionControlSystemDemand.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlSystemDemand.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlSystemDemand.Name = "fieldDefinitionControlSystemDemand";
            this.fieldDefinitionControlSystemDemand.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlSystemDemand, false);
            this.fieldDefinitionControlSystemDemand.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlSystemDemand.StandardCheckBox = false;
            this.fieldDefinitionControlSystemDemand.SupportsTooltips = false;
            this.fieldDefinitionControlSystemDemand.TabIndex = 1;
            this.fieldDefinitionControlSystemDemand.TooltipAutoPopDelay = 0;
            // 
            // panelClockTime
            // 
            this.panelClockTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelClockTime.Controls.Add(this.fieldDefinitionControlClockTime);
            this.panelClockTime.Controls.Add(this.fieldDefinitionControlClockTimeOperator);
            this.panelClockTime.Location = new System.Drawing.Point(0, 30);
            this.panelClockTime.Name = "panelClockTime";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelClockTime, false);
            this.panelClockTime.Size = new System.Drawing.Size(355, 170);
            this.panelClockTime.TabIndex = 8;
            this.panelClockTime.Visible = false;
            // 
            // fieldDefinitionControlClockTime
            // 
            this.fieldDefinitionControlClockTime.FieldDefinition = null;
            this.fieldDefinitionControlClockTime.FieldDefinitionName = null;
            this.fieldDefinitionControlClockTime.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlClockTime.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlClockTime.Name = "fieldDefinitionControlClockTime";
            this.fieldDefinitionControlClockTime.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlClockTime, false);
            this.fieldDefinitionControlClockTime.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlClockTime.StandardCheckBox = false;
            this.fieldDefinitionControlClockTime.SupportsTooltips = false;
            this.fieldDefinitionControlClockTime.TabIndex = 2;
            this.fieldDefinitionControlClockTime.TooltipAutoPopDelay = 0;
            // 
            // fieldDefinitionControlClockTimeOperator
            // 
            this.fieldDefinitionControlClockTimeOperator.FieldDefinition = null;
            this.fieldDefinitionControlClockTimeOperator.FieldDefinitionName = null;
            this.fieldDefinitionControlClockTimeOperator.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlClockTimeOperator.Location = new System.Drawing.Point(6, 0);
            this.fieldDefinitionControlClockTimeOperator.Name = "fieldDefinitionControlClockTimeOperator";
            this.fieldDefinitionControlClockTimeOperator.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlClockTimeOperator, false);
            this.fieldDefinitionControlClockTimeOperator.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlClockTimeOperator.StandardCheckBox = false;
            this.fieldDefinitionControlClockTimeOperator.SupportsTooltips = false;
            this.fieldDefinitionControlClockTimeOperator.TabIndex = 3;
            this.fieldDefinitionControlClockTimeOperator.TooltipAutoPopDelay = 0;
            // 
            // panelTimeFromStart
            // 
            this.panelTimeFromStart.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTimeFromStart.Controls.Add(this.fieldDefinitionControlTimeFromStart);
            this.panelTimeFromStart.Controls.Add(this.fieldDefinitionControlTimeFromStartOperator);
            this.panelTimeFromStart.Location = new System.Drawing.Point(0, 30);
            this.panelTimeFromStart.Name = "panelTimeFromStart";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTimeFromStart, false);
            this.panelTimeFromStart.Size = new System.Drawing.Size(355, 170);
            this.panelTimeFromStart.TabIndex = 9;
            this.panelTimeFromStart.Visible = false;
            // 
            // fieldDefinitionControlTimeFromStart
            // 
            this.fieldDefinitionControlTimeFromStart.FieldDefinition = null;
            this.fieldDefinitionControlTimeFromStart.FieldDefinitionName = null;
            this.fieldDefinitionControlTimeFromStart.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTimeFromStart.Location = new System.Drawing.Point(6, 24);
            this.fieldDefinitionControlTimeFromStart.Name = "fieldDefinitionControlTimeFromStart";
            this.fieldDefinitionControlTimeFromStart.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTimeFromStart, false);
            this.fieldDefinitionControlTimeFromStart.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTimeFromStart.StandardCheckBox = false;
            this.fieldDefinitionControlTimeFromStart.SupportsTooltips = false;
            this.fieldDefinitionControlTimeFromStart.TabIndex = 1;
            this.fieldDefinitionControlTimeFromStart.TooltipAutoPopDelay = 0;
            // 
            // fieldDefinitionControlTimeFromStartOperator
            // 
            this.fieldDefinitionControlTimeFromStartOperator.FieldDefinition = null;
            this.fieldDefinitionControlTimeFromStartOperator.FieldDefinitionName = null;
            this.fieldDefinitionControlTimeFromStartOperator.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlTimeFromStartOperator.Location = new System.Drawing.Point(6, 0);
            this.fieldDefinitionControlTimeFromStartOperator.Name = "fieldDefinitionControlTimeFromStartOperator";
            this.fieldDefinitionControlTimeFromStartOperator.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlTimeFromStartOperator, false);
            this.fieldDefinitionControlTimeFromStartOperator.Size = new System.Drawing.Size(346, 22);
            this.fieldDefinitionControlTimeFromStartOperator.StandardCheckBox = false;
            this.fieldDefinitionControlTimeFromStartOperator.SupportsTooltips = false;
            this.fieldDefinitionControlTimeFromStartOperator.TabIndex = 0;
            this.fieldDefinitionControlTimeFromStartOperator.TooltipAutoPopDelay = 0;
            // 
            // toolTipCondition
            // 
            this.toolTipCondition.AutoPopDelay = 8000;
            this.toolTipCondition.InitialDelay = 100;
            this.toolTipCondition.IsBalloon = true;
            this.toolTipCondition.ReshowDelay = 100;
            this.toolTipCondition.ShowAlways = true;
            this.toolTipCondition.StripAmpersands = true;
            this.toolTipCondition.UseAnimation = false;
            this.toolTipCondition.UseFading = false;
            // 
            // ControlConditionEditorUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSimple);
            this.Controls.Add(this.panelComposite);
            this.Name = "ControlConditionEditorUserControl";
            this.Size = new System.Drawing.Size(355, 200);
            this.panelComposite.ResumeLayout(false);
            this.panelComposite.PerformLayout();
            this.panelSimple.ResumeLayout(false);
            this.panelElement.ResumeLayout(false);
            this.panelSystemDemand.ResumeLayout(false);
            this.panelClockTime.ResumeLayout(false);
            this.panelTimeFromStart.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
