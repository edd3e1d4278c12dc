namespace Syrofen.Mapping.Support
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Xml;

    using Syrofen.Support.Support;
    using Syrofen.Support.Storage;
    using Syrofen.Support.User;

    using Syrofen.Domain;

    using Syrofen.Framework.Application;

    using Syrofen.Mapping.Application;

    /// <summary>
    /// Present for Import and Export symbology definitions
    /// </summary>
    public class SymbologyDefinitionsImportExportManager : ElementSymbologyInsertManager
    {
        #region Static Fields

        /// <summary>
        /// Extension for SymbologyDefinitions Import/Export
        /// </summary>
        public static readonly string SYMBOLOGY_DEFINITIONS_FILE_EXTENSION = ".sym";
        /// <summary>
        /// Extension for SymbologyDefinitions Import/Export without period
        /// </summary>
        public static readonly string SYMBOLOGY_DEFINITIONS_FILE_EXTENSION_NOPERIOD = "sym";

        #endregion Static Fields

        #region Fields

        private Dictionary<int, string> m_importedSelectionSets;
        private ElementSymbologyManagerCollection m_importedManagerCollection = new ElementSymbologyManagerCollection(null, null);

        #endregion Fields

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SymbologyDefinitionsImportExportManager(IDomainApplicationModel domainApplicationModel, ElementSymbologyUserControlModel userControlModel)
                                                        : base(domainApplicationModel, userControlModel)
        {
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Reads symbology definitions from the given file and inserts them into the project.
        /// </summary>
        /// <param name="messageHandler"></param>
        /// <param name="path"></param>
        public void ImportSymbologyDefinitions(IMessageHandler messageHandler, string path)
        {
            try
            {
                using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                using (XmlTextReader xmlTextReader = new XmlTextReader(fileStream))
                {
                    // No external entities or DTDs are resolved while reading the file.
                    xmlTextReader.XmlResolver = null;

                    XmlStorageFileHeaderBase fileHeader = new XmlStorageFileHeaderBase("SymbologyDefinitionsFile");
                    XmlStorageReadStream astream = new XmlStorageReadStream(fileHeader, xmlTextReader);

                    ReadElementSymbology(astream);
                }
            }
            catch (Exception e)
            {
                // Any read or format error is shown as a warning and ends the import before the
                // project is marked dirty or changed.
                messageHandler.ShowWarning(e.Message);
                return;
            }

            // Undo history is cleared because the inserted definitions and their new IDs are not
            // recorded as undoable steps.
            ((ProjectBase)MappingProject).MakeDirty();
            MappingProject.UndoManager.Reset();

            // Groups, annotations and color codings are inserted together in one call; element
            // types are handled separately in PreInsert.
            List<ElementSymbologyChild> insertList = new List<ElementSymbologyChild>(m_importedManagerCollection.ElementSymbologyGroupManager.Count
                                                        + m_importedManagerCollection.ElementSymbologyAnnotationDefinitionManager.Count
                                                        + m_importedManagerCollection.ElementSymbologyColorCodingDefinitionManager.Count);
            foreach (ElementSymbologyChild child in m_importedManagerCollection.ElementSymbologyGroupManager.Elements())
            {
                insertList.Add(child);
            }

            foreach (ElementSymbologyChild child in m_importedManagerCollection.ElementSymbologyAnnotationDefinitionManager.Elements())
            {
                insertList.Add(child);
            }

            foreach (ElementSymbologyChild child in m_importedManagerCollection.ElementSymbologyColorCodingDefinitionManager.Elements())
            {
                insertList.Add(child);
            }

            // Insert the symbology definitions
            Insert(insertList, m_importedManagerCollection.SymbologyDefinitionsManager, m_importedSelectionSets, true);
        }

        /// <summary>
        /// Writes the project's symbology definitions to the given file.
        /// </summary>
        /// <param name="messageHandler"></param>
        /// <param name="path"></param>
        public void ExportSymbologyDefinitions(IMessageHandler messageHandler, string path)
        {
            try
            {
                // FileMode.Create overwrites an existing file at the path.
                using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(fileStream, Encoding.UTF8))
                {
                    xmlTextWriter.Formatting = Formatting.Indented;

                    XmlStorageFileHeaderBase fileHeader = new XmlStorageFileHeaderBase("SymbologyDefinitionsFile");
                    XmlStorageWriteStream astream = new XmlStorageWriteStream(fileHeader, xmlTextWriter);

                    xmlTextWriter.WriteStartDocument();
                    WriteElementSymbology(astream);
                    xmlTextWriter.WriteEndDocument();

                }
            }
            catch (Exception e)
            {
                // A write failure is shown as a warning; a partly written file may remain at the
                // path.
                messageHandler.ShowWarning(e.Message);
                return;
            }
        }

        /// <summary>
        /// Changes to SymbologyDefinition and SymbologyElementType data.  Some of the manipulation is
        /// done during insert.
        /// </summary>
        protected override void PreInsert(SymbologyDefinitionsManager incomingSymbDefs, Dictionary<int, string> selectionSets, bool crossProject)
        {
            // The base step runs first, and it calls SetSymbologyDefinitionIDs, so incoming
            // definitions already carry their new IDs when element type data is matched below.
            base.PreInsert(incomingSymbDefs, selectionSets, crossProject);

            SetSymbologyDefinitionElementTypeData(NodeManager, m_importedManagerCollection.ElementSymbologyNodeElementTypeManager, incomingSymbDefs);
            SetSymbologyDefinitionElementTypeData(LinkManager, m_importedManagerCollection.ElementSymbologyLinkElementTypeManager, incomingSymbDefs);
            SetSymbologyDefinitionElementTypeData(PolygonManager, m_importedManagerCollection.ElementSymbologyPolygonElementTypeManager, incomingSymbDefs);
        }

        /// <summary>
        /// Give the incoming Symbology Definitions unique label and ID.  The unique label then needs to be distributed
        /// to all the containing types - I am using ElementSymbologyChild as a proxy for their containment in the project.
        /// </summary>
        /// <param name="incomingSymbDefs"></param>
        protected override void SetSymbologyDefinitionIDs(SymbologyDefinitionsManager incomingSymbDefs)
        {
            SymbologyDefinition doppelganger = null;
            // The first existing definition serves as a template so each new definition starts
            // with the same default data; with an empty project the template stays null and is
            // passed on as such.
            if (MappingProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.Count > 0)
            {
                doppelganger = (SymbologyDefinition)MappingProject.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.Elements()[0];
            }

            foreach (SymbologyDefinition incomingSymbDef in incomingSymbDefs.Elements())
            {
                // Get the unique label
                string uniqueLabel = UniqueSymbologyDefinitionLabel(incomingSymbDef);

                // Create the symbologyDefinition
                SymbologyDefinition newSymbologyDefinition = (SymbologyDefinition)SymbologyDefinitionsManager.Add(new object[0]);

                // Create a default SymbologyDefinition data to add to each of the "containing" symbology managers,
                // then give the symbologyDefinition the unique label.
                newSymbologyDefinition.CopyDataFrom(doppelganger, false);

                // Add the new symboloogyDefinitionColumn to each of the containing managers
                AddDefaultSymbologyDefinitionChildData(GroupManager, newSymbologyDefinition);
                // Every existing group, annotation and color coding child gets a data slot for the
                // new definition, so existing items stay valid under every definition in the
                // project.
                AddDefaultSymbologyDefinitionChildData(AnnotationManager, newSymbologyDefinition);
                AddDefaultSymbologyDefinitionChildData(ColorCodingManager, newSymbologyDefinition);

                // The label is set after CopyDataFrom so the copied template data does not replace
                // the unique label.
                newSymbologyDefinition.Label = uniqueLabel;

                // This is the modified symbologyDefinition for the imported data
                incomingSymbDef.ID = newSymbologyDefinition.ID;
            }
        }

        private void AddDefaultSymbologyDefinitionChildData(ElementSymbologyChildManager existingManager, SymbologyDefinition symbDef)
        {
            foreach (ElementSymbologyChild child in existingManager.Elements())
            {
                child.AddSymbologyDefinitionDataToSymbologyDefinition(symbDef, false, false, false);
            }
        }

        /// <summary>
        /// Matches element types by type and updates their symbology definition data.
        /// </summary>
        /// <param name="existingManager"></param>
        /// <param name="importedManager"></param>
        /// <param name="incomingSymbDefs"></param>
        private void SetSymbologyDefinitionElementTypeData(ElementSymbologyElementTypeManager existingManager, ElementSymbologyElementTypeManager importedManager, SymbologyDefinitionsManager incomingSymbDefs)
        {
            // match based on type then update symbology definition to unique ID
            foreach (ElementSymbologyElementType existingSymbologyElementType in existingManager.Elements())
            {
                foreach (ElementSymbologyElementType importedSymbologyElementType in importedManager.Elements())
                {
                    // Element types are matched by element type ID, not by object ID, because
                    // imported objects carry IDs from the other project; only the first match is
                    // used.
                    if (existingSymbologyElementType.ElementTypeID == importedSymbologyElementType.ElementTypeID)
                    {
                        SetSymbologyDefinitionData(existingSymbologyElementType, importedSymbologyElementType.ID, incomingSymbDefs);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a label for the symbology definition that is unique in the project.
        /// </summary>
        /// <param name="symbologyDefinition"></param>
        private string UniqueSymbologyDefinitionLabel(SymbologyDefinition symbologyDefinition)
        {
            List<string> existingLabels = new List<string>(SymbologyDefinitionsManager.Count);
            foreach (SymbologyDefinition existingSymbologyDefinition in SymbologyDefinitionsManager.Elements())
            {
                existingLabels.Add(existingSymbologyDefinition.Label);
            }

            // Either way you have to actually set the label otherwise you only updated an imported (throw away) symbology definition
            return UniqueLabel(existingLabels, symbologyDefinition.Label);
        }

        /// <summary>
        /// Initial simplistic Reading, no forward/backward, no missing content.
        /// </summary>
        /// <param name="astream"></param>
        private void ReadElementSymbology(XmlStorageReadStream astream)
        {
            // The file must start with a SymbologyDefinitionsFile element; otherwise the import
            // stops with a missing element message.
            if (!astream.NextContentNode() || astream.Name != "SymbologyDefinitionsFile")
            {
                throw new StorageException(TextManager.Current["hssMissingElement", "SymbologyDefinitionsFile"]);
            }

            // Use the typeless version of this because we do not know what the current DomainObject might be.
            IDomainDataSetType domainDataSetType = GetDomainDataSetType();

            string s = astream.ReadStringAttribute("DataSetTypeName");
            // Files from another domain data set type are rejected before any content is read, so
            // nothing is merged from an incompatible schema.
            if (s != domainDataSetType.Name)
            {
                // DataSetType not compatible
                throw new ApplicationException(TextManager.Current["SymbologyDefinitionsNotCompatible"]);
            }
            // The schema version is read to move the stream past the attribute; it is not compared
            // against the current schema.
            Version elementSchemaVersion = astream.ReadVersionAttribute("DataSetTypeVersion");

            // The manager collection must follow directly after the file element; its name is
            // taken from an empty collection so reader and writer agree on it.
            if (!astream.NextContentNode() || astream.Name != m_importedManagerCollection.Name)
            {
                throw new StorageException(TextManager.Current["hssMissingElement", m_importedManagerCollection.Name]);
            }
            int version = astream.ReadIntAttribute("Version");

            // The collection is replaced before reading so nothing from an earlier import is
            // merged with this file's content.
            m_importedManagerCollection = new ElementSymbologyManagerCollection(null, null);
            m_importedManagerCollection.Read(astream, version);
            // Each read is followed by NextContentNode, so the selection sets must come right
            // after the manager collection, matching the order in WriteElementSymbology.
            astream.NextContentNode();

            m_importedSelectionSets = ReadSelectionSets(astream);
            astream.NextContentNode();
        }

        private void WriteElementSymbology(XmlStorageWriteStream astream)
        {
            // Write outer element
            astream.WriteStartElement("SymbologyDefinitionsFile");

            // Maintain a domain instance specific version to enable independent versioning of each domain.
            IDomainDataSetType domainDataSetType = GetDomainDataSetType();

            // DataSetType element to allow the ability to read later incompatible domains.
            astream.WriteAttribute("DataSetTypeName", domainDataSetType.Name);
            // Name and schema version are written as attributes of the outer element, where
            // ReadElementSymbology expects them.
            astream.WriteAttribute("DataSetTypeVersion", domainDataSetType.GetSchemaVersion());

            // ManagerCollection
            astream.WriteStartElement(ManagerCollection.Name);
            // The version written here is passed to ManagerCollection.Read on import so older
            // files can be read by the collection.
            astream.WriteAttribute("Version", ManagerCollection.Version);
            ManagerCollection.Write(astream);
            astream.WriteEndElement();

            // Selection sets are written after the manager collection, the same order the reader
            // expects.
            WriteSelectionSets(astream);

            astream.WriteEndElement();
        }

        #endregion Methods
    }
}
