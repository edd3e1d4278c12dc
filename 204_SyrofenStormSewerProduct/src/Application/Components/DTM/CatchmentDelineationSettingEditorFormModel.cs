/*
 * Backs a catchment delineation settings form with undo on cancel. Begin copies eight delineation
 * settings from the editor model's setting manager into private fields, and Cancel writes those
 * values back before passing control to the base form model. The editor model is built on first
 * access from the current project's numeric presentation manager and the element passed to the
 * constructor, and Dispose releases it only if it was built.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;

using Syrofen.StormSewerProduct.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewerProduct.Application.Components.DTM
{
  public class CatchmentDelineationSettingEditorFormModel : SyrofenFormModel
  {
    #region Fields

    /// <summary>
    /// The settings element handed in at construction; it is given to the editor model when that
    /// model is first built.
    /// </summary>
    private DTMSettingElementManager m_currentElement;
    
    private IFeatureManager m_featureManager;

    private CatchmentDelineationSettingEditorModel m_editorModelCatchmentDelineation;

    /// <summary>
    /// Snapshot of the numeric settings taken by Begin. These hold their default zeros until Begin
    /// runs, so calling Cancel first would write zeros into the settings.
    /// </summary>
    private double m_searchStep, m_angleStep, m_distanceDifferenceToStopSearch, m_catchmentDelineationMinimumLowPointDepth, m_bendAngleToReduceStep, m_maxPerpendicularDistanceInSimplifyBoundary;
    /// <summary>
    /// Snapshot of the boolean simplify flag taken by Begin, restored by Cancel.
    /// </summary>
    private bool m_runBoundarySimplify;
    private double m_gapTolerance;

    #endregion

    #region Constructors

    /// <summary>
    /// Stores the settings element and feature manager; the editor model is not built here but on
    /// first read of CatchmentDelineationSettingEditorModel.
    /// </summary>
    public CatchmentDelineationSettingEditorFormModel(Framework.Application.IApplicationModel applicationModel, DTMSettingElementManager dtmSettingMan, IFeatureManager featureManager)
      : base("CatchmentDelineationSetting", applicationModel)
    {
      m_currentElement = dtmSettingMan;
      m_featureManager = featureManager;
    }

    #endregion

    #region Properties

    public DTMSettingElementManager CurrentElement
    {
      get { return m_currentElement; }
    }

    public IFeatureManager FeatureManager
    {
      get { return m_featureManager; }
    }

    public IDomainDataSet DomainDataSet
    {
      // Casts the current project to IDomainProject, so this throws InvalidCastException if the
      // current project is not of that type.
      get { return ((Framework.Application.IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet; }
    }

    public object OwnerWindow
    {
      get { return ApplicationModel.UserInterface.OwnerWindow; }
    }

    public CatchmentDelineationSettingEditorModel CatchmentDelineationSettingEditorModel
    {
      get
      {
        // Built lazily so that the current project's numeric presentation manager is read when the
        // form first needs the model, not at construction.
        if (m_editorModelCatchmentDelineation == null)
        {
          m_editorModelCatchmentDelineation = new CatchmentDelineationSettingEditorModel(DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, CurrentElement);
        }

        return m_editorModelCatchmentDelineation;
      }
    }

    public Framework.Application.IApplicationModel IApplicationModel
    {
      get { return base.ProjectApplicationModel; }
    }

    #endregion

    #region SyrofenFormModel Implementation

    public override void Begin()
    {
      // Reads every value through the editor model's setting manager, which builds the editor
      // model here if it has not been built yet.
      m_searchStep = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.SearchStep;
      m_angleStep = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.AngleStep;
      m_distanceDifferenceToStopSearch = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.DistanceDifferenceToStopSearch;
      m_catchmentDelineationMinimumLowPointDepth = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.CatchmentDelineationMinimumLowPointDepth;
      m_bendAngleToReduceStep = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.BendAngleToReduceStep;
      m_maxPerpendicularDistanceInSimplifyBoundary = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.MaxPerpendicularDistanceInSimplifyBoundary;
      m_runBoundarySimplify = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.RunBoundarySimplify;
      m_gapTolerance = CatchmentDelineationSettingEditorModel.DTMSettingElementManager.GapTolerance;

      // The base Begin runs only after the snapshot is complete, so the stored values are those
      // from before any edit.
      base.Begin();
    }

    public override void Cancel()
    {
      // Writes back the same eight values, in the same order Begin read them, so every edit made
      // since Begin is undone.
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.SearchStep = m_searchStep;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.AngleStep = m_angleStep;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.DistanceDifferenceToStopSearch = m_distanceDifferenceToStopSearch;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.CatchmentDelineationMinimumLowPointDepth = m_catchmentDelineationMinimumLowPointDepth;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.BendAngleToReduceStep = m_bendAngleToReduceStep;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.MaxPerpendicularDistanceInSimplifyBoundary = m_maxPerpendicularDistanceInSimplifyBoundary;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.RunBoundarySimplify = m_runBoundarySimplify;
      CatchmentDelineationSettingEditorModel.DTMSettingElementManager.GapTolerance = m_gapTolerance;

      base.Cancel();
    }

    #endregion

    public override void Dispose()
    {
      // The editor model exists only if something read the CatchmentDelineationSettingEditorModel
      // property, so it is disposed only in that case.
      if (m_editorModelCatchmentDelineation != null)
      {
        m_editorModelCatchmentDelineation.Dispose();
      }
      base.Dispose();
    }
  }
}
