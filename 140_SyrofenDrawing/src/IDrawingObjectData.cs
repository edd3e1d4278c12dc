/*
 * Declares the drawing data for a group of drawing objects: methods that hand out raw IntPtr
 * buffers through out parameters, zoom-range visibility settings, and removal, restore and
 * visibility operations keyed by integer IDs.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents the drawing data for a group of drawing objects.
    /// Changes in this interface should be accompanied by changes
    /// to the GraphicsLibrary's IIrrDrawingObjectData interface.
    /// </summary>
    public interface IDrawingObjectData
    {
        DrawingSymbol Symbol { get; }
        /// <summary>
        /// One call returns all seven buffers together with an int result, so the caller gets
        /// coordinate, color, length, active, scale, selection and index-group data in a single
        /// step.
        /// </summary>
        int GetDrawingDataPointers(out IntPtr coordinates, out IntPtr colors, out IntPtr lengths, out IntPtr isActives, out IntPtr scales, out IntPtr isSelecteds, out IntPtr indexGroups);
        int GetCharacterDrawingPointers(out IntPtr characters, out IntPtr rotations, out IntPtr translations, out IntPtr selectionOffsets);
        int GetReorderedCharacterDrawingPointers(out IntPtr reorderedCharacters);
        int GetSymbolDrawingPointers(out IntPtr rotations);
        int GetSymbolDrawingPointers(out IntPtr rotations, out IntPtr symbols);
        /// <summary>
        /// The enable flag and the two thresholds are the settings that go with IsVisibleAtZoom,
        /// which takes the current zoom as its argument.
        /// </summary>
        bool ZoomDependentVisibilityEnabled { get; set; }
        double MinimumZoomThreshold { get; set; }
        double MaximumZoomThreshold { get; set; }
        bool IsVisibleAtZoom(double currentZoom);

        #region DrawingObject manipulation functions
        void RemoveDrawingObject(int id);
        /// <summary>
        /// The makeRestorable flag goes with RestoreDrawingObject, CanRestoreDrawingObject and
        /// ClearRestorableDrawingObjectData below.
        /// </summary>
        void RemoveDrawingObject(int id, bool makeRestorable);
        void RemoveDrawingObjects(int[] ids);
        void RemoveDrawingObjects(int[] ids, bool makeRestorable);
        void RemoveAllDrawingObjects();
        void RestoreDrawingObject(int id);
        void ShowDrawingObjects(bool visible);
        bool CanRestoreDrawingObject(int id);
        void ClearRestorableDrawingObjectData();
        #endregion
    }
}
