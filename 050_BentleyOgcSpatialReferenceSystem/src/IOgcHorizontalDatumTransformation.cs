using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
	{
	/// <summary>
	/// <P>A method used to perform datum transformations between geographic 
	/// coordinate reference systems.
	/// </P>
	/// </summary>
    public interface  IOgcHorizontalDatumTransformation : IOgcCoordinateTransformation
		{
		#region transformationMethod
		/// <summary>
		/// The method this transformation applies, which also lists the parameter types it expects;
		/// mirrors GetTransformationMethod and SetTransformationMethod.
		/// </summary>
		IOgcHorizontalDatumTransformationMethod TransformationMethod{ 
            get; 
            set;
            }

		/// <summary>
		/// Gets the property transformationMethod
		/// </summary>
		/// <return>The property</return>
		IOgcHorizontalDatumTransformationMethod GetTransformationMethod() ;

		/// <summary>
		/// Sets the property transformationMethod
		/// </summary>
		/// <param name="transformationMethod">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetTransformationMethod
									(
									IOgcHorizontalDatumTransformationMethod transformationMethod
									) ;
		#endregion

		#region domainOfValidity
		/// <summary>
		/// Area over which this transformation may be applied, mirroring GetDomainOfValidity and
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

		#region scope
		/// <summary>
		/// Free text describing the intended use of the transformation, mirroring GetScope and
		/// SetScope.
		/// </summary>
		string  Scope{ 
            get; 
            set;
            }
		
		/// <summary>
		/// Gets the property scope
		/// </summary>
		/// <return>The property</return>
		string  GetScope() ;

		/// <summary>
		/// Sets the property scope
		/// </summary>
		/// <param name="scope">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    SetScope
									(
									string scope
									) ;
		#endregion

		#region Parameters
        /// <summary>
        /// IndexerName exposes this indexer as Parameter to languages that use named indexed
        /// properties; renaming it changes what those callers bind to.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Parameter")]
        IOgcHorizontalDatumTransformationParameter this[uint Index]
            {
            // Read only: parameters are added through AddParameter, and valid indexes run from
            // zero to CountParameters minus one.
            get;
            } 
                        
		/// <summary>
		/// Retrieves the list of parameters
		/// </summary>
		/// <return>A copy of the parameters</return>
		ArrayList	GetParameters() ;
        
		/// <summary>
		/// Retrieves a parameter
		/// </summary>
		/// <param name="authorityIndependentID">The property</param>
		/// <return>The property</return>
		IOgcHorizontalDatumTransformationParameter  GetParameterOfType
									(
									IOgcHorizontalDatumTransformationParameterType.
                                        OgcHorizontalDatumTransformationParameterTypeID authorityIndependentID
									);

		/// <summary>
		/// Looks a parameter up by a parameter type object instead of by its protocol-neutral
		/// identifier.
		/// </summary>
		IOgcHorizontalDatumTransformationParameter  GetParameterOfType
									(
									IOgcHorizontalDatumTransformationParameterType pi_rParameterType
									);

		/// <summary>
		/// Determines if a parameter type is present in the collection 
		/// </summary>
		/// <param name="pi_rParameterType">The property</param>
		/// <return>True if the property has the property type</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        HasParameterOfType
									(
									IOgcHorizontalDatumTransformationParameterType pi_rParameterType
									) ;

		/// <summary>
		/// Tests for a parameter by its protocol-neutral identifier instead of by a type object.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool        HasParameterOfType
									(
									IOgcHorizontalDatumTransformationParameterType.
                                        OgcHorizontalDatumTransformationParameterTypeID authorityIndependentID
                                    ) ;
                
		/// <summary>
		/// Add a parameter.
		/// </summary>
		/// <param name="pi_rParameter">The property</param>
		/// <return>true if successful</return> 
		[return: MarshalAs(UnmanagedType.U1)]
		bool    AddParameter
									(
									IOgcHorizontalDatumTransformationParameter pi_rParameter
									) ;
                
		/// <summary>
		/// Count the parameters
		/// </summary>
		/// <return>The number of parameters</return> 
		uint            CountParameters() ;

		#endregion
        
		#region methods
		/// <summary>
		/// Completes the object with missing properties.
		/// </summary> 
		/// <param name="pi_rpHorizontalDatumTransformation">The object to complete with.</param> 
		/// <param name="pi_CopyOptionals">Set to true if you want to copy optional properties.</param>
		/// <param name="pi_DeepComplete">Set to true if you want a deep copy (i.e. all the sub-properties must be non null)</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param> 
		/// <return>true if successful</return>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation,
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
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation,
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
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation,
									[MarshalAs(UnmanagedType.U1)]
									bool    pi_CopyOptionals
                                    ) ;

		/// <summary>
		/// Same as the overload taking pi_CopyOptionals, with only the transformation to complete
		/// with given.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    CompleteWith
									(
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation
                                    ) ;

		/// <summary>
		/// Determines the equivalence.
		/// </summary> 
		/// <param name="pi_rpHorizontalDatumTransformation">The object to check equivalence with.</param> 
		/// <param name="pio_pErrors">The list of errors that may occur</param>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation,
									ArrayList pio_pErrors
                                    ) ;

		/// <summary>
		/// Same as the overload taking an error list, without collecting errors.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		bool    IsEquivalentTo
									(
									IOgcHorizontalDatumTransformation pi_rpHorizontalDatumTransformation
                                    ) ;
					
        #endregion
		}
	}
