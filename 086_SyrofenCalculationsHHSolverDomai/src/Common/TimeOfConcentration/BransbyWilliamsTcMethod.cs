using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain.Common;
using Syrofen.Calculations.HHSolver.Domain.Support;
using Syrofen.Calculations.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    /// <summary>
    /// Represents time of concentration using the Bransby-Williams formula.
    /// </summary>
    public class BransbyWilliamsTcMethod : TcMethodBase, IBransbyWilliamsTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BransbyWilliamsTcMethod"/> class.
        /// </summary>
        public BransbyWilliamsTcMethod()
            : base(TcMethodTypeEnum.Bransby)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// The field order must match Read exactly; reordering breaks existing saved data.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(Area);
            writer.Write(Slope);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        /// <summary>
        /// Reads in the same order Write uses: length, area, slope, then the two segment values.
        /// </summary>
        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            Area = reader.ReadDouble();
            Slope = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        /// <summary>
        /// Copies the inputs and segment values onto the result object for reporting.
        /// </summary>
        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.Area = Area;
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
        /// Gets or sets the area.
        /// </summary>
        /// <value>The area.</value>
        public double Area { get; set; }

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
            BransbyWilliamsTcMethod cloneObj = new BransbyWilliamsTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            // Only the inputs are copied; TcSegment and TcSegmentVelocity are left at the new
            // instance's defaults.
            cloneObj.Area = Area;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // The formula gives minutes and is converted to hours. Slope × 100 turns a fractional
            // slope into a percent. Area is not validated, so zero area divides by zero.
            double timeOfConcentration = 58.0 * HydraulicLength / (Math.Pow(Area, 0.1) * Math.Pow(Slope * 100.0, 0.2));
            return Unit.Hours.ConvertFrom(timeOfConcentration, Unit.Minutes);
        }

        protected override double ComputeVelocity()
        {
            // Length is treated as kilometres and converted to feet before dividing by the segment
            // time in seconds.
            return Unit.Feet.ConvertFrom(HydraulicLength, Unit.Kilometers) / TcSegmentInSeconds;
        }

        #endregion

        #region Validation Methods

        /// <summary>
        /// Area is not checked here, although the formula divides by a power of it.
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
