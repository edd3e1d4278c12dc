using System;
using System.IO;
using System.Xml;

using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.SQLite;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.Domain.LibraryObjects
{
    /// <summary>
    /// Reads and writes a library held as an XML file. Field types come from the metadata cache of
    /// the schema version.
    /// </summary>
    public class GenericXmlEngineeringLibraryDataBroker : XmlEngineeringLibraryDataBrokerBase
    {
        public GenericXmlEngineeringLibraryDataBroker(string fileName,
                                                      SchemaVersion schemaVersion,
                                                      string engineeringLibraryTypeName,
                                                      IXmlEngineeringLibrarySchemaUpdater schemaUpdater)
            : base(fileName, schemaVersion, engineeringLibraryTypeName, schemaUpdater)
        { } // gec

        #region IDataBroker Members ...

        public override bool IsEnumerable
        {
            get
            {
                return true;
            } // end get
        } // end IsEnumerable

        #endregion

        /// <summary>
        /// Field construction is delegated to the metadata helper, so XML-backed fields follow the
        /// same data type mapping.
        /// </summary>
        protected override IField NewEngineeringLibraryField(IFieldType fieldType)
        {
            return MetaHelper.NewEngineeringLibraryField(fieldType);
        } // end NewEngineeringLibraryField

        protected override IFieldType NewEngineeringLibraryFieldType(int fieldTypeId,
                                                                     IEnumeratedTypeMember parentEnumeratedTypeMember,
                                                                     IFieldType parentCollectionFieldType)
        {
            return new GenericEngineeringLibraryFieldType(fieldTypeId,
                                                          FieldTypeDataBroker,
                                                          parentEnumeratedTypeMember,
                                                          parentCollectionFieldType);
        } // end NewEngineeringLibraryFieldType


        protected override IFieldTypeDataBroker NewFieldTypeDataBroker()
        {
            return new GenericEngineeringLibraryFieldTypeDataBroker(
                MetaDataCache);
        } // end NewFieldTypeDataBroker
    } // end Class GenericXmlEngineeringLibraryDataBroker


    /// <summary>
    /// Creates an XML version of a database. This object can be used read or to create XML from 
    /// a given <see cref="ISupportElementManager"/> object.
    /// </summary>
    public class GenericDisconnectedXmlEngineeringLibraryDataBroker : GenericXmlEngineeringLibraryDataBroker
    {
        #region Public Methods ...

        /// <summary>
        /// Gets XML content for creating XmlEngineeringLibraryDataBroker.
        /// </summary>
        /// <returns>XML text</returns>
        /// <remarks>
        /// This method is basically a writer wrapper for WriteXml.
        /// </remarks>
        public string GetXmlContent()
        {
            // The writer writes into a StringBuilder, so nothing touches disk.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                XmlTextWriter xmlWriter = null;

                try
                {
                    xmlWriter = new XmlTextWriter(stringWriter);
                    WriteXml(xmlWriter);
                    // Flush must run before the builder is read; otherwise buffered XML is lost.
                    xmlWriter.Flush();
                }
                finally
                {
                    // If the XmlTextWriter constructor throws, xmlWriter is still null here, and
                    // Close raises NullReferenceException, which hides the original exception.
                    xmlWriter.Close();
                }
            } // end using

            return stringBuilder.ToString();
        } // end GetXmlContent

        #endregion

        #region Overrides of XmlEngineeringLibraryDataBrokerBase ...

        /// <summary>
        /// Open does nothing because the data is already loaded in memory by the constructor.
        /// </summary>
        public override void Open()
        {
        } // end Open

        /// <summary>
        /// There is no file behind this copy to commit to; call GetXmlContent to get the data out.
        /// </summary>
        public override void Commit()
        {
            throw new System.NotSupportedException();
        } // end Commit


        /// <summary>
        /// Determines if there is a source available to communicate with. <see langword="true"/> will always be
        /// returned.
        /// </summary>
        /// <returns></returns>
        public override bool IsSourceAvailable()
        {
            return true;
        } // end IsSourceAvailable

        #endregion

        #region Properties ...

        public override bool IsEditable
        {
            get
            {
                return true;
            } // end get
        } // end IsEditable
        #endregion

        #region Constructors ...

        /// <summary>
        /// Used when creating a <see cref="GenericDisconnectedXmlEngineeringLibraryDataBroker"/> from a XML <see langword="string"/>.
        /// </summary>
        /// <param name="xmlContent">XML <see langword="string"/>.</param>
        public GenericDisconnectedXmlEngineeringLibraryDataBroker(string xmlContent,
                                                                  SchemaVersion schemaVersion,
                                                                  string engineeringLibraryTypeName)
            :base(null, schemaVersion, engineeringLibraryTypeName, null)
        {
            LoadDataSetFromStream( xmlContent );
        } // end Constructor
        #endregion
    } // end Class GenericDisconnectedXmlEngineeringLibraryDataBroker
} // end Namespace
