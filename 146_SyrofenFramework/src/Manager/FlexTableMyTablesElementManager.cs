/*
 * Keeps the user's list of flex tables, saves them to and loads them from an XML storage stream,
 * and looks them up or removes them by source file location. Write saves only entries that have
 * both a local and a source file location, and writes that number first as the count attribute.
 * Read relies on that count: it creates one element per saved child node and reads its contents.
 * New elements get a unique untitled label from InitializeNewElement, built by
 * CalcNextUntitledName and DoesNameExist. SetDomainDataSet stores the data set and passes it on to
 * every table element already in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
    public class FlexTableMyTablesElementManager : FlexTableElementListManagerBase, IStorageElement
    {
        private static String countAttribute = "BaseCount";
        private IDomainDataSet domainDataSet;
        private bool expanded;
        private static bool DEFAULT_BOOL = false;

        private bool isEditable = true;

        private string expandedAttribute = "Expanded";
        /// <summary>
        /// Sets a starting capacity of 10, then overrides the editable flag that IsEditable
        /// reports.
        /// </summary>
        public FlexTableMyTablesElementManager(bool isEditable) :
            this(10)
        {
            this.isEditable = isEditable;
        }

        public FlexTableMyTablesElementManager(int capacity)
            : base(capacity)
        {

        }

       
        public void PostRead()
        {

        }


        public void Read(IStorageReadStream astream, int aiVersion)
        {
            // A stream written under any other version is rejected outright; there is no upgrade
            // path.
            if (aiVersion != this.Version)
            {
                throw new StorageVersionException(this, aiVersion);
            }

            // The list is cleared before loading, so Read replaces the contents rather than
            // merging into them.
            Elements().Clear();
            IStorageXmlReadStream stream = (IStorageXmlReadStream)astream;

            this.expanded = stream.ReadBooleanAttribute(expandedAttribute, DEFAULT_BOOL);
            int count = stream.ReadIntAttribute(countAttribute, 0);
            List<FlexTableMyTablesElement> toDelete = new List<FlexTableMyTablesElement>();
            
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {

                    // Each saved child gets a fresh element, so element i lines up with the i-th
                    // child node.
                    this.Add();
                    FlexTableMyTablesElement element = (FlexTableMyTablesElement)this.ElementAt(i);
                    stream.NextContentNode();
                    // The child node's name must equal the element's Name. On a mismatch the
                    // element's Read is skipped and the element is queued for removal; the stream
                    // has still moved forward one node.
                    if (stream.Name != element.Name)
                    {
                        toDelete.Add(element);
                        continue;
                    }
                    element.Read(astream, aiVersion);
                }
                // This extra advance runs only when children were read, and moves the stream past
                // the end of this group.
                stream.NextContentNode();
            }
            // Removal waits until the loop ends, because ElementAt(i) inside the loop depends on
            // indexes staying put.
            toDelete.ForEach(x => Delete(x));
        }

        public void Write(IStorageWriteStream astream)
        {
            IStorageXmlWriteStream stream = (IStorageXmlWriteStream)astream;

            stream.WriteAttribute(expandedAttribute, this.expanded);
            // Entries missing either file location are not counted, so the count attribute matches
            // exactly the child elements the next loop writes.
            int writtenCount = 0;
            for (int i = 0; i < this.Count; i++)
            {
                FlexTableMyTablesElement candidate = (FlexTableMyTablesElement)ElementAt(i);
                if (candidate.LocalFileLocation != null && candidate.SourceFileLocation != null)
                {
                    writtenCount++;
                }
            }
            stream.WriteAttribute(countAttribute, writtenCount);

            for (int i = 0; i < this.Count; i++)
            {
                FlexTableMyTablesElement old = (FlexTableMyTablesElement)ElementAt(i);
                if (old.LocalFileLocation == null || old.SourceFileLocation == null)
                {
                    continue;
                }

                // Each table is wrapped in an element named by its Name, which is the name Read
                // compares against.
                stream.WriteStartElement(old.Name);
                old.Write(astream);
                stream.WriteEndElement();
            }
        }

        /// <summary>
        /// Finds the entry by SourceFileLocation, not by reference, and removes only the first
        /// match. If no entry matches, nothing happens.
        /// </summary>
        public override void Delete(IElementListManagerElement element)
        {
            for (int i = 0, n = Count; i < n; i++)
            {
                if (((FlexTableMyTablesElement)ElementAt(i)).SourceFileLocation == ((FlexTableMyTablesElement)element).SourceFileLocation)
                {
                    base.Delete(i);
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Linear search by SourceFileLocation that returns the first match, or null when none is
        /// found.
        /// </summary>
        public FlexTableMyTablesElement FindElement(String aSourceFileLocation)
        {
            int i = 0;
            FlexTableMyTablesElement foundElem = null;
            for (int n = Count; i < n && foundElem == null; i++)
            {
                if (((FlexTableMyTablesElement)ElementAt(i)).SourceFileLocation == aSourceFileLocation)
                {
                    foundElem = (FlexTableMyTablesElement)ElementAt(i);
                    break;
                }
            }
            return foundElem;
        }

        public void SetDomainDataSet(IDomainDataSet domainDataSet)
        {
            this.domainDataSet = domainDataSet;
            for (int i = 0; i < Count; i++)
            {
                IElementListManagerElement element = Elements()[i];
                if (element is FlexTableMyTablesElement)
                {
                    FlexTableMyTablesElement flexTableMyTablesElement = (FlexTableMyTablesElement)element;
                    // Each element gets the value just stored here, read back through the
                    // DomainDataSet property.
                    flexTableMyTablesElement.SetDomainDataSet(this.DomainDataSet);
                }
            }
        }

        #region IStorageElement Members

        public int Id
        {
            get
            {
                return 63;
            }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region INamable Members

        public int Version
        {
            get
            {
                return 1;
            }
        }

        public string Name
        {
            get
            {
                return "FlexTableMyTablesElementManager";
            }
        }

        public Boolean Expanded
        {
            get
            {
                return this.expanded;
            }

            set
            {
                this.expanded = value;
            }
        }

        #endregion


        public override bool IsPredefined
        {
            get { return false; }
        }


        public override bool IsEditable
        {
            get { return isEditable; }
        }
        #region FlexTableElementListManager Overrides

        protected override void InitializeSupportedFields()
        {

        }


        protected override IElementListManagerElement NewElement()
        {
            return new FlexTableMyTablesElement(GetNextID(), this);
        }



        protected override void InitializeNewElement(int position)
        {
            IElementListManagerElement element = this.ElementAt(position);
            IEditLabeled editLabelled = element;
            // The label is a localized prefix plus the lowest number not already in use, for
            // example the prefix with 1, then with 2.
            editLabelled.Label = this.CalcNextUntitledName(TextManager.Current["hfm.FlexTableSharedNextUntitledSharedFlexTableName", new string[0]]);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks up to the manager's Count and returns true on the first label equal to aName. It
        /// stops early with false at the first empty label, so labels after an empty one are not
        /// checked.
        /// </summary>
        protected Boolean DoesNameExist(String aName, ElementListManagerElementCollection aElementCollection)
        {
            int i = 0;
            bool found = false;

            for (int n = Count; i < n && !found; i++)
            {
                if (aElementCollection[i].Label == aName)
                {
                    found = true;
                }
                else if (aElementCollection[i].Label == String.Empty)
                {
                    return found;
                }
            }
            return found;
        }

        protected String CalcNextUntitledName(String aStartName)
        {
            int i = 1;
            String newName = aStartName + i.ToString(System.Globalization.CultureInfo.InvariantCulture);

            ElementListManagerElementCollection elementCollection = Elements();

            // For example, if labels "T1" and "T2" exist and aStartName is "T", then "T1" and "T2"
            // are found and "T3" is returned.
            while (DoesNameExist(newName, elementCollection))
            {
                newName = aStartName + (++i).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return newName;
        }

        #endregion

        #region Properties

        protected IDomainDataSet DomainDataSet
        {
            get { return this.domainDataSet; }
        }

        #endregion
    }
}
