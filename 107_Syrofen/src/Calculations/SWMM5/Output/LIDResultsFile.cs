/*
 * Lays out an LID results file as consecutive sections (header, calculation messages, time-variant
 * header, time-variant results, footer), each starting at the offset where the previous one ends.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;

namespace Syrofen.Calculations.SWMM5.Output
{
	public class LIDResultsFile : HHResultsFile
	{
		public LIDResultsFile(string filename, IDomainDataSet domainDataSet)
			: base(filename, domainDataSet)
		{
		}

		protected override void InitializeSections()
		{
			try
			{
				// Each section's returned length is added here, so reordering these calls would
				// shift every later section's start offset.
				long currentOffset = 0;

				currentOffset += CreateAndInitializeSection(OutputSectionType.Header, currentOffset);
				currentOffset += CreateAndInitializeSection(OutputSectionType.CalculationMessages, currentOffset);
				currentOffset += CreateAndInitializeSection(OutputSectionType.TimeVariantHeader, currentOffset);
				currentOffset += CreateAndInitializeTimeVariantSection(OutputSectionType.TimeVariantResults, currentOffset);
				// The footer's returned length is discarded because no section follows it.
				CreateAndInitializeSection(OutputSectionType.Footer, currentOffset);
			}
			catch
			{
				// Any failure while building sections closes the file, then rethrows the original
				// exception.
				this.Close();
				throw;
			}
		}
	}
}
