/*
 * Gives, for one element type, the number of points in one inflow hydrograph of an element.
 * GetValue reads the element ID and hydrograph index for a row through the two fields passed in.
 * It looks up that element type's inflow list field and then the hydrograph field for the element
 * and index pair. It returns the count of that field's list manager. Both lookups are kept in
 * lazily created maps that are never cleared, so later calls reuse them. Bulk reads and every
 * write throw NotSupportedException, and Notes, Label and Category ignore any value set.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// This class is only responsible for maintaining the count of hydrographs that exist on an
	/// element of a given element type.
	/// </summary>
	public class InflowHydrographCrossElementCountField : IField
	{
		public InflowHydrographCrossElementCountField(IDomainDataSet domainDataSet, IField idField, IField itemIDField, IField hydrographIndexField, int elementTypeID)
		{
			m_domainDataSet = domainDataSet;
			m_fieldID = idField;
			m_fieldItemID = itemIDField;
			m_fieldHydrographIndex = hydrographIndexField;
			m_intElementTypeID = elementTypeID;
		}
		// IField interface
		public object GetValue(int id)
		{
			// This lookup runs before the index test, so the inflow list field is resolved and
			// cached even when the result will be the default.
			IInflowListCollectionField inflowListCollectionField = GetInflowListCollectionFieldFor(ElementTypeID);
			int elementID = (int) IDField.GetValue(id);
			int hydrographIndex = (int) HydrographIndexField.GetValue(id);

			// Any index below zero means the row has no hydrograph and gives DefaultValue, 0. For
			// example, index -1 returns 0, and index 2 on element 12 returns the number of points
			// in that hydrograph.
			if (hydrographIndex > -1)
			{
				Pair elementIDIndexPair = new Pair(elementID, hydrographIndex);
				// The map is keyed by the element and index pair, so each hydrograph field is
				// fetched from the inflow list only once.
				if (!HydrographListMap.Contains(elementIDIndexPair))
				{
					IInflowHydrographListCollectionField hydrographListCollectionField = inflowListCollectionField.GetHydrographFieldFor(elementID, hydrographIndex);
					HydrographListMap[elementIDIndexPair] = hydrographListCollectionField;
				}

				IField field = (IField) HydrographListMap[elementIDIndexPair];
				// The hydrograph field is read with the element ID, not the row id passed to
				// GetValue. Its value is cast to a list manager, and that manager's Count is the
				// result.
				ICollectionFieldListManager managerList = (ICollectionFieldListManager)field.GetValue(elementID);
				
				return managerList.Count;
			}
			else
			{
				return DefaultValue;
			}
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			throw new NotSupportedException("GetValues not supported.");
		}
		public IDictionary GetValues()
		{
			throw new NotSupportedException("GetValues not supported.");
		}
		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new NotSupportedException("SetValues not supported.");
		}
		public int Id		
		{	
			get 
			{
				return 0;
			}
		}
		public string Notes
		{
			get 
			{
				return string.Empty;
			}
			set 
			{
			}
		}
		public string Name
		{
			get 
			{
				return "InflowHydrographListCount";
			}
		}
		public FieldDataType FieldDataType
		{
			get 
			{
				return FieldDataType.Integer;
			}
		}
		public string Label
		{
			get 
			{
				// The label is the text that TextManager.Current holds for the fixed Name
				// "InflowHydrographListCount".
				return TextManager.Current[this.Name];
			}
			set 
			{ 
			}
		}
		public string Category
		{
			get 
			{
				return string.Empty;
			}
			set 
			{ 
			}
		}
		public object DefaultValue
		{
			get 
			{
				return 0;
			}
		}

		#region Data Member Attributes
		private int m_intElementTypeID;

		// Fields
		private IDomainDataSet m_domainDataSet;
		private IField m_fieldID;
		private IField m_fieldItemID;
		private IField m_fieldHydrographIndex;
				
		// Field Maps
		private IHmIDToObjectDictionary m_mapInflowListCollection;
		private IDictionary m_mapHydrographCollection;
		#endregion

		#region Implementation
		protected virtual string HydrographFieldName
		{
			get
			{
				return "InflowHydrographList";
			}
		}
		protected virtual int HydrographTypeValue
		{
			get 
			{
				return 1;
			}
		}
		protected virtual string InflowTypeFieldName
		{
			get
			{
				return "InflowType";
			}
		}
		/// <summary>
		/// This name and the alternative name on the next member are passed together to
		/// DomainElementField. A subclass can override them to count the items of another list.
		/// </summary>
		protected virtual string InflowListName {
			get	{
				return "InflowList";
			}
		}
		protected virtual string InflowListAlternativeName {
			get	{
				return "DryLoad";
			}
		}
		private IInflowListCollectionField GetInflowListCollectionFieldFor(int elementTypeID)
		{
			if (!InflowListMap.Contains(elementTypeID))
			{

				// The first request for an element type asks the data set for that type's manager.
				// Later requests use the cached field.
				IDomainElementManager manager = DomainDataSet.DomainElementManager(elementTypeID);
				InflowListMap[elementTypeID] = manager.DomainElementField(InflowListName,InflowListAlternativeName);
			}
			// The field that the manager returns must implement IInflowListCollectionField, or
			// this cast throws.
			return (IInflowListCollectionField)InflowListMap[elementTypeID];
		}
		// Members as properties

		private IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}
		private IField IDField
		{
			get
			{
				return m_fieldID;
			}
		}
		private IField ItemIDField
		{
			get
			{
				return m_fieldItemID;
			}
		}
		private IField HydrographIndexField
		{
			get
			{
				return m_fieldHydrographIndex;
			}
		}
		private IHmIDToObjectDictionary InflowListMap
		{
			get
			{
				if (m_mapInflowListCollection == null)
					m_mapInflowListCollection = new HmIDToObjectHashtable(15);
				return m_mapInflowListCollection;
			}
		}
		private IDictionary HydrographListMap
		{
			get
			{
				if (m_mapHydrographCollection == null)
					m_mapHydrographCollection = new Hashtable();
				return m_mapHydrographCollection;
			}
		}
		private int ElementTypeID
		{
			get 
			{
				return m_intElementTypeID;
			}
		}
		#endregion
	}
}
