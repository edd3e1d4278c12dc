/*
 * Hosts a dialog that edits up to three adjustment collections: demand, unit demand and roughness.
 * Each collection sits in a grid on its own tab, with a toolbar for adding, deleting and
 * reordering rows, and an optional demand calculator panel sits below the tabs. The overrides
 * InitializeBindings, InitializeText and InitializeVisually bind each grid to a collection field
 * definition from the form model, remove the tabs the model does not support and show or hide the
 * calculator. Grid position changes drive the toolbar button states, and model change events
 * refresh the grids. The model is opened with Begin in the constructor and closed with End when
 * the form closes.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.EditorModel.Collections.Scenarios;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Water.Forms.EditorModel.SCADA;
using Syrofen.Water.Forms.EditorModel;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;

namespace Syrofen.Water.Forms.Forms.Scenarios
{
    #region Class definition

    /// <summary>
    /// Dialog whose layout follows flags on its AdjustmentsEditorFormModel. IsSCADA picks which
    /// demand collections are bound, HasRoughnesses and HasUnitDemands decide which tabs stay,
    /// ShouldShowDemandCalculator shows the calculator panel, and AllowEdit enables the toolbars.
    /// </summary>
    public class AdjustmentsEditorForm : SyrofenForm
    {
        #region Class data members

        #region System generated member variables

        /// <summary>
        /// Container for designer-created components; Dispose releases it only when disposing is
        /// true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TabControl tabControlAdjustments;
        private TabPage tabPageDemand;
        private TabPage tabPageRoughness;
        private TabPage tabPageUnitDemands;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;
        /// <summary>
        /// The three grid controls are protected and so visible to derived forms;
        /// InitializeBindings binds each one to a single collection field definition.
        /// </summary>
        protected CollectionFieldDefinitionControl collectionFieldDefinitionControlDemand;
        protected CollectionFieldDefinitionControl collectionFieldDefinitionControlRoughness;
        protected CollectionFieldDefinitionControl collectionFieldDefinitionControlUnitDemand;
        /// <summary>
        /// Each toolbar's buttons carry Tag strings (New, Delete, MoveUp, MoveDown) set in
        /// InitializeComponent, and the ItemClicked handlers switch on these strings.
        /// </summary>
        private ToolStripEx toolStripDemand;
        private ToolStripButton toolStripButtonDemandNew;
        private ToolStripButton toolStripButtonDemandDelete;
        private ToolStripSeparator toolStripSeparatorDemand;
        private ToolStripButton toolStripButtonDemandMoveUp;
        private ToolStripButton toolStripButtonDemandMoveDown;
        private ToolStripEx toolStripUnitDemands;
        private ToolStripButton toolStripButtonUnitDemandsNew;
        private ToolStripButton toolStripButtonUnitDemandsDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonUnitDemandsMoveUp;
        private ToolStripButton toolStripButtonUnitDemandsMoveDown;
        private ToolStripEx toolStripRoughness;
        private ToolStripButton toolStripButtonRoughnessNew;
        private ToolStripButton toolStripButtonRoughnessDelete;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonRoughnessMoveUp;
        private ToolStripButton toolStripButtonRoughnessMoveDown;

        #endregion

        #region SCADA member variables

        /// <summary>
        /// Demand calculator controls. The text boxes are read-only and are filled from the
        /// DemandCalculatorElementEditorModel rather than typed into.
        /// </summary>
        private GroupBox groupBoxDemandCalculator;
        private Label labelEstimatedDailyDemand;
        private TextBox textBoxEstimatedDailyDemand;
        private Label labelSimulationDate;
        private TextBox textBoxSimulationDate;
        private Label labelBaselineScenario;
        private TextBox textBoxScenarioLabel;
        private Button buttonCompute;
        #endregion

        #endregion

        #region Constructors

        public AdjustmentsEditorForm( SyrofenFormModel formModel )
            : base( formModel )
        {
            // The controls must exist before the handlers below attach to their grids.
            InitializeComponent();

            // One handler serves all three grids; it takes the grid from the sender to read that
            // grid's column count.
            collectionFieldDefinitionControlDemand.FlexGridControl.FlexGridColumnMenuRequested += new FlexGridColumnMenuRequestedHandler(FlexGridControl_ColumnMenuRequested);
            collectionFieldDefinitionControlRoughness.FlexGridControl.FlexGridColumnMenuRequested += new FlexGridColumnMenuRequestedHandler(FlexGridControl_ColumnMenuRequested);
            collectionFieldDefinitionControlUnitDemand.FlexGridControl.FlexGridColumnMenuRequested += new FlexGridColumnMenuRequestedHandler(FlexGridControl_ColumnMenuRequested);

            // The model is opened here and closed with End in SyrofenForm_Closed, so every form
            // instance pairs one Begin with one End. DialogResult starts as Abort so that closing
            // the window by any path other than OK or Cancel reports neither of those.
            FormModel.Begin();
            DialogResult = DialogResult.Abort;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binds each grid to a named collection field definition from the calculation options
        /// model and removes the tabs the model does not support. Pages are removed by index,
        /// roughness first. The designer adds Demand, Unit Demands and Roughness at indexes 0, 1
        /// and 2, so removing index 2 first leaves Unit Demands still at 1. In the reverse order,
        /// with both absent, removing 1 would shift Roughness to index 1, and a later RemoveAt(2)
        /// would be out of range.
        /// </summary>
        protected override void InitializeBindings()
        {
            //SCADA model check
            string demandAdjustement = "NormalDemandAdjustmentsCollection";
            string unitDemandAdjustement = "UnitDemandAdjustmentsCollection";
            // In SCADA mode the demand and unit demand grids bind to the SCADA collections;
            // roughness uses the same collection in both modes.
            if (AdjustmentsEditorFormModel.IsSCADA)
            {
                demandAdjustement = "SCADANormalDemandAdjustmentsCollection";
                unitDemandAdjustement = "SCADAUnitDemandAdjustmentsCollection";
            }

            // Demand Tab
            collectionFieldDefinitionControlDemand.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinitionBase)AdjustmentsEditorFormModel.CalculationOptionsEditorModel.FieldDefinitionNamed(demandAdjustement);
            // The demand grid keeps its current position, and its toolbar is set straight from
            // that position.
            UpdateDemandToolStripStatus(new PositionEventArgs(collectionFieldDefinitionControlDemand.CollectionTableModel.Position));

            // Roughness Tab
            if (AdjustmentsEditorFormModel.HasRoughnesses)
            {
                collectionFieldDefinitionControlRoughness.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinitionBase)AdjustmentsEditorFormModel.CalculationOptionsEditorModel.FieldDefinitionNamed("PipeRoughnessAdjustmentsCollection");
                // Position -1 means no row is selected, so Delete and MoveUp start disabled on
                // this toolbar.
                collectionFieldDefinitionControlRoughness.CollectionTableModel.Position = -1;
                UpdateRoughnessToolStripStatus( new PositionEventArgs( collectionFieldDefinitionControlRoughness.CollectionTableModel.Position ) );
            }
            else
            {
                tabControlAdjustments.TabPages.RemoveAt(2);
            }

            // Unit Demand Tab
            if (AdjustmentsEditorFormModel.HasUnitDemands)
            {
                collectionFieldDefinitionControlUnitDemand.CollectionDomainFieldDefinition = (CollectionDomainFieldDefinitionBase)AdjustmentsEditorFormModel.CalculationOptionsEditorModel.FieldDefinitionNamed(unitDemandAdjustement);
                collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Position = -1;
                UpdateUnitDemandToolStripStatus(new PositionEventArgs(collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Position));
            }
            else
            {
                tabControlAdjustments.TabPages.RemoveAt( 1 );
            }

            // SelectedTabIndex is applied after any pages are removed, so it counts only the pages
            // still present. For example, with only roughness absent, index 1 selects Unit
            // Demands.
            tabControlAdjustments.SelectedIndex = AdjustmentsEditorFormModel.SelectedTabIndex;

            //Demand Calculator start ---------------------------------------

            if (AdjustmentsEditorFormModel.ShouldShowDemandCalculator)
            {
                // The model is handed delegates rather than the list managers themselves, so each
                // call reaches the grid's list manager as it is at that moment.
                AdjustmentsEditorFormModel.GetAdjustmentsCollection = delegate() { return ((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlDemand.CollectionTableModel).CollectionFieldListManager; };
                AdjustmentsEditorFormModel.GetUnitDemandAdjustmentsCollection = delegate() { return ((CollectionFieldListManagerEditorModelBase)collectionFieldDefinitionControlUnitDemand.CollectionTableModel).CollectionFieldListManager; };

                DemandCalculatorElementEditorModel demandCalculatorElementEditorModel = AdjustmentsEditorFormModel.DemandCalculatorElementEditorModel;

                IUnitizedFieldDefinition estimatedManualDemandFieldDefiniton = demandCalculatorElementEditorModel.FieldDefinitionNamed("EstimatedDailyDemand") as IUnitizedFieldDefinition;

                // The caption is looked up by control name, with the display unit label as the
                // second indexer value, so the label names the unit the estimate is shown in.
                labelEstimatedDailyDemand.Text = TextManager.Current[labelEstimatedDailyDemand.Name, estimatedManualDemandFieldDefiniton.DisplayUnit.Label];

                // DisposeEvents removes both subscriptions; each event refreshes the bound grids.
                demandCalculatorElementEditorModel.ItemsChanged += new ItemsChangedEventHandler(DemandCalculatorElementEditorModel_ItemsChanged);
                demandCalculatorElementEditorModel.FormatChanged += new FormatChangeHandler(DemandCalculatorElementEditorModel_FormatChanged);

                IBindingFieldDefinition bindingFieldDefinition = demandCalculatorElementEditorModel.BindingFieldDefinitionNamed("ScenarioLabel");

                // Scenario label and start date are shown once here; the estimated demand box is
                // later rewritten only by menuItemUnits_Click and buttonCompute_Click.
                textBoxScenarioLabel.Text = bindingFieldDefinition.Value.ToString();

                bindingFieldDefinition = demandCalculatorElementEditorModel.BindingFieldDefinitionNamed("StartBaseDate");

                textBoxSimulationDate.Text = bindingFieldDefinition.Value.ToString();

                bindingFieldDefinition = demandCalculatorElementEditorModel.BindingFieldDefinitionNamed("EstimatedDailyDemand");

                textBoxEstimatedDailyDemand.Text = bindingFieldDefinition.Value.ToString();

                // Right-clicking the estimated demand label opens a menu whose single item edits
                // that field's number format and unit.
                ContextMenu menu = new ContextMenu();

                menu.MenuItems.Add(TextManager.Current["unitsContextMenuItem"], menuItemUnits_Click);

                labelEstimatedDailyDemand.ContextMenu = menu;

            }

            //Demand Calculator end ------------------------------

            InitializeHelpEx(buttonHelp, "9034");
        }

        /// <summary>
        /// Opens the numeric formatter editor for the EstimatedDailyDemand field, owned by this
        /// form's owner form. It then rereads the display unit and the value, so the label caption
        /// and the text box follow any change made there.
        /// </summary>
        private void menuItemUnits_Click(object sender, EventArgs e)
        {

            DemandCalculatorElementEditorModel demandCalculatorElementEditorModel = AdjustmentsEditorFormModel.DemandCalculatorElementEditorModel;

            IUnitizedFieldDefinition estimatedManualDemandFieldDefiniton = demandCalculatorElementEditorModel.BindingFieldDefinitionNamed("EstimatedDailyDemand") as IUnitizedFieldDefinition;

            FormLibrary.ShowNumericFormatterEditorForm((NumericFormatterFormModel)ControlLibrary.NewSyrofenFormModel("NumericFormatter", this, typeof(NumericFormatterFormModel), new object[] { estimatedManualDemandFieldDefiniton.NumericFormatterEditorModel() }), FormLibrary.GetOwnerForm(this));

            labelEstimatedDailyDemand.Text = TextManager.Current[labelEstimatedDailyDemand.Name, estimatedManualDemandFieldDefiniton.DisplayUnit.Label];

            textBoxEstimatedDailyDemand.Text = ((IBindingFieldDefinition)estimatedManualDemandFieldDefiniton).Value.ToString();
        }

        /// <summary>
        /// Each string is looked up by the control's Name, except the toolbar tooltips, which share
        /// generic keys across all three toolbars.
        /// </summary>
        protected override void InitializeText()
        {
            Text = FormModel.Label;

            buttonOK.Text = TextManager.Current[buttonOK.Name];
            buttonCancel.Text = TextManager.Current[buttonCancel.Name];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name];

            toolStripButtonDemandNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonDemandDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolStripButtonDemandMoveUp.ToolTipText = TextManager.Current["toolBarButtonShiftUp"];
            toolStripButtonDemandMoveDown.ToolTipText = TextManager.Current["toolBarButtonShiftDown"];

            toolStripButtonUnitDemandsNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonUnitDemandsDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolStripButtonUnitDemandsMoveUp.ToolTipText = TextManager.Current["toolBarButtonShiftUp"];
            toolStripButtonUnitDemandsMoveDown.ToolTipText = TextManager.Current["toolBarButtonShiftDown"];

            toolStripButtonRoughnessNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolStripButtonRoughnessDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolStripButtonRoughnessMoveUp.ToolTipText = TextManager.Current["toolBarButtonShiftUp"];
            toolStripButtonRoughnessMoveDown.ToolTipText = TextManager.Current["toolBarButtonShiftDown"];

            //Page text
            tabPageDemand.Text = TextManager.Current[tabPageDemand.Name];
            tabPageUnitDemands.Text = TextManager.Current[tabPageUnitDemands.Name];
            tabPageRoughness.Text = TextManager.Current[tabPageRoughness.Name];

            //Demand Calculator
            groupBoxDemandCalculator.Text = TextManager.Current[groupBoxDemandCalculator.Name];
            labelBaselineScenario.Text = TextManager.Current[labelBaselineScenario.Name];
            labelSimulationDate.Text = TextManager.Current[labelSimulationDate.Name];
        }

        /// <summary>
        /// One ImageList serves all three toolbars and the compute button. Indexes 0 to 3 follow
        /// the order of the four Add calls, so reordering those calls changes every toolbar icon.
        /// </summary>
        protected override void InitializeVisually()
        {
            //ImageList hosting
            ImageList imageList = new ImageList();

            imageList.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["new"] );
            imageList.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["delete"] );
            imageList.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["shiftup"] );
            imageList.Images.Add( (System.Drawing.Icon)GraphicResourceManager.Current["shiftdown"] );

            toolStripDemand.ImageList = imageList;
            toolStripButtonDemandNew.ImageIndex = 0;
            toolStripButtonDemandDelete.ImageIndex = 1;
            toolStripButtonDemandMoveUp.ImageIndex = 2;
            toolStripButtonDemandMoveDown.ImageIndex = 3;

            toolStripUnitDemands.ImageList = imageList;
            toolStripButtonUnitDemandsNew.ImageIndex = 0;
            toolStripButtonUnitDemandsDelete.ImageIndex = 1;
            toolStripButtonUnitDemandsMoveUp.ImageIndex = 2;
            toolStripButtonUnitDemandsMoveDown.ImageIndex = 3;

            toolStripRoughness.ImageList = imageList;
            toolStripButtonRoughnessNew.ImageIndex = 0;
            toolStripButtonRoughnessDelete.ImageIndex = 1;
            toolStripButtonRoughnessMoveUp.ImageIndex = 2;
            toolStripButtonRoughnessMoveDown.ImageIndex = 3;

            if (AdjustmentsEditorFormModel.ShouldShowDemandCalculator)
            {
                groupBoxDemandCalculator.Visible = true;
                // Ends the tab control 6 pixels above the calculator. With tab top 10 and group
                // box top 300, the height is 300 - 6 - 10 = 284.
                tabControlAdjustments.Height = groupBoxDemandCalculator.Top - 6 - tabControlAdjustments.Top;
            }
            else
            {
                groupBoxDemandCalculator.Visible = false;
                // With the calculator hidden, the tabs take over its space. With the group box at
                // top 300 and height 80, the height becomes 380.
                tabControlAdjustments.Height = groupBoxDemandCalculator.Top + groupBoxDemandCalculator.Height;
                
            }

            // The compute icon is appended after the four toolbar icons, so Count - 1 gives index
            // 4.
            imageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["compute"]);
            buttonCompute.ImageList = imageList;
            buttonCompute.ImageIndex = imageList.Images.Count - 1;
        }

        protected override void DisposeEvents()
        {
            // Does nothing once the model is disposed; otherwise it removes the calculator
            // handlers added in InitializeBindings. The fresh delegates match the earlier ones
            // because delegates with the same target and method compare equal.
            if (!AdjustmentsEditorFormModel.IsDisposed())
            {
                DemandCalculatorElementEditorModel demandCalculatorElementEditorModel = AdjustmentsEditorFormModel.DemandCalculatorElementEditorModel;

                demandCalculatorElementEditorModel.ItemsChanged -= new ItemsChangedEventHandler(DemandCalculatorElementEditorModel_ItemsChanged);
                demandCalculatorElementEditorModel.FormatChanged -= new FormatChangeHandler(DemandCalculatorElementEditorModel_FormatChanged);
            }
        }

        /// <summary>
        /// Recomputes the demand toolbar from the grid's row count and the position in apea.
        /// AllowEdit enables or disables the whole toolbar, and New is always enabled within it.
        /// With 3 rows, position 0 enables Delete and MoveDown, position 2 enables Delete and
        /// MoveUp, and position -1 leaves only New.
        /// </summary>
        private void UpdateDemandToolStripStatus(PositionEventArgs apea)
        {
            toolStripDemand.Enabled = AdjustmentsEditorFormModel.AllowEdit;
            toolStripButtonDemandNew.Enabled = true;
            toolStripButtonDemandDelete.Enabled = ( ( collectionFieldDefinitionControlDemand.CollectionTableModel.Count > 0 ) && ( apea.Position > -1 ) );
            toolStripButtonDemandMoveUp.Enabled = ( ( collectionFieldDefinitionControlDemand.CollectionTableModel.Count > 0 ) && ( apea.Position > 0 ) );
            toolStripButtonDemandMoveDown.Enabled = ( ( collectionFieldDefinitionControlDemand.CollectionTableModel.Count > 0 ) && ( apea.Position < ( collectionFieldDefinitionControlDemand.CollectionTableModel.Count - 1 ) ) && ( apea.Position != ( -1 ) ) );
        }

        /// <summary>
        /// Same rules as the demand toolbar, except that MoveDown is decided by Position &lt; Count
        /// - 1 alone. With 2 rows, position 0 enables Delete and MoveDown but not MoveUp.
        /// </summary>
        private void UpdateUnitDemandToolStripStatus(PositionEventArgs apea)
        {
            toolStripUnitDemands.Enabled = AdjustmentsEditorFormModel.AllowEdit;
            toolStripButtonUnitDemandsNew.Enabled = true;
            toolStripButtonUnitDemandsDelete.Enabled = ((collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Count > 0) && (apea.Position > -1));
            toolStripButtonUnitDemandsMoveUp.Enabled = ((collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Count > 0) && (apea.Position > 0));
            toolStripButtonUnitDemandsMoveDown.Enabled = ((collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Count > 0) && (apea.Position < (collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Count - 1)));
        }

        /// <summary>
        /// Roughness counterpart of the unit demand toolbar update, with the same conditions.
        /// </summary>
        private void UpdateRoughnessToolStripStatus(PositionEventArgs apea)
        {
            toolStripRoughness.Enabled = AdjustmentsEditorFormModel.AllowEdit;
            toolStripButtonRoughnessNew.Enabled = true;
            toolStripButtonRoughnessDelete.Enabled = ((collectionFieldDefinitionControlRoughness.CollectionTableModel.Count > 0) && (apea.Position > -1));
            toolStripButtonRoughnessMoveUp.Enabled = ((collectionFieldDefinitionControlRoughness.CollectionTableModel.Count > 0) && (apea.Position > 0));
            toolStripButtonRoughnessMoveDown.Enabled = ((collectionFieldDefinitionControlRoughness.CollectionTableModel.Count > 0) && (apea.Position < (collectionFieldDefinitionControlRoughness.CollectionTableModel.Count - 1)));
        }

        /// <summary>
        /// Commits editor model change to domain objects.
        /// </summary>
        /// <param name="useOk">Whether or not the form calls the OK method on its model</param>
        private void Commit(bool useOk)
        {
            // SelectedIndex counts only the pages still present, so the optional pages are
            // matched by the selected page itself rather than by its index.
            if (tabControlAdjustments.SelectedIndex == 0)
            {
                // An open cell editor is ended first so the value being typed reaches the table
                // model before Commit. Only the selected tab's grid is committed in this branch
                // chain.
                if (collectionFieldDefinitionControlDemand.FlexGridControl.Grid.IsCurrentCellInEditMode)
                {
                    collectionFieldDefinitionControlDemand.FlexGridControl.Grid.EndEdit();
                }

                // Commit demand tab changes.
                collectionFieldDefinitionControlDemand.CollectionTableModel.Commit();
            }
            else if (tabControlAdjustments.SelectedTab == tabPageUnitDemands)
            {
                if (collectionFieldDefinitionControlUnitDemand.FlexGridControl.Grid.IsCurrentCellInEditMode)
                {
                    collectionFieldDefinitionControlUnitDemand.FlexGridControl.Grid.EndEdit();
                }

                // Commit Unit Demand tab changes.
                collectionFieldDefinitionControlUnitDemand.CollectionTableModel.Commit();
            }
            else if (tabControlAdjustments.SelectedTab == tabPageRoughness)
            {
                if (collectionFieldDefinitionControlRoughness.FlexGridControl.Grid.IsCurrentCellInEditMode)
                {
                    collectionFieldDefinitionControlRoughness.FlexGridControl.Grid.EndEdit();
                }

                // Commit roughness tab changes.
                collectionFieldDefinitionControlRoughness.CollectionTableModel.Commit();
            }

            // Force leave and set roughness tab values if no value was typed into the manning's n control.
            collectionFieldDefinitionControlDemand.HandleLeave();
            collectionFieldDefinitionControlUnitDemand.HandleLeave();
            // The roughness control has a collection bound only under HasRoughnesses, so it is
            // told to leave only when the roughness page is present.
            if (AdjustmentsEditorFormModel.HasRoughnesses)
            {
                collectionFieldDefinitionControlRoughness.HandleLeave();
            }

            if (useOk)
            {
                // Only the ExtraEditCommandExecuted handler passes true. OK and Compute pass
                // false, and OK calls Ok itself, so Ok does not run twice.
                FormModel.Ok();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Typed view of the form model; the as cast yields null if the form was built with a
        /// different model type.
        /// </summary>
        private AdjustmentsEditorFormModel AdjustmentsEditorFormModel { get { return FormModel as AdjustmentsEditorFormModel; } }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Refreshes the demand grid always, and the optional grids only when their tab is present,
        /// matching the bindings made in InitializeBindings.
        /// </summary>
        protected override void RefreshBoundControls( object aoSender, EventArgs aea )
        {
            collectionFieldDefinitionControlDemand.RefeshControls();

            if ( AdjustmentsEditorFormModel.HasRoughnesses )
            {
                collectionFieldDefinitionControlRoughness.RefeshControls();
            }

            if (AdjustmentsEditorFormModel.HasUnitDemands)
            {
                collectionFieldDefinitionControlUnitDemand.RefeshControls();
            }
        }

        /// <summary>
        /// Raised by the grid when its current row changes; keeps the toolbar in step with the
        /// selection.
        /// </summary>
        private void collectionFieldDefinitionControlDemand_PositionChanged( object aobject, PositionEventArgs apea )
        {
            UpdateDemandToolStripStatus( apea );
        }

        private void collectionFieldDefinitionControlUnitDemand_PositionChanged(object aobject, PositionEventArgs apea)
        {
            UpdateUnitDemandToolStripStatus(apea);
        }

        private void collectionFieldDefinitionControlRoughness_PositionChanged( object aobject, PositionEventArgs apea )
        {
            UpdateRoughnessToolStripStatus( apea );
        }

        /// <summary>
        /// Dispatches on the Tag of the clicked item; an item whose Tag matches no case does
        /// nothing. The move cases cast the bound table model to
        /// AdjustmentsCollectionTableEditorModelBase, so the bound collection must provide that
        /// type.
        /// </summary>
        private void toolStripDemand_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            switch ( ( string )e.ClickedItem.Tag )
            {
                case "New":
                    collectionFieldDefinitionControlDemand.AddNew();
                    break;

                case "Delete":
                    collectionFieldDefinitionControlDemand.FlexGridControl.DeleteSelectedItems();
                    break;

                case "MoveUp":
                    ( ( AdjustmentsCollectionTableEditorModelBase )collectionFieldDefinitionControlDemand.CollectionTableModel ).MoveUp();
                    break;

                case "MoveDown":
                    ( ( AdjustmentsCollectionTableEditorModelBase )collectionFieldDefinitionControlDemand.CollectionTableModel ).MoveDown();
                    break;
            }
        }

        private void toolStripUnitDemands_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    collectionFieldDefinitionControlUnitDemand.AddNew();
                    break;

                case "Delete":
                    collectionFieldDefinitionControlUnitDemand.FlexGridControl.DeleteSelectedItems();
                    break;

                case "MoveUp":
                    ((AdjustmentsCollectionTableEditorModelBase)collectionFieldDefinitionControlUnitDemand.CollectionTableModel).MoveUp();
                    // After a move, the control's bindings are refreshed so the grid shows the new
                    // order.
                    collectionFieldDefinitionControlUnitDemand.ForceRefreshBindings();
                    break;

                case "MoveDown":
                    ((AdjustmentsCollectionTableEditorModelBase)collectionFieldDefinitionControlUnitDemand.CollectionTableModel).MoveDown();
                    collectionFieldDefinitionControlUnitDemand.ForceRefreshBindings();
                    break;
            }
        }

        private void toolStripRoughness_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            switch ( ( string )e.ClickedItem.Tag )
            {
                case "New":
                    collectionFieldDefinitionControlRoughness.AddNew();
                    break;

                case "Delete":
                    collectionFieldDefinitionControlRoughness.FlexGridControl.DeleteSelectedItems();
                    break;

                case "MoveUp":
                    ( ( AdjustmentsCollectionTableEditorModelBase )collectionFieldDefinitionControlRoughness.CollectionTableModel ).MoveUp();
                    collectionFieldDefinitionControlRoughness.ForceRefreshBindings();
                    break;

                case "MoveDown":
                    ( ( AdjustmentsCollectionTableEditorModelBase )collectionFieldDefinitionControlRoughness.CollectionTableModel ).MoveDown();
                    collectionFieldDefinitionControlRoughness.ForceRefreshBindings();
                    break;
            }
        }

        /// <summary>
        /// Shared by all three grids. For the last column, index Count - 1 (3 when there are 4
        /// column definitions), the context menu is emptied so nothing is offered there; other
        /// columns keep their menu.
        /// </summary>
        private void FlexGridControl_ColumnMenuRequested(object sender, FlexGridColumnMenuEventArgs e)
        {
            FlexGridControl flexGridControl = ((FlexGridControl) sender);

            if (e.Column == flexGridControl.TableModel.ColumnDefinitions.Count - 1)
            {
                e.ContextMenuStrip.Items.Clear();
            }
        }

        /// <summary>
        /// End closes the model session opened by Begin in the constructor, and it runs before the
        /// base close handling.
        /// </summary>
        protected override void SyrofenForm_Closed(object sender, EventArgs e)
        {
            FormModel.End();

            base.SyrofenForm_Closed( sender, e );
        }

        /// <summary>
        /// Grid edits are committed only when editing is allowed or in SCADA mode. Ok is then
        /// called exactly once in either case, and DialogResult is set to OK before Close so the
        /// caller sees it.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if ( AdjustmentsEditorFormModel.AllowEdit || AdjustmentsEditorFormModel.IsSCADA)
            {
                Commit( false );
            }

            DialogResult = DialogResult.OK;
            FormModel.Ok();
            Close();
        }

        /// <summary>
        /// The designer also gives this button DialogResult Cancel and makes it the form's
        /// CancelButton, so pressing Escape runs this handler too.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            FormModel.Cancel();
            Close();
        }

        /// <summary>
        /// A format or item change in the calculator model refreshes every bound grid.
        /// </summary>
        private void DemandCalculatorElementEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            RefreshBoundControls( this, EventArgs.Empty );
        }

        private void DemandCalculatorElementEditorModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls( this, EventArgs.Empty );
        }

        /// <summary>
        /// Commits the selected tab and then calls Ok on the model, through Commit(true).
        /// </summary>
        private void fieldDefinitionControlEstimatedDailyDemand_ExtraEditCommandExecuted(object sender, EventArgs e)
        {
            Commit( true );
        }

        /// <summary>
        /// Wired in the designer to the demand grid's ItemsChanged only; it passes that grid on as
        /// the sender.
        /// </summary>
        private void collectionFieldDefinitionControlDemand_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshBoundControls( aobject, EventArgs.Empty );
        }

        /// <summary>
        /// Commits pending grid edits first so the computation sees them. It then runs the first
        /// extra edit command of the EstimatedDailyDemand field and shows the new value, so
        /// ExtraEditCommands must hold at least one command.
        /// </summary>
        private void buttonCompute_Click(object sender, EventArgs e)
        {
            Commit(false);

            DemandCalculatorElementEditorModel demandCalculatorElementEditorModel = AdjustmentsEditorFormModel.DemandCalculatorElementEditorModel;

            IBindingFieldDefinition bindingFieldDefinition = demandCalculatorElementEditorModel.BindingFieldDefinitionNamed("EstimatedDailyDemand");

            bindingFieldDefinition.ExtraEditCommands[0].Execute();

            textBoxEstimatedDailyDemand.Text = bindingFieldDefinition.Value.ToString();
        }
        #endregion
        /// <summary>
        /// Saved form settings are applied before the base load handler runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);
        }

        /// <summary>
        /// Form settings are saved before the base closing handler runs.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveFormSettings();

            base.SyrofenForm_Closing(sender, e);
        }


        #region System generated methods

        /// <summary>
        /// Disposes the designer components along with the form when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Tab pages are added in the order Demand, Unit Demands,
        /// Roughness, giving indexes 0, 1 and 2: InitializeBindings removes pages by these indexes,
        /// and Commit relies on Demand staying at 0. The button Tags set here are the strings the
        /// ItemClicked handlers match. AcceptButton and CancelButton map Enter and Escape to OK and
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdjustmentsEditorForm));
            this.tabControlAdjustments = new System.Windows.Forms.TabControl();
            this.tabPageDemand = new System.Windows.Forms.TabPage();
            this.collectionFieldDefinitionControlDemand = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripDemand = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonDemandNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDemandDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparatorDemand = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDemandMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDemandMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tabPageUnitDemands = new System.Windows.Forms.TabPage();
            this.collectionFieldDefinitionControlUnitDemand = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripUnitDemands = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonUnitDemandsNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUnitDemandsDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonUnitDemandsMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUnitDemandsMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tabPageRoughness = new System.Windows.Forms.TabPage();
            this.collectionFieldDefinitionControlRoughness = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolStripRoughness = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonRoughnessNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRoughnessDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRoughnessMoveUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRoughnessMoveDown = new System.Windows.Forms.ToolStripButton();
            this.groupBoxDemandCalculator = new System.Windows.Forms.GroupBox();
            this.buttonCompute = new System.Windows.Forms.Button();
            this.labelEstimatedDailyDemand = new System.Windows.Forms.Label();
            this.textBoxEstimatedDailyDemand = new System.Windows.Forms.TextBox();
            this.labelSimulationDate = new System.Windows.Forms.Label();
            this.textBoxSimulationDate = new System.Windows.Forms.TextBox();
            this.labelBaselineScenario = new System.Windows.Forms.Label();
            this.textBoxScenarioLabel = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.tabControlAdjustments.SuspendLayout();
            this.tabPageDemand.SuspendLayout();
            this.toolStripDemand.SuspendLayout();
            this.tabPageUnitDemands.SuspendLayout();
            this.toolStripUnitDemands.SuspendLayout();
            this.tabPageRoughness.SuspendLayout();
            this.toolStripRoughness.SuspendLayout();
            this.groupBoxDemandCalculator.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlAdjustments
            // 
            resources.ApplyResources(this.tabControlAdjustments, "tabControlAdjustments");
            this.tabControlAdjustments.Controls.Add(this.tabPageDemand);
            this.tabControlAdjustments.Controls.Add(this.tabPageUnitDemands);
            this.tabControlAdjustments.Controls.Add(this.tabPageRoughness);
            this.tabControlAdjustments.Name = "tabControlAdjustments";
            this.tabControlAdjustments.SelectedIndex = 0;
            // 
            // tabPageDemand
            // 
            this.tabPageDemand.Controls.Add(this.collectionFieldDefinitionControlDemand);
            this.tabPageDemand.Controls.Add(this.toolStripDemand);
            resources.ApplyResources(this.tabPageDemand, "tabPageDemand");
            this.tabPageDemand.Name = "tabPageDemand";
            // 
            // collectionFieldDefinitionControlDemand
            // 
            this.collectionFieldDefinitionControlDemand.CollectionDomainFieldDefinition = ((Syrofen.Framework.Adapting.CollectionDomainFieldDefinitionBase)(null));
            resources.ApplyResources(this.collectionFieldDefinitionControlDemand, "collectionFieldDefinitionControlDemand");
            this.collectionFieldDefinitionControlDemand.Name = "collectionFieldDefinitionControlDemand";
            this.collectionFieldDefinitionControlDemand.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControlDemand.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlDemand_PositionChanged);
            this.collectionFieldDefinitionControlDemand.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.collectionFieldDefinitionControlDemand_ItemsChanged);
            // 
            // toolStripDemand
            // 
            this.toolStripDemand.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripDemand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDemandNew,
            this.toolStripButtonDemandDelete,
            this.toolStripSeparatorDemand,
            this.toolStripButtonDemandMoveUp,
            this.toolStripButtonDemandMoveDown});
            resources.ApplyResources(this.toolStripDemand, "toolStripDemand");
            this.toolStripDemand.Name = "toolStripDemand";
            this.toolStripDemand.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripDemand.Stretch = true;
            this.toolStripDemand.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDemand_ItemClicked);
            // 
            // toolStripButtonDemandNew
            // 
            this.toolStripButtonDemandNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDemandNew, "toolStripButtonDemandNew");
            this.toolStripButtonDemandNew.Name = "toolStripButtonDemandNew";
            this.toolStripButtonDemandNew.Tag = "New";
            // 
            // toolStripButtonDemandDelete
            // 
            this.toolStripButtonDemandDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDemandDelete, "toolStripButtonDemandDelete");
            this.toolStripButtonDemandDelete.Name = "toolStripButtonDemandDelete";
            this.toolStripButtonDemandDelete.Tag = "Delete";
            // 
            // toolStripSeparatorDemand
            // 
            this.toolStripSeparatorDemand.Name = "toolStripSeparatorDemand";
            resources.ApplyResources(this.toolStripSeparatorDemand, "toolStripSeparatorDemand");
            // 
            // toolStripButtonDemandMoveUp
            // 
            this.toolStripButtonDemandMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDemandMoveUp, "toolStripButtonDemandMoveUp");
            this.toolStripButtonDemandMoveUp.Name = "toolStripButtonDemandMoveUp";
            this.toolStripButtonDemandMoveUp.Tag = "MoveUp";
            // 
            // toolStripButtonDemandMoveDown
            // 
            this.toolStripButtonDemandMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDemandMoveDown, "toolStripButtonDemandMoveDown");
            this.toolStripButtonDemandMoveDown.Name = "toolStripButtonDemandMoveDown";
            this.toolStripButtonDemandMoveDown.Tag = "MoveDown";
            // 
            // tabPageUnitDemands
            // 
            this.tabPageUnitDemands.Controls.Add(this.collectionFieldDefinitionControlUnitDemand);
            this.tabPageUnitDemands.Controls.Add(this.toolStripUnitDemands);
            resources.ApplyResources(this.tabPageUnitDemands, "tabPageUnitDemands");
            this.tabPageUnitDemands.Name = "tabPageUnitDemands";
            // 
            // collectionFieldDefinitionControlUnitDemand
            // 
            this.collectionFieldDefinitionControlUnitDemand.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlUnitDemand, "collectionFieldDefinitionControlUnitDemand");
            this.collectionFieldDefinitionControlUnitDemand.Name = "collectionFieldDefinitionControlUnitDemand";
            this.collectionFieldDefinitionControlUnitDemand.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControlUnitDemand.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlUnitDemand_PositionChanged);
            // 
            // toolStripUnitDemands
            // 
            resources.ApplyResources(this.toolStripUnitDemands, "toolStripUnitDemands");
            this.toolStripUnitDemands.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripUnitDemands.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUnitDemandsNew,
            this.toolStripButtonUnitDemandsDelete,
            this.toolStripSeparator1,
            this.toolStripButtonUnitDemandsMoveUp,
            this.toolStripButtonUnitDemandsMoveDown});
            this.toolStripUnitDemands.Name = "toolStripUnitDemands";
            this.toolStripUnitDemands.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripUnitDemands.Stretch = true;
            this.toolStripUnitDemands.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripUnitDemands_ItemClicked);
            // 
            // toolStripButtonUnitDemandsNew
            // 
            this.toolStripButtonUnitDemandsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnitDemandsNew, "toolStripButtonUnitDemandsNew");
            this.toolStripButtonUnitDemandsNew.Name = "toolStripButtonUnitDemandsNew";
            this.toolStripButtonUnitDemandsNew.Tag = "New";
            // 
            // toolStripButtonUnitDemandsDelete
            // 
            this.toolStripButtonUnitDemandsDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnitDemandsDelete, "toolStripButtonUnitDemandsDelete");
            this.toolStripButtonUnitDemandsDelete.Name = "toolStripButtonUnitDemandsDelete";
            this.toolStripButtonUnitDemandsDelete.Tag = "Delete";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonUnitDemandsMoveUp
            // 
            this.toolStripButtonUnitDemandsMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnitDemandsMoveUp, "toolStripButtonUnitDemandsMoveUp");
            this.toolStripButtonUnitDemandsMoveUp.Name = "toolStripButtonUnitDemandsMoveUp";
            this.toolStripButtonUnitDemandsMoveUp.Tag = "MoveUp";
            // 
            // toolStripButtonUnitDemandsMoveDown
            // 
            this.toolStripButtonUnitDemandsMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUnitDemandsMoveDown, "toolStripButtonUnitDemandsMoveDown");
            this.toolStripButtonUnitDemandsMoveDown.Name = "toolStripButtonUnitDemandsMoveDown";
            this.toolStripButtonUnitDemandsMoveDown.Tag = "MoveDown";
            // 
            // tabPageRoughness
            // 
            this.tabPageRoughness.Controls.Add(this.collectionFieldDefinitionControlRoughness);
            this.tabPageRoughness.Controls.Add(this.toolStripRoughness);
            resources.ApplyResources(this.tabPageRoughness, "tabPageRoughness");
            this.tabPageRoughness.Name = "tabPageRoughness";
            // 
            // collectionFieldDefinitionControlRoughness
            // 
            this.collectionFieldDefinitionControlRoughness.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.collectionFieldDefinitionControlRoughness, "collectionFieldDefinitionControlRoughness");
            this.collectionFieldDefinitionControlRoughness.Name = "collectionFieldDefinitionControlRoughness";
            this.collectionFieldDefinitionControlRoughness.NoCollectionDisplayText = "<No Collection>";
            this.collectionFieldDefinitionControlRoughness.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.collectionFieldDefinitionControlRoughness_PositionChanged);
            // 
            // toolStripRoughness
            // 
            this.toolStripRoughness.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripRoughness.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRoughnessNew,
            this.toolStripButtonRoughnessDelete,
            this.toolStripSeparator2,
            this.toolStripButtonRoughnessMoveUp,
            this.toolStripButtonRoughnessMoveDown});
            resources.ApplyResources(this.toolStripRoughness, "toolStripRoughness");
            this.toolStripRoughness.Name = "toolStripRoughness";
            this.toolStripRoughness.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripRoughness.Stretch = true;
            this.toolStripRoughness.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripRoughness_ItemClicked);
            // 
            // toolStripButtonRoughnessNew
            // 
            this.toolStripButtonRoughnessNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessNew, "toolStripButtonRoughnessNew");
            this.toolStripButtonRoughnessNew.Name = "toolStripButtonRoughnessNew";
            this.toolStripButtonRoughnessNew.Tag = "New";
            // 
            // toolStripButtonRoughnessDelete
            // 
            this.toolStripButtonRoughnessDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessDelete, "toolStripButtonRoughnessDelete");
            this.toolStripButtonRoughnessDelete.Name = "toolStripButtonRoughnessDelete";
            this.toolStripButtonRoughnessDelete.Tag = "Delete";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonRoughnessMoveUp
            // 
            this.toolStripButtonRoughnessMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessMoveUp, "toolStripButtonRoughnessMoveUp");
            this.toolStripButtonRoughnessMoveUp.Name = "toolStripButtonRoughnessMoveUp";
            this.toolStripButtonRoughnessMoveUp.Tag = "MoveUp";
            // 
            // toolStripButtonRoughnessMoveDown
            // 
            this.toolStripButtonRoughnessMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRoughnessMoveDown, "toolStripButtonRoughnessMoveDown");
            this.toolStripButtonRoughnessMoveDown.Name = "toolStripButtonRoughnessMoveDown";
            this.toolStripButtonRoughnessMoveDown.Tag = "MoveDown";
            // 
            // groupBoxDemandCalculator
            // 
            resources.ApplyResources(this.groupBoxDemandCalculator, "groupBoxDemandCalculator");
            this.groupBoxDemandCalculator.Controls.Add(this.buttonCompute);
            this.groupBoxDemandCalculator.Controls.Add(this.labelEstimatedDailyDemand);
            this.groupBoxDemandCalculator.Controls.Add(this.textBoxEstimatedDailyDemand);
            this.groupBoxDemandCalculator.Controls.Add(this.labelSimulationDate);
            this.groupBoxDemandCalculator.Controls.Add(this.textBoxSimulationDate);
            this.groupBoxDemandCalculator.Controls.Add(this.labelBaselineScenario);
            this.groupBoxDemandCalculator.Controls.Add(this.textBoxScenarioLabel);
            this.groupBoxDemandCalculator.Name = "groupBoxDemandCalculator";
            this.groupBoxDemandCalculator.TabStop = false;
            // 
            // buttonCompute
            // 
            resources.ApplyResources(this.buttonCompute, "buttonCompute");
            this.buttonCompute.Name = "buttonCompute";
            this.buttonCompute.UseVisualStyleBackColor = true;
            this.buttonCompute.Click += new System.EventHandler(this.buttonCompute_Click);
            // 
            // labelEstimatedDailyDemand
            // 
            resources.ApplyResources(this.labelEstimatedDailyDemand, "labelEstimatedDailyDemand");
            this.labelEstimatedDailyDemand.Name = "labelEstimatedDailyDemand";
            // 
            // textBoxEstimatedDailyDemand
            // 
            resources.ApplyResources(this.textBoxEstimatedDailyDemand, "textBoxEstimatedDailyDemand");
            this.textBoxEstimatedDailyDemand.Name = "textBoxEstimatedDailyDemand";
            this.textBoxEstimatedDailyDemand.ReadOnly = true;
            // 
            // labelSimulationDate
            // 
            resources.ApplyResources(this.labelSimulationDate, "labelSimulationDate");
            this.labelSimulationDate.Name = "labelSimulationDate";
            // 
            // textBoxSimulationDate
            // 
            resources.ApplyResources(this.textBoxSimulationDate, "textBoxSimulationDate");
            this.textBoxSimulationDate.Name = "textBoxSimulationDate";
            this.textBoxSimulationDate.ReadOnly = true;
            // 
            // labelBaselineScenario
            // 
            resources.ApplyResources(this.labelBaselineScenario, "labelBaselineScenario");
            this.labelBaselineScenario.Name = "labelBaselineScenario";
            // 
            // textBoxScenarioLabel
            // 
            resources.ApplyResources(this.textBoxScenarioLabel, "textBoxScenarioLabel");
            this.textBoxScenarioLabel.Name = "textBoxScenarioLabel";
            this.textBoxScenarioLabel.ReadOnly = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // AdjustmentsEditorForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxDemandCalculator);
            this.Controls.Add(this.tabControlAdjustments);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdjustmentsEditorForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tabControlAdjustments.ResumeLayout(false);
            this.tabPageDemand.ResumeLayout(false);
            this.tabPageDemand.PerformLayout();
            this.toolStripDemand.ResumeLayout(false);
            this.toolStripDemand.PerformLayout();
            this.tabPageUnitDemands.ResumeLayout(false);
            this.tabPageUnitDemands.PerformLayout();
            this.toolStripUnitDemands.ResumeLayout(false);
            this.toolStripUnitDemands.PerformLayout();
            this.tabPageRoughness.ResumeLayout(false);
            this.tabPageRoughness.PerformLayout();
            this.toolStripRoughness.ResumeLayout(false);
            this.toolStripRoughness.PerformLayout();
            this.groupBoxDemandCalculator.ResumeLayout(false);
            this.groupBoxDemandCalculator.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
    #endregion
}
