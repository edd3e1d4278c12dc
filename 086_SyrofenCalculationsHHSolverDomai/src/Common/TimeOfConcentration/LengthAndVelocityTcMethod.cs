/*
 * Derives the travel time directly from a given length and velocity, with no iteration: seconds
 * are length over velocity, and these are converted to hours. The velocity recomputed after
 * Compute gives back the input velocity, because it divides the same length by the same time in
 * seconds. Four doubles are persisted: the two inputs, then the computed time and velocity.
 */
using System.IO;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class LengthAndVelocityTcMethod : TcMethodBase, ILengthAndVelocityTcMethod
    {
        #region Constructors

        public LengthAndVelocityTcMethod() : base(TcMethodTypeEnum.LengthVelocity)
        {
        }

        #endregion

        #region Public and Private Methods

        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(this.HydraulicLength);
            writer.Write(this.Velocity);
            writer.Write(this.TcSegment);
            writer.Write(this.TcSegmentVelocity);
        }

        public override void Read(BinaryReader reader, long location)
        {
            this.HydraulicLength = reader.ReadDouble();
            this.Velocity = reader.ReadDouble();
            this.TcSegment = reader.ReadDouble();
            this.TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = this.HydraulicLength;
            result.Velocity = this.Velocity;
            result.SetTcSegment(this.TcSegment);
            result.SetTcSegmentVelocity(this.TcSegmentVelocity);
        }

        #endregion

        #region Properties

        public double HydraulicLength { get; set; }

        public double Velocity { get; set; }

        #endregion

        #region Algorithm

        /// <summary>
        /// Only the inputs are copied, so the clone's time and velocity stay at 0 until Compute
        /// runs on it.
        /// </summary>
        protected override ITcMethod CloneImpl()
        {
            var clone = new LengthAndVelocityTcMethod();
            clone.HydraulicLength = this.HydraulicLength;
            clone.Velocity = this.Velocity;

            return clone;
        }

        protected override double ComputeImpl()
        {
            // Dividing by 3600 turns seconds into hours: 600 at 2 per second is 300 s, or 0.0833
            // h.
            return this.HydraulicLength / this.Velocity / 3600;
        }

        protected override double ComputeVelocity()
        {
            // Recovers the input velocity: 600 over 300 s gives 2 again.
            return this.HydraulicLength / this.TcSegmentInSeconds;
        }

        protected override void ValidateImpl()
        {
            if (this.HydraulicLength <= 0)
                AddHydraulicLengthUserNotification(this.HydraulicLength);

            // A zero velocity would make the time infinite. The error carries the value and the
            // lower bound 0, both in feet-per-second velocity units.
            if (this.Velocity <= 0)
                AddUserNotification(this.ElementTypeId, NotificationLevel.Error, "TcVelocityInvalid", "PreCalculationSource", this.ID,
                                    this.ScenarioId, new object[] { this.Velocity, 0d },
                                    new[] { Unit.VelocityFeetPerSecond, Unit.VelocityFeetPerSecond }, new[] { "velocity", "velocity" }, -1);
        }

        #endregion
    }
}
