using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches
{
	/// <summary>
	/// Only holds the subreach settings for a Muskingum-Cunge reach. The properties have public
	/// setters, so the caller fills them directly instead of through a store method.
	/// </summary>
	public class MuskingumReachOutput : ReachOutputBase
	{
		public MuskingumReachOutput(object uid, int ownerId, int id)
			: base(DataType.FORMMUSKINGUMREACHOUTPUT, uid, 3, (int)ModelingElementTypeId.ReachesMuskingum, ownerId, id)
		{
		}

		public override ReachTypeEnum ReachType
		{
			get { return ReachTypeEnum.MuskingumCunge; }
		}

		public double KPerSubreach { get; set; }

		public int NumberOfSubreaches { get; set; }

		public int UpperIncrement { get; set; }

		public int LowerIncrement { get; set; }
	}
}
