/*
 * Wraps the pumps built from one pump station. The constructor runs a new PumpMementoBuilder once
 * and keeps its memento list, its variable-count flag and its per-physical-alternative pump count
 * map. IsVariableCountForAlternativeID compares a stored count with the number of mementos.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpGroup
    {
        private Dictionary<int, int> _PhysAltIDToCount;
        private bool _HasVariableCounts;
        private List<PumpMemento> _Pumps;
        private PumpStationData _SourcePumpStation;

        #region Constructors

        public PumpGroup(PumpStationData sourceStation)
        {
            _SourcePumpStation = sourceStation;
            InitializePumps();
        }

        private void InitializePumps()
        {
            PumpMementoBuilder builder = new PumpMementoBuilder();
            _Pumps = builder.GeneratePumpMementos(_SourcePumpStation);
            _HasVariableCounts = builder.HasVariablePumpCounts;
            _PhysAltIDToCount = builder.PhysAltIDToCountsMap;
        }

        #endregion

        #region Public Properties

        public List<PumpMemento> Pumps
        { get { return _Pumps; } }

        public PumpStationData SourceStation
        { get { return _SourcePumpStation; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the first memento, which the builder labels with suffix 1; throws
        /// ArgumentOutOfRangeException when the station produced no mementos.
        /// </summary>
        public PumpMemento GetLeadPumpMemento()
        {
            return _Pumps[0];
        }

        public bool HasVariableCounts
        {
            get
            {
                return _HasVariableCounts;
            }
        }

        /// <summary>
        /// Returns false without a lookup when no alternative differs in count; otherwise the ID
        /// must be a key of the map. Example: with 3 mementos, a count of 2 gives true and a count
        /// of 3 gives false.
        /// </summary>
        public bool IsVariableCountForAlternativeID(int physAltID)
        {
            if (HasVariableCounts)
            {
                int count = PhysAltIDToCount[physAltID];
                return count != _Pumps.Count;
            }
            else
            {
                return false;
            }
        }

        public Dictionary<int, int> PhysAltIDToCount
        {
            get
            {
                return _PhysAltIDToCount;
            }
        }
        #endregion
    }
}
