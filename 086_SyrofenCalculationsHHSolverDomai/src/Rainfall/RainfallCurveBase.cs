/*
 * Base for rainfall curves: a unitized x-y series with time on x and rainfall values on y, plus
 * storm metadata (guid, storm group, depth type, return period and climate multiplier). Each
 * shorter constructor chains to the full one, filling in minutes and inches, id 0, an empty label,
 * Guid.Empty, the Calculated group, User depth type and a zero return period.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Calculations.HHSolver.Domain.Library.Rainfall;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Rainfall
{
    public abstract class RainfallCurveBase : UnitizedXYSeries, IRainfallCurve
    {
        #region Constructors 

        public RainfallCurveBase()
            : this(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.Inches)
        {
        }

        public RainfallCurveBase(UnitConversionManager.UnitIndex timeUnitIndex, UnitConversionManager.UnitIndex valueUnitIndex)
            : this(timeUnitIndex, valueUnitIndex, 0, string.Empty, Guid.Empty, StormEventGroupTypeEnum.Calculated, StormEventDepthTypeEnum.User, 0.0)
        {
        }

        public RainfallCurveBase(UnitConversionManager.UnitIndex timeUnitIndex, UnitConversionManager.UnitIndex valueUnitIndex, int id, string label)
            : this(timeUnitIndex, valueUnitIndex, id, label, Guid.Empty, StormEventGroupTypeEnum.Calculated, StormEventDepthTypeEnum.User, 0.0)
        {
        }

        /// <summary>
        /// The same id is passed to the series base for both of its first two arguments, and the
        /// time and value unit indexes go to it as the x and y units.
        /// </summary>
        public RainfallCurveBase(UnitConversionManager.UnitIndex timeUnitIndex,
                                 UnitConversionManager.UnitIndex valueUnitIndex,
                                 int id,
                                 string label,
                                 Guid guid,
                                 StormEventGroupTypeEnum stormEventGroupType,
                                 StormEventDepthTypeEnum stormEventDepthType,
                                 double returnPeriod)
            : base(id, id, timeUnitIndex, valueUnitIndex)
        {
            Label = label;
            Guid = guid;
            StormEventGroupType = stormEventGroupType;
            StormEventDepthType = stormEventDepthType;
            ReturnPeriod = returnPeriod;
        }

        #endregion //Constructors

        #region Properties

        public Guid Guid { get; set; }

        public StormEventGroupTypeEnum StormEventGroupType { get; set; }

        public StormEventDepthTypeEnum StormEventDepthType { get; set; }

        public double ReturnPeriod { get; set; }

        /// <summary>
        /// Defaults to 1.0, so intensity is unscaled until a caller sets a multiplier;
        /// IDFRainfallTimeSeries multiplies its result by it.
        /// </summary>
        public double ClimateMultiplier { get; set; } = 1.0;

        #endregion //Properties
    }
}
