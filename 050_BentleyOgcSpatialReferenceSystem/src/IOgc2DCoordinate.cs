namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines a 2D coordinate.
  /// </summary>
  /// <remarks>Implemented by OgcCoordinate</remarks>
  public interface IOgc2DCoordinate
  {
    /// <summary>
    ///  X Coordinate.
    /// </summary>
    double X { get; set;}
    /// <summary>
    /// Returns the X coordinate.
    /// </summary>
    /// <returns> X coordinate.</returns>
    double GetX();

    /// <summary>
    /// Sets the X coordinate.
    /// </summary>
    /// <param name="x">X coordinate.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetX(double x);

    /// <summary>
    ///  Y Coordinate.
    /// </summary>
    double Y { get; set;}
    /// <summary>
    /// Returns the Y coordinate.
    /// </summary>
    /// <returns> Y coordinate.</returns>
    double GetY();

    /// <summary>
    /// Sets the Y coordinate.
    /// </summary>
    /// <param name="y">Y coordinate.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetY(double y);

    /// <summary>
    /// Creates a new coordinate by adding the provided vector to the current coordinate.
    /// </summary>
    /// <param name="vector">Vector to be added.</param>
    /// <returns> The created coordinate.</returns>
    IOgc2DCoordinate AddCoordinateVector(IOgc2DVector vector);

    /// <summary>
    /// Calculates the vector from the current coordinate to the provided coordinate.
    /// </summary>
    /// <param name="point">Coordinate to calculate the vector to.</param>
    /// <returns> The calculated vector.</returns>
    IOgc2DVector CalculateCoordinateVectorTo(IOgc2DCoordinate point);
  }
}
