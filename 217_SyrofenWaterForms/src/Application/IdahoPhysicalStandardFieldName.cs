namespace Syrofen.Water.Forms.Application
{
	/// <summary>
	/// Names of the water model's own Physical alternative fields that the water event channel
	/// (WaterDomainElementEventChannel) reads (the field is the water schema's, 138).
	/// </summary>
	public struct IdahoPhysicalStandardFieldName
	{
		/// <summary>Whether a tank's operating range is given as elevations or as levels.</summary>
		public const string OperatingRangeType = "OperatingRangeType";
	}
}
