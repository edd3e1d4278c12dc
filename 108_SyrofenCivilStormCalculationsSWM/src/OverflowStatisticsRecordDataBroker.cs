/*
 * Reads two per-node overflow statistics from a scenario's SWMM output: the maximum overflow and
 * the time of that maximum. It also holds a three-level cache of result values and two helpers
 * that find the largest entry in an array. The broker first checks that the output reader is open
 * and that the element is a mapped node. It then finds the node index, preferring the negated ID
 * when that ID is mapped, and picks the statistic by field name. GetValuesOverTime gives back only
 * the base class's NaN array. ResultAttributeCacheManager creates its inner maps on demand, so
 * callers must use ValueExists before GetValue.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Registered with the base under the "OverflowStatistics" name and answers only the two
    /// overflow field names below; every other name yields NaN.
    /// </summary>
    public class OverflowStatisticsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OverflowStatisticsRecordDataBroker"/> class.
        /// </summary>
        /// <param name="resultDataConnection">The result data connection.</param>
        public OverflowStatisticsRecordDataBroker( SWMMResultDataConnection resultDataConnection ): 
            base( resultDataConnection, "OverflowStatistics" ){}


        #region ResultRecordDataBrokerBase Members
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <param name="timeStep">The time step.</param>
        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            // The open check uses the general output reader, while the statistics themselves are
            // read from the SW2 reader that the same connection returns for this scenario.
            Syrofen.Calculations.SWMMResultReader.SWMMResultReader SWReader =
                base.SWMMResultDataConnection.OutputReader(scenarioID);
            // The mapping test uses the positive ID, so an element whose positive ID is unmapped
            // returns NaN. This is true even when its negated ID is mapped, which means the
            // negated lookup in GetNodeIndex only runs for elements that pass this test.
            if (!(SWReader.IsOpen() && base.SWMMResultDataConnection.IsMappedNode(elementID, scenarioID)))
                return double.NaN;

            int nodeIndex = GetNodeIndex(elementID, scenarioID);
            Syrofen.Calculations.SWMMResultReader.SW2Results.SW2ResultReader sw2reader = base.SWMMResultDataConnection.SWOutputReader(scenarioID);
            switch (fieldTypeName)
            {
                case "OverflowStatistics_MaximumOverflow":
                    // The reader's result is cast to double and returned boxed as object, matching
                    // the NaN returned on the other paths.
                    return (double)sw2reader.NodeStatistics.GetResult(Syrofen.Calculations.SWMMResultReader.SW2Results.NodeStatistics.MaxOverflow, nodeIndex);
                case "OverflowStatistics_TimeToMaximumOverflow":
                    return (double)sw2reader.NodeStatistics.GetResult(Syrofen.Calculations.SWMMResultReader.SW2Results.NodeStatistics.MaxOverflowTime, nodeIndex);
                default:
                    // Unknown field names yield NaN instead of throwing, so a caller cannot tell
                    // an unsupported field from a missing value.
                    return double.NaN;
            }
            
        }

        /// <summary>
        /// Gets the values over time.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // No reader or mapping check is made here; every element and field gets the base's NaN
            // series for the scenario.
            return base.NaNDoubleArray(scenarioID);
        }


        #endregion

        private int GetNodeIndex(int elementID, int scenarioID)
        {
            // The negated ID takes priority. For example, element 12 uses NodeIndex(-12) whenever
            // -12 is mapped, and NodeIndex(12) otherwise.
            if (base.SWMMResultDataConnection.IsMappedNode(-elementID, scenarioID))
            {
                return base.SWMMResultDataConnection.NodeIndex(-elementID, scenarioID);
            }
            return base.SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
        }
    }

    /// <summary>
    /// Maps scenario ID to element ID to field name to a boxed value, using plain dictionaries
    /// created the first time each key is set.
    /// </summary>
    internal class ResultAttributeCacheManager
    {
        Dictionary<int, Dictionary<int, Dictionary<string, object>>> _CachedValueManager = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();
        /// <summary>
        /// Fetches or creates the scenario map and the element map, then adds or overwrites the
        /// field value, so a second call with the same three keys replaces the first value.
        /// </summary>
        internal void SetValue(int scenarioID, int elementID, string fieldTypeName, object val)
        {
            Dictionary<int, Dictionary<string, object>> elementIDMap = this.GetElementIDMap(scenarioID);
            Dictionary<string, object> fieldMap = this.GetFieldMap(elementIDMap, elementID);
            this.SetValue(fieldMap, fieldTypeName, val);
        }
        /// <summary>
        /// Works as a get-or-add: a lookup through this method leaves an empty map behind for a
        /// scenario that was not cached before.
        /// </summary>
        private Dictionary<int, Dictionary<string, object>> GetElementIDMap(int scenarioID)
        {
            if (this._CachedValueManager.ContainsKey(scenarioID))
            {
                return this._CachedValueManager[scenarioID];
            }
            else
            {
                Dictionary<int, Dictionary<string, object>> elementIDMap = new Dictionary<int, Dictionary<string, object>>();
                this._CachedValueManager.Add(scenarioID, elementIDMap);
                return elementIDMap;
            }
        }
        /// <summary>
        /// Follows the same get-or-add rule one level down, so an unknown element gets an empty
        /// field map added to the scenario map.
        /// </summary>
        private Dictionary<string, object> GetFieldMap(Dictionary<int, Dictionary<string, object>> elementMap, int elementID)
        {
            if (elementMap.ContainsKey(elementID))
            {
                return elementMap[elementID];
            }
            else
            {
                Dictionary<string, object> fieldMap = new Dictionary<string, object>();
                elementMap.Add(elementID, fieldMap);
                return fieldMap;
            }
        }
        /// <summary>
        /// Adds the field when it is new and replaces the stored value when it already exists, so
        /// duplicate keys never throw.
        /// </summary>
        private void SetValue(Dictionary<string, object> fieldMap, string fieldName, object value)
        {
            if(fieldMap.ContainsKey(fieldName))
            {
                fieldMap[fieldName] = value;
            }
            else
            {
                fieldMap.Add(fieldName, value);
            }
        }

        /// <summary>
        /// Removes everything cached for one scenario in one step and does nothing when the
        /// scenario was never cached.
        /// </summary>
        internal void PurgeScenarioData(int scenarioID)
        {
            if (_CachedValueManager.ContainsKey(scenarioID))
            {
                _CachedValueManager.Remove(scenarioID);
            }
        }

        internal bool ValueExists(int scenarioID, int elementID, string fieldName)
        {

            // The && short-circuits, so each indexer runs only after the key it needs has been
            // confirmed at the level above.
            if (_CachedValueManager.ContainsKey(scenarioID)
                && _CachedValueManager[scenarioID].ContainsKey(elementID)
                && _CachedValueManager[scenarioID][elementID].ContainsKey(fieldName))
            {
                return true;
            }

            return false;
        }

        internal object GetValue(int scenarioID, int elementID, string fieldName)
        {
            // Indexes all three levels directly and throws KeyNotFoundException if any key is
            // missing; check with ValueExists first.
            return _CachedValueManager[scenarioID][elementID][fieldName];
        }
    }

    public static class StatisticHandler
    {
        /// <summary>
        /// Starts from double.MinValue and index 0, and the strict &gt; keeps the first of equal
        /// maxima. For {3, 7, 7} the result is 7 at index 1. An empty array gives MinValue and 0,
        /// and NaN entries never compare greater, so they are skipped.
        /// </summary>
        public static void GenerateMaxValue(int elementID,double[] vals, out double maxValue, out int maxIndex)
        {
            maxValue = double.MinValue;
            maxIndex = 0;
            for (int i = 0; i < vals.Length; i++)
            {
                double val = vals[i];
                if (val > maxValue)
                {
                    maxValue = val;
                    maxIndex = i;
                }

            }
        }
        /// <summary>
        /// Follows the same scan as the double overload, but each float is widened to double for
        /// the comparison and for the stored maximum.
        /// </summary>
        public static void GenerateMaxValue(int elementID,float[] vals, out double maxValue, out int maxIndex)
        {
            maxValue = double.MinValue;
            maxIndex = 0;
            for (int i = 0; i < vals.Length; i++)
            {
                float val = vals[i];
                if (val > maxValue)
                {
                    maxValue = val;
                    maxIndex = i;
                }

            }
        }
    }
}
