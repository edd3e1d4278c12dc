/*
 * Base for document specifications that turn into a text form made of a type prefix, a space and
 * an XML fragment, and back again. Serialize builds that form from the subclass's XML; Deserialize
 * strips the prefix, wraps the rest in an XML reader and hands it to the subclass's Read. Turning
 * an arbitrary string into the right subclass goes through SyrofenDocumentSpecificationFactory.
 */
using System;
using System.IO;
using System.Xml;

using Syrofen.Support.Library;
using Syrofen.Support.Storage;

namespace Syrofen.Support.Support
{
    public abstract class SyrofenDocumentSpecification : IDocumentSpecification
    {
        #region Items provided by Syrofen.Support for inheritance.
        public SyrofenDocumentSpecification()
        {
        }

        public virtual string Prefix
        {
            get
            {
                return string.Empty;
            }
        }

        public override string ToString()
        {
            // A specification prints as its tag label.
            return TagLabel();
        }

        public static IDocumentSpecification CreateFromSerializedString(string serializedRepresentation)
        {
            // Returns null when no known prefix starts the string.
            return SyrofenDocumentSpecificationFactory.CreateAndDeserialize(serializedRepresentation);
        }

        public string Serialize()
        {
            // The space after the prefix is removed again by Deserialize's second Trim.
            return SerializedPrefix + " " + GetDocumentSpecificationXMLString();
        }

        /// <summary>
        /// Deserializes a Syrofen's version of a XML string into a document specification.
        /// </summary>
        public virtual void Deserialize(string serializedRepresentation)
        {
            // Trims both ends first, so the prefix test at index 0 is not thrown off by leading
            // white space.
            serializedRepresentation = serializedRepresentation.Trim();

            //  Strip off the Serialized prefix if it exists.
            if (serializedRepresentation.IndexOf(SerializedPrefix) == 0)
            {
                // The text after the prefix is trimmed again, which also drops the space that
                // Serialize puts after it.
                serializedRepresentation = serializedRepresentation.Substring(SerializedPrefix.Length,
                    serializedRepresentation.Length - SerializedPrefix.Length);
                serializedRepresentation = serializedRepresentation.Trim();
            }

            StringReader sr = new StringReader(serializedRepresentation);
            XmlTextReader xtr = new XmlTextReader(sr);
            // With no resolver, the reader does not fetch any external resources named in the
            // text.
            xtr.XmlResolver = null;
            XmlStorageReadStream rs = new XmlStorageReadStream(null, xtr);

            // The reader is moved to the first content node only when the remaining text starts
            // like XML; for blank or non-XML text, Read gets the stream unmoved.
            if ((!StringLibrary.IsBlank(serializedRepresentation)) && (serializedRepresentation.StartsWith("<")))
            {
                rs.NextContentNode();
            }

            Read(rs);
        }
        #endregion

        #region Items that must be implemented by inheritance
        public abstract string SerializedPrefix { get; }
        public abstract string TagLabel();
        public abstract bool Read(IStorageXmlReadStream aisxws);
        public abstract void Write(IStorageWriteStream aisxws);
        /// <summary>
        /// Supplies the XML part that Serialize puts after SerializedPrefix.
        /// </summary>
        protected abstract string GetDocumentSpecificationXMLString();
        #endregion
    }
}
