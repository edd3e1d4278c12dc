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
    /// Represents time of concentration that uses the FAA formula.
    /// </summary>
    public class FAATcMethod : TcMethodBase, IFAATcMethod
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FAATcMethod"/> class.
        /// </summary>
        public FAATcMethod()
            : base(TcMethodTypeEnum.FAA)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Write order: overland length, C, slope, then the segment values; Read must match.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(OverlandQLength);
            writer.Write(RationalC);
            writer.Write(Slope);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            OverlandQLength = reader.ReadDouble();
            RationalC = reader.ReadDouble();
            Slope = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.OverlandQLength = OverlandQLength;
            result.RationalMethodC = RationalC;
            result.Slope = Slope;
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }
        #endregion

        /// <summary>
        /// The upper bound on the rational C used by validation.
        /// </summary>
        private const double MAXIMUMC = 1.0;

        /// <summary>
        /// Gets or sets the overland Q length.
        /// </summary>
        /// <value>The overland Q length.</value>
        public double OverlandQLength { get; set; }

        /// <summary>
        /// Gets or sets the rational C.
        /// </summary>
        /// <value>The rational C.</value>
        public double RationalC { get; set; }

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
            FAATcMethod cloneObj = new FAATcMethod();

            // Apply any property settings necessary
            cloneObj.OverlandQLength = OverlandQLength;
            cloneObj.RationalC = RationalC;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // The (1.1 - C) factor stays positive for any valid C up to 1.0. For C = 0.5 the
            // factor is 0.6. The result is returned without a unit conversion.
            return 0.03 * (1.1 - RationalC) * Math.Pow(OverlandQLength, .5) * Math.Pow(Slope, -0.333);
        }

        protected override double ComputeVelocity()
        {
            // Overland length is divided by the segment time in seconds.
            return OverlandQLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        protected override void ValidateImpl()
        {
            // Reuses the length notification with a key specific to the overland length.
            if (OverlandQLength <= 0.0)
                AddHydraulicLengthUserNotification(OverlandQLength, "TcFAAOverlandQLengthInvalid");
           
            // C must lie in (0, 1]; the limits 0.0 and 1.0 are passed for the message.
            if ((RationalC <= 0.0) || (RationalC > MAXIMUMC))
            {
                AddUserNotification(ElementTypeId, NotificationLevel.Error, "TcFAARationalCInvalid", 
                    "PreCalculationSource", ID, ScenarioId, new object[] { RationalC, 0.0, 1.0 }, 
                    new Unit[] { Unit.UnitlessUnit, Unit.UnitlessUnit, Unit.UnitlessUnit }, new string[] { "coefficient", "coefficient", "coefficient" });
            }
            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
        }
        #endregion
    }
}
