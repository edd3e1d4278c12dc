/*
 * File section definition that adds an integer mChanType code.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IChannelSectionDefinition : IFileSectionDefinition
	{
		int mChanType
		{
			get;
		}
	}
}
