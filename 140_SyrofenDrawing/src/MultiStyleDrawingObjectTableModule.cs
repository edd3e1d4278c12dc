/*
 * Stores drawing items whose number of points varies per item. Per-point values (coordinates,
 * colours, rotations, styles) sit end to end in flat collections, while per-item values (id, point
 * count, active flag, scale, selection, index group) sit in parallel collections indexed by item
 * position. IDToIndexMap turns an id into a position, and IndexToRelativeIndexMap turns a position
 * into the offset of the item's first point, as a running sum of LengthCollection. Getters copy a
 * slice from that offset; setters overwrite it, append an unknown id, or move a resized item to
 * the end. Removed items can be parked by id and restored later.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.DrawingStorage;


using System.Drawing;


namespace Syrofen.Drawing
{
    #region class MultiStyleDrawingObjectTableModule

    /// <summary>
    /// The is the base class for any drawing object table which has
    /// variable amounts of geometry per item. Coordinates used per item are assumed
    /// to always have the same rotation, symbolsize, and color.
    /// 
    /// Sub-classes should populate the Point arrays and optionally other arrays and then
    /// call this class's methods to initialize the actual draw objects.
    /// </summary>
    [Serializable]
    internal class MultiStyleDrawingObjectTableModule :
        DrawingObjectTableModuleBase, IMultiStyleDrawingObjectTableModule
    {
        #region Fields
            
        /// <summary>
        /// Per-point style values, one per coordinate, in the same flat layout as
        /// CoordinateCollection, so an item's styles start at its offset from
        /// IndexToRelativeIndexMap.
        /// </summary>
        private GenericMemoryCollection<int> m_styleCollection;
        /// <summary>
        /// Per-point rotation values, kept in step with StyleCollection and CoordinateCollection:
        /// every add or remove on one of the four per-point collections is repeated on the others.
        /// </summary>
        private GenericMemoryCollection<double> m_rotationCollection;

        /// <summary>
        /// Holds the style array of each item removed with makeRestorable set, keyed by id, until
        /// RestoreDrawingObject puts it back or ClearRestorableDrawingObjectData drops it.
        /// </summary>
        private IHmIDToObjectDictionary m_idToStyleMap;
        /// <summary>
        /// Holds the rotation array of each item removed with makeRestorable set, keyed by id,
        /// alongside the other restore maps.
        /// </summary>
        private IHmIDToObjectDictionary m_idToRotationMap;

        // converts from a collection index to its equivalent location in a nonuniform collection (CoordinateCollection, ColorCollection, etc.)
        private IList<int> m_indexToRelativeIndexMap;

        #endregion


        #region Constructors
        
        #region DrawingObjectTableModuleBase Implementation

            /// <summary>
            /// This constructor should only be used for deserializaion.
            /// Users of this constructor assume more responsiblity to fully initialize this object.
            /// Note: a "user" may be a subclass. 
            /// </summary>
            public MultiStyleDrawingObjectTableModule()
                : base()
            {
                m_styleCollection = new GenericMemoryCollection<int>();
                m_rotationCollection = new GenericMemoryCollection<double>();

                m_idToStyleMap = new HmIDToObjectHashtable();
                m_idToRotationMap = new HmIDToObjectHashtable();

                // Left null here; the IndexToRelativeIndexMap property creates it on first use,
                // sized from LengthCollection if that already has entries.
                m_indexToRelativeIndexMap = null;
            }

        #endregion
        #endregion


        #region Properties


        protected GenericMemoryCollection<int> StyleCollection
        {
            get
            {
                return m_styleCollection;
            }
        }


        protected GenericMemoryCollection<double> RotationCollection
        {
            get
            {
                return m_rotationCollection;
            }
        }


        protected IHmIDToObjectDictionary IDToStyleMap
        {
            get
            {
                return m_idToStyleMap;
            }
        }


        protected IHmIDToObjectDictionary IDToRotationMap
        {
            get
            {
                return m_idToRotationMap;
            }
        }


        /// <summary>
        /// Creates the offset list lazily. Entry i is the position in the per-point collections
        /// where item i's first point sits, so it has one entry per item and must be kept in step
        /// with LengthCollection.
        /// </summary>
        private IList<int> IndexToRelativeIndexMap
        {
            get
            {
                if (m_indexToRelativeIndexMap == null)
                {
                    // LengthCollection may be null or empty at construction time, so the capacity
                    // hint is only used when there are items to size it from.
                    if (LengthCollection != null && LengthCollection.Count > 0)
                    {
                        m_indexToRelativeIndexMap = new List<int>(LengthCollection.Count);
                    }
                    else
                    {
                        m_indexToRelativeIndexMap = new List<int>();
                    }
                }
                return m_indexToRelativeIndexMap;
            }
        }


        #endregion


        #region Methods


        /// <summary>
        /// Release all unmanaged resources (namely memory)  used by this instance.
        /// Once an instance is disposed, it is no longer usable.
        /// 
        /// Use of this method is optional but it is more efficient than waiting
        /// for garbage collection.
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed first, then the style and rotation memory this class owns is
            // released; after this the instance is unusable.
            base.Dispose();
            ReleaseResources();

            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Copies the styles of one item by reading length entries from its offset. Unlike the
        /// other getters it does not check the id first.
        /// </summary>
        public virtual int[] GetStylesAt(int id)
        {
            int indexAt = IDToIndexMap[id];

            int length = LengthCollection[indexAt];
            // offsetAt is where this item's first point sits in the per-point collections; the
            // next length entries belong to it alone.
            int offsetAt = IndexToRelativeIndexMap[indexAt];

            int[] styles = new int[length];

            for (int i = 0; i < length; i++)
            {
                styles[i] = StyleCollection[offsetAt + i];
            }
            return styles;
        }


        /// <summary>
        /// Returns a copy of the item's points, or null when the id is not currently in the table,
        /// including ids that were removed and are only held for restoring.
        /// </summary>
        public virtual GeometryPoint[] GetCoordinatesAt(int id)
        {
            if (!IDToIndexMap.ContainsKey(id))
            {
                return null;
            }

            int indexAt = IDToIndexMap[id];

            int length = LengthCollection[indexAt];
            int offsetAt = IndexToRelativeIndexMap[indexAt];
            
            GeometryPoint[] coords = new GeometryPoint[length];

            for (int i = 0; i < length; i++)
            {
                coords[i] = CoordinateCollection[offsetAt + i];
            }

            return coords;
        }
        
        
        /// <summary>
        /// Same slice copy as GetCoordinatesAt, over ColorCollection, with null for an unknown id.
        /// </summary>
        public virtual DrawingColor[] GetColorsAt(int id)
        {
            if (!IDToIndexMap.ContainsKey(id))
            {
                return null;
            }

            int indexAt = IDToIndexMap[id];

            int length = LengthCollection[indexAt];
            int offsetAt = IndexToRelativeIndexMap[indexAt];

            DrawingColor[] colors = new DrawingColor[length];

            for (int i = 0; i < length; i++)
            {
                colors[i] = ColorCollection[offsetAt + i];
            }

            return colors;
        }


        /// <summary>
        /// Same slice copy over RotationCollection, with null for an unknown id.
        /// </summary>
        public virtual double[] GetRotationsAt(int id)
        {
            if (!IDToIndexMap.ContainsKey(id))
            {
                return null;
            }

            int indexAt = IDToIndexMap[id];

            int length = LengthCollection[indexAt];
            int offsetAt = IndexToRelativeIndexMap[indexAt];

            double[] rotations = new double[length];

            for (int i = 0; i < length; i++)
            {
                rotations[i] = RotationCollection[offsetAt + i];
            }

            return rotations;
        }


        /// <summary>
        /// Replaces an item's points. An equal length overwrites in place; a different length
        /// removes the item and re-appends it as the last item; an unknown id, unless restorable,
        /// becomes a new item with default attributes. A null array is ignored.
        /// </summary>
        public virtual void SetCoordinatesAt(int id, GeometryPoint[] newVal)
        {
            if (newVal == null) return;
            
            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                int oldStyleLength = LengthCollection[indexAt];
                int newStyleLength = newVal.Length;

                int offsetAt = IndexToRelativeIndexMap[indexAt];

                // With an unchanged point count no offsets move, so the points are overwritten in
                // place and no moved event is raised.
                if (oldStyleLength == newStyleLength)
                {
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        CoordinateCollection[offsetAt + i] = newVal[i];
                    }
                    return;

                }
                else
                {
                    // save old attributes
                    DrawingColor[] colors = GetColorsAt(id);
                    double[] rotations = GetRotationsAt(id);
                    int[] styles = GetStylesAt(id);

                    // NOTE: this does not utilitize SetColorsAt, SetRotationsAt, SetStylesAt below
                    // because this code should be changed to re-use the old memory if privately
                    // held to get better performance when objects are resized.
                    
                    //remove all at id
                    for (int i = 0; i < oldStyleLength; i++)
                    {
                        // Each RemoveAt shifts the following points left, so removing at the same
                        // offset oldStyleLength times deletes exactly this item's points from all
                        // four per-point collections.
                        CoordinateCollection.RemoveAt(offsetAt);
                        ColorCollection.RemoveAt(offsetAt);
                        RotationCollection.RemoveAt(offsetAt);
                        StyleCollection.RemoveAt(offsetAt);
                    }
                    IDCollection.RemoveAt(indexAt);
                    IDToIndexMap.Remove(id);
                    LengthCollection.RemoveAt(indexAt);
                    // The per-item values are read before their RemoveAt calls, because after
                    // removal indexAt refers to the next item.
                    bool isActive = IsActiveCollection[indexAt];
                    GeometryPoint scale = ScaleCollection[indexAt];
                    DrawingSelectionType selection = (DrawingSelectionType)SelectedCollection[indexAt];
                    byte indexGroup = IndexGroupCollection[indexAt];
                    IsActiveCollection.RemoveAt(indexAt);
                    ScaleCollection.RemoveAt(indexAt);
                    SelectedCollection.RemoveAt(indexAt);
                    IndexGroupCollection.RemoveAt(indexAt);

                    // append at end
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        // The item is appended as the last item, so its points go at the end of
                        // the per-point collections.
                        CoordinateCollection.Add(newVal[i]);
                        // If the item grows, the last old value is repeated. With an old length of
                        // 2 and a new length of 4, the colour indexes used are 0, 1, 1, 1. If the
                        // old length was 0, the defaults of a new item are used.
                        ColorCollection.Add(colors.Length > 0 ? colors[(i < colors.Length ? i : colors.Length - 1)] : ColorLibrary.ToDrawingColor(Color.Black));
                        RotationCollection.Add(rotations.Length > 0 ? rotations[(i < rotations.Length ? i : rotations.Length - 1)] : 0);
                        StyleCollection.Add(styles.Length > 0 ? styles[(i < styles.Length ? i : styles.Length - 1)] : 0);
                    }
                    // The index returned by Add is the item's new position, the last one; it
                    // equals the old item count minus one, since one entry was removed before this
                    // add.
                    int newIndex = LengthCollection.Add(newStyleLength);
                    IsActiveCollection.Add(isActive);
                    ScaleCollection.Add(scale);
                    SelectedCollection.Add((byte)selection);
                    IndexGroupCollection.Add(indexGroup);
                    IDCollection.Add(id);

                    // fix up old ones that faux-moved to the left
                    SortedList moveToLeft = new SortedList();
                    // Every item that sat after the old position moved left by one. They are
                    // collected by old position, because the offset recomputation below needs them
                    // in ascending order.
                    foreach (KeyValuePair<int, int> pair in IDToIndexMap)
                    {
                        if (pair.Value > indexAt && pair.Value <= newIndex)
                        {
                            moveToLeft.Add(pair.Value, pair.Key);
                        }
                    }
                    // The values of the SortedList are the ids, ordered by their old position.
                    ArrayList list = new ArrayList(moveToLeft.Values);
                    for (int i = 0; i < list.Count; i++)
                    {
                        int actualIndex = this.IDToIndexMap[(int)list[i]];
                        this.IDToIndexMap[(int)list[i]] = actualIndex - 1;
                        // Each step builds on the offset written by the step before. With items
                        // A(2 points), B(3), C(1) and A resized to 4: lengths become [3,1,4], B
                        // gets offset 0+3=3 in slot 1, C gets 3+1=4 in slot 2, and slot 0 keeps 0,
                        // giving [0,3,4].
                        this.IndexToRelativeIndexMap[actualIndex] = this.IndexToRelativeIndexMap[actualIndex - 1] + this.LengthCollection[actualIndex - 1];
                    }

                    // it is the last object now
                    IDToIndexMap.Add(id, newIndex);

                    // Listeners are told the item's old and new positions, since anything holding
                    // the position of this item or of those after it is now stale.
                    OnDrawingObjectMoved(new DrawingObjectMovedEventArgs(id, indexAt, newIndex));
                }
            }
            else
            {
                // An id with parked restore data is left alone here, so setting a value does not
                // create a second, default item for it.
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                // A new item goes at the end with black colours, zero rotations and styles,
                // active, scale (1,1), no selection and index group 0.
                int indexAt = IDCollection.Add(id);

                for (int i = 0; i < newVal.Length; i++)
                {
                    CoordinateCollection.Add(newVal[i]);
                    ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                    RotationCollection.Add(0);
                    StyleCollection.Add(0);
                }
                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                // The new item's offset is the previous item's offset plus its length; for offsets
                // [0,2] and lengths [2,3] the third item starts at 5. The first item starts at 0.
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }


        /// <summary>
        /// Writes colours without ever changing the item's point count, since the colour array
        /// alone does not decide the geometry.
        /// </summary>
        public virtual void SetColorsAt(int id, DrawingColor[] newVal)
        {
            if (newVal == null) return;

            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                int oldStyleLength = LengthCollection[indexAt];
                int newStyleLength = newVal.Length;

                int offsetAt = IndexToRelativeIndexMap[indexAt];

                // With matching lengths the colours are copied one to one.
                if (oldStyleLength == newStyleLength)
                {
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        this.ColorCollection[offsetAt + i] = newVal[i];
                    }
                }
                else
                {
                    // we cannot readrange or shift colors.
                    for (int i = 0; i < oldStyleLength; i++)
                    {
                        // With different lengths only the old slots are written: old length 3 and
                        // new [r,g] give r,g,g, while extra new colours past the old length are
                        // dropped.
                        if (i < newStyleLength)
                        {
                            ColorCollection[offsetAt + i] = newVal[i];
                        }
                        else
                        {
                            ColorCollection[offsetAt + i] = newVal[newStyleLength - 1];
                        }
                    }
                }
            }
            else
            {
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                // An unknown id becomes a new item with one empty coordinate per colour given.
                int indexAt = IDCollection.Add(id);

                for (int i = 0; i < newVal.Length; i++)
                {
                    CoordinateCollection.Add(GeometryPoint.Empty);
                    ColorCollection.Add(newVal[i]);
                    RotationCollection.Add(0);
                    StyleCollection.Add(0);
                }
                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }


        /// <summary>
        /// Writes rotations the same way SetColorsAt writes colours: the point count never changes,
        /// and a shorter array has its last value repeated.
        /// </summary>
        public virtual void SetRotationsAt(int id, double[] newVal)
        {
            if (newVal == null) return;

            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                int oldStyleLength = LengthCollection[indexAt];
                int newStyleLength = newVal.Length;

                int offsetAt = IndexToRelativeIndexMap[indexAt];

                if (oldStyleLength == newStyleLength)
                {
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        this.RotationCollection[offsetAt + i] = newVal[i];
                    }
                }
                else
                {
                    // we cannot readrange or shift rotations.
                    for (int i = 0; i < oldStyleLength; i++)
                    {
                        // With old length 4 and new [10,20] the rotations become 10,20,20,20.
                        if (i < newStyleLength)
                        {
                            RotationCollection[offsetAt + i] = newVal[i];
                        }
                        else
                        {
                            RotationCollection[offsetAt + i] = newVal[newStyleLength - 1];
                        }
                    }
                }
            }
            else
            {
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                // An unknown id becomes a new item with one empty coordinate per rotation given.
                int indexAt = IDCollection.Add(id);

                for (int i = 0; i < newVal.Length; i++)
                {
                    CoordinateCollection.Add(GeometryPoint.Empty);
                    ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                    RotationCollection.Add(newVal[i]);
                    StyleCollection.Add(0);
                }
                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }


        /// <summary>
        /// Scale is per item, so an existing item is updated in place with no offset change.
        /// </summary>
        public override void SetScaleAt(int id, GeometryPoint newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                ScaleCollection[indexAt] = newVal;
            }
            else
            {
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                // An unknown id becomes a one-point item at an empty coordinate, holding the given
                // scale.
                int indexAt = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                RotationCollection.Add(0);
                StyleCollection.Add(0);

                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(newVal);
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }

        
        /// <summary>
        /// Only updates existing items; an unknown id is ignored and, unlike the other setters, no
        /// item is created.
        /// </summary>
        public override void SetIndexGroupAt(int id, IndexGroup newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                IndexGroupCollection[indexAt] = (byte)newVal;
            }
        }


        /// <summary>
        /// Sets the per-item active flag in place, or creates a one-point item at an empty
        /// coordinate for an unknown id.
        /// </summary>
        public override void SetIsActiveAt(int id, bool newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                IsActiveCollection[indexAt] = newVal;

            }
            else
            {
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                int indexAt = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                RotationCollection.Add(0);
                StyleCollection.Add(0);

                LengthCollection.Add(1);
                IsActiveCollection.Add(newVal);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }


        /// <summary>
        /// Replaces an item's styles. Unlike colours and rotations, a different length resizes the
        /// item, removing it and re-appending it as the last item the same way SetCoordinatesAt
        /// does.
        /// </summary>
        public virtual void SetStylesAt(int id, int[] newVal)
        {
            if (newVal == null) return;

            if (IDToIndexMap.ContainsKey(id))
            {
                int indexAt = IDToIndexMap[id];

                int oldStyleLength = LengthCollection[indexAt];
                int newStyleLength = newVal.Length;

                int offsetAt = IndexToRelativeIndexMap[indexAt];

                // An unchanged count overwrites the styles in place, with no move and no event.
                if (oldStyleLength == newStyleLength)
                {
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        this.StyleCollection[offsetAt + i] = newVal[i];
                    }
                    return;
                }
                else
                {
                    // save old attributes
                    GeometryPoint[] coords = GetCoordinatesAt(id);
                    DrawingColor[] colors = GetColorsAt(id);
                    double[] rotations = GetRotationsAt(id);

                    // NOTE: this does not utilitize SetColorsAt, SetRotationsAt, SetStylesAt below
                    // because this code should be changed to re-use the old memory if privately
                    // held to get better performance when objects are resized.

                    //remove all at id
                    for (int i = 0; i < oldStyleLength; i++)
                    {
                        CoordinateCollection.RemoveAt(offsetAt);
                        ColorCollection.RemoveAt(offsetAt);
                        RotationCollection.RemoveAt(offsetAt);
                        StyleCollection.RemoveAt(offsetAt);
                    }
                    IDCollection.RemoveAt(indexAt);
                    IDToIndexMap.Remove(id);
                    LengthCollection.RemoveAt(indexAt);
                    bool isActive = IsActiveCollection[indexAt];
                    GeometryPoint scale = ScaleCollection[indexAt];
                    DrawingSelectionType selection = (DrawingSelectionType)SelectedCollection[indexAt];
                    byte indexGroup = IndexGroupCollection[indexAt];
                    IsActiveCollection.RemoveAt(indexAt);
                    ScaleCollection.RemoveAt(indexAt);
                    SelectedCollection.RemoveAt(indexAt);
                    IndexGroupCollection.RemoveAt(indexAt);

                    // append at end
                    for (int i = 0; i < newStyleLength; i++)
                    {
                        // The saved coordinates, colours and rotations are reused by position; if
                        // the item grows, the last old value repeats, and with no old values the
                        // defaults are used.
                        CoordinateCollection.Add(coords.Length > 0 ? coords[i < coords.Length ? i : coords.Length - 1] : GeometryPoint.Empty);
                        ColorCollection.Add(colors.Length > 0 ? colors[i < colors.Length ? i : colors.Length - 1] : ColorLibrary.ToDrawingColor(Color.Black));
                        RotationCollection.Add(rotations.Length > 0 ? rotations[i < rotations.Length ? i : rotations.Length - 1] : 0);
                        StyleCollection.Add(newVal[i]);
                    }
                    // newIndex is the last position, the one this item now holds.
                    int newIndex = LengthCollection.Add(newStyleLength);
                    IsActiveCollection.Add(isActive);
                    ScaleCollection.Add(scale);
                    SelectedCollection.Add((byte)selection);
                    IndexGroupCollection.Add(indexGroup);
                    IDCollection.Add(id);

                    // fix up old ones that faux-moved to the left
                    SortedList moveToLeft = new SortedList();
                    // Same left shift fix-up as in SetCoordinatesAt: items after the old position
                    // move down by one, and their offsets are recomputed in ascending order.
                    foreach (KeyValuePair<int, int> pair in IDToIndexMap)
                    {
                        if (pair.Value > indexAt && pair.Value <= newIndex)
                        {
                            moveToLeft.Add(pair.Value, pair.Key);
                        }
                    }
                    ArrayList list = new ArrayList(moveToLeft.Values);
                    for (int i = 0; i < list.Count; i++)
                    {
                        int actualIndex = this.IDToIndexMap[(int)list[i]];
                        this.IDToIndexMap[(int)list[i]] = actualIndex - 1;
                        this.IndexToRelativeIndexMap[actualIndex] = this.IndexToRelativeIndexMap[actualIndex - 1] + this.LengthCollection[actualIndex - 1];
                    }

                    // it is the last object now
                    IDToIndexMap.Add(id, newIndex);

                    // Reports the move from indexAt to newIndex so stored positions can be
                    // updated.
                    OnDrawingObjectMoved(new DrawingObjectMovedEventArgs(id, indexAt, newIndex));
                }
            }
            else
            {
                if (IsIDRestorable(id))
                {
                    // don't bother... it will be restored later...
                    return;
                }

                // An unknown id becomes a new item with one empty coordinate per style given.
                int indexAt = IDCollection.Add(id);

                for (int i = 0; i < newVal.Length; i++)
                {
                    CoordinateCollection.Add(GeometryPoint.Empty);
                    ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                    RotationCollection.Add(0);
                    StyleCollection.Add(newVal[i]);
                }
                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1, 1));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, indexAt);
                IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
            }
        }


        #region Pointers and Memory Stuff

        #region Error prone pointer stuff.
        
        
        /// <summary>
        /// Hands out the raw memory of the rotation and style collections for drawing. The count
        /// returned is the number of points across all items, not the number of items.
        /// </summary>
        public virtual int GetSymbolDrawingPointers(out System.IntPtr rotations, out System.IntPtr styles)
        {
            rotations = RotationCollection.GetPointer();
            styles = StyleCollection.GetPointer();
            return StyleCollection.Count;
        }

        #endregion
        #endregion


        #region Dispose, Remove, Restore...


        /// <summary>
        /// After the base clears its collections, the style, rotation and offset data are cleared
        /// too, so the per-point and per-item collections stay consistent. Parked restore data is
        /// not touched.
        /// </summary>
        public override void RemoveAllDrawingObjects()
        {
            base.RemoveAllDrawingObjects();
            StyleCollection.Clear();
            RotationCollection.Clear();
            IndexToRelativeIndexMap.Clear();
        }


        public override void RemoveDrawingObject(int id)
        {
            // A single removal keeps the item's data for restoring by default.
            RemoveDrawingObject(id, true);
        }


        /// <summary>
        /// Removes one item. Its point data is copied out while it is deleted; the offsets of every
        /// later item are then rebuilt from LengthCollection.
        /// </summary>
        public override void RemoveDrawingObject(int id, bool makeRestorable)
        {
            if (!IDToIndexMap.ContainsKey(id))
            {
                return;
            }
            
            int indexAt = IDToIndexMap[id];

            // offset and length must be read before the item's entries are removed, since both
            // come from collections indexed by position.
            int offsetAt = IndexToRelativeIndexMap[indexAt];
            int legOffsetLength = LengthCollection[indexAt];

            IDToIndexMap.Remove(id);
            IDCollection.RemoveAt(indexAt);

            GeometryPoint[] points = new GeometryPoint[legOffsetLength];
            DrawingColor[] colors = new DrawingColor[legOffsetLength];
            double[] rotations = new double[legOffsetLength];
            int[] styles = new int[legOffsetLength];

            // Each point is read and removed at the same offset, as the later points shift down
            // into it.
            for (int j = 0; j < legOffsetLength; j++)
            {
                points[j] = CoordinateCollection[offsetAt];
                CoordinateCollection.RemoveAt(offsetAt);

                colors[j] = ColorCollection[offsetAt];
                ColorCollection.RemoveAt(offsetAt);

                rotations[j] = RotationCollection[offsetAt];
                RotationCollection.RemoveAt(offsetAt);

                styles[j] = StyleCollection[offsetAt];
                StyleCollection.RemoveAt(offsetAt);
            }
            // Active flag and scale are parked with the points; selection and index group are not
            // kept and start at 0 on restore.
            if (makeRestorable)
            {
                IDToCoordinateMap[id] = points;
                IDToColorMap[id] = colors;
                IDToRotationMap[id] = rotations;
                IDToStyleMap[id] = styles;
                IDToLengthMap[id] = legOffsetLength;
                // These per-item values are read before their RemoveAt calls.
                IDToIsActiveMap[id] = IsActiveCollection[indexAt];
                IDToScaleMap[id] = ScaleCollection[indexAt];
            }
            

            LengthCollection.RemoveAt(indexAt);
            IsActiveCollection.RemoveAt(indexAt);
            ScaleCollection.RemoveAt(indexAt);
            SelectedCollection.RemoveAt(indexAt);
            IndexGroupCollection.RemoveAt(indexAt);


            // The base updates the positions of ids after the removed item; the offset map is then
            // rebuilt from the shortened LengthCollection.
            FixUpIDToIndexMapAfterRemove();

            // rebuild the offsets
            this.IndexToRelativeIndexMap.Clear();
            // RebuildRelativeIndexMap only appends, so the list must be emptied first.
            this.RebuildRelativeIndexMap();
        }


        public override void RemoveDrawingObjects(int[] ids)
        {
            RemoveDrawingObjects(ids, true);
        }


        /// <summary>
        /// Removes many items at once. Ids not in the table are skipped, and a null array does
        /// nothing.
        /// </summary>
        public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
        {
            if (ids == null) return;

            List<int> indexes = new List<int>(ids.Length);

            for (int i = 0; i < ids.Length; i++)
            {
                if (IDToIndexMap.ContainsKey(ids[i]))
                {
                    indexes.Add(IDToIndexMap[ids[i]]);
                }
            }
            // Sorting keeps the collected point offsets in ascending order, matching the order in
            // which the per-point collections are laid out.
            indexes.Sort();

            List<int> absoluteOffsets = new List<int>();
            for (int i = 0; i < indexes.Count; i++)
            {
                int indexAt = indexes[i];

                // The id is read back from its position, so the id is the one stored at that
                // position and not taken from the caller's array.
                int id = IDCollection[indexAt];

                // Offsets are read from the map as it was before any removal; nothing is removed
                // until every item has been copied.
                int offsetAt = IndexToRelativeIndexMap[indexAt];
                int legOffsetLength = LengthCollection[indexAt];

                GeometryPoint[] points = new GeometryPoint[legOffsetLength];
                DrawingColor[] colors = new DrawingColor[legOffsetLength];
                double[] rotations = new double[legOffsetLength];
                int[] styles = new int[legOffsetLength];

                for (int j = 0; j < legOffsetLength; j++)
                {
                    points[j] = CoordinateCollection[offsetAt + j];
                    colors[j] = ColorCollection[offsetAt + j];
                    rotations[j] = RotationCollection[offsetAt + j];
                    styles[j] = StyleCollection[offsetAt + j];

                    // save off for later removal at one time. This method
                    // is more efficient than removing items one at a time
                    // because it only calls one event a piece.
                    absoluteOffsets.Add(offsetAt + j);
                }

                // Saved the same way as in the single removal, keyed by id.
                if (makeRestorable)
                {
                    IDToCoordinateMap[id] = points;
                    IDToColorMap[id] = colors;
                    IDToRotationMap[id] = rotations;
                    IDToStyleMap[id] = styles;
                    IDToLengthMap[id] = legOffsetLength;
                    IDToIsActiveMap[id] = IsActiveCollection[indexAt];
                    IDToScaleMap[id] = ScaleCollection[indexAt];
                }

            }

            // idsToRemove holds item positions, used against every per-item collection, while
            // offsetsToRemove holds point positions, used against the per-point collections.
            int[] idsToRemove = indexes.ToArray();
            int[] offsetsToRemove = absoluteOffsets.ToArray();

            // batch remove that joker!
            IDCollection.RemoveAtIndices(idsToRemove, true);
            CoordinateCollection.RemoveAtIndices(offsetsToRemove, true);
            ColorCollection.RemoveAtIndices(offsetsToRemove, true);
            RotationCollection.RemoveAtIndices(offsetsToRemove, true);
            StyleCollection.RemoveAtIndices(offsetsToRemove, true);

            LengthCollection.RemoveAtIndices(idsToRemove, true);
            IsActiveCollection.RemoveAtIndices(idsToRemove, true);
            ScaleCollection.RemoveAtIndices(idsToRemove, true);
            SelectedCollection.RemoveAtIndices(idsToRemove, true);
            IndexGroupCollection.RemoveAtIndices(idsToRemove, true);

            // should only use FixUpIDToIndexMapAfterRemove for single item removal
            IDToIndexMap.Clear();
            // Ids are mapped to their new positions by walking IDCollection, which is in position
            // order after the batch removal.
            for (int i = 0; i < IDCollection.Count; i++)
            {
                IDToIndexMap.Add(IDCollection[i], i);
            }

            // rebuild the offsets
            IndexToRelativeIndexMap.Clear();
            // Offsets are recomputed from scratch from the remaining lengths.
            this.RebuildRelativeIndexMap();
        }


        // put things back to where they were before they were removed.
        public override void RestoreDrawingObject(int id)
        {
            // An id already in the table is left as it is.
            if (IDToIndexMap.ContainsKey(id))
            {
                return;
            }

            // The restored item is appended as the last item, so its position can differ from the
            // one it had before removal.
            int indexAt = IDCollection.Add(id);
            IDToIndexMap.Add(id, indexAt);
            GeometryPoint[] points = (GeometryPoint[]) IDToCoordinateMap[id];
            DrawingColor[] colors = (DrawingColor[]) IDToColorMap[id];
            double[] rotations = (double[])IDToRotationMap[id];
            int[] styles = (int[])IDToStyleMap[id];

            // The saved arrays were all made at the same length, so points.Length also bounds the
            // colour, rotation and style arrays.
            for (int i = 0; i < points.Length; i++)
            {
                CoordinateCollection.Add(points[i]);
                ColorCollection.Add(colors[i]);
                RotationCollection.Add(rotations[i]);
                StyleCollection.Add(styles[i]);
            }

            IDToCoordinateMap.Remove(id);
            IDToColorMap.Remove(id);
            IDToRotationMap.Remove(id);
            IDToStyleMap.Remove(id);


            // Each restore map entry is removed once used, so the id is no longer restorable
            // afterwards.
            int legLength = (int) IDToLengthMap[id];
            LengthCollection.Add(legLength);
            IDToLengthMap.Remove(id);
            
            IsActiveCollection.Add((bool) IDToIsActiveMap[id]);
            IDToIsActiveMap.Remove(id);
            
            ScaleCollection.Add((GeometryPoint) IDToScaleMap[id]);
            IDToScaleMap.Remove(id);

            // Selection and index group were not saved, so they come back as 0.
            SelectedCollection.Add(0);
            IndexGroupCollection.Add(0);

            // Offset for the appended item: previous offset plus previous length, or 0 for the
            // first item.
            IndexToRelativeIndexMap.Add(indexAt > 0 ? IndexToRelativeIndexMap[indexAt - 1] + LengthCollection[indexAt - 1] : 0);
        }


        /// <summary>
        /// The base clears its own restore maps; the style and rotation maps held here are cleared
        /// as well.
        /// </summary>
        public override void ClearRestorableDrawingObjectData()
        {
            base.ClearRestorableDrawingObjectData();
            IDToStyleMap.Clear();
            IDToRotationMap.Clear();
        }

        #endregion


        #region SetTo, Write, and Read


        /// <summary>
        /// Replaces the whole table with the given arrays. A null ids array leaves it unchanged;
        /// any other null array is filled with defaults.
        /// </summary>
        public virtual void SetTo(int[] ids, GeometryPoint[] points, DrawingColor[] colors, int[] lengths, bool[] isActives,
            double[] rotations, GeometryPoint[] scales, int[] styles)
        {
            if (ids == null) return;

            // Existing items are dropped first, through the override, so style, rotation and
            // offset data go too.
            if (IDCollection.Count > 0)
            {
                RemoveAllDrawingObjects();
            }

            int pointsLength;
            // The per-point count comes from the first array given of points, colours, lengths.
            if (points != null)
            {
                pointsLength = points.Length;
            }
            else if (colors != null)
            {
                pointsLength = colors.Length;
            }
            else if (lengths != null)
            {
                // With no points or colours, the count is the sum of lengths; lengths [2,3] give 5
                // per-point entries. With none of them, each id gets one point.
                pointsLength = 0;
                for (int i = 0; i < lengths.Length; i++)
                {
                    pointsLength += lengths[i];
                }
            }
            else
            {
                // reasonable default (assume points not given)
                pointsLength = ids.Length;
            }


            int idsLength = ids.Length;

            // ids[i] is placed at position i, matching the index used for every per-item array.
            this.IDCollection.AddRange(ids);


            if (points != null)
            {
                CoordinateCollection.AddRange(points);
            }
            else
            {
                // Missing per-point arrays are filled with pointsLength copies of a default value.
                CoordinateCollection.AddRange(GeometryPoint.Empty, pointsLength);
            }


            if (colors != null)
            {
                ColorCollection.AddRange(colors);
            }
            else
            {
                ColorCollection.AddRange(ColorLibrary.ToDrawingColor(Color.Black), pointsLength);
            }


            if (rotations != null)
            {
                RotationCollection.AddRange(rotations);
            }
            else
            {
                RotationCollection.AddRange(0, pointsLength);
            }

            
            if (styles != null)
            {
                StyleCollection.AddRange(styles);
            }
            else
            {
                StyleCollection.AddRange(0, pointsLength);
            }


            // With no lengths, every item has one point.
            if (lengths != null)
            {
                LengthCollection.AddRange(lengths);
            }
            else
            {
                LengthCollection.AddRange(1, idsLength);
            }


            if (isActives != null)
            {
                IsActiveCollection.AddRange(isActives);
            }
            else
            {
                IsActiveCollection.AddRange(true, idsLength);
            }


            if (scales != null)
            {
                ScaleCollection.AddRange(scales);
            }
            else
            {
                ScaleCollection.AddRange(new GeometryPoint(1, 1), idsLength);
            }


            // Selection and index group are never taken from the caller and start at 0.
            SelectedCollection.AddRange(0, idsLength);
            IndexGroupCollection.AddRange(0, idsLength);

            // finally, initialize the idmap
            for (int i = 0; i < idsLength; i++)
            {
                // The id map is filled only after all collections hold their data.
                IDToIndexMap.Add(ids[i], i);
            }

            // Offsets are computed from the new lengths, one entry per item.
            RebuildRelativeIndexMap();
        }


        /// <summary>
        /// Writes the base data first, then rotations and styles, each as a count followed by its
        /// values; Read consumes them in exactly this order.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            base.Write(astream);

            IStorageBinaryWriteStream projectFile = astream as IStorageBinaryWriteStream;

            // The rotations are copied to an array and written one by one after their count.
            double[] rotations = m_rotationCollection.ToArray();
            projectFile.Write(rotations.Length);
            for (int i = 0; i < rotations.Length; i++)
            {
                projectFile.Write(rotations[i]);
            }

            int[] styles = m_styleCollection.ToArray();
            projectFile.Write(styles.Length);
            for (int i = 0; i < styles.Length; i++)
            {
                projectFile.Write(styles[i]);
            }
        }


        /// <summary>
        /// Reads the base data, then rotations and styles in the order Write produced them, each
        /// preceded by its count.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);

            IStorageBinaryReadStream metafile = astream as IStorageBinaryReadStream;

            int doubleLength = metafile.ReadInt();
            double[] rotations = new double[doubleLength];
            for (int i = 0; i < doubleLength; i++)
            {
                rotations[i] = metafile.ReadDouble();
            }
            // The rotation collection is replaced by a new one sized to the count just read.
            m_rotationCollection = new GenericMemoryCollection<double>(doubleLength);
            m_rotationCollection.AddRange(rotations);


            int intLength = metafile.ReadInt();
            int[] styles = new int[intLength];
            for (int i = 0; i < intLength; i++)
            {
                styles[i] = metafile.ReadInt();
            }
            m_styleCollection = new GenericMemoryCollection<int>(intLength);
            m_styleCollection.AddRange(styles);

            // Offsets are derived from LengthCollection as it stands after base.Read, one entry
            // per item.
            RebuildRelativeIndexMap();
        }


        #endregion


        #region Private Methods


        private void ReleaseResources()
        {
            // Releases the memory of the two collections created in this class's constructor or in
            // Read.
            m_styleCollection.Dispose();
            m_rotationCollection.Dispose();
        }


        /// <summary>
        /// Appends one running-sum entry per item, so the map must be empty before the call.
        /// Lengths [2,3,1] give offsets [0,2,5].
        /// </summary>
        private void RebuildRelativeIndexMap()
        {
            int offsetAt = 0;
            for (int i = 0; i < LengthCollection.Count; i++)
            {
                IndexToRelativeIndexMap.Add(offsetAt);
                offsetAt += LengthCollection[i];
            }
        }


        #endregion
        #endregion
    }

    #endregion
}
