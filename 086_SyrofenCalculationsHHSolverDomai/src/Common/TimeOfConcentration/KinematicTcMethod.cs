/*
 * Computes a kinematic-wave time of concentration by fixed-point iteration. A trial time in
 * minutes is given to the rainfall curve for an intensity, and that intensity goes into the
 * travel-time formula. The result becomes the next trial until two successive values differ by
 * less than 0.005. The base class's Compute calls ComputeImpl and then ComputeVelocity, which
 * derives a segment velocity from the stored time. Write and Read persist six doubles in a fixed
 * order, and the result overload copies inputs and outputs onto a result object.
 */
using System;
using System.IO;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class KinematicTcMethod : TcMethodBase, IKinematicTcMethod
    {
        #region Constructors

        public KinematicTcMethod() : base(TcMethodTypeEnum.Kinematic)
        {
        }

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// Writes six doubles, and Read below must take them back in exactly this order. Rainfall
        /// is not written, so a method read back has a null curve until one is assigned.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(this.HydraulicLength);
            writer.Write(this.Slope);
            writer.Write(this.ManningsN);
            writer.Write(this.AdditionalTime);
            writer.Write(this.TcSegment);
            writer.Write(this.TcSegmentVelocity);
        }

        public override void Read(BinaryReader reader, long location)
        {
            this.HydraulicLength = reader.ReadDouble();
            this.Slope = reader.ReadDouble();
            this.ManningsN = reader.ReadDouble();
            this.AdditionalTime = reader.ReadDouble();
            this.TcSegment = reader.ReadDouble();
            this.TcSegmentVelocity = reader.ReadDouble();
        }

        /// <summary>
        /// Copies the inputs plus the last computed time and velocity onto the result object.
        /// </summary>
        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = this.HydraulicLength;
            result.Slope = this.Slope;
            result.ManningsN = this.ManningsN;
            result.AdditionalTime = this.AdditionalTime;
            result.SetTcSegment(this.TcSegment);
            result.SetTcSegmentVelocity(this.TcSegmentVelocity);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Curve queried for an intensity at each trial time; the clone gets this same reference.
        /// </summary>
        public IIntensityRainfallCurve Rainfall { get; set; }

        public double HydraulicLength { get; set; }

        public double Slope { get; set; }

        public double ManningsN { get; set; }

        public double AdditionalTime { get; set; }

        #endregion

        #region Algorithm

        protected override ITcMethod CloneImpl()
        {
            var clone = new KinematicTcMethod();
            clone.Rainfall = this.Rainfall;
            clone.HydraulicLength = this.HydraulicLength;
            clone.Slope = this.Slope;
            clone.ManningsN = this.ManningsN;
            clone.AdditionalTime = this.AdditionalTime;

            return clone;
        }

        protected override double ComputeImpl()
        {
            // Without a curve the time is NaN, and so is the velocity that Compute derives from
            // it.
            if (this.Rainfall == null) return Double.NaN;

            double tc = 10; //Assume 10 min.
            int iteration = 1;
            int k = 1;
            var minutes = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Minutes);
            var intensityUnits = UnitConversionManager.Current.UnitAt(this.Rainfall.IntensityUnitIndex);
            var rainfallTimeUnit = UnitConversionManager.Current.UnitAt(this.Rainfall.XUnitIndex);

            // Force the rainfall to extrapolate, if possible...

            bool supportsExtrapolation = false;  // Initialize it here to avoid the compiler complaining that it *could* be used uninitialized below.

            try
            {
                // IDF time series are switched to extrapolate so that a trial time beyond the
                // table still yields an intensity; the previous setting is saved first and
                // restored in the finally block even if a call throws.
                if (this.Rainfall is IIDFRainfallTimeSeries)
                {
                    supportsExtrapolation = ((IIDFRainfallTimeSeries)this.Rainfall).SupportsExtrapolation;
                    ((IIDFRainfallTimeSeries)this.Rainfall).SupportsExtrapolation = true;
                }

                // iteration advances by k, and k jumps from 1 to 20 on convergence, so the loop
                // runs at most 19 passes; converging on pass 3, for example, takes iteration from
                // 3 to 23 and ends the loop.
                while (iteration < 20)
                {
                    double IrainInHour = this.Rainfall.ComputeIntensity(tc);
                    IrainInHour = minutes.ConvertFrom(IrainInHour, intensityUnits);
                    // Next trial time from 6.94·(L·n)^0.6 / i^0.4 / S^0.3; a zero slope or zero
                    // intensity drives this to infinity.
                    double newTc = 6.94 * Math.Pow((this.HydraulicLength * this.ManningsN), 0.6) / Math.Pow((IrainInHour), 0.4) / Math.Pow(this.Slope, 0.3);
                    double delta = Math.Abs(newTc - tc);
                    tc = newTc;
                    if (delta < 0.005)
                        k = 20;
                    iteration = iteration + k;
                }

                // Minutes become hours, then AdditionalTime is added unconverted: 12 min gives
                // 0.2, and with 0.05 added the result is 0.25.
                return Unit.Hours.ConvertFrom(tc, Unit.Minutes) + this.AdditionalTime;
            }
            finally
            {
                if (this.Rainfall is IIDFRainfallTimeSeries)
                {
                    ((IIDFRainfallTimeSeries)this.Rainfall).SupportsExtrapolation = supportsExtrapolation;
                }
            }
        }

        protected override double ComputeVelocity()
        {
            // The length, passed through a meters-to-feet conversion, divided by the segment time
            // in seconds.
            return Unit.Feet.ConvertFrom(this.HydraulicLength, Unit.Meters) / this.TcSegmentInSeconds;
        }

        protected override void ValidateImpl()
        {
            if (this.HydraulicLength <= 0)
                AddHydraulicLengthUserNotification(this.HydraulicLength);

            if (this.Slope <= 0)
                AddSlopeUserNotification(this.Slope);
        }

        #endregion
    }
}
