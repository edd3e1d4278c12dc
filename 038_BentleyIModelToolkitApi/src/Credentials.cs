/*
 * Stores credential values under string identifiers for the extended-data classes. When a value
 * that implements IXmlSerializableWithContext is added or replaced, SerializeCredentialInfo turns
 * it into XML in a MemoryStream. On each read, the indexer turns any stored MemoryStream back into
 * an object through DeserializeCredentialInfo, and other values are returned as given. Add only
 * inserts new identifiers and the indexer setter only replaces existing ones, so a key must be
 * added before it can be overwritten.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.Serialization;

namespace Bentley.IModelToolkit.Api
{
    [Serializable()]
    public class Credentials
    {
        /// <summary>
        /// Maps each identifier either to the value as given or to a MemoryStream holding its XML
        /// form.
        /// </summary>
        private IDictionary<string, object> _credentials;

        public Credentials()
        {
            _credentials = new Dictionary<string, object>();
        }

        /// <summary>
        /// Does nothing, without error, for a null or empty identifier, a null value or an
        /// identifier already present; use the indexer to replace an existing entry.
        /// </summary>
        public void Add(string identifier, object credentialInfo)
        {
            if (null != _credentials && !string.IsNullOrEmpty(identifier) && null != credentialInfo && !_credentials.Keys.Contains(identifier))
            {
                if (credentialInfo is IXmlSerializableWithContext)
                {
                    IXmlSerializableWithContext credentialInfoIXMLSerializableWithContext = credentialInfo as IXmlSerializableWithContext;
                    if (null != credentialInfoIXMLSerializableWithContext)
                    {
                        MemoryStream stream = SerializeCredentialInfo(credentialInfoIXMLSerializableWithContext);
                        _credentials.Add(identifier, stream);
                    }
                }
                else
                {
                    _credentials.Add(identifier, credentialInfo);
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing when the identifier is null, empty or not stored.
        /// </summary>
        public bool Remove(string identifier)
        {
            bool bSucceeded = false;

            if (null != _credentials && !string.IsNullOrEmpty(identifier) && _credentials.Keys.Contains(identifier))
            {
                bSucceeded = _credentials.Remove(identifier);
            }

            return bSucceeded;
        }

        public void Clear()
        {
            _credentials.Clear();
        }

        public object this[string identifier]
        {
            get
            {
                // Stays null, and null is returned, when the identifier is empty or not stored.
                object credentialInfo = null;

                if (null != _credentials && !string.IsNullOrEmpty(identifier) && _credentials.Keys.Contains(identifier))
                {
                    credentialInfo = _credentials[identifier];

                    // Any MemoryStream entry is read as XML, so each read yields a new object, and
                    // changes to that object are kept only if it is assigned back through the
                    // setter.
                    if (credentialInfo is MemoryStream)
                    {
                        MemoryStream stream = credentialInfo as MemoryStream;
                        if (null != stream)
                        {
                            credentialInfo = DeserializeCredentialInfo(stream);
                        }
                    }
                }

                return credentialInfo;
            }

            set
            {
                // An assignment to an identifier that is not stored is ignored, so this setter
                // never adds an entry.
                if (_credentials != null && !string.IsNullOrEmpty(identifier) && _credentials.Keys.Contains(identifier))
                {
                    if (value is IXmlSerializableWithContext)
                    {
                        IXmlSerializableWithContext credentialInfoIXMLSerializableWithContext = value as IXmlSerializableWithContext;
                        if (null != credentialInfoIXMLSerializableWithContext)
                        {
                            MemoryStream stream = SerializeCredentialInfo(credentialInfoIXMLSerializableWithContext);
                            // If the value cannot be serialized, no stream is produced and the old
                            // entry stays in place.
                            if (null != stream)
                            {
                                _credentials[identifier] = stream;
                            }
                        }
                    }
                    else
                    {
                        _credentials[identifier] = value;
                    }
                }
            }

        }

        /// <summary>
        /// Returns null without writing anything when DynamicXmlSerializer reports the value as not
        /// serializable.
        /// </summary>
        private MemoryStream SerializeCredentialInfo(IXmlSerializableWithContext credentialInfo)
        {
            MemoryStream memStream = null;

            if (DynamicXmlSerializer.IsSerializable(credentialInfo))
            {
                memStream = new MemoryStream();
                XmlTextWriter writer = new XmlTextWriter(memStream, System.Text.Encoding.Default);
                DynamicXmlSerializer.Serialize(writer, null, credentialInfo);
                // Flush pushes buffered XML into memStream before it is stored; the position is
                // left at the end, which does not matter because reading uses ToArray.
                writer.Flush();
            }

            return memStream;
        }

        private object DeserializeCredentialInfo(MemoryStream stream)
        {
            object credentialInfo = null;
            // Reading works on a copy of the stored bytes, so the stored stream stays open for
            // later reads of the same key.
            if (stream.CanRead)
            {
                // ToArray copies all bytes whatever the current position, and the copy is opened
                // read-only; a closed stored stream fails CanRead and yields null.
                MemoryStream readStream = new MemoryStream(stream.ToArray(), false);
                XmlTextReader reader = new XmlTextReader(readStream);
                // A document containing a DTD makes the reader throw, and no external resource is
                // resolved, so only plain XML is read.
                reader.DtdProcessing = DtdProcessing.Prohibit;
                reader.XmlResolver = null;
                try
                {
                    credentialInfo = DynamicXmlSerializer.Deserialize(reader, null);
                }
                finally
                {
                    // Runs even when deserialization throws, closing the reader and the copy; the
                    // exception still reaches the indexer's caller.
                    reader.Close();
                    readStream.Close();
                }
            }

            return credentialInfo;
        }
    }
}
