/*
 * Stores drawing objects as rows spread over eight parallel collections (coordinate, color, id,
 * length, active flag, scale, selection byte, index-group byte), with a dictionary from object id
 * to row index. Methods that take an id look up its row through that dictionary. The active-flag
 * and scale setters append a full row of defaults for an unknown id, unless that id has entries in
 * the restore maps, which this class only reads and clears. Row-wide setters rebuild a whole
 * collection at its current length, and the pointer getters hand out buffers together with a row
 * count. Write and Read persist six of the collections plus the id map in one fixed order.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.DrawingStorage;
using Syrofen.GraphicsLibrary.Support;

using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms.Library;


namespace Syrofen.Drawing
{
    /// <summary>
    /// Base class for the drawing object tables.
    /// </summary>
    internal abstract class DrawingObjectTableModuleBase : IDrawingObjectTableModule
    {
        #region Fields

        /// <summary>
        /// Maps each object id to its row in the parallel collections. Every getter and setter that
        /// takes an id goes through it, so it has to agree with IDCollection after any add or
        /// remove.
        /// </summary>
        private IDictionary<int, int>   m_idToIndexMap;

        /// <summary>
        /// Parallel per-row storage: the entry at index i in each collection belongs to the id at
        /// IDCollection[i]. The setters here only append rows to all eight collections together.
        /// </summary>
        private GenericMemoryCollection<GeometryPoint> m_coordinateCollection;
        private GenericMemoryCollection<DrawingColor>  m_colorCollection;
        private GenericMemoryCollection<int>           m_idCollection;
        private GenericMemoryCollection<int>           m_lengthCollection;
        private GenericMemoryCollection<bool>          m_isActiveCollection;
        private GenericMemoryCollection<GeometryPoint> m_scaleCollection;
        private GenericMemoryCollection<byte>          m_selectedCollection;
        private GenericMemoryCollection<byte>          m_indexGroupCollection;

        /// <summary>
        /// Restore maps keyed by id. IsIDRestorable and CanRestoreDrawingObject test membership and
        /// ClearRestorableDrawingObjectData empties them, but nothing in this class adds to them.
        /// </summary>
        IHmIDToObjectDictionary m_idToCoordinateMap;
        IHmIDToObjectDictionary m_idToColorMap;
        IHmIDToObjectDictionary m_idToLengthMap;
        IHmIDToObjectDictionary m_idToIsActiveMap;
        IHmIDToObjectDictionary m_idToScaleMap;

        #endregion

        #region Public functions

        /// <summary>
        /// Starts with no rows. If Read is called later, it replaces these collections and the id
        /// map with the ones it reads.
        /// </summary>
        public DrawingObjectTableModuleBase()
        {
            m_idToIndexMap = new System.Collections.Generic.Dictionary<int, int>();

            m_coordinateCollection   = new GenericMemoryCollection<GeometryPoint>();
            m_colorCollection        = new GenericMemoryCollection<DrawingColor>();
            m_idCollection           = new GenericMemoryCollection<int>();
            m_lengthCollection       = new GenericMemoryCollection<int>();
            m_isActiveCollection     = new GenericMemoryCollection<bool>();
            m_scaleCollection        = new GenericMemoryCollection<GeometryPoint>();
            m_selectedCollection     = new GenericMemoryCollection<byte>();
            m_indexGroupCollection   = new GenericMemoryCollection<byte>();

            m_idToCoordinateMap      = new HmIDToObjectHashtable();
            m_idToColorMap           = new HmIDToObjectHashtable();
            m_idToLengthMap          = new HmIDToObjectHashtable();
            m_idToIsActiveMap        = new HmIDToObjectHashtable();
            m_idToScaleMap = new HmIDToObjectHashtable();
        }

        public event DrawingObjectMovedEventHandler DrawingObjectMoved;

        /// <summary>
        /// Counts rows by IDCollection, while GetPointers reports LengthCollection.Count. The two
        /// match as long as rows are appended to every collection together.
        /// </summary>
        public virtual int IDCount
        {
            get { return IDCollection.Count; }
        }

        /// <summary>
        /// Takes a row index, not an id. An out-of-range index is handled by the collection
        /// indexer.
        /// </summary>
        public virtual int GetIDAt(int index)
        {
            return m_idCollection[index];
        }

        /// <summary>
        /// Returns -1 for any id of zero or below without consulting the map, and for any id
        /// missing from the map. For example, GetIndexFor(0) is -1 even if 0 had been mapped.
        /// </summary>
        public virtual int GetIndexFor(int id)
        {
            if( (id <= 0) || !IDToIndexMap.ContainsKey(id))
                return -1;

            return IDToIndexMap[id];
        }

        /// <summary>
        /// Hands out seven buffers, but not the ids, which come from GetIDPointers. It returns the
        /// row count from LengthCollection, so a caller reads that many entries from each buffer.
        /// </summary>
        public virtual int GetPointers( out IntPtr coordinates, 
            out IntPtr colors, 
            out IntPtr lengths,
            out IntPtr isActives,
            out IntPtr scales,
            out IntPtr isSelecteds,
            out IntPtr indexGroups)
        {
            coordinates     = CoordinateCollection.GetPointer();
            colors          = ColorCollection.GetPointer();
            lengths         = LengthCollection.GetPointer();
            isActives       = IsActiveCollection.GetPointer();
            scales          = ScaleCollection.GetPointer();
            isSelecteds     = SelectedCollection.GetPointer();
            indexGroups     = IndexGroupCollection.GetPointer();

            return LengthCollection.Count;
        }

        public virtual int GetIDPointers(out IntPtr ids)
        {
            ids = IDCollection.GetPointer();

            return IDCollection.Count;
        }

        public virtual int GetCoordinatePointers(out IntPtr coordinates)
        {
            coordinates = CoordinateCollection.GetPointer();

            return CoordinateCollection.Count;
        }

        public virtual int GetIsActivePointers(out IntPtr isActives)
        {
            isActives = IsActiveCollection.GetPointer();

            return IsActiveCollection.Count;
        }

        /// <summary>
        /// An unknown id makes the dictionary indexer throw KeyNotFoundException, unlike
        /// GetScaleAt, which falls back to a default.
        /// </summary>
        public virtual bool GetIsActiveAt(int id)
        {
            return IsActiveCollection[IDToIndexMap[id]];
        }

        /// <summary>
        /// Three cases: a known id has its flag updated in place; an unknown id with no restore
        /// data gets a new row; an id found by IsIDRestorable is left untouched, so the call has no
        /// effect.
        /// </summary>
        public virtual void SetIsActiveAt(int id, bool newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                IsActiveCollection[IDToIndexMap[id]] = newVal;
            }
            else if(!IsIDRestorable(id))
            {
                // The value returned by IDCollection.Add is stored as the row index, and each of
                // the other seven collections gets one entry so index i stays aligned. A new row
                // starts at (0,0), black, length 1, the given flag, scale (1,1), unselected and
                // group None.
                int i = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);  // Defaults to coordinate (0,0)
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(newVal);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));  // Defaults to scale (1.0, 1.0)
                SelectedCollection.Add((byte)DrawingSelectionType.None);
                IndexGroupCollection.Add((byte)IndexGroup.None);  // Default to the graphic index group
                // The map entry is added last. An id already in the map cannot reach this line,
                // because the first branch catches it.
                IDToIndexMap.Add(id, i);
            }
        }

        /// <summary>
        /// Pairs ids and values by position up to the shorter array, so 4 ids and 3 values update
        /// only the first 3 ids. Each pair goes through SetIsActiveAt, so unknown ids can add rows.
        /// </summary>
        public virtual void SetIsActivesAt(int[] ids, bool[] newVals)
        {
            int iMin = Math.Min(ids.Length, newVals.Length);

            for (int i = 0;i < iMin;i++)
            {
                SetIsActiveAt(ids[i], newVals[i]);
            }
        }

        /// <summary>
        /// Rebuilds the collection at its current length instead of writing each entry; for
        /// example, 3 rows become false, false, false. With no rows nothing happens, so it never
        /// creates rows.
        /// </summary>
        public virtual void SetAllIsActivesTo(bool newVal)
        {
            int iCount = IsActiveCollection.Count;

            if (iCount > 0)
            {
                IsActiveCollection.Clear();
                IsActiveCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Unlike the indexer lookups, an unknown id yields the default scale (1,1) instead of
        /// throwing.
        /// </summary>
        public virtual GeometryPoint GetScaleAt(int id)
        {
            int iIndex = GetIndexForID(id);

            if (iIndex == -1)
                return new GeometryPoint(1.0, 1.0);  // Default scale

            return ScaleCollection[iIndex];
        }

        /// <summary>
        /// Follows the same three-way rule as SetIsActiveAt, except that a new row gets the given
        /// scale and starts active.
        /// </summary>
        public virtual void SetScaleAt(int id, GeometryPoint newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                ScaleCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                int i = IDCollection.Add(id);
                CoordinateCollection.Add(GeometryPoint.Empty);  // Defaults to coordinate (0,0)
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(newVal);
                SelectedCollection.Add((byte)DrawingSelectionType.None);
                IndexGroupCollection.Add((byte)IndexGroup.None);  // Default to the graphic index group
                IDToIndexMap.Add(id, i);
            }
        }

        public virtual void SetScalesAt(int[] ids, GeometryPoint[] newVals)
        {
            int iMin = Math.Min(ids.Length, newVals.Length);

            for (int i = 0; i < iMin; i++)
            {
                SetScaleAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllScalesTo(GeometryPoint newVal)
        {
            int iCount = ScaleCollection.Count;

            if (iCount > 0)
            {
                ScaleCollection.Clear();
                ScaleCollection.AddRange(newVal, iCount);
            }
        }

        /// <summary>
        /// Throws for an unknown id through the dictionary indexer. The stored byte is cast back to
        /// the enum.
        /// </summary>
        public virtual DrawingSelectionType GetSelectedTypeAt(int id)
        {
            return (DrawingSelectionType)SelectedCollection[IDToIndexMap[id]];
        }

        /// <summary>
        /// Updates only existing ids. Unlike the active-flag and scale setters, it never appends a
        /// row, so an unknown id is ignored.
        /// </summary>
        public virtual void SetSelectedTypeAt(int id, DrawingSelectionType newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int i = IDToIndexMap[id];
                SelectedCollection[i] = (byte)newVal;
            }
        }

        public virtual void SetSelectedTypesAt(int[] ids, DrawingSelectionType[] newVals)
        {
            int iMin = Math.Min(ids.Length, newVals.Length);

            for (int i = 0;i < iMin;i++)
            {
                SetSelectedTypeAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllSelectedTypesTo(DrawingSelectionType newVal)
        {
            int iCount = SelectedCollection.Count;

            if (iCount > 0)
            {
                SelectedCollection.Clear();
                SelectedCollection.AddRange((byte)newVal, iCount);
            }
        }

        public virtual IndexGroup GetIndexGroupAt(int id)
        {
            return (IndexGroup)IndexGroupCollection[IDToIndexMap[id]];
        }

        /// <summary>
        /// Update-only as well: an unknown id is ignored and no row is added.
        /// </summary>
        public virtual void SetIndexGroupAt(int id, IndexGroup newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                IndexGroupCollection[IDToIndexMap[id]] = (byte)newVal;
            }
        }

        public virtual void SetIndexGroupsAt(int[] ids, IndexGroup[] newVals)
        {
            int iMin = Math.Min(ids.Length, newVals.Length);

            for (int i = 0; i < iMin; i++)
            {
                SetIndexGroupAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllIndexGroupsTo(IndexGroup newVal)
        {
            int iCount = IndexGroupCollection.Count;

            if (iCount > 0)
            {
                IndexGroupCollection.Clear();
                IndexGroupCollection.AddRange((byte)newVal, iCount);
            }
        }

        public abstract void RemoveDrawingObject(int id);
        public abstract void RemoveDrawingObject(int id, bool makeRestorable);
        public abstract void RemoveDrawingObjects(int[] ids);
        public abstract void RemoveDrawingObjects(int[] ids, bool makeRestorable);
        public abstract void RestoreDrawingObject(int id);

        /// <summary>
        /// Empties the id map and every row collection but not the restore maps, so ids can still
        /// test as restorable afterwards.
        /// </summary>
        public virtual void RemoveAllDrawingObjects()
        {
            // Clear all of the collections
            IDToIndexMap.Clear();
            IDCollection.Clear();
            CoordinateCollection.Clear();
            ColorCollection.Clear();
            LengthCollection.Clear();
            IsActiveCollection.Clear();
            ScaleCollection.Clear();
            SelectedCollection.Clear();
            IndexGroupCollection.Clear();
        }

        /// <summary>
        /// Tests IDToLengthMap, whereas IsIDRestorable tests IDToCoordinateMap.
        /// </summary>
        public virtual bool CanRestoreDrawingObject(int id)
        {
            return IDToLengthMap.Contains(id);
        }

        public virtual void ClearRestorableDrawingObjectData()
        {
            IDToCoordinateMap.Clear();
            IDToColorMap.Clear();
            IDToLengthMap.Clear();
            IDToIsActiveMap.Clear();
            IDToScaleMap.Clear();
        }

        /// <summary>
        /// ReleaseResources disposes the eight row collections. The dictionaries and restore maps
        /// are not disposed here.
        /// </summary>
        public virtual void Dispose()
        {
            ReleaseResources();

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes each of six collections as a count followed by its items, then the id map as a
        /// count followed by key/value pairs. Read consumes exactly this order, so a change on one
        /// side has to be mirrored on the other.
        /// </summary>
        public virtual void Write(IStorageWriteStream astream)
        {
            IStorageBinaryWriteStream biWriter = astream as IStorageBinaryWriteStream;

            // m_coordinateCollection
            GeometryPoint[] gpts = m_coordinateCollection.ToArray();
            biWriter.Write(gpts.Length);
            for (int i = 0; i < gpts.Length; i++)
                biWriter.Write(gpts[i]);

            // m_colorCollection
            DrawingColor[] clrs = m_colorCollection.ToArray();
            biWriter.Write(clrs.Length);
            for (int i = 0; i < clrs.Length; i++)
                biWriter.Write(clrs[i]);

            // m_idCollection
            int[] ids = m_idCollection.ToArray();
            biWriter.Write(ids.Length);
            for (int i = 0; i < ids.Length; i++)
                biWriter.Write(ids[i]);

            // m_lengthCollection
            int[] lens = m_lengthCollection.ToArray();
            biWriter.Write(lens.Length);
            for (int i = 0; i < lens.Length; i++)
                biWriter.Write(lens[i]);

            // m_isActiveCollection
            bool[] active = m_isActiveCollection.ToArray();
            biWriter.Write(active.Length);
            for (int i = 0; i < active.Length; i++)
                biWriter.Write(active[i]);

            // m_scaleCollection
            GeometryPoint[] scalePts = m_scaleCollection.ToArray();
            biWriter.Write(scalePts.Length);
            for (int i = 0; i < scalePts.Length; i++)
                biWriter.Write(scalePts[i]);

            // m_idToIndexMap
            biWriter.Write(m_idToIndexMap.Count);
            // The cast requires the map to be a Dictionary<int,int>, which is what both the
            // constructor and Read create.
            foreach (KeyValuePair<int, int> pair in (Dictionary<int, int>)m_idToIndexMap)
            {
                biWriter.Write(pair.Key);
                biWriter.Write(pair.Value);
            }

            // Not saving m_selectedCollection or m_indexGroupCollection since the values in this container won't be persistent
        }

        /// <summary>
        /// Reads back in Write's order. Each collection is replaced by a new one built from the
        /// stored count and a delegate that reads one element from the stream.
        /// </summary>
        public virtual void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageBinaryReadStream biReader = astream as IStorageBinaryReadStream;

            int totalNodes = biReader.ReadInt();
            m_coordinateCollection = new GenericMemoryCollection<GeometryPoint>(totalNodes, delegate()
            {
                return biReader.ReadGeometryPoint();
            });

            totalNodes = biReader.ReadInt();
            m_colorCollection = new GenericMemoryCollection<DrawingColor>(totalNodes, delegate()
            {
                return biReader.ReadDrawingColor();
            });

            // The id count is kept in its own variable because it also sizes the default scale
            // rows for older data and the selection and group rows below.
            int idCount = biReader.ReadInt();
            m_idCollection = new GenericMemoryCollection<int>(idCount, delegate()
            {
                return biReader.ReadInt();
            });

            totalNodes = biReader.ReadInt();
            m_lengthCollection = new GenericMemoryCollection<int>(totalNodes, delegate()
            {
                return biReader.ReadInt();
            });

            totalNodes = biReader.ReadInt();
            m_isActiveCollection = new GenericMemoryCollection<bool>(totalNodes, delegate()
            {
                return biReader.ReadBoolean();
            });

            // Versions below 15 have no scale section, so reading moves straight on to the id map
            // and every row gets scale (1,1). For example, version 14 data with 5 ids yields 5
            // default scales.
            if (aiVersion >= 15)
            {
                totalNodes = biReader.ReadInt();
                m_scaleCollection = new GenericMemoryCollection<GeometryPoint>(totalNodes, delegate()
                {
                    return biReader.ReadGeometryPoint();
                });
            }
            else
            { // There is no scale data, fill the collection with defaults.
                int iDefaultCount = idCount;
                m_scaleCollection = new GenericMemoryCollection<GeometryPoint>(iDefaultCount);
                m_scaleCollection.AddRange(new GeometryPoint(1.0, 1.0), iDefaultCount);
            }

            int mapCount = biReader.ReadInt();
            m_idToIndexMap = new Dictionary<int, int>(mapCount);
            for (int i = 0; i < mapCount; i++)
            {
                m_idToIndexMap.Add(biReader.ReadInt(), biReader.ReadInt());
            }

            // Selection and group bytes are not stored, so every loaded row starts unselected with
            // group None, one entry per id.
            m_selectedCollection = new GenericMemoryCollection<byte>(idCount);
            m_selectedCollection.AddRange((byte)DrawingSelectionType.None, idCount);
            m_indexGroupCollection = new GenericMemoryCollection<byte>(idCount);
            m_indexGroupCollection.AddRange((byte)IndexGroup.None, idCount);
        }

        /// <summary>
        /// Returns the same fixed name whatever the subclass.
        /// </summary>
        public string Name
        {
            get { return "DrawingObjectTableModuleBase"; }
        }

        #endregion

        #region Protected functions

        /// <summary>
        /// These protected accessors give subclasses the very instances used here, so their edits
        /// must keep the rows aligned and the id map in step.
        /// </summary>
        protected IDictionary<int, int> IDToIndexMap
        {
            get { return m_idToIndexMap; }
        }

        protected GenericMemoryCollection<GeometryPoint> CoordinateCollection
        {
            get { return m_coordinateCollection; }
        }

        protected GenericMemoryCollection<DrawingColor> ColorCollection
        {
            get { return m_colorCollection; }
        }

        protected GenericMemoryCollection<int> IDCollection
        {
            get { return m_idCollection; }
        }

        protected GenericMemoryCollection<int> LengthCollection
        {
            get { return m_lengthCollection; }
        }

        protected GenericMemoryCollection<bool> IsActiveCollection
        {
            get { return m_isActiveCollection; }
        }

        protected GenericMemoryCollection<GeometryPoint> ScaleCollection
        {
            get { return m_scaleCollection; }
        }

        protected GenericMemoryCollection<byte> SelectedCollection
        {
            get { return m_selectedCollection; }
        }

        protected GenericMemoryCollection<byte> IndexGroupCollection
        {
            get { return m_indexGroupCollection; }
        }

        protected IHmIDToObjectDictionary IDToCoordinateMap
        {
            get { return m_idToCoordinateMap; }
        }

        protected IHmIDToObjectDictionary IDToColorMap
        {
            get { return m_idToColorMap; }
        }

        protected IHmIDToObjectDictionary IDToLengthMap
        {
            get { return m_idToLengthMap; }
        }

        protected IHmIDToObjectDictionary IDToIsActiveMap
        {
            get { return m_idToIsActiveMap; }
        }

        protected IHmIDToObjectDictionary IDToScaleMap
        {
            get { return m_idToScaleMap; }
        }

        /// <summary>
        /// Raises DrawingObjectMoved with this instance as the sender. With no subscribers it does
        /// nothing.
        /// </summary>
        protected virtual void OnDrawingObjectMoved(DrawingObjectMovedEventArgs e)
        {
            if (DrawingObjectMoved != null)
            {
                DrawingObjectMoved(this, e);
            }
        }

        /// <summary>
        /// An id counts as restorable when it is present in the coordinate restore map; no other
        /// map is checked.
        /// </summary>
        protected virtual bool IsIDRestorable(int id)
        {
            return IDToCoordinateMap.Contains(id);
        }

        /// <summary>
        /// Rewrites the map entry of each id still in IDCollection to its current position. For
        /// example, ids [7,9,12] with 9 removed become [7,12], and 12 now maps to 1. The removed
        /// id's key is not deleted here.
        /// </summary>
        protected void FixUpIDToIndexMapAfterRemove()
        {
            // Fix the ids to be up to date
            int iCount = IDCollection.Count;

            for (int i = 0; i < iCount; i++)
            {
                IDToIndexMap[IDCollection[i]] = i;
            }
        }

        /// <summary>
        /// Works like GetIndexFor without the id &lt;= 0 check, so a mapped id of 0 is found. It
        /// returns -1 only when the map lacks the id.
        /// </summary>
        protected int GetIndexForID(int id)
        {
            int iRetVal;

            if (!IDToIndexMap.TryGetValue(id, out iRetVal))
            {
                iRetVal = -1;
            }

            return iRetVal;
        }

        #endregion

        #region Private functions

        private void ReleaseResources()
        {
            m_coordinateCollection.Dispose();
            m_colorCollection.Dispose();
            m_idCollection.Dispose();
            m_lengthCollection.Dispose();
            m_isActiveCollection.Dispose();
            m_scaleCollection.Dispose();
            m_selectedCollection.Dispose();
            m_indexGroupCollection.Dispose();
        }
        #endregion
    }
}
