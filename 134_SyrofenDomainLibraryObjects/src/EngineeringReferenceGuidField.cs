/*
 * Exposes an engineering reference's Guid as a read-only text field. The reference is either fixed
 * at construction or fetched through a delegate on every access; Id and Notes pass straight
 * through to it, so unlike Label and Category, Notes can be written here. Bulk GetValues always
 * throws NotSupportedException.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    #region Delegates

    /// <summary>
    /// Supplies the reference on demand; EngineeringLibrarySourceField uses the same delegate type.
    /// </summary>
    public delegate IEngineeringReference EngineeringReferenceDelegate();

    #endregion

    public class EngineeringReferenceGuidField : IField
    {
        #region Constructors

        public EngineeringReferenceGuidField(IEngineeringReference areference)
        {
            m_reference = areference;
        }

        public EngineeringReferenceGuidField(EngineeringReferenceDelegate adelegate)
        {
            m_delegate = adelegate;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// id is ignored; Guid.ToString gives the default hyphenated form.
        /// </summary>
        public object GetValue(int id)
        {
            return EngineeringReference.Guid.ToString();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the source field's fixed 0, this is the resolved reference's own id.
        /// </summary>
        public int Id
        {
            get { return EngineeringReference.Id; }
        }

        public string Notes
        {
            get { return EngineeringReference.Notes; }
            set { EngineeringReference.Notes = value; }
        }

        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException(TextManager.Current["hdl.error.NotSupportedExceptionGetValuesForThisIFieldNotSupported"]);
        }

        public System.Collections.IDictionary GetValues()
        {
            return GetValues(null);
        }

        public string Name
        {
            get { return "EngineeringReferenceField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        /// <summary>
        /// Name doubles as the text key, so changing Name changes the label shown.
        /// </summary>
        public string Label
        {
            get { return TextManager.Current[Name]; }
            set { throw new NotSupportedException(TextManager.Current["hdl.error.NotSupportedExceptionCannotSetLabelForThisField"]); }
        }

        public string Category
        {
            get { return TextManager.Current["domainStandardFieldsCategory"]; }
            set { throw new NotSupportedException(TextManager.Current["hdl.error.NotSupportedExceptionCannotSetCategoryForThisField"]); }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Throws NotSupportedException when neither a reference nor a delegate was supplied, e.g.
        /// a null argument to either constructor.
        /// </summary>
        private IEngineeringReference EngineeringReference
        {
            get
            {
                if (m_reference != null)
                {
                    return m_reference;
                }
                else if (m_delegate != null)
                {
                    return m_delegate.Invoke();
                }
                else
                {
                    throw new NotSupportedException("Both IEngineeringReference and EngineeringReferenceDelegate are null.");
                }
            }
        }

        #endregion

        #region Private Variables

        private IEngineeringReference m_reference;
        private EngineeringReferenceDelegate m_delegate;

        #endregion
    }
}
