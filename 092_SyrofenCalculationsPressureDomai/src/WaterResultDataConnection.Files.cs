using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Domain;

namespace Syrofen.Calculations.Pressure.Domain
{
	// The result file names, built as the other engines build theirs (087's OutputFilenameLibrary):
	// beside the model's file, named by the data set and the scenario.
	public sealed partial class WaterResultDataConnection
	{
		private static string GetFileName(string databasePathAndFileName, ConnectionType connectionType, int domainDataSetId, int id, string extension, bool withWildCard)
		{
			return OutputFilenameLibrary.GetFilename(databasePathAndFileName, connectionType, domainDataSetId, id, extension, withWildCard);
		}

		private static ConnectionType GetConnectionType(IDomainDataSet domainDataSet)
		{
			return OutputFilenameLibrary.GetConnectionType(domainDataSet);
		}

		private static string GetOutputFileBasePath(IDomainDataSet domainDataSet)
		{
			return OutputFilenameLibrary.GetProjectFileName(domainDataSet);
		}
	}
}
