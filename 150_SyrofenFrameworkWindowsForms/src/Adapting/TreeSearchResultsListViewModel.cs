/*
 * Shows tree search results in a read-only, two-column list view, backed by a
 * TreeSearchResultsManager. UpdateResults swaps the manager's rows, signals a full reset and then
 * restores the selection. It keeps the previously selected node if that node appears among the new
 * results, and otherwise falls back to the first row. Selection is by position, and
 * GetSelectedElement maps the current position back to its node model. IsEmptyResult recognises
 * the placeholder row that the manager puts in when a search returns nothing.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	public class TreeSearchResultsListViewModel : DisconnectedObjectEditorModelBase, IListViewEditorModel, ITableEditorModel, IEditorModel, ICommitModel, ILabeled
	{
		public TreeSearchResultsListViewModel(IObjectListManager manager) : base("TreeSearchResultsListViewModel", manager, null)
		{
			// Field definitions are built here before the columns, because the columns take
			// FieldDefinitions[0] and [1] by index.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		protected override void InitializeFieldDefinitions()
		{
			// One definition is made per supported field of the manager. With a
			// TreeSearchResultsManager these are Label, then Path.
			FieldCollection fieldCollection = ElementManager.SupportedFields();
			for (int i = 0; i < fieldCollection.Count; i++) {
				FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, fieldCollection[i], fieldCollection[i].Name));
			}
		}

		protected void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			// Column 0 shows the first field and column 1 the second, with widths 15 and 20.
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[0], 15));
			ColumnDefinitions.Add(new ColumnDefinition((IFieldDefinition)FieldDefinitions[1], 20));
		}

		public string GetRowLabelAt(int aindex)
		{
			// The row label is read through the field definition named "Label" at the given row.
			IPositioningFieldDefinition positioningFieldDefinition = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
			return (string)positioningFieldDefinition.GetValueAt(aindex);
		}

		public bool SetRowLabelAt(int aposition, string alabel)
		{
			return false;
		}

		public int GetIndexOfImageAt(int aposition)
		{
			IObjectListManager objectListManager = ElementManager as IObjectListManager;
			// The image index is read straight from the stored result. The placeholder row gives
			// -1.
			TreeSearchResult treeSearchResult = (TreeSearchResult)objectListManager.Elements()[aposition];
			return treeSearchResult.ImageIndex;
		}

		public bool GetCheckedAt(int aposition)
		{
			return false;
		}

		public bool SetCheckedAt(int aposition, bool aboolchecked)
		{
			return false;
		}

		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null) {
					m_columnDefinitions = new ArrayList();
				}
				return m_columnDefinitions;
			}
		}

		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsColumnWidthResizing
		{
			get
			{
				return false;
			}
		}

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return false;
			}
		}

		public void UpdateResults(IList<TreeSearchResult> searchResults)
		{
			TreeSearchResultsManager treeSearchResultsManager = ElementManager as TreeSearchResultsManager;
			if (treeSearchResultsManager != null) {
				// The selection is captured before the rows are replaced, because Position
				// afterwards points into the new list.
				ITreeNodeModel selectedElement = GetSelectedElement();
				treeSearchResultsManager.UpdateResults(searchResults);
				// An ItemsReset event with an empty change list tells views to reload every row.
				OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList(), ListViewItemAttributeChangeType.None));
				int num = -1;
				if (selectedElement != null) {
					// For example, if node X was selected and the new results hold X third, num
					// becomes 2 and row 2 is reselected. If X is absent, row 0 is selected.
					foreach (TreeSearchResult treeSearchResult in searchResults) {
						if (treeSearchResult.NodeModel.Identifier.Equals(selectedElement.Identifier)) {
							num = GetElementPositionByIdentifier(selectedElement.Identifier);
							break;
						}
					}
				}
				if (num >= 0) {
					SetSelectedIndex(num);
				} else if (searchResults.Count > 0) {
					SetSelectedIndex(0);
				}
			}
		}

		public void SetSelectedIndex(int index)
		{
			base.SetPosition(index, true, true);
		}

		public ITreeNodeModel GetSelectedElement()
		{
			// An out-of-range Position, such as -1 when nothing is selected, yields null.
			if (Position < 0 || Position >= Count) {
				return null;
			}
			// The placeholder row never sets NodeModel, so selecting it also yields null.
			TreeSearchResult treeSearchResult = ElementAt(Position) as TreeSearchResult;
			return treeSearchResult.NodeModel;
		}

		int GetElementPositionByIdentifier(object identifier)
		{
			// This is a linear scan, and the first row whose node identifier matches wins.
			for (int count = ElementManager.Count, i = 0; i < count; i++) {
				TreeSearchResult treeSearchResult = ElementAt(i) as TreeSearchResult;
				if (treeSearchResult != null && treeSearchResult.NodeModel.Identifier.Equals(identifier)) {
					return i;
				}
			}
			return -1;
		}

		public bool IsEmptyResult()
		{
			// Only the first row is checked, since the manager inserts the placeholder as the sole
			// row.
			object obj = ElementAt(0);
			return obj == null || obj is EmptyTreeSearchResult;
		}

		ArrayList m_columnDefinitions;
	}
}
