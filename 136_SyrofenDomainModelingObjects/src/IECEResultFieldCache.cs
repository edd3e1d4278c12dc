/*
 * Declares an interface that parses a result field type into an ECObjects instance and also
 * returns the property-name-to-field pairs it found.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Syrofen.Domain.ModelingObjects
{
    public interface IECEResultFieldCache
    {
        IECInstance ParseExpression(IResultFieldType resultFieldType, out IList<KeyValuePair<string, Support.Support.IField>> propertyNameToFieldPairList);
    }
}
