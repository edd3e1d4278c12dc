/*
 * Builds a cross-section data object for one element id and a given shape. For each value it asks
 * the injected field manager for a field and its formatter. It sets the field's working unit index
 * from that formatter's display unit, then reads the value for the id. Every value is stored next
 * to its formatter. The irregular shape takes a second hop: the collection field's value for the
 * id is a field list manager. Station and elevation columns are fetched from it and zipped into
 * pairs. The field manager is the loader's only state.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.CrossSections
{
    /// <summary>
    /// Each Get...Data method assumes that every field it requests comes back non-null with a
    /// non-null formatter. A null from either throws NullReferenceException, and a stored value
    /// that is not a boxed double makes the (double) cast throw InvalidCastException.
    /// </summary>
    public class CrossSectionDataLoader : ICrossSectionDataLoader
    {
        /// <summary>
        /// Every field lookup and shape support check goes through this manager.
        /// </summary>
        private ICrossSectionFieldManager m_crossSectionFieldManager;

        // Public Methods
        public CrossSectionDataLoader(ICrossSectionFieldManager crossSectionFieldManager)
        {
            m_crossSectionFieldManager = crossSectionFieldManager;
        }

        /// <summary>
        /// Delegates unchanged, so the supported shapes are whatever the field manager says.
        /// Callers check this before calling the matching Get...Data method.
        /// </summary>
        public bool GetIsCrossSectionShapeSupported(CrossSectionShape crossSectionShape)
        {
            return CrossSectionFieldManager.GetIsCrossSectionShapeSupported(crossSectionShape);
        }

        /// <summary>
        /// Fetches the rise and span fields with their formatters, sets both working units, then
        /// reads both values for the id.
        /// </summary>
        public RectangularCrossSectionData GetRectangularCrossSectionData(int id)
        {
            NumericFormatter riseNumericFormatter;
            IUnitizedField riseUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Rectangular_Rise,
                    out riseNumericFormatter);

            NumericFormatter spanNumericFormatter;
            IUnitizedField spanUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Rectangular_Span,
                    out spanNumericFormatter);

            // Working unit indexes are set before any GetValue call. Reading the values first
            // would read them before the formatter's display unit is applied to the field.
            riseUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(riseNumericFormatter.DisplayUnit);
            spanUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(spanNumericFormatter.DisplayUnit);

            // GetValue returns object, and the (double) cast unboxes it, so the stored value must
            // be a boxed double.
            RectangularCrossSectionData ret
                = new RectangularCrossSectionData(
                    (double)riseUnitizedField.GetValue(id), riseNumericFormatter,
                    (double)spanUnitizedField.GetValue(id), spanNumericFormatter);

            return ret;
        }

        /// <summary>
        /// All four fields are fetched first, then all four working units are set, then all four
        /// values are read. Each value keeps its own formatter, so slopes and lengths can carry
        /// different display units.
        /// </summary>
        public TrapezoidalCrossSectionData GetTrapezoidalCrossSectionData(int id)
        {
            NumericFormatter riseNumericFormatter;
            IUnitizedField riseUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Trapezoidal_Rise,
                    out riseNumericFormatter);

            NumericFormatter bottomWidthNumericFormatter;
            IUnitizedField bottomWidthUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Trapezoidal_BottomWidth,
                    out bottomWidthNumericFormatter);

            NumericFormatter leftSideSlopeNumericFormatter;
            IUnitizedField leftSideSlopeUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Trapezoidal_LeftSideSlope,
                    out leftSideSlopeNumericFormatter);

            NumericFormatter rightSideSlopeNumericFormatter;
            IUnitizedField rightSideSlopeUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Trapezoidal_RightSideSlope,
                    out rightSideSlopeNumericFormatter);

            riseUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(riseNumericFormatter.DisplayUnit);
            bottomWidthUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(bottomWidthNumericFormatter.DisplayUnit);
            leftSideSlopeUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(leftSideSlopeNumericFormatter.DisplayUnit);
            rightSideSlopeUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(rightSideSlopeNumericFormatter.DisplayUnit);

            TrapezoidalCrossSectionData ret
                = new TrapezoidalCrossSectionData(
                    (double)riseUnitizedField.GetValue(id), riseNumericFormatter,
                    (double)bottomWidthUnitizedField.GetValue(id), bottomWidthNumericFormatter,
                    (double)leftSideSlopeUnitizedField.GetValue(id), leftSideSlopeNumericFormatter,
                    (double)rightSideSlopeUnitizedField.GetValue(id), rightSideSlopeNumericFormatter);

            return ret;
        }

        /// <summary>
        /// Same sequence as the rectangular case, using the parabolic rise and span field types.
        /// </summary>
        public ParabolicCrossSectionData GetParabolicCrossSectionData(int id)
        {
            NumericFormatter riseNumericFormatter;
            IUnitizedField riseUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Parabolic_Rise,
                    out riseNumericFormatter);

            NumericFormatter spanNumericFormatter;
            IUnitizedField spanUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Parabolic_Span,
                    out spanNumericFormatter);

            riseUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(riseNumericFormatter.DisplayUnit);
            spanUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(spanNumericFormatter.DisplayUnit);

            ParabolicCrossSectionData ret
                = new ParabolicCrossSectionData(
                    (double)riseUnitizedField.GetValue(id), riseNumericFormatter,
                    (double)spanUnitizedField.GetValue(id), spanNumericFormatter);

            return ret;
        }

        /// <summary>
        /// Single-value case: one diameter field is fetched, its working unit is set from its
        /// formatter, and it is then read for the id.
        /// </summary>
        public CircularCrossSectionData GetCircularCrossSectionData(int id)
        {
            NumericFormatter diameterNumericFormatter;
            IUnitizedField diameterUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Circular_Diameter,
                    out diameterNumericFormatter);

            diameterUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(diameterNumericFormatter.DisplayUnit);

            CircularCrossSectionData ret
                = new CircularCrossSectionData(
                    (double)diameterUnitizedField.GetValue(id), diameterNumericFormatter);

            return ret;
        }

        /// <summary>
        /// Bank stations come from scalar fields. The station-elevation table comes from a
        /// collection field whose value for this id is itself a field list manager, which is
        /// queried for station and elevation columns.
        /// </summary>
        public IrregularCrossSectionData GetIrregularCrossSectionData(int id)
        {
            NumericFormatter leftBankStationNumericFormatter;
            IUnitizedField leftBankStationUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Irregular_LeftBankStation,
                    out leftBankStationNumericFormatter);

            NumericFormatter rightBankStationNumericFormatter;
            IUnitizedField rightBankStationUnitizedField
                = CrossSectionFieldManager.GetCrossSectionField<IUnitizedField>(
                    CrossSectionFieldType.Irregular_RightBankStation,
                    out rightBankStationNumericFormatter);

            leftBankStationUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(leftBankStationNumericFormatter.DisplayUnit);
            rightBankStationUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(rightBankStationNumericFormatter.DisplayUnit);

            // Uses the overload that discards the formatter, and no working unit is set on the
            // collection field itself.
            ICollectionField stationElevationCollectionField
                = CrossSectionFieldManager.GetCrossSectionField<ICollectionField>(
                    CrossSectionFieldType.Irregular_StationElevationCollection);

            // The value stored in the collection field for this id is cast to a field list
            // manager. The station and elevation column lookups that follow are made against it.
            ICollectionFieldListManager stationElevationCollectionFieldListManager
                = (ICollectionFieldListManager)stationElevationCollectionField.GetValue(id);

            NumericFormatter stationNumericFormatter;
            NumericFormatter elevationNumericFormatter;

            IUnitizedField stationUnitizedField
                = CrossSectionFieldManager.GetCrossSectionCollectionField<IUnitizedField>(
                    CrossSectionFieldType.Irregular_StationElevationCollection_Station,
                    stationElevationCollectionFieldListManager,
                    out stationNumericFormatter);

            IUnitizedField elevationUnitizedField
                = CrossSectionFieldManager.GetCrossSectionCollectionField<IUnitizedField>(
                    CrossSectionFieldType.Irregular_StationElevationCollection_Elevation,
                    stationElevationCollectionFieldListManager,
                    out elevationNumericFormatter);

            // Both column working units are set before GetValues, so the two reads come after the
            // formatters' display units are applied.
            stationUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(stationNumericFormatter.DisplayUnit);
            elevationUnitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(elevationNumericFormatter.DisplayUnit);

            // Both columns are read as dictionaries and indexed below with integer keys 0 to
            // count-1. Each column's entries must therefore be keyed by row position.
            IDictionary stationValues = stationUnitizedField.GetValues();
            IDictionary elevationValues = elevationUnitizedField.GetValues();

            // Pairs only as many rows as the shorter column holds. With 5 stations and 4
            // elevations, count is 4 and the fifth station is dropped. Two empty columns give an
            // empty array, not null.
            int count = Math.Min(stationValues.Count, elevationValues.Count);
            GenericPair<double, double>[] pairs = new GenericPair<double, double>[count];

            for (int i = 0; i < count; i++)
            {
                // Row i pairs station i with elevation i, keeping column order.
                pairs[i] = new GenericPair<double, double>(
                    (double)stationValues[i], (double)elevationValues[i]);
            }

            // Bank stations are read here, after their working units were set above. Only the
            // station and elevation formatters go into the result; the two bank station formatters
            // are not kept.
            IrregularCrossSectionData ret
                = new IrregularCrossSectionData(
                    (double)leftBankStationUnitizedField.GetValue(id),
                    (double)rightBankStationUnitizedField.GetValue(id),
                    pairs, stationNumericFormatter, elevationNumericFormatter);

            return ret;
        }

        // Private Properties
        private ICrossSectionFieldManager CrossSectionFieldManager
        {
            get
            {
                return m_crossSectionFieldManager;
            }
        }
    }
}
