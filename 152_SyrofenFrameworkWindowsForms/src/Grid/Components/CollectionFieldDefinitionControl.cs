using System;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	/// <summary>
	/// Shows the collection of a collection field definition (its table editor model) in a flex
	/// grid, or a line of text while there is no collection to show.
	/// </summary>
	public class CollectionFieldDefinitionControl : UserControl
	{
		public CollectionFieldDefinitionControl()
		{
			m_flexGridControl = new FlexGridControl();
			m_flexGridControl.Dock = DockStyle.Fill;
			m_noCollectionLabel = new Label();
			m_noCollectionLabel.Dock = DockStyle.Fill;
			m_noCollectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			Controls.Add(m_flexGridControl);
			Controls.Add(m_noCollectionLabel);
			ShowCollection(false);
			m_flexGridControl.AfterSortAndFilter += new EventHandler(FlexGridControl_AfterSortAndFilter);
		}

		/// <summary>
		/// Raised after the grid's table model has been sorted or filtered (the grid's
		/// AfterSortAndFilter, passed on with this control as sender).
		/// </summary>
		public event EventHandler AfterSortFilter;

		public event PositionChangeHandler PositionChanged;

		/// <summary>
		/// Raised when the rows of the shown collection change (the bound table model's event,
		/// passed on with this control as sender).
		/// </summary>
		public event ItemsChangedEventHandler ItemsChanged;

		/// <summary>
		/// The field whose value, a table editor model, the grid shows; null shows the
		/// no-collection text.
		/// </summary>
		public CollectionDomainFieldDefinitionBase CollectionDomainFieldDefinition
		{
			get { return m_collectionDomainFieldDefinition; }
			set
			{
				DisposeParentEventHandlers();
				m_collectionDomainFieldDefinition = value;
				InitializeParentEventHandlers();
				ForceRefreshBindings();
			}
		}

		public string NoCollectionDisplayText
		{
			get { return m_noCollectionLabel.Text; }
			set { m_noCollectionLabel.Text = value; }
		}

		public ITableEditorModel CollectionTableModel
		{
			get { return m_flexGridControl.TableModel; }
		}

		public FlexGridControl FlexGridControl
		{
			get { return m_flexGridControl; }
		}

		/// <summary>
		/// Reads the collection of the field definition again and shows it. The shown collection's
		/// events are dropped first: reading the value resets the table model, whose ItemsChanged a
		/// window's handler answers by refreshing the bindings again.
		/// </summary>
		public void ForceRefreshBindings()
		{
			DisposeCollectionEventHandlers();
			ITableEditorModel tableModel = m_collectionDomainFieldDefinition == null ? null
				: m_collectionDomainFieldDefinition.Value as ITableEditorModel;
			m_boundTableModel = tableModel;
			InitializeCollectionEventHandlers();
			m_flexGridControl.TableModel = tableModel;
			ShowCollection(tableModel != null);
		}

		public void RefeshControls()
		{
			if (CollectionTableModel != null)
			{
				m_flexGridControl.FullRefresh();
			}
		}

		/// <summary>
		/// Takes over the edit that the grid's current cell holds, as when the focus leaves it.
		/// </summary>
		public void HandleLeave()
		{
			if (m_flexGridControl.Grid.IsCurrentCellInEditMode)
			{
				m_flexGridControl.Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
				m_flexGridControl.Grid.EndEdit();
			}
		}

		/// <summary>
		/// Adds a row to the collection and returns its position.
		/// </summary>
		public int AddNew()
		{
			int position = CollectionTableModel.AddNew();
			RefeshControls();
			return position;
		}

		/// <summary>
		/// Follows the editor model that holds the collection field (the parent): when it moves
		/// to another element, the grid shows that element's collection. A parent editing the
		/// list of its elements drops these handlers meanwhile and takes them up again after.
		/// </summary>
		public void InitializeParentEventHandlers()
		{
			DisposeParentEventHandlers();
			m_parentEditorModel = m_collectionDomainFieldDefinition == null ? null : m_collectionDomainFieldDefinition.EditorModel;
			if (m_parentEditorModel != null)
			{
				m_parentEditorModel.PositionChanged += new PositionChangeHandler(ParentEditorModel_PositionChanged);
			}
		}

		public void DisposeParentEventHandlers()
		{
			if (m_parentEditorModel != null)
			{
				m_parentEditorModel.PositionChanged -= new PositionChangeHandler(ParentEditorModel_PositionChanged);
				m_parentEditorModel = null;
			}
		}

		/// <summary>
		/// Passes on the shown collection's position and item changes (PositionChanged,
		/// ItemsChanged); dropped while a parent edits and taken up again after.
		/// </summary>
		public void InitializeCollectionEventHandlers()
		{
			DisposeCollectionEventHandlers();
			if (m_boundTableModel != null)
			{
				m_boundTableModel.PositionChanged += new PositionChangeHandler(TableModel_PositionChanged);
				m_boundTableModel.ItemsChanged += new ItemsChangedEventHandler(TableModel_ItemsChanged);
			}
		}

		public void DisposeCollectionEventHandlers()
		{
			if (m_boundTableModel != null)
			{
				m_boundTableModel.PositionChanged -= new PositionChangeHandler(TableModel_PositionChanged);
				m_boundTableModel.ItemsChanged -= new ItemsChangedEventHandler(TableModel_ItemsChanged);
			}
		}

		private void ParentEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			ForceRefreshBindings();
		}

		/// <summary>
		/// The number of rows of the shown collection; 0 while there is none (the pump definition
		/// editor (217) enables its delete buttons by it).
		/// </summary>
		public int Count
		{
			get { return CollectionTableModel == null ? 0 : CollectionTableModel.Count; }
		}

		private void ShowCollection(bool show)
		{
			m_flexGridControl.Visible = show;
			m_noCollectionLabel.Visible = !show;
		}

		private void TableModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			if (PositionChanged != null)
			{
				PositionChanged(this, apea);
			}
		}

		private void FlexGridControl_AfterSortAndFilter(object sender, EventArgs e)
		{
			if (AfterSortFilter != null)
			{
				AfterSortFilter(this, e);
			}
		}

		private void TableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			if (ItemsChanged != null)
			{
				ItemsChanged(this, e);
			}
		}

		private FlexGridControl m_flexGridControl;
		private Label m_noCollectionLabel;
		private CollectionDomainFieldDefinitionBase m_collectionDomainFieldDefinition;
		private ITableEditorModel m_boundTableModel;
		private IEditorModel m_parentEditorModel;
	}
}
