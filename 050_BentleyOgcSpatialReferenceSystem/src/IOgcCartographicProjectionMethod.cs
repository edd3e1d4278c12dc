using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines an OGC Cartographic Projection Method.
  /// </summary>
  /// <remarks>To be implemented by a OpenPlant_SDK.Ogc.CartographicProjectionMethod object</remarks>
  public interface IOgcCartographicProjectionMethod : IOgcTransformationMethod
  {
    /// <summary>
    ///  Cartographic Projection Method ID.
    /// </summary>
    OgcCartographicProjectionMethodID AuthorityIndependentID { get; set; }

    /// <summary>
    /// Returns the authority independant ID for this projection method.
    /// </summary>
    /// <returns> Authority independant ID for this projection method.</returns>
    OgcCartographicProjectionMethodID GetAuthorityIndependentID();

    /// <summary>
    /// Sets the authority independant ID for this projection method.
    /// </summary>
    /// <param name="methodID">Authority independant ID for this projection method.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetAuthorityIndependentID(OgcCartographicProjectionMethodID methodID);

    /// <summary>
    ///  Projection Method Family.
    /// </summary>
    OgcCartographicProjectionMethodFamily Family { get; set; }
    /// <summary>
    /// Returns the projection method family.
    /// </summary>
    /// <returns> Projection Method Family. </returns>
    OgcCartographicProjectionMethodFamily GetFamily();

    /// <summary>
    /// Sets the projection method family.
    /// </summary>
    /// <param name="family">ProjectionMethodFamily projection family.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool SetFamily(OgcCartographicProjectionMethodFamily family);

    /// <summary>
    /// Get the collection of parameter types required by this projecton method.
    /// </summary>
    /// <returns> The collection of parameter types.</returns>
    ArrayList GetParameterTypes();

    /// <summary>
    /// Determines if the Cartographic Projection Method requires a Parameter of the given type.
    /// </summary>
    /// <param name="pi_rpParameterType">Parameter type.</param>
    /// <returns>True if the Cartographic Projection Method requires a Parameter of the given type, otherwise returns false.</returns>
    bool HasParameterType(IOgcCartographicProjectionParameterType pi_rpParameterType);

    /// <summary>
    /// Determines if the Cartographic Projection Method requires a Parameter of the type represented by the given ID.
    /// </summary>
    /// <param name="authorityIndependentID">Parameter ID.</param>
    /// <returns>True if the Cartographic Projection Method requires a Parameter of the type represented by the given ID, otherwise returns false.</returns>
    bool HasParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID);

    /// <summary>
    /// Adds a Parameter Type to the collection of Parameter Types needed by the Cartographic Projection.
    /// </summary>
    /// <param name="pi_rpParameterType">Parameter Type.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool AddParameterType(IOgcCartographicProjectionParameterType pi_rpParameterType);

    /// <summary>
    /// Returns the number of Types required by this Cartographic Projection.
    /// </summary>
    /// <returns>Returns the number of Types required by this Cartographic Projection.</returns>
    uint CountParameterTypes();

    /// <summary>
    /// Gets the Parameter Type at index in the collection of Parameter Types.
    /// </summary>
    /// <param name="index">index of the parameter type.</param>
    /// <returns>The Parameter Type, or null if the index is out of bounds.</returns>
    IOgcCartographicProjectionParameterType get_ParameterType(uint index);

    /// <summary>
    /// Gets the Parameter Type of the type represented by the given ID.
    /// </summary>
    /// <param name="authorityIndependentID">Parameter ID.</param>
    /// <returns>The Parameter Type, or null if not found.</returns>
    IOgcCartographicProjectionParameterType GetParameterType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID);
    /// <summary>
    /// Gets the Parameter Type at index in the collection of Parameter Types.
    /// </summary>
    /// <param name="index">index of the parameter type.</param>
    /// <returns>The Parameter Type, or null if the index is out of bounds.</returns>
    IOgcCartographicProjectionParameterType GetParameterType(uint index);
    /// <summary>
    /// Gets the Parameter Type of the same type than the provided one.
    /// </summary>
    /// <param name="pi_rpParameterType">Parameter Type.</param>
    /// <returns>The Parameter Type, or null if not found.</returns>
    IOgcCartographicProjectionParameterType GetParameterType(IOgcCartographicProjectionParameterType pi_rpParameterType);

    /// <summary>
    /// Parameters.
    /// </summary>
    [IndexerName("DefaultParameter")]
    IOgcCartographicProjectionParameter this[uint Index] { get; }

    /// <summary>
    /// Get the collection of parameters required by this Cartographic Projection, along with the default parameter values.
    /// </summary>
    /// <returns> The collection of parameters.</returns>
    ArrayList GetDefaultParameters();

    /// <summary>
    /// Gets the Parameter of type pi_rParameterType.
    /// </summary>
    /// <param name="pi_rParameterType">Parameter Type.</param>
    /// <returns>The parameter, or null if method does not have a parameter of this type.</returns>
    IOgcCartographicProjectionParameter GetDefaultParameterOfType(IOgcCartographicProjectionParameterType pi_rParameterType);

    /// <summary>
    /// Determines if the projection method has a default parameter of a given type.
    /// </summary>
    /// <param name="pi_rParameterType">Parameter type.</param>
    /// <returns>True if projection has a parameter, false otherwise.</returns>
    bool HasDefaultParameterOfType(IOgcCartographicProjectionParameterType pi_rParameterType);

    /// <summary>
    /// Adds a parameter.
    /// </summary>
    /// <param name="pi_rParameter">Parameter to add.</param>
    /// <returns>True if the call succeeded, false otherwise.</returns>
    bool AddDefaultParameter(IOgcCartographicProjectionParameter pi_rParameter);

    /// <summary>
    /// Sets whether the method can be computed both ways (called by 036's Oracle dictionary).
    /// </summary>
    bool SetReversible(bool reversible);

    /// <summary>
    /// Returns the number of Parameters required by this Cartographic Projection.
    /// </summary>
    /// <returns> The number of Parameters</returns>
    uint CountDefaultParameters();

    /// <summary>
    /// Gets the Parameter at index in the collection of Parameters.
    /// </summary>
    /// <param name="index">Index of Parameter to get in the collection.</param>
    /// <returns>The Parameter, or null if the index is out of bounds.</returns>
    IOgcCartographicProjectionParameter GetDefaultParameter(uint index);

    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Projection method to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjectionMethod pi_rpProjectionMethod, bool pi_CopyOptionals, bool pi_DeepComplete, ArrayList pio_pErrors);
    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Projection method to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <param name="pi_DeepComplete">True if complete should be accomplished recursively for annexed objects.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjectionMethod pi_rpProjectionMethod, bool pi_CopyOptionals, bool pi_DeepComplete);
    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Projection method to complete with.</param>
    /// <param name="pi_CopyOptionals">True if undefined optional components can be completed.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjectionMethod pi_rpProjectionMethod, bool pi_CopyOptionals);
    /// <summary>
    /// Completes this Cartographic Projection with another one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Projection method to complete with.</param>
    /// <returns>True if the completion succeeded; false, otherwise.</returns>
    bool CompleteWith(IOgcCartographicProjectionMethod pi_rpProjectionMethod);

    /// <summary>
    /// Determines if the provided Cartographic Projection Method is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Cartographic Projection Method to be compared with.</param>
    /// <param name="pio_pErrors">Collector of errors. Error description is accumulated in this parameter when comparison fails.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartographicProjectionMethod pi_rpProjectionMethod, ArrayList pio_pErrors);
    /// <summary>
    /// Determines if the provided Cartographic Projection Method is equivalent to this one.
    /// </summary>
    /// <param name="pi_rpProjectionMethod">Cartographic Projection Method to be compared with.</param>
    /// <returns>True if they are equivalent; false, otherwise.</returns>
    bool IsEquivalentTo(IOgcCartographicProjectionMethod pi_rpProjectionMethod);

    /// <summary>
    /// Defines Cartographic Projection Method IDs.
    /// </summary>
    public enum OgcCartographicProjectionMethodID
    {
      // Projections
      GaussKruger = 0,
      /// <summary>
      /// Values are explicit and not in declaration order: TransverseMercatorComplex is 2 but is
      /// listed before TransverseMercator, which is 1. Each name is tied to a fixed number, so the
      /// numbers are part of the contract. Changing a number, or reusing one, changes which method
      /// a stored or exchanged value refers to.
      /// </summary>
      TransverseMercatorComplex = 2,
      /// <summary>
      /// TransverseMercator is declared after TransverseMercatorComplex but keeps the value 1. Its
      /// value comes from the explicit assignment, not from where it appears in the list.
      /// </summary>
      TransverseMercator = 1,
      /// <summary>
      /// From this line the values run consecutively from 3 upward, one per name, with no gaps or
      /// repeats. A new method needs a number that no other member uses.
      /// </summary>
      TransverseMercator_ModifiedAlaska = 3,
      ObliqueMercator = 4,
      ObliqueMercator_2 = 5,
      ObliqueMercator_Hotine = 6,
      ObliqueMercator_HotineAzimuthCenter = 7,
      ObliqueMercator_Laborde = 8,
      ObliqueMercator_Rosenmund = 9,
      ObliqueMercator_Spherical = 10,
      LambertConformalConic_2SP = 11,
      LambertConformalConic_WestOriented = 12,
      LambertConformalConic_1SP = 13,
      LambertConformalConic_2SP_Belgium = 14,
      LambertTangentialConformalConic = 15,
      LambertAzimEqualArea = 16,
      AlbersEqualArea = 17,
      AzimuthalEquidistent = 18,
      EquidistentConic = 19,
      ModifiedStereoGraphic = 20,
      StereoGraphic = 21,
      PolarStereoGraphic = 22,
      ObliqueStereoGraphic = 23,
      Equirectangular = 24,
      CassiniSoldner = 25,
      Gnomonic = 26,
      MillerCylindrical = 27,
      OrthoGraphic = 28,
      Polyconic = 29,
      Robinson = 30,
      Sinusoidal = 31,
      VanDerGrinten = 32,
      NewZealandMapGrid = 33,
      TransverseMercator_SouthOriented = 34,
      Mercator_1SP = 35,
      Mercator_2SP = 36,
      /// <summary>
      /// PopularVisualizationPseudoMercator (37) and PseudoMercatorPopularVisualization (107) are
      /// separate members with separate values. A comparison against one does not match the other.
      /// </summary>
      PopularVisualizationPseudoMercator = 37,
      ObliqueCylindricalSwiss = 38,
      TunisiaMiningGrid = 39,
      Bonne = 40,
      Bonne_SouthOriented = 41,
      PseudoPlateCaree = 42,
      TransverseMercatorZonedGridSystem = 43,
      EquidistantCylindrical = 44,
      LambertAzimEqualAreaSpherical = 45,
      KrovakObliqueConicConformalConePole = 46,
      KrovakObliqueConicConformalAzimuth = 47,
      LambertConicNearConformal = 48,
      EqualAreaCylindrical = 49,
      Mollweide = 50,
      SpaceObliqueMercator = 51,
      Eckert_1 = 52,
      Eckert_2 = 53,
      Eckert_3 = 54,
      Eckert_4 = 55,
      Eckert_5 = 56,
      Eckert_6 = 57,
      RectifiedSkewOrthomorphicCenterOrigin = 58,
      RectifiedSkewOrthomorphicIntersectOrigin = 59,
      RectifiedSkewOrthomorphicRectifiedOrigin = 60,
      /// <summary>
      /// This member is a method ID in its own right, separate from the StatePlaneCode_SPCS
      /// parameter type. The parameter helper classifies that parameter as Integer.
      /// </summary>
      StatePlaneCoordinateSystemLibrary = 61,
      HungarianEOVObliqueCylindrical = 62,
      DanishSystem1934_1945 = 63,
      DanishSystem1934_1945_2001 = 64,
      OSTN97OrdnanceSurvey1997GreatBritain = 65,
      OSTN02OrdnanceSurvey2002GreatBritain = 66,
      DanishSystem1934_1945With1999Polynomi = 67,
      AzimuthalEquidistantElevatedEllipsoid = 68,
      PolarStereoGraphicStandardLatitude = 69,
      TransverseMercatorWithAffinePostProcessing = 70,
      ObliqueConformalConic = 71,
      ModifiedPolyconic = 72,
      Homolsine = 73,
      BipolarConic = 74,
      PolarStereoGraphicVariantB = 75,
      PolarStereoGraphicVariantC = 76,
      Guam = 77,
      /// <summary>
      /// UTMZonedSystem (78) and UTMZonedSystemComplex (79) are distinct IDs. The same holds for
      /// TransverseMercator (1) and TransverseMercatorComplex (2), so code must check each one it
      /// supports.
      /// </summary>
      UTMZonedSystem = 78,
      UTMZonedSystemComplex = 79,
      LambertMinnesota = 80,
      TransverseMercatorMinnesota = 81,
      LambertWisconsin = 82,
      TransverseMercatorWisconsin = 83,
      TransverseEqualAreaCylindrical = 84,
      TransverseMercator_FinnishKKJ_Oracle = 85,
      TransverseMercator_KrugerFormulation = 86,
      Winkel_Tripel = 87,
      Cube = 88,
      /// <summary>
      /// The south-pole and north-pole variants (89, 90) are separate from PolarStereoGraphic (22),
      /// PolarStereoGraphicStandardLatitude (69), and variants B and C (75, 76).
      /// </summary>
      PolarStereoGraphicSouthPole = 89,
      PolarStereoGraphicNorthPole = 90,
      Loximuthal = 91,
      Gall = 92,
      Aitoff = 93,
      CrasterParabolic = 94,
      Behrmann = 95,
      Times = 96,
      Fuller = 97,
      Winkel_I = 98,
      Winkel_II = 99,
      FlatPolarQuartic = 100,
      HammerAitoff = 101,
      QuarticAuthalic = 102,
      VerticalNearSidePerspective = 103,
      TwoPointEquidistant = 104,
      LambertConformalConicWithAffinePostProcessing = 105,
      PlateCarree = 106,
      PseudoMercatorPopularVisualization = 107,
      /// <summary>
      /// This is the highest numbered method. UNDEFINED_PROJECTION follows at 109 as the marker for
      /// a projection with no ID in this list. Placing a new method after it leaves 109 in the
      /// middle of the numbered range.
      /// </summary>
      MinnesotaObliqueMercator = 108,
      //********************Projection defined outside Ogc bindings
      UNDEFINED_PROJECTION = 109,
      // Named by the WKT converter of 034: an oblique stereographic given without its orthographic-projection
      // parameter, and the Mercator on a sphere.
      IObliqueStereographicModified = 110,
      MercatorSpherical = 111,
      // Named by the Oracle converter and dictionary of 036: Oracle's plain Mercator (latitude of origin, no
      // standard parallel) and two methods of the maker's own library.
      MERCATOR = 112,
      ldmeCyl_GAFriendly = 113,
      ldmeLambert_COCCustom = 114,
    }
    /// <summary>
    /// Defines Cartographic Projection Method Families.
    /// </summary>
    public enum OgcCartographicProjectionMethodFamily
    {
      /// <summary>
      /// These members have no explicit values, so each one's number is its position, starting at 0
      /// for Conic. Reordering or inserting a member renumbers every member after it, and stored
      /// numeric family values then point to a different family.
      /// </summary>
      Conic,
      Cylindrical,
      Azimuthal,
      /// <summary>
      /// Other covers methods that are not conic, cylindrical or azimuthal. UNDEFINED_FAMILY is the
      /// last member and marks a family that was never set.
      /// </summary>
      Other,
      UNDEFINED_FAMILY
    }
  }
}
