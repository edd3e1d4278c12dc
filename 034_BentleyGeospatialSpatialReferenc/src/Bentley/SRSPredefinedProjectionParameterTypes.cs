/*
 * Maps each numeric projection parameter type ID onto the constructor that fills in a parameter
 * type object of the matching kind. A caller hands in an already-created parameterType, the ID and
 * an object factory. Construct switches on the ID and passes that same parameterType and factory
 * to one static Construct method, so all setup of the object happens inside that method and this
 * code only chooses which one runs. Most kinds, such as latitude, longitude, scale, easting,
 * northing, angle, height and plain double, are shared by several IDs and also receive the ID
 * itself. A handful of single-purpose kinds are called without it. The ParamTypeID alias below
 * shortens the nested enum name used in every case label and cast.
 */
using Bentley.Ogc.SpatialReferenceSystems;
using ParamTypeID = Bentley.Ogc.SpatialReferenceSystems.IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID;

namespace Bentley
{ 
    namespace Geospatial.SpatialReferenceSystems
    {
        /// <summary>
        /// Holds no state; its only member is the static dispatch below, so it is used without
        /// creating an instance.
        /// </summary>
        public class SRSPredefinedProjectionParameterTypes
        {
            /// <summary>
            /// Returns true when paramTypeID is one of the IDs 0 through 81, each of which has its
            /// own case, after handing parameterType and objectFactory to that case's constructor.
            /// Returns false for any other value, and this method then does nothing with
            /// parameterType. The result only says whether a case matched; whatever the called
            /// constructor does with the object is not checked here. Neither argument is tested for
            /// null before being passed on.
            /// </summary>
            public static bool Construct(IOgcCartographicProjectionParameterType parameterType, IOgcCartographicProjectionParameterType.OgcCartographicProjectionParameterTypeID
                paramTypeID, IOgcSRSObjectFactory objectFactory)
            {
                // The enum is switched on directly, so a value cast from an integer with no named
                // member still lands in a case if it equals one of the listed numbers, and in
                // default otherwise. For example, (ParamTypeID)82 reaches default and the method
                // returns false. Case labels must be distinct constants, so the compiler rejects a
                // second case for the same ID.
                switch (paramTypeID)
                {
                    // The bare literal 0 needs no cast because C# lets the constant zero convert
                    // implicitly to any enum type; it is the same value as (ParamTypeID)0 and is
                    // passed on the same way. ID 0 is one of thirteen IDs built as latitude kinds,
                    // alongside 5, 12, 14, 16, 17, 20, 24, 28, 29, 46, 48 and 50.
                    case 0:
                        SRSGenericLatitudeParameterType.Construct(0, parameterType, objectFactory);
                    break;
                    // Longitude kinds are built for IDs 1, 6, 15, 21, 22, 25, 30, 31, 47, 49 and
                    // 79. Each generic call repeats the case's own number as its first argument,
                    // so when copying a case both numbers must be changed together; a mismatch
                    // would hand the constructor a different ID than the one the caller requested.
                    case (ParamTypeID)1:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)1, parameterType, objectFactory);
                    break;
                    // Scale kinds serve IDs 2, 9, 13, 32 and 33.
                    case (ParamTypeID)2:
                        SRSGenericScaleParameterType.Construct((ParamTypeID)2, parameterType, objectFactory);
                    break;
                    // Easting serves IDs 3, 10 and 18, and northing, in the next case, serves IDs
                    // 4, 11 and 19, so the two appear as neighbouring pairs: 3/4, 10/11 and 18/19.
                    case (ParamTypeID)3:
                        SRSGenericEastingParameterType.Construct((ParamTypeID)3, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)4:
                        SRSGenericNorthingParameterType.Construct((ParamTypeID)4, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)5:
                        // ID 5 is the second latitude entry. The kind a case uses depends only on
                        // its label, and IDs of the same kind differ here solely by the number
                        // passed to the shared constructor.
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)5, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)6:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)6, parameterType, objectFactory);
                    break;
                    // Angle kinds serve IDs 7, 8, 23, 34, 51, 52 and 53.
                    case (ParamTypeID)7:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)7, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)8:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)8, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)9:
                        SRSGenericScaleParameterType.Construct((ParamTypeID)9, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)10:
                        SRSGenericEastingParameterType.Construct((ParamTypeID)10, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)11:
                        SRSGenericNorthingParameterType.Construct((ParamTypeID)11, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)12:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)12, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)13:
                        SRSGenericScaleParameterType.Construct((ParamTypeID)13, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)14:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)14, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)15:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)15, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)16:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)16, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)17:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)17, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)18:
                        SRSGenericEastingParameterType.Construct((ParamTypeID)18, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)19:
                        SRSGenericNorthingParameterType.Construct((ParamTypeID)19, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)20:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)20, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)21:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)21, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)22:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)22, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)23:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)23, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)24:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)24, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)25:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)25, parameterType, objectFactory);
                    break;
                    // IDs 26 and 27 use constructors dedicated to one parameter and take no ID
                    // argument, so this switch does not tell them which ID was requested. The same
                    // pattern recurs for 35, 36, 37, 80 and 81, making seven dedicated cases in
                    // all.
                    case (ParamTypeID)26:
                        SRSZoneNumberParameterType.Construct(parameterType, objectFactory);
                    break;
                    case (ParamTypeID)27:
                        SRSStatePlaneCodeSPCSParameterType.Construct(parameterType, objectFactory);
                    break;
                    case (ParamTypeID)28:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)28, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)29:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)29, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)30:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)30, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)31:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)31, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)32:
                        SRSGenericScaleParameterType.Construct((ParamTypeID)32, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)33:
                        SRSGenericScaleParameterType.Construct((ParamTypeID)33, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)34:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)34, parameterType, objectFactory);
                    break;
                    // Three dedicated constructors in a row, for IDs 35, 36 and 37, break the run
                    // of generic kinds; each gets only the object and the factory.
                    case (ParamTypeID)35:
                        SRSHemisphereParameterType.Construct(parameterType, objectFactory);
                    break;
                    case (ParamTypeID)36:
                        SRSStateParameterType.Construct(parameterType, objectFactory);
                    break;
                    case (ParamTypeID)37:
                        SRSSubStateParameterType.Construct(parameterType, objectFactory);
                    break;
                    // Height kinds serve only IDs 38 and 39.
                    case (ParamTypeID)38:
                        SRSGenericHeightParameterType.Construct((ParamTypeID)38, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)39:
                        SRSGenericHeightParameterType.Construct((ParamTypeID)39, parameterType, objectFactory);
                    break;
                    // IDs 40 through 45 and 54 through 78, thirty-one values in all, use the plain
                    // double kind, the largest group in the table.
                    case (ParamTypeID)40:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)40, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)41:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)41, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)42:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)42, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)43:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)43, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)44:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)44, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)45:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)45, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)46:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)46, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)47:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)47, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)48:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)48, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)49:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)49, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)50:
                        SRSGenericLatitudeParameterType.Construct((ParamTypeID)50, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)51:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)51, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)52:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)52, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)53:
                        SRSGenericAngleParameterType.Construct((ParamTypeID)53, parameterType, objectFactory);
                    break;
                    // The second double run starts here and continues without a gap to 78; ID 79
                    // after it goes back to longitude.
                    case (ParamTypeID)54:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)54, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)55:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)55, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)56:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)56, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)57:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)57, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)58:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)58, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)59:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)59, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)60:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)60, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)61:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)61, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)62:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)62, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)63:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)63, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)64:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)64, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)65:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)65, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)66:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)66, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)67:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)67, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)68:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)68, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)69:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)69, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)70:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)70, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)71:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)71, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)72:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)72, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)73:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)73, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)74:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)74, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)75:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)75, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)76:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)76, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)77:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)77, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)78:
                        SRSGenericDoubleParameterType.Construct((ParamTypeID)78, parameterType, objectFactory);
                    break;
                    case (ParamTypeID)79:
                        SRSGenericLongitudeParameterType.Construct((ParamTypeID)79, parameterType, objectFactory);
                    break;
                    // The last two IDs, 80 and 81, end the table with dedicated constructors. A
                    // new ID past 81 needs its own case added above default; otherwise the method
                    // reports it as unknown.
                    case (ParamTypeID)80:
                        SRSApplyOffsetParameterType.Construct(parameterType, objectFactory);
                    break;
                    case (ParamTypeID)81:
                        SRSRectifyParameterType.Construct(parameterType, objectFactory);
                    break;
                    // Reached for every value outside 0 to 81, including negative casts. No
                    // constructor runs and nothing is thrown, so only the false result signals the
                    // miss to the caller.
                    default:
                    return false;
                }
                // Every matched case breaks out to here, so true is returned once its single
                // constructor call has finished without throwing; an exception from that call
                // propagates instead.
                return true;
            }
        }
    }
}
