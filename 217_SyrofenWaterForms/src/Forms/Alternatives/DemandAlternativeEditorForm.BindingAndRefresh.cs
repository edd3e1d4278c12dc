/*
 * Binds the demand editor form's five tabbed grids (junction, hydrant, tank, surge tank, customer)
 * to their table editor models and keeps the dependent views in step. Each tab's Tag is an
 * object[] of a bound flag, a domain element type id and that tab's table model. PreInitializeTab
 * creates the model and stores it in the Tag; the first time a tab is selected,
 * tabControlDemands_SelectedIndexChanged calls the matching Bind method and marks the tab bound.
 * For the four non-customer tabs, binding also wires the demand and unit demand collection
 * toolbars and the customer demand grids, then forces a position change so they pick up the first
 * row. Closing commits every grid before the settings are saved.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.Alternatives;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.EditorModel.Domain;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
    /// <summary>
    /// Summary description for DemandAlternativeEditorForm.
    /// </summary>  
    public partial class DemandAlternativeEditorForm : AlternativeRecordTableFormBase
    {
        #region Private Methods

        private void SetControlSize(Control control)
        {
            // Looks up saved layout by the control's Name; when no entry exists the control keeps
            // its designer bounds.
            ControlSettingsElement controlSettings = FormModel.FormSettings.GetControl(control.Name);
            if (controlSettings != null)
            {
                // All four bounds are copied together, so a saved entry fully replaces position
                // and size rather than merging with the current values.
                control.Left = controlSettings.Left;
                control.Top = controlSettings.Top;
                control.Width = controlSettings.Width;
                control.Height = controlSettings.Height;
            }
        }

        #endregion

        #region IAutomationForm Members

        protected override void LockDownForm(bool aenabled)
        {
            // Passing the form's top-level Controls makes EnableControl walk the whole control
            // tree, so nested grids and toolbars are locked or unlocked along with their
            // containers.
            EnableControl(Controls, aenabled);
        }

        #endregion

        #region Event Handling

        private void CommitTables()
        {
            // Runs on close before SaveSettings. Each grid is committed independently, and
            // CommitTable skips any grid whose model is still null, such as one on a tab that was
            // never opened.
            CommitTable(flexGridControlHydrant.TableModel);
            CommitTable(flexGridControlJunction.TableModel);
            CommitTable(flexGridControlTank.TableModel);
            CommitTable(flexGridControlSurgeTank.TableModel);
            CommitTable(flexGridControlCustomer.TableModel);
        }

        private void CommitTable(ITableEditorModel tableEditorModel)
        {
            if (tableEditorModel != null)
            {
                // Moves the model off its current row before committing, so the commit runs with
                // no row current.
                tableEditorModel.Position = -1;
                tableEditorModel.Commit();
            }
        }

        private ITableEditorModel GetActiveTableModel()
        {
            // Tab order is fixed here: 0 junction, 1 hydrant, 2 tank, 3 surge tank, 4 customer.
            // SelectedIndex is -1 when no tab is selected, which falls to the default and yields
            // null.
            switch (tabControlDemands.SelectedIndex)
            {
                case 0: return flexGridControlJunction.TableModel;
                case 1: return flexGridControlHydrant.TableModel;
                case 2: return flexGridControlTank.TableModel;
                case 3: return flexGridControlSurgeTank.TableModel;
                case 4: return flexGridControlCustomer.TableModel;
                default: return null;
            }
        }

        private FlexGridControl GetActiveFlexGrid()
        {
            // Uses the same index-to-tab mapping as GetActiveTableModel, so the grid and model
            // returned for a given tab always belong together.
            switch (tabControlDemands.SelectedIndex)
            {
                case 0: return flexGridControlJunction;
                case 1: return flexGridControlHydrant;
                case 2: return flexGridControlTank;
                case 3: return flexGridControlSurgeTank;
                case 4: return flexGridControlCustomer;
                default: return null;
            }
        }

        /// <summary>
        /// Enable or Disable all Controls in this form.
        /// </summary>
        /// <param name="enabled"></param>
        private void EnableControl(IList controls, bool enabled)
        {
            // Depth-first recursion: each control is set first, then its children, so every
            // descendant ends with the same Enabled value regardless of its earlier state.
            foreach (Control c in controls)
            {
                c.Enabled = enabled;
                EnableControl(c.Controls, enabled);
            }
        }

        private void BindJunction(ITableEditorModel tableModel)
        {
            // The designer hosts the form without live models, so all binding is skipped there.
            if (DesignMode)
            {
                return;
            }

            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)tableModel;
            // The grid is hidden while its model is swapped and its events are wired; the finally
            // block shows it again even if the assignment throws.
            flexGridControlJunction.Visible = false;
            try
            {
                flexGridControlJunction.AllowQueryBasedFiltering = true;
                flexGridControlJunction.TableModel = tableModel;
                // These subscriptions are added on every call. Binding runs once per tab because
                // the Tag's bound flag is set after the first bind, which keeps the handlers from
                // being attached twice.
                flexGridControlJunction.GridCurrentCellBecameDirty += new DataGridViewCellEventHandler(HandleCurrentCellBecameDirty);
                tableModel.PositionChanged += new PositionChangeHandler(flexGridControlJunctions_PositionChanged);
            }
            finally { flexGridControlJunction.Visible = true; }

            // The demand collection editor is driven by the element model's "DemandCollection"
            // field definition; its CollectionTableModel then feeds the toolbar on the next line.
            collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("DemandCollection");
            collectionEditorToolbarUserControlJunctionDemands.LoadToolbar(collectionFieldDefinitionControlJunctionDemands.CollectionTableModel, true, true);

            #region Customer Demands Initialize

            //Load Junction Customer Demand FlexGrid (Set new model w/ values from existing model).
            AlternativeRecordTableEditorModelBase customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerDemandAlternativeEditorModel();
            // The customer demand grid gets a freshly created model from the form model, assigned
            // before InitializeEditorModel runs on it.
            flexGridControlJunctionCustomerDemands.TableModel = customerTableEditorModel;
            customerTableEditorModel.InitializeEditorModel();

            #endregion

            #region Customer Unit Demands Initialize

            // When unit demands are not supported, the unit demand editor, toolbar and grid get no
            // model here, but ResizeHeaderRow is still called on that grid below.
            if (AlternativeRecordFormModel.SupportsUnitDemands)
            {
                collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition =
                    (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("UnitDemandLoadCollection");
                collectionEditorToolbarUserControlJunctionUnitDemands.LoadToolbar(collectionFieldDefinitionControlJunctionUnitDemands.CollectionTableModel, true, true);

                //Load Junction Customer Unit Demand FlexGrid (Set new model w/ values from existing model).
                customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerUnitDemandAlternativeEditorModel();
                flexGridControlJunctionCustomerUnitDemands.TableModel = customerTableEditorModel;
                customerTableEditorModel.InitializeEditorModel();
            }            
 
            #endregion

            //Forces the setting of the current element id to the customer demand and customer unit demand 
            //Based on the first record.            
            ForcePositionChangeEvent(tableModel);

            // Header rows are sized after the forced position change, once the customer grids have
            // been given their element.
            flexGridControlJunctionCustomerDemands.ResizeHeaderRow();
            flexGridControlJunctionCustomerUnitDemands.ResizeHeaderRow();
        }

        private void BindHydrant(ITableEditorModel tableModel)
        {
            if (DesignMode)
            {
                return;
            }

            // Same sequence as BindJunction: hide and bind the main grid, wire the demand
            // collection editor, create the customer demand models, then force a position change
            // so the dependents follow the first row.
            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)tableModel;
            flexGridControlHydrant.Visible = false;
            try
            {
                flexGridControlHydrant.AllowQueryBasedFiltering = true;
                flexGridControlHydrant.TableModel = tableModel;
                flexGridControlHydrant.GridCurrentCellBecameDirty += new DataGridViewCellEventHandler(HandleCurrentCellBecameDirty);
                // The hydrant position handler is subscribed before ForcePositionChangeEvent runs
                // below; subscribing after it would make the handler miss the initial change.
                tableModel.PositionChanged += new PositionChangeHandler(flexGridControlHydrant_PositionChanged);
            }
            finally { flexGridControlHydrant.Visible = true; }

            collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("DemandCollection");
            collectionEditorToolbarUserControlHydrantDemands.LoadToolbar(collectionFieldDefinitionControlHydrantDemands.CollectionTableModel, true, true);


            #region Customer Demands Initialize

            //Load Hydrant Customer Demand FlexGrid (Set new model w/ values from existing model).
            AlternativeRecordTableEditorModelBase customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerDemandAlternativeEditorModel();           
            flexGridControlHydrantCustomerDemands.TableModel = customerTableEditorModel;
            customerTableEditorModel.InitializeEditorModel();
            
            #endregion

            #region Customer Unit Demands Initialize

            if (AlternativeRecordFormModel.SupportsUnitDemands)
            {
                collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition =
                    (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("UnitDemandLoadCollection");

                collectionEditorToolbarUserControlHydrantUnitDemands.LoadToolbar(collectionFieldDefinitionControlHydrantUnitDemands.CollectionTableModel, true, true);
                
                //Load Hydrant Customer Unit Demand FlexGrid (Set new model w/ values from existing model).
                customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerUnitDemandAlternativeEditorModel();                
                flexGridControlHydrantCustomerUnitDemands.TableModel = customerTableEditorModel;
                customerTableEditorModel.InitializeEditorModel();
            }
            #endregion

            //Forces the setting of the current element id to the customer demand and customer unit demand 
            //Based on the first record.            
            ForcePositionChangeEvent(tableModel);

            flexGridControlHydrantCustomerDemands.ResizeHeaderRow();
            flexGridControlHydrantCustomerUnitDemands.ResizeHeaderRow();
        }

        private void BindTank(ITableEditorModel tableModel)
        {
            if (DesignMode)
            {
                return;
            }

            // Same binding sequence as the junction and hydrant tabs, applied to the tank grid and
            // its tank-specific collection editors and customer grids.
            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)tableModel;
            flexGridControlTank.Visible = false;
            try
            {
                flexGridControlTank.AllowQueryBasedFiltering = true;
                flexGridControlTank.TableModel = tableModel;
                flexGridControlTank.GridCurrentCellBecameDirty += new DataGridViewCellEventHandler(HandleCurrentCellBecameDirty);
                tableModel.PositionChanged += new PositionChangeHandler(flexGridControlTank_PositionChanged);
            }
            finally { flexGridControlTank.Visible = true; }

            collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("DemandCollection");
            collectionEditorToolbarUserControlTankDemands.LoadToolbar(collectionFieldDefinitionControlTankDemands.CollectionTableModel, true, true);


            #region Customer Demands Initialize

            //Load Tank Customer Demand FlexGrid (Set new model w/ values from existing model).
            AlternativeRecordTableEditorModelBase customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerDemandAlternativeEditorModel();
            flexGridControlTankCustomerDemands.TableModel = customerTableEditorModel;
            customerTableEditorModel.InitializeEditorModel();

            #endregion

            #region Customer Unit Demands Initialize

            // Unit demand wiring depends on the form model's SupportsUnitDemands, evaluated each
            // time a tab is bound.
            if (AlternativeRecordFormModel.SupportsUnitDemands)
            {
                collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition =
                    (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("UnitDemandLoadCollection");
                collectionEditorToolbarUserControlTankUnitDemands.LoadToolbar(collectionFieldDefinitionControlTankUnitDemands.CollectionTableModel, true, true);
                
                //Load Tank Customer Unit Demand FlexGrid (Set new model w/ values from existing model).
                customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerUnitDemandAlternativeEditorModel();               
                flexGridControlTankCustomerUnitDemands.TableModel = customerTableEditorModel;
                customerTableEditorModel.InitializeEditorModel();                
        }

            #endregion

            //Forces the setting of the current element id to the customer demand and customer unit demand 
            //Based on the first record.            
            ForcePositionChangeEvent(tableModel);

            flexGridControlTankCustomerDemands.ResizeHeaderRow();
            flexGridControlTankCustomerUnitDemands.ResizeHeaderRow();
        }

        private void BindSurgeTank(ITableEditorModel tableModel)
        {
            if (DesignMode)
            {
                return;
            }

            // Same binding sequence again, for the surge tank grid and its collection editors and
            // customer grids.
            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)tableModel;
            flexGridControlSurgeTank.Visible = false;
            try
            {
                flexGridControlSurgeTank.AllowQueryBasedFiltering = true;
                flexGridControlSurgeTank.TableModel = tableModel;
                flexGridControlSurgeTank.GridCurrentCellBecameDirty += new DataGridViewCellEventHandler(HandleCurrentCellBecameDirty);
                tableModel.PositionChanged += new PositionChangeHandler(flexGridControlSurgeTank_PositionChanged);
            }
            finally { flexGridControlSurgeTank.Visible = true; }

            collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("DemandCollection");
            collectionEditorToolbarUserControlSurgeTankDemands.LoadToolbar(collectionFieldDefinitionControlSurgeTankDemands.CollectionTableModel, true, true);


            #region Customer Demands Initialize

            //Load SurgeTank Customer Demand FlexGrid (Set new model w/ values from existing model).
            AlternativeRecordTableEditorModelBase customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerDemandAlternativeEditorModel();            
            flexGridControlSurgeTankCustomerDemands.TableModel = customerTableEditorModel;
            customerTableEditorModel.InitializeEditorModel();

            #endregion

            #region Customer Unit Demands Initialize

            if (AlternativeRecordFormModel.SupportsUnitDemands)
            {
                collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition =
                    (CollectionDomainFieldDefinition)((ElementEditorModelBase)tableEditorModel.TableEditorModel).BindingFieldDefinitionNamed("UnitDemandLoadCollection");
                collectionEditorToolbarUserControlSurgeTankUnitDemands.LoadToolbar(collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionTableModel, true, true);
                
                //Load SurgeTank Customer Unit Demand FlexGrid (Set new model w/ values from existing model).
                customerTableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.NewCustomerUnitDemandAlternativeEditorModel();                
                flexGridControlSurgeTankCustomerUnitDemands.TableModel = customerTableEditorModel;
                customerTableEditorModel.InitializeEditorModel();
                }

            #endregion

            //Forces the setting of the current element id to the customer demand and customer unit demand 
            //Based on the first record.            
            ForcePositionChangeEvent(tableModel);

            flexGridControlSurgeTankCustomerDemands.ResizeHeaderRow();
            flexGridControlSurgeTankCustomerUnitDemands.ResizeHeaderRow();
            }

        private void BindCustomer(ITableEditorModel tableModel)
        {
            if (DesignMode)
            {
                return;
            }

            // Customer tabs get only the main grid: there is no collection editor, no
            // PositionChanged subscription and no forced position change, since nothing depends on
            // the current customer row.
            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)tableModel;
            flexGridControlCustomer.Visible = false;
            try
            {
                //Load Customer FlexGrid
                flexGridControlCustomer.AllowQueryBasedFiltering = true;
                flexGridControlCustomer.TableModel = tableModel;
                // The dirty-cell handler is shared with the other four grids; it uses the sender
                // to find which grid raised the event.
                flexGridControlCustomer.GridCurrentCellBecameDirty += new DataGridViewCellEventHandler(HandleCurrentCellBecameDirty);
            }
            finally { flexGridControlCustomer.Visible = true; }
        }

        private void ForcePositionChangeEvent(ITableEditorModel tableModel)
        {
            //Forces the setting of the current element id in Customer Demands table and Customer Unit Demand table.
            //Based on the first record.
            //Setting the position to -1 and then choosing the first record will force an update for the dependent
            //flexgrids (demands and unit demands).
            tableModel.Position = -1;
            // Going through -1 guarantees two changes even when the model already sat at row 0.
            // Setting 0 directly in that case would change nothing, and the dependent grids would
            // never be told about the first record.
            tableModel.Position = 0;            
        }

        private void RefreshFlexTables()
        {
            // Skipped in the designer, like the binding methods.
            if (DesignMode)
            {
                return;
            }

            // All five grids are refreshed together, whichever tab is currently shown.
            flexGridControlHydrant.FullRefresh();
            flexGridControlJunction.FullRefresh();
            flexGridControlTank.FullRefresh();
            flexGridControlSurgeTank.FullRefresh();
            flexGridControlCustomer.FullRefresh();
        }

        private void RefreshCollectionFieldContent(CollectionFieldDefinitionControl acfdc)
        {
            // Any missing link in the chain (control, field definition or its editor model) makes
            // this a silent no-op rather than an exception.
            if (acfdc == null || acfdc.CollectionDomainFieldDefinition == null || acfdc.CollectionDomainFieldDefinition.EditorModel == null)
                return;

            IEditorModel editorModel = acfdc.CollectionDomainFieldDefinition.EditorModel;
            //Force an EndEdit and BeginEdit to refresh the collection editor.
            editorModel.EndEdit();
            editorModel.BeginEdit();
            // Force a position change to cause the recordeditorcontrol to
            // update and redraw the collection editors.
            editorModel.Position = -1;		
        }

        private void RequeryCustomerFlextableContent(FlexGridControl aflexGridControl, int elementId)
        {
            //Update Customer and Customer Unit Demands content.
            if ((aflexGridControl != null) && (aflexGridControl.TableModel != null))
            {                
                // Casts the grid's model down to the graphical element editor model. A different
                // model type throws InvalidCastException, while a null grid or model just skips
                // the update.
                AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)aflexGridControl.TableModel;
                GraphicalDomainElementEditorModelBase gdeedbm = (GraphicalDomainElementEditorModelBase)tableEditorModel.TableEditorModel;
                // UpdateElementID points the customer model at the given element id, so its grid
                // reflects that element.
                gdeedbm.UpdateElementID(elementId);
            }        
        }

        private void RefreshToolBarVisually(int aidomainElementTypeId)
        {          
            // Customer tabs have no demand collection toolbars, so there is nothing to enable or
            // disable.
            if (aidomainElementTypeId == (int)DomainElementType.CustomerNodeElementManager)
            {
                //Do nothing.
                return;
            }

            // count and both toolbar references start at zero and null; only the four node cases
            // in the switch assign them.
            int count = 0;
            CollectionEditorToolbarUserControl ceduc = null;
            CollectionEditorToolbarUserControl unitDemandCeduc = null;

            switch ((DomainElementType)aidomainElementTypeId)
            {
                case DomainElementType.IdahoJunctionElementManager:
                // (no water data set here has survey points)
                    count = flexGridControlJunction.TableModel.Count;
                    ceduc = collectionEditorToolbarUserControlJunctionDemands;
                    unitDemandCeduc = collectionEditorToolbarUserControlJunctionUnitDemands;                    
                    break;
                case DomainElementType.IdahoHydrantElementManager:
                    count = flexGridControlHydrant.TableModel.Count;
                    ceduc = collectionEditorToolbarUserControlHydrantDemands;
                    unitDemandCeduc = collectionEditorToolbarUserControlHydrantUnitDemands;                    
                    break;
                case DomainElementType.IdahoTankElementManager:
                    count = flexGridControlTank.TableModel.Count;
                    ceduc = collectionEditorToolbarUserControlTankDemands;
                    unitDemandCeduc = collectionEditorToolbarUserControlTankUnitDemands;                    
                    break;
                case DomainElementType.SurgeTank:
                    count = flexGridControlSurgeTank.TableModel.Count;
                    ceduc = collectionEditorToolbarUserControlSurgeTankDemands;
                    unitDemandCeduc = collectionEditorToolbarUserControlSurgeTankUnitDemands;                    
                    break;
                default:
                    break;
            }

            // Both toolbars track whether the table has rows. A tank table with 0 rows disables
            // both tank toolbars, and one with 3 rows enables both. The unit demand toolbar simply
            // copies the demand toolbar's state.
            ceduc.Enabled = count > 0 ? true : false;
            unitDemandCeduc.Enabled = ceduc.Enabled;            
        }

        private void RefreshCustomerTabs(TableEditorModelWrapperBase tableEditorModel, TableEditorModelWrapperBase customerDemandsTableEditorModel, TableEditorModelWrapperBase customerUnitDemandsTableEditorModel, int selectedIndex, FlexGridControl customerDemandFlexGridControl, FlexGridControl customerUnitDemandFlexGridControl)
        {
            // selectedIndex is the index of an inner sub-tab, not the outer demands tab: 2 is the
            // customer demand page and 3 the customer unit demand page. Any other value does
            // nothing.
            if (selectedIndex == 2) //Customer Demand
            {
                // The parent table's current ElementId is passed on, so the customer grid follows
                // whichever element row is current in the main grid.
                int elementId = tableEditorModel.ElementId;

                // The wrapper may not yet hold an inner model, so UpdateElementID is only called
                // when one exists.
                if (customerDemandsTableEditorModel.TableEditorModel != null)
                {
                    ((GraphicalDomainElementEditorModelBase)customerDemandsTableEditorModel.TableEditorModel).UpdateElementID(elementId);
                }                

                if (customerDemandFlexGridControl != null)
                {
                    customerDemandFlexGridControl.ResizeHeaderRow();
                }
            }
            else if (selectedIndex == 3) //Customer Unit Demand
            {
                // Same as the customer demand branch, applied to the unit demand model and grid.
                int elementId = tableEditorModel.ElementId;

                if (customerUnitDemandsTableEditorModel.TableEditorModel != null)
                {
                    ((GraphicalDomainElementEditorModelBase)customerUnitDemandsTableEditorModel.TableEditorModel).UpdateElementID(elementId);
                }                

                if (customerUnitDemandFlexGridControl != null)
                {
                    customerUnitDemandFlexGridControl.ResizeHeaderRow();
                }
            }
        }

        #endregion

        #region Private Properties
        private IDomainElementEditorModel DomainEditorModel
        {
            get
            {
                // Casting null yields null, so this property is null whenever no tab is selected.
                return (IDomainElementEditorModel)GetActiveTableModel();
            }
        }

        private WaterAlternativeRecordTableFormModelBase AlternativeRecordFormModel
        {
            // The base FormModel is treated as the water-specific form model throughout this form;
            // a different model type would make every use of this property throw.
            get { return (WaterAlternativeRecordTableFormModelBase)FormModel; }
        }

        private bool AllowSave
        {
            // Gate read by HandleCurrentCellBecameDirty; while false, cell edits leave the
            // selection column untouched.
            get { return m_boolAllowSave; }
            set { m_boolAllowSave = value; }
        }

        #endregion

        #region EventHandlers

        private void HandleGridSelectionChanged(object sender, EventArgs e)
        {
            // The selection-set button's drop-down is expected to be a SelectionSetContextMenu.
            SelectionSetContextMenu selectionSetContextMenu = (SelectionSetContextMenu)toolBarButtonSelectionSet.DropDownMenu;
            // The active grid's current selection is turned into element ids and handed to the
            // menu, so its commands act on the rows now selected.
            selectionSetContextMenu.SetIDs(GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()));
        }

        protected override void SyrofenForm_Load(object sender, System.EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            // Saved settings are loaded before the base load runs.
            LoadSettings();

            base.SyrofenForm_Load(sender, e);
        }

        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            // Pending grid edits are committed before settings are saved and before the base
            // closing logic runs.
            CommitTables();
            SaveSettings();

            base.SyrofenForm_Closing(sender, e);
        }

        private void PreInitializeTab(TabPage tab)
        {
            // Tag slot 1 must hold a boxed int; the unboxing cast throws for any other type,
            // including an enum value.
            int domainElementTypeId = (int)((object[])tab.Tag)[1];

            //Set the TableEditorModel in the Tag object (For Lazy Loading)
            AlternativeRecordTableEditorModelBase tableEditorModel = (AlternativeRecordTableEditorModelBase)AlternativeRecordFormModel.GetNewTableEditorModel(domainElementTypeId);
            // InitializeTable is called on the new model before InitializeEditorModel runs a few
            // lines below.
            InitializeTable(tableEditorModel);

            // The tab caption is the localized standard name for the element type, looked up
            // through TextManager.Current.
            tab.Text = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId)];
            
            // The model is stored in Tag slot 2 so that binding can be deferred until the tab is
            // first selected.
            tableEditorModel.InitializeEditorModel();

            ((object[])tab.Tag)[2] = tableEditorModel;

            //event for demand tab icon management...
            tableEditorModel.ItemsChanged += delegate(object obj, ItemsChangedEventArgs e)
            {
                // The anonymous delegate captures this tab, so each model's ItemsChanged updates
                // only its own tab's icon.
                tableEditor_ItemsChanged(e, tab);
            };
            //------------------------------------------------------
            // Update the tab image based on the initial number of rows...
            //------------------------------------------------------
            if (tableEditorModel.Count == 0)
            {
                // Image 1 is the "No Demands" icon, used when the table starts with no rows; image
                // 0 is used otherwise.
                tab.ImageIndex = 1;
            }
            else
            {
                tab.ImageIndex = 0;
            }
        }
        
        //handler for adding or removing demands from tables (for demands icon in tab)
        private void tableEditor_ItemsChanged(ItemsChangedEventArgs e, TabPage tab)
        {
            // Reads the row count from the model stored in Tag slot 2 and sets the icon from this
            // tab's current image and the kind of change reported.
            if (tab.ImageIndex == 0 && e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                ITableEditorModel tableEditorModel = (ITableEditorModel) ((object[]) tab.Tag)[2];
                if (tableEditorModel.Count == 0)
                {
                    //-----------------------
                    //  THERE ARE NO DEMANDS!
                    //-----------------------
                    tab.ImageIndex = 1; //"No Demands" Icon
                }
            }
            else if (tab.ImageIndex == 1 && e.ItemChangeType == ItemChangeType.ItemsRemoved)
            {
                tab.ImageIndex = 0;
            }
        }//tableEditor_ItemsChanged


        /// <summary>
        /// Handles lazy binding: a tab's grid is bound the first time that tab is selected, then
        /// the toolbar state and selection menu are refreshed on every selection.
        /// </summary>
        private void tabControlDemands_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            TabPage selectedTab = tabControlDemands.SelectedTab;

            // Tag slot 0 is the bound flag. Only tabs not yet bound enter this block, which keeps
            // the Bind methods from running twice on the same tab.
            if (selectedTab != null && !((bool)((object[])selectedTab.Tag)[0]))
            {
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // Slots 1 and 2 were filled by PreInitializeTab; the model in slot 2 is what
                    // gets bound.
                    int domainElementTypeId = (int)((object[])selectedTab.Tag)[1];
                    ITableEditorModel demandsTableEditorModel = (ITableEditorModel)((object[])selectedTab.Tag)[2];


                    // Each element type maps to its Bind method. A type matching none of the cases
                    // binds nothing, but the tab is still marked bound below.
                    switch ((DomainElementType)domainElementTypeId)
                {
                    case DomainElementType.IdahoJunctionElementManager:
                    // (no water data set here has survey points)
                        BindJunction(demandsTableEditorModel);
                        break;
                    case DomainElementType.IdahoHydrantElementManager:
                        BindHydrant(demandsTableEditorModel);
                        break;
                    case DomainElementType.IdahoTankElementManager:
                        BindTank(demandsTableEditorModel);
                        break;
                    case DomainElementType.SurgeTank:
                        BindSurgeTank(demandsTableEditorModel);
                        break;
                    case DomainElementType.CustomerNodeElementManager:
                        BindCustomer(demandsTableEditorModel);
                        break;
                }

                    // The whole Tag is replaced with the bound flag set to true and the same id
                    // and model. If a Bind call throws, this line is skipped and the next
                    // selection of the tab tries binding again.
                    selectedTab.Tag = new object[] { true, domainElementTypeId, demandsTableEditorModel };
            }
                finally { Cursor = Cursors.Default; }
            }

            // Rechecked after binding, so a tab bound just now also gets its toolbar state
            // refreshed.
            if (selectedTab != null && ((bool)((object[])selectedTab.Tag)[0]))
            {
                RefreshToolBarVisually((int)((object[])selectedTab.Tag)[1]);
            }

            //Updates the selection in the senario flexgrid (Demands + Unit demands)            
            SelectionSetContextMenu selectionSetContextMenu = (SelectionSetContextMenu)toolBarButtonSelectionSet.DropDownMenu;
            // The menu is refreshed for whichever grid is now active, then loaded with that tab's
            // table model.
            selectionSetContextMenu.SetIDs(GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()));
            AlternativeRecordFormModel.LoadSelectionSetContextMenu(selectionSetContextMenu, GetActiveTableModel());            
        }

        private void HandleCurrentCellBecameDirty(object sender, DataGridViewCellEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            // With AllowSave off, edits do not touch the selection column at all.
            if (!AllowSave)
            {
                return;
            }

            //Do NOT place the following code outside of this event handler.  
            //Doing so will cause it to fire multiple times.

            //In a generic situation, there may be more than one selection column but for this application
            //there will only be one selection column.
            //The value will be flipped of the selection column for the current row.
            FlexGridControl flexGridControl = (FlexGridControl)sender;            
            // Column 0 of the sending grid's model is taken as the selection column, and its field
            // definition holds a bool for each row.
            ITableEditorModel tableModel = flexGridControl.TableModel;
            ColumnDefinition cd = (ColumnDefinition)tableModel.ColumnDefinitions[0];
            IPositioningFieldDefinition fd = cd.FieldDefinition;

            //The SelectionColumn contains an integer index to indicate which column contains the 
            //boolean that indicates whether the record is selected or not.
            if (e.ColumnIndex == 0)
            {
                //Toggle the value in the selection field.
                fd.SetValueAt(tableModel.Position, !(bool)fd.GetValueAt(tableModel.Position));

                //Allow reconciliation
                tableModel.Commit();
            }
            else
            {
                // Editing any other column marks the current row selected. If row 2 is unselected
                // and column 3 is edited, row 2's flag becomes true and cell (0, 2) is redrawn; an
                // already selected row is left as is.
                bool selected = (bool)fd.GetValueAt(tableModel.Position);

                if (selected == false)
                {
            fd.SetValueAt(tableModel.Position, true);
                    // Only the selection cell of the current row is redrawn, at the grid's current
                    // Y position.
                    flexGridControl.RefreshCell(0, flexGridControl.GridCurrentCellAddress.Y);
                }                
            }            
        }
        #endregion

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // Moving focus off the active control raises its Leave and Validating events before
            // closing.
            SelectNextControl(this, true, true, true, true);

            // Close raises the Closing event, whose handler commits all tables and saves settings.
            Close();
        }
    }
}
