/*
 * DeviceBase supplies a default for every member of IDevice, so a concrete device overrides only
 * what it supports. The only state it keeps is the base scale, which starts at (1, 1). Binding to
 * a surface reports failure, the device context handle is IntPtr.Zero, and reordered international
 * text is off. BeginRender routes any clearing through the virtual Clear, so a device that
 * overrides Clear alone still gets a cleared frame. Callers must test each helper property for
 * null before using it.
 */
using System;
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// The common base of the drawing devices (GDI+ and OpenGL). A device hands out the helpers
	/// it has; any it does not have is null here, and the render calls do nothing but clear when
	/// asked.
	/// </summary>
	public abstract class DeviceBase : IDevice, IDisposable
	{
		/// <summary>
		/// Set only through BaseScale, with no check on the value; nothing else in the base class
		/// reads it.
		/// </summary>
		private GeometryPoint m_baseScale = new GeometryPoint(1, 1);

		/// <summary>
		/// Each device releases its own resources here; the base class holds nothing that needs
		/// disposing.
		/// </summary>
		public abstract void Dispose();

		#region Surface

		/// <summary>
		/// The scale of the surface against the drawing, (1, 1) unless set.
		/// </summary>
		public virtual GeometryPoint BaseScale
		{
			get { return m_baseScale; }
			set { m_baseScale = value; }
		}

		/// <summary>
		/// Binds the device to a GDI+ surface; false when the device can't draw on one.
		/// </summary>
		public virtual bool InitializeDevice(Graphics graphics, RectangleF frameRect)
		{
			// A false result tells the caller that nothing was bound, so it should not go on to
			// render through this device.
			return false;
		}

		public virtual bool ReleaseDevice(bool disposeGraphics)
		{
			// The base never binds a surface, so it has nothing to release and ignores
			// disposeGraphics.
			return false;
		}

		public virtual void AcquireResourceContext()
		{
		}

		public virtual IntPtr GetHDC()
		{
			// IntPtr.Zero stands for having no native device context, so a caller must check for
			// it before handing the handle to native drawing calls.
			return IntPtr.Zero;
		}

		public virtual bool UseReorderedInternationalCharacters
		{
			// Text is passed on in its given order unless a device overrides this.
			get { return false; }
		}

		#endregion

		#region IRender

		public virtual void BeginRender(bool clear)
		{
			// The clear goes through the virtual Clear, so an override of Clear takes effect here
			// without BeginRender being overridden too.
			if (clear)
				Clear();
		}

		public virtual void EndRender()
		{
		}

		public virtual void Clear()
		{
		}

		#endregion

		#region Helpers

		/// <summary>
		/// All of these helpers return null in the base class. A device may override some of them
		/// and not others, so a null result means that feature is absent and is not an error.
		/// </summary>
		public virtual ITransform WorldTransform { get { return null; } }
		public virtual IAdvancedTransform AdvancedWorldTransform { get { return null; } }
		public virtual ICamera Camera { get { return null; } }
		public virtual I3DCamera Camera3D { get { return null; } }
		public virtual IColorStateManager ColorStateManager { get { return null; } }
		public virtual IDrawStyleManager DrawStyleManager { get { return null; } }
		public virtual IShadeModelManager ShadeModelManager { get { return null; } }
		public virtual IDeviceStatistics DeviceStatistics { get { return null; } }
		public virtual IPointDetails PointDetails { get { return null; } }
		public virtual ILineDetails LineDetails { get { return null; } }
		public virtual IPolygonDetails PolygonDetails { get { return null; } }
		public virtual IAdvancedLineDetails AdvancedLineDetails { get { return null; } }
		public virtual IViewport Viewport { get { return null; } }
		public virtual ICoordinateSystem CoordinateSystem { get { return null; } }
		public virtual ISymbologyManager SymbologyManager { get { return null; } }
		public virtual ISymbologyGroupManager SymbologyGroupManager { get { return null; } }
		public virtual ITexturedElementHelper TexturedElementHelper { get { return null; } }
		public virtual IFragmentTests FragmentTests { get { return null; } }
		public virtual IFontManager FontManager { get { return null; } }
		public virtual IOutlineFontManager OutlineFontManager { get { return null; } }
		public virtual IPrimitiveDrawing PrimitiveDrawing { get { return null; } }
		public virtual IAdvancedPrimitiveDrawing AdvancedPrimitiveDrawing { get { return null; } }
		public virtual ILegendDrawingHelper LegendDrawingHelper { get { return null; } }
		public virtual IVectorFileDrawingHelper VectorFileDrawingHelper { get { return null; } }
		public virtual IAdvancedVectorFileDrawingHelper AdvancedVectorFileDrawingHelper { get { return null; } }
		public virtual IRasterFileDrawingHelper RasterFileDrawingHelper { get { return null; } }
		public virtual IAdvancedRasterFileDrawingHelper AdvancedRasterFileDrawingHelper { get { return null; } }
		public virtual ITiledRasterFileDrawingHelper TiledRasterFileDrawingHelper { get { return null; } }

		#endregion
	}
}
