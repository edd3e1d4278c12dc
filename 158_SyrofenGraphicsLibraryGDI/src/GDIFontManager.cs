/*
 * Creates and releases font info objects bound to one graphics wrapper. After Dispose, any new
 * font info receives a null wrapper.
 */
using System;
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	internal class GDIFontManager :  Syrofen.GraphicsLibrary.Support.IFontManager
	{
		private GraphicsWrapper m_graphicsWrapper;

		public GDIFontManager(GraphicsWrapper graphicsWrapper)
		{
			m_graphicsWrapper = graphicsWrapper;
		}

		#region IDisposable Members

		public virtual void Dispose()
		{
			m_graphicsWrapper = null;
		}
		#endregion

		#region IFontManager Members

		/// <summary>
		/// The font info measures with the device's surface; the font stays the caller's.
		/// </summary>
		public virtual bool CreateFontInfo(System.Drawing.Font font, out Syrofen.GraphicsLibrary.Support.IFontInfo fontInfo)
		{
			// Creation cannot fail here, so the return value is always true. A new GDIFontInfo is
			// made on every call, even for the same font.
			fontInfo = new GDIFontInfo(m_graphicsWrapper, font);
			return true;
		}

		/// <param name="fontInfo"></param>
		public virtual void DeleteFontInfo(Syrofen.GraphicsLibrary.Support.IFontInfo fontInfo)
		{
			IDisposable disposableFontInfo = null;
			// Objects that are not IDisposable, including null, are ignored.
			disposableFontInfo = fontInfo as System.IDisposable;
			if(disposableFontInfo != null)
			{
				disposableFontInfo.Dispose();
			}
		}
		#endregion
	}
}
