/*
 * Reports, for each row of a cross-element inflow list, how many entries the row's hydrograph list
 * holds. It resolves the element ID and hydrograph index from the row and finds the hydrograph
 * field through the element type's inflow-list field. It caches both lookups in the same way as
 * the collection counterpart, but keeps its own separate caches. The list manager that field
 * returns is read only for its Count. Rows whose hydrograph index is negative report 0, and the
 * bulk read and write methods throw NotSupportedException.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// Summary description for InflowHydrographCrossElementCountField.
	/// </summary>
	public class InflowHydrographCrossElementCountField : IField
	{
		#region Private Data Members

		/// <summary>
		/// Domain Elements DataSet
		/// </summary>
		private IDomainDataSet m_domainDataSet;
		/// <summary>
		/// Field on the cross-element list giving the owning element's ID for a row ID.
		/// </summary>
		private Syrofen.Support.Support.IField m_fieldID;
		private Syrofen.Support.Support.IField m_fieldItemID;
		/// <summary>
		/// Gives each row's hydrograph index; a value below zero short-circuits GetValue to
		/// DefaultValue.
		/// </summary>
		private Syrofen.Support.Support.IField m_fieldHydrographIndex;
		private int m_intElementTypeID;
		/// <summary>
		/// Per element type cache of inflow-list collection fields, created lazily by InflowListMap
		/// and filled by GetInflowListCollectionFieldFor.
		/// </summary>
		private IHmIDToObjectDictionary m_mapInflowListCollection;
		/// <summary>
		/// Cache of hydrograph fields keyed by Pair(element ID, hydrograph index), created lazily
		/// by HydrographListMap.
		/// </summary>
		private IDictionary m_mapHydrographCollection;

		#endregion

		#region Constructor

		/// <summary>
		/// This constructor determines the elementTypeId which holds the InflowHydrographList.
		/// </summary>
		public InflowHydrographCrossElementCountField(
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
		/// For a row with ElementID 42 and hydrograph index 3, the field cached under Pair(42, 3)
		/// is asked for element 42's list manager, and its Count is returned; a list with five
		/// entries yields 5.
		/// </summary>
		public object GetValue(int id)
		{
			IInflowListCollectionField inflowListCollectionField = GetInflowListCollectionFieldFor(ElementTypeID);
			
			int intElementID = ((int)IDField.GetValue(id));
			int intHydrographIndex = ((int)HydrographIndexField.GetValue(id));
			if (intHydrographIndex > -1)
			{
				Pair pairIDs = new Pair(intElementID, intHydrographIndex);
				if (HydrographListMap.Contains(pairIDs) == false)
				{
					IInflowHydrographListCollectionField hydrographListCollectionField = 
						inflowListCollectionField.GetHydrographFieldFor(intElementID, intHydrographIndex);
					HydrographListMap[pairIDs] = hydrographListCollectionField;
				}
				IField field = ((IField)HydrographListMap[pairIDs]);
				// The hydrograph field's value must be an ICollectionFieldListManager, since only
				// its Count is read.
				return ((ICollectionFieldListManager)field.GetValue(intElementID)).Count;
			}
			// Boxed integer 0, matching the Integer data type reported below.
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
			get { return "InflowHydrographListCount"; }
		}

		public Syrofen.Support.Support.FieldDataType FieldDataType
		{
			// Integer, unlike the collection counterpart, because the value is a count.
			get { return Syrofen.Support.Support.FieldDataType.Integer; }
		}

		public string Label
		{
			get { return TextManager.Current[Name]; }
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

		public object DefaultValue
		{
			get
			{
				return 0;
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
		/// Uses the same lookup as the collection field: the element type's manager is asked for
		/// the field under InflowListName, with InflowListAlternativeName also passed, and the
		/// result is cached per element type ID.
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
				// Created on first access and then kept for this object's lifetime.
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
