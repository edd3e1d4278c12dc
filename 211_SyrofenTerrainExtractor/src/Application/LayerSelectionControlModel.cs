using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.TerrainExtractor.Adapting;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Application
{
	/// <summary>
	/// Control model class for <see cref="LayerSelectionControl"/>.
	/// </summary>
	public class LayerSelectionControlModel : SyrofenUserControlModel, IWizardPageControlModel
	{
		// Fields (4)

		private LayerSelectionEditorModel m_LayerSelectionEditorModel;
		private IFeatureManager m_FeatureManager;
		private ITRexSpatialClient m_TRexClient;
		private ElevationResultsGottenDelegate m_ResultsGottenDelegate;

		// Constructors (1)

		/// <summary>
		/// Initializes a new instance of the <see cref="LayerSelectionControlModel"/> class.
		/// </summary>
		/// <param name="aapplicationModel">A applicationmodel.</param>
		/// <param name="selectedData">The selected data.</param>
		/// <param name="featureManager">The feature manager.</param>
		/// <param name="client">The client.</param>
		/// <param name="resultsGottenDelegate">The results gotten delegate.</param>
		public LayerSelectionControlModel(IApplicationModel aapplicationModel, LayerSelectionData selectedData,
			IFeatureManager featureManager, ITRexSpatialClient client, ElevationResultsGottenDelegate resultsGottenDelegate) :
			base("LayerSelectionControlModel", aapplicationModel)
		{
			// The feature manager must also implement ISelectedElementsProvider, since
			// HasNodesCurrentlySelected casts it without checking.
			m_FeatureManager = featureManager;
			m_TRexClient = client;
			m_ResultsGottenDelegate = resultsGottenDelegate;
			// This is built last because it needs the client, and it is virtual so subclasses can
			// swap the editor model.
			m_LayerSelectionEditorModel = NewLayerSelectionEditorModel(selectedData, m_TRexClient);
		}

		// Properties (5)

		/// <summary>
		/// Gets the layer selection editor model.
		/// </summary>
		/// <value>The layer selection editor model.</value>
		public LayerSelectionEditorModel LayerSelectionEditorModel
		{
			get
			{
				return m_LayerSelectionEditorModel;
			}
		}

		/// <summary>
		/// Gets the feature manager.
		/// </summary>
		/// <value>The feature manager.</value>
		public IFeatureManager FeatureManager
		{
			get
			{
				return m_FeatureManager;
			}
		}

		/// <summary>
		/// The client containing the reference to the spatial data.
		/// </summary>
		/// <value>The T rex client.</value>
		public ITRexSpatialClient TRexClient
		{
			get
			{
				return m_TRexClient;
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
				return TextManager.Current["ht.TREX_Page1Description"];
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
				return TextManager.Current["ht.TREX_Page1Title"];
			}
		}

		// Methods (5)

		// Public methods (4) 

		/// <summary>
		/// Releases resources held by the control model.
		/// </summary>
		public override void Dispose()
		{
			if (m_LayerSelectionEditorModel != null)
			{
				m_LayerSelectionEditorModel.Dispose();
			}
			// The reference is cleared after disposal, so a second Dispose does not dispose the
			// editor model twice.
			m_LayerSelectionEditorModel = null;
			base.Dispose();
		}

		/// <summary>
		/// Sets the elevation fields.
		/// </summary>
		/// <param name="elevationFields">The elevation fields.</param>
		public void SetElevationFields(IList elevationFields)
		{
			// The callback is optional. With no delegate the fields are dropped silently.
			if (m_ResultsGottenDelegate != null)
			{
				m_ResultsGottenDelegate(elevationFields);
			}
		}

		/// <summary>
		/// Determines whether [has nodes currently selected].
		/// </summary>
		public bool HasNodesCurrentlySelected()
		{
			// This returns true on the first selected element whose shape type counts as a node.
			// An empty selection returns false.
			ElementIdentifier[] selectedElementIdentifiers;
			m_FeatureManager.GetSelectedElementIdentifiers(LayerSelectionEditorModel.Project, out selectedElementIdentifiers);

			IDomainDataSet domainDataSet = LayerSelectionEditorModel.Project.DomainDataSet;
			for (int i = 0; i < selectedElementIdentifiers.Length; i++)
			{
				DomainElementShapeType domainElementShapeType = domainDataSet.DomainDataSetType().DomainElementType(selectedElementIdentifiers[i].ElementTypeID).DomainElementShapeType();
				if (TRexLibrary.IsValidNodeShapeType(domainElementShapeType))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Called by the view as part of the event processing when the ProjectWise type of data source is selected
		/// via the Data Store radio button.
		/// </summary>
		/// <param name="newDemType">The new dem type.</param>
		public void DataSourceTypeChanged(DemTypes newDemType)
		{
			// A reselect of the same type keeps what the user entered. A real change clears the
			// file and elevation field, resets the spatial reference to unknown, and sets both
			// units back to feet so stale settings from the old source are not carried over.
			if (newDemType != TRexClient.DEMType)
			{
				TRexClient.DEMType = newDemType;
				((FieldDefinition)LayerSelectionEditorModel.FieldDefinitionNamed("FilenameProjectWise")).SetValueAt(0, String.Empty);
				((FieldDefinition)LayerSelectionEditorModel.FieldDefinitionNamed("ElevationFieldName")).SetValueAt(0, String.Empty);
				((FieldDefinition)LayerSelectionEditorModel.FieldDefinitionNamed("SpatialReference")).SetValueAt(0, LayerSelectionData.DefaultUnknownSpatialReferenceName);
				((FieldDefinition)LayerSelectionEditorModel.FieldDefinitionNamed("XYUnit")).SetValueAt(0, Syrofen.Support.Units.Unit.Feet);
				((FieldDefinition)LayerSelectionEditorModel.FieldDefinitionNamed("ZUnit")).SetValueAt(0, Syrofen.Support.Units.Unit.Feet);
			}
		}

		// Protected methods (1) 

		/// <summary>
		/// New the layer selection editor model.
		/// </summary>
		/// <param name="selectedData">The selected data.</param>
		/// <param name="tRexClient">The t rex client.</param>
		/// <returns></returns>
		protected virtual LayerSelectionEditorModel NewLayerSelectionEditorModel(LayerSelectionData selectedData,
			ITRexSpatialClient tRexClient)
		{
			// This is null if the current project is not an IDomainProject.
			return new LayerSelectionEditorModel(
				selectedData, DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject, tRexClient
				);
		}
	}
}
