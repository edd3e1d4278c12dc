/*
 * Computes energy grade values for links and nodes in a scenario, either for one time step or for
 * every time step. Each value adds a velocity term to hydraulic grade results, which it fetches
 * from the sibling hydraulic grade and velocity brokers through the shared result data connection.
 * Each call asks the connection for the scenario's output reader. It returns NaN, or an all-NaN
 * array, when that reader is not open or when the element and field name match no branch. For
 * single values, the inlet result is raised to at least the outlet result and to a floor. The
 * floor is the link's upstream invert or, for some node types, the highest outlet energy grade
 * among connected links. The over-time path applies neither floor.
 */
using System;
using System.Diagnostics;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.Domain
{
  public sealed class FLDBoundingEnergyGradeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
  {
    #region Constructors

    /// <summary>
    /// Binds the broker to the BoundingEnergyGradeLineResults record, whose In and Out fields are
    /// the only field names handled below.
    /// </summary>
    public FLDBoundingEnergyGradeResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
      : base(resultDataConnection, FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults)
    {
    }

    #endregion

    #region Public, override hot members

    /// <summary>
    /// Returns a boxed double. Links, and valid nodes of type Nodus, Reservoir, Tank or
    /// FreeOutfall, use bounding In/Out results. Other valid nodes and non-coincident external
    /// inflows use basic single-value results. Anything else, or an unrecognised field name, falls
    /// through to NaN.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);
      DomainElementType elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

      // With a closed reader, NaN is returned before any sibling broker is queried.
      if (!dwReader.IsOpen())
        return double.NaN;

      if (dwReader.IsLinkValid(elementID) || (dwReader.IsNodeValid(elementID) && (elementType == DomainElementType.Nodus ||
                                                                                        elementType == DomainElementType.Reservoir ||
                                                                                        elementType == DomainElementType.Tank ||
                                                                                        elementType == DomainElementType.FreeOutfall)))
      {
        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineIn:
            double upstreamHydraulicGrade = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults_HydraulicGradeLineIn, timeStep);
            double upstreamVelocity = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingVelocityResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingVelocityResults_VelocityIn, timeStep);
            // Energy grade is hydraulic grade plus velocity squared over 64.348; for example, a
            // grade of 100 and a velocity of 8 give 100 + 64/64.348 ≈ 100.995.
            double upstreamValue = upstreamHydraulicGrade + upstreamVelocity * upstreamVelocity/64.348;
            // Recursive call for the Out field of the same element. The Out case never calls back
            // into the In case, so this terminates, and it keeps In at least as high as Out.
            double maxValue1 = (double)GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineOut, timeStep);
            upstreamValue = Math.Max(upstreamValue, maxValue1);
            // Negative infinity is the neutral start for the Max below, so an element with no
            // floor keeps its computed value.
            double minInvertElevation = double.NegativeInfinity;

            // For links the floor is the upstream invert elevation. For nodes it is the largest
            // outlet energy grade among connected links, despite the variable name.
            if (dwReader.IsLinkValid(elementID))
              minInvertElevation = this.GetUpstreamInvertElevationInFeet(elementID, scenarioID);
            else if (dwReader.IsNodeValid(elementID))
              minInvertElevation = GetNodeConnectedUpstreamLinkMaxEGLOut(elementID, scenarioID, timeStep);

            // Math.Max returns NaN when either argument is NaN, so a NaN grade or velocity from
            // the sibling brokers survives this step and is not caught by the assertion.
            upstreamValue = Math.Max(upstreamValue, minInvertElevation);
            Debug.Assert(!double.IsPositiveInfinity(upstreamValue) && !double.IsNegativeInfinity(upstreamValue));

            return upstreamValue;

          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineOut:

            // Nodes in this branch get no floor, because minimumInvertElevation stays negative
            // infinity unless the element is a link.
            double downstreamValue = 0;
            double downstreamHydraulicGrade = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults_HydraulicGradeLineOut, timeStep);
            double downstreamVelocity = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingVelocityResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingVelocityResults_VelocityOut, timeStep);
            downstreamValue = downstreamHydraulicGrade + downstreamVelocity * downstreamVelocity/64.348;
            double minimumInvertElevation = double.NegativeInfinity;

            if (dwReader.IsLinkValid(elementID))
              minimumInvertElevation = GetDownstreamInvertElevationInFeet(elementID, scenarioID);

            downstreamValue = Math.Max(downstreamValue, minimumInvertElevation);
            Debug.Assert(!double.IsPositiveInfinity(downstreamValue) && !double.IsNegativeInfinity(downstreamValue));

            return downstreamValue;
        }
      }
      else if (dwReader.IsNodeValid(elementID) || elementType == DomainElementType.NonCoincidentExternalInflow)
      {
        double hydraulicGrade;
        double velocityHead;

        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineIn:
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineOut:
            hydraulicGrade = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BasicHydraulicGradeResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BasicHydraulicGradeResults_HydraulicGrade, timeStep);
            velocityHead = (double)ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BasicVelocityResults).GetValue(elementID, scenarioID, FLDElementRecordFieldTypeId.BasicVelocityResults_Velocity, timeStep);

            // A NaN velocity counts as zero, so a grade of 50 with no velocity result returns 50
            // rather than NaN.
            if (double.IsNaN(velocityHead))
              velocityHead = 0;

            double energyGrade = hydraulicGrade + velocityHead * velocityHead / 64.348;
            return energyGrade;
        }
      }

      return double.NaN;
    }

    /// <summary>
    /// Returns an array from NaNDoubleArray for the scenario, and any entry not written stays NaN.
    /// Node-type elements are tested before links here, the reverse of GetValue, and calibration
    /// non-coincident inflows are also accepted.
    /// </summary>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);
      DomainElementType elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      double[] valuesOverTime = NaNDoubleArray(scenarioID);

      if (!dwReader.IsOpen())
        return valuesOverTime;

      if (dwReader.IsNodeValid(elementID) || elementType == DomainElementType.NonCoincidentExternalInflow || elementType == DomainElementType.FLOCalibrationNonCoincidentInflow)
      {
        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineIn:
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineOut:

            int valuesOverTimeCount = valuesOverTime.Length;
            double[] hydraulicGrades = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BasicHydraulicGradeResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BasicHydraulicGradeResults_HydraulicGrade);
            double[] velocityHeads = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BasicVelocityResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BasicVelocityResults_Velocity);

            // The loop length comes from the result array, so the sibling arrays must be at least
            // as long. There is no NaN-to-zero substitution or floor here, so a NaN velocity makes
            // that step NaN.
            for (int timeStep = 0; timeStep < valuesOverTimeCount; ++timeStep)
              valuesOverTime[timeStep] = hydraulicGrades[timeStep] + velocityHeads[timeStep] * velocityHeads[timeStep] / 64.348;

            return valuesOverTime;
        }
      }
      else if (dwReader.IsLinkValid(elementID))
      {
        switch (fieldTypeName)
        {
          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineIn:
            // Same velocity term as GetValue, but unlike GetValue the In series is not raised to
            // the Out series or to the upstream invert.
            int valuesInOverTimeCount = valuesOverTime.Length;
            double[] upstreamHydraulicGrades = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults_HydraulicGradeLineIn);
            double[] upstreamVelocityHeads = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingVelocityResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingVelocityResults_VelocityIn);

            //EnergyHeadIn = HydraulicHeadIn + velocityHeadIn
            for (int timeStep = 0; timeStep < valuesInOverTimeCount; ++timeStep)
              valuesOverTime[timeStep] = upstreamHydraulicGrades[timeStep] + upstreamVelocityHeads[timeStep] * upstreamVelocityHeads[timeStep] / 64.348;

            return valuesOverTime;

          case FLDElementRecordFieldTypeId.BoundingEnergyGradeLineResults_EnergyGradeLineOut:

            // The Out series is likewise not floored at the downstream invert.
            int valuesOutOverTimeCount = valuesOverTime.Length;
            double[] downstreamHydraulicGrades = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingHydraulicGradeResults_HydraulicGradeLineOut);
            double[] downstreamVelocityHeads = (double[])ResultDataConnection.ResultRecordDataBroker(FLDElementRecordFieldTypeId.BoundingVelocityResults).GetValuesOverTime(elementID, scenarioID, FLDElementRecordFieldTypeId.BoundingVelocityResults_VelocityOut);

            //EnergyHeadOut = HydraulicHeadOut + velocityHeadOut

            for (int timeStep = 0; timeStep < valuesOutOverTimeCount; ++timeStep)
              valuesOverTime[timeStep] = downstreamHydraulicGrades[timeStep] + downstreamVelocityHeads[timeStep] * downstreamVelocityHeads[timeStep] / 64.348;

            return valuesOverTime;
        }
      }

      // Unrecognised field names in either branch, and elements matching neither branch, return
      // the all-NaN array.
      return valuesOverTime;
    }
    #endregion

    #region private helper functions
    /// <summary>
    /// Both wrappers fetch both inverts and keep only the one they need.
    /// </summary>
    private double GetUpstreamInvertElevationInFeet(int elementID, int scenarioID)
    {
      double upstreamInvert;
      double downstreamInvert;
      GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert);
      return upstreamInvert;
    }

    private double GetDownstreamInvertElevationInFeet(int elementID, int scenarioID)
    {
      double upstreamInvert;
      double downstreamInvert;
      GetInvertElevationsInFeet(elementID, scenarioID, out downstreamInvert, out upstreamInvert);
      return downstreamInvert;
    }

    /// <summary>
    /// Reads both section inverts of a link from the scenario's reader via FLDResultLibrary,
    /// passing upstreamInvert as the first and downstreamInvert as the second out argument.
    /// </summary>
    private void GetInvertElevationsInFeet(int elementID, int scenarioID, out double downstreamInvert, out double upstreamInvert)
    {
      DWOutputReader dwOutputReader = FLDResultDataConnection.OutputReader(scenarioID);
      FLDResultLibrary.GetStartAndStopSectionInverts(dwOutputReader, elementID, out upstreamInvert, out downstreamInvert);
    }

    /// <summary>
    /// Merges the node's incoming and outgoing link ids. It then returns the largest Out energy
    /// grade among valid links whose first section index differs from the node's section index. If
    /// no link qualifies, it returns negative infinity, which leaves the caller's Max unchanged.
    /// </summary>
    private double GetNodeConnectedUpstreamLinkMaxEGLOut(int nodeId, int scenarioId, int timeStep)
    {
      var domainDataSet = this.ResultDataConnection.DomainDataSet;
      var upstreamLinkId = ((IDomainDataSetSearch)domainDataSet).GetIncomingLinkIDsToNode(nodeId);
      var downstreamLinkId = ((IDomainDataSetSearch)domainDataSet).GetOutcomingLinkIDsFromNode(nodeId);
      HmIDCollection connectedLinkIds = upstreamLinkId;
      // AddRange appends to the collection returned for incoming links rather than to a new one.
      connectedLinkIds.AddRange(downstreamLinkId);
      OutputReader.DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioId);
      double maxEgl = double.NegativeInfinity;
      
      // The node's section index is compared with each link's first section index, so links whose
      // first section is the node's own section are skipped.
      int nodeConnectedSectionId = (int)reader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId];
      for (int index = 0; index < connectedLinkIds.Count; ++index)
      {
        int linkId = connectedLinkIds[index];
        // The Contains check skips links absent from the map before its indexer is used.
        if (reader.IsLinkValid(linkId) && reader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
        {
          int linkFirstSectionId = (int)reader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId];
          if (linkFirstSectionId != nodeConnectedSectionId)
          {
            {
              // GetValue on a link with the Out field takes the link branch, which does not
              // recurse further.
              double linkNodeEGLOut = (double)this.GetValue(linkId, scenarioId, "BoundingEnergyGradeLineResults_EnergyGradeLineOut", timeStep);
              maxEgl = Math.Max(maxEgl, linkNodeEGLOut);
            }
          }
        }
      }
      return maxEgl;
    }
    #endregion
  }
}
