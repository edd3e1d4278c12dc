/*
 * Base for file sections; each reports its OutputSectionType.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFileSection
	{
		OutputSectionType SectionType
		{
			get;
		}
	}
}
