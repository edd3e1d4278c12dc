namespace Syrofen.Calculations.HandH.Domain
{
	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
    using Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network;

	/// <summary>
	/// Handles requests from the PondPack Model Element Results Dialog Box
	/// </summary>
	public class PondRouteInfiltrationResultsRecordDataBroker : InfiltrationResultsRecordDataBroker
	{
		/// <summary>
		/// Constructor to handle requests from the PondPack Model Element
		/// Results Dialog Box.
		/// </summary>
		public PondRouteInfiltrationResultsRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection)
		{
		}

		/// <summary>
		/// Gets the opened results file reader for.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <returns></returns>
		protected override Syrofen.Calculations.HHSolver.Domain.IHHResultsFileReader GetOpenedResultsFileReaderFor(int elementID, int scenarioID)
		{
			// Opens the element's results only when the connection is not already active, so
			// repeated requests reuse one open reader.
			if (!this.HHResultDataConnection.IsActive(elementID))
			{
				this.HHResultDataConnection.Open(elementID, scenarioID);
			}
			return this.HHResultDataConnection.OutputReader(elementID);
		}
    }
}
