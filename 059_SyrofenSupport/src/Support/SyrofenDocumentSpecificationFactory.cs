/*
 * Picks the concrete document specification class from the first characters of a serialized
 * string, then lets that instance deserialize the whole string. DetermineDeserializedType does the
 * matching, Create builds an empty instance of the matched type, and CreateAndDeserialize fills
 * it. When nothing matches, the filename variant treats the whole string as a local file path
 * instead of returning null.
 */
using System;

namespace Syrofen.Support.Support
{
    public class SyrofenDocumentSpecificationFactory
    {
        #region Construction
        /// <summary>
        /// Private constructor: the class is used only through its static methods.
        /// </summary>
        private SyrofenDocumentSpecificationFactory()
        {
        }
        #endregion

        #region Public methods

        public static SyrofenDocumentSpecificationType DetermineDeserializedType(string serializedRepresentation)
        {
            // IndexOf == 0 means the string starts with that prefix. The tests run in this order,
            // so the first prefix that matches decides the type.
            if (serializedRepresentation.IndexOf(LocalFileDocumentSpecification.TagSerializedPrefix) == 0)
            {
                return SyrofenDocumentSpecificationType.Local;
            }
            else if (serializedRepresentation.IndexOf(ProjectWiseDocumentSpecification.TagSerializedPrefix) == 0)
            {
                return SyrofenDocumentSpecificationType.ProjectWise;
            }
            else if (serializedRepresentation.StartsWith("pw:\\\\"))
            {
                return SyrofenDocumentSpecificationType.ProjectWise;
            }
            else if (serializedRepresentation.IndexOf(SyrofenMultifileDocumentSpecification.TagSerializedPrefix) == 0)
            {
                return SyrofenDocumentSpecificationType.Multifile;
            }
            else if (serializedRepresentation.StartsWith("PWCS"))
            {
                return SyrofenDocumentSpecificationType.PWCS;
            }

            // Invalid is the value that makes Create return null.
            return SyrofenDocumentSpecificationType.Invalid;
        }

        public static IDocumentSpecification CreateAndDeserializeSupportingFilenames(string serializedRepresentation)
        {
            // Calls the overload below with acceptVerbatim set to false.
            return CreateAndDeserializeSupportingFilenames(serializedRepresentation, false);
        }

        public static IDocumentSpecification CreateAndDeserializeSupportingFilenames(string serializedRepresentation, bool acceptVerbatim)
        {
            IDocumentSpecification newDocumentSpecification = SyrofenDocumentSpecificationFactory.CreateAndDeserialize(serializedRepresentation);

            if (newDocumentSpecification == null)
            {
                // Any string without a known prefix is treated as a local file path, so this
                // overload never returns null.
                newDocumentSpecification = new LocalFileDocumentSpecification(serializedRepresentation, acceptVerbatim);
            }

            return newDocumentSpecification;
        }

        public static IDocumentSpecification CreateAndDeserialize(string serializedRepresentation)
        {
            // Needed for paths that start with a directory separator.  StringReader (actually XmlTextReader) will
            // automatically trim the beginning of a string (using String.TrimStart without parameters, which removes
            // white space only).
            serializedRepresentation = serializedRepresentation.TrimStart(new char[] {});

            // Create trims and matches again, then Deserialize reads the same trimmed string that
            // was matched.
            IDocumentSpecification docSpec = Create(serializedRepresentation);
            if (docSpec != null)
            {
                // The instance from Create is empty, and this call fills it from the full string,
                // prefix included.
                docSpec.Deserialize(serializedRepresentation);
            }

            return docSpec;
        }

        public static IDocumentSpecification Create(string serializedRepresentation)
        {
            // Needed for paths that start with a directory separator.  StringReader (actually XmlTextReader) will
            // automatically trim the beginning of a string (using String.TrimStart without parameters, which removes
            // white space only).
            serializedRepresentation = serializedRepresentation.TrimStart(new char[] { });

            // A match only picks which class to build; whether the rest parses is known only at
            // Deserialize.
            SyrofenDocumentSpecificationType type = DetermineDeserializedType(serializedRepresentation);

            switch (type)
            {
                case SyrofenDocumentSpecificationType.Local:
                    return new LocalFileDocumentSpecification();

                case SyrofenDocumentSpecificationType.ProjectWise:
                    return new ProjectWiseDocumentSpecification();

                case SyrofenDocumentSpecificationType.Multifile:
                   return new SyrofenMultifileDocumentSpecification();

                case SyrofenDocumentSpecificationType.PWCS:
                   return new PWCSDocumentSpecification();
                
                // Invalid, or any other value without a case here, gives null.
                default:
                    break;
            }
            return null;
        }
        #endregion
    }
}
