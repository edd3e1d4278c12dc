using System;
using System.Collections;

namespace Syrofen.GraphicsLibrary.GDI
{
	/// <summary>
	/// The rest of GDISymbologyManager: looking up, listing and deleting the recorded symbols.
	/// </summary>
	internal partial class GDISymbologyManager
	{
		/// <summary>
		/// 0 when nothing was recorded for the element type.
		/// </summary>
		public virtual uint GetElementSymbolID(int elementTypeId)
		{
			if (!m_elementTypeIdToElementSymbolIdMap.Contains(elementTypeId))
			{
				return 0;
			}
			return (uint)m_elementTypeIdToElementSymbolIdMap[elementTypeId];
		}

		public virtual bool ElementSymbolExists(int elementTypeId)
		{
			return m_elementTypeIdToElementSymbolIdMap.Contains(elementTypeId);
		}

		/// <summary>
		/// The element type's current symbol and its recording go; an unknown type does nothing.
		/// </summary>
		public virtual void DeleteElementSymbol(int elementTypeId)
		{
			if (!m_elementTypeIdToElementSymbolIdMap.Contains(elementTypeId))
			{
				return;
			}
			uint elementSymbolId = (uint)m_elementTypeIdToElementSymbolIdMap[elementTypeId];
			IDisposable recorder = m_elementSymbolIdToDrawingRecorderMap[elementSymbolId] as IDisposable;
			if (recorder != null)
			{
				recorder.Dispose();
			}
			m_elementSymbolIdToDrawingRecorderMap.Remove(elementSymbolId);
			m_elementTypeIdToElementSymbolIdMap.Remove(elementTypeId);
		}

		public virtual void DeleteAllElementSymbols()
		{
			foreach (object recorder in m_elementSymbolIdToDrawingRecorderMap.Values)
			{
				IDisposable disposable = recorder as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			m_elementSymbolIdToDrawingRecorderMap.Clear();
			m_elementTypeIdToElementSymbolIdMap.Clear();
		}

		/// <summary>
		/// Each element type with its current symbol id, side by side.
		/// </summary>
		public virtual int GetData(out int[] elementTypeIds, out uint[] elementSymbolIds)
		{
			int count = m_elementTypeIdToElementSymbolIdMap.Count;
			elementTypeIds = new int[count];
			elementSymbolIds = new uint[count];
			int index = 0;
			foreach (DictionaryEntry entry in m_elementTypeIdToElementSymbolIdMap)
			{
				elementTypeIds[index] = (int)entry.Key;
				elementSymbolIds[index] = (uint)entry.Value;
				index++;
			}
			return count;
		}

		/// <summary>
		/// A map from each current symbol id to its element type.
		/// </summary>
		public virtual int GetData(out IDictionary elementSymbolIdToElementTypeIdMap)
		{
			elementSymbolIdToElementTypeIdMap = new Hashtable();
			foreach (DictionaryEntry entry in m_elementTypeIdToElementSymbolIdMap)
			{
				elementSymbolIdToElementTypeIdMap[entry.Value] = entry.Key;
			}
			return elementSymbolIdToElementTypeIdMap.Count;
		}
	}
}
