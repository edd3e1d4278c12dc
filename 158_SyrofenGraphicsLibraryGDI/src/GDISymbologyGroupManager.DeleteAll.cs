using System;
using System.Collections;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// The rest of GDISymbologyGroupManager.
	/// </summary>
	internal partial class GDISymbologyGroupManager
	{
		/// <summary>
		/// Every group's manager is disposed, which releases its recorded symbols.
		/// </summary>
		public virtual void DeleteAllSymbologyGroups()
		{
			foreach (object manager in m_groupIdToSymbologyManagerMap.Values)
			{
				IDisposable disposableManager = manager as IDisposable;
				if (disposableManager != null)
				{
					disposableManager.Dispose();
				}
			}
			m_groupIdToSymbologyManagerMap.Clear();
		}
	}
}
