/*
 * Edits one terrain model setting element, which is either newly added to the docking list or
 * already existing. For an existing element, Begin snapshots every file, unit, type and display
 * setting. Ok compares the element against that snapshot to raise redraw and reload flags, and
 * Cancel writes the snapshot back and reloads the terrain model. For a new element, Begin applies
 * default contour intervals and Cancel removes the last list row. IsNew must be set before Begin,
 * since Begin, Ok and Cancel all branch on it.
 */
using Syrofen.Framework.Application;
using System;
using System.Collections;
using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.ProjectWiseFacade;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Application.Components.DTM
{
	public class DTMSettingSingleElementEditorFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Terrain model type codes for which a changed elevation field counts as a changed model
		/// source.
		/// </summary>
		const int InRoadsDTMType = 2;
		const int TinDTMType = 3;
		const int Civil3DDTMType = 4;

		DTMSettingElement m_currentElement;
		IFeatureManager	m_featureManager;
		DTMSingleElementEditorModel m_editorModelSingleDTM;	
		DTMDockingListViewEditorModel m_listViewEditorModel;
		bool m_isNew;

		/// <summary>
		/// Snapshot fields that Begin fills for existing elements only. Ok, Cancel and
		/// IsTerrainModelTypePathChanged compare against them or restore from them.
		/// </summary>
		string m_filePath;
		string m_elevationField;

		Syrofen.Support.Units.Unit m_sourceUnit;
		int m_dtmType;
		DrawingColor m_boundaryLineColor;
		double m_boundaryLineWidth;
		bool m_showContour;
		DrawingColor m_majorLineColor;
		DrawingColor m_minorLineColor;
		int m_majorLineIntervalNumOfMinorLines;
		double m_minorLineInterval;
		bool m_showTriangles;
		DrawingColor m_triangleColor;
		IFileProxy m_fileProxy;

		public DTMSettingSingleElementEditorFormModel( IApplicationModel applicationModel, DTMSettingElement currentElement, DTMDockingListViewEditorModel listViewEditorModel, IFeatureManager featureManager ) : base("DTMSettingSingleElementEditorFormModel", applicationModel)
		{
			m_currentElement = currentElement;
			m_listViewEditorModel = listViewEditorModel;
			m_featureManager = featureManager;
		}

		public DTMSettingElement CurrentElement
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


		public DTMSingleElementEditorModel SingleElementEditorModel
		{
			get
			{
				if(m_editorModelSingleDTM == null)
				{
					// Built on first access from the current project's presentation manager and
					// data set, the feature manager and the application model. It is then reused
					// for the form's lifetime.
					m_editorModelSingleDTM = new DTMSingleElementEditorModel(
						DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager,
						CurrentElement, 
						(DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet, 
						DomainApplicationModel.ProjectManager.CurrentProject,
						FeatureManager,
						ApplicationModel);
				}
				return m_editorModelSingleDTM;
			}
		}

		public IApplicationModel IApplicationModel
		{
			get{return ProjectApplicationModel;}
		}

		public bool IsNew
		{
			get{return m_isNew;}
			set{m_isNew = value;}
		}

		public override void Begin()
		{
			if(IsNew == false)
			{
				m_filePath = CurrentElement.DTMFilePath;
				m_elevationField = CurrentElement.ElevationField;

				m_sourceUnit = CurrentElement.SourceUnit;
				m_dtmType = CurrentElement.DTMType;
				m_boundaryLineColor = CurrentElement.BoundaryLineColor;
				m_boundaryLineWidth = CurrentElement.BoundaryLineWidth;
				m_showContour = CurrentElement.ShowContour;
				m_majorLineColor = CurrentElement.MajorLineColor;
				m_minorLineColor = CurrentElement.MinorLineColor;
				m_majorLineIntervalNumOfMinorLines = CurrentElement.MajorLineIntervalNumOfMinorLines;
				m_minorLineInterval= CurrentElement.MinorLineInterval;
				m_showTriangles = CurrentElement.ShowTriangles;
				m_triangleColor = CurrentElement.TriangleColor;
				m_fileProxy = CurrentElement.DTMFileProxy;

			}
			else
			{
				//Set the default Minor and Major line intervals
				CurrentElement.SetDefaultContourIntervals();
			}
				

			base.Begin ();
		}

		public override void Ok()
		{
			if(IsNew == false)
			{
				// Any change to source or display settings marks the terrain lines for redraw. For
				// example, changing only the triangle color sets this flag but not the triangle
				// reload below.
				if(m_filePath.Equals(CurrentElement.DTMFilePath) == false
					|| m_elevationField != CurrentElement.ElevationField
					|| m_sourceUnit != CurrentElement.SourceUnit
					|| m_dtmType != CurrentElement.DTMType
					|| m_boundaryLineColor != CurrentElement.BoundaryLineColor
					|| m_boundaryLineWidth != CurrentElement.BoundaryLineWidth
					|| m_showContour != CurrentElement.ShowContour
					|| m_majorLineColor != CurrentElement.MajorLineColor
					|| m_minorLineColor != CurrentElement.MinorLineColor
					|| m_majorLineIntervalNumOfMinorLines != CurrentElement.MajorLineIntervalNumOfMinorLines
					|| m_minorLineInterval != CurrentElement.MinorLineInterval
					|| m_showTriangles != CurrentElement.ShowTriangles
					|| m_triangleColor != CurrentElement.TriangleColor
					
					)
				{
					CurrentElement.NeedToUpdateTerrainModelLines = true;
				}
				
				// Only a source unit, file path or elevation field change requires reloading
				// triangles, which is a subset of the checks above.
				if(m_sourceUnit != CurrentElement.SourceUnit
					|| m_filePath.Equals(CurrentElement.DTMFilePath) == false
					|| m_elevationField != CurrentElement.ElevationField)
				{
					CurrentElement.NeedToLoadTriangles = true;
				}
			}

			base.Ok ();
		}

		public override void Cancel()
		{
			base.Cancel();

			if(IsNew)
			{
				// Removes the row at index Count - 1, so this discards the new element only while
				// it is the last row. For example, with three rows, index 2 is removed.
				ArrayList indices = new ArrayList();
				indices.Add(m_listViewEditorModel.Count - 1);
				m_listViewEditorModel.RemoveIndices(indices);
			}
			else
			{
				// Restores every snapshot field, including the file proxy, then reloads the
				// terrain model so the loaded data matches the restored source.
				CurrentElement.DTMFilePath = m_filePath;
				CurrentElement.ElevationField = m_elevationField;

				CurrentElement.SourceUnit = m_sourceUnit;
				CurrentElement.DTMType = m_dtmType;
				CurrentElement.BoundaryLineColor = m_boundaryLineColor;
				CurrentElement.BoundaryLineWidth = m_boundaryLineWidth;
				CurrentElement.ShowContour = m_showContour;
				CurrentElement.MajorLineColor = m_majorLineColor;
				CurrentElement.MinorLineColor = m_minorLineColor;
				CurrentElement.MajorLineIntervalNumOfMinorLines = m_majorLineIntervalNumOfMinorLines;
				CurrentElement.MinorLineInterval= m_minorLineInterval;
				CurrentElement.ShowTriangles = m_showTriangles;
				CurrentElement.TriangleColor = m_triangleColor;
				CurrentElement.DTMFileProxy = m_fileProxy;

				CurrentElement.LoadTerrainModel();
			}
		}

		public bool IsTerrainModelTypePathChanged()
		{
			// Checks in order: path, then type, then elevation field (for the TIN, Civil 3D and
			// InRoads types only), then data validity; the first hit returns true. For example, a
			// type 3 element whose only change is the elevation field returns true. Any other type
			// falls through to IsDTMDataValid.
			if(!m_filePath.Equals(CurrentElement.DTMFilePath))
			{
				return true;
			}

			if(m_dtmType != CurrentElement.DTMType)
			{
				return true;
			}

			if(CurrentElement.DTMType == TinDTMType || CurrentElement.DTMType == Civil3DDTMType || CurrentElement.DTMType == InRoadsDTMType)
			{
				if(m_elevationField != CurrentElement.ElevationField)
				{
					return true;
				}
			}
			if(CurrentElement.IsDTMDataValid == false)
			{
				return true;
			}
			return false;
		}

		public override void Dispose()
		{
			// Disposes the single element editor model only if the property created it.
			if(m_editorModelSingleDTM != null)
			{
				m_editorModelSingleDTM.Dispose();
			}
			
			base.Dispose ();
		}
	}
}
