/*
 * Manages a list of relabeling elements and exposes them through the storage, list, object-list
 * and disconnected-manager interfaces. The constructor adds one default element. New elements get
 * either a label cached beforehand through CacheNextElementLabel, used once and then cleared, or
 * the first untitled name of the form base text plus a number that no existing label uses. The
 * supported fields are built by InitializeFieldCollection. It binds each element property by its
 * exact name and stores the collection both in m_fieldCollection and in the base's
 * m_supportedFields. The storage members identify the manager by a fixed name, id and version.
 */
using System;
using System.Collections;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using System.Globalization;

namespace Syrofen.Framework.Manager
{
    public class ElementRelabelingElementManager : ElementListManagerBase, IStorageElement, IStorageAtom, INamable, IObjectListManager, IDisconnectedElementManager, IListManager
    {

        public ElementRelabelingElementManager(int capacity)
            : base(capacity)
        {
            // Must be set before the first Add. InitializeNewElement tests this field against
            // string.Empty; a null value would fail that test and become the label.
            m_cachedNewLabel = string.Empty;
            // create the first default element
            Add(new ElementRelabelingElement(1, this));
        }

        /// <summary>
        /// Tries suffixes 1, 2, 3 and so on, formatted with the invariant culture, and returns the
        /// first name not used as a label. If only base+"2" exists, it returns base+"1"; if
        /// base+"1" and base+"2" exist, it returns base+"3".
        /// </summary>
        public string CalcNextUntitledName()
        {
            // The base text is the localized ElementRelabel word, passed as the format argument to
            // the untitled-name resource.
            string untitledName = TextManager.Current["hfm.ElementRelabelingElementManagerNextUntitledObservedDataName", TextManager.Current["ElementRelabel"]];

            int num = 1;
            string str = untitledName + num.ToString(CultureInfo.InvariantCulture);
            // Each test scans every element, so finding a name costs one full pass per suffix
            // tried.
            while (DoesNameExist(str))
            {
                str = untitledName + (++num).ToString(CultureInfo.InvariantCulture);
            }

            return str;
        }

        /// <summary>
        /// Returns the index of the newly added element, not an id. The caller's element only
        /// supplies the label, through Copy.
        /// </summary>
        public int Add(ElementRelabelingElement element)
        {
            int index = Add();

            ElementRelabelingElement newElement = (ElementRelabelingElement)ElementAt(index);
            newElement.Copy(element);
            return index;
        }

        /// <summary>
        /// Manages the cached new element label value.
        /// </summary>
        /// <param name="label"></param>
        public void CacheNextElementLabel(string label)
        {
            // An empty string cancels any cached label, and the next new element then gets an
            // untitled name.
            m_cachedNewLabel = label;
        }

        protected override void InitializeNewElement(int position)
        {
            // A cached label is used for exactly one element and then cleared, so later elements
            // fall back to untitled names again.
            if (m_cachedNewLabel == string.Empty)
            {
                ElementAt(position).Label = CalcNextUntitledName();
            }
            else
            {
                ElementAt(position).Label = m_cachedNewLabel;
                m_cachedNewLabel = string.Empty;
            }
        }

        protected override IElementListManagerElement NewElement()
        {
            // Each new element takes its id from GetNextID, and this manager becomes its owner.
            return new ElementRelabelingElement(GetNextID(), this);
        }

        /// <summary>
        /// Clears the base's supported-field list and then rebuilds it, so the base field and
        /// m_fieldCollection end up as the same new collection.
        /// </summary>
        protected override void InitializeSupportedFields()
        {
            SupportedFields().Clear();
            InitializeFieldCollection();
        }

        #region IStorageElement Members

        public virtual int Id
        {
            get
            {
                // A fixed storage identifier; it is virtual, so a subclass can return a different
                // value.
                return 25;
            }
        }

        public bool LazyRead
        {
            get
            {
                return false;
            }
        }

        public string Name
        {
            get
            {
                return "ElementRelabelingElementManager";
            }
        }

        public int Version
        {
            get
            {
                return 1;
            }
        }

        public void PostRead()
        {
        }

        public void Read(IStorageReadStream astream, int aiVersion)
        {
        }

        public void Write(IStorageWriteStream astream)
        {
        }

        #endregion IStorageElement Members

        #region IObjectListManager implementation

        IList IObjectListManager.Elements()
        {
            return Elements();
        }

        #endregion

        #region IDisconnectedElementManager Members

        /// <summary>
        /// The arguments are ignored. A default element is added and returned as the element object
        /// rather than its index.
        /// </summary>
        object IDisconnectedElementManager.Add(object[] aarrayArgs)
        {
            int index = Add();

            ElementRelabelingElement newElement = (ElementRelabelingElement)ElementAt(index);

            return newElement;
        }

        public int Commit()
        {
            return 0;
        }

        public Type ElementType
        {
            get
            {
                return typeof(ElementRelabelingElement);
            }
        }

        #endregion

        #region IListManager Members

        int IListManager.Count
        {
            get
            {
                return Count;
            }
        }

        void IListManager.Delete(int id)
        {
            Delete(id);
        }

        /// <summary>
        /// Builds the field collection on first use, so this works even if
        /// InitializeSupportedFields has not run yet.
        /// </summary>
        FieldCollection IListManager.SupportedFields()
        {
            if (m_fieldCollection == null)
            {
                InitializeFieldCollection();
            }

            return m_fieldCollection;
        }

        int IListManager.Add()
        {
            return Add();
        }

        #endregion

        /// <summary>
        /// Compares labels with string ==, which is ordinal and case-sensitive, so "Name1" and
        /// "name1" count as different names.
        /// </summary>
        private bool DoesNameExist(string aName)
        {
            int ilElementCount = 0;
            int ilEnd = Count;
            for (; ilElementCount < ilEnd; ++ilElementCount)
            {
                if (ElementAt(ilElementCount).Label == aName)
                {
                    return true;
                }
            }
            return false;
        }

        private IAttributeDefinition NewRelabelOperationAttributeDefinition()
        {
            // Each definition below uses the element property's name and its CLR type, with
            // Unit.None and the "none" choice validator, so no unit conversion or value list
            // applies.
            return new DisconnectedAttributeDefinition("RelabelOperation", typeof(int), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RelabelOperation", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewPreviewAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("Preview", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "Preview", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewAppendPrefixAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("AppendPrefix", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "AppendPrefix", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewAppendSuffixAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("AppendSuffix", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "AppendSuffix", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewReplaceFindAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ReplaceFind", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ReplaceFind", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewReplaceReplaceWithAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ReplaceReplaceWith", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ReplaceReplaceWith", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewReplaceMatchCaseAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("ReplaceMatchCase", typeof(bool), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "ReplaceMatchCase", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewRenumberNextAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RenumberNext", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RenumberNext", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewRenumberIncrementAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RenumberIncrement", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RenumberIncrement", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewRenumberPrefixAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RenumberPrefix", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RenumberPrefix", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewRenumberDigitsAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RenumberDigits", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RenumberDigits", string.Empty, null, string.Empty);
        }

        private IAttributeDefinition NewRenumberSuffixAttributeDefinition()
        {
            return new DisconnectedAttributeDefinition("RenumberSuffix", typeof(string), string.Empty, Unit.None, ChoiceValidaterFactory.Current.None(), "RenumberSuffix", string.Empty, null, string.Empty);
        }
        /// <summary>
        /// Registers twelve fields in a fixed order, which is the order in which they are listed.
        /// The string passed as the last argument must match an ElementRelabelingElement property
        /// name. Label is not among them.
        /// </summary>
        private void InitializeFieldCollection()
        {
            m_fieldCollection = new FieldCollection();
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRelabelOperationAttributeDefinition(), this, "RelabelOperation"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewPreviewAttributeDefinition(), this, "Preview"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewAppendPrefixAttributeDefinition(), this, "AppendPrefix"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewAppendSuffixAttributeDefinition(), this, "AppendSuffix"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewReplaceFindAttributeDefinition(), this, "ReplaceFind"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewReplaceReplaceWithAttributeDefinition(), this, "ReplaceReplaceWith"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewReplaceMatchCaseAttributeDefinition(), this, "ReplaceMatchCase"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRenumberNextAttributeDefinition(), this, "RenumberNext"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRenumberIncrementAttributeDefinition(), this, "RenumberIncrement"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRenumberPrefixAttributeDefinition(), this, "RenumberPrefix"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRenumberDigitsAttributeDefinition(), this, "RenumberDigits"));
            m_fieldCollection.Add(new ObjectListAttributeModel(NewRenumberSuffixAttributeDefinition(), this, "RenumberSuffix"));
            // Makes the base's supported fields refer to this same collection instance.
            m_supportedFields = m_fieldCollection;
        }

        /// <summary>
        /// Holds the label for the next new element, or "" when none is pending.
        /// </summary>
        private string m_cachedNewLabel;
        /// <summary>
        /// Null until InitializeFieldCollection runs; the IListManager.SupportedFields
        /// implementation checks for that.
        /// </summary>
        private FieldCollection m_fieldCollection;
    }
}
