// The picture of a region of the host's map that the plug-in hands the core's reports and flushing
// manager as their GetMetafileFromBoundsCallback (namespace Syrofen.ArcGIS.UI). Inside the GIS host the
// network is drawn by the host, so the region is drawn by the map document's active view into a metafile,
// as the product's own drawing does with its network.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using Syrofen.Drawing;
using Syrofen.Support.User;

namespace Syrofen.ArcGIS.UI
{
	public static class MetafileLibrary
	{
		/// <summary>
		/// The map region between the corners (map coordinates) drawn by the host into one metafile of the
		/// page size that args give first (a SizeF in inches, as the callback's callers hand it), keeping
		/// the region's proportions.
		/// </summary>
		public static NetworkImage[] CreateMetafileFromBoundingRegion(double BottomLeftX, double BottomLeftY, double TopRightX, double TopRightY,
			IProcessInProgressEx processInProgress, params object[] args)
		{
			SizeF sizeInInches = (SizeF)args[0];
			IActiveView view = ((IMxDocument)ApplicationManagerBase.GetInstance().Application.Document).ActivatedView;
			IEnvelope region = new EnvelopeClass();
			region.PutCoords(BottomLeftX, BottomLeftY, TopRightX, TopRightY);

			double scale = Math.Min(sizeInInches.Width / Math.Abs(TopRightX - BottomLeftX), sizeInInches.Height / Math.Abs(TopRightY - BottomLeftY));
			RectangleF frame = new RectangleF(0, 0, (float)(Math.Abs(TopRightX - BottomLeftX) * scale), (float)(Math.Abs(TopRightY - BottomLeftY) * scale));
			Metafile metafile;
			using (Bitmap reference = new Bitmap(1, 1))
			using (Graphics referenceGraphics = Graphics.FromImage(reference))
			{
				IntPtr referenceDC = referenceGraphics.GetHdc();
				try
				{
					metafile = new Metafile(referenceDC, frame, MetafileFrameUnit.Inch, EmfType.EmfPlusDual);
				}
				finally
				{
					referenceGraphics.ReleaseHdc(referenceDC);
				}
			}
			using (Graphics page = Graphics.FromImage(metafile))
			{
				tagRECT pixels = new tagRECT { left = 0, top = 0, right = (int)(frame.Width * page.DpiX), bottom = (int)(frame.Height * page.DpiY) };
				IntPtr pageDC = page.GetHdc();
				try
				{
					view.Output(pageDC.ToInt32(), (int)page.DpiX, ref pixels, region, null);
				}
				finally
				{
					page.ReleaseHdc(pageDC);
				}
			}
			return new NetworkImage[] { new NetworkImage(metafile) };
		}
	}
}
