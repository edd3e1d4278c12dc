using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    /// <summary>
    /// An interface capturing the shape of a custom attribute.
    /// </summary>
    [SuppressMessage( "Microsoft.Design", "CA1040:AvoidEmptyInterfaces" )]
    public interface ICustomAttribute : IEquatable<ICustomAttribute>, INamable
    {
        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>The properties.</value>
        IDictionary<string, IPropertyValue> AttributeProperties { get; set; }

        /// <summary>
        /// Gets a value indicating whether [properties specified].
        /// </summary>
        /// <value><c>true</c> if [properties specified]; otherwise, <c>false</c>.</value>
        bool AttributePropertiesSpecified { get; }
        /// <summary>
        /// Schema has a getter only, so implementations decide where its value comes from.
        /// </summary>
        SchemaType Schema { get; }
    }
}
