/*
 * Implements a GDI+ drawing device that binds to a caller's Graphics through InitializeDevice and
 * hands out helper objects for camera, colours, fonts, line and point details, coordinates,
 * symbology, transforms, and primitive, legend, vector-file and raster-file drawing. Each public
 * interface property goes through a private or internal Target getter that builds its helper on
 * first use and caches it in a field. The composite drawers receive those same cached colour,
 * line, point, symbology, shade and resource instances, so settings made through one property are
 * visible to them. Helpers built from TargetGraphics keep whichever wrapper was bound when they
 * were first requested, so the expected order is InitializeDevice, then use, then ReleaseDevice.
 * ReleaseDevice discards every cached helper, so a later InitializeDevice starts with fresh ones.
 */
using System;
using System.Drawing;

using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	public class GDIDevice : DeviceBase, IGDIDevice
	{
		#region attributes

		/// <summary>
		/// InitializeDevice, ReleaseDevice, Clear and GetHDC treat this field being null as "no
		/// Graphics bound".
		/// </summary>
		private Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper m_graphicsWrapper;
		/// <summary>
		/// Stored by InitializeDevice and read only when the camera is first created, so a new
		/// frame reaches the camera only after ReleaseDevice has discarded the old one.
		/// </summary>
		private RectangleF m_frameRect;
		/// <summary>
		/// This and the cache fields below stay null until their Target getter first runs, and are
		/// set back to null in ReleaseDevice.
		/// </summary>
		private GDIColorStateManager m_colorStateManager;
		private GDICamera m_camera;
		private GDIDeviceStatistics m_deviceStatistics;
		private GDIPointDetails m_pointDetails;
		private GDILineDetails m_lineDetails;
		private GDICoordinateSystem m_coordinateSystem;
		private GDISymbologyManager m_symbologyManager;
		private GDISymbologyGroupManager m_symbologyGroupManager;
		private GDIFontManager m_fontManager;
		private GDIPrimitiveDrawing m_primitiveDrawing;
		private GDILegendDrawingHelper m_legendDrawingHelper;
		private GDIVectorFileDrawingHelper m_vectorFileDrawingHelper;
		private GDIRasterFileDrawingHelper m_rasterFileDrawingHelper;
		private GDIWorldTransform m_worldTransform;
		private GDIShadeModelManager m_shadeModelManager;

		/// <summary>
		/// The same instance is passed to the primitive, legend and vector-file drawers and also
		/// backs BaseScale.
		/// </summary>
		private Syrofen.GraphicsLibrary.GDI.Support.GDIDrawingResourceManager m_drawingResourceManager;

		#endregion

		#region construction

		/// <summary>
		/// Leaves the device unbound with no helper created yet.
		/// </summary>
		public GDIDevice()
		{
			m_graphicsWrapper = null;
			m_frameRect = RectangleF.Empty;
			m_colorStateManager = null;
			m_camera = null;
			m_deviceStatistics = null;
			m_pointDetails = null;
			m_lineDetails = null;
			m_coordinateSystem = null;
			m_symbologyManager = null;
			m_symbologyGroupManager = null;
			m_fontManager = null;
			m_primitiveDrawing = null;
			m_legendDrawingHelper = null;
			m_vectorFileDrawingHelper = null;
			m_rasterFileDrawingHelper = null;
			m_worldTransform = null;
			m_shadeModelManager = null;
			m_drawingResourceManager = null;
		}
		#endregion
		
		#region IDisposable
		/**************************************************************/
		/* Method: Dispose                                            */
		/* Description: 											  */
		/*     Because the GDIDevice implements IDisposable, we can   */
		/* call Dispose on an IDevice pointer.                        */
		/* It forwards to ReleaseDevice without disposing the         */
		/* graphics object.											  */
		/* Since IDevice inherits from IDisposable, we must implement */
		/* this method.												  */
		/**************************************************************/
		public override void Dispose()
		{
			ReleaseDevice(false);
		}
		#endregion

		#region GDIDevice attributtes
		/// <summary>
		/// Reading or writing creates the drawing resource manager if needed, so the scale can be
		/// set before the drawers exist and lasts until ReleaseDevice discards the manager.
		/// </summary>
		public override GeometryPoint BaseScale
		{
			get { return TargetDrawingResourceManager.BaseScale; }
			set { TargetDrawingResourceManager.BaseScale = value; }
		}

		/// <summary>
		/// Returns false and keeps the current wrapper when a Graphics is already bound, so
		/// switching targets needs ReleaseDevice first. On success the frame rectangle is stored
		/// for later camera creation.
		/// </summary>
		public override bool InitializeDevice(System.Drawing.Graphics graphics, RectangleF frameRect)
		{
			if (TargetGraphics != null)
				return false;

			m_graphicsWrapper = new Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper(graphics);
			m_frameRect = frameRect;
			return true;
		}

		/// <summary>
		/// Returns false without touching anything when no Graphics is bound, so helpers created
		/// before InitializeDevice are kept. Otherwise it passes disposeGraphics to the wrapper's
		/// DisposeWrapper. It then disposes each helper that implements IDisposable and nulls every
		/// cache field, so the next getter call builds a fresh helper against the next bound
		/// Graphics.
		/// </summary>
		public override bool ReleaseDevice(bool disposeGraphics)
		{
			if (TargetGraphics == null)
				return false;
			
			// Release GDI resources that the GraphicsWrapper might own...
			if(TargetGraphics != null)
				TargetGraphics.DisposeWrapper(disposeGraphics);
			
			m_graphicsWrapper = null;
			m_frameRect = RectangleF.Empty;

			// Each block below follows one pattern: dispose the helper only if it implements
			// IDisposable, then null the field in either case.
			if (m_colorStateManager != null)
			{
				if (m_colorStateManager is IDisposable)
					((IDisposable) m_colorStateManager).Dispose();
				m_colorStateManager = null;
			}

			if (m_camera != null)
			{
				if (m_camera is IDisposable)
					((IDisposable) m_camera).Dispose();
				m_camera = null;
			}

			// Here and for the resource manager Dispose is called without a cast, so those types
			// expose Dispose directly.
			if (m_deviceStatistics != null)
			{
				if (m_deviceStatistics is IDisposable)
					m_deviceStatistics.Dispose();
				m_deviceStatistics = null;
			}

			if (m_pointDetails != null)
			{
				if (m_pointDetails is IDisposable)
					((IDisposable) m_pointDetails).Dispose();
				m_pointDetails = null;
			}

			if (m_lineDetails != null)
			{
				if (m_lineDetails is IDisposable)
					((IDisposable) m_lineDetails).Dispose();
				m_lineDetails = null;
			}

			if (m_coordinateSystem != null)
			{
				if (m_coordinateSystem is IDisposable)
					((IDisposable) m_coordinateSystem).Dispose();
				m_coordinateSystem = null;
			}

			if (m_symbologyManager != null)
			{
				if (m_symbologyManager is IDisposable)
					((IDisposable) m_symbologyManager).Dispose();
				m_symbologyManager = null;
			}

			if (m_symbologyGroupManager != null)
			{
				if (m_symbologyGroupManager is IDisposable)
					((IDisposable) m_symbologyGroupManager).Dispose();
				m_symbologyGroupManager = null;
			}

			if (m_fontManager != null)
			{
				if (m_fontManager is IDisposable)
					((IDisposable) m_fontManager).Dispose();
				m_fontManager = null;
			}

			if (m_primitiveDrawing != null)
			{
				if (m_primitiveDrawing is IDisposable)
					((IDisposable) m_primitiveDrawing).Dispose();
				m_primitiveDrawing = null;
			}

			if (m_legendDrawingHelper != null)
			{
				if (m_legendDrawingHelper is IDisposable)
					((IDisposable) m_legendDrawingHelper).Dispose();
				m_legendDrawingHelper = null;
			}

			if (m_vectorFileDrawingHelper != null)
			{
				if (m_vectorFileDrawingHelper is IDisposable)
					((IDisposable) m_vectorFileDrawingHelper).Dispose();
				m_vectorFileDrawingHelper = null;
			}

			if (m_rasterFileDrawingHelper != null)
			{
				if (m_rasterFileDrawingHelper is IDisposable)
					((IDisposable) m_rasterFileDrawingHelper).Dispose();
				m_rasterFileDrawingHelper = null;
			}

			if (m_worldTransform != null)
			{
				if (m_worldTransform is IDisposable)
					((IDisposable) m_worldTransform).Dispose();
				m_worldTransform = null;
			}

			if (m_shadeModelManager != null)
			{
				if (m_shadeModelManager is IDisposable)
					((IDisposable) m_shadeModelManager).Dispose();
				m_shadeModelManager = null;
			}

			if (m_drawingResourceManager != null)
			{
				if (m_drawingResourceManager is IDisposable)
					m_drawingResourceManager.Dispose();
				m_drawingResourceManager = null;
			}

			return true;
		}

		public override ITransform WorldTransform
		{
			get { return TargetWorldTransform; }
		}

		public override ICamera Camera
		{
			get { return TargetCamera; }
		}

		public override IColorStateManager ColorStateManager
		{ 
			get { return TargetColorStateManager; }
		}

		public override IShadeModelManager ShadeModelManager
		{
			get { return TargetShadeModelManager; }
		}

		public override IDeviceStatistics DeviceStatistics
		{
			get { return TargetDeviceStatistics; }
		}

		public override IPointDetails PointDetails
		{
			get { return TargetPointDetails; }
		}

		public override ILineDetails LineDetails
		{
			get { return TargetLineDetails; }
		}

		/// <summary>
		/// Backed by the same GDILineDetails object as LineDetails, so both views share one set of
		/// line settings.
		/// </summary>
		public override IAdvancedLineDetails AdvancedLineDetails 
		{
			get { return TargetLineDetails; }
		}

		public override ICoordinateSystem CoordinateSystem
		{
			get { return TargetCoordinateSystem; }
		}

		public override Syrofen.GraphicsLibrary.Support.ISymbologyManager SymbologyManager
		{
			get { return TargetSymbologyManager; }
		}

		public override ISymbologyGroupManager SymbologyGroupManager
		{
			get { return TargetSymbologyGroupManager; }
		}

		public override IFontManager FontManager
		{
			get { return TargetFontManager; }
		}

		public override IPrimitiveDrawing PrimitiveDrawing
		{
			get { return TargetPrimitiveDrawing; }
		}

		public override ILegendDrawingHelper LegendDrawingHelper
		{
			get { return TargetLegendDrawingHelper; }
		}

		public override IVectorFileDrawingHelper VectorFileDrawingHelper
		{
			get { return TargetVectorFileDrawingHelper; }
		}

		public override IRasterFileDrawingHelper RasterFileDrawingHelper
		{
			get { return TargetRasterFileDrawingHelper; } 
		}

		/// <summary>
		/// Returns the same object as RasterFileDrawingHelper, seen through the tiled interface.
		/// </summary>
		public override ITiledRasterFileDrawingHelper TiledRasterFileDrawingHelper
		{
			get { return TargetRasterFileDrawingHelper; }
		}

		public override bool UseReorderedInternationalCharacters
		{
			get { return false; }
		}

		/// <summary>
		/// Does nothing when unbound. The clear colour comes from the colour state manager, which
		/// is created on demand. It is rebuilt with alpha first because FromArgb takes its
		/// arguments in the order alpha, red, green, blue.
		/// </summary>
		public override void Clear()
		{
			if(TargetGraphics != null)
			{
				DrawingColor clearColor = TargetColorStateManager.TargetClearColor;
				System.Drawing.Color sysdrClearColor = 
					System.Drawing.Color.FromArgb(
					  clearColor.Alpha
					, clearColor.Red
					, clearColor.Green
					, clearColor.Blue);

				TargetGraphics.Clear(sysdrClearColor);
			}
		}

		/// <summary>
		/// Returns IntPtr.Zero instead of throwing when no Graphics is bound, so callers need to
		/// test for it.
		/// </summary>
		public override IntPtr GetHDC()
		{
			if(TargetGraphics != null)
				return TargetGraphics.GetHdc();

			return IntPtr.Zero;
		}
		#endregion

		#region private helper methods

		#region global IGDIDevice

		/// <summary>
		/// Created without a Graphics, so it can exist before InitializeDevice, and its state lasts
		/// until ReleaseDevice.
		/// </summary>
		internal GDIColorStateManager TargetColorStateManager
		{
			get
			{
				if (m_colorStateManager == null)
				{
					m_colorStateManager = new GDIColorStateManager();
				}

				return m_colorStateManager;
			}
		}

		/// <summary>
		/// Captures the wrapper and frame rectangle bound at first access; later bindings reach a
		/// camera only after ReleaseDevice clears this one.
		/// </summary>
		internal GDICamera TargetCamera
		{
			get
			{
				if (m_camera == null)
				{
					RectangleF frameRect = FrameRect;
					m_camera = new GDICamera(TargetGraphics, frameRect);
				}

				return m_camera;
			}
		}
		#endregion

		#region member attributes

		private Syrofen.GraphicsLibrary.GDI.Support.GraphicsWrapper TargetGraphics
		{ get { return m_graphicsWrapper; } }

		private RectangleF FrameRect
		{ get { return m_frameRect; } }

		/// <summary>
		/// Statistics, point details, symbology, symbology groups and shade model need no Graphics,
		/// so these getters work before InitializeDevice.
		/// </summary>
		private GDIDeviceStatistics TargetDeviceStatistics
		{
			get
			{
				if (m_deviceStatistics == null)
				{
					m_deviceStatistics = new GDIDeviceStatistics();
				}

				return m_deviceStatistics;
			}
		}

		private GDIPointDetails TargetPointDetails
		{
			get
			{
				if (m_pointDetails == null)
				{
					m_pointDetails = new GDIPointDetails();
				}

				return m_pointDetails;
			}
		}

		/// <summary>
		/// Takes the currently bound wrapper. This one instance also serves AdvancedLineDetails and
		/// is handed to the primitive, legend and vector-file drawers.
		/// </summary>
		private GDILineDetails TargetLineDetails
		{
			get
			{
				if (m_lineDetails == null)
				{
					m_lineDetails = new GDILineDetails(TargetGraphics);
				}

				return m_lineDetails;
			}
		}

		private GDICoordinateSystem TargetCoordinateSystem
		{
			get
			{
				if (m_coordinateSystem == null)
				{
					m_coordinateSystem = new GDICoordinateSystem(TargetGraphics);
				}

				return m_coordinateSystem;
			}
		}

		private GDISymbologyManager TargetSymbologyManager
		{
			get
			{
				if (m_symbologyManager == null)
				{
					m_symbologyManager = new GDISymbologyManager();
				}

				return m_symbologyManager;
			}
		}

		private GDISymbologyGroupManager TargetSymbologyGroupManager
		{
			get
			{
				if (m_symbologyGroupManager == null)
				{
					m_symbologyGroupManager = new GDISymbologyGroupManager();
				}

				return m_symbologyGroupManager;
			}
		}

		private GDIFontManager TargetFontManager
		{
			get
			{
				if (m_fontManager == null)
				{
					m_fontManager = new GDIFontManager(TargetGraphics);
				}

				return m_fontManager;
			}
		}

		/// <summary>
		/// Arguments are evaluated left to right, so this call may first create the resource,
		/// colour, shade, point, line and symbology helpers. The drawer then holds those same
		/// cached instances that the device's own properties return.
		/// </summary>
		private GDIPrimitiveDrawing TargetPrimitiveDrawing
		{
			get
			{
				if (m_primitiveDrawing == null)
				{
					m_primitiveDrawing = new GDIPrimitiveDrawing(
						                      TargetGraphics
					                        , TargetDrawingResourceManager
					                        , TargetColorStateManager
					                        , TargetShadeModelManager
					                        , TargetPointDetails
					                        , TargetLineDetails
					                        , TargetSymbologyManager
					                     );
				}

				return m_primitiveDrawing;
			}
		}

		/// <summary>
		/// Uses a subset of the primitive drawer's dependencies, with no shade model or point
		/// details, drawn from the same caches.
		/// </summary>
		private GDILegendDrawingHelper TargetLegendDrawingHelper
		{
			get
			{
				if (m_legendDrawingHelper == null)
				{
					m_legendDrawingHelper = new GDILegendDrawingHelper(
						                         TargetGraphics
						                         , TargetDrawingResourceManager
						                         , TargetColorStateManager
						                         , TargetLineDetails
						                         , TargetSymbologyManager
						                      );
				}

				return m_legendDrawingHelper;
			}
		}

		/// <summary>
		/// Receives the same seven dependencies as the primitive drawer, in the same order.
		/// </summary>
		private GDIVectorFileDrawingHelper TargetVectorFileDrawingHelper
		{
			get
			{
				if (m_vectorFileDrawingHelper == null)
				{
					m_vectorFileDrawingHelper = new GDIVectorFileDrawingHelper(
						                         TargetGraphics
						                       , TargetDrawingResourceManager
						                       , TargetColorStateManager
						                       , TargetShadeModelManager
						                       , TargetPointDetails
						                       , TargetLineDetails
						                       , TargetSymbologyManager
						                      );
				}

				return m_vectorFileDrawingHelper;
			}
		}

		/// <summary>
		/// One instance backs both RasterFileDrawingHelper and TiledRasterFileDrawingHelper.
		/// </summary>
		private GDIRasterFileDrawingHelper TargetRasterFileDrawingHelper
		{
			get
			{
				if (m_rasterFileDrawingHelper == null)
				{
					m_rasterFileDrawingHelper = new GDIRasterFileDrawingHelper(TargetGraphics);
				}

				return m_rasterFileDrawingHelper;
			}
		}

		private GDIWorldTransform TargetWorldTransform
		{
			get
			{
				if (m_worldTransform == null)
				{
					m_worldTransform = new GDIWorldTransform(TargetGraphics);
				}

				return m_worldTransform;
			}
		}

		private GDIShadeModelManager TargetShadeModelManager
		{
			get
			{
				if (m_shadeModelManager == null)
				{
					m_shadeModelManager = new GDIShadeModelManager();
				}

				return m_shadeModelManager;
			}
		}

		private Syrofen.GraphicsLibrary.GDI.Support.GDIDrawingResourceManager TargetDrawingResourceManager
		{
			get
			{
				if (m_drawingResourceManager == null)
				{
					m_drawingResourceManager = new Syrofen.GraphicsLibrary.GDI.Support.GDIDrawingResourceManager();
				}
				return m_drawingResourceManager;
			}
		}
		#endregion
		#endregion
	}
}
