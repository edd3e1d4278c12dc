/*
 * Contract for a drawing symbol that exposes its symbol data and texture ID, creates a DXF block,
 * records a GL symbol through a symbology manager and loads bitmap levels.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
    public interface IDrawingSymbol
	{
		DrawingSymbol DrawingSymbol{ get; }
		uint TextureID{ get; }
		DXFBlock CreateDXFBlock();
        void RecordGLSymbol(ISymbologyManager symbologyManager);
        void LoadSymbolBitmapLevels(ITexturedElementHelper texturedElementHelper);
	}
	
}
