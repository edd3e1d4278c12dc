using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.DrawingStorage;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Drawing
{
	#region DrawingObjectTableModuleOld
	/// <summary>
	/// Each shape occupies one slot in every per-shape collection and four consecutive slots in the
	/// coordinate and colour collections, so shape index i owns entries i*4 to i*4+3. Every add and
	/// remove must keep all collections in step.
	/// </summary>
	internal class BorderDrawingObjectTableModule: 
	DrawingObjectTableModuleBase, 
	IBorderDrawingObjectTableModule
	{
		#region Construction, Disposal, and Finalization
		/// <summary>
		/// Constructor
		/// </summary>
		public BorderDrawingObjectTableModule()
		{
		}

		/// <summary>
		/// Finalizer
		/// </summary>
		~BorderDrawingObjectTableModule()
		{
			ReleaseResources();
		}

		/// <summary>
		/// Disposal
		/// </summary>
		public override void Dispose()
		{
			// The base class is disposed first, then this module's own resources are released, and
			// finalization is suppressed so the finalizer does not release them a second time.
			base.Dispose();
			ReleaseResources();
			System.GC.SuppressFinalize(this);
		}

		#endregion /* Construction, Disposal, and Finalization */

		#region IBorderDrawingObjectManager Members

		/// <summary>
		/// Gets the coordinates at the given drawing object index.
		/// </summary>
		public GeometryPoint[] GetCoordinatesAt(int id)
		{
			// An unknown ID gives null rather than an exception. This includes an ID that was
			// removed and is waiting to be restored.
			if(!IDToIndexMap.ContainsKey(id))
			{
				return null;
			}

			int index = IDToIndexMap[id];
			// The four corners start at index*4. For example, shape index 2 reads entries 8 to 11.
			int copyIndex = index*4;
			GeometryPoint[] toReturn = new GeometryPoint[4];

			for(int j = 0; j < 4; j++)
			{
				toReturn[j] = CoordinateCollection[copyIndex+j];
			}

			return toReturn;
		}

		/// <summary>
		/// Gets the colors at the given drawing object index.
		/// </summary>
		public DrawingColor[] GetColorsAt(int id)
		{
			if(!IDToIndexMap.ContainsKey(id))
			{
				return null;
			}

			int index = IDToIndexMap[id];
			int copyIndex = index*4;
			DrawingColor[] toReturn = new DrawingColor[4];

			for(int j = 0; j < 4; j++)
			{
				toReturn[j] = ColorCollection[copyIndex+j];
			}

			return toReturn;
		}

		/// <summary>
		/// Appends the given set of coordinates into the collection,
		/// and this drawing object will have an ID of DrawingID.
		/// </summary>
		public void SetCoordinatesAt(int id, GeometryPoint[] newVal)
		{
			// Anything other than exactly four points is ignored silently, because each shape
			// always takes four coordinate slots.
			if(newVal == null || newVal.Length != 4)
			{
				return;
			}

			if(IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				int copyIndex = index*4;

				for(int j = 0; j < 4; j++)
				{
					CoordinateCollection[copyIndex+j] = newVal[j];
				}

				return;
			}

			// A removed ID whose data is kept for restoring is not added again here. The call does
			// nothing until RestoreDrawingObject brings that ID back.
			if(!IsIDRestorable(id))
			{
				// A new shape gets black corners, scale 1,1, the active flag set, and zero for
				// both selection and group.
				int index = IDCollection.Add(id);

				for(int j = 0; j < 4; j++)
				{
					CoordinateCollection.Add(newVal[j]);
					ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
				}

				LengthCollection.Add(4);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(new GeometryPoint(1,1));
				SelectedCollection.Add(0);
				IndexGroupCollection.Add(0);

				IDToIndexMap.Add(id, index);
			}
		}

		/// <summary>
		/// Appends the given set of colors into the collection,
		/// and this drawing object will have an ID of DrawingID.
		/// </summary>
		public void SetColorsAt(int id, DrawingColor[] newVal)
		{
			if(newVal == null || newVal.Length != 4)
			{
				return;
			}

			if(IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				int copyIndex = index*4;

				for(int j = 0; j < 4; j++)
				{
					ColorCollection[copyIndex+j] = newVal[j];
				}

				return;
			}

			// The same rule as for coordinates applies: a restorable ID is left alone. A new shape
			// gets empty points for its corners.
			if(!IsIDRestorable(id))
			{
				int index = IDCollection.Add(id);

				for(int j = 0; j < 4; j++)
				{
					CoordinateCollection.Add(GeometryPoint.Empty);
					ColorCollection.Add(newVal[j]);
				}

				LengthCollection.Add(4);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(new GeometryPoint(1,1));
				SelectedCollection.Add(0);
				IndexGroupCollection.Add(0);

				IDToIndexMap.Add(id, index);
			}
		}

		/// <summary>
		/// Sets the scaling point at the given point.
		/// </summary>
		public override void SetScaleAt(int id, GeometryPoint newVal)
		{
			if(IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				ScaleCollection[index] = newVal;

				return;
			}

			// A scale set for an unknown, non-restorable ID creates a new shape that uses this
			// scale, with empty corners and black colours.
			if(!IsIDRestorable(id))
			{
				int index = IDCollection.Add(id);

				for(int j = 0; j < 4; j++)
				{
					CoordinateCollection.Add(GeometryPoint.Empty);
					ColorCollection.Add(ColorLibrary.ToDrawingColor(System.Drawing.Color.Black));
				}

				LengthCollection.Add(4);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(newVal);
				SelectedCollection.Add(0);
				IndexGroupCollection.Add(0);

				IDToIndexMap.Add(id, index);
			}
		}

		/// <summary>
		/// Sets all scale points at their respective indicies to the given points
		/// </summary>
		public override void SetScalesAt(int[] ids, GeometryPoint[] newVals)
		{
			// Only the shorter of the two arrays' lengths is used, so any extra IDs or values are
			// ignored.
			int sizeOfData = System.Math.Min(ids.Length, newVals.Length);
			for(int j = 0; j < sizeOfData; j++)
			{
				SetScaleAt(ids[j], newVals[j]);
			}
		}

		/// <summary>
		/// Sets all scales to the given point.
		/// </summary>
		public override void SetAllScalesTo(GeometryPoint newVal)
		{
			int count = ScaleCollection.Count;
			if(count > 0)
			{
				ScaleCollection.Clear();
				// The list is rebuilt with the same count, so every shape, whatever its index,
				// gets the same scale.
				ScaleCollection.AddRange(newVal, count);
			}
		}

		/// <summary>
		/// Sets the index group of the object with the given index
		/// </summary>
		public override void SetIndexGroupAt(int id, IndexGroup newVal)
		{
			if(IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				// The group is stored as a byte, so IndexGroup values must fit in a byte.
				IndexGroupCollection[index] = (byte)newVal;
			}
		}

		/// <summary>
		/// Removes the DrawingObject that has the given drawing ID.
		/// </summary>
		public override void RemoveDrawingObject(int id)
		{
			RemoveDrawingObject(id, true);
		}

		/// <summary>
		/// Removes the DrawingObject that has the given drawing ID.
		/// </summary>
		public override void RemoveDrawingObject(int id, bool makeRestorable)
		{
			if(!IDToIndexMap.ContainsKey(id))
			{
				return;
			}

			int index = IDToIndexMap[id];
			int copyIndex = index*4;
			// The entry is removed at copyIndex four times, not at copyIndex+j, because each
			// removal shifts the next corner down into that slot.
			IDToIndexMap.Remove(id);

			IDCollection.RemoveAt(index);
			GeometryPoint[] coords = new GeometryPoint[4];
			DrawingColor[] colors = new DrawingColor[4];
			for(int j = 0; j < 4; j++)
			{
				coords[j] = CoordinateCollection[copyIndex];
				CoordinateCollection.RemoveAt(copyIndex);
				colors[j] = ColorCollection[copyIndex];
				ColorCollection.RemoveAt(copyIndex);
			}

			// The active flag and scale must be read here, before their collections are shortened
			// below.
			if(makeRestorable)
			{
				IDToCoordinateMap[id] = coords;
				IDToColorMap[id] = colors;
				IDToLengthMap[id] = 4;
				IDToIsActiveMap[id] = IsActiveCollection[index];
				IDToScaleMap[id] = ScaleCollection[index];
			}

			LengthCollection.RemoveAt(index);
			IsActiveCollection.RemoveAt(index);
			ScaleCollection.RemoveAt(index);
			SelectedCollection.RemoveAt(index);
			IndexGroupCollection.RemoveAt(index);

			// Removing an entry shifts every later index down by one, so the ID-to-index map has
			// to be updated afterwards.
			FixUpIDToIndexMapAfterRemove();
		}

		/// <summary>
		/// Removes the drawing bojects with the given IDs.
		/// </summary>
		public override void RemoveDrawingObjects(int[] ids)
		{
			RemoveDrawingObjects(ids, true);
		}

		/// <summary>
		/// Removes the drawing bojects with the given IDs.
		/// </summary>
		public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
		{
			if(ids == null)
			{
				return;
			}

			List<int> indexList = new List<int>(ids.Length);

			for(int j = 0; j < ids.Length; j++)
			{
				if(IDToIndexMap.ContainsKey(ids[j]))
				{
					indexList.Add(IDToIndexMap[ids[j]]);
				}
			}

			// Indices are sorted so that the coordinate indices gathered below come out in
			// ascending order for the bulk removal. IDs that are not present are skipped.
			indexList.Sort();

			List<int> coordIndicies = new List<int>(indexList.Count*4);

			for(int j = 0; j < indexList.Count; j++)
			{
				int index = indexList[j];
				int id = IDCollection[index];
				int copyIndex = index*4;
				GeometryPoint[] coords = new GeometryPoint[4];
				DrawingColor[] colors = new DrawingColor[4];

				for(int k = 0; k < 4; k++)
				{
					coords[k] = CoordinateCollection[copyIndex+k];
					colors[k] = ColorCollection[copyIndex+k];
					coordIndicies.Add(copyIndex+k);
				}

				if(makeRestorable)
				{
					IDToCoordinateMap[id] = coords;
					IDToColorMap[id] = colors;
					IDToLengthMap[id] = 4;
					IDToIsActiveMap[id] = IsActiveCollection[index];
					IDToScaleMap[id] = ScaleCollection[index];
				}
			}

			int[] iDs = indexList.ToArray();
			int[] coordIDs = coordIndicies.ToArray();

			IDCollection.RemoveAtIndices(iDs, true);
			CoordinateCollection.RemoveAtIndices(coordIDs, true);
			ColorCollection.RemoveAtIndices(coordIDs, true);
			LengthCollection.RemoveAtIndices(iDs, true);
			IsActiveCollection.RemoveAtIndices(iDs, true);
			ScaleCollection.RemoveAtIndices(iDs, true);
			SelectedCollection.RemoveAtIndices(iDs, true);
			IndexGroupCollection.RemoveAtIndices(iDs, true);

			// After a bulk removal, the map is rebuilt from the remaining IDs in their new
			// positions.
			IDToIndexMap.Clear();
			for(int j = 0; j < IDCollection.Count; j++)
			{
				IDToIndexMap.Add(IDCollection[j], j);
			}
		}

		/// <summary>
		/// Removes all of the DrawingObjects.
		/// </summary>
		public override void RemoveAllDrawingObjects()
		{
			base.RemoveAllDrawingObjects();
		}

		/// <summary>
		/// Restores the DrawingObject from its unrestorable state to
		/// its previous state.
		/// </summary>
		public override void RestoreDrawingObject(int id)
		{
			// Restoring an ID that is already present does nothing, so a shape is never stored
			// twice.
			if(IDToIndexMap.ContainsKey(id))
			{
				return;
			}

			int index = IDCollection.Add(id);
			IDToIndexMap.Add(id, index);

			// The restore maps are cast without any check, so the ID must have been removed with
			// makeRestorable set to true.
			GeometryPoint[] coords = (GeometryPoint[])IDToCoordinateMap[id];
			DrawingColor[] colors = (DrawingColor[])IDToColorMap[id];
			for(int j = 0; j < coords.Length; j++)
			{
				CoordinateCollection.Add(coords[j]);
				ColorCollection.Add(colors[j]);
			}
			IDToCoordinateMap.Remove(id);
			IDToColorMap.Remove(id);

			LengthCollection.Add(4);
			IDToLengthMap.Remove(id);

			IsActiveCollection.Add((bool)IDToIsActiveMap[id]);
			IDToIsActiveMap.Remove(id);

			ScaleCollection.Add((GeometryPoint)IDToScaleMap[id]);
			IDToScaleMap.Remove(id);

			// The selection and group are not saved on removal, so a restored shape always comes
			// back unselected and in group 0.
			SelectedCollection.Add(0);
			IndexGroupCollection.Add(0);
		}

		#endregion /* IBorderDrawingObjectManager Members */

		#region DrawingObjectTableModuleImpl Overrides

		/// <summary>
		/// Releases the resources used by this module.
		/// </summary>
		private void ReleaseResources()
		{
		}

		#endregion /* DrawingObjectTableModuleImpl Overrides */
	}
	#endregion /* DrawingObjectTableModuleOld */
}
