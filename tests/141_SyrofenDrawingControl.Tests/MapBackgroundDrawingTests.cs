/*
 * Runs a local map server and points the process at it. It builds a small network and a map
 * background layer fixed by one control point, and returns that layer from a mocked project. The
 * real control is then loaded in a shown form. The view is refreshed and captured until its
 * lower-right area shows tile colour or 20 seconds pass. The test then checks that tiles were
 * requested and drawn. The finally block stops the server and clears the variable even when an
 * assertion fails.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MapsAndFeedServer;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Domain.Tests;
using Syrofen.Drawing.Windows.Forms.Components;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Drawing.Control.Tests
{
    public class MapBackgroundDrawingTests
    {
        /// <summary>
        /// The drawing's map background layer, visible and active with one control point, under a
        /// small network: the drawing control fetches the tiles of its view from the local map
        /// server and draws them behind the network (the server's tiles are coloured, the window
        /// background white).
        /// </summary>
        [Fact]
        public void DrawingControlDrawsTheMapTilesBehindTheNetwork()
        {
            // Binding to port 0 lets the system choose a free port. The listener is stopped so the
            // local server can bind to that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            LocalServer server = new LocalServer(port, null);
            server.Start();
            // The variable is process-wide, so it is set before any control is created and cleared
            // in the finally block.
            Environment.SetEnvironmentVariable("SYROFEN_MAPS_SERVICE", server.Address);
            try
            {
                using (StormSewerDrawing model = new StormSewerDrawing())
                {
                    // The network spans world x 1000 to 1800 and y 1000 to 1400. Zooming to
                    // extents therefore frames this area.
                    int up = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(1000, 1000), model.Project.Object);
                    int down = model.Domain.CreateNode(StormSewerDrawing.Manhole, new GeometryPoint(1800, 1400), model.Project.Object);
                    model.Domain.CreateLink(StormSewerDrawing.Conduit, new[] { new GeometryPoint(1000, 1000), new GeometryPoint(1800, 1400) },
                        new ElementIdentifier(StormSewerDrawing.Manhole, up), new ElementIdentifier(StormSewerDrawing.Manhole, down), model.Project.Object);
                    model.Draw();

                    // The mocked options give the layer a map key. The licensed feature set is an
                    // empty mock.
                    Mock<IGlobalUserOptions> options = new Mock<IGlobalUserOptions>();
                    options.Setup(o => o.BingMapKey).Returns("test-key");
                    BackgroundLayerBingMapsDefinitionData layer = new BackgroundLayerBingMapsDefinitionData(options.Object, new Mock<ILicensedFeatureSet>().Object, () => model.Drawing);
                    // One control point ties the upstream manhole's position (1000, 1000) to
                    // latitude 40, longitude -75. Update stores the edited coordinates on the
                    // point.
                    layer.ControlPointManager.NumberOfControlPoints = 1;
                    VirtualMapControlPointElement point = (VirtualMapControlPointElement)layer.ControlPointManager.Elements()[0];
                    point.X = 1000;
                    point.Y = 1000;
                    point.Latitude = 40.0;
                    point.Longitude = -75.0;
                    point.Update();
                    // The layer is made visible and active and its maps are initialised.
                    // ApplyChanges then applies these edits to the layer.
                    layer.Visible = true;
                    layer.Active = true;
                    layer.VirtualMaps.Initialize();
                    layer.ApplyChanges();
                    // As adds the graphical project interface to the model's existing project
                    // mock. The layer and empty background managers are then what the control
                    // reads from the project.
                    Mock<IGraphicalProject> project = model.Project.As<IGraphicalProject>();
                    project.Setup(p => p.BingMapsBackgroundDefinition).Returns(layer);
                    project.Setup(p => p.BackgroundLayerManager).Returns(new BackgroundLayerDefinitionManager());
                    project.Setup(p => p.BackgroundLayerFolderManager).Returns(new BackgroundLayerFolderDefinitionManager());

                    string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p141map-" + Guid.NewGuid().ToString("N"));
                    System.IO.Directory.CreateDirectory(folder);
                    using (Form window = new Form())
                    {
                        window.ClientSize = new Size(400, 300);
                        GLDrawingControl control = new GLDrawingControl(window);
                        control.LoadUserControl(new DrawingControlModel(new DrawingApplicationModel(folder)));
                        control.Dock = DockStyle.Fill;
                        window.Controls.Add(control);
                        control.GraphicalProject = project.Object;
                        window.Show();
                        System.Windows.Forms.Application.DoEvents();
                        control.ZoomExtents();

                        // The colour starts white, whose saturation is 0. If no capture ever
                        // succeeds, the final assertion fails and reports the last colour seen.
                        Color corner = Color.White;
                        // Tiles can arrive after the first paint, so the view is repainted and
                        // recaptured every 100 ms until the deadline.
                        DateTime end = DateTime.Now.AddSeconds(20);
                        while (DateTime.Now < end)
                        {
                            control.Refresh();
                            System.Windows.Forms.Application.DoEvents();
                            using (Bitmap shot = new Bitmap(control.Width, control.Height))
                            {
                                control.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
                                // The sample pixel sits 20 pixels in from the lower-right corner,
                                // at (380, 280) in a 400×300 view. Saturation above 0.05 there
                                // means tile colour rather than the white background or grey
                                // network lines.
                                corner = shot.GetPixel(shot.Width - 20, shot.Height - 20);
                            }
                            if (corner.GetSaturation() > 0.05f)
                                break;
                            System.Threading.Thread.Sleep(100);
                        }
                        // The server's tile count shows the control actually fetched tiles, apart
                        // from what was drawn.
                        Assert.True(server.TileRequests > 0);
                        Assert.True(corner.GetSaturation() > 0.05f, "the view's corner stays " + corner);
                    }
                    // The layer is disposed before the model's using block ends, and the server is
                    // stopped only after that.
                    layer.Dispose();
                }
            }
            finally
            {
                server.Stop();
                Environment.SetEnvironmentVariable("SYROFEN_MAPS_SERVICE", null);
            }
        }
    }
}
