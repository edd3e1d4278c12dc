namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines a 2D Vector.
  /// </summary>
  /// <remarks>Implemented by OgcVector</remarks>
  public interface IOgc2DVector
  {
    /// <summary>
    ///  Delta X component of the vector.
    /// </summary>
    double DeltaX { get; set;}
    /// <summary>
    /// Returns the X component.
    /// </summary>
    /// <returns> X component.</returns>
    double GetDeltaX();

    /// <summary>
    /// Sets the X component.
    /// </summary>
    /// <param name="x">X component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetDeltaX(double x);

    /// <summary>
    ///  Delta Y component of the vector.
    /// </summary>
    double DeltaY { get; set;}
    /// <summary>
    /// Returns the Y component.
    /// </summary>
    /// <returns> Y component.</returns>
    double GetDeltaY();

    /// <summary>
    /// Sets the Y component.
    /// </summary>
    /// <param name="y">Y component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetDeltaY(double y);

    /// <summary>
    ///  Bearing of vector.
    /// </summary>
    double Bearing{ get; }
    /// <summary>
    /// Returns the Bearing of the vector.
    /// </summary>
    /// <returns> Bearing.</returns>
    double GetBearing();

    /// <summary>
    ///  Length of vector.
    /// </summary>
    double Length { get; }
    /// <summary>
    /// Returns the Length of the vector.
    /// </summary>
    /// <returns> Length.</returns>
    double GetLength();

    /// <summary>
    /// Initializes the vector based on bearing and length information.
    /// </summary>
    /// <param name="bearing">Bearings of the vector.</param>
    /// <param name="length">Length of the vector.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetByBearing(double bearing, double length);

    /// <summary>
    /// Sets the components of the vector.
    /// </summary>
    /// <param name="deltaX">DeltaX component.</param>
    /// <param name="deltaY">DeltaY component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool Set(double deltaX, double deltaY);

    /// <summary>
    /// Creates a new vector from the current vector by multipling all components.
    /// </summary>
    /// <param name="scaleFactor">Scale factor.</param>
    /// <returns> The created vector.</returns>
    IOgc2DVector Multiply(double scaleFactor);

    /// <summary>
    /// Clones the vector.
    /// </summary>
    /// <returns> The clone of the vector.</returns>
    object Clone();
  }
}
