/*
 * Element describing one output section by section type, modeling element type and element type
 * ID.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFileSectionDefinition : IHHElement
	{
		

		OutputSectionType SectionType
		{
			get;
		}

		int ModelingElementType
		{
			get;
		}

		int ElementTypeID
		{
			get;
		}

		

	}
}
