using System;
using System.Drawing;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// Manipulate canvas-level colors like clear color and glColor3f.
	/// </summary>
	internal class GDIColorStateManager :  Syrofen.GraphicsLibrary.Support.IColorStateManager
	{
		private DrawingColor m_clearColor;
		private DrawingColor m_color;

		public GDIColorStateManager()
		{
			// Defaults are an opaque white clear colour and an opaque black drawing colour.
			m_clearColor = new DrawingColor(255, 255, 255, 255);
			m_color = new DrawingColor(0, 0, 0, 255);
		}






		#region IDisposable Members

		public virtual void Dispose()
		{
		}

		#endregion

		#region IColorStateManager Members

		/// <param name="color"></param>
		public virtual void SetClearColor(DrawingColor color)
		{
			m_clearColor = color;
		}

		/// <param name="color"></param>
		public virtual void SetClearColor(System.Drawing.Color color)
		{
			m_clearColor = new DrawingColor(color.R, color.G, color.B, color.A);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="alpha"></param>
		public virtual void SetClearColor(float red, float green, float blue, float alpha)
		{
			// Float components are expected in 0 to 1; the cast to byte truncates, so 0.5 gives
			// 127, and values outside that range do not clamp.
			m_clearColor = new DrawingColor((byte)(red * 255.0), (byte)(green * 255.0), (byte)(blue * 255.0), (byte)(alpha * 255.0));
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		public virtual void SetClearColor(float red, float green, float blue)
		{
			// Overloads without an alpha argument always use full opacity, 255.
			m_clearColor = new DrawingColor((byte)(red * 255.0), (byte)(green * 255.0), (byte)(blue * 255.0), 255);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="alpha"></param>
		public virtual void SetClearColor(byte red, byte green, byte blue, byte alpha)
		{
			m_clearColor = new DrawingColor(red, green, blue, alpha);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		public virtual void SetClearColor(byte red, byte green, byte blue)
		{
			m_clearColor = new DrawingColor(red, green, blue, 255);
		}

		/// <param name="color"></param>
		public virtual void SetColor(DrawingColor color)
		{
			m_color = color;
		}

		/// <param name="color"></param>
		public virtual void SetColor(System.Drawing.Color color)
		{
			// Only the ARGB components are kept, so a named or system colour loses its name.
			m_color = new DrawingColor(color.R, color.G, color.B, color.A);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="alpha"></param>
		public virtual void SetColor(float red, float green, float blue, float alpha)
		{
			// As with the clear colour, 0 to 1 floats are truncated into bytes, so 1.0 gives 255
			// and 0.999 gives 254.
			m_color = new DrawingColor((byte)(red * 255.0), (byte)(green * 255.0), (byte)(blue * 255.0), (byte)(alpha * 255.0));
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		public virtual void SetColor(float red, float green, float blue)
		{
			m_color = new DrawingColor((byte)(red * 255.0), (byte)(green * 255.0), (byte)(blue * 255.0), 255);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		/// <param name="alpha"></param>
		public virtual void SetColor(byte red, byte green, byte blue, byte alpha)
		{
			m_color = new DrawingColor(red, green, blue, alpha);
		}

		/// <param name="red"></param>
		/// <param name="green"></param>
		/// <param name="blue"></param>
		public virtual void SetColor(byte red, byte green, byte blue)
		{
			m_color = new DrawingColor(red, green, blue, 255);
		}
		#endregion

		/// <summary>
		/// The renderer reads the stored colours through these properties; setting a colour does
		/// not touch the graphics object directly.
		/// </summary>
		internal DrawingColor TargetClearColor
		{
			get
			{
				return m_clearColor;
			}
		}

		internal DrawingColor TargetColor
		{
			get
			{
				return m_color;
			}
		}
	}
}
