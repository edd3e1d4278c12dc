using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
	/// <summary>
	/// This class stores node results from a .DD file.
	/// </summary>
	public class DWNodeResults102 : DWNodeResults	
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DWNodeResults102"/> class.
		/// </summary>
		/// <param name="reader"></param>
		public DWNodeResults102(DWOutputReader reader) : base(reader)
		{}
		#endregion
        

		//*****************************************************************************************
		//Public methods to retrieve/calculate the results
		//*****************************************************************************************
		//This methods reads in the results of the specific attribute for the given
		//node ids into an ID-to-double dictionary and returns it
        public override IHmIDToDoubleDictionary GetDoubleNodeResults(int timeIndex, HmIDCollection nodeIds, SectionResultFields resultField)
        {
            // The dictionary is sized to the requested IDs, and every requested ID gets an entry,
            // so the result count always equals nodeIds.Count.
            IHmIDToDoubleDictionary results = new HmIDToDoubleHashtable(nodeIds.Count);

            //First get the double results for all cells
            double[] allCellsResult = OutputReader.DynamicResults.GetDoubleSectionResults(timeIndex, resultField);

            //Now create the values for just the cells we need
            for (int i = 0; i < nodeIds.Count; i++)
            {
                int nodeId = nodeIds[i];
                // NaN marks a node with no section in this file; callers must test with
                // Double.IsNaN, since NaN never compares equal to itself.
                double result = Double.NaN;
                // Only section-mapped nodes have an index here; any other ID, a pump-only ID among
                // them, has no map entry and keeps the NaN result.
                if (OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap.Contains(nodeId))
                {
                    // The node's section index selects its value from the all-sections array read
                    // once above, so one file read serves every requested node.
                    int index = (int)OutputReader.ElementIDIndexMap.NodeIdSectionIndexMap[nodeId];
                    result = allCellsResult[index];
                }
                results.Add(nodeId, result);
            }
            return results;
        }
	}    

}
