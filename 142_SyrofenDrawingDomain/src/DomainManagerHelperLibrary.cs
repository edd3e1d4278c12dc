namespace Syrofen.Drawing.Domain {
	using System.Collections;
	using System.Globalization;

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Mapping.Support;
	using Syrofen.Support.Support;

	/// <summary>
	/// <para>A helper library for common operations performed by domain aware drawings tools.</para>
	/// </summary>
	internal class DomainManagerHelperLibrary {
		/// <summary>
		/// Private constructor; this class holds only static members.
		/// </summary>
		private DomainManagerHelperLibrary() {
		}

		/// <summary>
		/// Called when all selected non-domain elements, and domain elements, of the same type need to be removed.
		/// </summary>
		public static void RemoveSelection(IDrawingControl drawingControl, IDrawing drawing, IDomainManager domainManager) {
			// All removals below go into one composite action, so one undo restores the whole
			// mixed selection.
			IDrawingObjectSelection selection = drawing.DrawingObjectSelection;

			// Construct SelectionSetItemCollection from the current selection
			SelectionSetItemCollection selectionSetItems = GetSelectionSetItems(selection);

			// Setup the undoable composite action for the entire remove currentOperation, all projects share this undo stack
			CompositeUndoableAction compositeUndoableAction = domainManager.CurrentProject.UndoManager.NewCompositeUndoableAction(TextManager.Current["removeElements", selectionSetItems.CountIds().ToString(CultureInfo.InvariantCulture)]);

			// First remove all non-domain elements as they are currently not handled inside of IDomainManager
			int numElementsRemoved = 0;
			for (int i = 0; i < selectionSetItems.Count; i++) {
				int elementTypeID = selectionSetItems[i].ElementTypeId;
				// Negative element type IDs mark non-domain elements, which the domain manager
				// does not remove, so they are handled here first.
				if (elementTypeID < 0) { // For non-domain elements the element type IDs will be negative
					HmIDCollection ids = selectionSetItems[i].Ids;
					numElementsRemoved += ids.Count;
					UndoableNonDomainElementRemoveAction undoableNonDomainElementRemoveAction = new UndoableNonDomainElementRemoveAction(drawingControl.Project, drawing, elementTypeID, ids);
					undoableNonDomainElementRemoveAction.DoAction(compositeUndoableAction);
				}
			}

			// Now call the removal routine for domain elements.  This routine will take care of keeping the undoable actions in the IDomainManager in sync
			// with this one.
			domainManager.RemoveElements(selectionSetItems, compositeUndoableAction, domainManager.CurrentProject);
		}

		/// <summary>
		/// Gets a list of SelectionSetItems from the current selection sorted with links being the first items.
		/// </summary>
		/// <returns>The ordered list of selection set items.</returns>
		private static SelectionSetItemCollection GetSelectionSetItems(IDrawingObjectSelection drawingObjectSelection) {

			// Parse through the current selection and create a list of SelectionSetItems that contains all of the selected
			// ids by element type, domain and non-domain
			SelectionSetItemCollection selectionSetItemList = new SelectionSetItemCollection();

			// Convenience structure to track element type IDs already created in the list
			Hashtable objecTypeIDsCreated = new Hashtable();

			// Get the current selection and build the associations
			IList selectedObjectList = drawingObjectSelection.GetSelection();
			// Items are grouped by element type: one SelectionSetItem per type, in the order types
			// first appear, with links moved ahead.
			for (int objectIndex = 0; objectIndex < selectedObjectList.Count; objectIndex++) {
				IDrawingObject drawingObject = (IDrawingObject)selectedObjectList[objectIndex];

				// Check if it is a selectable object, not all of them are
				if (drawingObject is ICompositeSubDrawingObject)
					continue;

				// Check if it is a selectable object, not all of them are
				if (drawingObject is IColorCodingLegendDrawingObject)
					continue;

				// Create a new selection set item for the object type ID if it hasn't been done so already
				if (!objecTypeIDsCreated.ContainsKey(drawingObject.ElementTypeID)) {
					// The Hashtable finds the item for a type quickly while the list keeps its
					// order; each item must be in both.
					SelectionSetItem selectionSetItem = new SelectionSetItem(drawingObject.ElementTypeID, new HmIDCollection());
					objecTypeIDsCreated[drawingObject.ElementTypeID] = selectionSetItem;

					// Always put the link elements first as they will cause nodes to be closed if they are deleted
					if (drawingObject is ILinkDrawingObject && selectionSetItemList.Count > 0) {
						selectionSetItemList.Insert(0, selectionSetItem);
					}
					else {
						selectionSetItemList.Add(selectionSetItem);
					}
				}

				// Now add the object ID to the Ids in the current selection set item
				SelectionSetItem tempSelectionSetItem = (SelectionSetItem)objecTypeIDsCreated[drawingObject.ElementTypeID];
				// The ID is added to the item for its type, so one item gathers every selected
				// element of that type.
				tempSelectionSetItem.Ids.Add(drawingObject.ID);
			}

			return selectionSetItemList;
		}
	}
}
