using System;
using System.Drawing;
using Syrofen.GraphicsLibrary.GDI;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Windows.Forms.Components
{
	/// <summary>
	/// The view's GDI device, for a window on which the OpenGL device can't be made (no OpenGL, as
	/// under Mono): the control draws through the GDI device, as it does when it prints, into a
	/// back buffer of the client's size that is shown on the window after each drawing pass.
	/// </summary>
	public partial class GLDrawingControl
	{
		private Bitmap m_backBuffer;
		private Graphics m_paintGraphics;

		/// <summary>
		/// Binds a new GDI device to a back buffer of the client's size, with the symbols made on
		/// it. The device it replaces hands on its view extents and the drawing's font.
		/// </summary>
		private void BindGDIDevice()
		{
			DeviceBase oldDevice = GLDevice;
			Bitmap oldBackBuffer = m_backBuffer;
			m_backBuffer = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height));
			GDIDevice device = new GDIDevice();
			device.InitializeDevice(Graphics.FromImage(m_backBuffer), new RectangleF(0, 0, m_backBuffer.Width, m_backBuffer.Height));
			InitializeSymbols(device);
			GLDevice = device;
			// The map tiles' drawings are made on the device that draws them.
			UninitializeVirtualMapDrawingCacheManager();
			InitializeVirtualMapDrawingCacheManager();
			if (oldDevice is GDIDevice)
			{
				GeometryRectangle extents = oldDevice.Camera.Extents;
				device.Camera.ZoomExtents(extents.Left, extents.Right, extents.Bottom, extents.Top);
				if (Drawing != null && Drawing.FontInfo != null)
					Drawing.FontInfo = CreateGDIFontInfo(Drawing.FontInfo.Font);
				((GDIDevice)oldDevice).ReleaseDevice(true);
				oldBackBuffer.Dispose();
			}
			oldDevice.Dispose();
		}

		private IFontInfo CreateGDIFontInfo(Font font)
		{
			IFontInfo fontInfo;
			GLDevice.FontManager.CreateFontInfo(font, out fontInfo);
			return fontInfo;
		}

		/// <summary>
		/// The OpenGL device's viewport, or for the GDI device its back buffer.
		/// </summary>
		private void GetViewport(out int x, out int y, out int width, out int height)
		{
			if (GLDevice.Viewport != null)
			{
				GLDevice.Viewport.GetViewport(out x, out y, out width, out height);
				return;
			}
			x = 0;
			y = 0;
			width = m_backBuffer.Width;
			height = m_backBuffer.Height;
		}

		/// <summary>
		/// Shows the GDI device's back buffer on the window being painted, or else on the control.
		/// </summary>
		private void ShowBackBuffer()
		{
			if (m_backBuffer == null || !(GLDevice is GDIDevice))
				return;
			if (m_paintGraphics != null)
			{
				m_paintGraphics.DrawImageUnscaled(m_backBuffer, 0, 0);
				return;
			}
			using (Graphics graphics = CreateGraphics())
				graphics.DrawImageUnscaled(m_backBuffer, 0, 0);
		}
	}
}
