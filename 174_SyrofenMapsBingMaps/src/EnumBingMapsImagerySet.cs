namespace Syrofen.Maps.BingMaps
{
	/// <summary>
	/// Selects which imagery metadata the facade requests. Changing it through Update takes effect
	/// only after Initialize runs again.
	/// </summary>
	public enum EnumBingMapsImagerySet
	{
		/// <summary>
		/// Aerial - Satlite Images Only.
		/// </summary>
		Aerial,

		/// <summary>
		/// Aerial with a labels - Satlite Images + Labels.
		/// </summary>
		AerialWithLabels,

		/// <summary>
		/// Birds Eye – Aerial imagery with a lower altitude viewpoint.
		/// </summary>
		Birdseye,

		/// <summary>
		/// Birds Eye with a labels - Aerial imagery with a lower altitude viewpoint.
		/// </summary>
		BirdseyeWithLabels,

		/// <summary>
		/// Roads Only - Generic base map with roads only.
		/// </summary>
		Road,

		/// <summary>
		/// OrdnanceSurvey - Roads + UKGridLines.
		/// </summary>
		OrdnanceSurvey
	}
}
