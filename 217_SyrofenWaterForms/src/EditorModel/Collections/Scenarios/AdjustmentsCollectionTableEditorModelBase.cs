/*
 * Base table editor model for ordered scenario adjustment lists, in which each row carries an
 * order-index field that is kept equal to its row position. Adding a row writes the new index into
 * that field. MoveUp and MoveDown exchange the current row with its neighbour field by field,
 * writing to both the edit fields and the matching positioning definitions. They then renumber
 * every order index and raise an ItemsReset change. Derived models supply the order-index
 * definition through GetOrderIndexFieldDefinition and can build pattern or selection-set choice
 * lists from the project passed in at construction.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Scenarios
{
	public abstract class AdjustmentsCollectionTableEditorModelBase : WaterCollectionElementTableEditorModelBase
	{
		private IDomainProject m_project;
		/// <summary>
		/// Only AllowEdit reads this flag. It starts true and changes only through SetAllowEdit.
		/// </summary>
		private bool m_boolAllowEdit = true;
		public AdjustmentsCollectionTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, IDomainProject project) 
			: base(aicflm, stringName, anpm)
		{
			m_project = project;
		}

		#region Public Methods

		public void SetAllowEdit(bool allowEdit)
		{
			m_boolAllowEdit = allowEdit;
		}

		#region Collection Editing Methods

		public override int CollectionAddNew()
		{
			int index = base.CollectionAddNew();
			// The row's own index becomes its order index, so a row added at index 3 gets order
			// index 3.
			GetOrderIndexFieldDefinition().SetValueAt(index, index);
			return index;
		}

		#endregion Collection Editing Methods

		#region Element Edit Methods

		public override int AddNew()
		{
			int index = base.AddNew();
			GetOrderIndexFieldDefinition().SetValueAt(index, index);
			return index;
		}

		#endregion Element Edit Methods

		#region Element Movement Methods

		public void MoveUp()
		{
			// Returns when there is no current row (-1), the list is empty, or the current row is
			// already first.
			if (Position == 0 || Count == 0 || Position == -1)
				return;

			FieldCollection fcol = CollectionFieldListManager.SupportedFields();
			
			int idMoveUpOne = Position - 1;

			// Pending edits are committed before the loop reads field values, and the exchanged
			// values are committed again after the loop.
			Commit();

			for (int i = 0; i < fcol.Count; i++)
			{
				// Fields whose name ends in OrderIndex are given each other's position numbers.
				// All other fields have their values exchanged with the row above.
				if (fcol[i].Name.EndsWith("OrderIndex"))
				{
					SwapOrderIndex(fcol[i], Position, -1);
				}
				else
				{
					Swap(Position, fcol[i], -1);
				}
			}

			Commit();

			// The selection follows the moved row: a row at position 4 leaves the selection at 3.
			Position = idMoveUpOne;

			// Every row is renumbered 0..Count-1, and then ItemsReset is raised with an empty item
			// list.
			UpdateOrderIndices(CollectionFieldListManager);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void MoveDown()
		{
			// Mirror of MoveUp: returns when there is no current row, the list is empty, or the
			// current row is already last.
			if (Position == Count - 1 || Count == 0 || Position == -1)
				return;

			FieldCollection fcol = CollectionFieldListManager.SupportedFields();
			
			int idMoveDownOne = Position + 1;

			Commit();

			for (int i = 0; i < fcol.Count; i++)
			{
				if (fcol[i].Name.EndsWith("OrderIndex"))
				{
					SwapOrderIndex(fcol[i], Position, 1);
				}
				else
				{
					Swap(Position, fcol[i], 1);
				}
			}

			Commit();

			Position = idMoveDownOne;

			UpdateOrderIndices(CollectionFieldListManager);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		#endregion Element Movement Methods
		
		#endregion Public Methods

		#region ElementEditorModel

		#region IElementEditorModel

		public override bool SupportsColumnLabelEditing
		{
			get {return false;}
		}

		public override bool SupportsColumnReordering
		{
			get { return false; }
		}

		public override bool SupportsRowReordering
		{
			get { return false; }
		}

		public override bool SupportsSorting
		{
			get { return false; }
		}

		public override bool AllowNew
		{
			get { return true; }
		}
		public override bool AllowEdit
		{
			get { return m_boolAllowEdit; }
		}
		public override bool AllowRemove
		{
			get { return true; }
		}

		#endregion IElementEditorModel

		#endregion Element Editor Model

		#region Methods

		#region Overridable Methods

		protected virtual IPositioningFieldDefinition GetOrderIndexFieldDefinition()
		{
			// The default definition name is the model's Name plus "_OrderIndex", so a model named
			// X uses X_OrderIndex. Returns null when no definition has that name or it is not a
			// positioning definition.
			return FieldDefinitionNamed(Name + "_OrderIndex") as IPositioningFieldDefinition;
		}

		#endregion Overridable Methods

		protected IDomainProject DomainProject
		{
			get { return m_project; }
		}

		/// <summary>
		/// Swaps 
		/// </summary>
		private void Swap(int position, IField field, int offset)
		{
			// Exchanges the values at position and position+offset, writing each new value to both
			// the edit field and the field definition for that row. The first value is saved in o
			// before it is overwritten.
			IPositioningFieldDefinition pfd = FieldDefinitionNamed(field.Name) as IPositioningFieldDefinition;
			
			object o = field.GetValue(position);
			((IEditField)field).SetValue(position, field.GetValue(position + offset));
			// Reading position+offset again is correct here: that row still holds the neighbour's
			// old value, because only position has been written so far.
			pfd.SetValueAt(position, field.GetValue(position + offset));
			
			((IEditField)field).SetValue(position + offset, o);
			pfd.SetValueAt(position + offset, o);

		}

		private void SwapOrderIndex(IField field, int position, int offset)
		{
			((IEditField)field).SetValue(position, position + offset);
			GetOrderIndexFieldDefinition().SetValueAt(position, position + offset);
			((IEditField)field).SetValue(position + offset, position);
			GetOrderIndexFieldDefinition().SetValueAt(position + offset, position);
		}

		protected IList GetPatterns(IFieldDefinition fd, int id)
		{
			IList listPatterns = new ArrayList();

			ISupportElementManager sem = DomainProject.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager);

			// Two fixed entries, with values 0 and -1 and translated labels, lead the list. The
			// pattern choices from the manager wrapper follow them.
			listPatterns.Add(new DictionaryEntryEx(TextManager.Current["AllBaseDemands"], 0, DictionaryEntryExStringType.Key));
			listPatterns.Add(new DictionaryEntryEx(TextManager.Current["FixedPattern"], -1, DictionaryEntryExStringType.Key));
			ModelingElementManagerWrapper pemw = new ModelingElementManagerWrapper(sem, true, null, DomainProject.Options.ElementIdentifierFormat);
			((ArrayList)listPatterns).AddRange(pemw.AvailableChoices(fd, id));

			return listPatterns;
		}

		protected IList GetSelectionSets(IFieldDefinition fd, int id)
		{
			IList listSelectionSets = new ArrayList();

			// The wrapper is given an extra entry, with value 0 and the EntireNetwork label,
			// alongside the selection-set choices.
			ModelingElementManagerWrapper semw 
				= new ModelingElementManagerWrapper(DomainProject.DomainDataSet.SelectionSetManager, true, 
				new DictionaryEntryEx(TextManager.Current["EntireNetwork"], 0, DictionaryEntryExStringType.Key), 
				DomainProject.Options.ElementIdentifierFormat);
			((ArrayList)listSelectionSets).AddRange(semw.AvailableChoices(fd, id));

			return listSelectionSets;
		}

		protected void UpdateOrderIndices(ICollectionFieldListManager cflm)
		{
			IPositioningFieldDefinition pfd = GetOrderIndexFieldDefinition();

			// Returns quietly when the model has no positioning order-index definition.
			if (pfd == null)
			{
				return;
			}

			IEditField fld = cflm.Field(pfd.Name) as IEditField;
			// The loop bound is the field list manager's Count, so rows 0, 1, 2 get order indices
			// 0, 1, 2.
			for (int i = 0; i < cflm.Count; i++)
			{
				fld.SetValue(i, i);
			}
		}


		
		#endregion Methods
	}
}
