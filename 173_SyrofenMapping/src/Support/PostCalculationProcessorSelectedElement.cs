/*
 * Wraps one element ID and a data set to supply display text: the element's label, read from the
 * modeling "Label" field, and a localized name for its element type. Both return an empty string
 * for an ID below 1 or a missing data set, and a localized deleted text when the ID no longer
 * exists. Setters are accepted but ignored, and the label field is looked up once and then cached.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Mapping.Support
{
	public class PostCalculationProcessorSelectedElement
	{
		private int m_id;
		private IDomainDataSet m_domainDataSet;
        private IField m_fieldLabel;

		/// <summary>
		/// The data set may be null; the text properties then return empty strings instead of
		/// throwing.
		/// </summary>
		public PostCalculationProcessorSelectedElement(int id, IDomainDataSet domainDataSet)
		{
			m_id = id;
			m_domainDataSet = domainDataSet;
		}

		public int ElementID
		{
            get { return m_id; }
		}

        /// <summary>
        /// Recomputed on every read; assigning to it has no effect.
        /// </summary>
        public string Label
        {
            get { return this.GetLabel(); }
            set { }
        }

		public string DomainElementTypeLabel
		{
			get { return this.GetDomainElementTypeLabel(); }
			set { }
		}


        private string GetLabel()
        {
            if (this.ElementID < 1)
            {
                return string.Empty;
            }

            if (this.DomainDataSet == null)
            {
                return string.Empty;
            }

            if (!this.DomainDataSet.Exists(this.ElementID))
            {
                return TextManager.Current["pcp_deleted"];
            }

            // The field value is cast directly to string, so the label field must hold strings.
            return (string)this.LabelField.GetValue(this.ElementID);
        }

        private string GetDomainElementTypeLabel()
        {
            if (this.ElementID < 1)
            {
                return string.Empty;
            }

            if (this.DomainDataSet == null)
            {
                return string.Empty;
            }

            if (!this.DomainDataSet.Exists(this.ElementID))
            {
                return TextManager.Current["pcp_deleted"];
            }

            // The element's type ID is mapped to its standard type name, which is then used as the
            // text key for the localized label.
            int id = this.DomainDataSet.DomainElementTypeID(this.ElementID);
            return TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(id)];
        }

		private IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}

        private IField LabelField
		{
			get 
            {
                // Looked up on first use and reused afterwards.
                if (m_fieldLabel == null)
                {
                    m_fieldLabel = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);
                }
                return m_fieldLabel;
            }
		}
    }
}
