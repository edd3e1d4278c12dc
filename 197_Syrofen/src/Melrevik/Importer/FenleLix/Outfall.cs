/*
 * Data holder for one outfall; the writer uses its HmiID, label, coordinates and cover level.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class Outfall
	{
		public int HmiID ;
		public string NodeID;
		public double GeometryX;
		public double GeometryY;
		public double CoverLevel;
		public double InvertLevel;

		public Outfall()
		{
		}
	}
}
