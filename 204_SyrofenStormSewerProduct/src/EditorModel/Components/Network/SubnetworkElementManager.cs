/*
 * Holds the project's disconnected-subnetwork rows as a list-based element manager and exposes
 * them through several list interfaces, most of which forward to the base class. NewElement makes
 * each new row a SubnetworkElement with the next id from GetNextID. The column set, Label and
 * NumOfLinks, is built by InitializeSupportedFields or on first call to
 * IListManager.SupportedFields. Sorting and filtering in SelectElementIDs work on row positions
 * 0..Count-1, not on element ids.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Network
{
	/// <summary>
	/// The project's list of disconnected subnetworks (filled by the subnetworks viewer's search)
	/// and whether their colour coding and flow arrows are shown. Its first two supported fields
	/// are Label and NumOfLinks, the list view's columns. The viewer's list model sorts it as an
	/// ISelectableManager (its rows are list positions).
	/// </summary>
	public class SubnetworkElementManager : ElementListManagerBase, IObjectListManager, IDisconnectedElementManager, IListManager, ISelectableManager
	{
		public SubnetworkElementManager(object applicationModel) : base(1)
		{
		}

		public bool CorlorCodingIsShown { get; set; }
		public bool FlowArrowIsShown { get; set; }

		public void DeleteAllElements()
		{
			Elements().Clear();
		}

		protected override void InitializeNewElement(int position)
		{
		}

		protected override IElementListManagerElement NewElement()
		{
			return new SubnetworkElement(GetNextID(), this);
		}

		protected override void InitializeSupportedFields()
		{
			// Clears the base's field list and then builds a fresh collection, which replaces
			// m_supportedFields as well.
			SupportedFields().Clear();
			InitializeFieldCollection();
		}

		private void InitializeFieldCollection()
		{
			m_fieldCollection = new FieldCollection();
			m_fieldCollection.Add(new ObjectListAttributeModel(NewAttributeDefinition("Label", typeof(string), string.Empty), this, "Label"));
			m_fieldCollection.Add(new ObjectListAttributeModel(NewAttributeDefinition("NumOfLinks", typeof(int), 0), this, "NumOfLinks"));
			// The private field and the base's supported-field slot now refer to the same
			// collection, so IListManager.SupportedFields and the base report the same columns.
			m_supportedFields = m_fieldCollection;
		}

		private IAttributeDefinition NewAttributeDefinition(string name, Type type, object defaultValue)
		{
			// The attribute name doubles as the display label. Unit None and the None choice
			// validater leave the values plain and unrestricted.
			return new DisconnectedAttributeDefinition(name, type, string.Empty, Syrofen.Support.Units.Unit.None,
				Framework.Support.ChoiceValidaterFactory.Current.None(),
				name,
				TextManager.Current["category_general"],
				null,
				defaultValue);
		}

		#region IObjectListManager Members

		IList IObjectListManager.Elements()
		{
			return Elements();
		}

		#endregion

		#region IDisconnectedElementManager Members

		object IDisconnectedElementManager.Add(object[] aarrayArgs)
		{
			// The arguments are ignored. One row is added, and the value Add returns is passed to
			// ElementAt to get the new row back.
			return ElementAt(Add());
		}

		public int Commit()
		{
			// Nothing is written anywhere, so the call has no effect and reports 0.
			return 0;
		}

		public Type ElementType
		{
			get { return typeof(SubnetworkElement); }
		}

		#endregion

		#region IListManager Members

		int IListManager.Count
		{
			get { return Count; }
		}

		void IListManager.Delete(int id)
		{
			Delete(id);
		}

		FieldCollection IListManager.SupportedFields()
		{
			// Covers a call made before InitializeSupportedFields has run.
			if (m_fieldCollection == null)
				InitializeFieldCollection();
			return m_fieldCollection;
		}

		int IListManager.Add()
		{
			return Add();
		}

		#endregion

		#region ISelectableManager Members

		public IHmIDDelayedCollection SelectElementIDs(SortContextCollection sortContextCollection, FilterContextCollection filterContextCollection)
		{
			// The list model's sort and filter, over the rows' positions (as 146's list managers select them).
			filterContextCollection.IdsToFilter = filterContextCollection.IdsToFilter ?? AllPositions();
			// The passed filter collection is changed in place. A null IdsToFilter becomes every
			// position, so an empty filter selects all rows.
			return new FilterSortLibrary().SelectElementIDsWithDataView(filterContextCollection, sortContextCollection);
		}

		public void Validate(FilterContextCollection filterContextCollection)
		{
		}

		public IFieldCollectionDataReader GetDataReader(string queryName, FieldTypeCollection fields, IDictionary parametersMap)
		{
			// No query is supported, so every call throws whatever the query name is.
			throw new NotSupportedException();
		}

		private HmIDCollection AllPositions()
		{
			// For 3 rows this returns {0, 1, 2}. The capacity equals the count, so the collection
			// need not grow.
			HmIDCollection positions = new HmIDCollection(Count);
			for (int i = 0; i < Count; i++)
				positions.Add(i);
			return positions;
		}

		#endregion

		private FieldCollection m_fieldCollection;
	}
}
