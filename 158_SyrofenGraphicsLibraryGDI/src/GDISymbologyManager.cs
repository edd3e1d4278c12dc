/*
 * Records element symbols. BeginRecordingElementSymbol reserves the next symbol id and returns a
 * new GDIDrawingRecorder. EndRecordingElementSymbol files the recorder under that id and maps the
 * element type to it. The pending ids live in single fields, so only one recording can be open at
 * a time. A second Begin before End replaces them, and the first reserved id is never used.
 */
using System;
using Syrofen.GraphicsLibrary.GDI.Support;

namespace Syrofen.GraphicsLibrary.GDI
{
	internal partial class GDISymbologyManager :  Syrofen.GraphicsLibrary.Support.ISymbologyManager
	{
		private uint m_nextElementSymbolId;
		private System.Collections.Hashtable m_elementTypeIdToElementSymbolIdMap;
		private System.Collections.Hashtable m_elementSymbolIdToDrawingRecorderMap;
		private uint m_currentlyRecordingElementSymbolId;
		private int m_currentlyRecordingElementTypeId;

		public GDISymbologyManager()
		{
			// Symbol ids start at 1, and 0 marks that no recording is open. Dispose restarts
			// numbering at 1.
			m_nextElementSymbolId = 1;
			m_elementTypeIdToElementSymbolIdMap = new System.Collections.Hashtable();
			m_elementSymbolIdToDrawingRecorderMap = new System.Collections.Hashtable();
			m_currentlyRecordingElementSymbolId = 0;
			m_currentlyRecordingElementTypeId = 0;
		}






		#region IDisposable Members

		public virtual void Dispose()
		{
			DeleteAllElementSymbols();
			m_nextElementSymbolId = 1;
			m_currentlyRecordingElementSymbolId = 0;
			m_currentlyRecordingElementTypeId = 0;
		}

		#endregion

		#region ISymbologyManager Members

        /// <param name="elementTypeId"></param>
        /// <returns></returns>
		public virtual Syrofen.GraphicsLibrary.Support.IDrawingRecorder BeginRecordingElementSymbol(int elementTypeId)
		{
			m_currentlyRecordingElementSymbolId = m_nextElementSymbolId;
			m_nextElementSymbolId++;
			m_currentlyRecordingElementTypeId = elementTypeId;
			Syrofen.GraphicsLibrary.Support.IDrawingRecorder returnValue = new GDIDrawingRecorder();
			return returnValue;
		}

		public virtual uint EndRecordingElementSymbol(Syrofen.GraphicsLibrary.Support.IDrawingRecorder recorder)
		{
			uint elementSymbolBeingRecordedId;
			elementSymbolBeingRecordedId = m_currentlyRecordingElementSymbolId;
			
			uint returnValue;
			int elementTypeId = m_currentlyRecordingElementTypeId;
			// Recording the same element type again replaces its symbol id here, while the older
			// recorder stays in the symbol map. An End with no open Begin files the recorder under
			// symbol id 0 and type 0.
			m_elementTypeIdToElementSymbolIdMap[elementTypeId] = elementSymbolBeingRecordedId;
			m_elementSymbolIdToDrawingRecorderMap[elementSymbolBeingRecordedId] = recorder;

			m_currentlyRecordingElementSymbolId = 0;
			m_currentlyRecordingElementTypeId = 0;

			returnValue = elementSymbolBeingRecordedId;

			return returnValue;

		}
		#endregion

        /// <param name="symbolId"></param>
        /// <returns></returns>
		internal IPlayableRecording GetPlayableRecordingFromSymbolId(uint symbolId)
		{
			// Returns null for an unknown id, or for a recorder that is not an IPlayableRecording.
			IPlayableRecording returnValue = 
				m_elementSymbolIdToDrawingRecorderMap[symbolId] as IPlayableRecording;
			return returnValue;
		}
	}
}
