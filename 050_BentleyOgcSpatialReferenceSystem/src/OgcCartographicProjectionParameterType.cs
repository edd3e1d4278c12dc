/*
 * Maps a cartographic projection parameter type ID to the kind of unit its value is measured in:
 * angular, linear, scalar, integer or string. The class holds no state; its one static method is a
 * fixed lookup built on a switch, so it can be called at any time and in any order, and equal IDs
 * always yield equal answers. Several IDs share each answer through case fall-through, and any ID
 * the switch does not list ends up reported as String.
 */
using System;

namespace Bentley.Ogc.SpatialReferenceSystems
{
  /// <summary>
  /// Defines static functions simplifying common operations on OGC Cartographic Projection Parameter Types.
  /// </summary>
  public class OgcCartographicProjectionParameterType
  {
    /// <summary>
    /// Returns the unit type for a given Projection Parameter Type.
    /// </summary>
    /// <param name ="paramID">The Parameter Type ID.</param>
    /// <returns> The Parameter type unit.</returns>
    static public IOgcUnit.OgcUnitType GetUnitType(IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID paramID)
    {
      // The case labels with no body fall through into the next block that has a return, so each
      // group of IDs shares one answer and each path returns at once. An enum value that appears
      // in no case label reaches the default branch, so the method never throws for an unknown ID.
      switch (paramID)
      {
      // Every ID in this group is an angle: latitudes and longitudes of origins, centres, standard
      // parallels, points and poles, plus azimuths and rotations. Zone_width and Initial_longitude
      // are grouped here too, so a zone width is read as an angle rather than a distance.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_natural_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_natural_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_projection_centre:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_projection_centre:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Azimuth_of_initial_line:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_from_Rectified_to_Skew_Grid:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pseudo_standard_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_false_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_false_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_standard_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_standard_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_latitude_of_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Spherical_longitude_of_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Initial_longitude:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Zone_width:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_standard_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_1st_point:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_2nd_point:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_1st_point:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_2nd_point:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XYPlaneRotation:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Normal_latitude:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_pole_A:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pole_A:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_pole_B:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Latitude_of_pole_B:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_poles:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_pole_and_1st_std_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Angle_between_pole_and_2nd_std_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Longitude_of_eastern_meridian:
          {
              // For example, Latitude_of_natural_origin falls through the labels below it and
              // lands here, giving Angular.
              return IOgcUnit.OgcUnitType.Angular;
          }
      // Scale factors are ratios without dimension, so they get Scalar; XScale and YScale are
      // grouped with the scale factors at the origin, on the initial line and on the pseudo
      // standard parallel.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_at_natural_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_initial_line:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Scale_factor_on_pseudo_standard_parallel:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.XScale:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.YScale:
          {
              return IOgcUnit.OgcUnitType.Scalar;
          }
      // Offsets measured on the ground are lengths. Elevation and Geoid_separation sit with the
      // false eastings and northings, so a height is reported as Linear, the same as an easting or
      // a northing.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_easting:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.False_northing:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_projection_centre:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_projection_centre:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Easting_at_false_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Northing_at_false_origin:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Elevation:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Geoid_separation:
          {
              return IOgcUnit.OgcUnitType.Linear;
          }
      // Zone numbers, plane codes and the Apply_offset, Rectify and Option flags are reported as
      // Integer. The A, B and MSTRO coefficients are real numbers and are reported as Scalar.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.ZoneNumber:
      // StatePlaneCode_SPCS shares its return with ZoneNumber, so a state plane code is treated as
      // a whole number, not as text.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.StatePlaneCode_SPCS:
          {
              return IOgcUnit.OgcUnitType.Integer;
          }
      // This block returns the same Scalar as the scale-factor block above. The two could be
      // merged without changing any result; for example, both MSTRO12 and XScale map to Scalar.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.A0:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.A1:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.A2:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.B0:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.B1:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.B2:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO0:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO1:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO2:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO3:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO4:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO5:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO6:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO7:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO8:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO9:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO10:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO11:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO12:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO13:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO14:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO15:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO16:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO17:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO18:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO19:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO20:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO21:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO22:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO23:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.MSTRO24:
          {
              return IOgcUnit.OgcUnitType.Scalar;
          }
      // This block returns the same Integer as the zone-number block. A caller receives Integer
      // for Apply_offset, Rectify and Option, even though these values act as switches rather than
      // counts.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Apply_offset:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Rectify:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Option:
          {
              return IOgcUnit.OgcUnitType.Integer;
          }
      // Hemisphere, State and SubState hold text, so they get String. This matches the fallback
      // value below, so a String result alone does not show whether an ID was recognised.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.Hemisphere:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.State:
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.SubState:
          {
              return IOgcUnit.OgcUnitType.String;
          }
      // UNDEFINED is listed explicitly but shares the default branch. Both the undefined ID and
      // any ID missing from every case above resolve to String rather than raising an error.
      case IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID.UNDEFINED:
      default:
          {
              // String is the fallback result, so a caller that needs to tell a real text
              // parameter apart from an unrecognised one must check the ID itself. For example,
              // Hemisphere and UNDEFINED both give String.
              return IOgcUnit.OgcUnitType.String;
          }
      }
    }
  }
}
