/*
 * Provides storage node results for a single time step or for the whole run. Flooded flags come
 * from section status bits, and flooding depth and freeboard compare the node's elevation with its
 * top. Stored volume comes from a storage calculator chosen by node type. Every query needs an
 * open output reader and a valid node, or GetValue returns NaN and GetValuesOverTime returns a NaN
 * array. Node tops come from GarvivikLibrary in feet, and the four calculators are created on
 * first use and kept for the life of the broker.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Dynamic.Domain
{
 /// <summary>
 /// <p>Title: StorageNodeRecordDataBroker</p>
 /// <p>Description: Provides storage node statistics to the
 /// calculation interface. This includes, for example, whether
 /// a node was flooded ever and the flooding depth of a node.</p>
 /// </summary>
 public sealed class StorageNodeRecordDataBroker : FLDResultRecordDataBrokerBase
 {

  #region Member Variables
  /// <summary>
  /// Calculators built on first use, one per node type; manholes and catch basins share a class but
  /// get separate instances.
  /// </summary>
  Syrofen.Calculations.Support.CalculatedPondStorageResult m_StorageResult;
  Syrofen.Calculations.Support.CalculatedWetWellStorageResult m_WetWellResult;
  Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult m_ManholeResult;
  Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult m_CatchbasinResult;
  #endregion
  public StorageNodeRecordDataBroker(FLDResultDataConnection resultDataConnection) :
   base(resultDataConnection, "StorageNodeResults")
  {
  }
  /// <summary>
  /// Returns a boxed bool or double for one time step; an unknown field name throws
  /// IndexOutOfRangeException.
  /// </summary>
  public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
  {
   DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);
   if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
   {
    switch (fieldTypeName)
    {
     case "StorageNodeResults_StorageNodeIsFloodedEver":
      {
       int index = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
       // Accumulated status covers the whole run, so a node that flooded at any step reports true.
       int returnValue =
        outputReader.Summary.GetAccumulatedSectionStatus(index);
       // Comparing the masked value with the mask tests only the IsFlooded bit, whatever other
       // status bits are set.
       return (returnValue & (int)ElementStatus.IsFlooded) ==
        (int)ElementStatus.IsFlooded;
      }

     case "StorageNodeResults_StorageNodeFloodingDepth":
      {
       return GetFloodingDepthAt(elementID, scenarioID, outputReader, timeStep);
      }

     case "StorageNodeResults_StorageNodeFreeboardHeight":
      {
       return GetFreeboardHeightAt(elementID, scenarioID, outputReader, timeStep);
      }

     case "StorageNodeResults_StorageNodeVolume":
      {
       return GetStorageAt(elementID, scenarioID, outputReader, timeStep);
      }

     case "StorageNodeResults_StorageNodeIsFlooded":
      {
       int index = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
       // The same bit test, applied to the status stored for this one time step.
       int returnValue =
        outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(
        timeStep, index, (int)SectionResultFields.DynamicStatus);
       return (returnValue & (int)ElementStatus.IsFlooded) ==
        (int)ElementStatus.IsFlooded;
      }
     default :
       {
        throw new IndexOutOfRangeException();
       }
    }
   }

   return Double.NaN;
  }

  /// <summary>
  /// Returns one array per query: doubles for volume, flooding depth and freeboard, and bools for
  /// IsFlooded.
  /// </summary>
  public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
  {
   DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);
   if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
   {
    switch (fieldTypeName)
    {

     case "StorageNodeResults_StorageNodeVolume":
      {
       return GetStorages(elementID, scenarioID, outputReader);
      }

     case "StorageNodeResults_StorageNodeFloodingDepth":
      {
       return GetFloodingDepths(elementID, scenarioID, outputReader);
      }

     case "StorageNodeResults_StorageNodeFreeboardHeight":
      {
       return GetFreeboardHeights(elementID, scenarioID, outputReader);
      }

     case "StorageNodeResults_StorageNodeIsFlooded":
      {
       int index = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
       int[] timeStepValues =
        outputReader.DynamicResults.GetInt32SectionResultOverTime(
        index, SectionResultFields.DynamicStatus);

       // This array's length follows the status series, whereas the depth arrays below follow the
       // scenario's time steps.
       bool[] floodeds = new bool[timeStepValues.Length];
       for (int i = 0; i < floodeds.Length; i++)
       {
        floodeds[i] = (timeStepValues[i] & (int)ElementStatus.IsFlooded) ==
         (int)ElementStatus.IsFlooded;
       }

       return floodeds;
      }
     default :
       {
        throw new IndexOutOfRangeException();
       }
    }
   }

   // A closed reader or invalid node still yields an array: the base class's NaN array for this
   // scenario.
   return base.NaNDoubleArray(scenarioID);
  }

  /// <summary>
  /// Positive when the water surface is above the node top. For example, an RENDATIA of 102.5 with a top
  /// of 101.0 gives 1.5.
  /// </summary>
  private double GetFloodingDepthAt(int elementID, int scenarioID,
   DWOutputReader reader, int timeStep)
  {
   // Elevation at the requested time step; subtracting the node top in feet gives the depth.
   double maximumWaterSurfaceElevation
    = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);

   double topOfBasinElevation = 0;
   topOfBasinElevation = GarvivikLibrary.GetTopOfNode(elementID,
    this.FLDResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);

   return maximumWaterSurfaceElevation - topOfBasinElevation;
  }

  private double GetFreeboardHeightAt(int elementID, int scenarioID,
   DWOutputReader reader, int timeStep)
  {
   // Freeboard is the negated flooding depth: a top of 101.0 and an elevation of 99.5 give a
   // freeboard of 1.5 and a flooding depth of -1.5.
   return (-1) * this.GetFloodingDepthAt(elementID, scenarioID, reader, timeStep);
  }

  /// <summary>
  /// Series version of the flooding depth: the node top is fetched once and subtracted from each
  /// elevation.
  /// </summary>
  private double[] GetFloodingDepths(int elementID, int scenarioID,
   DWOutputReader reader)
  {
   double[] timeSteps =
    this.FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
   double[] floodingDepths = new double[timeSteps.Length];

   double[] maximumWaterSurfaceElevations
    = reader.NodeResults.GetDoubleNodeResultOverTime(
    elementID, SectionResultFields.Elevation);

   double topOfBasinElevation = 0;

   topOfBasinElevation = GarvivikLibrary.GetTopOfNode(elementID,
      this.FLDResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);

   // Loops over the scenario's time steps and assumes the RENDATIA series has at least that many
   // entries.
   for (int i = 0; i < timeSteps.Length; i++)
   {
    floodingDepths[i] = maximumWaterSurfaceElevations[i] - topOfBasinElevation;
   }

   return floodingDepths;
  }

  /// <summary>
  /// Series version of the freeboard: top minus elevation at each step, computed directly instead
  /// of by negating GetFloodingDepths.
  /// </summary>
  private double[] GetFreeboardHeights(int elementID, int scenarioID,
   DWOutputReader reader)
  {
   double[] timeSteps =
    this.FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
   double[] floodingDepths = new double[timeSteps.Length];

   double[] maximumWaterSurfaceElevations
    = reader.NodeResults.GetDoubleNodeResultOverTime(
    elementID, SectionResultFields.Elevation);

   double topOfBasinElevation = 0;
   topOfBasinElevation = GarvivikLibrary.GetTopOfNode(elementID,
    this.FLDResultDataConnection.DomainDataSet, UnitConversionManager.UnitIndex.Feet, scenarioID);

   // Like GetFloodingDepths, this runs over the scenario's time steps and reads the elevation
   // series at the same positions.
   for (int i = 0; i < timeSteps.Length; i++)
   {
    floodingDepths[i] = topOfBasinElevation - maximumWaterSurfaceElevations[i] ;
   }

   return floodingDepths;
  }

  /// <summary>
  /// Converts the RENDATIA at one time step to a volume using the storage curve for the node type; other
  /// types give 0.
  /// </summary>
  private object GetStorageAt(int elementID, int scenarioID,
   DWOutputReader reader, int timeStep)
  {
   double waterSurfaceElevation
    = reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Elevation);

   // Catch basins and manholes also have storage here, unlike in the statistics broker; other
   // types give 0.
   switch (
    ((GarvivikDomainElementTypes)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID)))
   {
    case GarvivikDomainElementTypes.PondElementManager :
     return this.StorageResult.Solve(elementID, scenarioID, waterSurfaceElevation);
    case GarvivikDomainElementTypes.WetWellElementManager :
     return this.WetWellResult.Solve(elementID, scenarioID, waterSurfaceElevation);
    case GarvivikDomainElementTypes.CatchBasinElementManager :
     return this.CatchbasinResult.Solve(elementID, scenarioID, waterSurfaceElevation);
    case GarvivikDomainElementTypes.ManholeElementManager :
     return this.ManholeResult.Solve(elementID, scenarioID, waterSurfaceElevation);
    default :
     return (double)0;
   }
  }

  /// <summary>
  /// Passes the whole elevation series to the calculator in one call; an unhandled node type gives
  /// a NaN array rather than 0.
  /// </summary>
  private double[] GetStorages(int elementID, int scenarioID,
   DWOutputReader reader)
  {
   double[] timeSteps =
    this.FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
   double[] storages = new double[timeSteps.Length];

   double[] waterSurfaceElevations
    = reader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Elevation);
   switch ((GarvivikDomainElementTypes)this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
   {
    case GarvivikDomainElementTypes.PondElementManager :
     {
      storages = this.StorageResult.Solve(elementID, scenarioID, waterSurfaceElevations);
      break;
     }
    case GarvivikDomainElementTypes.WetWellElementManager :
     {

      storages = this.WetWellResult.Solve(elementID, scenarioID, waterSurfaceElevations);
      break;
     }
    case GarvivikDomainElementTypes.CatchBasinElementManager :
     {

      storages = this.CatchbasinResult.Solve(elementID, scenarioID, waterSurfaceElevations);
      break;
     }
    case GarvivikDomainElementTypes.ManholeElementManager :
     {
      storages = this.ManholeResult.Solve(elementID, scenarioID, waterSurfaceElevations);
      break;
     }
    default :
     {
      storages = this.NaNDoubleArray(scenarioID);
      break;
     }
   }

   return storages;
  }

   #region Properties
  /// <summary>
  /// Pond calculator, built from the domain data set on first access and then reused.
  /// </summary>
  private Syrofen.Calculations.Support.CalculatedPondStorageResult StorageResult
  {
   get
   {
    if (m_StorageResult == null)
    {
     m_StorageResult = new Syrofen.Calculations.Support.CalculatedPondStorageResult(
      this.ResultDataConnection.DomainDataSet);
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
     m_WetWellResult = new Syrofen.Calculations.Support.CalculatedWetWellStorageResult(
      this.ResultDataConnection.DomainDataSet);
    }

    return m_WetWellResult;
   }

  }

  /// <summary>
  /// Manhole calculator, built with the manhole element type; the catch basin calculator below
  /// differs only in the type it is given.
  /// </summary>
  private Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult ManholeResult
  {
   get
   {
    if (m_ManholeResult == null)
    {
     m_ManholeResult = new Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult(
      this.ResultDataConnection.DomainDataSet, DomainElementType.ManholeElementManager);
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
     m_CatchbasinResult = new Syrofen.Calculations.Support.CalculatedGravityNodeStorageResult(
      this.ResultDataConnection.DomainDataSet, DomainElementType.CatchBasinElementManager);
    }

    return m_CatchbasinResult;
   }

  }
   #endregion
 }
}
