/*
 * Two event-argument classes hold values set once in their constructors and expose them through
 * read-only getters. One reports a camera's new extents and zoom percentage. The other bundles a
 * drawing control, a world-space point, the selected objects and the hovered object for a
 * context-menu item event. Neither class checks or copies its arguments.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms
{
	public class CameraExtentsChangedEventArgs : EventArgs
	{
		private GeometryRectangle m_extents;
		/// <summary>
		/// Kept exactly as passed; no range is enforced on the percentage.
		/// </summary>
		private double m_zoomPercent;

		public CameraExtentsChangedEventArgs( GeometryRectangle extents, double zoomPercent )
		{
			m_extents = extents;
			m_zoomPercent = zoomPercent;
		}

		public GeometryRectangle Extents
		{
			get
			{
				return m_extents;
			}
		}

		public double ZoomPercent
		{
			get
			{
				return m_zoomPercent;
			}
		}
	}

	public class CanvasContextMenuItemEventArgs : EventArgs
	{
		private ICanvasDrawingControl m_canvasDrawingControl;
		private GeometryPoint m_worldPoint;
		private ICanvasObject[] m_selectedCanvasObjects;
		private ICanvasObject m_hoveredOverCanvasObject;

		public CanvasContextMenuItemEventArgs(
			ICanvasDrawingControl canvasDrawingControl,
			GeometryPoint worldPoint,
			ICanvasObject[] selectedCanvasObjects,
			ICanvasObject hoveredOverCanvasObject )
		{
			m_canvasDrawingControl = canvasDrawingControl;
			m_worldPoint = worldPoint;
			// The array reference is stored as given, so later changes the caller makes to its
			// elements show through SelectedCanvasObjects.
			m_selectedCanvasObjects = selectedCanvasObjects;
			m_hoveredOverCanvasObject = hoveredOverCanvasObject;
		}

		public ICanvasDrawingControl CanvasDrawingControl
		{
			get
			{
				return m_canvasDrawingControl;
			}
		}

		public GeometryPoint WorldPoint
		{
			get
			{
				return m_worldPoint;
			}
		}

		public ICanvasObject[] SelectedCanvasObjects
		{
			get
			{
				return m_selectedCanvasObjects;
			}
		}

		public ICanvasObject HoveredOverCanvasObject
		{
			get
			{
				return m_hoveredOverCanvasObject;
			}
		}
	}
}
