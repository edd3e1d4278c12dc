/*
 * Keeps the list of polygon element types for symbology. New elements carry a fresh ID, this
 * manager as owner, an empty name and the shared definitions manager, and the list adds style and
 * default transparency fields to the base fields. Read replaces the list from an XML stream laid
 * out as Write produces it: a manager element with a count attribute, then one named child per
 * element.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

using Syrofen.Framework;

namespace Syrofen.Mapping.Support
{
    public class ElementSymbologyPolygonElementTypeManager : ElementSymbologyElementTypeManager
    {
        #region Factory Methods

        public ElementSymbologyPolygonElementTypeManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity, symbologyDefinitionsManager) { }

        #endregion

        #region CalculationPropertiesManager overrides

        protected override void InitializeNewElement(int position) { }

        protected override IElementListManagerElement NewElement()
        {
            return new ElementSymbologyPolygonElementType(GetNextID(), this, string.Empty, SymbologyDefinitionsManager);
        }

        protected override void InitializeSupportedFields()
        {
            // The base fields are registered first, and the two polygon fields follow them.
            base.InitializeSupportedFields();

            SupportedFields().Add(new ElementSymbologyStyleField(this));

            SupportedFields().Add(new ElementSymbologyDefaultTransparencyField(this));
        }

        #endregion

        #region IStorageStreamReadWrite Members

        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            // The list is emptied first, so loaded elements replace existing ones and the loop
            // index matches list positions.
            Elements().Clear();

            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;

            // If the first content node is not the manager element, one more node is tried before
            // a StorageException is thrown.
            xmlReadStream.NextContentNode();
            if (xmlReadStream.Name != "ElementSymbologyPolygonElementTypeManager")
            {
                xmlReadStream.NextContentNode();
                if (xmlReadStream.Name != "ElementSymbologyPolygonElementTypeManager")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyPolygonElementTypeManager"]);
                }
            }

            // This count attribute name differs from the one the node manager uses. A zero count
            // loads nothing.
            int elementCount = xmlReadStream.ReadIntAttribute("CountOfElementSymbologyPolygonElementTypes");

            for (int i = 0; i < elementCount; i++)
            {
                // Add runs first so that ElementAt(i) exists for the read below.
                Add();
                xmlReadStream.NextContentNode();

                if (xmlReadStream.Name != "ElementSymbologyPolygonElementType")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyPolygonElementType"]);
                }
                ((ElementSymbologyPolygonElementType)ElementAt(i)).ReadElement(astream, aiVersion);
            }
        }

        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            xmlWriteStream.WriteStartElement("ElementSymbologyPolygonElementTypeManager");

            // The attribute name matches the one Read looks up.
            xmlWriteStream.WriteAttribute("CountOfElementSymbologyPolygonElementTypes", Count);

            foreach (IElementListManagerElement element in Elements())
            {
                ElementSymbologyPolygonElementType elementSymbologyPolygonElementType = (ElementSymbologyPolygonElementType)element;
                // Each element's content is wrapped in its own named element, which Read checks
                // before reading.
                xmlWriteStream.WriteStartElement("ElementSymbologyPolygonElementType");
                elementSymbologyPolygonElementType.WriteElement(astream);
                xmlWriteStream.WriteEndElement();
            }

            xmlWriteStream.WriteEndElement();
        }

        #endregion
    }
}
