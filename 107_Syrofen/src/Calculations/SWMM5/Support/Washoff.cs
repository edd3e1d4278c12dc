/*
 * Washoff functions for a pollutant, each carrying removal and cleaning efficiencies, an optional
 * pollutant ID and the flow unit its parameters are expressed in. The base class derives the unit
 * system from the flow unit and provides ConvertToUnitSystem. That method returns the same
 * instance when the target flow unit matches, and otherwise asks the subclass to build a new
 * object tagged with the target unit. Exponential and rating-curve subclasses rescale their
 * coefficient by a conversion factor raised to the exponent, while the EMC subclass keeps its mean
 * value unchanged.
 */
using System;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.SWMM5.Support
{
    public abstract class Washoff
    {
        public Washoff( double removalEff, double cleaningEff, int? pollutantID, UnitConversionManager.UnitIndex flowUnit )
        {
            PollutantID = pollutantID;
            UnitSystem = UnitSystemFromFlowUnit( flowUnit );
            FlowUnit = flowUnit;

            RemovalEfficiency = removalEff;
            CleaningEfficiency = cleaningEff;
        }

        public abstract WashoffFunctEnum FunctionType { get; }

        /// <summary>
        /// Only cubic meters per second, liters per second and megaliters per day count as SI;
        /// every other flow unit falls to US customary.
        /// </summary>
        protected UnitConversionManager.UnitSystemIndex UnitSystemFromFlowUnit( UnitConversionManager.UnitIndex flowUnit )
        {
            switch ( flowUnit )
            {
                case UnitConversionManager.UnitIndex.CubicMetersPerSecond:
                case UnitConversionManager.UnitIndex.LitersPerSecond:
                case UnitConversionManager.UnitIndex.MegaLitersPerDay:
                    return UnitConversionManager.UnitSystemIndex.Si;

                default:
                    return UnitConversionManager.UnitSystemIndex.UsCustomary;
            }
        }

        protected abstract Washoff ConvertToImpl( UnitConversionManager.UnitIndex toFlowUnit );

        /// <summary>
        /// Conversions return a new object and leave this one unchanged, since all properties have
        /// private setters; equal flow units short-circuit to this same instance.
        /// </summary>
        public Washoff ConvertToUnitSystem( UnitConversionManager.UnitIndex toFlowUnit )
        {
            if ( toFlowUnit == FlowUnit )
            {
                return this;
            }

            return ConvertToImpl( toFlowUnit );
        }

        public UnitConversionManager.UnitSystemIndex UnitSystem { get; private set; }

        public int? PollutantID { get; private set; }

        public double CleaningEfficiency { get; private set; }

        public double RemovalEfficiency { get; private set; }

        protected UnitConversionManager.UnitIndex FlowUnit { get; private set; }
    }

    public class WashoffExponential : Washoff
    {
        public WashoffExponential( double removalEff, double cleaningEff, double coeff, double exp, int? pollutantID, UnitConversionManager.UnitIndex flowUnit )
            : base( removalEff, cleaningEff, pollutantID, flowUnit )
        {
            Exponent = exp;
            Coeff = coeff;
        }

        public override WashoffFunctEnum FunctionType
        {
            get
            {
                return WashoffFunctEnum.ExponentialFunctType;
            }
        }

        /// <summary>
        /// The factor depends only on the target's unit system, choosing between a millimeter-inch
        /// and an inch-millimeter conversion. The coefficient is multiplied by factor raised to the
        /// exponent, so with a factor of 4 and an exponent of 0.5 the coefficient doubles.
        /// </summary>
        protected override Washoff ConvertToImpl( UnitConversionManager.UnitIndex toFlowUnit )
        {
            double factor = UnitSystemFromFlowUnit( toFlowUnit ) == UnitConversionManager.UnitSystemIndex.Si
                ? Unit.Millimeters.ConversionFactor( Unit.Inches )
                : Unit.Inches.ConversionFactor( Unit.Millimeters );

            return new WashoffExponential( RemovalEfficiency,
                CleaningEfficiency,
                Coeff * Math.Pow( factor, Exponent ),
                Exponent,
                PollutantID,
                toFlowUnit );
        }

        public double Exponent { get; private set; }

        public double Coeff { get; private set; }
    }

    public class WashoffEMC : Washoff
    {
        public WashoffEMC( double removalEff, double cleaningEff, double meanVal, int? pollutantID, UnitConversionManager.UnitIndex flowUnit )
            : base( removalEff, cleaningEff, pollutantID, flowUnit )
        {
            MeanVal = meanVal;
        }

        public override WashoffFunctEnum FunctionType
        {
            get
            {
                return WashoffFunctEnum.EmcFunctType;
            }
        }

        /// <summary>
        /// The mean value is copied as is; only the flow unit tag changes.
        /// </summary>
        protected override Washoff ConvertToImpl( UnitConversionManager.UnitIndex toFlowUnit )
        {
            return new WashoffEMC( RemovalEfficiency,
                CleaningEfficiency,
                MeanVal,
                PollutantID,
                toFlowUnit );
        }

        public double MeanVal { get; private set; }
    }

    public class WashoffRatingCurve : Washoff
    {
        public WashoffRatingCurve( double removalEff, double cleaningEff, double coeff, double exp, int? pollutantID, UnitConversionManager.UnitIndex toFlowUnit )
            : base( removalEff, cleaningEff, pollutantID, toFlowUnit )
        {
            Exponent = exp;
            Coeff = coeff;
        }

        public override WashoffFunctEnum FunctionType
        {
            get
            {
                return WashoffFunctEnum.RatingCurveFunctType;
            }
        }

        /// <summary>
        /// Unlike the exponential case, the factor comes from the actual source and target flow
        /// units looked up in the current UnitConversionManager, so conversions within one unit
        /// system also rescale. The coefficient is multiplied by factor to the power of the
        /// exponent, so an exponent of 1 scales it linearly and an exponent of 0 leaves it
        /// unchanged.
        /// </summary>
        protected override Washoff ConvertToImpl( UnitConversionManager.UnitIndex toFlowUnitIndex )
        {
            Unit toUnit = UnitConversionManager.Current.UnitAt( toFlowUnitIndex );
            Unit fromUnit = UnitConversionManager.Current.UnitAt( FlowUnit );

            double factor = toUnit.ConversionFactor( fromUnit );

            return new WashoffRatingCurve( RemovalEfficiency,
                CleaningEfficiency,
                Coeff * Math.Pow( factor, Exponent ),
                Exponent,
                PollutantID,
                toFlowUnitIndex );
        }

        public double Exponent { get; private set; }

        public double Coeff { get; private set; }
    }
}
