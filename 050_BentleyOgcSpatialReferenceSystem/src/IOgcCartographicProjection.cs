using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines an OGC CartographicProjection.
  /// </summary>
  /// <remarks>To be implemented by a OpenPlant_SDK.Ogc.CartographicProjection object</remarks>
  public interface IOgcCartographicProjection : IOgcCoordinateTransformation
  {
    /// <summary>
    ///  Projected Domain of validity.
    /// </summary>
    IOgcCartesianDomain ProjectedDomainOfValidity { get; set; }
    /// <summary>
    /// Returns the projected domain of validity.
    /// </summary>
    /// <returns> Domain of validity.</returns>
    IOgcCartesianDomain GetProjectedDomainOfValidity();

    /// <summary>
    /// Sets the projected domain of Validity.
    /// </summary>
    /// <param name="domainOfValidity">Domain of validity.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetProjectedDomainOfValidity(IOgcCartesianDomain domainOfValidity);

    /// <summary>
    ///  Scope.
    /// </summary>
    string Scope { get; set; }

    /// <summary>
    /// Returns the scope.
    /// </summary>
    /// <returns> Scope.</returns>
    string GetScope();

    /// <summary>
    /// Sets the scope.
    /// </summary>
    /// <param name="pi_Scope">Scope.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetScope(string pi_Scope);

    /// <summary>
    ///  Projection Method.
    /// </summary>
    IOgcCartographicProjectionMethod ProjectionMethod { get; set; }
    /// <summary>
    /// Returns the projection method.
    /// </summary>
    /// <returns> Projection Method.</returns>
    IOgcCartographicProjectionMethod GetProjectionMethod();

    /// <summary>
    /// Sets the Operation Method.
    /// </summary>
    /// <param name="pi_rpMethod">Projection Method.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetProjectionMethod(IOgcCartographicProjectionMethod pi_rpMethod);

    /// <summary>
    /// Parameter values.
    /// </summary>
    [IndexerName("Parameter")]
    IOgcCartographicProjectionParameter this[uint Index] { get; }

    /// <summary>
    /// Get the collection of parameter values for this projection.
    /// </summary>
    /// <returns> The collection of parameter values.</returns>
    ArrayList GetParameters();

    /// <summary>
    /// Get the Parameter of a given type.
    /// </summary>
    /// <param name="authorityIndependentID">Given Type ID.</param>
    /// <returns> The given parameter. May be null.</returns>
    IOgcCartographicProjectionParameter GetParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID);

    /// <summary>
    /// Get the Parameter of a given type.
    /// </summary>
    /// <param name="pi_rParameterType">Given Type.</param>
    /// <returns> The given parameter. May be null.</returns>
    IOgcCartographicProjectionParameter GetParameterOfType(IOgcCartographicProjectionParameterType pi_rParameterType);

    /// <summary>
    /// Determines if the projection has a parameter of a given type.
    /// </summary>
    /// <param name="pi_rParameterType">Parameter type.</param>
    /// <returns>True if projection has a parameter, false otherwise.</returns>
    bool HasParameterOfType(IOgcCartographicProjectionParameterType pi_rParameterType);
    /// <summary>
    /// Determines if the projection has a parameter of a given type.
    /// </summary>
    /// <param name="authorityIndependentID">Parameter Type ID.</param>
    /// <returns>True if projection has a parameter, false otherwise.</returns>
    bool HasParameterOfType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID);

    /// <summary>
    /// Add a parameter to the collection of parameters.
    /// </summary>
    /// <param name="pi_rParameter">Parameter to add.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool AddParameter(IOgcCartographicProjectionParameter pi_rParameter);

    /// <summary>
    /// Return the number of parameters of the projection.
    /// </summary>
    /// <returns>Number of parameters of the projection.</returns>
    uint CountParameters();

    /// <summary>
    /// Returns numeric value for a given parameter type.
    /// </summary>
    /// <param name="typeID">Parameter Type ID.</param>
    /// <param name="resultUnit">UnitOfMeasure result should be returned in.</param>
    /// <returns> The numeric value for a given parameter type.</returns>
    double GetNumericValueOf(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID typeID, IOgcUnit resultUnit);

    /// <summary>
    /// Returns the numeric value for a given parameter type.
    /// </summary>
    /// <param name="typeID">Parameter Type ID.</param>
    /// <returns> The numeric value of the given parameter.</returns>
    double GetNumericValueOf(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID typeID);

    /// <summary>
    /// Returns the string value of a given parameter type.
    /// </summary>
    /// <param name="typeID">Parameter Type ID.</param>
    /// <returns> The string value of the given parameter.</returns>
    string GetStringValueOf(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID typeID);

    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjection">Projection to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjection pi_rpProjection, bool pi_CopyOptionals, bool pi_DeepComplete, ArrayList pio_pErrors);
    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjection">Projection to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjection pi_rpProjection, bool pi_CopyOptionals, bool pi_DeepComplete);
    /// <summary>
    /// Completes this Cartographic Registration with another one.
    /// </summary>
    /// <param name="pi_rpProjection">Registration to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjection pi_rpProjection, bool pi_CopyOptionals);
    /// <summary>
    /// Completes this Cartographic Registration with another one.
    /// </summary>
    /// <param name="pi_rpProjection">Registration to complete with.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjection pi_rpProjection);

    /// <summary>
    /// Determines if the provided Cartographic Projection is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpProjection">Cartographic Projection to be compared with.</param>
    /// <param name="pio_pErrors">Collector of errors. Error description is accumulated in this parameter when comparison fails.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartographicProjection pi_rpProjection, ArrayList pio_pErrors);
    /// <summary>
    /// Determines if the provided Cartographic Projection is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpProjection">Cartographic Projection to be compared with.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartographicProjection pi_rpProjection);
  }
}
