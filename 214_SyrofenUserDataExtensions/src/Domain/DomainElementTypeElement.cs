/*
 * Wraps one domain element type as a checkable list entry. Label and Id are read from the wrapped
 * type, and their setters discard the value. Checked is the only state the entry keeps for itself.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Domain
{
	public class DomainElementTypeElement
	{
		#region Fields (2) 

		private IDomainElementType m_typeDomainElement;
		private bool m_boolChecked;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Creates a new DomainElementTypeElement.
		/// </summary>
		/// <param name="atypeDomainElement">The domain element type to wrap with this element.</param>
		public DomainElementTypeElement (IDomainElementType atypeDomainElement)
		{
			m_typeDomainElement = atypeDomainElement;
		}

		#endregion Constructors 

		#region Properties (4) 

		public string Label
		{
			get
			{
				// The text key comes from the standard type name for the wrapped type's Id, and
				// the current text manager localizes it.
				return Syrofen.Support.Support.TextManager.Current[
					StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainElementType.Id)];
			}

			// The setter ignores the assigned value, so an edit to the label is dropped and the
			// next read gives the localized name again.
			set
			{
				// nothing to do
			}
		}

		public int Id
		{
			get
			{
				return DomainElementType.Id;
			}

			set
			{
				// nothing to do
			}
		}

		public bool Checked
		{
			get
			{
				return m_boolChecked;
			}

			set
			{
				m_boolChecked = value;
			}
		}
        
		private IDomainElementType DomainElementType
		{
			get
			{
				return m_typeDomainElement;
			}
		}

		#endregion Properties 
	}
}
