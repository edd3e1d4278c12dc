namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using Bentley.Ogc;
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// Defines the interface that are used to convert a unit name to a Well-Known Text compliant name.
    /// </summary>
    public interface ISRSWKTUnitNameConverter
    {
        /// <summary>
        /// Spells out the unit name for Well Known Text Natural Frames Definition convention.
        /// </summary>
        /// <param name="unit">Input unit</param>
        string GetUnitWKTName(IOgcUnit unit);

        /// <summary>
        /// Returns the unit key corresponding to the WKT Unit for this Spatial Reference System Dictionary.
        /// Example: "Degree" is a WKT Unit name and is known unter the key "degree" in the EPSG Dictionnary.
        /// </summary>
        /// <param name="unitName"> Unit name</param>
        /// <returns>Valid key if the unit is known by this Dictionary, NULL pointer otherwise.</returns>
        string GetUnitKey(string unitName);
    }
}
