using System;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedPrimitiveDrawing

	/// <summary>
	/// Use this interface to create, update, and delete primitive drawings.
	/// Primitive drawings may use vertex buffer objects (VBOs) for maximum performance.
	/// </summary>
	public interface IAdvancedPrimitiveDrawing : IPrimitiveDrawing
	{
	    /// <summary>
	    /// The pointers are native arrays of numPoints entries each, one per element. scaleX and
	    /// scaleY scale every element.
	    /// </summary>
	    void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, 
            IntPtr isVisibles, IntPtr rotations, IntPtr scales, double scaleX, double scaleY, IntPtr isSelecteds);
	    /// <summary>
	    /// Uses no per-element rotations or scales.
	    /// </summary>
	    void DrawTexturedElements(uint texId, IntPtr coords, IntPtr colors, int numPoints, IntPtr IsVisibles, double scaleX, double scaleY, IntPtr isSelecteds);
	}

	#endregion
}
