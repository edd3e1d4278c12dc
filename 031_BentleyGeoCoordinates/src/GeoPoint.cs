/*
 * Plain value types holding a longitude and latitude position, either with elevation (GeoPoint) or
 * without it (GeoPoint2d).
 */
using System.Runtime;
using Bentley.Geometry;

namespace Bentley.GeoCoordinates
{
	public struct GeoPoint
	{
		public double longitude;
		public double latitude;
		public double elevation;
		
		/// <summary>
		/// Takes longitude first, matching the field order. The assignments set latitude first, but
		/// the order of assignment has no effect.
		/// </summary>
		public void Init (double inLong, double inLat, double inElev)
		{
			   latitude  = inLat;
			   longitude = inLong;
			   elevation = inElev;
		}
	}
    public struct GeoPoint2d
    {
        /// <summary>
        /// longitude (in degrees)
        /// </summary>
        public double longitude;

        /// <summary>
        /// latitude  (in degrees)
        /// </summary>
        public double latitude;

        public void Init(double inLong, double inLat)
        {
            latitude      = inLat;
            longitude     = inLong;
        }
    }
}
