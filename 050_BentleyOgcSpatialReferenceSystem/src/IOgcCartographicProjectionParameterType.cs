/*
 * Defines the type of a projection parameter as an IOgcQuantityType extended with an
 * authority-independent identifier taken from the nested OgcCartographicProjectionParameterTypeID
 * enum. The identifier is reachable through a COM-visible property and through a Get/Set pair that
 * is hidden from COM. CompleteWith and IsEquivalentTo are redeclared with new so that they take
 * this narrower type, and they are hidden from COM as well.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [ComVisible(true)]
    [Guid("8CB8E975-9FA9-4778-91D4-58CBA169466C")]
    public interface IOgcCartographicProjectionParameterType : IOgcQuantityType
    {
        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID AuthorityIndependentID { get; set; }

        /// <summary>
        /// The four CompleteWith overloads form a ladder: this one takes both flags and an
        /// ArrayList, the next drops the list, the next drops the deep-complete flag, and the last
        /// drops the copy-optionals flag, leaving only the source type. The values that the shorter
        /// forms pass on are up to the implementing class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool CompleteWith
        (
            IOgcCartographicProjectionParameterType pi_rpProjectionParameterType,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete,
            ArrayList pio_pErrors
        );

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool CompleteWith
        (
            IOgcCartographicProjectionParameterType pi_rpProjectionParameterType,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals,
            [MarshalAs(UnmanagedType.U1)]bool pi_DeepComplete
        );

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool CompleteWith
        (
            IOgcCartographicProjectionParameterType pi_rpProjectionParameterType,
            [MarshalAs(UnmanagedType.U1)]bool pi_CopyOptionals
        );

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool CompleteWith(IOgcCartographicProjectionParameterType pi_rpProjectionParameterType);

        /// <summary>
        /// Follows the same pattern as CompleteWith: one overload also takes an ArrayList, and the
        /// other takes only the type to compare with.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool IsEquivalentTo(IOgcCartographicProjectionParameterType pi_rpProjectionParameterType, ArrayList pio_pErrors);

        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        new bool IsEquivalentTo(IOgcCartographicProjectionParameterType pi_rpProjectionParameterType);

        [ComVisible(false)]
        IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID GetAuthorityIndependentID();

        /// <summary>
        /// Method form of the AuthorityIndependentID setter, hidden from COM, which reports its
        /// outcome as a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        [ComVisible(false)]
        bool SetAuthorityIndependentID
        (
            IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID authorityIndependentID
        );

        /// <summary>
        /// Only the first member has an explicit value, so each value equals its position:
        /// False_easting is 3, ZoneNumber is 26, Hemisphere is 35 and IOrthographicProjection is
        /// 89. Inserting or removing a member renumbers everything after it, which changes the
        /// meaning of any value already stored or passed as an integer, so new members belong at
        /// the end. default(...) is 0, which is Latitude_of_natural_origin, not UNDEFINED.
        /// </summary>
        public enum OgcCartographicProjectionParameterTypeID
        {
            Latitude_of_natural_origin = 0,
            Longitude_of_natural_origin,
            Scale_factor_at_natural_origin,
            False_easting,
            False_northing,
            Latitude_of_projection_centre,
            Longitude_of_projection_centre,
            Azimuth_of_initial_line,
            Angle_from_Rectified_to_Skew_Grid,
            Scale_factor_on_initial_line,
            Easting_at_projection_centre,
            Northing_at_projection_centre,
            Latitude_of_pseudo_standard_parallel,
            Scale_factor_on_pseudo_standard_parallel,
            Latitude_of_false_origin,
            Longitude_of_false_origin,
            Latitude_of_1st_standard_parallel,
            Latitude_of_2nd_standard_parallel,
            Easting_at_false_origin,
            Northing_at_false_origin,
            Spherical_latitude_of_origin,
            Spherical_longitude_of_origin,
            Initial_longitude,
            Zone_width,
            Latitude_of_standard_parallel,
            Longitude_of_origin,
            ZoneNumber,
            StatePlaneCode_SPCS,
            Latitude_of_1st_point,
            Latitude_of_2nd_point,
            Longitude_of_1st_point,
            Longitude_of_2nd_point,
            XScale,
            YScale,
            XYPlaneRotation,
            Hemisphere,
            State,
            SubState,
            Elevation,
            Geoid_separation,
            /// <summary>
            /// A0 through B2 take the values 40 to 45.
            /// </summary>
            A0,
            A1,
            A2,
            B0,
            B1,
            B2,
            Normal_latitude,
            Longitude_of_pole_A,
            Latitude_of_pole_A,
            Longitude_of_pole_B,
            Latitude_of_pole_B,
            Angle_between_poles,
            Angle_between_pole_and_1st_std_parallel,
            Angle_between_pole_and_2nd_std_parallel,
            /// <summary>
            /// MSTRO0 through MSTRO24 hold the contiguous values 54 to 78, so MSTROn equals 54 + n;
            /// for example, MSTRO10 is 64.
            /// </summary>
            MSTRO0,
            MSTRO1,
            MSTRO2,
            MSTRO3,
            MSTRO4,
            MSTRO5,
            MSTRO6,
            MSTRO7,
            MSTRO8,
            MSTRO9,
            MSTRO10,
            MSTRO11,
            MSTRO12,
            MSTRO13,
            MSTRO14,
            MSTRO15,
            MSTRO16,
            MSTRO17,
            MSTRO18,
            MSTRO19,
            MSTRO20,
            MSTRO21,
            MSTRO22,
            MSTRO23,
            MSTRO24,
            Longitude_of_eastern_meridian,
            Apply_offset,
            Rectify,
            Option,
            /// <summary>
            /// UNDEFINED is 83 and has six members after it, so it can serve neither as the zero
            /// default nor as an upper bound in range checks.
            /// </summary>
            UNDEFINED,
            Quadrant,
            Tunisia_check_point_northings,
            Viewpoint_height,
            Diameter,
            Polar_latitude_of_conformal_cone,
            // Named by the WKT converter of 034: the flag telling an oblique stereographic it is orthographic.
            IOrthographicProjection
        }
    }
}
