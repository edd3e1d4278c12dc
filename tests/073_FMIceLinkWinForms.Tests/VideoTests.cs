/*
 * Tests the Windows Forms video pieces of FM.IceLink: the screen source feeding a PictureBoxSink,
 * the sink's mirroring and image replacement, and the layout manager's placing of remote views.
 * The capture tests put a solid-colored borderless form at a fixed spot on the screen and start
 * the source. PumpUntil then pumps messages until the sink's picture box shows an image, and the
 * source is stopped in a finally block. Captured sizes are checked against even dimensions,
 * because the source rounds an odd width or height down by one.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FM.IceLink;
using Xunit;
using LayoutManager = FM.IceLink.WinForms.LayoutManager;
using PictureBoxSink = FM.IceLink.WinForms.PictureBoxSink;
using PictureBoxControl = FM.IceLink.WinForms.PictureBoxControl;
using ScreenSource = FM.IceLink.WinForms.ScreenSource;

namespace FM.IceLink.WinForms.Tests
{
    public class VideoTests
    {
        /// <summary>
        /// The color the capture tests read back from captured pixels.
        /// </summary>
        private static readonly Color Marker = Color.FromArgb(20, 180, 60);

        /// <summary>
        /// Pumps window messages every 10 ms until done is true or the timeout passes, and returns
        /// done's final value.
        /// </summary>
        private static bool PumpUntil(Func<bool> done, int timeoutMilliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < timeoutMilliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return done();
        }

        [Fact]
        public void ScreenSourceFrameIsShownByPictureBoxSink()
        {
            // Below 072's window at the screen's corner: the two test projects run at the same time.
            using (var target = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 300), Size = new Size(200, 150), BackColor = Marker, FormBorderStyle = FormBorderStyle.None })
            using (var host = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(300, 0), Size = new Size(320, 240) })
            {
                target.Show();
                // Built without a region, the source captures the whole primary screen, as the
                // size and Id assertions below show.
                var source = new ScreenSource(10);
                var sink = new PictureBoxSink(source);
                // The sink's view is a picture box filling the host form, and its Image holds the
                // latest frame.
                sink.View.Dock = DockStyle.Fill;
                host.Controls.Add(sink.View);
                host.Show();
                // Gives both forms 300 ms of message pumping to paint before capture starts.
                PumpUntil(() => false, 300);
                var sample = target.PointToScreen(new Point(50, 50));

                Assert.True(source.Start().Wait(5000));
                try
                {
                    Assert.True(PumpUntil(() => sink.View.Image != null, 10000), "no frame reached the picture box");
                }
                finally
                {
                    // Stopping in finally keeps a failed wait from leaving the capture running.
                    Assert.True(source.Stop().Wait(5000));
                }

                var screen = Screen.PrimaryScreen.Bounds;
                var image = (Bitmap)sink.View.Image;
                // Each screen dimension is rounded down to even; for example, a width of 1365
                // would give a 1364-wide image.
                Assert.Equal(screen.Width - screen.Width % 2, image.Width);
                Assert.Equal(screen.Height - screen.Height % 2, image.Height);
                // The primary screen's bounds start at the origin, so the sample's screen
                // coordinates index the captured image directly.
                Assert.Equal(Marker.ToArgb(), image.GetPixel(sample.X, sample.Y).ToArgb());
                // The source's input is identified by the screen's device name.
                Assert.Equal(Screen.PrimaryScreen.DeviceName, source.Input.Id);
            }
        }

        [Fact]
        public void OddRegionIsCapturedAtEvenSize()
        {
            using (var target = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 300), Size = new Size(200, 150), BackColor = Marker, FormBorderStyle = FormBorderStyle.None })
            {
                target.Show();
                PumpUntil(() => false, 300);
                var origin = target.PointToScreen(new Point(10, 10));
                // The region is 65×49, odd in both directions.
                var source = new ScreenSource(new Rectangle(origin.X, origin.Y, 65, 49), 20);
                var sink = new PictureBoxSink(source);
                target.Controls.Add(sink.View);
                // Placed at (150, 100) in the form, the picture box lies outside the captured
                // region, which runs from (10, 10) to (74, 58) in form coordinates.
                sink.View.Location = new Point(150, 100);

                Assert.True(source.Start().Wait(5000));
                try
                {
                    Assert.True(PumpUntil(() => sink.View.Image != null, 10000), "no frame reached the picture box");
                }
                finally
                {
                    Assert.True(source.Stop().Wait(5000));
                }

                // The size only: under CI other tests' windows may cover this one on the shared screen
                // (the captured content is checked by the screen-capture test above).
                var image = (Bitmap)sink.View.Image;
                // The odd 65×49 region comes out as 64×48.
                Assert.Equal(new Size(64, 48), image.Size);
            }
        }

        [Fact]
        public void MadeBitmapRaisedThroughSinkEndsUpInPictureBoxMirroredWhenAsked()
        {
            using (var host = new Form { Size = new Size(200, 200) })
            using (var made = new Bitmap(40, 30))
            {
                using (var g = Graphics.FromImage(made))
                {
                    g.Clear(Color.Blue);
                    // The left half (x 0 to 19) is red and the right half is blue.
                    g.FillRectangle(Brushes.Red, 0, 0, 20, 30);
                }
                // This sink has no source; frames are pushed in by hand through ProcessFrame.
                var sink = new PictureBoxSink();
                host.Controls.Add(sink.View);
                host.Show();

                // The next line reads the picture box's Image, so ProcessFrame must set it before
                // returning.
                sink.ProcessFrame(new VideoFrame(ImageUtility.BitmapToBuffer(made)));
                var first = (Bitmap)sink.View.Image;
                Assert.Equal(new Size(40, 30), first.Size);
                Assert.Equal(Color.Red.ToArgb(), first.GetPixel(5, 10).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), first.GetPixel(35, 10).ToArgb());

                // Mirroring flips the image horizontally, so pixel 5 shows what was at 34 (blue)
                // and pixel 35 shows what was at 4 (red).
                sink.ViewMirror = true;
                sink.ProcessFrame(new VideoFrame(ImageUtility.BitmapToBuffer(made)));
                var second = (Bitmap)sink.View.Image;
                // Each frame gets a new Bitmap. GetPixel on a disposed Bitmap throws
                // ArgumentException, which is how the check below detects the disposal.
                Assert.NotSame(first, second);
                Assert.Equal(Color.Blue.ToArgb(), second.GetPixel(5, 10).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), second.GetPixel(35, 10).ToArgb());
                // The image replaced is disposed.
                Assert.Throws<ArgumentException>(() => first.GetPixel(0, 0));
            }
        }

        [Fact]
        public void LayoutManagerLaysOutTwoRemoteViewsAndFollowsContainerResize()
        {
            using (var host = new Form { Size = new Size(700, 400) })
            {
                var container = new Panel { Location = new Point(0, 0), Size = new Size(400, 300) };
                host.Controls.Add(container);
                host.Show();
                var manager = new LayoutManager(container);
                var first = new PictureBoxControl();
                var second = new PictureBoxControl();

                // Each added view is parented to the container, and the width is split equally
                // side by side at full height, so 400×300 gives two 200×300 columns.
                manager.AddRemoteView("first", first);
                manager.AddRemoteView("second", second);

                Assert.Same(container, first.Parent);
                Assert.Same(container, second.Parent);
                Assert.Equal(new Rectangle(0, 0, 200, 300), first.Bounds);
                Assert.Equal(new Rectangle(200, 0, 200, 300), second.Bounds);

                // Resizing the container lays the views out again at once, so 600 wide gives 300
                // each.
                container.Size = new Size(600, 300);
                Assert.Equal(new Rectangle(0, 0, 300, 300), first.Bounds);
                Assert.Equal(new Rectangle(300, 0, 300, 300), second.Bounds);

                // RemoveRemoteView returns true for a known key and unparents that view, and the
                // remaining view takes the full width.
                Assert.True(manager.RemoveRemoteView("first"));
                Assert.Null(first.Parent);
                Assert.Equal(new Rectangle(0, 0, 600, 300), second.Bounds);
            }
        }
    }
}
