/*
 * Holds one IConduitCoverData per conduit ID in a dictionary and provides lookup, upsert, removal
 * and enumeration; TapElevationScenarioFile creates one alongside its tap map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.Calculations.GravityDerived.Support.TerrainModel
{
    public class ConduitCoverDataManager: IEnumerable<KeyValuePair<Int32,IConduitCoverData>>
    {

        private Dictionary<Int32, IConduitCoverData> _ConduitCoverMap = new Dictionary<Int32, IConduitCoverData>();

        /// <summary>
        /// Reports whether cover data is stored for conduitId.
        /// </summary>
        public Boolean TapHasBeenAdded(Int32 conduitId)
        {
            return _ConduitCoverMap.ContainsKey(conduitId);
        }

        /// <summary>
        /// Returns null for an unknown ID, so callers must check before using the result.
        /// </summary>
        public IConduitCoverData GetConduitCoverData(Int32 conduitId)
        {
            if (TapHasBeenAdded(conduitId))
            {
                return _ConduitCoverMap[conduitId];
            }

            return  null;
        }

        /// <summary>
        /// Removing an ID that is absent does nothing.
        /// </summary>
        public void RemoveConduitCoverData(Int32 conduitId)
        {
            _ConduitCoverMap.Remove(conduitId);
        }

        public Int32 Count
        {
            get { return _ConduitCoverMap.Count;}   
        }
        /// <summary>
        /// Overwrites an existing entry for the ID, otherwise adds one, so an ID never appears
        /// twice.
        /// </summary>
        public void UpdateConduitCoverData(Int32 conduitId, IConduitCoverData conduitCoverData)
        {
            if (TapHasBeenAdded(conduitId))
            {
                _ConduitCoverMap[conduitId] = conduitCoverData;
            }
            else
                _ConduitCoverMap.Add(conduitId, conduitCoverData);
        }

        #region IEnumerable<KeyValuePair<int,IConduitCoverData>> Members

        /// <summary>
        /// Enumerates the live dictionary, so changing the manager during a foreach throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<KeyValuePair<Int32, IConduitCoverData>> GetEnumerator()
        {
            return _ConduitCoverMap.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _ConduitCoverMap.GetEnumerator();
        }

        #endregion
    }
}
