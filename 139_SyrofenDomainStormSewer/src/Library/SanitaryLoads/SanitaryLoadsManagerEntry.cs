/*
 * Describes one sanitary load on a node, in one of three kinds fixed at construction by
 * LoadDefinitionType; which of the other properties matter depends on that kind.
 * MergeEntryIfPossible folds a same-kind entry into this one and reports whether it did. Equals
 * compares the same kind-specific fields that merging keys on, plus the amounts.
 */
using System;

namespace Syrofen.Domain.StormSewer.Library.SanitaryLoads
{
    public class SanitaryLoadsManagerEntry
    {
        public SanitaryLoadsManagerEntry(LoadDefinitionEnum loadDefType)
        {
            LoadDefinitionType = loadDefType;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public bool MergeEntryIfPossible(SanitaryLoadsManagerEntry entry)
        {
            // Entries of different kinds never merge, and a kind outside the three cases also
            // falls through to false.
            if (LoadDefinitionType == entry.LoadDefinitionType)
            {
                switch (LoadDefinitionType)
                {
                    case LoadDefinitionEnum.SanitaryHydrographType:
                        // Hydrograph entries report a merge but nothing is combined: this entry
                        // keeps its own Hydrograph and the other's is not copied in.
                        return true;
                    case LoadDefinitionEnum.SanitaryPatternLoadType:
                        return MergePatternEntryIfPossible(entry);
                    case LoadDefinitionEnum.SanitaryUnitLoadType:
                        return MergeUnitLoadsIfPossible(entry);
                }
            }
            return false;
        }

        private bool MergePatternEntryIfPossible(SanitaryLoadsManagerEntry entry)
        {            
            // PatternID is nullable and two nulls compare equal, so fixed loads merge together;
            // e.g. base loads of 0.5 and 0.25 cfs become 0.75.
            if (PatternID == entry.PatternID)
            {
                BaseLoadInCfs += entry.BaseLoadInCfs;
                return true;
            }
            return false;
        }

        private bool MergeUnitLoadsIfPossible(SanitaryLoadsManagerEntry entry)
        {            
            // As with patterns, two entries with null unit load IDs match; counts of 3 and 2
            // become 5.
            if (UnitSanitaryLoadID == entry.UnitSanitaryLoadID)
            {
                LoadingUnitCount += entry.LoadingUnitCount;
                return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            // The direct cast throws for an object of another type, and a null obj fails when its
            // LoadDefinitionType is read.
            var comp = (SanitaryLoadsManagerEntry)obj;
            var thisComp = this;

            if (thisComp.LoadDefinitionType == comp.LoadDefinitionType)
            {
                switch (thisComp.LoadDefinitionType)
                {
                    case LoadDefinitionEnum.SanitaryUnitLoadType:
                        return thisComp.LoadingUnitCount == comp.LoadingUnitCount &&
                                thisComp.UnitSanitaryLoadID == comp.UnitSanitaryLoadID;
                    case LoadDefinitionEnum.SanitaryPatternLoadType:
                        // Base loads within 0.001 cfs count as equal, e.g. 1.0000 and 1.0005.
                        return thisComp.PatternID == comp.PatternID &&
                                Math.Abs(thisComp.BaseLoadInCfs - comp.BaseLoadInCfs) < 0.001;
                    case LoadDefinitionEnum.SanitaryHydrographType:
                        return thisComp.Hydrograph.Equals(comp.Hydrograph);
                    default:
                        break;
                }
            }
            return false;
        }

        public override string ToString()
        {
            string stringVal = LoadDefinitionType.ToString();
            switch (LoadDefinitionType)
            {
                case LoadDefinitionEnum.SanitaryHydrographType:
                    // A null hydrograph shows a count of 0 instead of throwing.
                    return string.Format("{0} Count: {1}", stringVal, Hydrograph == null ? 0 : Hydrograph.Count);
                case LoadDefinitionEnum.SanitaryPatternLoadType:
                    return string.Format("{0}: Pattern: {1} BaseFlow: {2}", stringVal, PatternID, BaseLoadInCfs);
                case LoadDefinitionEnum.SanitaryUnitLoadType:
                    return string.Format("{0}: UnitLoad: {1} LoadCount: {2}", stringVal, UnitSanitaryLoadID, LoadingUnitCount);
                default:
                    return "Invalid Entry";
            }
        }

        public bool IsFixedLoad
        {
            // A fixed load is a pattern-type entry whose PatternID is null.
            get { return LoadDefinitionType == LoadDefinitionEnum.SanitaryPatternLoadType && PatternID == null; }
        }        
        public LoadDefinitionEnum LoadDefinitionType { get; private set; }
        public double BaseLoadInCfs { get; set; }
        public int? PatternID { get; set; }
        public double LoadingUnitCount { get; set; }
        public int? UnitSanitaryLoadID { get; set; }
        public DataLoaders.ICurve Hydrograph { get; set; }
    }
}
