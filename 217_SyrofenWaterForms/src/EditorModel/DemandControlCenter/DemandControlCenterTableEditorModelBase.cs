/*
 * Lists demand rows held by a cross-element field list manager, where each row belongs to an
 * owning element read through the ElementID field. On top of the base table model it adds row
 * removal, position tracking, selection and query filtering, pattern and zone choice lists, and
 * statistics. Filtering works by storing SelectionIds and raising a flag;
 * SortAndFilterElementIndicesImpl and NewFilterContextCollection then put those ids into the
 * filter context whenever either flag is set. ElementIndices holds the visible rows in display
 * order, and removing, adding and moving keep it and Position consistent before OnItemsChanged is
 * raised. Subclasses supply the detailed BatchAddNew overload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Forms.Components.Patterns;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing;

namespace Syrofen.Water.Forms.EditorModel.DemandControlCenter
{
	public abstract class DemandControlCenterTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Cached pattern choices built by HandleGetPatternList; null means the list is rebuilt on
		/// the next request, and ResetPatternCache and EditPatterns set it back to null.
		/// </summary>
		private IList m_patterns;
		
		private ISupportElementManager m_patternManager;
		private IDomainElementManager m_demandNodeManager;

		private IField m_idfield;
		private IField m_demandNodeLabelField;

		private IApplicationModel m_applicationModel;
		private int m_intElementTypeId;
		private IParentFormUIModel m_parentFormUIModel;

		/// <summary>
		/// Backing store for DeletedIndices; it holds the indices passed to RemoveIndices(IList)
		/// while that call runs and is reset to an empty array at its end.
		/// </summary>
		int[] m_aindicesSorted;

		/// <summary>
		/// When either flag is true, SelectionIds becomes the id filter for sorting and filtering;
		/// ResetSortFilter clears both.
		/// </summary>
		bool m_boolFilteredOnSelection;
		bool m_boolFilteredOnQuery;

		private HmIDCollection m_selectionIds;

		#region constructors

		public DemandControlCenterTableEditorModelBase(ICollectionFieldListManager cflm, string name, Syrofen.Framework.Manager.NumericPresentationManager npm, 
			ISupportElementManager patternManager, IDomainElementManager demandNodeManager, IApplicationModel aapplicationModel, int elementTypeId,IParentFormUIModel parentFormUIModel)
			:base(cflm, name, npm) 
		{

			// The dependencies are assigned before InitializeFieldDefinitions and
			// InitializeColumnDefinitions run, so anything those calls read through the properties
			// below is already set.
			m_patternManager = patternManager;

			m_demandNodeManager = demandNodeManager;

			m_applicationModel = aapplicationModel;

			m_intElementTypeId = elementTypeId;

			m_parentFormUIModel = parentFormUIModel;

			this.InitializeFieldDefinitions();
			this.InitializeColumnDefinitions();

			
		}

		#endregion 

		#region properties

		public bool FilteredOnSelection
		{
			set
			{
				m_boolFilteredOnSelection= value;
			}
			get
			{
				return m_boolFilteredOnSelection;
			}
		}
		public bool FilteredOnQuery
		{
			set
			{
				m_boolFilteredOnQuery = value;
			}
			get
			{
				return m_boolFilteredOnQuery;
			}
		}

		public string TableLabel
		{
			get
			{
				// Looks up localized text for the standard name of ElementTypeID, so the label
				// follows the element type passed to the constructor.
				return Syrofen.Support.Support.TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName( ElementTypeID )];
			}
		}
		#region elementmanagers

		private int[] DeletedIndices
		{
			get
			{
				return m_aindicesSorted;
			}
			set
			{
				m_aindicesSorted= value;
			}
		}


		public ISupportElementManager PatternManager
		{
			get
			{
				return m_patternManager;
			}
		}

		#endregion elementmanagers

		#region editing

		public override bool  SupportsSorting
		{
			get
			{
				return true;
			}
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

		#endregion editing

		public override int ElementTypeID
		{
			get
			{
				return m_intElementTypeId;
			}
		}

		protected HmIDCollection SelectionIds
		{
			get{return m_selectionIds; }
			set { m_selectionIds = value; }
		}


		#endregion properties

		#region methods


		protected override IHmIDDelayedCollection SortAndFilterElementIndicesImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
		{
			//apply the selection filter.
			if( FilteredOnSelection ||FilteredOnQuery)
			{
				// Both filters share SelectionIds, so the ids from the last FilterOnSelection call
				// decide what is shown, whichever flag raised it.
				filterContexts.IdsToFilter = SelectionIds;
			}

			try
			{
				return base.SortAndFilterElementIndicesImpl( sortContexts, filterContexts );
			}
			catch(Exception e)
			{
				// On failure the error is traced and shown as a warning, and the rows are rebuilt
				// with empty sort and filter collections, so the table still shows every row,
				// unsorted; that second base call is not inside a try.
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "SortAndFilterElementIndicesImpl", e );

				MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow, e.Message,ApplicationModel.Description.Label );


				// error encountered, just return unsorted/unfiltered vector
				return base.SortAndFilterElementIndicesImpl( new SortContextCollection(), new FilterContextCollection() );

			}

		}

		#region editing methods
		/// <summary>
		/// Clears the selection and query filters and reapplies sorting and filtering.
		/// </summary>
		public void ResetSortFilter()
		{
			FilteredOnSelection = false;
			FilteredOnQuery = false;
			SelectionIds = null;
			ApplySortFilter();
		}

		/// <summary>
		/// Add a new Element.
		/// </summary>
		protected override void ItemAdded(int newIndex) 
		{ 
			// New rows go directly after the current row: with Position 4 the new row lands at
			// index 5, which is why AddEx sets Position to the old position plus one.
			ElementIndices.Insert(Position + 1, newIndex);
		}

		public virtual void ResetPatternCache()
		{
			m_patterns=null;
		}

		public override void RemoveIndices()
		{
			if(this.ListManager.Count==0) return;
			

			// Collects the id of each row from 0 to ListManager.Count - 1 so they are all deleted
			// in one call.
			HmIDCollection idsToDelete = new HmIDCollection(this.ListManager.Count);
			for(int i=0;i<this.ListManager.Count;++i)
			{
				idsToDelete.Add(ElementIdAt(i));
			}
			
			CrossElementFieldListManager.Delete(idsToDelete);

			// The backing fields are zeroed before ItemsReset is raised, and Position is assigned
			// through the property afterwards so its setter runs after the reset.
			position = 0;
			editId = 0;

			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, idsToDelete));

			Position = position;

		}


		public override void RemoveIndices(IList aindices)
		{
			if (this.Count == 0) return;

			// The indices are copied so Array.Sort can reorder them without touching the caller's
			// list, which goes unchanged to ItemsRemoved below.
			DeletedIndices= new int[aindices.Count];
			aindices.CopyTo(DeletedIndices, 0);

			// sort item ids, corresponding indeces, delete item ids, update edit point and selected indices.
			int[] itemIds = new int[aindices.Count];
			int i;

			for (i = 0; i < DeletedIndices.Length; i++)
				itemIds[i] = ElementIdAt(DeletedIndices[i]);

			// Sorts the ids ascending and reorders DeletedIndices in step, so DeletedIndices[i]
			// still names the row of itemIds[i]; the event raised later carries this reordered
			// array.
			Array.Sort(itemIds, DeletedIndices);

			CrossElementFieldListManager.Delete(new HmIDCollection(itemIds));

			// Each deleted row at or before the current position moves the edit point back one,
			// stopping once editId reaches -1; for example editId 3 with deleted rows 1 and 2 at
			// Position 5 ends at 1.
			for (i = DeletedIndices.Length - 1; i >= 0; i--)
			{
				int deletedIndex = DeletedIndices[i];

				//removing previous element.
				if (deletedIndex <= Position && editId != -1) editId--;
			}

			//remove from index list.
			ItemsRemoved(aindices);

			int oldPosition = position;

			// Keeps the position inside the shortened list: Position 5 with 3 rows left becomes 2,
			// and an emptied list gives -1.
			int newPosition = System.Math.Min(Position, Count - 1);
			//prevent indices change event from firing.
			position = newPosition;

			// The event is raised while the field holds the clamped position, then the old value
			// is restored before Position is assigned through the property, so the setter runs
			// from the old value.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, DeletedIndices));
			position = oldPosition;
			Position = newPosition;
			DeletedIndices = new int[0];
		}
		/// <summary>
		/// Removes the given display indices from ElementIndices and renumbers the remaining values
		/// so they stay dense: each larger value drops by one per removed value. Pairs are sorted
		/// by stored value and processed from the largest down, so decrementing values above a
		/// removed one never changes a value still waiting to be removed. Example: [0,1,2,3] with
		/// index 1 removed becomes [0,2,3], then [0,1,2].
		/// </summary>
		protected override void ItemsRemoved( IList  indices )
		{
			//  sort indices descending
			int[] aindicesSorted = new int[indices.Count];
			int[] aidsSorted = new int[aindicesSorted.Length];

			for (int i = 0; i < indices.Count; i++)
			{
				aindicesSorted[i] = (int)indices[i];
				aidsSorted[i] = ElementIndices[aindicesSorted[i]];
			}
			Array.Sort(aidsSorted, aindicesSorted);

			for (int i = aindicesSorted.Length - 1; i >= 0; i--)
			{
				int aid = ElementIndices[aindicesSorted[i]];

				//remove
				ElementIndices.RemoveAt(aindicesSorted[i]);

				//update array of indices to remove due to removal of element
				for (int j = 0; j < i; j++)
				{
					// Example: pending positions 2 and 0; once position 0 is removed, position 2
					// becomes 1.
					if (aindicesSorted[j] > aindicesSorted[i])
						aindicesSorted[j] = aindicesSorted[j] - 1;
				}

				//update indices in memory to reflect change in order of set left by removal of element.
				for (int j = 0; j < ElementIndices.Count; j++)
				{
					if (ElementIndices[j] > aid)
						ElementIndices[j] = ElementIndices[j] - 1;
				}
			}
		}



		/// <summary>
		/// Returns each distinct owning element id among rows 0 to Count - 1, read through IdField,
		/// so three demands on one node yield that node's id once; the order comes from hashtable
		/// enumeration, not from row order.
		/// </summary>
		public HmIDCollection GetUniqueIds()
		{
			//  first get all Ids in a hash table since it's faster to search for unique Ids than through an ArrayList
			IHmIDToObjectDictionary aht = new HmIDToObjectHashtable(this.Count);
			for (int i = 0; i < this.Count; i++)
			{
				aht[(int)IdField.GetValue(ElementIdAt(i))] = true;
			}

			//  then create an ArrayList of unique Ids. The array list can now be sorted, we no longer need to worry about
			//  getting rid of duplicates
			HmIDCollection aidsUnique = new HmIDCollection();
			IHmIDToObjectDictionaryEnumerator ahte = aht.GetEnumerator();
			while (ahte.MoveNext())
			{
				aidsUnique.Add( ahte.Int32Key );
			}

			return aidsUnique;
		}


		/// <summary>
		/// Seeded with existingIds, so the result is the union of existingIds and the rows' owning
		/// ids without duplicates; capacity is sized for the case of no overlap.
		/// </summary>
		public HmIDCollection GetUniqueIds(HmIDCollection existingIds)
		{
			//  first get all Ids in a hash table since it's faster to search for unique Ids than through an ArrayList
			IHmIDToObjectDictionary aht = new HmIDToObjectHashtable(existingIds.Count + this.Count);

			//  add the existing ids to start with
			for (int i = 0; i < existingIds.Count; i++)
			{
				aht[existingIds[i]] = true;
			}

			//  now add the display ids, but only if they don't already exist
			for (int i = 0; i < this.Count; i++)
			{
				if (!aht.Contains((int)IdField.GetValue(ElementIdAt(i))))
				{
					aht[(int)IdField.GetValue(ElementIdAt(i))] = true;
				}
			}

			//  then create an ArrayList of unique Ids. The array list can now be sorted, we no longer need to worry about
			//  getting rid of duplicates
			HmIDCollection aidsUnique = new HmIDCollection(aht.Count);
			IHmIDToObjectDictionaryEnumerator ahte = aht.GetEnumerator();
			while (ahte.MoveNext())
			{
				aidsUnique.Add( ahte.Int32Key );
			}

			return aidsUnique;
		}


		public string GetDisplayLabel()
		{
			// Reads the Label definition at the current Position; the cast throws
			// InvalidCastException if that definition is not an IPositioningFieldDefinition.
			IPositioningFieldDefinition pfd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
			return (string)pfd.GetValueAt(Position);
		}


		public string GetDisplayLabel(int elementId)
		{
			return (string)DemandNodeLabelField.GetValue(elementId);
		}


		/// <summary>
		/// Returns -1 when there is no current row, either because Position is negative or because
		/// no rows are shown; otherwise it returns the owning element id of the row at Position,
		/// not the row's own id.
		/// </summary>
		public int GetCurrentId()
		{
			if (Position<0)
			{
				return -1;
			}
			if (ElementIndices.Count==0)
			{
				return -1;
			}
			
			return (int)IdField.GetValue(ElementIndices[Position]);

		}

		/// <summary>
		/// Scans rows in display order and moves to the first whose owning element matches, so an
		/// element with several demands selects its top row; with no match Position is unchanged
		/// and false is returned.
		/// </summary>
		public bool SelectPositionWithId(int elementId)
		{
			int positionWithId = -1;
			for (int i=0;i<Count;++i)
			{
				int testId = (int)IdField.GetValue(ElementIdAt(i));
				if (testId==elementId)
				{
					positionWithId = i;
					break;
				}
			}
			if (positionWithId > -1)
			{
				Position = positionWithId;
			}
			return !(positionWithId == -1);
		}


		/// <summary>
		/// Same search by demand node label, using exact, case-sensitive equality; nothing is
		/// reported when no row matches.
		/// </summary>
		public void SelectPositionWithLabel(string label)
		{
			int positionWithId = -1;
			for (int i=0;i<Count;++i)
			{
				string testLabel = (string)DemandNodeLabelField.GetValue((int)IdField.GetValue(ElementIdAt(i)));
				if (testLabel.Equals(label))
				{
					positionWithId = i;
					break;
				}
			}
			if (positionWithId > -1)
			{
				Position = positionWithId;
			}
		}


		public virtual void Refresh()
		{
			// Raises a reset with an empty list so bound views reload every row.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void AddEx()
		{
			// Only when a current element exists: the new row is attached to the owning element of
			// the current row, ItemAdded places it right after that row, and Position then moves
			// onto it.
			if (ElementId>-1)
			{
				int oldPos = Position;
				CrossElementFieldListManager.ActiveElementID = GetCurrentId();
				CollectionAddNew();
				Position = oldPos + 1;
			}
		}

		/// <summary>
		/// Adds a new, blank demand. 
		/// </summary>
		public void AddEx(int elementId)
		{
			if (elementId>-1)
			{
				// On an empty list a Position of 0 is pulled back to -1, so ItemAdded inserts the
				// new row at index 0 instead of index 1.
				if ((Count == 0) && (Position >= Count))
					Position = Count - 1;

				CrossElementFieldListManager.ActiveElementID = elementId;
				// AddNew reports where the row was placed, and the cursor is moved there.
				int position = AddNew();
				Position = position;
			}
		}

		public int BatchAddNew(int elementId)
		{
			if (elementId>-1)
			{
				CrossElementFieldListManager.ActiveElementID = elementId;
				if ((Count == 0) && (Position >= Count))
					Position = Count - 1;
				return CollectionAddNew();
			}
			// Returns -1 without adding anything when elementId is negative.
			return -1;
		}
		/// <summary>
		/// Implemented by subclasses to add a row carrying its demand, pattern and unit demand
		/// values.
		/// </summary>
		public abstract void BatchAddNew(int elementID, double demand, int patternID, double unitDemand, int unitDemandID);

		#endregion editing methods

		public override string GetRowLabelAt(int aintIndex)
		{
			// Row headers are 1-based, so index 0 shows as "1"; the invariant culture keeps the
			// digits the same in every locale.
			return (aintIndex + 1).ToString(CultureInfo.InvariantCulture);
		}

		public override bool IsSelectable(IFieldDefinition fieldDefinition)
		{
			// These three names are always selectable; any other definition is selectable only
			// when a supported field of the same name implements ISelectableField, and is not
			// selectable when no such field exists.
			if (fieldDefinition.Name == "ElementID")
				return true;
			if (fieldDefinition.Name == "Label")
				return true;
			if (fieldDefinition.Name == "Physical_Zone")
				return true;

			foreach (IField field in ListManager.SupportedFields())
			{
				if (field.Name == fieldDefinition.Name)
					return field is ISelectableField;
			}
			return false;
		}

		#region statistics functions
		public double[] GetStatistics(StatisticType[] statTypes, IDomainFieldDefinition domainFieldDefintion)
		{
			FilterContextCollection contextCollection = new FilterContextCollection();
			// Restricts statistics to the rows now in ElementIndices, so active selection or query
			// filters shape the result.
			contextCollection.IdsToFilter = ElementIndices;
			return domainFieldDefintion.GetStatistics(statTypes, ElementTypeID, contextCollection);
		}

		#endregion statistics functions

		private Syrofen.Water.Forms.Application.WaterEditorFormModelFactory WaterEditorFormModelFactory
		{
			get
			{
				// Both casts throw InvalidCastException if ApplicationModel is not a
				// GraphicalApplicationModel or its factory is not a WaterEditorFormModelFactory;
				// only EditPatterns uses this, on the path without a parent form.
				return (Syrofen.Water.Forms.Application.WaterEditorFormModelFactory)( (Syrofen.Drawing.Control.Application.GraphicalApplicationModel)this.ApplicationModel).EditorFormModelFactory;
			}
		}
		#region CrossElement data
		protected IField IdField
		{
			get
			{
				// Fetched once and cached; it maps a row id to the id of the element that owns the
				// demand.
				if (m_idfield==null)
				{
					m_idfield = CrossElementFieldListManager.Field( "ElementID" );
				}
				return m_idfield;
			}
		}

		protected IField DemandNodeLabelField
		{
			get
			{
				if (m_demandNodeLabelField == null)
				{
					m_demandNodeLabelField = DemandNodeManager.ModelingElementField( "Label" );
				}
				return m_demandNodeLabelField;
			}
		}

		/// <summary>
		/// Returns the pressure zone list. Called from delegate on initialization.
		/// </summary>
		protected IList GetZoneList(IFieldDefinition fd, int id)
		{
			// The wrapper adds a none entry with value -1, the same value GetZoneID returns when
			// no valid zone is set.
			IModelingElementManager pressureZoneManager =  DemandNodeManager.DomainDataSet.SupportElementManager((int)SupportElementType.ZoneElementManager);
			ModelingElementManagerWrapper wrapper = new ModelingElementManagerWrapper(pressureZoneManager, true, new DictionaryEntryEx( TextManager.Current[ "noneWithBrackets" ], -1 ), ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat );
			return wrapper.AvailableChoices(fd,id);
		}
		/// <summary>
		/// Returns the index for pressure zone
		/// </summary>
		protected object GetZoneID(IFieldDefinition fd, int id)
		{
			if (id>-1)
			{
				// Here id is a row position; the owning element's zone reference is returned only
				// when it is a positive int naming an existing zone, so an unset or deleted zone
				// shows as the none entry.
				object key = ZoneReferenceField.GetValue((int)IdField.GetValue(ElementIdAt(id)));

				if (key is int && (int)key>0)
				{
					IModelingElementManager pressureZoneManager =  DemandNodeManager.DomainDataSet.SupportElementManager((int)SupportElementType.ZoneElementManager);
					if (pressureZoneManager.Exists((int)key))
						return (int)key;
				}
			}
			return -1;
		}

		protected override FieldCollection CustomSupportedFields
		{
			get {
				// Exposes the owning element id, the demand node label and the zone as extra
				// columns beside the list manager's own fields.
				return
					new FieldCollection(new IField[] {
						IdField,
						DemandNodeLabelField,
						ZoneField});
			}
		}



		protected IField ZoneField
		{
			get
			{
				if (m_fieldZone==null)
				{
					m_fieldZone = DemandNodeManager.DomainElementField( "Physical_Zone" , "Physical" );
				}
				return m_fieldZone;
			}
		}

		private Syrofen.Domain.ModelingObjects.ReferenceField m_fieldZoneReference;

		protected ReferenceField ZoneReferenceField
		{
			get
			{
				if( m_fieldZoneReference == null )
				{
					// Built once around ZoneField; the as cast yields null if ZoneField is not an
					// IEditField.
					m_fieldZoneReference = new ReferenceField( ZoneField as IEditField );
				}
				return m_fieldZoneReference;
			}
		}

		protected ICrossElementFieldListManager CrossElementFieldListManager
		{
			get
			{
				// Null when the collection field list manager does not implement
				// ICrossElementFieldListManager; deleting, adding and the ElementID lookup all go
				// through this property.
				return this.CollectionFieldListManager as ICrossElementFieldListManager;
			}
		}

		private IField m_fieldZone;

		#endregion

		#region Collection fields
		protected IDomainElementManager DemandNodeManager
		{
			get
			{
				return m_demandNodeManager;
			}
		}

		protected IApplicationModel ApplicationModel
		{
			get
			{
				return m_applicationModel;
			}
		}

		protected Syrofen.Framework.Application.IParentFormUIModel ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel;
			}
		}

		#endregion

		#region Filtering
		protected override FilterContextCollection NewFilterContextCollection()
		{
			FilterContextCollection filterContexts= base.NewFilterContextCollection();
			// Mirrors SortAndFilterElementIndicesImpl so contexts built elsewhere carry the same
			// selection filter.
			if ( this.FilteredOnSelection || this.FilteredOnQuery )
				filterContexts.IdsToFilter = this.SelectionIds;
			return filterContexts;
		}
		
		/// <summary>
		/// This function is used to filter element according to the
		/// selection on the drawing.
		/// </summary>
		/// <remarks>This method simply calls <see cref="FilterOnSelection(HmIDCollection ids, bool filteredByQuery)">FilterOnSelection</see>
		/// with the filteredByQuery parameter defaulting to false.</remarks>
		/// <param name="ids">Element Ids</param>
		public bool FilterOnSelection(HmIDCollection ids)
		{
			return FilterOnSelection(ids, false);
		}

		/// <summary>
		/// This function is used to filter element according to the
		/// selection/query criteria on the drawing/database.
		/// </summary>
		/// <param name="ids">Element Ids</param>
		/// <param name="filteredByQuery">Set true if the ids are the result of a query, as opposed to normal selection.
		/// This allows the query filter to remain in effect when the selection filter is cleared.</param>
		public bool FilterOnSelection(HmIDCollection ids, bool filteredByQuery)
		{
			bool fSuccess = true;
			// A null sort context is replaced by an empty array before filtering.
			if (SortContext == null)
				SortContext = new TableEditorSortContext[0];

			SelectionIds = ids;
			try 
			{
				// Only the flag for this kind of filter is raised; the other keeps its value.
				if ( !filteredByQuery )
					FilteredOnSelection = true;
				else
					FilteredOnQuery = true;

				// An empty selection shows no rows: the empty collection becomes the indices and
				// the position is reset, skipping the sort and filter pass.
				if ( FilteredOnSelection && ids.Count == 0 )
				{
					SetElementIndices( ids );
					InitializePosition();
				}
				else
				{
					SetElementIndices((HmIDCollection)SortAndFilterElementIndicesImpl(NewSortContextCollection(), NewFilterContextCollection()));
				}

			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "FilterOnSelection", e );

				// error encountered, cancel the selection
				MessageBoxLibrary.ShowWarning( ApplicationModel.UserInterface.OwnerWindow, e.Message, ApplicationModel.Description.Label);
				// On failure both filters and the ids are cleared and the rows rebuilt without
				// them, so the table falls back to showing everything.
				fSuccess = false;
				SelectionIds= null;
				FilteredOnSelection = false;
				FilteredOnQuery = false;
				SetElementIndices((HmIDCollection)SortAndFilterElementIndicesImpl( NewSortContextCollection(), NewFilterContextCollection()));
			}

			// Raised on success and failure alike so listeners redraw; the empty list names no
			// particular row.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, new ArrayList()));
			return fSuccess;
		}




		#endregion

		#region Patterns
		protected IList HandleGetPatternList(IFieldDefinition afd, int aintId)
		{
			// Built on first request and reused afterwards, so later calls return that first list
			// whatever afd and aintId are. It lists every pattern whose category is not
			// CodeDefault, plus a FixedPattern entry with value 0, formatted with the current
			// project's identifier format.
			if (m_patterns == null) 
			{
				IDomainDataSet dataSet = ((ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet;

				IField patternCategoryField = dataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SupportElementField("PatternCategory");
				IFilterContext patternFilterContext = new FilterContext(patternCategoryField,
					ComparisonOperator.NotEqualTo, (int)Syrofen.Domain.LibraryObjects.PatternCategoryEnum.CodeDefault);
				FilterContextCollection filterContextCollection = new FilterContextCollection(new IFilterContext[] {patternFilterContext});
				HmIDCollection patternIds = (HmIDCollection)dataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager).SelectElementIDs(new SortContextCollection(), filterContextCollection);

				IField labelField = dataSet.FieldManager.ModelingElementField( "Label", ModelingElementType.SupportElement, (int)SupportElementType.IdahoPatternElementManager );
				m_patterns = new ModelingElementManagerWrapper(patternIds, dataSet.SupportElementManager((int)SupportElementType.IdahoPatternElementManager),
					true, new DictionaryEntryEx( TextManager.Current[ "FixedPattern" ], 0 ,DictionaryEntryExStringType.Key), (ApplicationModel as IDomainApplicationModel).ProjectManager.CurrentProject.Options.ElementIdentifierFormat ).AvailableChoices(afd, aintId);
			}

			return m_patterns;
		}


		protected void EditPatterns()
		{
			// With a parent form the edit goes through its EditPattern command; otherwise a modal
			// pattern editor opens over the owner window.
			if (ParentFormUIModel!=null)
			{
				ParentFormUIModel.ExecuteCommand( CommandType.EditPattern );
			}
			else
			{
				PatternEditorFormModel feditModel = this.WaterEditorFormModelFactory.NewPatternEditorFormModel();
				PatternEditorForm prompt = new PatternEditorForm( feditModel );
				FormLibrary.ShowDialog(prompt, ApplicationModel.UserInterface.OwnerWindow, true );
				
			}
			// The cache is dropped after either path so the next choice request reads the patterns
			// as edited.
			m_patterns = null;
		}

		#endregion patterns
		#endregion methods
	}
}
