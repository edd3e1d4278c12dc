namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network
{
	#region Using Directives

	using System;
	using System.Collections;

	using Syrofen.Calculations.HHSolver.Domain;
	using Syrofen.Domain;
	using Syrofen.Support.Support;

	#endregion

	/// <summary>
	/// Record field broker for Hydrograph results
	/// </summary>
	public class HydrographResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultDataConnection">The result data connection</param>
		public HydrographResultsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "HydrographResults")
		{
		}

		#region HHResultRecordDataBrokerBase Overrides

		/// <summary>
		/// Gets a single value for the given element
		/// </summary>
		/// <param name="elementID">
		/// id of desired element
		/// </param>
		/// <param name="scenarioID">desired scenario id</param>
		/// <param name="fieldTypeName">field type</param>
		/// <param name="timeStep">time step</param>
		/// <returns>value</returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The reader is chosen by scenario alone; the infiltration broker instead passes the
			// element as well.
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( scenarioID );

			// NaN is returned when there is no open reader, the element is not in the results
			// header, or the field name matches no case below.
			object obj = double.NaN;
			if( fileReader != null && fileReader.HeaderSection.ContainsElement( elementID ) )
			{
	            // Flow is time variant and comes from the sub-area section as the primary flow.
	            // The other fields have one value per element and come from the hydrograph
	            // section.
	            if (fieldTypeName == "HydrographResults_Flow")
	            {
	                ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;

	                // The element's domain type is looked up here because the section reader needs
	                // both the id and its type to find the series.
	                obj = fileSection.GetValueAt(elementID,
	                                             ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), timeStep, TimeVariantFieldType.Flow);
	            }
	            else
	            {
	                IHydrographFileSectionReader fileSection = fileReader.GetSectionOfType( OutputSectionType.Hydrographs ) as IHydrographFileSectionReader;
	                // A field name that matches no case leaves the value as NaN.
	                switch ( fieldTypeName )
	                {
	                    case "HydrographResults_RunoffPeakDischarge":
	                    {
	                        // The element id is passed twice, as both arguments of the lookup. The
	                        // same holds for the volume and time-to-peak calls below.
	                        obj = fileSection.GetQp( elementID, elementID );
	                        break;
	                    }
	                    case "HydrographResults_RunoffVolume":
	                    {
	                        obj = fileSection.GetVh( elementID, elementID );
	                        break;
	                    }
	                    case "HydrographResults_TimeToPeak":
	                    {
	                        obj = fileSection.GetTpH( elementID, elementID );
	                        break;
	                    }
	                }
	            }
			}

			return obj;
		}

		/// <summary>
		/// Returns a dictionary of values for the given query parameters
		/// </summary>
		/// <param name="domainElementTypeIDs">domain element type id to filter values by</param>
		/// <param name="scenarioID">scenario id</param>
		/// <param name="fieldTypeName">field type</param>
		/// <param name="timeStep">time step</param>
		/// <returns>dictionary of values by element id and time step</returns>
		public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			// Start with an empty dictionary
			IHmIDToDoubleDictionary valuesDictionary = new HmIDToDoubleHashtable();

			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( scenarioID );
			// With no open reader the empty dictionary is returned, not null.
			if (fileReader != null)
			{
                if (fieldTypeName == "HydrographResults_Flow")
                {
                    ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    // A missing sub-area section also leaves the empty dictionary.
                    if (fileSection != null)
                    {
                        valuesDictionary = fileSection.GetValuesAt(domainElementTypeIDs, timeStep, TimeVariantFieldType.Flow);
                    }
                }
                else
                {
                    // Every field other than flow is delegated to the base class. The cast assumes
                    // the base returns this dictionary type.
                    valuesDictionary = (IHmIDToDoubleDictionary) base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
                }
			}
			return valuesDictionary;
		}

		/// <summary>
		/// Returns an array of values over time for the given query parameters
		/// </summary>
		/// <param name="elementID">element id</param>
		/// <param name="scenarioID">scenario id</param>
		/// <param name="fieldTypeName">field type</param>
		/// <returns>array of values</returns>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
            // An empty array, not null, is returned for other fields, a missing reader or an
            // element that is not in the header.
            Array valueCollection = new double[0];

		    // Only flow has a series over time. Peak, volume and time to peak are single values,
		    // so they yield the empty array.
		    if (fieldTypeName == "HydrographResults_Flow")
		    {
		        IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);

		        if (fileReader != null && fileReader.HeaderSection.ContainsElement(elementID))
		        {
		            ITimeVariantFileSectionReader fileSection =
		                fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as
		                ITimeVariantFileSectionReader;

		            valueCollection = fileSection.GetValuesOverTime(elementID,
		                ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID),
		                TimeVariantFieldType.Flow);
		        }
		    }
		    return valueCollection;
		}

        /// <summary>
        /// Returns a dictionary of values for the given query parameters
        /// </summary>
        /// <param name="elementIDs">element ids</param>
        /// <param name="scenarioID">scenario id</param>
        /// <param name="fieldTypeName">field type</param>
        /// <param name="timeStep">time step</param>
        /// <returns>dictionary of values by element id and time step</returns>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Start with an empty dictionary
            IHmIDToDoubleDictionary valuesDictionary = new HmIDToDoubleHashtable();

            IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor(scenarioID);
            // Same rules as GetValues, except that the result is filtered by element ids rather
            // than by element types.
            if (fileReader != null)
            {
                if (fieldTypeName == "HydrographResults_Flow")
                {
                    ITimeVariantFileSectionReader fileSection = fileReader.GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
                    if (fileSection != null)
                    {
                        valuesDictionary = fileSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Flow);
                    }
                }
                else
                {
                    // The cast assumes the base returns this dictionary type.
                    valuesDictionary = (IHmIDToDoubleDictionary)base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
                }
            }
            return valuesDictionary;
        }

	    /// <summary>
		/// Gets the minimum and maximum values for a given element and field type
		/// </summary>
		/// <param name="scenarioID">scenarioID</param>
		/// <param name="elementTypeID">The element type ID</param>
		/// <param name="fieldTypeName">The field type</param>
		/// <param name="max">The maximum</param>
		/// <param name="min">The minimum</param>
		/// <returns>True if the min-max values could be retrieved, false otherwise.</returns>
		protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max,
			ref double min)
		{
			// Both bounds start at zero. A bound stays zero when the reader is missing or its
			// statistic is NaN.
			max = 0;
			min = 0;
			bool bRet = false;
			IHHResultsFileReader fileReader = GetOpenedResultsFileReaderFor( scenarioID );
            if( fileReader != null )
            {
                // Extremes are read from the global extreme values section for the primary flow,
                // whatever the field name.
                ITimeVariantHeaderFileSectionReader fileSection = fileReader.GetSectionOfType( OutputSectionType.TimeVariantHeader ) as ITimeVariantHeaderFileSectionReader;

                double minVal =
                    fileSection.Header.StatisticFor(
                        elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Flow);
                double maxVal =
                    fileSection.Header.StatisticFor(
                        elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Flow);

                // A NaN statistic keeps the zero default rather than passing NaN to callers.
                if (!(Double.IsNaN(minVal)))
                    min = minVal;

                if (!(Double.IsNaN(maxVal)))
                    max = maxVal;

                // True is returned once a reader exists, even if both statistics were NaN and the
                // range stays 0 to 0.
                return true;
            }
            return bRet;
		}

		#endregion // HHResultRecordDataBrokerBase Overrides
	}
}
