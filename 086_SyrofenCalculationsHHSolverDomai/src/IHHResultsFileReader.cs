/*
 * Like IHHResultsFile, but Open returns a bool and IsValid reports validity; header, footer and
 * typed sections are exposed the same way.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHResultsFileReader
	{
		bool IsOpen{get;}
		bool Open();
		void Close();
		bool IsValid
		{
			get;
		}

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
