using System;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Network;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  ///  Defines a data broker used to manage standard statistics results
  ///  from within sewerCAD.
  /// </summary>
  public class SewerStandardStatisticsRecordDataBroker : Syrofen.Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region constants

    /// <summary>
    /// Offset added to a node identifier to obtain its air valve node identifier.
    /// </summary>
    private const int AirValveNodeStartRange = 1821655765;

    #endregion // constants

    #region constructors
    
    /// <summary>
    /// The constructor for this class.
    /// </summary>
    public SewerStandardStatisticsRecordDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "StandardStatistics") { }

    #endregion // constructors

    #region methods

    /// <summary>
    /// Gets a result value for a particular element, with a scenario and timestep.
    /// </summary>
    /// <param name="elementID">The element to obtain the result value for.</param>
    /// <param name="scenarioID">The scenario whose results we use.</param>
    /// <param name="fieldTypeName">The type of field we need.</param>
    /// <param name="timeStep">The time step, in case we have a transient soltuion.</param>
    /// <returns></returns>
    public override object GetValue( 
      Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep )
    {
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
      StormSewerResultDataConnection.GetOutputReaderFor( scenarioID ) as
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      GravityOutputReaderBase reader =
        gravityReaderWrapper.GetOutputReaderFor( scenarioID );

      // The element type is needed to exempt inlets from the connectivity cull below.
      int elementTypeId = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

      if (reader.IsOpen())
      {
        if (reader.IsGravityNodeValid(elementID))
        {
          // list of nodes to ignore.
          // cull gravity nodes which are not connected to gravity pipes, except for inlets which aren't connected
          // to pipes, which doesn't work since that are not on the edges of the drainage network.
          if (!((ZendadexResultDataConnection)ResultDataConnection).HasGravityPipeConnection(elementID) &&
              (elementTypeId != (int)DomainElementType.CatchBasinElementManager))
          {
            return double.NaN;
          }

          switch (fieldTypeName)
          {
          case "StandardStatistics_TimeToMaximumRENDATIA":

            // Only EPS runs record time to maximum; a steady-state run reports 0.
            if (reader is SewerGravityEPSOutputReader )
            {
              return
                ((GravityOutputStatisticsReaderBase)reader.Statistics).StatisticsDoubleResultFor( 
                Syrofen.Calculations.StormSewer.OutputReader.ElementResultType.Conduit, 
                elementID, fieldTypeName );
            }
            else
            {
              return 0.0;
            }

          case "StandardStatistics_MaximumRENDATIA":

            if (reader is SewerGravityEPSOutputReader)
            {
              return
                ((GravityOutputStatisticsReaderBase)reader.Statistics).StatisticsDoubleResultFor(
                Syrofen.Calculations.StormSewer.OutputReader.ElementResultType.Conduit,
                elementID, fieldTypeName );
            }
            else
            {
              // In steady state the single RENDATIA-in value serves as the maximum.
              return ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults").GetValue(
                elementID, scenarioID, "GVFGravityNodeResults_HydraulicGradeLineIn", 0);
            }
          default:
            return double.NaN;
          }
        }
        else if (reader.IsBoundaryValid(elementID) && elementTypeId != 12 )
        {
          switch (fieldTypeName)
          {
          case "StandardStatistics_TimeToMaximumRENDATIA":

            // on version greater than 3 (starting at 4).  Verion 4 is calculated during a run
            if (reader.Header.VersionNumber % 1000 >= 4 )
            {
              if (reader is SewerGravityEPSOutputReader)
              {
                return
                  ((GravityOutputStatisticsReaderBase)reader.Statistics).StatisticsDoubleResultFor(
                  Syrofen.Calculations.StormSewer.OutputReader.ElementResultType.Boundary, 
                  elementID, fieldTypeName); 
              }
              else
              {
                return 0.0;
              }
            }
            else
            {
              return double.NaN;
            }
          case "StandardStatistics_MaximumRENDATIA":

            // The version's low three digits must be at least 4 before outfall statistics can be
            // read; older files return NaN.
            if (reader.Header.VersionNumber % 1000 >= 4)
            {
              if (reader is SewerGravityEPSOutputReader)
              {
                return
                  ((GravityOutputStatisticsReaderBase)reader.Statistics).StatisticsDoubleResultFor(
                  Syrofen.Calculations.StormSewer.OutputReader.ElementResultType.Boundary, 
                  elementID, fieldTypeName);
              }
              else
              {
                return ResultDataConnection.ResultRecordDataBroker("GVFOutfallResults").GetValue(
                  elementID, scenarioID, "GVFOutfallResults_HydraulicGradeLine", 0);
              }
            }
            else
            {
              return double.NaN;
            }
          default:
            return double.NaN;
          }
        }
        else
        { 
          // Read from EPANET .x files for fixed flow boundary nodes.

          Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader fileReader = 
            ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

          // The ID text is built once with the invariant culture and reused as every lookup key in
          // the pressure file.
          string elementIdText = elementID.ToString(CultureInfo.InvariantCulture);

          // matching x file?
          if (fileReader != null &&
            fileReader.NodeIDExists(elementIdText))
          {
            switch (fieldTypeName)
            {
              case "StandardStatistics_MaximumRENDATIA":
                // check for RAV node, close it off
                if (Syrofen.Calculations.Pressure.Domain.ResultDataConnectionLibrary.IsElementRealAirValveNodeInDualPSVLoading(fileReader, elementID) )
                {
                  // The paired air valve node's ID is this offset plus the element ID; int
                  // addition wraps if the ID is large enough.
                  int valveID = AirValveNodeStartRange + elementID;

                  // compare closed vs. open values.  Take larger (we'll call this the max link head)
                  double directionCaseHead = fileReader.GetMaxHead(elementIdText);
                  double valveCaseHead = fileReader.GetMaxHead(valveID.ToString(CultureInfo.InvariantCulture));

                  // The reported maximum is the larger of the node's own head and its paired valve
                  // node's head.
                  return Math.Max( directionCaseHead, valveCaseHead );
                }
                else
                {
                  return fileReader.GetMaxHead( elementIdText );
                }
                
              // time of max RENDATIA is stored in seconds in .x file
              case "StandardStatistics_TimeToMaximumRENDATIA":
                // check for RAV node, close it off
                if (Syrofen.Calculations.Pressure.Domain.ResultDataConnectionLibrary.IsElementRealAirValveNodeInDualPSVLoading(fileReader, elementID))
                {
                  int valveID = AirValveNodeStartRange + elementID;

                  // compare closed vs. open values.  Take larger (we'll call this the max link head)
                  double directionCaseHead = fileReader.GetMaxHead(elementIdText);
                  double valveCaseHead = fileReader.GetMaxHead(valveID.ToString(CultureInfo.InvariantCulture));

                  // The time is taken from whichever node gave the larger head, keeping it
                  // consistent with MaximumRENDATIA; a tie goes to the element itself.
                  if (directionCaseHead >= valveCaseHead)
                  {
                    // Times are stored in seconds and reported in hours, e.g. 5400 s gives 1.5.
                    return fileReader.GetTimeOfMaxHead(elementIdText) / 3600.0;
                  }
                  else
                  {
                    return fileReader.GetTimeOfMaxHead( valveID.ToString(CultureInfo.InvariantCulture) ) / 3600.0;
                  }
                }
                else
                {
                  return fileReader.GetTimeOfMaxHead( elementIdText ) / 3600.0;
                }
              
              default:
                return double.NaN;
            }
          }  // end if matching .X file
        } // end if a node is a boundary.
      }
      // Reached when the reader is closed, or when a node is in no reader or pressure file.
      return double.NaN;
    }

    private double GetInvertElevationOfGravityNodeInFeet(int scenarioID, int elementID)
    {
      int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      IUnitizedField invertElevation = (IUnitizedField)ResultDataConnection.DomainDataSet.DomainElementManager(elementTypeID).DomainElementField("Physical_InvertElevation", "Physical");

      return invertElevation.GetDoubleValue(elementID);
    }

    #endregion // methods
  }
}
