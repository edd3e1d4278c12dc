/*
 * Defines a transformation built from a sequence of coordinate transformations. Members are read
 * by uint index through an indexer or GetTransformation, counted by CountTransformations and added
 * by AddTransformation. The transformation also carries a domain of validity and a scope, each as
 * a property plus a Get/Set pair. It has a Guid but no ComVisible attribute.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Ogc.SpatialReferenceSystems
{
    [Guid("BF259021-6404-4b17-B2E2-278CB1F59F95")]
    public interface IOgcConcatenatedTransformation :
        IOgcCoordinateTransformation
    {

	    IOgcDomain DomainOfValidity
	    {
		    get;
		    set;
	    }

        IOgcDomain GetDomainOfValidity();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetDomainOfValidity(IOgcDomain domainOfValidity);

		string Scope
		{
			get;
			set;
		}

        string GetScope();

        [return : MarshalAs(UnmanagedType.U1)]
        bool SetScope
        (
		    string pi_Scope			//  Reference to identify what the transformation is applicable to.
        );

        /// <summary>
        /// IndexerName makes the indexer appear to other .NET languages and to COM as a property
        /// called Transformation instead of Item.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Transformation")]
        IOgcCoordinateTransformation this[uint index]
        {
            get;
        }

        IOgcCoordinateTransformation GetTransformation(uint index);

        uint CountTransformations();

        [return : MarshalAs(UnmanagedType.U1)]
        bool AddTransformation
        (
            IOgcCoordinateTransformation tranformation
        );
    }
}
