using System;

using Syrofen.TerrainExtractor.Data.Store;

namespace Syrofen.TerrainExtractor.Adapting
{
	/// <summary>
	/// Event specific arguments for <see cref="LayerSelectionEditorModel.LayerSelectionBrowseForSpatialReference"/>.
	/// </summary>
	public class BrowseForSpatialReferenceEventArgs : EventArgs
	{
		// Fields (1)

		private SpatialReferenceFor m_SpatialReferenceFor;

		// Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="BrowseForSpatialReferenceEventArgs"/> class.
		/// </summary>
		/// <param name="referenceFor">For what type is the new coordinate system being asked for?  This is one of the
		/// possible values of SpatialReferenceFor</param>
		public BrowseForSpatialReferenceEventArgs(SpatialReferenceFor referenceFor)
		{
			// This records which item the coordinate system is being requested for, so one event
			// can serve more than one field.
			m_SpatialReferenceFor = referenceFor;
		}

		// Properties (1)

		/// <summary>
		/// For what type is the new coordinate system being asked for?  This is one of the possible values
		/// of <see cref="SpatialReferenceFor"/>.
		/// </summary>
		/// <value>For what type is the new coordinate system being asked for?  This is one of the possible values
		/// of SpatialReferenceFor</value>
		public SpatialReferenceFor SpatialReferenceFor
		{
			get
			{
				return m_SpatialReferenceFor;
			}
		}
	}
}
