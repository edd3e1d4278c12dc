/*
 * Handles grid, toolbar and form events for the junction, hydrant, tank and surge tank demand
 * editors of the demand alternative form. The delete and toolbar-focus handlers each forward to
 * the collection editor control they are tied to. The position-change handlers pass the selected
 * element grid, its two customer grids and the current tab to RefreshCustomerTabs. The
 * items-changed handlers reset and redraw the collection editors after row modifications, then
 * refresh the toolbar for the grid's element type. On deactivation, pending edits are committed
 * for each element type the alternative supports, and unit demands only when those are supported
 * too; the context-menu handlers add a zoom-to-element item bound to the clicked row.
 */
using System;
using System.ComponentModel;

using System.Windows.Forms;


using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Components;

namespace Syrofen.Water.Forms.Forms.Alternatives
{
    public partial class DemandAlternativeEditorForm : AlternativeRecordTableFormBase
    {
        #region Universal Editor Methods

        /// <summary>
        /// Each delete handler asks the grid inside one collection editor control to delete its
        /// selected rows; the handlers differ only in which control they target.
        /// </summary>
        private void JunctionDemands_Delete(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlJunctionDemands.FlexGridControl.DeleteSelectedItems();
        }

        private void JunctionUnitDemands_Delete(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.DeleteSelectedItems();
        }

        private void HydrantDemands_Delete(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlHydrantDemands.FlexGridControl.DeleteSelectedItems();
        }

        /// <summary>
        /// Targets the hydrant unit demand editor control, the same control the hydrant unit demand
        /// toolbar-focus and deactivation code use.
        /// </summary>
        private void HydrantUnitLoads_Delete(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.DeleteSelectedItems();
        }

        private void collectionEditorToolbarUserControlTankDemands_DeleteClicked(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlTankDemands.FlexGridControl.DeleteSelectedItems();
        }

        private void collectionEditorToolbarUserControlTankUnitDemands_DeleteClicked(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.DeleteSelectedItems();
        }

        #endregion

        #region Old Idaho Editor Methods

        /// <summary>
        /// Hands the junction element grid's model, both junction customer grid models and the
        /// junction tab control's selected index to RefreshCustomerTabs, passing null for the last
        /// two arguments. The casts are direct casts, so a model of another type throws
        /// InvalidCastException, while a null TableModel passes through as null.
        /// </summary>
        private void flexGridControlJunctions_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshCustomerTabs(
                (TableEditorModelWrapperBase)flexGridControlJunction.TableModel,
                (TableEditorModelWrapperBase)flexGridControlJunctionCustomerDemands.TableModel,
                (TableEditorModelWrapperBase)flexGridControlJunctionCustomerUnitDemands.TableModel,
                tabControlJunction.SelectedIndex,
                null,
                null);
        }

        /// <summary>
        /// Same call as for junctions, but built from the hydrant grid, the hydrant customer grids
        /// and the hydrant tab control.
        /// </summary>
        private void flexGridControlHydrant_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshCustomerTabs(
                (TableEditorModelWrapperBase)flexGridControlHydrant.TableModel,
                (TableEditorModelWrapperBase)flexGridControlHydrantCustomerDemands.TableModel,
                (TableEditorModelWrapperBase)flexGridControlHydrantCustomerUnitDemands.TableModel,
                tabControlHydrant.SelectedIndex,
                null,
                null);
        }

        /// <summary>
        /// Same call, built from the tank grid, the tank customer grids and the tank tab control.
        /// </summary>
        private void flexGridControlTank_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshCustomerTabs(
                (TableEditorModelWrapperBase)flexGridControlTank.TableModel,
                (TableEditorModelWrapperBase)flexGridControlTankCustomerDemands.TableModel,
                (TableEditorModelWrapperBase)flexGridControlTankCustomerUnitDemands.TableModel,
                tabControlTank.SelectedIndex,
                null,
                null);
        }

        /// <summary>
        /// Same call, built from the surge tank grid, the surge tank customer grids and the surge
        /// tank tab control.
        /// </summary>
        private void flexGridControlSurgeTank_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshCustomerTabs(
                (TableEditorModelWrapperBase)flexGridControlSurgeTank.TableModel,
                (TableEditorModelWrapperBase)flexGridControlSurgeTankCustomerDemands.TableModel,
                (TableEditorModelWrapperBase)flexGridControlSurgeTankCustomerUnitDemands.TableModel,
                tabControlSurgeTank.SelectedIndex,
                null,
                null);
        }

        /// <summary>
        /// A move in the customers grid refreshes all flex tables through RefreshFlexTables rather
        /// than the per-element customer tabs.
        /// </summary>
        private void flexGridControlCustomers_PositionChanged(object aobject, PositionEventArgs apea)
        {
            RefreshFlexTables();
        }

        /// <summary>
        /// Does nothing when the form is activated; pending edits are committed in the Deactivate
        /// handler further down.
        /// </summary>
        private void IdahoDemandAlternativeEditorForm_Activated(object sender, EventArgs e)
        {
        }

        #endregion //Old Idaho Editor Methods

        #region Flexgrids

        /// <summary>
        /// Runs whenever the junction grid reports changed items.
        /// </summary>
        private void flexGridControlJunctions_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            #region Get demand description

            // Only modification events reset the demand editors; any other change type goes
            // straight to the toolbar refresh at the end.
            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                // A null definition means the editor has no collection bound, so it is skipped.
                if (collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition != null)
                {
                    // CancelEdit drops the model's open edit, and BeginEdit then opens a new one,
                    // so the model is left editing again afterwards. Reversing the two calls would
                    // leave the model with its edit cancelled.
                    collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    // After the model reset, RefeshControls redraws the editor and
                    // ForceRefreshBindings rebinds it.
                    collectionFieldDefinitionControlJunctionDemands.RefeshControls();
                    collectionFieldDefinitionControlJunctionDemands.ForceRefreshBindings();
                }

                // The junction unit demand editor gets the same null check, cancel, begin and
                // refresh sequence as the demand editor above.
                if (collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlJunctionUnitDemands.RefeshControls();
                    collectionFieldDefinitionControlJunctionUnitDemands.ForceRefreshBindings();
                }
            }

            #endregion

            // Runs for every change type. Both conversions use "as", so if the sender is not a
            // FlexGridControl, or its model does not implement IDomainElementEditorModel, this
            // throws NullReferenceException rather than a cast error.
            RefreshToolBarVisually(((aobject as FlexGridControl).TableModel as IDomainElementEditorModel).ElementTypeID);
        }

        /// <summary>
        /// Mirrors the junction handler for the hydrant demand and hydrant unit demand editors.
        /// </summary>
        private void flexGridControlHydrant_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            #region Get demand description

            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                if (collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlHydrantDemands.RefeshControls();
                    collectionFieldDefinitionControlHydrantDemands.ForceRefreshBindings();
                }

                if (collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlHydrantUnitDemands.RefeshControls();
                    collectionFieldDefinitionControlHydrantUnitDemands.ForceRefreshBindings();
                }
            }

            #endregion
            
            RefreshToolBarVisually(((aobject as FlexGridControl).TableModel as IDomainElementEditorModel).ElementTypeID);
        }

        /// <summary>
        /// Mirrors the junction handler for the tank demand and tank unit demand editors.
        /// </summary>
        private void flexGridControlTank_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            #region Get demand description

            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                if (collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlTankDemands.RefeshControls();
                    collectionFieldDefinitionControlTankDemands.ForceRefreshBindings();
                }

                if (collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlTankUnitDemands.RefeshControls();
                    collectionFieldDefinitionControlTankUnitDemands.ForceRefreshBindings();
                }
            }

            #endregion
            RefreshToolBarVisually(((aobject as FlexGridControl).TableModel as IDomainElementEditorModel).ElementTypeID);
        }

        /// <summary>
        /// Mirrors the junction handler for the surge tank demand and surge tank unit demand
        /// editors.
        /// </summary>
        private void flexGridControlSurgeTank_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            #region Get demand description

            if (e.ItemChangeType == ItemChangeType.ItemsModified)
            {
                if (collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlSurgeTankDemands.RefeshControls();
                    collectionFieldDefinitionControlSurgeTankDemands.ForceRefreshBindings();
                }

                if (collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.CancelEdit();
                    collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.BeginEdit();

                    collectionFieldDefinitionControlSurgeTankUnitDemands.RefeshControls();
                    collectionFieldDefinitionControlSurgeTankUnitDemands.ForceRefreshBindings();
                }
            }

            #endregion
            RefreshToolBarVisually(((aobject as FlexGridControl).TableModel as IDomainElementEditorModel).ElementTypeID);
        }

        /// <summary>
        /// The customers grid has no demand editors to reset, so only the toolbar is refreshed for
        /// its element type.
        /// </summary>
        private void flexGridControlCustomers_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            RefreshToolBarVisually(((aobject as FlexGridControl).TableModel as IDomainElementEditorModel).ElementTypeID);
        }

        #endregion //Flexgrids

        #region FormClosing/Deactivate

        /// <summary>
        /// Commits pending edits when the form loses activation. Each element block runs only when
        /// the alternative supports that element type, and unit demand parts run only when
        /// SupportsUnitDemands is true as well. For example, with junctions supported but unit
        /// demands not, only the junction demand editor and the junction customer demand grid are
        /// committed.
        /// </summary>
        private void IdahoDemandAlternativeEditorForm_Deactivate(object sender, EventArgs e)
        {
            // In the designer there is no live model to commit.
            if (DesignMode)
            { return; }

            // When saving is not allowed, the method returns before anything is committed.
            if (!this.AllowSave)
            { return; }

            // Hydrant block.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoHydrantElementManager))
            {
                if (collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition != null)           
                {
                    // HandleLeave runs the editor's leave handling first, as if focus had moved
                    // off it, and only then is the editor model committed. Keep this order in
                    // every block below.
                    collectionFieldDefinitionControlHydrantDemands.HandleLeave();
                    collectionFieldDefinitionControlHydrantDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                }

                // The customer grid's table model is committed directly, with no leave handling,
                // whenever it is non-null.
                if (flexGridControlHydrantCustomerDemands.TableModel != null)
                {
                    flexGridControlHydrantCustomerDemands.TableModel.Commit();
                }

                // Both conditions are checked in one test here. The tank, junction and surge tank
                // blocks nest the null check inside a SupportsUnitDemands test, which behaves the
                // same.
                if (AlternativeRecordFormModel.SupportsUnitDemands && collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlHydrantUnitDemands.HandleLeave();
                    collectionFieldDefinitionControlHydrantUnitDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                }

                if (AlternativeRecordFormModel.SupportsUnitDemands && flexGridControlHydrantCustomerUnitDemands.TableModel != null)
                {
                    flexGridControlHydrantCustomerUnitDemands.TableModel.Commit();
                }
            }

            // Entered for junction or reservoir support; both element types use the junction
            // controls.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoJunctionElementManager) || AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoReservoirElementManager))
            {
                if (collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlJunctionDemands.HandleLeave();
                    collectionFieldDefinitionControlJunctionDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                }

                if (flexGridControlJunctionCustomerDemands.TableModel != null)
                {

                    flexGridControlJunctionCustomerDemands.TableModel.Commit();
                }

                if (AlternativeRecordFormModel.SupportsUnitDemands)
                {
                    if (collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition != null)
                    {
                        collectionFieldDefinitionControlJunctionUnitDemands.HandleLeave();
                        collectionFieldDefinitionControlJunctionUnitDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                    }

                    if (flexGridControlJunctionCustomerUnitDemands.TableModel != null)
                    {
                        flexGridControlJunctionCustomerUnitDemands.TableModel.Commit();
                    }
                }
            }

            // Tank block.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.IdahoTankElementManager))
            {
                if (collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlTankDemands.HandleLeave();
                    collectionFieldDefinitionControlTankDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                }

                if (flexGridControlTankCustomerDemands.TableModel != null)
                {
                    flexGridControlTankCustomerDemands.TableModel.Commit();
                }

                if (AlternativeRecordFormModel.SupportsUnitDemands)
                {
                    if (collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition != null)
                    {
                        collectionFieldDefinitionControlTankUnitDemands.HandleLeave();
                        collectionFieldDefinitionControlTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                    }

                    if (flexGridControlTankCustomerUnitDemands.TableModel != null)
                    {
                        flexGridControlTankCustomerUnitDemands.TableModel.Commit();
                    }
                }
            }
            // The surge tank block is keyed on DomainElementType.SurgeTank, not on an Idaho
            // element manager type like the blocks above.
            if (AlternativeRecordFormModel.SupportsElementType(DomainElementType.SurgeTank))
            {
                if (collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition != null)
                {
                    collectionFieldDefinitionControlSurgeTankDemands.HandleLeave();
                    collectionFieldDefinitionControlSurgeTankDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                }

                if (flexGridControlSurgeTankCustomerDemands.TableModel != null)
                {
                    flexGridControlSurgeTankCustomerDemands.TableModel.Commit();
                }

                if (AlternativeRecordFormModel.SupportsUnitDemands)
                {
                    if (collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition != null)
                    {
                        collectionFieldDefinitionControlSurgeTankUnitDemands.HandleLeave();
                        collectionFieldDefinitionControlSurgeTankUnitDemands.CollectionDomainFieldDefinition.EditorModel.Commit();
                    }

                    if (flexGridControlSurgeTankCustomerUnitDemands.TableModel != null)
                    {
                        flexGridControlSurgeTankCustomerUnitDemands.TableModel.Commit();
                    }
                }
            }
        }


        #endregion

        #region collectionEditorToolbarUserControlDemands_ToolbarHasFocus
        /// <summary>
        /// Each toolbar-focus handler calls HandleLeave on its matching editor, so the editor's
        /// leave handling has already run when a toolbar command acts on it.
        /// </summary>
        private void collectionEditorToolbarUserControlJunctionsDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlJunctionDemands.HandleLeave();
        }

        private void collectionEditorToolbarUserControlJunctionsUnitDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlJunctionUnitDemands.HandleLeave();
        }

        private void collectionEditorToolbarUserControlHydrantsDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlHydrantDemands.HandleLeave();
        }

        private void collectionEditorToolbarUserControlHydrantsUnitDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlHydrantUnitDemands.HandleLeave();
        }

        private void collectionEditorToolbarUserControlTankDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlTankDemands.HandleLeave();
        }

        private void collectionEditorToolbarUserControlTankUnitDemands_ToolbarHasFocus(object sender, EventArgs e)
        {
            collectionFieldDefinitionControlTankUnitDemands.HandleLeave();
        }        
        #endregion

        #region Handling context menu

        /// <summary>
        /// Adds a localized zoom item to the row context menu.
        /// </summary>
        private void flexGridControlJunctions_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem zoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            // The row is captured once, when the menu is requested. Clicking the item later
            // therefore zooms to the row that was right-clicked, even if the grid position has
            // moved since then.
            FlexGridRowEventArgs rowE = new FlexGridRowEventArgs(e.Row);

            // The click's own event args are ignored; the menu item is passed as sender, together
            // with the captured row.
            zoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(zoom);
        }

        /// <summary>
        /// Same zoom item for the hydrant grid.
        /// </summary>
        private void flexGridControlHydrant_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem zoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            FlexGridRowEventArgs rowE = new FlexGridRowEventArgs(e.Row);

            zoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(zoom);
        }

        /// <summary>
        /// Same zoom item for the tank grid.
        /// </summary>
        private void flexGridControlTank_FlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem zoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            FlexGridRowEventArgs rowE = new FlexGridRowEventArgs(e.Row);

            zoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(zoom);
        }

        /// <summary>
        /// The surge tank grid uses the column-menu event, whose args expose a ContextMenuStrip.
        /// For that reason a ToolStripMenuItem is added here instead of a TaggedMenuItem.
        /// </summary>
        private void flexGridControlSurgeTank_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
        {
            ToolStripMenuItem zoom = new ToolStripMenuItem(TextManager.Current["ZoomToElementLabel"]);
            FlexGridRowEventArgs rowE = new FlexGridRowEventArgs(e.Row);

            zoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            
            e.ContextMenuStrip.Items.Add(zoom);
        }

        /// <summary>
        /// Despite the column-menu name, this takes FlexGridMenuEventArgs and builds the same
        /// TaggedMenuItem zoom entry as the row handlers.
        /// </summary>
        private void flexGridControlCustomers_FlexGridColumnMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            TaggedMenuItem zoom = new TaggedMenuItem(TextManager.Current["ZoomToElementLabel"]);
            FlexGridRowEventArgs rowE = new FlexGridRowEventArgs(e.Row);

            zoom.Click += (sender, e2) => HandleZoomToElement(sender, rowE);
            e.ContextMenu.MenuItems.Add(zoom);
        }
      
        #endregion
    }
}
