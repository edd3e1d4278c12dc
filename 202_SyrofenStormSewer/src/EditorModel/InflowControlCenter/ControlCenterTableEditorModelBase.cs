/*
 * Drives a grid of cross-element inflow rows, where each row is an entry in ElementIndices.
 * ElementIdAt gives the key used to read that row's cross-element fields, and IdField reads the
 * owning element's ID from that key. Selection and query filters are kept as SelectionIds plus two
 * flags, and both NewFilterContextCollection and SortAndFilterElementIndicesImpl copy them into
 * the filter contexts. Adds and removes go through CrossElementFieldListManager, then ItemAdded
 * and ItemsRemoved keep ElementIndices consistent, and OnItemsChanged tells the grid to redraw.
 */
namespace Syrofen.StormSewer.EditorModel.InflowControlCenter
{
	using System;
	using System.Collections;
	using System.Globalization;
	using Syrofen.Support.Support;
	using Syrofen.Support.Library;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Support;
	using Syrofen.Domain;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Application;

	public abstract class ControlCenterTableEditorModelBase
		: SelectableCollectionElementTableEditorModelBase
	{
		public ControlCenterTableEditorModelBase(ICollectionFieldListManager cflm, string name,
			NumericPresentationManager npm, int elementTypeID, CollectionEventArgs args)
			: base(cflm, name, npm,  args)
		{
			// The cast uses as, so a non-domain application model leaves this null, and later
			// calls through DomainApplicationModel then fail.
			m_domainApplicationModel = base.CollectionArguments.ApplicationModel as IDomainApplicationModel;
			m_intElementTypeID = elementTypeID;

			// The element type ID is stored before these calls, so overrides reached from them can
			// already read ElementTypeID.
			InitializeFieldDefinitions();
			InitializeColumnDefinitions();
		}

		#region Public Methods
		public void ResetSortFilter()
		{
			// With both flags cleared, NewFilterContextCollection adds no ID filter, so
			// ApplySortFilter rebuilds the full list.
			FilteredOnSelection = false;
			FilteredOnQuery = false;
			SelectionIds = null;
			ApplySortFilter();
		}

        public override int Commit()
        {
            int pos = this.Position;
            try
            {
                // Position is -1 while the base commit runs and is restored in finally, even if
                // the commit throws; the project is marked dirty only when the commit succeeds.
                this.Position = -1;
                int result = base.Commit();
                ((ProjectBase)this.DomainApplicationModel.ProjectManager.CurrentProject).MakeDirty();
                return result;
            }
            finally
            {
                this.Position = pos;
            }
        }

		public override void RemoveIndices()
		{
			if (this.ListManager.Count == 0)
				return;

			// Collects the key of every row so that all rows are deleted in one call and the same
			// IDs travel with the reset event.
			HmIDCollection ids = new HmIDCollection(this.ListManager.Count);
			for (int i = 0; i < this.ListManager.Count; i++)
			{
				ids.Add(ElementIdAt(i));
			}

			CrossElementFieldListManager.Delete(ids);

			// The backing fields are reset directly, and then the Position property is assigned
			// from them so that its setter runs for the new row.
			this.position = 0;
			this.editId = 0;

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, ids));
			Position = position;
		}

		public override void RemoveIndices(IList aindices)
		{
			if (this.Count == 0)
				return;

			// The requested row indexes are copied, and Array.Sort uses the element keys to
			// reorder them in step. For rows [2,0] with keys [7,3], the result is keys [3,7] and
			// rows [0,2].
			DeletedIndices = new int[aindices.Count];
			aindices.CopyTo(DeletedIndices, 0);

			int[] aElementIds = new int[aindices.Count];
			for (int i = 0; i < DeletedIndices.Length; i++)
				aElementIds[i] = ElementIdAt(DeletedIndices[i]);

			Array.Sort(aElementIds, DeletedIndices);

			CrossElementFieldListManager.Delete(new HmIDCollection(aElementIds));

			// editId drops by one for each deleted row at or before the current row, unless it is
			// -1.
			for (int i = DeletedIndices.Length - 1; i >= 0; i--)
				if (DeletedIndices[i] <= this.Position && this.editId != -1)
					this.editId--;

			this.ItemsRemoved(aindices);

			// The local Position hides the property and holds the current row clamped to the new
			// last row. The field carries the clamped value while handlers see the event, then
			// goes back to its old value so that the property setter sees a real change.
			int oldPosition = this.position;
			int Position = Math.Min(this.Position, base.Count - 1);
			this.position = Position;

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, DeletedIndices));
			this.position = oldPosition;
			this.Position = Position;

			// Left empty between removals.
			DeletedIndices = new int[0];
		}

		public HmIDCollection GetUniqueIds()
		{
			//for the hashtable, arbitrarily alloc the number of items ... 
			IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(Count);
			for (int i = 0; i < Count; i++)
				ids[(int)IdField.GetValue(ElementIdAt(i))] = true;

			HmIDCollection uniqueIds = new HmIDCollection();
			IHmIDToObjectDictionaryEnumerator enumerator = ids.GetEnumerator();
			while (enumerator.MoveNext())
				uniqueIds.Add(enumerator.Int32Key);

			return uniqueIds;
		}

		public HmIDCollection GetUniqueIds(HmIDCollection existingIds)
		{
			//for the hashtable, arbitrarily alloc the number of items ... 
			IHmIDToObjectDictionary ids = new HmIDToObjectHashtable(existingIds.Count + Count);
			for (int i = 0; i < existingIds.Count; i++)
				ids[existingIds[i]] = true;

			for (int i = 0; i < Count; i++)
				if (!ids.Contains((int)IdField.GetValue(ElementIdAt(i))))
					ids[(int)IdField.GetValue(ElementIdAt(i))] = true;

			HmIDCollection uniqueIds = new HmIDCollection(ids.Count);
			IHmIDToObjectDictionaryEnumerator enumerator = ids.GetEnumerator();
			while (enumerator.MoveNext())
				uniqueIds.Add(enumerator.Int32Key);

			return uniqueIds;
		}

		public string GetDisplayLabel()
		{
			// Reads the label through the field definition at the current row, whereas the
			// overload below looks it up by element ID.
			IPositioningFieldDefinition afd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
			return (string)afd.GetValueAt(Position);
		}

		public string GetDisplayLabel(int elementId)
		{
			return (string)LabelField.GetValue(elementId);
		}

		public int GetCurrentId()
		{
			// Returns -1 when no row is current or Position is past the end.
			if (Position < 0 || Position >= ElementIndices.Count)
				return -1;
			return (int)IdField.GetValue(ElementIndices[Position]);
		}
		#region SelectPositionWithId
		public bool SelectPositionWithId(int elementId)
		{
			int aintIndex = -1;
			// Linear scan for the first row whose owning element matches; Position moves only on a
			// match.
			for (int i = 0; i < Count; i++)
			{
				int theElementId = (int)IdField.GetValue(ElementIdAt(i));
				if (theElementId == elementId)
				{
					aintIndex = i;
					break;
				}
			}

			if (aintIndex > -1)
				Position = aintIndex;

			return (aintIndex == -1 ? false : true);
		}
		#endregion

		#region SelectPositionWithLabel
		public void SelectPositionWithLabel(string label)
		{
			int aintIndex = -1;
			for (int i = 0; i < Count; i++)
			{
				// Compares labels with a case-sensitive ordinal string comparison; only the first
				// matching row is selected.
				string theLabel = (string)LabelField.GetValue((int)IdField.GetValue(ElementIdAt(i)));
				if (theLabel.Equals(label))
				{
					aintIndex = i;
					break;
				}
			}

			if (aintIndex > -1)
				Position = aintIndex;
		}
		#endregion

		public virtual void Refresh()
		{
			// Sends a reset with an empty list so that the grid reloads every row.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public int AddEx()
		{
			//only add if there is something to add to ...
			if (ElementId > -1)
			{
				int oldPosition = Position;
				CrossElementFieldListManager.ActiveElementID = GetCurrentId();
				int oldCount = ListManager.Count;
				int newPosition = CollectionAddNew();
				Position = oldPosition;

				return oldPosition+1;
			}

			return Position;
		}

		public void AddEx(int elementId)
		{
			//only add if there is something to add to ...
			if (elementId > -1)
			{
				int oldCount = this.ListManager.Count;
				// An empty list gets Position -1, so ItemAdded inserts at Position+1, which is 0.
				if (this.Count == 0 && this.Position >= this.Count)
					this.Position = this.Count - 1;

				CrossElementFieldListManager.ActiveElementID = elementId;
				int newPosition = this.AddNew();
				this.Position = newPosition;
			}
		}

		public int BatchAddNew(int elementId)
		{
			//only add if there is something to add to ...
			if (elementId > -1)
			{
				int oldCount = this.ListManager.Count;
				CrossElementFieldListManager.ActiveElementID = elementId;

				if (this.Count == 0 && this.Position >= this.Count)
				{
					this.Position = this.Count - 1;
				}
				// Unlike AddEx, it leaves Position alone and returns the index from
				// CollectionAddNew; it returns -1 when there is no element.
				return this.CollectionAddNew();
			}

			return -1;
		}

		public override string GetRowLabelAt(int aintIndex)
		{
			// Row headers are 1-based: index 0 shows "1".
			return (aintIndex + 1).ToString(CultureInfo.InvariantCulture);
		}
		#endregion

		#region Overridden Public Properties
		public override bool IsSelectable(IFieldDefinition fieldDefinition)
		{
			// Label and ElementID are tested before the inflow list names; any other field is
			// selectable.
			if (fieldDefinition.Name == "ElementID") return true;
			if (fieldDefinition.Name == "Label") return true;
			if (fieldDefinition.Name == "InflowHydrographListCount") return false;
			if (fieldDefinition.Name == "InflowHydrographList") return false;

			return true;
		}
		#endregion

		#region Overridden Public Methods
		public bool HasHydrographLoad(int index)
		{
			// Returns false only when the row's inflow type equals HydrographLoadTypeValue.
			if (index == -1)
			{
				//this is called from grid with -1 index. Returns true so the grid cell will get displayed.
				return true;
			}

			IField theField = CrossElementFieldListManager.Field(InflowTypeFieldName);
			if ((int)(theField.GetValue(index)) == HydrographLoadTypeValue)
				return false;

			return true;
		}
		#endregion

		#region Filtered On Selection / Query
		public bool FilterOnSelection(HmIDCollection ids)
		{
			return FilterOnSelection(ids, false);
		}

		public bool FilterOnSelection(HmIDCollection ids, bool filteredByQuery)
		{
			bool retVal = true;
			// A null SortContext becomes an empty array before sorting is rebuilt.
			if (SortContext == null)
				SortContext = new TableEditorSortContext[0];

			SelectionIds = ids;

			try
			{
				if (!filteredByQuery)
				{
					// Only the flag for this call is set, and a flag set by an earlier call stays
					// set.
					FilteredOnSelection = true;
				}
				else
				{
					FilteredOnQuery = true;
				}

				if (FilteredOnSelection && ids.Count == 0)
				{
					// Force the empty selection, else the unfiltered list is shown
					SetElementIndices(ids);
					InitializePosition();
				}
				else
				{
					SetElementIndices((HmIDCollection)SortAndFilterElementIndicesImpl(
						NewSortContextCollection(), NewFilterContextCollection()));
				}
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Error, this, 
					"FilterOnSelection", e);
				MessageBoxLibrary.ShowWarning(
					DomainApplicationModel.UserInterface.OwnerWindow,
					e.Message,
					DomainApplicationModel.Description.Label);

				// After a failure the filter is dropped completely, and the list is rebuilt
				// unfiltered.
				retVal = false;
				SelectionIds = null;
				FilteredOnSelection = false;
				FilteredOnQuery = false;
				SetElementIndices((HmIDCollection)SortAndFilterElementIndicesImpl(
					NewSortContextCollection(), NewFilterContextCollection()));
			}

			// Raised on success and on failure, with an empty list, so the grid always redraws.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, 
				new ArrayList()));

			return retVal;
		}
		#endregion

		#region Public Properties
		public bool FilteredOnSelection
		{
			get { return m_boolFilteredOnSelection; }
			set { m_boolFilteredOnSelection = value; }
		}

		public bool FilteredOnQuery
		{
			get { return m_boolFilteredOnQuery; }
			set { m_boolFilteredOnQuery = value; }
		}

		public override int ElementTypeID
		{
			get { return m_intElementTypeID; }
		}

		public string TableLabel
		{
			get
			{
				return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName
											  (ElementTypeID)];
			}
		}
		#endregion

		#region Overridden Public Properties

		public override bool SupportsSorting
		{
			get { return true; }
		}

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			get { return true; }
		}

		public override bool AllowRemove
		{
			get { return true; }
		}

		public override bool SupportsColumnReordering
		{
			get { return false; }
		}

		public override bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public override bool SupportsRowReordering
		{
			get { return false; }
		}

		public override bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public override bool SupportsRowHeightResizing
		{
			get { return false; }
		}
		#endregion

		#region Public Fields
		public int NewInflowType
		{
			get { return m_newInflowType; }
			set { m_newInflowType = value; }
		}
		#endregion

		#region Protected Methods
		protected override void ItemAdded(int newIndex)
		{
			// The new row goes directly below the current row and starts with the inflow type in
			// NewInflowType, which is 0 until it is set.
			ElementIndices.Insert(this.Position + 1, newIndex);
			IEditField af = (IEditField)CrossElementFieldListManager.Field(InflowTypeFieldName);
			af.SetValue(newIndex, NewInflowType);
		}

		protected override void ItemsRemoved(IList indices)
		{
			int[] elementIndices = new int[indices.Count];
			int[] elementIds = new int[elementIndices.Length];

			for (int i = 0; i < indices.Count; i++)
			{
				elementIndices[i] = (int)indices[i];
				elementIds[i] = ElementIndices[elementIndices[i]];
			}

			// Rows are processed from the largest key down. After a row is removed, row positions
			// above it shift down by one, and stored keys above its key drop by one as the
			// underlying list closes up. For [4,1,3], removing the row holding 1 gives [3,2].
			Array.Sort(elementIds, elementIndices);

			for (int i = elementIndices.Length - 1; i >= 0; i--)
			{
				int index = ElementIndices[elementIndices[i]];
				ElementIndices.RemoveAt(elementIndices[i]);

				//see other implementations of this method, too ...
				for (int j = 0; j < i; j++)
					if (elementIndices[j] > elementIndices[i])
						elementIndices[j]--;

				for (int k = 0; k < ElementIndices.Count; k++)
					if (ElementIndices[k] > index)
						ElementIndices[k]--;
			}
		}

		protected override IHmIDDelayedCollection SortAndFilterElementIndicesImpl(
			SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			if (FilteredOnSelection || FilteredOnQuery)
			{
				// Selection or query IDs reach the base filter through IdsToFilter.
				filterContexts.IdsToFilter = SelectionIds;
			}

			try
			{
				return base.SortAndFilterElementIndicesImpl(sortContexts,
					filterContexts);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Error, this, 
					"SortAndFilterElementIndicesImpl", e);
				MessageBoxLibrary.ShowWarning(
					DomainApplicationModel.UserInterface.OwnerWindow,
					e.Message,
					DomainApplicationModel.Description.Label);

				// On failure, the user is warned and the list is returned with no sort and no
				// filter.
				return base.SortAndFilterElementIndicesImpl(
					new SortContextCollection(), new FilterContextCollection());
			}
		}

		protected override FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts = base.NewFilterContextCollection();

			if (FilteredOnSelection || FilteredOnQuery)
			{
				filterContexts.IdsToFilter = SelectionIds;
			}
			return filterContexts;
		}

		protected override FieldCollection CustomSupportedFields
		{
			get { return new FieldCollection(new IField[] { IdField, LabelField }); }
		}
		#endregion

		#region Protected Properties
		protected IField IdField
		{
			get
			{
				// Each field is looked up once and then cached for the life of the model.
				if (m_idfield == null)
				{
					m_idfield = CrossElementFieldListManager.Field("ElementID");
				}
				return m_idfield;
			}
		}

		protected IField LabelField
		{
			get 
			{ 
				if (m_fieldLabel == null)
				{
					// The label comes from the domain data set's field manager, keyed by element
					// ID, not from the cross-element fields.
					m_fieldLabel = DomainDataSet.FieldManager.ModelingElementField(
						"Label", ModelingElementType.DomainElement ,0);
				}
				return m_fieldLabel;
			}
		}

		protected IField ItemIDField
		{
			get 
			{ 
				if (m_fieldItemID == null)
				{
					m_fieldItemID = CrossElementFieldListManager.Field("ItemID");
				}
				return m_fieldItemID;
			}
		}

		protected ICrossElementFieldListManager CrossElementFieldListManager
		{
			get { return CollectionFieldListManager as ICrossElementFieldListManager; }
		}

		protected IDomainApplicationModel DomainApplicationModel
		{
			get { return m_domainApplicationModel; }
		}

		protected IDomainProject DomainProject
		{
			get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return DomainProject.DomainDataSet; }
		}

		protected override IDictionary SupportedFields
		{
			get
			{
				if (supportedFields == null)
				{
					FieldCollection fields = new FieldCollection(CustomSupportedFields);
					fields.Add(CrossElementFieldListManager.Field("FixedLoadType_FixedLoad"));
					fields.Add(CrossElementFieldListManager.Field("InflowType"));

					supportedFields = new Hashtable(fields.Count);
					//if more than one has the same name, only one will be stored/retrievable ...
					for (int i = 0; i < fields.Count; i++)
					{
						supportedFields[fields[i].Name] = fields[i];
					}
				}
				return supportedFields;
			}
		}

		/// <summary>
		/// Inflow type value that marks a hydrograph load.
		/// </summary>
		protected virtual int HydrographLoadTypeValue
		{
			get{ return 1;}
		}

		protected HmIDCollection SelectionIds
		{
			get { return m_selectionIds; }
			set { m_selectionIds = value; }
		}
		#endregion

		#region ReadOnly Handlers
		protected bool HandleHydrographLoadReadOnly(IFieldDefinition afd, int index)
		{
			// Applies the same inflow-type test as HasHydrographLoad, but with no special case for
			// index -1.
			IField theField = CrossElementFieldListManager.Field(InflowTypeFieldName);
			if ((int)(theField.GetValue(index)) == HydrographLoadTypeValue)
				return false;

			return true;
		}
		#endregion
		#region IInflowType Members
		protected abstract string InflowTypeFieldName
		{
			get;
		}

		public abstract void BatchAddNew(int elementID, params object[] parameters);
		#endregion

		#region Class Data
		HmIDCollection m_selectionIds;
		IDomainApplicationModel m_domainApplicationModel;
		int m_intElementTypeID;
		IField m_fieldLabel;
		IField m_idfield;
		int[] m_aindicesSorted = null;
		IField m_fieldItemID;
		int m_newInflowType = 0;
		IDictionary supportedFields;
		bool m_boolFilteredOnSelection;
		bool m_boolFilteredOnQuery;

		int[] DeletedIndices
		{
			get{return m_aindicesSorted;}
			set{m_aindicesSorted = value;}
		}
		#endregion
	}
}
