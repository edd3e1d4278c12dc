/*
 * Runs VirtualMaps with a Bing provider against a local map server, which each test instance
 * starts on a free loopback port and whose address it publishes in an environment variable.
 * StartMaps builds the provider and the maps, hooks a refresh event, initializes them (one
 * metadata request) and ties the drawing to the map with one control point. A view query followed
 * by RequestForTiles starts tile fetches in a worker pool. Fetched tiles go into the cache and
 * raise the refresh handler, and WaitForTiles polls for them. The server counts metadata and tile
 * requests and records quad keys, which the tests compare with what the maps report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MapsAndFeedServer;
using Syrofen.Maps;
using Syrofen.Maps.BingMaps;
using Syrofen.Maps.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Maps.Tests
{
	/// <summary>
	/// VirtualMaps with the Bing provider, its service setting pointed at the local stand-in
	/// server: a 1000 x 1000 ft drawing on 512 x 512 pixels, tied to the map by one control point.
	/// </summary>
	public class VirtualMapsTests : IDisposable
	{
		/// <summary>
		/// Name of the environment variable that holds the map service address.
		/// </summary>
		private const string ServiceSetting = "SYROFEN_MAPS_SERVICE";
		/// <summary>
		/// FreePort runs during field initialization, before the constructor starts the server on
		/// that port.
		/// </summary>
		private readonly LocalServer m_server = new LocalServer(FreePort(), null);
		/// <summary>
		/// Set by the refresh handler and never reset, so it signals the first refresh in a test.
		/// </summary>
		private readonly ManualResetEvent m_refreshed = new ManualResetEvent(false);
		private BingMapsProvider m_provider;
		/// <summary>
		/// Stays null in tests that use only the provider, which is why Dispose checks it.
		/// </summary>
		private VirtualMaps m_maps;

		public VirtualMapsTests()
		{
			m_server.Start();
			// Set before any test creates a provider.
			Environment.SetEnvironmentVariable(ServiceSetting, m_server.Address);
		}

		public void Dispose()
		{
			if (m_maps != null)
				m_maps.Dispose();
			m_server.Stop();
			Environment.SetEnvironmentVariable(ServiceSetting, null);
		}

		[Fact]
		public void TilesArriveThroughThePoolIntoTheCacheAndASecondRequestIsServedFromIt()
		{
			StartMaps();
			Assert.True(m_provider.IsInitialized);
			// Initialize fetched the imagery metadata exactly once.
			Assert.Equal(1, m_server.MetadataRequests);

			Assert.True(QueryForTiles());
			IVirtualTileRequest first = m_maps.RequestForTiles();
			// Nothing is cached yet, so every tile of the view has to be fetched.
			Assert.Equal(0, first.AvailableTiles);
			int tiles = first.RequestedTiles;
			// A 512 x 512 pixel view on 256-pixel tiles needs at least 2 x 2 = 4 tiles, and the
			// upper bound allows for the level and position chosen.
			Assert.InRange(tiles, 4, 30);

			Assert.True(m_refreshed.WaitOne(20000));
			IDictionary<IVirtualTileInformation, IVirtualTile> available = WaitForTiles(tiles);
			Assert.Equal(tiles, available.Count);
			// Each tile was fetched from the server exactly once.
			Assert.Equal(tiles, m_server.TileRequests);
			int level = available.Keys.First().TileMetadata.LevelOfDetail;
			// A quad key has one digit per level of detail, so every request was made at the level
			// of the returned tiles.
			Assert.All(m_server.QuadKeys, quadKey => Assert.Equal(level, quadKey.Length));
			foreach (IVirtualTile tile in available.Values)
			{
				using (Image image = Image.FromStream(new MemoryStream(tile.ImageBuffer)))
					Assert.Equal(256, image.Width);
			}

			// Repeats the same view, which the cache now fully covers.
			Assert.True(QueryForTiles());
			IVirtualTileRequest second = m_maps.RequestForTiles();
			Assert.Equal(tiles, second.AvailableTiles);
			Assert.Equal(0, second.RequestedTiles);
			Assert.Equal(tiles, m_maps.GetAvailableTiles().Count);
			// The server count is unchanged, so the second request made no fetch.
			Assert.Equal(tiles, m_server.TileRequests);
		}

		[Fact]
		public void ATileOfAnEarlierViewThatArrivesAfterTheNextRequestIsNotReportedForIt()
		{
			StartMaps();
			// A tile of a view far to the east, asked for before the request below.
			IVirtualTileInformation earlier = m_provider.QueryForTiles(new GeometryRectangle(100000, 1000, 1000, -1000), new Size(512, 512), new GeometryPoint(0, 0), Unit.Feet, ControlPoints(), 1)[0];
			// Taken before the sleep so that this time is strictly earlier than that of the
			// request that follows.
			long askedBefore = DateTime.Now.Ticks;
			Thread.Sleep(20);

			Assert.True(QueryForTiles());
			int tiles = m_maps.RequestForTiles().RequestedTiles;
			Assert.Equal(tiles, WaitForTiles(tiles).Count);

			// The earlier view's worker ends only now.
			m_provider.VirtualMapJob.DoJob(new VirtualMapsThreadPoolStorageItem<IVirtualTileInformation>(earlier, askedBefore));

			IDictionary<IVirtualTileInformation, IVirtualTile> available = m_maps.GetAvailableTiles();
			Assert.Equal(tiles, available.Count);
			Assert.DoesNotContain(earlier, available.Keys);
		}

		[Fact]
		public void WithTheServerStoppedNoTileArrivesAndTheProviderAnswersNone()
		{
			StartMaps();
			// Stopped after Initialize, so the metadata is there but every tile fetch fails.
			m_server.Stop();

			Assert.True(QueryForTiles());
			IVirtualTileRequest request = m_maps.RequestForTiles();
			Assert.True(request.RequestedTiles > 0);
			// No tile arrives, so no refresh is raised within 1.5 s.
			Assert.False(m_refreshed.WaitOne(1500));
			Assert.Empty(m_maps.GetAvailableTiles());
			IVirtualTileInformation someTile = m_provider.QueryForTiles(Extent, new Size(512, 512), new GeometryPoint(0, 0), Unit.Feet, ControlPoints(), 1)[0];
			Assert.Null(m_provider.GetTileImageFromTileInformation(someTile));

			// Without the metadata the provider stays uninitialized, which 141 checks before drawing.
			BingMapsProvider later = new BingMapsProvider("test-key", EnumBingMapsImagerySet.Road);
			// A new provider cannot reach the stopped server for its metadata.
			later.Initialize();
			Assert.False(later.IsInitialized);
		}

		[Fact]
		public void TheTileCacheDropsTheLeastRecentlyUsedTileAndTilesAskedForBeforeAClear()
		{
			// With 2 as the second argument the cache keeps two tiles, as the eviction below
			// shows.
			m_maps = new VirtualMaps(new BingMapsProvider("test-key", EnumBingMapsImagerySet.Road), 2, Unit.Feet);
			IVirtualMapsTileCacheManager cache = m_maps.VirtualMapsTileCacheManager;
			VirtualTileMetadata a = new VirtualTileMetadata(1, 1, 5), b = new VirtualTileMetadata(2, 1, 5), c = new VirtualTileMetadata(3, 1, 5);
			// A time before the Clear below, used to stamp a late tile.
			long askedBeforeClear = DateTime.Now.Ticks;
			Thread.Sleep(20);

			cache.AddTile(a, DateTime.Now.Ticks, new VirtualTile(new byte[] { 1 }));
			cache.AddTile(b, DateTime.Now.Ticks, new VirtualTile(new byte[] { 2 }));
			// Reading a through an equal, newly built metadata also makes a the most recently used
			// tile, so b is the one dropped when c is added.
			Assert.Equal(1, cache.GetTile(new VirtualTileMetadata(1, 1, 5)).ImageBuffer[0]);
			cache.AddTile(c, DateTime.Now.Ticks, new VirtualTile(new byte[] { 3 }));
			Assert.True(cache.Exists(a));
			Assert.False(cache.Exists(b));
			Assert.True(cache.Exists(c));

			cache.Clear();
			cache.AddTile(b, askedBeforeClear, new VirtualTile(new byte[] { 2 }));
			// A tile stamped before the Clear is refused, so a fetch that started earlier cannot
			// refill the cache.
			Assert.False(cache.Exists(b));
		}

		[Fact]
		public void ThePlaceOfTheControlPointInAMetreDrawingGivesBackItsLatitudeAndLongitude()
		{
			m_provider = new BingMapsProvider("test-key", EnumBingMapsImagerySet.Road);
			// Gives the provider the extent, the units (metres here) and the control point, which
			// the conversion below depends on.
			m_provider.QueryForTiles(Extent, new Size(512, 512), new GeometryPoint(0, 0), Unit.Meters, ControlPoints(), 1);

			double latitude, longitude;
			// The control point's own drawing position should give back its latitude 40 and
			// longitude -75 to two decimals.
			m_provider.GetLatLongFromWorldCoordinate(new GeometryPoint(500, 500), out latitude, out longitude);
			Assert.Equal(40.0, latitude, 2);
			Assert.Equal(-75.0, longitude, 2);
		}

		/// <summary>
		/// The drawing extent shared by the view queries. The earlier-view test moves its first
		/// value to 100000 to get a view elsewhere.
		/// </summary>
		private static readonly GeometryRectangle Extent = new GeometryRectangle(0, 1000, 1000, -1000);

		private void StartMaps()
		{
			m_provider = new BingMapsProvider("test-key", EnumBingMapsImagerySet.Road);
			m_maps = new VirtualMaps(m_provider, 256, Unit.Feet);
			m_maps.RefreshVirtualMapHandler += () => m_refreshed.Set();
			m_maps.Initialize();
			m_maps.SetNumberOfControlPoints(1);
			// Ties drawing point (500, 500) to latitude 40 and longitude -75, the same point
			// ControlPoints builds.
			m_maps.UpdateControlPoint(0, -75.0, 40.0, 500, 500);
		}

		private bool QueryForTiles()
		{
			// A 512 x 512 pixel view of the whole extent from origin (0, 0).
			return m_maps.QueryForTiles(Extent, new Size(512, 512), new GeometryPoint(0, 0));
		}

		private static IList<IVirtualMapControlPoint> ControlPoints()
		{
			// Tests that call the provider directly pass this point instead of going through
			// VirtualMaps.
			VirtualMapControlPoint point = new VirtualMapControlPoint { Longitude = -75.0, Latitude = 40.0, GeometryPoint = new GeometryPoint(500, 500) };
			return new List<IVirtualMapControlPoint> { point };
		}

		private IDictionary<IVirtualTileInformation, IVirtualTile> WaitForTiles(int count)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			IDictionary<IVirtualTileInformation, IVirtualTile> available = m_maps.GetAvailableTiles();
			// Polls every 50 ms for up to 20 s. The caller checks the count, because a partial
			// result is returned on timeout.
			while (available.Count < count && DateTime.Now < end)
			{
				Thread.Sleep(50);
				available = m_maps.GetAvailableTiles();
			}
			return available;
		}

		private static int FreePort()
		{
			// Port 0 lets the system pick a free port, and stopping the listener releases it for
			// the server.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}
	}
}
