namespace Syrofen.Calculations.Support
{
	#region Helper class
	/// <summary>
	/// DirectedNode structure
	/// </summary>
	public class DirectedNode
	{
		private int m_ID;
		private int m_fromID;
		private int m_toID;
		private int m_downstreamLinkID;
		private bool m_connectedSuccessfully;

		///<summary>DirectedNode Constructor</summary>
		///<param name="ID">ID of object</param>
		///<param name="fromID">From ID of object</param>
		///<param name="toID">To ID of object</param>
		///<param name="downstreamLinkID">DownstreamlinkID of object</param>
		///<remarks>This function uses integers to pass member variables from calling function.</remarks>
		public DirectedNode(int ID, int fromID, int toID, int downstreamLinkID)
		{
			m_ID = ID;
			m_fromID = fromID;
			m_toID = toID;
			m_downstreamLinkID = downstreamLinkID;
			// Every node starts unconnected; only a caller setting ConnectedSuccessfully marks it
			// connected.
			m_connectedSuccessfully = false;
		}

		/// <summary>
		/// Gets ID of object
		/// </summary>
		public int ID
		{
			get { return m_ID; }
		}
		/// <summary>
		/// Gets From ID of object
		/// </summary>
		public int FromID
		{
			get { return m_fromID; }
		}
		/// <summary>
		/// Gets To ID of object
		/// </summary>
		public int ToID
		{
			get { return m_toID; }
		}
		/// <summary>
		/// Gets Downstream Link ID of object
		/// </summary>
		public int DownstreamLinkID
		{
			get { return m_downstreamLinkID; }
		}
		/// <summary>
		/// Determines whether the node has been connected 
		/// </summary>
		public bool ConnectedSuccessfully
		{
			get { return m_connectedSuccessfully; }
			set { m_connectedSuccessfully = value; }
		}

	}
	#endregion Helper class

}
