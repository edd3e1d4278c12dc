using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	/// <P>See OpenGIS Abstract Specification Topic 2: Spatial referencing by coordinates.
	/// </P>
	/// </summary>
	public interface  IOgcGeographicCoordinateReferenceSystem : IOgcCoordinateReferenceSystem
		{
		#region domainOfValidity
		/// <summary>
		/// The domain of validity of this reference system; the property mirrors
		/// GetDomainOfValidity and SetDomainOfValidity, so a change to one must be kept in step
		/// with the others.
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

		#region datum
		/// <summary>
		/// The horizontal datum of this system, mirroring GetDatum and SetDatum; the setter cannot
		/// report failure, so callers that need the outcome should use SetDatum.
		/// </summary>
		IOgcHorizontalDatum     Datum{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property datum
		/// </summary>
		/// <return>The property</return>
		IOgcHorizontalDatum     GetDatum() ;

		/// <summary>
		/// Sets the property datum
		/// </summary>
		/// <param name="pi_rpDatum">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetDatum
									(
									IOgcHorizontalDatum pi_rpDatum
									) ;
		#endregion

		#region primeMeridian
		/// <summary>
		/// The prime meridian from which longitudes are counted, mirroring GetPrimeMeridian and
		/// SetPrimeMeridian.
		/// </summary>
		IOgcMeridian    PrimeMeridian{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property primeMeridian
		/// </summary>
		/// <return>The property</return>
		IOgcMeridian    GetPrimeMeridian() ;

		/// <summary>
		/// Sets the property primeMeridian
		/// </summary>
		/// <param name="pi_rpPrimeMeridian">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetPrimeMeridian
									(
									IOgcMeridian pi_rpPrimeMeridian
									) ;
		#endregion

		#region angularUnit
		/// <summary>
		/// The unit in which latitudes and longitudes of this system are expressed, mirroring
		/// GetAngularUnit and SetAngularUnit.
		/// </summary>
		IOgcUnit    AngularUnit{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property angularUnit
		/// </summary>
		/// <return>The property</return>
		IOgcUnit    GetAngularUnit() ;

		/// <summary>
		/// Sets the property angularUnit
		/// </summary>
		/// <param name="unit">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetAngularUnit
									(
									IOgcUnit unit
									) ;
		#endregion

		#region isWGS84
		/// <summary>
		/// Both accessors are marshalled as one byte so that the managed bool matches a native
		/// one-byte bool across the C++/CLI boundary; keep the attributes if the signature changes.
		/// </summary>
		bool        WGS84{ 
            [return: MarshalAs(UnmanagedType.U1)] get; 
            [param: MarshalAs(UnmanagedType.U1)] set;
            }

		/// <summary>
		/// Determines if the geographic coordinate reference system is WGS84.
		/// </summary>
		/// <return>true if it's WGS84</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        IsWGS84() ;

		/// <summary>
		/// Sets the WGS84 property
		/// </summary>
		/// <param name="isWGS84">Set to true if it's WGS84</param>
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        SetWGS84
									(
									[MarshalAs(UnmanagedType.U1)]
									bool    isWGS84
	                                ) ;
		#endregion

		#region DatumTransformations
        /// <summary>
        /// IndexerName gives the indexer the name DatumTransformation for languages that call it as
        /// a named property; renaming it changes the name other languages bind to.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("DatumTransformation")]
        IOgcCoordinateTransformation this[uint index]
            {
            // Read only: transformations are added through AddDatumTransformation, and valid
            // indexes run from zero to CountDatumTransformations minus one.
            get;
            } 

		/// <summary>
		/// Gets a property datumTransformation at a certain index
		/// </summary>
		/// <param name="index">Index</param>
		/// <return>The property</return>
		IOgcCoordinateTransformation    GetDatumTransformation
									(
									uint index
									) ;
		
		/// <summary>
		/// Counts the datum transformations
		/// </summary>
		/// <return>The number of transformations</return> 
		uint            CountDatumTransformations() ;
        
		/// <summary>
		/// Sets the property datumTransformation.
		/// </summary>
		/// <param name="datumTransformation">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    AddDatumTransformation
									(
									IOgcCoordinateTransformation datumTransformation
									) ;
		#endregion

		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpGeographicCoordSys">The object to complete with.</param>
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param> 
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys,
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
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_DeepComplete
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_DeepComplete, without choosing whether to deep complete
		/// or collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_CopyOptionals, with only the object to complete with
		/// given.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys
                                    ) ;

		/// <summary>
		/// Determines equivalence
		/// </summary> 
		/// <param name="pi_rpGeographicCoordSys">The object to check equivalence with.</param> 
		/// <param name="checkDatumTransformations">Set to true to check datum transformations</param> 
		/// <param name="looseDatumTransfoChecking">Set to true to check datums in a loose fashion (ignore non relevant parameters)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys,
                                    [MarshalAs(UnmanagedType.U1)]
									bool    checkDatumTransformations,
									[MarshalAs(UnmanagedType.U1)]
									bool    looseDatumTransfoChecking,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the full overload without choosing whether or how loosely datum transformations
		/// are checked.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the overload taking an error list, without collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcGeographicCoordinateReferenceSystem pi_rpGeographicCoordSys
                                    ) ;
					
		#endregion
		}
	}
