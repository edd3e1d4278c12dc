using System;
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// Link results of an output file (the first file version, 101): a link's value is read from the
	/// section at the asked position along the link as the user drew it, one link at a time.
	/// </summary>
	public class DWLinkResults
	{
		private readonly DWOutputReader outputReader;

		public DWLinkResults(DWOutputReader reader)
		{
			outputReader = reader;
		}

		protected DWOutputReader OutputReader
		{
			get { return outputReader; }
		}

		public virtual IHmIDToDoubleDictionary GetDoubleLinkResults(int timeIndex, HmIDCollection linkIds, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			IHmIDToDoubleDictionary linkResults = new HmIDToDoubleHashtable(linkIds.Count);
			for (int i = 0; i < linkIds.Count; i++)
			{
				int linkId = linkIds[i];
				double resultValue = Double.NaN;
				if (OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
				{
					bool isForwardInUI;
					int resultIndex, sectionCount, endSectionResultIndex, startSectionIndex, endSectionIndex;
					int sectionIndex = GetSectionIndexOfLinkResult(linkId, sectionPosition, out isForwardInUI, out resultIndex,
						out sectionCount, out endSectionResultIndex, out startSectionIndex, out endSectionIndex);
					resultValue = OutputReader.DynamicResults.GetDoubleSectionResult(timeIndex, sectionIndex, resultField);
					resultValue = GetDoubleLinkDirectionResult(linkId, resultValue, resultField, isForwardInUI);
				}
				linkResults.Add(linkId, resultValue);
			}
			return linkResults;
		}

		/// <summary>
		/// One link's value at one time step, as GetDoubleLinkResults gives it for that link alone
		/// (NaN for a link the file does not hold).
		/// </summary>
		public double GetDoubleLinkResult(int timeIndex, int linkId, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			return GetDoubleLinkResults(timeIndex, new HmIDCollection(new int[] { linkId }), resultField, sectionPosition)[linkId];
		}

		/// <summary>
		/// One link's value at every time step of the file: the section at the asked position, the
		/// two sections averaged for the middle of a link of two sections, signed as the link is
		/// drawn. A link the file does not hold gives NaN at every step.
		/// </summary>
		public double[] GetDoubleLinkResultOverTime(int linkId, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			double[] values = new double[OutputReader.Footer.NumberOfTimeSteps];
			if (!OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
			{
				for (int i = 0; i < values.Length; i++)
					values[i] = Double.NaN;
				return values;
			}
			bool isForwardInUI;
			int resultIndex, sectionCount, endSectionResultIndex, startSectionIndex, endSectionIndex;
			int sectionIndex = GetSectionIndexOfLinkResult(linkId, sectionPosition, out isForwardInUI, out resultIndex,
				out sectionCount, out endSectionResultIndex, out startSectionIndex, out endSectionIndex);
			values = OutputReader.DynamicResults.GetDoubleSectionResultOverTime(sectionIndex, resultField);
			double[] endValues = sectionPosition == SectionPositions.MiddleSection && sectionCount == 2
				? OutputReader.DynamicResults.GetDoubleSectionResultOverTime(endSectionResultIndex, resultField) : null;
			for (int i = 0; i < values.Length; i++)
			{
				if (endValues != null)
					values[i] = (values[i] + endValues[i]) / 2.0;
				values[i] = GetDoubleLinkDirectionResult(linkId, values[i], resultField, isForwardInUI);
			}
			return values;
		}

		/// <summary>
		/// A gutter's value at one time step (NaN for a gutter the file does not hold); flow and
		/// velocity change sign where the gutter runs against its drawn direction.
		/// </summary>
		public double GetDoubleGutterResult(int timeIndex, int gutterId, GutterResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(gutterId))
				return Double.NaN;
			int index = (int)OutputReader.ElementIDIndexMap.GutterIdGutterIndexMap[gutterId];
			return GetDoubleGutterDirectionResult(gutterId, OutputReader.DynamicResults.GetDoubleGutterResult(timeIndex, index, resultField), resultField);
		}

		/// <summary>
		/// A gutter's value at every time step of the file, NaN throughout for a gutter it does not hold.
		/// </summary>
		public double[] GetDoubleGutterResultOverTime(int gutterId, GutterResultFields resultField)
		{
			double[] values;
			if (!OutputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(gutterId))
			{
				values = new double[OutputReader.Footer.NumberOfTimeSteps];
				for (int i = 0; i < values.Length; i++)
					values[i] = Double.NaN;
				return values;
			}
			int index = (int)OutputReader.ElementIDIndexMap.GutterIdGutterIndexMap[gutterId];
			values = OutputReader.DynamicResults.GetDoubleGutterResultOverTime(index, resultField);
			for (int i = 0; i < values.Length; i++)
				values[i] = GetDoubleGutterDirectionResult(gutterId, values[i], resultField);
			return values;
		}

		private double GetDoubleGutterDirectionResult(int gutterId, double value, GutterResultFields resultField)
		{
			IDictionary sameDirection = OutputReader.ElementIDIndexMap.GutterIdSameDirectionAsUIMap;
			bool isForwardInUI = !sameDirection.Contains(gutterId) || (bool)sameDirection[gutterId];
			if (!isForwardInUI && (resultField == GutterResultFields.Flow || resultField == GutterResultFields.Velocity))
				return -value;
			return value;
		}

		/// <summary>
		/// The file's section index of the asked position on a link. The file numbers a link's
		/// sections from its first to its last section in the solver's direction; where that runs
		/// against the link as drawn, the start and the end swap. A middle position on a link of
		/// two sections gives the start section, with the end section in endSectionResultIndex
		/// (the caller averages the two); on more sections it gives the middle one.
		/// </summary>
		protected int GetSectionIndexOfLinkResult(int linkId, SectionPositions sectionPosition, out bool isForwardInUI,
			out int resultIndex, out int sectionCount, out int endSectionResultIndex, out int startSectionIndex, out int endSectionIndex)
		{
			ElementIDIndexMap map = OutputReader.ElementIDIndexMap;
			int first = (int)map.LinkIdFirstSectionIndexMap[linkId];
			int last = (int)map.LinkIdLastSectionIndexMap[linkId];
			isForwardInUI = !map.LinkIdSameDirectionAsUIMap.Contains(linkId) || (bool)map.LinkIdSameDirectionAsUIMap[linkId];
			sectionCount = last - first + 1;
			startSectionIndex = isForwardInUI ? first : last;
			endSectionIndex = isForwardInUI ? last : first;
			endSectionResultIndex = endSectionIndex;
			switch (sectionPosition)
			{
				case SectionPositions.EndSection:
					resultIndex = endSectionIndex;
					break;
				case SectionPositions.MiddleSection:
					resultIndex = sectionCount == 2 ? startSectionIndex : first + (sectionCount - 1) / 2;
					break;
				default:
					resultIndex = startSectionIndex;
					break;
			}
			return resultIndex;
		}

		/// <summary>
		/// Flow and velocity are signed in the solver's direction: against the link as drawn they
		/// change sign; other results have no direction.
		/// </summary>
		protected double GetDoubleLinkDirectionResult(int linkId, double value, SectionResultFields resultField, bool isForwardInUI)
		{
			if (!isForwardInUI && (resultField == SectionResultFields.Flow || resultField == SectionResultFields.Velocity))
				return -value;
			return value;
		}
	}
}
