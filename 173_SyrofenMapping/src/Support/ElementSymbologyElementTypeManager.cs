/*
 * Holds the managers for element symbology entries and the XML persistence of their lists. The
 * abstract base adds colour and display style when an element is created and registers the
 * zoom-threshold fields. The group manager and the link element type manager each write a named
 * wrapper node that carries a count attribute, followed by one child node per element. On read
 * they clear the list, then for each counted entry call Add and let the new element read its own
 * child node. This relies on the i-th Add landing at index i of the freshly cleared list.
 */
using System.Drawing;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;

namespace Syrofen.Mapping.Support
{
    #region ElementSymbologyElementTypeManager

    public abstract class ElementSymbologyElementTypeManager : ElementSymbologyManager
    {
        public ElementSymbologyElementTypeManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity, symbologyDefinitionsManager)
        {
        }

        /// <summary>
        /// Delegates to the three-argument AddElement, then casts the element at the returned index
        /// to ElementSymbologyElementType to set colour and style. The cast throws if the created
        /// element is of another type. The returned index is the one the base call produced.
        /// </summary>
        public virtual int AddElement(int aelementTypeID, bool aparentActive, string defaultLabel, Color defaultColor, Syrofen.Support.Support.SymbolStyle symbolStyle)
        {
            int index = AddElement(aelementTypeID, aparentActive, defaultLabel);
            ((ElementSymbologyElementType)ElementAt(index)).DefaultColor = defaultColor;
            ((ElementSymbologyElementType)ElementAt(index)).DisplayStyle = symbolStyle;
            return index;
        }

        protected override void InitializeNewElement(int position)
        {
        }

        /// <summary>
        /// Concrete subclasses such as the link manager override this with a factory for their own
        /// element type.
        /// </summary>
        protected override IElementListManagerElement NewElement()
        {
            return null;
        }

        /// <summary>
        /// The base fields are registered first and these eight follow in this order; subclasses
        /// that call this base method then append their own fields after them.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            base.InitializeSupportedFields();

            SupportedFields().Add(new ElementSymbologyDefaultColorField(this));
            SupportedFields().Add(new ElementSymbologyDisplayStyleField(this));
            SupportedFields().Add(new ElementSymbologyZoomDependentVisibilityEnabledField(this));
            SupportedFields().Add(new ElementSymbologyMinimumZoomThresholdField(this));
            SupportedFields().Add(new ElementSymbologyMaximumZoomThresholdField(this));
            SupportedFields().Add(new ApplyZoomThresholdToLayerSymbolField(this));
            SupportedFields().Add(new ApplyZoomThresholdToDecorationsField(this));
            SupportedFields().Add(new ApplyZoomThresholdToAnnotationField(this));
        }
    }

    #endregion

    #region ElementSymbologyGroupManager
    public class ElementSymbologyGroupManager : ElementSymbologyChildManager
    {
        public ElementSymbologyGroupManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity, symbologyDefinitionsManager)
        {
        }

        /// <summary>
        /// Every new group starts with the localized theme-group label, which replaces the empty
        /// label given in NewElement.
        /// </summary>
        protected override void InitializeNewElement(int position)
        {
            IElementListManagerElement el = ElementAt(position);
            el.Label = TextManager.Current["elementSymbologyThemeGroup"];
        }

        protected override IElementListManagerElement NewElement()
        {
            // Each group takes the next ID from the manager's counter and shares the manager's
            // symbology definitions.
            return new ElementSymbologyGroup(GetNextID(), this, string.Empty, SymbologyDefinitionsManager);
        }

        protected override void InitializeSupportedFields()
        {
            base.InitializeSupportedFields();
        }

        /// <summary>
        /// Replaces the current contents: clearing first keeps stale groups out of the loaded list.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            Elements().Clear();
            IStorageXmlReadStream lrXmlReader = (IStorageXmlReadStream)astream;

            // Accepts the wrapper either as the next content node or as the one after it. If
            // neither matches, a StorageException is thrown.
            lrXmlReader.NextContentNode();
            if (lrXmlReader.Name != "ElementSymbologyGroupManager")
            {
                lrXmlReader.NextContentNode();
                if (lrXmlReader.Name != "ElementSymbologyGroupManager")
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyGroupManager"]);
            }

            // The attribute name must stay spelled exactly as Write emits it.
            int liCountOfElements = lrXmlReader.ReadIntAttribute("CountOfElementSymbologys");

            // A missing NextID attribute reads as 0. The value restores the ID counter that Write
            // saved.
            int liNextID = lrXmlReader.ReadIntAttribute("NextID", 0);
            SetNextID(liNextID);

            // now read the data from the stream
            for (int i = 0; i < liCountOfElements; i++)
            {
                // Add creates the slot that ElementAt(i) fills below.
                Add();

                lrXmlReader.NextContentNode();
                // Any child node with another name stops the load with a StorageException, leaving
                // only the groups read so far.
                if (lrXmlReader.Name != "ElementSymbologyChild")
                {
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyChild"]);
                }
                ((ElementSymbologyChild)ElementAt(i)).ReadElement(astream, aiVersion);
            }
        }

        /// <summary>
        /// Emits the same node and attribute names that Read checks. Each element is wrapped in its
        /// own ElementSymbologyChild node so the reader can step to it with NextContentNode.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream lrXmlWriter = (IStorageXmlWriteStream)astream;
            lrXmlWriter.WriteStartElement("ElementSymbologyGroupManager");

            lrXmlWriter.WriteAttribute("CountOfElementSymbologys", Count);
            // Saves the ID counter so Read can restore it through SetNextID.
            lrXmlWriter.WriteAttribute("NextID", GetNextID(true));

            foreach (IElementListManagerElement el in Elements())
            {
                // Throws if the list holds an element that is not an ElementSymbologyChild.
                ElementSymbologyChild elementChild = (ElementSymbologyChild)el;
                lrXmlWriter.WriteStartElement("ElementSymbologyChild");
                elementChild.WriteElement(astream);
                lrXmlWriter.WriteEndElement();
            }
            lrXmlWriter.WriteEndElement();
        }
    }
    #endregion

    #region ElementSymbologyLinkElementTypeManager
    public class ElementSymbologyLinkElementTypeManager : ElementSymbologyElementTypeManager
    {
        public ElementSymbologyLinkElementTypeManager(int capacity, SymbologyDefinitionsManager symbologyDefinitionsManager)
            : base(capacity, symbologyDefinitionsManager)
        {
        }

        protected override void InitializeNewElement(int position)
        {
        }

        protected override IElementListManagerElement NewElement()
        {
            // New link element types start with the next ID and an empty label;
            // InitializeNewElement leaves them unchanged.
            return new ElementSymbologyLinkElementType(GetNextID(), this, string.Empty, SymbologyDefinitionsManager);
        }

        protected override void InitializeSupportedFields()
        {
            base.InitializeSupportedFields();

            // These four link-specific fields are appended after the eight registered by the
            // element type base.
            SupportedFields().Add(new ElementSymbologyStylesField(this));
            SupportedFields().Add(new ElementSymbologyShowFlowArrowsField(this));
            SupportedFields().Add(new ElementSymbologyLinkSymbolSizeMultiplierField(this));
            SupportedFields().Add(new ElementSymbologyLinkLineWidthMultiplierField(this));
        }

        /// <summary>
        /// Follows the same steps as the group manager's Read but under link-specific node names,
        /// and reads no NextID attribute.
        /// </summary>
        public override void Read(IStorageReadStream astream, int aiVersion)
        {
            Elements().Clear();
            IStorageXmlReadStream lrXmlReader = (IStorageXmlReadStream)astream;

            lrXmlReader.NextContentNode();
            // Tolerates one leading node before the wrapper; a second mismatch throws.
            if (lrXmlReader.Name != "ElementSymbologyLinkElementTypeManager")
            {
                lrXmlReader.NextContentNode();
                if (lrXmlReader.Name != "ElementSymbologyLinkElementTypeManager")
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyLinkElementTypeManager"]);
            }

            int liCountOfElements = lrXmlReader.ReadIntAttribute("CountOfElementSymbologyLinkElementTypes");

            // now read the data from the stream
            for (int i = 0; i < liCountOfElements; i++)
            {
                // The element read below is taken from index i, so Add must append to the end of
                // the cleared list.
                Add();

                lrXmlReader.NextContentNode();
                // Each entry must be an ElementSymbologyLinkElementType node, or the load stops
                // with a StorageException.
                if (lrXmlReader.Name != "ElementSymbologyLinkElementType")
                    throw new StorageException(TextManager.Current["hms.error.StorageExceptionExpectingElementSymbologyLinkElementType"]);

                ((ElementSymbologyLinkElementType)ElementAt(i)).ReadElement(astream, aiVersion);
            }

        }

        /// <summary>
        /// Writes only the count and the elements, with no NextID, which matches what Read expects.
        /// </summary>
        public override void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream lrXmlWriter = (IStorageXmlWriteStream)astream;
            lrXmlWriter.WriteStartElement("ElementSymbologyLinkElementTypeManager");

            lrXmlWriter.WriteAttribute("CountOfElementSymbologyLinkElementTypes", Count);

            foreach (IElementListManagerElement el in Elements())
            {
                // Throws if the list holds an element of another type.
                ElementSymbologyLinkElementType linkElementType = (ElementSymbologyLinkElementType)el;
                lrXmlWriter.WriteStartElement("ElementSymbologyLinkElementType");
                linkElementType.WriteElement(astream);
                lrXmlWriter.WriteEndElement();
            }

            lrXmlWriter.WriteEndElement();
        }
    }
    #endregion
}
