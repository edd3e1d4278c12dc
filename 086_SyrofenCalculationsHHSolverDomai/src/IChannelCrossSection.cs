/*
 * A list of station/Y points, with a method that builds them from an IChannel.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelCrossSection : IList<ICrossSectionPoint>
	{
		void GenerateCrossSection(IChannel channel);
	}
}
