/*
 * Maps each unit load ID to the pattern ID that one pattern setup element assigns to it. The
 * loader reads the setup's row count and collection, skips rows with no unit load, and fills the
 * map. Rows with no pattern add nothing, so lookups for them return null, just as for an ID that
 * is not in the map.
 */
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    #region PatternLoadSetup Definition
    public class PatternLoadSetup
    {
        #region Fields
        private Dictionary<int, int> _UnitLoadToPatternMap;
        #endregion

        public PatternLoadSetup(int elementID, int capacity)
        {
            ElementID = elementID;
            _UnitLoadToPatternMap = new Dictionary<int, int>(capacity);
        }

        /// <summary>
        /// A null pattern is not stored. Dictionary.Add throws ArgumentException if the same unit
        /// load ID is added twice.
        /// </summary>
        public void AddPatternForUnitLoad(int unitLoadID, int? patternID)
        {
            if (patternID == null)
                return;

            _UnitLoadToPatternMap.Add(unitLoadID, (int)patternID);
        }

        /// <summary>
        /// Returns null for any unit load with no mapped pattern.
        /// </summary>
        public int? GetPatternForUnitLoad(int unitLoadID)
        {
            return _UnitLoadToPatternMap.ContainsKey(unitLoadID) ? _UnitLoadToPatternMap[unitLoadID] : null;
        }

        public int ElementID
        {
            get;
            private set;
        }
    }
    #endregion

    #region DataLoader Definition
    public class PatternLoadSetupDataLoader : SupportElementDataLoaderBase<PatternLoadSetup>
    {
        #region Constructor        
        public PatternLoadSetupDataLoader(LoaderReadMethod readMethod, SanitaryLoadsNodeDataFactory dataFactory)
            : base(readMethod, dataFactory)
        {
        }
        #endregion

        #region Overrides
        protected override SupportElementType SupportType
        {
            get
            {
                return SupportElementType.PatternSetupElementManager;
            }
        }

        protected override string[] FieldsToInitialize
        {
            get
            {
                return new string[] { "PatternSetupCollectionCount", 
                                      "PatternSetupCollection"};
            }
        }

        /// <summary>
        /// The row count sizes the map. A count of zero or less skips reading the collection and
        /// yields an empty setup.
        /// </summary>
        protected override PatternLoadSetup GetNewElementImpl()
        {
            int count = (int) GetFieldValue("PatternSetupCollectionCount", CurrentID);

            PatternLoadSetup newElement = new PatternLoadSetup(CurrentID, count);
            if (count > 0)
            {
                var collection = (ICollectionFieldListManager)GetFieldValue("PatternSetupCollection", CurrentID);
                var unitLoadIDs = collection.Field("PatternSetupCollection_SetupUnitLoad");
                var patternIDs = collection.Field("PatternSetupCollection_SetupPattern");
                for (var i = 0; i < count; i++)
                {
                    // Both columns are read as nullable, so empty cells come back as null instead
                    // of throwing.
                    int? unitLoadID = (int?)unitLoadIDs.GetValue(i);
                    int? patternID = (int?)patternIDs.GetValue(i);
                    if (unitLoadID == null)
                        continue;
                    newElement.AddPatternForUnitLoad((int)unitLoadID, patternID);
                    
                }
            }

            return newElement;
        }
        #endregion
    }
    #endregion
}
