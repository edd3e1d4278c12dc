/*
 * Data holder for one manhole; the writer uses its HmiID, NodeID, coordinates, cover level,
 * diameter, width and sump depth.
 */
using Syrofen.Support.Support;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class GravityJunction
	{
		public int HmiID;
		public string NodeID;
		public double GeometryX;
		public double GeometryY;
		public int CoverType;
		public int Shape;
		public double Diameter;
		public double Width;
		public double CoverLevel;
		public double InvertLevel;
		public double SumpDepth;
		public double InvertElevation;
		public bool IsBolted;

		public GravityJunction()
		{
            
		}
	}
}
