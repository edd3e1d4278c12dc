/*
 * Holds the options for running an operation: a policy bit set and a credential store, passed by
 * ref to IIModelApi.ExecuteOperation. It follows the pattern of CreateExtendedData with only these
 * two fields. GetObjectData and the matching constructor serialize them under the keys "Policy"
 * (as int) and "Credentials".
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.IModelToolkit.Api
{
    [Serializable()]
    [KnownType(typeof(Bentley.IModelToolkit.Api.Credentials))]
    [KnownType(typeof(System.IO.MemoryStream))]
    public class ExecuteExtendedData : IExtendedData
    {
        private Credentials _credentials;
        private PolicyOptions _policy;

        public ExecuteExtendedData()
        {
            _policy = PolicyOptions.None;
            _credentials = new Credentials();
        }

        /// <summary>
        /// Rebuilds an instance from data written by GetObjectData; a missing key makes GetValue
        /// throw.
        /// </summary>
        public ExecuteExtendedData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            _policy = (PolicyOptions)info.GetValue("Policy", typeof(int));
            _credentials = (Credentials)info.GetValue("Credentials", typeof(Credentials));
        }

        /// <summary>
        /// These bit values differ from CreateExtendedData.PolicyOptions, where
        /// KeepIModelEngineRunning is 0x8 and HideEngineProgressConsole is 0x10, so a value of one
        /// enum must not be cast to the other; here both options together are 3.
        /// </summary>
        public enum PolicyOptions
        {
            None = 0x0,
            KeepIModelEngineRunning = 0x1,
            HideEngineProgressConsole = 0x2
        }

        public PolicyOptions Policy
        {
            get
            {
                return _policy;
            }
            set
            {
                _policy = value;
            }
        }

        #region IExtendedData Members

        public Credentials Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                _credentials = value;
            }
        }

        public void AddCredential(string identifier, object credentialInfo)
        {
            _credentials.Add(identifier, credentialInfo);
        }

        public bool RemoveCredential(string identifier)
        {
            return _credentials.Remove(identifier);
        }

        public object GetCredential(string identifier)
        {
            // Returns null for an unknown identifier; values stored as XML are deserialized anew
            // on each call.
            return _credentials[identifier];
        }

        #endregion

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Policy", (int)_policy);
            info.AddValue("Credentials", _credentials);
        }

        #endregion
    }
}
