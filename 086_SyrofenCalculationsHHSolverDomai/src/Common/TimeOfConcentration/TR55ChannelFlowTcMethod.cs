/*
 * Computes a channel-flow travel time from flow area, wetted perimeter, slope, Manning's n and
 * length, using Manning's velocity equation. Inputs and the segment results are persisted in a
 * fixed order by Write and Read. Read(ITcMethodResult) copies the same values, plus the derived
 * hydraulic radius, into a result object. Validation reports each nonpositive input as a separate
 * error.
 */
using System;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
	public class TR55ChannelFlowTcMethod : TcMethodBase, ITR55ChannelFlowTcMethod
    {
		#region constructors

		public TR55ChannelFlowTcMethod()
			: base(TcMethodTypeEnum.TR55ChannelFlow)
		{
		}

        /// <summary>
        /// Lets the same channel-flow inputs and formula be tagged with another method type; Clone
        /// passes the current tag on.
        /// </summary>
        public TR55ChannelFlowTcMethod(TcMethodTypeEnum tcMethodTypeEnum)
            : base(tcMethodTypeEnum)
		{
		}

		#endregion

		#region serialization

		public override void Write(BinaryWriter writer, long location)
		{
			// Read consumes these seven doubles in the same order.
			writer.Write(FlowArea);
			writer.Write(WettedPerimeter);
			writer.Write(Slope);
			writer.Write(ManningsN);
			writer.Write(HydraulicLength);
			writer.Write(TcSegment);
			writer.Write(TcSegmentVelocity);
		}

		public override void Read(BinaryReader reader, long location)
		{
			FlowArea = reader.ReadDouble();
			WettedPerimeter = reader.ReadDouble();
			Slope = reader.ReadDouble();
			ManningsN = reader.ReadDouble();
			HydraulicLength = reader.ReadDouble();
			TcSegment = reader.ReadDouble();
			TcSegmentVelocity = reader.ReadDouble();
		}

        public override void Read(ITcMethodResult result)
        {
            result.FlowArea = FlowArea;
            result.WettedPerimeter = WettedPerimeter;
            result.HydraulicRadius = HydraulicRadius;
            result.Slope = Slope;
            result.ManningsN = ManningsN;
            result.HydraulicLength = HydraulicLength;
            result.SetTcSegment(TcSegment);
            result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

		#endregion

		#region ITR55ChannelFlowTcMethod Members

		public double FlowArea
		{
			get;
			set;
		}

		public double WettedPerimeter
		{
			get;
			set;
		}

		public double Slope
		{
			get;
			set;
		}

		public double ManningsN
		{
			get;
			set;
		}

		public double HydraulicLength
		{
			get;
			set;
		}

        /// <summary>
        /// Returns NaN instead of dividing when the wetted perimeter is zero or negative.
        /// </summary>
        public double HydraulicRadius
        {
            get
            {
                if (WettedPerimeter > 0)
                { return FlowArea / WettedPerimeter; }
                else
                {
                    return double.NaN;
                }
            }
        }

		#endregion

		#region ICloneable

		/// <summary>
		/// Only the inputs are copied; the segment results are not carried over to the clone.
		/// </summary>
		protected override ITcMethod CloneImpl()
		{
			TR55ChannelFlowTcMethod clone = new TR55ChannelFlowTcMethod(TcMethod);
			clone.FlowArea =  FlowArea;
			clone.WettedPerimeter = WettedPerimeter;
			clone.Slope = Slope;
			clone.ManningsN = ManningsN;
			clone.HydraulicLength = HydraulicLength;
			return clone;
		}

		#endregion

		#region Calculation

		protected override double ComputeImpl()
		{
			double hydraulicRadius = FlowArea / WettedPerimeter;
			// Manning's velocity with the 1.49 customary-unit constant. Example: area 10 and
			// perimeter 10 give R = 1; with slope 0.01 and n = 0.149, V = 1.49 × 1 × 0.1 / 0.149 =
			// 1.0.
			double velocity = 1.49 * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Pow(Slope, 0.5) / ManningsN;

			// Length over velocity gives seconds; dividing by 3600 gives hours, e.g. length 3600
			// at velocity 1.0 gives 1 hour.
			return HydraulicLength / velocity / 3600;
		}

	   protected override double ComputeVelocity()
		{
			return HydraulicLength / TcSegmentInSeconds;
		}

		#endregion

		#region Validation

		protected override void ValidateImpl()
		{
			if (FlowArea <= 0)
			{
				AddUserNotification(ElementTypeId, NotificationLevel.Error, HHSolverValidationMessages.TcTR55FlowAreaInvalid.ToString(), StormwaterConstants.SourceFileForValidation,
					ID, ScenarioId, new object[] { FlowArea, 0.0 }, new Unit[] { Unit.SquareFeet, Unit.SquareFeet }, new string[] { "area", "area" });
			}

			// The wetted perimeter reuses the length notification helper, with its own message.
			if (WettedPerimeter <= 0)
				AddHydraulicLengthUserNotification(WettedPerimeter, HHSolverValidationMessages.TcTR55WettedPerimeter);

			if (Slope <= 0)
				AddSlopeUserNotification(Slope);

			if (ManningsN <= 0)
				AddManningsNUserNotification(ManningsN);

			if (HydraulicLength <= 0)
				AddHydraulicLengthUserNotification(HydraulicLength);
		}


		#endregion
	}
}
