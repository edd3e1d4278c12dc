/*
 * Copies alternative-specific field values from one alternative type to another in two passes.
 * AddFieldMap builds an ordered list of field maps, and each map pairs a source label with a
 * target label. GetData walks every requested source element, every alternative of the source
 * alternative type and every mapped field. It stores each locally set value, with its working unit
 * index, inside that field's map. SetData then resolves the target fields in the same map order
 * and asks each map to write what it cached for a source/target element pair, so GetData has to
 * run first for anything to be written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using System.Data;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
    public class DynamicAlternator
    {
        #region Private Member Data

        /// <summary>
        /// Alternative type ids on each side; the from type supplies the alternatives to read, the
        /// to type supplies the alternative manager and fields to write.
        /// </summary>
        private int m_intFromAlternativeType;
        private int m_intToAlternativeType;
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Ordered map list. GetAlternativeFields and both read/write loops index it in step with
        /// the field lists, so its order decides which field entry belongs to which map.
        /// </summary>
        private IList<DynamicAlternatorFieldMap> m_FieldMaps = new List<DynamicAlternatorFieldMap>();
        private Hashtable m_FromFieldData;
        private string _ProgressString;
        /// <summary>
        /// Starts as a null-object indicator, but the constructor replaces it with whatever is
        /// passed, which may be null; the progress helpers check for that.
        /// </summary>
        private IProgressIndicator _ProgressIndicator = new NullProgressIndicator();

        private HmCodeTimer _CodeTimer = new HmCodeTimer(TIMER_FILE_NAME);
        private const string TIMER_FILE_NAME = @"c:\HoopityPigs.txt";

        #endregion
        public DynamicAlternator(IDomainDataSet dataSet, int fromAlternativeType, int toAlternativeType, IProgressIndicator progressIndicator, string progressString)
        {
            m_domainDataSet = dataSet;
            m_intFromAlternativeType = fromAlternativeType;
            m_intToAlternativeType = toAlternativeType;
            _ProgressIndicator = progressIndicator;

            _ProgressString = progressString;
        }
        

        #region Methods

        /// <summary>
        /// Maps a label to the identically named field on the target side.
        /// </summary>
        public void AddFieldMap(string fieldLabel)
        {
            AddFieldMap(fieldLabel, fieldLabel);
        }

        public void AddFieldMap(string fromField, string toField)
        {
            DynamicAlternatorFieldMap map = new DynamicAlternatorFieldMap(fromField, toField);
            m_FieldMaps.Add(map);
        }
        /// <summary>
        /// Adds a map that translates enumerated choice values through choiceMap when writing.
        /// </summary>
        public void AddFieldMap(string fromField, string toField, ChoiceToChoiceMap choiceMap)
        {
            DynamicAlternatorEnumeratedFieldMap map = new DynamicAlternatorEnumeratedFieldMap(fromField, toField, choiceMap);
            m_FieldMaps.Add(map);
        }

        public void AddFieldMap(DynamicAlternatorFieldMap map)
        {
            m_FieldMaps.Add(map);
        }
        /// <summary>
        /// fromType is the element type used to resolve the source fields. Only values whose
        /// alternative record is local for the element are cached, so inherited values are not
        /// copied. Example: two ids, three source alternatives and two resolvable maps give at most
        /// twelve cached values, each stored under its element id and alternative id in its map.
        /// Progress advances once per element, not per value.
        /// </summary>
        public virtual void GetData(int fromType, HmIDCollection fromIds)
        {
            StartCodeTimer();

            //for performance reasons we need to cache the entire from alternative for the set of ids passed in
            InitializeFromFieldHashtable();
            
            //get cache fields for source data
            ArrayList cacheFields = GetAlternativeFields(fromType,
                                       m_intFromAlternativeType, true);

            //fill each of the caches
            HmIDCollection sourceAlternativeIds = m_domainDataSet.AlternativeManager(m_intFromAlternativeType).ElementIDs();
            
            AddTask(String.Format("Caching: {0} Data", _ProgressString), fromIds.Count);

            for (int cacheCounter = 0; cacheCounter < fromIds.Count; cacheCounter++)
            {
                int fromId = fromIds[cacheCounter];

                UpdateTask();

                for (int altCounter = 0; altCounter < sourceAlternativeIds.Count; altCounter++)
                {
                    int altID = sourceAlternativeIds[altCounter];

                    for ( int fieldCounter = 0; fieldCounter < cacheFields.Count; fieldCounter++)
                    {
                        // Field maps and cacheFields are matched by index. A source label that
                        // does not exist in the alternative type has a null entry and is skipped.
                        DynamicAlternatorFieldMap map = m_FieldMaps[fieldCounter];

                        IAlternativeField sourceField = (IAlternativeField)cacheFields[fieldCounter];
                        if (sourceField == null)
                            continue;

                        // The same field object serves every alternative, so the active
                        // alternative must be switched before the locality check and the read.
                        sourceField.ActiveAlternativeID = altID;

                        // Reference fields are set to ignore cardinality before any value is read
                        // from them.
                        CheckField(sourceField);

                        if(sourceField.AlternativeRecord().IsLocal(fromId))
                        {
                            object val = sourceField.GetValue(fromId);

                            // Subclass maps may rewrite the value here, before it is cached.
                            val = map.ProcessSourceValue(fromId, altID, val);

                            // Non-unitized fields are cached with unit index 0.
                            UnitConversionManager.UnitIndex unitIndex = 0;

                            if (sourceField is IUnitizedField)
                            {
                                unitIndex = ((IUnitizedField)sourceField).WorkingUnitIndex;
                            }

                            // The map stores values in a Hashtable with Add, so an element and
                            // alternative pair can be cached only once per map.
                            map.AddAlternativeData(fromId, altID, val, unitIndex);
                        }
                    }
                }
            }

            EndTask();
            LogCodeTimer("Getting " + this.m_intFromAlternativeType);
        }

        /// <summary>
        /// Each progress helper does nothing when no indicator was supplied.
        /// </summary>
        protected void AddTask(string label, int count)
        {
            if (_ProgressIndicator != null)
            {
                _ProgressIndicator.AddTask(label);
                _ProgressIndicator.BeginTask(count);
            }
        }

        protected void UpdateTask()
        {
            if (_ProgressIndicator != null)
            {
                _ProgressIndicator.IncrementStep();
            }
        }

        protected void EndTask()
        {
            if (_ProgressIndicator != null)
            {
                _ProgressIndicator.EndTask();
            }
        }

        protected void CheckField(IAlternativeField altField)
        {
            if (altField is DomainElementReferenceFieldBase)
            {
                ((DomainElementReferenceFieldBase)altField).IgnoreCardinality = true;
            }
        }

        /// <summary>
        /// this should be used for the normal case where the element ids and the alternative ids are the same
        /// </summary>
        public virtual void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds)
        {
            // fromIds and toIds are paired by position, so toIds needs at least as many entries.
            // With fromIds [10, 11] and toIds [50, 51], values cached for 10 are written to 50 and
            // those for 11 to 51.
            StartCodeTimer();
            //get field for dest
            IList altFields = GetAlternativeFields(toType, m_intToAlternativeType, false);
            AddTask(String.Format("Writing Cached: {0} Data",_ProgressString), fromIds.Count);
            for (int fromIter = 0; fromIter < fromIds.Count; fromIter++)
            {

                UpdateTask();

                int fromID = fromIds[fromIter];
            
                int toID = toIds[fromIter];
                
                // altFields is indexed in step with m_FieldMaps; a target label that does not
                // exist in the target alternative type has a null entry and is skipped.
                for (int i = 0; i < m_FieldMaps.Count; i++)
                {
                    if (altFields[i] == null)
                        continue;
                    DynamicAlternatorFieldMap map = m_FieldMaps[i];
                    string fieldlabel = map.SourceField;
                    // The map writes every alternative it cached for fromID, using the target
                    // alternative manager to make records local. A map with nothing cached for
                    // fromID writes nothing.
                    map.SetValues(fromID, toID, toType,
                        (IAlternativeField)altFields[i], m_domainDataSet.AlternativeManager(m_intToAlternativeType));
                }
            }
            EndTask();
            LogCodeTimer("Setting " + this.m_intFromAlternativeType);
        }
        
        /// <summary>
        /// Installs the alternative id translation on every map before writing. The maps keep the
        /// dictionary, so later SetData calls without one still translate ids through it.
        /// </summary>
        public void SetData(HmIDCollection fromIds, int toType, HmIDCollection toIds, IDictionary<int, int> altToAltMap)
        {
            foreach(DynamicAlternatorFieldMap map in m_FieldMaps)
            {
                map.SetAltToAltDictionary(altToAltMap);
            }

            SetData(fromIds, toType, toIds);
            
        }

        public int MapCount
        {
            get
            {
                return this.m_FieldMaps.Count;
            }
        }

        #endregion

        #region Private Methods

        private void InitializeFromFieldHashtable()
        {
            m_FromFieldData = new Hashtable();
            for (int i = 0; i < m_FieldMaps.Count; i++)
            {
                string fieldLabel = m_FieldMaps[i].SourceField;
            }
        }

        #endregion

        /// <summary>
        /// Returns one entry per map, in map order. Labels that do not exist in the alternative
        /// type get a null entry, so the list always matches the map list.
        /// </summary>
        protected virtual ArrayList GetAlternativeFields(int elementType, int altType, bool isFrom)
        {
            ArrayList altFieldList = new ArrayList();
            
            // isFrom chooses between each map's source label and target label, and altType decides
            // which alternative type is checked for that label.
            IAlternativeType altTypeObj = m_domainDataSet.DomainDataSetType().AlternativeType(altType);
            
            //get the field for each lable needed for the type
            for (int i = 0; i < MapCount; i++)
            {
                string label;

                if (isFrom)
                {
                    label = m_FieldMaps[i].SourceField;
                }
                else
                {
                    label = m_FieldMaps[i].Field;
                }


                if (altTypeObj.FieldTypeExists(label))
                {
                    IAlternativeField f = (IAlternativeField)m_domainDataSet.FieldManager.AlternativeField(label, altType, elementType, 0);
                    altFieldList.Add(f);
                }
                else
                {
                    altFieldList.Add(null);
                }
            }

            return altFieldList;

        }


        /// <summary>
        /// Protected accessors let subclasses reach the data set, the map list and both alternative
        /// type ids.
        /// </summary>
        protected IDomainDataSet DataSet
        {
            get { return m_domainDataSet; }
        }

        #region Timer
        protected void StartCodeTimer()
        {
        }

        protected void LogCodeTimer(string log)
        {
        }
        #endregion

        protected IList<DynamicAlternatorFieldMap> FieldMaps
        {
            get { return m_FieldMaps; }
        }

        protected int FromAlternativeType
        {
            get { return m_intFromAlternativeType; }
        }

        protected int ToAlternativeType
        {
            get { return m_intToAlternativeType; }
        }

    }
}
