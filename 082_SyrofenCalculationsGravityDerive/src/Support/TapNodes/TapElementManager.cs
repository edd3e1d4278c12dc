/*
 * Keeps one elevation per tap ID in a dictionary, which TapElevationScenarioFile fills when
 * reading and enumerates when writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.Support.TapNodes
{
    public class TapElementManager: IEnumerable<KeyValuePair<Int32,Double>>
    {
        private Dictionary<Int32, Double> _TapMap = new Dictionary<Int32, Double>();

        public Boolean TapHasBeenAdded(Int32 tapId)
        {
            return _TapMap.ContainsKey(tapId);
        }

        /// <summary>
        /// Unknown IDs yield NaN instead of throwing, so callers must test for NaN before using the
        /// value.
        /// </summary>
        public Double GetElevation(Int32 tapID)
        {
            if (TapHasBeenAdded(tapID))
                return _TapMap[tapID];

            return  double.NaN;
        }

        public void RemoveTap(Int32 tapID)
        {
            // Removing an absent ID does nothing.
            _TapMap.Remove(tapID);
        }

        public Int32 Count
        {
                get { return _TapMap.Count;}   
        }
        /// <summary>
        /// Inserts or overwrites, so a tap ID repeated in a file keeps its last elevation.
        /// </summary>
        public void UpdateElevation(Int32 tapID, Double elevation)
        {
            if(TapHasBeenAdded(tapID))
            {
                _TapMap[tapID] = elevation;
            }
            else
                _TapMap.Add(tapID, elevation);

        }

        #region Implementation of IEnumerable<KeyValuePair<int,double>>

        /// <summary>
        /// Pairs come out in the dictionary's own order, which is the order in which the file
        /// writer saves them.
        /// </summary>
        public IEnumerator<KeyValuePair<Int32, Double>> GetEnumerator()
        {
            return _TapMap.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _TapMap.GetEnumerator();
        }
        #endregion
    }
}
