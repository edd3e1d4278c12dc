namespace Bentley.Geospatial.SpatialReferenceSystems
{
    using Bentley.Ogc.SpatialReferenceSystems;

    /// <summary>
    /// Defines a interface that allows to convert datum names to a WKT compliant
    /// name when generating a WKT String.
    /// </summary>
    public interface ISRSWKTDatumNameConverter
    {
        /// <summary>
        /// Returns the datum name, e.g.: "North_American_Datum_1927" instead of "NAD27"
        /// </summary>
        /// <param name="horizontalDatum">  Input HorizontalDatum</param>
        /// <returns>
        /// String containing the WKT Valid name that should be output in the WKT String.This method may return
        /// NULL when the system cannot convert the datum to WKT (i.e: when its ellipsoid and prime meridian are unknown by this dictionary).
        /// </returns>
        string GetHorizontalDatumWKTName(IOgcHorizontalDatum horizontalDatum);

        /// <summary>
        /// Converts the <paramref name="localDatum"/> in its equivalent WKT Datum name.
        /// </summary>
        /// <param name="localDatum">Input local datum</param>
        string GetLocalDatumWKTName(IOgcLocalDatum localDatum);


        /// <summary>
        /// Returns the datum key corresponding to the WKT Datum for this Spatial Reference System Dictionary.
        /// For instance, the WKT takes value "North_American_Datum_1927", the equivalent value in the EPSG is
        /// "NAD27".
        /// </summary>
        /// <param name="datumName">Datum name</param>
        /// <returns>A valid key if the <paramref name="datumName"/> is known by this Dictionary, null pointer otherwise.</returns>
        string GetHorizontalDatumKey(string datumName);

        /// <summary>
        /// Spells out the Datum key for this Well Known Text Natural Frames Definition convention.
        /// </summary>
        /// <param name="datumName"> Datum name</param>
        string GetLocalDatumKey(string datumName);

    }
}
