using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// Provides a series of tools to map alternative data from one set of alternatives
	/// to another.  The basic constructor maps each field type to a duplicate field,
	/// but this class can be sub-classed to map single fields to multiple fields or
	/// of the data types are enumerated.
	/// </summary>
	public class DynamicAlternator
	{
		private IList<DynamicAlternatorFieldMap> m_FieldMaps = new List<DynamicAlternatorFieldMap>();
		private int m_intFromAlternativeType;
		private int m_intToAlternativeType;
		private IDomainDataSet m_domainDataSet;
		private Hashtable m_FromFieldData;

		/// <summary>
		/// Constructor for the class.
		/// </summary>
		/// <param name="dataSet">The dataset containing the fields and elements.</param>
		/// <param name="fromAlternativeType">The type of alternatives to get data from.</param>
		/// <param name="toAlternativeType">The type of alternatives to set the data to.</param>
		public DynamicAlternator(IDomainDataSet dataSet, int fromAlternativeType, int toAlternativeType)
		{
			m_domainDataSet = dataSet;
			m_intFromAlternativeType = fromAlternativeType;
			m_intToAlternativeType = toAlternativeType;
		}

		public void AddFieldMap(string fieldLabel)
		{
			AddFieldMap(fieldLabel, fieldLabel);
		}

		public void AddFieldMap(string fromField, string toField)
		{
			DynamicAlternatorFieldMap map = new DynamicAlternatorFieldMap(fromField, toField);

			m_FieldMaps.Add(map);
		}

		public void AddFieldMap(string fromField, string toField, ChoiceToChoiceMap choiceMap)
		{
			DynamicAlternatorEnumeratedFieldMap map = new DynamicAlternatorEnumeratedFieldMap(fromField, toField, choiceMap);

			m_FieldMaps.Add(map);
		}

		public void AddFieldMap(DynamicAlternatorFieldMap map)
		{
			m_FieldMaps.Add(map);
		}

		public void GetData(int fromType, HmIDCollection fromIds)
		{
			InitializeFromFieldHashtable();
			ArrayList fromFields = GetAlternativeFields(fromType, m_intFromAlternativeType, true);

			IAlternativeManager altMan = m_domainDataSet.AlternativeManager(m_intFromAlternativeType);
			HmIDCollection altIDs = altMan.ElementIDs();

			// Outer loop runs over elements, then alternatives, then fields, so every local value
			// of every mapped field is captured before any write.
			for (int i = 0; i < fromIds.Count; i++)
			{
				int elementID = fromIds[i];

				for (int j = 0; j < altIDs.Count; j++)
				{
					int altID = altIDs[j];
					for (int k = 0; k < fromFields.Count; k++)
					{
						// Maps are indexed in step with fromFields; a source label missing on the
						// alternative type leaves a null entry, which is skipped.
						DynamicAlternatorFieldMap fieldMap = m_FieldMaps[k];
						IAlternativeField currField = (IAlternativeField)fromFields[k];
						if (currField == null)
						{
							continue;
						}
						// The field reads through whichever alternative is active, so it is
						// switched before each check and read.
						currField.ActiveAlternativeID = altID;
                        // Reference fields are read with cardinality checks turned off, so a value
                        // that breaks the cardinality rule is still captured.
                        CheckField(currField);
                        // Only values set locally in this alternative are stored; inherited values
                        // are left for the target tree to inherit again.
                        if (currField.AlternativeRecord().IsLocal(elementID))
						{
							object currVal = currField.GetValue(elementID);
							UnitConversionManager.UnitIndex unitIndex = 0;
							if (currField is IUnitizedField)
							{
								unitIndex = ((IUnitizedField)currField).WorkingUnitIndex;
							}
							// AddAlternativeData adds with Hashtable.Add, so calling GetData twice
							// for the same element and alternative throws on the duplicate key.
							fieldMap.AddAlternativeData(elementID, altID, currVal, unitIndex);
						}
					}
				}
			}
		}

        private void CheckField(IAlternativeField altField)
        {
            if (altField is DomainElementReferenceFieldBase)
            {
                ((DomainElementReferenceFieldBase)altField).IgnoreCardinality = true;
            }
        }

		public void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds)
		{
			// toFields is indexed with the same j as m_FieldMaps; a target label missing on the
			// alternative type leaves a null entry, which is skipped.
			IList toFields = GetAlternativeFields(toType, m_intToAlternativeType, false);
			for (int i = 0; i < fromIds.Count; i++)
			{
				int fromId = fromIds[i];
				// fromIds and toIds are paired by position; toIds must be at least as long as
				// fromIds.
				int toId = toIds[i];
				for (int j = 0; j < m_FieldMaps.Count; j++)
				{
					if (toFields[j] == null)
					{
						continue;
					}
					DynamicAlternatorFieldMap fieldMap = m_FieldMaps[j];
					// sourceField is not used after this point.
					string sourceField = fieldMap.SourceField; // for debugging
					fieldMap.SetValues(fromId, toId, toType, (IAlternativeField)toFields[j],
					                   m_domainDataSet.AlternativeManager(m_intToAlternativeType));
				}
			}
		}

		/// <summary>
		/// The alternative map is stored on every field map and stays set for later SetData calls
		/// on the same maps.
		/// </summary>
		public void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds, IDictionary<int, int> altToAltMap)
		{
			foreach (DynamicAlternatorFieldMap fieldMap in m_FieldMaps)
			{
				fieldMap.SetAltToAltDictionary(altToAltMap);
			}
			SetData(fromIds, toType, toIds);
		}

		public int MapCount { get { return m_FieldMaps.Count; } }

		private void InitializeFromFieldHashtable()
		{
			m_FromFieldData = new Hashtable();
			for (int i = 0; i < m_FieldMaps.Count; i++)
			{
				// The loop only reads labels; m_FromFieldData is left empty.
				string sourceField = m_FieldMaps[i].SourceField;
			}
		}

		private ArrayList GetAlternativeFields(int elementType, int altType, bool isFrom)
		{
			ArrayList altFields = new ArrayList();
			IAlternativeType altDomType = m_domainDataSet.DomainDataSetType().AlternativeType(altType);

			for (int i = 0; i < MapCount; i++)
			{
				string fieldLabel;
				if (isFrom)
				{
					fieldLabel = m_FieldMaps[i].SourceField;
				}
				else
				{
					fieldLabel = m_FieldMaps[i].Field;
				}
				
				// Labels that do not exist on the alternative type get a null entry, which keeps the
				// returned list in step with m_FieldMaps.
				if (altDomType.FieldTypeExists(fieldLabel))
				{
					IAlternativeField altField = (IAlternativeField)m_domainDataSet.FieldManager.
					    AlternativeField(fieldLabel, altType, elementType, 0);
					altFields.Add(altField);
				}
				else
				{
					altFields.Add(null);
				}
			}
			return altFields;
		}
	}

	/// <summary>
	/// This class provides a way to map alternative data from one alternative type
	/// to another.  It extracts data from the alternatives at creation time then
	/// sets data on the alternative that it is passed.
	/// </summary>
	public class DynamicAlternatorFieldMap
	{
		UnitConversionManager.UnitIndex _UnitData;
		private Hashtable m_ElementMap = new Hashtable();
		private string _sourceField;
		private string _Field;
		private IDictionary<int, int> _AltToAltMap;

		public DynamicAlternatorFieldMap(string sourceField, string field)
		{
			_sourceField = sourceField;
			_Field = field;
		}

		/// <summary>
		/// Gets the sourceVal for the given elementID and AltID.  This is used
		/// primarily for inheritance validation.
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="altID"></param>
		/// <returns></returns>
		public object GetValue(int elementID, int altID)
		{
			// Throws if the element or alternative was never captured, because both lookups return
			// null and are then dereferenced.
			Hashtable elementHash = (Hashtable)m_ElementMap[elementID];
			Pair pair = (Pair)elementHash[altID];
			return pair.First;
		}

		public void SetAltToAltDictionary(IDictionary<int, int> altToAltDict)
		{
			_AltToAltMap = altToAltDict;
		}

		public void SetValues(int fromElementID, int toElementID, int toDomType, IAlternativeField field,
		                      IAlternativeManager altMan)
		{
			// Elements with no local value in any alternative were never captured and are left
			// untouched.
			Hashtable altHash = (Hashtable)m_ElementMap[fromElementID];
			if (altHash == null)
			{
				// This means this element did not have any values set to it previously
				// and there is not value to inherit from anywhere before it.  So...
				// Just return.
				return;
			}

			IList keys = new ArrayList(altHash.Keys);

			// grab each alternative that has this field type defined as a backup
			for (int i = 0; i < keys.Count; i++)
			{
				int sourceAltID = (int)keys[i];

				// With an alternative map set, a source alternative missing from it throws
				// KeyNotFoundException.
				int altID = GetAltID(sourceAltID);

				field.ActiveAlternativeID = altID;

				IAlternative targetAlt = (IAlternative)altMan.Element(altID);

				// The target record is made local first so the value written below is stored in
				// this alternative and not inherited from a parent.
				if (!targetAlt.AlternativeRecord(toDomType).IsLocal(toElementID))
				{
					targetAlt.AlternativeRecord(toDomType).MakeLocal(toElementID);
				}

				if (altHash[sourceAltID] != null)
				{
					Pair pair = (Pair)altHash[sourceAltID];
					// The working unit captured with the value is kept so SetValue can write in
					// the same unit the value was read in.
					_UnitData = (UnitConversionManager.UnitIndex)pair.Second;
					object value = pair.First;

					// The source alternative ID, not the mapped one, is passed on so conditional
					// maps can look up their own captured values.
					SetValue(value, fromElementID, toElementID, field, sourceAltID);
				}
			}
		}

		private int GetAltID(int sourceAltID)
		{
			if (_AltToAltMap != null)
			{
				return _AltToAltMap[sourceAltID];
			}
			return sourceAltID;
		}

		protected virtual void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
		{
			if (toField is IUnitizedField)
			{
				// Setting the working unit before writing makes the raw number keep the meaning it
				// had in the source field.
				UnitConversionManager.UnitIndex workingUnitIndex = _UnitData;
				((IUnitizedField)toField).WorkingUnitIndex = workingUnitIndex;
			}
			((IEditField)toField).SetValue(toElementID, sourceVal);
		}

		public virtual void AddAlternativeData(int elementID, int altID, object data, 
			UnitConversionManager.UnitIndex workingUnitIndex)
		{
			Hashtable altHash;
			if (m_ElementMap.Contains(elementID))
			{
				altHash = (Hashtable)m_ElementMap[elementID];
			}
			else
			{
				altHash = new Hashtable();
				m_ElementMap.Add(elementID, altHash);
			}
			Pair valueUnit = new Pair(data, workingUnitIndex);
			// Each (element, alternative) pair can be stored only once; a second Add throws.
			altHash.Add(altID, valueUnit);
		}

		public string SourceField
		{
			get { return _sourceField; }
		}

		public string Field
		{
			get { return _Field; }
		}

		public int Count
		{
			get { return m_ElementMap.Count; }
		}

		protected void DeleteCollectionContents(ICollectionFieldListManager cflm)
		{
			while (cflm.Count > 0)
			{
				cflm.Delete(0);
			}
		}
	}

	/// <summary>
	/// A DynamicAlternatorFieldMap that lets you only set a value when
	/// a particular boolean value is true.
	/// </summary>
    public class DynamicAlternatorBooleanConditionFieldMap : DynamicAlternatorFieldMap
    {
        private string _conditionalField;
        private DynamicAlternatorFieldMap _conditionalFieldMap;

        public DynamicAlternatorBooleanConditionFieldMap(string sourceField, string field,
            string conditionalField, DynamicAlternatorFieldMap conditionalFieldMap)
            : base(sourceField, field)
        {
            _conditionalField = conditionalField;
            _conditionalFieldMap = conditionalFieldMap;
        }

        public string ConditionalField
        {
            get { return _conditionalField; }
        }

        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            // The condition map must have captured a value for the same element and source
            // alternative, or GetValue throws; a null value throws on the unboxing.
            bool val = (bool)_conditionalFieldMap.GetValue(fromElementID, altID);

            // As in the base map, the captured working unit is applied before the write.
            if (val)
            {
                base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
            }
        }
    }

	/// <summary>
	/// A DynamicAlternatorFieldMap that lets you only set a value when
	/// a particular field value is of a given integer.
	/// </summary>
    public class DynamicAlternatorConditionFieldMap : DynamicAlternatorFieldMap
    {
        private string _conditionalField;
        private int _conditionalVal;
        private DynamicAlternatorFieldMap _conditionalFieldMap;

        public DynamicAlternatorConditionFieldMap(string sourceField, string field, string conditionalField,
            int conditionalVal, DynamicAlternatorFieldMap conditionalFieldMap)
            : base(sourceField, field)
        {
            _conditionalField = conditionalField;
            _conditionalFieldMap = conditionalFieldMap;
            _conditionalVal = conditionalVal;
        }

        public int ConditionalValue
        {
            get { return _conditionalVal; }
        }

        public string ConditionalField
        {
            get { return _conditionalField; }
        }

        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            // The condition value must be a boxed int; the value is written only when it equals
            // ConditionalValue.
            int val = (int)_conditionalFieldMap.GetValue(fromElementID, altID);

            if (val == _conditionalVal)
            {
                base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
            }
        }
    }

	/// <summary>
	/// This is a special field map that lets you pass in a ChoiceToChoiceMap
	/// to convert a source choice field to a destination choice field based on
	/// equally labeled choices.
	/// </summary>
	public class DynamicAlternatorEnumeratedFieldMap : DynamicAlternatorFieldMap
	{
		private ChoiceToChoiceMap _choiceMap;

		public DynamicAlternatorEnumeratedFieldMap(string sourceField, string field,
			ChoiceToChoiceMap choiceMap)
			: base(sourceField, field)
		{
			_choiceMap = choiceMap;
		}

		public ChoiceToChoiceMap ChoiceMap
		{
			get { return _choiceMap; }
		}

        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
			((IEditField)toField).SetValue(toElementID, _choiceMap.GetChoiceFromSourceChoice((int)sourceVal));
		}
	}

	/// <summary>
	/// This is a field map that lets you set the source data to any collection
	/// data.  You just need to instantiate it with the dual data that you want to
	/// pass to the collection.
	/// </summary>
	public class DynamicAlternatorCollectionFieldMap : DynamicAlternatorFieldMap
	{
		/// <summary>
		/// List of field mappings for the collection.
		/// </summary>
		private IList<DynamicAlternatorFieldMap> _FieldMaps = new List<DynamicAlternatorFieldMap>();

		/// <summary>
		/// Constructor for the class.
		/// </summary>
		/// <param name="sourceField">The first source field name</param>
		/// <param name="field">The first destination field name.</param>
		public DynamicAlternatorCollectionFieldMap(string sourceField, string field)
			: base(sourceField, field){}

		public void AddFieldMap(string sourceField, string field)
		{
			DynamicAlternatorFieldMap fieldMap = new DynamicAlternatorFieldMap(sourceField, field);
			_FieldMaps.Add(fieldMap);
		}

		public DynamicAlternatorFieldMap this[ int index ] 
		{
			get { return _FieldMaps[ index ]; }
		}

		public int MapCount { get { return _FieldMaps.Count; }}

		protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
		{
			SetCollection((ICollectionFieldListManager)sourceVal, toField, toElementID);
		}

		public virtual void SetCollection(ICollectionFieldListManager fromCollection,
			IField collectionField, int toElementID)
		{
			int listCount = fromCollection.Count;
			// An empty source collection leaves the target collection unchanged, including any
			// rows it already holds.
			if (listCount > 0)
			{
				ICollectionFieldListManager toCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);
				if (toCollection.Count > 0)
				{
					toCollection.Clear();
				}
				
				// Under the current implementation of all these collections loading
				// and unloading a data layer will create and delete a collection even
				// if it has no elements in it.  So this will always be true at least
				// the first time the collection is accessed.
                DataTable fromTable = ((InMemoryCollectionFieldListManagerBase)fromCollection).DataTable;
                
                foreach (DataRow fromRow in fromTable.Rows)
				{
					// One target row is added per source row, and only the mapped columns are
					// copied into it.
					int id = toCollection.Add();

					for (int i = 0; i < MapCount; i++)
					{
						DynamicAlternatorFieldMap fieldMap = _FieldMaps[i];
						// Each SourceField must name a column of the source table, or the indexer
						// throws.
						object objVal = fromRow[fieldMap.SourceField];
						
						IField collField = toCollection.Field(fieldMap.Field);
						((IEditField)collField).SetValue(id, objVal);
					}
				}

				((IEditField)collectionField).SetValue(toElementID, toCollection);
			}
		}

		protected IList<DynamicAlternatorFieldMap> FieldMaps { get { return _FieldMaps; } }
	}
}
