/*
 * Collects the parser's direction flag for every edge of every branch and then every loop it
 * reports, in a Hashtable keyed by edge id. It returns null when the parser has neither branches
 * nor loops.
 */
using System.Collections;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class COMNetworkParserInfo
	{
		public COMNetworkParserInfo()
		{
		}

		public static Hashtable GetParserDirectionSameAsUI(IHFLDNetworkParser netParser)
		{
			Hashtable parserDirection = null;
			int numOfBranches = netParser.NumberOfBranches;
			if (numOfBranches > 0)
				parserDirection = new Hashtable();

			for (int i=0; i<numOfBranches; i++)
			{
				IHBranch branch = netParser.GetBranch(i);
				int numOfEdges = branch.NumberOfEdges;
				for (int j=0; j<numOfEdges; j++)
				{
					int eleId = branch.GetEdgeID(j);
					// Hashtable.Add throws ArgumentException if an edge id shows up twice, whether
					// within one branch or across branches and loops.
					parserDirection.Add(eleId, netParser.GetParserDirectionSameAsUI(eleId));
				}
				Syrofen.Support.Library.InteropLibrary.ReleaseComObject(branch);
			}

			int numOfLoops =netParser.NumberOfLoops;
			if (numOfLoops > 0 && parserDirection == null)
				parserDirection = new Hashtable();

			for (int i=0; i<numOfLoops; i++)
			{
				IHBranch branch = netParser.GetLoop(i);
				int numOfEdges = branch.NumberOfEdges;
				for (int j=0; j<numOfEdges; j++)
				{
					int eleId = branch.GetEdgeID(j);
					parserDirection.Add(eleId, netParser.GetParserDirectionSameAsUI(eleId));
				}
			}

		    return parserDirection;
		}


	}
}
