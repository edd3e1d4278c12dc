/*
 * Edits the points of a pattern curve as a two-column table of time from start and multiplier.
 * Rows can be added, edited and removed, but not sorted or reordered. Change notifications can be
 * batched. BeginBatch installs a BatchedItemsChangedHandler, the OnItemsChanged override diverts
 * every notification into it while it exists, and EndBatch detaches it and raises at most one
 * notification per change kind. BeginBatch has to precede EndBatch for anything to be raised.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns
{
	#region PatternCurveTableEditorModel class

	public class PatternCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase, IBatchEditorModel
    {
		#region Fields

        /// <summary>
        /// Non-null only between BeginBatch and EndBatch. Its presence, not m_isBatchingEvents,
        /// decides where OnItemsChanged sends events.
        /// </summary>
        private BatchedItemsChangedHandler m_batchHandler;
		private bool m_isBatchingEvents;

		#endregion

		#region Construction

		public PatternCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm) : base(aicflm, stringName, anpm) { }

		#endregion

		#region Properties

		public override bool SupportsColumnLabelEditing
		{
			get { return false; }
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
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}

		public bool IsBatchingEvents
		{
			get { return m_isBatchingEvents; }
		}

		private BatchedItemsChangedHandler BatchHandler
		{
			get { return m_batchHandler; }
			set { m_batchHandler = value; }
		}

		#endregion

		#region Methods
        
        /// <summary>
        /// The change type and label are not used. A second call before EndBatch replaces the
        /// handler, so the indices collected so far are dropped.
        /// </summary>
        public void BeginBatch(ItemChangeType itemChangeType, string label)
        {
            BatchHandler = new BatchedItemsChangedHandler();
            BatchHandler.BeginBatch();
            m_isBatchingEvents = true;
        }

		/// <summary>
		/// Called with no open batch, this only clears the flag.
		/// </summary>
		public void EndBatch()
        {
			m_isBatchingEvents = false;

            if(BatchHandler != null)
            {
                BatchHandler.EndBatch();

                ItemsChangedEventArgs removedEventArgs = BatchHandler.GetRemovedEventArgs();
                ItemsChangedEventArgs addedEventArgs = BatchHandler.GetAddedEventArgs();
                ItemsChangedEventArgs modifiedEventArgs = BatchHandler.GetModifiedEventArgs();
                ItemsChangedEventArgs resetEventArgs = BatchHandler.GetResetEventArgs();
                
                // The handler is cleared before the events are raised, so the OnItemsChanged calls
                // below reach the base class instead of being collected again.
                BatchHandler = null;

                // Kinds are raised in the order removed, added, modified, reset. A kind with no
                // collected indices raises nothing, so a batch with no changes raises no event.
                if(removedEventArgs.ItemIndices.Count > 0)
                {
                    OnItemsChanged(removedEventArgs);        
                }
                if(addedEventArgs.ItemIndices.Count > 0)
                {
                    OnItemsChanged(addedEventArgs);        
                }
                if(modifiedEventArgs.ItemIndices.Count > 0)
                {
                    OnItemsChanged(modifiedEventArgs);        
                }
                if(resetEventArgs.ItemIndices.Count > 0)
                {
                    OnItemsChanged(resetEventArgs);        
                }
            }
		}

        protected override void InitializeFieldDefinitions()
        {
            IEditField editField = null;

            // Both fields are fetched from the collection manager by name and cast to IEditField.
            // Time uses the time formatter and the multiplier uses two decimal places. Each
            // definition takes its name and default value from its field.
            editField = (IEditField)CollectionFieldListManager.Field("PatternCurve_TimeFromStart");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]));
            editField = (IEditField)CollectionFieldListManager.Field("PatternCurve_Multiplier");
            FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this, editField, editField.Name, editField.DefaultValue, NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Precision2DecimalPlaces)]));
        }

        protected override void InitializeColumnDefinitions()
        {
            // FieldDefinitionNamed finds the definitions added in InitializeFieldDefinitions, and
            // the columns appear in the order time, then multiplier.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternCurve_TimeFromStart"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("PatternCurve_Multiplier"), 20));
        }

		protected override void OnItemsChanged(ItemsChangedEventArgs e)
		{
			// While a batch is open, the event is stored instead of raised; otherwise it passes
			// straight to the base class.
			if (BatchHandler != null)
			{
				BatchHandler.OnItemsChanged(e);
			}
			else
			{
				base.OnItemsChanged(e);
			}
        }
		#endregion

		#region BatchedItemsChangedHandler class

		/// <summary>
		/// Collects the item indices of each change kind in its own set and turns them back into
		/// event arguments when the batch ends.
		/// </summary>
		private class BatchedItemsChangedHandler
		{
			private Hashset m_addedItemIndices = new Hashset();
			private Hashset m_removedItemIndices = new Hashset();
			private Hashset m_modifiedItemIndices = new Hashset();
			private Hashset m_resetItemIndices = new Hashset();

            #region Constructors

			public BatchedItemsChangedHandler() {}

			#endregion

			#region Methods

			public void BeginBatch()
			{
				// A new handler already has empty sets; clearing them here makes a batch begun
				// again on the same instance start with no indices.
				AddedItemIndices.Clear();
				RemovedItemIndices.Clear();
				ModifiedItemIndices.Clear();
				ResetItemIndices.Clear();
			}

			public void EndBatch()
			{
			}

			public void OnItemsChanged(ItemsChangedEventArgs e)
			{
				// Change types other than the four listed are ignored and never reach the owning
				// model.
				switch(e.ItemChangeType)
				{
					case ItemChangeType.ItemsAdded:
						AddedItemIndices.AddAll(e.ItemIndices);
						break;
					case ItemChangeType.ItemsRemoved:
						RemovedItemIndices.AddAll(e.ItemIndices);
						break;
					case ItemChangeType.ItemsModified:
						ModifiedItemIndices.AddAll(e.ItemIndices);
						break;
					case ItemChangeType.ItemsReset:
						ResetItemIndices.AddAll(e.ItemIndices);
						break;
				}
			}

			public ItemsChangedEventArgs GetAddedEventArgs()
			{
				return new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, CreateListFromSet(AddedItemIndices));
			}

			public ItemsChangedEventArgs GetRemovedEventArgs()
			{
				return new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, CreateListFromSet(RemovedItemIndices));
			}

			public ItemsChangedEventArgs GetModifiedEventArgs()
			{
				return new ItemsChangedEventArgs(ItemChangeType.ItemsModified, CreateListFromSet(ModifiedItemIndices));
			}

			public ItemsChangedEventArgs GetResetEventArgs()
			{
				return new ItemsChangedEventArgs(ItemChangeType.ItemsReset, CreateListFromSet(ResetItemIndices));
			}
			#endregion

			#region Member Variable Accessor Methods

			private Hashset AddedItemIndices
			{
				get { return m_addedItemIndices; }
			}

			private Hashset RemovedItemIndices
			{
				get { return m_removedItemIndices; }
			}

			private Hashset ModifiedItemIndices
			{
				get { return m_modifiedItemIndices; }
			}

			private Hashset ResetItemIndices
			{
				get { return m_resetItemIndices; }
			}

			#endregion

			#region Private Methods

			/// <summary>
			/// Copies the set into an ArrayList in the set's enumeration order, and that list
			/// becomes the ItemIndices of the event arguments.
			/// </summary>
			private IList CreateListFromSet(Hashset hashset)
			{
				ArrayList list = new ArrayList(hashset.Count);

				IEnumerator setEnumerator = hashset.GetEnumerator();
				while(setEnumerator.MoveNext())
				{
					list.Add(setEnumerator.Current);
				}

				return list;
			}

			#endregion
		}

		#endregion
	}
	#endregion

}
