using System;
using System.Drawing.Imaging;

using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary;

using Syrofen.Support.Support;

using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;

[assembly: CLSCompliant(false)]
