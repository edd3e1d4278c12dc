namespace Syrofen.Support.Support.ObjectModel
{
	/// <summary>
	/// The support collections that the GIS host plug-in's component commands (219) open. Each
	/// command hands its member to the core as the number of the core's command, so each value is the
	/// number of the command (146's CommandType, which this part cannot name) that opens the
	/// collection's window; keep them in step with CommandType.
	/// </summary>
	public enum DomainModelCollectionDescriptor
	{
		MinorLossCoefficientCollection = 98, // CommandType.MinorLossCoefficients
		TimeSeriesDataCollection = 111,      // CommandType.TimeSeriesFieldData
	}
}
