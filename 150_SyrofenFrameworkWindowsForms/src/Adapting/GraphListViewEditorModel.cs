/*
 * Presents the graphs of a GraphElementManager as a flat list with one label column. Check boxes,
 * label editing, sorting and reordering are all switched off, and only column widths may be
 * resized. Each row's label comes from looking up the graph element behind that row's element id.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// The list of the project's graphs: one read-only column with each graph element's label.
	/// </summary>
	public class GraphListViewEditorModel : ListManagerEditorModelBase, IListViewEditorModel
	{
		/// <summary>
		/// Holds only the one column the constructor adds, and ColumnDefinitions hands out this
		/// same list.
		/// </summary>
		private readonly IList m_listColumnDefinitions = new ArrayList(1);

		public GraphListViewEditorModel(GraphElementManager amanager)
			: base(amanager, "GraphListViewEditorModel", null)
		{
			// The label column starts 30 wide, and its field definition is given this model.
			m_listColumnDefinitions.Add(new ColumnDefinition(new GraphLabelFieldDefinition(this), 30));
		}

		/// <summary>
		/// The manager of the graphs listed.
		/// </summary>
		public GraphElementManager GetGraphElementManager()
		{
			// The cast yields null if ListManager is not a GraphElementManager.
			return ListManager as GraphElementManager;
		}

		#region IListViewEditorModel

		public bool SetRowLabelAt(int aintPosition, string astringLabel)
		{
			return false;
		}

		public int GetIndexOfImageAt(int aintPosition)
		{
			return 0;
		}

		public bool GetCheckedAt(int aintPosition)
		{
			return false;
		}

		public bool SetCheckedAt(int aintPosition, bool aboolChecked)
		{
			return false;
		}

		public string GetRowLabelAt(int aintIndex)
		{
			// Turns the row position into an element id, then asks the manager for that element. A
			// missing element gives an empty label rather than null.
			object element = GetGraphElementManager().ElementAt(ElementIdAt(aintIndex));
			return element == null ? string.Empty : element.ToString();
		}

		public bool SupportsCheckBoxes
		{
			get { return false; }
		}

		public bool SupportsRowLabelEditing
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return false; }
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public IList ColumnDefinitions
		{
			get { return m_listColumnDefinitions; }
		}

		#endregion

		public override int ElementTypeID
		{
			get { return 0; }
		}

		protected override string LabelKey
		{
			get { return "GraphListViewEditorModelLabelKey"; }
		}

		protected override void InitializeFieldDefinitions()
		{
		}
	}
}
