using System.Collections.Generic;

namespace Syrofen.ModelBuilder.Forms.Support.SpatialReference
{
	/// <summary>
	/// The spatial references offered on the spatial options page: "none" first, then the
	/// connection's own reference when it has one. A choice sets the connection's options.
	/// </summary>
	public class SpatialReferenceMapManager
	{
		private readonly HmExternalDatabaseSpatialOptions m_options;
		private readonly List<string> m_list = new List<string>();

		public SpatialReferenceMapManager(HmExternalDatabaseSpatialOptions options)
		{
			m_options = options;
			m_list.Add(HmExternalDatabaseSpatialOptions.SPATIAL_REFERENCE_NONE);
			if (options.HasSpatialReference && options.SpatialReference != HmExternalDatabaseSpatialOptions.SPATIAL_REFERENCE_NONE)
				m_list.Add(options.SpatialReference);
		}

		public List<string> CurrentList
		{
			get { return m_list; }
		}

		public int CurrentIndex
		{
			get { return m_options.HasSpatialReference ? m_list.IndexOf(m_options.SpatialReference) : 0; }
		}

		public void HandleSelection(int index)
		{
			m_options.HasSpatialReference = index > 0;
			if (index > 0)
				m_options.SpatialReference = m_list[index];
		}
	}
}
