/*
 * Drives an editor dialog for pump definitions: a list of definitions on the left, tabbed input
 * pages on the upper right and a pump curve chart below them. Every change that matters arrives as
 * an event, from the list control, a field's ValueSet, a table model or a grid, and is answered by
 * the same small set of steps. DisplayHeadPanel and DisplayEFficiencyPanel show the panel for the
 * chosen type, RefreshBoundControls reloads bound values, UpdateGraph redraws the chart and
 * UpdateToolbarState enables the delete buttons. InitializeBindings must run before
 * InitializeEvents, because the events hang off field definitions and table models that bindings
 * assign.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Buttons = System.Windows.Forms.MessageBoxButtons;
using Font = System.Drawing.Font;
using Icon = System.Drawing.Icon;
using Image = System.Drawing.Image;

using Syrofen.Water.Forms.Application.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions;

#endregion

namespace Syrofen.Water.Forms.Forms.Components.Curves.PumpDefinitions
{
    public partial class PumpDefinitionEditorForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
    {

        #region Constructors

        /// <summary>
        /// The form model must be a PumpDefinitionEditorFormModel, because every member below
        /// reaches it through the casting property. InitializeComponent runs first so that all
        /// designer controls exist before any selection or chart setting touches them.
        /// </summary>
        public PumpDefinitionEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();

            // Moves the list to the element the model asks for. SelectElementID ignores negative
            // ids, so a model with no preselected element leaves the list position as it is.
            SelectElementID(PumpDefinitionEditorFormModel.SelectedElementID);

            // The designer sets MergeChart to false. It is switched on here, after
            // InitializeComponent, so the designer value does not override it.
            lineChartControlPumpCurve.MergeChart = true;

        }

        #endregion

        #region Properties

        /// <summary>
        /// The base form holds the model as SyrofenFormModel. This form only works when it is given
        /// a PumpDefinitionEditorFormModel, and any other model fails the cast.
        /// </summary>
        private PumpDefinitionEditorFormModel PumpDefinitionEditorFormModel
        {
            get
            {
                return (PumpDefinitionEditorFormModel)FormModel;
            }
        }

        /// <summary>
        /// Creates a Graphics for this form on first use and keeps it in m_graphics, so later calls
        /// get the same object. Dispose in the designer half releases it. It is only used to supply
        /// MeasureString to the list control model for reports.
        /// </summary>
        private Graphics Graphics
        {
            get
            {
                if (m_graphics == null)
                {
                    m_graphics = this.CreateGraphics();
                }
                return m_graphics;
            }
        }

        /// <summary>
        /// When false, RefreshBoundControls returns at once. The synchronization handlers use this
        /// to turn off control refreshes while the library synchronizes and to turn them back on
        /// afterwards.
        /// </summary>
        private bool ShouldRefresh
        {
            get
            {
                return m_boolShouldRefresh;
            }
            set
            {
                m_boolShouldRefresh = value;
            }
        }
        #endregion

        #region Eventing Implementation

        #region Form Events

        /// <summary>
        /// buttonClose is also the form's CancelButton, so Escape takes this path too. Close raises
        /// Closing, and the Closing handler commits pending edits.
        /// </summary>
        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs when another pump definition is selected in the list. The panels are switched first
        /// so that the refresh and the graph match the new definition's type. The multipoint grid
        /// gets a forced rebinding because it shows a collection that belongs to the element.
        /// UpdateGraph(null) builds the default graph model for the new element.
        /// </summary>
        private void PumpDefinitionListViewEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.DisplayHeadPanel();
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
            collectionFieldDefinitionControlMultiplePointCurve.ForceRefreshBindings();
            this.UpdateGraph(null);
            this.UpdateToolbarState();
        }

        /// <summary>
        /// A format change, such as a unit or display setting, changes how values print. The bound
        /// controls and the chart are rebuilt so they show the new format.
        /// </summary>
        private void PumpDefinitionListViewEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            this.RefreshBoundControls(this, EventArgs.Empty);
            this.UpdateGraph(null);
        }

        /// <summary>
        /// The IsVariableSpeedDrive flag controls whether groupBoxVariableSpeedDrive is enabled,
        /// and RefreshBoundControls is what applies it.
        /// </summary>
        private void IsVariableSpeedDrive_ValueSet(object sender, System.EventArgs e)
        {
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Before the page switch is handled, pending edits are flushed. Focus is moved away from
        /// the active editor, the three always-bound collection grids are told they have been left,
        /// and then the list editor model commits. Only after that are the panels for the newly
        /// visible page picked and refreshed.
        /// </summary>
        private void tabControlInput_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Moves focus forward among tab-stop controls, including nested ones, and wraps at the
            // end, so the control that had focus loses it before the commit below.
            this.SelectNextControl(this, true, true, false, true);
            collectionFieldDefinitionControlMultiplePointCurve.HandleLeave();
            collectionFieldDefinitionControlMultiplePointEfficiencyCurve.HandleLeave();
            collectionFieldDefinitionControlVariableSpeedDrive.HandleLeave();
            // The commit comes after focus moves and HandleLeave, so values typed into the grids
            // are part of what gets committed.
            PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Commit();

            this.DisplayHeadPanel();
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
        }

        /// <summary>
        /// Dispatches on the Tag strings "New" and "Delete" that the designer gives the two
        /// buttons. A button with any other tag does nothing. The other collection toolbars and
        /// tool strips below use the same pattern.
        /// </summary>
        private void toolBarMultiplePoint_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            switch((string)e.Button.Tag)
            {
                case "New":
                    {
                        collectionFieldDefinitionControlMultiplePointCurve.AddNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlMultiplePointCurve.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        private void toolBarMultipleEfficiencyCurve_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            switch((string)e.Button.Tag)
            {
                case "New":
                    {
                        collectionFieldDefinitionControlMultiplePointEfficiencyCurve.AddNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlMultiplePointEfficiencyCurve.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        private void toolBarVariableSpeedDrive_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            switch((string)e.Button.Tag)
            {
                case "New":
                    {
                        collectionFieldDefinitionControlVariableSpeedDrive.AddNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlVariableSpeedDrive.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        /// <summary>
        /// The NPSH "New" button inserts through the table model instead of AddNew. For this the
        /// model is cast to CollectionFieldListManagerEditorModelBase, and the cast throws if the
        /// bound model is of another type.
        /// </summary>
        private void toolBarNPSH_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            switch((string)e.Button.Tag)
            {
                case "New":
                    {
                        // InsertNew works from the current row. When no row is current (position
                        // -1), the first row becomes current first, so the new row goes relative
                        // to row 0.
                        if(collectionFieldDefinitionControlNPSH.CollectionTableModel.Position == -1)
                        {
                            collectionFieldDefinitionControlNPSH.CollectionTableModel.Position = 0;
                        }
                        ((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlNPSH.CollectionTableModel).InsertNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlNPSH.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        /// <summary>
        /// Before a report runs, the list control model gets a string-measuring delegate built from
        /// the cached form Graphics. It is assigned only once, while the delegate is still null.
        /// The commit that follows makes the report use the values currently being edited.
        /// </summary>
        private void supportElementListViewControlPumpDefinitions_ReportClicked(object sender, System.EventArgs e)
        {
            if (PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.MeasureStringDelegate == null)
            {
                PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.MeasureStringDelegate = new MeasureStringDelegate(this.Graphics.MeasureString);
            }
            PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Commit();
        }

        /// <summary>
        /// A library synchronization may change many fields at once. Turning ShouldRefresh off
        /// makes every RefreshBoundControls call during synchronization return without doing
        /// anything.
        /// </summary>
        private void supportElementListViewControlPumpDefinitions_SynchronizationStarted(object sender, System.EventArgs e)
        {
            ShouldRefresh = false;
        }

        /// <summary>
        /// ShouldRefresh must be set back to true first, or the refresh below would be skipped.
        /// After that everything a position change would update is rebuilt, and the three
        /// collection grids get forced rebindings because their contents may have been replaced.
        /// </summary>
        private void supportElementListViewControlPumpDefinitions_SynchronizationExecuted(object sender, System.EventArgs e)
        {
            ShouldRefresh = true;
            this.DisplayHeadPanel();
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
            this.UpdateGraph(null);
            collectionFieldDefinitionControlVariableSpeedDrive.ForceRefreshBindings();
            collectionFieldDefinitionControlMultiplePointEfficiencyCurve.ForceRefreshBindings();
            collectionFieldDefinitionControlMultiplePointCurve.ForceRefreshBindings();
        }

        /// <summary>
        /// The list toolbar can add, delete or duplicate definitions. Focus is moved off the
        /// current editor and the model is committed first, so a half-typed value is stored before
        /// the list changes.
        /// </summary>
        private void supportElementListViewControlPumpDefinitions_ToolbarClicked(object sender, System.EventArgs e)
        {
            this.SelectNextControl(this, true, true, false, true);
            PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Commit();
        }

        /// <summary>
        /// Only the grid on the visible head panel redraws the graph, and only for ItemsModified.
        /// Position changes and edits to grids for other pump types are ignored. The other three
        /// grid handlers follow the same rule.
        /// </summary>
        private void flexGridControlItemsChanged_DesignPoint(object aobject, ItemsChangedEventArgs e)
        {
            if(!panelDesignPoint.Visible) return;

            if(e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                UpdateGraph(null);
            }
        }

        private void flexGridControlItemsChanged_Standard(object aobject, ItemsChangedEventArgs e)
        {
            if(!panelStandard.Visible) return;

            if(e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                UpdateGraph(null);
            }
        }

        private void flexGridControlItemsChanged_StandardExtended(object aobject, ItemsChangedEventArgs e)
        {
            if(!panelStandardExtended.Visible) return;

            if(e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                UpdateGraph(null);
            }
        }

        private void flexGridControlItemsChanged_CustomExtended(object aobject, ItemsChangedEventArgs e)
        {
            if(!panelCustomExtended.Visible) return;

            if(e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                UpdateGraph(null);
            }
        }

        /// <summary>
        /// The constant power value changes the curve, so the chart is redrawn from the default
        /// graph model.
        /// </summary>
        private void ConstantPower_ValueSet(object sender, System.EventArgs e)
        {
            this.UpdateGraph(null);
        }

        /// <summary>
        /// The saved form settings are loaded before the base load runs. The first graph is drawn
        /// only when a definition is selected (position above -1).
        /// </summary>
        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            base.LoadFormSettings();
            base.SyrofenForm_Load(sender, e);
            this.DisplayHeadPanel();
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1)
            {
                // Layout is suspended and the chart hidden while the first graph is built, so the
                // partly configured chart is not painted. ResumeLayout(true) then lays the form
                // out once.
                this.SuspendLayout();
                lineChartControlPumpCurve.Visible = false;
                this.UpdateGraph(null);
                lineChartControlPumpCurve.Visible = true;

                this.ResumeLayout(true);
            }
            // Makes the multipoint grid as wide as the head page. Focus then goes to the
            // definitions list, so the keyboard works on the list from the start.
            collectionFieldDefinitionControlMultiplePointCurve.Width = tabPageHead.Width;
            supportElementListViewControlPumpDefinitions.ListViewControl.Select();
            supportElementListViewControlPumpDefinitions.ListViewControl.Focus();
        }

        /// <summary>
        /// Flushes every pending edit before the model's Ok runs. The flow-depth, flow-volume and
        /// NPSH grids may never have been bound, so HandleLeave is called on each of them only when
        /// its CollectionDomainFieldDefinition is set. Settings are saved before the base Closing
        /// handler runs.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.SelectNextControl(this, true, true, false, true);

            collectionFieldDefinitionControlMultiplePointCurve.HandleLeave();
            collectionFieldDefinitionControlMultiplePointEfficiencyCurve.HandleLeave();
            collectionFieldDefinitionControlVariableSpeedDrive.HandleLeave();

            // These three controls are bound only when the matching field exists or NPSH is
            // supported, so an unbound control is skipped.
            if(collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionDomainFieldDefinition != null)
            {
                collectionFieldDefinitionControlPumpFlowDepthCurve.HandleLeave();
            }

            if(collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionDomainFieldDefinition != null)
            {
                collectionFieldDefinitionControlPumpFlowVolumeCurve.HandleLeave();
            }

            if(collectionFieldDefinitionControlNPSH.CollectionDomainFieldDefinition != null)
            {
                collectionFieldDefinitionControlNPSH.HandleLeave();
            }

            // Ok is called after all grids have released their edits, so the model accepts the
            // final values.
            PumpDefinitionEditorFormModel.Ok();

            base.SaveFormSettings();
            base.SyrofenForm_Closing(sender, e);

        }

        #endregion

        #region TableEditorModel events


        /// <summary>
        /// Items were added, removed or changed in the definitions list. Only the head panel is
        /// switched again here, because the head page holds the type that decides both the panel
        /// and the curve.
        /// </summary>
        private void PumpDefinitionListViewEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            this.RefreshBoundControls(this, EventArgs.Empty);
            this.DisplayHeadPanel();
            this.UpdateGraph(null);
        }
        private void ConstantEfficiency_ValueSet(object sender, EventArgs e)
        {
            this.UpdateGraph(null);
        }

        private void BestEfficiencyFlow_ValueSet(object sender, EventArgs e)
        {
            this.UpdateGraph(null);
        }
        private void BestEfficiency_ValueSet(object sender, EventArgs e)
        {
            this.UpdateGraph(null);
        }

        /// <summary>
        /// HandleLeave flushes the edited efficiency row before the graph is rebuilt, so the
        /// efficiency curve uses the value just entered.
        /// </summary>
        private void collectionFieldDefinitionControlMultiplePointEfficiencyCurve_PositionChanged(object aobject, PositionEventArgs apea)
        {
            collectionFieldDefinitionControlMultiplePointEfficiencyCurve.HandleLeave();
            this.UpdateGraph(null);
            this.UpdateToolbarState();
        }

        /// <summary>
        /// Moving the row in this collection grid only affects which delete buttons are enabled.
        /// The next few handlers do the same for their own grids.
        /// </summary>
        private void collectionFieldDefinitionControlVariableSpeedDrive_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.UpdateToolbarState();
        }

        private void collectionFieldDefinitionControlPumpFlowVolumeCurve_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.UpdateToolbarState();
        }

        private void collectionFieldDefinitionControlPumpFlowDepthCurve_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.UpdateToolbarState();
        }

        private void collectionFieldDefinitionControlMultiplePointCurve_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.UpdateToolbarState();
        }

        private void collectionFieldDefinitionControlNPSH_PositionChanged(object aobject, PositionEventArgs apea)
        {
            this.UpdateToolbarState();
        }

        /// <summary>
        /// Wired in InitializeBindings, and only when NPSH is supported. It enables or disables the
        /// NPSH panel to follow the UseNPSHCurve flag.
        /// </summary>
        private void UseNPSHCurve_ValueSet(object sender, EventArgs e)
        {
            this.UpdateNPSHPanel();
        }

        /// <summary>
        /// Changes of type PositionChanged are ignored. For any other change the graph is built
        /// from the multipoint curve table itself, which must be a
        /// MultiPointPumpCurveTableEditorModel for the cast to work. It gets the current element
        /// id, the pump curve manager, the number presentation manager and the efficiency-support
        /// flag.
        /// </summary>
        private void collectionFieldDefinitionControlMultiplePointCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if(e.ItemChangeType != ItemChangeType.PositionChanged)
            {
                UpdateGraph(((MultiPointPumpCurveTableEditorModel)collectionFieldDefinitionControlMultiplePointCurve.CollectionTableModel).GraphModel(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.ElementId, PumpDefinitionEditorFormModel.PumpCurveManager, PumpDefinitionEditorFormModel.NumericPresentationManager, PumpDefinitionEditorFormModel.SupportsEfficiency));
            }
        }
        /// <summary>
        /// For the flow-volume and flow-depth grids the graph comes from the collection table
        /// model's own GraphModel(). The model must be a CollectionElementTableEditorModelBase for
        /// the cast to work.
        /// </summary>
        private void collectionFieldDefinitionControlPumpFlowVolumeCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if(e.ItemChangeType != ItemChangeType.PositionChanged)
            {
                UpdateGraph(((CollectionElementTableEditorModelBase)collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionTableModel).GraphModel());
            }
        }
        private void collectionFieldDefinitionControlPumpFlowDepthCurve_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if(e.ItemChangeType != ItemChangeType.PositionChanged)
            {
                UpdateGraph(((CollectionElementTableEditorModelBase)collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionTableModel).GraphModel());
            }
        }

        /// <summary>
        /// When the user-defined flag is cleared, the model is committed and the stored max BEP
        /// flow is overwritten with the value ComputeMaximumBEPFlow returns, so the field shows the
        /// computed value again. When the flag is set, the stored value is kept for the user to
        /// edit. Either way the controls and the chart are refreshed.
        /// </summary>
        private void HasUserDefinedBEPMaxFlow_ValueSet(object sender, EventArgs e)
        {
            if(!(bool)fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition.Value)
            {
                PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Commit();
                PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldNamed("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow").SetValue(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.ElementId, PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.ComputeMaximumBEPFlow());
            }
            RefreshBoundControls(this, EventArgs.Empty);
            UpdateGraph(null);
        }

        private void UserDefinedMaxBEPFlow_ValueSet(object sender, EventArgs e)
        {
            UpdateGraph(null);
        }

        /// <summary>
        /// This handler is wired to the grid control in the designer. After every ItemsModified
        /// change it calls GridBeginEdit(true) on the same grid.
        /// </summary>
        private void flexGridControlStandardExtended_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            if(e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                flexGridControlStandardExtended.GridBeginEdit(true);
            }
        }

        /// <summary>
        /// Tool strips report the clicked item instead of a button, but the Tag dispatch works the
        /// same way as for the older toolbars.
        /// </summary>
        private void toolStripPumpFlowDepthCurve_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch((string)e.ClickedItem.Tag)
            {
                case "New":
                    {
                        collectionFieldDefinitionControlPumpFlowDepthCurve.AddNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlPumpFlowDepthCurve.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        private void toolStripPumpFlowVolumeCurve_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch((string)e.ClickedItem.Tag)
            {
                case "New":
                    {
                        collectionFieldDefinitionControlPumpFlowVolumeCurve.AddNew();
                        break;
                    }
                case "Delete":
                    {
                        collectionFieldDefinitionControlPumpFlowVolumeCurve.FlexGridControl.DeleteSelectedItems();
                        break;
                    }
            }
        }

        /// <summary>
        /// Changing the pump definition type changes which head panel is shown, and the efficiency
        /// panel is switched as well. The controls, the graph and the delete buttons are then
        /// brought up to date.
        /// </summary>
        private void fieldDefinitionControlPumpDefinitionType_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            this.DisplayHeadPanel();
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
            this.UpdateGraph(null);
            this.UpdateToolbarState();
        }

        /// <summary>
        /// Changing the efficiency type only swaps the efficiency panel. The controls, graph and
        /// toolbars are refreshed to match.
        /// </summary>
        private void fieldDefinitionControlPumpEfficiency_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
        {
            this.DisplayEFficiencyPanel();
            this.RefreshBoundControls(this, EventArgs.Empty);
            this.UpdateGraph(null);
            this.UpdateToolbarState();
        }

        #endregion

        #endregion

        #region Initialization Implementation

        /// <summary>
        /// Every caption is looked up in the TextManager under the control's Name, and the form
        /// title under the form's Name. Renaming a control in the designer therefore changes the
        /// text key it uses.
        /// </summary>
        protected override void InitializeText()
        {
            this.Text = Syrofen.Support.Support.TextManager.Current[Name];

            tabPageHead.Text = TextManager.Current[tabPageHead.Name];
            tabPageEfficiency.Text = TextManager.Current[tabPageEfficiency.Name];
            tabPageNPSH.Text = TextManager.Current[tabPageNPSH.Name];
            tabPageMotor.Text = TextManager.Current[tabPageMotor.Name];
            tabPageLibrary.Text = TextManager.Current[tabPageLibrary.Name];
            tabPageNotes.Text = TextManager.Current[tabPageNotes.Name];

            buttonClose.Text = TextManager.Current[buttonClose.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];
            // All "New" buttons share the tooltipNew entry and all "Delete" buttons share
            // tooltipDelete.
            toolBarButtonMultiplePointNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolBarButtonMultiEfficiencyNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolBarButtonVariableSpeedNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolBarButtonMultiplePointDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolBarButtonMultiEfficiencyDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolBarButtonVariableSpeedDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            toolBarButtonNPSHNew.ToolTipText = TextManager.Current["tooltipNew"];
            toolBarButtonNPSHDelete.ToolTipText = TextManager.Current["tooltipDelete"];
            groupBoxVariableSpeedDrive.Text = TextManager.Current["pumpSpeedVsMotorDriveAndEfficiency"];
        }

        /// <summary>
        /// Points each control at a field definition or table model of the list editor model. The
        /// designer leaves these null, so this must run before InitializeEvents, which subscribes
        /// through them. Optional features, such as transient data, NPSH and flow curves, are bound
        /// only when supported, and their tab is removed otherwise.
        /// </summary>
        protected override void InitializeBindings()
        {
            this.fieldDefinitionControlPumpDefinitionType.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpDefinitionType");

            this.flexGridControDesignPoint.TableModel = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.DesignPointTableModel;
            this.flexGridControlStandard.TableModel = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.StandardTableModel;
            this.flexGridControlStandardExtended.TableModel = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.StandardExtendedTableModel;
            this.flexGridControlCustomExtended.TableModel = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.CustomExtendedTableModel;
            this.fieldDefinitionControlConstantPower.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("ConstantPowerType_PumpPower");
            // FieldDefinitionNamed returns a general definition. The collection controls need a
            // CollectionDomainFieldDefinition, so the result is cast, and the cast fails if the
            // named field is of another kind.
            this.collectionFieldDefinitionControlMultiplePointCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldDefinitionNamed("PumpCurve");
            // A paste into the multipoint grid is followed by ending the edit and committing; see
            // MultiplePointCurve_AfterPaste.
            collectionFieldDefinitionControlMultiplePointCurve.FlexGridControl.AfterPaste += new EventHandler(MultiplePointCurve_AfterPaste);
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldDefinitionNamed("DischargeEfficiencyCurve");
            this.collectionFieldDefinitionControlVariableSpeedDrive.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldDefinitionNamed("SpeedEfficiencyCurve");
            fieldDefinitionControlPumpEfficiency.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpEfficiencyType");
            fieldDefinitionControlBEPFlow.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("BestEfficiencyPointType_BEPFlow");
            fieldDefinitionControlBEPEfficiency.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("BestEfficiencyPointType_BEPEfficiency");
            fieldDefinitionControlConstantEfficiency.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("ConstantEfficiencyType_PumpEfficiency");
            fieldDefinitionControlMotorEfficiciency.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_MotorEfficiency");
            fieldDefinitionControlIsVariableSpeedDrive.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive");
            fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlow");
            fieldDefinitionControlUserDefinedBEPFlow.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow");
            this.listViewControlLibrary.ListViewModel = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.SynchronizableElementEditorModel.SynchronizationDetails;
            this.listViewControlLibrary.BindToListViewModel();
            this.notesFieldDefinitionControl.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("Notes");

            // The list control model gets GetGraphImage as its graph image delegate, which hands
            // it this chart control.
            lineChartControlPumpCurve.ClearSeriesOnInitialization = true;
            PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.GraphImageDelegate = new Syrofen.Water.Forms.Application.GraphImageDelegate(this.GetGraphImage);

            // At startup the stored BEP maximum flow is replaced by the computed one when the user
            // has not set their own. The depth-flow and volume-flow types are left alone; they
            // are drawn from flow-depth or flow-volume curves.
            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1)
            {
                PumpDefinitionTypeEnum selectedPumpType = (PumpDefinitionTypeEnum)fieldDefinitionControlPumpDefinitionType.FieldDefinition.Value;
                if(selectedPumpType != PumpDefinitionTypeEnum.DepthFlow && selectedPumpType != PumpDefinitionTypeEnum.DepthFlowVariableSpeed && selectedPumpType != PumpDefinitionTypeEnum.VolumeFlow &&
                    !(bool)fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition.Value)
                {
                    PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldNamed("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow").SetValue(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.ElementId, PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.ComputeMaximumBEPFlow());
                    RefreshBoundControls(this, EventArgs.Empty);
                }
            }

            // Without transient settings, the four transient field controls stay unbound and their
            // tab page is removed from the tab control.
            if(PumpDefinitionEditorFormModel.SupportsTransientSettings)
            {
                this.fieldDefinitionControlPumpAndMotorInertia.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_PumpAndMotorInertia");
                this.fieldDefinitionControlFullSpeed.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_FullSpeed");
                this.fieldDefinitionControlSpecificSpeed.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_SpecificSpeed");
                this.fieldDefinitionControlReverseSpinAllowed.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_ReverseSpinAllowed");
            }
            else
            {
                this.tabControlInput.TabPages.Remove(tabPageHAMMER);
            }

            // The NPSH flag, safety factor and curve are bound together. Later code treats a bound
            // safety factor as proof that the flag is bound too.
            if(PumpDefinitionEditorFormModel.SupportsNPSH)
            {
                this.fieldDefinitionControlDefineNPSH.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_UseNPSHCurve");
                // This ValueSet handler is added here, not in InitializeEvents, because the field
                // exists only when NPSH is supported.
                this.fieldDefinitionControlDefineNPSH.FieldDefinition.ValueSet += new System.EventHandler(UseNPSHCurve_ValueSet);
                this.fieldDefinitionControlNPSHSafetyFactor.FieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_NPSHCurveSafetyFactor");
                this.collectionFieldDefinitionControlNPSH.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldDefinitionNamed("NPSHCurve");
            }
            else
            {
                this.tabControlInput.TabPages.Remove(tabPageNPSH);
            }

            // BindingFieldDefinitionNamed can return null for these curve fields. The control is
            // then left unbound, and every later use of it checks CollectionDomainFieldDefinition
            // for null first.
            IFieldDefinition fieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpFlowDepthCurve");
            if(fieldDefinition != null)
            {
                collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)fieldDefinition;
            }
            fieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpFlowVolumeCurve");
            if(fieldDefinition != null)
            {
                collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinition)fieldDefinition;
            }
            this.UpdateToolbarState();

            // Connects the help button to a fixed help topic id.
            base.InitializeHelpEx(this.buttonHelp, "35083");
            // The left-hand list control loads its model after all bindings are set, so handlers
            // it triggers find the controls already bound.
            this.supportElementListViewControlPumpDefinitions.LoadUserControl(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel);

            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1)
            {
                RefreshBoundControls(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gives every toolbar and tool strip the same two icons and sets the chart and form icons.
        /// Tab pages for features the model does not support are removed here.
        /// </summary>
        protected override void InitializeVisually()
        {
            // One ImageList is shared by all six bars. Index 0 is "new" and index 1 is "delete",
            // in the order the icons are added, so adding more icons must keep those two
            // positions.
            ImageList componentImageList = new ImageList();
            componentImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            componentImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            toolBarMultiplePoint.ImageList = componentImageList;
            toolBarButtonMultiplePointNew.ImageIndex = 0;
            toolBarButtonMultiplePointDelete.ImageIndex = 1;

            toolBarMultipleEfficiencyCurve.ImageList = componentImageList;
            toolBarButtonMultiEfficiencyNew.ImageIndex = 0;
            toolBarButtonMultiEfficiencyDelete.ImageIndex = 1;

            toolBarVariableSpeedDrive.ImageList = componentImageList;
            toolBarButtonVariableSpeedNew.ImageIndex = 0;
            toolBarButtonVariableSpeedDelete.ImageIndex = 1;

            toolStripPumpFlowDepthCurve.ImageList = componentImageList;
            toolStripButtonPumpFlowDepthCurveNew.ImageIndex = 0;
            toolStripButtonPumpFlowDepthCurveDelete.ImageIndex = 1;

            toolStripPumpFlowVolumeCurve.ImageList = componentImageList;
            toolStripButtonPumpFlowVolumeCurveNew.ImageIndex = 0;
            toolStripButtonPumpFlowVolumeCurveDelete.ImageIndex = 1;

            toolBarNPSH.ImageList = componentImageList;
            toolBarButtonNPSHNew.ImageIndex = 0;
            toolBarButtonNPSHDelete.ImageIndex = 1;

            lineChartControlPumpCurve.Chart.Legend.Visible = false;
            this.Icon = (Icon)GraphicResourceManager.Current["pumpcurve"];

            if(!PumpDefinitionEditorFormModel.SupportsTransientSettings)
            {
                this.tabControlInput.TabPages.Remove(tabPageHAMMER);
            }

            // Without complex pump data the efficiency and motor pages are removed.
            // RefreshBoundControls uses the same flag to skip those pages' controls.
            if(!PumpDefinitionEditorFormModel.SupportsComplexPumpData)
            {
                this.tabControlInput.TabPages.Remove(tabPageEfficiency);
                this.tabControlInput.TabPages.Remove(tabPageMotor);
            }
        }

        /// <summary>
        /// Subscribes to the list control, field ValueSet events and table model ItemsChanged. Each
        /// call dereferences FieldDefinition or TableModel, so InitializeBindings must already have
        /// assigned them, or a NullReferenceException follows.
        /// </summary>
        protected override void InitializeEvents()
        {
            supportElementListViewControlPumpDefinitions.PositionChanged += new PositionChangeHandler(PumpDefinitionListViewEditorModel_PositionChanged);
            supportElementListViewControlPumpDefinitions.ToolbarClicked += new System.EventHandler(supportElementListViewControlPumpDefinitions_ToolbarClicked);
            supportElementListViewControlPumpDefinitions.ReportClicked += new System.EventHandler(supportElementListViewControlPumpDefinitions_ReportClicked);
            supportElementListViewControlPumpDefinitions.ItemsChanged += new ItemsChangedEventHandler(PumpDefinitionListViewEditorModel_ItemsChanged);
            supportElementListViewControlPumpDefinitions.FormatChanged += new FormatChangeHandler(PumpDefinitionListViewEditorModel_FormatChanged);
            supportElementListViewControlPumpDefinitions.SynchronizationExecuted += new System.EventHandler(supportElementListViewControlPumpDefinitions_SynchronizationExecuted);
            supportElementListViewControlPumpDefinitions.SynchronizationStarted += new System.EventHandler(supportElementListViewControlPumpDefinitions_SynchronizationStarted);
            fieldDefinitionControlIsVariableSpeedDrive.FieldDefinition.ValueSet += new System.EventHandler(IsVariableSpeedDrive_ValueSet);
            fieldDefinitionControlConstantPower.FieldDefinition.ValueSet += new System.EventHandler(ConstantPower_ValueSet);
            fieldDefinitionControlUserDefinedBEPFlow.FieldDefinition.ValueSet += new System.EventHandler(UserDefinedMaxBEPFlow_ValueSet);
            fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition.ValueSet += new System.EventHandler(HasUserDefinedBEPMaxFlow_ValueSet);
            fieldDefinitionControlConstantEfficiency.FieldDefinition.ValueSet += new System.EventHandler(ConstantEfficiency_ValueSet);
            fieldDefinitionControlBEPFlow.FieldDefinition.ValueSet += new System.EventHandler(BestEfficiencyFlow_ValueSet);
            fieldDefinitionControlBEPEfficiency.FieldDefinition.ValueSet += new System.EventHandler(BestEfficiency_ValueSet);
            // These handlers listen to the table models behind the head grids, not to the grid
            // controls, so edits made through the models also reach them.
            flexGridControDesignPoint.TableModel.ItemsChanged += new ItemsChangedEventHandler(flexGridControlItemsChanged_DesignPoint);
            flexGridControlStandard.TableModel.ItemsChanged += new ItemsChangedEventHandler(flexGridControlItemsChanged_Standard);
            flexGridControlStandardExtended.TableModel.ItemsChanged += new ItemsChangedEventHandler(flexGridControlItemsChanged_StandardExtended);
            flexGridControlCustomExtended.TableModel.ItemsChanged += new ItemsChangedEventHandler(flexGridControlItemsChanged_CustomExtended);
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlMultiplePointEfficiencyCurve_PositionChanged);
            this.collectionFieldDefinitionControlVariableSpeedDrive.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlVariableSpeedDrive_PositionChanged);
            this.collectionFieldDefinitionControlMultiplePointCurve.PositionChanged += new PositionChangeHandler(collectionFieldDefinitionControlMultiplePointCurve_PositionChanged);
            this.collectionFieldDefinitionControlMultiplePointCurve.ItemsChanged += new ItemsChangedEventHandler(collectionFieldDefinitionControlMultiplePointCurve_ItemsChanged);
        }

        /// <summary>
        /// Unsubscribes by building new delegates. This works because delegate removal matches on
        /// target and method, not on the delegate instance.
        /// </summary>
        protected override void DisposeEvents()
        {

            // Nothing is removed once the form has been disposed.
            if(IsDisposed == false)
            {
                supportElementListViewControlPumpDefinitions.PositionChanged -= new PositionChangeHandler(PumpDefinitionListViewEditorModel_PositionChanged);
                supportElementListViewControlPumpDefinitions.ToolbarClicked -= new System.EventHandler(supportElementListViewControlPumpDefinitions_ToolbarClicked);
                supportElementListViewControlPumpDefinitions.ReportClicked -= new System.EventHandler(supportElementListViewControlPumpDefinitions_ReportClicked);
                supportElementListViewControlPumpDefinitions.ItemsChanged -= new ItemsChangedEventHandler(PumpDefinitionListViewEditorModel_ItemsChanged);
                supportElementListViewControlPumpDefinitions.FormatChanged -= new FormatChangeHandler(PumpDefinitionListViewEditorModel_FormatChanged);
                supportElementListViewControlPumpDefinitions.SynchronizationExecuted -= new System.EventHandler(supportElementListViewControlPumpDefinitions_SynchronizationExecuted);
                supportElementListViewControlPumpDefinitions.SynchronizationStarted -= new System.EventHandler(supportElementListViewControlPumpDefinitions_SynchronizationStarted);
                fieldDefinitionControlIsVariableSpeedDrive.FieldDefinition.ValueSet -= new System.EventHandler(IsVariableSpeedDrive_ValueSet);
                fieldDefinitionControlConstantPower.FieldDefinition.ValueSet -= new System.EventHandler(ConstantPower_ValueSet);
                fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition.ValueSet -= new System.EventHandler(HasUserDefinedBEPMaxFlow_ValueSet);
                fieldDefinitionControlConstantEfficiency.FieldDefinition.ValueSet -= new System.EventHandler(ConstantEfficiency_ValueSet);
                fieldDefinitionControlBEPFlow.FieldDefinition.ValueSet -= new System.EventHandler(BestEfficiencyFlow_ValueSet);
                fieldDefinitionControlBEPEfficiency.FieldDefinition.ValueSet -= new System.EventHandler(BestEfficiency_ValueSet);
                flexGridControDesignPoint.TableModel.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlItemsChanged_DesignPoint);
                flexGridControlStandard.TableModel.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlItemsChanged_Standard);
                flexGridControlStandardExtended.TableModel.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlItemsChanged_StandardExtended);
                flexGridControlCustomExtended.TableModel.ItemsChanged -= new ItemsChangedEventHandler(flexGridControlItemsChanged_CustomExtended);

                this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlMultiplePointEfficiencyCurve_PositionChanged);
                this.collectionFieldDefinitionControlVariableSpeedDrive.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlVariableSpeedDrive_PositionChanged);
                this.collectionFieldDefinitionControlMultiplePointCurve.PositionChanged -= new PositionChangeHandler(collectionFieldDefinitionControlMultiplePointCurve_PositionChanged);
                this.collectionFieldDefinitionControlMultiplePointCurve.ItemsChanged -= new ItemsChangedEventHandler(collectionFieldDefinitionControlMultiplePointCurve_ItemsChanged);
            }
        }

        /// <summary>
        /// Reloads every bound control from the model, unless a synchronization has turned
        /// ShouldRefresh off. Grids and toolbars are enabled only while a definition is selected
        /// (position above -1). Controls for optional features are refreshed only when they were
        /// bound. Efficiency and motor controls are refreshed only when complex pump data is
        /// supported.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // Turned off between SynchronizationStarted and SynchronizationExecuted.
            if(ShouldRefresh == false)
            {
                return;
            }

            this.fieldDefinitionControlPumpDefinitionType.RefreshControls();
            this.fieldDefinitionControlConstantPower.RefreshControls();
            // With no row selected (position -1) the head grids are disabled, and FullRefresh
            // redraws them in that state.
            this.flexGridControDesignPoint.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            this.flexGridControDesignPoint.FullRefresh();
            this.flexGridControlStandard.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            this.flexGridControlStandard.FullRefresh();
            this.flexGridControlStandardExtended.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            this.flexGridControlStandardExtended.FullRefresh();
            this.flexGridControlCustomExtended.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            this.flexGridControlCustomExtended.FullRefresh();

            // Same flag that removes the efficiency and motor pages in InitializeVisually.
            if(PumpDefinitionEditorFormModel.SupportsComplexPumpData)
            {
                this.fieldDefinitionControlPumpEfficiency.RefreshControls();
                fieldDefinitionControlConstantEfficiency.RefreshControls();
                fieldDefinitionControlBEPEfficiency.RefreshControls();
                fieldDefinitionControlBEPFlow.RefreshControls();
                fieldDefinitionControlIsUserDefinedBEPFlow.RefreshControls();
                fieldDefinitionControlUserDefinedBEPFlow.RefreshControls();

                // With a selection, the variable speed drive group is enabled exactly when
                // IsVariableSpeedDrive is true. With no selection the group is always disabled, so
                // the flag field is never read without a current row.
                if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1)
                {
                    IBindingFieldDefinition isVsdIBFD = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("IdahoPumpDefinition_IsVariableSpeedDrive");
                    groupBoxVariableSpeedDrive.Enabled = (bool)isVsdIBFD.Value;
                }
                else
                {
                    groupBoxVariableSpeedDrive.Enabled = false;
                }
                fieldDefinitionControlIsVariableSpeedDrive.RefreshControls();
                fieldDefinitionControlMotorEfficiciency.RefreshControls();
            }
            this.notesFieldDefinitionControl.RefreshControls();

            this.collectionFieldDefinitionControlMultiplePointCurve.RefeshControls();
            this.collectionFieldDefinitionControlMultiplePointEfficiencyCurve.RefeshControls();
            this.collectionFieldDefinitionControlVariableSpeedDrive.RefeshControls();
            this.fieldDefinitionControlPumpAndMotorInertia.RefreshControls();
            this.fieldDefinitionControlFullSpeed.RefreshControls();
            this.fieldDefinitionControlSpecificSpeed.RefreshControls();
            this.fieldDefinitionControlReverseSpinAllowed.RefreshControls();
            // The toolbar and each of its buttons are enabled or disabled together from the same
            // position test. Delete buttons are later narrowed further by UpdateToolbarState.
            this.toolBarMultiplePoint.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;

            foreach(ToolBarButton button in this.toolBarMultiplePoint.Buttons)
            {
                button.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            }
            this.toolBarMultipleEfficiencyCurve.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;

            foreach(ToolBarButton button in this.toolBarMultipleEfficiencyCurve.Buttons)
            {
                button.Enabled = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1;
            }
            // These controls stay unbound when their field is missing or NPSH is unsupported, so
            // they are refreshed only when bound.
            if(collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionDomainFieldDefinition != null)
            {
                this.collectionFieldDefinitionControlPumpFlowDepthCurve.RefeshControls();
            }

            if(collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionDomainFieldDefinition != null)
            {
                this.collectionFieldDefinitionControlPumpFlowVolumeCurve.RefeshControls();
            }

            if(collectionFieldDefinitionControlNPSH.CollectionDomainFieldDefinition != null)
            {
                this.collectionFieldDefinitionControlNPSH.RefeshControls();
            }

            if(fieldDefinitionControlDefineNPSH.FieldDefinition != null)
            {
                this.fieldDefinitionControlDefineNPSH.RefreshControls();
            }

            // The safety factor is bound only together with the UseNPSHCurve flag, so
            // UpdateNPSHPanel can read that flag here.
            if(fieldDefinitionControlNPSHSafetyFactor.FieldDefinition != null)
            {
                this.fieldDefinitionControlNPSHSafetyFactor.RefreshControls();
                this.UpdateNPSHPanel();
            }
        }

        /// <summary>
        /// When the UseNPSHCurve flag is bound, the NPSH panel is enabled when the flag is true and
        /// disabled when it is false. When the flag is not bound the panel is hidden.
        /// </summary>
        private void UpdateNPSHPanel()
        {
            IBindingFieldDefinition definition = this.fieldDefinitionControlDefineNPSH.FieldDefinition;
            if(definition != null)
            {
                if((bool)definition.Value)
                {
                    this.panelNPSH.Enabled = true;
                }
                else
                {
                    this.panelNPSH.Enabled = false;
                }
            }
            else
            {
                // Reached only when NPSH is unsupported. The NPSH tab has already been removed in
                // that case.
                this.panelNPSH.Visible = false;
            }
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// Shows the one head panel that matches the selected definition's PumpDefinitionType and
        /// hides the other seven. Nothing happens unless the first tab is selected, so the panels
        /// keep their state until the tab handler calls this again after a switch.
        /// </summary>
        private void DisplayHeadPanel()
        {
            // Index 0 is the head page, the first one added in the designer.
            if(tabControlInput.SelectedIndex != 0)
            {
                return;
            }

            // Every panel is hidden first, so a type with no case below, or an invalid position,
            // leaves the page empty.
            panelConstantPower.Visible = false;
            panelDesignPoint.Visible = false;
            panelStandard.Visible = false;
            panelStandardExtended.Visible = false;
            panelCustomExtended.Visible = false;
            panelMultiplePoint.Visible = false;
            panelPumpFlowDepthCurve.Visible = false;
            panelPumpFlowVolumeCurve.Visible = false;

            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position < 0)
            {
                return;
            }

            // Guards against a position past the end, which can happen while rows are being
            // deleted. With Count 3 and position 3, for example, all panels stay hidden.
            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position >= PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Count)
            {
                return;
            }

            IBindingFieldDefinition fieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpDefinitionType");

            switch((PumpDefinitionTypeEnum)fieldDefinition.Value)
            {
                case PumpDefinitionTypeEnum.ConstantPowerType:
                    {
                        panelConstantPower.Visible = true;
                        panelConstantPower.BringToFront();
                        break;
                    }
                case PumpDefinitionTypeEnum.DesignPointType:
                    {
                        panelDesignPoint.Visible = true;
                        panelDesignPoint.BringToFront();
                        // The table models for the grid-based types are refreshed when their panel
                        // appears, so the grid shows the current element's values.
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.DesignPointTableModel.Refresh();
                        break;
                    }
                case PumpDefinitionTypeEnum.StandardType:
                    {
                        panelStandard.Visible = true;
                        panelStandard.BringToFront();
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.StandardTableModel.Refresh();
                        break;
                    }
                case PumpDefinitionTypeEnum.StandardExtendedType:
                    {
                        panelStandardExtended.Visible = true;
                        panelStandardExtended.BringToFront();
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.StandardExtendedTableModel.Refresh();
                        break;
                    }
                case PumpDefinitionTypeEnum.CustomExtendedType:
                    {
                        panelCustomExtended.Visible = true;
                        panelCustomExtended.BringToFront();
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.CustomExtendedTableModel.Refresh();
                        break;
                    }
                case PumpDefinitionTypeEnum.MultiplePointType:
                    {
                        panelMultiplePoint.Visible = true;
                        panelMultiplePoint.BringToFront();
                        break;
                    }
                // Both depth-flow types use the flow-depth curve panel.
                case PumpDefinitionTypeEnum.DepthFlow:
                case PumpDefinitionTypeEnum.DepthFlowVariableSpeed:
                    {
                        panelPumpFlowDepthCurve.Visible = true;
                        panelPumpFlowDepthCurve.BringToFront();
                        break;
                    }
                case PumpDefinitionTypeEnum.VolumeFlow:
                    {
                        panelPumpFlowVolumeCurve.Visible = true;
                        panelPumpFlowVolumeCurve.BringToFront();
                        break;
                    }
            }
        }

        /// <summary>
        /// Works like DisplayHeadPanel for PumpEfficiencyType: it shows the constant,
        /// best-efficiency-point or multiple-point panel. It runs only while tab index 1, the slot
        /// the efficiency page has in the designer order, is selected.
        /// </summary>
        private void DisplayEFficiencyPanel()
        {
            // On any other tab the efficiency panels keep their current visibility.
            if(tabControlInput.SelectedIndex != 1)
            {
                return;
            }

            panelConstantEfficiency.Visible = false;
            panelBestEfficiencyPoint.Visible = false;
            panelMultiplePointEfficiencyCurve.Visible = false;

            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position < 0)
            {
                return;
            }

            if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position >= PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Count)
            {
                return;
            }

            IBindingFieldDefinition fieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpEfficiencyType");
            switch((PumpEfficiencyTypeEnum)fieldDefinition.Value)
            {
            case PumpEfficiencyTypeEnum.ConstantEfficiencyType:
                    {
                        panelConstantEfficiency.Visible = true;
                        panelConstantEfficiency.BringToFront();
                        break;
                    }
                case PumpEfficiencyTypeEnum.BestEfficiencyPointType:
                    {
                        panelBestEfficiencyPoint.Visible = true;
                        panelBestEfficiencyPoint.BringToFront();
                        break;
                    }
                case PumpEfficiencyTypeEnum.MultipleEfficiencyPointsType:
                    {
                        panelMultiplePointEfficiencyCurve.Visible = true;
                        panelMultiplePointEfficiencyCurve.BringToFront();
                        break;
                    }
            }
        }

        /// <summary>
        /// Handed to the list control model as its GraphImageDelegate. It returns the live chart
        /// control as an object, not a rendered image.
        /// </summary>
        private object GetGraphImage()
        {
            return this.lineChartControlPumpCurve;
        }

        /// <summary>
        /// Rebuilds the chart from the given graph model, or from the list control model's
        /// PumpDefinitionGraphModel() when null is passed. While it runs, repainting is off and a
        /// "refreshing" label covers the chart. The finally block turns repainting back on and
        /// sends the label behind the chart even after an early return. As a side effect it also
        /// stores the computed max BEP flow unless the user has defined their own.
        /// </summary>
        private void UpdateGraph(IGraphModel graphModel)
        {
            // With AutoRepaint off, the many axis and title changes below cause only one repaint,
            // when the finally block turns it back on.
            lineChartControlPumpCurve.Chart.AutoRepaint = false;
            this.labelNoResults.Text = TextManager.Current["RefreshingPumpDefinitionGraph"];
            this.labelNoResults.Visible = true;
            this.labelNoResults.BringToFront();

            try
            {
                lineChartControlPumpCurve.ClearSeriesOnInitialization = true;
                lineChartControlPumpCurve.Chart.Series.Clear();
                // The default model may also be null, for example when there is nothing to draw.
                // The no-results branch below handles that.
                graphModel = graphModel == null ? PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionGraphModel() : graphModel;

                lineChartControlPumpCurve.ClearSeriesOnInitialization = true;
                lineChartControlPumpCurve.GraphModel = graphModel;
                lineChartControlPumpCurve.Refresh();
                lineChartControlPumpCurve.Chart.Panel.Color = Color.White;
                lineChartControlPumpCurve.Chart.Panel.Shadow.Visible = false;

                lineChartControlPumpCurve.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
                lineChartControlPumpCurve.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
                lineChartControlPumpCurve.Chart.Footer.Text = string.Empty;
                lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;

                // With no model, the titles are cleared, the label switches to the no-results
                // text, and the method returns before any axis work.
                if(graphModel == null)
                {
                    this.labelNoResults.BringToFront();
                    lineChartControlPumpCurve.Chart.Header.Text = string.Empty;
                    lineChartControlPumpCurve.Chart.Footer.Text = string.Empty;
                    lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;
                    this.labelNoResults.Text = TextManager.Current["RefreshingPumpDefinitionGraphNoResults"];
                    return;
                }

                // The bottom axis is first left on automatic with a 10-pixel margin at each end,
                // so the chart computes a range from the data that can be read back below.
                lineChartControlPumpCurve.Chart.Axes.Bottom.MinimumOffset = 10;
                lineChartControlPumpCurve.Chart.Axes.Bottom.MaximumOffset = 10;
                lineChartControlPumpCurve.Chart.Axes.Bottom.AutomaticMinimum = true;
                lineChartControlPumpCurve.Chart.Axes.Bottom.AutomaticMaximum = true;
                lineChartControlPumpCurve.Chart.Axes.Bottom.Automatic = true;

                // Widens the range to cover both the automatic axis limits and the extreme X
                // values. For example, an automatic axis of 0 to 950 with data from 0 to 900 gives
                // a minimum of 0 and a maximum of 950.
                double maxValue = Math.Max(lineChartControlPumpCurve.Chart.Axes.Bottom.Maximum, lineChartControlPumpCurve.Chart.Axes.Bottom.MaxXValue);
                double minValue = Math.Min(lineChartControlPumpCurve.Chart.Axes.Bottom.Minimum, lineChartControlPumpCurve.Chart.Axes.Bottom.MinXValue);
                double newMinValue;
                double newMaxValue;
                double newIncrement;

                // The library turns the raw range into a minimum, maximum and tick increment.
                // These are then fixed on the axis with automatic scaling turned off, so later
                // refreshes keep the same scale.
                ChartLibrary.CalculateRangeAndIncrementForAxis(minValue, maxValue, out newMinValue, out newMaxValue, out newIncrement);

                lineChartControlPumpCurve.Chart.Axes.Bottom.AutomaticMinimum = false;
                lineChartControlPumpCurve.Chart.Axes.Bottom.AutomaticMaximum = false;
                lineChartControlPumpCurve.Chart.Axes.Bottom.Automatic = false;
                lineChartControlPumpCurve.Chart.Axes.Bottom.Minimum = newMinValue;
                lineChartControlPumpCurve.Chart.Axes.Bottom.Maximum = newMaxValue;
                lineChartControlPumpCurve.Chart.Axes.Bottom.Increment = newIncrement;

                // The header and the coefficient footers need a selected definition. With position
                // -1 the header keeps whatever text it had.
                if(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position > -1)
                {
                    lineChartControlPumpCurve.Chart.Header.Text = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.GetRowLabelAt(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Position);

                    // Each redraw with the user-defined flag off writes the computed max BEP flow
                    // into the field, so the stored value follows the current curve data.
                    if(!(bool)fieldDefinitionControlIsUserDefinedBEPFlow.FieldDefinition.Value)
                    {
                        PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.FieldNamed("IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlow").SetValue(PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.ElementId, PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.ComputeMaximumBEPFlow());
                    }

                    int elementID = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.ElementId;
                    // Coefficient footers are made only for PumpDefinitionGraphModel, and only
                    // when it reports coefficients for this element. Any other model is assigned
                    // and refreshed again instead.
                    PumpDefinitionGraphModel curveModel = graphModel as PumpDefinitionGraphModel;
                    if(curveModel != null)
                    {
                        if(curveModel.HasCoefficients(elementID))
                        {
                            // The footer is filled from the CoefficientsFooter template with five
                            // values: the A coefficient and its elevation unit, the converted B
                            // coefficient with a unit of elevation per flow to the power c, and
                            // the converted C coefficient.
                            string title = TextManager.Current["CoefficientsFooter", PumpDefinitionEditorFormModel.FormatElevation(curveModel.CoefficientA(elementID)), PumpDefinitionEditorFormModel.ElevationDisplayUnitLabel()
                                , PumpDefinitionEditorFormModel.FormatSmallCoefficient(PumpDefinitionEditorFormModel.ConvertBCoefficient(curveModel.CoefficientB(elementID), curveModel.CoefficientC(elementID))), PumpDefinitionEditorFormModel.ElevationDisplayUnitLabel() + "/(" + PumpDefinitionEditorFormModel.FlowDisplayUnitLabel() + ")^c"
                                , PumpDefinitionEditorFormModel.FormatCoefficient(PumpDefinitionEditorFormModel.ConvertCCoefficient(curveModel.CoefficientC(elementID)))];

                            lineChartControlPumpCurve.Chart.Footer.Text = title;
                            lineChartControlPumpCurve.Chart.Footer.Font.Color = Color.Black;
                            if(PumpDefinitionEditorFormModel.SupportsEfficiency)
                            {
                                IBindingFieldDefinition fieldDefinition = PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.BindingFieldDefinitionNamed("PumpDefinitionType");
                                PumpDefinitionTypeEnum selectedPumpType = (PumpDefinitionTypeEnum)fieldDefinition.Value;
                                // Only the extended types get the curve equation subfooter, with
                                // the model's maximum flow as the upper limit of Q. All other
                                // types, and forms without efficiency support, get an empty
                                // subfooter.
                                if(selectedPumpType == PumpDefinitionTypeEnum.StandardExtendedType || selectedPumpType == PumpDefinitionTypeEnum.CustomExtendedType)
                                {
                                    lineChartControlPumpCurve.Chart.SubFooter.Text = "H = a - bQ^c, Q <= " + PumpDefinitionEditorFormModel.FormatFlow(curveModel.MaximumFlow(elementID));
                                }
                                else
                                {
                                    lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;
                                }
                            }
                            else
                            {
                                lineChartControlPumpCurve.Chart.SubFooter.Text = string.Empty;
                            }

                            lineChartControlPumpCurve.Chart.SubFooter.Font.Color = Color.Black;
                        }
                    }
                    else
                    {
                        // For a graph model of another type the model is assigned again and the
                        // chart refreshed again. No coefficient footer is set.
                        lineChartControlPumpCurve.GraphModel = graphModel;
                        lineChartControlPumpCurve.Refresh();
                    }
                }

                if(graphModel is PumpDefinitionGraphModel)
                {
                    // With exactly two series, the right axis starts at zero, and both vertical
                    // axes span the full plot height (0 to 100 percent), so the two curves share
                    // the drawing area. The right axis grid is hidden so only the left axis grid
                    // shows.
                    if(lineChartControlPumpCurve.Chart.Series.Count == 2)
                    {
                        lineChartControlPumpCurve.Chart.Axes.Right.AutomaticMinimum = false;
                        lineChartControlPumpCurve.Chart.Axes.Right.Minimum = 0.0;
                        lineChartControlPumpCurve.Chart.Axes.Right.StartPosition = 0.0;
                        lineChartControlPumpCurve.Chart.Axes.Right.EndPosition = 100.0;
                        lineChartControlPumpCurve.Chart.Axes.Right.Grid.Visible = false;
                        lineChartControlPumpCurve.Chart.Axes.Left.StartPosition = 0.0;
                        lineChartControlPumpCurve.Chart.Axes.Left.EndPosition = 100.0;
                    }

                    // Each title area is shown only when it has text, so cleared footers take up
                    // no space.
                    lineChartControlPumpCurve.Chart.Header.Visible = lineChartControlPumpCurve.Chart.Header.Text.Length > 0;
                    lineChartControlPumpCurve.Chart.SubHeader.Visible = lineChartControlPumpCurve.Chart.SubHeader.Text.Length > 0;
                    lineChartControlPumpCurve.Chart.Footer.Visible = lineChartControlPumpCurve.Chart.Footer.Text.Length > 0;
                    lineChartControlPumpCurve.Chart.SubFooter.Visible = lineChartControlPumpCurve.Chart.SubFooter.Text.Length > 0;
                }
            }
            finally
            {
                // Runs on every exit, including the no-results return, so repainting is always
                // switched back on.
                lineChartControlPumpCurve.Chart.AutoRepaint = true;
                this.labelNoResults.SendToBack();
            }
        }

        /// <summary>
        /// Each delete button is enabled only when its collection has at least one row. A
        /// collection with zero rows disables it. The optional curve and NPSH buttons are updated
        /// only when their control is bound.
        /// </summary>
        private void UpdateToolbarState()
        {
            this.toolBarButtonMultiEfficiencyDelete.Enabled = collectionFieldDefinitionControlMultiplePointEfficiencyCurve.Count > 0;
            this.toolBarButtonMultiplePointDelete.Enabled = collectionFieldDefinitionControlMultiplePointCurve.Count > 0;
            this.toolBarButtonVariableSpeedDelete.Enabled = collectionFieldDefinitionControlVariableSpeedDrive.Count > 0;

            if(collectionFieldDefinitionControlPumpFlowDepthCurve.CollectionDomainFieldDefinition != null)
            {
                this.toolStripButtonPumpFlowDepthCurveDelete.Enabled = collectionFieldDefinitionControlPumpFlowDepthCurve.Count > 0;
            }

            if(collectionFieldDefinitionControlPumpFlowVolumeCurve.CollectionDomainFieldDefinition != null)
            {
                this.toolStripButtonPumpFlowVolumeCurveDelete.Enabled = collectionFieldDefinitionControlPumpFlowVolumeCurve.Count > 0;
            }

            if(collectionFieldDefinitionControlNPSH.CollectionDomainFieldDefinition != null)
            {
                this.toolBarButtonNPSHDelete.Enabled = collectionFieldDefinitionControlNPSH.Count > 0;
            }
            // Repaints the form so the new enabled states of the toolbar buttons are drawn.
            this.Refresh();
        }

        /// <summary>
        /// Negative ids mean "no preselection" and are ignored. Any other id is passed to
        /// SelectPosition.
        /// </summary>
        private void SelectElementID(int elementID)
        {
            if(elementID > -1)
            {
                PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.SelectPosition(elementID);
            }
        }

        /// <summary>
        /// A paste leaves the grid in edit mode. Ending the edit, flushing the grid with
        /// HandleLeave and then committing stores all pasted rows at once.
        /// </summary>
        private void MultiplePointCurve_AfterPaste(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlMultiplePointCurve.FlexGridControl.GridEndEdit();
            collectionFieldDefinitionControlMultiplePointCurve.HandleLeave();
            PumpDefinitionEditorFormModel.PumpDefinitionListViewControlModel.PumpDefinitionListViewEditorModel.Commit();
        }

        #endregion

        #region Data Implementation

        /// <summary>
        /// Created by the Graphics property on first use and disposed in Dispose.
        /// </summary>
        private Graphics m_graphics = null;
        /// <summary>
        /// Starts true, so refreshes run until a synchronization begins.
        /// </summary>
        private bool m_boolShouldRefresh = true;

        #endregion

    }
}
