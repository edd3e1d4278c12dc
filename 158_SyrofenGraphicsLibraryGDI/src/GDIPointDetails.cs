/*
 * Stores a point size as a plain float that starts at 1 and is set back to 1 by Dispose. The
 * setter accepts any value without checks.
 */
using System;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// GDI-specific implementation of IPointDetails.
	/// </summary>
	internal class GDIPointDetails :  Syrofen.GraphicsLibrary.Support.IPointDetails
	{
		private float m_pointSize;

		public GDIPointDetails()
		{
			m_pointSize = 1;
		}

		#region IDisposable Members

		public virtual void Dispose()
		{
			m_pointSize = 1;
		}

		#endregion

		#region IPointDetails Members

		public virtual float PointSize
		{
			get
			{
				return m_pointSize;
			}
			set
			{
				m_pointSize = value;
			}
		}
		#endregion
	}
}
