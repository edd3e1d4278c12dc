/*
 * Holds a native array of glyph metrics for a run of characters starting at a first code. It
 * measures strings from per-character cell widths and black-box heights, and gives glyph-origin
 * differences. Dispose frees the native array once and clears the pointer, so later releases do
 * nothing.
 */
using System;
using Syrofen.Support.Support;

using Syrofen.GraphicsLibrary.Support;


namespace Syrofen.GraphicsLibrary.OpenGL
{
	/// <summary>
	/// Summary description for GlyphMetrics.
	/// </summary>
	internal partial class GlyphMetrics : IGlyphMetrics, IDisposable
	{
		#region Class Data

    /// <summary>
    /// Native array freed by ReleaseResources; null after release.
    /// </summary>
    private unsafe _GLYPHMETRICSFLOAT* m_gmfs;
    private int m_first;
    private int m_count;

    private bool m_charactersHaveChanged;
    private double m_cachedMaxWidth;
    private double m_cachedMaxHeight;
    #endregion // Class Data


    #region Methods

    internal unsafe GlyphMetrics(_GLYPHMETRICSFLOAT* gmfs, int first, int count)
    {
      this.m_gmfs = gmfs;
      this.m_first = first;
      this.m_count = count;

      // Starts out marked as changed, with zero cached maximum width and height.
      this.m_charactersHaveChanged = true;
      this.m_cachedMaxWidth = 0;
      this.m_cachedMaxHeight = 0;
    }

    public virtual void Dispose()
    {
      this.ReleaseResources();
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Wraps the raw pointer; after release it yields IntPtr.Zero.
    /// </summary>
    public virtual unsafe IntPtr GlyphMetricsFloatStruct
    {
      get
      {
        return new IntPtr(this.m_gmfs);
      }
    }

    /// <summary>
    /// Width is the sum of the cell widths and height is the largest black-box height. For "ab"
    /// with widths 5 and 6 and heights 8 and 10, the result is width 11, height 10. Null or empty
    /// text gives 0 and 0.
    /// </summary>
    public virtual void MeasureString(string text, out double width, out double height)
    {
      width = 0.0;
      height = 0.0;

      if (text == null)
        return;

      for (int i = 0; i < text.Length; i++)
      {
        width += this.GetCellWidth(text[i]);
        height = Math.Max(height, this.GetBlackBoxHeight(text[i]));
      }
    }

    /// <summary>
    /// Absolute differences, so order does not matter: origins (2, 3) and (5, 1) give width 3 and
    /// height 2.
    /// </summary>
    public virtual void GetDifferenceInGlyphOrigin(char firstChar, char secondChar, out double width, out double height)
    {
      GeometryPoint p1 = this.GetGlyphOrigin(firstChar);
      GeometryPoint p2 = this.GetGlyphOrigin(secondChar);
      width = Math.Abs(p1.X - p2.X);
      height = Math.Abs(p1.Y - p2.Y);
    }

    internal int Count
    {
      get
      {
        return this.m_count;
      }
    }

    /// <summary>
    /// The cast keeps only the low 16 bits of m_first.
    /// </summary>
    internal char FirstCharacter
    {
      get
      {
        return (char) this.m_first;
      }
    }

    /// <summary>
    /// Only raises the flag; nothing here clears it.
    /// </summary>
    internal void MarkChanged()
    {
      this.m_charactersHaveChanged = true;
    }

    /// <summary>
    /// Clearing the pointer after freeing makes a second Dispose skip the free.
    /// </summary>
    private unsafe void ReleaseResources()
    {
      if (this.m_gmfs != null)
      {
        Module1.free(this.m_gmfs);
        this.m_gmfs = null;
      }
    }
    #endregion // Methods

    #region Disposal

    /// <summary>
    /// Unlike Dispose, this does not free the native array.
    /// </summary>
    public void DisposeGlyphMetrics()
    {
      GC.SuppressFinalize(this);
    }
    #endregion // #Disposal

  }
}
