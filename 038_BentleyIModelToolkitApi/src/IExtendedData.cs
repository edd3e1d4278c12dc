/*
 * Contract shared by the create and execute option classes: a credential store with add, remove
 * and lookup, plus ISerializable, so each implementer supplies GetObjectData.
 */
using System.Runtime.Serialization;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.IModelToolkit.Api
{
    public interface IExtendedData : ISerializable
    {
        Credentials Credentials
        {
            get;
            set;
        }

        void AddCredential(string identifier, object credentialInfo);

        bool RemoveCredential(string identifier);

        object GetCredential(string identifier);
    }
}
