/*
 * Combines a gutter input field, a gutter statistics field and a time-variant gutter results field
 * into one result field. Its value for an element is a GutterSectionDataCollectionFieldListManager
 * built from the three per-element collections. The scenario comes from a delegate called on each
 * use, and the time step is that scenario's ActiveTimeStep. Input collections are cached per
 * element for the object's lifetime, while statistics and per-time-step results are cached per
 * element and dropped whenever the scenario id changes. Identity and descriptive members pass
 * through to the results field, and the bulk query and edit members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Adapting
{
    /// <summary>
    /// Encapsulates the gutter sections, stats, and results into a single field. The single field passed to the engine proxy
    /// will give the engine the Dia and Slope value from gutter sections, but use stats from the stats table or
    /// results from the active timestep.
    /// </summary>
    public class GutterDataResultField : IResultTimeVariantField
    {
        /// <summary>
        /// Helper class to cache results per element and time step
        /// </summary>
        class TimeStepManager
        {
            /// <summary>
            /// Field read on cache misses; only its per-element GetValue is used.
            /// </summary>
            IField _GutterResultField;
            /// <summary>
            /// The outer key is the element id and the inner key is the time step. Each inner entry
            /// holds the collection read on the first request for that pair.
            /// </summary>
            Dictionary<int, Dictionary<int, ICollectionFieldListManager>> _Map = new Dictionary<int, Dictionary<int, ICollectionFieldListManager>>();
            public TimeStepManager(IField gutterResultField)
            {
                _GutterResultField = gutterResultField;
            }

            /// <summary>
            /// Makes sure the element has an inner map before the lookup, so GetTimeResults can
            /// index _Map[elementID] without checking.
            /// </summary>
            public ICollectionFieldListManager GetTimeStepResults(int elementID, int timeStep)
            {
                if (!_Map.ContainsKey(elementID))
                {
                    _Map.Add(elementID, new Dictionary<int, ICollectionFieldListManager>());
                }
                return GetTimeResults(elementID, timeStep);
            }

            private ICollectionFieldListManager GetTimeResults(int elementID, int timeStep)
            {
                if (_Map[elementID].ContainsKey(timeStep))
                {
                    return _Map[elementID][timeStep];
                }
                // The time step is not passed to the field; it only keys the cache. Element 5 at
                // step 0 and then at step 3 gives two reads and two entries, while a repeat at
                // step 3 returns the stored entry. A result that is not an
                // ICollectionFieldListManager is stored as null and is returned as null on later
                // hits too.
                ICollectionFieldListManager results = _GutterResultField.GetValue(elementID) as ICollectionFieldListManager;
                _Map[elementID].Add(timeStep, results);
                return results;
            }
        }

        #region Private timting collections
        TimeStepManager _TimeStepManager;
        /// <summary>
        /// Scenario id that the stats and time-step caches belong to. It is null before the first
        /// lookup, so the first ClearCachesOnScenarioChange always records the scenario.
        /// </summary>
        int? _CachedScenarioID;
        /// <summary>
        /// Unlike the stats map, a scenario change does not reset this map.
        /// </summary>
        Dictionary<int, ICollectionFieldListManager> _InputManagerMap;
        Dictionary<int, ICollectionFieldListManager> _StatsManagerMap;
        IDomainDataSet _DataSet;
        #endregion



        /// <summary>
        /// Only stores its arguments. No field is read and no cache is created until the first
        /// value request.
        /// </summary>
        public GutterDataResultField(IField gutterInputField, IField gutterStatsField, IResultTimeVariantField gutterResultsField,IDomainDataSet dataSet, Func<int> getScenarioID)
        {
            _DataSet = dataSet;
            GetScenarioID = getScenarioID;
            GutterInputField = gutterInputField;
            GutterResultsField = gutterResultsField;
            GutterStatsField = gutterStatsField;

        }

        IField GutterInputField
        {
            get;set;
        }

        IField GutterStatsField
        {
            get;set;
        }

        /// <summary>
        /// Reads the active time step of the delegate's current scenario on each call, so
        /// GetValue(int) follows time step changes without being told.
        /// </summary>
        int GetTimeStep()
        {
            return ((IScenario)_DataSet.ScenarioManager.Element(GetScenarioID())).ActiveTimeStep;
        }

        Func<int> GetScenarioID
        {
            get;set;
        }

        IResultTimeVariantField GutterResultsField
        {
            get;set;
        }

        #region IResultField Members

        public INumericalEngineType NumericalEngineType
        {
            get 
            {
                return GutterResultsField.NumericalEngineType;
            }
        }

        public IResultRecordType ResultRecordType
        {
            get 
            {
                return GutterResultsField.ResultRecordType;
            }
        }



        #endregion

        #region IField Members

        public int Id
        {
            get 
            {
                return GutterResultsField.Id;
            }
        }

        public string Name
        {
            get 
            {
                return GutterResultsField.Name;
            }
        }

        public FieldDataType FieldDataType
        {
            get 
            { 
                // Reported as a referenced value because GetValue returns a combined collection
                // object, whatever type the wrapped results field has.
                return FieldDataType.Referenced;
            }
        }

        #endregion

        #region IResultField Members


        INumericalEngineType IResultField.NumericalEngineType
        {
            get 
            {
                // Forwards to the public property, which in turn forwards to the results field.
                return this.NumericalEngineType;
            }
        }

        #endregion



        #region IField Members


        public string Label
        {
            get{ return GutterResultsField.Label;}
            set { GutterResultsField.Label = value; }
        }

        public string Notes
        {
            get { return GutterResultsField.Notes; }
            set { GutterResultsField.Notes = value; }
        }

        public string Category
        {
            get { return GutterResultsField.Category; }
            set { GutterResultsField.Category = value; }
        }

        public object DefaultValue
        {
            // No default value; every caller gets null.
            get { return null; }
        }
        #endregion

        /// <summary>
        /// Returns NaN when the results field has no results for the current scenario. Otherwise
        /// the named column at the given index is read as a double from the cached statistics, and
        /// reaching that cache may first clear the scenario caches.
        /// </summary>
        public double GetStatsValue(int id, string fieldName, int index)
        {
            if (HasResults())
            {
                return GetStatsCollection(id).GetValueAt<double>(fieldName, index);
            }
            return Double.NaN;
        }

        /// <summary>
        /// Same NaN rule as GetStatsValue, but the value is read from the collection cached for the
        /// scenario's active time step.
        /// </summary>
        public double GetActiveValue(int id, string fieldName, int index)
        {
            if (HasResults())
            {
                return GetActiveResults(id).GetValueAt<double>(fieldName, index);
            }
            return Double.NaN;
        }

        /// <summary>
        /// Asks the wrapped results field, not this class's own HasResults(int), which answers true
        /// for any scenario.
        /// </summary>
        bool HasResults()
        {
            return GutterResultsField.HasResults(GetScenarioID());
        }

        #region IEditField Members

        public void SetValue(int id, object value)
        {
            throw new NotImplementedException();
        }

        public void SetValues(SetValuesOperation operation, object value)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IResultField Members

        public Array GetUniqueValues(int scenarioID, int timeStep)
        {
            throw new NotImplementedException();
        }

        public Array GetUniqueValues(int scenarioID, int timeStep, HmIDCollection domainElementTypeIDs)
        {
            throw new NotImplementedException();
        }

        public System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            throw new NotImplementedException();
        }

        public System.Collections.IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID, int timeStep)
        {
            throw new NotImplementedException();
        }

        public Array GetValuesOverTime(int elementID, int scenarioID)
        {
            throw new NotImplementedException();
        }

        public System.Collections.IDictionary GetValues()
        {
            throw new NotImplementedException();
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotImplementedException();
        }

        public System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, int timeStep)
        {
            throw new NotImplementedException();
        }

        //This is the main methods used by GVF and DesignStandards
        public object GetValue(int id)
        {
            // Resolves the current scenario and its active time step at the moment of the call, so
            // the value reflects that state.
            return GetValue(id, GetScenarioID(), GetTimeStep());
        }

        public object GetValue(int elementID, int scenarioID, int timeStep)
        {
            // A new combined manager is built on each call, and only the three collections inside
            // it are cached. The input is fetched first, then the statistics, which may clear the
            // scenario caches, then the active results.
            GutterSectionDataCollectionFieldListManager data =
                new GutterSectionDataCollectionFieldListManager(
                GetInputCollection(elementID),
                GetStatsCollection(elementID), 
                GetActiveResults(elementID),
                elementID,scenarioID);

            return data;
        }

        /// <summary>
        /// Gets a stats collection
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        ICollectionFieldListManager GetStatsCollection(int elementID)
        {
            // Statistics do not depend on the time step, so one entry per element is kept until the
            // scenario changes; changed statistics are not picked up once cached.
            ClearCachesOnScenarioChange();
            if (StatsMap.ContainsKey(elementID))
            {
                return StatsMap[elementID];
            }
            // The cache stores whatever the cast yields, null included, so each element's
            // statistics are read from the field once per scenario.
            ICollectionFieldListManager stats = GutterStatsField.GetValue(elementID) as ICollectionFieldListManager;

            StatsMap.Add(elementID, stats);
            return stats;
        }

        /// <summary>
        /// Gets an Input Collection
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        ICollectionFieldListManager GetInputCollection(int elementID)
        {
            // Keyed by element only, so an element's input collection is read once and then reused
            // for the lifetime of this object.
            if (InputMap.ContainsKey(elementID))
            {
                return InputMap[elementID];
            }
            ICollectionFieldListManager input = GutterInputField.GetValue(elementID) as ICollectionFieldListManager;

            InputMap.Add(elementID, input);
            return input;
        }

        /// <summary>
        /// Gets Results collection from the active time step
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        ICollectionFieldListManager GetActiveResults(int elementID)
        {
            // The scenario id is read again on every call through the delegate, so a scenario
            // change takes effect with no rebuild. The caches are cleared whenever the scenario
            // differs from the one their entries were read for.
            int scenarioID = ClearCachesOnScenarioChange();
            return TimeManager.GetTimeStepResults(elementID, ((IScenario)_DataSet.ScenarioManager.Element(scenarioID)).ActiveTimeStep);
        } 

        /// <summary>
        /// Compares the delegate's scenario with the cached one. On a change, dropping the
        /// time-step manager and the stats map lets the lazy properties create empty ones on next
        /// use. For example, if 1 is cached and the delegate now returns 2, both caches are cleared
        /// and 2 is recorded, while input entries stay. The id is returned so the caller uses the
        /// same value that was compared.
        /// </summary>
        int ClearCachesOnScenarioChange()
        {
            int scenarioID = GetScenarioID();
            if (_CachedScenarioID != scenarioID)
            {
                _TimeStepManager = null;
                _StatsManagerMap = null;
                _CachedScenarioID = scenarioID;
            }
            return scenarioID;
        }

        /// <summary>
        /// Created on first use and again after each scenario change.
        /// </summary>
        Dictionary<int, ICollectionFieldListManager> StatsMap
        {
            get
            {
                if (_StatsManagerMap == null)
                {
                    _StatsManagerMap = new Dictionary<int, ICollectionFieldListManager>();
                }
                return _StatsManagerMap;
            }
        }


        Dictionary<int, ICollectionFieldListManager> InputMap
        {
            get
            {
                if (_InputManagerMap == null)
                {
                    _InputManagerMap = new Dictionary<int, ICollectionFieldListManager>();
                }
                return _InputManagerMap;
            }
        }

        /// <summary>
        /// Rebuilt lazily after a scenario change, which also discards every per-time-step entry.
        /// </summary>
        TimeStepManager TimeManager
        {
            get
            {
                if (_TimeStepManager == null)
                {
                    _TimeStepManager = new TimeStepManager(GutterResultsField);
                }
                return _TimeStepManager;
            }
        }
        #endregion




        #region IResultTimeVariantField Members


        public bool HasResults(int scenarioId)
        {
            // Answers true for any scenario id; the value readers check the wrapped results field
            // instead.
            return true;
        }

        public bool IsActive(int scenarioId)
        {
            // Likewise reports true for any scenario id.
            return true;
        }

        #endregion
    }
}
