using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Used to access results from storm pump batteries sewer CAD.
  /// </summary>
  public class SewerPumpBatteryResultsDataBroker : Syrofen.Calculations.Pressure.Domain.PumpBatteryResultsDataBroker
  {
    #region constructors

    /// <summary>
    /// The constructor for this class. 
    /// </summary> 
    public SewerPumpBatteryResultsDataBroker(IResultDataConnection resultDataConnection)
      :
      base(resultDataConnection)
    {}

    #endregion // constructors

    /// <summary>
    /// Get the value of an element at the given time.
    /// </summary>
    /// <param name="elementID">The ID of the element whose value requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    public override Object GetValue(
      Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
    {
      // Ask the pressure connection which result file holds this element; a null reader or an
      // unknown link ID means the battery was not solved there.
      Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader reader =
        ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
      // IDs are formatted with the invariant culture so the lookup key matches the file's link IDs
      // whatever the thread culture is.
      if (reader != null &&
        reader.LinkIDExists( elementID.ToString(CultureInfo.InvariantCulture)))
      {
        // Only reached once the element is known to the pressure file, so the base broker can read
        // it without further checks.
        return base.GetValue( elementID, scenarioID, fieldTypeName, timeStep );
      }
      else
      {
        // NaN marks "no result" for a battery absent from every pressure file, rather than
        // throwing.
        return double.NaN;
      }
    }

    /// <summary>
    /// Get values of elements for an element type and field at a given time.
    /// Use this method when you need the results for many elements at once
    /// You do not have to call this method again until the scenario is recalculated.
    /// </summary>
    /// <param name="elementIDs">The collection of the elements identifiers whose values are requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    public override IDictionary GetValuesForElementIDs(
      HmIDCollection elementIDs, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
    {
      // Without results for the scenario every requested element gets NaN, so callers always
      // receive one entry per ID.
      if (ResultDataConnection.HasResults(scenarioID))
      {
        // The dictionary is typed to the field's data type so it holds the same value type as the
        // base broker returns.
        IFieldType returnFieldType =
          ResultDataConnection.DomainDataSet.DomainDataSetType().
            ResultRecordType(this.ResultRecordTypeName).FieldType(fieldTypeName);

        IDictionary dictionary =
          Syrofen.Support.Library.TypeLibrary.NewTypedDictionaryFor( returnFieldType.FieldDataType(), elementIDs.Count );

        // obtain any result information needed
        IDictionary pumpResultPerOutputReader = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementIDs);

        // iterate over the different result files.
        foreach (HmIDCollection ids in pumpResultPerOutputReader.Values)
        {
          // Each group of IDs shares one result file; values are read per element through
          // GetValue, which repeats the link check for each.
          IDictionary valuesFromIndividualReader =
            GetValuesForElementIDsImpl(ids, scenarioID, fieldTypeName, timeStep);

          HmIDCollection.IHmIDCollectionEnumerator enu = ids.GetEnumerator();
          while (enu.MoveNext())
          {
            // An element listed under more than one reader keeps the first value found; a second
            // Add would throw on the duplicate key.
            if ( ! dictionary.Contains(enu.Current) )
            {
              dictionary.Add( enu.Current,
                valuesFromIndividualReader[enu.Current] );
            }
          }
        }
        return dictionary;
      }
      else
      {
        // The scenario has not been calculated, so every requested ID maps to NaN.
        return base.NaNDoubleHashtable(elementIDs);
      }
    }

    /// <summary>
    /// Get the values of a particular element over time
    /// </summary>
    /// <param name="elementID">The ID of the element whose value requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <returns></returns>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      // The gravity reader only decides steady-state against extended-period; battery values
      // themselves come from the pressure file.
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputFileWrapper =
        ((ZendadexResultDataConnection)
              ResultDataConnection).GetOutputReaderFor(scenarioID) as
              Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;

      Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase gravityReader =
        outputFileWrapper.GetOutputReaderFor(scenarioID);

      SewerGravityEPSOutputReader reader = gravityReader as SewerGravityEPSOutputReader;

      // A reader that is not the EPS type means a steady-state run, so a one-element array holding
      // time step 0 is returned.
      if (reader == null)
      {
        // this is ok - just make sure we have a steady state one to return
        if (fieldTypeName == "IdahoBatteryResults_NumberOfRunningLagPumps")
        {
          // This field may not come back as a double, so it is converted rather than unboxed; a
          // direct (double) cast would throw on another boxed type.
          double[] returnArray = new double[1];
          returnArray[0] = Convert.ToDouble
              (GetValue(elementID, scenarioID, fieldTypeName, 0));
          return returnArray;
        }
        else
        {
          // The unboxing cast assumes GetValue returns a boxed double for these fields; a NaN
          // result still unboxes.
          double[] returnArray = new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
          return returnArray;
        }
      }
      else
      {
        // ok, need to get matching x
        Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader fileReader =
          ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader
              (scenarioID, elementID);

        // matching x file?
        if (fileReader != null &&
          fileReader.LinkIDExists(elementID.ToString()))
        {
          ZendadexResultDataConnection sewerCadRDC = base.ResultDataConnection as ZendadexResultDataConnection;

          // loop and get hydraulic time
          double[] uberTimes = sewerCadRDC.UberTimeStepsInSeconds(scenarioID);
          // The output length follows the common timeline, not the pressure file's own step count.
          int numberOfHydraulicTimeSteps = uberTimes.Length;

          double[] theValues = new double[numberOfHydraulicTimeSteps];

          double[] hydrologicResults = null;

          switch (fieldTypeName)
          {
            // get pressure fields
            case "IdahoBatteryResults_LeadPumpFlow":
            // Only these two fields have pressure-side series; any other field yields a NaN array.
            case "IdahoBatteryResults_NumberOfRunningLagPumps":
              {
                hydrologicResults = (double[])base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);

                if (hydrologicResults == null)
                {
                  return base.NaNDoubleArray(scenarioID);
                }
                break;
              }

            // just return NaN array
            default: return base.NaNDoubleArray(scenarioID);
          }

          // we transform
          for (int i = 0; i < numberOfHydraulicTimeSteps; i++)
          {
            // need to get file?  Use both EPSFileID and timestep since
            // both collection may contain multiple files.

            int epsfileID = sewerCadRDC.GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

            // Maps common step i to an index in this element's pressure file; -1 means that file
            // has no step at this time.
            int translatedTimeStep =
              sewerCadRDC.GetTranslatedPressureTimeStepIndex(scenarioID, epsfileID, i);

            if (translatedTimeStep == -1)
            {
              theValues[i] = double.NaN;
            }
            else
            {
              // translatedTimeStep is assumed to lie within hydrologicResults, since both index
              // the same pressure file.
              theValues[i] = hydrologicResults[translatedTimeStep];
            }
          }

          return theValues;
        } //  end if we have x matching result file
        else
        {
          // The battery is missing from every pressure file, so the whole series is NaN.
          return base.NaNDoubleArray(scenarioID);
        }
      }
    } // end GetValuesOverTime

    /// <summary>
    /// Get values of elements for an element type and field at a given time.
    /// Use this method when you need the results for many elements at once
    /// You do not have to call this method again until the scenario is recalculated.
    /// </summary>
    /// <param name="elementIDs">The collection of the elements identifiers whose values are requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    private IDictionary GetValuesForElementIDsImpl(
      HmIDCollection elementIDs, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
    {
      // Builds one entry per ID with no de-duplication; a repeated ID simply overwrites its own
      // entry.
      IFieldType returnFieldType =
        ResultDataConnection.DomainDataSet.DomainDataSetType().
        ResultRecordType(this.ResultRecordTypeName).FieldType(fieldTypeName);

      IDictionary dictionary =
        Syrofen.Support.Library.TypeLibrary.NewTypedDictionaryFor(
        returnFieldType.FieldDataType(), elementIDs.Count);

      for (Int32 i = 0; i < elementIDs.Count; ++i)
        dictionary[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);

      return dictionary;
    }
  } // end class SewerPumpBatteryResultsDataBroker
}
