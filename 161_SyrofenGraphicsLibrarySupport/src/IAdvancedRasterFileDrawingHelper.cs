using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedRasterFileDrawingHelper

	/// <summary>
	/// This interface facilitates generating drawings from raster files with some advanced options.
	/// </summary>
	public interface IAdvancedRasterFileDrawingHelper : IRasterFileDrawingHelper
	{
		/// <summary>
		/// Supplies a hint to telling graphics drivers to use compressed textures, if available, as a memory savings.
		/// </summary>
		bool UseCompressionHint { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

		/// <summary>
		/// Determines whether or not to use the optimal shorter method of rendering or one that allows for tiles and layers.
		/// </summary>
		bool UseOptimalRasterMode { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

        /// <summary>
        /// Invoke this method to allow for setting the texture filter on a generated raster image.
        /// </summary>
        void UpdateImageFilters(uint drawingId, MagnificationFilter magFilter, MinificationFilter minFilter);

        /// <summary>
        /// Invoke this method to allow for setting the transparency on a generated raster image.
        /// </summary>
	    void UpdateImageTransparency(uint drawingId, double transparency);
	}

	#endregion
}
