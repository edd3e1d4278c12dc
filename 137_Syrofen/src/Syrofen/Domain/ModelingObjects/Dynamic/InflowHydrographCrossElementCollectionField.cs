using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Presents each collection item's inflow hydrograph list as a single editable field, reaching
	/// into the inflow list field of the element type given in the constructor.
	/// </summary>
	public class InflowHydrographCrossElementCollectionField : ICollectionField, IEditField, IField
	{
		private IDomainDataSet m_domainDataSet;
		private IField m_fieldID;
		private IField m_fieldItemID;
		private IField m_fieldHydrographIndex;
		private int m_intElementTypeID;
		private IHmIDToObjectDictionary m_mapInflowListCollection;
		private System.Collections.IDictionary m_mapHydrographCollection;
		/// <summary>
		/// Constructor that takes a domain dataset, an
		/// IField for the item's ID, an IField for the item's 
		/// element ID, an IField for the hydrograph index and the
		/// element type ID.
		/// </summary>
		/// <param name="domainDataSet">A domain dataset containing the element collection fields.</param>
		/// <param name="idField">The field for the ID of the item.</param>
		/// <param name="itemIDField">The item element ID field.</param>
		/// <param name="hydrographIndexField">The hydrograph index field.</param>
		/// <param name="elementTypeID">The collection item's element type's ID.</param>
		public InflowHydrographCrossElementCollectionField(IDomainDataSet domainDataSet, IField idField, IField itemIDField, IField hydrographIndexField, int elementTypeID)
		{
			m_domainDataSet = domainDataSet;
			m_fieldID = idField;
			m_fieldItemID = itemIDField;
			m_fieldHydrographIndex = hydrographIndexField;
			m_intElementTypeID = elementTypeID;
		}

		#region IEditField Members

		/// <summary>
		/// Gets the value of the collection element at the given ID.
		/// </summary>
		/// <param name="id">The ID of the element to get the value for.</param>
		/// <returns>The collection element at the given ID.</returns>
		public object GetValue(int id)
		{
			// The id is turned into an owning item id and a hydrograph index; the list field for
			// each (item, index) pair is fetched once and cached.
			IInflowListCollectionField inflowListField = GetInflowListCollectionFieldFor(ElementTypeID);
			int itemID = (int)IDField.GetValue(id); 
			int inflowIndex = (int)HydrographIndexField.GetValue(id);
			// A negative index means no hydrograph, so an empty list manager is returned.
			if (inflowIndex > -1)
			{
				Pair hydrographListKey = new Pair(itemID, inflowIndex);
				if (!HydrographListMap.Contains(hydrographListKey))
				{
					IInflowHydrographListCollectionField field = inflowListField.GetHydrographFieldFor(itemID, inflowIndex);
					HydrographListMap[hydrographListKey] = field;
				}
				// The cached field is keyed by item id, not by the collection id passed in.
				return ((IField)HydrographListMap[hydrographListKey]).GetValue(itemID);
			}
			else return DefaultValue;
		}
    
		/// <summary>
		/// This method is not supported.  Instead, call GetValue() for 
		/// each element.
		/// </summary>
		/// <param name="ids">The IDs of the elements to get the values for.</param>
		/// <returns>A dictionary of id/value key pairs.</returns>
		public System.Collections.IDictionary GetValues(Syrofen.Support.Support.HmIDCollection ids)
		{
			throw new System.NotSupportedException("GetValues not supported.");
		}
				
		/// <summary>
		/// This method is not supported.
		/// </summary>
		/// <returns>A dictionary of id/value key pairs.</returns>
		public System.Collections.IDictionary GetValues()
		{
			throw new System.NotSupportedException("GetValues not supported.");
		}

		/// <summary>
		/// This method is not supported.  Instead, call SetValue() for
		/// each element.
		/// </summary>
		/// <param name="operation">Specifies how the value is set.</param>
		/// <param name="value">The value to set.</param>
		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new System.NotSupportedException("SetValues not supported.");
		}
    
		/// <summary>
		/// Sets the value of a single element in the collection.  For this
		/// method to properly function, the element with the specified ID and
		/// parent element type must already exist in the datatype to which
		/// this element belongs.
		/// </summary>
		/// <param name="id">The ID of the element to set the value for.</param>
		/// <param name="value">The value to set.</param>
		public void SetValue(int id, object value)
		{
			// Unlike GetValue there is no check for a negative index, so the pair is passed on as
			// it is.
			IInflowListCollectionField inflowListField = GetInflowListCollectionFieldFor(ElementTypeID);
			int itemID = (int)IDField.GetValue(id); 
			int inflowIndex = (int)HydrographIndexField.GetValue(id);
			Pair idIndexPair = new Pair(itemID, inflowIndex);
			if (!HydrographListMap.Contains(idIndexPair))
			{
				IInflowHydrographListCollectionField field = inflowListField.GetHydrographFieldFor(itemID, inflowIndex);
				HydrographListMap[idIndexPair] = field;
			}
			((IEditField)HydrographListMap[idIndexPair]).SetValue(itemID, value);
		}
        
		/// <summary>
		/// Gets the an empty field list manager of the type associated
		/// with this field.
		/// </summary>
		/// <returns>An empty field list manager.</returns>
		public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
		{
			IInflowListCollectionField inflowListField = GetInflowListCollectionFieldFor(ElementTypeID);
			// -1, -1 asks for a field not tied to any item, used only to make an empty manager.
			return inflowListField.GetHydrographFieldFor(-1,-1).GetEmptyCollectionFieldListManager();
		}
		#endregion

		#region ICollectionField Members

		public int Id
		{
			get { return 0; }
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
		
		/// <summary>
		/// Gets the name of the collection field.
		/// </summary>
		public string Name
		{
			get { return "InflowHydrographList"; }
		}
    
		/// <summary>
		/// Gets the data type of the collection elements. 
		/// </summary>
		public FieldDataType FieldDataType
		{
			get {return FieldDataType.Collection;}
		}
    
		/// <summary>
		/// Gets the label of the collection field.
		/// </summary>
		public string Label
		{
			get {return TextManager.Current[Name];}
			set {}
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
    
		/// <summary>
		/// Gets the default value for this collection field.
		/// </summary>
		public object DefaultValue
		{
			// A new empty manager is built on every read.
			get {return GetEmptyCollectionFieldListManager();}
		}

		#endregion

		#region Private Variables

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
		protected virtual string HydrographFieldName
		{
			get 
			{
				return "InflowHydrographList";
			}
		}
		/// <summary>
		/// Derived classes can override these names and values to reuse this class for another
		/// inflow kind.
		/// </summary>
		protected virtual int HydrographTypeValue
		{
			get
			{
				return 1;
			}
		}
		protected virtual string InflowTypeFieldName
		{
			get {return "InflowType";}
		}
		protected virtual string InflowListName
		{
			get {return "InflowList";}
		}
		protected virtual string InflowListAlternativeName
		{
			get {return "DryLoad";}
		}
		private IInflowListCollectionField GetInflowListCollectionFieldFor(int elementTypeID)
		{
			// The inflow list field is looked up from the DryLoad alternative once per element
			// type, then cached.
			if (!InflowListMap.Contains(elementTypeID))
			{
				IDomainElementManager dm = DomainDataSet.DomainElementManager(elementTypeID);
				InflowListMap[elementTypeID] = dm.DomainElementField(InflowListName,InflowListAlternativeName);
			}
			return (IInflowListCollectionField)InflowListMap[elementTypeID];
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
		private System.Collections.IDictionary HydrographListMap
		{
			get
			{
				if (m_mapHydrographCollection == null)
					m_mapHydrographCollection = new System.Collections.Hashtable();
				return m_mapHydrographCollection;
			}
		}

		private int ElementTypeID
		{
			get {return m_intElementTypeID;}
		}

		#endregion
	}
}
