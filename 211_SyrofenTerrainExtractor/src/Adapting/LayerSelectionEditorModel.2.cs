using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Adapting
{
	public partial class LayerSelectionEditorModel
	{
		/// <summary>
		/// Edits the layer selection of the given project, whose data sources the client lists and
		/// browses.
		/// </summary>
		public LayerSelectionEditorModel(LayerSelectionData layerSelectionData, IDomainProject project, ITRexSpatialClient tRexClient)
			: base("LayerSelectionEditorModel", layerSelectionData)
		{
			m_Project = project;
			m_TRexClient = tRexClient;
		}
	}
}
