/*
 * Adds a sortable, filterable view over the collection's elements. ElementIndices maps each view
 * position to an element ID in the underlying manager. Count and ElementIdAt read that mapping, so
 * rows that are filtered out disappear from the table. ApplySortFilter rebuilds the mapping: it
 * uses the identity order when no sort or filter is set, and otherwise asks the manager for the
 * selected IDs, raising events before and after. Changes to the manager (a new manager, added,
 * inserted or removed rows) update the mapping in place. SupportedFields is a cache built lazily
 * and cleared on reset. Sort and filter contexts look up fields in it by field definition name.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public abstract class SelectableCollectionElementTableEditorModelBase : CollectionElementTableEditorModelBase, ISelectableTableEditorModel, IGlobalEditTableEditorModel
	{
		public event System.EventHandler BeforeSortAndFilter;
		public event System.EventHandler AfterSortAndFilter;

		/// <summary>
		/// Entry i is the underlying element ID shown at view position i. Example: 2, 0, 1 shows
		/// element 2 first.
		/// </summary>
		private HmIDCollection elementIndices;
		private TableEditorSortContext[] tableEditorSortContext;
		private TableEditorFilterContext[] tableEditorFilterContext;
		private IDictionary supportedFields;


		/// <summary>
		/// The base constructor has already built the field and column definitions, so the mapping
		/// is built after them. A default sort is applied only when a subclass enables both
		/// SupportsSorting and AllowSaveSortAsDefault.
		/// </summary>
		public SelectableCollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
			InitializeElementIndices();

			if (SupportsSorting && AllowSaveSortAsDefault)
			{
				ApplyDefaultSort();
			}
		}

		public SelectableCollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments)
			: base(aicflm, stringName, anpm, arguments)
		{
			InitializeElementIndices();

			if (SupportsSorting && AllowSaveSortAsDefault)
			{
				ApplyDefaultSort();
			}
		}

		/// <summary>
		/// Returns -1 for position -1 and for positions past the end of the view.
		/// </summary>
		public override int ElementIdAt(int position) 
		{
			if (position != -1 && position < ElementIndices.Count)
			{
				return ElementIndices[position];
			}
			return -1;
		}

		/// <summary>
		/// This is the number of visible rows after filtering, not the manager's element count.
		/// </summary>
		public override int Count 
		{ 
			get 
			{
				return ElementIndices.Count; 
			}
		}

		public virtual TableEditorSortContext[] SortContext
		{
			get 
			{
				return tableEditorSortContext;
			}
			set 
			{
				tableEditorSortContext = value;
			}
		}

		public virtual TableEditorFilterContext[] FilterContext
		{
			get 
			{
				return tableEditorFilterContext;
			}
			set 
			{
				tableEditorFilterContext = value;
			}
		}

		public virtual void ApplySortFilter(DomainQueryElement queryElement)
		{
			ApplySortFilter();
		}

		/// <summary>
		/// A pending edit is committed and reopened first, so edited values are stored before rows
		/// are reselected. A reset event with a null list and a position notification follow either
		/// way.
		/// </summary>
		public virtual void ApplySortFilter()
		{
			if(IsEditStatusModified())
			{
				EndEdit();
				BeginEdit();
			}

			// With no sort and no filter the view goes back to the identity order 0..n-1.
			if (SortContext == null && FilterContext == null) 
			{
				InitializeElementIndices();
			}
			else
			{
				OnBeforeSortAndFilter(EventArgs.Empty);
				BasicSortAndFilterElementIndices();
				OnAfterSortAndFilter(EventArgs.Empty);
			}

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
			OnPositionChanged(Position);
		}

		public GlobalEditEditorModel NewGlobalEditEditorModel(IFieldDefinition fieldDefinition)
		{
			return new GlobalEditEditorModel (this.NumericPresentationManager, (IDomainFieldDefinition)fieldDefinition, this, null, null, null);
		}

		public virtual bool IsSelectable(IFieldDefinition fd)
		{
			return true;
		}

		public virtual void OnAfterGlobalEdit(IDomainFieldDefinition dfd) {}

		/// <summary>
		/// Returns false by default. The constructors and ResetEditorModel call it only when a
		/// subclass allows saving the sort as default.
		/// </summary>
		public virtual bool ApplyDefaultSort() { return false;}

		public virtual bool AllowSaveSortAsDefault
		{
			//Default behavior is to not allow users to save the sort order as the default.
			get
			{
				return false; 
			}
		}

		public override void Dispose()
		{
			base.Dispose();
			if (elementIndices is IDisposable)
			{
				((IDisposable)elementIndices).Dispose();
			}
		}

		/// <summary>
		/// The two shorter overloads fill in the current manager or the model's SortOrder.
		/// </summary>
		public Syrofen.Domain.ICollectionFieldListManager CommitSortedCollection (Syrofen.Support.Support.SortOrder asortorder)
		{
			return CommitSortedCollection(CollectionFieldListManager, asortorder);
		}

		public Syrofen.Domain.ICollectionFieldListManager CommitSortedCollection (Syrofen.Domain.ICollectionFieldListManager acollectionManager)
		{
			return CommitSortedCollection(acollectionManager, SortOrder);
		}

		/// <summary>
		/// Returns null when sorting is off. The sorted ID collection is disposed as soon as
		/// ApplySort has used it.
		/// </summary>
		public Syrofen.Domain.ICollectionFieldListManager CommitSortedCollection (Syrofen.Domain.ICollectionFieldListManager acollectionManager, Syrofen.Support.Support.SortOrder asortorder)
		{
			ICollectionFieldListManager validCollectionFieldListManager;

			if (SupportsSorting)
			{
				using (IHmIDDelayedCollection theDelayCollection = Sort(acollectionManager, asortorder))
				{
					validCollectionFieldListManager = ApplySort(acollectionManager, (HmIDCollection)theDelayCollection);
				}
			}
			else
			{
				return null;
			}
			return validCollectionFieldListManager;
		}

		public virtual Syrofen.Domain.IHmIDDelayedCollection Sort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager)
		{
			return Sort(acollectionmanager, SortOrder);
		}

		/// <summary>
		/// Builds a single-key sort on the field from GetFieldToSort, passes an empty filter, and
		/// lets the manager select the element IDs.
		/// </summary>
		public virtual Syrofen.Domain.IHmIDDelayedCollection Sort(Syrofen.Domain.ICollectionFieldListManager acollectionmanager, Syrofen.Support.Support.SortOrder asortorder)
		{
			SortContext theSortContext = new SortContext(GetFieldToSort(acollectionmanager), asortorder);
			SortContextCollection theSortContextCollection = new SortContextCollection(1);
			theSortContextCollection.Add(theSortContext);
			return ((ISelectableManager)acollectionmanager).SelectElementIDs (theSortContextCollection, new Syrofen.Support.Support.FilterContextCollection());
		}

		/// <summary>
		/// Stored IDs refer to the old manager's elements, so the mapping is rebuilt for the new
		/// one.
		/// </summary>
		public override ICollectionFieldListManager CollectionFieldListManager 
		{
			get 
			{
				return base.CollectionFieldListManager;
			}
			set 
			{
				base.CollectionFieldListManager = value;
				InitializeElementIndices();
			}
		}

		public virtual Syrofen.Support.Support.SortOrder SortOrder
		{
			get 
			{
				return Syrofen.Support.Support.SortOrder.Ascending;
			}
		}

		protected ISelectableManager SelectableManager 
		{
			get 
			{
				return (ISelectableManager)ListManager;
			}
		}

		protected HmIDCollection ElementIndices 
		{
			get 
			{
				return elementIndices;
			}
		}

		protected void SetElementIndices (HmIDCollection elementIndices)
		{
			this.elementIndices = elementIndices;
		}

		/// <summary>
		/// Builds the identity mapping, so three elements give 0, 1, 2. Then it brings the position
		/// back into range.
		/// </summary>
		protected virtual void InitializeElementIndices()
		{
			HmIDCollection theIDCollection = new HmIDCollection (ListManager.Count);
			for (int i=0; i<ListManager.Count; i++)
			{
				theIDCollection.Add (i);
			}
			SetElementIndices (theIDCollection);

			InitializePosition();
		}

		/// <summary>
		/// Example with three rows: a position of -1 becomes 0, and a position of 5 becomes 2. With
		/// no rows, a position of 2 becomes -1.
		/// </summary>
		protected void InitializePosition()
		{
			if (Position == -1)
			{
				Position = ElementIndices.Count > 0 ? 0 : -1;
			} 
			else if (Position >= ElementIndices.Count)
			{
				Position = ElementIndices.Count - 1;
			}
		}

		/// <summary>
		/// An absent sort or filter becomes an empty collection, so the manager always receives
		/// both.
		/// </summary>
		protected void BasicSortAndFilterElementIndices()
		{
			SortContextCollection sortContexts = null;
			if (SortContext != null)
			{
				sortContexts = NewSortContextCollection();
			}
			else
			{
				sortContexts = new SortContextCollection();
			}

			FilterContextCollection filterContexts = null;
			if (FilterContext != null)
			{
				filterContexts = NewFilterContextCollection();
			}
			else
			{
				filterContexts = new FilterContextCollection();
			}

			SetElementIndices((HmIDCollection)SortAndFilterElementIndicesImpl(sortContexts, filterContexts));
		}

		/// <summary>
		/// The lookup by field definition name relies on SupportedFields. Only unitized fields that
		/// are also domain fields are reset.
		/// </summary>
		protected virtual Syrofen.Domain.IHmIDDelayedCollection SortAndFilterElementIndicesImpl (SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			IHmIDDelayedCollection theelementIndices = SelectableManager.SelectElementIDs(sortContexts, filterContexts);
			if (FilterContext != null && FilterContext.Length > 0)
			{
				//During the manager.SelectElementIDs call, there are
				//various places where Translation, Conversion, and
				//Format methods are called that reset the unit of the 
				//filterContext field back to the systemUnit. Here we
				//reset it back to the same unit as filterContext.Value.
				for (int filterContextIndex=0; filterContextIndex < FilterContext.Length; filterContextIndex++)
				{
					TableEditorFilterContext theTableEditorFilterContext = FilterContext[filterContextIndex];
					IField theSupportedField = (IField)SupportedFields[theTableEditorFilterContext.ColumnDefinition.FieldDefinition.Name];
					object theFilterContextFilterValue = theTableEditorFilterContext.Value;
	
					if (theSupportedField is IUnitizedField && theSupportedField is IDomainField)
					{
						((theSupportedField as IUnitizedField)).WorkingUnitIndex = (theSupportedField as IUnitizedField).StorageUnitIndex;
					}
				}
			}
			return theelementIndices;
		}

		/// <summary>
		/// Both hooks return null by default, which makes CommitSortedCollection return null until
		/// a subclass overrides them.
		/// </summary>
		protected virtual IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return null;
		}

		protected virtual ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			return null;
		}

		protected void OnBeforeSortAndFilter(EventArgs e)
		{
			if(BeforeSortAndFilter != null)
				BeforeSortAndFilter(this, e);
		}

		protected void OnAfterSortAndFilter(EventArgs e)
		{
			if(AfterSortAndFilter != null)
				AfterSortAndFilter(this, e);
		}
		/// <summary>
		/// The cache is cleared first because the new manager may support other fields. The base
		/// reset assigns CollectionFieldListManager, and this class's setter rebuilds
		/// ElementIndices.
		/// </summary>
		public override void ResetEditorModel(object amanager)
		{
			supportedFields = null;
			base.ResetEditorModel(amanager);
			if (SupportsSorting && AllowSaveSortAsDefault)
			{
				ApplyDefaultSort();
			}
		}

		protected virtual FieldCollection CustomSupportedFields
		{
			get { return new FieldCollection(); }
		}

		/// <summary>
		/// Built once from the manager's fields followed by CustomSupportedFields and keyed by
		/// name. On a duplicate name the later entry wins, so a custom field replaces the manager's
		/// field of the same name.
		/// </summary>
		protected virtual IDictionary SupportedFields
		{
			get
			{
				if (supportedFields == null)
				{
					FieldCollection theFields = ListManager.SupportedFields();
					theFields.AddRange(CustomSupportedFields);
					supportedFields = new Hashtable(theFields.Count);
					for (int fieldIndex=0; fieldIndex < theFields.Count; fieldIndex++)
					{
						supportedFields[theFields[fieldIndex].Name] = theFields[fieldIndex];
					}
				}
				return supportedFields;
			}
		}

		/// <summary>
		/// Enumerated fields also get two arrays in member order: the labels and their enumeration
		/// values. Other fields pass null for both.
		/// </summary>
		protected virtual SortContextCollection NewSortContextCollection()
		{
			SortContextCollection sortContexts = new SortContextCollection(SortContext.Length);
			for (int sortContextIndex=0; sortContextIndex < SortContext.Length; sortContextIndex++)
			{
				TableEditorSortContext theTableEditorSortContext = SortContext[sortContextIndex];
				IField theSupportedField = (IField)SupportedFields[theTableEditorSortContext.ColumnDefinition.FieldDefinition.Name];

				string[] sortArray = null;
				int[] filterArray = null;
				if (theSupportedField.FieldDataType == FieldDataType.Enumerated)
				{
					IEnumeratedMember[] arrayOfIEnumeratedMembers = ((IEnumeratedField)theSupportedField).GetEnumeratedMembers();
					sortArray = new string [arrayOfIEnumeratedMembers.Length];
					filterArray = new int [arrayOfIEnumeratedMembers.Length];
					for (int enumeratedMemberIndex=0; 
						enumeratedMemberIndex < arrayOfIEnumeratedMembers.Length; 
						enumeratedMemberIndex++)
					{
						sortArray[enumeratedMemberIndex] = arrayOfIEnumeratedMembers[enumeratedMemberIndex].Label;
						filterArray[enumeratedMemberIndex] = arrayOfIEnumeratedMembers[enumeratedMemberIndex].EnumerationValue;
					}
				}

				SortContext sortContext = new SortContext(
					theSupportedField,
					theTableEditorSortContext.SortOrder,
					sortArray,
					filterArray);
				sortContexts.Add(sortContext);
			}

			return sortContexts;
		}

		/// <summary>
		/// Each filter becomes a FilterContext on the supported field found by its column's field
		/// name. Columns without a supported field are skipped.
		/// </summary>
		protected virtual FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts;
			
			FilterContext filterContext = null;
			if (FilterContext != null)
			{
				filterContexts = new FilterContextCollection(FilterContext.Length);
				for (int filterContextIndex=0; filterContextIndex < FilterContext.Length; filterContextIndex++)
				{
					TableEditorFilterContext theTableEditorFilterContext = FilterContext[filterContextIndex];
					IField theSupportedField = (IField)SupportedFields[theTableEditorFilterContext.ColumnDefinition.FieldDefinition.Name];
					// Cloning keeps the unit change below from altering the shared field held in
					// SupportedFields.
					if(theSupportedField is ICloneable)
					{
						theSupportedField = (IField)(theSupportedField as ICloneable).Clone();
					}
					object theFilterContextFilterValue = theTableEditorFilterContext.Value;
	
					if (theSupportedField is IUnitizedField)
					{
						//convert filter value field to field unit
						if (theSupportedField is IDomainField) 
						{
							// Domain fields take the display unit of their numeric formatter as
							// the working unit, so the filter value is read in the unit the user
							// sees.
							IDomainField domainField = theSupportedField as IDomainField;
							Syrofen.Support.Units.NumericFormatter formatter = this.NumericPresentationManager[domainField.FieldType.NumericFormatterName];
							Syrofen.Support.Units.UnitConversionManager.UnitIndex theUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor (formatter.DisplayUnit);
							((theSupportedField as IUnitizedField)).WorkingUnitIndex = theUnitIndex;
						}
						else 
						{
							if (!(theFilterContextFilterValue is double))
							{
								//If it's not a double already...
								theFilterContextFilterValue = StringLibrary.ParseDoubleAny (theFilterContextFilterValue as string, 0);
							}
							//...convert the value back to the storage unit.
							Syrofen.Support.Units.Unit theWorkingUnit = Syrofen.Support.Units.Unit.FromIndex (((IUnitizedField)theSupportedField).WorkingUnitIndex);
							// The value is converted from the column's display unit into the
							// field's working unit.
							theFilterContextFilterValue = theWorkingUnit.ConvertFrom ((double)theFilterContextFilterValue, ((IUnitizedFieldDefinition)theTableEditorFilterContext.ColumnDefinition.FieldDefinition).DisplayUnit);
						}
					}
					if (theSupportedField != null)
					{
						switch(theSupportedField.FieldDataType)
						{
							case FieldDataType.Enumerated:
								// A non-int enumerated value becomes 0.
								if (!(theFilterContextFilterValue is int))
								{
									theFilterContextFilterValue = 0;
								}
								filterContext = new FilterContext (theSupportedField, theTableEditorFilterContext.ComparisonOperator, theFilterContextFilterValue);
								break;
							// A whole-number string becomes an int, for example "12" gives 12. Any
							// other string, a non-int value, or the int 0 becomes null.
							case FieldDataType.Referenced:
								if (theFilterContextFilterValue != null && theFilterContextFilterValue is string)
								{
									if (StringLibrary.IsWholeNumber ((string)theFilterContextFilterValue, CultureInfo.InvariantCulture.NumberFormat))
									{
										theFilterContextFilterValue = Int32.Parse ((string)theFilterContextFilterValue, CultureInfo.InvariantCulture);
									}
									else
									{
										theFilterContextFilterValue = null;
									}
								}
								else if(theFilterContextFilterValue != null && !(theFilterContextFilterValue is int))
								{
									//Value is not an empty string or null, but it is also not an int.
									theFilterContextFilterValue = null;
								}
								else if(theFilterContextFilterValue is int && (int)theFilterContextFilterValue == 0)
								{
									//Value is an int with a value of 0.
									theFilterContextFilterValue = null;
								}
								filterContext = new FilterContext (theSupportedField, theTableEditorFilterContext.ComparisonOperator, theFilterContextFilterValue);
								break;
							case FieldDataType.Boolean:
								// The value's text is parsed, so "True" and "False" work. Any
								// other text makes Boolean.Parse throw FormatException.
								bool theBool = Boolean.Parse (theFilterContextFilterValue.ToString());
								filterContext = new FilterContext (theSupportedField, theTableEditorFilterContext.ComparisonOperator, theBool);
								break;
							default:
								filterContext = new FilterContext (theSupportedField, theTableEditorFilterContext.ComparisonOperator, theFilterContextFilterValue);
								break;
						}
						filterContexts.Add(filterContext);
					}
				}
			}
			else
			{
				filterContexts = new FilterContextCollection();
			}

			return filterContexts;
		}
	 
		#region ISelectableField Members

		/// <summary>
		/// The current filters are passed, so the operation gets the same filter as the view.
		/// Listeners then get a modified event with an empty index list.
		/// </summary>
		public void SetValues(ISelectableField field, SetValuesOperation operation, object newValue)
		{
			field.SetValues(operation, newValue, NewFilterContextCollection());
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
		}

		#endregion


		/// <summary>
		/// A new element is appended to the end of the view, whatever sort is active.
		/// </summary>
		protected override void ItemAdded(int newIndex)
		{
			base.ItemAdded(newIndex);
			ElementIndices.Add(newIndex);
		}

		/// <summary>
		/// Stored IDs at or above position move up by one so they still match the underlying list
		/// after the insert. Then the new entry is recorded.
		/// </summary>
		protected override void ItemInserted(int newIndex, int position)
		{
			base.ItemInserted(newIndex, position);
			for (int elementIndex = 0; elementIndex < ElementIndices.Count; elementIndex++) 
			{
				if (ElementIndices[elementIndex] >= position) 
				{
					ElementIndices[elementIndex]++;
				}
			}
			ElementIndices.Insert(newIndex, position);
		}

		/// <summary>
		/// View positions are paired with their element IDs and sorted by ID, so removals go from
		/// the highest ID down. Example: view 2, 0, 1 with positions 0 and 2 removed gives IDs 2
		/// and 1. Removing ID 2 leaves 0, 1, and the other position drops from 2 to 1. Removing ID
		/// 1 then leaves 0.
		/// </summary>
		protected override void ItemsRemoved(IList indices) 
		{
			base.ItemsRemoved (indices);

			int[] positions = new int[indices.Count];
			int[] dataModelIDs = new int[positions.Length];
			for (int rowIndex=0; rowIndex < indices.Count; rowIndex++)
			{
				positions[rowIndex] = (int)indices[rowIndex];
				dataModelIDs[rowIndex] = ElementIndices[positions[rowIndex]];
			}
			Array.Sort (dataModelIDs, positions);

			for (int rowIndex=positions.Length-1; rowIndex >= 0; rowIndex--)
			{
				int id = ElementIndices[positions[rowIndex]];
				ElementIndices.RemoveAt (positions[rowIndex]);
				// Earlier-queued positions after the removed slot shift left by one.
				for (int position = 0; position < rowIndex; position++)
				{
					if (positions[position] > positions[rowIndex])
					{
						positions[position]--;
					}
				}
				// The remaining IDs above the removed one drop by one to match the compacted
				// underlying list. Because removals go from the highest ID down, the IDs still
				// waiting to be removed are unaffected.
				for (int position=0; position < ElementIndices.Count; position++)
				{
					if (ElementIndices[position] > id)
					{
						ElementIndices[position] -= 1;
					}
				}
			}
		}
	}
}
