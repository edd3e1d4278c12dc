/*
 * Keeps bitmap drawings in a Hashtable keyed by uint id and draws them through a GraphicsWrapper.
 * A bitmap, or a tile of it, is turned into a 32-bit GDI Bitmap whose alpha comes from a 0–100
 * transparency. It is stored with its image-space and world-space corner points under an id.
 * DrawBitmap later maps the image onto its world corners, skipping it when it lies outside a
 * non-empty visible clip. UpdateDrawingOffset shifts the stored world points when the drawing
 * origin moves. Deleting one drawing or all of them disposes the stored data, and deleting all
 * also restarts ids at 1.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using Syrofen.GraphicsFileLibrary.RasterFileLibrary.Image;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	//===================================================================================
	// GDIRasterFileDrawingHelper
	//===================================================================================

	internal class GDIRasterFileDrawingHelper : Syrofen.GraphicsLibrary.Support.ITiledRasterFileDrawingHelper, IDisposable
	{
		/// <summary>
		/// Next id to hand out, starting at 1, so the 0 returned for a null bitmap never names a
		/// stored drawing.
		/// </summary>
		private uint m_nextId;
		private IDictionary m_drawingIdToBitmapDrawingDataMap;
		private GraphicsWrapper m_graphicsWrapper;

		public GDIRasterFileDrawingHelper(GraphicsWrapper graphicsWrapper)
		{
			m_nextId = 1;
			m_drawingIdToBitmapDrawingDataMap = new Hashtable();
			m_graphicsWrapper = graphicsWrapper;
		}

		public virtual void Dispose()
		{
			DeleteAllBitmapDrawings();
			m_graphicsWrapper = null;
		}

		public virtual uint GenerateDrawingFromBitmap(IBitmap bitmap, GeometryPoint[] imageSpacePoints, GeometryPoint[] worldSpacePoints)
		{
			if (bitmap == null)
			{
				return 0;
			}
			uint id = GetNextID();
			// The whole bitmap is taken as a single tile with transparency 0, which gives alpha
			// 255, fully opaque.
			GenerateDrawingFromBitmapTile(id, bitmap, 0.0, imageSpacePoints, worldSpacePoints, 0, 0, bitmap.Width, bitmap.Height);
			return id;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public virtual bool GenerateDrawingFromBitmapTile(uint drawingId, IBitmap bitmap, double transparency, GeometryPoint[] imgPoints,
			GeometryPoint[] vertPoints, int imageTileX, int imageTileY, int imageTileWidth, int imageTileHeight)
		{
			if (bitmap == null)
			{
				return false;
			}
			// The pixmap must be loaded before GetBitmapTile32. FreePixmap is called right after,
			// before the null check, so a failed tile still frees it.
			IntPtr bitmapData = bitmap.TryLoadPixmap();
			if (IntPtr.Zero == bitmapData)
			{
				// Failed to load bitmap image.  No drawing data was created.
				return false;
			}

			Bitmap image = bitmap.GetBitmapTile32(imageTileX, imageTileY, imageTileWidth, imageTileHeight, ConvertTransparencyValueToAlpha(transparency));
			bitmap.FreePixmap();
			if (image == null)
			{
				return false;
			}
			GDIBitmapDrawingData bitmapDrawingData = new GDIBitmapDrawingData(image, imgPoints, vertPoints);

			// Any drawing already stored under this id is disposed and removed first, so
			// regenerating a tile replaces the old data.
			DeleteBitmapDrawing(drawingId);
			m_drawingIdToBitmapDrawingDataMap[drawingId] = bitmapDrawingData;
			return true;
		}

		public virtual bool DeleteBitmapDrawing(uint drawingId)
		{
			IDisposable bitmapDrawingData = null;
			if (!m_drawingIdToBitmapDrawingDataMap.Contains(drawingId))
			{
				return false;
			}
			bitmapDrawingData = m_drawingIdToBitmapDrawingDataMap[drawingId] as IDisposable;
			if (bitmapDrawingData != null)
			{
				bitmapDrawingData.Dispose();
			}
			m_drawingIdToBitmapDrawingDataMap.Remove(drawingId);
			return true;
		}

		public virtual void DeleteAllBitmapDrawings()
		{
			IDisposable bitmapDrawingData = null;
			IDictionaryEnumerator enumerator = null;
			enumerator = m_drawingIdToBitmapDrawingDataMap.GetEnumerator();
			while (enumerator.MoveNext())
			{
				bitmapDrawingData = enumerator.Value as IDisposable;
				if (bitmapDrawingData != null)
				{
					bitmapDrawingData.Dispose();
				}
			}
			m_drawingIdToBitmapDrawingDataMap.Clear();
			m_nextId = 1;
		}

		public virtual void DrawBitmap(uint drawingId)
		{
			PointF[] destPoints = null;
			GeometryPoint[] worldPoints = null;
			GDIBitmapDrawingData bitmapDrawingData = null;
			Bitmap bitmap = null;

			// The Hashtable indexer returns null for a missing key, so an unknown id draws
			// nothing.
			bitmapDrawingData = m_drawingIdToBitmapDrawingDataMap[drawingId] as GDIBitmapDrawingData;
			if (bitmapDrawingData == null)
			{
				return;
			}
			bitmap = bitmapDrawingData.Bitmap;
			worldPoints = bitmapDrawingData.WorldSpacePoints;
			// World points are expected in the order bottom-left, bottom-right, upper-right,
			// upper-left.
			GeometryPoint bl = worldPoints[0];
			GeometryPoint br = worldPoints[1];
			GeometryPoint ur = worldPoints[2];
			GeometryPoint ul = worldPoints[3];

			// Builds a box for the visibility test. For bl (0,0), br (10,0), ur (10,5) and ul
			// (0,5), it gives x 0, y 0, width 10 and height 5.
			float x = (float)(Math.Min((double)bl.X, (double)br.X));
			float y = (float)(Math.Min((double)bl.Y, (double)ul.Y));
			float width = (float)(Math.Max((double)ul.X, (double)ur.X) - (double)x);
			float height = (float)(Math.Max((double)br.Y, (double)ur.Y) - (double)y);

			bool drawImage = true;
			// When the visible clip is empty, the test is skipped and the image is always drawn.
			if (!TargetGraphics.IsVisibleClipEmpty)
			{
				drawImage = TargetGraphics.IsVisible(x, y, width, height);
			}
			if (drawImage)
			{
				// GDI+ maps the image's upper-left, upper-right and lower-left corners onto these
				// three points, which are br, ur and bl here.
				destPoints = new PointF[3];
				destPoints[0] = new PointF((float)br.X, (float)br.Y);
				destPoints[1] = new PointF((float)ur.X, (float)ur.Y);
				destPoints[2] = new PointF((float)bl.X, (float)bl.Y);
				TargetGraphics.DrawImage(bitmap, destPoints);
			}
		}

		public virtual void UpdateDrawingOffset(uint drawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			GDIBitmapDrawingData bitmapDrawingData = null;
			GeometryPoint[] drawingPoints = null;

			bitmapDrawingData = m_drawingIdToBitmapDrawingDataMap[drawingId] as GDIBitmapDrawingData;
			if (bitmapDrawingData != null)
			{
				drawingPoints = bitmapDrawingData.WorldSpacePoints;
				for (int i = 0; i < drawingPoints.Length; i++)
				{
					GeometryPoint drawingPoint = drawingPoints[i];
					// The net shift is old minus new. With old offset (100,50), new offset
					// (110,40) and point (5,5), the result is (-5,15). The point is written back
					// at index i so the change is kept even if GeometryPoint is a value type.
					drawingPoint.X = drawingPoint.X + oldDrawingOffset.X;
					drawingPoint.X = drawingPoint.X - newDrawingOffset.X;
					drawingPoint.Y = drawingPoint.Y + oldDrawingOffset.Y;
					drawingPoint.Y = drawingPoint.Y - newDrawingOffset.Y;
					drawingPoints[i] = drawingPoint;
				}
			}
		}

		#region Protected Members

		protected GraphicsWrapper TargetGraphics
		{
			get
			{
				GraphicsWrapper graphicsWrapper = m_graphicsWrapper;
				return graphicsWrapper;
			}
		}

		#endregion

		#region Private Members

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private uint GetNextID()
		{
			uint id = m_nextId;
			m_nextId++;
			uint nextId = id;
			return nextId;
		}

		private byte ConvertTransparencyValueToAlpha(double transparency)
		{
			if (transparency < 0.0)
			{
				transparency = 0.0;
			}
			else if (transparency > 100.0)
			{
				transparency = 100.0;
			}
			// Transparency is clamped to 0–100, and alpha = 255 × (100 − t) / 100, truncated. For
			// example, t = 25 gives 191.25, stored as 191; t = 0 gives 255 and t = 100 gives 0.
			byte alpha = (byte)((uint)(255.0 * ((100.0 - transparency) * 0.01)) & 0x000000FF);
			return alpha;
		}

		#endregion
	}
}
