/*
 * Header reader extended with the modeling element, solver messages, per-ID element type lookups,
 * per-storm output filenames, and factories for loaders, report builders and hydrograph and EQTW
 * writers.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataReader : IDataHeaderReader
	{
		IModelingElement Element
		{
			get;
		}

		ISolverMessageManager Messages
		{
			get;
		}

		bool SupportsExternalCalculatorType(DataType fType);

		IHHDataLoader GetDataLoader(IDataHeader header, params object[] arguments);

		ModelingElementType ModelingElementTypeFor(int id);

		DomainElementType DomainElementTypeFor(int id);

		SupportElementType SupportElementTypeFor(int id);
		int StormTotal { get; }

		string OutputFilenameFor(int stormIndex);

		IReportBuilder NewReportBuilder();

		IHydrographWriter GetHydrographWriter();

		IEQTWWriter GetEQTWWriter();

		/// <summary>
		/// The cache is disposable through IDataLoaderCache.
		/// </summary>
		IDataLoaderCache DataLoaderCache
		{
			get;
		}
	}
}
