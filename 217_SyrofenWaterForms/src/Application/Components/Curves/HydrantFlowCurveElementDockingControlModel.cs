/*
 * Docking panel model for the list of hydrant flow curves. It creates the list view model on
 * demand, offers a property grid editor for the list's current item, and builds the single element
 * editor form model for that item. It also finds the first hydrant or fire flow node among the
 * elements selected in the drawing and reports progress while doing so. The project event handlers
 * do nothing.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Steema.TeeChart;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Application.Components.Curves;

namespace Syrofen.Water.Forms.Application.Components.Curves
{
	public class HydrantFlowCurveElementDockingControlModel : SyrofenDockingUserControlModel
	{
		/// <summary>
		/// Created on first access to HydrantFlowCurveListViewModel, then disposed and cleared in
		/// Dispose.
		/// </summary>
		private HydrantFlowCurveElementListViewEditorModel m_listViewHydrantFlowCurve = null;
		private IFeatureManager m_featureManager;

		public HydrantFlowCurveElementDockingControlModel(IDomainApplicationModel aapplicationModel, 
			IFeatureManager featureManager) : base("HydrantFlowCurveElementDockingControlModel", aapplicationModel) 
		{
			m_featureManager = featureManager;
		}
	
		public override void Dispose() 
		{
			if(m_listViewHydrantFlowCurve != null)
				m_listViewHydrantFlowCurve.Dispose();
			m_listViewHydrantFlowCurve = null;          
			base.Dispose();
		}		

		#region IDockingUserControlModel Implementation

		#region Properties – Public

		public override IPropertyGridEditorModel GetActiveSelectionEditorModel() 
		{
			// An editor is returned only when the list has a valid position and a current element;
			// otherwise the result is null.
			if( HydrantFlowCurveListViewModel.Position > -1 && HydrantFlowCurveListViewModel.CurrentElement != null)
				return new HydrantFlowCurveSingleElementPropertyGridEditorModel(HydrantFlowCurveListViewModel.CurrentElement, DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject);                      
			else
				return null;	    
		}

		#endregion
		
		#region Event handlers

		public override void HandleProjectOpened(ProjectEventArgs e) 
		{
		}

		public override void HandleProjectChanged(ProjectEventArgs e) 
		{
		}

		public override void HandleProjectClosed(ProjectEventArgs e) 
		{
		}
		#endregion
		#endregion

		public HydrantFlowCurveSingleElementEditorFormModel NewHydrantFlowCurveSingleElementEditorFormModel() 
		{
			// The form model is built for the list's current element and shares this panel's
			// feature manager.
			return new HydrantFlowCurveSingleElementEditorFormModel(base.DomainApplicationModel, this.HydrantFlowCurveListViewModel.CurrentElement, FeatureManager);
		}
		/// <summary>
		/// Registers two progress tasks: retrieving the selection, then scanning it. Returns the ID
		/// of the first hydrant or fire flow node in selection order, or 0 when there is none or
		/// nothing is selected; for example, a selection of a pipe, hydrant 42 and node 7 returns
		/// 42.
		/// </summary>
		public int GetSelectedHydrantId(IProgressIndicator progressIndicator) 
		{
			progressIndicator.AddTask(TextManager.Current["HFC_RetrievingSelectedElements", new string[]{}]);
			progressIndicator.AddTask(TextManager.Current["HFC_GettingFirstHydrant", new string[]{}]);
			progressIndicator.IncrementTask(); //Task1
			progressIndicator.BeginTask(1);
			ElementIdentifier[] selectedElementIds;
			FeatureManager.GetSelectedElementIdentifiers((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, out selectedElementIds);
			progressIndicator.EndTask();
			progressIndicator.IncrementTask(); //Task2
			// Don't bother with it if nothing is selected
			try
			{
				// An empty selection skips the scan and ends at the final return of 0, after the
				// finally block has run.
				if( selectedElementIds.Length > 0 )
				{
					// To keep from cycling through the entire list to access the hydrants or 
					// FireFlowNodes only cycle when there is more than one item selected.
					int hydrantId = (int)DomainElementType.IdahoHydrantElementManager;
					int FireFlowNodeId = (int)DomainElementType.IdahoFireFlowNodeManager;
					
					// A single matching item is returned at once; a single item that does not
					// match falls through to the loop, which checks it again and then returns 0.
					if ( selectedElementIds.Length == 1 ) 
					{
						if ( selectedElementIds[0].ElementTypeID == hydrantId || selectedElementIds[0].ElementTypeID == FireFlowNodeId)
						{
							return selectedElementIds[0].ID;
						}
					}
					// Each non-matching item advances the step count, while a match returns
					// straight away.
					progressIndicator.BeginTask(selectedElementIds.Length);
					for ( int i = 0; i <selectedElementIds.Length ; i++ ) 
					{
						if ( (DomainElementType) selectedElementIds[i].ElementTypeID == DomainElementType.IdahoHydrantElementManager || (DomainElementType) selectedElementIds[i].ElementTypeID == DomainElementType.IdahoFireFlowNodeManager)
						{
							return selectedElementIds[i].ID;
						} 
						progressIndicator.IncrementStep();
					}
					progressIndicator.EndTask();
					// if none is found return to 0
					return 0;
				}
			}
			finally
			{
				// Done is called on every path, including the early returns.
				progressIndicator.Done();    
			}
			return 0;

		}

		public bool IsOpen 
		{
			get
			{
				// False when there is no current project, as well as when the project is not open.
				return DomainApplicationModel.ProjectManager.CurrentProject != null && DomainApplicationModel.ProjectManager.CurrentProject.IsOpen;
			}
		
		}
		#region Properties

		public HydrantFlowCurveElementListViewEditorModel HydrantFlowCurveListViewModel 
		{
			get 
			{
				if(m_listViewHydrantFlowCurve == null)
					m_listViewHydrantFlowCurve = new HydrantFlowCurveElementListViewEditorModel(DomainApplicationModel.ProjectManager);
				
				return m_listViewHydrantFlowCurve;
			}
		}

		public IFeatureManager FeatureManager 
		{
			get{return m_featureManager;}
		}

		public object OwnerWindow 
		{
			get{return base.ApplicationModel.UserInterface.OwnerWindow;}
		}
		#endregion

	}
}
