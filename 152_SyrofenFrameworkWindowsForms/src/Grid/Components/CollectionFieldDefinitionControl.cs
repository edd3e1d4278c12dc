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
		}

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
				m_collectionDomainFieldDefinition = value;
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
		/// Reads the collection of the field definition again and shows it.
		/// </summary>
		public void ForceRefreshBindings()
		{
			ITableEditorModel tableModel = m_collectionDomainFieldDefinition == null ? null
				: m_collectionDomainFieldDefinition.Value as ITableEditorModel;
			if (m_boundTableModel != null)
			{
				m_boundTableModel.PositionChanged -= new PositionChangeHandler(TableModel_PositionChanged);
				m_boundTableModel.ItemsChanged -= new ItemsChangedEventHandler(TableModel_ItemsChanged);
			}
			m_boundTableModel = tableModel;
			if (m_boundTableModel != null)
			{
				m_boundTableModel.PositionChanged += new PositionChangeHandler(TableModel_PositionChanged);
				m_boundTableModel.ItemsChanged += new ItemsChangedEventHandler(TableModel_ItemsChanged);
			}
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
	}
}
