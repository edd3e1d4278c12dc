/*
 * Writes headwalls from the domain data set into the InRoads manholes table. CreateElement makes
 * an InRoadsHeadwall and registers it in the project's HeadwallMap under its label. SetData then
 * fills it from the processor's values. InitializeResultsFields fills ResultsFields with the
 * result columns for the active numerical engine, and ExportElementSpecificDesignData later reads
 * those same keys, so the two methods must agree on which keys exist for each engine.
 */
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.StormSewer.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Units;

namespace Syrofen.InRoads.Export
{
  /// <summary>
  ///    The is the Syrofen InRoads exporter headwall tool class used to 
  ///    export headwalls to an Microsoft Access Data Format (.mdb) used by InRoads. 
  /// </summary>
  public class SyrofenInRoadsHeadwallExporter
       : InRoadsNodeExporter
  {
      public SyrofenInRoadsHeadwallExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, bool syncMode)
          : base(proj, processor, dataSet, syncMode)
      {
      }

    #region InRoadsElementExporter Members

    protected override InRoadsElement CreateElement(string label)
    {
      // The name is set before the map insert because the map key is read from the element's Name.
      InRoadsHeadwall pIR = new InRoadsHeadwall();
      pIR.Name = label;
      ProjectData.HeadwallMap.Add(pIR.Name, pIR);

      return pIR;
    }

    protected override DomainElementType GetDomainElementType()
    {
      return DomainElementType.Headwall;
    }

    /// <summary>
    /// The base node data is set first, then the headwall values are added on top of it.
    /// </summary>
    protected override void SetData()
    {
      base.SetData();
      // The cast relies on CreateElement having produced an InRoadsHeadwall for the current
      // element.
      InRoadsHeadwall inheadwall = CurrentInRoadsElement as InRoadsHeadwall;

      // A headwall gets one invert, so the same value goes to both InvertIn and InvertOut; e.g. an
      // invert of 98.4 exports as 98.4 in and 98.4 out. The direct double casts require both
      // processor values to be boxed doubles.
      double dIE = (double)Processor.GetValue("Physical_InvertElevation", CurrentId);

      inheadwall.InvertIn = dIE;
      inheadwall.InvertOut = dIE;
      inheadwall.RimElevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
      // UDX data is written last, after the base and headwall values are set, and uses the
      // headwall's domain element type.
      SetUDXData(inheadwall.DomainElementType());
    }
    protected override string GetElementTable()
    {
      // Headwalls are written to the manholes table named in InRoadsDataRef, since it has no
      // headwall table constant.
      return InRoadsDataRef.MANHOLETABLE;
    }
    /// <summary>
    /// Maps export column names to model result fields. The GVF engine reports bounding hydraulic
    /// grades and locally injected flow, while other engines report statistics over time. That
    /// means "RENDATIAIn"/"RENDATIAOut" exist only for GVF and "RENDATIA" only otherwise.
    /// </summary>
    protected override void InitializeResultsFields()
    {
      // Every result field below is looked up through the headwall element manager, so each name
      // must exist among headwall results.
      IDomainElementManager pMgr = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

      // The boundary type gets no unit; the other entries get one through AddResultField or
      // SetResultFieldUnit.
      ResultsFields.Add("HeadwallBoundary", pMgr.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults"));

      // StormFlow and TotalFlow map to the same total flow out field, so both export columns carry
      // the same value.
      AddResultField(pMgr, "StormFlow", "FlowOutResults_TotalFlowOut", "FlowOutResults", ProjectData.Units.DischargeUnit);
      AddResultField(pMgr, "TotalFlow", "FlowOutResults_TotalFlowOut", "FlowOutResults", ProjectData.Units.DischargeUnit);
      AddResultField(pMgr, "SumCA", "GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults", ProjectData.Units.AreaUnit);

      ResultsFields.Add("TimeToStructure", pMgr.ResultField("GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));

      // SumInjStormFlow is added in both branches but from a different source: locally injected
      // flow for GVFEngine, the maximum calculated inflow otherwise.
      if (NumericalEngineName == "GVFEngine")
      {
        ResultsFields.Add("RENDATIAIn", pMgr.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults"));
        SetResultFieldUnit("RENDATIAIn", ProjectData.Units.LengthUnit);
        ResultsFields.Add("RENDATIAOut", pMgr.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults"));
        SetResultFieldUnit("RENDATIAOut", ProjectData.Units.LengthUnit);

        ResultsFields.Add("SumInjStormFlow", pMgr.ResultField("NodeInflowResults_LocallyInjectedFlow", "NodeInflowResults"));
        SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
      }
      else
      {
        ResultsFields.Add("RENDATIA", pMgr.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics"));
        SetResultFieldUnit("RENDATIA", ProjectData.Units.LengthUnit);

        ResultsFields.Add("SumInjStormFlow", pMgr.ResultField("StandardNodeStatistics_MaxCalcedInflow", "StandardNodeStatistics"));
        SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
      }

      ResultsFields.Add("EGL", pMgr.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults"));
      SetResultFieldUnit("EGL", ProjectData.Units.LengthUnit);

      ResultsFields.Add("Headloss", pMgr.ResultField("BasicHeadlossResults_Headloss", "BasicHeadlossResults"));
      SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
    }

    protected override void ExportDesignData(DaoDatabase db)
    {
      base.ExportDesignData(db);
    }

    protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
    {
      double RENDATIAIn, RENDATIAOut;
      InRoadsHeadwall p = CurrentInRoadsElement as InRoadsHeadwall;

      // The keys RENDATIAIn and RENDATIAOut exist in ResultsFields only for GVFEngine, so this
      // branch must match the one in InitializeResultsFields or the lookups fail.
      if (NumericalEngineName == "GVFEngine")
      {
        IField pRENDATIAInField = ResultsFields["RENDATIAIn"];
        IField pRENDATIAOutField = ResultsFields["RENDATIAOut"];

        RENDATIAIn = (double)pRENDATIAInField.GetValue(CurrentInRoadsElement.HMId);
        RENDATIAOut = (double)pRENDATIAOutField.GetValue(CurrentInRoadsElement.HMId);

        // The larger of the two bounding grades is exported as the single RENDATIA. For example, an in
        // grade of 101.2 and an out grade of 101.5 export 101.5. When they are equal, the in grade
        // is used.
        if (RENDATIAOut > RENDATIAIn)
          recordset.SetFieldValue("RENDATIA", RENDATIAOut);
        else
          recordset.SetFieldValue("RENDATIA", RENDATIAIn);
      }
      else
      {
        // For other engines, headloss, energy grade and storm flow are written as values over
        // time; the GVFEngine branch writes none of these three.
        SetFieldValueOverTime(recordset, "Headloss");
        SetFieldValueOverTime(recordset, "EGL");
        SetFieldValueOverTime(recordset, "StormFlow");
      }

      // Sizing, frequency and a fixed user specified loss of 1 are written for every engine.
      SetFieldValue(recordset, "SizedLength", p.Length);
      SetFieldValue(recordset, "SizedWidth", p.Width);
      recordset.SetFieldValue("SizedFrequency", GetCurrentFrequency());

      SetFieldValue(recordset, "UserSpecifiedLoss", 1);

      // TotalFlow is written over time for every engine, after the engine-specific fields.
      SetFieldValueOverTime(recordset, "TotalFlow");
    }
    protected override string StatusFieldName
    {
      get
      {
        return string.Empty;
      }
    }

    #endregion



  }
}
