/*
 * Serves modified Puls routing results for channel reaches from the opened results file for a
 * scenario. Scalar reach values come from the reaches section. The two St2O fields vary over time,
 * so they come from the time-variant section, keyed by the channel element type, a time step and a
 * TimeVariantFieldType. GetValues, GetValuesForElementIDs, GetValuesOverTime and GetMinMaxValues
 * each handle only those two St2O names. For any other name, GetValues and GetValuesForElementIDs
 * defer to the base broker, GetMinMaxValues returns false, and GetValuesOverTime returns an empty
 * array.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Hydraulics.Reaches
{
	/// <summary>
	/// Result Record Data Broker for Modified Puls Results.
	/// </summary>
	public class ModifiedPulsResultsRecordDataBroker : HHResultRecordDataBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="resultDataConnection">A Result Data Connection.</param>
		public ModifiedPulsResultsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "ModifiedPulsResults" )
		{
		}

		#endregion Constructors

		/// <summary>
		/// Returns NaN when no reader is open, the header lacks the element, or the name is not one
		/// of the eight handled here. timeStep matters only for the two St2O fields.
		/// </summary>
		public override Object GetValue( Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep )
		{
			var returnVal = ( Object )Double.NaN;
			var resultsFileReader = GetOpenedResultsFileReaderFor( scenarioID );
			if( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement( elementID ) )
			{
				var modifiedPulsSection =
					resultsFileReader.GetSectionOfType( OutputSectionType.Reaches )
						as IModifiedPulsFileSectionReader;
				// Both sections are fetched before the switch, whatever the field, so the
				// time-variant reader is also fetched for scalar fields.
				var timeVariantSectionReader = resultsFileReader.GetSectionOfType( OutputSectionType.TimeVariantResults )
					as ITimeVariantFileSectionReader;

				switch( fieldTypeName )
				{
					case "ModifiedPulsResults_ChannelLength":
						returnVal = modifiedPulsSection.GetChannelLength( elementID );
						break;
					case "ModifiedPulsResults_ChannelTravelTime":
						returnVal = modifiedPulsSection.GetTravelTime( elementID );
						break;
					case "ModifiedPulsResults_NumberOfSections":
						returnVal = modifiedPulsSection.GetSectionCount( elementID );
						break;
					case "ModifiedPulsResults_OverflowElevation":
						returnVal = modifiedPulsSection.GetOverflowElevation( elementID );
						break;
					case "ModifiedPulsResults_SectionLength":
						returnVal = modifiedPulsSection.GetSectionLength( elementID );
						break;
					case "ModifiedPulsResults_WeightedFlow":
						returnVal = modifiedPulsSection.GetWeightedFlow( elementID );
						break;
					// The element type passed is the numeric value of ChannelElementManager, so
					// the value is read from the channel series for this element at timeStep.
					case "ModifiedPulsResults_St2OPos":
						returnVal = timeVariantSectionReader.GetValueAt( elementID, ( Int32 )DomainElementType.ChannelElementManager,
							timeStep, TimeVariantFieldType.St2Pos );
						break;
					case "ModifiedPulsResults_St2ONeg":
						returnVal = timeVariantSectionReader.GetValueAt( elementID, ( Int32 )DomainElementType.ChannelElementManager,
							timeStep, TimeVariantFieldType.St2Neg );
						break;
				}
			}
			return returnVal;
		}

		/// <summary>
		/// Maps the St2O name to its TimeVariantFieldType and reads every value at timeStep in one
		/// call, keyed by the given element type ids. With no opened reader, the result is an empty
		/// dictionary rather than the base result.
		/// </summary>
		public override IDictionary GetValues( HmIDCollection domainElementTypeIDs, Int32 scenarioID, String fieldTypeName,
			Int32 timeStep )
		{
			IHmIDToDoubleDictionary returnVal = new HmIDToDoubleHashtable();

			if( fieldTypeName == "ModifiedPulsResults_St2OPos" || fieldTypeName == "ModifiedPulsResults_St2ONeg" )
			{
				IHHResultsFileReader resultsFileReader = base.GetOpenedResultsFileReaderFor( scenarioID );
				if( resultsFileReader != null )
				{
					// InvalidOrNotSet is only a placeholder here; the outer check ensures that one
					// of the two branches replaces it.
					var fieldType = TimeVariantFieldType.InvalidOrNotSet;

					if( fieldTypeName == "ModifiedPulsResults_St2OPos" )
					{
						fieldType = TimeVariantFieldType.St2Pos;
					}
					else if( fieldTypeName == "ModifiedPulsResults_St2ONeg" )
					{
						fieldType = TimeVariantFieldType.St2Neg;
					}

					var timeVariantSectionReader = resultsFileReader.GetSectionOfType( OutputSectionType.TimeVariantResults )
						as ITimeVariantFileSectionReader;

					returnVal = timeVariantSectionReader.GetValuesAt( domainElementTypeIDs, timeStep, fieldType );
				}
			}
			else
			{
				return base.GetValues( domainElementTypeIDs, scenarioID, fieldTypeName, timeStep );
			}

			return returnVal;
		}

		/// <summary>
		/// Returns the full time series for one element. An empty array means there is no reader,
		/// the element is unknown, or the field is not one of the two St2O names.
		/// </summary>
		public override Array GetValuesOverTime( Int32 elementID, Int32 scenarioID, String fieldTypeName )
		{
			var returnVal = new Double[] { };

			IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor( scenarioID );
			if( resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement( elementID ) )
			{
				var timeVariantSectionReader = resultsFileReader.GetSectionOfType( OutputSectionType.TimeVariantResults )
					as ITimeVariantFileSectionReader;

				if( fieldTypeName == "ModifiedPulsResults_St2OPos" )
				{
					returnVal = timeVariantSectionReader.GetValuesOverTime( elementID, ( Int32 )DomainElementType.ChannelElementManager,
							TimeVariantFieldType.St2Pos );
				}
				else if( fieldTypeName == "ModifiedPulsResults_St2ONeg" )
				{
					returnVal = timeVariantSectionReader.GetValuesOverTime( elementID, ( Int32 )DomainElementType.ChannelElementManager,
							TimeVariantFieldType.St2Neg );
				}
			}

			return returnVal;
		}

		/// <summary>
		/// Works like GetValues, but reads by element ids through GetValuesForElementIds instead of
		/// by element type ids.
		/// </summary>
		public override IDictionary GetValuesForElementIDs( HmIDCollection elementIDs, Int32 scenarioID,
			String fieldTypeName, Int32 timeStep )
		{
			IHmIDToDoubleDictionary result = new HmIDToDoubleHashtable();

			if( fieldTypeName == "ModifiedPulsResults_St2OPos" || fieldTypeName == "ModifiedPulsResults_St2ONeg" )
			{
				IHHResultsFileReader resultsFileReader = base.GetOpenedResultsFileReaderFor( scenarioID );
				if( resultsFileReader != null )
				{
					var fieldType = TimeVariantFieldType.InvalidOrNotSet;

					if( fieldTypeName == "ModifiedPulsResults_St2OPos" )
					{
						fieldType = TimeVariantFieldType.St2Pos;
					}
					else if( fieldTypeName == "ModifiedPulsResults_St2ONeg" )
					{
						fieldType = TimeVariantFieldType.St2Neg;
					}

					var timeVariantSectionReader = resultsFileReader.GetSectionOfType( OutputSectionType.TimeVariantResults )
						as ITimeVariantFileSectionReader;

					result = timeVariantSectionReader.GetValuesForElementIds( elementIDs, timeStep, fieldType );
				}
			}
			else
			{
				return base.GetValuesForElementIDs( elementIDs, scenarioID, fieldTypeName, timeStep );
			}

			return result;
		}

		/// <summary>
		/// Takes the minimum and maximum from statistics stored in the time-variant header rather
		/// than scanning the series. Example: a NaN minimum with a maximum of 3.2 gives min 0, max
		/// 3.2 and a result of true.
		/// </summary>
		protected override Boolean GetMinMaxValues( Int32 scenarioID, Int32 elementTypeID, String fieldTypeName, ref Double max,
			ref Double min )
		{
			// zero out references
			max = 0;
			min = 0;

			Boolean valuesWereFound = false;

			// Other fields return false with both outputs already zeroed.
			if( fieldTypeName != "ModifiedPulsResults_St2OPos" && fieldTypeName != "ModifiedPulsResults_St2ONeg" )
			{
				return false;
			}

			IHHResultsFileReader resultsFileReader = base.GetOpenedResultsFileReaderFor( scenarioID );

			if( resultsFileReader != null )
			{
				var fieldType = TimeVariantFieldType.InvalidOrNotSet;

				if( fieldTypeName == "ModifiedPulsResults_St2OPos" )
				{
					fieldType = TimeVariantFieldType.St2Pos;
				}
				else if( fieldTypeName == "ModifiedPulsResults_St2ONeg" )
				{
					fieldType = TimeVariantFieldType.St2Neg;
				}

				var timeVariantHeaderSectionReader = resultsFileReader.GetSectionOfType( OutputSectionType.TimeVariantHeader )
					as ITimeVariantHeaderFileSectionReader;

				var calcMin = timeVariantHeaderSectionReader.Header.StatisticFor( elementTypeID, StatisticType.Minimum, fieldType );
				var calcMax = timeVariantHeaderSectionReader.Header.StatisticFor( elementTypeID, StatisticType.Maximum, fieldType );

				// A NaN statistic is skipped, which leaves the 0 set at the top in place.
				if( !Double.IsNaN( calcMin ) )
				{
					min = calcMin;
				}
				if( !Double.IsNaN( calcMax ) )
				{
					max = calcMax;
				}

				// This is set whenever a reader exists, even if both statistics were NaN and both
				// outputs stayed 0.
				valuesWereFound = true;
			}

			return valuesWereFound;
		}
	}
}
