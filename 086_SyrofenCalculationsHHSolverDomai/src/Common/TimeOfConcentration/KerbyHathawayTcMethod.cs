/*
 * Computes a time of concentration from a power-law formula of flow length, Manning's n and slope.
 * The base class calls ComputeImpl and ComputeVelocity and runs ValidateImpl before calculation.
 * Write and Read persist the three inputs followed by the segment time and velocity, so those five
 * values keep a fixed order in the stream.
 */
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
    /// Represents time of concentration that uses the Kerby-Hathaway method.
    /// </summary>
    public class KerbyHathawayTcMethod : TcMethodBase, IKerbyHathawayTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KerbyHathawayTcMethod"/> class.
        /// </summary>
        public KerbyHathawayTcMethod()
            : base(TcMethodTypeEnum.KerbyHathaway)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Writes five doubles; the order must match the stream Read below field for field.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(HydraulicLength);
            writer.Write(ManningsN);
            writer.Write(Slope);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            HydraulicLength = reader.ReadDouble();
            ManningsN = reader.ReadDouble();
            Slope = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        /// <summary>
        /// Copies the inputs and the stored segment time and velocity into the result object.
        /// </summary>
        public override void Read(ITcMethodResult result)
        {
            result.HydraulicLength = HydraulicLength;
            result.ManningsN = ManningsN;
            result.Slope = Slope;
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

        #endregion

        public double HydraulicLength { get; set; }
        public double ManningsN { get; set; }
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
            KerbyHathawayTcMethod cloneObj = new KerbyHathawayTcMethod();

            // Apply any property settings necessary
            cloneObj.HydraulicLength = HydraulicLength;
            // Only the three inputs are copied; TcSegment and TcSegmentVelocity are not carried
            // over to the clone.
            cloneObj.ManningsN = ManningsN;
            cloneObj.Slope = Slope;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // Length and n share the exponent 0.47, so only their product matters. Example: length
            // 400, n 0.4, slope 0.01 gives 160^0.47 ≈ 10.86 and 0.01^-0.235 ≈ 2.95, so 0.01377 ×
            // 10.86 × 2.95 ≈ 0.441. A zero slope makes the result infinite.
            return 0.01377 * Math.Pow(HydraulicLength, 0.47) * Math.Pow(ManningsN, 0.47) * Math.Pow(Slope, -0.235);
        }

        protected override double ComputeVelocity()
        {
            // The velocity divides the hydraulic length by the segment time in seconds, which the
            // base class supplies.
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        /// <summary>
        /// Any non-positive input adds its own error notification, and the later checks still run.
        /// </summary>
        protected override void ValidateImpl()
        {
            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);
            
            if (ManningsN <= 0.0)
                AddManningsNUserNotification(ManningsN);
            
            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
        }
        #endregion
    }
}
