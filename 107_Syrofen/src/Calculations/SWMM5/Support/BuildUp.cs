using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
    /// <summary>
    /// A land use's buildup of one pollutant (or of all, when no pollutant is named), as the
    /// BUILDUP section writes it: a maximum buildup per unit of the normalizer (area or curb
    /// length) in the given unit system.
    /// </summary>
    public abstract class BuildUp
    {
        protected BuildUp(double maxBuildUp, BldupNormalizerEnum normalizer, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID)
        {
            MaxBuildUp = maxBuildUp;
            Normalizer = normalizer;
            UnitSystem = unitSystem;
            SourcePollutantID = sourcePollutantID;
        }

        public abstract BuildupFunctEnum FunctionType { get; }

        public double MaxBuildUp { get; private set; }

        public BldupNormalizerEnum Normalizer { get; private set; }

        public UnitConversionManager.UnitSystemIndex UnitSystem { get; private set; }

        public int? SourcePollutantID { get; private set; }

        public BuildUp ConvertBuildUpToUnitSystem(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            return toUnitSystem == UnitSystem ? this : ConvertToImpl(toUnitSystem);
        }

        protected abstract BuildUp ConvertToImpl(UnitConversionManager.UnitSystemIndex toUnitSystem);

        /// <summary>
        /// The factor that turns a mass per normalizer unit of this buildup's unit system into the
        /// other one's: pounds per acre or per foot of curb against kilograms per hectare or per
        /// metre.
        /// </summary>
        protected double MassPerNormalizerFactor(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            bool toSi = toUnitSystem == UnitConversionManager.UnitSystemIndex.Si;
            Unit mass = toSi ? Unit.Pounds : Unit.Kilograms;
            Unit toMass = toSi ? Unit.Kilograms : Unit.Pounds;
            Unit per = Normalizer == BldupNormalizerEnum.AreaNormalizerType
                ? (toSi ? Unit.Acres : Unit.Hectares)
                : (toSi ? Unit.Feet : Unit.Meters);
            Unit toPer = Normalizer == BldupNormalizerEnum.AreaNormalizerType
                ? (toSi ? Unit.Hectares : Unit.Acres)
                : (toSi ? Unit.Meters : Unit.Feet);
            return toMass.ConvertFrom(1.0, mass) / toPer.ConvertFrom(1.0, per);
        }
    }

    /// <summary>
    /// A buildup given by a formula of the maximum buildup, a rate constant and a formula constant.
    /// </summary>
    public abstract class BuildUpFormula : BuildUp
    {
        protected BuildUpFormula(double maxBuildUp, double rateConstant, double formulaConst, BldupNormalizerEnum normalizer, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID)
            : base(maxBuildUp, normalizer, unitSystem, sourcePollutantID)
        {
            RateConstant = rateConstant;
            FormulaConst = formulaConst;
        }

        public double RateConstant { get; private set; }

        public double FormulaConst { get; private set; }

        protected abstract double ConvertRateConstant(UnitConversionManager.UnitSystemIndex toUnitSystem);

        protected abstract BuildUpFormula GetNew(double maxBuildUp, double rateConstant, double formulaConst, UnitConversionManager.UnitSystemIndex unitSystem);

        protected override BuildUp ConvertToImpl(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            return GetNew(MaxBuildUp * MassPerNormalizerFactor(toUnitSystem), ConvertRateConstant(toUnitSystem), FormulaConst, toUnitSystem);
        }
    }

    /// <summary>
    /// Power buildup: the rate constant is a mass per normalizer unit per day to the power of the
    /// formula constant, so it converts as the maximum buildup does.
    /// </summary>
    public class PowerBuildUpFunction : BuildUpFormula
    {
        public PowerBuildUpFunction(double maxBuildUp, double rateConstant, double powerConst, BldupNormalizerEnum normalizer, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID = null)
            : base(maxBuildUp, rateConstant, powerConst, normalizer, unitSystem, sourcePollutantID)
        {
        }

        public override BuildupFunctEnum FunctionType => BuildupFunctEnum.PowerBuildupFunctType;

        protected override double ConvertRateConstant(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            return RateConstant * MassPerNormalizerFactor(toUnitSystem);
        }

        protected override BuildUpFormula GetNew(double maxBuildUp, double rateConstant, double formulaConst, UnitConversionManager.UnitSystemIndex unitSystem)
        {
            return new PowerBuildUpFunction(maxBuildUp, rateConstant, formulaConst, Normalizer, unitSystem, SourcePollutantID);
        }
    }

    /// <summary>
    /// No buildup ("NONE").
    /// </summary>
    public class NoBuildUp : BuildUp
    {
        public NoBuildUp(int? sourcePollutantID)
            : base(0, BldupNormalizerEnum.AreaNormalizerType, UnitConversionManager.UnitSystemIndex.None, sourcePollutantID)
        {
        }

        public override BuildupFunctEnum FunctionType => BuildupFunctEnum.NoBuildupFunctType;

        protected override BuildUp ConvertToImpl(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            return this;
        }
    }

    /// <summary>
    /// External buildup: a time series of buildup rates (time in hours, mass per normalizer unit
    /// per day) scaled by a factor, up to the maximum buildup.
    /// </summary>
    public class BuildUpTimeSeries : BuildUp, IEnumerable<GenericPoint>
    {
        private readonly List<GenericPoint> _Points = new List<GenericPoint>();

        public BuildUpTimeSeries(double maxBuildUp, BldupNormalizerEnum normalizer, double scaleFactor, UnitConversionManager.UnitSystemIndex unitSystem, int? sourcePollutantID = null)
            : base(maxBuildUp, normalizer, unitSystem, sourcePollutantID)
        {
            ScaleFactor = scaleFactor;
        }

        public override BuildupFunctEnum FunctionType => BuildupFunctEnum.TimeSeriesBuildup;

        public double ScaleFactor { get; private set; }

        public void AddPoint(double time, double rate)
        {
            _Points.Add(new GenericPoint(time, rate));
        }

        protected override BuildUp ConvertToImpl(UnitConversionManager.UnitSystemIndex toUnitSystem)
        {
            double factor = MassPerNormalizerFactor(toUnitSystem);
            BuildUpTimeSeries converted = new BuildUpTimeSeries(MaxBuildUp * factor, Normalizer, ScaleFactor, toUnitSystem, SourcePollutantID);
            foreach (GenericPoint point in _Points)
                converted.AddPoint(point.X, point.Y * factor);
            return converted;
        }

        public IEnumerator<GenericPoint> GetEnumerator()
        {
            return _Points.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
