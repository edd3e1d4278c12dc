/*
 * Keeps the list of polygon element types for symbology. New elements carry a fresh ID, this
 * manager as owner, an empty name and the shared definitions manager, and the list adds style and
 * default transparency fields to the base fields. Read replaces the list from an XML stream laid
 * out as Write produces it: a manager element with a count attribute, then one named child per
 * element. Both methods cast the stream to its XML form and each element to the polygon type.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

using Syrofen.Framework;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyNodeElementTypeManager : ElementSymbologyElementTypeManager
    {
        #region Factory Methods

        public ElementSymbologyNodeElementTypeManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity, symbologyDefinitionsManager) { }

        #endregion
       
        #region CalculationPropertiesManager overrides

        /// <summary>
        /// Does nothing, so no per-position setup is done here.
        /// </summary>
        protected override void InitializeNewElement(int position) { }

        protected override IElementListManagerElement NewElement()
        {
            return new ElementSymbologyNodeElementType(GetNextID(), this, string.Empty, SymbologyDefinitionsManager);

        }

        protected override void InitializeSupportedFields()
        {
            // The base fields go in first, so the three node-specific fields follow them in
            // SupportedFields order.
            base.InitializeSupportedFields();

            SupportedFields().Add(new ElementSymbologySymbolSizeMultiplierField(this));

            SupportedFields().Add(new ElementSymbologySymbolField(this));

            SupportedFields().Add(new ElementSymbologyShowAttachedLinkDecorationsField(this));
        }

        #endregion

        #region IStorageStreamReadWrite Members

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // The list starts empty, so a read replaces the current elements rather than appending
            // to them, and ElementAt(i) below refers to the element added in the same pass.
            Elements().Clear();

            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;

            // One leading content node is allowed before the manager element. If neither the first
            // nor the second node has that name, a StorageException with a localized message is
            // thrown.
            xmlReadStream.NextContentNode();
            if (xmlReadStream.Name != "ElementSymbologyNodeElementTypeManager")
            {
                xmlReadStream.NextContentNode();                                                           
                if (xmlReadStream.Name != "ElementSymbologyNodeElementTypeManager")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyNodeElementTypeManager"]);
                }
            }
            
            // The count sets how many children are read. Zero leaves the list empty, and if there
            // are fewer children than the count, a later name check throws.
            int elementCount = xmlReadStream.ReadIntAttribute("CountOfNodeElementTypes");

            for (int i = 0; i < elementCount; i++)
            {
                // Add runs before the read, so index i exists when ElementAt(i) is cast and
                // filled.
                Add(); 
                xmlReadStream.NextContentNode();

                if (xmlReadStream.Name != "ElementSymbologyNodeElementType")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyNodeElementType"]);
                }
                ((ElementSymbologyNodeElementType)ElementAt(i)).ReadElement(astream, aiVersion);
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            xmlWriteStream.WriteStartElement("ElementSymbologyNodeElementTypeManager");

            // This attribute name must match the one Read looks up.
            xmlWriteStream.WriteAttribute("CountOfNodeElementTypes", Count);

            foreach (IElementListManagerElement element in Elements())
            {
                ElementSymbologyNodeElementType nodeElementType = (ElementSymbologyNodeElementType)element;
                // Each element writes only its content inside this wrapper, which gives Read the
                // child name it checks.
                xmlWriteStream.WriteStartElement("ElementSymbologyNodeElementType");
                nodeElementType.WriteElement(astream);
                xmlWriteStream.WriteEndElement();
            }

            xmlWriteStream.WriteEndElement();
        }

        #endregion
    }
}
