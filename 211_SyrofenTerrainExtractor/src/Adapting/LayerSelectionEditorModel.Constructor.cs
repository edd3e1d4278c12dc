using Syrofen.Framework.Application;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Adapting
{
	public partial class LayerSelectionEditorModel
	{
		/// <summary>
		/// Edits the layer selection of the given project, whose data sources the client lists and
		/// browses. Its unitized fields (the clip buffer's percent) show in the project's formatters.
		/// </summary>
		public LayerSelectionEditorModel(LayerSelectionData layerSelectionData, IDomainProject project, ITRexSpatialClient tRexClient)
			: base("LayerSelectionEditorModel", project.NumericPresentationManager, layerSelectionData)
		{
			m_Project = project;
			m_TRexClient = tRexClient;
		}
	}
}
