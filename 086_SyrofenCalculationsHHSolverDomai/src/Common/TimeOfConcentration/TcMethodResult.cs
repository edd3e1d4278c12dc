/*
 * A passive record of one method's inputs and outputs, filled by that method's
 * Read(ITcMethodResult) overload rather than by computing. Most numeric properties start as NaN,
 * so any property the source method does not set reads as NaN, while IsPaved starts false.
 * Computation, validation and binary persistence do nothing useful here: Compute stores NaN for
 * both time and velocity, and Write and Read touch nothing.
 */
using System;
using System.IO;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
    public class TcMethodResult : TcMethodBase, ITcMethodResult
    {
        #region Constructors

        /// <summary>
        /// KCoeff and FlowType are not assigned here, so they keep the defaults of 0 and the enum's
        /// zero value.
        /// </summary>
        public TcMethodResult(TcMethodTypeEnum tcMethod) : base(tcMethod)
        {
            this.Area = Double.NaN;
            this.AdditionalTime = Double.NaN;
            this.HydraulicLength = Double.NaN;
            this.Slope = Double.NaN;
            this.TcValue = Double.NaN;
            this.HydraulicRadius = Double.NaN;
            this.OverlandQLength = Double.NaN;
            this.RationalMethodC = Double.NaN;
            this.TcMultiplier = Double.NaN;
            this.Velocity = Double.NaN;
            this.ScsCN = Double.NaN;
            this.IsPaved = false;
            this.FlowArea = Double.NaN;
            this.WettedPerimeter = Double.NaN;
            this.ChannelFactor = Double.NaN;
            this.PercentImpervious = Double.NaN;
            this.ManningsN = Double.NaN;

            this.AdditionalTime = Double.NaN;
            this.HortonFrictionCoefficient = Double.NaN;
            this.RainfallDepth = Double.NaN;
            this.Area = Double.NaN;
        }

        #endregion

        #region Public and Private Methods

        /// <summary>
        /// A result writes nothing; the source method's own Write already stores the computed time
        /// and velocity.
        /// </summary>
        public override void Write(BinaryWriter writer, long location)
        {
            //do nothing.
        }

        public override void Read(BinaryReader reader, long location)
        {
            //do nothing.
        }

        /// <summary>
        /// Public setters for values the base class lets only subclasses set; the methods' Read
        /// overloads call them to copy the computed time and velocity.
        /// </summary>
        public void SetTcSegmentVelocity(double velocity)
        {
            this.TcSegmentVelocity = velocity;
        }

        public void SetTcSegment(double tc)
        {
            this.TcSegment = tc;
        }

        public override void Read(ITcMethodResult result)
        {
            //do nothing.
        }
        
        #endregion

        #region Properties

        public double HydraulicLength { get; set; }

        public double Slope { get; set; }

        public double TcValue { get; set; }

        public double HydraulicRadius { get; set; }

        public double OverlandQLength { get; set; }

        public double RationalMethodC { get; set; }

        public double TcMultiplier { get; set; }

        public double Velocity { get; set; }

        public double ScsCN { get; set; }

        public bool IsPaved { get; set; }

        public ShallowConcFlowType FlowType { get; set; }

        public double KCoeff { get; set; }

        public double FlowArea { get; set; }

        public double WettedPerimeter { get; set; }

        public double ChannelFactor { get; set; }

        public double PercentImpervious { get; set; }

        public double ManningsN { get; set; }

        #endregion

        #region Data Dictionary Results

        public double AdditionalTime { get; set; }

        public double HortonFrictionCoefficient { get; set; }

        public double RainfallDepth { get; set; }

        public double Area { get; set; }

        #endregion

        #region Algorithm

        /// <summary>
        /// Copies every property, including the computed time and velocity. TcMethod goes through
        /// the constructor because it has no public setter.
        /// </summary>
        protected override ITcMethod CloneImpl()
        {
            var clone = new TcMethodResult(this.TcMethod);

            clone.AdditionalTime = this.AdditionalTime;
            clone.Area = this.Area;
            clone.ChannelFactor = this.ChannelFactor;
            clone.FlowArea = this.FlowArea;
            clone.FlowType = this.FlowType;
            clone.HortonFrictionCoefficient = this.HortonFrictionCoefficient;
            clone.HydraulicLength = this.HydraulicLength;
            clone.HydraulicRadius = this.HydraulicRadius;
            clone.IsPaved = this.IsPaved;
            clone.KCoeff = this.KCoeff;
            clone.ManningsN = this.ManningsN;
            clone.OverlandQLength = this.OverlandQLength;
            clone.PercentImpervious = this.PercentImpervious;
            clone.RainfallDepth = this.RainfallDepth;
            clone.RationalMethodC = this.RationalMethodC;
            clone.ScsCN = this.ScsCN;
            clone.Slope = this.Slope;
            clone.TcMultiplier = this.TcMultiplier;
            clone.TcSegment = this.TcSegment;
            clone.TcSegmentVelocity = this.TcSegmentVelocity;
            clone.TcValue = this.TcValue;
            clone.Velocity = this.Velocity;
            clone.WettedPerimeter = this.WettedPerimeter;

            return clone;
        }

        /// <summary>
        /// Returning NaN means that calling Compute on a result replaces the copied time and
        /// velocity with NaN.
        /// </summary>
        protected override double ComputeVelocity() { return Double.NaN; }
        protected override double ComputeImpl() { return Double.NaN; }
        /// <summary>
        /// Nothing is added, so Validate on a result returns an empty list unless notifications
        /// were added earlier.
        /// </summary>
        protected override void  ValidateImpl() { }
        #endregion
    }
}
