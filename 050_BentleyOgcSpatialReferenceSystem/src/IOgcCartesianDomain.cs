using System.Collections;

namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines a Cartesian Domain.
  /// </summary>
  /// <remarks>Implemented by OgcCartesianDomain</remarks>
  public interface IOgcCartesianDomain : IOgcDomain
  {
    /// <summary>
    /// Minimum X of the domain.
    /// </summary>
    double MinimumX { get; set; }
    /// <summary>
    /// Returns the minimum X component.
    /// </summary>
    /// <returns> X component.</returns>
    double GetMinimumX();

    /// <summary>
    /// Sets the minimum X component.
    /// </summary>
    /// <param name="minimumX">X component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetMinimumX(double minimumX);

    /// <summary>
    /// Minimum Y of the domain.
    /// </summary>
    double MinimumY { get; set; }
    /// <summary>
    /// Returns the minimum Y component.
    /// </summary>
    /// <returns> Y component.</returns>
    double GetMinimumY();

    /// <summary>
    /// Sets the minimum Y component.
    /// </summary>
    /// <param name="minimumY">Y component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetMinimumY(double minimumY);

    /// <summary>
    /// Maximum X of the domain.
    /// </summary>
    double MaximumX { get; set; }
    /// <summary>
    /// Returns the maximum X component.
    /// </summary>
    /// <returns> X component.</returns>
    double GetMaximumX();

    /// <summary>
    /// Sets the maximum X component.
    /// </summary>
    /// <param name="maximumX">X component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetMaximumX(double maximumX);

    /// <summary>
    /// Maximum Y of the domain.
    /// </summary>
    double MaximumY { get; set; }
    /// <summary>
    /// Returns the maximum Y component.
    /// </summary>
    /// <returns> Y component.</returns>
    double GetMaximumY();

    /// <summary>
    /// Sets the maximum Y component.
    /// </summary>
    /// <param name="maximumY">Y component.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetMaximumY(double maximumY);

    /// <summary>
    /// Completes this domain with another one.
    /// </summary>
    /// <param name="pi_rpDomain">Domain to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartesianDomain pi_rpDomain, bool pi_CopyOptionals, bool pi_DeepComplete, ArrayList pio_pErrors);
    /// <summary>
    /// Completes this domain with another one.
    /// </summary>
    /// <param name="pi_rpDomain">Domain to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartesianDomain pi_rpDomain, bool pi_CopyOptionals, bool pi_DeepComplete);
    /// <summary>
    /// Completes this domain with another one.
    /// </summary>
    /// <param name="pi_rpDomain">Domain to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartesianDomain pi_rpDomain, bool pi_CopyOptionals);
    /// <summary>
    /// Completes this domain with another one.
    /// </summary>
    /// <param name="pi_rpDomain">Domain to complete with.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartesianDomain pi_rpDomain);

    /// <summary>
    /// Determines if the provided Domain is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpDomain">Coordinate Domain to be compared with.</param>
    /// <param name="pio_pErrors">Collector of errors. Error description is accumulated in this parameter when comparison fails.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartesianDomain pi_rpDomain, ArrayList pio_pErrors);
    /// <summary>
    /// Determines if the provided Domain is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpDomain">Coordinate Domain to be compared with.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartesianDomain pi_rpDomain);

    /// <summary>
    /// Intersect the current domain with the provided one.
    /// </summary>
    /// <param name="domain">Domain to compute intersection from.</param>
    /// <returns> The calculated intersection domain.</returns>
    IOgcCartesianDomain Intersect(IOgcCartesianDomain domain);

    /// <summary>
    /// Compute if two Cartesian domains overlap.
    /// </summary>
    /// <param name="domain">Domain to test overlap from.</param>
    /// <returns> True if the given DomainX overlaps the current domain.</returns>
    bool Overlap(IOgcCartesianDomain domain);
  }
}
