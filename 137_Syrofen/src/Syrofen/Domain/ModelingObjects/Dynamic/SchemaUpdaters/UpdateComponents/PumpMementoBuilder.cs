/*
 * Splits one pump station into individual pump mementos. GeneratePumpMementos creates MaxPumpCount
 * mementos that share the station's geometry and links. It then hands each physical alternative's
 * pumps to the mementos by position, and copies the station's active flag to every memento for
 * each active topology alternative. The variable-count flag and the count map are read through the
 * properties after the call.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class PumpMementoBuilder
    {
        private bool _HasVariablePumpCounts;
        private List<PumpMemento> _PumpMems;
        private PumpStationData _CurrentPumpStation;
        private Dictionary<int, int> _PhysAltIDToCount = new Dictionary<int, int>();

        public List<PumpMemento> GeneratePumpMementos(PumpStationData pumpStation)
        {
            _CurrentPumpStation = pumpStation;
            _PumpMems = new List<PumpMemento>();
            // Numbering starts at 1: a station labeled PS with MaxPumpCount 3 yields PS.1, PS.2
            // and PS.3.
            for (int i = 1; i <= _CurrentPumpStation.MaxPumpCount; i++)
            {
                PumpMemento mem = new PumpMemento();
                mem.Label = string.Format("{0}.{1}", _CurrentPumpStation.Label, i.ToString());
                mem.Geometry = _CurrentPumpStation.Geometry;
                mem.DownstreamID = _CurrentPumpStation.DownstreamID;
                mem.InomingLinkID = _CurrentPumpStation.IncomingLinkID;

                _PumpMems.Add(mem);
            }
            // Replaces the initial empty map with the station's own map, so the property returns
            // that same instance.
            _PhysAltIDToCount = _CurrentPumpStation.PhysAltIDToCountMap;
            var ids = pumpStation.GetSupportedPhysicalAlternativeIDs();

            foreach (var id in ids)
            {
                SetPumpPhysicalAlternativeData(id);
            }

            var idsActive = pumpStation.GetSupportedActiveTopologyIDs();
            foreach (var id in idsActive)
            {
                SetPumpActiveTopologyAlternativeData(id);
            }
            return _PumpMems;
        }

        private void SetPumpPhysicalAlternativeData(int altID)
        {
            var station = _CurrentPumpStation.GetAlternativeData(altID);
            // Every physical alternative ID must be a key of the count map. Example: MaxPumpCount
            // 3 and a count of 2 set the variable flag.
            var stationPumpCount = _PhysAltIDToCount[altID];
           
            if (stationPumpCount != _CurrentPumpStation.MaxPumpCount) 
            { 
                _HasVariablePumpCounts = true;
            }


            // Pump i of the alternative goes to memento i, so an alternative may not hold more
            // pumps than MaxPumpCount. With 2 pumps out of 3, mementos 0 and 1 get data for this
            // alternative and memento 2 gets none.
            for (int i = 0; i < station.Pumps.Count; i++)
            {
                PumpMemento mem = _PumpMems[i];
                PumpData pump = station.Pumps[i];
                PumpAlternativeData pump_alt = new PumpAlternativeData();
                pump_alt.AltID = altID;
                pump_alt.Elevation = station.Elevation;
                pump_alt.InitialStatus = pump.InitialStatus;
                pump_alt.OffElevation = pump.OffElevation;
                pump_alt.OnElevation = pump.OnElevation;
                pump_alt.PumpDefinitionID = pump.PumpDefinitionID;
                pump_alt.SuctionElementID = station.SuctionID;
                pump_alt.GroundElevation = station.GroundElevation;

                mem.AddAlternativeData(altID, pump_alt);
            }
        }

        /// <summary>
        /// Every memento gets the station's flag for this alternative, whatever its pump count
        /// there.
        /// </summary>
        private void SetPumpActiveTopologyAlternativeData(int altID)
        {
            var isActiveTemp = _CurrentPumpStation.GetIsActive(altID);
            foreach (var m in _PumpMems)
            {
                m.AddActiveAlternativeData(altID, isActiveTemp);
            }
        }


        public bool HasVariablePumpCounts
        {
            get
            {
                return _HasVariablePumpCounts;
            }
        }

        public Dictionary<int, int> PhysAltIDToCountsMap
        {
            get
            {
                return _PhysAltIDToCount;
            }
        }
    }
}
