/*
 * Computes a lag-style travel time from length, curve number and slope with a closed-form power
 * formula that returns hours, then derives a velocity from that time. Validation requires a
 * positive length and slope and a curve number in (0, 100]. Five doubles are persisted, and the
 * result copy maps CN onto the result's ScsCN.
 */
using System;
using System.IO;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class SCSLagTcMethod : TcMethodBase, ISCSLagTcMethod
    {
        #region Fields
        
        /// <summary>
        /// Upper bound for CN, also passed to the error message as its third parameter.
        /// </summary>
        private const double MAXIMUMCN = 100;

        #endregion

        #region Constructors

        public SCSLagTcMethod() : base(TcMethodTypeEnum.SCSLag)
        {
        }

        #endregion

        #region Public and Private Methods

        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(this.HydraulicLength);
            writer.Write(this.CN);
            writer.Write(this.Slope);
            writer.Write(this.TcSegment);
            writer.Write(this.TcSegmentVelocity);
        }

        public override void Read(BinaryReader reader, long location)
        {
            this.HydraulicLength = reader.ReadDouble();
            this.CN = reader.ReadDouble();
            this.Slope = reader.ReadDouble();
            this.TcSegment = reader.ReadDouble();
            this.TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = this.HydraulicLength;
            result.ScsCN = this.CN;
            result.Slope = this.Slope;
            result.SetTcSegment(this.TcSegment);
            result.SetTcSegmentVelocity(this.TcSegmentVelocity);
        }

        #endregion

        #region Properties

        public double HydraulicLength { get; set; }

        public double CN { get; set; }

        public double Slope { get; set; }

        #endregion

        #region Algorithm

        protected override ITcMethod CloneImpl()
        {
            var clone = new SCSLagTcMethod();
            clone.HydraulicLength = this.HydraulicLength;
            clone.CN = this.CN;
            clone.Slope = this.Slope;

            return clone;
        }

        protected override double ComputeImpl()
        {
            // The term 1000/CN - 9 is 1 at CN 100 and grows as CN falls. Example: L 1000, CN 80, S
            // 0.01 give 8.77E-5 × 251.2 × 3.5^0.7 (2.40) × 10 ≈ 0.529 h.
            return 8.77E-5 * Math.Pow(this.HydraulicLength, 0.8) * Math.Pow((1000 / this.CN - 9), 0.7)
                * Math.Pow(this.Slope, -0.5);
        }

        protected override double ComputeVelocity()
        {
            // Length over the time in seconds; 0.529 h is about 1904 s.
            return this.HydraulicLength / this.TcSegmentInSeconds;
        }

        protected override void ValidateImpl()
        {
            if (this.HydraulicLength <= 0)
                AddHydraulicLengthUserNotification(this.HydraulicLength);

            // A CN of zero would divide by zero in ComputeImpl. The message lists the value, 0 and
            // the maximum, all unitless.
            if (this.CN <= 0 || this.CN > MAXIMUMCN)
                AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcSCSCNInvalid", "PreCalculationSource", this.ID,
                                    this.ScenarioId, new object[] { this.CN, 0d, MAXIMUMCN },
                                    new[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new[] { "coefficient", "coefficient", "coefficient" }, -1);

            if (this.Slope <= 0)
                AddSlopeUserNotification(this.Slope);
        }

        #endregion
    }
}
