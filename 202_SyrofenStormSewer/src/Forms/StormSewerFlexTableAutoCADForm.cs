/*
 * Extends the AutoCAD flex table form for storm sewer element tables by adding network-order sort
 * commands to the grid's column context menu. When that menu is requested, the base menu is built
 * first. A separator and the sort items are then appended, but only for element tables for which
 * the current storm sewer UI model reports upstream/downstream network support. Each sort handler
 * asks that UI model for the element IDs of the table's type in network order and trims the list
 * to the current selection if there is one. It then clears the column sort context, pushes the
 * ordered IDs into the wrapped editor model, and refreshes the status bar.
 */
namespace Syrofen.StormSewer.Forms
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;

	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Application;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.EditorModel;
    using Syrofen.Framework.Windows.Forms.Application;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;
    using Syrofen.Framework.Windows.Forms.Adapting;
	using Syrofen.Framework.Windows.Forms.Grid.Components;

	using Syrofen.StormSewer.Application;
    using Syrofen.StormSewer.EditorModel.Domain;
    using Syrofen.Framework.Windows.Forms.XtraReports.Forms;

	/// <summary>
	/// Summary description for StormSewerFlexTableAutoCADForm.
	/// </summary>
	public class StormSewerFlexTableAutoCADForm : Syrofen.Framework.Windows.Forms.XtraReports.Forms.XtraFlexTableAutoCADForm
	{
		/// <summary>
		/// Holds designer components. Only the first constructor calls InitializeComponent, so with
		/// the other two constructors this stays null.
		/// </summary>
		private System.ComponentModel.Container components;

		public StormSewerFlexTableAutoCADForm(SyrofenFormModel formmodel) : base(formmodel)
		{
			// The two constructors below skip this call and rely on the base form alone, so their
			// form keeps the base size and title.
			InitializeComponent();
        }

        public StormSewerFlexTableAutoCADForm(SyrofenFormModel formmodel, ZoomToElementHandler zoomToElement)
            : base(formmodel, zoomToElement)
        {
        }

        public StormSewerFlexTableAutoCADForm(SyrofenFormModel aformModel, ITableEditorModel amodel, ZoomToElementHandler zoomToElement)
            : base(aformModel, amodel, zoomToElement)
        {
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not during
			// finalization.
			if( disposing )
			{
				// Null when the form was built by a constructor that does not run
				// InitializeComponent.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs on both paths so the base form always releases its own resources.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			// 
			// StormSewerFlexTableAutoCADForm
			// 
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "StormSewerFlexTableAutoCADForm";
		}
		#endregion

		/// <summary>
		/// Handles the UK upstream-to-downstream menu item. The steps match the two handlers below,
		/// except that the ID list comes from the UK ordering method and is called with an extra
		/// true argument.
		/// </summary>
		private void SortUKUpstreamToDownstream(object sender, EventArgs e)
		{
			IDomainDataSet ads = ((this.FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;

			// Returns the IDs of every element of the table's element type, already in network
			// order. The rest of the method only filters and applies this list.
			HmIDCollection colIDsSorted = StormSewerParentFormUIModelBase.Current.GetElementsInUKUpstreamToDownstreamOrder(
                ads, ((IDomainElementEditorModel)this.FlexGridControl.TableModel).ElementTypeID, this.FormModel.ApplicationDescription.HmiProduct, true);

            ISelectableDomainTableEditorModel selectableTableEditorModel = (ISelectableDomainTableEditorModel)this.FlexGridControl.TableModel;
            // With no selection, the whole ordered list becomes the row set. With a selection,
            // only the selected IDs are kept, in network order.
            if (selectableTableEditorModel.SelectedIds != null)
            {
                // Used as a set. Only Contains is checked later, so the stored index values do not
                // affect the result. The capacity is the table's row count.
                IHmIDToObjectDictionary idsToIndexMap = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
                HmIDCollection selectedIDsOrdered = selectableTableEditorModel.SelectedIds;
                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID == (int)DomainElementType.Scenario)
                {
                    // For scenario tables, the selection is read from the wrapped model's
                    // alternative selection instead of SelectedIds.
                    selectedIDsOrdered = ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).AlternativeSelectedIds();
                }

                for (int index = 0; index < selectedIDsOrdered.Count; index++)
                {
                    idsToIndexMap[selectedIDsOrdered[index]] = index;
                }

                // Collects the positions in the ordered list whose IDs are not selected.
                ArrayList indicesToRemove = new ArrayList(idsToIndexMap.Count);

                for (int index = 0; index < colIDsSorted.Count; index++)
                {
                    if (!idsToIndexMap.Contains(colIDsSorted[index]))
                    {
                        indicesToRemove.Add(index);
                    }
                }

                // The indices are already collected in ascending order. Sorting keeps the backward
                // removal below correct in any case.
                indicesToRemove.Sort();

                // Removes from the highest position down so each removal leaves the earlier
                // positions unchanged. Example: ordered A,B,C,D with B and D selected gives
                // positions 0 and 2. Removing 2 (C) and then 0 (A) leaves B,D.
                for (int index = indicesToRemove.Count - 1; index > -1; index--)
                {
                    colIDsSorted.RemoveAt((int)indicesToRemove[index]);
                }

                // Scenario tables never get their SelectedIds replaced. Their order reaches the
                // grid only through UpdateElementIDs.
                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
                {
                    selectableTableEditorModel.SelectedIds = colIDsSorted;
                }
            }
            else if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
            {
                // Same rule with no selection: every ordered ID becomes the selection, except for
                // scenario tables.
                selectableTableEditorModel.SelectedIds = colIDsSorted;
            }

            // Clears any column sort first, then hands the wrapped model the ordered IDs so the
            // rows follow network order.
            selectableTableEditorModel.SortContext = new TableEditorSortContext[] { };
            ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).UpdateElementIDs(colIDsSorted);

			// Refreshes the status bar after the row set has changed.
			UpdateStatusBar();

		}


		/// <summary>
		/// Same filter-and-apply steps as the UK handler, using the plain upstream-to-downstream
		/// ordering.
		/// </summary>
		private void SortUpstreamToDownstream(object sender, EventArgs e)
		{
			IDomainDataSet ads = ((this.FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;

			HmIDCollection colIDsSorted = StormSewerParentFormUIModelBase.Current.GetElementsInUpstreamToDownstreamOrder(
                ads, ((IDomainElementEditorModel)this.FlexGridControl.TableModel).ElementTypeID, this.FormModel.ApplicationDescription.HmiProduct);

            ISelectableDomainTableEditorModel selectableTableEditorModel = (ISelectableDomainTableEditorModel)this.FlexGridControl.TableModel;
            // If a selection exists, the ordered list is filtered down to it. Otherwise the full
            // ordered list is applied.
            if (selectableTableEditorModel.SelectedIds != null)
            {
                IHmIDToObjectDictionary idsToIndexMap = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
                HmIDCollection selectedIDsOrdered = selectableTableEditorModel.SelectedIds;
                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID == (int)DomainElementType.Scenario)
                {
                    selectedIDsOrdered = ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).AlternativeSelectedIds();
                }


                for (int index = 0; index < selectedIDsOrdered.Count; index++)
                {
                    idsToIndexMap[selectedIDsOrdered[index]] = index;
                }

                ArrayList indicesToRemove = new ArrayList(idsToIndexMap.Count);

                for (int index = 0; index < colIDsSorted.Count; index++)
                {
                    if (!idsToIndexMap.Contains(colIDsSorted[index]))
                    {
                        indicesToRemove.Add(index);
                    }
                }

                indicesToRemove.Sort();

                // Backward removal keeps the remaining positions in the list valid.
                for (int index = indicesToRemove.Count - 1; index > -1; index--)
                {
                    colIDsSorted.RemoveAt((int)indicesToRemove[index]);
                }

                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
                {
                    selectableTableEditorModel.SelectedIds = colIDsSorted;
                }
            }
            else if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
            {
                selectableTableEditorModel.SelectedIds = colIDsSorted;
            }

            // An empty sort context removes column sorting before the network order is applied.
            selectableTableEditorModel.SortContext = new TableEditorSortContext[] { };
            ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).UpdateElementIDs(colIDsSorted);

			UpdateStatusBar();
		}

		/// <summary>
		/// Same steps as the handler above, but the UI model returns the IDs in
		/// downstream-to-upstream order.
		/// </summary>
		private void SortDownstreamToUpstream(object sender, EventArgs e)
		{
			IDomainDataSet ads = ((this.FormModel as FlexTableFormModel).CurrentProject as IDomainProject).DomainDataSet;

			HmIDCollection colIDsSorted = StormSewerParentFormUIModelBase.Current.GetElementsInDownstreamToUpstreamOrder(
                ads, ((IDomainElementEditorModel)this.FlexGridControl.TableModel).ElementTypeID, this.FormModel.ApplicationDescription.HmiProduct);

            ISelectableDomainTableEditorModel selectableTableEditorModel = (ISelectableDomainTableEditorModel)this.FlexGridControl.TableModel;
            if (selectableTableEditorModel.SelectedIds != null)
            {
                IHmIDToObjectDictionary idsToIndexMap = new HmIDToObjectHashtable(FlexGridControl.TableModel.Count);
                HmIDCollection selectedIDsOrdered = selectableTableEditorModel.SelectedIds;
                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID == (int)DomainElementType.Scenario)
                {
                    // Scenario tables take their selection from the wrapped model's alternative
                    // selection.
                    selectedIDsOrdered = ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).AlternativeSelectedIds();
                }

                for (int index = 0; index < selectedIDsOrdered.Count; index++)
                {
                    idsToIndexMap[selectedIDsOrdered[index]] = index;
                }

                ArrayList indicesToRemove = new ArrayList(idsToIndexMap.Count);

                for (int index = 0; index < colIDsSorted.Count; index++)
                {
                    if (!idsToIndexMap.Contains(colIDsSorted[index]))
                    {
                        indicesToRemove.Add(index);
                    }
                }

                // Ascending order is what the backward removal loop relies on.
                indicesToRemove.Sort();

                for (int index = indicesToRemove.Count - 1; index > -1; index--)
                {
                    colIDsSorted.RemoveAt((int)indicesToRemove[index]);
                }

                // As in the other handlers, the selection of a scenario table is left unchanged.
                if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
                {
                    selectableTableEditorModel.SelectedIds = colIDsSorted;
                }
            }
            else if (((IDomainElementEditorModel)selectableTableEditorModel).ElementTypeID != (int)DomainElementType.Scenario)
            {
                selectableTableEditorModel.SelectedIds = colIDsSorted;
            }

            // The column sort is cleared, and the wrapped model then receives the reordered IDs.
            selectableTableEditorModel.SortContext = new TableEditorSortContext[] { };
            ((INetworkSelectableTableEditorModel)((TableEditorModelWrapperBase)selectableTableEditorModel).TableEditorModel).UpdateElementIDs(colIDsSorted);

			UpdateStatusBar();
		}


		/// <summary>
		/// Adds the network sort items after the base menu has been built, so they appear at the
		/// end of the menu.
		/// </summary>
		protected override void FlexGridControl_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			base.FlexGridControl_FlexGridColumnMenuRequested(aobject, e);

            // Stays false unless the table is an element table, network support is reported, and
            // the element type is not excluded.
            bool addTopologyContextMenuItem = false;

			// Both conditions must hold. Tables that are not element tables, or a UI model without
			// network support, get no extra items.
			if(this.flexGridControl.TableModel is IDomainElementEditorModel && StormSewerParentFormUIModelBase.Current.SupportsUpstreamDownstreamNetwork)
			{
                IDomainElementEditorModel editorModel = (IDomainElementEditorModel)this.flexGridControl.TableModel;
                // The listed element type values get no sort items. Every other type falls to the
                // default case and gets them.
                switch ((DomainElementType)editorModel.ElementTypeID)
				{
					case (DomainElementType)13:
					case (DomainElementType)14:
					case (DomainElementType)68:
					case (DomainElementType)72:
					case (DomainElementType)301:
						break;
					default:
                        addTopologyContextMenuItem = true;
						break;
				}
			}

            // The separator divides the base menu items from the sort commands.
            if (addTopologyContextMenuItem)
			{
                e.ContextMenuStrip.Items.Add(new ToolStripSeparator());
				e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortUpstreamToDownstream"], null, new EventHandler(SortUpstreamToDownstream)));
				e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortDownstreamToUpstream"], null, new EventHandler(SortDownstreamToUpstream)));
				// Multi-element tables get only the upstream-to-downstream and
				// downstream-to-upstream commands, without the UK ordering item.
				if(!(this.flexGridControl.TableModel is MultiElementFlexTableEditorModel))
				{
					e.ContextMenuStrip.Items.Add(new ToolStripMenuItem(TextManager.Current["SortUKUpstreamToDownstream"], null, new EventHandler(SortUKUpstreamToDownstream)));
				}
			}
		}
    }
}
