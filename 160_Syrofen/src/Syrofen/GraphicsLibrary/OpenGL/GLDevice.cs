#region Using Statements

using System;

using System.Reflection;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.GraphicsLibrary.OpenGL;

#endregion

namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// GLDevice
	/// OpenGL device.
	/// </summary>
	public partial class GLDevice : DeviceBase, IGLDevice
	{
		#region Device members

		unsafe private CGLDevice* m_device = null;

		#endregion Device members

		#region members

		private Transform m_worldTransform;
		private Camera m_camera;
		private DeviceStatistics m_deviceStatistics;
		private ColorStateManager m_colorStateManager;
		private LineDetails m_lineDetails;
		private Viewport m_viewport;
		private CoordinateSystem m_coordinateSystem;
		private PrimitiveDrawing m_primitiveDrawing;
		private DrawableNodeManager m_imageNodeManager;
		private Feedback m_feedback;
		private PrinterHelper m_printerHelper;
		private ImageDrawingHelper m_imageDrawingHelper;
		private PointDetails m_pointDetails;
		private SymbologyManager m_symbologyManager;
		private FontManager m_fontManager;
		private PolygonDetails m_polygonDetails;
		private FragmentTests m_fragmentTests;
		private VectorFileDrawingHelper m_vectorFileDrawingHelper;
		private RasterFileDrawingHelper m_rasterFileDrawingHelper;
		private LegendDrawingHelper m_legendDrawingHelper;
		private SymbologyGroupManager m_symbologyGroupManager;
		private FramebufferManager m_framebufferManager;
		private TexturedElementHelper m_texturedElementHelper;

		#endregion members

		#region IDisposable implementation

		/// <summary>Releases all resources used by this <see
		/// cref="GLDevice" />.</summary>
		public override void Dispose()
		{
			// Resources are released before finalization is suppressed, so if the release throws,
			// the finalizer can still run later.
			this.ReleaseResources();
			GC.SuppressFinalize( this );
		}

		#endregion IDisposable implementation
		#region IDevice Methods

		/// <summary>
		/// Ends rendering on the device and does any cleanup neccessary 
		/// before releasing the device.
		/// </summary>
		public override void EndRender()
		{

			// The parameterless overload always passes true.
			this.EndRender( true );
		}

		#endregion IDevice Methods

		#region IDevice properties

		

		/// <summary>
		/// Gets a valid ITransform interface through which the world space
		/// transformations that control how the object behaves in the world may
		/// be configured.
		/// </summary>
		public override ITransform WorldTransform
		{
			get
			{
				return this.m_worldTransform;
			}
		}

		/// <summary>
		/// Gets a valid ITransform interface through which the world space
		/// transformations that control how the object behaves in the world may
		/// be configured.
		/// </summary>
		public override IAdvancedTransform AdvancedWorldTransform
		{
			get
			{
				return this.m_worldTransform;
			}
		}

		/// <summary>
		/// Gets a valid ICamera interface through which the device's camera
		/// position and properties are accessed.
		/// </summary>
		public override ICamera Camera
		{
			get
			{
				return this.m_camera;
			}
		}

		/// <summary>
		/// Gets a valid I3DCamera interface through which the device's 3D camera
		/// position and properties are accessed.
		/// </summary>
		public override I3DCamera Camera3D
		{
			get
			{
				return this.m_camera;
			}
		}

		/// <summary>
		/// Gets a valid IColorStateManager interface through which the color
		/// state of the device is accessed and modified.
		/// </summary>
		public override IColorStateManager ColorStateManager
		{
			get
			{
				return this.m_colorStateManager;
			}
		}

		/// <summary>
		/// Gets a valid IDrawStyleManager interface through which the draw style
		/// state of the device can be configured and accessed.
		/// </summary>
		public override IDrawStyleManager DrawStyleManager
		{
			get
			{
				// The colour state manager also serves the draw style and shade model interfaces,
				// so all three properties share one object.
				return this.m_colorStateManager;
			}
		}

		/// <summary>
		/// Gets a valid IShadeModelManager interface through which the device
		/// shade model can be configured.
		/// </summary>
		public override IShadeModelManager ShadeModelManager
		{
			get
			{
				return this.m_colorStateManager;
			}
		}

		/// <summary>
		/// Gets a valid IDeviceStatistics interface through which the rendering
		/// statistics can be acquired. 
		/// </summary>
		public override IDeviceStatistics DeviceStatistics
		{
			get
			{
				return this.m_deviceStatistics;
			}
		}

		/// <summary>
		/// Gets a valid IGLDeviceStatistics interface through which the rendering
		/// statistics can be acquired. 
		/// </summary>
		public virtual IGLDeviceStatistics GLDeviceStatistics
		{
			get
			{
				return this.m_deviceStatistics;
			}
		}

		/// <summary>
		/// Gets a valid IPointDetails interface through which point details of
		/// the device can be configured.
		/// </summary>
		public override IPointDetails PointDetails
		{
			get
			{
				return this.m_pointDetails as IPointDetails;
			}
		}

		/// <summary>
		/// Gets a valid ILineDetails interface through which line details of the
		/// device can be configured.
		/// </summary>
		public override ILineDetails LineDetails
		{
			get
			{
				return this.m_lineDetails;
			}
		}

		/// <summary>
		/// Gets a valid IPolygonDetails interface through which polygon details
		/// of the device can be configured.
		/// </summary>
		public override IPolygonDetails PolygonDetails
		{
			get
			{
				return this.m_polygonDetails as IPolygonDetails;
			}
		}

		/// <summary>
		/// Gets a valid IAdvancedLineDetails interface through which line 
		/// details of the device can be configured. 
		/// </summary>
		public override IAdvancedLineDetails AdvancedLineDetails
		{
			get
			{
				return this.m_lineDetails;
			}
		}

		/// <summary>
		/// Gets a valid Viewport interface through which the device's viewport
		/// position and dimensions are configured and accessed.
		/// </summary>
		public override IViewport Viewport
		{
			get
			{
				return m_viewport;
			}
		}

		/// <summary>
		/// Gets a valid ICoordinateSystem interface.
		/// </summary>
		public override ICoordinateSystem CoordinateSystem
		{
			get
			{
				return this.m_coordinateSystem;
			}
		}

		/// <summary>
		/// Gets a valid ISymbologyManager interface for this device.
		/// </summary>
		public override ISymbologyManager SymbologyManager
		{
			get
			{
				return this.m_symbologyManager as ISymbologyManager;
			}
		}

		/// <summary>
		/// Gets a valid SymbologyGroupManager interface that can be shared
		/// between all of the devices in an application.
		/// </summary>
		public override ISymbologyGroupManager SymbologyGroupManager
		{
			get
			{
				return this.m_symbologyGroupManager;
			}
		}

		/// <summary>
		/// Gets a ITexturedElementHelper interface, which gathers the 
		/// instructions to create and maintain textures.
		/// </summary>
		public override ITexturedElementHelper TexturedElementHelper
		{
			get
			{
				return this.m_texturedElementHelper;
			}
		}

		/// <summary>
		/// Gets a IFragmentTests interface, which is a fixed function
		/// that takes the fragment data output from fragment shading.
		/// </summary>
		public override IFragmentTests FragmentTests
		{
			get
			{
				return this.m_fragmentTests;
			}
		}

		/// <summary>
		/// Gets a IOutlineFontManager that can be shared between all of the
		/// devices in an application. This interface is used to create and
		/// destroy font resources for the device.
		/// </summary>
		public override IOutlineFontManager OutlineFontManager
		{
			get
			{
				return m_fontManager;
			}
		}

		/// <summary>
		/// Gets a IPrimitiveDrawing interface.
		/// </summary>
		public override IPrimitiveDrawing PrimitiveDrawing
		{
			get
			{
				return m_primitiveDrawing;
			}
		}

		/// <summary>
		/// Gets an AdvancedPrimitiveDrawing interface
		/// </summary>
		public override IAdvancedPrimitiveDrawing AdvancedPrimitiveDrawing
		{
			get
			{
				return m_primitiveDrawing;
			}
		}

		/// <summary>
		/// Gets an ILegendDrawingHelper interface.
		/// </summary>
		public override ILegendDrawingHelper LegendDrawingHelper
		{
			get
			{
				return m_legendDrawingHelper;
			}
		}

		/// <summary>
		/// Gets an IVectorFileDrawingHelper interface.
		/// </summary>
		public override IVectorFileDrawingHelper VectorFileDrawingHelper
		{
			get
			{
                return this.m_vectorFileDrawingHelper as IVectorFileDrawingHelper;
			}
		}

        /// <summary>
        /// Gets an IAdvancedVectorFileDrawingHelper interface.
        /// </summary>
        public override IAdvancedVectorFileDrawingHelper AdvancedVectorFileDrawingHelper
		{
			get
			{
                return this.m_vectorFileDrawingHelper as IAdvancedVectorFileDrawingHelper;
			}
		}

		/// <summary>
		/// Gets an IRasterFileDrawingHelper interface.
		/// </summary>
		public override IRasterFileDrawingHelper RasterFileDrawingHelper
		{
			get
			{
				return m_rasterFileDrawingHelper;
			}
		}

		/// <summary>
		/// Gets an IAdvancedRasterFileDrawingHelper interface.
		/// </summary>
		public override IAdvancedRasterFileDrawingHelper AdvancedRasterFileDrawingHelper
		{
			get
			{
				return m_rasterFileDrawingHelper;
			}
		}

		#region OpenGL specific members


		/// <summary>
		/// Gets an IFeedback feedback interface.
		/// </summary>
		virtual public IFeedback Feedback
		{
			get
			{
				return this.m_feedback;
			}
		}


		/// <summary>
		/// Gets an IPrinterHelper printer helper interface.
		/// </summary>
		virtual public IPrinterHelper PrinterHelper
		{
			get
			{
				return this.m_printerHelper as IPrinterHelper;
			}
		}


		/// <summary>
		/// Gets an IImageDrawingHelper image drawing helper interface.
		/// </summary>
		virtual public IImageDrawingHelper ImageDrawingHelper
		{
			get
			{
				return this.m_imageDrawingHelper as IImageDrawingHelper;
			}
		}

		/// <summary>
		/// Gets an IFramebufferManager framebuffer manager interface.
		/// </summary>
		virtual public IFramebufferManager FramebufferManager
		{
			get
			{
				return this.m_framebufferManager;
			}
		}

		#endregion OpenGL specific members
		#region Temporary implementations
		/// <summary>
		/// The GL device uses reordered international characters.
		/// </summary>
		public override bool UseReorderedInternationalCharacters
		{
			get
			{
				// This is fixed to true for the GL device.
				return true;
			}
		}
		#endregion Temporary implementations
		#endregion IDevice properties

		#region IGLDevice Methods

		/// <summary>
		/// Gets the drawable node of the given type from the device's
		/// internal node manager.
		/// </summary>
		/// <param name="nodeType">type of the node</param>
		/// <returns>drawable node of the given type</returns>
		public IDrawableNode GetDrawableNode( NodeType nodeType )
		{
			IDrawableNode node = m_imageNodeManager.GetDrawableNode( nodeType );
			return node;
		}
		
		/// <summary>
		/// Method to add a drawable node to the device's internal node
		/// manager, e.g. replaces the default node with user defined node. 
		/// </summary>
		/// <param name="nodeType">type of the node</param>
		/// <param name="imageNode">image node to add</param>
		public void AddImageNode( NodeType nodeType, IImageNode imageNode )
		{
			DrawableImageNode drawableImageNode = null;

			// A null result from the as cast is passed on as it stands when the image node is not
			// an ImageNode.
			drawableImageNode = new DrawableImageNode(
								nodeType,
								imageNode as ImageNode );
			
			// An existing node of the same type is removed first, so the new node replaces it
			// instead of clashing with it.
			if( this.m_imageNodeManager.ContainsNodeType( nodeType ) )
			{
				m_imageNodeManager.RemoveDrawableNode( nodeType );
			}

			this.m_imageNodeManager.AddDrawableNode(
							nodeType,
							drawableImageNode );
		}

		#endregion IGLDevice Methods
		#region Support Methods
		
		/// <summary>
		/// Release this instance's resources.  
		/// Assumes the GLcontext has been set.
		/// </summary>
		private unsafe void ReleaseResources()
		{
			// This check makes repeated calls harmless, because m_device is set to null at the
			// end.
			if( null != m_device )
			{
				// ReleaseDevice runs while the native device is still alive, and the device is
				// destroyed after it.
				ReleaseDevice();

				CGLDevice* deviceTemp = m_device;
				if ( deviceTemp != null )
				{
					NativeMethods.DestroyGlDevice( deviceTemp, 1u );
				}
				
				// The pointer is cleared so that Dispose followed by the finalizer does not
				// destroy the native device twice.
				m_device = null;
			}
		}

		/// <summary>
		/// Suppresses finalization and runs the finalizer immediately.
		/// </summary>
		public void ReleaseUnmanagedDevice()
		{
			// Finalization is suppressed and then the finalizer is run directly, so the cleanup
			// happens once at this call.
			GC.SuppressFinalize( this );
			typeof( object ).GetMethod( "Finalize", BindingFlags.Instance | BindingFlags.NonPublic )
				.Invoke( this, null );
		}

		#endregion
	}
}
