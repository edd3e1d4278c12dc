/*
 * Runs a criticality calculation for one scenario. RunScenario records the active scenario and
 * settles which criticality study to use. It then builds an engine adapter tied to that study's
 * output file, applies licensing, and opens the adapter with the study's report and output file
 * names. Finally it calls RunCriticality and closes the adapter. The study ID is either assigned
 * by a caller through CriticalityStudyId or found by scanning CriticalityStudy support elements,
 * and a flag records which. Results are read back through the CriticalityResultDataConnection that
 * NewResultDataConnection creates.
 */
using System;
using Syrofen.Calculations.Scada;

using Syrofen.Calculations.Support;

using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.NumericalEngine.Criticality;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.Domain
{
  public sealed partial class CriticalityNumericalEngine : WaterNumericalEngine
  {
    /// <summary>
    /// Assigned at the start of RunScenario and read by the study lookup, so the lookup only sees
    /// the right scenario after this is set.
    /// </summary>
    private int m_currentActiveScenarioID;
    /// <summary>
    /// Backing field for CriticalityStudyId; while it holds 0, RunScenario performs a lookup.
    /// </summary>
    int m_intCriticalityStudyId;
    /// <summary>
    /// True only when the current study ID came from the scenario lookup, so the next run repeats
    /// the lookup instead of keeping a stale ID.
    /// </summary>
    bool m_studyIdFromLookup;
    int m_criticalitySegmentNumber;


    public CriticalityNumericalEngine(Syrofen.Domain.IDomainDataSet domainDataSet,
                                      string numericalEngineTypeName)
      : base(domainDataSet, numericalEngineTypeName)
    {
    }

    /// <summary>
    /// Picks the first CriticalityStudy element whose scenario field equals the active scenario and
    /// whose type field equals studyType. If nothing matches, the study ID keeps whatever value it
    /// already had.
    /// </summary>
    private void SetCriticalityStudyIdForScenario(int studyType)
    {
      Syrofen.Support.Support.IField scenarioField;
      Syrofen.Support.Support.IField studyTypeField;
      HmIDCollection allStudies;
      Syrofen.Domain.ISupportElementManager studyManager =
                          DomainDataSet.SupportElementManager("CriticalityStudy");
      scenarioField = studyManager.SupportElementField("CriticalityStudy_StudyScenarioID");
      studyTypeField = studyManager.SupportElementField("CriticalityStudyType");

      allStudies = studyManager.ElementIDs();

      for (int i = 0; i < allStudies.Count; i++)
      {
        if (m_currentActiveScenarioID ==
            (int)(scenarioField.GetValue(allStudies[i])) &&
            studyType == (int)studyTypeField.GetValue(allStudies[i]))
        {
          CriticalityStudyId = allStudies[i];
          break;
        }
      }
    }

    /// <summary>
    /// The parameterless form looks for studies whose type value is 0.
    /// </summary>
    private void SetCriticalityStudyIdForScenario()
    {
      SetCriticalityStudyIdForScenario(0);
    }

    public int CriticalityStudyId
    {
      get { return m_intCriticalityStudyId; }
      // Assigning through the property marks the ID as explicit by clearing the lookup flag,
      // including the assignment the lookup itself makes.
      set { m_intCriticalityStudyId = value; m_studyIdFromLookup = false; }
    }

    public int NumberOfCriticalitySegments
    {
      get
      {
        return m_criticalitySegmentNumber;
      }

    }
    protected sealed override IResultDataConnection
                                 NewResultDataConnection()
    {
      return new CriticalityResultDataConnection(DomainDataSet, this);
    }

    private void RunScenario(Syrofen.Calculations.Support.INumericalEngineInput engineInput)
    {
      m_currentActiveScenarioID = engineInput.ActiveScenario;
      // An explicitly assigned non-zero study ID is kept, so it overrides the per-scenario lookup.
      if (CriticalityStudyId == 0 || m_studyIdFromLookup)
      {
        // Reset first so that a failed lookup leaves 0 rather than the previous scenario's study.
        // Example: scenario 5 finds study 12 and sets the flag; a later run for scenario 6 with no
        // match ends at 0 with the flag false.
        m_intCriticalityStudyId = 0;
        SetCriticalityStudyIdForScenario();
        m_studyIdFromLookup = CriticalityStudyId != 0;
      }
      OnEngineLoadStarted();

      CriticalityEngineAdapter criticalityEngine =
      new CriticalityEngineAdapter(
          CriticalityResultDataConnection.CriticalityOutputFileName(
          DomainDataSet,
          CriticalityStudyId));


      // A license provider takes precedence and is passed with an empty Guid; otherwise the
      // application license is paired with this engine's compute ID.
      if (m_licenseProvider != null)
      {
        criticalityEngine.SetLicensingInfo(m_licenseProvider.GetActiveLicense(), Guid.Empty);
      }
      else
      {
        Guid guid = this.WaterObjectsComputeId;
        criticalityEngine.SetLicensingInfo(m_ApplicationLicense, guid);
      }

      String licenseKey = m_licenseKey;
      if (licenseKey != null)
      {
        criticalityEngine.SetLicenseKey(licenseKey);
      }

      string reportFileName =
        CriticalityResultDataConnection.ReportFileName(DomainDataSet, CriticalityStudyId);
      string outputFileName =
        CriticalityResultDataConnection.OutputFileName(DomainDataSet, CriticalityStudyId);
      Exception exc = null;
      // If Open fails, the adapter is closed and CalculationFinished is raised before rethrowing,
      // so listeners that saw load start still get a finish. Load-finished is not raised on this
      // path.
      try
      {
        criticalityEngine.Open(DomainDataSet, this, engineInput,
                               reportFileName, outputFileName, false);
      }
      catch (Exception e)
      {
        exc = e;
        criticalityEngine.Close();
        OnCalculationFinished(System.EventArgs.Empty);
        throw exc;
      }
      OnEngineLoadFinished();
      // The finally block closes the adapter whether RunCriticality returns or throws.
      try
      {
        criticalityEngine.ActiveScenarioID = m_currentActiveScenarioID;
        RunCriticality(criticalityEngine);
      }
      finally
      {
        criticalityEngine.Close();

      }
    }
  }
}
