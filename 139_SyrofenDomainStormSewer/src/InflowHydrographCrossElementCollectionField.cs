/*
 * Exposes, for each row of a cross-element inflow list, the hydrograph list that belongs to that
 * row's element and hydrograph index. GetValue and SetValue read the element ID and hydrograph
 * index from the row through the two injected fields. They then fetch the inflow-list field of the
 * configured element type from the domain data set and ask it for the matching hydrograph field.
 * Both lookups are cached in lazily created dictionaries that this object holds for its lifetime.
 * Reads are forwarded to the cached field with the element ID; writes go through its IEditField
 * side. Bulk GetValues and SetValues throw NotSupportedException.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowHydrographCrossElementCollectionField.
	/// </summary>
	public class InflowHydrographCrossElementCollectionField : ICollectionField, IEditField
	{
		#region Private Data Members

		/// <summary>
		/// Domain Elements DataSet
		/// </summary>
		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Field on the cross-element list whose value for a row ID is the owning element's ID;
		/// GetValue and SetValue cast that value to int.
		/// </summary>
		private Syrofen.Support.Support.IField m_fieldID;
		private Syrofen.Support.Support.IField m_fieldItemID;
		/// <summary>
		/// Gives each row's hydrograph index; GetValue treats any value below zero as a row with no
		/// hydrograph and returns DefaultValue.
		/// </summary>
		private Syrofen.Support.Support.IField m_fieldHydrographIndex;
		private int m_intElementTypeID;
		/// <summary>
		/// Cache from element type ID to that type's inflow-list collection field, filled by
		/// GetInflowListCollectionFieldFor and created on first use through InflowListMap.
		/// </summary>
		private IHmIDToObjectDictionary m_mapInflowListCollection;
		/// <summary>
		/// Cache of per-hydrograph fields keyed by a Pair of element ID and hydrograph index,
		/// created on first use through HydrographListMap.
		/// </summary>
		private IDictionary m_mapHydrographCollection;

		#endregion

		#region Constructor

		/// <summary>
		/// This constructor determines the elementTypeId which holds the InflowHydrographList.
		/// </summary>
		public InflowHydrographCrossElementCollectionField(
			IDomainDataSet domainDataSet, Syrofen.Support.Support.IField idField, Syrofen.Support.Support.IField itemIDField,
			Syrofen.Support.Support.IField hydrographIndexField, int elementTypeID)
		{
			m_domainDataSet = domainDataSet;

			m_fieldID = idField;
			m_fieldItemID = itemIDField;
			m_fieldHydrographIndex = hydrographIndexField;
			m_intElementTypeID = elementTypeID;
		}

		#endregion

		#region IField Members
		/// <summary>
		/// The id is a row ID of the cross-element list, not an element ID. For example, a row
		/// whose ElementID is 42 and whose hydrograph index is 3 is stored under the key Pair(42,
		/// 3), and the value comes from that hydrograph field's GetValue(42). The inflow-list field
		/// is resolved before the index test, so even rows without a hydrograph cause a lookup of
		/// the element manager.
		/// </summary>
		public object GetValue(int id)
		{
			IInflowListCollectionField inflowListCollectionField = GetInflowListCollectionFieldFor(ElementTypeID);
			
			int intElementID = ((int)IDField.GetValue(id));
			int intHydrographIndex = ((int)HydrographIndexField.GetValue(id));
			if (intHydrographIndex > -1)
			{
				Pair pairIDs = new Pair(intElementID, intHydrographIndex);
				// A hydrograph field is requested from the inflow-list field only the first time a
				// pair is seen; later reads of the same element and index reuse it.
				if (HydrographListMap.Contains(pairIDs) == false)
				{
					IInflowHydrographListCollectionField hydrographListCollectionField = 
						inflowListCollectionField.GetHydrographFieldFor(intElementID, intHydrographIndex);
					HydrographListMap[pairIDs] = hydrographListCollectionField;
				}
				return ((IField)HydrographListMap[pairIDs]).GetValue(intElementID);
			}
			// Returns an empty list manager rather than null, so callers can always treat the
			// result as a collection.
			return DefaultValue;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException("GetValues not supported.");
		}

		public IDictionary GetValues()
		{
			throw new NotSupportedException("GetValues not supported.");
		}
		#endregion

		#region IField Members


		public void SetValues(Syrofen.Support.Support.SetValuesOperation operation, object value)
		{
			throw new NotSupportedException("SetValues not supported.");
		}

		#endregion

		#region IField Members

		/// <summary>
		/// Follows the same row-to-pair lookup and caching as GetValue, with no negative-index
		/// branch. The write goes through the cached field's IEditField interface and is keyed by
		/// the element ID read from the row, not by the row ID.
		/// </summary>
		public void SetValue(int id, object value)
		{
			IInflowListCollectionField inflowListCollectionField = GetInflowListCollectionFieldFor(ElementTypeID);
			int elementID = ((int)IDField.GetValue(id));
			int intHydrographIndex = ((int)HydrographIndexField.GetValue(id));
			Pair pairIDs = new Pair(elementID, intHydrographIndex);
			if (HydrographListMap.Contains(pairIDs) == false)
			{
				IInflowHydrographListCollectionField hydrographListCollectionField = 
					inflowListCollectionField.GetHydrographFieldFor(elementID, intHydrographIndex);
				HydrographListMap[pairIDs] = hydrographListCollectionField;
			}
			((IEditField)HydrographListMap[pairIDs]).SetValue(elementID, value);
		}

		/// <summary>
		/// The arguments -1, -1 ask for a hydrograph field that is not tied to any element, and
		/// that field is used only to produce an empty list manager.
		/// </summary>
		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			IInflowListCollectionField inflowListCollectionField = GetInflowListCollectionFieldFor(ElementTypeID);
			return inflowListCollectionField.GetHydrographFieldFor(-1, -1).GetEmptyCollectionFieldListManager();
		}

		#endregion

		#region IReadOnlyField Members

		public int Id
		{
			get { return 0; }
		}

		public string Notes
		{
			get
			{
				return String.Empty;
			}
			set
			{
			}
		}

		public string Name
		{
			get { return "InflowHydrographList"; }
		}

		public Syrofen.Support.Support.FieldDataType FieldDataType
		{
			get { return Syrofen.Support.Support.FieldDataType.Collection; }
		}

		public string Label
		{
			// The label is the text found under Name in TextManager.Current.
			get { return Syrofen.Support.Support.TextManager.Current[Name]; }
			set
			{
			}
		}

		public string Category
		{
			get
			{
				return String.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// Computed on each read through GetEmptyCollectionFieldListManager, so reading it also
		/// resolves and caches the inflow-list field.
		/// </summary>
		public object DefaultValue
		{
			get
			{
				return GetEmptyCollectionFieldListManager();
			}
		}

		#endregion
		#region Virtual Properties

		/// <summary>
		/// property HydrographFieldName
		/// </summary>
		protected virtual string HydrographFieldName
		{
			get { return "InflowHydrographList"; }
		}

		/// <summary>
		/// property HydrographTypeValue
		/// </summary>
		protected virtual int HydrographTypeValue
		{
			get { return ((int)InflowTypeEnum.HydrographLoadType); }
		}

		/// <summary>
		/// property InflowTypeFieldName
		/// </summary>
		protected virtual string InflowTypeFieldName
		{
			get { return "InflowType"; }
		}

		/// <summary>
		/// property InflowListName
		/// </summary>
		protected virtual string InflowListName
		{
			get { return "InflowList"; }
		}

		/// <summary>
		/// property InflowListAlternativeName
		/// </summary>
		protected virtual string InflowListAlternativeName
		{
			get { return "InfiltrationAndInflow"; }
		}
		#endregion


		/// <summary>
		/// The field is looked up on the element type's manager by InflowListName, with
		/// InflowListAlternativeName also passed. It is stored per element type and cast to
		/// IInflowListCollectionField on each return.
		/// </summary>
		private IInflowListCollectionField GetInflowListCollectionFieldFor(int elementTypeID)
		{
			if (InflowListMap.Contains(elementTypeID) == false)
			{
				IDomainElementManager elementManager = DomainDataSet.DomainElementManager(elementTypeID);
				InflowListMap[elementTypeID] = elementManager.DomainElementField(InflowListName, InflowListAlternativeName);
			}
			return (IInflowListCollectionField)InflowListMap[elementTypeID];
		}


		#region Private Properties

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}
		private Syrofen.Support.Support.IField IDField
		{
			get { return m_fieldID; }
		}

		private Syrofen.Support.Support.IField ItemIDField
		{
			get { return m_fieldItemID; }
		}

		private Syrofen.Support.Support.IField HydrographIndexField
		{
			get { return m_fieldHydrographIndex; }
		}

		private IHmIDToObjectDictionary InflowListMap
		{
			get
			{
				// Created on first access, so a field that is never read allocates no dictionary.
				if (m_mapInflowListCollection == null)
				{
					m_mapInflowListCollection = new HmIDToObjectHashtable(15);
				}
				return m_mapInflowListCollection;
			}
		}
		private IDictionary HydrographListMap
		{
			get
			{
				if (m_mapHydrographCollection == null)
				{
					m_mapHydrographCollection = new Hashtable();
				}
				return m_mapHydrographCollection;
			}
		}
		private int ElementTypeID
		{
			get { return m_intElementTypeID; }
		}


		#endregion

	}
}
