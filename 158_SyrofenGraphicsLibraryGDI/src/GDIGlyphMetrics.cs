/*
 * Answers text-measurement queries for one font by calling MeasureString on a stored graphics
 * wrapper. The wrapper and font are held from construction, and Dispose only clears both
 * references.
 */
using System;
using System.Drawing;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
namespace Syrofen.GraphicsLibrary.GDI
{
    internal class GDIGlyphMetrics : IGlyphMetrics, IDisposable
    {
        GraphicsWrapper m_graphicsWrapper;
        Font m_font;

        public GDIGlyphMetrics(GraphicsWrapper graphicsWrapper, Font font)
        {
            m_graphicsWrapper = graphicsWrapper;
            m_font = font;
        }

        public virtual void Dispose()
        {
            m_graphicsWrapper = null;
            m_font = null;
        }

        public virtual IntPtr GlyphMetricsFloatStruct
        {
            get
            {
                // Always reports a zero pointer, so no native metrics structure is supplied on
                // this path.
                IntPtr ret = System.IntPtr.Zero;
                return ret;
            }
        }


        public virtual void MeasureString(string text, out double width, out double height)
        {
            // Width and height come straight from the wrapper's float size, widened to double.
            SizeF size = m_graphicsWrapper.MeasureString(text, m_font);
            width = size.Width;
            height = size.Height;
        }//end MeasureString



        /// <summary>
        /// The size of the widest capitals, "W" and "M", which bounds every character of a
        /// Latin font.
        /// </summary>
        public virtual void GetMaxCharacterWidthAndHeight(out double width, out double height)
        {
            SizeF sizeW = m_graphicsWrapper.MeasureString("W", m_font);
            SizeF sizeM = m_graphicsWrapper.MeasureString("M", m_font);
            // Each dimension is maximized separately, so width may come from W and height from M;
            // for example, W at 12x15 and M at 11x16 give 12x16.
            width = Math.Max(sizeW.Width, sizeM.Width);
            height = Math.Max(sizeW.Height, sizeM.Height);
        }

        public virtual void GetDifferenceInGlyphOrigin(char firstChar, char secondChar, out double width, out double height)
        {
            // Always reports no offset between any two characters, whatever pair is passed.
            width = 0.0;
            height = 0.0;
        }



    }
}
