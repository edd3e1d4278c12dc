/*
 * Keeps a table of point drawing objects as parallel per-row collections, adding a rotation column
 * to the coordinate, color, length, active, scale, selection and index-group columns that the base
 * class holds, with IDToIndexMap turning an object ID into its row. Each per-ID setter either
 * updates the row it finds or, when the ID is neither present nor restorable, appends a whole new
 * row of defaults. Removal can move a row's values into the IDTo…Map dictionaries so that
 * RestoreDrawingObject can append them again later. Write and Read store the rotation column after
 * the base data, and Read picks the layout by version number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Syrofen.DrawingStorage;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;


namespace Syrofen.Drawing
{
    internal class PointDrawingObjectTableModule : DrawingObjectTableModuleBase, IPointDrawingObjectTableModule
    {
        #region Class Data

        #region Collection Data

        /// <summary>
        /// One rotation per row, kept at the same index as every other column, so each append or
        /// removal must touch this collection too.
        /// </summary>
        GenericMemoryCollection<double>      m_rotationCollection;

        #endregion

        #region Map Data

        /// <summary>
        /// Rotations of removed objects kept for RestoreDrawingObject, keyed by object ID.
        /// </summary>
        IHmIDToDoubleDictionary              m_idToRotationMap;                

        #endregion

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Starts with an empty rotation column and an empty restore map for rotations.
        /// </summary>
        public PointDrawingObjectTableModule()
        {
            m_rotationCollection = new GenericMemoryCollection<double>();

            m_idToRotationMap    = new HmIDToDoubleHashtable();
        }

        /// <summary>
        /// This is an alternate constructor for use by the decoration collection.  That collection was
        /// storing its data slightly differently, so this class must first read in the array objects and then
        /// transpose the memory data before moving forward.  If you use this constructor, any read data should
        /// work.  This is necessary due to the contents of the drawing decoration object in the pop file, which
        /// are not pure values but references to arrays which get sucked into the symbol ID collection.
        /// </summary>
        /// <param name="forDecorations"></param>
        public PointDrawingObjectTableModule(bool forDecorations) : this()
        {
            // Besides choosing the rotation layout in Read, the flag makes the removal overloads
            // without a makeRestorable argument drop rows for good instead of keeping them
            // restorable.
            m_forDecorations = forDecorations;
        }


        #endregion

        #region Disposal

        public override void Dispose()
        {
            // The base class is disposed first, then the rotation collection that only this class
            // owns.
            base.Dispose();

			ReleaseResources();

			GC.SuppressFinalize(this);
		}

		#endregion

        #region IPointDrawingObjectTableModule Interface Implementation

        public virtual GeometryPoint GetCoordinateAt(int id)
        {
            // An unknown ID gives the origin instead of an error.
            if (GetIndexForID(id) == -1)
            {
                return new GeometryPoint(0.0, 0.0);
            }

            return CoordinateCollection[GetIndexForID(id)];
        }
 
        public virtual DrawingColor GetColorAt(int id)
        {
            // Looks the row up straight through IDToIndexMap, with no fallback value for an
            // unknown ID.
            return ColorCollection[IDToIndexMap[id]];
        }

        public virtual double GetRotationAt(int id)
        {
            if (GetIndexForID(id) == -1)
            {
                return 0.0;
            }

            return RotationCollection[GetIndexForID(id)];
        }

        public virtual void SetCoordinateAt(int id, GeometryPoint newVal)
        {
            // Finds the row and updates it; otherwise appends a new row whose other columns get
            // defaults: black, length 1, active, rotation 0, scale (1,1), not selected, group 0.
            if (IDToIndexMap.ContainsKey(id))
            {
                CoordinateCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                // IDCollection.Add returns the new row's index, which is then used as the map
                // entry once every column has grown by one.
                int index = IDCollection.Add(id);

                CoordinateCollection.Add(newVal);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                RotationCollection.Add(0.0);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, index);
            }
        }

        public virtual void SetCoordinatesAt(int[] ids, GeometryPoint[] newVals)
        {
            // Pairs IDs and values up to the shorter array, so 3 IDs with 2 points sets only the
            // first two.
            int minLength = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < minLength; i++)
            {
                SetCoordinateAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllCoordinatesTo(GeometryPoint newVal)
        {
            int count = CoordinateCollection.Count;
            // Refills the column with as many copies as it held before, so the row count stays
            // equal across columns; an empty table stays empty.
            if (count > 0)
            {
                CoordinateCollection.Clear();
                CoordinateCollection.AddRange(newVal, count);
            }
        }

        public virtual void SetColorAt(int id, DrawingColor newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                ColorCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                // New rows made here start at GeometryPoint.Empty rather than at the origin.
                int index = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(newVal);
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                RotationCollection.Add(0.0);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, index);
            }
        }

        public virtual void SetColorsAt(int[] ids, DrawingColor[] newVals)
        {
            int minLength = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < minLength; i++)
            {
                SetColorAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllColorsTo(DrawingColor newVal)
        {
            int count = ColorCollection.Count;
            if (count > 0)
            {
                ColorCollection.Clear();
                ColorCollection.AddRange(newVal, count);
            }
        }

        public virtual void SetRotationAt(int id, double newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                RotationCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                int index = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                RotationCollection.Add(newVal);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, index);
            }
        }

        public virtual void SetRotationsAt(int[] ids, double[] newVals)
        {
            int minLength = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < minLength; i++)
            {
                SetRotationAt(ids[i], newVals[i]);
            }
        }

        public virtual void SetAllRotationsTo(double newVal)
        {
            int count = RotationCollection.Count;
            if (count > 0)
            {
                RotationCollection.Clear();
                RotationCollection.AddRange(newVal, count);
            }
        }

        public override void SetScaleAt(int id, GeometryPoint newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                ScaleCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                int index = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(true);
                RotationCollection.Add(0.0);
                ScaleCollection.Add(newVal);
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, index);
            }
        }

        public override void SetScalesAt(int[] ids, GeometryPoint[] newVals)
        {
            int minLength = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < minLength; i++)
            {
                SetScaleAt(ids[i], newVals[i]);
            }
        }

        public override void SetAllScalesTo(GeometryPoint newVal)
        {
            int count = ScaleCollection.Count;
            if (count > 0)
            {
                ScaleCollection.Clear();
                ScaleCollection.AddRange(newVal, count);
            }
        }

        /// <summary>
        /// Only existing rows are changed: an unknown ID creates no row here.
        /// </summary>
        public override void SetIndexGroupAt(int id, IndexGroup newVal)
        {
			if (IDToIndexMap.ContainsKey(id))
			{
                // The group is stored as a byte in the index-group column.
                IndexGroupCollection[IDToIndexMap[id]] = (byte) newVal;
			}
		}

		public override void SetIsActiveAt(int id, bool newVal)
        {
            // Same pattern as the other setters: the new row takes the given active flag and
            // defaults elsewhere.
            if (IDToIndexMap.ContainsKey(id))
            {
                IsActiveCollection[IDToIndexMap[id]] = newVal;
            }
            else if (!IsIDRestorable(id))
            {
                int index = IDCollection.Add(id);

                CoordinateCollection.Add(GeometryPoint.Empty);
                ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
                LengthCollection.Add(1);
                IsActiveCollection.Add(newVal);
                RotationCollection.Add(0.0);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add(0);
                IndexGroupCollection.Add(0);

                IDToIndexMap.Add(id, index);
            }
        }

        /// <summary>
        /// Hands out the address of the rotation data and the row count, taken from the length
        /// column that stays the same size.
        /// </summary>
        public virtual int GetSymbolDrawingPointers(out IntPtr rotations)
        {
            rotations = RotationCollection.GetPointer();

            return LengthCollection.Count;
        }

        #endregion

        #region IDrawingObjectTableModule Interface Implementation

        public override void RemoveAllDrawingObjects()
        {
            base.RemoveAllDrawingObjects();

            // The base class clears its own columns; the rotation column has to be cleared here to
            // stay the same length.
            RotationCollection.Clear();
        }

        public override void RemoveDrawingObject(int id)
		{
			// Decoration tables remove for good; other tables keep removed rows restorable.
			RemoveDrawingObject(id, !m_forDecorations);
		}

		public override void RemoveDrawingObject(int id, bool makeRestorable)
        {
            // Removing an ID that is not in the table does nothing.
            if (!IDToIndexMap.ContainsKey(id))
            {
                return;
            }

            int index = IDToIndexMap[id];

            IDToIndexMap.Remove(id);
            IDCollection.RemoveAt(index);

            // Values are copied into the restore maps before RemoveAt, while the index still
            // points at this row; selection and index group are not saved, and restoring resets
            // them to 0.
            if (makeRestorable)
            {
                IDToCoordinateMap[id] = CoordinateCollection[index];
                IDToColorMap[id] = ColorCollection[index];
                IDToLengthMap[id] = LengthCollection[index];
                IDToIsActiveMap[id] = IsActiveCollection[index];
                IDToScaleMap[id] = ScaleCollection[index];
                IDToRotationMap[id] = RotationCollection[index];
            }

            CoordinateCollection.RemoveAt(index);
            ColorCollection.RemoveAt(index);
            LengthCollection.RemoveAt(index);
            IsActiveCollection.RemoveAt(index);
            ScaleCollection.RemoveAt(index);
            RotationCollection.RemoveAt(index);
            SelectedCollection.RemoveAt(index);
            IndexGroupCollection.RemoveAt(index);

            // Rows after the removed one each moved down by one, so the base class brings the
            // ID-to-index entries back in line.
            FixUpIDToIndexMapAfterRemove();
        }

        public override void RemoveDrawingObjects(int[] ids)
		{
			RemoveDrawingObjects(ids, !m_forDecorations);
		}

		public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
        {
            if ( ids == null )
            {
                return;
            }

            // Unknown IDs are skipped, so only rows that exist are gathered.
            List<int> indexes = new List<int>(ids.Length);

            for ( int i = 0; i < ids.Length; i++ )
            {
                if (IDToIndexMap.ContainsKey(ids[i]))
                {
                    indexes.Add(IDToIndexMap[ids[i]]);
                }
            }

            // The indices are sorted ascending before being passed to every column's
            // RemoveAtIndices, so all columns drop the same rows.
            indexes.Sort();
            
            for ( int i = 0; i < indexes.Count; i++ )
            {    
                int index = indexes[i];
                int id = IDCollection[index];

                // Values are copied out before any column shrinks, while every index still names
                // its original row.
                if (makeRestorable)
                {
                    IDToCoordinateMap[id] = CoordinateCollection[index];
                    IDToColorMap[id] = ColorCollection[index];
                    IDToLengthMap[id] = LengthCollection[index];
                    IDToIsActiveMap[id] = IsActiveCollection[index];
                    IDToScaleMap[id] = ScaleCollection[index];
                    IDToRotationMap[id] = RotationCollection[index];
                }
            }

            int[] indexArray = indexes.ToArray();
            IDCollection.RemoveAtIndices(indexArray, true);
            CoordinateCollection.RemoveAtIndices(indexArray, true);
            ColorCollection.RemoveAtIndices(indexArray, true);
            LengthCollection.RemoveAtIndices(indexArray, true);
            IsActiveCollection.RemoveAtIndices(indexArray, true);
            ScaleCollection.RemoveAtIndices(indexArray, true);
            RotationCollection.RemoveAtIndices(indexArray, true);
            SelectedCollection.RemoveAtIndices(indexArray, true);
            IndexGroupCollection.RemoveAtIndices(indexArray, true);

            // The map is rebuilt from the remaining IDs: with IDs 10, 20, 30, 40 and rows 1 and 3
            // removed, 10 maps to 0 and 30 to 1.
            IDToIndexMap.Clear();

            for (int i = 0; i < IDCollection.Count; i++)
            {
                IDToIndexMap.Add(IDCollection[i], i);
            }
        }
        public override void RestoreDrawingObject(int id)
        {
            // An ID already in the table is left as it is.
            if (IDToIndexMap.ContainsKey(id))
            {
                return;
            }

            // The restored row is appended at the end, so its index can differ from the one it had
            // before removal.
            int index = IDCollection.Add(id);

            IDToIndexMap.Add(id, index);
            
            // Each saved value is moved back into its column and dropped from its restore map, so
            // one ID can be restored only once per removal.
            CoordinateCollection.Add((GeometryPoint)IDToCoordinateMap[id]);
            IDToCoordinateMap.Remove(id);

            ColorCollection.Add((DrawingColor)IDToColorMap[id]);
            IDToColorMap.Remove(id);

            LengthCollection.Add((int)IDToLengthMap[id]);
            IDToLengthMap.Remove(id);

            IsActiveCollection.Add((bool)IDToIsActiveMap[id]);
            IDToIsActiveMap.Remove(id);

            ScaleCollection.Add((GeometryPoint)IDToScaleMap[id]);
            IDToScaleMap.Remove(id);

            RotationCollection.Add((double)IDToRotationMap[id]);
            IDToRotationMap.Remove(id);

            // Selection and index group were not saved on removal, so they start at 0 again.
            SelectedCollection.Add(0);

            IndexGroupCollection.Add(0);
        }

        public override void ClearRestorableDrawingObjectData()
        {
            base.ClearRestorableDrawingObjectData();

            // The base class clears its own restore maps; the rotation map is cleared here.
            IDToRotationMap.Clear();
        }

        #endregion

        #region StorageContainerSupport Implementation

        public override void Write( IStorageWriteStream astream )
        {
            // Base data comes first, so Read must read the base before the rotations.
            base.Write( astream );

            IStorageBinaryWriteStream bin = astream as IStorageBinaryWriteStream;

            double[] rotations = m_rotationCollection.ToArray();

            // The rotation count goes before the values, and Read uses it to size the column.
            bin.Write( rotations.Length );

            for ( int i = 0; i < rotations.Length; i++ )
            {
                bin.Write( rotations[i] );
            }
        }

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            base.Read(astream, aiVersion);

            IStorageBinaryReadStream bin = astream as IStorageBinaryReadStream;

            // Rotations are read from the stream from version 9, or from version 5 for decoration
            // tables; the delegate reads one double per row.
            if (aiVersion >= 9 || ( m_forDecorations && aiVersion >= 5 ) ) //version 9 of drawing decorations
            {
                int length = bin.ReadInt();

                m_rotationCollection = new GenericMemoryCollection<double>(length, delegate()
                                                                                    { return bin.ReadDouble(); });
            }
            else
            {
                // Older data holds no rotations, so each ID the base read gets 0.0: with four IDs
                // at version 7, the column becomes four zeros.
                int count = this.IDCollection.Count;
                double[] rotations = new double[count];
                for ( int i = 0; i < count; ++i )
                {
                    rotations[i] = 0.0;
                }

                m_rotationCollection = new GenericMemoryCollection<double>(count);
                m_rotationCollection.AddRange(rotations);
            }

            //If the file is older than version 15, we need to read in some junk that is discarded.

            if (aiVersion < 15)
            {
                // Data from version 9 up to 14, or from version 5 up to 14 for decorations, holds
                // a count and then pairs of doubles after the rotations, which are read only to
                // move the stream past them.
                if (aiVersion >= 9 || (m_forDecorations && aiVersion >= 5)) //version 9 of drawing decorations and all normal version 15s
                {
                    int length = bin.ReadInt();

                    var temp = new GeometryPoint[length];

                    for (var i = 0; i < length; i++)
                    {
                        temp[i] = new GeometryPoint(bin.ReadDouble(), bin.ReadDouble());
                    }
                }
            }
        }

        #endregion

        #region Other Methods

        public virtual void SetTo(int[] ids, GeometryPoint[] points, DrawingColor[] colors, int[] lengths, 
                                  bool[] isActives, double[] rotations, GeometryPoint[] scales)
        {
            // A null ID array leaves the table as it is.
            if ( ids == null )
            {
                return;
            }

            // The table is emptied first so that the new rows start at index 0, which the map loop
            // at the end relies on.
            if (IDCollection.Count > 0)
            {
                RemoveAllDrawingObjects();
            }

            int arrayLength = ids.Length;

            // The given arrays are added as they are, so any non-null array must be as long as ids
            // to keep the columns parallel.
            IDCollection.AddRange(ids);

            if ( points != null )
            {
                CoordinateCollection.AddRange(points);
            }
            else
            {
                // A null array is replaced by defaults, one for each ID: empty points, black,
                // length 1, active, rotation 0, scale (1,1).
                CoordinateCollection.AddRange(GeometryPoint.Empty, arrayLength);
            }

            if ( colors != null )
            {
                ColorCollection.AddRange(colors);
            }
            else
            {
                ColorCollection.AddRange(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black), arrayLength);
            }

            if ( lengths != null )
            {
                LengthCollection.AddRange(lengths);
            }
            else
            {
                LengthCollection.AddRange(1, arrayLength);
            }

            if ( isActives != null )
            {
                IsActiveCollection.AddRange(isActives);
            }
            else
            {
                IsActiveCollection.AddRange(true, arrayLength);
            }

            if ( rotations != null )
            {
                RotationCollection.AddRange(rotations);
            }
            else
            {
                RotationCollection.AddRange(0.0, arrayLength);
            }

            if ( scales != null )
            {
                ScaleCollection.AddRange(scales);
            }
            else
            {
                ScaleCollection.AddRange(new GeometryPoint(1.0, 1.0), arrayLength);
            }

            // Selection and index group are always reset to 0 for the whole new set.
            SelectedCollection.AddRange(0, arrayLength);

            IndexGroupCollection.AddRange(0, arrayLength);

            // Each ID maps to its position in ids, matching the rows just added.
            for ( int i = 0; i < arrayLength; i++ )
            {
                IDToIndexMap.Add( ids[i], i );
            }
        }

        #endregion

        #region Non-Exposed Properties

        protected GenericMemoryCollection<double> RotationCollection
        {
            get
            {
                return m_rotationCollection;
            }
        }

        protected IHmIDToDoubleDictionary IDToRotationMap
        {
            get
            {
                return m_idToRotationMap;
            }
        }

        #endregion

        #region Members for DrawingDecorationsModule

        bool m_forDecorations;

        #endregion

        #region Helper Methods

        private void ReleaseResources()
        {
            // Only the rotation collection is released here; the restore map is left to the
            // garbage collector.
            m_rotationCollection.Dispose();
        }

        #endregion
    }
}
