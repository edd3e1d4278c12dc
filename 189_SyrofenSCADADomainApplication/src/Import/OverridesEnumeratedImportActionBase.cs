using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.SCADA.Domain.Application.Resources;

namespace Syrofen.SCADA.Domain.Application.Import
{
  /// <summary>
  /// Water specific class, for managing import actions from SCADA to Overrides (for WaterGEMS).
  /// </summary>
  public abstract class OverridesEnumeratedImportActionBase : OverridesUnitlessImportActionBase
  {
    #region Private Members

    /// <summary>
    /// Stays null until the TargetEnumerationMapping property is first read.
    /// </summary>
    private TargetEnumerationMapping m_targetEnumerationMapping = null;

    #endregion // Private Members


    /// <summary>
    /// Initializes a new instance of the <see cref="OverridesEnumeratedImportActionBase"/> class.
    /// </summary>
    /// <param name="domainDataSet">Instance of a domain dataset.</param>
    /// <param name="targetElementInfo">Target element information.</param>
    /// <param name="scadaAdapter">SCADA Adapter class.</param>
    /// <param name="scadaImportTarget">The target element.</param>
    /// <param name="ignoreInactiveElements">Should the importer take inactive targets?</param>
    /// <param name="importStatistics">The import statistics.</param>
    public OverridesEnumeratedImportActionBase(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo, 
                                               ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget, bool ignoreInactiveElements, 
                                               ImportStatistics importStatistics)
                                              : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements,
                                                     importStatistics, 0)
		{
		}


    #region AbstractImportActionBase Overrides

    /// <summary>
    /// Gets SCADA value type data to import.
    /// </summary>
    /// <value></value>
    protected abstract ScadaValueType ScadaValueType { get; }

    /// <summary>
    /// Transforms the raw value from the SCADA system into a value applicable to the current object.
    /// </summary>
    /// <param name="rawValue">The raw value.</param>
    /// <param name="signalID"> </param>
    /// <param name="value">The value.</param>
    /// <returns>Returns true if the transformation was successful.</returns>
    protected override bool TransformRawValue(double rawValue, int signalID, out double value)
    {
      // Maps a raw status code to the model value. An unmapped code is logged and rejected with
      // value 0 and a false result.
      double transformedValue = 0;
      // Convert.ToInt32 rounds half to even, so 2.5 becomes 2 and 3.5 becomes 4. NaN throws
      // OverflowException, which is not caught here.
      int enumeratedValue = Convert.ToInt32(rawValue);

      if (TargetEnumerationMapping.GetMappedValue(enumeratedValue, out transformedValue))
      {
        value = transformedValue;
        return true;
      }

			EventLogger.Instance.LogEvent(TextManager.Current["EnumeratedImportActionBase_InvalidEnumerationValue", ScadaElementLabel, enumeratedValue.ToString(), TargetEnumerationMapping.GetValidEnumerationValuesAsCSV()], false);
      value = 0;
      return false;
    }

    /// <summary>
    /// Gets the value of corresponding data field from a historical override element.
    /// </summary>
    /// <param name="dateTimeValues"></param>
    /// <param name="qualities"></param>
    /// <param name="isQuestionableAvailable"> The flag to indicate if questionable signal supported by OPC datasource. </param>
    /// <returns></returns>
    public override double[] GetHistoricalSignalValues(out DateTime[] dateTimeValues, out bool[] qualities, out bool isQuestionableAvailable)
    {
      IList<ITransformedSignalValue> rawValues = ScadaAdapter.GetSignalValues(HistoricalSignalID, ScadaValueType,
                                                                              ReferenceDateTime, ReferenceEndDateTime);
      List<double> values = new List<double>(rawValues.Count);
      List<DateTime> dateTimes = new List<DateTime>(rawValues.Count);
      List<bool> qualityList = new List<bool>(rawValues.Count);

      // Stays false when nothing is returned, without asking the adapter.
      isQuestionableAvailable = false;

      if (rawValues.Count > 0)
      {
        // Starting at NaN makes the first valid value always differ. Consecutive repeats are then
        // dropped, so 1, 1, 2, 2, 1 keeps 1, 2, 1 with the timestamps of the changes.
        double previousValue = double.NaN;
        DateTime currentDateTime = DateTime.MinValue;
        isQuestionableAvailable = ScadaAdapter.IsQuestionableAvailable(HistoricalSignalID);

        foreach (ITransformedSignalValue rawValue in rawValues)
        {
          // Bad-quality samples are kept only when questionable values are allowed.
          if (UseQuestionableSignalValues || rawValue.GetIsGoodQuality())
          {
            if (!double.IsNaN(rawValue.TransformedValue) && rawValue.TransformedValue != previousValue)
            {
              // A sample older than the last appended one is inserted in time order instead of
              // appended. A negative index from GetInsertIndex drops the sample.
              if (rawValue.TimeStamp < currentDateTime)
              {
                int insertIndex = GetInsertIndex(dateTimes, rawValue.TimeStamp);

                if (insertIndex >= 0)
                {
                  values.Insert(insertIndex, rawValue.TransformedValue);
                  dateTimes.Insert(insertIndex, rawValue.TimeStamp);
                  // The qualities array holds "questionable" flags: true means the sample was not
                  // good quality.
                  qualityList.Insert(insertIndex, !rawValue.GetIsGoodQuality());
                }
              }
              else
              {
                values.Add(rawValue.TransformedValue);
                // Only appended samples update previousValue and currentDateTime, so inserted
                // out-of-order samples do not affect duplicate detection.
                previousValue = rawValue.TransformedValue;

                dateTimes.Add(rawValue.TimeStamp);
                qualityList.Add(!rawValue.GetIsGoodQuality());

                currentDateTime = rawValue.TimeStamp;
              }
            }
          }
        }
      }

      dateTimeValues = dateTimes.ToArray();
      qualities = qualityList.ToArray();
      return values.ToArray();
    }

    #endregion




    #region Protected Methods

    /// <summary>
    /// Initializes the enumeration mapping.
    /// </summary>
    protected virtual void InitializeTargetEnumerationMapping()
    {
    }

    #endregion  // Protected Methods



    /// <summary>
    /// Created lazily on first use, with InitializeTargetEnumerationMapping passed as the callback
    /// that fills it. Subclasses override that method to supply the mapping.
    /// </summary>
    protected TargetEnumerationMapping TargetEnumerationMapping
    {
      get
      {
        if (m_targetEnumerationMapping == null)
        {
          m_targetEnumerationMapping = new TargetEnumerationMapping(InitializeTargetEnumerationMapping);
        }

        return m_targetEnumerationMapping;

      }
      
    }


  }
}
