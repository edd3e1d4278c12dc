/*
 * Turns a node's total-head results from a scenario's output reader into stored volume, either for
 * one time step or for every time step. Both public entry points first need an open reader and a
 * valid node, then accept only the one volume field name. They then route by the element's domain
 * type to one of four storage solvers. Each solver is built from the domain data set on first use
 * and reused by later calls, so repeated queries share one instance per element kind.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  public sealed class FLDBasicVolumeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
  {
    /// <summary>
    /// Each solver field stays null until its property first builds it; the manhole and catch basin
    /// fields share one class but differ by the element type given at construction.
    /// </summary>
    private Syrofen.Calculations.Support.CalculatedPondStorageResult m_StorageResult;
    private Syrofen.Calculations.Support.CalculatedWetWellStorageResult m_WetWellResult;
    private Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult m_ManholeResult;
    private Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult m_CatchbasinResult;

    /// <summary>
    /// Returns a boxed double: NaN when the reader is closed or the node is invalid, otherwise the
    /// solved volume; any field name other than the volume one throws IndexOutOfRangeException even
    /// for a valid node.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      if (reader.IsOpen() && reader.IsNodeValid(elementID))
      {
        if (fieldTypeName == "BasicVolumeResults_Volume")
        {
          return GetStorageAt(elementID, scenarioID, reader, timeStep);
        }
        else
        {
          throw new IndexOutOfRangeException();
        }
      }

      return double.NaN;
    }

    /// <summary>
    /// Uses the same gate as GetValue, but a closed reader or invalid node yields the connection's
    /// NaN array for the scenario instead of a single NaN.
    /// </summary>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      if (reader.IsOpen() && reader.IsNodeValid(elementID))
      {
        if (fieldTypeName == "BasicVolumeResults_Volume")
        {
          return GetStorages(elementID, scenarioID, reader);
        }
        else
        {
          throw new IndexOutOfRangeException();
        }
      }
      else
      {
        return this.NaNDoubleArray(scenarioID);
      }
    }

    /// <summary>
    /// The record name passed to the base matches the prefix of the one field name accepted by both
    /// public methods.
    /// </summary>
    public FLDBasicVolumeResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BasicVolumeResults")
    {
    }

    private object GetStorageAt(int elementID, int scenarioID, DWOutputReader reader, int timeStep)
    {
      // The total head at this step is the value each solver receives as its depth argument.
      double depthOfWater = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.TotalHeadResult);

      // The cast takes the domain type ID as a GarvivikDomainElementTypes value; IDs outside the
      // four storage types fall to the default branch.
      switch ((GarvivikDomainElementTypes)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
      {
      case GarvivikDomainElementTypes.PondElementManager:
        return StorageResult.Solve(elementID, scenarioID, depthOfWater);
      case GarvivikDomainElementTypes.WetWellElementManager:
        return WetWellResult.Solve(elementID, scenarioID, depthOfWater);
      case GarvivikDomainElementTypes.CatchBasinElementManager:
        return CatchbasinResult.Solve(elementID, scenarioID, depthOfWater);
      case GarvivikDomainElementTypes.ManholeElementManager:
        return ManholeResult.Solve(elementID, scenarioID, depthOfWater);
      default:
        // basins (e.g. Pond, WetWell, Manhole, Catchbasin) are the only valid types for addressing volumeResults.
        return 0.0d;
      }
    }

    private double[] GetStorages(int elementID, int scenarioID, DWOutputReader reader)
    {
      double[] timeSteps = this.FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
      double[] storages = new double[timeSteps.Length];
      // One head value per stored step is read in a single call, and the chosen solver turns the
      // whole series into volumes at once.
      double[] depthOfWaters = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.TotalHeadResult);

      switch ((GarvivikDomainElementTypes)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
      {
      case GarvivikDomainElementTypes.PondElementManager:
        storages = StorageResult.Solve(elementID, scenarioID, depthOfWaters);
        break;
      case GarvivikDomainElementTypes.WetWellElementManager:
        storages = WetWellResult.Solve(elementID, scenarioID, depthOfWaters);
        break;
      case GarvivikDomainElementTypes.CatchBasinElementManager:
        storages = CatchbasinResult.Solve(elementID, scenarioID, depthOfWaters);
        break;
      case GarvivikDomainElementTypes.ManholeElementManager:
        storages = ManholeResult.Solve(elementID, scenarioID, depthOfWaters);
        break;
      // For the same non-storage types, the single-step path returns 0.0, while this path returns
      // NaN for every step.
      default:
        // basins (e.g. Pond, WetWell, Manhole, Catchbasin) are the only valid types for addressing volumeResults.
        storages = this.NaNDoubleArray(scenarioID);
        break;
      }

      return storages;
    }

    private Syrofen.Calculations.Support.CalculatedPondStorageResult StorageResult
    {
      get
      {
        // Created on first access and kept for the broker's lifetime; the other three solver
        // properties follow the same pattern.
        if (m_StorageResult == null)
        {
          m_StorageResult = new Syrofen.Calculations.Support.CalculatedPondStorageResult(this.FLDResultDataConnection.DomainDataSet);
        }

        return m_StorageResult;
      }
    }

    private Syrofen.Calculations.Support.CalculatedWetWellStorageResult WetWellResult
    {
      get
      {
        if (m_WetWellResult == null)
        {
          m_WetWellResult = new Syrofen.Calculations.Support.CalculatedWetWellStorageResult(this.FLDResultDataConnection.DomainDataSet);
        }

        return m_WetWellResult;
      }
    }

    private Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult ManholeResult
    {
      get
      {
        if (m_ManholeResult == null)
        {
          // Manhole and catch basin solvers share a class, so the element type passed here is what
          // sets them apart.
          m_ManholeResult = new Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult(this.FLDResultDataConnection.DomainDataSet, Syrofen.Domain.DomainElementType.ManholeElementManager);
        }

        return m_ManholeResult;
      }
    }

    private Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult CatchbasinResult
    {
      get
      {
        if (m_CatchbasinResult == null)
        {
          m_CatchbasinResult = new Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult(this.FLDResultDataConnection.DomainDataSet, Syrofen.Domain.DomainElementType.CatchBasinElementManager);
        }

        return m_CatchbasinResult;
      }
    }
  }
}
