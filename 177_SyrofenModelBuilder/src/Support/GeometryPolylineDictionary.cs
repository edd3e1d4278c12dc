using System;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.ModelBuilder.Support
{
	/// <summary>
	/// Maps a key to a polyline, and can order the keys by how far apart each line's ends are.
	/// </summary>
	public class GeometryPolylineDictionary : GeometryDictionaryBase<ModelBuilderCoordinatesList>
	{
		public GeometryPolylineDictionary()
		{
		}

		/// <summary>
		/// The result maps a distance key to an original key, ascending. For example, ends at (0,0)
		/// and (3,4) give a key of 5.
		/// </summary>
		public SortedList SortByDistance()
		{
			SortedList newSrtLst = new SortedList(this.Count);
			// Degenerate lines get keys -1, -1.1, -1.2 and so on, so they sort before every real
			// distance, which is never negative.
			double xferKey = -1;

			IEnumerator enSrcMap = this.GetEnumerator();

			while (enSrcMap.MoveNext())
			{
				KeyValuePair<object,ModelBuilderCoordinatesList> gpair = GetKeyValuePairFromObject(enSrcMap.Current);
				ModelBuilderCoordinatesList modelBuilderCoords = gpair.Value;
				if ((modelBuilderCoords == null) || (modelBuilderCoords.Count < 2))
				{
					// This is a bogus line, insert it back way at the low end of the sorted list, 
					// but don't do it in a way that will conflit with existing maps (should not be more than 1 bogus line).
					newSrtLst.Add(xferKey, gpair.Key);
					// Each later degenerate line gets a key 0.1 lower, which keeps the keys
					// unique.
					xferKey -= 0.1;
				}
				else
				{
					IModelBuilderCoordinates startPoint = modelBuilderCoords[0];
					IModelBuilderCoordinates endPoint = modelBuilderCoords[modelBuilderCoords.Count-1];

					// This is the straight distance between the first and last vertex, not the
					// length along the path, so a closed loop scores 0.
					double origKey = Syrofen.Support.Library.GeometryLibrary.GetDistance(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);

					// We need to worry about possible key collision.  If we run into it we just need to add a small amount to the key.
					bool bSuccess = false;
					// SortedList.Add throws on a duplicate key, so the key is nudged up until it
					// is free.
					while(!bSuccess)
					{
						if (!newSrtLst.Contains(origKey))
						{
							newSrtLst.Add(origKey, gpair.Key);
							bSuccess = true;
						}
						else
						{
							// Well, we will now have a minor rounding error in our distance key, but since all we
							// want to do here is sort OK.
							origKey += 1E-06;
							bSuccess = false;
							// The worst case here is if origKey is super super vary small, so we throw it some
							// double precision epsilion for good measure.
							double d = Double.Epsilon;
							origKey += d;
						}
					}
				}
			}

			return newSrtLst;
		}

		/// <summary>
		/// Subclasses that store pairs differently must override this together with
		/// GetKeyValuePairFromObject.
		/// </summary>
		protected virtual IEnumerator GetEnumerator()
		{
			return SourceMap.GetEnumerator();
		}

		protected virtual KeyValuePair<object, ModelBuilderCoordinatesList> GetKeyValuePairFromObject(object val)
		{
			// Since we default to our internal representation here, we know how to create this.
			return (KeyValuePair<object, ModelBuilderCoordinatesList>)val;
		}

	}
}
