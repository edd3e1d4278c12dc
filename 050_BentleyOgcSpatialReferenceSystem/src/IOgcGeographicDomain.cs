using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	/// <P>A view onto the extent of a crs
	/// </P>
	/// </summary>
	public interface  IOgcGeographicDomain : IOgcDomain
		{
		#region minimumLatitude
		/// <summary>
		/// Lower latitude bound of the extent, in the units the implementation uses; each bound
		/// mirrors its Get and Set pair.
		/// </summary>
		double  MinimumLatitude{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property minimumLatitude
		/// </summary>
		/// <return>The property</return>
		double  GetMinimumLatitude() ;

		/// <summary>
		/// Sets the property minimumLatitude
		/// </summary>
		/// <param name="minimumLatitude">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetMinimumLatitude
									(
									double minimumLatitude
									) ;
		#endregion

		#region minimumLongitude
		/// <summary>
		/// Western longitude bound of the extent, mirroring GetMinimumLongitude and
		/// SetMinimumLongitude.
		/// </summary>
		double  MinimumLongitude{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property minimumLongitude
		/// </summary>
		/// <return>The property</return>
		double  GetMinimumLongitude() ;

		/// <summary>
		/// Sets the property minimumLongitude
		/// </summary>
		/// <param name="minimumLongitude">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetMinimumLongitude
									(
									double minimumLongitude
									) ;
		#endregion

		#region maximumLatitude
		/// <summary>
		/// Upper latitude bound of the extent, mirroring GetMaximumLatitude and SetMaximumLatitude.
		/// </summary>
		double  MaximumLatitude{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property maximumLatitude
		/// </summary>
		/// <return>The property</return>
		double  GetMaximumLatitude() ;

		/// <summary>
		/// Sets the property maximumLatitude
		/// </summary>
		/// <param name="maximumLatitude">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetMaximumLatitude
									(
									double maximumLatitude
									) ;
		#endregion

		#region maximumLongitude
		/// <summary>
		/// Eastern longitude bound of the extent, mirroring GetMaximumLongitude and
		/// SetMaximumLongitude.
		/// </summary>
		double  MaximumLongitude{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property maximumLongitude
		/// </summary>
		/// <return>The property</return>
		double  GetMaximumLongitude() ;

		/// <summary>
		/// Sets the property maximumLongitude
		/// </summary>
		/// <param name="maximumLongitude">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetMaximumLongitude
									(
									double maximumLongitude
									) ;
		#endregion

		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpDomain">The object to complete with.</param>
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param> 
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcGeographicDomain pi_rpDomain,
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
									IOgcGeographicDomain pi_rpDomain,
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
									IOgcGeographicDomain pi_rpDomain,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_CopyOptionals, with only the domain to complete with
		/// given.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcGeographicDomain pi_rpDomain
                                    ) ;

		/// <summary>
		/// Determines equivalence with another domain, adding any errors found to pio_pErrors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcGeographicDomain pi_rpDomain,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the overload taking an error list, without collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcGeographicDomain pi_rpDomain
                                    ) ;

		/// <summary>
		/// Retrieves the common part domain. 
		/// </summary>
		/// <param name="domain">Other domain</param>
		/// <return>The common domain, top left corner is the top left corner of the common part and bottom right is bottom right. Null if the domains don't overlap.</return>
		IOgcGeographicDomain    Intersect
									(
									IOgcGeographicDomain domain
									) ;
					
		/// <summary>
		/// Are those two domains overlaping
		/// </summary>
		/// <param name="domain">Other domain</param>
		/// <return>True if the domains overlap</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    Overlap
									(
									IOgcGeographicDomain domain
									) ;
		#endregion
		}
	}
