/*
 * Forwards identity, translate, scale and matrix stack calls to the shared graphics wrapper. These
 * calls change the transform used by everything drawn through that wrapper.
 */
using System;
using Syrofen.GraphicsLibrary.GDI.Support;
using System.Drawing.Drawing2D;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// Attempts to mimic OpenGL matrix operations.
	/// </summary>
	internal class GDIWorldTransform :  Syrofen.GraphicsLibrary.Support.ITransform
	{
		private GraphicsWrapper m_graphicsWrapper;

		/// <param name="graphicsWrapper"></param>
		public GDIWorldTransform(GraphicsWrapper graphicsWrapper)
		{
			m_graphicsWrapper = graphicsWrapper;
		}

		#region IDisposable Members

		public virtual void Dispose()
		{
			m_graphicsWrapper = null;
		}
		#endregion

		#region ITransform Members

		public virtual void Identity()
		{
			TargetGraphics.ResetTransform();
		}

		/// <param name="x"></param>
		/// <param name="y"></param>
		public virtual void Translate(double x, double y)
		{
			// Prepend applies the new translation to points before the existing transform, so the
			// most recent call acts first on drawn coordinates, as in OpenGL matrix
			// multiplication. The double arguments are narrowed to float.
			TargetGraphics.TranslateTransform((float)x, (float)y, MatrixOrder.Prepend);
		}

		/// <param name="x"></param>
		/// <param name="y"></param>
		public virtual void Scale(double x, double y)
		{
			TargetGraphics.ScaleTransform((float)x, (float)y, MatrixOrder.Prepend);
		}

		public virtual void PushMatrix()
		{
			TargetGraphics.PushMatrix();
		}

		public virtual void PopMatrix()
		{
			TargetGraphics.PopMatrix();
		}
		#endregion

		protected GraphicsWrapper TargetGraphics
		{
			get
			{
				return m_graphicsWrapper;
			}
		}

	}
}
