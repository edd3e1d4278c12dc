using System;
using System.Drawing;
using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// FontManager
	////////////////////////////////////////////////////////////////
	internal class FontManager : IOutlineFontManager
	{
		#region Member Variables

		/// <summary>
		/// The OpenGL font manager.
		/// </summary>
		unsafe CFontManager* m_fontManager;

		/// <summary>
		/// The OpenGL display list manager.
		/// </summary>
		unsafe CDisplayListManager* m_displayListManager;

		#endregion

		#region Public Interface
	
		/// <summary>
		/// Builds display lists for characters first through first + count - 1 and returns their
		/// metrics. On failure fontInfo is null and the metrics buffer is freed.
		/// </summary>
		public bool CreateFontOutlines(
			Font trueTypeFont, 
			int first, 
			int count, 
			float deviation, 
			float extrusion, 
			FontOutlineFormat format, 
			out IOutlineFontInfo fontInfo)
		{
			unsafe
			{
				uint listBaseId = 0;
				bool success = false;
				GlyphMetrics glyphMetrics = null;

				// Allocate space for OpenGL metrics.
				_GLYPHMETRICSFLOAT* metrics = (_GLYPHMETRICSFLOAT*)Module1.SyrofenAllocator( (ulong)count * 24 ); 

				// Get the Win32 font handle (remember to release the handle later!).
				IntPtr hFont = trueTypeFont.ToHfont();

				// Get a new OpenGL display list base ID.
				listBaseId = Module1.GenerateDisplayListRange( m_displayListManager, count );

				// Create display lists of outlines.
				success = Module1.IsFontGlyphOutlineCreated( 
					m_fontManager, listBaseId, (HFONT__*)hFont.ToPointer(), (uint)first, (uint)count, deviation, extrusion, (int)format, metrics );

				if( success )
				{
					// Create the IOutlineFontInfo and IGlyphMetrics objects.
					glyphMetrics = new GlyphMetrics( metrics, first, count );
					// The metrics buffer and the font handle are handed to the new FontInfo rather
					// than released here.
					fontInfo = new FontInfo( glyphMetrics, listBaseId, count, trueTypeFont, hFont, deviation, extrusion, format, false );
				}
				else // fail
				{
					fontInfo = null;

					// Free unused memory.
					Module1.free( metrics );
				}

				return success;

			}
		}

		/// <summary>
		/// Reserves display lists and zeroed metrics for all 65536 UTF-16 code units without
		/// building any outline, so it always returns true.
		/// </summary>
		public bool PrepareFontListsUnicode(
			Font trueTypeFont, 
			float deviation, 
			float extrusion, 
			FontOutlineFormat format, 
			out IOutlineFontInfo fontInfo)
		{
			unsafe
			{
				// Allocate space for OpenGL metrics.
				int maxCharCount = 65536;
				// Each GLYPHMETRICSFLOAT is six floats, 24 bytes, so this is 65536 × 24 =
				// 1,572,864 bytes.
				_GLYPHMETRICSFLOAT* metrics = (_GLYPHMETRICSFLOAT*)Module1.SyrofenAllocator( (ulong)maxCharCount * 24 ); 
				// Zeroing means metrics for characters whose outlines are not built read as zero.
				Module1.memset( metrics, 0, (ulong)maxCharCount * 24 );
				GlyphMetrics glyphMetrics = null;

				// Create the IOutlineFontInfo and IGlyphMetrics objects.
				glyphMetrics = new GlyphMetrics( metrics, 0, maxCharCount );

				// Get a new OpenGL display list base ID.
				uint listBaseId = Module1.GenerateDisplayListRange( m_displayListManager, maxCharCount );

				// No Windows font handle is created on this path, so IntPtr.Zero is stored.
				fontInfo = new FontInfo( glyphMetrics, listBaseId, maxCharCount, trueTypeFont, IntPtr.Zero, deviation, extrusion, format, true );


				return true;
			}
		}

		public void DeleteFont(IOutlineFontInfo fontInfo)
		{
			unsafe
			{
				// Update our display list manager.
				FontInfo openGlFontInfo = fontInfo as FontInfo;
				// Only FontInfo objects own display lists here. Other implementations are just
				// disposed.
				if( openGlFontInfo != null )
				{
					Module1.DeleteDisplayListRange( m_displayListManager, openGlFontInfo.ListBaseID, openGlFontInfo.CharacterCount );
				}

				// Dispose the font info.
				IDisposable du = (fontInfo as IDisposable);
				if(du != null){du.Dispose();}
			}
		}
		#endregion
	}
}
