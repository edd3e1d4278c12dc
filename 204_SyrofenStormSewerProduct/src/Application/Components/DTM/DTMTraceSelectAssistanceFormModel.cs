/*
 * Supports the trace-and-select assistance form for terrain models. It holds the setting manager,
 * feature manager and docking control model it was built with, and builds an editor model from the
 * current project's presentation manager on first use. On request, it clears earlier trace results
 * both on the docking model and in the catchment finder's inlet lists.
 */
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.ProjectWiseFacade;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.DockingManagers;

namespace Syrofen.StormSewerProduct.Application.Components.DTM
{
	public class DTMTraceSelectAssistanceFormModel : SyrofenFormModel
	{
		DTMSettingElementManager m_currentElement;
		IFeatureManager	m_featureManager;
		DTMTraceSelectAssistanceEditorModel m_dTMTraceSelectAssistanceEditorModel;
		DTMDockingUserControlModel m_dtmDockingUserControlModel;


		public DTMTraceSelectAssistanceFormModel( IApplicationModel applicationModel, DTMSettingElementManager currentElement, IFeatureManager featureManager, DTMDockingUserControlModel dtmDockingUserControlModel ) : base("DTMSettingSingleElementEditorFormModel", applicationModel)
		{
			m_currentElement = currentElement;
            m_featureManager = featureManager;
            m_dtmDockingUserControlModel = dtmDockingUserControlModel;
		}

		public DTMSettingElementManager CurrentElement
		{
			get{return m_currentElement;}
		}

		public IFeatureManager FeatureManager
		{
			get{return m_featureManager;}
		}

		public IDomainDataSet DomainDataSet
		{
			get{return (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;}
		}

		public object OwnerWindow
		{
			get{return ApplicationModel.UserInterface.OwnerWindow;}
		}

		public DTMTraceSelectAssistanceEditorModel DTMTraceSelectAssistanceEditorModel
		{
			get
			{
				// Created on first access from the current project's presentation manager and the
				// setting manager, then reused.
				if(m_dTMTraceSelectAssistanceEditorModel == null)
				{
					m_dTMTraceSelectAssistanceEditorModel = new DTMTraceSelectAssistanceEditorModel(
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						CurrentElement);
				}
				return m_dTMTraceSelectAssistanceEditorModel;
			}
		}

		public IApplicationModel IApplicationModel
		{
			get{return ProjectApplicationModel;}
		}

		/// <summary>
		/// Only delegates to the base. This form keeps no settings snapshot, so there is nothing to
		/// restore.
		/// </summary>
		public override void Cancel()
		{
			base.Cancel();
		}

		public void ClearTraceResults()
		{
			// Clears the docking model's downstream path before the inlet lists, so one call
			// resets the whole trace state.
			m_dtmDockingUserControlModel.ClearTraceDownstreamPath();

			//These have to be cleared. otherwise when switching to different network, they won't be changed
			DTMCatchmentFinder.InletList.Clear();
            DTMCatchmentFinder.InletElevationList.Clear();
		}
	}
}
