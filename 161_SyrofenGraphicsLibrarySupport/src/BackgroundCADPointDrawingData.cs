/*
 * Holds the parameters for drawing a set of points: a list or texture id, colors, a scale, and
 * unmanaged buffers of coordinates and per-point data. It owns those buffers through the reference
 * count inherited from ReferenceCountedBase. When the last reference is released, ReleaseResources
 * frees each buffer with the C runtime free. Every pointer handed in must therefore come from the
 * matching C runtime allocator and must not be freed elsewhere.
 */
using System;

namespace Syrofen.GraphicsLibrary.Support
{
	public class BackgroundCADPointDrawingData : ReferenceCountedBase
	{
		private uint m_listOrTexId;
		private bool m_isTextured;
		private Syrofen.Support.Support.DrawingColor m_color;
		private double m_scaleMultiplier;
		private IntPtr m_coordinates;
		private int m_pointCount;
		private bool m_includesZ;
		private IntPtr m_colors;
		private int m_colorCount;
		private IntPtr m_isACI7s;
		private byte m_opacity;
		private Syrofen.Support.Support.DrawingColor m_aci7Color;
		private ISymbologyManager m_symbologyManager;

		/// <summary>
		/// Per-point form: the colors and isACI7s buffers are taken over by this object, and the
		/// single color field is set to a fixed value rather than taken from a parameter.
		/// </summary>
		public BackgroundCADPointDrawingData(ISymbologyManager symbologyManager, uint listOrTexId, bool isTextureId, byte opacity, double scaleMultiplier, IntPtr coordinates, int pointCount, bool includesZ, IntPtr colors, int colorCount, IntPtr isACI7s, Syrofen.Support.Support.DrawingColor aci7Color)
		{
			m_listOrTexId = listOrTexId;
			m_isTextured = isTextureId;
			m_color = new Syrofen.Support.Support.DrawingColor(0, 0, 0, 255);
			m_scaleMultiplier = scaleMultiplier;
			m_coordinates = coordinates;
			m_pointCount = pointCount;
			m_includesZ = includesZ;
			m_colors = colors;
			m_colorCount = colorCount;
			m_isACI7s = isACI7s;
			m_opacity = opacity;
			m_aci7Color = aci7Color;
			m_symbologyManager = symbologyManager;
		}

		/// <summary>
		/// Single-color form: no per-point buffers are held, opacity starts at 255, and the given
		/// color also serves as the ACI7 color.
		/// </summary>
		public BackgroundCADPointDrawingData(ISymbologyManager symbologyManager, uint listOrTexId, bool isTextureId, Syrofen.Support.Support.DrawingColor color, double scaleMultiplier, IntPtr coorindates, int pointCount, bool includesZ)
		{
			m_listOrTexId = listOrTexId;
			m_isTextured = isTextureId;
			m_color = color;
			m_scaleMultiplier = scaleMultiplier;
			m_coordinates = coorindates;
			m_pointCount = pointCount;
			m_includesZ = includesZ;
			m_colors = IntPtr.Zero;
			m_colorCount = 0;
			m_isACI7s = IntPtr.Zero;
			m_opacity = 255;
			m_aci7Color = color;
			m_symbologyManager = symbologyManager;
		}

		/// <summary>
		/// Empty form with null pointers, zero points and a scale of 1.0, so releasing it frees
		/// nothing.
		/// </summary>
		public BackgroundCADPointDrawingData()
		{
			m_listOrTexId = 0u;
			m_isTextured = false;
			m_color = new Syrofen.Support.Support.DrawingColor(0, 0, 0, 0);
			m_scaleMultiplier = 1.0;
			m_coordinates = IntPtr.Zero;
			m_pointCount = 0;
			m_includesZ = false;
			m_colors = IntPtr.Zero;
			m_colorCount = 0;
			m_isACI7s = IntPtr.Zero;
			m_opacity = 255;
			m_aci7Color = new Syrofen.Support.Support.DrawingColor(0, 0, 0, 0);
			m_symbologyManager = null;
		}

		public ISymbologyManager SymbologyManager
		{
			get { return m_symbologyManager; }
		}

		public uint ListOrTextureID
		{
			get { return m_listOrTexId; }
			set { m_listOrTexId = value; }
		}

		public bool IsTextured
		{
			get { return m_isTextured; }
			set { m_isTextured = value; }
		}

		public Syrofen.Support.Support.DrawingColor Color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public double ScaleMultiplier
		{
			get { return m_scaleMultiplier; }
			set { m_scaleMultiplier = value; }
		}

		/// <summary>
		/// A pointer assigned through this or the other pointer setters becomes owned by this
		/// object, and whichever pointer is held at final release is the one freed.
		/// </summary>
		public IntPtr Coordinates
		{
			get { return m_coordinates; }
			set { m_coordinates = value; }
		}

		public int PointCount
		{
			get { return m_pointCount; }
			set { m_pointCount = value; }
		}

		public bool IncludesZ
		{
			get { return m_includesZ; }
			set { m_includesZ = value; }
		}

		public IntPtr Colors
		{
			get { return m_colors; }
			set { m_colors = value; }
		}

		public int ColorCount
		{
			get { return m_colorCount; }
			set { m_colorCount = value; }
		}

		public IntPtr IsACI7s
		{
			get { return m_isACI7s; }
			set { m_isACI7s = value; }
		}

		public byte Opacity
		{
			get { return m_opacity; }
			set { m_opacity = value; }
		}

		public Syrofen.Support.Support.DrawingColor ACI7Color
		{
			get { return m_aci7Color; }
			set { m_aci7Color = value; }
		}

		/// <summary>
		/// Runs once the reference count reaches zero. Each pointer is zeroed after being freed, so
		/// a repeated call frees nothing twice, and the symbology manager reference is dropped.
		/// </summary>
		protected override void ReleaseResources()
		{
			if (m_coordinates != IntPtr.Zero)
			{
				NativeMethods.free(m_coordinates);
				m_coordinates = IntPtr.Zero;
			}
			if (m_colors != IntPtr.Zero)
			{
				NativeMethods.free(m_colors);
				m_colors = IntPtr.Zero;
			}
			if (m_isACI7s != IntPtr.Zero)
			{
				NativeMethods.free(m_isACI7s);
				m_isACI7s = IntPtr.Zero;
			}
			m_symbologyManager = null;
		}

		/// <summary>
		/// Tells the garbage collector to skip finalization of this instance; it does not release
		/// the native buffers itself.
		/// </summary>
		public void SuppressFinalization()
		{
			GC.SuppressFinalize(this);
		}
	}
}
