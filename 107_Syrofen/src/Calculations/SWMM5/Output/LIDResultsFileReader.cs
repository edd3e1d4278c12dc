/*
 * Answers LID result queries by fetching either the time-variant results section or the
 * time-variant header section from the base reader and delegating to it. Queries cover a single
 * value at one time step, a series over time, the time step list, values for many elements, and
 * min/max statistics. The scenarioID parameters are accepted but unused, so every query reads this
 * one file. When the needed section is absent, methods fall back to NaN, null, an empty table or
 * false. NewHHResultsFile supplies the LIDResultsFile whose section layout these reads rely on.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;

namespace Syrofen.Calculations.SWMM5.Output
{
	public class LIDResultsFileReader : HHResultsFileReader, ILIDOutputReader, ILIDOutputReaderIO
	{
		/// <summary>
		/// Element type ID passed to the time-variant section to select LID unit records.
		/// </summary>
		internal const int LidUnitElementTypeID = 701;

		public LIDResultsFileReader(string filename, IDomainDataSet domainDataSet)
			: base(filename, domainDataSet)
		{
		}

		#region ILIDOutputReader Members

		/// <summary>
		/// Closes the whole file whatever scenarioID is given.
		/// </summary>
		public void Close(int scenarioID)
		{
			Close();
		}

		public double GetLIDResultValue(TimeVariantFieldType lidFieldType, int elementID, int scenarioID, int timeStepIndex)
		{
			// Stays NaN if the results section is missing or is not a time-variant reader.
			double lidResult = double.NaN;

			ITimeVariantFileSectionReader variantSectionReader = GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
			if (variantSectionReader != null)
			{
				lidResult = variantSectionReader.GetValueAt(elementID, LidUnitElementTypeID, timeStepIndex, lidFieldType);
			}

			return lidResult;
		}

		public double[] GetLIDResultValuesOverTime(TimeVariantFieldType lidFieldType, int elementID, int scenarioID)
		{
			// Stays null, not an empty array, when the results section is unavailable.
			double[] lidResults = null;

			ITimeVariantFileSectionReader variantSectionReader = GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
			if (variantSectionReader != null)
			{
				lidResults = variantSectionReader.GetValuesOverTime(elementID, LidUnitElementTypeID, lidFieldType);
			}

			return lidResults;
		}

		public double[] GetTimeStepsInSeconds(int elementID, int scenarioID)
		{
			// Returns the header's own array, or null when the header section is unavailable.
			double[] timeStepsInSecondsList = null;

			ITimeVariantHeaderFileSectionReader timeVariantHeader = GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;
			if (timeVariantHeader != null)
			{
				timeStepsInSecondsList = timeVariantHeader.Header.TimeStepsInSeconds;
			}

			return timeStepsInSecondsList;
		}

		public IDictionary GetLIDResultValues(TimeVariantFieldType lidFieldType, int scenarioID, int timeStepIndex)
		{
			ITimeVariantFileSectionReader variantSectionReader = GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
			if (variantSectionReader != null)
			{
				// The collection passed to GetValuesAt holds the LID element type ID.
				HmIDCollection lidIDs = new HmIDCollection(new int[] { LidUnitElementTypeID });
				return variantSectionReader.GetValuesAt(lidIDs, timeStepIndex, lidFieldType);
			}

			// An empty table rather than null, so callers can iterate without a null check.
			return new HmIDToDoubleHashtable();
		}

		public IDictionary GetLIDResultValuesForElementIDs(TimeVariantFieldType lidFieldType, HmIDCollection elementIDs, int scenarioID, int timeStepIndex)
		{
			ITimeVariantFileSectionReader variantSectionReader = GetSectionOfType(OutputSectionType.TimeVariantResults) as ITimeVariantFileSectionReader;
			if (variantSectionReader != null)
			{
				// The element IDs go straight through; no element type ID is passed here.
				return variantSectionReader.GetValuesForElementIds(elementIDs, timeStepIndex, lidFieldType);
			}

			return new HmIDToDoubleHashtable();
		}

		public bool GetLIDMinMaxValues(int scenarioID, int elementTypeID, TimeVariantFieldType lidFieldType, ref double max, ref double min)
		{
			// Both outputs default to 0 and keep that value when a statistic comes back NaN.
			max = 0;
			min = 0;
			bool foundMinMaxValue = false;

			ITimeVariantHeaderFileSectionReader timeVariantHeader = GetSectionOfType(OutputSectionType.TimeVariantHeader) as ITimeVariantHeaderFileSectionReader;
			if (timeVariantHeader != null)
			{
				double minValue = timeVariantHeader.Header.StatisticFor(elementTypeID, StatisticType.Minimum, lidFieldType);
				double maxValue = timeVariantHeader.Header.StatisticFor(elementTypeID, StatisticType.Maximum, lidFieldType);
				
				if (!double.IsNaN(minValue))
				{
					min = minValue;
				}
				
				if (!double.IsNaN(maxValue))
				{
					max = maxValue;
				}

                // True whenever the header exists, even if both statistics were NaN; e.g. min NaN
                // and max 5.2 give min 0, max 5.2, true.
                foundMinMaxValue = true;
			}

			return foundMinMaxValue;
		}

		#endregion

		/// <summary>
		/// Lets the base reader open files with the LID section layout.
		/// </summary>
		protected override IHHResultsFile NewHHResultsFile(string filename)
		{
			return new LIDResultsFile(filename, this.DomainDataSet);
		}
	}
}
