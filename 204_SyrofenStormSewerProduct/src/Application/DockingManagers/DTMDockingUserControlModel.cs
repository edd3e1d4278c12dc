using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewerProduct.Application.Components.DTM;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Forms.Components.DTM;
using Syrofen.StormSewerProduct.Support;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;

namespace Syrofen.StormSewerProduct.Application.DockingManagers
{
	/// <summary>
	/// represents the DTM control
	/// </summary>
	public class DTMDockingUserControlModel : SyrofenDockingUserControlModel
	{
		#region IApplicationModel methods

		#region constructor
		/// <param name="amodel"></param>
		/// <param name="featureManager"></param>
		public DTMDockingUserControlModel(IDomainApplicationModel amodel, IFeatureManager featureManager)
			: base("DTMUserControl", amodel) 
		{
			m_featureManager = featureManager ;
		}
		#endregion

		#region
		/// <summary>
		/// handle project opened event
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectOpened(ProjectEventArgs e)
		{
			// Every stored terrain model setting is redrawn on open, so the loop covers the whole
			// manager list, not only the current element.
			IList dtmSettingList = DTMListViewModel.DTMSettingElementManager.Elements();
			if(dtmSettingList.Count > 0)
			{
				// The current animation task is kept so the finally block can restore it even if
				// drawing a terrain model throws.
				string originalTask = AnimationFormManager.Current.CurrentTask;
				AnimationFormManager.Current.UpdateAnimationTask(TextManager.Current["LoadingTerrainModels"]);

				try
				{	
					for( int i = 0 ; i < dtmSettingList.Count ; ++i)
					{
						//Reset the DTM setting id.
						DTMSettingElement dtmSetting = (DTMSettingElement)dtmSettingList[i];

						//Change the "m_nextID" with the value that ensure the ID is not repeat.
						if(dtmSetting.ID >= DTMSettingElement.m_nextDtmId)
						{
							// The next-ID counter is raised past every loaded ID, so new settings
							// never reuse one. For example, loaded IDs 2 and 7 leave the counter
							// at 8.
							DTMSettingElement.m_nextDtmId = dtmSetting.ID + 1;
						}

						// This draws the model only when its lines are flagged for update;
						// otherwise it just shows or hides the cached lines.
						RefreshDTMDisplaying(dtmSetting);
					}
				}
				finally
				{
					AnimationFormManager.Current.UpdateAnimationTask(originalTask);
				}
			}
			// Icons are refreshed even when the list is empty, so the list view always matches the
			// loaded project.
			DTMListViewModel.RefreshImageIcons();
		}
 
		/// <summary>
		/// handle project changed event
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectChanged(ProjectEventArgs e)
		{
		}
 
		/// <summary>
		/// handle project closed event
		/// </summary>
		/// <param name="e"></param>
		public override void HandleProjectClosed(ProjectEventArgs e)
		{
		}
	
		/// <summary>
		/// No property grid editor model is provided.
		/// </summary>
		/// <returns></returns>
		public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
		{
			return null;
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public override void Dispose()
		{		
			// The list view model is created lazily, so it may never have been built; it is nulled
			// so a later access would build a fresh one.
			if ( m_listViewModelDTM != null )
				m_listViewModelDTM.Dispose();

			m_listViewModelDTM = null ;
			
			base.Dispose();
		}

		#endregion
		#endregion
		#region public methods
		public DTMSettingSingleElementEditorFormModel NewDTMSettingSingleElementEditorFormModel()
		{
			return new DTMSettingSingleElementEditorFormModel(ApplicationModel,DTMListViewModel.CurrentElement, m_listViewModelDTM, FeatureManager);
		}

		/// <summary>
		/// New the delineation setting form model
		/// </summary>
		/// <returns></returns>
		public CatchmentDelineationSettingEditorFormModel NewCatchmentDelineationSettingEditorFormModel()
		{
			return new CatchmentDelineationSettingEditorFormModel(ApplicationModel, DTMListViewModel.DTMSettingElementManager, FeatureManager);
		}

		/// <summary>
		/// New the gutter cross section batch run form model
		/// </summary>
		/// <returns></returns>
		public DTMDeriveGutterCrossSectionBatchRunFormModel NewDTMDeriveGutterCrossSectionBatchRunFormModel()
		{
			return new DTMDeriveGutterCrossSectionBatchRunFormModel(ApplicationModel, DTMListViewModel.DTMSettingElementManager, null, FeatureManager);
		}

		/// <summary>
		/// Refresh the DTM displaying method when body is changed.
		/// </summary>
		public void RefreshDTMDisplaying(DTMSettingElement dtmSetting)
		{
			try
			{
                // The wait cursor is set before the null check, and the finally block resets it on
                // every path, including the early returns.
                Cursor.Current = Cursors.WaitCursor;
				if(dtmSetting == null)
				{
					return ;
				}

				//If the contour doesn't change, directly refresh the feature manager.
				if(!dtmSetting.NeedToUpdateTerrainModelLines)
				{
					// When no line update is flagged, cached lines are only shown or hidden by the
					// selection state and nothing is rebuilt.
					ShowDTMLines(dtmSetting.IsSelected, dtmSetting.ID);
					return;
				}

				//boundary points
				GeometryPoint[] points = dtmSetting.GetBoundaryDisplayPoints();
				//void points
				IList<GeometryPoint[]> voidAreaBoundaryPoints = dtmSetting.GetVoidAreaBoundaryPoints();

				//contour line points
				IList<GeometryPoint[]> contourLinePoints = null;
				// The elevations stay null when contours are hidden.
				// GetDrawingDisplayGeometryPoints gets null for both contour lists and must accept
				// that.
				IList<double> elevationList = null;
				if(dtmSetting.ShowContour)
				{
					contourLinePoints = dtmSetting.GetContourLinePoints(dtmSetting.MinorLineInterval, out elevationList);
				}

				//triangle line points
				IList<GeometryPoint[]> triangleLinePoints = null;
				if(dtmSetting.ShowTriangles)
				{
					triangleLinePoints = dtmSetting.GetTriangleLinePoints();
				}

				//consider the boundary as one void area
				if(points != null)
				{
					// The outer boundary is added to the void-area list, so it is drawn with the
					// same line color and width as the voids.
					if(voidAreaBoundaryPoints != null)
					{
						voidAreaBoundaryPoints.Add(points);
					}
					else
					{
						voidAreaBoundaryPoints = new List<GeometryPoint[]>();
						voidAreaBoundaryPoints.Add(points);
					}
					
					//the data which is needed to display contour lines
					ContourDefinitionDrawingData contourDefinitionDrawingData = new ContourDefinitionDrawingData();

					// The segment counts and colors come back with the flat point array and
					// describe how it splits into separately colored polylines.
					int[] segmentCountList;
					DrawingColor[] outputLineColors;
					GeometryPoint[] outputLinePoints =
						DTMSettingElement.GetDrawingDisplayGeometryPoints(
						voidAreaBoundaryPoints, dtmSetting.BoundaryLineColor, triangleLinePoints, dtmSetting.TriangleColor,
						contourLinePoints, elevationList , dtmSetting.MinorLineColor, dtmSetting.MajorLineColor, dtmSetting.GetMajorMinorLineIntervalRatio(),
						out segmentCountList, out outputLineColors);

					contourDefinitionDrawingData.SetLineData(outputLinePoints,segmentCountList,outputLineColors, dtmSetting.BoundaryLineWidth);
					// Empty label arrays mean terrain lines are drawn with no elevation labels.
					contourDefinitionDrawingData.SetLabelData(new GeometryPoint[] {},new char[] {},new int[] {},new DrawingColor[] {},2);
                    // Lines are stored per active scenario and keyed by the terrain model ID. That
                    // same ID is later used to show or remove them.
                    FeatureManager.UpdateContourLines( ( IDomainProject ) DomainApplicationModel.ProjectManager.CurrentProject, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID, dtmSetting.ID, contourDefinitionDrawingData);

					ShowDTMLines(dtmSetting.IsSelected, dtmSetting.ID);
					// The flag is cleared only after a successful redraw, and only when a boundary
					// exists. With no boundary the flag stays set and nothing is drawn.
					dtmSetting.NeedToUpdateTerrainModelLines = false;
				}
			}
			finally
			{
                Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Refresh the displaying of the current DTM setting
		/// </summary>
		public void RefreshDTMDisplaying()
		{
			DTMSettingElement dtmSetting = DTMListViewModel.CurrentElement;
			RefreshDTMDisplaying(dtmSetting);
		}

		/// <summary>
		/// Show(Hide) DTM.
		/// </summary>
		/// <param name="isChecked"></param>
		/// <param name="dtmID"></param>
		public void ShowDTMLines( bool isChecked, int dtmID)
		{
            FeatureManager.ShowContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, dtmID, isChecked);
		}

		/// <summary>
		/// Show DTM.
		/// </summary>
		public void ShowDTMLines()
		{
			DTMSettingElement currentDTM = DTMListViewModel.CurrentElement;
			if(currentDTM == null)
			{
				return ;
			}

            FeatureManager.ShowContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, currentDTM.ID, currentDTM.IsSelected);
		}

		/// <summary>
		/// Delete DTM. delegate methods
		/// </summary>
		/// <param name="dtm"></param>
		public void DeleteDTMDisplay(DTMSettingElement dtm)
		{
            // Trace paths are stored in the same contour-line store under their own IDs, so each
            // must be removed one by one.
            FeatureManager.RemoveContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, dtm.ID);			
			//Remove downstream trace path.
			if(dtm.DownstreamTracePathIdList.Count > 0)
			{
				for(int i = 0; i < dtm.DownstreamTracePathIdList.Count; ++ i)
				{
					int tracePathId = dtm.DownstreamTracePathIdList[i];
                    FeatureManager.RemoveContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, tracePathId);							
				}
				// The ID list is cleared after removal, so a repeated delete does not remove the
				// same IDs again.
				dtm.DownstreamTracePathIdList.Clear();
			}
		}

		/// <summary>
		/// Zoom to the current select terrain model setting
		/// </summary>
		public void ZoomToCurrentTerrainModel()
		{
			DTMSettingElement currentDTM = DTMListViewModel.CurrentElement;
			// This shows its own warning and returns false. It also returns false when
			// CurrentElement is null.
			if(!CheckIfTerrainModelSettingIsValid(currentDTM))
			{
				return ;
			}

			GeometryPoint[] rangePoints = currentDTM.GetDTMRangePoints();
			// Zoom only happens when exactly two corner points come back; any other result leaves
			// the view unchanged.
			if(rangePoints != null && rangePoints.Length == 2)
			{
                FeatureManager.SetCurrentViewWindow(rangePoints[0], rangePoints[1]);
			}
		}
		
		/// <summary>
		/// Set as the active terrain model.
		/// </summary>
		public void SetActiveDTM()
		{
			DTMSettingElement currentDTM = DTMListViewModel.CurrentElement;
			if(!CheckIfTerrainModelSettingIsValid(currentDTM))
			{
				return ;
			}

			// The manager sets the active model; afterwards icons are refreshed so the active
			// marker moves.
			DTMListViewModel.DTMSettingElementManager.SetActiveDTM(currentDTM);
			DTMListViewModel.RefreshImageIcons();

			//Notify the followed code
			HmIDCollection elementIds = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
			// All elements of domain element type 3 are reported modified, with no deletions, so
			// anything that depends on the active terrain recomputes.
			DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(3,elementIds, new HmIDCollection(), (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
		}

		/// <summary>
		/// Set as the inactive terrain model.
		/// </summary>
		public void SetInactiveDTM()
		{
			DTMSettingElement currentDTM = DTMListViewModel.CurrentElement;
			// Unlike SetActiveDTM, there is no validity check; with no current element nothing
			// is done.
			if(currentDTM == null)
			{
				return ;
			}
			currentDTM.IsActive = false;
			DTMListViewModel.RefreshImageIcons();

			//Notify the followed code
			HmIDCollection elementIds = ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();
			DomainApplicationModel.DomainElementEventChannel.NotifyElementsModified(3,elementIds, new HmIDCollection(), (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
		}

		/// <summary>
		/// Check if current element is active.
		/// </summary>
		public bool CheckIfCurrentElementIsActive()
		{
			DTMSettingElement currentDTM = DTMListViewModel.CurrentElement;
			if(currentDTM == null)
			{
				return false;
			}

			return currentDTM.IsActive;
		}

		/// <summary>
		/// Pick a downstream point on active terrain model to trace down stream.
		/// </summary>
		public void TraceDownstreamOnTerrainModel()
		{
			DTMSettingElement activeTerrainModelSetting = DTMListViewModel.DTMSettingElementManager.GetActiveDTM();
			if(activeTerrainModelSetting == null)
			{
                // Tracing needs an active terrain model; with none, only a warning is shown.
                MessageBoxLibrary.ShowWarning((IWin32Window)OwnerWindow, TextManager.Current["NoActivatedTerrainModel"], DomainApplicationModel.Description.Label);
				return ;
			}

			IDTMTraceMultiplePick multiplePick = new DTMTraceDownstreamMultiplePick(FeatureManager, (IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject);
			DTMTraceSelectAssistanceFormModel traceSelectAssistanceFormModel = new DTMTraceSelectAssistanceFormModel(DomainApplicationModel, DTMListViewModel.DTMSettingElementManager, FeatureManager, this);
			Form traceSelectAssistanceForm = new DTMTraceSelectAssistanceForm(traceSelectAssistanceFormModel, multiplePick);
            // The assistance form is shown before the multiple-pick interaction starts, so the
            // user sees guidance while picking points.
            FormLibrary.Show(traceSelectAssistanceForm, OwnerWindow);
			((IWaterDropTraceFeatureManager)FeatureManager).DoDTMWaterDropTraceMultiplePick(multiplePick);
		}

		/// <summary>
		/// Clear all the downstream trace path.
		/// </summary>
		public void ClearTraceDownstreamPath()
		{
			IList dtmSettingList = DTMListViewModel.DTMSettingElementManager.Elements();
			for( int i = 0 ; i < dtmSettingList.Count ; i++)
			{
				DTMSettingElement dtmSetting = (DTMSettingElement)dtmSettingList[i];
				if(dtmSetting.DownstreamTracePathIdList.Count > 0)
				{
					for(int j = 0; j < dtmSetting.DownstreamTracePathIdList.Count; ++ j)
					{
						int tracePathId = dtmSetting.DownstreamTracePathIdList[j];
                        // Trace paths of every terrain model are removed, not just the active
                        // one's.
                        FeatureManager.RemoveContourLines((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject, tracePathId);								
					}
					dtmSetting.DownstreamTracePathIdList.Clear();
				}
			}
		}

		public void ApplyDTMToSelectedNodes()
		{
			ApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetBatchUpdateDTMGroundEleationAction().Execute();
		}
		#endregion

		#region properties
		/// <summary>
		/// Is open or not.
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return DomainApplicationModel.ProjectManager.CurrentProject != null 
					&& DomainApplicationModel.ProjectManager.CurrentProject.IsOpen ;
			}
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		/// <summary>
		/// different edit box
		/// </summary>
		public DTMDockingListViewEditorModel DTMListViewModel
		{
			get
			{
				if(m_listViewModelDTM == null)
				{
					// The three delegates let the list view ask this model to redraw, show or
					// hide, and delete terrain lines.
					m_listViewModelDTM = new DTMDockingListViewEditorModel("DTMDockingListViewEditorModel",
						null, null, ((IDomainApplicationModel)ApplicationModel).ProjectManager,
						new RefreshDTMSettingContourDelegate(RefreshDTMDisplaying),new ShowDTMLineDeleage(ShowDTMLines),new DeleteDTMDelegate(DeleteDTMDisplay));
				}
				return m_listViewModelDTM;
			}
		}

		/// <summary>
		/// Get the DTM setting manager.
		/// </summary>
		public DTMSettingElementManager DTMSettingElementManager
		{
			get
			{
				// The cast assumes the current project is a StormSewerProductProject and that a
				// project is open.
				return ((StormSewerProductProject)((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject).DTMSettingElementManager;
			}
		}

		/// <summary>
		/// The feature manager which is used to display the terrain model
		/// </summary>
		IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Check if the terrain model setting is valid.
		/// </summary>
		/// <param name="dtmSetting"></param>
		/// <returns></returns>
		private bool CheckIfTerrainModelSettingIsValid(DTMSettingElement dtmSetting)
		{
			string warningInfo;
			if(dtmSetting == null)
			{
				return false;
			}
			// Setting validity is checked first and its warning key is looked up in the text
			// manager. Data validity is checked only when the settings are valid.
			if(!dtmSetting.IsTerrainModelSettingValid(out warningInfo))
			{
				MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current[warningInfo], ApplicationModel.Description.Label);
				return false;
			}
			else
			{
				if(!dtmSetting.IsDTMDataValid)
				{
					MessageBoxLibrary.ShowWarning(ApplicationModel.UserInterface.OwnerWindow as IWin32Window, TextManager.Current["NoValidTerrainModelData"], ApplicationModel.Description.Label);
					return false;
				}
			}
			return true;
		}

		#endregion

		#region private variables
		DTMDockingListViewEditorModel m_listViewModelDTM = null;
	
		/// <summary>
		/// The feature manager which is used to display the terrain model
		/// </summary>
		IFeatureManager m_featureManager = null;
		#endregion
	}
}
