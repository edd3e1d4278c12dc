/*
 * Provides a read-only text field that reports each element's domain element type as localized
 * text: GetValue maps the element ID to its type ID, then to a standard type name, then through
 * TextManager. Its metadata is fixed, setters ignore what they are given, and bulk GetValues calls
 * throw.
 */
namespace Syrofen.StormSewer.Support.Results
{
    #region Using Directives
    using System;
    using System.Collections;

    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using System.Collections.Generic;

    #endregion

    public class SummaryElementTypeField : IField
    {
        #region IField Members

        //Constructors
        public SummaryElementTypeField(IDomainDataSet domainDataSet) {
            m_domainDataSet = domainDataSet; 
        }

        public object GetValue(int id) {
            // Two-step lookup: the data set supplies the type ID, and that type's standard name
            // serves as the text key.
            int domainElementTypeId = DomainDataSet.DomainElementTypeID(id);
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementTypeId)];
        }

        public IDictionary GetValues(HmIDCollection ids) {
            throw new NotSupportedException();
        }

        public IDictionary GetValues() {
            throw new NotSupportedException();
        }

        public int Id { get { return 0; } }
        public string Notes { get { return string.Empty; } set {} }
        public string Name { get { return "SummaryElementTypeField"; } }
        public FieldDataType FieldDataType { get { return FieldDataType.Text; } }
        /// <summary>
        /// The label is the localized text for the field's own name.
        /// </summary>
        public string Label { get { return TextManager.Current[Name]; } set { } }
        public string Category { get { return string.Empty; } set { } }

        #endregion

        #region Protected Properties

        private IDomainDataSet DomainDataSet {
            get { return m_domainDataSet; }
        }

        #endregion

        #region Private Members

        private IDomainDataSet m_domainDataSet;

        #endregion
    }
}
