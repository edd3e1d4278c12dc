/*
 * Bundles a System.Drawing Font with glyph metrics measured on the same graphics wrapper, and
 * exposes both through IFontInfo. Disposal releases the metrics and drops the font reference.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using Syrofen.GraphicsLibrary;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.GDI.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
namespace Syrofen.GraphicsLibrary.GDI
{
    /// <summary>
    /// IFontInfo is an interface that provides Syrofen.GraphicsLibrary.Support.GlyphMetrics and a System.Drawing.Font.
    /// </summary>
    internal class GDIFontInfo : IFontInfo, IDisposable
    {
        GDIGlyphMetrics m_glyphMetrics;
        Font m_font;

        public GDIFontInfo(GraphicsWrapper graphicsWrapper, Font font)
        {
            // The metrics share this font instance, so measurements match what Font draws.
            m_glyphMetrics = new GDIGlyphMetrics(graphicsWrapper, font);
            m_font = font;
        }

        public virtual void Dispose()
        {
            // Only the reference is cleared; the Font object itself is not disposed here, so
            // whoever created it keeps that responsibility.
            m_font = null;
            m_glyphMetrics.Dispose();
        }

        public virtual IGlyphMetrics GlyphMetrics
        {
            get
            {
                return m_glyphMetrics;
            }
        }

        public virtual Font Font
        {
            get
            {
                return m_font;
            }
        }

    }
}
