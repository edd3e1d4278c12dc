/*
 * Declares one parameterless method that returns an ICustomAttribute, so callers need not name a
 * concrete type.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    [SuppressMessage( "Microsoft.Design", "CA1040:AvoidEmptyInterfaces" )]
    public interface ICustomAttributeFactory
    {
        ICustomAttribute CreateCustomAttribute();
    }
}
