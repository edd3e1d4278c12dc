/*
 * Declares the kind of a horizontal datum transformation parameter, named by an
 * authority-independent ID taken from a fixed enumeration of 110 values (0 to 109).
 * IOgcHorizontalDatumTransformationMethod keeps a collection of these types, and
 * IOgcHorizontalDatumTransformation looks up its parameters by them. Both offer overloads that
 * take either a type object or only its enum ID. Each IOgcHorizontalDatumTransformationParameter
 * points back to its type through ParameterType. CompleteWith fills missing properties from
 * another instance and IsEquivalentTo compares two of them; the longest overloads of each also
 * collect errors into an ArrayList.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	///  A parameter type for a horizontal datum transformation method.
	/// </summary>
    public interface  IOgcHorizontalDatumTransformationParameterType : IOgcQuantityType
		{
        /// <summary>
        /// Types
        /// </summary>
		public enum OgcHorizontalDatumTransformationParameterTypeID
			{
			/// <summary>
			/// Every member has an explicit value, and the values run without gaps, so a new member
			/// needs a value that is not already used.
			/// </summary>
			LatitudeOffset                              = 0,
			LongitudeOffset                             = 1,
			/// <summary>
			/// Values 2 to 4 are the three axis translations, 5 to 7 the matching axis rotations,
			/// and 8 the scale difference.
			/// </summary>
			XAxisTranslation                            = 2,
			YAxisTranslation                            = 3,
			ZAxisTranslation                            = 4,
			XAxisRotation                               = 5,
			YAxisRotation                               = 6,
			ZAxisRotation                               = 7,
			ScaleDifference                             = 8,
			/// <summary>
			/// These two are differences of the ellipsoid's semi-major axis length and of its
			/// flattening.
			/// </summary>
			SemiMajorAxisLengthDifference               = 9,
			FlatteningDifference                        = 10,
			/// <summary>
			/// Values 11 to 14 are the four members named for difference files.
			/// </summary>
			LongitudeAndLatitudeDifferenceFile          = 11,
			MaritimeProvincesLongitudeAndLatitudeDifferenceFile    = 12,
			LatitudeDifferenceFile                      = 13,
			LongitudeDifferenceFile                     = 14,
			/// <summary>
			/// A0 to A27 are contiguous from 15 to 42, so An has the value 15 + n; for example, A10
			/// = 15 + 10 = 25.
			/// </summary>
			A0                                          = 15,
			A1                                          = 16,
			A2                                          = 17,
			A3                                          = 18,
			A4                                          = 19,
			A5                                          = 20,
			A6                                          = 21,
			A7                                          = 22,
			A8                                          = 23,
			A9                                          = 24,
			A10                                         = 25,
			A11                                         = 26,
			A12                                         = 27,
			A13                                         = 28,
			A14                                         = 29,
			A15                                         = 30,
			A16                                         = 31,
			A17                                         = 32,
			A18                                         = 33,
			A19                                         = 34,
			A20                                         = 35,
			A21                                         = 36,
			A22                                         = 37,
			A23                                         = 38,
			A24                                         = 39,
			A25                                         = 40,
			A26                                         = 41,
			A27                                         = 42,
			/// <summary>
			/// B0 to B27 follow straight on from 43 to 70, so Bn has the value 43 + n; for example,
			/// B10 = 53 and B27 = 70.
			/// </summary>
			B0                                          = 43,
			B1                                          = 44,
			B2                                          = 45,
			B3                                          = 46,
			B4                                          = 47,
			B5                                          = 48,
			B6                                          = 49,
			B7                                          = 50,
			B8                                          = 51,
			B9                                          = 52,
			B10                                         = 53,
			B11                                         = 54,
			B12                                         = 55,
			B13                                         = 56,
			B14                                         = 57,
			B15                                         = 58,
			B16                                         = 59,
			B17                                         = 60,
			B18                                         = 61,
			B19                                         = 62,
			B20                                         = 63,
			B21                                         = 64,
			B22                                         = 65,
			B23                                         = 66,
			B24                                         = 67,
			B25                                         = 68,
			B26                                         = 69,
			B27                                         = 70,
			/// <summary>
			/// Values 71 to 89 carry these names as they stand, and their order follows no pattern
			/// in the digits of the names.
			/// </summary>
			Au5v2                                       = 71,
			Au0v8                                       = 72,
			Au9v0                                       = 73,
			Au2v7                                       = 74,
			Au1v9                                       = 75,
			Au3v9                                       = 76,
			Bu7v0                                       = 77,
			Bu6v1                                       = 78,
			Bu4v4                                       = 79,
			Bu8v1                                       = 80,
			Bu7v2                                       = 81,
			Bu2v7                                       = 82,
			Bu0v9                                       = 83,
			Bu4v6                                       = 84,
			Bu9v2                                       = 85,
			Bu8v3                                       = 86,
			Bu5v7                                       = 87,
			Bu9v4                                       = 88,
			Bu4v9                                       = 89,
			/// <summary>
			/// B00 has the value 90 and is a different member from B0, which has the value 43.
			/// </summary>
			B00                                         = 90,
			/// <summary>
			/// Values 91 to 97 cover the evaluation point: three ordinates in general, then two
			/// each for the source and the target.
			/// </summary>
			FirstOrdinateOfEvalPoint                    = 91,
			SecondOrdinateOfEvalPoint                   = 92,
			ThirdOrdinateOfEvalPoint                    = 93,
			FirstOrdinateOfEvalPointInSource            = 94,
			SecondOrdinateOfEvalPointInSource           = 95,
			FirstOrdinateOfEvalPointInTarget            = 96,
			SecondOrdinateOfEvalPointInTarget           = 97,
			/// <summary>
			/// Values 98 to 101 come in Northern and Southern pairs, first for codes and then for
			/// names.
			/// </summary>
			GeodeticTransfoCodeNorthern                 = 98,
			GeodeticTransfoCodeSouthern                 = 99,
			GeodeticTransfoNameNorthern                 = 100,
			GeodeticTransfoNameSouthern                 = 101,
			/// <summary>
			/// Values 102 to 104 are the scaling factors for coordinate differences: general,
			/// source and target.
			/// </summary>
			ScalingFactorForCoordDiff                   = 102,
			ScalingFactorForSourceCoordDiff             = 103,
			ScalingFactorForTargetCoordDiff             = 104,
			GeoidUndulation                             = 105,
			GeoidModelFile                              = 106,
			GeocentricTranslationFile                   = 107,
			/// <summary>
			/// OTHER and UNDEFINED close the list at 108 and 109, just as OTHER and UNDEFINED come
			/// last among the transformation method IDs.
			/// </summary>
			OTHER                                       = 108,
			UNDEFINED                                   = 109,
			} ;

		#region authorityIndependentID
		/// <summary>
		/// The ID overloads of HasParameterType, GetParameterType, HasParameterOfType and
		/// GetParameterOfType take this enum type, not a type object.
		/// </summary>
		OgcHorizontalDatumTransformationParameterTypeID 
                                            AuthorityIndependentID{ 
            get; 
            // The property setter returns nothing; call SetAuthorityIndependentID where the
            // success flag is needed.
            set;
            }

		/// <summary>
		/// Gets the property authorityIndependentID
		/// </summary>
		/// <return>The property</return>
		OgcHorizontalDatumTransformationParameterTypeID	
                                            GetAuthorityIndependentID() ;

		/// <summary>
		/// Sets the property authorityIndependentID
		/// </summary>
		/// <param name="authorityIndependentID">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetAuthorityIndependentID
									(
                                    OgcHorizontalDatumTransformationParameterTypeID
									    authorityIndependentID
									) ;
		#endregion

		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpProjectionParameterType">The object to complete with.</param> 
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param>
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_DeepComplete,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// This form has no error list, so the caller learns of a failure only through the returned
		/// one-byte flag.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_DeepComplete
                                    ) ;

		/// <summary>
		/// This form also drops pi_DeepComplete, so the caller cannot choose deep completion here.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

		/// <summary>
		/// Only the source object is passed; the caller chooses neither whether optionals are
		/// copied nor whether completion is deep.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType
                                    ) ;

		/// <summary>
		/// Determines equivalence
		/// </summary> 
		/// <param name="pi_rpProjectionParameterType">The object to check equivalence with.</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Without an error list, the caller learns only whether the two types are equivalent, not
		/// where they differ.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpProjectionParameterType
                                    ) ;
					
		#endregion
		}
	}
