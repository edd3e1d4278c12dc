/*
 * Keeps a camera rectangle over a GDI drawing surface and moves it by zooming and panning. The
 * constructor multiplies the frame rectangle by the wrapper's page scale to form the first
 * extents. Each zoom and pan method works out new left, right, bottom and top bounds and builds a
 * rectangle from them with BuildExtentsRectangle. TransformLibrary.TransformToRectangle then
 * updates the shared graphics wrapper from the old extents to the new ones. Finally the new
 * extents are stored and ExtentsChanged is raised unless events are suppressed.
 */
using System;
using System.Drawing;
namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// Camera definitions, contains transforms that do things like panning and 
	/// zooming.
	/// </summary>
	internal class GDICamera : Syrofen.GraphicsLibrary.Support.ICamera
	{
		private Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper m_graphicsWrapper;
		/// <summary>
		/// Current visible area, in the page-scaled units of the frame rectangle. It is the old
		/// rectangle handed to every transform update, so it may only be replaced after that call.
		/// </summary>
		private Syrofen.Support.Support.GeometryRectangle m_extents;
		private bool m_suppressEvents;

		/// <param name="graphicsWrapper"></param>
		/// <param name="frameRect"></param>
		public GDICamera(Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper graphicsWrapper, RectangleF frameRect)
		{
			m_graphicsWrapper = graphicsWrapper;
			// With a page scale of 2, a frame at x 10 with width 100 starts as extents at x 20
			// with width 200.
			m_extents = new Syrofen.Support.Support.GeometryRectangle((double)frameRect.X * graphicsWrapper.PageScale,
				(double)frameRect.Y * graphicsWrapper.PageScale,
				(double)frameRect.Width * graphicsWrapper.PageScale,
				(double)frameRect.Height * graphicsWrapper.PageScale
				);
			m_suppressEvents = false;
		}

		
		
		
		#region IDisposable Members

		public virtual void Dispose()
		{
		}

		#endregion

	
		#region ICamera Members

		public virtual Syrofen.Support.Support.GeometryRectangle Extents
		{
			get
			{
				return m_extents;
			}
		}

		public virtual bool SuppressEvents
		{
			get
			{
				return m_suppressEvents;
			}
			set
			{
				m_suppressEvents = value;
			}
		}

		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		public virtual void ZoomExtents(double left, double right, double bottom, double top)
		{
			Syrofen.Support.Support.GeometryRectangle newRect = BuildExtentsRectangle(left, right, bottom, top);
			Syrofen.GraphicsLibrary.GDI.Support.TransformLibrary.TransformToRectangle(m_graphicsWrapper, m_extents, newRect);
			m_extents = newRect;
			OnExtentsChanged();
		}

		/// <param name="percent"></param>
		public virtual void ZoomIn(double percent)
		{

			// Percent is a fraction in [0, 1). A value of 1 would shrink the extents to zero size
			// here and would make ZoomOut divide by zero.
			if((percent < 0.0) || (percent >= 1.0))
			{
				throw new ArgumentOutOfRangeException();
			}

			double width = m_extents.Right - m_extents.Left;
			double height = m_extents.Top - m_extents.Bottom;
			double newWidth = width - (percent * width);
			double newHeight = height - (percent * height);

			double diffWidth = Math.Abs(newWidth - width);
			double diffHeight = Math.Abs(newHeight - height);

			// Half the lost size comes off each side, so the centre stays put. Width 100 at
			// percent 0.2 gives a new width of 80, so left moves in by 10 and right moves in by
			// 10.
			double left = m_extents.Left + (0.5 * diffWidth);
			double right = m_extents.Right - (0.5 * diffWidth);
			double bottom = m_extents.Bottom + (0.5 * diffHeight);
			double top = m_extents.Top - (0.5 * diffHeight);


			Syrofen.Support.Support.GeometryRectangle newRect = BuildExtentsRectangle(left, right, bottom, top);
			// TransformToRectangle receives both the current and the new extents, so m_extents is
			// only overwritten after this call.
			Syrofen.GraphicsLibrary.GDI.Support.TransformLibrary.TransformToRectangle(m_graphicsWrapper, m_extents, newRect);
			m_extents = newRect;

			OnExtentsChanged();
		}

		/// <param name="percent"></param>
		public virtual void ZoomOut(double percent)
		{
			if((percent < 0.0) || (percent >= 1.0))
			{
				throw new ArgumentOutOfRangeException();
			}

			double width = m_extents.Right - m_extents.Left;
			double height = m_extents.Top - m_extents.Bottom;
			double modifier = 1.0 - percent;


			// Dividing by (1 - percent) undoes a ZoomIn with the same percent: width 80 at 0.2
			// becomes 100, so each side moves out by 10.
			double newWidth = width / modifier;
			double newHeight = height / modifier;

			double diffWidth = Math.Abs(newWidth - width);
			double diffHeight = Math.Abs(newHeight - height);

			double left = m_extents.Left - (0.5 * diffWidth);
			double right = m_extents.Right + (0.5 * diffWidth);
			double bottom = m_extents.Bottom - (0.5 * diffHeight);
			double top = m_extents.Top + (0.5 * diffHeight);


			Syrofen.Support.Support.GeometryRectangle newRect = BuildExtentsRectangle(left, right, bottom, top);
			Syrofen.GraphicsLibrary.GDI.Support.TransformLibrary.TransformToRectangle(m_graphicsWrapper, m_extents, newRect);
			m_extents = newRect;
			OnExtentsChanged();
		}

		/// <param name="amount"></param>
		public virtual void PanLeft(double amount)
		{
			// A positive amount is added to both X bounds. PanRight passes the negated amount, and
			// PanDown and PanUp do the same on Y.
			Pan(amount, 0.0);
		}

		/// <param name="amount"></param>
		public virtual void PanRight(double amount)
		{
			Pan(-amount, 0.0);
		}

		/// <param name="amount"></param>
		public virtual void PanDown(double amount)
		{
			Pan(0.0, amount);
		}

		/// <param name="amount"></param>
		public virtual void PanUp(double amount)
		{
			Pan(0.0, -amount);
		}

		/// <param name="x"></param>
		/// <param name="y"></param>
		public virtual void Pan(double x, double y)
		{
			Syrofen.Support.Support.GeometryRectangle newRect = BuildExtentsRectangle(
				m_extents.Left + x,
				m_extents.Right + x,
				m_extents.Bottom + y,
				m_extents.Top + y
				);
			Syrofen.GraphicsLibrary.GDI.Support.TransformLibrary.TransformToRectangle(m_graphicsWrapper, m_extents, newRect);
			m_extents = newRect;
			OnExtentsChanged();
		}
		#endregion

		protected virtual void OnExtentsChanged()
		{
			// While SuppressEvents is true no event is raised, even though the extents and the
			// graphics transform have already changed.
			if((!SuppressEvents) && (ExtentsChanged != null))
			{
				ExtentsChanged(this, EventArgs.Empty);
			}
		}

		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="top"></param>
		/// <returns></returns>
		protected virtual Syrofen.Support.Support.GeometryRectangle BuildExtentsRectangle(double left, double right, double bottom, double top)
		{
			Syrofen.Support.Support.GeometryRectangle returnRectangle;
			// The rectangle is anchored at (left, top), and its height is stored as the negative
			// of the distance between top and bottom, whichever of the two is larger. Width is
			// right minus left, with no such correction.
			returnRectangle = new Syrofen.Support.Support.GeometryRectangle(left, top, right - left,
				-1.0 * Math.Abs(top - bottom));
			return returnRectangle;
		}


		
		
		#region ICamera Members

		public virtual event EventHandler ExtentsChanged;

		#endregion
	}
}
