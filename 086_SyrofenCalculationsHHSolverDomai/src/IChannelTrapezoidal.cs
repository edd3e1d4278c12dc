/*
 * Open channel with trapezoid geometry: a bottom width and separate left and right side slopes.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelTrapezoidal : IChannelOpen
	{

		double BottomWidth
		{
			get;
			set;
		}
		double LeftSideSlope
		{
			get;
			set;
		}
		double RightSideSlope
		{
			get;
			set;
		}
	}
}
