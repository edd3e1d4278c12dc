/*
 * Manages legend drawings identified by uint drawing ids. It generates color-coding legends singly
 * or in batches from LegendDrawingData, draws many legends at once from unmanaged arrays, deletes
 * them, and clips them to a device region. It also reads back their drawing data.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;

using Syrofen.Support.Support;

namespace Syrofen.GraphicsLibrary.Support
{
    #region ILegendDrawingHelper

    /// <summary>
    /// Use this interface to create, update, and delete legend drawings.
    /// </summary>
    public interface ILegendDrawingHelper
    {
        #region ILegendDrawingHelper methods

        void GenerateColorCodingLegendDrawings(LegendDrawingData[] legendDrawingData, ISymbologyManager symbologyManager, 
		    IFontInfo fontInfo, double baseTextMultiplier, double textMultiplier, double textHeightMultiplier,
            DrawingColor colorKey, DrawingColor colorValue);
        
        /// <summary>
        /// Reports the legend's resulting size through width and height; multiplierAsLineWidth is
        /// marshaled as a one-byte bool.
        /// </summary>
        uint GenerateColorCodingLegendDrawing(string title, string description, DrawingColor[] colors, double[] multipliers,
	        string inrangeRelationalSymbol, string aboverangeRelationalSymbol, string[] values, uint colorSymbolDrawingId,
	        double colorSymbolWidth, double colorSymbolHeight, double padding, IFontInfo fontInfo, double baseTextMultiplier,
	        double textMultiplier, double textHeightMultiplier, [MarshalAs(UnmanagedType.U1)] bool multiplierAsLineWidth,
            DrawingColor colorKey, DrawingColor colorValue, out double width, out double height);

        /// <summary>
        /// Each IntPtr points to per-legend data that goes with the count numLegends; this overload
        /// adds selection flags, a selection color and a selection offset.
        /// </summary>
        void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives, 
            IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, IntPtr isSelecteds, 
	        DrawingColor selectionColor, double selectionOffsetX, double selectionOffsetY, double globalScale);

        void Draw(IDictionary idToDrawingIdMap, IntPtr ids, int numLegends, IntPtr coordinates, IntPtr colors, IntPtr isActives, 
            IntPtr scales, IntPtr rotations, DrawingColor colorKey, DrawingColor colorValue, double globalScale);
        
        void DeleteDrawing(uint drawingId);
        
        void SetDeviceClippingRegion(Rectangle region);
        
        void EnableClipping();
        
        void DisableClipping();
        
        /// <summary>
        /// Returns data for all legends at once, while GetDrawingData looks up one legend by its
        /// drawing id.
        /// </summary>
        LegendDrawingData[] GetDrawingDataForAllLegends();
        
        LegendDrawingData GetDrawingData(uint drawingId);

        #endregion
    }

	#endregion
}
