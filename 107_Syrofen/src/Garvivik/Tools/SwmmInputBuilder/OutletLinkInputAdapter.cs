/*
 * Turns a control-structure outlet into one SWMM OUTLETS row, choosing between a functional
 * discharge equation and a tabular rating curve based on the adapter's structure kind.
 * ApplyOutletFieldsToDataChunk registers the fields that the mapping steps later read from
 * ControlStructureDataChunk by CurrentID. BuildSwmmInputSections fills the row through
 * MapFunctionData or MapOutletCurveData and then calls the outlet base builder. The curve path
 * also adds a named curve to the input file and references it from the row.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
  

  public class OutletLinkInputAdapter : OutletSwmmInputAdapter
  {
    #region Constructors
    public OutletLinkInputAdapter(DynamicDomainDataSet proj, SwmmInputFile file, ControlElementInputAdapter elementAdapter, GarvivikSwmmInputBuilder builder) : base(proj, file, elementAdapter, builder)
    {
    }
    #endregion

    #region Adapter interface functions
    protected override void ApplyOutletFieldsToDataChunk(DataChunk dataChunk)
    {
      var manager = new DataManager();
      // Both flow-unit fields are registered, but a given functional outlet reads only one of
      // them, and MapFunctionData picks it by unit system.
      manager.AddEntry("DepthOrHeadType", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual);
      manager.AddEntry("ControlFunctionUSFlowUnit", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual);
      manager.AddEntry("ControlFunctionSIFlowUnit", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual);
      manager.AddEntry("CsConduitControlFunctionType_CsConduitControlCoefficient", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_ParamContext);
      manager.AddEntry("CsConduitControlFunctionType_CsConduitControlExponent", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual, Syrofen.Support.User.MessageKeys.Generic_Time);
      manager.AddEntry("OutletRatingCurve", SupportElementType.ControlStructureElementElementManager, true, DataChunkletType.Individual);
      SwmmDataHelper.Instance.ApplyToDataChunk(manager, dataChunk);
    }

    public override void BuildSwmmInputSections()
    {
      //Build OUTLETS record
      var outletsSection = (SwmmOutletInputSection)InputFile.GetSection("OUTLETS");
      var outRow = outletsSection.NewInputRow();
      CurrentRow = outRow;

      // US customary and metric functions share one mapper that differs only in the source unit
      // system. Structure kinds other than these three get no outlet type, coefficient or curve in
      // this row.
      switch (m_ControlElementInputAdapter.StructureEnum)
      {
        case CsControlStructureEnum.OutletFunction:
          MapFunctionData(outRow, UnitConversionManager.UnitSystemIndex.UsCustomary);
          break;
        case CsControlStructureEnum.OutletFunctionMetric:
          MapFunctionData(outRow, UnitConversionManager.UnitSystemIndex.Si);
          break;
        case CsControlStructureEnum.Outlet:
          MapOutletCurveData(outRow);
          break;
      }

      base.BuildSwmmInputSections();
    }
    #endregion

    #region Private helper functions
    /// <summary>
    /// The coefficient is converted in place through ref, from the element's unit system and flow
    /// unit to the input file's equation-coefficient system and flow unit. The exponent is passed
    /// by value, so the mapped exponent stays the value stored on the element.
    /// </summary>
    private void MapFunctionData(SwmmInputRow row, UnitConversionManager.UnitSystemIndex functionUnitSystem)
    {
      //Map OutletType data
      MapValueToSection<DepthOrHeadTypeEnum>(ControlStructureDataChunk, row, "DepthOrHeadType", "OutletType", funcType => funcType == DepthOrHeadTypeEnum.Depth ? "FUNCTIONAL/DEPTH" : "FUNCTIONAL/HEAD");

      //Extract data to convert units
      double coefficient = (double)ControlStructureDataChunk.GetValueAndValidate("CsConduitControlFunctionType_CsConduitControlCoefficient", CurrentID, (int)SupportElementType.ControlStructureElementElementManager);
      double exponent = (double)ControlStructureDataChunk.GetValueAndValidate("CsConduitControlFunctionType_CsConduitControlExponent", CurrentID, (int)SupportElementType.ControlStructureElementElementManager);
      // The SI path reads ControlFunctionSIFlowUnit, and every other unit system reads the US
      // flow-unit field.
      string flowUnitKey = functionUnitSystem == UnitConversionManager.UnitSystemIndex.Si ? "ControlFunctionSIFlowUnit" : "ControlFunctionUSFlowUnit";
      var sourceFlowUnit = (UnitConversionManager.UnitIndex)ControlStructureDataChunk.GetValue(flowUnitKey, CurrentID);

      //Convert units and map
      SwmmInputCalculator.ConvertOutletFunctionUnits(functionUnitSystem, sourceFlowUnit, InputFile.EquationCoefficientUnitSystem, InputFile.FlowUnit, ref coefficient, exponent);
      // Both numbers are already in the file's units after the conversion above, so they are
      // mapped as unitless.
      MapUnitizedValueToSection(coefficient, row, "QCoeffQTable", Unit.UnitlessUnit);
      MapUnitizedValueToSection(exponent, row, "QExpon", Unit.UnitlessUnit);
    }

    private void MapOutletCurveData(SwmmInputRow row)
    {
      //Map OutletType data
      MapValueToSection<DepthOrHeadTypeEnum>(ControlStructureDataChunk, row, "DepthOrHeadType", "OutletType", funcType => funcType == DepthOrHeadTypeEnum.Depth ? "TABULAR/DEPTH" : "TABULAR/HEAD");

      //Extract data to convert units
      var rating = (Domain.ICollectionFieldListManager)ControlStructureDataChunk.GetValue("OutletRatingCurve", CurrentID);
      // The curve name comes from the element label, so a label of OF1 gives OF1_RatingCurve. The
      // same string names the curve written below and is stored in the row, so the two must stay
      // identical.
      string curveName = CurrentLabel + "_RatingCurve";

      //Map to export
      SwmmExportLibrary.MapCollectionFieldManagerToCurve(rating, "OutletRatingCurve_CsDepth", InputFile.ElevationUnit, "OutletRatingCurve_CsDischarge", InputFile.FlowUnit, InputFile, "Rating", curveName);
      // On the tabular path the QCoeffQTable column holds the curve name, whereas the functional
      // path stores the converted coefficient in that same column.
      row.SetValue("QCoeffQTable", curveName);
    }
    #endregion
  }
}
