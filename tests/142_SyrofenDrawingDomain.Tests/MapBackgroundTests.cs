/*
 * Checks the map background layer against a local map server. The test class starts the server on
 * a free loopback port and points the maps service setting at it, so the layer's metadata and tile
 * requests can be counted there. The test builds a two-manhole drawing and ties drawing point
 * (1000, 1000) to latitude 40, longitude -75 through one control point. It then initializes and
 * applies the layer and asks for the tiles of a 1200 by 1200 view at 600 by 600 pixels. Finally it
 * waits for the tiles to arrive, checks that the server saw exactly as many tile requests as were
 * asked for, and checks that each tile decodes to a non-uniform image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MapsAndFeedServer;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Maps;
using Syrofen.Maps.Domain;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    /// <summary>
    /// The drawing's map background layer (the one the drawing file holds), added as the
    /// background-layer panel adds it (visible and active, the map initialized and the control
    /// point applied on OK), with the map provider pointed at the local map server; the tiles for
    /// the visible extent are then asked for as the drawing control asks before drawing them.
    /// </summary>
    public class MapBackgroundTests : IDisposable
    {
        /// <summary>
        /// This environment variable holds the local server's address while a test runs. Dispose
        /// clears it.
        /// </summary>
        private const string ServiceSetting = "SYROFEN_MAPS_SERVICE";
        /// <summary>
        /// FreePort runs while the field is initialized, which is before the constructor starts the
        /// server on that port.
        /// </summary>
        private readonly LocalServer m_server = new LocalServer(FreePort(), null);

        public MapBackgroundTests()
        {
            m_server.Start();
            Environment.SetEnvironmentVariable(ServiceSetting, m_server.Address);
        }

        public void Dispose()
        {
            m_server.Stop();
            Environment.SetEnvironmentVariable(ServiceSetting, null);
        }

        [Fact]
        public void MapBackgroundLayerFetchesTheTilesOfTheVisibleExtentOfTheDrawing()
        {
            using (StormSewerDrawing model = new StormSewerDrawing())
            {
                int up = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(1000, 1000), model.Project.Object);
                int down = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(1800, 1400), model.Project.Object);
                model.Domain.CreateLink(StormSewerDrawing.Conduit, new[] { new GeometryPoint(1000, 1000), new GeometryPoint(1800, 1400) },
                    new ElementIdentifier(StormSewerDrawing.Manhole, up), new ElementIdentifier(StormSewerDrawing.Manhole, down), model.Project.Object);
                model.Draw();

                Mock<IGlobalUserOptions> options = new Mock<IGlobalUserOptions>();
                // The mocked user options give the layer a non-empty map key.
                options.Setup(o => o.BingMapKey).Returns("test-key");
                BackgroundLayerBingMapsDefinitionData layer = new BackgroundLayerBingMapsDefinitionData(options.Object, new Mock<ILicensedFeatureSet>().Object, () => model.Drawing);
                // Setting the count creates the control point element that the next line reads
                // back.
                layer.ControlPointManager.NumberOfControlPoints = 1;
                VirtualMapControlPointElement point = (VirtualMapControlPointElement)layer.ControlPointManager.Elements()[0];
                point.X = 1000;
                point.Y = 1000;
                point.Latitude = 40.0;
                point.Longitude = -75.0;
                point.Update();

                layer.Visible = true;
                layer.Active = true;
                layer.VirtualMaps.Initialize();
                // After ApplyChanges, the provider must be initialized and the server must have
                // seen exactly one metadata request.
                layer.ApplyChanges();
                Assert.True(layer.VirtualMaps.VirtualMapsProvider.IsInitialized);
                Assert.Equal(1, m_server.MetadataRequests);

                ManualResetEvent refreshed = new ManualResetEvent(false);
                // The handler is attached before any tiles are requested, so the refresh signal
                // cannot be missed.
                layer.VirtualMaps.RefreshVirtualMapHandler += () => refreshed.Set();
                GeometryPoint offset = model.Drawing.DrawingOffset;
                // In drawing coordinates, the view spans x from 800 to 2000 and y from 1600 down
                // to 400. That covers both manholes, at (1000, 1000) and (1800, 1400). The offset
                // is subtracted here because the query is also given the offset separately.
                GeometryRectangle view = new GeometryRectangle(800 - offset.X, 1600 - offset.Y, 1200, -1200);
                Assert.True(layer.VirtualMaps.QueryForTiles(view, new Size(600, 600), offset));
                IVirtualTileRequest request = layer.VirtualMaps.RequestForTiles();
                // The tile count is only checked to fall within a range, not against an exact
                // value.
                Assert.InRange(request.RequestedTiles, 4, 30);

                // The handler signals once the refresh happens. The loop then polls every 50 ms,
                // for at most 20 seconds, until every requested tile is available.
                Assert.True(refreshed.WaitOne(20000));
                DateTime end = DateTime.Now.AddSeconds(20);
                while (layer.VirtualMaps.GetAvailableTiles().Count < request.RequestedTiles && DateTime.Now < end)
                    Thread.Sleep(50);
                Assert.Equal(request.RequestedTiles, m_server.TileRequests);

                // A second query over the same view and size must now find all requested tiles
                // already available.
                Assert.True(layer.VirtualMaps.QueryForTiles(view, new Size(600, 600), offset));
                Assert.Equal(request.RequestedTiles, layer.VirtualMaps.RequestForTiles().AvailableTiles);
                foreach (KeyValuePair<IVirtualTileInformation, IVirtualTile> tile in layer.VirtualMaps.GetAvailableTiles())
                {
                    // If pixel (0, 0) differs from pixel (128, 128), the tile holds a real image
                    // rather than a single flat colour.
                    using (Bitmap image = new Bitmap(new MemoryStream(tile.Value.ImageBuffer)))
                        Assert.NotEqual(image.GetPixel(0, 0), image.GetPixel(128, 128));
                }
                layer.Dispose();
            }
        }

        private static int FreePort()
        {
            // Binding to port 0 lets the OS choose a free loopback port. The listener is stopped
            // so that the local server can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
