/*
 * Implements IField as a fixed, read-only pseudo-field for free-form text annotation. Its name and
 * label come from a localized text lookup, its id is 0 and its value is 0 for any id. Every setter
 * and both GetValues overloads throw NotSupportedException.
 */
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    public class FreeFormTextField
        :
        IField
    {
        /// <summary>
        /// Looked up through TextManager.Current on each access rather than stored, so it follows
        /// whatever text source is current.
        /// </summary>
        public static string FreeFormTextFieldName
        {
            get
            {
                return TextManager.Current["hms.FreeFormAnnotationFieldName"];
            }
        }

        #region IField Members

        public int Id
        {
            get
            {
                return 0;
            }
        }
        
        public string Name
        {
            get
            {
                return FreeFormTextField.FreeFormTextFieldName;
            }
        }
        
        public string Label
        {
            get
            {
                return FreeFormTextField.FreeFormTextFieldName;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
        
        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
        
        public string Category
        {
            get
            {
                return TextManager.Current["SpecialFieldCategory"];
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
        
        /// <summary>
        /// Reported as Integer, which matches the constant 0 that GetValue returns.
        /// </summary>
        public FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Integer;
            }
        }
        
        /// <summary>
        /// Ignores the id and returns a boxed 0.
        /// </summary>
        public object GetValue(int id)
        {
            return 0;
        }
        
        public System.Collections.IDictionary GetValues()
        {
            throw new System.NotSupportedException();
        }
        
        public System.Collections.IDictionary GetValues(HmIDCollection ids)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
}
