/*
 * Sets the clear color and the current drawing color. Each has six overloads, accepting a
 * DrawingColor, a System.Drawing.Color, float components or byte components, with or without
 * alpha.
 */
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IColorStateManager

	/// <summary>
	/// This is the interface to the current clear color.
	/// </summary>
	public interface IColorStateManager
	{
        #region IColorStateManager methods

	    void SetClearColor(DrawingColor color);
        void SetClearColor(System.Drawing.Color color);
        /// <summary>
        /// Float and byte overloads cover the same four channels; the three-argument forms take no
        /// alpha value at all.
        /// </summary>
        void SetClearColor(float red, float green, float blue, float alpha);
        void SetClearColor(float red, float green, float blue);
        void SetClearColor(byte red, byte green, byte blue, byte alpha);
        void SetClearColor(byte red, byte green, byte blue);
        void SetColor(DrawingColor color);
        void SetColor(System.Drawing.Color color);
        void SetColor(float red, float green, float blue, float alpha);
        void SetColor(float red, float green, float blue);
        void SetColor(byte red, byte green, byte blue, byte alpha);
        void SetColor(byte red, byte green, byte blue);

        #endregion
	}

	#endregion
}
