/*
 * Records element symbols per int element type. BeginRecordingElementSymbol hands out an
 * IDrawingRecorder, and passing that recorder to EndRecordingElementSymbol yields the uint symbol
 * id. GetData returns an int and gives the pairs either as two parallel arrays or as a map keyed
 * by symbol id.
 */
using System.Collections;

namespace Syrofen.GraphicsLibrary.Support
{
	public interface ISymbologyManager
	{
		IDrawingRecorder BeginRecordingElementSymbol( int elementTypeId );
		uint EndRecordingElementSymbol( IDrawingRecorder recorder );
		uint GetElementSymbolID( int elementTypeId );
		void DeleteElementSymbol( int elementTypeId );
		void DeleteAllElementSymbols();
		bool ElementSymbolExists( int elementTypeId );
		int GetData(
			out int[] elementTypeIds,
			out uint[] elementSymbolIds );

		int GetData( out IDictionary elementSymbolIdToElementTypeIdMap );
	}
}
