/*
 * Holds one element's hydrograph: its label, its time and flow unit indexes, and its points. The
 * points are enumerated once into a private list at construction, so later changes to the source
 * sequence do not change this hydrograph. The point objects themselves are shared, not copied.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.HydrographImporter
{
    public class ImporterHydrograph : IImporterHydrograph
    {
        List<IImporterHydrographPoint> _Points;

        public ImporterHydrograph(string elLabel, UnitConversionManager.UnitIndex timeUnit, UnitConversionManager.UnitIndex flowUnit, IEnumerable<IImporterHydrographPoint> points)
        {
            ElementLabel = elLabel;
            TimeUnit = timeUnit;
            FlowUnit = flowUnit;
            _Points = new List<IImporterHydrographPoint>(points);
        }

        public IImporterHydrographPoint this[int index]
        {
            // An index outside 0 to Count minus one throws ArgumentOutOfRangeException from the
            // list.
            get { return _Points[index]; }
        }

        public int Count
        {
            get { return _Points.Count; }
        }

        public string ElementLabel
        {
            get;
            private set;
        }

        public UnitConversionManager.UnitIndex FlowUnit
        {
            get;
            private set;
        }

        public UnitConversionManager.UnitIndex TimeUnit
        {
            get;
            private set;
        }

        public IEnumerator<IImporterHydrographPoint> GetEnumerator()
        {
            return _Points.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator forwards to the typed one, so both walk the same list.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

}
