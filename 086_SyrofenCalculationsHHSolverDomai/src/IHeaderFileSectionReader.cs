/*
 * Header section reader that indexes elements: a magic number, membership checks by id or by
 * section and id, section-type lookup, and per-element section definitions.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHeaderFileSectionReader : IFileSectionReader
	{
		int GetMagicNumber();
		bool ContainsElement(int id);
		bool ContainsElement(OutputSectionType sectionType, int id);
		OutputSectionType GetSectionTypeFor(int id);
		OutputSectionType GetSectionTypeFor(int ownerID, int id);
		IFileSectionDefinition FileSectionDefinitionFor(OutputSectionType sectionType, int ownerID, int id);
	}
}
