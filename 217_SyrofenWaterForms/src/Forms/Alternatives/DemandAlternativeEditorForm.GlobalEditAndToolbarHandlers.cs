/*
 * Handles the demand alternative editor's per-element-type grids, covering global edits, toolbar
 * commands, selection-set actions and refreshes of the customer demand grids. Each row action
 * first resolves the table model for the active tab, then hands it or its element IDs to
 * AlternativeRecordFormModel. A BeforeGlobalEdit handler and the matching AfterGlobalEdit handlers
 * share the AllowSave flag, switching it off for the duration of a bulk edit and back on
 * afterwards. The customer demand and customer unit demand grids are re-queried whenever a domain
 * element change arrives with the matching type ID, and refreshed whenever an element-type tab
 * changes page.
 */
namespace Syrofen.Water.Forms.Forms.Alternatives
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.EditorModel;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Grid.Components;
	using Syrofen.Framework.Windows.Forms.Grid.Forms;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Support.Support;
	using Syrofen.Water.Forms.Application.Alternatives;
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Dialog code for demand alternative editor dialog
	/// </summary>
	public partial class DemandAlternativeEditorForm : AlternativeRecordTableFormBase
	{
		/// <summary>
		/// Compared against DomainElementsChangedEventArgs.ElementTypeID, so only change events
		/// carrying this type ID cause the customer grids to be re-queried.
		/// </summary>
		private const int JunctionElementTypeID = 73;

		#region Event handlers

		/// <summary>
		/// Zooms to the element of the clicked row in whichever element-type grid belongs to the
		/// selected outer tab.
		/// </summary>
		private void HandleZoomToElement(object aobject, FlexGridRowEventArgs e)
		{
			IDomainElementEditorModel domainEditorModel = null;

			// Tab pages map in order: 0 junction, 1 hydrant, 2 tank, 3 surge tank, 4 customer; any
			// other index leaves the model null.
			switch (tabControlDemands.SelectedIndex)
			{
				case 0:
					domainEditorModel = (IDomainElementEditorModel)flexGridControlJunction.TableModel;
					break;
				case 1:
					domainEditorModel = (IDomainElementEditorModel)flexGridControlHydrant.TableModel;
					break;
				case 2:
					domainEditorModel = (IDomainElementEditorModel)flexGridControlTank.TableModel;
					break;
				case 3:
					domainEditorModel = (IDomainElementEditorModel)flexGridControlSurgeTank.TableModel;
					break;
				case 4:
					domainEditorModel = (IDomainElementEditorModel)flexGridControlCustomer.TableModel;
					break;
			}

			// With no matching tab or no table model loaded, nothing happens; otherwise e.Row is
			// turned into an element ID through the model.
			if (domainEditorModel != null)
			{
				AlternativeRecordFormModel.ZoomToElement(domainEditorModel.ElementIdAt(e.Row));
			}
		}

		/// <summary>
		/// Shared by the grids' before-edit events, so saving stays blocked from the start of a
		/// global edit until a matching after-edit handler switches it back on.
		/// </summary>
		private void FlexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = false;
		}

		/// <summary>
		/// The after-edit handlers below re-enable saving, then fully redraw the grid that was
		/// edited so the bulk-changed values appear.
		/// </summary>
		private void FlexGridControlJunctionDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlJunctionDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlJunctionUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlJunctionUnitDemands.FlexGridControl.FullRefresh();
		}

		/// <summary>
		/// Customer demand grids are FlexGridControls themselves and are refreshed directly,
		/// whereas the plain demand grids are reached through their collection field definition
		/// control.
		/// </summary>
		private void FlexGridControlJunctionCustomerDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlJunctionCustomerDemands.FullRefresh();
		}

		private void FlexGridControlJunctionCustomerUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlJunctionCustomerUnitDemands.FullRefresh();
		}

		private void FlexGridControlHydrantDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlHydrantDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlHydrantUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlHydrantUnitDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlHydrantCustomerDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlHydrantCustomerDemands.FullRefresh();
		}

		private void FlexGridControlHydrantCustomerUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlHydrantCustomerUnitDemands.FullRefresh();
		}

		private void FlexGridControlTankDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlTankDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlTankUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			collectionFieldDefinitionControlTankUnitDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlTankCustomerDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlTankCustomerDemands.FullRefresh();
		}

		private void FlexGridControlTankCustomerUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlTankCustomerUnitDemands.FullRefresh();
		}

		private void FlexGridControlSurgeTankCustomerDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlSurgeTankCustomerDemands.FullRefresh();
		}

		private void FlexGridControlSurgeTankCustomerUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;

			flexGridControlSurgeTankCustomerUnitDemands.FullRefresh();
		}

		/// <summary>
		/// Deletes the rows currently selected in the surge tank demand collection grid when its
		/// toolbar's delete button is pressed.
		/// </summary>
		private void collectionEditorToolbarUserControlSurgeTankDemands_DeleteClicked(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.DeleteSelectedItems();
		}
		
		/// <summary>
		/// Runs the collection control's leave handling as soon as focus moves onto its own
		/// toolbar.
		/// </summary>
		private void collectionEditorToolbarUserControlSurgeTankDemands_ToolbarHasFocus(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSurgeTankDemands.HandleLeave();
		}
		
		private void collectionEditorToolbarUserControlSurgeTankUnitDemands_DeleteClicked(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.DeleteSelectedItems();
		}
		
		private void collectionEditorToolbarUserControlSurgeTankUnitDemands_ToolbarHasFocus(object sender, EventArgs e)
		{
			collectionFieldDefinitionControlSurgeTankUnitDemands.HandleLeave();
		}

		/// <summary>
		/// Same pattern as the other after-edit handlers, applied to the surge tank demand and unit
		/// demand collections.
		/// </summary>
		private void FlexGridControlSurgeTankDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;
			collectionFieldDefinitionControlSurgeTankDemands.FlexGridControl.FullRefresh();
		}

		private void FlexGridControlSurgeTankUnitDemands_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			AllowSave = true;
			collectionFieldDefinitionControlSurgeTankUnitDemands.FlexGridControl.FullRefresh();
		}


		/// <summary>
		/// Event handler for domain element events.  We need to handle these events because, for demand alternatives,
		/// tracking the demand *collection* may be insufficient in cases where there are calculated (i.e. customer)
		/// demands.
		/// </summary>
		private void HandleDomainElementEventChannel_ElementsChangedEvent(object sender, DomainElementsChangedEventArgs e)
		{
			// Change events for any other element type are ignored.
			if (e.ElementTypeID != JunctionElementTypeID)
			{
				return;
			}

			// Each element-type grid with a loaded model has both of its customer grids re-queried
			// for the element that model currently holds; grids whose model is null are skipped.
			if (flexGridControlJunction.TableModel != null)
			{
				// The direct cast throws InvalidCastException if the table model is not an
				// AlternativeRecordTableEditorModelBase.
				int elementId = ((AlternativeRecordTableEditorModelBase)flexGridControlJunction.TableModel).ElementId;
				RequeryCustomerFlextableContent(flexGridControlJunctionCustomerDemands, elementId);
				RequeryCustomerFlextableContent(flexGridControlJunctionCustomerUnitDemands, elementId);
			}

			if (flexGridControlHydrant.TableModel != null)
			{
				int elementId = ((AlternativeRecordTableEditorModelBase)flexGridControlHydrant.TableModel).ElementId;
				RequeryCustomerFlextableContent(flexGridControlHydrantCustomerDemands, elementId);
				RequeryCustomerFlextableContent(flexGridControlHydrantCustomerUnitDemands, elementId);
			}

			if (flexGridControlTank.TableModel != null)
			{
				int elementId = ((AlternativeRecordTableEditorModelBase)flexGridControlTank.TableModel).ElementId;
				RequeryCustomerFlextableContent(flexGridControlTankCustomerDemands, elementId);
				RequeryCustomerFlextableContent(flexGridControlTankCustomerUnitDemands, elementId);
			}

			if (flexGridControlSurgeTank.TableModel != null)
			{
				int elementId = ((AlternativeRecordTableEditorModelBase)flexGridControlSurgeTank.TableModel).ElementId;
				RequeryCustomerFlextableContent(flexGridControlSurgeTankCustomerDemands, elementId);
				RequeryCustomerFlextableContent(flexGridControlSurgeTankCustomerUnitDemands, elementId);
			}
		}

		/// <summary>
		/// Opens a report for the table model of the selected outer tab, resolved the same way
		/// HandleZoomToElement resolves it.
		/// </summary>
		private void buttonReport_Click()
		{
			Graphics g = base.CreateGraphics();
			try
			{
				IDomainElementEditorModel domainEditorModel = null;

				// Same tab-to-grid mapping as in HandleZoomToElement: indexes 0 to 4 select
				// junction, hydrant, tank, surge tank and customer.
				switch (tabControlDemands.SelectedIndex)
				{
					case 0:
						domainEditorModel = (IDomainElementEditorModel)flexGridControlJunction.TableModel;
						break;
					case 1:
						domainEditorModel = (IDomainElementEditorModel)flexGridControlHydrant.TableModel;
						break;
					case 2:
						domainEditorModel = (IDomainElementEditorModel)flexGridControlTank.TableModel;
						break;
					case 3:
						domainEditorModel = (IDomainElementEditorModel)flexGridControlSurgeTank.TableModel;
						break;
					case 4:
						domainEditorModel = (IDomainElementEditorModel)flexGridControlCustomer.TableModel;
						break;
				}

				// No report is shown when the tab index is out of range or the grid has no table
				// model.
				if (domainEditorModel != null)
				{
					AlternativeRecordFormModel.ShowReport(domainEditorModel);
				}
			}
			finally
			{
				g.Dispose();
			}
		}

		private void toolBarAlternative_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// The last two items of the selection-set drop-down are enabled only when the form
			// model reports selection sets, and this is reset on every toolbar click before the
			// menu can open.
			toolBarButtonSelectionSet.DropDownMenu.MenuItems[toolBarButtonSelectionSet.DropDownMenu.MenuItems.Count - 2].Enabled = AlternativeRecordFormModel.HasSelectionSets;
			toolBarButtonSelectionSet.DropDownMenu.MenuItems[toolBarButtonSelectionSet.DropDownMenu.MenuItems.Count - 1].Enabled = AlternativeRecordFormModel.HasSelectionSets;

			// Buttons are told apart by their string Tag; a tag not listed here does nothing.
			switch ((string)e.Button.Tag)
			{
				case "Selection":
					// The button is held pushed while its context menu is open below its
					// bottom-left corner, then released once the menu returns.
					e.Button.Pushed = true;
					((ContextMenu)e.Button.DropDownMenu).Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
					e.Button.Pushed = false;
					break;
				case "SelectionSet":
					e.Button.Pushed = true;
					((ContextMenu)e.Button.DropDownMenu).Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
					e.Button.Pushed = false;
					break;
				case "Report":
					// Report and Help do not involve menus: Report uses the active tab's model,
					// and Help opens the help window with a fixed topic ID.
					buttonReport_Click();
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, HtmlHelp.HelpWindowType.FlexGridSingleWindow, "31015");
					break;
			}
		}

		/// <summary>
		/// Clicking the drop-down arrow of the selection-set button opens its menu below the
		/// button; the other buttons' arrows are ignored here.
		/// </summary>
		private void toolBarAlternative_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
		{
			if ((string)e.Button.Tag == "SelectionSet")
			{
				((ContextMenu)e.Button.DropDownMenu).Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
			}
		}

		/// <summary>
		/// Builds one element ID per row, in row order, with capacity preset to the row count; a
		/// model with no rows gives an empty collection.
		/// </summary>
		private HmIDCollection GetCurrentElementIDs(IDomainElementEditorModel domainElementEditorModel)
		{
			HmIDCollection elementIDs = new HmIDCollection(domainElementEditorModel.Count);

			for (int rowIndex = 0; rowIndex < domainElementEditorModel.Count; rowIndex++)
			{
				elementIDs.Add(domainElementEditorModel.ElementIdAt(rowIndex));
			}

			return elementIDs;
		}

		/// <summary>
		/// In cell selection mode only the IDs behind the active grid's current selection are
		/// passed on; in any other mode every row of DomainEditorModel is used through
		/// GetCurrentElementIDs.
		/// </summary>
		private void HandleCreateNewSelection(object sender, EventArgs e)
		{
			AlternativeRecordFormModel.CreateSelection(DomainEditorModel, (GetActiveFlexGrid().GridSelectionMode == FlexGridControl.SelectionMode.Cell) ? GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()) : GetCurrentElementIDs(DomainEditorModel));
		}

		/// <summary>
		/// Passes the same ID set as HandleCreateNewSelection to CreateSelection, chosen by the
		/// active grid's selection mode.
		/// </summary>
		private void HandleCreateSelection(object sender, EventArgs e)
		{
			AlternativeRecordFormModel.CreateSelection(DomainEditorModel, (GetActiveFlexGrid().GridSelectionMode == FlexGridControl.SelectionMode.Cell) ? GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()) : GetCurrentElementIDs(DomainEditorModel));
		}

		private void HandleAddToSelection(object sender, EventArgs e)
		{
      // Adds the chosen IDs to the selection for DomainEditorModel, with IDs picked by the same
      // cell-mode rule as the create handlers.
      AlternativeRecordFormModel.AddToSelection(DomainEditorModel, (GetActiveFlexGrid().GridSelectionMode == FlexGridControl.SelectionMode.Cell) ? GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()) : GetCurrentElementIDs(DomainEditorModel));
		}

		private void HandleRemoveFromSelection(object sender, EventArgs e)
		{
			// Removes the chosen IDs from the selection, with IDs picked by the same cell-mode
			// rule.
			AlternativeRecordFormModel.RemoveFromSelection(DomainEditorModel, (GetActiveFlexGrid().GridSelectionMode == FlexGridControl.SelectionMode.Cell) ? GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()) : GetCurrentElementIDs(DomainEditorModel));
		}

		private void HandleSelectInCurrentSelection(object sender, EventArgs e)
		{
			// Calls SelectInCurrentSelection on the form model with IDs picked by the same
			// cell-mode rule.
			AlternativeRecordFormModel.SelectInCurrentSelection(DomainEditorModel, (GetActiveFlexGrid().GridSelectionMode == FlexGridControl.SelectionMode.Cell) ? GetActiveFlexGrid().GetIDsForSelection(GetActiveFlexGrid().GetActiveSelection()) : GetCurrentElementIDs(DomainEditorModel));
		}

		/// <summary>
		/// Each element-type tab control passes its main model, both customer models, its new page
		/// index and both customer grids to RefreshCustomerTabs, so the customer grids can be
		/// refreshed for the page now showing.
		/// </summary>
		private void tabControlJunction_SelectedIndexChanged(object sender, EventArgs e)
		{
			RefreshCustomerTabs((TableEditorModelWrapperBase)flexGridControlJunction.TableModel, (TableEditorModelWrapperBase)flexGridControlJunctionCustomerDemands.TableModel, (TableEditorModelWrapperBase)flexGridControlJunctionCustomerUnitDemands.TableModel,
				tabControlJunction.SelectedIndex, flexGridControlJunctionCustomerDemands, flexGridControlJunctionCustomerUnitDemands);
		}

		private void tabControlHydrant_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Hydrant counterpart of the junction tab handler, using the hydrant grid and its two
			// customer grids.
			RefreshCustomerTabs((TableEditorModelWrapperBase)flexGridControlHydrant.TableModel, (TableEditorModelWrapperBase)flexGridControlHydrantCustomerDemands.TableModel, (TableEditorModelWrapperBase)flexGridControlHydrantCustomerUnitDemands.TableModel,
				tabControlHydrant.SelectedIndex, flexGridControlHydrantCustomerDemands, flexGridControlHydrantCustomerUnitDemands);
		}

		private void tabControlTank_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Tank counterpart, using the tank grid and its two customer grids.
			RefreshCustomerTabs((TableEditorModelWrapperBase)flexGridControlTank.TableModel, (TableEditorModelWrapperBase)flexGridControlTankCustomerDemands.TableModel, (TableEditorModelWrapperBase)flexGridControlTankCustomerUnitDemands.TableModel,
				tabControlTank.SelectedIndex, flexGridControlTankCustomerDemands, flexGridControlTankCustomerUnitDemands);
		}

		private void tabControlSurgeTank_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Surge tank counterpart, using the surge tank grid and its two customer grids.
			RefreshCustomerTabs((TableEditorModelWrapperBase)flexGridControlSurgeTank.TableModel, (TableEditorModelWrapperBase)flexGridControlSurgeTankCustomerDemands.TableModel, (TableEditorModelWrapperBase)flexGridControlSurgeTankCustomerUnitDemands.TableModel,
				tabControlSurgeTank.SelectedIndex, flexGridControlSurgeTankCustomerDemands, flexGridControlSurgeTankCustomerUnitDemands);
		}

		#endregion
	}
}
