/*
 * Declares the columns of a "Points" table with one row per watershed point: the watershed label
 * plus X, Y and elevation, which default to empty and zero.
 */
using System;

namespace Syrofen.Support.LandXML.Data
{
    public class WatershedCoordinateLandXmlElement : LandXmlDataTableElement
    {
        public WatershedCoordinateLandXmlElement() : base("Points")
        {
        }

        protected override void InitializeTable()
        {
			AddColumn("Watershed", typeof(string), String.Empty);
			AddColumn("X", typeof(Double), 0);		
			AddColumn("Y", typeof(Double), 0);
			AddColumn("elev", typeof(Double), 0);
		}
    }
}
