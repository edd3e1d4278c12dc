/*
 * Provides a computed field that reports, for an element id, how many external references it has,
 * as localized text. GetValue asks the domain data set's embedded sticky object manager for the
 * ids linked to the element, counts them, and formats the count with a one-item or many-items
 * suffix. Name, label, category and notes are fixed by the constructors. The Label and Category
 * setters discard their values. The bulk GetValues overloads return null.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Framework.Manager
{
    public class ExternalReferenceCountField : IField
    {
        /// <summary>
        /// Chains to the four-argument constructor first, then stores the notes.
        /// </summary>
        public ExternalReferenceCountField(string name, string category, string label, string notes, IDomainDataSet domainDataSet) : this(name, category, label, domainDataSet)
        {
            _notes = notes;
        }

        private string _name = string.Empty;
        private string _category = string.Empty;
        private string _label = string.Empty;
        private string _notes = string.Empty;

        public ExternalReferenceCountField(string name, string category, string label, IDomainDataSet domainDataSet)
        {
            _name = name;
            _category = category;
            _label = label;
            DomainDataSet = domainDataSet;
        }

        #region IField Members

        /// <summary>
        /// Returns text rather than a number, for example "prefix + one-item suffix" for a count of
        /// 1.
        /// </summary>
        public object GetValue(int id)
        {
            int count = GetExternalReferenceCount(id);
            return GetStringFromCount(count);
        }

        public int Id
        {
            // Always returns 0 for every instance, regardless of the name.
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
            }
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            return null;
        }

        public IDictionary GetValues()
        {
            return null;
        }

        public string Name
        {
            get { return _name; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Integer; }
        }

        public string Label
        {
            get
            {
                return _label;
            }
            // Assignments are accepted and ignored, so the label stays as it was passed to the
            // constructor.
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return _category;
            }
            set
            {
            }
        }

        /// <summary>
        /// Private and set only by the constructor; it must be non-null before GetValue is called.
        /// </summary>
        IDomainDataSet DomainDataSet { get; set; }

        int GetExternalReferenceCount(int id)
        {
            HmIDCollection ids = DomainDataSet.EmbeddedStickyObjectManager.ElementIDs(id);
            // A null id collection counts as zero references.
            if (null == ids)
                return 0;
            return ids.Count;
        }

        string GetStringFromCount(int count)
        {
            // Only a count of exactly 1 uses the singular suffix. Counts of 0 or 3 use the items
            // suffix with count.ToString(), which formats the number under the current culture.
            if (1 == count)
            {
                return TextManager.Current["CollectionFieldValue", TextManager.Current["CollectionFieldPrefix"], TextManager.Current["CollectionFieldOneItemSuffix"]];
            }
            else
            {
                return TextManager.Current["CollectionFieldValue", TextManager.Current["CollectionFieldPrefix"], TextManager.Current["CollectionFieldItemsSuffix", count.ToString()]];
            }
        }

        #endregion
    }
}
