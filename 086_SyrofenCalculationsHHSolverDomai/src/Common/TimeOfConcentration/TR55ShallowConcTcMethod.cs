/*
 * Computes a shallow concentrated flow travel time from length and slope, with the velocity factor
 * chosen by paved state or flow type. Inputs and segment results are persisted in a fixed order,
 * the flow type as an int. Read(ITcMethodResult) copies the same values into a result object, and
 * validation checks length, slope and, for one flow type, the coefficient.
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
	public class TR55ShallowConcTcMethod : TcMethodBase, ITR55ShallowConcTcMethod
	{
		#region constructors

		public TR55ShallowConcTcMethod()
			: base(TcMethodTypeEnum.TR55ShallowConc)
		{
		}

		#endregion

		#region serialization

		public override void Write(BinaryWriter writer, long location)
		{
			writer.Write(HydraulicLength);
			writer.Write(Slope);
			writer.Write(Paved);
			// The enum is stored as its integer value, so Read casts the int back.
			writer.Write((int)FlowType);
			writer.Write(KCoeff);
			writer.Write(TcSegment);
			writer.Write(TcSegmentVelocity);
		}

		public override void Read(BinaryReader reader, long location)
		{
			HydraulicLength = reader.ReadDouble();
			Slope = reader.ReadDouble();
			Paved = reader.ReadBoolean();
			FlowType = (ShallowConcFlowType)reader.ReadInt32();
			KCoeff = reader.ReadDouble();
			TcSegment = reader.ReadDouble();
			TcSegmentVelocity = reader.ReadDouble();
		}

        public override void Read(ITcMethodResult result)
        {
			result.HydraulicLength = HydraulicLength;
			result.Slope = Slope;
			result.IsPaved = Paved;
			result.FlowType = FlowType;
			result.KCoeff = KCoeff;

			result.SetTcSegment(TcSegment);
			result.SetTcSegmentVelocity(TcSegmentVelocity);
        }

		#endregion

		#region ITR55ShallowConcTcMethod Members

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

		public ShallowConcFlowType FlowType
		{
			get;
			set;
		}

		public double KCoeff
		{
			get;
			set;
		}

		public bool Paved
		{
			get;
			set;
		}

		#endregion

		#region ICloneable

		protected override ITcMethod CloneImpl()
		{
			TR55ShallowConcTcMethod clone = new TR55ShallowConcTcMethod();
			clone.HydraulicLength = HydraulicLength;
			clone.Slope = Slope;
			clone.FlowType = FlowType;
			clone.KCoeff = KCoeff;
			clone.Paved = Paved;
			return clone;
		}

		#endregion

		#region Calculation

		protected override double ComputeImpl()
		{
			double K;
			// The Paved flag takes precedence over FlowType. Any flow type other than ShallowPaved
			// and Unpaved uses the user coefficient, e.g. KCoeff 10 and slope 0.01 give K = 1.
			if (Paved || FlowType == ShallowConcFlowType.ShallowPaved)
			{ K = 20.3282 * Math.Pow(Slope, 0.5); }
			else if (FlowType == ShallowConcFlowType.Unpaved)
			{ K = 16.1345 * Math.Pow(Slope, 0.5); }
			else
			{ K = KCoeff * Math.Pow(Slope, 0.5); }

			// Despite the variable name this is a travel time in hours, e.g. length 1800 with K =
			// 1 gives 1800 / 1 / 3600 = 0.5.
			double velocity = HydraulicLength / K / 3600;

			return velocity;
		}

		protected override double ComputeVelocity()
		{
			return HydraulicLength / TcSegmentInSeconds;
		}

		#endregion

		#region Validation

		protected override void ValidateImpl()
		{
			if (HydraulicLength <= 0)
				AddHydraulicLengthUserNotification(HydraulicLength);

			if (Slope <= 0)
				AddSlopeUserNotification(Slope);

			// KCoeff is only checked for this flow type; the other types fall through without a
			// coefficient check.
			if (FlowType == ShallowConcFlowType.Yreguivalent)
				if (KCoeff <= 0)
					AddKCoefficientUserNotification(KCoeff);
		}


		#endregion
	}
}
