using System;
using System.Drawing;
using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	////////////////////////////////////////////////////////////////
	// FontInfo
	////////////////////////////////////////////////////////////////
	internal partial class FontInfo : IOutlineFontInfo
	{
		#region Member Variables

		/// <summary>
		/// GlyphMetrics associated with font outlines.
		/// </summary>
		GlyphMetrics m_glyphMetrics;

		/// <summary>
		/// OpenGL font list base ID.
		/// </summary>
		uint m_listBaseId;

		/// <summary>
		/// The number of font characters already initialized.
		/// </summary>
		int m_charCount;

		/// <summary>
		/// The WinForms font used to generate this font info.
		/// </summary>
		Font m_font;

		/// <summary>
		/// The Windows font handle created to generate this font info.
		/// </summary>
		IntPtr m_hFont;

		/// <summary>
		/// Determines how closely the polygonal approximations of the characters' outlines 
		/// fit the actual outline of the TrueType font. 
		/// Tolerance is measured in notional units bounded in the x and y directions under 
		/// the "extent" field. The smaller the number, the finer the resolution.
		/// Caution: Setting this field below 0.1f could slow down the application and 
		/// perhaps use up more system memory.
		/// </summary>
		float m_deviation;

		/// <summary>
		/// Specifies the extrusion value, representing depth, that is added to each pair of 
		/// glyph outlines. If this value is zero, each character consists of a single 
		/// outline that is contained in the x- and y-axes. Otherwise, each character 
		/// consists of two walls-the original outline at the font's base and an identical 
		/// outline that is extruded along the positive z-axis.
		/// The extrusion value is measured in notional units.
		/// </summary>
		float m_extrusion;

		/// <summary>
		/// Specifies the font's format. If this member is WGL_FONT_LINES, the generated 
		/// glyphs are drawn as line segments. If this member is WGL_FONT_POLYGONS, the 
		/// glyphs are drawn as polygons.
		/// </summary>
		FontOutlineFormat m_format;

		/// <summary>
		/// The unmanaged font info structure.
		/// </summary>
		unsafe CFontInfo* m_fontInfo;

		#endregion

		#region Public Interface

		/// <summary>
		/// Number of display lists reserved from the list base. DeleteFont releases exactly this
		/// many, so changing it through the internal setter changes how many lists are freed.
		/// </summary>
		public int CharacterCount
		{
			get{ return this.m_charCount; }
			internal set{ this.m_charCount = value; }
		}

		/// <summary>
		/// Answered by the unmanaged font info rather than by CharacterCount, which covers the
		/// whole reserved range whether or not an outline was built.
		/// </summary>
		public unsafe bool IsCharInitialized(char character)
		{
			return Module1.TryGetFontCharacter( m_fontInfo, character );
		}

		public IGlyphMetrics GlyphMetrics
		{
			get{ return this.m_glyphMetrics; }
		}

		public Font Font
		{
			get{ return this.m_font; }
		}

		#endregion

		#region Internal Interface

		/// <summary>
		/// First display list ID of the reserved range. Together with CharacterCount it identifies
		/// the block that DeleteFont gives back.
		/// </summary>
		internal uint ListBaseID
		{
			get{ return this.m_listBaseId; }
			set{ this.m_listBaseId = value; }
		}

		internal unsafe CFontInfo* UnmanagedFontInfo
		{
			get{ return this.m_fontInfo; }
		}

		internal void SetGlyphMetrics( GlyphMetrics value )
		{
			this.m_glyphMetrics = value;
		}

		#endregion
	}

}
