// The IDF (intensity-duration-frequency) tables that the InRoads IDF import writes into a
// data set's rainfall library: the table type (Syrofen.Calculations.GravityDerived.GravitySewerDeskItems),
// the per-data-set manager reached through IdfMgr() and the synch
// state of a depth. Kept here beside its only caller; the namespace's nearest part is 082.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Syrofen.Domain;

namespace Syrofen.Calculations.GravityDerived.GravitySewerDeskItems
{
    /// <summary>One frequency (return period) column of an IDF table.</summary>
    public class IntensityDurationFrequencyFrequency
    {
        internal IntensityDurationFrequencyFrequency(int key, string label) { DatabaseKey = key; Label = label; }
        public int DatabaseKey { get; private set; }
        public string Label { get; private set; }
    }

    /// <summary>A named IDF table: durations in minutes, frequencies, and a depth per cell.</summary>
    public class IntensityDurationFrequency
    {
        private readonly List<int> _durations = new List<int>();
        private readonly List<IntensityDurationFrequencyFrequency> _frequencies = new List<IntensityDurationFrequencyFrequency>();
        private readonly Dictionary<KeyValuePair<int, int>, double> _depths = new Dictionary<KeyValuePair<int, int>, double>();
        private readonly Dictionary<KeyValuePair<int, int>, Syrofen.StormSewer.Support.InRoads.IDF_SynchState> _states = new Dictionary<KeyValuePair<int, int>, Syrofen.StormSewer.Support.InRoads.IDF_SynchState>();

        internal IntensityDurationFrequency(string name) { Name = name; }

        public string Name { get; private set; }
        public IList<int> Durations { get { return _durations.AsReadOnly(); } }
        public IList<IntensityDurationFrequencyFrequency> Frequencies { get { return _frequencies.AsReadOnly(); } }

        public void AddDuration(int minutes)
        {
            if (!_durations.Contains(minutes)) _durations.Add(minutes);
        }

        public IntensityDurationFrequencyFrequency AddFrequency(string label)
        {
            var f = new IntensityDurationFrequencyFrequency(_frequencies.Count + 1, label);
            _frequencies.Add(f);
            return f;
        }

        /// <summary>Sets the depth of a duration and frequency.</summary>
        public void Depth(int duration, int frequencyKey, double depth, Syrofen.StormSewer.Support.InRoads.IDF_SynchState state)
        {
            var key = new KeyValuePair<int, int>(duration, frequencyKey);
            _depths[key] = depth;
            _states[key] = state;
        }

        /// <summary>The depth of a duration and frequency; NaN where none was set.</summary>
        public double Depth(int duration, int frequencyKey)
        {
            double d;
            return _depths.TryGetValue(new KeyValuePair<int, int>(duration, frequencyKey), out d) ? d : double.NaN;
        }
    }

    /// <summary>The IDF tables of one data set, by name.</summary>
    public class IntensityDurationFrequencyManager
    {
        private readonly Dictionary<string, IntensityDurationFrequency> _tables = new Dictionary<string, IntensityDurationFrequency>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Adds a table of that name, replacing one that stood under it.</summary>
        public IntensityDurationFrequency AddIDF(string name)
        {
            var idf = new IntensityDurationFrequency(name);
            _tables[name] = idf;
            return idf;
        }

        public IntensityDurationFrequency IDF(string name)
        {
            IntensityDurationFrequency idf;
            return _tables.TryGetValue(name, out idf) ? idf : null;
        }

        /// <summary>The tables in the order they were added.</summary>
        public IEnumerable<IntensityDurationFrequency> Tables { get { return _tables.Values; } }
    }
}

namespace Syrofen.StormSewer.Support.InRoads
{
    using Syrofen.Calculations.GravityDerived.GravitySewerDeskItems;

    /// <summary>Whether an IDF depth is as read (Original) or changed since.</summary>
    public enum IDF_SynchState
    {
        Original = 0,
        Modified = 1
    }

    public static class IntensityDurationFrequencyDataSetExtensions
    {
        private static readonly ConditionalWeakTable<IDomainDataSet, IntensityDurationFrequencyManager> _managers =
            new ConditionalWeakTable<IDomainDataSet, IntensityDurationFrequencyManager>();

        /// <summary>The IDF tables of this data set.</summary>
        public static IntensityDurationFrequencyManager IdfMgr(this IDomainDataSet dataSet)
        {
            return _managers.GetValue(dataSet, d => new IntensityDurationFrequencyManager());
        }
    }
}
