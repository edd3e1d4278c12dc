/*
 * Serves outfall results from the scenario's opened results file. Flow is time-variant: it is read
 * from the TimeVariantResults section at one time step, over all steps, or for batches of IDs, and
 * its minimum and maximum come from the TimeVariantHeader statistics. Runoff peak discharge,
 * runoff volume and time to peak are read from the Hydrographs section. Each method first asks the
 * base class for the scenario's reader and returns a default value when none is open.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
	/// <summary>
	/// This data broker hangs off of the Result dataset and reads results from the st2
	/// results file.
	/// </summary>
	public class OutfallResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
		#region Constructor

        /// <summary>
        /// Constructor for the <c>OutfallResultsRecordDataBroker</c> class.
        /// </summary>
        public OutfallResultsRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, OutfallResultsRecord.OutfallResultsRecordType)
        {
        }

		#endregion

		#region Public Methods

        /// <summary>
        /// Overrides the GetValue method to return the specified field 
        /// value for the specified element id, snapshot id and result field type
        /// </summary>
        /// <param name="elementID">the element id for the specified element result</param>
        /// <param name="scenarioID"></param>
        /// <param name="fieldTypeName">the result field type for the specified result</param>
        /// <param name="timeStep">the specified snapshot id for the specified result</param>
        /// <returns>The result value as an object</returns>
        public override object GetValue(int elementID, int scenarioID,
			string fieldTypeName, int timeStep)
		{
			IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            // NaN is returned when no reader is open, the header lacks the element, or the field
            // is not one handled below.
            object toReturn = double.NaN;

            if (resultFileReader != null && resultFileReader.HeaderSection.ContainsElement(elementID))
			{

				// Flow is read at the requested time step, with the element type looked up per
				// element. Every other field ignores timeStep.
				if (fieldTypeName == OutfallResultsRecord.Flow)
				{
					ITimeVariantFileSectionReader fileSection = resultFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
					toReturn = fileSection.GetValueAt(elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), timeStep, TimeVariantFieldType.Flow);
				}
				else
				{
					// Fetched only when the field is not Flow. The `as` cast gives null if the
					// section is not a hydrograph reader.
					IHydrographFileSectionReader hydFileSection = resultFileReader.GetSectionOfType(OutputSectionType.Hydrographs) as IHydrographFileSectionReader;

					switch(fieldTypeName)
					{
						case OutfallResultsRecord.RunoffPeakDischarge:
							// The outfall's own ID is passed as both arguments, here and in the
							// two cases below.
							toReturn = hydFileSection.GetQp(elementID, elementID);
							break;
						case OutfallResultsRecord.RunoffVolume:
							toReturn = hydFileSection.GetVh(elementID, elementID);
							break;
						case OutfallResultsRecord.TimeToPeak:
							toReturn = hydFileSection.GetTpH(elementID, elementID);
							break;
					}
				}
			}

            return toReturn;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs,
                                              int scenarioID, string fieldTypeName, int timeStep)
        {
            // Stays empty when no reader is open. In that case the base is not consulted, even for
            // fields other than Flow.
            IHmIDToDoubleDictionary elementResults = new HmIDToDoubleHashtable();
            IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);
			
			if(resultFileReader != null)
			{
				if (fieldTypeName == OutfallResultsRecord.Flow)
				{
					ITimeVariantFileSectionReader fileSection = resultFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
					// If the section is not a time-variant reader, the empty dictionary is
					// returned instead.
					if(fileSection != null)
						elementResults = fileSection.GetValuesAt(domainElementTypeIDs, timeStep, TimeVariantFieldType.Flow);
				}
				else
				{
                    // The base result must implement IHmIDToDoubleDictionary, or this cast throws
                    // InvalidCastException.
                    elementResults = (IHmIDToDoubleDictionary)base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
				}
			}
			
			return elementResults;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID,
                                                       string fieldTypeName)
		{
            // Only Flow has a time series here. Any other field, a missing reader, or an unknown
            // element gives an empty array.
            System.Array elementDoubles = new double[0];

            if (fieldTypeName == OutfallResultsRecord.Flow)
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {

                    ITimeVariantFileSectionReader fileSection = resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    // The element type is looked up per element before reading the full series.
                    elementDoubles = fileSection.GetValuesOverTime(elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), TimeVariantFieldType.Flow);
                }
            }

            return elementDoubles;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs,
                                                           int scenarioID,
                                                           string fieldTypeName,
                                                           int timeStep)
        {
            // Same flow as GetValues, keyed by element IDs. Non-Flow fields go to the base only
            // when a reader exists.
            IHmIDToDoubleDictionary elementResults = new HmIDToDoubleHashtable();
            IHHResultsFileReader resultFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            if (resultFileReader != null)
            {
                if (fieldTypeName == OutfallResultsRecord.Flow)
                {
                    ITimeVariantFileSectionReader fileSection = resultFileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    if (fileSection != null)
                        elementResults = fileSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Flow);
                }
                else
                {
                    elementResults = (IHmIDToDoubleDictionary)base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
                }
            }

            return elementResults;
        }

        /// <summary>
        /// Returns false for anything but Flow. Both bounds are reset to 0, so a NaN statistic
        /// leaves 0. For example, min NaN and max 3.2 give min 0 and max 3.2.
        /// </summary>
        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, 
            ref double max, ref double min)
        {
            max = 0;
            min = 0;
            bool handled = false;

            if (fieldTypeName != OutfallResultsRecord.Flow)
                return false;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

            if (resultsFileReader != null)
            {
                ITimeVariantHeaderFileSectionReader fileSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.TimeVariantHeader)
                    as ITimeVariantHeaderFileSectionReader;

            	// Minimum and maximum are per element type, taken from the TimeVariantHeader
            	// section rather than scanned from step values.
            	double min2 = fileSection.Header.StatisticFor(elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Flow);
				double max2 = fileSection.Header.StatisticFor(elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Flow);

            	if (!double.IsNaN(min2)) min = min2;
				if (!double.IsNaN(max2)) max = max2;

                // Set whenever a reader exists, even if both statistics were NaN.
                handled = true;
            }

            return handled;
        }

		#endregion
	}
}
