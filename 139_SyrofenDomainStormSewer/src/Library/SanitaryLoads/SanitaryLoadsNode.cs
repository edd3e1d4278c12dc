/*
 * Collects the sanitary load entries of one element: pattern loads, unit loads and hydrographs.
 * Pattern and unit loads go through ApplyEntry, which first offers each new entry to existing
 * entries to merge and appends it only if none accepts it. Hydrographs are always appended as
 * separate entries. SplitLoads then sorts the entries for the caller into a summed fixed load,
 * pattern loads and hydrographs.
 */
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    #region SanitaryLoadsNode Definition
    public class SanitaryLoadsNode: IEnumerable<SanitaryLoadsManagerEntry>
    {
        #region Fields
        private List<SanitaryLoadsManagerEntry> _SanitaryLoads;
        private int _ElementID;
        #endregion

        #region Constructor
        public SanitaryLoadsNode(int elementID, int capacity)
        {
            _ElementID = elementID;
            _SanitaryLoads = new List<SanitaryLoadsManagerEntry>(capacity);
        }
        #endregion

        #region Public (internal) implementation
        public SanitaryLoadsManagerEntry this[int index]
        {
            get
            {
                return _SanitaryLoads[index];
            }
        }

        /// <summary>
        /// Appends the other node's entries as they are, with no merge step, so matching entries
        /// can end up side by side.
        /// </summary>
        public void MergeNode(SanitaryLoadsNode node)
        {
            _SanitaryLoads.AddRange(node._SanitaryLoads);
        }

        /// <summary>
        /// Appends to the caller's lists without clearing them. Pattern entries without a pattern
        /// ID are summed into fixedLoad: e.g. 0.1 and 0.2 with no pattern plus 0.3 on pattern 5
        /// give fixedLoad 0.3 and one pattern entry. Unit-load entries are skipped.
        /// </summary>
        public void SplitLoads(out double fixedLoad, IList<SanitaryLoadsManagerEntry> patternLoads, IList<SanitaryLoadsManagerEntry> hydrographs)
        {
            fixedLoad = 0;
            foreach (var entry in _SanitaryLoads)
            {
                switch (entry.LoadDefinitionType)
                {
                    case LoadDefinitionEnum.SanitaryPatternLoadType:
                        {
                            if (entry.PatternID != null)
                                patternLoads.Add(entry);
                            else
                                fixedLoad = fixedLoad + entry.BaseLoadInCfs;
                            break;
                        }
                    case LoadDefinitionEnum.SanitaryHydrographType:
                        {
                            hydrographs.Add(entry);
                            break;
                        }
                }
            }
        }

        public int Count
        {
            get
            {
                return _SanitaryLoads.Count;
            }
        }
        #endregion

        #region Private Implementation
        public void AddPatternLoad(double baseLoadInCfs, int? patternID)
        {
            var entry = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryPatternLoadType);
            entry.PatternID = patternID;
            entry.BaseLoadInCfs = baseLoadInCfs;
            ApplyEntry(entry);
        }

        public void AddUnitLoad(double unitCount, int? unitLoadID)
        {
            var entry = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryUnitLoadType);
            entry.UnitSanitaryLoadID = unitLoadID;
            entry.LoadingUnitCount = unitCount;
            ApplyEntry(entry);
        }

        public void AddTimeSeries(Library.DataLoaders.ICurve hyd)
        {
            var entry = new SanitaryLoadsManagerEntry(LoadDefinitionEnum.SanitaryHydrographType);
            entry.Hydrograph = hyd;
            _SanitaryLoads.Add(entry);
        }

        /// <summary>
        /// Stops at the first existing entry whose MergeEntryIfPossible returns true; only when
        /// none does is the entry added as new.
        /// </summary>
        private void ApplyEntry(SanitaryLoadsManagerEntry entry)
        {
            foreach (SanitaryLoadsManagerEntry existing in _SanitaryLoads)
            {
                if (existing.MergeEntryIfPossible(entry))
                    return;
            }
            _SanitaryLoads.Add(entry);
        }
        #endregion

        #region IEnumerator Members
        public IEnumerator<SanitaryLoadsManagerEntry> GetEnumerator()
        {
            return _SanitaryLoads.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _SanitaryLoads.GetEnumerator();
        }
        #endregion
    }
    #endregion
}
