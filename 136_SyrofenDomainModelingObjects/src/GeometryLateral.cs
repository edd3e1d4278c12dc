namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Value of a lateral's geometry-lateral field: at each end, whether the connection angle to
	/// the referenced link is enforced, that angle (radians) and the distance of the connection
	/// along the referenced link.
	/// </summary>
	public class GeometryLateral
	{
		public GeometryLateral(bool enforceConnectionAngleAtStart, double connectionAngleAtStartInRadians, double distanceAtStartAlongReferencedLink,
			bool enforceConnectionAngleAtStop, double connectionAngleAtStopInRadians, double distanceAtStopAlongReferencedLink)
		{
			EnforceConnectionAngleAtStart = enforceConnectionAngleAtStart;
			ConnectionAngleAtStartInRadians = connectionAngleAtStartInRadians;
			DistanceAtStartAlongReferencedLink = distanceAtStartAlongReferencedLink;
			EnforceConnectionAngleAtStop = enforceConnectionAngleAtStop;
			ConnectionAngleAtStopInRadians = connectionAngleAtStopInRadians;
			DistanceAtStopAlongReferencedLink = distanceAtStopAlongReferencedLink;
		}

		public bool EnforceConnectionAngleAtStart { get; set; }
		public double ConnectionAngleAtStartInRadians { get; set; }
		public double DistanceAtStartAlongReferencedLink { get; set; }
		public bool EnforceConnectionAngleAtStop { get; set; }
		public double ConnectionAngleAtStopInRadians { get; set; }
		public double DistanceAtStopAlongReferencedLink { get; set; }
	}
}
