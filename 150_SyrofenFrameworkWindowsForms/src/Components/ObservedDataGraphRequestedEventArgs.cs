using System.Collections;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Windows.Forms.Components
{
    /// <summary>
    /// A request for a graph of the selected elements with a series of observed values: their
    /// label, dimension, formatter and units, and the (time, value) pairs as boxed doubles.
    /// </summary>
    public class ObservedDataGraphRequestedEventArgs : GraphRequestedEventArgs
    {
        public ObservedDataGraphRequestedEventArgs(IDictionary selectedElementIDsElementTypeIDs)
            : base(selectedElementIDsElementTypeIDs)
        {
            ObservedTimeAndDataPairs = new ArrayList();
        }

        public string GraphLabel { get; set; }

        public DimensionType YAxisDimensionType { get; set; }

        public string YAxisNumericFormatterName { get; set; }

        public Unit YAxisUnit { get; set; }

        public Unit TimeUnit { get; set; }

        /// <summary>Pairs of time and observed value.</summary>
        public IList ObservedTimeAndDataPairs { get; private set; }
    }
}
