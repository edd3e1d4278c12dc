/*
 * Data holder for a catchment; OutFlowRefNode is the HmiID of the node it drains to.
 */
using Syrofen.Support.Support;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class Catchment
	{
		public int HmiID;
		public string NodeID;
		public double GeometryX;
		public double GeometryY;
		public int OutFlowRefNode;
		public double Area;
	}
}
