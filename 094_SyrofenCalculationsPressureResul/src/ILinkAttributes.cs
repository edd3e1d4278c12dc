/*
 * Link attributes looked up by link ID string, plus arrays of all link IDs and diameters. The bool
 * from the existence check is marshalled as one byte.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface ILinkAttributes
	{
		string[] LinkIDs { get; }
		double[] DiametersForAllLinks { get; }

		[return: MarshalAs(UnmanagedType.U1)]
		bool LinkIDExists(string linkId);

		string GetHeadNodeID(string linkId);
		string GetTailNodeID(string linkId);
		int GetLinkType(string linkId);
		double GetLinkLength(string linkId);
		double GetLinkDiameter(string linkId);
	}
}
