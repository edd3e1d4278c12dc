namespace Syrofen.Support.Support 
{	
	/// <summary>
	/// Position given relative to a reference line: a distance from a reference point, plus a
	/// sideways offset to the left or right. Being a struct, it is copied on assignment, so setters
	/// on a copy do not affect the original.
	/// </summary>
	public struct GeometryReferenceNode 
	{
		/// <summary>
		/// distance from reference point - this is a real world unit and may not be measured along the reference geometry.
		/// </summary>
		private double distanceFromRefPoint;

		/// <summary>
		/// distance from the location given by distance start node to the geometry position.
		/// </summary>
		private double offsetDistance;
	    
		/// <summary>
		/// Is this offset position left or right of the reference geometry.
		/// </summary>
		private bool isLeftOffset;

		/// <summary>
		/// Flags which end of the reference the distance is measured from; the name indicates the
		/// start point.
		/// </summary>
		private bool isRefStartPoint;

		public GeometryReferenceNode(double distanceFromRefPoint, double offsetDistance, 
			                         bool isLeftOffset, bool isRefStartPoint) 
		{
			this.distanceFromRefPoint = distanceFromRefPoint;
			this.offsetDistance = offsetDistance;
			this.isLeftOffset = isLeftOffset;
			this.isRefStartPoint = isRefStartPoint;
		}

		#region Properties

		public double DistanceFromRefPoint 
		{
			get{return distanceFromRefPoint;}
			set{distanceFromRefPoint = value;}
		}


		public double OffsetDistance 
		{
			get{return offsetDistance;}
			set{offsetDistance = value;}
		}


		public bool IsLeftOffset 
		{
			get{return isLeftOffset;}
			set{isLeftOffset = value;}
		}


		public bool IsRefStartPoint 
		{
			get{return isRefStartPoint;}
			set{isRefStartPoint = value;}
		}

		#endregion

	}
}
