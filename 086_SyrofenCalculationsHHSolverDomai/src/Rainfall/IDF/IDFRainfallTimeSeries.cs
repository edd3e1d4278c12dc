/*
 * Computes rainfall intensity for a duration in minutes, choosing the method from
 * StormEventGroupType. Table groups interpolate the stored curve points. The Wallingford and flood
 * estimation types use dedicated UK calculators. The IDF curve, log polynomial and hydrologic
 * table types evaluate StormEventGroupLibrary equations with the Coefficients values. A NaN result
 * becomes zero, and every result is scaled by ClimateMultiplier. SupportsExtrapolation decides
 * whether table lookups extrapolate and whether equation durations are capped.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF
{
    public class IDFRainfallTimeSeries : RainfallCurveBase, IIDFRainfallTimeSeries
    {
        #region Constructors 

        /// <summary>
        /// This constructor sets no group, so StormEventGroupType stays at the base default,
        /// Calculated. ComputeIntensity sends that to its default branch, which returns zero. The
        /// two-argument constructor sets TableEquation instead.
        /// </summary>
        public IDFRainfallTimeSeries()
            : base(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Inches)
        {
    
        }

        public IDFRainfallTimeSeries(UnitConversionManager.UnitIndex timeUnitIndex, UnitConversionManager.UnitIndex valueUnitIndex)
            : base(timeUnitIndex, valueUnitIndex)
        {
            StormEventGroupType = StormEventGroupTypeEnum.TableEquation;
        }

        #endregion //Constructors

        #region Class Methods 

        public double ComputeIntensity(double durationMinutes)
        {
            double computedIntensity = Double.NaN;

            switch (StormEventGroupType)
            {
                case StormEventGroupTypeEnum.IdfTable: // the stored duration-intensity table group (100's reader fills its points)
                case StormEventGroupTypeEnum.TableEquation:
                case StormEventGroupTypeEnum.ShowTableEquation:
                case StormEventGroupTypeEnum.ExtendedTableEquation:
                    {
                        //Handle the Table Equation (IDF) storm group type.
                        //Retrieve the intensity of hyetograph using time of
                        //concentration.

                        Unit timeUnit = UnitConversionManager.Current.UnitAt(XUnitIndex);

                        // The curve's x axis may use any time unit, so the minutes are converted
                        // first; for example, 90 minutes becomes 1.5 when the x unit is hours.
                        double durationUnit = timeUnit.ConvertFrom(durationMinutes, Unit.Minutes);

                        //Handle the case where the duration we are using to compute the intensity might be outside the range of the RainfallCurve's duration.
                        InterpolationOptionType interpType = InterpolationOptionType.Extrapolate;
                        // With extrapolation off, durations outside the stored range take the
                        // value at the nearest end instead of continuing the trend.
                        if (!SupportsExtrapolation)
                        {
                            // Use flat-lining. 
                            interpType = InterpolationOptionType.NoExtrapolation; 
                        }
						var interpolatedValue = InterpolateValueAt(durationUnit, interpType);
						
                        computedIntensity = interpolatedValue;
                        // Negative interpolated values, which extrapolation can produce, are
                        // clamped to zero.
                        if (computedIntensity < 0)
                        {
                            computedIntensity = 0.0;
                        }
                        break;
                    }
                case StormEventGroupTypeEnum.WallingfordMethod:
                    {
                        // The duration is converted from minutes to hours.
                        double durationHours = Unit.Hours.ConvertFrom(durationMinutes, Unit.Minutes);
                        double returnPeriodYears = ReturnPeriod;
                        // Coefficients.M560 is treated as feet and converted to millimetres for
                        // the calculator.
                        double M560MM = Unit.Millimeters.ConvertFrom(this.Coefficients.M560, Unit.Feet);
                        double R = Coefficients.R;
                        // UKStandardLocation 0 selects the southern location variant; any other
                        // value selects the non-southern one.
                        bool isSouthernStandardLocation = Coefficients.UKStandardLocation == 0;

                        // calculated intensity taking a return period, M560, and R is in mm/hour into RD's time/depth time coordinates(e.g. inch/hr)           
                        double intensityMMperHr = WallingfordMethodRainfallCalculator.ComputeIntensity(durationHours, returnPeriodYears, M560MM, R, isSouthernStandardLocation);

                        double inchesPerHr = Unit.InchesPerHour.ConvertFrom(intensityMMperHr, Unit.MilliMetersPerHour);

                        computedIntensity = inchesPerHr;

                        if (computedIntensity < 0)
                        {
                            computedIntensity = 0.0;
                        }
                    }
                    break;
                case StormEventGroupTypeEnum.IdfCurveEquationType:
                    {
                        //Handle the IDF Curve storm group type.
                        //Retrieve intensity using the IDF Curve's appropriate
                        //equation.
                        double curveDuration = Math.Min(durationMinutes, 1440);
						// Without extrapolation the duration is capped at 1440 minutes, so 2000
						// minutes is evaluated as 1440; with it, the raw minutes are passed.
						// Either way the minutes go in alongside DurationUnit.
						if (SupportsExtrapolation)
						{
							curveDuration = durationMinutes;
						}

						computedIntensity = StormEventGroupLibrary.ComputeIDFCurveIntensity(curveDuration, this.Coefficients.a, this.Coefficients.b, this.Coefficients.n,
                            this.DurationUnit, this.IntensityUnit);
                        break;
                    }
                case StormEventGroupTypeEnum.IdfPolynomialLogType:
                    {
                        //Handle the IDF Curve Log Polynomial storm group type.
                        //Retrieve intensity using the IDF CUrve Log Polynomial's
                        //appropriate equation.
                        double curveDuration = Math.Min(durationMinutes, 120);
						// Same pattern with a 120-minute cap: 180 minutes becomes 120 when
						// SupportsExtrapolation is false.
						if (SupportsExtrapolation)
						{
							curveDuration = durationMinutes;
						}

						computedIntensity = StormEventGroupLibrary.ComputeIDFLogPolynomialIntensity(curveDuration, this.Coefficients.a, this.Coefficients.b,
                            this.Coefficients.c, this.Coefficients.d, this.DurationUnit, this.IntensityUnit);
                        break;
                    }
                case StormEventGroupTypeEnum.IDFHydrologicTableEquation:
                    {
                        // Handle the IDF Harmonized Storm Event Variation IDF Table Equation storm group type.
                        // Retrieve the intensity of the hyetograph using time of concentration.
                        double durationUnit = Math.Min(durationMinutes, 120);
						if (SupportsExtrapolation)
						{
							durationUnit = durationMinutes;
						}

						// Uses a, b, m and n plus ReturnPeriod; the duration is capped at 120
						// minutes only when extrapolation is off.
						computedIntensity = StormEventGroupLibrary.ComputeTableEquationIntensity(Coefficients.a, Coefficients.b, Coefficients.m, Coefficients.n,
                            durationUnit, ReturnPeriod, this.DurationUnit, this.IntensityUnit);
                        break;
                    }
                case StormEventGroupTypeEnum.FloodEstimationHandbookUKType:
					{
						// The depth calculator works in hours, and its result is treated as
						// millimetres.
						double durationHour = Unit.Hours.ConvertFrom(durationMinutes, Unit.Minutes);
						double calculatedDepth = StormEventGroupLibrary.ComputeFloodEstimationUKDepth(
							Coefficients.C,
							Coefficients.d1,
							Coefficients.d2,
							Coefficients.d3,
							Coefficients.e,
							Coefficients.f,
							durationHour,
							ReturnPeriod);

						// Dividing depth by hours gives the mean intensity in mm/h. For example,
						// 30 mm over 2 h gives 15 mm/h, about 0.59 in/h after conversion.
						double averageIntensity = calculatedDepth / durationHour;
                        computedIntensity = Unit.InchesPerHour.ConvertFrom(averageIntensity, Unit.MilliMetersPerHour);
                        break;
                  }
                // Groups not listed, such as Calculated, leave the result NaN, which the check
                // below turns into zero.
                default:
                    break;
            }

            if (Double.IsNaN(computedIntensity))
            {
                computedIntensity = 0.0;
            }

            // Example: 2.0 in/h with a ClimateMultiplier of 1.2 returns 2.4; the default
            // multiplier of 1.0 leaves the value unchanged.
            return computedIntensity * ClimateMultiplier;
        }

        #endregion //Class Methods

        #region Properties

        /// <summary>
        /// Created once per instance and never replaced, so callers set coefficient values on this
        /// object rather than assigning a new one.
        /// </summary>
        public IIDFCurveCoefficients Coefficients { get; } = new IDFCurveCoefficients();

        public UnitConversionManager.UnitIndex IntensityUnitIndex { get { return YUnitIndex; } }

        /// <summary>
        /// Both unit properties are looked up from the current UnitConversionManager on each access
        /// rather than stored.
        /// </summary>
        private Unit DurationUnit { get { return UnitConversionManager.Current.UnitAt(XUnitIndex); } }

        private Unit IntensityUnit { get { return UnitConversionManager.Current.UnitAt(YUnitIndex); } }

        /// <summary>
        /// Defaults to true, so equation durations are uncapped and table lookups extrapolate
        /// unless a caller turns it off.
        /// </summary>
        public bool SupportsExtrapolation { get; set; } = true;

        #endregion //Properties
    }
}
