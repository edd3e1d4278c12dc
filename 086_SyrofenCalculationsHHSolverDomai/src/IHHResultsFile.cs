/*
 * Open results file giving access to its header, footer and typed sections, and closing on
 * request.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHResultsFile
	{
		bool IsOpen
		{
			get;
		}

		void Close();

		IHeaderFileSectionReader HeaderSection
		{
			get;
		}

		IFileSectionReader GetSectionOfType(OutputSectionType sectionType);

		IFooterFileSectionReader FooterSection
		{
			get;
		}


	}
}
