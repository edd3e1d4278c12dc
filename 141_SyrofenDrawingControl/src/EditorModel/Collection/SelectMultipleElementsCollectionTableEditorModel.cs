/*
 * Holds a list of domain element IDs in a collection field and shows them as a table with a label
 * column and, unless reporting, an ID column. Rows live in the collection field list manager under
 * the field named by the event args' ElementIdFieldName. ReplaceRange clears every row, appends
 * one row per ID, then raises a single reset notification. Labels are looked up in the current
 * project's domain data set, which is fetched once and cached. Rows cannot be added through the
 * table; removal is on by default and can be switched off with SetAllowRemove.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.EditorModel.Collection
{
	/// <summary>
	/// Event args for <see cref="SelectMultipleElementsCollectionTableEditorModel"/>.
	/// </summary>
	public class SelectMultipleElementsCollectionEventArgs : CollectionEventArgs
	{
		string m_elementIdFieldName;
		
		public SelectMultipleElementsCollectionEventArgs(IApplicationModel applicationModel, string elementIdFieldName) : this(applicationModel, elementIdFieldName, false) { }

		public SelectMultipleElementsCollectionEventArgs(IApplicationModel applicationModel, string elementIdFieldName, bool isReporting) : base(applicationModel) 
		{
			m_elementIdFieldName = elementIdFieldName;
			// Read by InitializeColumnDefinitions, which leaves out the ElementID column when this
			// is true.
			IsReporting = isReporting;
		}

		public string ElementIdFieldName{
			get { return m_elementIdFieldName; }
		}

		/// <summary>
		/// True if this event was raised for reporting.
		/// </summary>
		public bool IsReporting {
			get; private set;
		}

	}

	/// <summary>
	/// Summary description for SelectMultipleElementsCollectionTableEditorModel.
	/// </summary>
	public class SelectMultipleElementsCollectionTableEditorModel : CollectionElementTableEditorModelBase {

		/// <summary>
		/// Filled on the first read of CurrentDomainDataSet and kept for the life of this model.
		/// </summary>
		private IDomainDataSet m_domainDataSet = null;
		bool m_allowRemove = false;

		#region Constructors

		public SelectMultipleElementsCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments) { 
			// Rows can be removed by default; SetAllowRemove changes this and AllowRemove reports
			// the current value.
			m_allowRemove = true;
		}
		#endregion

		#region Methods

		public void SetAllowRemove(bool allowRemove) {
			m_allowRemove = allowRemove;
		}

		/// <summary>
		/// Internal access to the fields used to determine the label for the given element ID.
		/// </summary>
		/// <param name="id">The ID of the element for which we want a label.</param>
		internal string GetLabelForDomainElementID(int id)
		{
			// Three outcomes: empty text when the data set offers no search, the deleted-element
			// notice when the ID is not in the data set or the lookup throws
			// IndexOutOfRangeException, and otherwise the element's own label.
			string message = string.Empty;
			
			IDomainDataSetSearch domainDataSetSearch = CurrentDomainDataSetSearch;

			if(domainDataSetSearch == null)
				return message;

			// Set before the lookup so that an ID that no longer exists falls through to this
			// text.
			message = TextManager.Current["userNotificationElementDeleted"];
			
			try
			{
				if(CurrentDomainDataSet.Exists(id))
					message = domainDataSetSearch.GetLabelForDomainElementID(id);
			}
			catch(System.IndexOutOfRangeException)
			{
				message = TextManager.Current["userNotificationElementDeleted"];
			}

			return message;
		}

		/// <summary>
		/// Flattens a selection set so every ID of every item becomes its own row in item order;
		/// items holding {4, 7} and {9} give rows 0, 1, 2 with IDs 4, 7, 9, and duplicates across
		/// items are kept.
		/// </summary>
		public void ReplaceRange(SelectionSetItemCollection ids)
		{
			// Existing rows are dropped first, so afterwards the table holds only the given IDs.
			RemoveAll();
			int newPosition = 0;
			for (int j = 0; j < ids.Count; j++)
			{
				HmIDCollection itemHmIDCollection = ids[j].Ids;
				for (int i = 0; i < itemHmIDCollection.Count; i++)
				{
					newPosition = AddNew();
					ElementIDField.SetValue(newPosition, itemHmIDCollection[i]);
				}
			}
			// One ItemsReset notification after all rows are written rather than one per row; the
			// empty list carries no individual changed items.
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void ReplaceRange(HmIDCollection ids) {
			RemoveAll();
			int newPosition = 0;
			for (int i = 0; i < ids.Count; i++)
			{
				newPosition = AddNew();
				ElementIDField.SetValue(newPosition, ids[i]);
			}
			this.OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void RemoveAll() {
			// Gathers every current index 0..Count-1 and removes them in one RemoveIndices call;
			// with no rows the list is simply empty.
			IList indexes = new ArrayList(this.Count);

			for(int i = 0; i < this.Count; i++)
				indexes.Add(i);

			RemoveIndices(indexes);
		}
		#endregion

		#region Properties

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowRemove {
			get { return m_allowRemove; }
		}

		/// <summary>
		/// Reads the stored values by position and keeps only boxed ints, so unset positions are
		/// skipped and the result can be shorter than the row count.
		/// </summary>
		public HmIDCollection CurrentIDCollection {
			get
			{
				HmIDCollection results = new HmIDCollection(this.Count);

				IDictionary idDictionary = ElementIDField.GetValues();

				for(int position = 0; position < CollectionFieldListManager.Count; position++)
				{
					if(idDictionary[position] is int)
						results.Add((int)idDictionary[position]);
				}

				return results;
			}
		}

		/// <summary>
		/// Precondition: the position must hold an int, since unboxing an empty or non-int value
		/// throws.
		/// </summary>
		public int GetElementIdAt(int position) {
			return (int)ElementIDField.GetValue(position);
		}
		#endregion

		#region CollectionElementTableEditorModelBase Overrides
		protected override void InitializeColumnDefinitions()
		{
			// Label (width 15) is always shown; ElementID (width 12) only outside reporting.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
			if (!SelectMultipleElementsCollectionArguments.IsReporting)
			{
				ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 12));
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			// The element ID field is wrapped in a ReferenceField before becoming a domain field
			// definition; all three definitions added here are marked read-only.
			field = new ReferenceField(CollectionFieldListManager.Field(SelectMultipleElementsCollectionArguments.ElementIdFieldName) as IEditField);
			FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			FieldDefinitions.Add(new SelectMultipleElementsCollectionLabelFieldDefinition(this));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

			FieldDefinitions.Add(new SelectMultipleElementsCollectionIDFieldDefinition(this));
			((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
		}

		protected string ElementIDFieldName
		{
			get { return SelectMultipleElementsCollectionArguments.ElementIdFieldName; }
		}

		protected IEditField ElementIDField
		{
			get
			{
				// Builds a fresh ReferenceField wrapper on every read around the field looked up
				// by ElementIDFieldName.
				return new ReferenceField((IEditField) CollectionFieldListManager.Field(ElementIDFieldName));
			}
		}

		protected SelectMultipleElementsCollectionEventArgs SelectMultipleElementsCollectionArguments
		{
			get {
				// Null when the construction args are another CollectionEventArgs type; field and
				// column setup dereference it, so these args are required.
				return CollectionArguments as SelectMultipleElementsCollectionEventArgs;
			}
		}

		IDomainDataSet CurrentDomainDataSet
		{
			get
			{
				if(m_domainDataSet == null)
				{
					// Assumes the application model is an IDomainApplicationModel whose current
					// project is an IDomainProject.
					IDomainProject projectDomain = DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
					m_domainDataSet = projectDomain.DomainDataSet;
				}
				return m_domainDataSet;
			}
		}

		IDomainDataSetSearch CurrentDomainDataSetSearch
		{
			get
			{
				// Null when the data set does not implement IDomainDataSetSearch, which makes
				// GetLabelForDomainElementID return empty text.
				return CurrentDomainDataSet as IDomainDataSetSearch;
			}
		}

		IDomainApplicationModel DomainApplicationModel
		{
			get
			{
				return CollectionArguments.ApplicationModel as IDomainApplicationModel;
			}
		}
		#endregion
	}
}
