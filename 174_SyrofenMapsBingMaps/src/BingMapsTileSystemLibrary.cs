using System;
using System.Text;

namespace Syrofen.Maps.BingMaps
{
	/// <summary>
	/// The tile system of the map service: a spherical Mercator projection of the world onto a
	/// square of 256 * 2^level pixels, cut into 256-pixel tiles that are named by quadkeys.
	/// Pixel and tile Y grow southward from the top-left corner (latitude MAX_LATITUDE, longitude
	/// -180).
	/// </summary>
	internal static class BingMapsTileSystemLibrary
	{
		#region Constants

		public const double EARTH_RADIUS_IN_METERS = 6378137;
		public const double MIN_LATITUDE = -85.05112878;
		public const double MAX_LATITUDE = 85.05112878;
		public const double MIN_LONGITUDE = -180;
		public const double MAX_LONGITUDE = 180;
		public const int MIN_LEVELOFDETAILS = 1;
		public const int MAX_LEVELOFDETAILS = 23;
		public const int TILE_SIZE_IN_PIXELS = 256;

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Width and height of the whole map in pixels at a level of detail.
		/// </summary>
		public static uint MapSize(int levelOfDetail)
		{
			return (uint)TILE_SIZE_IN_PIXELS << levelOfDetail;
		}

		/// <summary>
		/// Metres on the ground that one pixel covers at a latitude and level of detail.
		/// </summary>
		public static double GroundResolution(double latitude, int levelOfDetail)
		{
			latitude = Clip(latitude, MIN_LATITUDE, MAX_LATITUDE);
			return Math.Cos(latitude * Math.PI / 180) * 2 * Math.PI * EARTH_RADIUS_IN_METERS / MapSize(levelOfDetail);
		}

		/// <summary>
		/// The pixel (not rounded, not clipped to the map) at which a latitude and longitude lie.
		/// </summary>
		public static void LatLongToRealPixelXY(double latitude, double longitude, int levelOfDetail, out double pixelX, out double pixelY)
		{
			latitude = Clip(latitude, MIN_LATITUDE, MAX_LATITUDE);
			longitude = Clip(longitude, MIN_LONGITUDE, MAX_LONGITUDE);

			double x = (longitude + 180) / 360;
			double sinLatitude = Math.Sin(latitude * Math.PI / 180);
			double y = 0.5 - Math.Log((1 + sinLatitude) / (1 - sinLatitude)) / (4 * Math.PI);

			double mapSize = MapSize(levelOfDetail);
			pixelX = x * mapSize;
			pixelY = y * mapSize;
		}

		/// <summary>
		/// The whole pixel that holds a latitude and longitude, kept within the map.
		/// </summary>
		public static void LatLongToPixelXY(double latitude, double longitude, int levelOfDetail, out int pixelX, out int pixelY)
		{
			double realPixelX, realPixelY;
			LatLongToRealPixelXY(latitude, longitude, levelOfDetail, out realPixelX, out realPixelY);

			double mapSize = MapSize(levelOfDetail);
			pixelX = (int)Clip(realPixelX + 0.5, 0, mapSize - 1);
			pixelY = (int)Clip(realPixelY + 0.5, 0, mapSize - 1);
		}

		/// <summary>
		/// The latitude and longitude of a pixel; pixels outside the map are taken at its edge.
		/// </summary>
		public static void PixelXYToLatLong(int pixelX, int pixelY, int levelOfDetail, out double latitude, out double longitude)
		{
			double mapSize = MapSize(levelOfDetail);
			double x = (Clip(pixelX, 0, mapSize - 1) / mapSize) - 0.5;
			double y = 0.5 - (Clip(pixelY, 0, mapSize - 1) / mapSize);

			latitude = 90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI;
			longitude = 360 * x;
		}

		public static void PixelXYToTileXY(int pixelX, int pixelY, out int tileX, out int tileY)
		{
			tileX = pixelX / TILE_SIZE_IN_PIXELS;
			tileY = pixelY / TILE_SIZE_IN_PIXELS;
		}

		/// <summary>
		/// One digit per level, from the coarsest down: bit 0 of each digit is the X bit and bit 1
		/// the Y bit of the tile at that level. For example, tile (3, 5) at level 3 gives "213".
		/// </summary>
		public static string TileXYToQuadKey(int tileX, int tileY, int levelOfDetail)
		{
			StringBuilder quadKey = new StringBuilder(levelOfDetail);
			for (int i = levelOfDetail; i > 0; i--)
			{
				char digit = '0';
				int mask = 1 << (i - 1);
				if ((tileX & mask) != 0)
				{
					digit++;
				}
				if ((tileY & mask) != 0)
				{
					digit++;
					digit++;
				}
				quadKey.Append(digit);
			}
			return quadKey.ToString();
		}

		#endregion

		#region Private Static Methods

		private static double Clip(double n, double minValue, double maxValue)
		{
			return Math.Min(Math.Max(n, minValue), maxValue);
		}

		#endregion
	}
}
