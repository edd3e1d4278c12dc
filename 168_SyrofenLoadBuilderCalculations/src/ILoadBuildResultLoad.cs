/*
 * Declares how demand types and individual node results are passed in for a load build.
 */
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{
	public interface ILoadBuildResultLoad
	{
		void InitializeDemandTypes(IDemandType[] demandTypes);
		void AddNodeResult(LoadBuildNodeResult nodeResult);
	}
}
