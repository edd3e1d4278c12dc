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

		/// <summary>
		/// Several nodes' values at one time step from the file's node results, as
		/// GetDoubleNodeResult gives each (NaN for a node the file does not hold).
		/// </summary>
		public IHmIDToDoubleDictionary GetDoubleNodeResults(int timeIndex, HmIDCollection nodeIds, NodeResultFields resultField)
		{
			IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable(nodeIds.Count);
			for (int i = 0; i < nodeIds.Count; i++)
				results.Add(nodeIds[i], GetDoubleNodeResult(timeIndex, nodeIds[i], resultField));
			return results;
		}

		/// <summary>
		/// A node's value at one time step from the file's node results (NaN for a node it does not hold).
		/// </summary>
		public double GetDoubleNodeResult(int timeIndex, int nodeId, NodeResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(nodeId))
				return Double.NaN;
			return OutputReader.DynamicResults.GetDoubleNodeResult(timeIndex, (int)OutputReader.ElementIDIndexMap.NodeIdNodeIndexMap[nodeId], resultField);
		}

		/// <summary>
		/// A node's value at every time step of the file, NaN throughout for a node it does not hold.
		/// </summary>
		public double[] GetDoubleNodeResultOverTime(int nodeId, NodeResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(nodeId))
				return NaNOverTime();
			return OutputReader.DynamicResults.GetDoubleNodeResultOverTime((int)OutputReader.ElementIDIndexMap.NodeIdNodeIndexMap[nodeId], resultField);
		}

		/// <summary>
		/// A node's value at one time step read from the section the element map gives the node,
		/// as GetDoubleNodeResults gives it for that node alone (NaN for a node the file does not
		/// hold). Used by 077's result brokers.
		/// </summary>
		public double GetDoubleNodeResult(int timeIndex, int nodeId, SectionResultFields resultField)
		{
			return GetDoubleNodeResults(timeIndex, new HmIDCollection(new int[] { nodeId }), resultField)[nodeId];
		}

		public double[] GetDoubleNodeResultOverTime(int nodeId, SectionResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				return NaNOverTime();
			return OutputReader.DynamicResults.GetDoubleSectionResultOverTime((int)OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId], resultField);
		}

		/// <summary>
		/// A node's whole-number section result (status bits) at one time step, 0 for a node the
		/// file does not hold.
		/// </summary>
		public int GetInt32NodeResult(int timeIndex, int nodeId, SectionResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				return 0;
			return OutputReader.DynamicResults.GetInt32SectionResult(timeIndex, (int)OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId], resultField);
		}

		public int[] GetInt32NodeResultOverTime(int nodeId, SectionResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				return new int[OutputReader.Footer.NumberOfTimeSteps];
			return OutputReader.DynamicResults.GetInt32SectionResultOverTime((int)OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId], resultField);
		}

		/// <summary>
		/// A catalog inlet node's rating curve column as the file's inlet tables hold it (files of
		/// version 107 and above): the inflows, the gutter depths (a ditch's depths where the node
		/// has no gutter) or the gutter spreads (a ditch's top widths where it has no gutter). Null
		/// for a node the tables do not hold. Used by 077's catch basin broker.
		/// </summary>
		public double[] GetCatalogInletRatingCurveDataOfNode(int nodeId, CatalogInletRatingCurveDataType dataType)
		{
			IHmIDToObjectDictionary table;
			switch (dataType)
			{
				case CatalogInletRatingCurveDataType.Inflows:
					table = OutputReader.ElementIDIndexMap.NodeIdCatalogInletInflowsMap;
					break;
				case CatalogInletRatingCurveDataType.GutterDepths:
				case CatalogInletRatingCurveDataType.DitchDepths:
					table = OutputReader.ElementIDIndexMap.NodeIdGutterDepthsMap;
					break;
				default:
					table = OutputReader.ElementIDIndexMap.NodeIdGutterSpreadsMap;
					break;
			}
			return table.Contains(nodeId) ? (double[])table[nodeId] : null;
		}

		/// <summary>
		/// A node's value at one time step at the section just upstream of the node's own section
		/// on the node's branch (the end of the incoming reach, whose grade is the node's "in"
		/// grade where the node has no cross section of its own); the node's own section where the
		/// node starts its branch. NaN for a node the file does not hold. Used by 077's bounding
		/// grade and velocity brokers.
		/// </summary>
		public double GetDoubleNodeUpstreamSectionResult(int timeIndex, int nodeId, SectionResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				return Double.NaN;
			return OutputReader.DynamicResults.GetDoubleSectionResult(timeIndex, GetNodeUpstreamSectionIndex(nodeId), resultField);
		}

		public double[] GetDoubleNodeUpstreamSectionResultOverTime(int nodeId, SectionResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
				return NaNOverTime();
			return OutputReader.DynamicResults.GetDoubleSectionResultOverTime(GetNodeUpstreamSectionIndex(nodeId), resultField);
		}

		private int GetNodeUpstreamSectionIndex(int nodeId)
		{
			ElementIDIndexMap map = OutputReader.ElementIDIndexMap;
			int index = (int)map.NodeIdSectionIndexMap[nodeId];
			if (!map.NodeIdBranchNumberMap.Contains(nodeId))
				return index;
			int firstOfBranch = OutputReader.Header.GetSectionIndexForSectionNumber((int)map.NodeIdBranchNumberMap[nodeId], 1);
			return index > firstOfBranch ? index - 1 : index;
		}

		/// <summary>
		/// A pump's value at one time step (NaN for a pump the file does not hold).
		/// </summary>
		public double GetDoublePumpResult(int timeIndex, int pumpId, PumpResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.PumpIdPumpIndexMap.Contains(pumpId))
				return Double.NaN;
			return OutputReader.DynamicResults.GetDoublePumpResult(timeIndex, (int)OutputReader.ElementIDIndexMap.PumpIdPumpIndexMap[pumpId], resultField);
		}

		/// <summary>
		/// A pump's value at every time step of the file, NaN throughout for a pump it does not hold.
		/// </summary>
		public double[] GetDoublePumpResultOverTime(int pumpId, PumpResultFields resultField)
		{
			if (!OutputReader.ElementIDIndexMap.PumpIdPumpIndexMap.Contains(pumpId))
				return NaNOverTime();
			return OutputReader.DynamicResults.GetDoublePumpResultOverTime((int)OutputReader.ElementIDIndexMap.PumpIdPumpIndexMap[pumpId], resultField);
		}

		private double[] NaNOverTime()
		{
			double[] values = new double[OutputReader.Footer.NumberOfTimeSteps];
			for (int i = 0; i < values.Length; i++)
				values[i] = Double.NaN;
			return values;
		}
	}
}
