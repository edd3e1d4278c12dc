using System;
using System.IO;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Domain.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    /// <summary>
    /// Represents time of concentration that uses the Friends formula.
    /// </summary>
    public class FriendsTcMethod : TcMethodBase, IFriendsTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FriendsTcMethod"/> class.
        /// </summary>
        public FriendsTcMethod()
            : base(TcMethodTypeEnum.Friends)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Write order: length, slope, Horton coefficient, then the segment values; Read must
        /// match.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(Slope);
            writer.Write(HortonFrictionCoefficient);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            Slope = reader.ReadDouble();
            HortonFrictionCoefficient = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.Slope = Slope;
            result.HortonFrictionCoefficient = HortonFrictionCoefficient;
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

        #endregion

        /// <summary>
        /// Gets or sets the hydraulic length.
        /// </summary>
        /// <value>The hydraulic length.</value>
        public double HydraulicLength { get; set; }

        /// <summary>
        /// Gets or sets the slope.
        /// </summary>
        /// <value>The slope.</value>
        public double Slope { get; set; }

        /// <summary>
        /// Gets or sets the horton friction coefficient.
        /// </summary>
        /// <value>The horton friction coefficient.</value>
        public double HortonFrictionCoefficient { get; set; }

        #region MemberwiseClone Method

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        protected override ITcMethod CloneImpl()
        {
            // Create a new clone object
            FriendsTcMethod cloneObj = new FriendsTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.Slope = Slope;
            cloneObj.HortonFrictionCoefficient = HortonFrictionCoefficient;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // Gives minutes, converted to hours below. Slope × 100 turns ft/ft into a percent. The
            // Horton coefficient is not validated, so zero gives a zero time.
            double timeOfConcentration = 107.0 * HortonFrictionCoefficient * Math.Pow(HydraulicLength, 0.333) / Math.Pow(Slope * 100, 0.2);
            return Unit.Hours.ConvertFrom(timeOfConcentration, Unit.Minutes);
        }

        protected override double ComputeVelocity()
        {
            // Length is treated as metres and converted to feet before dividing by the segment
            // time in seconds.
            return Unit.Feet.ConvertFrom(HydraulicLength, Unit.Meters) / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Only length and slope are checked; the friction coefficient is not.
        /// </summary>
        protected override void ValidateImpl()
        {
            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);

            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
        }
        #endregion
    }
}
