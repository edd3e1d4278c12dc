/*
 * Data holder for one conduit. Start and end node IDs are strings that the writer parses as ints
 * to find nodes, and the easting and northing fields are filled from those nodes during export.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	public class Conduit
	{
		public int HmiID ;
		public string NodeID;
		public double UpstreamInvert;
		public double UpstreamEasting ;
		public double UpstreamNorthing ;
		public double DownstreamEasting ;
		public double DownstreamNorthing ;
		public double DownstreamInvert ;
		public string StartNodeID;
		public string EndNodeID;
		public double Length;
		public double Diameter;
		public double ManningsN;
		public string PipeLabel;

		public Conduit()
		{
            
		}
	}
}
