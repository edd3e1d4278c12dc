/*
 * Derives gutter cross sections from a terrain model for a set of gutter ids and writes each
 * result through a GutterEngineDataFactory, collecting warnings for gutters that fail. The
 * constructor fixes the ids, the terrain model, the DTM settings manager, the project and its data
 * set. OnBeforeExecute and OnAfterExecute bracket a run with modal-operation-started and -ended
 * notifications. ExecuteImpl runs the per-gutter loop, with a cancellable progress form unless
 * IsRunningTest is set, and then reports the warnings. Finally it announces that the gutter
 * section field changed for every requested gutter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.DTM;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
  public class UpdateGutterCrossSectionsAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
  {
    #region Fields

    private IDomainProject m_project;
    private IDomainDataSet m_domainDataSet;
    private DTMSettingElementManager m_dtmManager;
    private GutterEngineDataFactory m_factory;

    #endregion



    #region Constructor

    /// <summary>
    /// data must be an HmIDCollection, or the cast throws InvalidCastException. A non-null
    /// otherSourceDTM takes precedence over the application's active terrain model.
    /// </summary>
    public UpdateGutterCrossSectionsAction(string name, IQueryGraphicalApplicationState queryApplicationState, object data, DTMSettingElement otherSourceDTM) : base(name, queryApplicationState)
    {
      GutterIds = (HmIDCollection) data;
      StormSewerProductApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

      if (otherSourceDTM != null)
      {
        DTMTerrainModel = otherSourceDTM;
      }
      else
      {
        DTMTerrainModel = applicationModel.GetActiveTerrainModel();
      }
      m_dtmManager = ((StormSewerProductProject) applicationModel.ProjectManager.CurrentProject).DTMSettingElementManager;

      m_project = queryApplicationState.QueryCurrentProject<IDomainProject>();
      m_domainDataSet = m_project.DomainDataSet;
    }

    /// <summary>
    /// Public setter: the loop reads this property for every gutter, so a value assigned after
    /// construction is the one used.
    /// </summary>
    public DTMSettingElement DTMTerrainModel { get; set; }

    #endregion




    #region Properties

    /// <summary>
    /// When true, no progress form is created and no warning boxes are shown, so collected
    /// notifications are dropped.
    /// </summary>
    public bool IsRunningTest { get; set; }

    #endregion



    #region FeatureTrackingActionBase Overrides

    protected override Guid FeatureTrackingMark
    {
      get { return FeatureTrackingGUIDs.UpdateGutterCrossSections; }
    }

    protected override bool OnBeforeExecute(IQueryGraphicalApplicationState queryApplicationState, ref bool returnValue)
    {
      // Posted before the base call, pairing with the ModalOperationEnded notification in
      // OnAfterExecute.
      queryApplicationState.QueryApplicationModel<IApplicationModel>().ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationStarted);

      return base.OnBeforeExecute(queryApplicationState, ref returnValue);
    }

    protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
    {
      queryApplicationState.QueryApplicationModel<IApplicationModel>().ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModalOperationEnded);

      base.OnAfterExecute(queryApplicationState);
    }

    #endregion



    #region Action Implementation

    protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
    {
      StormSewerProductApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

      int count = GutterIds.Count;
      // An empty id set calls IgnoreFeatureTrackingMark instead of FeatureTrackingMark and returns
      // without running, warning or posting a modified-elements event.
      if (count == 0)
      {
        applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
        return true;
      }

      applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

      DTMSettingElement dtmTerrainModel = DTMTerrainModel;

      IList usernotifs = new ArrayList();

      RunDeriveGutterCrossSectionsForGutters(GutterIds, applicationModel, m_project, m_domainDataSet, usernotifs);
      // The project's notification list is cleared after every run, so earlier notifications
      // disappear even when this run adds none.
      m_project.UserNotificationManager.Clear();

      if (IsRunningTest == false && usernotifs.Count > 0)
      {
        var ownerWindow = applicationModel.UserInterface.OwnerWindow as IWin32Window;
        // With a single gutter, any collected notification must be that gutter's, so its own
        // message key is shown. With several gutters, a generic warning is shown and the
        // notifications are posted to the project list.
        if (GutterIds.Count == 1)
        {
          MessageBoxLibrary.ShowWarning(ownerWindow, TextManager.Current[((StandardUserNotification)usernotifs[0]).MessageKey], applicationModel.Description.Label);
        }
        else
        {
          MessageBoxLibrary.ShowWarning(ownerWindow, TextManager.Current["CannotFindCrossSsectionsForSomeGutters"], applicationModel.Description.Label);

          m_project.UserNotificationManager.AddRange(usernotifs);
          m_project.UserNotificationManager.Refresh();

          applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
        }
      }

      // Tell everybody results may no longer be valid.
      IField field = m_domainDataSet.FieldManager.DomainElementField("GutterSectionCollection", "HmiDataSetGeometry", "GutterLink");
      // The set holds only the field of the gutter section collection on gutter links. The event
      // covers every requested id, including gutters that failed or were skipped by a cancel.
      HmIDCollection fieldIds = new HmIDCollection();
      fieldIds.Add(field.Id);

      applicationModel.DomainElementEventChannel.NotifyElementsModified(10, GutterIds, fieldIds, m_project);

      return true;
    }

    private void RunDeriveGutterCrossSectionsForGutters(HmIDCollection gutterIds, StormSewerProductApplicationModel applicationModel, IDomainProject project, IDomainDataSet domainDataSet, IList usernotifs)
    {
      int length = gutterIds.Count;
      // The flag is instance state, so it is reset at the start of each run; otherwise a cancel
      // from an earlier run would stop this one after its first gutter.
      UpdateGutterCrossSectionRunCancelled = false;

      var sLength = length.ToString();

      GenericProcessInProgress gProcess = null;

      if (!IsRunningTest)
      {
        // The progress starts at 0 and its text is formatted with 0 and the total count.
        gProcess = new GenericProcessInProgress("DeriveGutterCrossSections", TextManager.Current["RunningDeriveGutterCrossSections"], true)
        {
          ProgressValue = 0,
          ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", 0.ToString(), sLength]
        };
        // A ProcessFailed event raised on gProcess sets the cancel flag. The loop checks that flag
        // after each processed gutter.
        gProcess.ProcessFailed += HandleProgress_ProcessFailedEvent;
        EyeCandyProgressForm progressForm = new EyeCandyProgressForm(gProcess, applicationModel.UserInterface.OwnerWindow)
                                            {
                                              CancelWarningMessage = TextManager.Current["CancelDeriveGutterCrossSectionsRunMessage"]
                                            };
        FormLibrary.Show(progressForm, applicationModel.UserInterface.OwnerWindow);
        // Refresh paints the progress form once before the loop starts its work.
        progressForm.Refresh();
      }

      try
      {
        for (int iGutter = 0; iGutter < length; iGutter++)
        {
          if (gProcess != null)
          {
            // Progress is reported for gutter iGutter + 1 before it is processed, so with 4
            // gutters the first pass already shows 1 of 4.
            gProcess.ProgressValue = MathLibrary.ComputePercentage(iGutter + 1, length);
            gProcess.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", (iGutter + 1).ToString(), sLength];
          }

          int gutterId = gutterIds[iGutter];
          // A new finder is built for each gutter, using DTMTerrainModel as it reads at that
          // moment.
          var gutterCrossSectionDataFinder = new DTMGutterCrossSectionDataFinder(domainDataSet, DTMTerrainModel);
          GutterCrossSectionResultEnum result;
          GutterData gutterData = gutterCrossSectionDataFinder.GetGutterCrossSections(gutterId, m_dtmManager.InletInPathTolerance, m_dtmManager.MinimumGutterSectionSpace, m_dtmManager.GutterDepth,
                                                                                      m_dtmManager.BankSearchDistance, out result);

          // Null data with NoError adds nothing and falls through to the cancel check. Null data
          // with any other result adds a warning keyed by the enum name, and continue then skips
          // the cancel check, so a cancel is only honoured after a later gutter that does not
          // fail.
          if (gutterData == null)
          {
            if (result != GutterCrossSectionResultEnum.NoError)
            {
              var un = new StandardUserNotification(10, NotificationLevel.Warning,
                                                    result.ToString(), "HydraulicResults", gutterId, string.Empty,
                                                    m_domainDataSet.ScenarioManager.ActiveScenarioID);
              usernotifs.Add(un);
              continue;
            }
          }
          else
          {
            // Non-null data is written through the lazily created factory.
            Factory.GutterSetter.SetData(gutterData);
          }

          if (UpdateGutterCrossSectionRunCancelled)
          {
            break;
          }
        }
      }
      finally
      {
        // Only when a progress form was shown: the handler is detached and CloseAll is called on
        // the form manager, rather than closing progressForm alone.
        if (gProcess != null)
        {
          gProcess.ProcessFailed -= HandleProgress_ProcessFailedEvent;
          FormManager.Current.CloseAll();
        }
      }
    }


    #region Properties

    /// <summary>
    /// Created on first use with the active scenario id of that moment, and reused for later
    /// gutters and later runs of the same instance.
    /// </summary>
    private GutterEngineDataFactory Factory
    {
      get
      {
        if (m_factory == null)
          m_factory = new GutterEngineDataFactory(m_domainDataSet, m_domainDataSet.ScenarioManager.ActiveScenarioID);
        return m_factory;
      }
    }

    private HmIDCollection GutterIds { get; set; }

    /// <summary>
    /// Set by HandleProgress_ProcessFailedEvent; reset at the start of each run.
    /// </summary>
    private bool UpdateGutterCrossSectionRunCancelled { get; set; }

    #endregion


    #region Method / Event Handlers

    private void HandleProgress_ProcessFailedEvent(object sender, ExceptionEventArgs e)
    {
      UpdateGutterCrossSectionRunCancelled = true;
    }

    #endregion

    #endregion
  }
}
