/*
 * Returns Froude numbers at the start or end section of a link, for one time step or over all time
 * steps, by delegating to FLDResultLibrary with the scenario's output reader. Closed readers,
 * non-link elements and unrecognised field names give NaN, or an all-NaN array sized for the
 * scenario.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  public class FLDBoundingFroudeResultsDataBroker : FLDResultRecordDataBrokerBase
  {
    public FLDBoundingFroudeResultsDataBroker(FLDResultDataConnection resultDataConnection)
      : base(resultDataConnection, FLDElementRecordFieldTypeId.BoundingFroudeResults)
    {
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);

      // StopFroude maps to the end section and StartFroude to the start section. Only links are
      // handled; nodes fall through to NaN.
      if (dwReader.IsOpen() && dwReader.IsLinkValid(elementID))
        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingFroudeResults_StopFroude:
            return FLDResultLibrary.GetFroudeNumber(dwReader, elementID, scenarioID, timeStep, OutputReader.SectionPositions.EndSection);
          case FLDElementRecordFieldTypeId.BoundingFroudeResults_StartFroude:
            return FLDResultLibrary.GetFroudeNumber(dwReader, elementID, scenarioID, timeStep, OutputReader.SectionPositions.StartSection);
          default:
            return double.NaN;
        }

      return double.NaN;
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);

      // Same open-reader and valid-link gate as GetValue. Every fallback is a fresh NaN array from
      // NaNDoubleArray for the scenario.
      if (dwReader.IsOpen() && dwReader.IsLinkValid(elementID))
        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingFroudeResults_StartFroude:
            return FLDResultLibrary.GetFroudeNumberOverTime(dwReader, elementID, scenarioID, OutputReader.SectionPositions.StartSection);
          case FLDElementRecordFieldTypeId.BoundingFroudeResults_StopFroude:
            return FLDResultLibrary.GetFroudeNumberOverTime(dwReader, elementID, scenarioID, OutputReader.SectionPositions.EndSection);
          default:
            return NaNDoubleArray(scenarioID);
        }

      return NaNDoubleArray(scenarioID);
    }
  }
}
