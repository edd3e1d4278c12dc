/*
 * Holds the options for creating an output file: a DGN file name, optional seed and
 * provenance-source paths, package settings, a bit set of policy options and a credential store.
 * Callers fill it through the properties and AddCredential, then pass it by ref to
 * IIModelApi.CreateIDgn. Runtime serialization uses GetObjectData and the (SerializationInfo,
 * StreamingContext) constructor, which must share the same six keys and value types. Credential
 * values travel as MemoryStream entries inside Credentials, matching the known types listed on the
 * class.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bentley.IModelToolkit.Api
{
    [Serializable()]
    [KnownType(typeof(System.String[]))]
    [KnownType(typeof(System.IO.MemoryStream))]
    [KnownType(typeof(Bentley.IModelToolkit.Api.Credentials))]
    public class CreateExtendedData : IExtendedData
    {
        private string _dgnFileName;
        private string _seedFilePath;
        private string _provenanceSourceFilePath;
        /// <summary>
        /// Left null by the default constructor, so CreatePackageSettings returns null until it is
        /// set, while the string fields start as empty strings.
        /// </summary>
        private string[] _createPackageSettings;
        private Credentials _credentials;
        private PolicyOptions _policy;

        /// <summary>
        /// A new instance has no policy bits set and an empty credential store, so AddCredential
        /// can be called at once.
        /// </summary>
        public CreateExtendedData()
        {
            _dgnFileName = string.Empty;
            _seedFilePath = string.Empty;
            _provenanceSourceFilePath = string.Empty;
            _policy = PolicyOptions.None;
            _credentials = new Credentials();
        }

        /// <summary>
        /// Runtime serialization calls this to rebuild an instance; each key read here must have
        /// been written by GetObjectData, or GetValue throws.
        /// </summary>
        public CreateExtendedData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            _dgnFileName = (string)info.GetValue("DgnFileName", typeof(string));
            _seedFilePath = (string)info.GetValue("SeedFilePath", typeof(string));
            _provenanceSourceFilePath = (string)info.GetValue("ProvenanceSourceFilePath", typeof(string));
            _createPackageSettings = (string[])info.GetValue("CreatePackageSettings", typeof(string[]));
            // Policy is stored as a plain int, so it is read back as int and cast; for example
            // UseCustomSeedFile | CreatePackage is written as 66 (0x42) and comes back as the same
            // two bits.
            _policy = (PolicyOptions)info.GetValue("Policy", typeof(int));
            _credentials = (Credentials)info.GetValue("Credentials", typeof(Credentials));
        }

        /// <summary>
        /// Each member is a distinct bit, so options are combined with | and tested with &amp;;
        /// None (0) means no option is set.
        /// </summary>
        public enum PolicyOptions
        {
            None = 0x0,
            DeleteTemporaryDgnFile = 0x1,//DeleteTemporaryDgnFileAfterCreatingIDgn
            UseCustomSeedFile = 0x2,
            UseCustomProvenanceSourceFile = 0x4,
            KeepIModelEngineRunning = 0x8,
            HideEngineProgressConsole = 0x10,
            EnablePublishingReferences = 0x20,
            CreatePackage = 0x40,
            DataLinksImportAsTables = 0x80,
            IndexFieldsIfPossible = 0x100,
            CreateFileProvenance = 0x200,
            UseBisFormat = 0x400 // publish in the BIS (DgnDb) format; 040's IModelDgnServices reads it
        }

        public string DgnFileName
        {
            get
            {
                return _dgnFileName;
            }
            set
            {
                _dgnFileName = value;
            }
        }

        public string SeedFilePath
        {
            get
            {
                return _seedFilePath;
            }
            set
            {
                _seedFilePath = value;
            }
        }

        public string ProvenanceSourceFilePath
        {
            get
            {
                return _provenanceSourceFilePath;
            }
            set
            {
                _provenanceSourceFilePath = value;
            }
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

        public string[] CreatePackageSettings
        {
            get
            {
                return _createPackageSettings;
            }
            set
            {
                _createPackageSettings = value;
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

        /// <summary>
        /// Passes the call to Credentials.Add, which silently ignores an empty identifier, a null
        /// value or an identifier that is already stored.
        /// </summary>
        public void AddCredential(string identifier, object credentialInfo)
        {
            _credentials.Add(identifier, credentialInfo);
        }

        public bool RemoveCredential(string identifier)
        {
            return _credentials.Remove(identifier);
        }

        /// <summary>
        /// Returns null when the identifier is absent; a value stored as XML comes back as a newly
        /// deserialized object on each call.
        /// </summary>
        public object GetCredential(string identifier)
        {
            return _credentials[identifier];
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the same keys the deserialization constructor reads, so renaming or adding a key
        /// requires changing both.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("DgnFileName", _dgnFileName);
            info.AddValue("SeedFilePath", _seedFilePath);
            info.AddValue("ProvenanceSourceFilePath", _provenanceSourceFilePath);
            info.AddValue("CreatePackageSettings", _createPackageSettings);
            info.AddValue("Policy", (int)_policy);
            info.AddValue("Credentials", _credentials);
        }

        #endregion
    }
}
