/*
 * Subclasses the geodatabase external table link, passes the table name and optional subtype
 * string and code to the base constructors, and only overrides Name.
 */
using System.Xml.Serialization;
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder
{
    public class HmGeonetworkExternalTableLink : HmGeodatabaseExternalTableLink
    {
        public HmGeonetworkExternalTableLink(string atablename) : base(atablename)
        {
            
        }
        public HmGeonetworkExternalTableLink(string atablename, string asubtypeString, int asubtypeCode) : base (atablename, asubtypeString, asubtypeCode)
        {
            
        }

        /// <summary>
        /// Name returns the same constant for every instance, whatever table or subtype was given.
        /// </summary>
        public override string Name
        {
            get
            {
                return "HmGeonetworkExternalDatabaseType";
            }
        }
    }
}
