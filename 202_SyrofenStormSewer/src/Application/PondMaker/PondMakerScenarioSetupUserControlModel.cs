/*
 * User control model for the scenario setup page of a pond maker worksheet. It keeps the factory,
 * parent form UI model and element selection given to its constructor. On the first read of
 * PondMakerScenarioSetupEditorModel it passes them, with the project's pond maker manager,
 * presentation, event and undo objects, into a new editor model that is then kept. Commit
 * delegates to that editor model. Two events pass new and deleted design scenario ids to
 * subscribers through OnNewDesignScenario and OnDeleteDesignScenario.
 */
#region Using Directives

using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewer.Support.PondMaker;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.StormSewer.Application.PondMaker
{
	public class PondMakerScenarioSetupUserControlModel : PondMakerUserControlModelBase
	{
		#region Member variables
		private PondMakerScenarioSetupEditorModel	m_PondMakerScenarioSetupEditorModel;	//primary editor model for package

		private IParentFormUIModel					m_ParentFormUIModel;					//parent container for pond maker

		private IElementSelection					m_ElementSelection;

		private IPondMakerFactory					m_PondMakerFactory;
		#endregion Member variables

		/// <summary>
		/// Raised only through OnNewDesignScenario, with the new scenario's id.
		/// </summary>
		public event GenericOneParameterEventHandler<int> NewDesignScenario;
		/// <summary>
		/// Raised only through OnDeleteDesignScenario, with the deleted scenario's id.
		/// </summary>
		public event GenericOneParameterEventHandler<int> DeleteDesignScenario;

		public PondMakerScenarioSetupUserControlModel(
			IPondMakerFactory pondMakerFactory,
			int pondMakerId,
			PondMakerUndoContainer undoContainer,
			IApplicationModel aapplicationModel,
			IParentFormUIModel parentFormUIModel,
			IElementSelection elementSelection)
			: base("PondMakerScenarioSetupUserControlModel", pondMakerId, undoContainer, aapplicationModel)
		{
			m_ParentFormUIModel = parentFormUIModel;

			m_ElementSelection = elementSelection;

			m_PondMakerFactory = pondMakerFactory;
		}

		/// <summary>
		/// Reading the property creates the editor model if it does not exist yet, so Commit works
		/// even before the page has shown it.
		/// </summary>
		public override void Commit()
		{
			this.PondMakerScenarioSetupEditorModel.Commit();
		}

		#region Events

		public void OnNewDesignScenario(int newDesignScenarioId)
		{
			// With no subscribers nothing happens.
			if(null != NewDesignScenario)
			{
				NewDesignScenario(newDesignScenarioId);
			}
		}

		public void OnDeleteDesignScenario(int designScenarioId)
		{
			if(null != DeleteDesignScenario)
			{
				DeleteDesignScenario(designScenarioId);
			}
		}

		#endregion Events

		#region Properties

		public PondMakerScenarioSetupEditorModel PondMakerScenarioSetupEditorModel
		{
			get
			{
				// Built once and reused, so later changes to DomainProject do not reach this
				// editor model.
				if (null == m_PondMakerScenarioSetupEditorModel)
				{
					m_PondMakerScenarioSetupEditorModel = new PondMakerScenarioSetupEditorModel(
						this.PondMakerFactory,
						this.PondMakerId,
						DomainProject.DomainDataSet.SupportElementManager((int)Syrofen.Domain.SupportElementType.PondMaker),
						DomainProject.NumericPresentationManager,
						DomainApplicationModel.SupportElementEventChannel,
						DomainProject.UndoManager,
						DomainProject,
						ApplicationModel,
						m_ParentFormUIModel,
						m_ElementSelection);
				}

				return m_PondMakerScenarioSetupEditorModel;
			}
		}

		public IPondMakerFactory PondMakerFactory
		{
			get { return m_PondMakerFactory; }
		}
	
		#endregion Properties
	}
}
