/*
 * Shows the storm sewer editor model as a flex table, adds flow-order sorting commands to the
 * column context menu, and changes how the show-selected and open-on-selection commands narrow the
 * rows. When a column menu opens, the override checks the table's element type and adds menu items
 * wired to the sort handlers. Each sort handler gets an ordered id list from
 * StormSewerParentFormUIModelBase.Current and keeps only ids whose element type belongs to the
 * table (FilterIDsTo with AddSubDomainElementTypes). It then narrows the list to selected or
 * visible rows, clears the table's sort context and pushes the order into the wrapped model
 * through UpdateElementIDs. The global-edit handlers set IsGlobalEditing on the table model while
 * the catalog pipe column is edited, and each constructor attaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.EditorModel.Domain;

namespace Syrofen.StormSewer.Forms
{
	/// <summary>
	/// Flex Table View of the Storm Sewer Editor Model
	/// </summary>
	public class StormSewerFlexTableEditorForm : XtraReportFlexTableForm
	{
		#region Windows Forms Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructors

		/// <summary>
		/// Parameterless constructor required by Setup
		/// </summary>
		public StormSewerFlexTableEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// This constructor is for objects that want the functionality, but do not want
		/// to create a ISelectableDomainTableEditorModel.
		/// </summary>
		public StormSewerFlexTableEditorForm(SyrofenFormModel formModel) : base(formModel)
		{
			// Attached here because this constructor does not run InitializeComponent; without
			// them IsGlobalEditing would never be set during global edits of the catalog pipe
			// column.
			this.flexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(flexGridControl_BeforeGlobalEdit);
			this.flexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
		}

		/// <summary>
		/// See base code.
		/// </summary>
		public StormSewerFlexTableEditorForm(SyrofenFormModel formModel,
			ZoomToElementHandler zoomToElement) : base(formModel, zoomToElement)
		{
			this.flexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(flexGridControl_BeforeGlobalEdit);
			this.flexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
		}

		/// <summary>
		/// See base code.
		/// </summary>
		public StormSewerFlexTableEditorForm(SyrofenFormModel formModel,
												ITableEditorModel tableModel,
												ZoomToElementHandler zoomToElement)
			: base(formModel, tableModel, zoomToElement)
		{
			this.flexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(flexGridControl_BeforeGlobalEdit);
			this.flexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// components stays null unless designer components are added, so the null check is
			// needed; it is disposed only on an explicit Dispose, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Global-edit handlers are attached here for the parameterless constructor, the only
		/// one that calls this method; the other constructors attach them directly.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StormSewerFlexTableEditorForm));
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
			this.panelTopLevelClientArea.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexGridControl
			// 
			this.flexGridControl.Location = ((System.Drawing.Point)(resources.GetObject("flexGridControl.Location")));
			this.flexGridControl.Name = "flexGridControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControl, ((bool)(resources.GetObject("flexGridControl.ShowHelp"))));
			this.flexGridControl.Size = ((System.Drawing.Size)(resources.GetObject("flexGridControl.Size")));
			this.flexGridControl.BeforeGlobalEdit += new GlobalEditEventHandler(flexGridControl_BeforeGlobalEdit);
			this.flexGridControl.AfterGlobalEdit += new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
			// 
			// statusBarPanelGeneral
			// 
			this.statusBarPanelGeneral.Width = ((int)(resources.GetObject("statusBarPanelGeneral.Width")));
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Name = "panelTopLevelClientArea";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
			this.panelTopLevelClientArea.Size = ((System.Drawing.Size)(resources.GetObject("panelTopLevelClientArea.Size")));
			// 
			// StormSewerFlexTableEditorForm
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "StormSewerFlexTableEditorForm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.SupportsZoomTo = false;
			this.Text = resources.GetString("$this.Text");
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFiltered)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
			this.panelTopLevelClientArea.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Puts the table rows in upstream-to-downstream flow order, limited to the selection or
		/// the current filter view, and replaces any column sort with that order.
		/// </summary>
		private void SortUpstreamToDownstream(object sender, EventArgs e)
		{
			// Assumes FormModel is a FlexTableFormModel whose CurrentProject is an IDomainProject;
			// if not, the as casts yield null and the member access throws.
			IDomainDataSet domainDataSet = ((FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;
			ISelectableDomainTableEditorModel tableModel = (ISelectableDomainTableEditorModel)FlexGridControl.TableModel;

			HmIDCollection orderedList;
			// A mixed-element table asks for every element in flow order; a single-type table asks
			// only for its own type, which also depends on the application's product.
			if (((IDomainElementEditorModel)tableModel).ElementTypeID == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID)
                orderedList = StormSewerParentFormUIModelBase.Current.GetAllElementsInUpstreamToDownstreamOrder(domainDataSet);
			else
				orderedList = StormSewerParentFormUIModelBase.Current.GetElementsInUpstreamToDownstreamOrder(
					domainDataSet, ((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID, FormModel.ApplicationDescription.HmiProduct);

			// Drops ids whose element type is not the table's type or one of its leaf sub-types,
			// keeping flow order; for example, if the table type has leaves A and B, an id of type
			// C is removed.
			orderedList = FilterIDsTo(orderedList, domainDataSet, ((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID);

			// With no filter or an empty filter, while a selection exists (for catchments, always
			// with no filter), the flow order is narrowed to the selected rows. With a non-empty
			// filter, it is narrowed to the rows now in view. With no or an empty filter and no
			// selection, neither branch runs and the whole ordered list is applied.
			if ((tableModel.FilterContext == null && (tableModel.SelectedIds != null || ((IDomainElementEditorModel)tableModel).ElementTypeID == (int)DomainElementType.HmCatchment)) ||
				(tableModel.FilterContext != null && tableModel.FilterContext.Length == 0 && tableModel.SelectedIds != null))
			{
				// Only membership is used below; the stored index values are never read.
				IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
				HmIDCollection selectedIds = tableModel.SelectedIds;
				// Catchments take their selection from the wrapped model's AlternativeSelectedIds
				// instead of SelectedIds; this cast requires tableModel to be a
				// TableEditorModelWrapperBase.
				if (((IDomainElementEditorModel)tableModel).ElementTypeID == (int)DomainElementType.HmCatchment)
					selectedIds = ((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).AlternativeSelectedIds();
				for (int i = 0; i < selectedIds.Count; i++)
					ids[selectedIds[i]] = i;

				// Indices are collected in ascending order and removed from the end so earlier
				// indices stay valid. Example: orderedList [5, 8, 3] with selection {3, 5} gives
				// removeIndices [1], leaving [5, 3].
				ArrayList removeIndices = new ArrayList(ids.Count);
				for (int i = 0; i < orderedList.Count; i++)
					if (!ids.Contains(orderedList[i]))
						removeIndices.Add(i);
				removeIndices.Sort();
				for (int i = removeIndices.Count-1; i > -1; i--)
					orderedList.RemoveAt((int) removeIndices[i]);

				// SelectedIds is not set for catchments.
				if (((IDomainElementEditorModel)tableModel).ElementTypeID != (int)DomainElementType.HmCatchment && orderedList.Count > 0)
					tableModel.SelectedIds = orderedList;
			}
			else if (tableModel.FilterContext != null && tableModel.FilterContext.Length != 0)
			{
				// Keys are the element ids of the rows now in view; Add throws if two rows share
				// an id, so each visible id must be unique.
				IDictionary<int, int> ids = new Dictionary<int, int>(FlexGridControl.TableModel.Count);
				IDomainElementEditorModel model = (IDomainElementEditorModel)FlexGridControl.TableModel;
				for (int i = 0; i < FlexGridControl.TableModel.Count; i++)
					ids.Add(model.ElementIdAt(i), model.ElementIdAt(i));

				// Remove ordered ids not in view.
				IList<int> removeIndices = new List<int>(orderedList.Count);
				for (int i = 0; i < orderedList.Count; i++)
					if (!ids.ContainsKey(orderedList[i]))
						removeIndices.Add(i);
				((List<int>)removeIndices).Sort();
				for (int i = removeIndices.Count - 1; i > -1; i--)
					orderedList.RemoveAt(removeIndices[i]);
			}

			// Any column sort is cleared before the flow order is applied.
			tableModel.SortContext = new TableEditorSortContext[] { };
			// With an empty list UpdateElementIDs is skipped, so the table keeps its current rows.
			if (orderedList.Count > 0)
				((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).UpdateElementIDs(orderedList);

			UpdateStatusBar();
		}

		/// <summary>
		/// Returns a new collection holding only the ids in ids whose element type is the given
		/// type, or, for a type with sub-types, one of its leaf sub-types found at any depth. Input
		/// order is kept, and an empty input gives an empty result.
		/// </summary>
		private HmIDCollection FilterIDsTo(HmIDCollection ids, IDomainDataSet domainDataSet, int elementTypeID)
		{
			// Create sorting order from valid ids.
			IDictionary<int, int> validElementTypeIDs = new Dictionary<int, int>();
			// A type with no sub-types is itself the only valid type; otherwise only the leaves
			// count and the parent type id is not added.
			IDomainElementType elementType = domainDataSet.DomainDataSetType().DomainElementType(elementTypeID);
			if (elementType.SubElementTypes().Count == 0)
			{
				// Single Element Type.
				validElementTypeIDs.Add(elementType.Id, elementType.Id);
			} else
				// Multi Element Type.
				AddSubDomainElementTypes(domainDataSet, validElementTypeIDs, elementType.SubElementTypes());

			// Filter ids by elementTypeID.
			HmIDCollection validIDs = new HmIDCollection(ids.Count);
			// Each id's element type is looked up in the data set, so every id must belong to
			// domainDataSet.
			foreach (int id in ids)
				if (validElementTypeIDs.ContainsKey(domainDataSet.DomainElementTypeID(id)))
					validIDs.Add(id);

			return validIDs; 
		}

		/// <summary>
		/// Walks the sub-type tree depth-first and adds only leaf types. Dictionary.Add throws if
		/// the same leaf is reached through two branches.
		/// </summary>
		private void AddSubDomainElementTypes(IDomainDataSet domainDataSet, 
				IDictionary<int, int> validElementTypeIDs, HmIDCollection elementTypeIDs)
		{
			foreach (int elementTypeID in elementTypeIDs)
			{
				IDomainElementType elementType = domainDataSet.DomainDataSetType().DomainElementType(elementTypeID);
				HmIDCollection subElementTypeIDs = elementType.SubElementTypes();
				if (subElementTypeIDs.Count == 0)
					validElementTypeIDs.Add(elementTypeID, elementTypeID);
				else
					AddSubDomainElementTypes(domainDataSet, validElementTypeIDs, subElementTypeIDs);
			}
		}

		/// <summary>
		/// Mirrors SortUpstreamToDownstream but uses downstream-to-upstream order; the narrowing,
		/// sort clearing and update steps are the same.
		/// </summary>
		private void SortDownstreamToUpstream(object sender, EventArgs e)
		{
			ISelectableDomainTableEditorModel tableModel = (ISelectableDomainTableEditorModel)FlexGridControl.TableModel;
			IDomainDataSet domainDataSet = ((FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;

			HmIDCollection orderedList;
			if (((IDomainElementEditorModel)tableModel).ElementTypeID == FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID)
				orderedList = StormSewerParentFormUIModelBase.Current.GetAllElementsInDownstreamToUpstreamOrder(domainDataSet);
			else
				orderedList = StormSewerParentFormUIModelBase.Current.GetElementsInDownstreamToUpstreamOrder(domainDataSet,
					((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID, FormModel.ApplicationDescription.HmiProduct);

			orderedList = FilterIDsTo(orderedList, domainDataSet, ((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID);

			// Same condition as the upstream sort: narrow to the selection when there is no filter
			// or an empty one, or to the visible rows when a non-empty filter is set.
			if ((tableModel.FilterContext == null && (tableModel.SelectedIds != null || ((IDomainElementEditorModel)tableModel).ElementTypeID == (int)DomainElementType.HmCatchment)) ||
				(tableModel.FilterContext != null && tableModel.FilterContext.Length == 0 && tableModel.SelectedIds != null))
			{
				IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
				HmIDCollection selectedIds = tableModel.SelectedIds;
				if (((IDomainElementEditorModel)tableModel).ElementTypeID == (int)DomainElementType.HmCatchment)
					selectedIds = ((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).AlternativeSelectedIds();
				for (int i = 0; i < selectedIds.Count; i++)
					ids[selectedIds[i]] = i;

				// Removal runs back to front so the stored indices stay valid while items are
				// removed.
				ArrayList removeIndices = new ArrayList(ids.Count);
				for (int i = 0; i < orderedList.Count; i++)
					if (!ids.Contains(orderedList[i]))
						removeIndices.Add(i);
				removeIndices.Sort();
				for (int i = removeIndices.Count - 1; i > -1; i--)
					orderedList.RemoveAt((int) removeIndices[i]);

				// SelectedIds is not set for catchments.
				if (((IDomainElementEditorModel)tableModel).ElementTypeID != (int)DomainElementType.HmCatchment && orderedList.Count > 0)
					tableModel.SelectedIds = orderedList;
			}
			else if (tableModel.FilterContext != null && tableModel.FilterContext.Length != 0)
			{
				// Narrows to the rows now in view; Add throws on a duplicate element id.
				IDictionary<int, int> ids = new Dictionary<int, int>(FlexGridControl.TableModel.Count);
				IDomainElementEditorModel model = (IDomainElementEditorModel)FlexGridControl.TableModel;
				for (int i = 0; i < FlexGridControl.TableModel.Count; i++)
					ids.Add(model.ElementIdAt(i), model.ElementIdAt(i));

				// Remove ordered ids not in view.
				IList<int> removeIndices = new List<int>(orderedList.Count);
				for (int i = 0; i < orderedList.Count; i++)
					if (!ids.ContainsKey(orderedList[i]))
						removeIndices.Add(i);
				((List<int>)removeIndices).Sort();
				for (int i = removeIndices.Count - 1; i > -1; i--)
					orderedList.RemoveAt(removeIndices[i]);
			}

			// Replaces the column sort so the flow order shows as given.
			tableModel.SortContext = new TableEditorSortContext[] { };
			if (orderedList.Count > 0)
				((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).UpdateElementIDs(orderedList);

			UpdateStatusBar();
		}

		/// <summary>
		/// Sorts in UK-style upstream order under a wait cursor. Unlike the other two sorts, it
		/// narrows only by selection and ignores any filter. It sets SelectedIds to the result even
		/// with no prior selection, except for catchments, and calls UpdateElementIDs even when the
		/// list is empty.
		/// </summary>
		private void SortUKUpstreamToDownstream(object sender, EventArgs e)
		{
			try
			{
				// The finally block resets the cursor even if fetching or applying the order
				// throws.
				Cursor = Cursors.WaitCursor;

				IDomainDataSet domainDataSet = ((FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;
				// The extra true argument is passed straight to
				// GetElementsInUKUpstreamToDownstreamOrder, and this sort has no separate
				// mixed-element branch.
				HmIDCollection orderedList = StormSewerParentFormUIModelBase.Current.GetElementsInUKUpstreamToDownstreamOrder(domainDataSet, ((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID,
					FormModel.ApplicationDescription.HmiProduct, true);

				orderedList = FilterIDsTo(orderedList, domainDataSet, ((IDomainElementEditorModel)FlexGridControl.TableModel).ElementTypeID);

				ISelectableDomainTableEditorModel tableModel = (ISelectableDomainTableEditorModel)FlexGridControl.TableModel;
				// A null SelectedIds means no selection, so the whole filtered order is used.
				if (tableModel.SelectedIds != null)
				{
					IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
					HmIDCollection selectedIds = tableModel.SelectedIds;
					if (((IDomainElementEditorModel)tableModel).ElementTypeID == (int)DomainElementType.HmCatchment)
						selectedIds = ((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).AlternativeSelectedIds();
					for (int i = 0; i < selectedIds.Count; i++)
						ids[selectedIds[i]] = i;

					ArrayList removeIndices = new ArrayList(ids.Count);
					for (int i = 0; i < orderedList.Count; i++)
						if (!ids.Contains(orderedList[i]))
							removeIndices.Add(i);
					// Removes from the highest index down; for example, indices [0, 2] on [7, 4,
					// 9] remove 9 first, then 7, leaving [4].
					removeIndices.Sort();
					for (int i = removeIndices.Count - 1; i > -1; i--)
						orderedList.RemoveAt((int) removeIndices[i]);

					// SelectedIds is not set for catchments.
					if (((IDomainElementEditorModel)tableModel).ElementTypeID != (int)DomainElementType.HmCatchment)
						tableModel.SelectedIds = orderedList;
				} else
					if (((IDomainElementEditorModel)tableModel).ElementTypeID != (int)DomainElementType.HmCatchment)
						tableModel.SelectedIds = orderedList;

				tableModel.SortContext = new TableEditorSortContext[] { };
				((INetworkSelectableTableEditorModel)(tableModel as TableEditorModelWrapperBase).TableEditorModel).UpdateElementIDs(orderedList);

				UpdateStatusBar();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Adds the flow-order sort items after the base menu items, only for domain element tables
		/// of a network that supports upstream and downstream ordering.
		/// </summary>
		protected override void FlexGridControl_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			base.FlexGridControl_FlexGridColumnMenuRequested(aobject, e);

			bool showDownstreamSywstemOptions = false;
            // Both conditions must hold; otherwise no sort items are added.
            if (flexGridControl.TableModel is IDomainElementEditorModel && StormSewerParentFormUIModelBase.Current.SupportsUpstreamDownstreamNetwork)
			{
                IDomainElementEditorModel tableModel = (IDomainElementEditorModel)flexGridControl.TableModel;
                switch ((DomainElementType)tableModel.ElementTypeID)
                {
                    // Outlets, hydraulic nodes, curves and patterns get no flow-order sorting.
                    case DomainElementType.HmOutlet:
                    case DomainElementType.HmHydraulicNode:
                    case DomainElementType.HmCurve:
                    case DomainElementType.HmPattern:
                        break;
                    default:
                        // Mixed-element tables carry FlexTableManagerElement's multiple-element type id (not a constant).
                        showDownstreamSywstemOptions = tableModel.ElementTypeID != FlexTableManagerElement.MULTIPLE_ELEMENT_TYPEID;
                        break;
                }
			}

			if (showDownstreamSywstemOptions)
			{
				// A separator divides the base items from the sort items.
				e.ContextMenuStrip.Items.Add(new ToolStripSeparator());

				e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"],
					null, new EventHandler(SortUpstreamToDownstream)));
				e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"],
					null, new EventHandler(SortDownstreamToUpstream)));
				// The UK-order item is left out for multi-element tables; the other two sorts are
				// still offered.
				if (!(flexGridControl.TableModel is MultiElementFlexTableEditorModel))
					e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortUKUpstreamToDownstream"],
						null, new EventHandler(SortUKUpstreamToDownstream)));
			}
		}

		/// <summary>
		/// In row selection mode, shows only the selected rows. For node-connected link tables the
		/// selected row ids go through GetNodeIDs before being set as the selection. In other
		/// modes, or for other models, nothing happens and the base handler is not called.
		/// </summary>
		protected override void HandleShowSelectedRows(object sender, EventArgs e)
		{
			if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Row &&
					TableModel is INodeConnectedLinkTableEditorModel)
			{
				INodeConnectedLinkTableEditorModel linkModel = flexGridControl.TableModel as INodeConnectedLinkTableEditorModel;
				// ApplySortFilter must follow setting SelectedIds so the table redraws with the
				// new selection.
				linkModel.SelectedIds = linkModel.GetNodeIDs(flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection()));
				linkModel.ApplySortFilter();
			} else
				if ((flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Row) && 
						TableModel is ISelectableDomainTableEditorModel)
				{
					((ISelectableDomainTableEditorModel)this.TableModel).SelectedIds = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
					(this.TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
				}
		}

		/// <summary>
		/// Opens all rows and applies the drawing selection first, then in row mode narrows to the
		/// grid's selected rows. If the grid has no selected rows, all rows are opened again.
		/// </summary>
		protected override void HandleOpenOnSelection(object sender, EventArgs e)
		{
			base.OpenAllRows(this, EventArgs.Empty);
			this.HandleSelectFromDrawing(SelectionContextMenu, EventArgs.Empty);
			if (flexGridControl.GridSelectionMode == FlexGridControl.SelectionMode.Row)
			{
				// The grid selection is read after HandleSelectFromDrawing has run.
				HmIDCollection selectedIds = flexGridControl.GetIDsForSelection(flexGridControl.GetActiveSelection());
				if (selectedIds != null && selectedIds.Count > 0)
				{
					if (this.TableModel is INodeConnectedLinkTableEditorModel)
					{
						INodeConnectedLinkTableEditorModel linkModel = flexGridControl.TableModel as INodeConnectedLinkTableEditorModel;
						(this.TableModel as ISelectableDomainTableEditorModel).SelectedIds = linkModel.GetNodeIDs(selectedIds);
						(this.TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
					}
					else
						if (this.TableModel is ISelectableDomainTableEditorModel)
					{
						(this.TableModel as ISelectableDomainTableEditorModel).SelectedIds = selectedIds;
						(this.TableModel as ISelectableDomainTableEditorModel).ApplySortFilter();
					}
				}
				else
					base.OpenAllRows(this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// Sets IsGlobalEditing only when the edited column is CatalogPipeType_CatalogPipeID; the
        /// cast throws if the table model is not an IGlobalEditableEditorModel.
        /// </summary>
        private void flexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
        {
            if (e.ColumnDefinition.FieldDefinition.Name == "CatalogPipeType_CatalogPipeID")
            {
                IGlobalEditableEditorModel editableModel = (IGlobalEditableEditorModel)this.flexGridControl.TableModel;
                editableModel.IsGlobalEditing = true;
            }
        }

        /// <summary>
        /// Clears the IsGlobalEditing flag that the matching before-edit handler set for the same
        /// column, so the model leaves global-edit mode once the edit ends.
        /// </summary>
        private void flexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
        {
            if (e.ColumnDefinition.FieldDefinition.Name == "CatalogPipeType_CatalogPipeID")
            {
                IGlobalEditableEditorModel editableModel = (IGlobalEditableEditorModel)this.flexGridControl.TableModel;
                editableModel.IsGlobalEditing = false;
            }
        }
		#endregion
	}
}
