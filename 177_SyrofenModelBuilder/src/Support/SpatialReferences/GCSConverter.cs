namespace Syrofen.ModelBuilder.Support.SpatialReferences
{
    /// <summary>
    /// Converter implementation for geographic coordinate systems.
    /// </summary>
    public abstract class GCSConverter
    {        
        /// <summary>
        /// This method converts a sourceCoords to a new modelbuilder coords
        /// and returns the new coords.
        /// </summary>
        /// <param name="sourceCoords"></param>
        /// <returns></returns>
        public abstract IModelBuilderCoordinates Convert(IModelBuilderCoordinates sourceCoords);
    }
}
