/*
 * Declares the internal storage behind a group of drawing objects and extends IStorageAtom.
 * Objects are addressed by integer ID, and IDCount, GetIDAt and GetIndexFor map between IDs and
 * storage positions. Raw IntPtr accessors expose the stored columns. Typed getters and setters
 * read and write active flags, scales, selection types and index groups for one ID, for an array
 * of IDs, or for every entry. Removal can keep data restorable, and a move event reports when
 * objects move.
 */
using System;

using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
    /// <summary>
    /// Represents the common information of DrawingObjectData.
    /// </summary>
    internal interface IDrawingObjectTableModule : Syrofen.Support.Storage.IStorageAtom
    {
        #region Properties / Methods
        int IDCount { get; }
        int GetIDAt(int index);
        int GetIndexFor(int id);

        int GetPointers(out IntPtr coordinates, out IntPtr colors, out IntPtr lengths, out IntPtr isActives,
            out IntPtr scales, out IntPtr isSelecteds, out IntPtr indexGroups);
        int GetIDPointers(out IntPtr ids);
        int GetCoordinatePointers(out IntPtr coordinates);
        int GetIsActivePointers(out IntPtr isActives);
        void RemoveDrawingObject(int id);
        void RemoveDrawingObject(int id, bool makeRestorable);
        void RemoveDrawingObjects(int[] ids);
        void RemoveDrawingObjects(int[] ids, bool makeRestorable);
        void RemoveAllDrawingObjects();
        void RestoreDrawingObject(int id);
        bool CanRestoreDrawingObject(int id);
        void ClearRestorableDrawingObjectData();

        bool GetIsActiveAt(int id);
        void SetIsActiveAt(int id, bool newVal);
        /// <summary>
        /// Takes an ID array together with a value array; the same shape repeats for scales,
        /// selection types and index groups below.
        /// </summary>
        void SetIsActivesAt(int[] ids, bool[] newVals);
        void SetAllIsActivesTo(bool newVal);

        GeometryPoint GetScaleAt(int id);
        void SetScaleAt(int id, GeometryPoint newVal);
        void SetScalesAt(int[] ids, GeometryPoint[] newVals);
        void SetAllScalesTo(GeometryPoint newVal);

        DrawingSelectionType GetSelectedTypeAt(int id);
        void SetSelectedTypeAt(int id, DrawingSelectionType value);
        void SetSelectedTypesAt(int[] ids, DrawingSelectionType[] newVals);
        void SetAllSelectedTypesTo(DrawingSelectionType newVal);

        IndexGroup GetIndexGroupAt(int id);
        void SetIndexGroupAt(int id, IndexGroup newVal);
        void SetIndexGroupsAt(int[] ids, IndexGroup[] newVals);
        void SetAllIndexGroupsTo(IndexGroup newVal);
        #endregion

        #region Events
        event DrawingObjectMovedEventHandler DrawingObjectMoved;
        #endregion
    }
}
