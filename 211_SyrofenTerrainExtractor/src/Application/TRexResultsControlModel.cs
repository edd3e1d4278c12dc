using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Adapting;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// Control model class for <see cref="TRexResultsControl"/>.
	/// </summary>
	public class TRexResultsControlModel : SyrofenUserControlModel, IWizardPageControlModel
	{
		// Fields (2)

		private TRexResultsEditorModel m_TRexResultsEditorModel;
		private TRexElevationResultsTableEditorModel m_TRexElevationResultsTableEditorModel;

		// Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="TRexResultsControlModel"/> class.
		/// </summary>
		/// <param name="aapplicationModel">A applicationmodel.</param>
		/// <param name="data">The data.</param>
		/// <param name="elevationFieldName">Name of the elevation field.</param>
		/// <param name="elevationAlternative">The elevation alternative.</param>
		public TRexResultsControlModel(IApplicationModel aapplicationModel, TRexResultsData data, string elevationFieldName, int elevationAlternative) :
			base("LayerSelectionControlModel", aapplicationModel)
		{
			// The current project must be an IDomainProject, or this cast throws.
			IDomainProject project = (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject;
			m_TRexResultsEditorModel = new TRexResultsEditorModel(data, project,
				elevationFieldName, elevationAlternative);
			// The table shares the result manager in data, so it shows whatever results the editor
			// model sets.
			m_TRexElevationResultsTableEditorModel = new TRexElevationResultsTableEditorModel(data.TRexElevationResultManager, project.NumericPresentationManager);
		}

		// Properties (4)

		/// <summary>
		/// Gets the T-Rex results editor model.
		/// </summary>
		/// <value>The T-Rex results editor model.</value>
		public TRexResultsEditorModel TRexResultsEditorModel
		{
			get
			{
				return m_TRexResultsEditorModel;
			}
		}

		/// <summary>
		/// Gets the T-Rex elevation results table editor model.
		/// </summary>
		/// <value>The T-Rex elevation results table editor model.</value>
		public TRexElevationResultsTableEditorModel TRexElevationResultsTableEditorModel
		{
			get
			{
				return m_TRexElevationResultsTableEditorModel;
			}
		}

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				return TextManager.Current["ht.TREX_Page2Description"];
			}
		}

		/// <summary>
		/// Gets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get
			{
				return TextManager.Current["ht.TREX_Page2Title"];
			}
		}

		// Methods (3)

		// Public methods (3) 

		/// <summary>
		/// Releases resources held by the control model.
		/// </summary>
		public override void Dispose()
		{
			// Only the editor model is disposed here. The table editor model is not disposed by
			// this method.
			if (m_TRexResultsEditorModel != null)
			{
				m_TRexResultsEditorModel.Dispose();
			}
			m_TRexResultsEditorModel = null;
			base.Dispose();
		}

		/// <summary>
		/// Sets the elevation results.
		/// </summary>
		/// <param name="results">The results.</param>
		public void SetElevationResults(System.Collections.IList results)
		{
			// This is reached from page 1's callback, possibly before this page has been shown.
			TRexResultsEditorModel.SetElevationResults(results);
		}

		/// <summary>
		/// Updates the model elevations.
		/// </summary>
		/// <param name="progress">The progress.</param>
		public void UpdateModelElevations(IProgressIndicator progress)
		{
			TRexResultsEditorModel.UpdateModelElevations(progress);
		}
	}
}
