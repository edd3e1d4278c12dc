/*
 * Declares read access to a list of ICustomAttribute items plus a companion boolean flag.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.DataExchange.IModel.Support
{
    public interface ICustomAttributeContainer
    {
        List<ICustomAttribute> CustomAttributes { get; }

        bool CustomAttributesSpecified { get; }
    }
}
