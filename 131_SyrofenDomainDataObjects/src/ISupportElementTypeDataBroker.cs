/*
 * Declares support element types, added by name, checked by ID or name, listed by ID, and each
 * carrying an associated action.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface ISupportElementTypeDataBroker : ITypeDataBroker
    {
        int Add(string name);

        bool Exists(int supportElementTypeID);
        bool Exists(string supportElementTypeName);

        int GetId(string name);

        HmIDCollection SupportElementTypeIDs();

        /// <summary>
        /// The action comes back through three out parameters, a factory class name, a method name
        /// and a string-to-string parameter dictionary, matching the arguments of
        /// SetAssociatedAction.
        /// </summary>
        void GetAssociatedAction(int supportElementTypeID, out string factoryClassName, out string methodName, out IDictionary<string, string> parameters);
        void SetAssociatedAction(int supportElementTypeID, string factoryClassName, string methodName, IDictionary<string, string> parameters);
    }
}
