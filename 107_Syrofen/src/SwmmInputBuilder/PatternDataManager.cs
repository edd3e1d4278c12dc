/*
 * Process-wide singleton that caches patterns by ID and writes each one into the SWMM input file
 * at most once. InitializeInstance must run before Instance is used, since it sets up the pattern
 * reader singleton and an adapter bound to the input file; until then Instance is null.
 * PurgeInstance drops both singletons, and a new InitializeInstance starts with empty caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.SwmmInputBuilder
{
    public class PatternDataManager
    {
        private PatternAdapter _PatternAdapter;
        private Hashset _WrittenPatterns = new Hashset();
        private PatternReader _PatternReader;
        private Dictionary<int, CachedPattern> _PatternMap = new Dictionary<int, CachedPattern>();
        private static PatternDataManager _Instance;

        private PatternDataManager()
        {
        }

        /// <summary>
        /// Reads the map without loading, so GetPatternData must already have been called for this
        /// ID or the lookup throws KeyNotFoundException.
        /// </summary>
        public void WritePatternIfNeeded(int patternID)
        {
            if (PatternNotWritten(patternID))
            {
                CachedPattern pattern = _PatternMap[patternID];
                _PatternAdapter.WritePattern(pattern);
                _WrittenPatterns.Add(patternID);
            }
        }


        private void InitializeData(SwmmInputFile file)
        {
            _PatternReader = PatternReader.Instance;
            _PatternAdapter = new PatternAdapter(file);
        }

        private bool PatternNotWritten(int patternID)
        {
            return !_WrittenPatterns.Contains(patternID);
        }

        /// <summary>
        /// Builds the pattern through the reader on first request and returns the same cached
        /// object on later calls.
        /// </summary>
        public CachedPattern GetPatternData(int patternID)
        {
            if (_PatternMap.ContainsKey(patternID))
            {
                return _PatternMap[patternID];
            }
           
            var pattern = _PatternReader.BuildPattern(patternID);
            _PatternMap.Add(patternID, pattern);

            return pattern;
        }
        
        public static void InitializeInstance(SwmmInputFile inputfile)
        {
            PatternReader.InitializeInstance();

            _Instance = new PatternDataManager();
            _Instance.InitializeData(inputfile); 
        }

        public static PatternDataManager Instance
        {
            get
            {
                return _Instance;
            }
        }

        public static void PurgeInstance()
        {
            _Instance = null;
            PatternReader.PurgeInstance();
        }
        
    }
}
