/*
 * Computes an isolation valve's distance from the end point of its reference pipe, expressed in
 * that pipe's unified length. The valve's scaled distance is multiplied by the ratio of the pipe's
 * unified length to its scaled length, then rounded. The single-element and bulk paths first point
 * the cached scaled distance, scaled length and reference pipe fields at the scenario's
 * alternatives. The scaled fields use alternative 1 and the reference pipe field uses alternative
 * 2, so the reads that follow use that scenario's data. A valve whose reference pipe value is not
 * an int gets NaN.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
  public sealed class IdahoIsoValveDistanceResultField : IdahoLengthResultField
  {
    /// <summary>
    /// Lazily resolved by ScaledDistanceFromEndPointField and ReferencePipeField; the cached
    /// objects are reused, and their ActiveAlternativeID is reset on every calculation.
    /// </summary>
    private IAlternativeField scaledDistanceFromEndPointField;
    private IAlternativeField refPipeField;

    /// <summary>
    /// Setting the unit also sets the scaled distance field's working unit, so the distance is read
    /// in the same unit as the one this field reports.
    /// </summary>
    public override Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
    {
      get
      {
        return base.WorkingUnitIndex;
      }
      set
      {
        ((IUnitizedField)ScaledDistanceFromEndPointField).WorkingUnitIndex = value;
        base.WorkingUnitIndex = value;
      }
    }

    public IdahoIsoValveDistanceResultField(
      IDomainDataSet domainDataSet,
      IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType,
      IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker) 
      : base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
    { }

    /// <summary>
    /// The ActiveAlternativeID assignments must come before any read, because the cached fields
    /// keep whichever alternative was set last.
    /// </summary>
    protected override object GetValueImpl(int elementID, int scenarioID)
    {
      IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
      int scaleAltID = scenario.AlternativeID(1);
      int topoAltID = scenario.AlternativeID(2);
      
      ScaledDistanceFromEndPointField.ActiveAlternativeID = scaleAltID;
      ScaledLengthField.ActiveAlternativeID = scaleAltID;
      ReferencePipeField.ActiveAlternativeID = topoAltID; 

      object refPipeID = ReferencePipeField.GetValue(elementID);

      // A reference pipe value that is not an int, for example null when no pipe is linked,
      // returns NaN instead of a distance.
      if (refPipeID is int)
      {
        double scaledPipeLength = ((IUnitizedField)ScaledLengthField).GetDoubleValue((int)refPipeID);
        double scaledDistance = ((IUnitizedField)ScaledDistanceFromEndPointField).GetDoubleValue(elementID);
        bool dummyBool;
        // The unified length of the reference pipe comes from the base class, and its bool output
        // is ignored. The rounding setting is read from the data set record, whereas the bulk path
        // below gets it as a parameter.
        double unifiedPipeLength = GetValueBasic((int)refPipeID, scenarioID, out dummyBool);
        double lengthRoundTo = RoundLengthToNearestField.GetDoubleValue(DomainDataSet.Id);
        return GetUnifiedDistanceFromPoint(scaledDistance, unifiedPipeLength, scaledPipeLength, lengthRoundTo);
      }

      return double.NaN;
    }

    /// <summary>
    /// Processes all the requested valves in one pass. It fetches scaled distances and reference
    /// pipe ids only for the given ids, but scaled lengths for every pipe, because valves may refer
    /// to any pipe.
    /// </summary>
    protected override System.Collections.IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID, double roundToNearest)
    {
      IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
      int scaleAltID = scenario.AlternativeID(1);
      int topoAltID = scenario.AlternativeID(2);

      ScaledDistanceFromEndPointField.ActiveAlternativeID = scaleAltID;
      ScaledLengthField.ActiveAlternativeID = scaleAltID;
      ReferencePipeField.ActiveAlternativeID = topoAltID;

      IHmIDToDoubleDictionary scaledDistances = (IHmIDToDoubleDictionary)ScaledDistanceFromEndPointField.GetValues(ids);
      IHmIDToObjectDictionary refPipeIDs = (IHmIDToObjectDictionary)ReferencePipeField.GetValues(ids);
      IHmIDToDoubleDictionary scaledPipeDictionary = (IHmIDToDoubleDictionary)ScaledLengthField.GetValues();
      IHmIDToDoubleDictionary distanceIsoValveDictionary =
        DictionaryLibrary.NewHmIDToDoubleDictionary(ids.Count);
      bool dummyBool; 
      IHmIDToObjectDictionaryEnumerator refPipeDictionaryEnumerator = refPipeIDs.GetEnumerator();
      // Results are keyed by valve id, and each valve's reference pipe id selects that pipe's
      // unified and scaled lengths.
      while (refPipeDictionaryEnumerator.MoveNext())
      {
        if (refPipeDictionaryEnumerator.Value is int)
        {
          distanceIsoValveDictionary[refPipeDictionaryEnumerator.Int32Key] = 
              GetUnifiedDistanceFromPoint(scaledDistances[refPipeDictionaryEnumerator.Int32Key], 
              GetValueBasic((int)refPipeDictionaryEnumerator.Value, scenarioID, out dummyBool),
              scaledPipeDictionary[(int)refPipeDictionaryEnumerator.Value], roundToNearest);
        }
        else
        { 
          distanceIsoValveDictionary[refPipeDictionaryEnumerator.Int32Key] = double.NaN;
        }
      }
      return distanceIsoValveDictionary;
    }

    /// <summary>
    /// Example: a scaled distance of 30 on a pipe with a scaled length of 120 and a unified length
    /// of 100 gives 30 × 100 / 120 = 25 before rounding. A scaled length of 0 yields infinity or
    /// NaN from the double division.
    /// </summary>
    private static double GetUnifiedDistanceFromPoint(double scaledDistance, double unifiedLength, double scaledLength,
                                                      double roundLengthToNearest)
    {
      double distanceFromEnd = scaledDistance * unifiedLength / scaledLength;
      return GetRoundedLength(distanceFromEnd, roundLengthToNearest);
    }

    /// <summary>
    /// Resolved once from the isolation valve support data with alternative type 1, matching the
    /// scenario alternative that GetValueImpl and GetValuesBasic assign to it.
    /// </summary>
    private IAlternativeField ScaledDistanceFromEndPointField
    {
      get
      {
        if (this.scaledDistanceFromEndPointField == null)
        {
          this.scaledDistanceFromEndPointField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
            "HMIGeometryReferenceNodeDistanceFromEndPoint", 1,
            (int)SupportElementType.IsolationValveData, 0);
        }
        return scaledDistanceFromEndPointField;
      }
    }

    /// <summary>
    /// Resolved once with alternative type 2, matching the scenario alternative assigned to it
    /// before each read; it yields the id of the valve's reference pipe.
    /// </summary>
    private IAlternativeField ReferencePipeField
    {
      get
      {
        if (this.refPipeField == null)
        {
          this.refPipeField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField(
            "HMITopologyReferenceNodeLinkID", 2,
            (int)SupportElementType.IsolationValveData, 0);
        }
        return refPipeField;
      }
    }
  }
}
