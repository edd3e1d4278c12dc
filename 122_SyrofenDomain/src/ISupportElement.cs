/*
 * Declares a support element that can be tied to an engineering reference, with fields looked up
 * by attribute name; ISupportElement2 adds a way to set that reference from library and reference
 * GUIDs alone.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Domain
{
    public interface ISupportElement : IModelingElement, IEditLabeled
    {
        int SupportElementTypeID { get; }
        IField SupportElementField( string attributeName );
        Guid EngineeringReferenceGuid { get; }
        Guid EngineeringLibraryGuid { get; }
        DateTime DateModified { get; }
        void SynchronizeFrom( IEngineeringReference engineeringReference );
        void ConnectTo( IEngineeringReference engineeringReference );
    }

    public interface ISupportElement2
    {
        void SetEngineeringReference( Guid engineeringLibraryGuid, Guid engineeringReferenceGuid );
    }
}
