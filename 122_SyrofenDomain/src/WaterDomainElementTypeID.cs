namespace Syrofen.Domain
{
	/// <summary>
	/// Element types of water products that the DXF layer settings (part 141) tell apart and that
	/// no data set here has.
	/// </summary>
	public enum WaterDomainElementTypeID
	{
		Curb = -1440
	}
}
