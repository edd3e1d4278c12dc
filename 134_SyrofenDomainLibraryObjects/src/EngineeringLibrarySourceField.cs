/*
 * Exposes an engineering library's source as a read-only text field with Id 0. The library comes
 * from one of three constructors: a library delegate is preferred; otherwise it is the library of
 * an engineering reference given directly or through a delegate. GetValue re-reads the source on
 * each call and, when the factory deserializes it as a ProjectWiseDocumentSpecification, returns
 * that specification's ToString instead of the raw string. Label and Category are fixed localized
 * texts that cannot be set, and Notes ignores writes.
 */
using System;

using Syrofen.Support.Support;

namespace Syrofen.Domain.LibraryObjects
{
    #region Delegates

    /// <summary>
    /// Lets the field fetch its library again on every read.
    /// </summary>
    public delegate IEngineeringLibrary EngineeringLibraryDelegate();

    #endregion

    public class EngineeringLibrarySourceField : IField
    {
        #region Constructors

        public EngineeringLibrarySourceField(IEngineeringReference areference)
        {
            m_reference = areference;
        }

        public EngineeringLibrarySourceField(EngineeringReferenceDelegate adelegate)
        {
            m_delegate = adelegate;
        }

        public EngineeringLibrarySourceField(EngineeringLibraryDelegate adelegate)
        {
            m_delegateLibrary = adelegate;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// id is ignored; the value depends only on the library resolved at call time.
        /// </summary>
        public object GetValue(int id)
        {
            string engLibrarySource = EngineeringLibrary.Source;

            IDocumentSpecification supportingFilenames = SyrofenDocumentSpecificationFactory.CreateAndDeserializeSupportingFilenames(engLibrarySource);

            // Any other result of the factory falls through, and the raw source string is returned
            // unchanged.
            if (supportingFilenames is ProjectWiseDocumentSpecification)
            {
                return ((ProjectWiseDocumentSpecification)supportingFilenames).ToString();
            }

            return engLibrarySource;
        }

        #endregion

        #region Public Properties

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return TextManager.Current["EngineeringLibrarySourceFieldNotes"]; }
            set { /* ignored */ }
        }

        /// <summary>
        /// Bulk reads are not supported; the parameterless overload forwards here and throws as
        /// well.
        /// </summary>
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
            get { return "EngineeringLibrarySourceField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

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
        /// A fixed reference wins over the delegate; the delegate runs on every access, so
        /// successive reads can see different references.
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

        /// <summary>
        /// When no library delegate is set, this resolves EngineeringReference, which throws
        /// NotSupportedException if neither a reference nor a reference delegate was given, as
        /// happens when the only constructor argument was a null library delegate.
        /// </summary>
        private IEngineeringLibrary EngineeringLibrary
        {
            get
            {
                if (m_delegateLibrary != null)
                {
                    return m_delegateLibrary.Invoke();
                }
                else
                {
                    return EngineeringReference.EngineeringLibrary;
                }
            }
        }

        #endregion

        #region Private Variables

        private IEngineeringReference m_reference;
        private EngineeringReferenceDelegate m_delegate;
        private EngineeringLibraryDelegate m_delegateLibrary;

        #endregion
    }
}
