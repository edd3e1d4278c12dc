/*
 * Computes a travel time in hours from hydraulic length and slope with a power-law formula whose
 * raw result is in minutes. Length, slope and the segment results are persisted in a fixed order,
 * and validation reports nonpositive length or slope.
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
	public class WallingfordTcMethod : TcMethodBase, IWallingfordTcMethod
	{
		#region constructors

		public WallingfordTcMethod()
			: base(TcMethodTypeEnum.Wallingford)
		{
		}

		#endregion

		#region serialization

		public override void Write(BinaryWriter writer, long location)
		{
			writer.Write(HydraulicLength);
			writer.Write(Slope);
			writer.Write(TcSegment);
			writer.Write(TcSegmentVelocity);
		}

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

		#region IWallingfordTcMethod Members

		public double HydraulicLength
		{
			get;
			set;
		}

		public double Slope
		{
			get;
			set;
		}

		#endregion

		#region ICloneable

		protected override ITcMethod CloneImpl()
		{
			WallingfordTcMethod clone = new WallingfordTcMethod();
			clone.HydraulicLength = HydraulicLength;
			clone.Slope = Slope;
			return clone;
		}

		#endregion

		#region Validation

		protected override void ValidateImpl()
		{
			if (HydraulicLength <= 0)
				AddHydraulicLengthUserNotification(HydraulicLength);

			if (Slope <= 0)
				AddSlopeUserNotification(Slope);
		}

		#endregion

		#region Calculation

		protected override double ComputeImpl()
		{
			// Nonpositive inputs return 0 rather than NaN or infinity from the powers.
			if (HydraulicLength <= 0 || Slope <= 0)
				return 0;

			// Example: length 1000 and slope 0.01 give 7.44 × 2.506 × 3.532 ≈ 65.85 minutes, about
			// 1.10 hours after conversion.
			double timeInMin = 7.44 * Math.Pow(HydraulicLength, 0.133) * Math.Pow(Slope, -0.274);
			return Unit.Hours.ConvertFrom(timeInMin, Unit.Minutes);
		}

		protected override double ComputeVelocity()
		{
			// The length is treated as metres and converted to feet before dividing by the segment
			// time in seconds.
			return Unit.Feet.ConvertFrom(HydraulicLength, Unit.Meters)/ TcSegmentInSeconds;
		}

		#endregion	
	}
}
