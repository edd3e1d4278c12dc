using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// Node results of an output file (the first file version, 101): a node's value is the value of
	/// the section that the element map gives it, read one node at a time.
	/// </summary>
	public class DWNodeResults
	{
		private readonly DWOutputReader outputReader;

		public DWNodeResults(DWOutputReader reader)
		{
			outputReader = reader;
		}

		protected DWOutputReader OutputReader
		{
			get { return outputReader; }
		}

		public virtual IHmIDToDoubleDictionary GetDoubleNodeResults(int timeIndex, HmIDCollection nodeIds, SectionResultFields resultField)
		{
			IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable(nodeIds.Count);
			for (int i = 0; i < nodeIds.Count; i++)
			{
				int nodeId = nodeIds[i];
				double result = Double.NaN;
				if (OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				{
					int index = (int)OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId];
					result = OutputReader.DynamicResults.GetDoubleSectionResult(timeIndex, index, resultField);
				}
				results.Add(nodeId, result);
			}
			return results;
		}
	}
}
