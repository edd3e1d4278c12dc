using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	/// <P>Defines the origin of a horizontal coordinate reference system.
    /// </P>
    /// </summary>
	public interface IOgcHorizontalDatum : IOgcDatum
		{
        /// <summary>
		/// Identifies the datum in a protocol-neutral manner
		/// </summary>
		public enum OgcHorizontalDatumID
			{
			/// <summary>
			/// The numeric values identify datums across protocols and may be stored or passed to
			/// native code, so existing values must not be renumbered; new datums belong after the
			/// last value.
			/// </summary>
			OTHER_HORIZONTAL_DATUM			= 0,
			WGS84							= 1,
			NAD83							= 2,
			NAD27							= 3,
			HPGN							= 4,
			GDA94							= 5,
			NZGD2000						= 6,
			ETRF89							= 7,
			EUROP50							= 8,
			// Named by 036's Oracle converter: a datum name no lookup resolves (OTHER_HORIZONTAL_DATUM is a
			// datum outside this list, which 034's name converter answers for a name it does not list).
			UNKNOWN							= 9
			} ;

		#region domainOfValidity
		/// <summary>
		/// Area where this datum is meant to be used, mirroring GetDomainOfValidity and
		/// SetDomainOfValidity.
		/// </summary>
		IOgcGeographicDomain    DomainOfValidity{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property domainOfValidity
		/// </summary>
		/// <return>The property</return>
		IOgcGeographicDomain    GetDomainOfValidity() ;

		/// <summary>
		/// Sets the property domainOfValidity
		/// </summary>
		/// <param name="domainOfValidity">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetDomainOfValidity
									(
									IOgcGeographicDomain domainOfValidity
									) ;
		#endregion

		#region ellipsoid
		/// <summary>
		/// The ellipsoid this datum is based on, mirroring GetEllipsoid and SetEllipsoid.
		/// </summary>
		IOgcEllipsoid   Ellipsoid{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property ellipsoid
		/// </summary>
		/// <return>The property</return>
		IOgcEllipsoid   GetEllipsoid() ;

		/// <summary>
		/// Sets the property ellipsoid
		/// </summary>
		/// <param name="pi_rpEllipsoid">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetEllipsoid
									(
									IOgcEllipsoid pi_rpEllipsoid
									) ;
		#endregion

		#region validDatum
		/// <summary>
		/// One-byte marshalling keeps the managed bool in step with the native one-byte bool across
		/// the C++/CLI boundary.
		/// </summary>
		bool            ValidDatum{ 
            [return: MarshalAs(UnmanagedType.U1)] get; 
            [param: MarshalAs(UnmanagedType.U1)] set;
            }

		/// <summary>
		/// Gets the property validDatum
		/// </summary>
		/// <return>The property</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool            GetValidDatum() ;

		/// <summary>
		/// Sets the property validDatum
		/// </summary>
		/// <param name="validDatum">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetValidDatum
									(
									[MarshalAs(UnmanagedType.U1)]
									bool    validDatum
									) ;
		#endregion

		#region authorityIndependentID
		/// <summary>
		/// Protocol-neutral identity of the datum, mirroring GetAuthorityIndependentID and
		/// SetAuthorityIndependentID.
		/// </summary>
		OgcHorizontalDatumID    AuthorityIndependentID{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property authorityIndependentID
		/// </summary>
		/// <return>The property</return>
		OgcHorizontalDatumID    GetAuthorityIndependentID() ;

		/// <summary>
		/// Sets the property authorityIndependentID
		/// </summary>
		/// <param name="datumID">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetAuthorityIndependentID
									(
									OgcHorizontalDatumID datumID
									) ;
		#endregion

		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpDatum">The object to complete with.</param> 
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param>
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatum pi_rpDatum,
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
									IOgcHorizontalDatum pi_rpDatum,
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
									IOgcHorizontalDatum pi_rpDatum,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

	    /// <summary>
	    /// Same as the overload taking pi_CopyOptionals, with only the datum to complete with
	    /// given.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.U1)]
        bool    CompleteWith
									(
									IOgcHorizontalDatum pi_rpDatum
                                    ) ;

		/// <summary>
		/// Determines equivalence
		/// </summary> 
		/// <param name="pi_rpDatum">The object to check equivalence with.</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatum pi_rpDatum,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the overload taking an error list, without collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatum pi_rpDatum
                                    ) ;
					
        #endregion
        }
	}
