using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Network;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  ///  Data broker for reversible links, used in sewerCAD
  /// </summary>
  public class  SewerReversibleLinkResultsDataBroker : Syrofen.Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region constructors
    
    /// <summary>
    /// The constructor for this class.
    /// </summary>
    public  SewerReversibleLinkResultsDataBroker(
      IResultDataConnection resultDataConnection)
      : base( resultDataConnection, "ReversibleLinkResults" )
    { }

    #endregion // constructors

    #region methods
    /// <summary>
    /// Get the value of an element at the given time.
    /// </summary>
    /// <param name="elementID">The ID of the element whose value requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    public override object GetValue(
      int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // Reversal is read from the gravity connection's conduit map, not from the pressure file.
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
        StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as
        Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      Calculations.StormSewer.OutputReader.GravityOutputReaderBase reader =
        gravityReaderWrapper.GetOutputReaderFor(scenarioID);

      // The reader must be open and know the conduit; otherwise the link has no gravity result and
      // NaN is returned.
      if (reader.IsOpen() && reader.IsConduitValid(elementID))
      {
        switch (fieldTypeName)
        {
          case "ReversibleLinkResults_IsReversed":
            // The map holds only conduits that were handled; a missing entry is read as not
            // reversed.
            IDictionary conversionMap = ((ZendadexResultDataConnection)
              ResultDataConnection).ConduitIdToIsReversedMap(scenarioID);
            if (conversionMap != null &&
              conversionMap.Contains(elementID))
            {
              object returnMe = ((ZendadexResultDataConnection)
              ResultDataConnection).ConduitIdToIsReversedMap(scenarioID)[elementID];
              // Stored values are turned into bool, so this field returns a boxed bool while other
              // fields return NaN doubles.
              return Convert.ToBoolean(returnMe);
            }
            else
            {
              return false; // default.
            }

          default:
            return double.NaN;
        }
      }
      else
      {
        return double.NaN;
      }
    }

    #endregion // methods
  }
}
