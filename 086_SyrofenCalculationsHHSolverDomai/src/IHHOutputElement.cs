/*
 * Output element keyed by a UID and assigned to a section type, with its section writers and file
 * section definition.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHOutputElement : IHHElement
	{
		object UID
		{
			get;
		}

		OutputSectionType SectionType
		{
			get;
		}

		IList<IFileSectionWriter> Sections
		{
			get;
		}

		IFileSectionDefinition FileSectionDefinition
		{
			get;
		}
	}


}
