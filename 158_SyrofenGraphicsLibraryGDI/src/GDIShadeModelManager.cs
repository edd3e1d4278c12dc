/*
 * Keeps the current shade model as a stored value only; nothing here applies it to a drawing
 * surface.
 */
using System;

namespace Syrofen.GraphicsLibrary.GDI
{
	internal class GDIShadeModelManager :  Syrofen.GraphicsLibrary.Support.IShadeModelManager
	{
		private Syrofen.GraphicsLibrary.Support.ShadeModel m_shadeModel;

		public GDIShadeModelManager()
		{
			// Flat is the default and is restored on dispose.
			m_shadeModel = Syrofen.GraphicsLibrary.Support.ShadeModel.Flat;
		}






		#region IDisposable Members

		public virtual void Dispose()
		{
			m_shadeModel = Syrofen.GraphicsLibrary.Support.ShadeModel.Flat;
		}

		#endregion

		#region IShadeModelManager Members

		public virtual Syrofen.GraphicsLibrary.Support.ShadeModel ShadeModel
		{
			get
			{
				return m_shadeModel;
			}
			// Any enum value is accepted without checks.
			set
			{
				m_shadeModel = value;
			}
		}
		#endregion

	}
}
