/*
 * Checks three FM.IceLink AForge video sources by attaching a recording sink and waiting on the
 * futures that Start and Stop return. The screen source is aimed at a borderless, solid-colored
 * form, and its first frame is checked for size and color. The Motion JPEG source reads a
 * two-frame file written by the test, and each frame's color is compared with a tolerance. The
 * camera source is expected to find no devices and reject Start. While polling, WaitFor pumps the
 * Windows Forms message loop so the forms shown get painted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using FM.IceLink;
using FM.IceLink.AForge;
using Xunit;

namespace FM.IceLink.AForge.Tests
{
    public class SourceTests
    {
        /// <summary>Keeps a bitmap copy of every frame it is handed.</summary>
        private class RecordingSink : ViewSink<object>
        {
            /// <summary>
            /// RenderBuffer fills the list on the thread that delivers frames, and Count reads it;
            /// both lock the list itself. The tests read Frames directly only after Stop has
            /// completed.
            /// </summary>
            public readonly List<Bitmap> Frames = new List<Bitmap>();

            /// <summary>
            /// Handing the source to the base constructor is the only link between sink and source
            /// in these tests.
            /// </summary>
            public RecordingSink(IVideoOutput input) : base(input) { }

            /// <summary>
            /// No view is shown; these members exist only to satisfy the abstract base.
            /// </summary>
            public override object View { get { return null; } }
            public override LayoutScale ViewScale { get; set; }
            public override bool ViewMirror { get; set; }
            public override string Label { get { return "Recording Sink"; } }

            protected override void RenderBuffer(VideoBuffer buffer)
            {
                lock (Frames)
                {
                    // Each buffer becomes its own Bitmap, and the frames are kept in arrival
                    // order.
                    Frames.Add(ImageUtility.BufferToBitmap(buffer));
                }
            }

            public int Count { get { lock (Frames) { return Frames.Count; } } }
        }

        /// <summary>
        /// Polls done every 10 ms while pumping window messages until it is true or the timeout
        /// passes, then returns done's final value. With a predicate that is always false it just
        /// pumps for the full timeout, which the tests use to let a form paint.
        /// </summary>
        private static bool WaitFor(Func<bool> done, int timeoutMilliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        private static bool Near(Color expected, Color actual)
        {
            // Each channel may differ by at most 15, because JPEG encoding does not keep solid
            // fills exact.
            return Math.Abs(expected.R - actual.R) < 16 && Math.Abs(expected.G - actual.G) < 16 && Math.Abs(expected.B - actual.B) < 16;
        }

        [Fact]
        public void ScreenSourceRaisesFramesOfItsRegion()
        {
            var marker = Color.FromArgb(200, 40, 120);
            // Kept on top: other test projects open their windows on the same screen at the same time.
            using (var target = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(160, 120), BackColor = marker, FormBorderStyle = FormBorderStyle.None, TopMost = true })
            {
                target.Show();
                // Pumps messages for 300 ms so the form is painted before capture starts.
                WaitFor(() => false, 300);
                var origin = target.PointToScreen(new Point(10, 10));
                // The 64×48 region starts 10 pixels inside the 160×120 form and lies wholly on it,
                // so the frame's centre pixel (32, 24) must show the marker color exactly.
                var source = new ScreenSource(new Rectangle(origin.X, origin.Y, 64, 48), 20);
                var sink = new RecordingSink(source);

                Assert.True(source.Start().Wait(5000));
                Assert.True(WaitFor(() => sink.Count > 0, 10000), "no frame was raised");
                Assert.True(source.Stop().Wait(5000));

                var frame = sink.Frames[0];
                Assert.Equal(new Size(64, 48), frame.Size);
                Assert.Equal(marker.ToArgb(), frame.GetPixel(32, 24).ToArgb());
            }
        }

        [Fact]
        public void MotionJpegSourceRaisesEachJpegOfTheStream()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mjpeg");
            try
            {
                using (var file = File.Create(path))
                {
                    foreach (var color in new[] { Color.Red, Color.Blue })
                    {
                        // Each part is a boundary line, a Content-Type header and a blank line,
                        // followed by the raw JPEG bytes.
                        var header = Encoding.ASCII.GetBytes("--frame\r\nContent-Type: image/jpeg\r\n\r\n");
                        file.Write(header, 0, header.Length);
                        using (var bitmap = new Bitmap(32, 24))
                        {
                            using (var g = Graphics.FromImage(bitmap))
                            {
                                g.Clear(color);
                            }
                            bitmap.Save(file, ImageFormat.Jpeg);
                        }
                    }
                }
                var source = new MotionJpegSource(new Uri(path).AbsoluteUri);
                var sink = new RecordingSink(source);

                Assert.True(source.Start().Wait(5000));
                Assert.True(WaitFor(() => sink.Count >= 2, 10000), "frames raised: " + sink.Count);
                Assert.True(source.Stop().Wait(5000));

                // Exactly two frames arrive, one for each JPEG part written above.
                Assert.Equal(2, sink.Count);
                Assert.Equal(new Size(32, 24), sink.Frames[0].Size);
                Assert.True(Near(Color.Red, sink.Frames[0].GetPixel(16, 12)));
                Assert.True(Near(Color.Blue, sink.Frames[1].GetPixel(16, 12)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void CameraSourceWithoutDevicesFailsToStart()
        {
            // With no camera present, GetInputs has already resolved with an empty list when it
            // returns. Start rejects with a message and leaves no capture device set.
            var source = new CameraSource(new VideoConfig(640, 480, 30));

            var inputs = source.GetInputs();
            Assert.Equal(FutureState.Resolved, inputs.State);
            Assert.Empty(inputs.Result);

            var start = source.Start();
            Assert.True(start.Wait(5000));
            Assert.Equal(FutureState.Rejected, start.State);
            Assert.Equal("No devices found!", start.Exception.Message);
            Assert.Null(source.VideoCaptureDevice);
        }
    }
}
