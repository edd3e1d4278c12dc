/*
 * Field maps carry the values of one mapped field from a source alternative type to a target one.
 * In the cached path, AddAlternativeData fills a table keyed by source element id; each entry
 * holds a table keyed by source alternative id of value and unit index pairs. SetValues later
 * replays those pairs onto a target element. In the direct path, SetSingleValue writes one value
 * immediately. Both paths translate the alternative id, make the target record local and store the
 * unit index in shared state before calling the virtual SetValue. Subclasses override SetValue to
 * add conditions, translate enumerated choices or copy collections.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System.Data;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class DynamicAlternatorFieldMap
    {
        /// <summary>
        /// Unit index of the value about to be written. It is set just before each SetValue call
        /// and read inside it, so the assignment has to stay ahead of the call.
        /// </summary>
        private UnitConversionManager.UnitIndex _UnitData;
        private string _sourceField;
        private string _Field;
        /// <summary>
        /// Optional source-to-target alternative id translation; null means ids pass through
        /// unchanged.
        /// </summary>
        private IDictionary<int, int> _AltToAltMap;
        private IAlternativeField _SourceAlternativeField;
        private IAlternativeField _AlternativeField;
        /// <summary>
        /// Becomes true once SetFields is called. GetValue then reads from the live source field
        /// instead of the cache.
        /// </summary>
        private bool _IsFieldBased = false;

        /// <summary>
        /// Outer key is the source element id; the value is a Hashtable from source alternative id
        /// to a Pair of value and unit index.
        /// </summary>
        private Hashtable m_ElementMap = new Hashtable();

        public DynamicAlternatorFieldMap(string sourceField, string field)
        {
            _sourceField = sourceField;
            _Field = field;
        }

        public void SetFields(IAlternativeField sourceField, IAlternativeField field)
        {
            this._SourceAlternativeField = sourceField;
            this._AlternativeField = field;
            this._IsFieldBased = true;
        }

        /// <summary>
        /// Used by the condition maps to read a companion field. In cached mode it requires that
        /// data was cached for both this element and this alternative.
        /// </summary>
        public object GetValue(int elementID, int altID)
        {
            if (_IsFieldBased)
            {
                this._SourceAlternativeField.ActiveAlternativeID = altID;
                return _SourceAlternativeField.GetValue(elementID);
            }
            else
            {
                Hashtable data = (Hashtable)m_ElementMap[elementID];

                Pair pair =(Pair) data[altID];

                return pair.First;
            }
        }

        /// <summary>
        /// Hook called by DynamicAlternator.GetData before a value is cached; the base returns it
        /// untouched.
        /// </summary>
        public virtual object ProcessSourceValue(int elementID, int altID, object val)
        {
            return val;
        }

        public void SetAltToAltDictionary(IDictionary<int, int> altToAltDict)
        {
            _AltToAltMap = altToAltDict;
        }

        /// <summary>
        /// Direct write used by the non-cached alternator. Here the target record is reached
        /// through the field itself after its active alternative is switched, and
        /// ValueMeetsCondition is not consulted.
        /// </summary>
        public void SetSingleValue(int fromElementID, int toElementID, int toDomType, IAlternativeField toField, int fromAltID, object val, UnitConversionManager.UnitIndex unit)
        {
            int altID = GetAltID(fromAltID);

            toField.ActiveAlternativeID = altID;

            if (!toField.AlternativeRecord().IsLocal(toElementID))
            {
                toField.AlternativeRecord().MakeLocal(toElementID);
            }

            _UnitData = unit;

            SetValue(val, fromElementID, toElementID, toField, fromAltID);
        }

        public void SetValues(int fromElementID, int toElementID, int toDomType, IAlternativeField field, IAlternativeManager altMan)
        {
            Hashtable list = (Hashtable)m_ElementMap[fromElementID];

            // No cached data for this source element means nothing is written and no record is
            // made local.
            if (list == null) return;

            // Iterates over a snapshot of the cached alternative ids for this element.
            IList keys = new ArrayList(list.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                int fromAltID = (int)keys[i];

                // The cached alternative id belongs to the source side; it is translated before
                // being used on the target field and manager.
                int altID = GetAltID(fromAltID);

                field.ActiveAlternativeID = altID;

                //we cannot create an alternaitve object here b/c it might not exist.
                //instead we just need to get the alternative and set it local to the element id if it is not local already
                IAlternative alt = (IAlternative)altMan.Element(altID);

                // The record is made local before the value checks below, so this happens even
                // when the value is then skipped.
                if (!alt.AlternativeRecord(toDomType).IsLocal(toElementID))
                {
                    alt.AlternativeRecord(toDomType).MakeLocal(toElementID);
                }

                if (list[fromAltID] != null)
                {
                    Pair pair = (Pair)list[fromAltID];
                    // Restores the unit index cached alongside this value so SetValue applies it.
                    _UnitData = (UnitConversionManager.UnitIndex)pair.Second;

                    object val = pair.First;

                    if (ValueMeetsCondition(val))
                    {
                        SetValue(val, fromElementID, toElementID, field, fromAltID);
                    }
                }
            }
        }


        /// <summary>
        /// Filter hook for subclasses; the base accepts every value, including null.
        /// </summary>
        protected virtual bool ValueMeetsCondition(object val)
        {
            return true;
        }

        /// <summary>
        /// Without a dictionary the source id is reused as the target id. With one, every source
        /// alternative id must be a key, because the indexer throws on a missing key.
        /// </summary>
        private int GetAltID(int sourceAltID)
        {
            if (_AltToAltMap != null)
            {
                return _AltToAltMap[sourceAltID];
            }
            else
            {
                return sourceAltID;
            }
        }

        /// <summary>
        /// Unitized targets get the cached unit index before the write, so the value is applied in
        /// the same unit index it was read with. A null value is not written, although the unit is
        /// still set.
        /// </summary>
        protected virtual void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            if(toField is IUnitizedField)
            {
                UnitConversionManager.UnitIndex unitIndex = _UnitData;
                ((IUnitizedField)toField).WorkingUnitIndex = unitIndex;
            }

            if (toField is IEditField && sourceVal != null)
            {
                ((IEditField)toField).SetValue(toElementID, sourceVal);
            }
        }

        /// <summary>
        /// Add an alternative data value to the hash table
        /// </summary>
        public virtual void AddAlternativeData(int elementID, int altID, object data, UnitConversionManager.UnitIndex workingUnitIndex)
        {
            Hashtable table;

            if (m_ElementMap.Contains(elementID))
            {
                //get the hashtable for not the first time
                table = (Hashtable)m_ElementMap[elementID];
            }
            else
            {
                //first time through create table and add it
                table = new Hashtable();
                m_ElementMap.Add(elementID, table);
            }

            Pair pair = new Pair(data, workingUnitIndex);
            
            // Hashtable.Add throws when the same alternative id is added twice for one element.
            table.Add(altID, pair);
        }

        public string SourceField
        {
            get { return _sourceField ; }
        }

        public string Field
        {
            get { return _Field; }
        }
        

        /// <summary>
        /// Counts cached elements, not individual alternative values.
        /// </summary>
        public int Count
        {
            get
            {
                return m_ElementMap.Count;
            }
        }

        /// <summary>
        /// Deletes all items from a collection manager .Clear fails on a collection
        /// </summary>
        protected void DeleteCollectionContents(ICollectionFieldListManager cflm)
        {
            // Always removes index 0 and repeats until Count reaches zero.
            while (cflm.Count > 0)
            {
                cflm.Delete(0);
            }
        }

    }

    /// <summary>
    /// This class allows only fields matching a condition.
    /// </summary>
    public class DynamicAlternatorBooleanConditionFieldMap : DynamicAlternatorFieldMap
    {
        private DynamicAlternatorFieldMap _conditionalFieldMap;
        private string _conditionalField;

        public DynamicAlternatorBooleanConditionFieldMap(string sourceField, string field, string conditionalField,
            DynamicAlternatorFieldMap conditionalFieldMap)
            : base(sourceField, field)
        {
            this._conditionalField = conditionalField;
            this._conditionalFieldMap = conditionalFieldMap;
        }

        public string ConditionalField
        {
            get { return _conditionalField; }
        }

        /// <summary>
        /// The condition is read from the companion map using the source element id and source
        /// alternative id, so that map must hold a value for the same pair. Only true lets the base
        /// write.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            bool condVal = (bool)_conditionalFieldMap.GetValue(fromElementID, altID);

            if (condVal)
            {
                if (toField is IEditField)
                {
                    base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
                }
            }
        }
    }

    /// <summary>
    /// This class is used to only update fields for a specific alternative choice of a conditional alternative field.
    /// Not wickedly efficient, but its the only one that accomplished what they needed it to.
    /// 
    /// ex. only update allCacheHeadLoss on pipe alt 1, b/c headLoss is the active one there, 
    /// otherwise, if you set allCasheHeadLoss on other pipe alt, it would bleed over to the headLoss physical field
    /// </summary>
    public class DynamicAlternatorConditionFieldMap : DynamicAlternatorFieldMap
    {
        private DynamicAlternatorFieldMap _conditionalFieldMap;
        private string _conditionalField;
        private int _conditionalVal;

        public DynamicAlternatorConditionFieldMap(string sourceField, string field, string conditionalField, int conditionalVal,
            DynamicAlternatorFieldMap conditionalFieldMap)
            : base(sourceField, field)
        {
            this._conditionalField = conditionalField;
            this._conditionalFieldMap = conditionalFieldMap;
            this._conditionalVal = conditionalVal;
        }

        public int ConditionalValue
        {
            get { return _conditionalVal; }
        }

        public string ConditionalField
        {
            get { return _conditionalField; }
        }

        /// <summary>
        /// Writes only when the companion map's value for the same source element and alternative
        /// equals ConditionalValue. For example, with conditionalVal 1, a companion value of 1
        /// writes and a value of 2 does not.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            int condVal = (int)_conditionalFieldMap.GetValue(fromElementID, altID);

            if (condVal == _conditionalVal)
            {
                if (toField is IEditField)
                {
                    base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);
                }
            }
        }

        protected DynamicAlternatorFieldMap ConditionalFieldmap
        {
            get { return _conditionalFieldMap; }
        }

        protected int ConditionalVal
        {
            get { return _conditionalVal; }
        }
    }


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

        /// <summary>
        /// Unlike the base, this sets no unit index and does not skip null. The source value must
        /// be an int choice, which the choice map converts into the target choice.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            (((IEditField)toField)).SetValue(toElementID, _choiceMap.GetChoiceFromSourceChoice((int)sourceVal));
        }
    }

    public class DynamicAlternatorCollectionFieldMap : DynamicAlternatorFieldMap
    {
        /// <summary>
        /// Sub-maps name the column to read from each source row and the target collection field to
        /// write; only their labels are used.
        /// </summary>
        IList<DynamicAlternatorFieldMap> _FieldMaps = new List<DynamicAlternatorFieldMap>();

        public DynamicAlternatorCollectionFieldMap(string sourceField, string field)
            : base(sourceField, field)
        {
        }

        public void AddFieldMap(string sourceField, string field)
        {
            DynamicAlternatorFieldMap fieldMap = new DynamicAlternatorFieldMap(sourceField, field);
            _FieldMaps.Add(fieldMap);
        }


        public DynamicAlternatorFieldMap this[int index]
        {
            get { return _FieldMaps[index]; }
        }

        public int MapCount
        {
            get { return _FieldMaps.Count; }
        }

        /// <summary>
        /// The cached value is the source collection manager itself; null leaves the target
        /// untouched.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            if (sourceVal != null)
            {
                SetCollection((ICollectionFieldListManager)sourceVal, toField, toElementID);
            }
        }

        public virtual void SetCollection(ICollectionFieldListManager fromCollection, IField collectionField, int toElementID)
        {
            // An empty source leaves the target's existing rows in place.
            int count = fromCollection.Count;

            if (count > 0)//don't bother w/ empty collections
            {
                ICollectionFieldListManager toCollection = (ICollectionFieldListManager)collectionField.GetValue(toElementID);

                // Existing target rows are cleared first, so the result holds only copies of the
                // source rows.
                if (toCollection.Count > 0)
                {
                    toCollection.Clear();
                }

                // Rows are read directly from the source's DataTable, so the source must be an
                // in-memory collection manager.
                DataTable data = ((InMemoryCollectionFieldListManagerBase)fromCollection).DataTable;

                foreach (DataRow row in data.Rows)
                {
                    //create row in new collection
                    int index = toCollection.Add();

                    //set data on new collection
                    for (int i = 0; i < this.MapCount; i++)
                    {
                        DynamicAlternatorFieldMap fieldMap = _FieldMaps[i];

                        //data for this field

                        object val = row[fieldMap.SourceField];
                        // Each sub-map copies the row's SourceField column into the Field column
                        // of the new target row; ProcessValue may rewrite the value first.
                        IField mapCollectionField = toCollection.Field(fieldMap.Field);

                        ProcessValue(index, fieldMap.Field, toCollection, ref val);

                        ((IEditField)mapCollectionField).SetValue(index, val);

                    }
                }

                ((IEditField)collectionField).SetValue(toElementID, toCollection);
            }
        }

        /// <summary>
        /// Hook for subclasses to adjust a column value before it is written; the base leaves it as
        /// is.
        /// </summary>
        protected virtual void ProcessValue(int index, string field, ICollectionFieldListManager toCollection, ref object val)
        {
        }

        protected IList<DynamicAlternatorFieldMap> FieldMaps
        {
            get { return _FieldMaps; }
        }
    }

}
