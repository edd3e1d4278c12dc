/*
 * Converts single points between window (device) coordinates and world coordinates by passing a
 * one-element PointF array to the graphics wrapper's TransformPoints. Results depend on whatever
 * transform the wrapper currently holds, so they change after any camera or world-transform
 * update. Z is not modelled, and every Z output is 0.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	internal class GDICoordinateSystem :  Syrofen.GraphicsLibrary.Support.ICoordinateSystem
	{
		private GraphicsWrapper m_graphicsWrapper;

		/// <param name="graphicsWrapper"></param>
		public GDICoordinateSystem(GraphicsWrapper graphicsWrapper)
		{
			m_graphicsWrapper = graphicsWrapper;
		}

		#region IDisposable Members

		public virtual void Dispose()
		{
			// After Dispose the wrapper reference is null, so any later conversion call throws
			// NullReferenceException.
			m_graphicsWrapper = null;
		}
		#endregion

		#region ICoordinateSystem Members

		/// <param name="winX"></param>
		/// <param name="winY"></param>
		/// <param name="worldX"></param>
		/// <param name="worldY"></param>
		public virtual void WindowToWorld(int winX, int winY, out double worldX, out double worldY)
		{
			double worldZ;
			WindowToWorld(winX, winY, out worldX, out worldY, out worldZ);
		}
		
		/// <param name="winX"></param>
		/// <param name="winY"></param>
		/// <param name="worldX"></param>
		/// <param name="worldY"></param>
		/// <param name="worldZ"></param>
		public virtual void WindowToWorld(int winX, int winY, out double worldX, out double worldY, out double worldZ)
		{
			System.Drawing.PointF[] points = null;
			points = new System.Drawing.PointF[1];
			points[0] = new System.Drawing.PointF(winX, winY);
			// World is passed first and Device second. WorldToWindow passes them in the reverse
			// order to convert the other way.
			m_graphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);
			worldX = points[0].X;
			worldY = points[0].Y;
			worldZ = 0;
		}
		
		/// <param name="worldX"></param>
		/// <param name="worldY"></param>
		/// <param name="winX"></param>
		/// <param name="winY"></param>
		public virtual void WorldToWindow(double worldX, double worldY, out double winX, out double winY)
		{
			double worldZ;
			// Z is passed in as 0, and the returned Z, which is always 0, is discarded.
			WorldToWindow(worldX, worldY, 0, out winX, out winY, out worldZ);
		}

		/// <param name="worldX"></param>
		/// <param name="worldY"></param>
		/// <param name="winX"></param>
		/// <param name="winY"></param>
		/// <param name="winZ"></param>
		public virtual void WorldToWindow(double worldX, double worldY, double worldZ, out double winX, out double winY, out double winZ)
		{
			System.Drawing.PointF[] points = null;
			points = new System.Drawing.PointF[1];
			// World coordinates are cast to float for PointF, so any precision beyond single
			// precision is lost.
			points[0] = new System.Drawing.PointF((float)worldX, (float)worldY);
			m_graphicsWrapper.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);
			winX = points[0].X;
			winY = points[0].Y;
			winZ = 0;
		}
		#endregion
	}

}
