/*
 * Funnels every SetClearColor overload into the four-float form. Byte channels are scaled into
 * 0..1 by dividing by 255, and an alpha left out means fully opaque. DrawingColor and
 * System.Drawing.Color are first split into their byte channels.
 */
using System;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.OpenGL
{
    /// <summary>
    /// Wraps CColorStateManager.
    /// </summary>
    internal partial class ColorStateManager : IColorStateManager,
                                        IDrawStyleManager,
                                        IShadeModelManager
    {
        private unsafe CColorStateManager* m_colorStateManager;

        #region IColorStateManager Members
        public virtual void SetClearColor(DrawingColor color)
        {
            SetClearColor(color.Red, color.Green, color.Blue, color.Alpha);
        }

        public virtual void SetClearColor(System.Drawing.Color color)
        {
            SetClearColor(color.R, color.G, color.B, color.A);
        }

        public virtual void SetClearColor(float red, float green, float blue)
        {
            // A missing alpha defaults to 1, which is fully opaque.
            SetClearColor(red, green, blue, 1f);
        }

        public virtual void SetClearColor(byte red, byte green, byte blue,
                                          byte alpha)
        {
            // Each byte becomes a fraction of 255; for example, 128 gives about 0.502 and 255
            // gives 1.0.
            SetClearColor((float)(Convert.ToSingle(red) / 255d),
                         (float)(Convert.ToSingle(green) / 255d),
                         (float)(Convert.ToSingle(blue) / 255d),
                         (float)(Convert.ToSingle(alpha) / 255d));
        }

        public virtual void SetClearColor(byte red, byte green, byte blue)
        {
            // 255 becomes exactly 1.0 after the division, which matches the float overload's
            // default.
            SetClearColor(red, green, blue, 255);
        }
        #endregion

        public void DestroyColorStateManager()
        {
            GC.SuppressFinalize(this);
        }
    }
}
