using System;
using System.Runtime.InteropServices;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// Defines an interface for manipulating legend drawings that consist of
	/// a number of ColorSymbols and text labels in arbitrary fonts.
	/// </summary>
	[ComVisible(false)]
	public interface ILegendDrawingHelper : IDisposable
	{
		/// <summary>
		/// Specifies if the clipping should be taken into account when drawing
		/// the legends.
		/// </summary>
		void EnableClipping();
		/// <summary>
		/// Specifies if the clipping should be ignored during the legend drawing.
		/// </summary>
		void DisableClipping();
		/// <summary>
		/// Locks the view so that the calculations based on the current view
		/// are not invalidated while the view is locked.
		/// </summary>
		void LockView();
		/// <summary>
		/// Unlocks the view, enabling the recalculation of view information.
		/// </summary>
		void UnlockView();
		/// <summary>
		/// Specifies the width and height of the elements, used for limiting the drawing clipping region
		/// (which is specified with the SetDeviceClippingRegion function) to cover the whole elements being drawn.
		/// </summary>
		/// <param name="width">Specifies the width of the element</param>
		/// <param name="height">Specifies the height of the element</param>
		void SetElementBaseSize(double width, double height);
		/// <summary>
		/// Specifies the size of the visible area in device coordinates
		/// </summary>
		/// <param name="region"></param>
		void SetDeviceClippingRegion(System.Drawing.Rectangle region);
		/// <summary>
		/// Sets the ratio between the device coordinates and the world coordinates.
		/// </summary>
		/// <param name="ratioX">Specifies the device to world ratio in the X direction</param>
		/// <param name="ratioY">Specifies the device to world ratio in the Y direction</param>
		void SetDeviceToWorldRatio(double ratioX, double ratioY);
		/// <summary>
		/// Draws the legends specified with the input parameters according to the 
		/// specified ColorCoding settings.
		/// </summary>
		/// <param name="idToDrawingIdMap">A mapping between the ids and the drawing ids</param>
		/// <param name="ids">A pointer to the beginning of the element ids array</param>
		/// <param name="numLegends">The number of legends to be drawn</param>
		/// <param name="coordinates">A pointer to the beginning of the coordinate array </param>
		/// <param name="colors">A pointer to the beginning of the color array </param>
		/// <param name="isActives">A pointer to the beginning of the isActive flag array</param>
		/// <param name="scales">A pointer to the beginning of the scales array</param>
		/// <param name="rotations">A pointer to the beginning of the rotation angle array</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		/// <param name="isSelecteds">A pointer to the beginning of the isSelected flag array</param>
		/// <param name="selectionColor">Defines the color of the outer glow around the selected elements</param>
		/// <param name="selectionOffsetX">Defines the X shift of the outer glow around the selected elements</param>
		/// <param name="selectionOffsetY">Defines the Y shift of the outer glow around the selected elements</param>
		/// <param name="globalScale">Specifies the global scale factor</param>
		void Draw(System.Collections.IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives, 
			IntPtr scales, IntPtr rotations, Syrofen.Support.Support.DrawingColor colorKey, 
			Syrofen.Support.Support.DrawingColor colorValue, IntPtr isSelecteds, 
			Syrofen.Support.Support.DrawingColor selectionColor, double selectionOffsetX, double selectionOffsetY, double globalScale);
		/// <summary>
		/// Draws the legends specified with the input parameters according to the 
		/// specified ColorCoding settings.
		/// </summary>
		/// <param name="idToDrawingIdMap">A mapping between the ids and the drawing ids</param>
		/// <param name="ids">A pointer to the beginning of the element ids array</param>
		/// <param name="numLegends">The number of legends to be drawn</param>
		/// <param name="coordinates">A pointer to the beginning of the coordinate array </param>
		/// <param name="colors">A pointer to the beginning of the color array </param>
		/// <param name="isActives">A pointer to the beginning of the isActive flag array</param>
		/// <param name="scales">A pointer to the beginning of the scales array</param>
		/// <param name="rotations">A pointer to the beginning of the rotation angle array</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		/// <param name="globalScale">Specifies the global scale factor</param>
		void Draw(System.Collections.IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, 
			IntPtr colors, IntPtr isActives, IntPtr scales, IntPtr rotations, 
			Syrofen.Support.Support.DrawingColor colorKey, Syrofen.Support.Support.DrawingColor colorValue, 
			double globalScale);
		/// <summary>
		/// Generates ColorCoding drawings for the legends specified by
		/// the legendDrawingData array.
		/// </summary>
		/// <param name="legendDrawingData">Array of pointers to LegendDrawingData objects that contain
		/// the legend definitions that are used for legend generation.</param>
		/// <param name="baseSymbologyManager">A pointer to a base SymbologyManager object</param>
		/// <param name="fontInfo">Specifies the font info</param>
		/// <param name="baseTextMultiplier">Specifies the text size multiplier</param>
		/// <param name="textMultiplier">Specifies the text size multiplier</param>
		/// <param name="textHeightMultiplier">Specifies the text height multiplier</param>
		/// <param name="colorKey">Specifies the foreground color to be applied to the drawing</param>
		/// <param name="colorValue">Specifies the background color to be applied to the drawing</param>
		void GenerateColorCodingLegendDrawings(LegendDrawingData[] legendDrawingData, ISymbologyManager baseSymbologyManager, IFontInfo fontInfo, 
			double baseTextMultiplier, double textMultiplier, double textHeightMultiplier, Syrofen.Support.Support.DrawingColor colorKey, 
			Syrofen.Support.Support.DrawingColor colorValue);
		/// <summary>
		/// colors, multipliers and values are read side by side. multiplierAsLineWidth makes each
		/// multiplier act as a line width instead of a symbol scale. The legend's size is returned
		/// through width and height. The return value is the new drawing id.
		/// </summary>
		uint GenerateColorCodingLegendDrawing(string title, string description, Syrofen.Support.Support.DrawingColor[] colors, double[] multipliers,
			string inrangeRelationalSymbol, string aboverangeRelationalSymbol, string[] values, uint colorSymbolDrawingId,
			double colorSymbolWidth, double colorSymbolHeight, double padding, IFontInfo fontInfo, double baseTextMultiplier,
			double textMultiplier, double textHeightMultiplier, [MarshalAs(UnmanagedType.U1)] bool multiplierAsLineWidth,
			Syrofen.Support.Support.DrawingColor colorKey, Syrofen.Support.Support.DrawingColor colorValue, out double width, out double height);
		/// <summary>
		/// Deletes the drawing with the specified id
		/// </summary>
		/// <param name="drawingId">The drawing id for the Drawing that is to be deleted</param>
		void DeleteDrawing(uint drawingId);
		/// <summary>
		/// Obtains the LegendDrawingData array containing the data corresponding to all the generated legends.
		/// </summary>
		/// <returns>The drawing data for all the generated legends</returns>
		LegendDrawingData[] GetDrawingDataForAllLegends();
		/// <summary>
		/// Obtains the drawing data for the specified drawing.
		/// </summary>
		/// <param name="drawingId">Specifies the id of the drawing for which the data is requested</param>
		/// <returns>The LegendDrawingData object containing the drawing data for the specified drawing</returns>
		LegendDrawingData GetDrawingData(uint drawingId);
	}
}
