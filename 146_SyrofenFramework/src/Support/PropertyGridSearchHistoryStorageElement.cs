/*
 * Saves and loads the property grid search history of a PropertyGridSearchHistoryHandler as XML.
 * Write emits a Count attribute followed by one SearchHistory element per entry, with the text in
 * a Value attribute. Read appends the entries to the handler's original list and then asks the
 * handler to rebuild and trim that list.
 */
using System;
using Syrofen.Support.Storage;

namespace Syrofen.Framework.Support
{
    public class PropertyGridSearchHistoryStorageElement : IStorageElement
    {

        #region Instance Variables

        PropertyGridSearchHistoryHandler m_searchHistoryHandler;

        #endregion

        #region Constructors

        public PropertyGridSearchHistoryStorageElement(PropertyGridSearchHistoryHandler searchHistoryHandler)
        {
            // The handler is shared with its owner, and Read changes the handler's lists directly.
            m_searchHistoryHandler = searchHistoryHandler; 
        }

        #endregion

        #region IStorageElement Members

        public int Id
        {
            get { return 0; }
        }

        public bool LazyRead
        {
            get { return false; }
        }

        public int Version
        {
            get { return 1; }
        }

        #endregion

        #region INamable Members

        public string Name
        {
            get { return "SearchHistory"; }
        }

        #endregion

        #region IStorageAtom Members

        public void PostRead()
        {

        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
            IStorageXmlReadStream xmlReadStream = (IStorageXmlReadStream)astream;

            // A missing Count reads as 0, so no entries are loaded.
            int iCount = xmlReadStream.ReadIntAttribute("Count", 0);

            for (int i = 0; i < iCount; ++i)
            {
                // Moves to the next content node before reading each entry. An entry without a
                // Value attribute becomes an empty string.
                xmlReadStream.NextContentNode();
                // Entries are appended, so any that were already in the list stay ahead of the
                // loaded ones.
                m_searchHistoryHandler.OriginalSearchHistory.Add(xmlReadStream.ReadStringAttribute("Value", ""));
            }

            /*
             * To implement the logic of not storing more than 12 searched items during save/load
             */
            m_searchHistoryHandler.ModifyOriginalList(0);
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream xmlWriteStream = (IStorageXmlWriteStream)astream;

            // Count comes before the entries because Read uses it to decide how many nodes to
            // walk.
            xmlWriteStream.WriteAttribute("Count", m_searchHistoryHandler.OriginalSearchHistory.Count);

            foreach (string iSearchHistory in m_searchHistoryHandler.OriginalSearchHistory)
            {
                xmlWriteStream.WriteStartElement("SearchHistory");
                xmlWriteStream.WriteAttribute("Value",iSearchHistory);
                xmlWriteStream.WriteEndElement();
            }
        }

        #endregion
    }
}
