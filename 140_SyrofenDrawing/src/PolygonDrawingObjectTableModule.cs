/*
 * Stores polygon drawing objects as parallel per-object columns (ID, vertex count, active flag,
 * scale, selection, index group) plus flat per-vertex coordinate and color columns, where each
 * object's vertices form one contiguous run. The relative index list holds the start of each run
 * and must stay in step with the length column. IDToIndexMap turns an ID into a row. Setters
 * either update an existing object in place or, when the ID is unknown and IsIDRestorable returns
 * false, append a new object at the end. Removal can stash an object's data in ID-keyed maps so
 * RestoreDrawingObject can append it again, and bulk changes rebuild the run starts from the
 * lengths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{
	internal class PolygonDrawingObjectTableModule : DrawingObjectTableModuleBase, IPolygonDrawingObjectTableModule
	{
		/// <summary>
		/// Start of each row's vertex run in CoordinateCollection and ColorCollection; entry i
		/// equals the sum of the lengths of rows 0 to i-1.
		/// </summary>
		private IList<int> m_relativeIndexList;

		public PolygonDrawingObjectTableModule()
		{
			m_relativeIndexList = null;
		}

		~PolygonDrawingObjectTableModule()
		{
			ReleaseResources();
		}

		#region IDispose Members

		public override void Dispose()
		{
			base.Dispose();
			ReleaseResources();
			// Stops the finalizer from running ReleaseResources a second time after Dispose.
			GC.SuppressFinalize(this);
		}

		#endregion

		#region IPolygonDrawingObjectTableModule Members

		/// <summary>
		/// Returns a new array copied from the object's run, or null when the ID has no row,
		/// including an ID removed but held for restore. With start 3 and length 4 it copies
		/// entries 3 to 6.
		/// </summary>
		public GeometryPoint[] GetCoordinatesAt(int id)
		{
			if (!IDToIndexMap.ContainsKey(id))
			{
				return null;
			}

			int index = IDToIndexMap[id];
			int length = LengthCollection[index];
			int relIndex = RelativeIndexList[index];
			GeometryPoint[] values = new GeometryPoint[length];

			for (int i = 0; i < length; i++)
			{
				values[i] = CoordinateCollection[relIndex + i];
			}

			return values;
		}

		public DrawingColor[] GetColorsAt(int id)
		{
			if (!IDToIndexMap.ContainsKey(id))
			{
				return null;
			}

			int index = IDToIndexMap[id];
			int length = LengthCollection[index];
			int relIndex = RelativeIndexList[index];
			DrawingColor[] values = new DrawingColor[length];

			for (int i = 0; i < length; i++)
			{
				values[i] = ColorCollection[relIndex + i];
			}

			return values;
		}

		/// <summary>
		/// A null array is ignored. When the vertex count is unchanged, points are overwritten in
		/// place. When it changes, the object is taken out of every column and appended as the last
		/// row, so its row number changes and later rows shift down by one.
		/// </summary>
		public void SetCoordinatesAt(int id, GeometryPoint[] newVal)
		{
			if (newVal == null)
			{
				return;
			}

			if (IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				int oldLength = LengthCollection[index];
				int newLength = newVal.Length;
				int relIndex = RelativeIndexList[index];

				if (oldLength == newLength)
				{
					for (int i = 0; i < newLength; i++)
					{
						CoordinateCollection[relIndex + i] = newVal[i];
					}
				}
				else
				{
					// Colors are read before the run is deleted so they can be carried into the
					// new run.
					DrawingColor[] cachedColors = GetColorsAt(id);

					// Each RemoveAt shifts the following entries down, so removing at the same
					// start position oldLength times clears the whole run.
					for (int i = 0; i < oldLength; i++)
					{
						CoordinateCollection.RemoveAt(relIndex);
						ColorCollection.RemoveAt(relIndex);
					}

					IDCollection.RemoveAt(index);
					IDToIndexMap.Remove(id);
					LengthCollection.RemoveAt(index);
					// Row values are read before each RemoveAt so the object can be appended again
					// with its active flag, scale, selection and index group unchanged.
					bool tempIsActive = IsActiveCollection[index];
					IsActiveCollection.RemoveAt(index);
					GeometryPoint tempScale = ScaleCollection[index];
					ScaleCollection.RemoveAt(index);
					DrawingSelectionType tempSelectionType = (DrawingSelectionType)SelectedCollection[index];
					SelectedCollection.RemoveAt(index);
					byte tempIndexGroup = IndexGroupCollection[index];
					IndexGroupCollection.RemoveAt(index);

					for (int i = 0; i < newLength; i++)
					{
						CoordinateCollection.Add(newVal[i]);
						// Extra vertices repeat the last cached color, and with no cached colors
						// translucent black is used. With two cached colors and four new points,
						// the colors taken are 0, 1, 1, 1.
						ColorCollection.Add(cachedColors.Length > 0 ? cachedColors[i < cachedColors.Length ? i : cachedColors.Length - 1] : ColorLibrary.ToDrawingColor(Color.FromArgb(100, Color.Black)));
					}

					// The value returned by Add is used as the object's new row.
					int relPosition = LengthCollection.Add(newLength);
					IsActiveCollection.Add(tempIsActive);
					ScaleCollection.Add(tempScale);
					SelectedCollection.Add((byte)tempSelectionType);
					IndexGroupCollection.Add(tempIndexGroup);
					IDCollection.Add(id);

					// Collects the IDs of rows after the removed one, keyed by old row so the
					// SortedList yields them in ascending order; each start is computed from the
					// row before it, so the order matters.
					SortedList sortedIndexes = new SortedList();

					foreach (KeyValuePair<int, int> item in IDToIndexMap)
					{
						if (item.Value > index && item.Value <= relPosition)
						{
							sortedIndexes.Add(item.Value, item.Key);
						}
					}

					ArrayList idIndexes = new ArrayList(sortedIndexes.Values);

					// Each later object's row drops by one, and the start stored at its old row
					// number is recomputed from the slot before. Slot index already holds the
					// right start because later vertices slid into the freed run. Example: lengths
					// A3, B4, C2 with starts 0, 3, 7; B grows to 5, C becomes row 1 at start 3,
					// and slot 2 becomes 3 + 2 = 5, where B's new run begins.
					for (int i = 0; i < idIndexes.Count; i++)
					{
						int newIndex = IDToIndexMap[(int)idIndexes[i]];
						IDToIndexMap[(int)idIndexes[i]] = newIndex - 1;
						RelativeIndexList[newIndex] = RelativeIndexList[newIndex - 1] + LengthCollection[newIndex - 1];
					}

					// The moved ID is mapped only after the loop so it is not renumbered with the
					// others.
					IDToIndexMap.Add(id, relPosition);
					OnDrawingObjectMoved(new DrawingObjectMovedEventArgs(id, index, relPosition));
				}
			}
			else if (!IsIDRestorable(id))
			{
				// An unknown ID gets a new object with translucent black colors, scale 1 by 1,
				// active, unselected and index group 0.
				int relPosition = IDCollection.Add(id);

				for (int i = 0; i < newVal.Length; i++)
				{
					CoordinateCollection.Add(newVal[i]);
					ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.FromArgb(100, Color.Black)));
				}

				LengthCollection.Add(newVal.Length);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(new GeometryPoint(1, 1));
				SelectedCollection.Add((byte)DrawingSelectionType.None);
				IndexGroupCollection.Add(0);
				IDToIndexMap.Add(id, relPosition);
				// The new last run starts right after the previous row's run, or at 0 for the
				// first row.
				RelativeIndexList.Add(relPosition > 0 ? RelativeIndexList[relPosition - 1] + LengthCollection[relPosition - 1] : 0);
			}
		}

		/// <summary>
		/// Every vertex of every object gets the same point, and the count is kept, so the lengths
		/// and run starts stay valid.
		/// </summary>
		public virtual void SetAllCoordinatesTo(GeometryPoint newVal)
		{
			int length = CoordinateCollection.Count;

			if (length > 0)
			{
				CoordinateCollection.Clear();
				CoordinateCollection.AddRange(newVal, length);
			}
		}

		/// <summary>
		/// Never changes the vertex count of an existing object. On a length mismatch the first
		/// colors are copied and any remaining vertices take the last given color, while surplus
		/// colors are dropped; four vertices and two colors give c0, c1, c1, c1.
		/// </summary>
		public void SetColorsAt(int id, DrawingColor[] newVal)
		{
			if (newVal == null)
			{
				return;
			}

			if (IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				int oldLength = LengthCollection[index];
				int newLength = newVal.Length;
				int relIndex = RelativeIndexList[index];

				if (oldLength == newLength)
				{
					for (int i = 0; i < newLength; i++)
					{
						ColorCollection[relIndex + i] = newVal[i];
					}
				}
				else
				{
					for (int i = 0; i < oldLength; i++)
					{
						if (i < newLength)
						{
							ColorCollection[relIndex + i] = newVal[i];
						}
						else
						{
							ColorCollection[relIndex + i] = newVal[newLength - 1];
						}
					}
				}
			}
			else if (!IsIDRestorable(id))
			{
				// An unknown ID gets a new object whose points are all GeometryPoint.Empty.
				int relPosition = IDCollection.Add(id);

				for (int i = 0; i < newVal.Length; i++)
				{
					CoordinateCollection.Add(GeometryPoint.Empty);
					ColorCollection.Add(newVal[i]);
				}

				LengthCollection.Add(newVal.Length);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(new GeometryPoint(1, 1));
				SelectedCollection.Add((byte)DrawingSelectionType.None);
				IndexGroupCollection.Add(0);
				IDToIndexMap.Add(id, relPosition);
				RelativeIndexList.Add(relPosition > 0 ? RelativeIndexList[relPosition - 1] + LengthCollection[relPosition - 1] : 0);
			}
		}

		public virtual void SetAllColorsTo(DrawingColor newVal)
		{
			int length = ColorCollection.Count;

			if (length > 0)
			{
				ColorCollection.Clear();
				ColorCollection.AddRange(newVal, length);
			}
		}

		/// <summary>
		/// An unknown ID that is not restorable gets a new four-vertex object with empty points,
		/// translucent black colors and the given scale.
		/// </summary>
		public override void SetScaleAt(int id, GeometryPoint newVal)
		{
			if (IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				ScaleCollection[index] = newVal;
			}
			else if (!IsIDRestorable(id))
			{
				int relPosition = IDCollection.Add(id);

				for (int i = 0; i < 4; i++)
				{
					CoordinateCollection.Add(GeometryPoint.Empty);
					ColorCollection.Add(ColorLibrary.ToDrawingColor(Color.FromArgb(100, Color.Black)));
				}

				LengthCollection.Add(4);
				IsActiveCollection.Add(true);
				ScaleCollection.Add(newVal);
				SelectedCollection.Add((byte)DrawingSelectionType.None);
				IndexGroupCollection.Add(0);
				IDToIndexMap.Add(id, relPosition);
				RelativeIndexList.Add(relPosition > 0 ? RelativeIndexList[relPosition - 1] + LengthCollection[relPosition - 1] : 0);
			}
		}

		/// <summary>
		/// Pairs IDs with scales only up to the shorter array.
		/// </summary>
		public override void SetScalesAt(int[] ids, GeometryPoint[] newVals)
		{
			int length = Math.Min(ids.Length, newVals.Length);

			for (int i = 0; i < length; i++)
			{
				SetScaleAt(ids[i], newVals[i]);
			}
		}

		public override void SetAllScalesTo(GeometryPoint newVal)
		{
			int length = ScaleCollection.Count;

			if (length > 0)
			{
				ScaleCollection.Clear();
				ScaleCollection.AddRange(newVal, length);
			}
		}

		/// <summary>
		/// Unknown IDs are ignored; no object is created.
		/// </summary>
		public override void SetIndexGroupAt(int id, IndexGroup newVal)
		{
			if (IDToIndexMap.ContainsKey(id))
			{
				int index = IDToIndexMap[id];
				IndexGroupCollection[index] = (byte)newVal;
			}
		}

		public override void RemoveDrawingObject(int id)
		{
			RemoveDrawingObject(id, true);
		}

		/// <summary>
		/// The removed vertices are copied while they are deleted. With makeRestorable, the points,
		/// colors, length, active flag and scale are stashed by ID; selection and index group are
		/// not kept. The row values are read before their RemoveAt calls, and the run starts are
		/// cleared and rebuilt from the remaining lengths.
		/// </summary>
		public override void RemoveDrawingObject(int id, bool makeRestorable)
		{
			if (!IDToIndexMap.ContainsKey(id))
			{
				return;
			}

			int index = IDToIndexMap[id];
			int relPosition = RelativeIndexList[index];
			int length = LengthCollection[index];
			IDToIndexMap.Remove(id);
			IDCollection.RemoveAt(index);
			GeometryPoint[] tempPointCache = new GeometryPoint[length];
            DrawingColor[] tempColorCache = new DrawingColor[length];

			for (int i = 0; i < length; i++)
			{
				// Reading and removing at the same position walks the run, because each RemoveAt
				// shifts the next vertex into that slot.
				tempPointCache[i] = CoordinateCollection[relPosition];
				CoordinateCollection.RemoveAt(relPosition);
				tempColorCache[i] = ColorCollection[relPosition];
				ColorCollection.RemoveAt(relPosition);
			}

			if (makeRestorable)
			{
				IDToCoordinateMap[id] = tempPointCache;
				IDToColorMap[id] = tempColorCache;
				IDToLengthMap[id] = length;
				IDToIsActiveMap[id] = IsActiveCollection[index];
				IDToScaleMap[id] = ScaleCollection[index];
			}

			LengthCollection.RemoveAt(index);
			IsActiveCollection.RemoveAt(index);
			ScaleCollection.RemoveAt(index);
			SelectedCollection.RemoveAt(index);
			IndexGroupCollection.RemoveAt(index);
			FixUpIDToIndexMapAfterRemove();
			RelativeIndexList.Clear();
			RebuildRelativeIndexMap();
		}

		public override void RemoveDrawingObjects(int[] ids)
		{
			RemoveDrawingObjects(ids, true);
		}

		/// <summary>
		/// IDs without a row are skipped. Rows are sorted, and all copies and vertex positions are
		/// taken before anything is removed, because every removal would shift later positions.
		/// Afterwards IDToIndexMap is rebuilt from the remaining ID order and the run starts from
		/// the remaining lengths.
		/// </summary>
		public override void RemoveDrawingObjects(int[] ids, bool makeRestorable)
		{
			if (ids == null)
			{
				return;
			}

			List<int> indexList = new List<int>(ids.Length);

			for (int i = 0; i < ids.Length; i++)
			{
				if (IDToIndexMap.ContainsKey(ids[i]))
				{
					indexList.Add(IDToIndexMap[ids[i]]);
				}
			}

			indexList.Sort();

			List<int> removeIndices = new List<int>();

			for (int i = 0; i < indexList.Count; i++)
			{
				int index = indexList[i];
				int id = IDCollection[index];
				int relPosition = RelativeIndexList[index];
				int length = LengthCollection[index];
				GeometryPoint[] tempPointCache = new GeometryPoint[length];
                DrawingColor[] tempColorCache = new DrawingColor[length];

				for (int j = 0; j < length; j++)
				{
					tempPointCache[j] = CoordinateCollection[relPosition + j];
					tempColorCache[j] = ColorCollection[relPosition + j];
					removeIndices.Add(relPosition + j);
				}

				if (makeRestorable)
				{
					IDToCoordinateMap[id] = tempPointCache;
					IDToColorMap[id] = tempColorCache;
					IDToLengthMap[id] = length;
					IDToIsActiveMap[id] = IsActiveCollection[index];
					IDToScaleMap[id] = ScaleCollection[index];
				}
			}

			int[] arrIndexList = indexList.ToArray();
			int[] arrRemoveIndices = removeIndices.ToArray();

			IDCollection.RemoveAtIndices(arrIndexList, true);
			CoordinateCollection.RemoveAtIndices(arrRemoveIndices, true);
			ColorCollection.RemoveAtIndices(arrRemoveIndices, true);
			LengthCollection.RemoveAtIndices(arrIndexList, true);
			IsActiveCollection.RemoveAtIndices(arrIndexList, true);
			ScaleCollection.RemoveAtIndices(arrIndexList, true);
			SelectedCollection.RemoveAtIndices(arrIndexList, true);
			IndexGroupCollection.RemoveAtIndices(arrIndexList, true);
			IDToIndexMap.Clear();

			for (int i = 0; i < IDCollection.Count; i++)
			{
				IDToIndexMap.Add(IDCollection[i], i);
			}

			RelativeIndexList.Clear();
			RebuildRelativeIndexMap();
		}

		public override void RemoveAllDrawingObjects()
		{
			// The run starts are only meaningful for existing rows, so they are cleared with the
			// rows.
			base.RemoveAllDrawingObjects();
			RelativeIndexList.Clear();
		}

		/// <summary>
		/// Does nothing if the ID already has a row. Otherwise it appends the object as the last
		/// row from the data stashed by a restorable removal and clears that data; selection is
		/// reset to none and index group to 0.
		/// </summary>
		public override void RestoreDrawingObject(int id)
		{
			if (IDToIndexMap.ContainsKey(id))
			{
				return;
			}

			int index = IDCollection.Add(id);
			IDToIndexMap.Add(id, index);
			GeometryPoint[] tempPointCache = (GeometryPoint[])IDToCoordinateMap[id];
            DrawingColor[] tempColorCache = (DrawingColor[])IDToColorMap[id];

			for (int i = 0; i < tempPointCache.Length; i++)
			{
				CoordinateCollection.Add(tempPointCache[i]);
				ColorCollection.Add(tempColorCache[i]);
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
			SelectedCollection.Add((byte)DrawingSelectionType.None);
			IndexGroupCollection.Add(0);
			RelativeIndexList.Add(index > 0 ? RelativeIndexList[index - 1] + LengthCollection[index - 1] : 0);
		}

		/// <summary>
		/// Replaces the whole table. Missing arrays get defaults: empty points, black colors,
		/// length 1 for each ID, active, and scale 1 by 1.
		/// </summary>
		public virtual void SetTo(int[] ids, GeometryPoint[] points, DrawingColor[] colors, int[] lengths, bool[] isActives, GeometryPoint[] scales)
		{
			if (ids == null)
			{
				return;
			}

			if (IDCollection.Count > 0)
			{
				RemoveAllDrawingObjects();
			}

			// The total vertex count comes from points, else colors, else the sum of lengths
			// (lengths 3 and 2 give 5), else one per ID to match the default length of 1.
			int allPtsLength;

			if (points != null)
			{
				allPtsLength = points.Length;
			}
			else if (colors != null)
			{
				allPtsLength = colors.Length;
			}
			else if (lengths != null)
			{
				allPtsLength = 0;

				for (int i = 0; i < lengths.Length; i++)
				{
					allPtsLength += lengths[i];
				}
			}
			else
			{
				allPtsLength = ids.Length;
			}

			int totalLength = ids.Length;

			IDCollection.AddRange(ids);

			if (points != null)
			{
				CoordinateCollection.AddRange(points);
			}
			else
			{
				CoordinateCollection.AddRange(GeometryPoint.Empty, allPtsLength);
			}

			if (colors != null)
			{
				ColorCollection.AddRange(colors);
			}
			else
			{
				ColorCollection.AddRange(ColorLibrary.ToDrawingColor(Color.Black), allPtsLength);
			}

			if (lengths != null)
			{
				LengthCollection.AddRange(lengths);
			}
			else
			{
				LengthCollection.AddRange(1, totalLength);
			}

			if (isActives != null)
			{
				IsActiveCollection.AddRange(isActives);
			}
			else
			{
				IsActiveCollection.AddRange(true, totalLength);
			}

			if (scales != null)
			{
				ScaleCollection.AddRange(scales);
			}
			else
			{
				ScaleCollection.AddRange(new GeometryPoint(1, 1), totalLength);
			}

			SelectedCollection.AddRange((byte)DrawingSelectionType.None, totalLength);

			IndexGroupCollection.AddRange(0, totalLength);

			for (int i = 0; i < totalLength; i++)
			{
				IDToIndexMap.Add(ids[i], i);
			}

			// Appends to the list, which RemoveAllDrawingObjects has cleared when the table held
			// objects.
			RebuildRelativeIndexMap();
		}

		#endregion

		/// <summary>
		/// After the base class loads the columns, the run starts are recomputed from the loaded
		/// lengths.
		/// </summary>
		public override void Read(IStorageReadStream astream, int aiVersion)
		{
			base.Read(astream, aiVersion);
			RebuildRelativeIndexMap();
		}

		/// <summary>
		/// Created on first use, with its capacity sized to the current row count.
		/// </summary>
		private IList<int> RelativeIndexList
		{
			get
			{
				if (m_relativeIndexList == null)
				{
					if (LengthCollection != null && LengthCollection.Count > 0)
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

		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Appends running totals without clearing, so callers clear the list first. Lengths 3, 4,
		/// 2 give starts 0, 3, 7.
		/// </summary>
		private void RebuildRelativeIndexMap()
		{
			int runningTotal = 0;

			for (int i = 0; i < LengthCollection.Count; i++)
			{
				RelativeIndexList.Add(runningTotal);
				runningTotal += LengthCollection[i];
			}
		}
	}
}
