namespace Bentley.Civil.MX.ModelFile
{
    public enum CoordSystem
    {
        /// <summary>
        /// Negative values are special systems; zero and above are country or axis-order systems.
        /// </summary>
        csWorld = -2,          ///< World Coordinate System.
        csCAD = -3,            ///< Coordinates relative to the current design file.
        csNoSystem = -1,       ///< No owning coordinate system.
        csXY = 0,              ///< X,Y Coordinates are used to represent a Cartesian Coordinate System.
        csYX = 1,              ///< Y,X Coordinates are used to represent a Cartesian Coordinate System.
        csDane = 2,            ///< Denmark coordinate system.
        csCzech1 = 3,          ///< Czech republic coordinate system #1.
        csCzech2 = 4,          ///< Czech republic coordinate system #2.
        csJapanese = 5         ///< Japanese coordinate system.
    }
}
