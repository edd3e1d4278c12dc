/*
 * Maps integer group ids to symbology managers in a Hashtable. Adding an id that already exists
 * returns the existing manager instead of creating a new one. Deleting an id disposes its manager
 * before removing it, and Dispose delegates to DeleteAllSymbologyGroups.
 */
using System;

namespace Syrofen.GraphicsLibrary.GDI
{
	internal partial class GDISymbologyGroupManager :  Syrofen.GraphicsLibrary.Support.ISymbologyGroupManager
	{
		private System.Collections.Hashtable m_groupIdToSymbologyManagerMap;

		public GDISymbologyGroupManager()
		{
			m_groupIdToSymbologyManagerMap = new System.Collections.Hashtable();
		}






		#region ISymbologyGroupManager Members

		public virtual void Dispose()
		{
			DeleteAllSymbologyGroups();
		}

        /// <param name="groupId"></param>
        /// <returns></returns>
		public virtual Syrofen.GraphicsLibrary.Support.ISymbologyManager AddSymbologyGroup(int groupId)
		{
			Syrofen.GraphicsLibrary.Support.ISymbologyManager returnValue = null;
			// Repeated calls with the same id return the same GDISymbologyManager, so all callers
			// share it.
			if(SymbologyGroupExists(groupId))
			{
				returnValue = GetSymbologyGroup(groupId);
			}
			else
			{
				returnValue = new GDISymbologyManager();
				m_groupIdToSymbologyManagerMap[groupId] = returnValue;
			}
			return returnValue;
		}

        /// <param name="groupId"></param>
        /// <returns></returns>
		public virtual Syrofen.GraphicsLibrary.Support.ISymbologyManager GetSymbologyGroup(int groupId)
		{
			// The Hashtable indexer yields null for an unknown id, so this returns null instead of
			// throwing.
			Syrofen.GraphicsLibrary.Support.ISymbologyManager returnValue =
				m_groupIdToSymbologyManagerMap[groupId] as Syrofen.GraphicsLibrary.Support.ISymbologyManager;
			return returnValue;
		}

        /// <param name="groupId"></param>
		public virtual void DeleteSymbologyGroup(int groupId)
		{
			IDisposable disposableManager = null;
			if(m_groupIdToSymbologyManagerMap.Contains(groupId))
			{
				disposableManager = m_groupIdToSymbologyManagerMap[groupId] as IDisposable;
				if(disposableManager != null)
				{
					disposableManager.Dispose();
				}
			}
			// Removing a key that is not present does nothing, so deleting an unknown id has no
			// effect.
			m_groupIdToSymbologyManagerMap.Remove(groupId);
		}

        /// <param name="groupId"></param>
        /// <returns></returns>
		public virtual bool SymbologyGroupExists(int groupId)
		{
			bool returnValue = 
				m_groupIdToSymbologyManagerMap.Contains(groupId);
			return returnValue;
		}
		#endregion
	}
}
