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

		/// <param name="fontInfo"></param>
		public virtual void DeleteFontInfo(Syrofen.GraphicsLibrary.Support.IFontInfo fontInfo)
		{
			IDisposable disposableFontInfo = null;
			// Font infos that are not disposable are left as they are.
			disposableFontInfo = fontInfo as System.IDisposable;
			if(disposableFontInfo != null)
			{
				disposableFontInfo.Dispose();
			}
		}
		#endregion
	}
}
