using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedVectorFileDrawingHelper

	/// <summary>
	/// This interface facilitates generating drawings from advanced vector files.
	/// </summary>
	public interface IAdvancedVectorFileDrawingHelper : IVectorFileDrawingHelper, IAdvancedCADFileDrawingHelper, IAdvancedShapeFileDrawingHelper
	{
		/// <summary>
		/// Identifies a vector file drawing by its unique numeric identifier.
		/// </summary>
		/// <param name="drawingId">The unique numeric identifier for the vector file drawing.</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool DeleteDrawing(uint drawingId);

		/// <summary>
		/// Renders a vector file drawing to the current HDC.
		/// </summary>
		/// <param name="drawingId">The unique numeric identifier for the vector file drawing.</param>
		void Draw(uint drawingId);

		/// <summary>
		/// Updates a vector file drawing to a drawing offset.
		/// </summary>
		/// <param name="drawingId">The unique numeric identifier for the vector file drawing.</param>
		/// <param name="oldDrawingOffset">The old offset value.</param>
		/// <param name="newDrawingOffset">The new offset value.</param>
		void UpdateDrawingToNewDrawingOffset(uint drawingId, GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset);
	}

	#endregion
}
