/*
 * Readable section that is initialized, reports a version, and gives its 64-bit end and size.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFileSectionReader : IFileSection 
	{
		void InitializeSection();
		int GetVersion();

		Int64 SectionEnd
		{
			get;
		}

		Int64 SectionSize
		{
			get;
		}
	}
}
