/*
 * Exercises the static raster file library on small PNG files written into a per-instance temp
 * folder, which Dispose deletes. The tests cover loading from a file, lazily, from memory and at a
 * requested size. They also cover the pixmap handle that must be loaded before tiles can be cut,
 * freeing and reloading it, and tile cutting with clipping and a given alpha. Failures come back
 * as null, with the error code read back through GetLastError. Pixels are compared by ARGB value
 * at fixed positions of a 4×3 image with three coloured rows.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Library;
using Xunit;

namespace Syrofen.GraphicsFileLibrary.RasterFileLibrary.Tests
{
    public class RasterFileLibraryTests : IDisposable
    {
        private readonly string m_folder;

        public RasterFileLibraryTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so every instance has its own
            // folder.
            m_folder = Path.Combine(Path.GetTempPath(), "raster157-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// A 4 by 3 PNG: red top row, blue bottom row, green between.
        /// </summary>
        private string WritePng(string name)
        {
            string path = Path.Combine(m_folder, name);
            using (Bitmap image = new Bitmap(4, 3, PixelFormat.Format32bppArgb))
            {
                for (int x = 0; x < 4; x++)
                {
                    // Row 0 red, row 1 lime (pure green), row 2 blue, in file order from the top.
                    image.SetPixel(x, 0, Color.Red);
                    image.SetPixel(x, 1, Color.Lime);
                    image.SetPixel(x, 2, Color.Blue);
                }
                image.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static int Argb(Bitmap bitmap, int x, int y)
        {
            // Compared as ARGB integers because Color equality also compares names, so Color.Red
            // would not equal the same colour read back from a bitmap.
            return bitmap.GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void LoadsPngAndCutsTilesCountedFromTheBottom()
        {
            IBitmap bitmap = Library.RasterFileLibrary.LoadBitmapFromFile(WritePng("a.png"));

            Assert.NotNull(bitmap);
            // A successful load leaves the last error at NONE.
            Assert.Equal(RasterFileErrorType.NONE, Library.RasterFileLibrary.GetLastError());
            Assert.Equal(4, bitmap.Width);
            Assert.Equal(3, bitmap.Height);
            // A non-zero handle shows the pixels were decoded; the lazy test shows tiles come back
            // null before that.
            Assert.NotEqual(IntPtr.Zero, bitmap.TryLoadPixmap());
            // The whole image comes back top-down: top-left red, bottom-right blue.
            using (Bitmap whole = bitmap.GetBitmapTile32(0, 0, 4, 3, 255))
            {
                Assert.Equal(Color.Red.ToArgb(), Argb(whole, 0, 0));
                Assert.Equal(Color.Blue.ToArgb(), Argb(whole, 3, 2));
            }
            // Trace: starting at x 1 on row 0 counted from the bottom gives the blue row. The
            // requested width of 10 is clipped to the 3 columns left (4 − 1), and alpha 128 is
            // applied to the pixel.
            using (Bitmap bottomRow = bitmap.GetBitmapTile32(1, 0, 10, 1, 128))
            {
                Assert.Equal(3, bottomRow.Width);
                Assert.Equal(1, bottomRow.Height);
                Assert.Equal(Color.FromArgb(128, Color.Blue).ToArgb(), Argb(bottomRow, 0, 0));
            }
            bitmap.Dispose();
        }

        [Fact]
        public void FreedPixmapIsDecodedAgainAndLazyLoadWaitsForIt()
        {
            // Width and height are known at once, but the pixels are not decoded yet.
            IBitmap lazy = Library.RasterFileLibrary.LazyLoadBitmapFromFile(WritePng("b.png"), 0, 0);

            Assert.Equal(4, lazy.Width);
            Assert.Equal(3, lazy.Height);
            Assert.False(lazy.RebuildCache);
            // No tile can be cut before the pixmap has been loaded.
            Assert.Null(lazy.GetBitmapTile32(0, 0, 4, 3, 255));
            Assert.NotEqual(IntPtr.Zero, lazy.TryLoadPixmap());
            // After the pixmap is freed, TryLoadPixmap decodes the file again and returns a fresh
            // handle.
            lazy.FreePixmap();
            Assert.NotEqual(IntPtr.Zero, lazy.TryLoadPixmap());
            // Row 2 counted from the bottom is the top row of the file, so the pixel is red.
            using (Bitmap tile = lazy.GetBitmapTile32(0, 2, 1, 1, 255))
            {
                Assert.Equal(Color.Red.ToArgb(), Argb(tile, 0, 0));
            }
            lazy.Dispose();
        }

        [Fact]
        public void LoadsFromMemoryAndReportsBadBytes()
        {
            byte[] png = File.ReadAllBytes(WritePng("c.png"));

            IBitmap bitmap = Library.RasterFileLibrary.LoadBitmapFromMemory(png, true);
            Assert.NotNull(bitmap);
            Assert.Equal(EnumColorFormat.RGBA, bitmap.ColorFormat);
            // Its return is ignored here; the call only has to load the pixels before a tile is
            // cut.
            bitmap.TryLoadPixmap();
            using (Bitmap tile = bitmap.GetBitmapTile32(0, 0, 4, 3, 255))
            {
                // (2, 1) in the top-down whole tile is in the middle row, which is lime.
                Assert.Equal(Color.Lime.ToArgb(), Argb(tile, 2, 1));
            }
            bitmap.Dispose();

            // Four arbitrary bytes are not an image: the result is null and the error is
            // INVALID_FILE.
            Assert.Null(Library.RasterFileLibrary.LoadBitmapFromMemory(new byte[] { 1, 2, 3, 4 }));
            Assert.Equal(RasterFileErrorType.INVALID_FILE, Library.RasterFileLibrary.GetLastError());
        }

        [Fact]
        public void ScalesToTheAskedSizeAndRejectsWhatIsNoImage()
        {
            // Asking for 8×6 gives a bitmap of that size, double the file's 4×3.
            IBitmap bitmap = Library.RasterFileLibrary.LoadBitmapFromFile(WritePng("d.png"), 8, 6);
            Assert.Equal(8, bitmap.Width);
            Assert.Equal(6, bitmap.Height);
            bitmap.Dispose();

            string text = Path.Combine(m_folder, "e.png");
            // The file has an image extension but text content; both the eager and the lazy load
            // reject it by content.
            File.WriteAllText(text, "not an image");
            Assert.Null(Library.RasterFileLibrary.LoadBitmapFromFile(text));
            Assert.Null(Library.RasterFileLibrary.LazyLoadBitmapFromFile(text, 0, 0));
        }
    }
}
