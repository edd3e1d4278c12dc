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
    /// Represents time of concentration that uses the Carter formula.
    /// </summary>
    public class CarterTcMethod : TcMethodBase, ICarterTcMethod
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CarterTcMethod"/> class.
        /// </summary>
        public CarterTcMethod()
            : base(TcMethodTypeEnum.Carter)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// The field order must match Read; saved data depends on it.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(Slope);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            Slope = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.Slope = Slope;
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
            CarterTcMethod cloneObj = new CarterTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // Feet are converted to miles and ft/ft to ft/mi, the units the 1.7 coefficient
            // expects. For 5280 ft at 0.01, l = 1 and s = 52.8.
            double l = Unit.Miles.ConvertFrom(HydraulicLength, Unit.Feet);
            double s = Unit.FootPerMile.ConvertFrom(Slope, Unit.FootPerFoot);
            double timeOfConcentration = 1.7 * Math.Pow(l, 0.6) * Math.Pow(s, -0.3);
            // The result is returned without a unit conversion, unlike the minute-based methods.
            return timeOfConcentration;
        }

        /// <summary>
        /// Length is used in its stored unit, divided by the segment time in seconds.
        /// </summary>
        protected override double ComputeVelocity()
        {
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Both inputs must be positive. A zero slope would make the negative power infinite.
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
