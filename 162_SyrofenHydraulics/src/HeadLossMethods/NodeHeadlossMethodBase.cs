/*
 * Static helpers that give a node headloss as coefficient times velocity head, or zero it when
 * downstream discharge is zero.
 */
namespace Syrofen.Hydraulics.HeadLossMethods
{
	public abstract class NodeHeadlossMethodBase
	{
		public static double CalculateAbsoluteHeadloss(double dischargeDownstream, double headloss)
		{
			// Only an exact zero discharge triggers this; tiny nonzero discharges keep the full
			// headloss.
			if (dischargeDownstream == 0)
			{
				return 0;
			}
			else
			{
				return headloss;
			}
		}

		public static double CalculateStandardHeadloss(double headlossCoefficient, double velocityHead)
		{
			return headlossCoefficient * velocityHead;
		}
	}
}
