/*
 * Adds column definitions and a reset cycle to a list-manager editor model whose manager is a
 * collection field list manager. A reset swaps in a new manager, rebuilds the field and column
 * definitions in place and raises a reset event. Removing all indices clears the manager and
 * reports every former row as removed.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting 
{
	public abstract class CollectionFieldListManagerEditorModelBase : ListManagerEditorModelBase, IResetableEditorModel
	{

		/// <summary>
		/// The list is created once and only cleared and refilled, so anyone holding the
		/// ColumnDefinitions reference sees the rebuilt contents.
		/// </summary>
		private IList m_columndefinitions = new ArrayList();

		protected abstract void InitializeColumnDefinitions();

		public CollectionFieldListManagerEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		/// <summary>
		/// The new manager goes in first so the rebuilt definitions read its fields. Field
		/// definitions are rebuilt before columns because columns wrap field definitions.
		/// </summary>
		public virtual void ResetEditorModel(object amanager) 
		{

			CollectionFieldListManager = (ICollectionFieldListManager)amanager;
			ColumnDefinitions.Clear();
			FieldDefinitions.Clear();
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		/// <summary>
		/// Every index has to be collected before Clear, because the count is zero after it.
		/// Example: three elements give the list 0, 1, 2.
		/// </summary>
		public override void RemoveIndices()
		{
			if (ListManager.Count == 0)
			{
				return;
			}

			IList deletedIndices = new ArrayList (ListManager.Count);
			for (int i=0; i<ListManager.Count; i++)
			{
				deletedIndices.Add (i);
			}

			CollectionFieldListManager.Clear();

			position = 0;
			editId = 0;

			// The ItemsRemoved hook runs before listeners are notified, so subclasses can update
			// their own row mapping first.
			ItemsRemoved(deletedIndices);

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, deletedIndices));
			Position = position;
		}

		protected Syrofen.Support.Support.IField GetDomainField(string aname) 
		{
			return CollectionFieldListManager.Field(aname);
		}

		/// <summary>
		/// This is a typed view of ListManager; an assigned manager is stored there.
		/// </summary>
		public virtual ICollectionFieldListManager CollectionFieldListManager 
		{
			get 
			{
				return (ICollectionFieldListManager)ListManager;
			}

			set 
			{
				ListManager = value;
			}
		}

		public IList ColumnDefinitions 
		{
			get 
			{
				return m_columndefinitions;
			}
		}

	}

}
