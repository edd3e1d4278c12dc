using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	/// <P>A method used to perform datum transformations between geographic 
	/// coordinate reference systems.
	/// </P>
	/// </summary>
    public interface  IOgcHorizontalDatumTransformationMethod : IOgcTransformationMethod
		{
        /// <summary>
        /// Types
        /// </summary>
		public enum OgcHorizontalDatumTransformationMethodID
			{
			/// <summary>
			/// The numeric values are the protocol-neutral identity of each method and may be
			/// stored or passed to native code, so existing values must not be renumbered; new
			/// methods belong before OTHER, None and UNDEFINED only if those three are renumbered
			/// everywhere they are used.
			/// </summary>
			BursaWolfe				= 0,
			MultipleRegressionEquations	= 1,
			HARN					= 2,
			Molodensky				= 3,
			AbridgedMolodensky		= 4,
			NADCON					= 5,
			NTv1					= 6,
			CanadianTransformation	= 7,
			Molodenski_Badekas		= 8,
			MadridToED50			= 9,
			WGS72ToWGS84			= 10,
			OrdnanceSurveyNationalTransformation    = 11,
			GeocentricTranslations  = 12,
			GeographicalOffset      = 13,
			PrimeMeridianShift      = 14,
			CoordinateFrame         = 15,
			UnspecifiedDatumGridShiftMethod = 16,
			/// <summary>
			/// OTHER, None and UNDEFINED are separate values, so a method that is known to be
			/// absent is not the same as one that has not been set.
			/// </summary>
			OTHER                   = 17,
			None                    = 18,
			UNDEFINED				= 19,
			} ;

		#region  authorityIndependentID
		/// <summary>
		/// Protocol-neutral identity of the method, mirroring GetAuthorityIndependentID and
		/// SetAuthorityIndependentID.
		/// </summary>
		OgcHorizontalDatumTransformationMethodID    
										AuthorityIndependentID{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property authorityIndependentID
		/// </summary>
		/// <return>The property</return>
		OgcHorizontalDatumTransformationMethodID
									    GetAuthorityIndependentID() ;

		/// <summary>
		/// Sets the property authorityIndependentID
		/// </summary>
		/// <param name="transformationMethod">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetAuthorityIndependentID
									(
									OgcHorizontalDatumTransformationMethodID transformationMethod
									) ;
		#endregion

		#region ParameterType
        /// <summary>
        /// IndexerName exposes this indexer as ParameterType to languages that use named indexed
        /// properties.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("ParameterType")]
        IOgcHorizontalDatumTransformationParameterType this[uint index]
            {
            // Read only: types are added through AddParameterType, and valid indexes run from zero
            // to CountParameterTypes minus one.
            get;
            } 
        
		/// <summary>
		/// Retrieves the list of parameter types
		/// </summary>
		/// <return>The list</return>
		ArrayList	GetParameterTypes() ;

		/// <summary>
		/// Determines if a certain parameter type is present in the collection
		/// </summary>
		/// <param name="pi_rpParameterType">The property</param>
		/// <return>True if present</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        HasParameterType
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpParameterType
									) ;

		/// <summary>
		/// Tests for a parameter type by its protocol-neutral identifier instead of by a type
		/// object.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        HasParameterType
									(
									IOgcHorizontalDatumTransformationParameterType.
                                        OgcHorizontalDatumTransformationParameterTypeID authorityIndependentID
                                    ) ;
                
		/// <summary>
		/// Sets the property parameterType.
		/// </summary>
		/// <param name="pi_rpParameterType">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    AddParameterType
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpParameterType
									) ;

		/// <summary>
		/// Number of parameter types the method holds, and the upper bound, exclusive, for the
		/// indexer and GetParameterType by index.
		/// </summary>
		uint	CountParameterTypes() ;

		/// <summary>
		/// Gets a parameter type
		/// </summary>
		/// <param name="authorityIndependentID">The property</param>
		/// <return>The property</return>
		IOgcHorizontalDatumTransformationParameterType      GetParameterType
									(
									IOgcHorizontalDatumTransformationParameterType.
                                        OgcHorizontalDatumTransformationParameterTypeID authorityIndependentID
									);

        /// <summary>
        /// Gets a parameter type with the index given.
        /// </summary>
        /// <param name="index">The index to the parameter type</param>
        /// <returns>The parameter type at the index specified</returns>
		IOgcHorizontalDatumTransformationParameterType   GetParameterType(uint index);

		/// <summary>
		/// Finds the held parameter type matching the given type object instead of by identifier.
		/// </summary>
		IOgcHorizontalDatumTransformationParameterType      GetParameterType
									(
									IOgcHorizontalDatumTransformationParameterType pi_rpParameterType
									);
		#endregion

		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpProjectionMethod">The object to complete with.</param> 
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param>
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_DeepComplete,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the full overload without collecting errors into a list.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_DeepComplete
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_DeepComplete, without choosing whether to deep complete.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_CopyOptionals, with only the method to complete with
		/// given.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod
                                    ) ;

		/// <summary>
		/// Determines equivalence
		/// </summary> 
		/// <param name="pi_rpProjectionMethod">The object to check equivalence with.</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the overload taking an error list, without collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformationMethod pi_rpProjectionMethod
                                    ) ;    
		#endregion
		}
	}
