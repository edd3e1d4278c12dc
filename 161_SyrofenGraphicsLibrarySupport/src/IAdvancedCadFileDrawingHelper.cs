/*
 * Extends the CAD file drawing helper with point drawings that take a texture id where the base
 * helper takes a symbol list id and a symbology manager.
 */
using Syrofen.Support.Cad;
using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
	#region IAdvancedCADFileDrawingHelper

	/// <summary>
	/// This interface facilitates generating drawings from CAD files.
	/// </summary>
	public interface IAdvancedCADFileDrawingHelper : ICADFileDrawingHelper
	{
	    uint GenerateTexturedPointDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, byte opacity, DrawingColor aci7Color, uint texId, double symbolScale);
	    /// <summary>
	    /// Single-color variant: pointColor replaces the opacity and aci7Color pair of the overload
	    /// above.
	    /// </summary>
	    uint GenerateTexturedPointDrawingFromCADFile(ICADFileDataSet cadFileDataSet, GeometryPoint drawingOffset, DrawingColor pointColor, uint texId, double symbolScale);
    }

	#endregion
}
