using System;
using System.Collections;

namespace Syrofen.Network.Segmentation
{
	/// <summary>
	/// SegmentList contains a list of segments.  HmiNetworkSegment.
	/// </summary>
	public partial class HmiSegmentList
	{
		/// <summary>
		/// SegmentList constructor.
		/// </summary>
		/// <param name="numberOfSegments">This constructor initializes the 
		/// ArrayList to size as specified by numberOfSegments.</param>
		public HmiSegmentList(int numberOfSegments)
		{
			// numberOfSegments only sets initial capacity; Count stays zero until segments are
			// added.
			segmentList = new ArrayList(numberOfSegments);
		}

		/// <summary>
		/// Add segment to the list.
		/// </summary>
		/// <param name="segment">HmiNetworkSegment object</param>
		public void AddSegment(HmiNetworkSegment segment)
		{
			segmentList.Add(segment);
		}

		/// <summary>
		/// Get the number of segments in the list.
		/// </summary>
		public int Count{ get{ return segmentList.Count;} }

		/// <summary>
		/// Get the segment at the specified index.  intex from 0 to List.Count-1
		/// </summary>
		public HmiNetworkSegment GetSegment(int index)
		{
			// Out-of-range indexes throw; a non-segment entry yields null.
			return segmentList[index] as HmiNetworkSegment;
		}

		/// <summary>
		/// Release the list and suppress its finalization.
		/// </summary>
		public void ReleaseNativeSegmentList()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}

		private ArrayList segmentList;
	}
}
