/*
 * Central access point to a graphics device. It extends IRender and hands out the library's
 * transforms, cameras, state managers, font managers and drawing helpers as read-only properties,
 * along with a raw device context handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
    #region IDevice

    /// <summary>
    /// This interface provides information about the underlying graphics device.
    /// </summary>
    public interface IDevice : IRender
    {
        void AcquireResourceContext();

        /// <summary>
        /// Basic and advanced views of the world transform are exposed side by side;
        /// IAdvancedTransform extends ITransform with GetScale.
        /// </summary>
        ITransform WorldTransform { get; }
        IAdvancedTransform AdvancedWorldTransform { get; }

        /// <summary>
        /// I3DCamera extends ICamera, so Camera3D offers the same zoom, pan and extents members
        /// plus a view volume and a transform.
        /// </summary>
        ICamera Camera { get; }
        I3DCamera Camera3D { get; }

        IColorStateManager ColorStateManager { get; }
        IDrawStyleManager DrawStyleManager { get; }
        IShadeModelManager ShadeModelManager { get; }

        IDeviceStatistics DeviceStatistics { get; }
        IPointDetails PointDetails { get; }
        ILineDetails LineDetails { get; }
        IPolygonDetails PolygonDetails { get; }
        IAdvancedLineDetails AdvancedLineDetails { get; }
        IViewport Viewport { get; }
        ICoordinateSystem CoordinateSystem { get; }
        ISymbologyManager SymbologyManager { get; }
        ISymbologyGroupManager SymbologyGroupManager { get; }
        ITexturedElementHelper TexturedElementHelper { get; }

        IFragmentTests FragmentTests { get; }
        IFontManager FontManager { get; }
        IOutlineFontManager OutlineFontManager { get; }
        IPrimitiveDrawing PrimitiveDrawing { get; }
        IAdvancedPrimitiveDrawing AdvancedPrimitiveDrawing { get; }
        ILegendDrawingHelper LegendDrawingHelper { get; }
        IVectorFileDrawingHelper VectorFileDrawingHelper { get; }
        IAdvancedVectorFileDrawingHelper AdvancedVectorFileDrawingHelper { get; }
        IRasterFileDrawingHelper RasterFileDrawingHelper { get; }
        IAdvancedRasterFileDrawingHelper AdvancedRasterFileDrawingHelper { get; }
        ITiledRasterFileDrawingHelper TiledRasterFileDrawingHelper { get; }

        /// <summary>
        /// The getter is marshaled as a one-byte value, as are the other bool members in this
        /// library.
        /// </summary>
        bool UseReorderedInternationalCharacters { [return: MarshalAs(UnmanagedType.U1)] get; }

        IntPtr GetHDC();
    }

	#endregion
}
