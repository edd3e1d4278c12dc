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
    /// Represents time of concentration that uses the Eagleson formula.
    /// </summary>
    public class EaglesonTcMethod : TcMethodBase, IEaglesonTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EaglesonTcMethod"/> class.
        /// </summary>
        public EaglesonTcMethod()
            : base(TcMethodTypeEnum.Eagleson)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Slope is written last, after the segment values; Read must keep this same order.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(ManningsN);
            writer.Write(HydraulicRadius);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
            writer.Write(Slope);
        }
        #endregion

        #region IReadable Members

        /// <summary>
        /// Mirrors Write: Slope is read last.
        /// </summary>
        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            ManningsN = reader.ReadDouble();
            HydraulicRadius = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
            Slope = reader.ReadDouble();
        }

        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.ManningsN = ManningsN;
            result.HydraulicRadius = HydraulicRadius;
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
        /// Gets or sets the Manning's N.
        /// </summary>
        /// <value>The Manning's N.</value>
        public double ManningsN { get; set; }

        /// <summary>
        /// Gets or sets the hydraulic radius.
        /// </summary>
        /// <value>The hydraulic radius.</value>
        public double HydraulicRadius { get; set; }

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
            EaglesonTcMethod cloneObj = new EaglesonTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.ManningsN = ManningsN;
            cloneObj.HydraulicRadius = HydraulicRadius;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // The result is returned without a unit conversion. The negative powers mean a zero
            // hydraulic radius or slope would give infinity, so validation rejects values ≤ 0.
            return 0.0001852 * HydraulicLength * ManningsN * Math.Pow(HydraulicRadius, -0.6666667) * Math.Pow(Slope, -0.5);
        }

        protected override double ComputeVelocity()
        {
            // Length is divided by the segment time in seconds.
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Each input is checked on its own, so several notifications can be raised in one pass.
        /// </summary>
        protected override void ValidateImpl()
        {
            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);

            if (ManningsN <= 0.0)
                AddManningsNUserNotification(ManningsN);

            if (HydraulicRadius <= 0.0)
                AddHydraulicRadiusUserNotification(HydraulicRadius);

            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
        }
        #endregion
    }
}
