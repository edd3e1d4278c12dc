using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework;

namespace Syrofen.CanvasLibrary.Drivers.GDI
{
	/// <summary>
	/// This is a GDI specific transform driver
	/// </summary>
	internal sealed class GDITransformDriver : ITransformDriver, IDisposable
	{
		#region Data
		/// <summary>
		/// This is the model graphics wrapper
		/// </summary>
		private GraphicsWrapper m_graphicsWrapper;
		#endregion

		#region Constructor
		/// <summary>
		/// This is the default constructor
		/// </summary>
		/// <param name="graphicsWrapper">This is the graphics wrapper which manages the transforms</param>
		public GDITransformDriver(GraphicsWrapper graphicsWrapper)
		{
			//Update this instance's data
			m_graphicsWrapper = graphicsWrapper;
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// This method cleans up any allocated resources
		/// </summary>
		public void Dispose()
		{
			//Update this instance's data
			m_graphicsWrapper = null;
		}
		#endregion

		#region ITransformDriver Members
		/// <summary>
		/// This transforms a mouse based window point to a world point (also
		/// can be device or model depending on requirements)
		/// </summary>
		/// <param name="windowPoint">This is the window point you want to transform</param>
		/// <returns>The transformed point</returns>
		public GeometryPoint TransformWindowToWorldPoint(Point windowPoint)
		{
			//Create a new windows point
			PointF[] points = new PointF[] { new PointF(windowPoint.X, windowPoint.Y) };

			//Transform the points
			GraphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

			//Return a new model point
			return new GeometryPoint(points[0].X, points[0].Y);
		}

		/// <summary>
		/// This transforms a world point to a mouse based window point (also
		/// can be device or model depending on requirements)
		/// </summary>
		/// <param name="worldPoint">This is the world point you want to transform</param>
		/// <returns>The transformed point</returns>
		public Point TransformWorldToWindowPoint(GeometryPoint worldPoint)
		{
			//Create a new windows point
			PointF[] points = new PointF[] { new PointF((float)worldPoint.X, (float)worldPoint.Y) };

			//Transform the points
			GraphicsWrapper.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);

			//Return a new windows point
			return new Point((int)points[0].X, (int)points[0].Y);
		}

		/// <summary>
		/// This transforms a mouse based window size to a world point (also
		/// can be device or model depending on requirements)
		/// </summary>
		/// <param name="windowDistance">This is the window distance you want to transform</param>
		/// <returns>The transformed point</returns>
		public GeometryPoint TransformWindowToWorldDistance(Size windowDistance)
		{
			//Create a new windows point
			PointF[] points = new PointF[] { new PointF(0f, 0f), new PointF(windowDistance.Width, windowDistance.Height) };

			//Transform the points
			GraphicsWrapper.TransformPoints(CoordinateSpace.World, CoordinateSpace.Device, points);

			//Return a new model point
			return new GeometryPoint(Math.Abs(points[1].X - points[0].X), Math.Abs(points[1].Y - points[0].Y));
		}

		/// <summary>
		/// This transforms a world point to a mouse based window distance (also
		/// can be device or model depending on requirements)
		/// </summary>
		/// <param name="worldDistance">This is the world distance you want to transform</param>
		/// <returns>The transformed point</returns>
		public Size TransformWorldToWindowDistance(GeometryPoint worldDistance)
		{
			//Create a new windows point
			PointF[] points = new PointF[] { new PointF(0f, 0f), new PointF((float)worldDistance.X, (float)worldDistance.Y) };

			//Transform the points
			GraphicsWrapper.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, points);

			//Return a new windows point
			return new Size((int)(Math.Round(Math.Abs(points[1].X - points[0].X))), (int)(Math.Round(Math.Abs(points[1].Y - points[0].Y))));
		}
		#endregion

		#region Properties
		/// <summary>
		/// This method retrieves the model graphics wrapper
		/// </summary>
		private GraphicsWrapper GraphicsWrapper
		{
			// The wrapper stays null after Dispose, so every transform method called after
			// disposal fails when it tries to use it; callers must stop using the driver once it
			// is disposed.
			get
			{
				// All four transform methods read the wrapper through this property, so they
				// always use the wrapper's current transform at the moment of the call and never a
				// cached copy.
				return m_graphicsWrapper;
			}
		}
		#endregion
	}
}
