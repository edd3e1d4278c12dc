/*
 * Supplies hydraulic grade results for sewer and pressure elements by choosing, per element, which
 * stored result stands in for its grade. Boundary elements read their own boundary result, though
 * an outfall may take the outgoing grade of its upstream pipe instead. Catch basins read the
 * incoming grade line, other gravity nodes read the outgoing grade line, and anything else falls
 * through to the pressure results reader. GetValue answers for one caller time step, translated to
 * the gravity file's hydraulic step index. GetValuesOverTime builds one value per uber time step,
 * mapping each to a hydraulic or pressure step and writing NaN where none matches.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Registered under the BasicHydraulicGradeResults name passed to the base. Paths with no usable
  /// result return NaN or a NaN array.
  /// </summary>
  public class SewerBasicHydraulicGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    private WaterNodeRecordDataBroker m_IdahoNodeResultDataBroker;

    public SewerBasicHydraulicGradeResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
      : base(resultDataConnection, "BasicHydraulicGradeResults")
    {
      m_IdahoNodeResultDataBroker = new WaterNodeRecordDataBroker(resultDataConnection);
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The connection returns a wrapper, which in turn yields the scenario's gravity reader. Each
      // branch below tests IsOpen on that reader separately.
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      // Translated before any branch needs it. A value of -1 means the caller's step has no
      // matching hydraulic step in the gravity file, and each gravity branch turns that into NaN.
      // The pressure branch ignores it and passes the raw step on.
      int translatedTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
      int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

      // Only outfall managers and boundary conditions count as boundary elements. The outfall test
      // runs only for them, because it reads a field from those managers.
      bool isElementSewerBoundaryElement = ((domainElementTypeID == (int)DomainElementType.OutfallElementManager) 
        || (domainElementTypeID == (int)DomainElementType.BoundaryCondition));

      bool isElementOutfall = false;

      if (isElementSewerBoundaryElement)
      {
        isElementOutfall = IsBoundaryElementOutfall(elementID, domainElementTypeID);
      }

      // Boundary branch: taken for a boundary element with a valid boundary result, or for any
      // outfall even without one. When the reader is closed, all three gravity branches are
      // skipped and control reaches the pressure branch.
      if (sewerGravityEPSOutputReader.IsOpen() 
        && ((sewerGravityEPSOutputReader.IsBoundaryValid(elementID) && isElementSewerBoundaryElement) 
        || isElementOutfall))
      {
        if (translatedTimeStep == -1)
        {
          return Double.NaN;
        }

        // An outfall's grade comes from its upstream pipe. That lookup gets the caller's
        // untranslated step, the same index this method received.
        if (isElementOutfall)
        {
          return GetUpstreamRENDATIAForOutfallBoundaryElement(elementID, scenarioID, sewerGravityEPSOutputReader, timeStep);
        }
        return sewerGravityEPSOutputReader.GetDoubleResult(translatedTimeStep, ElementResultType.Boundary, elementID, fieldTypeName);
      }
      else if (sewerGravityEPSOutputReader.IsOpen() 
        && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager)
      { //Force hydraulic grade for inlets to be bounding, so no 0 pressure gradient lines.  
        if (translatedTimeStep == -1)
        {
          return Double.NaN;
        }
        return sewerGravityEPSOutputReader.GetDoubleResult(translatedTimeStep, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
      }
      else if (sewerGravityEPSOutputReader.IsOpen() 
        && sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
      {
        if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
        {
          return Double.NaN; //Well, if it doesn't have a pipe connection, it is essentially an inlet node and may
          //not have a result for hydraulic grade line out.  So just pass NaN instead of attempting to read a result
          //that might crash.
        }

        if (translatedTimeStep == -1)
        {
          return Double.NaN;
        }

        return sewerGravityEPSOutputReader.GetDoubleResult(translatedTimeStep, ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
      }
      else
      {
        // Reached for elements with no gravity result, and also whenever the gravity reader is not
        // open. The reader is looked up per element, so the null check covers elements that no
        // pressure reader serves.
        PressureResultsReader wnReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

        if (wnReader != null && wnReader.NodeIDExists(elementID.ToString()))
        {
          if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade")
          {
            // Only the plain hydraulic grade field is served for pressure nodes. It is read
            // through the PressureSystemNodeResults broker with the caller's untranslated step,
            // and any other field name gives NaN.
            IResultRecordDataBroker waterElementResultDataBroker = ResultDataConnection.ResultRecordDataBroker("PressureSystemNodeResults");
            return (double)waterElementResultDataBroker.GetValue(elementID, scenarioID, "PressureSystemNodeResults_CalculatedHydraulicGrade", timeStep);
          }
          else
          {
            return Double.NaN;
          }
        }
        else
        {
          return Double.NaN;
        }
      }
    }

    /// <summary>
    /// Returns one value per uber time step when the reader is a SewerGravityEPSOutputReader. Any
    /// other open gravity reader gives a one-element array. A closed reader, or a field other than
    /// BasicHydraulicGradeResults_HydraulicGrade, gives a NaN array.
    /// </summary>
    public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      int domainElementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      bool isElementSewerBoundaryElement = ((domainElementTypeID == (int)DomainElementType.OutfallElementManager)
      || (domainElementTypeID == (int)DomainElementType.BoundaryCondition));

      bool isElementOutfall = false;

      if (isElementSewerBoundaryElement)
      {
        isElementOutfall = IsBoundaryElementOutfall(elementID, domainElementTypeID);
      }

      if (sewerGravityEPSOutputReader.IsOpen())
      {
        // For other reader types the series is just GetValue at step 0 wrapped in a one-element
        // array, with no per-step mapping.
        if (!(sewerGravityEPSOutputReader is SewerGravityEPSOutputReader))
        {
          return new double[]{(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        }

        if (fieldTypeName == "BasicHydraulicGradeResults_HydraulicGrade"
          && sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
        {
          // Only the length of this array is used; it fixes how many uber steps the output covers.
          double[] TimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          int cTimeStepCount = TimeStepsInSeconds.Length;
          double[] rendatiaArray = NewValuesOverTimeArray(cTimeStepCount);

          int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)sewerGravityEPSOutputReader.Header).NumberOfHydraulicTimeSteps;
          double[] hydraulicGrades = null;

          // The element classes match GetValue, but the tests below run in a different order. A
          // boundary-valid element reads its own boundary series even if it is an outfall. The
          // upstream pipe is used only for an outfall that matched none of the earlier tests.
          if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID) 
            || (sewerGravityEPSOutputReader.IsBoundaryValid(elementID) && isElementSewerBoundaryElement) 
            || StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager
            || isElementOutfall)
          {
            if (sewerGravityEPSOutputReader.IsBoundaryValid(elementID) && isElementSewerBoundaryElement)
            {
              hydraulicGrades = sewerGravityEPSOutputReader.GetDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);
            }
            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchBasinElementManager)
            {
              hydraulicGrades = sewerGravityEPSOutputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn");
            }
            else if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
            {
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
              {
                return NaNDoubleArray(scenarioID);
              }
              hydraulicGrades = sewerGravityEPSOutputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
            }
            else if (isElementOutfall)
            {
              return GetUpstreamRENDATIAForOutfallBoundaryElementOverTime(elementID, scenarioID, sewerGravityEPSOutputReader);
            }

            // A null series yields a full NaN array rather than a partly filled one.
            if (hydraulicGrades == null)
            {
              return NaNDoubleArray(scenarioID);
            }

            // Maps each uber step k to the gravity file's hydraulic index. For example, if k = 4
            // maps to 2, slot 4 gets hydraulicGrades[2]; a step mapping to -1 gets NaN.
            for (int k = 0; k < cTimeStepCount; k++)
            { //It would likely be faster to use Buffer.BlockCopy, but not really certain that all translations are identity.
              int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, k);
              if (translatedTimeStepIndex == -1)
              {
                rendatiaArray[k] = Double.NaN;
              }
              else
              {
                rendatiaArray[k] = hydraulicGrades[translatedTimeStepIndex];
              }
            }
          }
          else
          {
            // Pressure nodes: the whole grade series is read once, then each uber step is mapped
            // into the pressure file that holds this element.
            PressureResultsReader wnReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

            if (wnReader != null && wnReader.NodeIDExists(elementID.ToString()))
            {
              double[] nodeHydraulicGrades = wnReader.GetHydraulicGradesForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture));
              if (nodeHydraulicGrades == null)
              {
                return NaNDoubleArray(scenarioID);
              }

              for (int k = 0; k < cTimeStepCount; k++)
              { //It would likely be faster to use Buffer.BlockCopy, but not really certain that all translations are identity.
                // The file index depends only on scenario and element, so it is the same on every
                // pass. The translated step then indexes nodeHydraulicGrades, and -1 means there
                // is no pressure step at that uber step.
                int pressureReaderIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
                int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedPressureTimeStepIndex(scenarioID, pressureReaderIndex, k);
                if (translatedTimeStepIndex == -1)
                {
                  rendatiaArray[k] = Double.NaN;
                }
                else
                {
                  rendatiaArray[k] = nodeHydraulicGrades[translatedTimeStepIndex];
                }
              }
            }
            else
            {
              return NaNDoubleArray(scenarioID);
            }
          }

          return rendatiaArray;
        }
      }

      return NaNDoubleArray(scenarioID);
    }

    /// <summary>
    /// Re-checks the element type, so it returns false for any non-boundary type without touching
    /// the domain field. For boundary elements it reads BoundaryConditionType from that type's
    /// manager and compares it with Outfall.
    /// </summary>
    private bool IsBoundaryElementOutfall(int nodeID, int domainElementType)
    {
      bool isElementSewerBoundaryElement = ((domainElementType == (int)DomainElementType.OutfallElementManager) 
        || (domainElementType == (int)DomainElementType.BoundaryCondition));

      if (isElementSewerBoundaryElement)
      {
        //Check if the boundary element is an outfall.
        IField sudsDomainField = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementType).DomainElementField("BoundaryConditionType", "BoundaryCondition");
        if ((BoundaryConditionTypeEnum)sudsDomainField.GetValue(nodeID) == BoundaryConditionTypeEnum.Outfall)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Picks the pipe whose outgoing grade stands for the outfall. Among links entering the node,
    /// it drops the conduit the output header lists as the node's downstream conduit, and any pump.
    /// It returns the first remaining ID, or -1 when none is left. For example, incoming links 12,
    /// 15 and 20, with 15 downstream and 20 a pump, give 12. With several upstream pipes, only the
    /// first in list order counts.
    /// </summary>
    private int GetUpstreamPipeIDForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader)
    {
      HmIDCollection incomingTimeStepsElementIDs = new HmIDCollection();

      HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
      int downstreamLinkID = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
      int linkID = 0;
      DomainElementType connectedElementType;
      int numberOfIncomingLinks = 0;
      if (incomingLinkIDs.Count > 0)
      {
        for (int i = 0; i < incomingLinkIDs.Count; i++)
        {
          linkID = incomingLinkIDs[i];
          connectedElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(linkID);
          if (linkID != downstreamLinkID && connectedElementType != DomainElementType.PumpElementManager)
          {
            incomingTimeStepsElementIDs.Add(linkID);
            numberOfIncomingLinks++;
          }
        }
      }

      if (incomingTimeStepsElementIDs.Count > 0)
      {
        int upstreamLinkID = incomingTimeStepsElementIDs[0];
        return upstreamLinkID;
      }
      return -1;
    }

    private double GetUpstreamRENDATIAForOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, int timeStep)
    {
      int upstreamPipeID = GetUpstreamPipeIDForOutfallBoundaryElement(elementID, scenarioID, outputReader);

      // IDs of zero or less, including the -1 sentinel, give NaN without querying the conduit
      // broker.
      if (upstreamPipeID > 0)
      {
        IResultRecordDataBroker conduitElementResultDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
        return (double)conduitElementResultDataBroker.GetValue(upstreamPipeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut", timeStep);
      }

      return Double.NaN;
    }

    /// <summary>
    /// Over-time twin of the single-step lookup. The array comes straight from the conduit broker,
    /// so its length and step mapping are whatever that broker produces.
    /// </summary>
    private double[] GetUpstreamRENDATIAForOutfallBoundaryElementOverTime(int elementID, int scenarioID, IGravityOutputReader outputReader)
    {
      int upstreamPipeID = GetUpstreamPipeIDForOutfallBoundaryElement(elementID, scenarioID, outputReader);

      if (upstreamPipeID > 0)
      {
        IResultRecordDataBroker conduitElementResultDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");
        return (double[])conduitElementResultDataBroker.GetValuesOverTime(upstreamPipeID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut");
      }

      return NaNDoubleArray(scenarioID);
    }
  }
}
