/*
 * Uses a travel time entered directly in hours as its segment time, without any formula. Tc and
 * the segment results are persisted in a fixed order, and validation requires Tc to be positive.
 */
using System;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration
{
	public class UserDefinedTcMethod : TcMethodBase, IUserDefinedTcMethod
	{
		#region constructors

		public UserDefinedTcMethod()
			: base(TcMethodTypeEnum.UserDefined)
		{
		}

		#endregion

		#region serialization

		public override void Write(BinaryWriter writer, long location)
		{
			// Read consumes Tc, then segment time, then segment velocity.
			writer.Write(Tc);
			writer.Write(TcSegment);
			writer.Write(TcSegmentVelocity);
		}

		public override void Read(BinaryReader reader, long location)
		{
			Tc = reader.ReadDouble();
			TcSegment = reader.ReadDouble();
			TcSegmentVelocity = reader.ReadDouble();
		}

        public override void Read(ITcMethodResult result)
        {
            result.TcValue = Tc;
			result.SetTcSegment(TcSegment);
			result.SetTcSegmentVelocity(TcSegmentVelocity);
        }


		#endregion

		#region IUserDefinedTcMethod Members

		public double Tc
		{
			get;
			set;
		}

		#endregion

		#region ICloneable

		protected override ITcMethod CloneImpl()
		{
			UserDefinedTcMethod clone = new UserDefinedTcMethod();
			clone.Tc = Tc;
			return clone;
		}

		#endregion

		#region Calculation

		protected override double ComputeImpl()
		{
			// The entered value is returned unchanged as the segment time.
			return Tc;
		}

		protected override double ComputeVelocity()
		{
			// No length is known for this method, so no velocity can be derived.
			return Double.NaN;
		}

		#endregion

		#region Validation

		protected override void ValidateImpl()
		{
			if (Tc <= 0)
			{
				AddUserNotification(ElementTypeId, NotificationLevel.Error, HHSolverValidationMessages.TcUserDefinedInvalid.ToString(), StormwaterConstants.SourceFileForValidation,
					ID, ScenarioId, new object[] { Tc, 0.0 }, new Unit[] { Unit.Hours, Unit.Hours }, new string[] { "time_extended", "time_extended" });
			}
		}

		#endregion	
	}
}
