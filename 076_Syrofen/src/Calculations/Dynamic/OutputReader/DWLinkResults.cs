using System;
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
