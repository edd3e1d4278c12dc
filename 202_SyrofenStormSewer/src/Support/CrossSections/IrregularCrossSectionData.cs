/*
 * Holds one element's irregular cross-section: left and right bank stations, an ordered array of
 * station-elevation pairs, and the formatters for stations and for elevations.
 * CrossSectionDataLoader fills it through the full constructor, and every member can also be set
 * afterwards.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
    /// <summary>
    /// No values are checked. The bank stations need not lie within the pairs' station range, and
    /// the pairs are kept in the order given.
    /// </summary>
    public class IrregularCrossSectionData
    {
        private double m_leftBankStation;
        private double m_rightBankStation;
        /// <summary>
        /// The array is stored by reference, not copied, so changes made through the caller's
        /// reference show up here, and vice versa through the getter.
        /// </summary>
        private GenericPair<double, double>[] m_stationElevationPairs;
        private NumericFormatter m_stationNumericFormatter;
        private NumericFormatter m_elevationNumericFormatter;

        // Public Methods
        public IrregularCrossSectionData()
        {
            // provides a default constructor
        }

        /// <summary>
        /// The parameterless constructor leaves both bank stations at 0 and the pair array and both
        /// formatters null. This constructor sets all five fields.
        /// </summary>
        public IrregularCrossSectionData(double leftBankStation, double rightBankStation, GenericPair<double, double>[] stationElevationPairs, NumericFormatter stationNumericFormatter, NumericFormatter elevationNumericFormatter)
        {
            m_leftBankStation = leftBankStation;
            m_rightBankStation = rightBankStation;
            m_stationElevationPairs = stationElevationPairs;
            m_stationNumericFormatter = stationNumericFormatter;
            m_elevationNumericFormatter = elevationNumericFormatter;
        }

        // Public Properties
        public double LeftBankStation
        {
            get
            {
                return m_leftBankStation;
            }

            set
            {
                m_leftBankStation = value;
            }
        }

        public double RightBankStation
        {
            get
            {
                return m_rightBankStation;
            }

            set
            {
                m_rightBankStation = value;
            }
        }

        /// <summary>
        /// The setter replaces the whole array reference. Editing elements of the returned array
        /// changes this object in place.
        /// </summary>
        public GenericPair<double, double>[] StationElevationPairs
        {
            get
            {
                return m_stationElevationPairs;
            }

            set
            {
                m_stationElevationPairs = value;
            }
        }

        public NumericFormatter StationNumericFormatter
        {
            get
            {
                return m_stationNumericFormatter;
            }

            set
            {
                m_stationNumericFormatter = value;
            }
        }

        public NumericFormatter ElevationNumericFormatter
        {
            get
            {
                return m_elevationNumericFormatter;
            }

            set
            {
                m_elevationNumericFormatter = value;
            }
        }
    }
}
