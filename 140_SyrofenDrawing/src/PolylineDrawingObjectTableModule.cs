using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Domain;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{

    //////////////////////////////////////////////////////////////////////////
    // Class:  PolylineDrawingObjectTableModule
    //
    /// <summary>
    /// A polyline drawing object table.
    /// </summary>
    //////////////////////////////////////////////////////////////////////////
    internal class PolylineDrawingObjectTableModule : DrawingObjectTableModuleBase, 
                                                    IPolylineDrawingObjectTableModule
    {

        private IList<int> m_relativeIndexList;
        #region Construction and Destruction

        //////////////////////////////////////////////////////////////////////////
        // Constructor:  PolylineDrawingObjectTableModule
        //
        /// <summary> Initializes a new instance of the <see cref="PolylineDrawingObjectTableModule"/> class.
        /// </summary>
        public PolylineDrawingObjectTableModule()
        {
            // Initialize private data.
            //
            m_relativeIndexList = null;
        } // PolylineDrawingObjectTableModule()


        //////////////////////////////////////////////////////////////////////////
        // Destructor:  ~PolylineDrawingObjectTableModule
        //
        /// <summary> Finalizes an instance of the 
        /// <see cref="PolylineDrawingObjectTableModule"/> class.
        /// </summary>
        ~PolylineDrawingObjectTableModule()
        {
            ReleaseResources();
        } // ~PolylineDrawingObjectTableModule()


        //////////////////////////////////////////////////////////////////////////
        // Method:  Dispose
        //
        /// <summary> Releases the resources used by the 
        /// <see cref="PolylineDrawingObjectTableModule"/> class.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            ReleaseResources();
            GC.SuppressFinalize(this);
        } // Dispose()


        #endregion // Construction and Destruction


        #region Properties
        private IList<int> RelativeIndexList
        {
            get
            {
                if (null == m_relativeIndexList)
                {
                    if (null != LengthCollection && 0 < LengthCollection.Count)
                    {
                        m_relativeIndexList = new List<int>(LengthCollection.Count);
                    }
                    else
                    {
                        m_relativeIndexList = new List<int>();
                    }
                }

                return m_relativeIndexList;
            }
        }
        #endregion // Properties


        #region Methods

        //////////////////////////////////////////////////////////////////////////
        // Method:  GetCoordinatesAt
        //
        /// <summary> 
        /// Returns an array of polyline coordinates at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <returns> An array of coordinates; <see langref="null"/> if
        ///     no such record exists.</returns>
        public GeometryPoint[] GetCoordinatesAt(int id)
        {
            if (!(IDToIndexMap.ContainsKey(id)))
            {
                return null;
            }

            int i = IDToIndexMap[id];
            int length = LengthCollection[i];
            int relativeIndex = RelativeIndexList[i];

            GeometryPoint[] polylineCoords = new GeometryPoint[length];
            for (int j = 0; j < length; j++)
            {
                polylineCoords[j] = CoordinateCollection[relativeIndex + j];
            }

            return polylineCoords;
        } // GetCoordinatesAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  GetColorsAt
        //
        /// <summary> 
        /// Returns an array of polyline colors at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <returns> An array of colors; <see langref="null"/> if no such
        ///     record exists.</returns>
        public DrawingColor[] GetColorsAt(int id)
        {
            if (!(IDToIndexMap.ContainsKey(id)))
            {
                return null;
            }

            int i = IDToIndexMap[id];
            int length = LengthCollection[i];
            int relativeIndex = RelativeIndexList[i];

            DrawingColor[] polylineColors = new DrawingColor[length];
            for (int j = 0; j < length; j++)
            {
                polylineColors[j] = ColorCollection[relativeIndex + j];
            }

            return polylineColors;
        } // GetColorsAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetCoordinatesAt
        //
        /// <summary> Sets the coordinates at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <param name="newVal">An array of colors. </param>
        public void SetCoordinatesAt(int id, GeometryPoint[] newVal)
        {
            if (null == newVal)
            {
                return;
            }

            Debug.Assert(null != newVal);
            if (IDToIndexMap.ContainsKey(id))
            {
                //
                // Existing vertices.
                //
                int oldIndex = IDToIndexMap[id];
                int oldLength = LengthCollection[oldIndex];
                int newLength = newVal.Length;
                int oldRelativeIndex = RelativeIndexList[oldIndex];

                int i;

                if (oldLength == newLength)
                {
                    //
                    // Simple vertex replacement.
                    //
                    for (i = 0; i < newLength; i++)
                    {
                        CoordinateCollection[oldRelativeIndex + i] = newVal[i];
                    }
                }
                else
                {
                    //
                    // The old array is a different size from the new array.
                    //

                    // Cache off old attributes.
                    DrawingColor[] oldColors = GetColorsAt(id);

                    // Remove the old attributes.
                    for (i = 0; i < oldLength; i++)
                    {
                        CoordinateCollection.RemoveAt(oldRelativeIndex);
                        ColorCollection.RemoveAt(oldRelativeIndex);
                    }
                    IDCollection.RemoveAt(oldIndex);
                    IDToIndexMap.Remove(id);
                    LengthCollection.RemoveAt(oldIndex);
                    bool oldIsActive = IsActiveCollection[oldIndex];
                    IsActiveCollection.RemoveAt(oldIndex);
                    GeometryPoint oldScale = ScaleCollection[oldIndex];
                    ScaleCollection.RemoveAt(oldIndex);
                    DrawingSelectionType oldSelect = (DrawingSelectionType)
                        SelectedCollection[oldIndex];
                    SelectedCollection.RemoveAt(oldIndex);
                    byte oldIndexGroup = IndexGroupCollection[oldIndex];
                    IndexGroupCollection.RemoveAt(oldIndex);

                    // Add the new data.
                    for (i = 0; i < newLength; i++)
                    {
                        CoordinateCollection.Add(newVal[i]);
                        ColorCollection.Add(oldColors.Length > 0 ? oldColors[(i < oldColors.Length) ? 
                                                            i : 
                                                            (oldColors.Length - 1)] :
                                            ColorLibrary.ToDrawingColor(Color.Black));
                    }
                    int newIndex = LengthCollection.Add(newLength);
                    IsActiveCollection.Add(oldIsActive);
                    ScaleCollection.Add(oldScale);
                    SelectedCollection.Add((byte)(oldSelect));
                    IndexGroupCollection.Add(oldIndexGroup);
                    IDCollection.Add(id);

                    // Gracefully restore the listing order.
                    SortedList newOrder = new SortedList();
                    foreach (KeyValuePair<int, int> kvp in IDToIndexMap)
                    {
                        if (kvp.Value > oldIndex && kvp.Value <= newIndex)
                        {
                            newOrder.Add(kvp.Value, kvp.Key);
                        }
                    }

                    ArrayList idsToShift = new ArrayList(newOrder.Values);
                    for (i = 0; i < idsToShift.Count; i++)
                    {
                        int shifting = IDToIndexMap[(int)idsToShift[i]];
                        IDToIndexMap[(int)idsToShift[i]] = shifting - 1;
                        RelativeIndexList[shifting] = RelativeIndexList[shifting - 1] + 
                                                        LengthCollection[shifting - 1];
                    }
                    IDToIndexMap.Add(id, newIndex);

                    OnDrawingObjectMoved(new DrawingObjectMovedEventArgs(id, oldIndex, 
                                                                        newIndex));
                }
            }
            else if ( ! IsIDRestorable(id) )
            {
                //
                // New polyline.
                //
                int numberToAdd = newVal.Length;
                int newIndex = IDCollection.Add(id);

                for (int i = 0; i < numberToAdd; i++)
                {
                    CoordinateCollection.Add(newVal[i]);
                    ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                }

                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add((byte)(DrawingSelectionType.None));
                IndexGroupCollection.Add((byte)(IndexGroup.Start));
                IDToIndexMap.Add(id, newIndex);
                RelativeIndexList.Add((0 < newIndex ) ?
                                        RelativeIndexList[newIndex - 1] + 
                                            LengthCollection[newIndex - 1] :
                                        0);
            }
        } // SetCoordinatesAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetAllCoordinatesTo
        //
        /// <summary> Sets the entire coordinate array to <paramref name="newVal"/>.
        /// </summary>
        /// <param name="newVal">The new coordinate.</param>
        public virtual void SetAllCoordinatesTo(GeometryPoint newVal)
        {
            int count = CoordinateCollection.Count;
            if (0 < count)
            {
                CoordinateCollection.Clear();
                CoordinateCollection.AddRange(newVal, count);
            }
        } // SetAllCoordinatesTo()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetColorsAt
        //
        /// <summary> Sets the colors at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <param name="newVal">The new colors. </param>
        public void SetColorsAt(int id, DrawingColor[] newVal)
        {
            if (null == newVal)
            {
                return;
            }

            Debug.Assert(null != newVal);
            if (IDToIndexMap.ContainsKey(id))
            {
                //
                // Existing object.
                //
                int index = IDToIndexMap[id];
                int length = LengthCollection[index];
                int newLength = newVal.Length;
                int relativeIndex = RelativeIndexList[index];

                if (length == newLength)
                {
                    //
                    // The collections are the same length.
                    //

                    // Simple attribute replacement
                    //
                    for (int i = 0; i < newLength; i++)
                    {
                        ColorCollection[relativeIndex + i] = newVal[i];
                    }
                }
                else
                {
                    //
                    // The collections are not the same length, so just overwrite
                    // the first few elements.
                    //
                    for (int i = 0; i < length; i++)
                    {
                        if (i < newLength)
                        {
                            ColorCollection[relativeIndex + i] = newVal[i];
                        }
                        else
                        {
                            ColorCollection[relativeIndex + i] = 
                                newVal[newLength - 1];
                        }
                    }
                }
            }
            else if ( ! IsIDRestorable(id) )
            {
                //
                // New polyline.
                //
                int numberToAdd = newVal.Length;
                int newIndex = IDCollection.Add(id);

                for (int i = 0; i < numberToAdd; i++)
                {
                    CoordinateCollection.Add(GeometryPoint.Empty);
                    ColorCollection.Add(newVal[i]);
                }

                LengthCollection.Add(newVal.Length);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(new GeometryPoint(1.0, 1.0));
                SelectedCollection.Add((byte)(DrawingSelectionType.None));
                IndexGroupCollection.Add((byte)(IndexGroup.Start));
                IDToIndexMap.Add(id, newIndex);
                RelativeIndexList.Add((0 < newIndex) ? 
                                        RelativeIndexList[newIndex - 1] +
                                            LengthCollection[newIndex - 1] :
                                        0);
            }
        } // SetColorsAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetAllColorsTo
        //
        /// <summary> Sets the entire color array to <paramref name="newVal"/>.
        /// </summary>
        /// <param name="newVal">The new color.</param>
        public virtual void SetAllColorsTo(DrawingColor newVal)
        {
            int count = ColorCollection.Count;
            if (0 < count)
            {
                ColorCollection.Clear();
                ColorCollection.AddRange(newVal, count);
            }
        } // SetAllColorsTo()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetScaleAt
        //
        /// <summary> Sets the scale at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <param name="newVal">The new scale. </param>
        public override void SetScaleAt(int id, GeometryPoint newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int index = IDToIndexMap[id];
                ScaleCollection[index] = newVal;
            }
            else if ( ! IsIDRestorable(id) )
            {
                //
                // New polyline.
                //
                int newIndex = IDCollection.Add(id);

                for (int i = 0; i < 2; i++)
                {
                    CoordinateCollection.Add(GeometryPoint.Empty);
                    ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.Black));
                }

                LengthCollection.Add(2);
                IsActiveCollection.Add(true);
                ScaleCollection.Add(newVal);
                SelectedCollection.Add((byte)(DrawingSelectionType.None));
                IndexGroupCollection.Add((byte)(IndexGroup.Start));
                IDToIndexMap.Add(id, newIndex);
                RelativeIndexList.Add(0 < newIndex ?
                                        RelativeIndexList[newIndex - 1] +
                                            LengthCollection[newIndex - 1] :
                                        0);
            }
        } // SetScaleAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetScalesAt
        //
        /// <summary> Sets the scales at <paramref name="ids"/>.
        /// </summary>
        /// <param name="ids">The IDs of the polylne records. </param>
        /// <param name="newVals">The new scales. </param>
        public override void SetScalesAt(int[] ids, GeometryPoint[] newVals)
        {
            int count = Math.Min(ids.Length, newVals.Length);
            for (int i = 0; i < count; i++)
            {
                SetScaleAt(ids[i], newVals[i]);
            }
        } // SetScalesAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetAllScalesTo
        //
        /// <summary> Sets the entire scale array to <paramref name="newVal"/>.
        /// </summary>
        /// <param name="newVal">The new scale.</param>
        public override void SetAllScalesTo(GeometryPoint newVal)
        {
            int count = ScaleCollection.Count;
            if (0 < count)
            {
                ScaleCollection.Clear();
                ScaleCollection.AddRange(newVal, count);
            }
        } // SetAllScalesTo()


        //////////////////////////////////////////////////////////////////////////
        // Method:  SetIndexGroupAt
        //
        /// <summary> Sets the index group at <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <param name="newVal">The new index group. </param>
        public override void SetIndexGroupAt(int id, IndexGroup newVal)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                int index = IDToIndexMap[id];
                IndexGroupCollection[index] = (byte)(newVal);
            }
        } // SetIndexGroupAt()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveDrawingObject
        //
        /// <summary> Removes the drawing object given by <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        public override void RemoveDrawingObject(int id)
        {
            RemoveDrawingObject(id, true);
        } // RemoveDrawingObject()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveDrawingObject
        //
        /// <summary> Removes the drawing object given by <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        /// <param name="makeRestorable">if set to <see langref="true"/>, the 
        ///     record is made restorable.</param>
        public override void RemoveDrawingObject(int id, bool makeRestorable)
        {
            if ( ! IDToIndexMap.ContainsKey(id) )
            {
                return;
            }

            int i = IDToIndexMap[id];
            int relativeIndex = RelativeIndexList[i];
            int length = LengthCollection[i];

            IDToIndexMap.Remove(id);
            IDCollection.RemoveAt(i);

            GeometryPoint[] coordinates = new GeometryPoint[length];
            DrawingColor[] colors = new DrawingColor[length];
            for (int j = 0; j < length; j++)
            {
                coordinates[j] = CoordinateCollection[relativeIndex];
                CoordinateCollection.RemoveAt(relativeIndex);
                colors[j] = ColorCollection[relativeIndex];
                ColorCollection.RemoveAt(relativeIndex);
            }

            if (makeRestorable)
            {
                IDToCoordinateMap[id] = coordinates;
                IDToColorMap[id] = colors;
                IDToLengthMap[id] = length;
                IDToIsActiveMap[id] = IsActiveCollection[i];
                IDToScaleMap[id] = ScaleCollection[i];
            }

            LengthCollection.RemoveAt(i);
            IsActiveCollection.RemoveAt(i);
            ScaleCollection.RemoveAt(i);
            SelectedCollection.RemoveAt(i);
            IndexGroupCollection.RemoveAt(i);

            FixUpIDToIndexMapAfterRemove();
            RelativeIndexList.Clear();
            RebuildRelativeIndexMap();
        } // RemoveDrawingObject()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveDrawingObjects
        //
        /// <summary> Removes the drawing objects given by <paramref name="ids"/>.
        /// </summary>
        /// <param name="ids">The IDs of the polylne records. </param>
        public override void RemoveDrawingObjects(int[] ids)
        {
            RemoveDrawingObjects(ids, true);
        } // RemoveDrawingObjects()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveDrawingObjects
        //
        /// <summary> Removes the drawing objects given by <paramref name="ids"/>.
        /// </summary>
        /// <param name="ids">The IDs of the polylne records. </param>
        /// <param name="makeRestorable">if set to <see langref="true"/>, the 
        ///     records are made restorable.</param>
        public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
        {
            if (null == ids)
            {
                return;
            }

            // Determine residency.
            //
            List<int> indices = new List<int>(ids.Length);
            for (int i = 0; i < ids.Length; i++)
            {
                if (IDToIndexMap.ContainsKey(ids[i]))
                {
                    indices.Add(IDToIndexMap[ids[i]]);
                }
            }
            indices.Sort();

            // Pull through and remove records, gathering required values for
            // collections while enumerating.
            //
            List<int> relativeIndices = new List<int>();
            for (int i = 0; i < indices.Count; i++)
            {
                int index = indices[i];
                int id = IDCollection[index];
                int relativeIndex = RelativeIndexList[index];
                int length = LengthCollection[index];

                GeometryPoint[] coordinates = new GeometryPoint[length];
                DrawingColor[] colors = new DrawingColor[length];
                for (int j = 0; j < length; j++)
                {
                    coordinates[j] = CoordinateCollection[relativeIndex + j];
                    colors[j] = ColorCollection[relativeIndex + j];
                    relativeIndices.Add(relativeIndex + j);
                }

                if (makeRestorable)
                {
                    IDToCoordinateMap[id] = coordinates;
                    IDToColorMap[id] = colors;
                    IDToLengthMap[id] = length;
                    IDToIsActiveMap[id] = IsActiveCollection[index];
                    IDToScaleMap[id] = ScaleCollection[index];
                }
            }

            // Remove collection data, reorganize Id to index collection.
            //
            int[] indicesArray = indices.ToArray();
            int[] relativeIndicesArray = relativeIndices.ToArray();

            IDCollection.RemoveAtIndices(indicesArray, true);

            CoordinateCollection.RemoveAtIndices(relativeIndicesArray, true);
            ColorCollection.RemoveAtIndices(relativeIndicesArray, true);

            LengthCollection.RemoveAtIndices(indicesArray, true);
            IsActiveCollection.RemoveAtIndices(indicesArray, true);
            ScaleCollection.RemoveAtIndices(indicesArray, true);
            SelectedCollection.RemoveAtIndices(indicesArray, true);
            IndexGroupCollection.RemoveAtIndices(indicesArray, true);

            IDToIndexMap.Clear();
            for (int i = 0; i < IDCollection.Count; i++)
            {
                IDToIndexMap.Add(IDCollection[i], i);
            }

            RelativeIndexList.Clear();
            RebuildRelativeIndexMap();
        } // RemoveDrawingObjects()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RemoveAllDrawingObjects
        //
        /// <summary> Removes all drawing objects in the module.
        /// </summary>
        public override void RemoveAllDrawingObjects()
        {
            base.RemoveAllDrawingObjects();
            RelativeIndexList.Clear();
        } // RemoveAllDrawingObjects()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RestoreDrawingObject
        //
        /// <summary> Restores a drawing object previously on the table.
        /// </summary>
        /// <param name="id">The ID of the polylne record. </param>
        public override void RestoreDrawingObject(int id)
        {
            if (IDToIndexMap.ContainsKey(id))
            {
                return;
            }

            int index = IDCollection.Add(id);
            IDToIndexMap.Add(id, index);

            GeometryPoint[] coordinates = (GeometryPoint[])IDToCoordinateMap[id];
            DrawingColor[] colors = (DrawingColor[])IDToColorMap[id];
            for (int j = 0; j < coordinates.Length; j++)
            {
                CoordinateCollection.Add(coordinates[j]);
                ColorCollection.Add(colors[j]);
            }
            IDToCoordinateMap.Remove(id);
            IDToColorMap.Remove(id);

            int length = (int)IDToLengthMap[id];
            LengthCollection.Add(length);
            IDToLengthMap.Remove(id);

            IsActiveCollection.Add((bool)IDToIsActiveMap[id]);
            IDToIsActiveMap.Remove(id);

            ScaleCollection.Add((GeometryPoint)IDToScaleMap[id]);
            IDToScaleMap.Remove(id);

            SelectedCollection.Add((byte)(DrawingSelectionType.None));
            IndexGroupCollection.Add((byte)(IndexGroup.Start));
            RelativeIndexList.Add((0 < index) ?
                                    RelativeIndexList[index - 1] +
                                        LengthCollection[index - 1] :
                                    0);
        } //  RestoreDrawingObject()
        

        //////////////////////////////////////////////////////////////////////////
        // Method:  SetTo
        //
        /// <summary> Sets the module to the given values.
        /// </summary>
        /// <param name="ids">The IDs of the polylne records. </param>
        /// <param name="points">The points of the polylnes. </param>
        /// <param name="colors">The colors of the polylnes. </param>
        /// <param name="lengths">The lengths of the polylnes. </param>
        /// <param name="isActives">The is-active values of the polylnes. </param>
        /// <param name="scales">The scales of the polylnes. </param>
        public virtual void SetTo(int[] ids, 
                                    GeometryPoint[] points, 
                                    DrawingColor[] colors, 
                                    int[] lengths, 
                                    bool[] isActives, 
                                    GeometryPoint[] scales)
        {
            if (null == ids)
            {
                return;
            }

            // Clear the table prior to loading.
            //
            if (0 < IDCollection.Count)
            {
                RemoveAllDrawingObjects();
            }

            // Determine how big these arrays should be.
            //
            int arrayLength;
            if (null != points)
            {
                arrayLength = points.Length;
            }
            else if (null != colors)
            {
                arrayLength = colors.Length;
            }
            else if (null != lengths)
            {
                arrayLength = 0;
                for (int i = 0; i < lengths.Length; i++)
                {
                    arrayLength += lengths[i];
                }
            }
            else
            {
                // If we got this far, these arrays are a set of nested lists, so 
                // their resultant count is always the length of ids.
                //
                arrayLength = ids.Length;
            }
            int recordCount = ids.Length;

            //
            // Set/Add IDs.
            //
            IDCollection.AddRange(ids);

            // Set/Add points.
            //
            if (null != points)
            {
                CoordinateCollection.AddRange(points);
            }
            else
            {
                CoordinateCollection.AddRange(GeometryPoint.Empty, arrayLength);
            }

            // Set/Add colors.
            //
            if (null != colors)
            {
                ColorCollection.AddRange(colors);
            }
            else
            {
                ColorCollection.AddRange(ColorLibrary.ToDrawingColor(Color.Black),
                                            arrayLength);
            }

            // Set/Add lengths.
            //
            if (null != lengths)
            {
                LengthCollection.AddRange(lengths);
            }
            else
            {
                LengthCollection.AddRange(1, recordCount);
            }

            // Set/Add is-actives.
            //
            if (null != isActives)
            {
                IsActiveCollection.AddRange(isActives);
            }
            else
            {
                IsActiveCollection.AddRange(true, recordCount);
            }

            // Set/Add scales.
            //
            if (null != scales)
            {
                ScaleCollection.AddRange(scales);
            }
            else
            {
                ScaleCollection.AddRange(new GeometryPoint(1.0, 1.0), recordCount);
            }

            // Select these points as unselected.
            //
            SelectedCollection.AddRange((byte)(DrawingSelectionType.None), 
                                        recordCount);

            // Select unique breaks for these points as the first item in the group.
            //
            IndexGroupCollection.AddRange((byte)(IndexGroup.Start), 
                                            recordCount);

            for (int i = 0; i < recordCount; i++)
            {
                IDToIndexMap.Add(ids[i], i);
            }

            // As a fix-up step, let's enumerate through the ids and put the 
            // relative indices in the right place.
            //
            RebuildRelativeIndexMap();
        } // SetTo()
        #endregion // Methods


        #region Persistence 

        //////////////////////////////////////////////////////////////////////////
        // Method:  Read
        //
        /// <summary> Reads the module from the specified stream.
        /// </summary>
        /// <param name="astream">The stream. </param>
        /// <param name="aiVersion">The version number. </param>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // Base knows.
            //
            base.Read(astream, aiVersion);
            RebuildRelativeIndexMap();
        } //  Read()
        #endregion // Persistence 


        #region Internal Implementation
        //////////////////////////////////////////////////////////////////////////
        // Method:  ReleaseResources
        //
        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before
        /// the <see cref="PolylineDrawingObjectTableModule"/> is reclaimed by garbage
        /// collection.
        /// </summary>
        private void ReleaseResources()
        {
        } // ReleaseResources()


        //////////////////////////////////////////////////////////////////////////
        // Method:  RebuildRelativeIndexMap
        //
        /// <summary>
        /// Rebuilds the relative index list.
        /// </summary>
        private void RebuildRelativeIndexMap()
        {
            int relativeIndex = 0;
            for (int i = 0; i < LengthCollection.Count; i++)
            {
                RelativeIndexList.Add(relativeIndex);
                relativeIndex += LengthCollection[i];
            }
        } // RebuildRelativeIndexMap()
        #endregion // Internal Implementation
    } // class PolylineDrawingObjectTableModule


} // namespace Syrofen.Drawing
