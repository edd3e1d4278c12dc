/*
 * Computes a sheet-flow travel time from Manning's n, flow length, rainfall depth and slope with a
 * power-law formula. Write and Read persist those four inputs and the two segment results in one
 * fixed order. Read(ITcMethodResult) copies them into a result object, and each nonpositive input
 * adds its own validation error.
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
	public class TR55SheetFlowTcMethod : TcMethodBase, ITR55SheetFlowTcMethod
	{
		#region constructors

		public TR55SheetFlowTcMethod()
			: base(TcMethodTypeEnum.TR55SheetFlow)
		{
		}

		#endregion

		#region serialization

		public override void Write(BinaryWriter writer, long location)
		{
			// Read must consume these six doubles in this order.
			writer.Write(ManningsN);
			writer.Write(HydraulicLength);
			writer.Write(RainfallDepth);
			writer.Write(Slope);
			writer.Write(TcSegment);
			writer.Write(TcSegmentVelocity);
		}

		public override void Read(BinaryReader reader, long location)
		{
			ManningsN = reader.ReadDouble();
			HydraulicLength = reader.ReadDouble();
			RainfallDepth = reader.ReadDouble();
			Slope = reader.ReadDouble();
			TcSegment = reader.ReadDouble();
			TcSegmentVelocity = reader.ReadDouble();
		}

        public override void Read(ITcMethodResult result)
        {
			result.ManningsN = ManningsN;
			result.HydraulicLength = HydraulicLength;
			result.RainfallDepth = RainfallDepth;
			result.Slope = Slope;

			result.SetTcSegment(TcSegment);
			result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

		#endregion

		#region ITR55SheetFlowTcMethod Members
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

		public double RainfallDepth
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

		/// <summary>
		/// Copies only the four inputs; the segment results start fresh on the clone.
		/// </summary>
		protected override ITcMethod CloneImpl()
		{
			TR55SheetFlowTcMethod clone = new TR55SheetFlowTcMethod();
			clone.ManningsN = ManningsN;
			clone.HydraulicLength = HydraulicLength;
			clone.RainfallDepth = RainfallDepth;
			clone.Slope = Slope;
			return clone;
		}

		#endregion

		#region Calculation

		protected override double ComputeImpl()
		{
			// Example: n = 0.1 and length 100 give (10)^0.8 ≈ 6.310; rainfall 4 gives √4 = 2 and
			// slope 0.01 gives 0.01^0.4 ≈ 0.1585. The result is 0.007 × 6.310 / (2 × 0.1585) ≈
			// 0.139. A zero depth or slope makes the divisor zero, which validation reports
			// beforehand.
			return (0.007 * Math.Pow((ManningsN * HydraulicLength), 0.8)) / (Math.Pow(RainfallDepth, 0.5) * Math.Pow(Slope, 0.4));
		}

	   protected override double ComputeVelocity()
		{
			return HydraulicLength / TcSegmentInSeconds;
		}

		#endregion

		#region Validation

		protected override void ValidateImpl()
		{
			if (ManningsN <= 0)
				AddManningsNUserNotification(ManningsN);

			if (HydraulicLength <= 0)
				AddHydraulicLengthUserNotification(HydraulicLength);

			if (RainfallDepth <= 0)
			{
				// The depth message uses inches for both the entered value and the zero bound.
				AddUserNotification(ElementTypeId, NotificationLevel.Error, HHSolverValidationMessages.TcRainfallDepthInvalid.ToString(), StormwaterConstants.SourceFileForValidation,
				   ID, ScenarioId, new object[] { RainfallDepth, 0.0 }, new Unit[] { Unit.Inches, Unit.Inches }, new string[] { "depth", "depth" });
			}

			if (Slope <= 0)
				AddSlopeUserNotification(Slope);
		}

	

		#endregion	
	}
}
