/*
 * Identifies a document by a library name and a class name, with a serialized form of
 * PWCS::library::class and a derived XML file name of PWCS.library.class.xml. Deserialize reads
 * the second and third parts of a ::-separated string, and any failure leaves both names empty.
 */
using System;
namespace Syrofen.Support.Support
{
	public class PWCSDocumentSpecification : IDocumentSpecification
	{
        private readonly string[] DELIMITERS = { "::" };

		#region Constructors
        public PWCSDocumentSpecification(string libraryName, string className)
        {
            LibraryName = libraryName;
            PwcsClassName = className;
        }
        public PWCSDocumentSpecification(string serializedRepresentation)
        {
            this.Deserialize(serializedRepresentation);
        }
        public PWCSDocumentSpecification() { }
        #endregion Constructors

        #region ISerializableInterface
        /// <summary> Returns the serialized prefix used to recognize a ProjectWise Managed File. </summary>
        public string SerializedPrefix
        {
            get { return PWCS_FORMAT_SPECIFIER; }
        }

        /// <summary> Serializes to a string. </summary>
        public string Serialize()
        {
            return String.Format("{0}::{1}::{2}", SerializedPrefix, LibraryName, PwcsClassName);
        }

        public string GetConvertedXmlFileName()
        {
            return String.Format("{0}.{1}.{2}.xml", SerializedPrefix, LibraryName, PwcsClassName);
        }

        /// <summary> Deserializes a PW specific string. </summary>
        /// <param name="serializedRepresentation"> Serialized format specifier for a ProjectWise version of this object. </param>
        public void Deserialize(string serializedRepresentation)
        {
            try
            {
                // For PWCS::Lib::Cls the parts are PWCS, Lib and Cls. Empty parts are dropped, the
                // first part is not compared with anything, and parts after the third are ignored.
                // PWCS::Lib has no third part, so the index throws and both names become empty; a
                // null input ends the same way.
                string[] classinfo = serializedRepresentation.Split(DELIMITERS, StringSplitOptions.RemoveEmptyEntries);
                LibraryName = classinfo[LIBRARY_INDEX];
                PwcsClassName = classinfo[PWCS_CLASS_INDEX];
            }
            catch
            {
                this.InvalidateInstance();
            }

        }

        private void InvalidateInstance()
        {
            LibraryName = string.Empty;
            PwcsClassName = string.Empty;
        }
        #endregion

        private const Int32 LIBRARY_INDEX = 1;
        private const Int32 PWCS_CLASS_INDEX = 2;
		
        internal const string  PWCS_FORMAT_SPECIFIER = "PWCS";
		public string LibraryName { get; private set; }
        public string PwcsClassName { get; private set; }


    }
}
