/*
 * Holds the inputs shared by the Kirpich variants: length, slope and a multiplier. It handles
 * their persistence, result copying and validation, and leaves only the formula, the velocity and
 * the cloning to subclasses. Write emits five doubles, including the last computed time and
 * velocity, and Read takes them back in the same order.
 */
using System.IO;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public abstract class KirpichTcMethodBase : TcMethodBase, IKirpichTcMethod
    {
        #region Constructors

        public KirpichTcMethodBase(TcMethodTypeEnum tcMethod) : base(tcMethod)
        {
        }

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// This order is the binary layout, and Read must mirror it field for field.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(this.HydraulicLength);
            writer.Write(this.Slope);
            writer.Write(this.TcMultiplier);
            writer.Write(this.TcSegment);
            writer.Write(this.TcSegmentVelocity);
        }

        public override void Read(BinaryReader reader, long location)
        {
            this.HydraulicLength = reader.ReadDouble();
            this.Slope = reader.ReadDouble();
            this.TcMultiplier = reader.ReadDouble();
            this.TcSegment = reader.ReadDouble();
            this.TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = this.HydraulicLength;
            result.Slope = this.Slope;
            result.TcMultiplier = this.TcMultiplier;
            result.SetTcSegment(this.TcSegment);
            result.SetTcSegmentVelocity(this.TcSegmentVelocity);
        }

        #endregion

        #region Properties

        public double HydraulicLength { get; set; }

        public double Slope { get; set; }

        /// <summary>
        /// Scales the formula result linearly in both subclasses, and must be positive to pass
        /// validation.
        /// </summary>
        public double TcMultiplier { get; set; }

        #endregion

        #region Algorithm

        /// <summary>
        /// Each input must be strictly positive. A zero slope makes the negative power infinite,
        /// and a zero length gives a time of zero, so the velocity would be 0/0.
        /// </summary>
        protected override void ValidateImpl()
        {
            if (this.HydraulicLength <= 0)
                AddHydraulicLengthUserNotification(this.HydraulicLength);

            if (this.Slope <= 0)
                AddSlopeUserNotification(this.Slope);

            if (this.TcMultiplier <= 0)
                AddTcMultiplierUserNotification(this.TcMultiplier);
        }

        #endregion
    }
}
