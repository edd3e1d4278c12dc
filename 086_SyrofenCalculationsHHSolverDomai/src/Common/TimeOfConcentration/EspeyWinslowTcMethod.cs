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
    /// Represents time of concentration that uses the Espey-Winslow formula.
    /// </summary>
    public class EspeyWinslowTcMethod : TcMethodBase, IEspeyWinslowTcMethod
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EspeyWinslowTcMethod"/> class.
        /// </summary>
        public EspeyWinslowTcMethod()
            : base(TcMethodTypeEnum.EspeyWinslow)
        {
        }
        #endregion

        #region IWriteable Members

        /// <summary>
        /// Write order: channel factor, length, slope, impervious, then the segment values; Read
        /// must match.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            writer.Write(ChannelFactor);
            writer.Write(HydraulicLength);
            writer.Write(Slope);
            writer.Write(Impervious);
            writer.Write(TcSegment);
            writer.Write(TcSegmentVelocity);
        }
        #endregion

        #region IReadable Members

        public override void Read(BinaryReader reader, long location)
        {
            ChannelFactor = reader.ReadDouble();
            HydraulicLength = reader.ReadDouble();
            Slope = reader.ReadDouble();
            Impervious = reader.ReadDouble();
            TcSegment = reader.ReadDouble();
            TcSegmentVelocity = reader.ReadDouble();
        }

        /// <summary>
        /// Impervious is reported through the result's PercentImpervious property.
        /// </summary>
        public override void Read(ITcMethodResult result)
        {
            result.ChannelFactor = ChannelFactor;
            result.HydraulicLength = HydraulicLength;
            result.Slope = Slope;
            result.PercentImpervious = Impervious;
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

        #endregion

        /// <summary>
        /// Gets or sets the channel factor.
        /// </summary>
        /// <value>The channel factor.</value>
        public double ChannelFactor { get; set; }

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
        /// Gets or sets the impervious.
        /// </summary>
        /// <value>The impervious.</value>
        public double Impervious { get; set; }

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
            EspeyWinslowTcMethod cloneObj = new EspeyWinslowTcMethod();

            // Apply any property settings necessary
            cloneObj.ChannelFactor = ChannelFactor;
            cloneObj.HydraulicLength = HydraulicLength;
            cloneObj.Slope = Slope;
            cloneObj.Impervious = Impervious;

            return cloneObj;
        }

        #endregion

        #region Methods

        protected override double ComputeImpl()
        {
            // Impervious has a -0.6 power, so it must be greater than 0; a value of zero would
            // make the result infinite. The result is returned without a unit conversion.
            return 0.52 * ChannelFactor * Math.Pow(HydraulicLength, 0.29) * Math.Pow(Slope, -0.145) * Math.Pow(Impervious, -0.6);
        }

        protected override double ComputeVelocity()
        {
            // Length is divided by the segment time in seconds.
            return HydraulicLength / TcSegmentInSeconds;
        }
        #endregion

        #region Validation Methods

        protected override void ValidateImpl()
        {
            if (ChannelFactor <= 0.0)
            {
                // The channel factor notification is given length units, and 0.0 is passed as the
                // limit it must exceed.
                AddUserNotification(ElementTypeId, NotificationLevel.Error, "TcChannelFactorInvalid", 
                    "PreCalculationSource", ID, ScenarioId, new object[] { ChannelFactor, 0.0 }, 
                    new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "length", "length" });
            }

            if (HydraulicLength <= 0.0)
                AddHydraulicLengthUserNotification(HydraulicLength);
            
            if (Slope <= 0.0)
                AddSlopeUserNotification(Slope);
            
            if (Impervious <= 0.0)
            {
                // Impervious is reported in percent, with 0.0 as the lower limit.
                AddUserNotification(ElementTypeId, NotificationLevel.Error, "TcEspeyWinslowImperviousInvalid", 
                    "PreCalculationSource", ID, ScenarioId, new object[] { Impervious, 0.0 }, 
                    new Unit[] { Unit.PercentPercent, Unit.PercentPercent }, new string[] { "percent", "percent" });
            }
        }
        #endregion
    }
}
