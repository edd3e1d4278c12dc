/*
 * Lets the SWMM input builder read model data by field name and element ID from one domain data
 * set. Callers describe the fields they need as DataManager entries: domain element, support
 * element, calculation option or result fields. GetDataChunk, ApplyToDataChunk or the
 * alternative-reader variants turn each entry into a chunklet and store it in a DataChunk under
 * the entry's field name. Chunklets differ in when they read: bulk ones load every value once,
 * individual ones read on each lookup, alternative-reader ones go through an alternative record
 * reader, and calc-option ones keep their first value. Chunklets for entries flagged for caching
 * are kept in one CachedDataMap and reused by later chunks. InitializeInstance must run before
 * Instance is used. Values tied to the active scenario are fixed the first time they are read.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Domain.StormSewer.Library.SanitaryLoads;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder;
using System.Linq;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Support.User;

#endregion Using Directives

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// A single shared instance, created by InitializeInstance and read through Instance, holds the
    /// data set, the name manager, the chunklet cache and lazily built factories.
    /// </summary>
    public class SwmmDataHelper
    {
        /// <summary>
        /// An ordered list of field descriptions that ApplyToDataChunk and
        /// ApplyAlternativeReaderToDataChunk walk in insertion order. Duplicate field names are not
        /// rejected here, but DataChunk.SetValues throws on the second one.
        /// </summary>
        public class DataManager : IEnumerable<DataManagerEntry>
        {
            /// <summary>
            /// Reset empties this list so the manager can be refilled. Chunklets already placed in
            /// the cache stay there.
            /// </summary>
            private List<DataManagerEntry> _Entries = new List<DataManagerEntry>();

            public void Reset()
            {
                _Entries.Clear();
            }

            /// <summary>
            /// Adds a domain element entry with an empty validation contract and no default value.
            /// </summary>
            public void AddEntry(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType)
            {
                var entry = new DataManagerEntry(fieldName, domType, altType, cache, chunkType, new ValidationContract(),null);
                _Entries.Add(entry);
            }

            /// <summary>
            /// Adds a domain element entry with a default value. Only the alternative-reader path
            /// uses it, returning it when a read value is null.
            /// </summary>
            public void AddEntryWithDefault(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType, object defaultValue)
            {
                var entry = new DataManagerEntry(fieldName, domType, altType, cache, chunkType, new ValidationContract(), defaultValue);
                _Entries.Add(entry);
            }

            /// <summary>
            /// The general domain element overload. The other domain overloads build a contract and
            /// call it.
            /// </summary>
            public void AddEntry(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType, ValidationContract contract, object defaultVal)
            {
                var entry = new DataManagerEntry(fieldName, domType, altType, cache, chunkType, contract, defaultVal);
                _Entries.Add(entry);
            }

            /// <summary>
            /// Builds a contract from the message key, so validation failures report that key.
            /// </summary>
            public void AddEntry(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType, MessageKeys key)
            {
                var contract = new ValidationContract(key);
                AddEntry(fieldName, domType, altType, cache, chunkType, contract,null);
            }

            public void AddEntryWithDefault(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType, MessageKeys key, object defaultVal)
            {
                var contract = new ValidationContract(key);
                AddEntry(fieldName, domType, altType, cache, chunkType, contract, defaultVal);
            }

            /// <summary>
            /// Support element overloads. The entry's DomType stays at its default value, and the
            /// cache key adds the support type.
            /// </summary>
            public void AddEntry(string fieldName, SupportElementType supportType, bool cache, DataChunkletType chunkType)
            {
                var entry = new DataManagerEntry(fieldName, supportType,cache,chunkType,new ValidationContract());
                _Entries.Add(entry);
            }

            public void AddEntry(string fieldName, SupportElementType supportType, bool cache, DataChunkletType chunkType, ValidationContract contract)
            {
                var entry = new DataManagerEntry(fieldName, supportType, cache, chunkType, contract);
                _Entries.Add(entry);
            }

            public void AddEntry(string fieldName, SupportElementType supportType, bool cache, DataChunkletType chunkType, MessageKeys key)
            {
                var contract = new ValidationContract(key);
                AddEntry(fieldName,supportType,cache,chunkType, contract);
            }

            /// <summary>
            /// Calculation option entries always use the Individual chunklet type. Their field
            /// comes from the named engine's calculation options manager.
            /// </summary>
            public void AddEntry(string fieldName, string engineName, bool cache)
            {
                var contract = new ValidationContract();
                var entry = new DataManagerEntry(fieldName, engineName, cache, contract);
                _Entries.Add(entry);
            }

            public void AddEntry(string fieldName, string engineName, bool cache, MessageKeys key)
            {
                var contract = new ValidationContract(key);
                var entry = new DataManagerEntry(fieldName, engineName, cache, contract);
                _Entries.Add(entry);
            }

            /// <summary>
            /// Result entries take the result record name and the engine name. Both become part of
            /// the cache key, so the same field label from different records or engines is cached
            /// separately.
            /// </summary>
            public void AddEntry(string fieldName, string resultRecordName, string engineName, bool cache, DataChunkletType chunkletType)
            {
                var contract = new ValidationContract();
                var entry = new DataManagerEntry(fieldName, resultRecordName, engineName, cache, chunkletType  ,contract);
                _Entries.Add(entry);
            }

            /// <summary>
            /// Returns the field names in entry order. The alternative path passes them to the
            /// record reader so one reader serves every entry.
            /// </summary>
            public String[] GetFieldNames()
            {
                var names = new string[_Entries.Count];
                for (int i = 0; i < names.Length; i++)
                {
                    names[i] = _Entries[i].FieldName;
                }
                return names;
            }

            #region IEnumerable Members

            public IEnumerator<DataManagerEntry> GetEnumerator()
            {
                return _Entries.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _Entries.GetEnumerator();
            }

            #endregion IEnumerable Members
        }

        /// <summary>
        /// Holds one field request. Each constructor sets ModelingElementType, which GetField and
        /// GetCacheKey use to choose the lookup. Fields that a given constructor does not set keep
        /// their type defaults.
        /// </summary>
        public class DataManagerEntry
        {
            private DataChunkletType _ChunkletType;
            private SupportElementType _SupportElementType;
            private ModelingElementType _ModelElType;
            private string _FieldName;
            private DomainElementType _DomType;
            private AlternativeType _AltType;
            private bool _CacheData;
            private ValidationContract _Contract;
            private string _EngineName;
            private object _DefaultVal;

            /// <summary>
            /// Support element entry. DomType and AltType keep their defaults and no default value
            /// is stored.
            /// </summary>
            public DataManagerEntry(string fieldName, SupportElementType supportElType, bool cache, DataChunkletType chunkType, ValidationContract contract)
            {
                _FieldName = fieldName;
                _SupportElementType = supportElType;
                _CacheData = cache;
                _ChunkletType = chunkType;
                _ModelElType = ModelingElementType.SupportElement;
                _Contract = contract;
            }

            /// <summary>
            /// Domain element entry. This is the only constructor that stores a default value.
            /// </summary>
            public DataManagerEntry(string fieldName, DomainElementType domType, AlternativeType altType, bool cache, DataChunkletType chunkType, ValidationContract contract, object defaultVal)
            {
                _FieldName = fieldName;
                _DomType = domType;
                _AltType = altType;
                _CacheData = cache;
                _ChunkletType = chunkType;
                _ModelElType = ModelingElementType.DomainElement;
                _DefaultVal = defaultVal;
                _Contract = contract;
            }

            /// <summary>
            /// Calculation options entry. The chunklet type is forced to Individual whatever the
            /// caller wants.
            /// </summary>
            public DataManagerEntry(string fieldName, string engineName, bool cache, ValidationContract contract)
            {
                _FieldName = fieldName;
                _EngineName = engineName;
                _CacheData = cache;
                _ChunkletType = DataChunkletType.Individual;
                _ModelElType = ModelingElementType.CalculationOptions;
                _Contract = contract;
            }

            /// <summary>
            /// Result entry. ResultRecord is set only here and stays null for the other kinds.
            /// </summary>
            public DataManagerEntry(string fieldName, string resultRecordName, string engineName, bool  cache, DataChunkletType chunkType ,ValidationContract contract)
            {
                _FieldName = fieldName;
                _EngineName = engineName;
                _CacheData = cache;
                _ChunkletType = chunkType;
                _ModelElType = ModelingElementType.Result;
                _Contract = contract;
                ResultRecord = resultRecordName;
            }

            public string FieldName
            {
                get { return _FieldName; }
            }

            public DomainElementType DomType
            {
                get { return _DomType; }
            }

            public AlternativeType AltType
            {
                get { return _AltType; }
            }

            public bool Cache
            {
                get { return _CacheData; }
            }

            public string EngineName
            {
                get { return _EngineName; }
            }

            public ValidationContract Contract
            {
                get { return _Contract; }
            }

            public DataChunkletType ChunkType
            {
                get { return _ChunkletType; }
            }

            public SupportElementType SupportElementType
            {
                get { return _SupportElementType; }
            }

            public ModelingElementType ModelingElementType
            {
                get { return _ModelElType; }
            }

            public object DefaultValue
            {
                get { return _DefaultVal; }
            }

            public string ResultRecord
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Maps field names to chunklets for one batch of requests. Every lookup indexes the map
        /// directly, so asking for a field that was never added throws KeyNotFoundException.
        /// </summary>
        public class DataChunk
        {
            private Dictionary<string, DataChunkletBase> _DataMap = new Dictionary<string, DataChunkletBase>();

            /// <summary>
            /// Reads the value and then runs the chunklet's contract on it. Validation needs a
            /// contract, which both Apply methods set on every chunklet they add.
            /// </summary>
            public object GetValueAndValidate(string field, int id, int elementType,out bool isValid)
            {
                var chunklet = _DataMap[field];
                var val = chunklet[id];

                isValid = chunklet.Contract.Validate(id, elementType, val,chunklet.FieldName);

                return val;
            }

            /// <summary>
            /// Convenience overload for callers that rely only on the contract's own reporting and
            /// ignore the validity flag.
            /// </summary>
            public object GetValueAndValidate(string field, int id, int elementType)
            {
                bool isValid;
                return GetValueAndValidate(field, id, elementType, out isValid);
            }

            public object GetValue(string field, int id)
            {
                return _DataMap[field][id];
            }

            /// <summary>
            /// Casts the boxed value directly. Unboxing needs the exact stored type, so asking for
            /// a double when an int was stored throws InvalidCastException.
            /// </summary>
            public T GetFieldValue<T>(string field, int id)
            {
                var val = _DataMap[field][id];
                return (T)val;
            }

            /// <summary>
            /// Sets the working unit on the chunklet's field, so later reads return values in that
            /// unit.
            /// </summary>
            public void SetUnit(string field, UnitConversionManager.UnitIndex unit)
            {
                _DataMap[field].SetUnit(unit);
            }

            /// <summary>
            /// Uses Dictionary.Add, so adding the same field name twice to one chunk throws
            /// ArgumentException.
            /// </summary>
            public void SetValues(string field, DataChunkletBase chunklet)
            {
                _DataMap.Add(field, chunklet);
            }

            public bool ContainsField(string fieldName)
            {
                return _DataMap.ContainsKey(fieldName);
            }    
        }

        /// <summary>
        /// Base for the reading strategies. It keeps the field name and the validation contract,
        /// and the indexer takes an element ID.
        /// </summary>
        public abstract class DataChunkletBase
        {
            private ValidationContract _Contract;

            public DataChunkletBase(IField field, string fieldName)
            {
                Field = field;
                FieldName = fieldName;
            }

            /// <summary>
            /// Needs the underlying field to be an IUnitizedField, because the cast throws
            /// otherwise.
            /// </summary>
            public void SetUnit(UnitConversionManager.UnitIndex unit)
            {
                ((IUnitizedField)Field).WorkingUnitIndex = unit;
            }

            public string FieldName { get; private set; }

            /// <summary>
            /// A cached chunklet is one shared object, so setting its contract here replaces the
            /// contract for every chunk holding it. The contract set last applies to all of them.
            /// </summary>
            public void SetContract(ValidationContract contract)
            {
                _Contract = contract;
            }

            public ValidationContract Contract
            {
                get { return _Contract; }
            }

            public abstract object this[int elementD] { get; }

            protected IField Field { get; private set; }
        }

        /// <summary>
        /// Caches the first value it reads and returns it for any later ID. It is read with
        /// CalcOptionID. For example, a first read with ID 4 and a later read with ID 9 both return
        /// the value read for 4.
        /// </summary>
        public class CalcOptionDataChunklet : DataChunkletBase
        {
            public CalcOptionDataChunklet(IField field, string fieldName) : base(field, fieldName)
            {
            }

            private object _Val;

            public override object this[int elementD]
            {
                get
                {
                    // A null result is not cached, so the field is read again on the next access.
                    if(_Val == null)
                        _Val = Field.GetValue(elementD);
                    return _Val;
                }
            }
        }

        /// <summary>
        /// Reads through an alternative record reader that may be shared with other chunklets. No
        /// IField is passed to the base, so Field stays null.
        /// </summary>
        public class AlternativeReaderDataChunklet : DataChunkletBase
        {
            /// <summary>
            /// Without a caller default, a null value read for an element becomes a boxed integer
            /// 0.
            /// </summary>
            private object _DefaultVal = 0; 

            public AlternativeReaderDataChunklet(string fieldName, IAlternativeRecordDataReader reader, object defaultVal = null)
                : base(null, fieldName)
            {
                if(defaultVal != null)
                    _DefaultVal = defaultVal;

                _SourceReader = reader;
            }

            private IDictionary _vals;
            private IAlternativeRecordDataReader _SourceReader;

            public override object this[int elementD]
            {
                get
                {
                    // Asks the reader for this field's values only on first access and keeps the
                    // dictionary for later lookups.
                    if (_vals == null)
                        _vals = _SourceReader.GetValues(FieldName);

                    var val = _vals[elementD];
                    // A null lookup result is replaced by the default. For example, with no caller
                    // default, a missing pipe value reads as 0.
                    if (val == null)
                        return _DefaultVal;
                        
                    return val;
                }
            }
        }

        /// <summary>
        /// Loads every element's value with one GetValues call on first access, then answers from
        /// that dictionary.
        /// </summary>
        public class BulkDataChunklet : DataChunkletBase
        {
            public BulkDataChunklet(IField field, string fieldName) : base(field, fieldName)
            {
            }

            private IDictionary _vals;

            public override object this[int elementD]
            {
                get
                {
                    if(_vals == null)
                        _vals = Field.GetValues();
                    return _vals[elementD];
                }
            }
        }

        /// <summary>
        /// Reads from the field on every access with no local copy. It is used for any chunk type
        /// other than Bulk.
        /// </summary>
        public class IndividualDataChunk : DataChunkletBase
        {
            public IndividualDataChunk(IField field, string fieldName)
                : base(field, fieldName)
            {
            }

            public override object this[int elementD]
            {
                get
                {
                    return Field.GetValue(elementD);
                }
            }
        }

        /// <summary>
        /// Two-level cache keyed by domain element type and then by cache key. It lets chunks built
        /// later share chunklets, and their already loaded values, with earlier ones.
        /// </summary>
        private class CachedDataMap
        {
            private Dictionary<DomainElementType, Dictionary<string, DataChunkletBase>> _CacheMap = new Dictionary<DomainElementType, Dictionary<string, DataChunkletBase>>(); 

            public bool Contains(DomainElementType domType, string field)
            {
                return _CacheMap.ContainsKey(domType) && _CacheMap[domType].ContainsKey(field);
            }

            /// <summary>
            /// Throws if the type or key is absent, so callers check Contains first.
            /// </summary>
            public DataChunkletBase GetDictionary(DomainElementType domType, string field)
            {
                return _CacheMap[domType][field];
            }

            /// <summary>
            /// Creates the inner dictionary for a new domain type on demand. Adding a key that
            /// already exists under the same type throws ArgumentException.
            /// </summary>
            public void AddDictionary(DomainElementType domType, string field, DataChunkletBase chunklet)
            {
                Dictionary<string, DataChunkletBase> vals;
                if (!_CacheMap.ContainsKey(domType))
                {
                    vals = new Dictionary<string, DataChunkletBase>();
                    _CacheMap.Add(domType, vals);
                }
                else
                {
                    vals = _CacheMap[domType];
                }
                vals.Add(field,chunklet);
            }    
        }

        #region Private Fields

        private ISwmmNameManager _NameManager;
        /// <summary>
        /// Sentinel meaning the calculation options ID has not been looked up yet.
        /// </summary>
        private const int NON_VALUE = -1;

        /// <summary>
        /// The element type that notices about channels name.
        /// </summary>
        public const int SWMM_ELEMENT_TYPE_CHANNEL = (int)DomainElementType.ChannelElementManager;
        private static SwmmDataHelper _Instance;
        private IDomainDataSet _DataSet;
        /// <summary>
        /// Engine name used by GetCalcOptionsValue and CalcOptionID to find calculation options.
        /// Entries added with their own engine name use that name instead.
        /// </summary>
        private string _CurrentEngine = "IxsalioProductEngine";
        private int _CalcOptionsID = NON_VALUE;
        private DataChunk _CalcOptionsDataChunk;
        private SanitaryLoadsNodeDataFactory _SanitaryLoadsNodeFactory;
        private GutterEngineDataFactory _GutterEngineFactory;
        private DataLoaderFactory _DataLoaderFactory;
        private NetworkMap _NetworkMap;
        private CachedDataMap _CachedDataMap = new CachedDataMap(); 

        private SwmmSimulationDataManager _SimData;

        #endregion Private Fields

        /// <summary>
        /// Private so that instances come only from InitializeInstance. A null name manager is
        /// replaced lazily by the NameManager property.
        /// </summary>
        private SwmmDataHelper(IDomainDataSet dataSet, ISwmmNameManager nameManager)
        {
            _NameManager = nameManager;
            _DataSet = dataSet;

            _NetworkMap = new NetworkMap();
        }

        private void InitializeSimData()
        {
            
        }

        #region Public Methods

        /// <summary>
        /// Sorts flow units into unit systems. Cubic meters per second, liters per second and
        /// million liters per day map to SI. Every other unit, listed or not, maps to US customary.
        /// </summary>
        public static UnitConversionManager.UnitSystemIndex GetUnitSystemForFlowUnit(UnitConversionManager.UnitIndex flowUnit)
        {
            switch (flowUnit)
            {
                case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
                case UnitConversionManager.UnitIndex.LitersPerSecond:
                case UnitConversionManager.UnitIndex.MillionLitersPerDay:
                    return UnitConversionManager.UnitSystemIndex.Si;
                case UnitConversionManager.UnitIndex.CubicFeetPerSecond:
                case UnitConversionManager.UnitIndex.GallonsPerMinute:
                case UnitConversionManager.UnitIndex.MGD:
                    return UnitConversionManager.UnitSystemIndex.UsCustomary;
                default:
                    return UnitConversionManager.UnitSystemIndex.UsCustomary;
            }
        }

        /// <summary>
        /// Asks the data set for the element's type ID and casts it to DomainElementType.
        /// </summary>
        public DomainElementType GetDomainElementTypeForID(int elementID)
        {
            return (DomainElementType)_DataSet.DomainElementTypeID(elementID);
        }

        public HmIDCollection GetDomainElementIDs(DomainElementType domType)
        {
            return _DataSet.DomainElementManager((int)domType).ElementIDs();
        }

        /// <summary>
        /// Replaces any existing instance, which drops its chunklet cache and lazily built objects.
        /// </summary>
        public static void InitializeInstance(IDomainDataSet dataSet, ISwmmNameManager nameManager = null)
        {
            _Instance = new SwmmDataHelper(dataSet,nameManager);
        }

        /// <summary>
        /// Sets the shared instance to null, after which Instance returns null until
        /// InitializeInstance runs again.
        /// </summary>
        public static void ClearOutInstance()
        {
            _Instance = null;
        }

        #endregion Public Methods

        #region Properties

        public static SwmmDataHelper Instance
        {
            get { return _Instance; }
        }

        public bool IsExportingToSWMM { get; set; }

        /// <summary>
        /// Reads straight from the cache without a Contains check. The field must have been cached
        /// by an earlier alternative-reader call using the same key; for the ApplyToDataChunk path
        /// that key comes from GetCacheKey.
        /// </summary>
        public object GetCachedValue(DomainElementType domType, string fieldName, int elementID)
        {
            return _CachedDataMap.GetDictionary(domType, fieldName)[elementID];
        }

        public DataChunk GetAlternativeReaderDataChunk(DataManager manager, DomainElementType domType, AlternativeType altType)
        {
            var chunk = new DataChunk();
            ApplyAlternativeReaderToDataChunk(manager, domType, altType, chunk);
            return chunk;
        }

        /// <summary>
        /// Builds one reader over every field name in the manager, cached or not, and shares it
        /// among all new chunklets. The cache key here is the plain field name.
        /// </summary>
        public void ApplyAlternativeReaderToDataChunk(DataManager manager, DomainElementType domType, AlternativeType altType, DataChunk chunk)
        {
            var fields = manager.GetFieldNames();
            var reader = GetAlternativeRecordDataReader(domType, altType, fields);
            foreach (var entry in manager)
            {
                DataChunkletBase chunklet = null;
                if(_CachedDataMap.Contains(entry.DomType, entry.FieldName))
                {
                    chunklet = _CachedDataMap.GetDictionary(entry.DomType, entry.FieldName);
                    chunklet.SetContract(entry.Contract);
                }
                else
                {
                    chunklet = new AlternativeReaderDataChunklet(entry.FieldName, reader, entry.DefaultValue);
                    chunklet.SetContract(entry.Contract);
                    if (entry.Cache)
                    {
                        _CachedDataMap.AddDictionary(entry.DomType, entry.FieldName, chunklet);
                    }
                }
                chunk.SetValues(entry.FieldName,chunklet);
            }
        }

        /// <summary>
        /// Resolves the active scenario's alternative of the given type, takes its record for the
        /// domain type, and opens a reader over the listed fields.
        /// </summary>
        private IAlternativeRecordDataReader GetAlternativeRecordDataReader(DomainElementType domType, AlternativeType altType, string[] fields)
        {
            int altId = GetAlternativeID(altType);
            IAlternative alt = (IAlternative)_DataSet.AlternativeManager((int)altType).Element(altId);
            IAlternativeRecord altRecord = alt.AlternativeRecord((int)domType);

            return altRecord.GetDataReader(fields);
        }

        /// <summary>
        /// Looks up the active scenario each call and returns the alternative ID that scenario uses
        /// for the given type.
        /// </summary>
        private int GetAlternativeID(AlternativeType altType)
        {
            int scenarioID = _DataSet.ScenarioManager.ActiveScenarioID;
            var scenario = (IScenario) _DataSet.ScenarioManager.Element(scenarioID);
            return scenario.AlternativeID((int)altType);
        }

        /// <summary>
        /// For each entry, reuses a cached chunklet when one exists. Otherwise it resolves the
        /// IField, builds a chunklet of the entry's chunk type, and caches it if the entry asks for
        /// that. Either way the contract is set and the chunklet is stored under the plain field
        /// name.
        /// </summary>
        public void ApplyToDataChunk(DataManager manager, DataChunk chunk)
        {
            foreach (DataManagerEntry entry in manager)
            {
                DataChunkletBase chunklet = null;
                // The cache key uses DomType even for support, calc-options and result entries,
                // where DomType stays at its default; support and result entries add their support
                // type or result record to the field key.
                var cacheKey = GetCacheKey(entry);
                if (_CachedDataMap.Contains(entry.DomType, cacheKey))
                {
                    chunklet = _CachedDataMap.GetDictionary(entry.DomType, cacheKey);
                    chunklet.SetContract(entry.Contract);
                }
                else
                {
                    var field = GetField(entry);
                    chunklet = GetNewDataChunklet(entry.ChunkType, entry.FieldName, field);
                    chunklet.SetContract(entry.Contract);
                    if (entry.Cache)
                    {
                        _CachedDataMap.AddDictionary(entry.DomType, cacheKey, chunklet);
                    }
                }
                chunk.SetValues(entry.FieldName, chunklet);
            }
        }

        /// <summary>
        /// Builds the cache key from the entry kind. For example, support field "Width" with
        /// support type 3 gives "Width|3". A result field gives field, record and engine joined by
        /// "|". Domain and calc-option entries use the field name alone.
        /// </summary>
        private static string GetCacheKey(DataManagerEntry entry)
        {
            switch (entry.ModelingElementType)
            {
                case ModelingElementType.SupportElement:
                    return entry.FieldName + "|" + (int)entry.SupportElementType;
                case ModelingElementType.Result:
                    return entry.FieldName + "|" + entry.ResultRecord + "|" + entry.EngineName;
                default:
                    return entry.FieldName;
            }
        }

        public DataChunk GetDataChunk(DataManager manager)
        {
            var chunk = new DataChunk();
            ApplyToDataChunk(manager, chunk);
            return chunk;
        }

        /// <summary>
        /// Collects active links at a node. Incoming link IDs are kept positive and outgoing ones
        /// are negated, so incoming 12 and outgoing 15 give [12, -15]. Inactive links are skipped.
        /// </summary>
        public List<int> GetConnectingLinksForNode(int nodeID)
        {
            var searchSet = (IDomainDataSetSearch) DataSet;
            var incomingIDs = searchSet.GetIncomingLinkIDsToNode(nodeID);
            var outgoingIDs = searchSet.GetOutcomingLinkIDsFromNode(nodeID);
            var connectingIDs = new List<int>();

            foreach (int id in incomingIDs)
            {
                if(IsDomainElementActive(id))
                    connectingIDs.Add(id);
            }
            foreach (int id in outgoingIDs)
            {
                if (IsDomainElementActive(id))
                    connectingIDs.Add(-id);
            }

            return connectingIDs;
        }

        /// <summary>
        /// Reads the active-topology flag for the element, resolving the field fresh on every call,
        /// and unboxes it as bool.
        /// </summary>
        public bool IsDomainElementActive(int elementID)
        {
            var domType = GetDomainElementTypeForID(elementID);
            var field = GetDomainElementField("HMIActiveTopologyIsActive", domType, AlternativeType.HMIActiveTopologyAlternative);
            return (bool)field.GetValue(elementID);
        }

        /// <summary>
        /// Adds a CalcOptionDataChunklet for the field on first request, using the current engine,
        /// and then reads it at CalcOptionID. The first value read is kept for the life of the
        /// instance.
        /// </summary>
        public object GetCalcOptionsValue(string fieldName)
        {
            if(!CalcOptionsDataChunk.ContainsField(fieldName))
            {
                DataChunkletBase chunklet = new CalcOptionDataChunklet(GetCalcOptionsField(fieldName,_CurrentEngine), fieldName);
                CalcOptionsDataChunk.SetValues(fieldName, chunklet);
            }

            return CalcOptionsDataChunk.GetValue(fieldName, CalcOptionID);
        }

        #endregion Properties

        /// <summary>
        /// When no name manager was supplied, builds one that derives names from element labels in
        /// the data set.
        /// </summary>
        public ISwmmNameManager NameManager
        {
            get
            {
                if (_NameManager == null)
                {
                    _NameManager = new LabelToNameManager(id => ((IDomainDataSetSearch)_DataSet).GetLabel(id));
                }
                return _NameManager;
            }
        }

        /// <summary>
        /// When the calculation option is true, returns the structure name alone. Otherwise it
        /// joins the structure and link names with an underscore: structure "S1" and link "C3" give
        /// "S1_C3".
        /// </summary>
        public string GetConduitControlName(int linkID, int structID)
        {
            bool applyControl = (bool) GetCalcOptionsValue("SwmmCalcOptionsType_ApplySWMMControlSet");
            return applyControl ?  NameManager[structID] : NameManager[structID] + "_" + NameManager[linkID];
        }

        public NetworkMap NetworkMap
        {
            get { return _NetworkMap; }
        }

        private DataChunk CalcOptionsDataChunk
        {
            get
            {
                if(_CalcOptionsDataChunk == null)
                {
                    _CalcOptionsDataChunk = new DataChunk();
                }
                return _CalcOptionsDataChunk;
            }
        }

        /// <summary>
        /// Only Bulk gets a bulk chunklet. Every other chunk type gets one that reads per element.
        /// </summary>
        private DataChunkletBase GetNewDataChunklet(DataChunkletType chunkType, string fieldName, IField field)
        {
            switch (chunkType)
            {
                case DataChunkletType.Bulk:
                    return new BulkDataChunklet(field, fieldName);
                default:
                    return new IndividualDataChunk(field, fieldName);
            }
            
        }

        /// <summary>
        /// Chooses the data set lookup from the entry kind, passing the parameters that kind
        /// recorded. Any other kind throws ArgumentOutOfRangeException.
        /// </summary>
        public IField GetField(DataManagerEntry entry)
        {
            switch (entry.ModelingElementType)
            {
                case ModelingElementType.DomainElement:
                    return GetDomainElementField(entry.FieldName, entry.DomType, entry.AltType);
                case ModelingElementType.SupportElement:
                    return GetSupportElementField(entry.FieldName, entry.SupportElementType);
                case ModelingElementType.CalculationOptions:
                    return GetCalcOptionsField(entry.FieldName, entry.EngineName);
                case ModelingElementType.Result:
                    return GetResultField(entry.FieldName, entry.ResultRecord, entry.EngineName);
                default:
                    throw new ArgumentOutOfRangeException("Invalid Modeling ElementType when getting field");
            }
        }

        public IField GetCalcOptionsField(string field, string engineName)
        {
            return _DataSet.ScenarioManager.CalculationOptionsManager(engineName).CalculationOptionsField(field);
        }

        public IField GetDomainElementField(string field, DomainElementType domType, AlternativeType altType)
        {
            return _DataSet.FieldManager.DomainElementField(field, (int)altType, (int)domType);
        }

        public IField GetSupportElementField(string field, SupportElementType supportType)
        {
            return _DataSet.FieldManager.SupportElementField(field, (int)supportType);
        }

        public IField GetResultField(string fieldLabel, string resultRecord, string engineName)
        {
            return _DataSet.FieldManager.ResultField(fieldLabel, engineName, resultRecord);
        }

        public int ActiveScenarioID
        {
            get { return _DataSet.ScenarioManager.ActiveScenarioID; }
        }

        /// <summary>
        /// Uses an "as" cast, so it returns null when the data set is not a DynamicDomainDataSet.
        /// The factories and GetPresentationUnitSystem depend on it.
        /// </summary>
        public DynamicDomainDataSet DataSet
        {
            get { return _DataSet as DynamicDomainDataSet; }
        }

        /// <summary>
        /// Takes the unit system from the display unit for depth. Meters, centimeters and
        /// millimeters mean SI, and any other unit means US customary.
        /// </summary>
        public UnitConversionManager.UnitSystemIndex GetPresentationUnitSystem()
        {
            var unit = DataSet.PresentationUnitManager.GetDisplayUnitFor("depth");

            return (unit.Name == Unit.Meters.Name ||
                    unit.Name == Unit.Centimeters.Name ||
                    unit.Name == Unit.Millimeters.Name)
                ? UnitConversionManager.UnitSystemIndex.Si
                : UnitConversionManager.UnitSystemIndex.UsCustomary;
        }

        /// <summary>
        /// Looked up from the active scenario on first access and then reused. A later change of
        /// active scenario is not reflected until a new instance is created.
        /// </summary>
        public int CalcOptionID
        {
            get
            {
                if (_CalcOptionsID == NON_VALUE)
                {
                    int activeScenarioID = _DataSet.ScenarioManager.ActiveScenarioID;
                    var activeScenario = (IScenario) _DataSet.ScenarioManager.Element(activeScenarioID);
                    _CalcOptionsID = activeScenario.CalculationOptionsID(_CurrentEngine);
                }
                return _CalcOptionsID;
            }
        }

        /// <summary>
        /// The sanitary, loader and gutter factories are each built once, on first access, for the
        /// scenario active at that time.
        /// </summary>
        public SanitaryLoadsNodeDataFactory SanitaryNodeFactory
        {
            get
            {
                if(_SanitaryLoadsNodeFactory == null)
                {
                    _SanitaryLoadsNodeFactory = new SanitaryLoadsNodeDataFactory(DataSet, DataSet.ScenarioManager.ActiveScenarioID, LoaderReadMethod.All);            
                }
                return _SanitaryLoadsNodeFactory;
            }
        }

        public DataLoaderFactory DataLoaderFactory
        {
            get
            {
                if(_DataLoaderFactory == null)
                {
                    _DataLoaderFactory = new DataLoaderFactory(DataSet, DataSet.ScenarioManager.ActiveScenarioID, LoaderReadMethod.All);
                }
                return _DataLoaderFactory;
            }
        }

        public GutterEngineDataFactory GutterDataFactory
        {
            get
            {
                if(_GutterEngineFactory == null)
                {
                    _GutterEngineFactory = new GutterEngineDataFactory(DataSet, DataSet.ScenarioManager.ActiveScenarioID);
                }
                return _GutterEngineFactory;
            }
        }

        /// <summary>
        /// Created on first access and kept for the life of the instance.
        /// </summary>
        public SwmmSimulationDataManager SimData
        {
            get
            {
                if (_SimData == null)
                {
                    _SimData = new SwmmSimulationDataManager();
                }
                return _SimData;
            }
        }
    }
}
