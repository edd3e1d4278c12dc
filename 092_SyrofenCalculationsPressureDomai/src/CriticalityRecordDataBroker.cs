/*
 * Answers result-field queries for criticality records. It matches the requested field name and
 * forwards the query to the CriticalityReaderWriter that the result connection supplies for the
 * scenario. GetValue serves scenario-wide values, per-element values and segment collections.
 * GetValuesForElementIDs serves only the three segment collections, merging every requested
 * segment into one ID collection under key 0. Time-varying queries get an all-NaN array sized to
 * the scenario's time steps. The segment helpers walk a segment's outage element list and, for
 * valves and pipes, also its segment element list, keeping IDs whose domain element type matches.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.Support;

using Syrofen.Calculations.Pressure.ResultsReader;


namespace Syrofen.Calculations.Pressure.Domain
{
  /// <summary>
  /// Implements the GetValue and property value retrieval method for 
  /// the HmiScenarioResultRecord model object.
  /// </summary>
  public sealed class CriticalityRecordDataBroker : ResultRecordDataBrokerBase
  {
    public CriticalityRecordDataBroker(IResultDataConnection resultDataConnection,
                                 string resultRecordTypeName)
      : base(resultDataConnection, resultRecordTypeName)
    { }

    /// <summary>
    /// elementID is passed to the per-element reader calls and timeStep is never read. A missing
    /// reader gives NaN, and an unknown field name with a reader present throws.
    /// </summary>
    public sealed override object GetValue(
      int elementID,
      int scenarioID,
      string fieldTypeName,
      int timeStep
      )
    {
      // The connection is cast to CriticalityResultDataConnection, which throws
      // InvalidCastException for any other connection type. The reader is fetched again on every
      // call.
      CriticalityReaderWriter criticalityOutputReader =
          ((CriticalityResultDataConnection)ResultDataConnection).CriticalityOutputReader(scenarioID);

      // With no reader for the scenario, every field name, known or not, falls through to the NaN
      // at the end.
      if (criticalityOutputReader != null)
      {
        // Names are compared with String.Equals, which is exact and case-sensitive, and the first
        // matching branch answers.
        if (fieldTypeName.Equals("HmiScenarioResultRecord_CritAverageSysShortfallPercent"))
        {
          return criticalityOutputReader.GetAvgSystemShortfallPercent();
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritAreSegmentsBasedOnValving"))
        {
            return criticalityOutputReader.GetAreSegmentsBasedOnValving();
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritAreSegmentsBasedOnHydraulics"))
        {
            return criticalityOutputReader.GetAreSegmentsBasedOnHydraulics();
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestSysShortfallPercent"))
        {
          return criticalityOutputReader.GetMaxSystemShortfallPercent();
        }
          else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritMaxRequiredShortfallPercent"))
          {
              return criticalityOutputReader.GetMaxRequiredShortfallPercent();
          }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritSysDemandedFlow"))
        {
          // The flow and volume variants both use GetSystemDemanded, so they return the same
          // number.
          return criticalityOutputReader.GetSystemDemanded(); ;
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritSysDemandedVolume"))
        {
          return criticalityOutputReader.GetSystemDemanded(); ;
        }
        else if(fieldTypeName.Equals("HmiScenarioResultRecord_CritMaximumSegmentLength"))
        {
          // Maximum segment length is not taken from the reader; this branch returns NaN
          // unconditionally.
          return double.NaN;
        }
        else if (fieldTypeName.Equals("CritSegmentCollectionCount"))
        {
          // This name and CritSegmentCollection carry no HmiScenarioResultRecord_ prefix, and
          // callers must pass them exactly like that.
          return criticalityOutputReader.GetNumberOfCriticalitySegments();
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritWorstSegmentID"))
        {
          // The result is the reader's own Id seen through IStorageElement, and elementID plays no
          // part. The cast throws InvalidCastException if the reader does not implement that
          // interface.
          return ((Syrofen.Support.Storage.IStorageElement)criticalityOutputReader).Id;
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CriticalitySatisfied"))
        {
          return criticalityOutputReader.GetIsSatisfied(elementID);
        }


        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritSysSuppliedFlow"))
        {
          // Supplied and shortfall quantities become NaN when the element's result is not
          // balanced, so an unbalanced run yields no number rather than a figure.
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return double.NaN;
          }
          return criticalityOutputReader.GetSystemSupplied(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritSysSuppliedVolume"))
        {
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return double.NaN;
          }
          return criticalityOutputReader.GetSystemSupplied(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritSysShortfallPercent"))
        {
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return double.NaN;
          }
          return criticalityOutputReader.GetSystemShortfallPercent(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestPercentShortfallNodeID"))
        {
          // Node-ID fields return null, not NaN, when the result is unbalanced.
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return null;
          }
          return criticalityOutputReader.GetnodeID_LargestPercentShortfall(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritPercentShortfallAtWorstNode"))
        {
          // At-worst-node values need both a non-zero worst-node ID and a balanced result. An ID
          // of 0 or an unbalanced result gives NaN.
          if ((0 != criticalityOutputReader.GetnodeID_LargestPercentShortfall(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetPercentShortfallAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestFlowShortfallNodeID"))
        {
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return null;
          }
          return criticalityOutputReader.GetnodeID_LargestShortfall(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestVolumeShortfallNodeID"))
        {
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return null;
          }
          return criticalityOutputReader.GetnodeID_LargestShortfall(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestFlowShortfallAtWorstNode"))
        {
          if ((0 != criticalityOutputReader.GetnodeID_LargestShortfall(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetLargestShortfallAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestVolumeShortfallAtWorstNode"))
        {
          if ((0 != criticalityOutputReader.GetnodeID_LargestShortfall(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetLargestShortfallAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritFlowDemandedAtWorstNode"))
        {
          // Here the guard tests the demanded value itself rather than a node ID, so a demand of
          // exactly 0 is reported as NaN. The reader is queried twice.
          if ((0 != criticalityOutputReader.GetDemandedAtWorstNode(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetDemandedAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritVolumeDemandedAtWorstNode"))
        {
          if ((0 != criticalityOutputReader.GetDemandedAtWorstNode(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetDemandedAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritFlowSuppliedAtWorstNode"))
        {
          // Supplied-at-worst-node is guarded by the largest flow-shortfall node ID, the same
          // guard the flow-shortfall fields use.
          if ((0 != criticalityOutputReader.GetnodeID_LargestShortfall(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetSuppliedAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritVolumeSuppliedAtWorstNode"))
        {
          if ((0 != criticalityOutputReader.GetnodeID_LargestShortfall(elementID)) &&
            (criticalityOutputReader.GetIsBalanced(elementID)))
          {
            return criticalityOutputReader.GetSuppliedAtWorstNode(elementID);
          }
          else
          {
            return double.NaN;
          }
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritLargestPressureShortfallNodeID"))
          {
            // When the result is unbalanced this node-ID field returns double.NaN, not null, so
            // callers receive a double in that case.
            if (!criticalityOutputReader.GetIsBalanced(elementID))
            {
              return double.NaN;
            }
            return criticalityOutputReader.GetnodeID_LargestPressureShortfall(elementID);
          }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritPressureShortfallAtWorstNode"))
          {
              // All three pressure at-worst-node fields are guarded by the largest
              // pressure-shortfall node ID plus the balance check.
              if ((0 != criticalityOutputReader.GetnodeID_LargestPressureShortfall(elementID)) &&
                  (criticalityOutputReader.GetIsBalanced(elementID)))
              {
                  return criticalityOutputReader.GetPressureShortfallAtWorstNode(elementID);
              }
              else
              {
                  return double.NaN;
              }
          }
          else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritPressureDemandedAtWorstNode"))
          {
              if ((0 != criticalityOutputReader.GetnodeID_LargestPressureShortfall(elementID)) &&
                  (criticalityOutputReader.GetIsBalanced(elementID)))
              {
                  return criticalityOutputReader.GetDemandedPressureAtWorstNode(elementID);
              }
              else
              {
                  return double.NaN;
              }
          }
          else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritPressureSuppliedAtWorstNode"))
          {
              if ((0 != criticalityOutputReader.GetnodeID_LargestPressureShortfall(elementID)) &&
                  (criticalityOutputReader.GetIsBalanced(elementID)))
              {
                  return criticalityOutputReader.GetSuppliedPressureAtWorstNode(elementID);
              }
              else
              {
                  return double.NaN;
              }
          }
          else if (fieldTypeName.Equals("CritSegmentCollection"))
        {
          // Returns the reader's whole segment collection; elementID is not used.
          return criticalityOutputReader.GetCriticalitySegments();
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CritIsBalanced"))
        {
          return criticalityOutputReader.GetIsBalanced(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_TotalFlowofUnstatisfiedPressure"))
        {
          // Total flow is NaN when unbalanced, but the node-ID list in the next branch is returned
          // without a balance check.
          if (!criticalityOutputReader.GetIsBalanced(elementID))
          {
            return double.NaN;
          }
          return criticalityOutputReader.GetTotalFlowofUnstatisfiedPressure(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_UnstatisfiedPressureNodeIds"))
        {
          return criticalityOutputReader.GetUnstatisfiedPressureNodeIds(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CalcualtionIterations"))
        {
          return criticalityOutputReader.GetCalculationIterations(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CriticalityEngineSegmentElementList"))
        {
          return criticalityOutputReader.GetCriticalityEngineSegmentElemList(elementID);
        }
        else if (fieldTypeName.Equals("HmiScenarioResultRecord_CriticalityEngineOutageElementList"))
        {
          return criticalityOutputReader.GetCriticalityEngineOutageElemList(elementID);
        }
        #region Individual Segment Field Values
        else if(fieldTypeName.Equals("SegmentNodesCollection"))
        {
          // For a single segment, these three helpers return a bare HmIDCollection rather than a
          // dictionary.
          return GetOutageNodesCollection(elementID, scenarioID);
        }
        else if (fieldTypeName.Equals("SegmentIsolationValveCollection"))
        {
          return GetIsolatingValvesCollection(elementID, scenarioID);
        }
        else if (fieldTypeName.Equals("SegmentPipeCollection"))
        {
          return GetPipesCollection(elementID, scenarioID);
        }
        else if(fieldTypeName.Equals("HmiScenarioResultRecord_SegMaxSegmentLength"))
        {
          return double.NaN;
        }
      #endregion
        else
        {
          // Only reached when a reader exists; the caller gets IndexOutOfRangeException for an
          // unrecognized field.
          throw new IndexOutOfRangeException();
        }
      }
      return double.NaN;

    }

    /// <summary>
    /// The same NaN array is returned for every element and field; its length comes from the
    /// scenario's time steps.
    /// </summary>
    public sealed override System.Array GetValuesOverTime(
      int elementID,
      int scenarioID,
      string fieldTypeName)
    {
      return NaNDoubleArray(scenarioID);
    }
    
    public sealed override System.Collections.IDictionary GetValuesForElementIDs(
      Syrofen.Support.Support.HmIDCollection elementIDs,
      int scenarioID,
      string fieldTypeName,
      int timeStep)
    {
      // When there is no reader, an empty Hashtable is returned before the field name is checked,
      // so an unknown name does not throw here.
      if (((CriticalityResultDataConnection)(ResultDataConnection)).CriticalityOutputReader(scenarioID) ==
          null)
      {
        return new Hashtable();
      }
      {
        // Each supported field yields a dictionary with one entry, key 0, holding the IDs from all
        // requested segments in segment order.
        if (fieldTypeName.Equals("SegmentNodesCollection"))
        {
          return GetOutageNodesCollection(elementIDs, scenarioID);
        }
        else if (fieldTypeName.Equals("SegmentIsolationValveCollection"))
        {
          return GetIsolatingValvesCollection(elementIDs, scenarioID);
        }
        else if (fieldTypeName.Equals("SegmentPipeCollection"))
        {
          return GetPipesCollection(elementIDs, scenarioID);
        }
        else
        {
          throw new IndexOutOfRangeException();
        }
      }
    }
    /// <summary>
    /// Example: a scenario with three time steps gives {NaN, NaN, NaN}.
    /// </summary>
    protected double[] NaNDoubleArray(int scenarioID)
    {
      double[] resultsArray = EmptyDoubleArray(scenarioID);
      for (int i = 0; i < resultsArray.Length; i++)
      {
        resultsArray[i] = double.NaN;
      }
      return resultsArray;
    }
    /// <summary>
    /// Only the length of the time-step array is used; the new array starts as zeros.
    /// </summary>
    protected double[] EmptyDoubleArray(int scenarioID)
    {
      double[] numberOfResultsArray =
        ((CriticalityResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID);
      return new double[numberOfResultsArray.Length];
    }

    #region Criticality Individual Value Getters

    #region Outage Nodes
    /// <summary>
    /// Appends each segment's node IDs into one collection in enumeration order. An empty
    /// segmentIDs still yields key 0 mapped to an empty collection.
    /// </summary>
    private System.Collections.IDictionary GetOutageNodesCollection(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      HmIDCollection outageNodesCollection = new HmIDCollection();
      //  We are returning one value for the group
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      // The MoveNext check before the do-while means an empty enumeration adds nothing.
      if(idEnum.MoveNext())
      {
        do
        {
          outageNodesCollection.AddRange(
            GetOutageNodesCollection(
              idEnum.Current,
              scenarioID));
        } while (idEnum.MoveNext());
      }
      returnDict.Add(0, outageNodesCollection);
      return returnDict;
    }

    private HmIDCollection GetOutageNodesCollection(
      int segmentID,
      int scenarioID)
    {
      // The reader chain is dereferenced directly; both public entry points check for a null
      // reader before calling here.
      HmIDCollection.IHmIDCollectionEnumerator outageElemIDEnum =
        ((CriticalityResultDataConnection)ResultDataConnection).
        CriticalityOutputReader(scenarioID).
        GetCriticalityEngineOutageElemList(
          segmentID).
          GetEnumerator();
      int ID;
      int elemTypeID;
      HmIDCollection outageNodesIDs =
        new HmIDCollection();
      if(outageElemIDEnum.MoveNext())
      {
        do
        {
          ID = outageElemIDEnum.Current;
          // Outage IDs at or above 1431655765 are passed over without a type lookup. Inside a
          // do-while, continue jumps to the MoveNext condition, so iteration still advances.
          if (ID >= 1431655765)
          {
            continue;
          }
          elemTypeID =
            ((CriticalityResultDataConnection)ResultDataConnection).DomainDataSet.DomainElementTypeID(ID);
          // Only IDs whose domain element type is one of the listed values are kept; every other
          // type is dropped.
          switch (elemTypeID)
          {
            case 51:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 67:
            case 68:
            case 300:
            case 301:
            case 302:
            case 303:
            case 305:
            case 306:
            case 307:
            case 308:
            case 309:
            case 310:
              outageNodesIDs.Add(outageElemIDEnum.Current);
              break;
            default:
              break;
          }
        } while (outageElemIDEnum.MoveNext());
      }
      return outageNodesIDs;
    }
    /// <summary>
    /// Sums the per-segment node counts into one entry keyed 0; for example, segments holding 3 and
    /// 2 nodes give {0: 5}.
    /// </summary>
    private System.Collections.IDictionary GetOutageNodesCollectionCount(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      int count = 0;
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      if (idEnum.MoveNext())
      {
        do
        {
          count += GetOutageNodesCollectionCount(idEnum.Current, scenarioID);
        } while (idEnum.MoveNext());
      }
      returnDict.Add(0, count);
      return returnDict;
    }

    /// <summary>
    /// Counts by building the full node collection for the segment and taking its Count.
    /// </summary>
    private int GetOutageNodesCollectionCount(
      int segmentID,
      int scenarioID)
    {
      return GetOutageNodesCollection(segmentID, scenarioID).Count;
    }
    #endregion

    #region Isolating Valves
    /// <summary>
    /// Merges valve IDs from every requested segment into one collection stored under key 0.
    /// </summary>
    private System.Collections.IDictionary GetIsolatingValvesCollection(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      HmIDCollection isolatingValvesCollection = new HmIDCollection();
      //  We are returning one value for the group
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      if (idEnum.MoveNext())
      {
        do
        {
          isolatingValvesCollection.AddRange(
            GetIsolatingValvesCollection(
              idEnum.Current,
              scenarioID));
        } while (idEnum.MoveNext());
      }
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      returnDict.Add(0, isolatingValvesCollection);
      return returnDict;
    }

    /// <summary>
    /// Collects valves in two passes: first from the outage list, with the same ID threshold, then
    /// from the segment element list. Outage matches come first in the result.
    /// </summary>
    private HmIDCollection GetIsolatingValvesCollection(
      int segmentID,
      int scenarioID)
    {
      HmIDCollection.IHmIDCollectionEnumerator elemIDEnum;
      HmIDCollection.IHmIDCollectionEnumerator outageElemIDEnum;
      CriticalityReaderWriter reader =
        ((CriticalityResultDataConnection)ResultDataConnection).CriticalityOutputReader(scenarioID);
      HmIDCollection isolatingValvesIDs =
        new HmIDCollection();
      outageElemIDEnum =
        reader
        .GetCriticalityEngineOutageElemList(
          segmentID)
          .GetEnumerator();
      if(outageElemIDEnum.MoveNext())
      {
        do
        {
          int ID = outageElemIDEnum.Current;
          if (ID >= 1431655765)
          {
            continue;
          }
          if (((CriticalityResultDataConnection)ResultDataConnection).DomainDataSet.
                    DomainElementTypeID(ID) == (int)DomainElementType.PressureIsolationValveElementManager)
          {
            isolatingValvesIDs.Add(outageElemIDEnum.Current);
          }
        } while (outageElemIDEnum.MoveNext());
      }
      // The segment element list is not threshold-filtered, so every ID in it gets a type lookup.
      elemIDEnum =
        reader
        .GetCriticalityEngineSegmentElemList(
          segmentID)
          .GetEnumerator();
      if(elemIDEnum.MoveNext())
      {
        do
        {
          if (((CriticalityResultDataConnection)ResultDataConnection).DomainDataSet.
                      DomainElementTypeID(elemIDEnum.Current) == (int)DomainElementType.PressureIsolationValveElementManager)
          {
            isolatingValvesIDs.Add(elemIDEnum.Current);
          }
        } while (elemIDEnum.MoveNext());;

      }
      return isolatingValvesIDs;
    }
    /// <summary>
    /// Sums per-segment valve counts into a single entry keyed 0.
    /// </summary>
    private System.Collections.IDictionary GetIsolatingValvesCollectionCount(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      int count = 0;
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      if (idEnum.MoveNext())
      {
        do
        {
          count += GetIsolatingValvesCollectionCount(idEnum.Current, scenarioID);
        } while (idEnum.MoveNext());
      }
      returnDict.Add(0, count);
      return returnDict;
    }

    private int GetIsolatingValvesCollectionCount(
      int segmentID,
      int scenarioID)
    {
      return GetIsolatingValvesCollection(segmentID, scenarioID).Count;
    }
    #endregion

    #region Pipe Elements
    /// <summary>
    /// Merges pipe IDs from every requested segment into one collection stored under key 0.
    /// </summary>
    private System.Collections.IDictionary GetPipesCollection(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      HmIDCollection pipesCollection = new HmIDCollection();
      //  We are returning one value for the group
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      if (idEnum.MoveNext())
      {
        do
        {
          pipesCollection.AddRange(
            GetPipesCollection(
              idEnum.Current,
              scenarioID));
        } while (idEnum.MoveNext());
      }
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      returnDict.Add(0, pipesCollection);
      return returnDict;
    }

    /// <summary>
    /// Uses the same two-pass walk as the valve helper but matches IdahoPipeElementManager; the
    /// local isolatingValvesIDs holds pipe IDs here.
    /// </summary>
    private HmIDCollection GetPipesCollection(
      int segmentID,
      int scenarioID)
    {
      HmIDCollection.IHmIDCollectionEnumerator elemIDEnum;
      HmIDCollection.IHmIDCollectionEnumerator outageElemIDEnum;
      CriticalityReaderWriter reader =
        ((CriticalityResultDataConnection)ResultDataConnection).CriticalityOutputReader(scenarioID);
      HmIDCollection isolatingValvesIDs =
        new HmIDCollection();
      outageElemIDEnum =
        reader
        .GetCriticalityEngineOutageElemList(
          segmentID)
          .GetEnumerator();
      if(outageElemIDEnum.MoveNext())
      {
        do
        {
          int ID = outageElemIDEnum.Current;
          if (ID >= 1431655765)
          {
            continue;
          }
          if (((CriticalityResultDataConnection)ResultDataConnection).DomainDataSet.
                    DomainElementTypeID(ID) == (int)DomainElementType.IdahoPipeElementManager)
          {
            isolatingValvesIDs.Add(outageElemIDEnum.Current);
          }

        } while (outageElemIDEnum.MoveNext());
      }
      elemIDEnum =
        reader
        .GetCriticalityEngineSegmentElemList(
          segmentID)
          .GetEnumerator();
      if(elemIDEnum.MoveNext())
      {
        do
        {
          if (((CriticalityResultDataConnection)ResultDataConnection).DomainDataSet.
                      DomainElementTypeID(elemIDEnum.Current) == (int)DomainElementType.IdahoPipeElementManager)
          {
            isolatingValvesIDs.Add(elemIDEnum.Current);
          }
        } while (elemIDEnum.MoveNext()); ;

      }
      return isolatingValvesIDs;
    }
    /// <summary>
    /// Sums per-segment pipe counts into one entry keyed 0; each count rebuilds that segment's pipe
    /// collection.
    /// </summary>
    private System.Collections.IDictionary GetPipesCollectionCount(
      HmIDCollection segmentIDs,
      int scenarioID)
    {
      int count = 0;
      System.Collections.IDictionary returnDict = new System.Collections.Hashtable(1);
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      HmIDCollection.IHmIDCollectionEnumerator idEnum = segmentIDs.GetEnumerator();
      if (idEnum.MoveNext())
      {
        do
        {
          count += GetPipesCollectionCount(idEnum.Current, scenarioID);
        } while (idEnum.MoveNext());
      }
      //  collections are always keyed on 0, no need to do a GetHashCode() here
      returnDict.Add(0, count);
      return returnDict;
    }

    private int GetPipesCollectionCount(
      int segmentID,
      int scenarioID)
    {
      return GetPipesCollection(segmentID, scenarioID).Count;
    }
    #endregion
    #endregion


  }
}
