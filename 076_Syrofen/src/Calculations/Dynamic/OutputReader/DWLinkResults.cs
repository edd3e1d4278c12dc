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

		public DWOutputReader OutputReader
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
		/// A link's value at its upstream (start) or downstream (end) section as drawn, as
		/// GetDoubleLinkResult gives it at that position.
		/// </summary>
		public double GetLinkUpstreamOrDownstreamSectionResult(int timeIndex, int linkId, SectionResultFields resultField, UpstreamDownstreamSections section)
		{
			return GetDoubleLinkResult(timeIndex, linkId, resultField, section == UpstreamDownstreamSections.UpstreamSection ? SectionPositions.StartSection : SectionPositions.EndSection);
		}

		public double[] GetLinkUpstreamOrDownstreamSectionResultOverTime(int linkId, SectionResultFields resultField, UpstreamDownstreamSections section)
		{
			return GetDoubleLinkResultOverTime(linkId, resultField, section == UpstreamDownstreamSections.UpstreamSection ? SectionPositions.StartSection : SectionPositions.EndSection);
		}

		/// <summary>
		/// A link's whole-number result (status bits, flags) at one time step at the asked section
		/// position (0 for a link the file does not hold). Used by 077's result brokers.
		/// </summary>
		public int GetInt32LinkResult(int timeIndex, int linkId, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			if (!OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
				return 0;
			bool isForwardInUI;
			int resultIndex, sectionCount, endSectionResultIndex, startSectionIndex, endSectionIndex;
			int sectionIndex = GetSectionIndexOfLinkResult(linkId, sectionPosition, out isForwardInUI, out resultIndex,
				out sectionCount, out endSectionResultIndex, out startSectionIndex, out endSectionIndex);
			return OutputReader.DynamicResults.GetInt32SectionResult(timeIndex, sectionIndex, resultField);
		}

		/// <summary>
		/// A link's whole-number result at every time step of the file (zeros for a link it does
		/// not hold).
		/// </summary>
		public int[] GetInt32LinkResultOverTime(int linkId, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			if (!OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
				return new int[OutputReader.Footer.NumberOfTimeSteps];
			bool isForwardInUI;
			int resultIndex, sectionCount, endSectionResultIndex, startSectionIndex, endSectionIndex;
			int sectionIndex = GetSectionIndexOfLinkResult(linkId, sectionPosition, out isForwardInUI, out resultIndex,
				out sectionCount, out endSectionResultIndex, out startSectionIndex, out endSectionIndex);
			return OutputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, resultField);
		}

		/// <summary>
		/// Several gutters' values at one time step, as GetDoubleGutterResult gives each.
		/// </summary>
		public IHmIDToDoubleDictionary GetDoubleGutterResults(int timeIndex, HmIDCollection gutterIds, GutterResultFields resultField)
		{
			IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable(gutterIds.Count);
			for (int i = 0; i < gutterIds.Count; i++)
				results.Add(gutterIds[i], GetDoubleGutterResult(timeIndex, gutterIds[i], resultField));
			return results;
		}

		/// <summary>
		/// The file's first and last section index of a link, in the solver's order (the indices
		/// into the header's section positions and bottom elevations).
		/// </summary>
		public void GetLinkSectionIndices(int linkId, out int firstSectionIndex, out int lastSectionIndex)
		{
			firstSectionIndex = (int)OutputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId];
			lastSectionIndex = (int)OutputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[linkId];
		}

		public int GetLinkSectionCount(int linkId)
		{
			int first, last;
			GetLinkSectionIndices(linkId, out first, out last);
			return last - first + 1;
		}

		/// <summary>
		/// The bottom elevations of a link's sections from its start to its end as drawn.
		/// </summary>
		public double[] GetLinkSectionBottomElevations(int linkId)
		{
			return GetLinkSectionValues(linkId, OutputReader.Header.SectionBottomElevationOfAllSections);
		}

		/// <summary>
		/// The positions of a link's sections from its start to its end as drawn.
		/// </summary>
		public double[] GetLinkSectionPositions(int linkId)
		{
			return GetLinkSectionValues(linkId, OutputReader.Header.SectionPositionsOfAllSections);
		}

		/// <summary>
		/// A result of every section of a link at one time step, from its start to its end as drawn,
		/// flow and velocity signed as the link is drawn.
		/// </summary>
		public double[] GetLinkAllSectionResult(int timeIndex, int linkId, SectionResultFields resultField)
		{
			bool isForwardInUI = !OutputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap.Contains(linkId) || (bool)OutputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap[linkId];
			int[] sections = GetLinkSectionIndicesAsDrawn(linkId);
			double[] values = new double[sections.Length];
			for (int i = 0; i < sections.Length; i++)
				values[i] = GetDoubleLinkDirectionResult(linkId, OutputReader.DynamicResults.GetDoubleSectionResult(timeIndex, sections[i], resultField), resultField, isForwardInUI);
			return values;
		}

		public int[] GetLinkAllSectionInt32Result(int timeIndex, int linkId, SectionResultFields resultField)
		{
			int[] sections = GetLinkSectionIndicesAsDrawn(linkId);
			int[] values = new int[sections.Length];
			for (int i = 0; i < sections.Length; i++)
				values[i] = OutputReader.DynamicResults.GetInt32SectionResult(timeIndex, sections[i], resultField);
			return values;
		}

		/// <summary>
		/// The largest and smallest value of the links over every time step, with the link and time
		/// step where each occurs (NaN values are passed over).
		/// </summary>
		public DWMaxMinValues GetMinMaxSectionValues(HmIDCollection linkIds, SectionResultFields resultField, SectionPositions sectionPosition)
		{
			DWMaxMinValues maxMin = NewMaxMin();
			for (int i = 0; i < linkIds.Count; i++)
				AddToMaxMin(maxMin, linkIds[i], GetDoubleLinkResultOverTime(linkIds[i], resultField, sectionPosition));
			return maxMin;
		}

		public DWMaxMinValues GetMinMaxGutterValues(HmIDCollection gutterIds, GutterResultFields resultField)
		{
			DWMaxMinValues maxMin = NewMaxMin();
			for (int i = 0; i < gutterIds.Count; i++)
				AddToMaxMin(maxMin, gutterIds[i], GetDoubleGutterResultOverTime(gutterIds[i], resultField));
			return maxMin;
		}

		private static DWMaxMinValues NewMaxMin()
		{
			DWMaxMinValues maxMin = new DWMaxMinValues();
			maxMin.SetMax(Double.MinValue, -1, -1);
			maxMin.SetMin(Double.MaxValue, -1, -1);
			return maxMin;
		}

		private static void AddToMaxMin(DWMaxMinValues maxMin, int id, double[] values)
		{
			for (int t = 0; t < values.Length; t++)
			{
				if (Double.IsNaN(values[t]))
					continue;
				if (values[t] > maxMin.MaxValue)
					maxMin.SetMax(values[t], t, id);
				if (values[t] < maxMin.MinValue)
					maxMin.SetMin(values[t], t, id);
			}
		}

		private int[] GetLinkSectionIndicesAsDrawn(int linkId)
		{
			int first, last;
			GetLinkSectionIndices(linkId, out first, out last);
			bool isForwardInUI = !OutputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap.Contains(linkId) || (bool)OutputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap[linkId];
			int[] sections = new int[last - first + 1];
			for (int i = 0; i < sections.Length; i++)
				sections[i] = isForwardInUI ? first + i : last - i;
			return sections;
		}

		private double[] GetLinkSectionValues(int linkId, double[] allSections)
		{
			int[] sections = GetLinkSectionIndicesAsDrawn(linkId);
			double[] values = new double[sections.Length];
			for (int i = 0; i < sections.Length; i++)
				values[i] = allSections[sections[i]];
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
		/// The file's section index of the asked position on a link, with whether the solver runs the
		/// link as it is drawn (the brokers' short form of the lookup below).
		/// </summary>
		public int GetSectionIndexOfLinkResult(int linkId, SectionPositions sectionPosition, out bool isForwardInUI)
		{
			int resultIndex, sectionCount, endSectionResultIndex, startSectionIndex, endSectionIndex;
			return GetSectionIndexOfLinkResult(linkId, sectionPosition, out isForwardInUI, out resultIndex,
				out sectionCount, out endSectionResultIndex, out startSectionIndex, out endSectionIndex);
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
