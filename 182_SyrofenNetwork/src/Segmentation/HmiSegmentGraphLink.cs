using System;

namespace Syrofen.Network.Segmentation
{
	/// <summary>
	/// HmiSegmentGraphLink defines a link in a segment isolation graph.
	/// <list type="bullet">
	/// <item><description>startSegmentIndex and stopSegmentIndex specifies the 
	/// nodes (segments).</description></item>
	/// <item><description>isolationLinkId specifies the id of link.
	/// For close valve segment isolation graph, the link id is the  
	/// valve id.</description></item>
	/// <item><description>isolationLinkType specifies the type of the link.
	/// Normal link type is reported for the segment isolation graph.
	/// It can be regular pipe, pump or regular valve.</description></item>
	/// </list>
	/// </summary>
	public partial class HmiSegmentGraphLink
	{
		/// <summary>
		/// The default HmiSegmentGraphLink constructor
		/// </summary>
		public HmiSegmentGraphLink()
		{
		}


		///	<summary>
		///	Gets the IsolationLinkId of this IsolationLinkData object.
		///	</summary>
		///	<returns>
		///	the IsolationLinkId value.
		///	</returns>
		public int IsolationLinkId
		{
			get { return isolationLinkId; }	
		}

		///	<summary>
		///	Gets the StartSegmentIndex of this IsolationLinkData object.
		///	</summary>
		///	<returns>
		///	the StartSegmentIndex value.
		///	</returns>
		public int StartSegmentIndex
		{
			get { return startSegmentIndex; }	
		}

		///	<summary>
		///	Gets the StopSegmentIndex of this IsolationLinkData object.
		///	</summary>
		///	<returns>
		///	the StopSegmentIndex value.
		///	</returns>
		public int StopSegmentIndex
		{
			get { return stopSegmentIndex; }	
		}

		///	<summary>
		///	Gets the IsolationLinkType of this IsolationLinkData object.
		///	</summary>
		///	<returns>
		///	the IsolationLinkType value.
		///	</returns>
		public short IsolationLinkType
		{
			get { return isolationLinkType; }	
		}

		/// <summary>
		/// create from isolationLinkData
		/// </summary>
		/// <param name="isolationLinkData"></param>
		public unsafe void CreateFromIsolationLinkData( CIsolationLinkData *isolationLinkData )
		{
			// All four values are copied out of the native record, so the link stays valid after
			// that record is gone.
			isolationLinkId = CIsolationLinkData.GetLinkId(isolationLinkData);
			startSegmentIndex = CIsolationLinkData.GetStartSegmentIndex(isolationLinkData);
			stopSegmentIndex = CIsolationLinkData.GetStopSegmentIndex(isolationLinkData);
			isolationLinkType = CIsolationLinkData.GetLinkType(isolationLinkData);
		}

		/// <summary>
		/// Release the link and suppress its finalization.
		/// </summary>
		public void ReleaseNativeGraphLink()
		{
			GC.SuppressFinalize(this);
			RunFinalizer();
		}

		private int isolationLinkId;
		private int startSegmentIndex;
		private int stopSegmentIndex;
		private short isolationLinkType;
	}
}
